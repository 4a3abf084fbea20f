/*
 * Draws a beam between two emitters, turning each to face the other every physics step. When on, a
 * ray from this object toward B, limited to the A-to-B distance, ends the line at the first hit,
 * sending OnLaser to non-ground targets; a miss ends the line at B.
 */
using UnityEngine;

public class LaserBhrAB : MonoBehaviour
{
    public LineRenderer lr;

    public int groundLayer;
    public LayerMask layerMask;

    public Transform laserA;
    public Transform laserB;

    public bool on;

    void FixedUpdate()
    {
        // Each emitter's local right axis is pointed at the other one.
        laserA.rotation = Quaternion.FromToRotation(Vector3.right, laserB.position - laserA.position);
        laserB.rotation = Quaternion.FromToRotation(Vector3.right, laserA.position - laserB.position);

        if (on)
        {
            lr.enabled = true;
            Vector2 uPosition = transform.position;
            Vector3 aToB = laserB.position - laserA.position;
            Vector2 uDirection = aToB.normalized;
            
            
            lr.SetPosition(0, uPosition);
            
            // Origin is this object, while direction and length come from A to B.
            RaycastHit2D hit = Physics2D.Raycast(uPosition, uDirection, aToB.magnitude, layerMask.value);

            if (hit.collider != null)
            {
                lr.SetPosition(1, hit.point);

                if (hit.collider.gameObject.layer != groundLayer)
                {
                    // Ground hits only stop the beam; other targets are sent OnLaser.
                    hit.collider.gameObject.SendMessage("OnLaser", gameObject, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                lr.SetPosition(1, laserB.position);
            }
        }
        else
        {
            lr.enabled = false;
        }
    }
}
