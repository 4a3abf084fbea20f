/*
 * Registers itself in S on Awake and switches panels: at Start the guide shows only when the saved
 * stage index is -1, while the victory and menu panels are only ever switched on.
 */
using UnityEngine;

public class WelcomeSceneCtr : MonoBehaviour
{
    public static WelcomeSceneCtr S { get; private set; }

    private void Awake()
    {
        S = this;
    }

    private void Start()
    {
        SetGuideUI(PlayerDataManager.S.playerData.currentStageIndex == -1);
    }

    public void SetGuideUI(bool show)
    {
        guidePanel.SetActive(show);
    }

    public void GameVictory()
    {
        victoryPanel.SetActive(true);
    }

    public void BackToMenu()
    {
        menuPanel.SetActive(true);
    }

    public GameObject guidePanel;
    public GameObject victoryPanel;
    public GameObject menuPanel;
}
