/*
 * Resets the world rotation to angle degrees about z every frame.
 */
using UnityEngine;

public class FixRotateAngle : MonoBehaviour
{
    public float angle;
    private void Update()
    {
        transform.rotation = Quaternion.Euler(0f, 0f, this.angle);
    }
}
