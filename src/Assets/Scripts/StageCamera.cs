/*
 * Follows the player upward: the camera eases toward the highest player Y minus cameraUpLine, and
 * snaps down at once when the player drops below cameraDownLine. IsInAliveBounds tests a point
 * against a box of size aliveSize centred on the camera. S is set in Awake and cleared on destroy.
 */
using UnityEngine;

public class StageCamera : MonoBehaviour
{
    // 定义一个静态实例
    public static StageCamera S { get; private set; }
    public Camera cameraComponent;
    public float cameraUpLine; //以jumper到相机中心的频率为1:1
    public float cameraDownLine; //以jumper到相机中心的频率为1:1
    public Vector2 aliveSize; //x 米 y 米
    public Vector2 aliveHalfSize;
    /// <summary>
    /// Only ever raised in the shown code, so the camera does not ease back down once the player
    /// has climbed.
    /// </summary>
    public float jumperMaxY;

    public float moveFactor;

    private void Awake()
    {
        // 当这个脚本对象第一次被创建时执行
        S = this;
        // Halved once here, so changing aliveSize after Awake does not change the bounds test.
        aliveHalfSize = aliveSize * 0.5f;
    }

    void OnDestroy()
    {
        // 当对象被销毁时清空静态实例
        S = null;
    }

    private void Update()
    {
        if (JumperBhr.S != null)
        {
            var p = transform.position;

            var y = JumperBhr.S.transform.position.y;
            if (y > jumperMaxY)
            {
                jumperMaxY = y;
            }

            if (jumperMaxY > p.y + cameraUpLine)
            {
                var targetY = jumperMaxY - cameraUpLine;
                // Covers a moveFactor fraction of the remaining gap each frame. For example, with
                // a gap of 2 and moveFactor 0.1, the camera rises 0.2 this frame.
                p.y += (targetY - p.y) * moveFactor;//update camera y position
                transform.position = p;
            }

            if (y < p.y + cameraDownLine)
            {
                // Falling moves the camera immediately with no easing, keeping the player exactly
                // cameraDownLine from the camera centre.
                p.y = y - cameraDownLine;
                transform.position = p;
            }
        }
    }

    public bool IsInAliveBounds(Vector2 pos)
    {
        var p = transform.position;
        if (
            pos.x < p.x - aliveHalfSize.x 
            || pos.x > p.x + aliveHalfSize.x
            || pos.y < p.y - aliveHalfSize.y
            || pos.y > p.y + aliveHalfSize.y
            )
            return false;
        return true;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawLine(new Vector3(-5.4f, -100), new Vector3(-5.4f, 1000));
        Gizmos.DrawLine(new Vector3(5.4f, -100), new Vector3(5.4f, 1000));

        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(transform.position, aliveSize);
    }

    
}
