// Tests of the props: bombs, jellies, clay, moving platforms and other props built into the host's scene as a stage prefab holds them.
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using Xunit;

public class PropTests
{
    // As a prefab holds a prop: script and collider on the root, the art (SpriteRenderer, Animator) on the child "Sprite".
    static T Prop<T>(float x, float y, float w, float h, bool trigger, Action<T, SpriteRenderer> set, string sprite = "prop") where T : MonoBehaviour
    {
        // Scene.Go with no parent returns an inactive root, so the script and collider are added
        // and set filled in before anything starts. The "Sprite" child is created active, but it
        // only runs once the root is activated at the end.
        var g = Scene.Go(typeof(T).Name, x, y);
        Scene.Box(g, w, h, trigger);
        var sr = Scene.Go("Sprite", x, y, g.transform).AddComponent<SpriteRenderer>();
        // The sprite is made from a name: "RedSlime1" for the first bomb, "Slime" for the jelly
        // and "prop" for everything else.
        sr.sprite = new Sprite(sprite);
        sr.gameObject.AddComponent<Animator>();
        var t = g.AddComponent<T>();
        set(t, sr);
        g.SetActive(true);
        return t;
    }

    static void Place(JumperBhr j, float x, float y)
    {
        // Velocity is zeroed so the jumper starts at rest where it is put, not carrying its last
        // bounce.
        j.transform.position = new Vector3(x, y, 0);
        j.selfRigidbody.velocity = Vector2.zero;
    }

    [Fact]
    public void BombsAndJelliesThrowWhatTouchesThemAndBombsGrowBack()
    {
        var j = Scene.Play();
        // Smoke is created between BeginAsset and EndAsset and handed to the bombs as their smoke
        // prefab. The checks look only for its copies, named "Smoke(Clone)".
        EngineHost.BeginAsset();
        var smoke = new GameObject("Smoke");
        EngineHost.EndAsset();
        var bomb = Prop<BombBhr>(1, 2, 1, 1, false, (b, sr) =>
        {
            b.expSpeed = 8; b.playerNoControlTime = 0.5f; b.prefabBombSmoke = smoke; b.respawnDuration = 2; b.respawnTime = 1;
            b.sr = sr; b.animator = sr.GetComponent<Animator>(); b.selfCollider = b.GetComponent<Collider2D>();
        }, "RedSlime1");
        // FadeOut hides the bomb at once. It comes back 59 to 61 frames later with its collider on
        // and "float" set, and no smoke exists yet.
        bomb.FadeOut();
        Assert.False(bomb.sr.enabled || bomb.selfCollider.enabled);
        Assert.InRange(Scene.Until(() => bomb.sr.enabled, 300), 59, 61);
        Assert.True(bomb.selfCollider.enabled && bomb.animator.GetBool("float"));
        Assert.Null(GameObject.Find("Smoke(Clone)"));
        // The bomb vanishes again when the bouncing jumper hits it. The jumper is thrown at
        // exactly expSpeed (8) with no x speed, its no-control timer is near 0.5, and the smoke
        // appears at the bomb's (1, 2).
        Scene.Until(() => !bomb.sr.enabled, 300);
        Assert.Equal(8, j.selfRigidbody.velocity.magnitude, 3);
        Assert.Equal(0, j.selfRigidbody.velocity.x);
        Assert.InRange(j.noControlTimer, 0.45f, 0.5f);
        Assert.Equal(new Vector3(1, 2, 0), GameObject.Find("Smoke(Clone)").transform.position);
        Assert.InRange(Scene.Until(() => bomb.sr.enabled, 300), 58, 61);
        // On respawn the sprite returns at scale zero. The collider turns on only once the scale
        // is back to one, so the bomb grows before it can be touched.
        Assert.Equal(Vector3.zero, bomb.sr.transform.localScale);
        Assert.InRange(Scene.Until(() => bomb.selfCollider.enabled, 300), 59, 62);
        Assert.Equal(Vector3.one, bomb.sr.transform.localScale);
        // Waits out one more disappearance before the second part of the test starts.
        Scene.Until(() => !bomb.sr.enabled, 90);
        // Away from the jumper: a Teacher in a trigger bomb, another falling on a jelly.
        var teacher = Scene.Body(new GameObject("T1") { tag = "Teacher" });
        // The teacher's 0.5 box at x -3.9 overlaps the trigger bomb's 1 box at x -4.5, because
        // 0.25 + 0.5 > 0.6. The teacher is straight to the right at the same y, so it is thrown
        // along (1, 0) at expSpeed 6.
        teacher.position = new Vector2(-3.9f, 4);
        Scene.Box(teacher.gameObject, 0.5f, 0.5f);
        var trig = Prop<BombBhr>(-4.5f, 4, 1, 1, true, (b, sr) =>
        {
            b.expSpeed = 6; b.playerNoControlTime = 0.3f; b.prefabBombSmoke = smoke; b.respawnDuration = 2;
            b.sr = sr; b.animator = sr.GetComponent<Animator>(); b.selfCollider = b.GetComponent<Collider2D>();
        });
        var jelly = Prop<JellyBhr>(-4.5f, 7, 1, 1, false, (b, sr) =>
        {
            b.bounceSpeed = 9; b.playerNoControlTime = 0.7f; b.sr = sr; b.animator = sr.GetComponent<Animator>();
        }, "Slime");
        // T2 has gravity 1 and starts at y 8, above the jelly whose top is at 7.5, so it falls
        // onto the jelly.
        var falling = Scene.Body(new GameObject("T2") { tag = "Teacher" }, 1);
        falling.position = new Vector2(-4.5f, 8);
        Scene.Box(falling.gameObject, 0.5f, 0.5f);
        EngineHost.Frame();
        Assert.Equal(new Vector2(6, 0), teacher.velocity);
        Assert.False(trig.sr.enabled || trig.animator.GetBool("float"));
        Assert.True(jelly.animator.GetBool("float"));
        // Once the jelly has a punch, T2 is moving up at bounceSpeed 9.
        Scene.Until(() => jelly.punch != null, 60);
        Assert.Equal(9, falling.velocity.y, 3);
        Assert.InRange(j.noControlTimer, 0.65f, 0.7f);
        // The jelly's sprite is off scale one after the hit and back to one 31 frames later.
        Assert.NotEqual(Vector3.one, jelly.sr.transform.localScale);
        EngineHost.Run(31);
        Assert.Equal(Vector3.one, jelly.sr.transform.localScale);
        Scene.NoExceptions();
    }

