// Stand-in for Unity's static services (Time, Input, PlayerPrefs, Application, Debug, settings,
// scene management, Social) and the inspector attributes: only the members the game, the stubs
// and the example call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float frameDelta;

        /// <summary>
        /// Inside FixedUpdate this still gives the frame's time, while Unity returns Time.fixedTime
        /// there.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; }
        public static float timeScale { get; set; }

        /// <summary>Inside FixedUpdate it is fixedDeltaTime, as in Unity.</summary>
        public static float deltaTime => Host.inFixedUpdate ? fixedDeltaTime : frameDelta;

        internal static void BeginFrame(float unscaled)
        {
            unscaledDeltaTime = unscaled;
            frameDelta = unscaled * timeScale;
            time += frameDelta;
        }

        internal static void Reset()
        {
            time = frameDelta = unscaledDeltaTime = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1;
        }
    }

    public enum KeyCode
    {
        None,
        /// <summary>
        /// Escape is 1 in this enum, whereas in Unity's KeyCode it is 27.
        /// </summary>
        Escape
    }

    /// <summary>Fed by the host: a key is down for one frame, an axis and a button are held until changed.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
        static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();

        public static bool GetKeyDown(KeyCode key) => keys.TryGetValue(key, out int f) && f == Host.frame;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => buttons.ContainsKey(buttonName);

        /// <summary>True in the first frame of a hold.</summary>
        public static bool GetButtonDown(string buttonName) => buttons.TryGetValue(buttonName, out int f) && f == Host.frame;

        public static void PressKey(KeyCode key) => keys[key] = Host.frame + 1;
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void HoldButton(string buttonName) => buttons[buttonName] = Host.frame + 1;
        public static void ReleaseButton(string buttonName) => buttons.Remove(buttonName);

        internal static void Reset()
        {
            axes.Clear();
            buttons.Clear();
            keys.Clear();
        }
    }

    /// <summary>Kept in the text file named by PLAYERPREFS (default PlayerPrefs.txt), written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") is string p && p != "" ? p : "PlayerPrefs.txt";

        internal static Dictionary<string, object> Values
        {
            get
            {
                if (values != null)
                    return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3)
                            values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
                    }
                }
                return values;
            }
        }

        internal static void Reload() => values = null;
        internal static string Format(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Unity keeps prefs in platform storage and writes them on PlayerPrefs.Save or on quit.
        /// Here every SetInt, SetFloat and successful DeleteKey rewrites a tab-separated text file
        /// at once.
        /// </summary>
        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (var pair in Values)
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "float") + "\t" + Format(pair.Value));
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at false, whereas Unity gives true when running in the Editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>
        /// Only prints the URL, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Host.output.WriteLine("OpenURL: " + url);
        public static void Quit() => Host.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.output.WriteLine(message);
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, whereas Unity's attribute keeps it in a field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Host.RequestLoad(sceneName);
        public static Scene GetActiveScene() => Host.ActiveScene;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.loading = new AsyncOperation(sceneName);
            return Host.loading;
        }
    }
}

namespace UnityEngine
{
    /// <summary>Progress rises over a few frames and holds at 0.9 while activation is not allowed;
    /// once it is, the scene loads at the end of the next frame.</summary>
    public class AsyncOperation
    {
        readonly string scene;
        public float progress { get; private set; }
        public bool allowSceneActivation = true;

        internal AsyncOperation(string scene) { this.scene = scene; }

        internal void Advance()
        {
            if (progress < 0.9f)
            {
                // Progress steps up by 0.25 a frame and reaches 0.9 after four frames, whatever
                // the scene. Unity reports the real loading progress.
                progress = Math.Min(0.9f, progress + 0.25f);
            }
            else if (allowSceneActivation && progress < 1)
            {
                Host.RequestLoad(scene);
                progress = 1;
            }
        }
    }
}
