// Tests of dying and respawning at the last save point, eight tries, HP running out, stars making the jumper invincible.
using System.Linq;
using UnityEngine;
using Xunit;

public class DeathTests
{
    /// <summary>
    /// Shortcut to the player data that the death and respawn code updates.
    /// </summary>
    static PlayerData Data { get { return PlayerDataManager.S.playerData; } }

    /// <summary>
    /// Alive treats the jumper as playing only while it exists and time runs at normal speed,
    /// because every death, tip and alert in these tests pauses time.
    /// </summary>
    static bool Alive() { return JumperBhr.S != null && Time.timeScale == 1; }

    /// <summary>
    /// Laser sends OnLaser to the jumper with a new object as the argument; DontRequireReceiver
    /// keeps the call from failing when nothing answers it.
    /// </summary>
    static void Laser() { JumperBhr.S.gameObject.SendMessage("OnLaser", new GameObject("Laser"), SendMessageOptions.DontRequireReceiver); }

    /// <summary>
    /// VoidAt puts a trigger box on the enemy-void layer at a point, either to kill the jumper
    /// again on every respawn or to test that invincibility ignores it.
    /// </summary>
    static GameObject VoidAt(Vector3 p)
    {
        var g = new GameObject("Void");
        g.layer = GameScene.EnemyVoidLayer;
        g.transform.position = p;
        g.AddComponent<BoxCollider2D>().isTrigger = true;
        return g;
    }

    [Fact]
    public void DiesOnTheThornOrFallingAndRespawnsAtTheLastSavePoint()
    {
        Scene.Start();
        // Steering left from the start leads onto the thorn, and the hit is expected to pause time
        // at once.
        Input.SetAxis("Horizontal", -1);
        Scene.Until(() => Time.timeScale == 0);
        var j = JumperBhr.S;
        Assert.Equal(1, j.sr.GetComponent<Animator>().GetTriggerCount("hit"));
        Assert.Contains("\"playCount\":1", PlayerPrefs.GetString("PlayerDataJson"));
        // The jumper is still there 25 frames after the hit and gone by 35, when the "die" sound
        // and the death effect appear.
        EngineHost.Run(25);
        Assert.True(j != null && !AudioSource.played.Contains("die"));
        EngineHost.Run(10);
        Assert.True(j == null && AudioSource.played.Contains("die") && GameObject.Find("DeathEffect(Clone)") != null);
        Scene.Until(() => FullScreenMask.S.image.enabled);
        // While the mask covers the screen, stage 0 is expected to be unloaded and then loaded
        // again next to stages -1 and 1, with no jumper and time still paused.
        Assert.Equal(new[] { -1, 0, 1 }, Scene.Loaded());
        Scene.Until(() => !Scene.Loaded().Contains(0));
        Assert.True(JumperBhr.S == null && Time.timeScale == 0);
        Scene.Until(Alive, 20);
        Assert.Equal(StageDirector.S.jumpInitPoint.position, JumperBhr.S.transform.position);
        Assert.Equal(new[] { -1, 0, 1 }, Scene.Loaded());
        // One death costs one hp, so the counter shows 4 after respawning at jumpInitPoint.
        Assert.Equal(1, Data.deathCount);
        Assert.Equal("4", StageUI.S.hp.text);
        EngineHost.Run(45);
        Assert.False(FullScreenMask.S.image.enabled);
        Input.SetAxis("Horizontal", 1);
        var flag = SavePointTests.SavePoint(0);
        // The jumper is set beside save point 0 at the height of its box, moving right, and the
        // loop waits until it has wrapped round to the left half of the screen.
        JumperBhr.S.transform.position = new Vector3(5.5f, flag.position.y + flag.GetComponent<BoxCollider2D>().offset.y, 0);
        JumperBhr.S.selfRigidbody.velocity = Vector2.zero;
        Scene.Until(() => JumperBhr.S.transform.position.x < 0, 30);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(0, Data.currentStageIndex);
        Scene.Until(() => Time.timeScale == 0);
        // The death this time is a fall: the jumper ends up more than 9.4 below the camera centre.
        Assert.True(JumperBhr.S.transform.position.y < StageCamera.S.transform.position.y - 9.4f);
        Scene.Until(Alive);
        Assert.Equal(SavePointTests.SavePoint(0).position, JumperBhr.S.transform.position);
        // The respawn is now at save point 0, with only stages 0 and 1 loaded; playCount is back
        // to 1 after this second death, and hp shows 3.
        Assert.Equal(new[] { 0, 1 }, Scene.Loaded());
        Assert.Equal(1, Data.playCount);
        Assert.Equal("3", StageUI.S.hp.text);
        Scene.NoExceptions();
    }

