// Tests of a new game: it starts at jumpInitPoint in stage -1 with stages -1, 0 and 1 loaded and the new PlayerData on the HUD.
using UnityEngine;
using Xunit;

public class NewGameTests
{
    [Fact]
    public void NewGameStartsAtJumpInitPoint()
    {
        Scene.Play();
        var init = StageDirector.S.jumpInitPoint.position;
        Assert.Equal(init, JumperBhr.S.transform.position);
        Assert.Equal(init.y, StageCamera.S.transform.position.y);
        Assert.Equal(new[] { -1, 0, 1 }, Scene.Loaded());
        Assert.Equal(JumperState.Jump, JumperBhr.S.jumperState);
        // The HUD counts are compared only after 40 frames of play.
        EngineHost.Run(40);
        var data = PlayerDataManager.S.playerData;
        Assert.Equal(-1, data.currentStageIndex);
        // The hp shown is what is left, hpCount minus deathCount. For example, 5 hp with no deaths
        // shows "5".
        Assert.Equal((data.hpCount - data.deathCount).ToString(), StageUI.S.hp.text);
        Assert.Equal(data.starCount.ToString(), StageUI.S.star.text);
        Assert.Equal(data.beanCount.ToString(), StageUI.S.bean.text);
        Assert.Equal(new[] { "5", "2", "0" }, new[] { StageUI.S.hp.text, StageUI.S.star.text, StageUI.S.bean.text });
        Scene.NoExceptions();
    }
}
