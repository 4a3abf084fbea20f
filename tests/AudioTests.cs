// Tests of the sounds and music: AudioManager as the game calls it, with its error paths.
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    /// <summary>
    /// Start clears the scene with the given prefs and adds an AudioManager to a new object, so
    /// calling it again with the same prefs gives a fresh manager that must pick up the mutes
    /// stored by the previous one, as the second test checks.
    /// </summary>
    static AudioManager Start(string prefs)
    {
        Scene.Empty(prefs);
        return new GameObject("AudioManager").AddComponent<AudioManager>();
    }

    /// <summary>
    /// Single throws when no source or more than one source is playing that clip, so each use also
    /// asserts that the clip is playing exactly once on the manager.
    /// </summary>
    static AudioSource Playing(AudioManager am, string clip)
    {
        return am.gameObject.GetComponents<AudioSource>().Single(s => s.isPlaying && s.clip != null && s.clip.name == clip);
    }

    [Fact]
    public void SoundsPlayOnceLoopsByIdAndOneManagerOnly()
    {
        var am = Start(null);
        var second = new GameObject("AudioManager2");
        second.AddComponent<AudioManager>();
        // The second manager object is expected to be gone after one frame, leaving the first one
        // as Instance.
        EngineHost.Frame();
        Assert.True(second == null);
        Assert.Same(am, AudioManager.Instance);
        var jump = new AudioClip("jump");
        am.PlaySound(jump);
        // A repeat of the same clip in the same frame and a null clip are both expected to add
        // nothing to played; after four frames the same clip is accepted again, making two
        // entries.
        am.PlaySound(jump);
        am.PlaySound(null);
        Assert.Equal(new[] { "jump" }, AudioSource.played);
        EngineHost.Run(4);
        am.PlaySound(jump);
        Assert.Equal(2, AudioSource.played.Count);
        var wind = new AudioClip("wind");
        am.PlayLoopSound("wind", wind);
        // A second PlayLoopSound with an id that is already looping must not restart it, which the
        // single "wind" entry checked at the end confirms.
        am.PlayLoopSound("wind", wind);
        Assert.True(Playing(am, "wind").loop);
        Assert.Equal(4, am.gameObject.GetComponents<AudioSource>().Length);
        am.SoundMute = true;
        am.PlayLoopSound("rain", new AudioClip("rain"));
        am.SoundVolume = 0.5f;
        // Mute is set before "rain" starts and volume after, and both must reach every loop
        // source.
        Assert.True(Playing(am, "wind").mute && Playing(am, "rain").mute && Playing(am, "wind").volume == 0.5f);
        am.StopLoopSound("rain");
        am.StopLoopSound("wind");
        // Stopping an id that is no longer looping must not throw.
        am.StopLoopSound("wind");
        EngineHost.Frame();
        Assert.Equal(3, am.gameObject.GetComponents<AudioSource>().Length);
        Assert.Equal(1, AudioSource.played.Count(c => c == "wind"));
    }

    [Fact]
    public void MusicCrossFadesInRealTimeAndMutesAreKept()
    {
        var prefs = Scene.NewPrefs();
        var am = Start(prefs);
        var clip = new AudioClip("open");
        am.PlayMusic(clip);
        Assert.Equal(1f, Playing(am, "open").volume);
        // Game time is frozen from here on, so the fades below can only finish if they run on
        // unscaled time.
        Time.timeScale = 0;
        EngineHost.Run(30);
        foreach (var name in new[] { "bgm", "victory" })
        {
            var last = clip;
            // With a 1 s fade, 30 frames is half a second at 60 frames per second, so old and new
            // tracks should both sit near 0.5; after 63 frames in all, only the new track plays,
            // at full volume.
            am.PlayMusic(clip = new AudioClip(name), 1f);
            EngineHost.Run(30);
            Assert.InRange(Playing(am, name).volume, 0.4f, 0.6f);
            Assert.InRange(Playing(am, last.name).volume, 0.4f, 0.6f);
            EngineHost.Run(33);
            Assert.Equal(1f, Playing(am, name).volume);
            Assert.Single(am.gameObject.GetComponents<AudioSource>(), s => s.isPlaying);
        }
        // Asking for the track that is already playing must not restart it or fade it.
        am.PlayMusic(clip, 1f);
        EngineHost.Run(5);
        Assert.Equal(1, AudioSource.played.Count(c => c == "victory"));
        Assert.Equal(1f, Playing(am, "victory").volume);
        am.MusicMute = true;
        am.SoundMute = true;
        Assert.All(am.gameObject.GetComponents<AudioSource>(), s => Assert.True(s.mute));
        am.PlaySound(new AudioClip("jump"));
        Assert.Equal("jump(muted)", AudioSource.played.Last());
        // A manager made again on the same prefs must start with both mutes on, and turning music
        // back on must also be stored without clearing the sound mute.
        am = Start(prefs);
        Assert.All(am.gameObject.GetComponents<AudioSource>(), s => Assert.True(s.mute));
        am.MusicMute = false;
        am = Start(prefs);
        Assert.False(am.MusicMute);
        Assert.True(am.SoundMute);
    }
}
