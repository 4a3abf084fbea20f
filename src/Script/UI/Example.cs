using UnityEngine;
using UnityEngine.Advertisements;

public class Example : MonoBehaviour
{
    public static Example S { get; private set; }

    private void Awake()
    {
        S = this;
    }

    public void LoadRewardAd()
    {
        Advertisement.Initialize(StageUI.S.appleGameId);
        Advertisement.AddListener(StageUI.S);
    }

    public void ShowRewardAd()
    {
        StageUI.S.ShowADs();
    }
}