    [Fact]
    public void ClayHoldsTheConfusedJumperUntilATouchOrAPullFreesIt()
    {
        var j = Scene.Play();
        var anim = j.sr.GetComponent<Animator>();
        // While confused, the jumper plays no "jump" sound for 120 frames; once it is no longer
        // confused, the sound returns.
        j.PlayerBeConfused(true);
        AudioSource.played.Clear();
        EngineHost.Run(120);
        Assert.True(anim.GetBool("confuse"));
        Assert.DoesNotContain("jump", AudioSource.played);
        j.PlayerBeConfused(false);
        EngineHost.Run(120);
        Assert.False(anim.GetBool("confuse"));
        Assert.Contains("jump", AudioSource.played);
        // The clay is a kinematic body whose top is at y 3.2. The jumper dropped from 3.8 lands on
        // it and is held by its clayJoint.
        var clay = Prop<ClayBhr>(-4.5f, 3, 1, 0.4f, false, (c, sr) => c.selfRigidbody = Scene.Body(c.gameObject, 0, true));
        Place(j, -4.5f, 3.8f);
        Scene.Until(() => j.clayJoint.enabled, 30);
        Assert.Same(clay.selfRigidbody, j.clayJoint.connectedBody);
        Assert.True(anim.GetBool("confuse"));
        EngineHost.Run(60);
        // Held, the jumper rests 0.6 above the clay's centre.
        Assert.Equal(3.6f, j.transform.position.y, 2);
        AudioSource.played.Clear();
        Input.touches.Add(new Touch { position = new Vector2(540, 900) });
        TouchPad.S.OnPointerDown(new PointerEventData { position = new Vector2(540, 900) });
        // The pointer-down alone frees the jumper, with no frame run: the joint and "confuse" are
        // off, y speed is exactly 12, and one "jump" plays.
        Assert.False(j.clayJoint.enabled || anim.GetBool("confuse"));
        Assert.Equal(12, j.selfRigidbody.velocity.y);
        Assert.Equal(new[] { "jump" }, AudioSource.played);
        TouchPad.S.OnPointerUp(new PointerEventData());
        Input.touches.Clear();
        // The jumper falls back onto the clay and is caught again. It is still held 30 frames
        // later, so staying still does not free it.
        Scene.Until(() => j.clayJoint.enabled, 120);
        EngineHost.Run(30);
        Assert.True(j.clayJoint.enabled);
        Input.SetAxis("Horizontal", 1);
        // Pressing the horizontal axis frees the jumper within 1 to 4 frames and sends it up at 11
        // to 12.
        Assert.InRange(Scene.Until(() => !j.clayJoint.enabled, 10), 1, 4);
        Assert.InRange(j.selfRigidbody.velocity.y, 11, 12);
        Assert.False(anim.GetBool("confuse"));
        Scene.NoExceptions();
    }

