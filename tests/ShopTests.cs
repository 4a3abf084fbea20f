// Tests of the beans, shop and HUD: beans picked up in the host's scene, the shop with beans, the HUD and its panels.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh scene with Scene.Start and steps the engine frame by frame with
/// EngineHost, then checks HUD text, panels, Time.timeScale and the JSON saved in PlayerPrefs.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Reads the PlayerData saved as JSON under "PlayerDataJson", so the assertions check what was
    /// persisted rather than only the in-memory copy.
    /// </summary>
    internal static PlayerData Saved() { return JsonUtility.FromJson<PlayerData>(PlayerPrefs.GetString("PlayerDataJson")); }
    internal static ShopItemCtr Item(string name) { return GameScene.Find(name).GetComponent<ShopItemCtr>(); }
    /// <summary>
    /// Transform.Find also returns inactive children, so a bean that has been picked up and hidden
    /// can still be found and checked.
    /// </summary>
    static Transform Bean(string name) { return GameObject.Find("Stage000m").transform.Find(name); }

    [Fact]
    public void BeansCountFlyToTheHudAndBigOnesStayTaken()
    {
        // The prefs are kept so the scene can be restarted later with the same saved data and show
        // which beans stay taken.
        var prefs = Scene.Start();
        EngineHost.Run(30);
        var ui = StageUI.S;
        var layer = GameScene.Find("EffectLayer").transform;
        var target = GameScene.Find("BeanIcon").transform.position;
        // Keyed by transform, so each flying copy is counted once and keeps the last position seen
        // before it is destroyed.
        var copies = new Dictionary<Transform, Vector3>();
        // Each tuple holds the bean, its "+N" popup and the expected running total: 0 + 1 = 1 for
        // the plain bean, then 1 + 5 = 6 for the gold one.
        foreach (var (bean, plus, total) in new[] { ("Bean1", "+1", "1"), ("GoldBean", "+5", "6") })
        {
            var b = Bean(bean);
            AudioSource.played.Clear();
            JumperBhr.S.transform.position = b.position;
            for (int i = 0; i < 70; i++)
            {
                EngineHost.Frame();
                for (int k = 0; k < layer.childCount; k++)
                    copies[layer.GetChild(k)] = layer.GetChild(k).position;
                // On the third frame the bean is hidden, its sound has played and the popup shows,
                // but the total has not changed yet because the count waits for the copies to fly.
                if (i == 2)
                    Assert.True(!b.gameObject.activeSelf && AudioSource.played.Contains("bean") && ui.plus.text == plus && ui.bean.text != total);
            }
            Assert.Equal(("", total), (ui.plus.text, ui.bean.text));
        }
        // All copies are gone: one Copper copy for the plain bean and three Gold copies for the
        // gold bean, each last seen within 0.05 of the HUD icon.
        Assert.Equal(0, layer.childCount);
        Assert.Equal(new[] { "Copper(Clone)", "Gold(Clone)", "Gold(Clone)", "Gold(Clone)" }, copies.Keys.Select(t => t.name));
        Assert.All(copies.Values, p => Assert.True((p - target).magnitude < 0.05f));
        Assert.Equal(6, Saved().beanCount);
        // Only the gold bean's ID is saved, so after the restart the plain bean comes back and the
        // gold bean stays hidden.
        Assert.Equal(new[] { "gold000" }, Saved().beanIDs);
        Scene.Start(prefs);
        EngineHost.Run(2);
        Assert.True(Bean("Bean1").gameObject.activeSelf);
        Assert.False(Bean("GoldBean").gameObject.activeSelf);
    }

    [Fact]
    public void ShopSellsHpAndStarsForBeansAndSwitchesPages()
    {
        Scene.Start();
        EngineHost.Run(40);
        var ui = StageUI.S;
        var d = PlayerDataManager.S.playerData;
        var c = CommonUICtr.S;
        c.shopUI.SetActive(true);
        c.settingUI.SetActive(true);
        EngineHost.Frame();
        // The money-page prices stay empty until that page is shown, where the HP price becomes
        // "USD 1.99".
        Assert.Equal(("10", "", ""), (Item("BeanHpItem").priceText.text, Item("MoneyHpItem").priceText.text, Item("AdHpItem").priceText.text));
        d.beanCount = 25;
        ui.noHpPanel.SetActive(true);
        EngineHost.Frame();
        // With 25 beans, the 10-bean HP item leaves 15 beans and raises HP from 5 to 6. It also
        // closes the no-HP panel and sets time back to 1.
        Item("BeanHpItem").OnClickBuyBtn();
        Assert.Equal((6, 15, "6", false, 1f), (Saved().hpCount, Saved().beanCount, ui.hp.text, ui.noHpPanel.activeSelf, Time.timeScale));
        ui.noStarPanel.SetActive(true);
        EngineHost.Frame();
        // With 15 beans the star item does nothing: the count stays 2, the panel stays open and
        // time stays stopped. With 20 beans it succeeds and leaves 0.
        Item("BeanStarItem").OnClickBuyBtn();
        Assert.Equal((2, 15, true, 0f, 0f), (d.starCount, d.beanCount, ui.noStarPanel.activeSelf, Time.timeScale, JumperBhr.S.invincibleTimer));
        d.beanCount = 20;
        Item("BeanStarItem").OnClickBuyBtn();
        Assert.Equal((2, 0, "2", false, 1f), (Saved().starCount, Saved().beanCount, ui.star.text, ui.noStarPanel.activeSelf, Time.timeScale));
        Assert.True(JumperBhr.S.invincibleTimer > 4.9f && AudioSource.played.Contains("star"));
        // The bean label reads "0" after these frames.
        EngineHost.Run(31);
        Assert.Equal("0", ui.bean.text);
        c.OnClickShopSwitchBtn();
        EngineHost.Frame();
        Assert.Equal((false, false, true, true, "USD 1.99"), (c.beanTitle.activeSelf, c.beanPage.activeSelf, c.moneyTitle.activeSelf, c.moneyPage.activeSelf, Item("MoneyHpItem").priceText.text));
        c.OnClickShopSwitchBtn();
        Assert.Equal((true, true, false, false), (c.beanTitle.activeSelf, c.beanPage.activeSelf, c.moneyTitle.activeSelf, c.moneyPage.activeSelf));
        c.OnClickCloseShop();
        c.OnClickCloseSetting();
        Assert.False(c.shopUI.activeSelf || c.settingUI.activeSelf);
    }

    [Fact]
    public void HudShowsCountsAndItsPanelsStopTime()
    {
        Scene.Start();
        PlayerDataManager.S.playerData.levelStr = "Level 3";
        // Both are set before the first frames, so the HUD reads them at start. With this safe
        // area the notch panel's top offset is -90.
        Screen.safeArea = new Rect(0, 0, 1080, 1800);
        EngineHost.Run(40);
        var ui = StageUI.S;
        Assert.Equal(("5", "2", "0", "Level 3", -90f), (ui.hp.text, ui.star.text, ui.bean.text, ui.levelName.text, ui.notchUI.offsetMax.y));
        // Adds the delta to the shown count: 2 + (-2) = 0.
        ui.ChangeUICount("star", -2);
        Assert.Equal("0", ui.star.text);
        ui.OnClickPauseBtn();
        // Turning the toggles on mutes music and sound. Closing the pause panel saves both flags
        // and restores time.
        ui.musicToggle.isOn = ui.sfxToggle.isOn = true;
        EngineHost.Frame();
        Assert.Equal((true, 0f, true, true), (ui.pausePanel.activeSelf, Time.timeScale, AudioManager.Instance.MusicMute, AudioManager.Instance.SoundMute));
        ui.OnClickCloseBtn(ui.pausePanel);
        Assert.Equal((false, 1f, true, true), (ui.pausePanel.activeSelf, Time.timeScale, Saved().musicToggle, Saved().sfxToggle));
        // Escape is held for one frame and released, which opens the quit panel and stops time.
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        Input.SetKey(KeyCode.Escape, false);
        Assert.Equal((true, 0f), (ui.quitPanel.activeSelf, Time.timeScale));
        ui.IQuitGame();
        Assert.True(Application.quitRequested);
        ui.OnClickCloseBtn(ui.quitPanel);
        ui.noHpPanel.SetActive(true);
        ui.noStarPanel.SetActive(true);
        EngineHost.Frame();
        // A completed purchase of 3 adds to the starting 5 HP, giving 8. It closes the panel and
        // restarts time.
        ui.OnPurchaseHPComplete(3);
        Assert.Equal((8, "8", false, 1f), (Saved().hpCount, ui.hp.text, ui.noHpPanel.activeSelf, Time.timeScale));
        EngineHost.Frame();
        // A completed star purchase closes the no-star panel, restores time and starts about five
        // seconds of invincibility.
        ui.OnPurchaseStarComplete(2);
        Assert.Equal((3, "3", false, 1f), (Saved().starCount, ui.star.text, ui.noStarPanel.activeSelf, Time.timeScale));
        Assert.True(JumperBhr.S.invincibleTimer > 4.9f);
        Scene.NoExceptions();
    }
}
