/*
 * Stores the latest awakened instance in S. Loading initializes ads with androidGameId and listens
 * through StageUI.S, and showing defers to StageUI.S.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Example : MonoBehaviour
{
    public static Example S { get; private set; }
    public string androidGameId;

    private void Awake()
    {
        S = this;
    }

    public void LoadRewardAd()
    {
        Advertisement.Initialize(androidGameId);
        Advertisement.AddListener(StageUI.S);
    }

    public void ShowRewardAd()
    {
        StageUI.S.ShowADs();
    }
}