    [Fact]
    public void TheEighthTryOpensTheTipWithStarsOrTheNoStarAlertWithout()
    {
        Scene.Play();
        // With 20 hp, eight deaths cannot run hp out, so the no-hp alert never gets in the way of
        // the tip.
        Data.hpCount = 20;
        var hazard = VoidAt(StageDirector.S.jumpInitPoint.position);
        // The void at the spawn point kills the jumper after every respawn, so seven rounds leave
        // 7 deaths, 7 tries and 13 hp.
        for (int i = 1; i <= 7; i++)
        {
            Scene.Until(() => !Alive());
            Scene.Until(Alive);
        }
        Assert.Equal(new[] { 7, 7 }, new[] { Data.deathCount, Data.playCount });
        Assert.Equal("13", StageUI.S.hp.text);
        Scene.Until(() => !Alive());
        // On the eighth death the tip panel is expected to open with the jumper kept and time
        // paused, and deathCount must not rise until the tip is closed.
        EngineHost.Run(200);
        Assert.True(JumperBhr.S != null && Time.timeScale == 0 && StageUI.S.tipUI.activeSelf);
        Assert.Equal(7, Data.deathCount);
        UnityEngine.Object.Destroy(hazard);
        StageUI.S.OnClickCloseTipBtn();
        Scene.Until(Alive);
        // Closing the tip counts the eighth death and restarts the try count at 1.
        Assert.Equal(new[] { 8, 1 }, new[] { Data.deathCount, Data.playCount });
        // Setting playCount back to 7 makes the next laser death an eighth try again; taking a
        // star instead must leave the death uncounted and bring the jumper back invincible.
        Data.playCount = 7;
        Laser();
        Assert.True(StageUI.S.tipUI.activeSelf);
        StageUI.S.OnStarClick();
        EngineHost.Run(60);
        Assert.True(Alive() && JumperBhr.S.invincibleTimer > 0);
        Assert.Equal(new[] { 8, 1 }, new[] { Data.deathCount, Data.starCount });
        Data.starCount = 0;
        // These 300 frames let the star's invincibility run out so that the next laser kills; with
        // starCount 0, the no-star panel is expected instead of the tip.
        EngineHost.Run(300);
        Laser();
        EngineHost.Run(200);
        Assert.True(JumperBhr.S != null && Time.timeScale == 0 && StageUI.S.noStarPanel.activeSelf);
        StageUI.S.OnClickCloseStarAlertBtn();
        Scene.Until(Alive);
        Assert.Equal(new[] { 9, 1 }, new[] { Data.deathCount, Data.playCount });
    }

    [Fact]
    public void OutOfHpShowsZeroAndTheNoHpAlertThenTheMenu()
    {
        Scene.Play();
        // Starting from 5 hp, each laser death lowers the counter by one, down to "0" on the
        // fifth, which still respawns.
        for (int hp = 4; hp >= 0; hp--)
        {
            Laser();
            Scene.Until(Alive);
            Assert.Equal(hp.ToString(), StageUI.S.hp.text);
        }
        EngineHost.Run(1);
        // One frame after that fifth respawn, the no-hp panel is expected to pause the game;
        // closing it must open the welcome menu and hide the panel.
        Assert.True(StageUI.S.noHpPanel.activeSelf && Time.timeScale == 0);
        var menu = WelcomeSceneCtr.S.menuPanel;
        Assert.False(menu.activeSelf);
        StageUI.S.OnClickCloseHpAlertBtn();
        Assert.True(menu.activeSelf && !StageUI.S.noHpPanel.activeSelf);
    }

    [Fact]
    public void AStarMakesTheJumperInvincibleForAWhile()
    {
        var j = Scene.Play(10);
        var anim = j.sr.GetComponent<Animator>();
        var skill = StageUI.S.starSkill.gameObject.AddComponent<TestUI>();
        AudioSource.played.Clear();
        // The second click comes while the jumper is already invincible and is expected to do
        // nothing: only one "star" sound, and one star spent in the saved data.
        skill.OnInvincibleClick();
        skill.OnInvincibleClick();
        Assert.Equal(new[] { "star" }, AudioSource.played);
        Assert.Contains("\"starCount\":1", PlayerPrefs.GetString("PlayerDataJson"));
        Assert.Equal("1", StageUI.S.star.text);
        Assert.True(j.starEffect.isPlaying);
        Assert.Equal(j.invincibleDuration, j.invincibleTimer);
        var colors = new System.Collections.Generic.HashSet<Color>();
        // The loop samples the sprite colour before each of 30 frames; at least three different
        // colours show that it cycles while invincible.
        for (int i = 0; i < 30; i++, EngineHost.Frame())
            colors.Add(j.sr.color);
        Assert.True(colors.Count >= 3 && anim.GetBool("invincible"));
        // Neither the void nor the laser may kill the invincible jumper; placing it 9.7 below the
        // camera centre must bounce it up faster than jumpSpeed instead of ending in a fall death.
        var hazard = VoidAt(j.transform.position);
        Laser();
        EngineHost.Run(2);
        UnityEngine.Object.Destroy(hazard);
        var back = j.transform.position;
        j.transform.position = new Vector3(1, StageCamera.S.transform.position.y - 9.7f, 0);
        EngineHost.Run(3);
        Assert.True(j.selfRigidbody.velocity.y > j.jumpSpeed);
        j.transform.position = back;
        j.selfRigidbody.velocity = Vector2.zero;
        Assert.True(Alive() && anim.GetTriggerCount("hit") == 0);
        EngineHost.Run(270);
        // After 270 more frames the timer must be exactly 0, with the colour, particles and
        // animator flag all reset.
        Assert.Equal(0, j.invincibleTimer);
        Assert.True(j.sr.color == Color.white && !j.starEffect.isPlaying && !anim.GetBool("invincible"));
        Data.starCount = 0;
        // With no stars, clicking opens the no-star panel and leaves the counter at "0"; after the
        // panel is closed, a laser kills again and pauses time.
        skill.OnInvincibleClick();
        Assert.True(StageUI.S.noStarPanel.activeSelf);
        Assert.Equal("0", StageUI.S.star.text);
        StageUI.S.OnClickCloseStarAlertBtn();
        EngineHost.Run(5);
        Assert.True(Alive());
        Laser();
        Assert.Equal(0, Time.timeScale);
    }
}
