/*
 * Draws the attached 2D collider's outline as gizmos for circle, box and polygon colliders; any
 * other collider type draws nothing.
 */
using UnityEngine;

/// <summary>
/// 用作于区域碰撞器的显示 便于根据碰撞器形状和位置 微调区域碰撞器
/// 占位符 无实际作用 便于调试
/// </summary>
public class RegionBhr : MonoBehaviour
{
    // 在编辑器的Scene视图中绘制调试线
    void OnDrawGizmos()
    {
        // 获取2D碰撞器
        Collider2D collider2D = GetComponent<Collider2D>();

        // 如果是圆形碰撞器，绘制圆形
        if (collider2D is CircleCollider2D)
        {
            CircleCollider2D circle = collider2D as CircleCollider2D;
            // With the local-to-world matrix set, offset and radius can be given in the collider's
            // local space, and the object's position, rotation and scale are applied to the
            // drawing.
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireSphere(circle.offset, circle.radius);
        }

        // 如果是矩形碰撞器，绘制矩形线框
        if (collider2D is BoxCollider2D)
        {
            BoxCollider2D box = collider2D as BoxCollider2D;
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.DrawWireCube(box.offset, box.size);
        }

        // 如果是多边形碰撞器，绘制多边形线框
        if (collider2D is PolygonCollider2D)
        {
            PolygonCollider2D polygon = collider2D as PolygonCollider2D;
            Gizmos.matrix = transform.localToWorldMatrix;

            // 绘制每条边
            for (int i = 0; i < polygon.points.Length; i++)
            {
                Vector2 start = polygon.points[i];
                // The modulo wraps the last vertex back to index 0, which closes the outline. For
                // example, with 4 points, i=3 draws a line from points[3] to points[0].
                Vector2 end = polygon.points[(i + 1) % polygon.points.Length]; // 取下一个点
                Gizmos.DrawLine(start, end);
            }
        }
    }
}
