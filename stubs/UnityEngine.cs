// Stand-in for the Unity 5 engine (UnityEngine): only the members that the app's scripts, the
// Table widget and the player call. Host (UnityEngine.SceneManagement) runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        // Copies the component's whole GameObject and returns the copy's component.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a component can be passed, since it is cast to Component. The copy keeps the
            // original's name, where Unity appends (Clone).
            Component component = (Component)original;
            GameObject copy = new GameObject(component.gameObject.name);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in component.gameObject.components.Skip(1))
            {
                copy.Attach(c.Copy());
            }
            return copy.components[component.gameObject.components.IndexOf(component)];
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject can be passed; a component fails the cast, where Unity removes
            // just that component.
            Host.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        // The scene's object of that name; made the first time it is looked up. As in Unity, only the
        // main thread may look.
        public static GameObject Find(string name)
        {
            if (System.Threading.Thread.CurrentThread != Host.main) throw new InvalidOperationException("Find can only be called from the main thread.");
            // A missing name makes a new object here, where Unity returns null, and inactive
            // objects are found too.
            return Host.objects.FirstOrDefault(o => o.name == name) ?? new GameObject(name);
        }

        public void SetActive(bool value)
        {
            // Only the flag changes; no OnEnable or OnDisable runs, as it would in Unity.
            active = value;
        }

        // The object's T, added the first time it is asked for.
        public T GetComponent<T>() where T : Component
        {
            // Unity returns null for a missing component; this adds one instead.
            return components.OfType<T>().FirstOrDefault() ?? AddComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Attach((Component)Activator.CreateInstance(componentType, true));
        }

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            if (component is MonoBehaviour)
            {
                Host.Awake((MonoBehaviour)component);
            }
            return component;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.InvokeRepeating(this, methodName, time, repeatRate);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored, and the parent keeps no list of children.
            this.parent = parent;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Angles are added without wrapping, so z can pass 360, while Unity's eulerAngles stay
            // within 0 to 360.
            rotation.eulerAngles = new Vector3(rotation.eulerAngles.x + axis.x * angle,
                rotation.eulerAngles.y + axis.y * angle, rotation.eulerAngles.z + axis.z * angle);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    // Kept as Euler angles: all that Rotate and Instantiate need.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color black { get { return new Color { a = 1 }; } }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Texture2D : Object
    {
        public byte[] bytes;
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public enum KeyCode { Escape }

    public enum FullScreenMovieControlMode { Full }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static Resolution currentResolution;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution.width = width;
            currentResolution.height = height;
        }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static int loadedLevel { get { return Host.level; } }
        public static string loadedLevelName { get { return Host.scenes[Host.level].Key; } }

        public static void LoadLevel(string name)
        {
            LoadLevel(Host.scenes.FindIndex(s => s.Key == name));
        }

        public static void LoadLevel(int index)
        {
            if (index < 0)
            {
                Debug.Log("Level couldn't be loaded");
                return;
            }
            Host.next = index;
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.quit = true;
            Console.WriteLine("the app ends");
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            // Every key answers with Host.escape; the key asked for is not checked.
            return Host.escape;
        }
    }

    // The frame is a fixed step, so the host advances the clock frame by frame.
    public static class Time
    {
        public static float deltaTime { get { return 1f / 30; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
    }

    // Unity's log is standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            // Nothing plays, bgColor is ignored and the app goes on at once, where Unity pauses
            // the app during playback.
            Console.WriteLine("movie " + path + " (" + controlMode + ")");
        }
    }

    // Kept in the file that PLAYERPREFS_FILE names, one "key<TAB>value" a line.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        private static string file { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }

        internal static void Load()
        {
            prefs.Clear();
            if (file != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] pair = line.Split('\t');
                    prefs[pair[0]] = pair[1];
                }
            }
        }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value.ToString();
        }
    }

    // A real HTTP GET. WWW_SERVER (e.g. http://127.0.0.1:8080) takes every request, whatever host
    // the script names, with its path and query kept.
    public class WWW
    {
        /// <summary>
        /// HttpClient stops a request after 10 seconds; Unity's WWW has no timeout.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string url;
        private readonly Task<Tuple<byte[], string>> request;

        public WWW(string url)
        {
            this.url = url;
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            int path = url.IndexOf('/', url.IndexOf("//") + 2);
            request = Get(server == null ? url : server.TrimEnd('/') + (path < 0 ? "/" : url.Substring(path)));
        }

        private static async Task<Tuple<byte[], string>> Get(string url)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(url);
                byte[] bytes = await response.Content.ReadAsByteArrayAsync();
                return Tuple.Create(bytes, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                return Tuple.Create(new byte[0], e.Message);
            }
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return isDone ? request.Result.Item2 : null; } }
        public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(request.Result.Item1) : ""; } }

        public Texture2D texture
        {
            get
            {
                if (!isDone || error != null) return null;
                // The bytes stay undecoded, and the name comes from the last part of the URL.
                return new Texture2D { bytes = request.Result.Item1, name = url.Substring(url.LastIndexOf('/') + 1) };
            }
        }

        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }

    public delegate void AndroidJavaRunnable();

    // The activity runs what is handed to its UI thread; a DatePickerDialog's "show" opens the
    // phone's date dialog, which the host answers (Host.PickDate).
    public class AndroidJavaObject
    {
        internal readonly string className;
        internal readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            // runOnUiThread runs the runnable at once on the calling thread; every other call
            // besides the dialog's show does nothing.
            if (methodName == "runOnUiThread")
            {
                ((AndroidJavaRunnable)args[0])();
            }
            else if (className == "android.app.DatePickerDialog" && methodName == "show")
            {
                Host.dialog = (AndroidJavaProxy)this.args[1];
                Console.WriteLine("date dialog " + this.args[2] + "-" + ((int)this.args[3] + 1) + "-" + this.args[4]);
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            // Gives an object named after the field instead of reading the Java field; any T other
            // than AndroidJavaObject fails the cast.
            return (T)(object)new AndroidJavaObject(fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        // Calls the proxy's method of that name, as Java calls the interface.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            // The method is found by name alone, its result is dropped, and null is returned.
            GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.NonPublic).Invoke(this, args);
            return null;
        }
    }
}
