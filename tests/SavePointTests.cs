// Tests of save points and stage streaming, resuming a saved game, and a level designer's test mode.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SavePointTests
{
    /// <summary>
    /// Stage indexes are formatted to three digits: 1 gives "Stage001m" and -1 gives "Stage-001m".
    /// </summary>
    public static Transform SavePoint(int stage) { return GameObject.Find($"Stage{stage:000}m").transform.Find("SavePoint"); }

    // The player steers up the staircase: toward the next step above the last one landed on, back over it when falling short.
    public static string ClimbToFirstSavePoint()
    {
        var prefs = Scene.Start();
        EngineHost.Run(1);
        var home = new Vector2(0, -0.5f);
        // Takes two frames per step, for at most 3000 frames, until the saved stage index reaches
        // 0.
        for (int f = 0; f < 3000 && PlayerDataManager.S.playerData.currentStageIndex < 0; f += 2)
        {
            // Each step is the top centre of a ground-layer box in a loaded stage. For a box of
            // height 0.4 whose object is at y 3, the step is at y 3.2.
            var steps = Scene.Loaded().SelectMany(i => GameObject.Find($"Stage{i:000}m").GetComponentsInChildren<BoxCollider2D>())
                .Where(c => c.gameObject.layer == GameScene.GroundLayer)
                .Select(c => new Vector2(c.transform.position.x, c.transform.position.y + c.size.y / 2)).ToList();
            var p = JumperBhr.S.transform.position;
            float vy = JumperBhr.S.selfRigidbody.velocity.y, feet = p.y - 0.4f;
            // A y speed above 10.5 means the jumper has just bounced. The highest step at or below
            // its feet (0.4 under its centre) and within 1.9 horizontally becomes home.
            if (vy > 10.5f && steps.Any(q => q.y <= feet + 0.05f && Mathf.Abs(p.x - q.x) < 1.9f))
                home = steps.Where(q => q.y <= feet + 0.05f && Mathf.Abs(p.x - q.x) < 1.9f).OrderBy(q => q.y).Last();
            var next = steps.Where(q => q.y > home.y + 0.1f).OrderBy(q => q.y).First();
            // While falling with its feet below the next step, the jumper steers back over home;
            // otherwise it aims at next. Within 0.3 of the target the axis is 0, otherwise ±1.
            var target = vy <= 0 && feet < next.y ? home : next;
            Input.SetAxis("Horizontal", Mathf.Abs(p.x - target.x) < 0.3f ? 0 : Mathf.Sign(target.x - p.x));
            EngineHost.Run(2);
        }
        Input.SetAxis("Horizontal", 0);
        return prefs;
    }

    // As a player arriving there: the jumper enters the save point's trigger from below.
    public static void Arrive(int stage, int frames = 150)
    {
        // Starts the jumper 1.2 above the save point.
        JumperBhr.S.transform.position = SavePoint(stage).position + new Vector3(0, 1.2f, 0);
        EngineHost.Run(frames);
    }

    /// <summary>
    /// The background image at local position zero is the visible one; Single fails if both images
    /// are there or neither is.
    /// </summary>
    static string VisibleBG() { return new[] { GameBGCtr.S.img1, GameBGCtr.S.img2 }.Single(i => i.transform.localPosition == Vector3.zero).sprite.name; }

    [Fact]
    public void SavePointsSaveStreamStagesAndOnlyOnce()
    {
        ClimbToFirstSavePoint();
        var data = PlayerDataManager.S.playerData;
        Assert.Equal(0, data.currentStageIndex);
        Assert.Equal("Level 1", StageUI.S.levelName.text);
        Assert.False(WelcomeSceneCtr.S.guidePanel.activeSelf);
        Assert.Contains("\"levelStr\":\"Level 1\"", PlayerPrefs.GetString("PlayerDataJson"));
        // 130 frames after the save, stage -1 is gone and stage 2 is placed at x 0, at the height
        // of stage 1's save point.
        EngineHost.Run(130);
        Assert.Equal(new[] { 0, 1, 2 }, Scene.Loaded());
        var below = SavePoint(1).position;
        Assert.Equal(new Vector3(0, below.y, 0), GameObject.Find("Stage002m").transform.position);
        var sp = SavePoint(0).GetComponent<SavePointBhr>();
        Assert.Equal(sp.flagEndPoint.position, sp.flag.position);
        Assert.Equal("bg0", VisibleBG());
        data.playCount = 2; // as two deaths since the last save leave it
        Arrive(1);
        Assert.Equal(new[] { 1, 2, 3 }, Scene.Loaded());
        // Arriving saves: stage and save index become 1, playCount is reset to 0, and the level
        // becomes "Level 2".
        Assert.Equal((1, 1, 0, "Level 2"), (data.currentStageIndex, data.saveIndex, data.playCount, data.levelStr));
        Assert.Equal("bg1", VisibleBG());
        Assert.Equal(new[] { "flag", "flag" }, AudioSource.played.Where(c => c == "flag"));
        Assert.Equal(new[] { "bgm0", "bgm1" }, AudioSource.played.Where(c => c.StartsWith("bgm")));
        data.playCount = 2; // the jumper bounces back through the save point it passed: nothing is saved
        EngineHost.Run(200);
        // playCount keeps its 2 and no third "flag" plays, so nothing is saved on the second pass.
        Assert.Equal(2, data.playCount);
        Assert.Equal(2, AudioSource.played.Count(c => c == "flag"));
        Scene.NoExceptions();
    }

    [Fact]
    public void ASavedGameResumesAtItsSavePoint()
    {
        var prefs = ClimbToFirstSavePoint();
        Arrive(1);
        // Starting again with the same prefs file resumes the saved game, with only stages 1 and 2
        // loaded.
        Scene.Start(prefs);
        EngineHost.Run(1);
        Assert.Equal(new[] { 1, 2 }, Scene.Loaded());
        Assert.Equal(SavePoint(1).position, JumperBhr.S.transform.position);
        Assert.Equal(SavePoint(1).position.y, StageCamera.S.transform.position.y);
        var passed = SavePoint(1).GetComponent<SavePointBhr>();
        var next = SavePoint(2).GetComponent<SavePointBhr>();
        // The passed save point's flag is at its end point; the next one's is not.
        Assert.Equal(passed.flagEndPoint.position, passed.flag.position);
        Assert.NotEqual(next.flagEndPoint.position, next.flag.position);
        Assert.Equal("Level 2", StageUI.S.levelName.text);
        Assert.Equal("bg1", VisibleBG());
        Assert.False(WelcomeSceneCtr.S.guidePanel.activeSelf);
        EngineHost.Run(60);
        Assert.Equal(new[] { "5", "2", PlayerDataManager.S.playerData.beanCount.ToString() }, new[] { StageUI.S.hp.text, StageUI.S.star.text, StageUI.S.bean.text });
        Assert.Equal(1, PlayerDataManager.S.playerData.currentStageIndex);
        Scene.NoExceptions();
    }

    [Fact]
    public void TestModeKeepsACopyAsideSavesNothingAndPutsItBackOnDeath()
    {
        var prefs = Scene.Start();
        // Test mode is set before the stage and the jumper are created.
        StageDirector.S.test = true;
        var stage = Object.Instantiate(Resources.Load<GameObject>("Stages/Stage003m"));
        // Renamed so that finding "Stage003m" by name still works after Instantiate adds
        // "(Clone)".
        stage.name = "Stage003m";
        var start = new Vector3(2.2f, 10, 0);
        Object.Instantiate(StageDirector.S.prefabJumper, start, Quaternion.identity);
        EngineHost.Run(200);
        var backup = StageDirector.S.testStageBackup;
        Assert.Same(stage, StageDirector.S.testStage);
        Assert.False(backup.activeSelf);
        Assert.True(stage.transform.Find("GamePass").gameObject.activeSelf);
        Assert.False(WelcomeSceneCtr.S.victoryPanel.activeSelf);
        var sp = stage.transform.Find("SavePoint").GetComponent<SavePointBhr>();
        Assert.NotEqual(sp.flagEndPoint.position, sp.flag.position);
        // In test mode the level and HP texts stay empty, the stage index stays -1, and nothing is
        // written to the prefs file.
        Assert.Equal(("", ""), (StageUI.S.levelName.text, StageUI.S.hp.text));
        Assert.Equal(-1, PlayerDataManager.S.playerData.currentStageIndex);
        Assert.False(File.Exists(prefs) && File.ReadAllText(prefs).Contains("PlayerDataJson"));
        var first = JumperBhr.S;
        // Steers right until x 4.7 and stops once a different jumper exists, with 600 frames at
        // most. A null or destroyed JumperBhr.S converts to false, so the steering reads 0 for
        // that frame.
        for (int f = 0; f < 600 && (JumperBhr.S == null || ReferenceEquals(JumperBhr.S, first)); f++)
        {
            Input.SetAxis("Horizontal", JumperBhr.S && JumperBhr.S.transform.position.x < 4.7f ? 1 : 0);
            EngineHost.Frame();
        }
        Assert.True(stage == null);
        Assert.Equal(start, JumperBhr.S.transform.position);
        EngineHost.Frame();
        // One frame after the new jumper appears, the hidden copy is active as the test stage, a
        // new inactive copy is kept aside, and the time scale is back to 1.
        Assert.Same(backup, StageDirector.S.testStage);
        Assert.True(backup.activeSelf);
        Assert.False(StageDirector.S.testStageBackup.activeSelf);
        Assert.NotSame(backup, StageDirector.S.testStageBackup);
        Assert.Equal(1f, Time.timeScale);
        Scene.NoExceptions();
    }
}
