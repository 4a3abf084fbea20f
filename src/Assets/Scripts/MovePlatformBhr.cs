/*
 * Moves every transform touching this platform by the platform's own displacement each physics
 * step, so the things riding on it travel with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovePlatformBhr : MonoBehaviour
{
    public List<Transform> tList;
    public Vector2 lastPos;
    public Vector2 lastOffset;

    void Start()
    {
        lastPos = transform.position;
    }

    void FixedUpdate()
    {
        var p = (Vector2)transform.position;
        // The offset is measured from the previous FixedUpdate. Start seeds lastPos, so the first
        // step adds zero.
        lastOffset = p - lastPos;
        for (var i=0; i < tList.Count; i++)
        {
            tList[i].transform.position += (Vector3)lastOffset;
        }
        lastPos = p;
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        tList.Add(c.transform);
    }

    private void OnCollisionExit2D(Collision2D c)
    {
        tList.Remove(c.transform);
    }
}
