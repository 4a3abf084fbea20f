// Test setup: the engine stand-in is static, so tests run one at a time; Scene starts the host's scene on a fresh prefs file.
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
    // A new game (or, given the same prefs file again, the saved one), started as host/Program.cs starts it.
    public static string Start(string prefs = null, RuntimePlatform platform = RuntimePlatform.Android)
    {
        prefs ??= Path.Combine(Path.GetTempPath(), "jumper-test-" + Path.GetRandomFileName() + ".prefs");
        GameScene.Start(prefs, platform);
        return prefs;
    }
}
