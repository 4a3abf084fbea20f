/*
 * Spins the object about Z by angular degrees per second, applied each physics step.
 */
using UnityEngine;

public class RotateBhr : MonoBehaviour
{
    public float angular;

    void FixedUpdate()
    {
        transform.Rotate(new Vector3(0, 0, angular * Time.fixedDeltaTime));
    }
}
