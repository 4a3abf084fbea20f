// Tests of the dialogs, gamepad input, teacher and the first jumper, in the host's stage scene.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DialogInputTeacherTests
{
    /// <summary>
    /// Seconds turns seconds into frames at 60 per second, rounded, so 0.35 s runs 21 frames and
    /// 0.2 s runs 12.
    /// </summary>
    static void Seconds(float s) { EngineHost.Run((int)Math.Round(s * 60)); }

    /// <summary>
    /// Body builds a player-layer object with the tag, a body, a 0.8 box, a disabled FixedJoint2D
    /// for clay and a child sprite, then adds T; callers fill T's fields and activate the object
    /// afterwards.
    /// </summary>
    static T Body<T>(string name, float x, float y, string tag) where T : MonoBehaviour
    {
        var g = Scene.Go(name, x, y, null, GameScene.PlayerLayer);
        g.tag = tag;
        Scene.Body(g, 2);
        Scene.Box(g, 0.8f, 0.8f);
        g.AddComponent<FixedJoint2D>().enabled = false;
        Scene.Go("Sprite", x, y, g.transform).AddComponent<SpriteRenderer>();
        return g.AddComponent<T>();
    }

    static JumperTeacher Teacher(float x, float y)
    {
        var t = Body<JumperTeacher>("Teacher", x, y, "Teacher");
        t.selfRigidbody = t.GetComponent<Rigidbody2D>();
        t.clayJoint = t.GetComponent<FixedJoint2D>();
        t.jumperState = JumperState.Jump;
        t.jumpSpeed = 12;
        t.clayReleaseForce = 30;
        t.footOffset = new Vector2(0, -0.4f);
        t.footSize = new Vector2(0.7f, 0.1f);
        // Both the ground check and the foot check look only at the ground layer.
        t.groundLayerMask = t.footLayerMask = 1 << GameScene.GroundLayer;
        t.enemyLayer = GameScene.EnemyLayer;
        t.enemyVoidLayer = GameScene.EnemyVoidLayer;
        t.prefabDeathEffect = StageDirector.S.prefabDeathEffect;
        t.gameObject.SetActive(true);
        return t;
    }

    /// <summary>
    /// Renaming the found effect keeps a later Find for "DeathEffect(Clone)" from returning this
    /// one again.
    /// </summary>
    static Vector3 Effect()
    {
        var fx = GameObject.Find("DeathEffect(Clone)");
        fx.name = "Done";
        return fx.transform.position;
    }

    [Fact]
    public void DialogBoxesTypeOutUnderTheirOwnerAndAreCleaned()
    {
        Scene.Play(2);
        var owner = JumperBhr.S.gameObject;
        // The number 5 picks the DialogBox5 prefab; the box is parented to the owner at the given
        // local offset, and true is expected to mirror its image to x scale -1.
        DialogManager.S.ShowDialog("Hello", 5, true, owner, new Vector3(0, 1, 0));
        var d = owner.GetComponentInChildren<DialogBhr>();
        Assert.Equal("DialogBox5(Clone)", d.name);
        Assert.Equal(new Vector3(0, 1, 0), d.transform.localPosition);
        Assert.Equal(-1f, d.image.transform.localScale.x);
        Assert.Equal("", d.text.text);
        // The text types out letter by letter from empty: two letters after 0.2 s and all five by
        // 0.55 s.
        Seconds(0.2f);
        Assert.Equal("He", d.text.text);
        Seconds(0.35f);
        Assert.Equal("Hello", d.text.text);
        // The add mode keeps the existing box and adds a second one, unmirrored because of false;
        // a plain ShowDialog then leaves only its own box.
        DialogManager.S.ShowDialogAddMode("Go up!", 42, false, owner, new Vector3(1, 2, 0));
        EngineHost.Frame();
        var boxes = owner.GetComponentsInChildren<DialogBhr>();
        Assert.Equal(new[] { "DialogBox5(Clone)", "DialogBox42(Clone)" }, boxes.Select(b => b.name));
        Assert.Equal(1f, boxes[1].image.transform.localScale.x);
        DialogManager.S.ShowDialog("Hi", 2, false, owner, Vector3.zero);
        Seconds(0.3f);
        Assert.Equal("Hi", owner.GetComponentsInChildren<DialogBhr>().Single().text.text);
        // CleanDialogs must remove every box from the owner within one frame.
        DialogManager.S.CleanDialogs();
        EngineHost.Frame();
        Assert.Empty(owner.GetComponentsInChildren<DialogBhr>());
        Scene.NoExceptions();
    }

    [Fact]
    public void GamepadButtonsAndTriggersGiveEdgesOnce()
    {
        Scene.Play(2);
        // A Down flag holds only in the first frame of a press, while the held flag stays on for
        // as long as the button is down.
        Input.SetButton("A", true);
        EngineHost.Frame();
        Assert.True(InputExt.ButtonDownA && InputExt.ButtonA && InputExt.AnyButtonDown() && InputExt.AnyOpButtonDown());
        EngineHost.Frame();
        Assert.False(InputExt.ButtonDownA || InputExt.AnyButtonDown());
        Assert.True(InputExt.ButtonA && InputExt.AnyOpButton());
        Input.SetButton("A", false);
        // Releasing A gives ButtonUpA in the same frame that START goes down; START counts for
        // AnyButtonDown but is expected not to count as an op button.
        Input.SetButton("START", true);
        EngineHost.Frame();
        Assert.True(InputExt.ButtonUpA && InputExt.AnyOpButtonUp() && InputExt.ButtonDownSTART && InputExt.AnyButtonDown());
        Assert.False(InputExt.ButtonA || InputExt.AnyOpButtonDown() || InputExt.AnyOpButton());
        // An LT axis value of 0.6 counts as a press with its own edge flags; the (1, 1) stick is
        // normalised, so Direction.x is 1/√2 ≈ 0.7071.
        Input.SetAxis("LT", 0.6f);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        EngineHost.Frame();
        Assert.True(InputExt.ButtonDownLT && InputExt.ButtonLT && !InputExt.ButtonDownRT && InputExt.AnyOpButtonDown());
        Assert.Equal(0.7071f, InputExt.Direction.x, 3);
        Assert.True(InputExt.AnyDirection());
        EngineHost.Frame();
        Assert.True(InputExt.ButtonLT && !InputExt.ButtonDownLT && !InputExt.ButtonUpLT);
        // Letting the trigger go gives a release edge for one frame only.
        Input.SetAxis("LT", 0);
        EngineHost.Frame();
        Assert.True(InputExt.ButtonUpLT && !InputExt.ButtonLT && InputExt.AnyOpButtonUp());
        EngineHost.Frame();
        Assert.False(InputExt.ButtonUpLT || InputExt.AnyButtonUp());
    }

    [Fact]
    public void TeacherBouncesWrapsHangsOnClayAndDies()
    {
        Scene.Play(2);
        var a = Teacher(-5, 1);
        float maxVy = 0, minY = 1;
        // Over 60 frames the bounce should peak at nearly jumpSpeed 12, with the lowest point just
        // under y 0.
        for (int i = 0; i < 60; i++, EngineHost.Frame())
        {
            maxVy = Math.Max(maxVy, a.selfRigidbody.velocity.y);
            minY = Math.Min(minY, a.transform.position.y);
        }
        Assert.InRange(maxVy, 11.5f, 12f);
        Assert.InRange(minY, -0.1f, -0.01f);
        // At x 5.9 the teacher is expected to wrap to -5.8 within two frames.
        a.transform.position = new Vector3(5.9f, 1, 0);
        EngineHost.Run(2);
        Assert.Equal(-5.8f, a.transform.position.x, 2);
        // A thorn on the enemy layer placed on the teacher kills it, and the death effect appears
        // at the teacher's wrapped x.
        var thorn = new GameObject("Thorn");
        thorn.layer = GameScene.EnemyLayer;
        thorn.transform.position = a.transform.position;
        Scene.Box(thorn, 0.6f, 0.6f);
        EngineHost.Run(10);
        Assert.True(a == null);
        Assert.Equal(-5.8f, Effect().x, 2);

        // While attached to a kinematic clay the teacher stays at y 5.5; ReleaseClay must disable
        // the joint and set the upward speed to jumpSpeed 12.
        var b = Teacher(-5, 5.5f);
        var clay = new GameObject("Clay").AddComponent<ClayBhr>();
        clay.transform.position = b.transform.position;
        clay.selfRigidbody = clay.gameObject.AddComponent<Rigidbody2D>();
        clay.selfRigidbody.isKinematic = true;
        b.AttachClay(clay);
        Seconds(0.5f);
        Assert.Equal(5.5f, b.transform.position.y, 2);
        b.ReleaseClay();
        Assert.False(b.clayJoint.enabled);
        Assert.Equal(12f, b.selfRigidbody.velocity.y);
        b.transform.position = clay.transform.position;
        b.selfRigidbody.velocity = Vector2.zero;
        b.AttachClay(clay);
        Seconds(0.2f);
        // Moving the clay sideways at 4 is expected to release the teacher on its own within four
        // frames, with an upward speed above 9.
        clay.selfRigidbody.velocity = new Vector2(4, 0);
        EngineHost.Run(4);
        Assert.False(b.clayJoint.enabled);
        Assert.True(b.selfRigidbody.velocity.y > 9);
        // The laser two units to the left, with the player layer in its mask, kills the teacher;
        // the effect lands 2 to 3 right of the laser.
        var laser = new GameObject("Laser").AddComponent<LaserBhr>();
        laser.transform.position = b.transform.position - new Vector3(2, 0, 0);
        laser.lr = laser.gameObject.AddComponent<LineRenderer>();
        laser.animator = laser.gameObject.AddComponent<Animator>();
        laser.reflectTimes = 2;
        laser.groundLayer = GameScene.GroundLayer;
        laser.layerMask = 1 << GameScene.GroundLayer | 1 << GameScene.PlayerLayer;
        laser.on = true;
        EngineHost.Run(10);
        Assert.True(b == null);
        Assert.InRange(Effect().x - laser.transform.position.x, 2f, 3f);
        Scene.NoExceptions();
    }

    [Fact]
    public void FirstJumperSteersBouncesAndHandsItsFallToTheDirector()
    {
        Scene.Play(2);
        // The first jumper reuses Body with no tag, and its settings are filled before activation,
        // which is expected to make it JumperBhr1.S.
        var j = Body<JumperBhr1>("Jumper1", -4.5f, 0, "Untagged");
        j.selfRigidbody = j.GetComponent<Rigidbody2D>();
        j.clayJoint = j.GetComponent<FixedJoint2D>();
        j.sr = j.transform.GetChild(0).GetComponent<SpriteRenderer>();
        j.starEffect = j.sr.gameObject.AddComponent<ParticleSystem>();
        j.jumperState = JumperState.Jump;
        j.jumpSpeed = 12;
        j.maxSpeedH = 5;
        j.forceFactor = 10;
        j.maxForceH = 40;
        j.clayReleaseForce = 30;
        j.accFactor = 10;
        j.accFilter = 0.2f;
        j.enemyLayer = GameScene.EnemyLayer;
        j.invincibleDuration = 5;
        j.invincibleColorChangeInterval = 0.1f;
        j.invincibleColorArray = new[] { Color.white, Color.yellow, Color.cyan };
        j.gameObject.SetActive(true);
        Assert.Same(j, JumperBhr1.S);
        float maxVy = 0;
        for (int i = 0; i < 60; i++, EngineHost.Frame())
            maxVy = Math.Max(maxVy, j.selfRigidbody.velocity.y);
        Assert.InRange(maxVy, 11.5f, 12f);
        // Holding left for 0.25 s should bring the speed close to, but not past, maxSpeedH 5, and
        // turn the jumper to face left with its sprite flipped.
        Input.SetAxis("Horizontal", -1);
        Seconds(0.25f);
        Assert.InRange(j.selfRigidbody.velocity.x, -5f, -4f);
        Assert.True(j.faceX < 0 && j.sr.flipX);
        Input.SetAxis("Horizontal", 0);
        // With the stick released, a device tilt of 0.5 alone is expected to steer the jumper
        // right.
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Seconds(0.5f);
        Assert.True(j.selfRigidbody.velocity.x > 4 && !j.sr.flipX);
        Input.acceleration = Vector3.zero;
        var old = JumperBhr.S;
        // Dropping it to y -5 causes a fall death: time pauses within 60 frames and resumes within
        // 300 more, once the stage director has replaced the jumper.
        j.transform.position = new Vector3(-4.5f, -5, 0);
        for (int i = 0; i < 60 && Time.timeScale > 0; i++)
            EngineHost.Frame();
        Assert.Equal(0f, Time.timeScale);
        for (int i = 0; i < 300 && Time.timeScale == 0; i++)
            EngineHost.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(old == null && JumperBhr.S != null);
        Assert.Equal(1, PlayerDataManager.S.playerData.deathCount);
        Assert.Contains("die", AudioSource.played);
        // The new jumper is a JumperBhr, while JumperBhr1.S must still point to j.
        Assert.Same(j, JumperBhr1.S);
        Scene.NoExceptions();
    }
}
