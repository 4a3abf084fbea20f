using UnityEngine;
using DG.Tweening;


[SelectionBase]
public class BlackThornBhr : MonoBehaviour
{
    public float scale0 = 0.6f;
    public float time = 0.1f;

    public Transform sr;

    // Start is called before the first frame update
    void Start()
    {
        // Pulses scale to scale0 and back forever. SetLink ends the tween with this object.
        sr.DOScale(scale0, time).SetLoops(-1, LoopType.Yoyo).SetLink(this.gameObject);
    }
}
