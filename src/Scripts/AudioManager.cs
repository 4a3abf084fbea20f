/*
 * Persistent audio singleton. The first instance survives scene loads, and any later one destroys
 * its own object. It owns two looping music sources used for crossfades, one source for one-shot
 * sounds, and extra looping sources keyed by string. Mute states are saved in PlayerPrefs under
 * Sound and Music and restored in Awake. Volumes start at 1 and are not saved. Each music source
 * plays at MusicVolume times its own fade factor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }
    private AudioSource m_Music1;
    private AudioSource m_Music2;
    private AudioSource m_Sound;
    /// <summary>
    /// Clip currently chosen as music. A crossfade to the same clip is skipped, and PlayMusic(clip)
    /// clears this value before starting.
    /// </summary>
    private AudioClip m_CurrentMusicClip;
    /// <summary>
    /// True means m_Music1 is the active source. Only CrossMusicCoroutine flips it, while
    /// PlayMusic(clip) reuses its current value.
    /// </summary>
    private bool m_MusicFlag;

    [Header("MusicSetting")]
    public AudioClip openMusic;
    public AudioClip victoryMusic;
    public AudioClip[] bgms;

    private float m_MusicFactor1 = 1;
    private float m_MusicFactor2 = 1;

    private float m_SoundVolume;
    private float m_MusicVolume;

    /// <summary>
    /// The setter also applies the mute to every active loop and saves it. The getter reads the
    /// one-shot source only.
    /// </summary>
    public bool SoundMute { get { return m_Sound.mute; } set { m_Sound.mute = value; foreach (AudioSource loop in soundLoopDic.Values) loop.mute = value; PlayerPrefs.SetInt("Sound", value ? 1 : 0); } }
    public bool MusicMute { get { return m_Music1.mute; } set { m_Music1.mute = m_Music2.mute = value; PlayerPrefs.SetInt("Music", value ? 1 : 0); } }
    /// <summary>
    /// The setter applies the volume to the one-shot source and every active loop. New loops copy
    /// the value when they are created.
    /// </summary>
    public float SoundVolume { get { return m_SoundVolume; } set { m_SoundVolume = value; m_Sound.volume = m_SoundVolume; foreach (AudioSource loop in soundLoopDic.Values) loop.volume = value; } }
    public float MusicVolume
    {
        get { return m_MusicVolume; }
        set
        {
            m_MusicVolume = value;
            ChangeMusicVolume();
        }
    }

    /// <summary>
    /// Last play time for each clip instance ID, used by PlaySound to drop repeats within 0.05 s.
    /// </summary>
    private Dictionary<int, float> soundPlayingDic = new Dictionary<int, float>();
    private Dictionary<string, AudioSource> soundLoopDic = new Dictionary<string, AudioSource>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            m_Music1 = gameObject.AddComponent<AudioSource>();
            m_Music2 = gameObject.AddComponent<AudioSource>();
            m_Sound = gameObject.AddComponent<AudioSource>();
            m_Music1.playOnAwake = false;
            m_Music2.playOnAwake = false;
            m_Music1.loop = true;
            m_Music2.loop = true;
            m_Sound.playOnAwake = false;
            // These property sets must come after the AddComponent calls, because the setters
            // write to the sources.
            MusicVolume = 1f;
            SoundVolume = 1f;
            // The mute flags are read straight into the sources instead of through the properties,
            // so the saved values are not written back.
            m_Sound.mute = PlayerPrefs.GetInt("Sound", 0) == 1;
            m_Music1.mute = m_Music2.mute = PlayerPrefs.GetInt("Music", 0) == 1;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void ChangeMusicVolume()
    {
        m_Music1.volume = m_MusicVolume * m_MusicFactor1;
        m_Music2.volume = m_MusicVolume * m_MusicFactor2;
    }

    public void PlayLoopSound(string id, AudioClip clip)
    {
        // A call with an id that is already playing does nothing, even with a different clip. Call
        // StopLoopSound first to change it.
        if (!soundLoopDic.ContainsKey(id))
        {
            AudioSource newAudio = gameObject.AddComponent<AudioSource>();
            newAudio.clip = clip;
            newAudio.loop = true;
            newAudio.volume = SoundVolume;
            newAudio.mute = SoundMute;
            newAudio.Play();
            soundLoopDic.Add(id, newAudio);
        }
    }

    public void StopLoopSound(string id)
    {
        if (soundLoopDic.ContainsKey(id))
        {
            // Destroying the AudioSource component ends that loop, and the id is then free to be
            // used again.
            Destroy(soundLoopDic[id]);
            soundLoopDic.Remove(id);
        }
    }

    public void PlaySound(AudioClip clip)
    {
        if (clip == null)
            return;
        int id = clip.GetInstanceID();
        // Throttle example: a clip played at t = 1.00 is ignored until after t = 1.05. Later plays
        // can still overlap earlier ones, because PlayOneShot does not cut them off.
        if (soundPlayingDic.ContainsKey(id))
        {
            if (Time.time - soundPlayingDic[id] > 0.05f)
            {
                soundPlayingDic[id] = Time.time;
                m_Sound.PlayOneShot(clip);
            }
        }
        else
        {
            soundPlayingDic.Add(id, Time.time);
            m_Sound.PlayOneShot(clip);
        }
    }
    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="clip">音乐片段</param>
    public void PlayMusic(AudioClip clip, float fadeSeconds)
    {
        // Fades of 0.1 s or less switch instantly.
        if (fadeSeconds > 0.1f)
        {
            CrossMusic(clip, fadeSeconds);
        }
        else
        {
            PlayMusic(clip);
        }
    }
    /// <summary>
    /// 播放音乐
    /// </summary>
    /// <param name="clip">音乐片段</param>
    public void PlayMusic(AudioClip clip)
    {
        // Both sources are stopped and the current clip cleared first, so a null clip means
        // silence.
        m_Music1.Stop();
        m_Music2.Stop();
        m_Music1.clip = null;
        m_Music2.clip = null;
        m_CurrentMusicClip = null;
        if (clip == null)
        {
            return;
        }
        if (m_MusicFlag)
        {
            m_MusicFactor1 = 1f;
            m_MusicFactor2 = 0f;
            ChangeMusicVolume();
            m_Music1.clip = clip;
            m_Music1.Play();
        }
        else
        {
            m_MusicFactor1 = 0f;
            m_MusicFactor2 = 1f;
            ChangeMusicVolume();
            m_Music2.clip = clip;
            m_Music2.Play();
        }
        m_CurrentMusicClip = clip;
    }

    private void CrossMusic(AudioClip clip, float fadeSeconds)
    {
        // Only one crossfade runs at a time. A new one cancels the previous one mid-fade, and the
        // new coroutine then resets the weights.
        StopAllCoroutines();
        StartCoroutine(CrossMusicCoroutine(clip, fadeSeconds));
    }
    private IEnumerator CrossMusicCoroutine(AudioClip clip, float seconds)
    {
        if (clip == null)
        {
            yield break;
        }
        // A null clip or the clip already current leaves the music as it is.
        if (m_CurrentMusicClip == clip)
        {
            yield break;
        }
        m_CurrentMusicClip = clip;
        m_MusicFlag = !m_MusicFlag;
        if (m_MusicFlag)
        {
            // The new source starts silent and the old one at full volume, then the weights ramp
            // linearly over real time, so timeScale does not slow the fade. With 2 s, at 0.5 s in
            // the weights are 0.25 new and 0.75 old.
            m_MusicFactor1 = 0f;
            m_MusicFactor2 = 1f;
            ChangeMusicVolume();
            m_Music1.clip = clip;
            m_Music1.Play();
            float startRealTime = Time.realtimeSinceStartup;
            float endRealTime = startRealTime + seconds;
            yield return null;
            while (endRealTime > Time.realtimeSinceStartup)
            {
                float factor = (Time.realtimeSinceStartup - startRealTime) / seconds;
                m_MusicFactor1 = factor;
                m_MusicFactor2 = 1 - factor;
                ChangeMusicVolume();
                yield return null;
            }
            m_MusicFactor1 = 1f;
            m_MusicFactor2 = 0f;
            ChangeMusicVolume();
            yield return null;
            m_Music2.Stop();
        }
        else
        {
            m_MusicFactor1 = 1f;
            m_MusicFactor2 = 0f;
            ChangeMusicVolume();
            m_Music2.clip = clip;
            m_Music2.Play();
            float startRealTime = Time.realtimeSinceStartup;
            float endRealTime = startRealTime + seconds;
            yield return null;
            while (endRealTime > Time.realtimeSinceStartup)
            {
                float factor = (Time.realtimeSinceStartup - startRealTime) / seconds;
                m_MusicFactor2 = factor;
                m_MusicFactor1 = 1 - factor;
                ChangeMusicVolume();
                yield return null;
            }
            m_MusicFactor1 = 0f;
            m_MusicFactor2 = 1f;
            ChangeMusicVolume();
            yield return null;
            m_Music1.Stop();
        }
    }
}
