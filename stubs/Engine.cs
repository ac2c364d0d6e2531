// Stands in for the Unity player so that the game's scripts run here: the frame loop, messages,
// coroutines, scene loading, time, input and the application. The example is the host that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal float until;
            internal int frame;
        }

        // Scenes are not files: the host registers a builder for each scene name.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string scene, pending;
        internal static int frame;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // A template for Instantiate: never in the scene, never updated, never found.
        public static GameObject Prefab(GameObject template)
        {
            objects.Remove(template);
            foreach (Transform child in template.transform.children)
            {
                Prefab(child.gameObject);
            }
            return template;
        }

        // What Unity's scene loading does with the inspector: sets a field by name, private ones too.
        public static void Set(Object target, params (string field, object value)[] values)
        {
            foreach ((string field, object value) in values)
            {
                FieldInfo f = null;
                for (Type t = target.GetType(); f == null; t = t.BaseType)
                {
                    f = t.GetField(field, Declared);
                }
                f.SetValue(target, value);
            }
        }

        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate runs exactly once a frame here, just before the physics step; Unity may
            // run it several times or not at all in a frame.
            Run("FixedUpdate");
            Physics2D.Step();
            Run("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.frame < frame && Time.time >= r.until)
                {
                    routines.Remove(r);
                    Resume(r);
                }
            }
            foreach (Object o in doomed.ToArray())
            {
                o.Kill();
            }
            doomed.Clear();
            Input.EndFrame();
            if (pending != null)
            {
                Load();
            }
        }

        static void Load()
        {
            scene = pending;
            pending = null;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.transform.parent == null && !g.persistent)
                {
                    g.Kill();
                }
            }
            Scenes[scene]();
            Awake();
            SceneManager.Loaded(scene);
        }

        internal static void Awake()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
        }

        // A coroutine stops with its object; yield null resumes next frame, WaitForSeconds after that much game time.
        internal static void Resume(Routine r)
        {
            if (r.owner && r.owner.gameObject.activeInHierarchy && r.body.MoveNext())
            {
                r.frame = frame;
                r.until = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
                routines.Add(r);
            }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy);

        static MonoBehaviour[] Behaviours() => objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToArray();

        static void Run(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, message);
                }
            }
        }

        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray())
            {
                if (target && target.activeInHierarchy && b.awoken && b.enabled)
                {
                    Send(b, message, argument);
                }
            }
        }

        // Messages are found by name, private ones and those of base classes too.
        static void Send(MonoBehaviour b, string message, object argument = null)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(message, Declared);
                }
                messages[(type, message)] = m;
            }
            try
            {
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // As Unity does, the error is logged and the frame goes on.
                Debug.Log($"error in {type.Name}.{message}: {e.InnerException}");
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Here deltaTime is a fixed 0.02 s and time is frames times that; in Unity both follow the
        /// real clock.
        /// </summary>
        public static float deltaTime => 0.02f;

        public static float time => Engine.frame * deltaTime;
    }

    public enum KeyCode
    {
        None,
        W
    }

    // The host sets what a keyboard and mouse give; buttons and keys are down for one frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<object> down = new HashSet<object>();

        /// <summary>
        /// An axis that was never set gives 0 here; Unity throws for an axis its input settings do
        /// not define.
        /// </summary>
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;

        public static bool GetButtonDown(string button) => down.Contains(button);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void SetAxis(string axis, float value)
        {
            axes[axis] = value;
        }

        public static void Press(object buttonOrKey)
        {
            down.Add(buttonOrKey);
        }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and returns; Unity's player also shuts down.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing; Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 direction)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Happens at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            Engine.pending = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.scene };

        internal static void Loaded(string sceneName)
        {
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        }
    }
}
