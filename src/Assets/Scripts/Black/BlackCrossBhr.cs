/*
 * Hazard whose trigger kills any Player collider that enters it, through that object's own
 * JumperBhr.Die(). ChangeFireTriggerBox switches the box trigger between three preset shapes,
 * using the collider cached in Awake.
 */
using UnityEngine;


/// <summary>
/// 黑暗蒺藜
/// </summary>
[SelectionBase]
public class BlackCrossBhr : MonoBehaviour
{

    public float angular;

    private BoxCollider2D boxCollider2d;

    #region Unity回调
    void Awake()
    {
        boxCollider2d = GetComponent<BoxCollider2D>();
    }
    private void OnTriggerEnter2D(Collider2D c)
    {
        if(c.CompareTag("Player"))
        {
            c.GetComponent<JumperBhr>().Die();
        }
    }
    #endregion

    #region 外部调用
    public void ChangeFireTriggerBox(int index)
    {
        // Indexes 0, 1 and 2 give widths 1, 1.5 and 2.5 with centre x at -0.8, -0.25 and 0. For
        // example, index 0 covers local x from -1.3 to -0.3. Any other index leaves the box as it
        // is.
        switch(index)
        {
            case 0:
                boxCollider2d.offset = new Vector2(-0.8f, 0f);
                boxCollider2d.size = new Vector2(1f, 0.5f);
                break;
            case 1:
                boxCollider2d.offset = new Vector2(-0.25f, 0f);
                boxCollider2d.size = new Vector2(1.5f, 0.5f);
                break;
            case 2:
                boxCollider2d.offset = new Vector2(0f, 0f);
                boxCollider2d.size = new Vector2(2.5f, 0.5f);
                break;
        }
    }
    #endregion
}
