// Tests of the reward ad and money purchase: the shop's ad items and the store, through the host's scene.
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class AdsPurchaseTests
{
    [Fact]
    public void RewardAdFromTheShopGivesHpAndStarsOnAndroidAndWindowsEditor()
    {
        // Each pass calls Scene.Start for its platform, so the steps after the loop act on the
        // Android pass's scene.
        foreach (var platform in new[] { RuntimePlatform.WindowsEditor, RuntimePlatform.Android })
        {
            Scene.Start(platform: platform);
            EngineHost.Run(40);
            var ui = StageUI.S;
            // Both panels are opened first. The assertion below expects the hp ad to close both,
            // raise saved hp from 5 to 6, show "6" and leave timeScale at 1.
            ui.noHpPanel.SetActive(true);
            ui.noStarPanel.SetActive(true);
            EngineHost.Frame();
            ShopTests.Item("AdHpItem").OnClickBuyBtn();
            Assert.Equal((6, "6", false, false, 1f), (ShopTests.Saved().hpCount, ui.hp.text, ui.noHpPanel.activeSelf, ui.noStarPanel.activeSelf, Time.timeScale));
            ui.noStarPanel.SetActive(true);
            EngineHost.Frame();
            // Cleared so that the check below sees only clips played by the star ad.
            AudioSource.played.Clear();
            ShopTests.Item("AdStarItem").OnClickBuyBtn();
            Assert.Equal((2, "2", false, 1f), (ShopTests.Saved().starCount, ui.star.text, ui.noStarPanel.activeSelf, Time.timeScale));
            // 5 is the invincibleDuration set in GameScene.Jumper, so a timer above 4.9 means
            // invincibility has just begun.
            Assert.True(JumperBhr.S.invincibleTimer > 4.9f && AudioSource.played.Contains("star"));
            Scene.NoExceptions();
        }
        // With the jumper dead and gone, the star item leaves 3 stars saved and the panel closed.
        StageDirector.S.OnJumperDie();
        Scene.Until(() => JumperBhr.S == null);
        StageUI.S.noStarPanel.SetActive(true);
        ShopTests.Item("AdStarItem").OnClickBuyBtn();
        Assert.Equal((3, false), (ShopTests.Saved().starCount, StageUI.S.noStarPanel.activeSelf));
    }

    [Fact]
    public void MoneyPurchaseIsAnsweredUnpaidAndGrantsNothing()
    {
        Scene.Start();
        EngineHost.Run(40);
        // Every money path is tried: three ids through PurchaseManager, both money shop items, and
        // a store payment for the first id.
        var ids = new[] { "com.calroza.sds.199", "com.calroza.sds.599", "com.calroza.sds.50" };
        string before = JsonUtility.ToJson(PlayerDataManager.S.playerData);
        foreach (var id in ids)
            GameScene.Find("PurchaseManager").GetComponent<PurchaseManager>().OnPurchaseClicked(id);
        ShopTests.Item("MoneyHpItem").OnClickBuyBtn();
        ShopTests.Item("MoneyStarItem").OnClickBuyBtn();
        StoreStandIn.Pay(ids[0]);
        EngineHost.Run(31);
        // Comparing JSON snapshots checks every PlayerData field at once. The labels must also
        // stay at the start values 5 and 2, with no invincibility.
        Assert.Equal(before, JsonUtility.ToJson(PlayerDataManager.S.playerData));
        Assert.Equal(("5", "2", 0f), (StageUI.S.hp.text, StageUI.S.star.text, JumperBhr.S.invincibleTimer));
        Scene.NoExceptions();
    }
}
