using UnityEngine;

public class WelcomeSceneCtr : MonoBehaviour
{
    public static WelcomeSceneCtr S { get; private set; }

    private void Awake()
    {
        S = this;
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
