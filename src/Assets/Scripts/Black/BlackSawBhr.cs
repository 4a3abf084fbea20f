/*
 * Spins the object about z at angular degrees per second on each fixed step.
 */
using UnityEngine;


/// <summary>
/// 黑闪电
/// </summary>
[SelectionBase]
public class BlackSawBhr : MonoBehaviour
{

    public float angular;

    private void FixedUpdate()
    {
        this.transform.Rotate(new Vector3(0, 0, angular * Time.fixedDeltaTime));
    }

}
