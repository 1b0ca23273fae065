// Stand-in for the Unity engine, which can't be had here: the members of UnityEngine, UnityEngine.UI,
// UnityEngine.Events and UnityEngine.SceneManagement that the game's scripts call, and a plain player
// loop (Engine) that a host drives frame by frame in place of Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Only a GameObject is accepted here; a component passed in throws on the cast, where
        /// Unity keeps the component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        static bool Gone(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) && Gone(b) || (object)a == (object)b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public readonly GameObject parent;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (parent == null || parent.activeInHierarchy);
        internal bool Kept => kept || parent != null && parent.Kept;

        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Awake is not called here but at the next Engine.Begin, whereas Unity calls Awake on an
        /// active object as soon as the component is added.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);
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
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Prints what it plays; a one-shot keeps it playing for the clip's length of game time.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        bool playing;
        float oneShotEnd;

        public bool isPlaying => playing || Time.time < oneShotEnd;

        public void Play()
        {
            playing = true;
            Debug.Log(name + " plays " + clip.name);
        }

        public void Pause()
        {
            playing = false;
            Debug.Log(name + " pauses");
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            oneShotEnd = Time.time + oneShot.length;
            Debug.Log(name + " plays " + oneShot.name);
        }
    }

    public class Animator : Component
    {
        public bool enabled = true;

        /// <summary>
        /// Only prints the state name; no animation state machine runs, unlike Unity, which moves
        /// the layer to that state.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => Debug.Log(name + " plays " + stateName);
    }

    /// <summary>Kept in memory for as long as the program runs.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        /// <summary>
        /// Does nothing, where Unity writes the values to disk, so nothing is kept once the program
        /// ends.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// A fixed id, where Unity gives the one set in the player settings.
        /// </summary>
        public static readonly string identifier = "com.example.wordsearch";
        public static readonly bool isEditor = false;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    /// <summary>
    /// The player loop that a host drives: scene loads, Awake, OnApplicationFocus, Start, Update,
    /// coroutines, and the calls that the stand-ins put off to the next frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 16;
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The host's builder of each scene, by the scene's name.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene, pendingScene;
        static List<Action> later = new List<Action>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frameCount;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
            public int frame;
        }

        /// <summary>Forgets every object, scene, saved value and put-off call: a fresh start.</summary>
        public static void Reset()
        {
            objects.ForEach(Destroy);
            objects.Clear();
            scenes.Clear();
            later.Clear();
            routines.Clear();
            PlayerPrefs.values.Clear();
            activeScene = pendingScene = null;
            Time.timeScale = 1;
            Time.time = 0;
            Advertisements.Advertisement.Reset();
            GoogleMobileAds.Api.AdRequest.fill = true;
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
        }

        /// <summary>
        /// One frame: Start, the put-off calls, Update and the coroutines, then a scene load that
        /// was asked for.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Begin();
            List<Action> due = later;
            later = new List<Action>();
            due.ForEach(action => action());
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray())
                Step(routine);
            if (pendingScene != null)
                Load();
        }

        /// <summary>Puts a call off to the next frame.</summary>
        internal static void Later(Action action) => later.Add(action);

        /// <summary>Tells every behaviour that the application got or lost its focus.</summary>
        internal static void Focus(bool focus) => Behaviours().ForEach(behaviour => Call(behaviour, "OnApplicationFocus", focus));

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
                routines.Add(routine);
        }

        static bool Advance(Routine routine)
        {
            routine.frame = frameCount;
            if (!routine.body.MoveNext())
                return false;
            routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0;
            return true;
        }

        static void Step(Routine routine)
        {
            if (routine.frame == frameCount)
                return;
            if (routine.body.Current is WaitForSeconds && (routine.wait -= Time.deltaTime) > 0)
                return;
            if (routine.body.Current is WaitUntil until && !until.predicate())
                return;
            // A coroutine ends only when its owner is destroyed or its body finishes. Unity also
            // stops it when the owner's object is deactivated.
            if (routine.owner.destroyed || !Advance(routine))
                routines.Remove(routine);
        }

        static void Load()
        {
            objects.Where(o => !o.Kept).ToList().ForEach(Destroy);
            objects.RemoveAll(o => o.destroyed);
            activeScene = pendingScene;
            pendingScene = null;
            // A scene name that was never registered throws KeyNotFoundException here, where Unity
            // logs an error and keeps the current scene.
            scenes[activeScene]();
            Begin();
        }

        static void Destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(component => component.destroyed = true);
        }

        // Awake and OnApplicationFocus, then Start, for what has become active since. A loaded
        // scene begins at once, so that the user sees it started.
        static void Begin()
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => !behaviour.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
                Call(behaviour, "OnApplicationFocus", true);
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => !behaviour.started))
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>As in Unity, the load completes at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
