// Tests of the reward ad and money purchase jobs: the shop's ad items and the store, through the host's scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class AdsPurchaseTests
{
    [Fact]
    public void RewardAdFromTheShopGivesHpAndStarsOnAndroidAndWindowsEditor()
    {
        foreach (var platform in new[] { RuntimePlatform.WindowsEditor, RuntimePlatform.Android })
        {
            GameScene.Start(ShopTests.NewPrefs(), platform);
            EngineHost.Run(40);
            var ui = StageUI.S;
            ui.noHpPanel.SetActive(true);
            ui.noStarPanel.SetActive(true);
            EngineHost.Frame();
            ShopTests.Item("AdHpItem").OnClickBuyBtn();
            Assert.Equal((6, "6", false, false, 1f), (ShopTests.Saved().hpCount, ui.hp.text, ui.noHpPanel.activeSelf, ui.noStarPanel.activeSelf, Time.timeScale));
            ui.noStarPanel.SetActive(true);
            EngineHost.Frame();
            AudioSource.played.Clear();
            ShopTests.Item("AdStarItem").OnClickBuyBtn();
            Assert.Equal((2, "2", false, 1f), (ShopTests.Saved().starCount, ui.star.text, ui.noStarPanel.activeSelf, Time.timeScale));
            Assert.True(JumperBhr.S.invincibleTimer > 4.9f && AudioSource.played.Contains("star"));
            Assert.DoesNotContain(Debug.logs, l => l.StartsWith("[exception]"));
        }
    }

    [Fact]
    public void MoneyPurchaseIsAnsweredUnpaidAndGrantsNothing()
    {
        GameScene.Start(ShopTests.NewPrefs());
        EngineHost.Run(40);
        var f = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        var store = typeof(StoreStandIn).GetField("store", f).GetValue(null);
        var products = (List<Product>)typeof(StoreStandIn).GetField("products", f).GetValue(store);
        var ids = products.Select(p => (string)typeof(Product).GetField("id", f).GetValue(p)).ToArray();
        Assert.Equal(new[] { "com.calroza.sds.199", "com.calroza.sds.599", "com.calroza.sds.50" }, ids);
        string before = JsonUtility.ToJson(PlayerDataManager.S.playerData);
        foreach (var id in ids)
            GameScene.Find("PurchaseManager").GetComponent<PurchaseManager>().OnPurchaseClicked(id);
        ShopTests.Item("MoneyHpItem").OnClickBuyBtn();
        ShopTests.Item("MoneyStarItem").OnClickBuyBtn();
        EngineHost.Run(31);
        Assert.Equal(before, JsonUtility.ToJson(PlayerDataManager.S.playerData));
        Assert.Equal(("5", "2", 0f), (StageUI.S.hp.text, StageUI.S.star.text, JumperBhr.S.invincibleTimer));
        Assert.DoesNotContain(Debug.logs, l => l.StartsWith("[exception]"));
    }
}
