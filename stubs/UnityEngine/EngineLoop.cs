/*
 * Stands in for Unity's engine (UnityEngine): the player loop. This class is the stand-in's own
 * surface for the host (the example and the tests): it runs frames at a fixed time step, sends
 * Unity's messages at the moments Unity sends them, resumes coroutines, delivers keys, picks the
 * platform and routes the network.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FixedDeltaTime = 1f / 30f;
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static string PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "app");
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<string> PlayedMovies = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Replaces the handler behind every WWW, to reach a server on this machine.</summary>
        public static HttpMessageHandler NetworkHandler
        {
            set { WWW.client = new HttpClient(value); }
        }

        /// <summary>Delivers a key: Input.GetKeyUp sees it during the next frame.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        public static void Frame()
        {
            keys.UnionWith(pressed);
            pressed.Clear();
            Time.frameCount++;
            // Each frame advances deltaTime, time and realtimeSinceStartup by exactly
            // FixedDeltaTime, so none of them follows the wall clock. In Unity, deltaTime varies
            // and realtimeSinceStartup is real elapsed time.
            Time.deltaTime = FixedDeltaTime;
            Time.time += FixedDeltaTime;
            Time.realtimeSinceStartup += FixedDeltaTime;

            RunStarts();
            // No FixedUpdate is sent at any point of the frame, unlike Unity, which calls it on
            // its own fixed time step.
            foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.started && Live(mb)) Call(mb, "Update", null, false);
            foreach (Coroutine c in coroutines.ToList()) if (!c.done && Ready(c)) Step(c);
            foreach (MonoBehaviour mb in behaviours.ToList()) if (mb.started && Live(mb)) Call(mb, "LateUpdate", null, false);
            foreach (Coroutine c in coroutines.ToList()) if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            keys.Clear();
        }

        /// <summary>Runs frames for a span of game time, giving pending downloads real time.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FixedDeltaTime / 2f;
            while (Time.time < end)
            {
                if (WWW.pending > 0) Thread.Sleep(1);
                Frame();
            }
        }

        /// <summary>Runs frames until the condition holds or the real-time bound passes.</summary>
        public static bool RunUntil(Func<bool> condition, float realSeconds = 10f)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > realSeconds) return false;
                if (WWW.pending > 0) Thread.Sleep(1);
                Frame();
            }
            return true;
        }

        /// <summary>Destroys every object at once, as loading an empty scene does.</summary>
        public static void Reset()
        {
            // Every root object goes, with its children, including any that Unity would keep alive
            // through a scene load because of DontDestroyOnLoad.
            foreach (GameObject g in objects.ToList()) if (g.transform.parent == null) DestroyNow(g);
            destroyQueue.Clear();
            coroutines.Clear();
            keys.Clear();
            pressed.Clear();
            OpenedUrls.Clear();
            PlayedMovies.Clear();
        }

        private static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        private static void RunStarts()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = behaviours.Where(mb => !mb.started && mb.awoken && Live(mb)).ToList()).Count > 0)
            {
                foreach (MonoBehaviour mb in waiting)
                {
                    if (mb.started || !Live(mb)) continue;
                    mb.started = true;
                    MethodInfo start = FindMethod(mb.GetType(), "Start", false);
                    if (start != null && start.ReturnType == typeof(IEnumerator)) mb.StartCoroutine((IEnumerator)Invoke(mb, start, null));
                    else if (start != null) Invoke(mb, start, null);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable through a hierarchy whose activity changed.</summary>
        internal static void HierarchyChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now == wasActive) return;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed || g.activeInHierarchy != now) continue;
                if (now) Wake(mb);
                else if (mb.enabled)
                {
                    Call(mb, "OnDisable", null, false);
                    mb.StopAllCoroutines();
                }
                else mb.StopAllCoroutines();
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) HierarchyChanged(child.gameObject, wasActive);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList()) DestroyNow(c);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                objects.Remove(g);
                g.destroyed = true;
                return;
            }
            MonoBehaviour mb = o as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null, false);
                if (mb.awoken) Call(mb, "OnDestroy", null, false);
                mb.StopAllCoroutines();
                behaviours.Remove(mb);
            }
            Component component = o as Component;
            if (component != null) component.gameObject.components.Remove(component);
            o.destroyed = true;
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            string key = type.FullName + "." + name + withArgument;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length == (withArgument ? 1 : 0) ? 0 : 1).ToArray();
                found = candidates.FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method of any visibility by name; returns whether one was found.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object value, bool withArgument)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, withArgument && value != null);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { value } : null;
            if (args != null && value == null && m.GetParameters()[0].ParameterType.IsValueType)
            {
                args[0] = Activator.CreateInstance(m.GetParameters()[0].ParameterType);
            }
            object result = Invoke(mb, m, args);
            if (result is IEnumerator && name != "Start") mb.StartCoroutine((IEnumerator)result);
            return true;
        }

        private static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static bool Ready(Coroutine c)
        {
            if (c.wait == null) return c.frame < Time.frameCount;
            if (c.wait is WaitForSeconds) return Time.time >= c.resumeAt;
            if (c.wait is WWW) return ((WWW)c.wait).isDone;
            // Any other yielded object, a number for instance, never resumes here. A waited-on
            // Coroutine is resumed by Finish, and WaitForEndOfFrame by Frame. Unity treats an
            // unrecognised yielded value as a wait of one frame.
            return false;
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine != null && c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            object wait = c.routine.Current;
            Coroutine child = wait as Coroutine;
            c.wait = child != null && child.done ? null : wait;
            c.frame = Time.frameCount;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null) c.resumeAt = Time.time + seconds.seconds;
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (Coroutine parent in coroutines.Where(p => p.wait == c).ToList()) Step(parent);
        }

        internal static void Stop(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }
    }
}
