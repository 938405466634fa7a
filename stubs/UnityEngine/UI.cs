// Stand-in for the Unity engine, not the engine: the UI values, TextMesh Pro's text and dropdown, the audio
// mixer and scene loading, written from the calls the scripts in src/ make. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    /// <summary>The value stays within minValue..maxValue.</summary>
    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] float m_Value;
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>The value stays within the options.</summary>
    public class TMP_Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        [SerializeField] int m_Value;
        /// <summary>
        /// Setting value leaves shownText unchanged until RefreshShownValue is called; TMP's own
        /// setter refreshes the shown text at once.
        /// </summary>
        public int value { get => m_Value; set => m_Value = Math.Max(0, Math.Min(value, options.Count - 1)); }
        public string shownText { get; private set; } = "";

        public void ClearOptions()
        {
            options.Clear();
            value = m_Value;
        }

        public void AddOptions(List<string> labels)
        {
            foreach (string s in labels) options.Add(new OptionData(s));
        }

        public void RefreshShownValue() => shownText = options.Count > 0 ? options[m_Value].text : "";
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Every name is stored and accepted here; Unity returns false for a name that is not an
        /// exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>A load takes effect at the end of the frame; the host lays out the new scene on sceneLoaded.</summary>
    public static class SceneManager
    {
        internal static Scene active;
        internal static int pending = -1;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= EngineLoop.scenes.Length)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " is not in the build's scene list");
                return;
            }
            pending = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = Array.IndexOf(EngineLoop.scenes, sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' is not in the build's scene list");
                return;
            }
            pending = index;
        }

        internal static void Raise(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
    }
}