    [Fact]
    public void PlatformOnItsPathCarriesTheJumperRestingOnIt()
    {
        var j = Scene.Play();
        // The platform starts with an empty tList and a kinematic body, so its moves are set
        // directly rather than by physics.
        var plat = Prop<MovePlatformBhr>(-4.5f, 3, 2, 0.4f, false, (m, sr) => { m.tList = new List<Transform>(); Scene.Body(m.gameObject, 0, true); });
        Place(j, -4.5f, 3.6f);
        EngineHost.Run(10);
        // Ten frames after the jumper is put on top, its transform is in the platform's list.
        Assert.Contains(j.transform, plat.tList);
        var path = new[] { new Vector3(-3.5f, 3, 0), new Vector3(-3.5f, 4, 0) };
        // The path (-4.5, 3) → (-3.5, 3) → (-3.5, 4) has two equal one-unit legs, so at a linear
        // pace the corner comes halfway through the 2-second tween. The 60-frame check expects the
        // platform there.
        plat.GetComponent<Rigidbody2D>().DOPathExt(path, 2).SetEase(Ease.Linear);
        EngineHost.Run(60);
        Assert.Equal(-3.5f, plat.transform.position.x, 3);
        Assert.Equal(3, plat.transform.position.y, 1);
        Assert.Equal(-3.5f, j.transform.position.x, 1);
        EngineHost.Run(63);
        Assert.Equal(path[1], plat.transform.position);
        Assert.Equal(-3.5f, j.transform.position.x, 1);
        // At the end of the path the jumper has been carried to x -3.5 and rests 0.6 above the
        // platform, at y 4.6.
        Assert.Equal(4.6f, j.transform.position.y, 1);
        Input.SetAxis("Horizontal", -1);
        // Steering off the platform empties its tList.
        Scene.Until(() => plat.tList.Count == 0, 60);
        Scene.NoExceptions();
    }

