// Stand-in for the engine's view of the phone: time, screen, log, input set by the host, saved
// prefs, sound and text components, the Android activity (not here: its calls are only recorded)
// and web requests.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        public static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 800 by 480 in this stub; Unity reports the size of the actual
        /// display.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>
    /// Set by the host: keys pressed this frame, keys held, the touches and the accelerometer.
    /// </summary>
    public static class Input
    {
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static HashSet<string> keysHeld = new HashSet<string>();
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 acceleration;

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKey(string name)
        {
            return keysHeld.Contains(name);
        }
    }

    // Kept for the life of the process.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool isPlaying;

        public void Play()
        {
            // Only a flag is set here; Unity also starts the clip playing.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class GUIText : Component
    {
        public Material material = new Material();
        public Color color = Color.white;
        public int fontSize;
    }

    public class AndroidJavaObject : IDisposable
    {
        // The calls made on the activity, for the host to read.
        public static List<string> calls = new List<string>();

        public T GetStatic<T>(string fieldName)
        {
            // Any field name gives a new, empty object in this stub; Unity reads the named static
            // field from Java.
            return (T)(object)new AndroidJavaObject();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            calls.Add(methodName);
            Debug.Log("Android activity: " + methodName);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }

    public class WWW
    {
        private Task<string> request;

        public WWW(string url)
        {
            request = new HttpClient().GetStringAsync(url);
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public string text
        {
            get { return request.Result; }
        }
    }
}
