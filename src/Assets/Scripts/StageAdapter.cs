/*
 * Sets the main camera's orthographic half-height so that referenceSize world units span the
 * screen width.
 */
using UnityEngine;

public class StageAdapter : MonoBehaviour
{
    public float referenceSize; //要显示的画面宽度 单位米
    public float vSize;
    private void Awake()
    {
        var c = Camera.main;

        // For example, referenceSize 10.8 at 1080×1920 gives vSize 19.2 and an orthographic size
        // of 9.6.
        vSize = referenceSize * ((float)Camera.main.pixelHeight / Camera.main.pixelWidth);
        
        c.orthographicSize = this.vSize * 0.5f;
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
