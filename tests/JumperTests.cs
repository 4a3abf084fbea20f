// Tests of the jumper: it bounces (a cloud only while falling), is steered (keys, touch pad, mouse, tilt) and wraps; the camera follows it.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class JumperTests
{
    /// <summary>
    /// Reads the jumper's vertical and horizontal speed from its rigidbody; NextBounce and the
    /// tests read it after a frame, so it shows that frame's result.
    /// </summary>
    static Vector2 V(JumperBhr j) { return j.selfRigidbody.velocity; }

    // Frames until the jumper turns from falling (or resting) to rising; returns the speed it left with.
    static float NextBounce(JumperBhr j)
    {
        // The 120-frame cap stops a jumper that never bounces from hanging the test. The loop then
        // returns 0, which fails every InRange(11, 12) check that uses it.
        for (int n = 0; n < 120; n++)
        {
            float last = V(j).y;
            EngineHost.Frame();
            // Compares the speed before and after one frame. last <= 0 counts resting as well as
            // falling, so a start from rest also counts. For example, last = -3.2 and then 11.6
            // returns 11.6.
            if (last <= 0 && V(j).y > 0)
                return V(j).y;
        }
        return 0;
    }

    static void Touch(float x)
    {
        // A touch is made in two places at the same x: in the Input.touches list and by a
        // pointer-down on the pad. Release undoes both.
        Input.touches.Add(new Touch { position = new Vector2(x, 800) });
        TouchPad.S.OnPointerDown(new PointerEventData { position = new Vector2(x, 800) });
    }

    static void Release()
    {
        // Pointer-up comes before the touches are cleared, the reverse of the order in Touch.
        TouchPad.S.OnPointerUp(new PointerEventData());
        Input.touches.Clear();
    }

    [Fact]
    public void BouncesOffGroundWithSoundAndOffACloudOnlyWhileFalling()
    {
        var j = Scene.Play();
        var anim = j.sr.GetComponent<Animator>();
        Assert.InRange(NextBounce(j), 11, 12);
        // After the first bounce, "jump" is the only sound that has played since the game started.
        Assert.Equal(new[] { "jump" }, AudioSource.played);
        Assert.True(anim.GetBool("jump"));
        EngineHost.Run(40);
        // After 40 frames the jumper is falling again and the animator's "jump" flag is off.
        Assert.True(V(j).y < 0 && !anim.GetBool("jump"));
        Assert.InRange(NextBounce(j), 11, 12);
        var cloud = GameObject.Find("Stage001m").transform.Find("Ground2");
        var sr = cloud.GetComponent<SpriteRenderer>();
        var box = cloud.GetComponent<BoxCollider2D>();
        // Starts the jumper 0.6 above the cloud, moving up at 3, so it first passes up through the
        // cloud. The check after three frames shows that this upward pass leaves the cloud's
        // sprite and box on.
        j.transform.position = cloud.position + new Vector3(0, 0.6f, 0);
        j.selfRigidbody.velocity = new Vector2(0, 3);
        EngineHost.Run(3);
        Assert.True(sr.enabled && box.enabled);
        Assert.InRange(NextBounce(j), 11, 12);
        // Bouncing off the cloud while falling turns off both its sprite and its collider, and the
        // bounce adds a second "jump" sound.
        Assert.False(sr.enabled || box.enabled);
        Assert.Equal(2, AudioSource.played.Count(c => c == "jump"));
        // The cloud is still hidden 170 frames after the bounce and back after 185, so it returns
        // somewhere in that window.
        EngineHost.Run(170);
        Assert.False(sr.enabled);
        EngineHost.Run(15);
        Assert.True(sr.enabled && box.enabled);
        Scene.NoExceptions();
    }

    static void Moving(JumperBhr j, float dir)
    {
        // The horizontal speed toward dir must be between 4.5 and 5.01. The crown mirrors with the
        // sprite: facing left (dir = -1) gives flipX true and a crown x of -0.18.
        Assert.InRange(V(j).x * dir, 4.5f, 5.01f);
        Assert.Equal(dir, j.faceX);
        Assert.Equal(dir < 0, j.sr.flipX);
        var crown = j.sr.transform.Find("Crown");
        Assert.Equal(dir < 0, crown.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(0.18f * dir, crown.localPosition.x);
    }

    [Fact]
    public void SteersByTouchPadKeysMouseAndTiltWithinMaxForceAndWraps()
    {
        var j = Scene.Play();
        Touch(900);
        // Waits for the first frame with any horizontal speed. That first step must equal
        // maxForceH times fixedDeltaTime to three decimals, i.e. one fixed step of the largest
        // force.
        while (V(j).x == 0)
            EngineHost.Frame();
        Assert.Equal(j.maxForceH * Time.fixedDeltaTime, V(j).x, 3);
        EngineHost.Run(20);
        Moving(j, 1);
        var guide = TouchPad.S.guideBG;
        // While the touch at x = 900 is held, the pad's first two guide images have alphas 0.6 and
        // 1.
        Assert.Equal(0.6f, guide.GetChild(0).GetComponent<Image>().color.a);
        Assert.Equal(1f, guide.GetChild(1).GetComponent<Image>().color.a);
        Release();
        // After NoControl(0.5f), 25 frames with the axis at -1 still leave the x speed positive.
        // Only after 35 more frames is the jumper moving left.
        j.NoControl(0.5f);
        Input.SetAxis("Horizontal", -1);
        EngineHost.Run(25);
        Assert.InRange(V(j).x, 4.5f, 5.01f);
        EngineHost.Run(35);
        Moving(j, -1);
        Input.SetAxis("Horizontal", 0);
        j.useMouse = true;
        // Moving the mouse 100 units right on each of 25 frames steers the jumper right.
        for (int i = 0; i < 25; i++, EngineHost.Frame())
            Input.mousePosition += new Vector3(100, 0, 0);
        Moving(j, 1);
        j.useMouse = false;
        j.useAcc = true;
        // With tilt on, an acceleration x of -0.5 steers the jumper left.
        Input.acceleration = new Vector3(-0.5f, 0, 0);
        EngineHost.Run(40);
        Moving(j, -1);
        Input.SetAxis("Horizontal", 1);
        bool wrapped = false;
        for (int i = 0; i < 120 && !wrapped; i++)
        {
            float x = j.transform.position.x;
            EngineHost.Frame();
            // A wrap is one frame that takes x from above 5.6 to below -5.6. The 120-frame cap
            // keeps the loop finite, and the failure message shows where the jumper ended.
            wrapped = x > 5.6f && j.transform.position.x < -5.6f;
        }
        Assert.True(wrapped, j.transform.position.ToString());
    }

    [Fact]
    public void CameraEasesUpToTheHighestPointAndDropsAtOnce()
    {
        var j = Scene.Play();
        var cam = StageCamera.S;
        // 10.8 × 1920 / 1080 / 2 = 9.6.
        Assert.Equal(10.8f * 1920 / 1080 / 2, cam.cameraComponent.orthographicSize, 3);
        float y = cam.transform.position.y, top = j.transform.position.y;
        Input.SetAxis("Horizontal", -1);
        // Models the camera frame by frame. top is the highest y reached so far; once it passes y
        // + cameraUpLine, y closes moveFactor of the gap. For example, with cameraUpLine 3,
        // moveFactor 0.1 and top 5, y moves from 0 to 0.2.
        for (int i = 0; i < 200; i++)
        {
            EngineHost.Frame();
            top = Mathf.Max(top, j.transform.position.y);
            if (top > y + cam.cameraUpLine)
                y += (top - cam.cameraUpLine - y) * cam.moveFactor;
            Assert.Equal(y, cam.transform.position.y, 3);
        }
        Assert.True(y > 8);
        // The live bounds reach x -6.9 and 11.9 above the camera, but not x 7.1 or 12.1 below it.
        Assert.True(cam.IsInAliveBounds(new Vector2(-6.9f, y + 11.9f)));
        Assert.False(cam.IsInAliveBounds(new Vector2(7.1f, y)));
        Assert.False(cam.IsInAliveBounds(new Vector2(0, y - 12.1f)));
        // After a drop to 15 below the camera, one frame puts the camera exactly cameraDownLine
        // below the jumper's y, with no easing.
        j.transform.position = new Vector3(0, y - 15, 0);
        EngineHost.Frame();
        Assert.Equal(j.transform.position.y - cam.cameraDownLine, cam.transform.position.y, 3);
    }

    [Fact]
    public void AnimationEventMovesCrownAndSunGlasses()
    {
        var s = Scene.Play().sr.transform;
        // The message is sent to the object holding the crown and glasses. A value of 0.6 puts the
        // crown at y 0.6 and the glasses at y 0.1. A value of 0.7 gives crown (0.18, 0.7) and
        // glasses (0.12, 0.37).
        s.gameObject.SendMessage("ChangePlayerCrownPos", 0.6f);
        Assert.Equal(0.6f, s.Find("Crown").localPosition.y);
        Assert.Equal(0.1f, s.Find("SunGlasses").localPosition.y);
        s.gameObject.SendMessage("ChangePlayerCrownPos", 0.7f);
        Assert.Equal(new[] { 0.18f, 0.7f }, new[] { s.Find("Crown").localPosition.x, s.Find("Crown").localPosition.y });
        Assert.Equal(new[] { 0.12f, 0.37f }, new[] { s.Find("SunGlasses").localPosition.x, s.Find("SunGlasses").localPosition.y });
    }
}
