/*
 * Casts a beam each physics step from the object along its right axis, reflecting off colliders on
 * groundLayer up to reflectTimes casts. The first hit on any other layer is sent OnLaser and ends
 * the beam, and the collected points are drawn with the LineRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class LaserBhr : MonoBehaviour
{
    public LineRenderer lr;
    public Animator animator;

    public int reflectTimes;
    public int groundLayer;
    public LayerMask layerMask;

    public bool on;

    List<Vector3> positionList = new List<Vector3>(8);
    /// <summary>
    /// Holds at most 8 points: the start plus one per hit, so reflectTimes up to 7 fits.
    /// </summary>
    Vector3[] positionArray = new Vector3[8];

    void FixedUpdate()
    {
        if (on)
        {
            // "open" is false while the beam is on and true while it is off.
            animator.SetBool ("open", false);
            lr.enabled = true;
            Vector2 uPosition = transform.position;
            Vector2 uDirection = transform.right;
            
            positionList.Clear();
            positionList.Add(uPosition);
            
            for (int i = 0; i < reflectTimes; i++)
            {
                // The origin moves 0.01 along the ray so it doesn't hit the surface it just left;
                // range is 100 units.
                RaycastHit2D hit = Physics2D.Raycast(uPosition + uDirection * 0.01f, uDirection, 100, layerMask.value);

                if (hit.collider != null)
                {
                    Vector2 hitPoint = hit.point;
                    positionList.Add(hitPoint);
                    if (hit.collider.gameObject.layer == groundLayer)
                    {
                        // The incoming direction is mirrored about the surface normal for the next
                        // cast.
                        Vector2 uDirectionNew = Vector2.Reflect((hitPoint - uPosition).normalized, hit.normal);
                        uPosition = hitPoint;
                        uDirection = uDirectionNew;
                    }
                    else
                    {
                        // Non-ground targets receive OnLaser; receivers without it are ignored.
                        hit.collider.gameObject.SendMessage("OnLaser", gameObject, SendMessageOptions.DontRequireReceiver);
                        break;
                    }
                }
            }
            
            int count = positionList.Count;
            positionList.CopyTo(0, positionArray, 0, count);
            lr.positionCount = count;
            lr.SetPositions(positionArray);
        }
        else
        {
            animator.SetBool ("open", true);
            lr.enabled = false;
        }
    }
}
