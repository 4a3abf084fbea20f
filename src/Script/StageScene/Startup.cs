/*
 * Runs once before the first scene loads: caps the frame rate at 60, instantiates the two global
 * prefabs from Resources and initialises DOTween.
 */
using UnityEngine;
using DG.Tweening;

public static class Startup
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Initialize()
    {
        Application.targetFrameRate = 60;
        Object.Instantiate(Resources.Load<GameObject>("GlobalInitialize/PlayerDataManager"));
        Object.Instantiate(Resources.Load<GameObject>("GlobalInitialize/FullScreenMask"));
        DOTween.Init(false, true, LogBehaviour.Default);
    }
}
