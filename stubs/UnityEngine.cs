/*
 * Stand-in for the Unity engine (namespace UnityEngine), which can't run here. It holds only the
 * members that the game's scripts call, plus the Host class through which a program does Unity's
 * part: it builds a scene in code, sets the input and the network state, and runs the frames.
 * No rendering: objects have world positions in units, and art is a named Sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        internal virtual bool gone => destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.gone, bNull = ReferenceEquals(b, null) || b.gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = original.Clone(parent);
            copy.name += "(Clone)";
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.destroyQueue.Add(obj);

        public static T FindObjectOfType<T>() where T : Object =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject()
        {
            // Every GameObject gets a RectTransform here, where Unity gives a plain GameObject a
            // Transform.
            transform = AddComponent<RectTransform>();
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity, which calls them when SetActive
        /// changes the object's state.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            if (transform is T existing)
            {
                return existing;
            }
            // Awake is not called here when the component is added; it waits for the next Frame,
            // unlike Unity, which calls Awake at once on an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal GameObject Clone(Transform parent)
        {
            // Components are copied memberwise, so their fields still point to objects of the
            // original; Unity's Instantiate points references inside the cloned hierarchy to the
            // clones.
            var copy = new GameObject { name = name, active = active };
            foreach (var component in components.Where(c => c != transform))
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            var t = (RectTransform)copy.transform;
            t.SetParent(parent);
            t.local = transform.local;
            t.localScale = transform.localScale;
            t.size = ((RectTransform)transform).size;
            foreach (var child in transform.children.ToList())
            {
                child.gameObject.Clone(t);
            }
            return copy;
        }

        internal void Destroy()
        {
            destroyed = true;
            Host.objects.Remove(this);
            transform.children.ToList().ForEach(c => c.gameObject.Destroy());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool gone => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs to the first yield at once, then on later frames.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Nothing is returned, unlike Unity's StartCoroutine, which returns a Coroutine.
            var coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Step())
            {
                Host.coroutines.Add(coroutine);
            }
        }

        public static void print(object message) => Console.WriteLine(message);

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    internal class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        float until;

        internal bool Ready => Time.time >= until;

        internal bool Step()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            // Only WaitForSeconds delays; any other yielded value waits one frame.
            until = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }

    public class Transform : Component
    {
        internal Vector3 local;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; private set; }

        /// <summary>The world position; a parent's move carries its children.</summary>
        public Vector3 position
        {
            // Only offsets are added here: parent rotation and scale are ignored, unlike Unity's
            // Transform.
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent => parentTransform;

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;

        public void SetAsLastSibling()
        {
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        internal Vector2 size = new Vector2(1, 1);

        public Rect rect => new Rect(Vector2.zero, size);

        public void SetSizeWithCurrentAnchors(Axis axis, float value) =>
            size = axis == Axis.Horizontal ? new Vector2(value, size.y) : new Vector2(size.x, value);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 one => new Vector2(1, 1);
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => (x, y).GetHashCode();
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color gray => new Color(.5f, .5f, .5f, 1);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public struct Rect
    {
        /// <summary>
        /// The position is dropped, so every Rect here has x and y of 0, unlike Unity's Rect.
        /// </summary>
        public Rect(Vector2 position, Vector2 size) { width = size.x; height = size.y; }
        public float width { get; }
        public float height { get; }
    }

    /// <summary>Art is a placeholder: a sprite is its name, or the texture it was made from.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored and the sprite gets an empty name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = "", texture = texture };

        public override string ToString() => texture == null ? name : $"texture of {texture.GetRawTextureData().Length} bytes";
    }

    /// <summary>Holds its bytes undecoded; the size is read from a PNG header, and is 0 for other data.</summary>
    public class Texture2D : Object
    {
        internal byte[] data = new byte[0];
        public byte[] GetRawTextureData() => data;
        public int width => PngHeader(16);
        public int height => PngHeader(20);
        int PngHeader(int offset) => data.Length >= 24 ? System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(offset)) : 0;
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps the state last played.</summary>
    public class Animator : Behaviour
    {
        public string state { get; private set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Maps the pointer to world units one to one.</summary>
    public class Camera : Behaviour
    {
        public static Camera main => FindObjectOfType<Camera>();
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public enum KeyCode { D, N }

    public static class Input
    {
        internal static bool held, wasHeld;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// The button index is ignored, unlike Unity, which tells the buttons apart.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => !held && wasHeld;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// Downloads its URL, or reads the file of a file:// URL, as it is made: the host's frames run
    /// faster than the clock, so the download is waited for. The texture holds the bytes; error is
    /// null unless the download failed. Dispose has no native memory to release.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly byte[] data = new byte[0];

        public WWW(string url)
        {
            try
            {
                data = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : http.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e) when (e is IOException || e is HttpRequestException || e is TaskCanceledException || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine($"WWW {url}: {e.Message}");
                error = e.Message;
            }
        }

        public string error { get; }
        public Texture2D texture => new Texture2D { data = data };
        public void Dispose() { }
    }

    /// <summary>Keeps its keys in a file outside the project, so that a later start sees them.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");

        static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>();

        static void Save(Dictionary<string, string> prefs)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static void DeleteAll() => Save(new Dictionary<string, string>());

        public static void SetInt(string key, int value)
        {
            var prefs = Load();
            prefs[key] = value.ToString();
            Save(prefs);
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>There is no browser here: the URL is written to standard output.</summary>
        public static void OpenURL(string url) => Console.WriteLine("Open URL: " + url);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    /// <summary>Unity's part, for the program that hosts the game: scenes, input and frames.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneName, sceneToLoad;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys every object and builds the named scene; static fields keep their values.</summary>
        public static void LoadScene(string name)
        {
            objects.ToList().ForEach(o => o.Destroy());
            coroutines.Clear();
            sceneName = name;
            scenes[name]();
        }

        public static void SetPointer(float x, float y, bool held)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.held = held;
        }

        public static void PressKey(KeyCode key) => Input.keys.Add(key);

        /// <summary>The object of that name, the one active in the hierarchy first.</summary>
        public static GameObject Find(string name) =>
            objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();

        /// <summary>Awake, Start and Update of the scripts, then the coroutines, then the end of the frame.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var waiting = coroutines.ToList();
            var scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            bool Runs(MonoBehaviour s) => s.enabled && !s.gone && s.gameObject.activeInHierarchy;
            foreach (var script in scripts.Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (var script in scripts)
            {
                if (Runs(script) && !script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (var script in scripts)
            {
                if (Runs(script))
                {
                    Call(script, "Update");
                }
            }
            foreach (var coroutine in waiting)
            {
                // A coroutine stops when its object is deactivated or destroyed.
                if (coroutine.owner.gone || !coroutine.owner.gameObject.activeInHierarchy || (coroutine.Ready && !coroutine.Step()))
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach (var obj in destroyQueue)
            {
                if (obj is GameObject gameObject)
                {
                    gameObject.transform.parent?.children.Remove(gameObject.transform);
                    gameObject.Destroy();
                }
                else
                {
                    obj.destroyed = true;
                }
            }
            destroyQueue.Clear();
            Input.wasHeld = Input.held;
            Input.keys.Clear();
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        static void Call(MonoBehaviour script, string method)
        {
            try
            {
                // The method is invoked by reflection and its result discarded, so a Start that
                // returns IEnumerator does not run as a coroutine, unlike Unity.
                script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
