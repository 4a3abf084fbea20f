// Tests of the hazards and enemies: each hazard built into the stage scene as its prefab holds it, run by frames.
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests
{
    /// <summary>
    /// Layer masks for the ground and player layers, used by the hazards' raycasts.
    /// </summary>
    const int Ground = 1 << GameScene.GroundLayer, Player = 1 << GameScene.PlayerLayer;

    /// <summary>
    /// Ticker counts physics steps, so tests can wait a number of steps instead of frames.
    /// </summary>
    class Ticker : MonoBehaviour
    {
        public static int n;
        void FixedUpdate() { n++; }
    }

    // The stage scene with its jumper held still at (x, y).
    static JumperBhr Held(float x = 0, float y = 3)
    {
        // The jumper script is disabled and the body made kinematic, so the jumper stays where it
        // is put while hazards act on it.
        var j = Scene.Play(2);
        new GameObject("Ticker").AddComponent<Ticker>();
        j.enabled = false;
        j.selfRigidbody.isKinematic = true;
        j.selfRigidbody.velocity = Vector2.zero;
        j.transform.position = new Vector3(x, y, 0);
        AudioSource.played.Clear();
        return j;
    }

    static void Steps(int n)
    {
        // The loop also stops when time is paused by a death, since FixedUpdate does not run at
        // timeScale 0 and the count would never reach its end.
        for (int end = Ticker.n + n; Ticker.n < end && Time.timeScale > 0;)
            EngineHost.Frame();
    }

    static void Solid(float x, float y, float w, float h) { Scene.Box(Scene.Go("Wall", x, y, null, GameScene.GroundLayer), w, h).gameObject.SetActive(true); }

    static void Near(float x, float y, Vector3 v) { Assert.True(Mathf.Abs(v.x - x) < 0.01f && Mathf.Abs(v.y - y) < 0.01f, $"{v}"); }

    /// <summary>
    /// Killed checks one "hit" trigger, paused time and one try recorded; with dead false, it
    /// checks the state of a living jumper instead.
    /// </summary>
    static void Killed(JumperBhr j, bool dead = true)
    {
        Assert.Equal(dead ? 1 : 0, j.sr.GetComponent<Animator>().GetTriggerCount("hit"));
        Assert.Equal(dead ? 0f : 1f, Time.timeScale);
        Assert.Equal(dead ? 1 : 0, PlayerDataManager.S.playerData.playCount);
        Scene.NoExceptions();
    }

    [Fact]
    public void BlackBulletsAndCrossesKillTheJumperTheyTouch()
    {
        var j = Held();
        var bullets = new[] { Scene.Go("Bullet", 20, 3), Scene.Go("Bullet", 3, 3), Scene.Go("Bullet", 0.5f, 3) };
        foreach (var g in bullets)
        {
            g.AddComponent<BlackBulletBhr>().selfRigidbody = Scene.Body(g);
            Scene.Box(g, 0.3f, 0.3f, true);
            g.SetActive(true);
        }
        EngineHost.Run(2);
        // The bullet at x 20 and the one at 0.5, which overlaps the jumper, are expected to be
        // destroyed, and the one at 3 to stay; the overlap kills the jumper.
        Assert.True(bullets[0] == null && bullets[1] != null && bullets[2] == null);
        Killed(j);
        j = Held();
        var cross = Scene.Go("BlackCross", -1.5f, 3);
        var cb = cross.AddComponent<BlackCrossBhr>();
        var box = Scene.Box(cross, 0.5f, 0.5f, true);
        cross.SetActive(true);
        Steps(2);
        // Each pair gives the box x offset and width for one fire stage, with the height fixed at
        // 0.5; from the cross at -1.5, stage 1 spans -2.5 to -1.0 and misses the jumper at 0,
        // while stage 2 spans -2.75 to -0.25 and kills.
        var fire = new[] { (-0.8f, 1f), (-0.25f, 1.5f), (0f, 2.5f) };
        for (int i = 0; i < 3; i++)
        {
            Killed(j, false);
            cb.ChangeFireTriggerBox(i);
            Steps(1);
            Assert.Equal(new Vector2(fire[i].Item1, 0), box.offset);
            Assert.Equal(new Vector2(fire[i].Item2, 0.5f), box.size);
        }
        Killed(j);
    }

    [Fact]
    public void FlowerShootersAndGunsShootOnTheirIntervalsWithTheShotSound()
    {
        Held();
        var teacher = Scene.Go("Teacher", 6, 3);
        teacher.tag = "Teacher";
        teacher.SetActive(true);
        // The objects made between BeginAsset and EndAsset serve as the prefabs for the flower
        // shooter and the gun.
        EngineHost.BeginAsset();
        var bullet = new GameObject("FlowerBullet");
        var fb = bullet.AddComponent<BlackFlowerBulletBhr>();
        fb.selfRigidbody = Scene.Body(bullet);
        fb.lifeTime = 0.5f;
        var gunBullet = Scene.Body(new GameObject("GunBullet")).gameObject;
        EngineHost.EndAsset();
        var flower = Scene.Go("BlackFlowerShooter", -3, 8);
        // Rotating the flower by 90° points its fire up, so the shot is expected to move at (0,
        // 3), shootSpeed along +y.
        flower.transform.rotation = Quaternion.Euler(0, 0, 90);
        var fs = flower.AddComponent<BlackFlowerShooterBhr>();
        fs.sr = Scene.Go("Sprite", -3, 8, flower.transform).AddComponent<SpriteRenderer>();
        var anim = fs.sr.gameObject.AddComponent<Animator>();
        fs.emitPoint = Scene.Go("EmitPoint", -3, 8.5f, flower.transform).transform;
        fs.prefabFlowerBullet = bullet;
        fs.shooterInterval = 1;
        fs.shootSpeed = 3;
        fs.clipShoot = new AudioClip("flower");
        var gun = Scene.Go("Gun", 3, 6);
        var gb = gun.AddComponent<GunBhr>();
        gb.body = Scene.Go("Body", 3, 6, gun.transform).transform;
        gb.baseShooter = Scene.Go("GunBase", 3, 6, gun.transform);
        gb.prefabBullet = gunBullet;
        gb.shootInterval = 0.5f;
        gb.shootSpeed = 4;
        gb.range = 5;
        gb.clipShoot = new AudioClip("gun");
        flower.SetActive(true);
        gun.SetActive(true);
        Steps(30);
        // Within 30 steps the gun at (3, 6) is expected to turn along the diagonal toward the
        // jumper at (0, 3) and fire once, with the "gun" sound.
        Near(-0.707f, -0.707f, gun.transform.right);
        var shots = gb.baseShooter.GetComponentsInChildren<Rigidbody2D>().Select(b => b.velocity).ToArray();
        Near(2.828f, -2.828f, Assert.Single(shots));
        Assert.Equal(new[] { "gun" }, AudioSource.played);
        Assert.Equal(1, anim.GetTriggerCount("fire"));
        Assert.Empty(flower.GetComponentsInChildren<BlackFlowerBulletBhr>());
        // The flower bullet is expected 55 steps in, just above the emit point; its 0.5 s lifetime
        // ends it within 25 more steps, as a second "fire" trigger comes.
        Steps(25);
        var shot = flower.GetComponentsInChildren<BlackFlowerBulletBhr>().Single().transform;
        Near(0, 3, shot.GetComponent<Rigidbody2D>().velocity);
        Assert.InRange(shot.position.y, 8.5f, 9);
        Assert.Single(AudioSource.played, "flower");
        Steps(25);
        Assert.True(shot == null);
        Assert.Equal(2, anim.GetTriggerCount("fire"));
        // Killed uses JumperBhr.S because Held's return value was not kept here.
        Killed(JumperBhr.S, false);
    }

    [Fact]
    public void FollowersAndGhostsHeadForTheJumper()
    {
        var j = Held();
        var f = Scene.Go("Follower", 3, 3);
        f.transform.rotation = Quaternion.Euler(0, 0, 90);
        var fo = f.AddComponent<FollowerBhr>();
        fo.selfRigidbody = Scene.Body(f);
        fo.speed = 1;
        fo.angular = 90;
        f.SetActive(true);
        GhostBhr Ghost(float x, float y)
        {
            var g = Scene.Go("Ghost", x, y);
            var gh = g.AddComponent<GhostBhr>();
            gh.selfRigidbody = Scene.Body(g);
            gh.sr = g.AddComponent<SpriteRenderer>();
            gh.moveSpeed = 1;
            gh.width = 4;
            gh.height = 2;
            g.SetActive(true);
            return gh;
        }
        var near = Ghost(1.5f, 3.5f);
        var far = Ghost(0, 5.1f);
        Steps(10);
        // Ten steps move the follower 0.2 at speed 1, so each step is 0.02 s; at 90°/s it turns
        // 18°, from 90° to 108°.
        Assert.Equal(108f, f.transform.eulerAngles.z, 1);
        Assert.Equal(0.2f, (f.transform.position - new Vector3(3, 3, 0)).magnitude, 2);
        // The near ghost moves 0.2 along the line to the jumper: (-1.5, -0.5) normalised is
        // (-0.949, -0.316), times 0.2 gives (-0.19, -0.063), and moving left flips its sprite; the
        // ghost 2.1 above must stay put.
        Near(1.5f - 0.19f, 3.5f - 0.063f, near.transform.position);
        Assert.True(near.sr.flipX);
        Near(0, 5.1f, far.transform.position);
        EngineHost.BeginAsset();
        var prefab = new GameObject("BlackFollower");
        var bf = prefab.AddComponent<BlackFollowerBhr>();
        bf.selfRigidbody = Scene.Body(prefab);
        Scene.Box(prefab, 0.3f, 0.3f, true);
        bf.speed = 2;
        bf.angular = 90;
        bf.lifeTime = 0.5f;
        EngineHost.EndAsset();
        var b = Scene.Go("BlackFollowerBase", 2.5f, 3);
        var bb = b.AddComponent<BlackFollowerBaseBhr>();
        var anim = Scene.Go("Sprite", 2.5f, 3, b.transform).AddComponent<Animator>();
        bb.prefabFollower = prefab;
        bb.size = new Vector2(6, 6);
        bb.emitInterval = 1;
        bb.clipShoot = new AudioClip("follower");
        b.SetActive(true);
        // The base emits a follower after one step; 20 more steps at speed 2 carry it 0.8 toward
        // the jumper, from x 2.5 to 1.7, and its 0.5 s lifetime ends it 10 steps later.
        Steps(1);
        var shot = b.GetComponentInChildren<BlackFollowerBhr>().transform;
        Steps(20);
        Near(1.7f, 3, shot.position);
        Steps(10);
        Assert.True(shot == null);
        // Resetting emitTimer after moving the base fires a second follower at once, which is
        // expected to be gone within 15 steps without killing the jumper.
        b.transform.position = new Vector3(1, 3, 0);
        bb.emitTimer = 0;
        Steps(15);
        Assert.Null(b.GetComponentInChildren<BlackFollowerBhr>());
        Assert.Equal(2, AudioSource.played.Count(c => c == "follower"));
        Assert.Equal(2, anim.GetTriggerCount("fire"));
        Killed(j, false);
        var teacher = Scene.Go("Teacher", -4, 10);
        teacher.tag = "Teacher";
        teacher.SetActive(true);
        // A follower already facing the teacher straight above it must keep 90°, and must still
        // keep it once the jumper is destroyed.
        var toTeacher = Object.Instantiate(prefab, new Vector3(-4, 8, 0), Quaternion.Euler(0, 0, 90)).transform;
        Steps(5);
        Assert.Equal(90f, toTeacher.eulerAngles.z, 1);
        Object.Destroy(j.gameObject);
        Steps(5);
        Assert.Equal(90f, toTeacher.eulerAngles.z, 1);
        Scene.NoExceptions();
    }

    [Fact]
    public void FleasSquashThenLeapAtTheJumperInSight()
    {
        var j = Held();
        // The wall at x -1.5 stands between the jumper and the flea at -3, blocking its view.
        Solid(-1.5f, 3, 0.5f, 2);
        FleaBhr Flea(float x)
        {
            var g = Scene.Go("Flea", x, 3);
            var fl = g.AddComponent<FleaBhr>();
            fl.selfRigidbody = Scene.Body(g);
            fl.sprite = Scene.Go("Sprite", x, 3, g.transform).transform;
            fl.jumpInterval = 1.5f;
            fl.range = 5;
            fl.angleOffset = 10;
            fl.speedMin = 4;
            fl.speedMax = 6;
            fl.layerMask = Ground | Player;
            g.SetActive(true);
            return fl;
        }
        var seen = Flea(3);
        var hidden = Flea(-3);
        // The seen flea's first leap is expected between 2.45 and 2.6 s of game time, squashed to
        // 0.8 in x, at 4 to 6 speed, within 10° of straight left.
        Steps(70);
        while (seen.selfRigidbody.velocity == Vector2.zero && Time.time < 3)
            EngineHost.Frame();
        var v = seen.selfRigidbody.velocity;
        Assert.InRange(Time.time, 2.45f, 2.6f);
        Assert.Equal(0.8f, seen.sprite.localScale.x, 2);
        Assert.InRange(v.magnitude, 4f, 6f);
        Assert.InRange(Vector2.Angle(Vector2.left, v), 0f, 10f);
        Assert.Equal(Vector2.zero, hidden.selfRigidbody.velocity);
        Killed(j, false);
    }

    [Fact]
    public void LasersBeamAtWhatTheyHitAndKillTheJumper()
    {
        // The floor's top is at -31.5, so the -45° beam from (-4, -30) hits it at (-2.5, -31.5),
        // then reflects up-right and ends at the jumper near (0.1, -28.9), giving three points.
        var j = Held(0.5f, -29);
        Solid(0, -32, 20, 1);
        var l = Scene.Go("Laser", -4, -30);
        l.transform.rotation = Quaternion.Euler(0, 0, -45);
        var lb = l.AddComponent<LaserBhr>();
        var lr = lb.lr = l.AddComponent<LineRenderer>();
        lb.animator = l.AddComponent<Animator>();
        lb.reflectTimes = 3;
        lb.groundLayer = GameScene.GroundLayer;
        lb.layerMask = Ground | Player;
        l.SetActive(true);
        // Before on is set the line stays hidden with "open" true; after on, the line shows and
        // "open" is false.
        Steps(1);
        Assert.True(!lr.enabled && lb.animator.GetBool("open"));
        lb.on = true;
        Steps(1);
        Assert.True(lr.enabled && !lb.animator.GetBool("open"));
        Assert.Equal(3, lr.positionCount);
        Near(-4, -30, lr.GetPosition(0));
        Near(-2.5f, -31.5f, lr.GetPosition(1));
        Near(0.1f, -28.9f, lr.GetPosition(2));
        Killed(j);

        j = Held(10, 3);
        // A at (-3, 3) must face right and B at (3, 3) left; the wall centred at x 1 and 0.5 wide
        // stops the beam at its left face, 0.75.
        var ab = Scene.Go("LaserAB", -3, 3);
        var lab = ab.AddComponent<LaserBhrAB>();
        lr = lab.lr = ab.AddComponent<LineRenderer>();
        lab.laserA = Scene.Go("A", -3, 3, ab.transform).transform;
        lab.laserB = Scene.Go("B", 3, 3, ab.transform).transform;
        lab.groundLayer = GameScene.GroundLayer;
        lab.layerMask = Ground | Player;
        lab.on = true;
        Solid(1, 3, 0.5f, 0.5f);
        ab.SetActive(true);
        Steps(1);
        Near(1, 0, lab.laserA.right);
        Near(-1, 0, lab.laserB.right);
        Near(-3, 3, lr.GetPosition(0));
        Near(0.75f, 3, lr.GetPosition(1));
        // DestroyImmediate removes the wall at once, so the next step's beam reaches B at x 3.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("Wall"));
        Steps(1);
        Near(3, 3, lr.GetPosition(1));
        lab.on = false;
        Steps(1);
        Assert.False(lr.enabled);
        j.transform.position = new Vector3(0, 3, 0);
        lab.on = true;
        Steps(1);
        // With the jumper at x 0, the beam ends 0.4 short of its centre and kills it.
        Near(-0.4f, 3, lr.GetPosition(1));
        Killed(j);
    }

    [Fact]
    public void SawsAndRotatorsTurnAndBlackThornsPulse()
    {
        Held();
        var saw = Scene.Go("BlackSaw", 10, 0);
        saw.AddComponent<BlackSawBhr>().angular = 90;
        var rot = Scene.Go("Rotator", 12, 0);
        rot.AddComponent<RotateBhr>().angular = -45;
        var thorn = Scene.Go("BlackThorn", 14, 0);
        var sr = thorn.AddComponent<BlackThornBhr>().sr = Scene.Go("Sprite", 14, 0, thorn.transform).transform;
        foreach (var g in new[] { saw, rot, thorn })
            g.SetActive(true);
        // 25 steps are 0.5 s, so the saw at 90°/s reaches 45° and the rotator at -45°/s reaches
        // -22.5°, read as 337.5°.
        Steps(25);
        Assert.Equal(45f, saw.transform.eulerAngles.z, 2);
        Assert.Equal(337.5f, rot.transform.eulerAngles.z, 2);
        for (int cycle = 0; cycle < 4; cycle++)
        {
            // In each of four 12-frame windows, the thorn's sprite scale must swing between about
            // 0.6 and 1.
            var s = Enumerable.Range(0, 12).Select(_ => { EngineHost.Frame(); return sr.localScale.x; }).ToArray();
            Assert.InRange(s.Min(), 0.6f, 0.62f);
            Assert.InRange(s.Max(), 0.98f, 1f);
        }
    }
}
