/*
 * Drives the in-stage HUD and its modal panels. It shows the hp, star and bean counts and pauses
 * by setting Time.timeScale to 0 while a tip, alert or pause panel is open. Closing those panels
 * or receiving a reward sets it back to 1. Rewards from a finished Unity Ads video or a purchase
 * completion add to the saved counts, then refresh through JumperBhr.S.Save.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class StageUI : MonoBehaviour, IUnityAdsListener
{
    public static StageUI S { get; private set; }

    /// <summary>
    /// Each new instance overwrites S, so S points at the latest stage UI; the tip panel starts
    /// hidden.
    /// </summary>
    private void Awake()
    {
        S = this;
        tipUI.SetActive(false);
    }

    private void Start()
    {
        // On notched screens the safe area is shorter than the screen, so the top offset becomes
        // negative by the gap plus 30; for example, a 2436 screen with a 2358 safe area gives
        // offsetMax.y = -48.
        if (Screen.safeArea.height != Screen.height)
        {
            notchUI.offsetMax = new Vector2(0, Screen.safeArea.height - Screen.height + 30);
            notchUI.offsetMin = new Vector2(0, 0);
        }

        levelName.text = PlayerDataManager.S.playerData.levelStr;
        musicToggle.isOn = PlayerDataManager.S.playerData.musicToggle;
        sfxToggle.isOn = PlayerDataManager.S.playerData.sfxToggle;
        // Ads initialise through Unity Ads only in the Windows editor and through Example.S on
        // Android; nothing is set up on iPhone.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StartCoroutine(InitADs());
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Example.S.LoadRewardAd();
        }
    }

    private void Update()
    {
        // Because this runs every frame, a panel opened by any code freezes gameplay from the next
        // frame; holding Escape also opens the quit panel.
        if (tipUI.activeInHierarchy || noStarPanel.activeInHierarchy
            || noHpPanel.activeInHierarchy)
        {
            Time.timeScale = 0;
        }
        if (Input.GetKey(KeyCode.Escape))
        {
            Time.timeScale = 0;
            quitPanel.SetActive(true);
        }
        if (pausePanel.activeInHierarchy)
        {
            Time.timeScale = 0;
        }

        // The mute flags follow the toggles every frame, but they reach saved data only when
        // OnClickCloseBtn closes the pause panel.
        AudioManager.Instance.MusicMute = musicToggle.isOn;
        AudioManager.Instance.SoundMute = sfxToggle.isOn;
    }

    private void OnDestroy()
    {
    }

    public void ChangeUICount(string type, int count)
    {
        // Outside test mode, an hp count of exactly -1 displays 0 and other negatives are clamped
        // to 0 below; in test mode no text changes.
        if (!StageDirector.S.test && type == "hp" && count == -1)
        {
            hp.text = "0";
            return;
        }

        count = count < 0 ? 0 : count;
        if (!StageDirector.S.test)
        {
            if (type == "hp")
            {
                hp.text = count.ToString();
            }
            else if (type == "star")
            {
                star.text = count.ToString();
            }
            else if (type == "bean")
            {
                bean.text = count.ToString();
            }
        }
    }

    /// <summary>
    /// Shows "+num" for half a second of scaled time, so it stalls while timeScale is 0, then
    /// replaces the bean text with the saved bean count. A num of zero or less shows an empty
    /// label, and count is not used.
    /// </summary>
    public IEnumerator ChangeBeanUI(int count, int num)
    {
        string s = "";
        if (num > 0)
        {
            s = "+" + num;
        }
        plus.text = s;
        yield return new WaitForSeconds(0.5f);
        bean.text = PlayerDataManager.S.playerData.beanCount.ToString();
        plus.text = "";
    }

    public void ShowTipPanel()
    {
        Time.timeScale = 0;
        tipUI.SetActive(true);
    }

    public void ShowAlertPanel(int index)
    {
        if (index == 0)
        {
            noStarPanel.SetActive(true);
        }
        else if (index == 1)
        {
            noHpPanel.SetActive(true);
        }
    }

    public void OnStarClick()
    {
        Time.timeScale = 1;
        tipUI.SetActive(false);
        if (JumperBhr.S != null)
        {
            JumperBhr.S.Invincible();
        }
    }

    public void OnClickCloseTipBtn()
    {
        tipUI.SetActive(false);

        // Closing the tip resets playCount to 0, saves it, and hands control to
        // StageDirector.S.OnJumperDie.
        PlayerDataManager.S.playerData.playCount = 0;
        PlayerDataManager.S.SavePlayerData();
        StageDirector.S.OnJumperDie();
    }

    public void OnClickCloseHpAlertBtn()
    {
        noHpPanel.SetActive(false);
        WelcomeSceneCtr.S.BackToMenu();
    }

    public void OnClickCloseStarAlertBtn()
    {
        Time.timeScale = 1;
        noStarPanel.SetActive(false);

        PlayerDataManager.S.playerData.playCount = 0;
        PlayerDataManager.S.SavePlayerData();
        if (!JumperBhr.S.notDie)
        {
            StageDirector.S.OnJumperDie();
        }
    }

    public void OnClickBuyBtn()
    {
        Time.timeScale = 1;
        noHpPanel.SetActive(false);
        noStarPanel.SetActive(false);
    }

    public void OnClickPauseBtn()
    {
        Time.timeScale = 0;
        pausePanel.SetActive(true);
    }

    /// <summary>
    /// Closes any panel passed in; only a panel named PausePanel also saves the music and sound
    /// toggles first.
    /// </summary>
    public void OnClickCloseBtn(GameObject go)
    {
        if (go.name == "PausePanel")
        {
            PlayerDataManager.S.playerData.musicToggle = musicToggle.isOn;
            PlayerDataManager.S.playerData.sfxToggle = sfxToggle.isOn;
            PlayerDataManager.S.SavePlayerData();
        }
        Time.timeScale = 1;
        go.SetActive(false);
    }

    public void IQuitGame()
    {
        Application.Quit();
    }

    [HideInInspector]
    public int adBtnIndex;
    [HideInInspector]
    public int adNum;
    [HideInInspector]
    public int buyBtnIndex;
    [HideInInspector]
    public int buyNum;

    /// <summary>
    /// adBtnIndex 1 adds adNum to hpCount, and 2 adds it to starCount and calls Invincible. Any
    /// other value grants nothing, but both alerts still close and time resumes.
    /// </summary>
    public void OnIAdsCallBack()
    {
        if (adBtnIndex == 1)
        {
            PlayerDataManager.S.playerData.hpCount += adNum;
            PlayerDataManager.S.SavePlayerData();
            if (JumperBhr.S != null)
            {
                JumperBhr.S.Save("hp", 0);
            }
        }
        else if (adBtnIndex == 2)
        {
            PlayerDataManager.S.playerData.starCount += adNum;
            PlayerDataManager.S.SavePlayerData();
            if (JumperBhr.S != null)
            {
                JumperBhr.S.Save("star", 0);
                JumperBhr.S.Invincible();
            }
        }

        noHpPanel.SetActive(false);
        noStarPanel.SetActive(false);

        Time.timeScale = 1;
    }

    public float pauseUITime = 0.5f;
    public Text hp;
    public Text star;
    public Text bean;
    public Text plus;
    public Text levelName;
    public Transform starSkill;
    public GameObject tipUI;
    public GameObject noStarPanel;
    public GameObject noHpPanel;
    public GameObject pausePanel;
    public Toggle musicToggle;
    public Toggle sfxToggle;
    public GameObject quitPanel;
    public RectTransform notchUI;

    #region IAds
    private string myPlacementId = "rewardedVideo";
    public string appleGameId;

    IEnumerator InitADs()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(appleGameId);
            Advertisement.AddListener(this);
        }
        // Polls every half second until Unity Ads reports it is initialised and the default
        // placement is ready.
        while (!Advertisement.isInitialized || !Advertisement.IsReady())
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void ShowADs()
    {
        Advertisement.Show(myPlacementId);
    }

    public void OnUnityAdsDidFinish(string placementId, ShowResult showResult)
    {
        // Only a fully watched video triggers the reward; skipped or failed results give nothing.
        if (showResult == ShowResult.Finished)
        {
            OnIAdsCallBack();
        }
        else if (showResult == ShowResult.Skipped)
        {
            // Do not reward the user for skipping the ad.
        }
    }

    public void OnUnityAdsReady(string placementId)
    {

    }

    public void OnUnityAdsDidError(string message)
    {
    }

    public void OnUnityAdsDidStart(string placementId)
    {
    }
    #endregion

    public void OnPurchaseHPComplete(int num)
    {
        PlayerDataManager.S.playerData.hpCount += num;
        PlayerDataManager.S.SavePlayerData();
        JumperBhr.S.Save("hp", 0);

        noHpPanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void OnPurchaseStarComplete(int num)
    {
        PlayerDataManager.S.playerData.starCount += num;
        PlayerDataManager.S.SavePlayerData();
        if (JumperBhr.S != null)
        {
            JumperBhr.S.Invincible();
        }
        JumperBhr.S.Save("star", 0);

        noStarPanel.SetActive(false);
        Time.timeScale = 1;
    }
}
