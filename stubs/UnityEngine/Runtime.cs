// Stand-in for the Unity engine, not the engine: time, input set by the host, the screen, the camera, the
// parts that would draw or sound (kept as plain state), written from the calls the scripts in src/ make.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeDouble, realtimeDouble;
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)timeDouble;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode { None, Escape, LeftShift, Mouse0, Mouse1 }

    /// <summary>The host sets keys, buttons, axes and the mouse; Down and Up hold only in the frame of the change.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
        public static bool GetButtonDown(string name) => buttons.Contains(name) && !lastButtons.Contains(name);
        /// <summary>
        /// An axis never set reads 0 here, while Unity throws an ArgumentException for an axis name
        /// missing from its input settings.
        /// </summary>
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out float v) ? v : 0;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key);
            else keys.Remove(key);
        }

        public static void SetButton(string name, bool held)
        {
            if (held) buttons.Add(name);
            else buttons.Remove(name);
        }

        public static void SetAxis(string name, float value) => axes[name] = value;

        /// <summary>Lets go of everything.</summary>
        public static void Clear()
        {
            keys.Clear();
            lastKeys.Clear();
            buttons.Clear();
            lastButtons.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }

        internal static void EndFrame()
        {
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            lastButtons.Clear();
            lastButtons.UnionWith(buttons);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        /// <summary>
        /// A fixed list here, unlike Unity, which reports the modes the display supports.
        /// </summary>
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1280, height = 720, refreshRate = 144 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 144 },
        };

        /// <summary>
        /// The refresh rate is always 60 and the size follows Screen's width and height here; Unity
        /// reports the display's current mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
            fullScreen = fullscreen;
        }
    }

    /// <summary>Orthographic; maps between the world and the screen's pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineLoop.Live<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }
    }

    public class Renderer : Behaviour
    {
        /// <summary>While enabled, active and inside the main camera's view.</summary>
        public bool isVisible
        {
            // Only the object's position is checked against the main camera here; Unity counts a
            // renderer visible when its bounds are seen by any camera, the scene view included.
            get
            {
                Camera cam = Camera.main;
                if (!isActiveAndEnabled || cam == null) return false;
                Vector3 s = cam.WorldToScreenPoint(transform.position);
                return s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Sprite : Object { }
    public class Texture : Object { public FilterMode filterMode = FilterMode.Bilinear; }
    public class Material : Object { public Texture mainTexture = new Texture(); }
    public class Font : Object { public Material material = new Material(); }
    public enum FilterMode { Point, Bilinear, Trilinear }

    /// <summary>Keeps its parameters; a trigger reads back through GetBool.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => isPlaying = false;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1;
    }

    /// <summary>
    /// Plays in real time from its time; stops at the clip's end; silent while the listener is paused. With
    /// playOnAwake it starts when its object becomes active in the scene or it is switched on again.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        internal bool awake;
        public float pitch = 1;
        public float volume = 1;
        public bool ignoreListenerPause;
        public float time { get; set; }
        bool playing;
        float oneShotLeft;

        public bool isPlaying => isActiveAndEnabled && (playing || oneShotLeft > 0);

        /// <summary>The first time the source is on in the scene since it was last off.</summary>
        internal void Awaken()
        {
            if (awake || !isActiveAndEnabled || !gameObject.InScene) return;
            awake = true;
            if (playOnAwake) Play();
        }

        internal override void Switched()
        {
            if (enabled) Awaken();
            else awake = false;
        }

        public void Play()
        {
            if (clip != null && isActiveAndEnabled) playing = true;
        }

        public void Stop()
        {
            playing = false;
            time = 0;
        }

        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1);

        public void PlayOneShot(AudioClip c, float volumeScale)
        {
            if (c != null && isActiveAndEnabled && c.length > oneShotLeft) oneShotLeft = c.length;
        }

        internal void Advance(float dt)
        {
            if (!isActiveAndEnabled || (AudioListener.pause && !ignoreListenerPause)) return;
            if (playing)
            {
                // Pitch has no effect on how fast time advances here, unlike Unity, where it
                // scales the playback rate.
                time += dt;
                if (time >= clip.length) Stop();
            }
            if (oneShotLeft > 0) oneShotLeft -= dt;
        }
    }
}
