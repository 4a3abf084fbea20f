/*
 * A persistent singleton behind the shop and settings buttons. At start, RefreshUI calls
 * JumperBhr.S.Save with zero for hp, star and bean. The shop switch flips shopPage between 0 and
 * 1, showing the bean title and page for 0 and the money pair for 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonUICtr : MonoBehaviour
{
    public static CommonUICtr S { get; private set; }

    /// <summary>
    /// The first instance survives scene loads, and any later one destroys its own GameObject.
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

    void Start()
    {
        RefreshUI();
    }

    public void RefreshUI()
    {
        JumperBhr.S.Save("hp", 0);
        JumperBhr.S.Save("star", 0);
        JumperBhr.S.Save("bean", 0);
    }

    #region BtnClick
    public void OnClickShopSwitchBtn()
    {
        shopPage = shopPage == 0 ? 1 : 0;

        beanTitle.SetActive(shopPage == 0);
        beanPage.SetActive(shopPage == 0);
        moneyTitle.SetActive(shopPage == 1);
        moneyPage.SetActive(shopPage == 1);
    }

    public void OnClickCloseShop()
    {
        shopUI.SetActive(false);
    }

    public void OnClickCloseSetting()
    {
        settingUI.SetActive(false);
    }
    #endregion

    public GameObject shopUI;
    public GameObject settingUI;
    public Text beanText;
    public int shopPage;
    public GameObject beanTitle;
    public GameObject beanPage;
    public GameObject moneyTitle;
    public GameObject moneyPage;
}
