/*
 * When a Player-tagged collider enters, moves t to local Y s over duration, then destroys both
 * Melt and this trigger's own GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class MeltExit : MonoBehaviour
{
    public Transform t;
    public float s;
    public float duration;
    public GameObject Melt;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            t.DOLocalMoveY(s, duration).OnComplete(()=>{Destroy(Melt);Destroy(this.gameObject);});
        }
    }
}
