// Tests of winning the game at the last stage's GamePass, and what a passed game shows (sunglasses, gun, background, mask back to the menu).
using UnityEngine;
using Xunit;

public class VictoryTests
{
    [Fact]
    public void TheGamePassWinsTheGame()
    {
        SavePointTests.ClimbToFirstSavePoint();
        // The gun stays inactive until the GunCtr fields are set. AddComponent on an inactive
        // object runs Awake only on activation, so startup sees the effect and sunglasses.
        var gun = new GameObject("Gun");
        gun.SetActive(false);
        var fire = new GameObject("FireEffect");
        fire.transform.SetParent(gun.transform, false);
        fire.AddComponent<ParticleSystem>().duration = 0.5f;
        fire.SetActive(false);
        var glasses = new GameObject("GunSunGlasses");
        glasses.SetActive(false);
        var gc = gun.AddComponent<GunCtr>();
        gc.fireEffect = fire;
        gc.sunglasses = glasses;
        gun.SetActive(true);
        EngineHost.Run(20);
        // After firing, the gun's sunglasses appear only after more than 20 frames but within 40.
        gc.FireFunction();
        EngineHost.Run(20);
        Assert.False(glasses.activeSelf);
        EngineHost.Run(20);
        Assert.True(glasses.activeSelf);
        var jumperGlasses = JumperBhr.S.sr.transform.Find("SunGlasses").gameObject;
        SavePointTests.Arrive(1);
        SavePointTests.Arrive(2);
        Assert.True(gun.activeSelf);
        Assert.False(jumperGlasses.activeSelf);
        // The GamePass is looked up before stage 3 is reached, because it is hidden there and
        // GameObject.Find would miss it.
        var pass = GameObject.Find("Stage003m").transform.Find("GamePass").gameObject;
        // Reaching save point 3 wins the game. The pass is hidden, the victory panel opens, the
        // saveIndex becomes -10 and passFlag is saved. The sunglasses move from the gun to the
        // jumper, and both backgrounds show bg3.
        SavePointTests.Arrive(3);
        var data = PlayerDataManager.S.playerData;
        Assert.False(pass.activeSelf);
        Assert.True(WelcomeSceneCtr.S.victoryPanel.activeSelf);
        Assert.Equal((3, -10, true), (data.currentStageIndex, data.saveIndex, data.passFlag));
        Assert.Contains("\"passFlag\":true", PlayerPrefs.GetString("PlayerDataJson"));
        Assert.Contains("victory", AudioSource.played);
        Assert.True(jumperGlasses.activeSelf);
        Assert.False(gun.activeSelf);
        Assert.Equal(new[] { "bg3", "bg3" }, new[] { GameBGCtr.S.img1.sprite.name, GameBGCtr.S.img2.sprite.name });
        var mask = FullScreenMask.S;
        // The mask fades in, the menu opens while the screen is covered (between 20 and 45
        // frames), and then the mask fades fully out.
        mask.StartCoroutine(mask.OnAndOff());
        EngineHost.Run(20);
        Assert.True(mask.image.enabled);
        Assert.InRange(mask.image.color.a, 0.2f, 0.8f);
        Assert.False(WelcomeSceneCtr.S.menuPanel.activeSelf);
        EngineHost.Run(25);
        Assert.True(WelcomeSceneCtr.S.menuPanel.activeSelf);
        EngineHost.Run(45);
        Assert.Equal(0f, mask.image.color.a);
        Scene.NoExceptions();
        // After a restart from the saved prefs, a passed game shows bg3 on the second background
        // image at height 1920.
        Scene.Start(Scene.Prefs);
        EngineHost.Frame();
        Assert.Equal(("bg3", 1920f), (GameBGCtr.S.img2.sprite.name, GameBGCtr.S.img2.transform.localPosition.y));
        Scene.NoExceptions();
    }
}
