// Test setup: the engine stand-in is static, so tests run one at a time; Scene starts the host's scene on this process's prefs file and holds the helpers the tests share.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
    // One prefs file for the whole test process, emptied for each new game and deleted when the process ends.
    public static readonly string Prefs = Path.Combine(Path.GetTempPath(), $"jumper-test-{Environment.ProcessId}.prefs");

    /// <summary>
    /// The file is deleted when the process exits.
    /// </summary>
    static Scene() { AppDomain.CurrentDomain.ProcessExit += (s, e) => File.Delete(Prefs); }

    // The prefs file, empty: PlayerPrefs forget what they hold (they keep it by path) and the file goes.
    public static string NewPrefs()
    {
        PlayerPrefs.path = null;
        PlayerPrefs.DeleteAll();
        File.Delete(Prefs);
        return Prefs;
    }

    // A new game (or, given the same prefs file again, the saved one), started as host/Program.cs starts it.
    public static string Start(string prefs = null, RuntimePlatform platform = RuntimePlatform.Android)
    {
        // ??= keeps the path to hand back, so a caller can start again on it to resume.
        GameScene.Start(prefs ??= NewPrefs(), platform);
        return prefs;
    }

    // A new game run for some frames; its jumper.
    public static JumperBhr Play(int frames = 1)
    {
        Start();
        EngineHost.Run(frames);
        return JumperBhr.S;
    }

    // No scene: the engine reset and PlayerPrefs read again from prefs (none: empty, in memory only).
    public static void Empty(string prefs = null)
    {
        EngineHost.Reset();
        Input.Reset();
        AudioSource.played.Clear();
        PlayerPrefs.path = null;
        PlayerPrefs.DeleteAll();
        PlayerPrefs.path = prefs;
    }

    // Frames until done, at most max; the test fails if it is not done by then.
    public static int Until(Func<bool> done, int max = 400)
    {
        int n = 0;
        // Returns the number of frames run, 0 when already done. Being done after exactly max
        // frames still passes.
        for (; !done(); n++)
        {
            Assert.True(n < max, "not done in time");
            EngineHost.Frame();
        }
        return n;
    }

    // The indexes of the stages in the scene.
    public static int[] Loaded() { return Enumerable.Range(-1, 6).Where(i => GameObject.Find($"Stage{i:000}m") != null).ToArray(); }

    public static void NoExceptions() { Assert.DoesNotContain(Debug.logs, l => l.StartsWith("[exception]")); }

    // An inactive object at (x, y) to build on, or an active child of parent.
    public static GameObject Go(string name, float x, float y, Transform parent = null, int layer = 0)
    {
        var g = new GameObject(name);
        // A root is built inactive so components added to it get their fields before Awake; a
        // child is active so it wakes with its parent.
        g.SetActive(parent != null);
        // The object is parented first without keeping its world position, then put at (x, y) in
        // world space.
        g.transform.SetParent(parent, false);
        g.transform.position = new Vector3(x, y, 0);
        g.layer = layer;
        return g;
    }

    public static Rigidbody2D Body(GameObject g, float gravity = 0, bool kinematic = false)
    {
        var rb = g.AddComponent<Rigidbody2D>();
        rb.gravityScale = gravity;
        rb.isKinematic = kinematic;
        return rb;
    }

    public static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false)
    {
        var c = g.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }
}
