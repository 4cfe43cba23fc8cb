// Stand-in for the Unity engine's frame loop and its static services (Time, Input, Screen,
// Application, Debug, Resources): the scene, Start and Update, coroutines, trigger messages and
// delayed destroys, run one frame a call by the host (player/). Not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The scene and the frame loop; the host calls Frame once a frame.</summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        static List<IEnumerator> nextFrame = new List<IEnumerator>();
        static List<IEnumerator> endOfFrame = new List<IEnumerator>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The scene's root objects, in the order they came.</summary>
        public static GameObject[] Roots { get { return roots.ToArray(); } }

        /// <summary>Empties the scene and every engine service, for a new run in the same process.</summary>
        public static void Reset()
        {
            roots.Clear();
            delayedDestroys.Clear();
            nextFrame.Clear();
            endOfFrame.Clear();
            touching.Clear();
            Resources.assets.Clear();
            Input.mouseDown = false;
            Input.Advance();
            Input.mousePosition = Vector3.zero;
            Screen.picture = null;
            Application.hasQuit = false;
            Time.deltaTime = 0;
        }

        /// <summary>One frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            List<MonoBehaviour> behaviours = SceneComponents<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                Call(b, "Start");
            }
            foreach (Behaviour b in SceneComponents<Behaviour>())
                if (b.isActiveAndEnabled && (!(b is MonoBehaviour) || ((MonoBehaviour)b).started)) Call(b, "Update");

            RunCoroutines(nextFrame);
            SendTriggerMessages();
            RunCoroutines(endOfFrame);

            foreach (KeyValuePair<Object, float> pending in delayedDestroys.ToArray())
            {
                delayedDestroys.Remove(pending);
                if (pending.Value - dt <= 0) Object.DestroyImmediate(pending.Key);
                else delayedDestroys.Add(new KeyValuePair<Object, float>(pending.Key, pending.Value - dt));
            }
            Input.Advance();
        }

        /// <summary>Components of T on active scene objects, depth first.</summary>
        internal static List<T> SceneComponents<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (GameObject root in roots.ToArray())
                found.AddRange(root.GetComponentsInChildren<T>(false));
            return found;
        }

        /// <summary>Unity calls these messages even when private, so they are called by name.</summary>
        static void Call(Component target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.GetParameters().Length == args.Length) method.Invoke(target, args);
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            Step(routine);
        }

        static void Step(IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            if (routine.Current is WaitForEndOfFrame) endOfFrame.Add(routine);
            else nextFrame.Add(routine);
        }

        static void RunCoroutines(List<IEnumerator> waiting)
        {
            IEnumerator[] due = waiting.ToArray();
            waiting.Clear();
            foreach (IEnumerator routine in due) Step(routine);
        }

        /// <summary>
        /// OnTriggerEnter/Exit for pairs of enabled colliders on active objects, one a trigger and
        /// neither object an ancestor of the other, as their boxes begin or stop to overlap.
        /// </summary>
        static void SendTriggerMessages()
        {
            List<Collider> colliders = SceneComponents<Collider>().FindAll(c => c.enabled);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (IsAncestor(a.transform, b.transform) || IsAncestor(b.transform, a.transform)) continue;
                    if (a.WorldBounds().Overlaps(b.WorldBounds())) now.Add(a.id < b.id ? (a, b) : (b, a));
                }
            foreach ((Collider, Collider) pair in now)
                if (!touching.Contains(pair)) Tell(pair, "OnTriggerEnter");
            foreach ((Collider, Collider) pair in touching)
                if (!now.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2))
                    Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static bool IsAncestor(Transform ancestor, Transform t)
        {
            for (; t != null; t = t.parent)
                if (t == ancestor) return true;
            return false;
        }

        static void Tell((Collider, Collider) pair, string message)
        {
            foreach (MonoBehaviour b in pair.Item1.gameObject.GetComponents<MonoBehaviour>()) Call(b, message, pair.Item2);
            foreach (MonoBehaviour b in pair.Item2.gameObject.GetComponents<MonoBehaviour>()) Call(b, message, pair.Item1);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode { None, Mouse0 }

    /// <summary>Mouse0 and the pointer; the host sets mouseDown and mousePosition.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown;
        static bool wasDown;

        internal static void Advance() { wasDown = mouseDown; }

        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 && mouseDown && !wasDown; }
        public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 && mouseDown; }
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 && !mouseDown && wasDown; }
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetKeyDown(KeyCode.Mouse0); }
    }

    /// <summary>The screen and the camera picture on it (black while picture is null).</summary>
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static Texture2D picture;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "ARPaint");
        public static bool hasQuit;

        /// <summary>A writable folder, made on first use; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>Ends the host's run, never the process.</summary>
        public static void Quit() { hasQuit = true; }

        /// <summary>Opens nothing: prints the address.</summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>The prefabs the host registered, by path, case-insensitive.</summary>
    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A registered GameObject leaves the scene and becomes a prefab asset.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject) Engine.roots.Remove((GameObject)asset);
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset as T : null;
        }
    }
}
