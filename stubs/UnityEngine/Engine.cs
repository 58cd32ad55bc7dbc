// Stand-in for the rest of Unity's engine API that the game's scripts call: time, input, logging,
// application, PlayerPrefs, screen, audio, renderers, particles, WWW, immediate-mode GUI, touches,
// yield instructions and attributes. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;

        /// <summary>
        /// Always the frame time scaled by timeScale; in Unity, deltaTime read inside FixedUpdate
        /// returns fixedDeltaTime instead.
        /// </summary>
        public static float deltaTime
        {
            get { return Host.FrameTime * timeScale; }
        }

        public static float fixedDeltaTime
        {
            // Read-only and equal to the frame time; in Unity it is a settable fixed-step length
            // that need not match the frame.
            get { return Host.FrameTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return Host.FrameTime; }
        }

        public static float time
        {
            get { return (float)Host.time; }
        }

        /// <summary>Counts frames, not the wall clock.</summary>
        public static float realtimeSinceStartup
        {
            get { return Host.frameCount * Host.FrameTime; }
        }
    }

    public enum KeyCode
    {
        W, A, S, D, Q, E, R, C, Space, Escape, LeftShift, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Host.held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.down.Contains(key);
        }

        public static Vector3 mousePosition
        {
            get { return Host.MousePosition; }
        }
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing; Unity draws the ray as a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Application
    {
        public static bool isPlaying
        {
            get { return Host.IsPlaying; }
        }

        public static string absoluteURL
        {
            get { return Host.AbsoluteUrl; }
        }

        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>Kept in one plain file, Host.PlayerPrefsPath, one "key value" line each, escaped.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string _path;

        static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null || _path != Host.PlayerPrefsPath)
                {
                    _path = Host.PlayerPrefsPath;
                    _values = File.Exists(_path)
                        ? File.ReadAllLines(_path).Select(l => l.Split(' ')).Where(p => p.Length == 2)
                            .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        static string Get(string key)
        {
            return Values.TryGetValue(key, out string value) ? value : null;
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every Set rewrites the whole file at once; Unity keeps changes in memory and writes
            // them on PlayerPrefs.Save or when the application quits, and this stub has no Save.
            File.WriteAllLines(_path, _values.Select(p => Uri.EscapeDataString(p.Key) + " " + Uri.EscapeDataString(p.Value)));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key) ?? defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 960;
        public static int height { get; private set; } = 600;
        public static bool fullScreen { get; private set; }

        public static Resolution currentResolution
        {
            // Always 1920 by 1080 at 60 Hz here; Unity reports the display's actual mode.
            get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; }
        }

        /// <summary>
        /// Only the Screen fields change, and preferredRefreshRate is ignored; in Unity the window
        /// or display mode changes too, once the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int _level;

        public static void SetQualityLevel(int index)
        {
            _level = index;
        }

        public static int GetQualityLevel()
        {
            return _level;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float _started = -1;

        public AudioClip clip;
        public float volume = 1;

        /// <summary>From Play until Stop, or until the clip's length has passed.</summary>
        public bool isPlaying
        {
            get { return clip != null && _started >= 0 && Time.realtimeSinceStartup < _started + clip.length; }
        }

        public void Play()
        {
            _started = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            _started = -1;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> _positions = new List<Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            while (_positions.Count <= index)
                _positions.Add(Vector3.zero);
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }
    }

    public class ParticleSystem : Component
    {
        public float startLifetime, startSpeed, emissionRate;
        public int maxParticles;
        public bool enableEmission = true;
    }

    /// <summary>An HTTP GET of the url, started at once (HttpClient honours http_proxy).</summary>
    public class WWW
    {
        readonly Task _request;

        public string url { get; }
        public string text { get; private set; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return _request.IsCompleted; }
        }

        public WWW(string url)
        {
            this.url = url;
            _request = Get();
        }

        async Task Get()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        internal void Wait()
        {
            _request.Wait();
        }
    }

    public static class GUI
    {
        public static Color color = Color.white;
    }

    public static class GUILayout
    {
        /// <summary>
        /// Never reports a click, so code behind the button never runs; in Unity it returns true in
        /// the frame the button is clicked. The text is only recorded for Host.GuiTexts.
        /// </summary>
        public static bool Button(string text)
        {
            Host.gui.Add(text);
            return false;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        /// <summary>Set when started by name: only those stop by name, as in Unity.</summary>
        internal string methodName;
        internal object wait;
        internal int frame;
        internal double resumeAt;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }
}
