// Stand-in for UnityEngine's Camera, audio, Animator, ParticleSystem, renderers, Sprite, RenderSettings and Gizmos: they keep their state.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    /// <summary>
    /// Keeps camera, audio, animation, particle, renderer and line settings in fields; nothing is
    /// drawn or heard, and each played clip's name is added to a shared static list.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineHost.SceneComponents<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }
    }
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }
    public class AudioSource : Behaviour
    {
        public static List<string> played = new List<string>();
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;
        public bool isPlaying { get { return playing; } }
        void OnEnable()
        {
            if (playOnAwake && clip != null)
                Play();
        }
        void OnDisable() { playing = false; }
        public void Play()
        {
            playing = clip != null;
            if (playing)
                Record(clip);
        }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
                Record(clip);
        }
        void Record(AudioClip clip) { played.Add(mute ? clip.name + "(muted)" : clip.name); }
        public void Stop() { playing = false; }
    }
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> triggers = new Dictionary<string, int>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { triggers[name] = GetTriggerCount(name) + 1; }
        public int GetTriggerCount(string name) { return triggers.TryGetValue(name, out int n) ? n : 0; }
    }
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop;
        public float duration = 1f;
        bool playing;
        float time;
        public bool isPlaying { get { return playing; } }
        void OnEnable()
        {
            if (playOnAwake)
                Play();
        }
        void OnDisable() { playing = false; }
        void Update()
        {
            if (playing && !loop && (time += Time.deltaTime) >= duration)
                playing = false;
        }
        public void Play()
        {
            playing = true;
            time = 0f;
        }
        public void Stop() { playing = false; }
    }
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < positions.Length)
                positions[index] = position;
        }
        public void SetPositions(Vector3[] newPositions) { Array.Copy(newPositions, positions, Math.Min(positions.Length, newPositions.Length)); }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }
    public static class RenderSettings
    {
        public static Color ambientLight;
    }
    public static class Gizmos
    {
        public static Color color;
        public static Matrix4x4 matrix;
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the line in the Scene view; the two other draw
        /// calls below are empty too.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