    [Fact]
    public void PropsPunchTurnHoldTheirAngleAndSendTheJumperThroughGates()
    {
        var j = Scene.Play();
        // The mushroom is on the ground layer, under where the jumper bounces at the start. The
        // bounce punches its scale within 1 ± punchFactor, and the scale is back to one 16 frames
        // later.
        var mush = Prop<MushroomBhr>(1, 1.3f, 1.2f, 0.4f, false, (m, sr) => { m.sr = sr; m.punchFactor = 0.3f; m.gameObject.layer = GameScene.GroundLayer; });
        var scale = mush.sr.transform;
        Scene.Until(() => scale.localScale != Vector3.one, 30);
        Assert.InRange(scale.localScale.x, 0.7f, 1.3f);
        EngineHost.Run(16);
        Assert.Equal(Vector3.one, scale.localScale);
        Scene.Until(() => scale.localScale != Vector3.one, 30);
        // Destroyed so the jumper's next bounces reach the props placed after it.
        UnityEngine.Object.Destroy(mush.gameObject);
        var turn = Prop<RotatePunch>(1, 2, 1, 1, true, (r, sr) => { r.angle = 20; r.duration = 2; });
        var held = new GameObject("Held");
        held.transform.SetParent(turn.transform, false);
        // The child with FixRotateAngle 30 keeps a world angle of 30 while its parent turns.
        held.AddComponent<FixRotateAngle>().angle = 30;
        Scene.Until(() => turn.__flag, 60);
        EngineHost.Run(10);
        Assert.NotEqual(0, turn.transform.eulerAngles.z);
        Assert.Equal(30, held.transform.eulerAngles.z, 3);
        // __flag stays set for 110 to 121 frames, after which the parent's angle is back to zero.
        Assert.InRange(Scene.Until(() => !turn.__flag, 300), 110, 121);
        Assert.Equal(0, turn.transform.eulerAngles.z, 3);
        Scene.Until(() => turn.__flag, 90);
        var to = new GameObject("To").transform;
        to.position = new Vector3(-2.2f, 2.6f, 0);
        AudioSource.played.Clear();
        // The gate sits under the bouncing jumper. Entering it moves the jumper to "To" at x -2.2
        // and plays the "gate" clip.
        Prop<TransportGateBhr>(1, 0.5f, 1, 1, true, (g, sr) => { g.to = to; g.gateSounds = new AudioClip("gate"); });
        Scene.Until(() => j.transform.position.x < 0, 90);
        Assert.Equal(-2.2f, j.transform.position.x, 1);
        Assert.Contains("gate", AudioSource.played);
        Scene.NoExceptions();
    }

    [Fact]
    public void MeltFadesAndOpensAndLightsChangeColourWhenTheJumperEnters()
    {
        var j = Scene.Play();
        // Starting from black, a rise in the ambient light's green shows the change has begun.
        RenderSettings.ambientLight = Color.black;
        var melt = Prop<MeltColorAlpha>(1, 1.5f, 2, 6, true, (m, sr) =>
        {
            m.sr = m.gameObject.AddComponent<SpriteShapeRenderer>(); m.endAlpha = 0.25f; m.duration = 0.5f;
        });
        Prop<BGColorChange>(1, 1.5f, 1, 1, true, (b, sr) => { b.endColor = Color.blue; b.duration = 1; });
        Prop<EnvLightColorChange>(1, 1.5f, 1, 1, true, (b, sr) => { b.endColor = Color.yellow; b.duration = 1; });
        // After 31 frames the melt is at endAlpha 0.25, while the one-second colour changes are
        // partway through.
        EngineHost.Run(31);
        Assert.Equal(0.25f, melt.sr.color.a);
        Assert.InRange(Camera.main.backgroundColor.b, 0.2f, 0.9f);
        Assert.InRange(RenderSettings.ambientLight.g, 0.2f, 0.9f);
        // Entering the exit raises the melt's alpha back from 0.25 and moves exit.t along y
        // between 0.1 and 1.9 (s = 2).
        var exit = Prop<MeltExit>(-4.5f, 1, 1, 1, true, (m, sr) => { m.t = sr.transform; m.s = 2; m.duration = 0.5f; m.Melt = melt.gameObject; });
        Place(j, -4.5f, 1);
        EngineHost.Run(15);
        Assert.InRange(melt.sr.color.a, 0.3f, 0.99f);
        Assert.InRange(exit.t.localPosition.y, 0.1f, 1.9f);
        EngineHost.Run(16);
        Assert.Equal(1, melt.sr.color.a);
        // Both objects are destroyed. Unity's == compares a destroyed object equal to null.
        Assert.True(melt == null && exit == null);
        EngineHost.Run(60);
        Assert.Equal(Color.blue, Camera.main.backgroundColor);
        Assert.Equal(Color.yellow, RenderSettings.ambientLight);
        Scene.NoExceptions();
    }
}
