// Stand-in for the Unity engine, which runs only inside its own editor and player: the members
// the game's scripts call, plus a small frame loop (Engine) that the host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            return Engine.Active().FirstOrDefault(o => o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>
        /// Always (0, 0, 1), whatever the rotation; in Unity it follows the object's rotation.
        /// </summary>
        public Vector3 forward => new Vector3(0, 0, 1);

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Does not remove the object from its old parent's children, unlike Unity, where
        /// reparenting moves it.
        /// </summary>
        public void SetParent(Transform parent)
        {
            this.parent = parent;
            parent.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Yielded values are ignored here. The first step runs at once, as in Unity, and each
        /// later step runs once per frame, whereas Unity waits on yields such as WaitForSeconds.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.routines.Add(routine);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        // Calls one of the script's own methods by name, as the engine does; an error is logged and
        // the frame goes on.
        internal void Send(string methodName)
        {
            try
            {
                GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            // Velocity gains force × deltaTime with the mass taken as 1, and nothing else changes
            // it; in Unity, mass, drag and gravity act too.
            velocity = velocity + force * Time.deltaTime;
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    // Kept in memory, and in a file when the host names one, as the engine keeps them between launches.
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// Rewrites the whole file on every set, whereas Unity writes PlayerPrefs to disk on Save
        /// or on quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null)
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void Load(string path)
        {
            file = path;
            if (File.Exists(path))
                foreach (var pair in File.ReadAllLines(path).Select(l => l.Split('=')))
                    values[pair[0]] = int.Parse(pair[1]);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int loadedLevel;
        public static string loadedLevelName;
        public static bool hasQuit;

        public static void OpenURL(string url) => Debug.Log("Open URL " + url);

        public static void Quit()
        {
            Debug.Log("Quit");
            hasQuit = true;
        }

        public static void LoadLevel(string name) => Engine.Load(name);
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Social
    {
        public static ISocialPlatform Active;

        public static ILocalUser localUser => Active.localUser;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }

    // The engine's part, for the host and the tests: scene loads, and frames of 0.02 s that call
    // Awake, Start, FixedUpdate and Update on active objects, then step coroutines and Invokes.
    public static class Engine
    {
        public const float frameSeconds = 0.02f;
        public static Action<string> build;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<IEnumerator> routines = new List<IEnumerator>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<string> scenes = new List<string>();
        static (string name, AsyncOperation operation)? pending;

        public static IEnumerable<GameObject> Active() => objects.Where(o => o.activeInHierarchy).ToList();

        internal static AsyncOperation Load(string name)
        {
            pending = (name, new AsyncOperation());
            return pending.Value.operation;
        }

        /// <summary>
        /// Build indexes here are the order in which scenes were first loaded, not Unity's build
        /// settings.
        /// </summary>
        internal static string SceneName(int index) => scenes[index];

        public static void Frame()
        {
            if (pending is var (name, operation))
            {
                pending = null;
                objects.Clear();
                routines.Clear();
                invokes.Clear();
                if (!scenes.Contains(name))
                    scenes.Add(name);
                Application.loadedLevel = scenes.IndexOf(name);
                Application.loadedLevelName = name;
                build(name);
                operation.progress = 1;
                operation.isDone = true;
                Debug.Log("Scene " + name + " loaded");
            }
            Time.deltaTime = frameSeconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = Active().SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            // FixedUpdate runs once a frame, and not at all when timeScale is 0, whereas Unity
            // runs it as many times as fixed steps fit into the scaled time.
            if (Time.timeScale > 0)
                behaviours.ForEach(b => b.Send("FixedUpdate"));
            behaviours.ForEach(b => b.Send("Update"));
            foreach (var routine in routines.ToList())
                if (!routine.MoveNext())
                    routines.Remove(routine);
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                invoke.behaviour.Send(invoke.method);
            }
            Input.keysDown.Clear();
        }

        // Starts a test from nothing: no objects, empty prefs, nobody signed in.
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            pending = null;
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            Social.Active = null;
            Application.hasQuit = false;
        }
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

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ReportScore(long score, string board, Action<bool> callback);

        void ShowAchievementsUI();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Load(sceneName);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.Load(Engine.SceneName(sceneBuildIndex));
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
