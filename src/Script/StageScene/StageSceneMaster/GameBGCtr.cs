/*
 * Runs a persistent two-layer background: one renderer rests at the centre while the other waits
 * above at top. ChangeGameBG slides the centred one down to bottom as the waiting one, given
 * sprites[index], eases into the centre. OnTopComplete then parks the outgoing one at top,
 * refreshes sprites from the saved index and swaps sorting orders so the cycle can repeat.
 */
using DG.Tweening;
using UnityEngine;

public class GameBGCtr : MonoBehaviour
{
    public static GameBGCtr S { get; private set; }

    public float time1 = 2;
    public float time2 = 2;
    public SpriteRenderer img1;
    public SpriteRenderer img2;
    public AnimationCurve curve;
    private Vector3 top = new Vector3(0, 1920, 0);
    private Vector3 bottom = new Vector3(0, -1920, 0);
    public Sprite[] sprites;

    /// <summary>
    /// The first instance becomes S and survives scene loads, and any later copy destroys itself.
    /// </summary>
    private void Awake()
    {
        if (S == null)
        {
            S = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void Start()
    {
        OnTopComplete(img2, img1);
    }

    private void Update()
    {
        if (PlayerDataManager.S.playerData.passFlag
           && PlayerDataManager.S.playerData.saveIndex == -10)
        {
            img1.sprite = sprites[sprites.Length - 1];
            img2.sprite = sprites[sprites.Length - 1];
        }
    }

    public void ChangeGameBG(int index)
    {
        // Positions are compared exactly, so a renderer still mid-tween matches neither branch and
        // is left alone.
        if (img1.transform.localPosition == Vector3.zero)
        {
            img1.transform.DOLocalMove(bottom, time1).OnComplete(() => { OnTopComplete(img1, img2); });
        }
        else if (img1.transform.localPosition == top)
        {
            img1.sortingOrder = -199;
            img1.sprite = sprites[index];
            img1.transform.DOLocalMove(Vector3.zero, time2).SetEase(curve);
        }

        if (img2.transform.localPosition == Vector3.zero)
        {
            img2.transform.DOLocalMove(bottom, time1).OnComplete(() => { OnTopComplete(img2, img1); });
        }
        else if (img2.transform.localPosition == top)
        {
            img2.sortingOrder = -199;
            img2.sprite = sprites[index];
            img2.transform.DOLocalMove(Vector3.zero, time2).SetEase(curve);
        }
    }

    public void OnTopComplete(SpriteRenderer sprite1, SpriteRenderer sprite2)
    {
        // With saveIndex 3, the shown renderer gets sprites[3] and the parked one is preloaded
        // with sprites[4]; at the last index or at -10 the parked sprite keeps its old image.
        sprite2.sprite = sprites[PlayerDataManager.S.playerData.saveIndex == -10 ? sprites.Length - 1 : PlayerDataManager.S.playerData.saveIndex];
        //判断是不是最后一个
        if (PlayerDataManager.S.playerData.saveIndex >= 0 && PlayerDataManager.S.playerData.saveIndex < sprites.Length -1)
        {
            sprite1.sprite = sprites[PlayerDataManager.S.playerData.saveIndex + 1];
        }
        sprite1.transform.localPosition = top;
        sprite1.sortingOrder = -201;
        sprite2.sortingOrder = -200;
    }
}
