// Stand-in for the Unity engine (UnityEngine): Player, the Unity player's part (frames, messages, coroutines, scene loads); not Unity API. Draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The Unity player's part: not Unity API. Called by host/ and by the plug-in stand-ins.</summary>
    public static class Player
    {
        internal sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        sealed class Handler
        {
            public MethodInfo method;
            public Type arg;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>(); // scene objects and prefabs
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string pendingLoad;
        internal static bool inFixed;
        internal static int fixedSteps;
        internal static double time;
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(int frame, Action action)> later = new List<(int, Action)>();
        static readonly Dictionary<(Type, string), Handler[]> handlers = new Dictionary<(Type, string), Handler[]>();
        static bool building;
        static bool midFrame; // between the start of a frame and its LateUpdate coroutines

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes[name] = (buildIndex, build);
        }

        /// <summary>Takes go and its children out of the scene: never updated or messaged, not found by
        /// Find/FindWithTag/FindObjectsOfType, not destroyed by scene loads; Resources.FindObjectsOfTypeAll
        /// still returns its components; Object.Instantiate(go) copies it into the scene.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.prefab = true;
            go.transform.children.ForEach(child => MakePrefab(child.gameObject));
        }

        /// <summary>One frame of 1/60 s game time.</summary>
        public static void Frame()
        {
            FrameCount++;
            time = FrameCount / 60.0;
            midFrame = true;
            var due = later.FindAll(l => l.frame <= FrameCount);
            later.RemoveAll(l => l.frame <= FrameCount);
            due.ForEach(l => l.action());
            Input.BeginFrame();
            RunStarts();
            while (6 * (fixedSteps + 1) <= 5 * FrameCount)
            {
                fixedSteps++;
                inFixed = true;
                try
                {
                    Broadcast("FixedUpdate", null, true);
                    Physics2D.Step(0.02f);
                }
                finally
                {
                    inFixed = false;
                }
            }
            RunStarts();
            Broadcast("Update", null, true);
            Resume(false);
            RunInvokes();
            Broadcast("LateUpdate", null, true);
            midFrame = false;
            Resume(true);
            Sweep();
            LoadPending();
            Sweep();
            Input.EndFrame();
        }

        /// <summary>Frame() until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--)
            {
                Frame();
            }
        }

        /// <summary>Touch 0 for the next frame. After a frame with Began or Moved it reads Stationary at the
        /// same position; after a frame with Ended there is no touch.</summary>
        public static void SetTouch(Vector2 pixel, TouchPhase phase)
        {
            Input.next = new Touch { position = pixel, phase = phase };
        }

        /// <summary>Down (GetKeyDown) during the next frame, up the frame after (GetKeyUp on that frame only).</summary>
        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>At once, to every active behaviour, in a phone's order: focus is lost before the
        /// pause, and comes back after the resume.</summary>
        public static void Pause(bool paused)
        {
            if (paused)
            {
                Broadcast("OnApplicationFocus", false, false);
            }
            Broadcast("OnApplicationPause", paused, false);
            if (!paused)
            {
                Broadcast("OnApplicationFocus", true, false);
            }
        }

        /// <summary>Runs action at the start of the frame `frames` frames after the current one.</summary>
        public static void Later(Action action, int frames = 1)
        {
            later.Add((FrameCount + frames, action));
        }

        public static int FrameCount { get; private set; }

        /// <summary>The PlayerPrefs file; set by host before the first frame (none: prefs stay in memory).</summary>
        public static string PrefsPath
        {
            get { return PlayerPrefs.path; }
            set { PlayerPrefs.Open(value); }
        }

        /// <summary>Every stored pref, sorted by key.</summary>
        public static IDictionary<string, object> Prefs { get { return new SortedDictionary<string, object>(PlayerPrefs.Store, StringComparer.Ordinal); } }

        /// <summary>As the app quitting: saves PlayerPrefs.</summary>
        public static void Quit()
        {
            // Only saves PlayerPrefs: no OnApplicationQuit message is sent, whereas Unity sends it
            // to scripts as the app quits.
            PlayerPrefs.Save();
        }

        internal static bool IsLive(GameObject go)
        {
            return !go.destroyed && !go.prefab && go.activeInHierarchy;
        }

        static bool IsOn(MonoBehaviour b)
        {
            return !b.destroyed && b.on && IsLive(b.gameObject);
        }

        /// <summary>Active scene objects, in creation order.</summary>
        internal static IEnumerable<GameObject> Scene()
        {
            return objects.Where(IsLive);
        }

        static void Broadcast(string message, object arg, bool startedOnly)
        {
            var targets = Scene().SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.on && (b.started || !startedOnly)).ToList();
            foreach (MonoBehaviour b in targets.Where(IsOn))
            {
                Send(b, message, arg);
            }
        }

        /// <summary>Sends Awake (once, when first active outside a builder), then OnEnable or OnDisable as
        /// b's state changed; stops b's coroutines when its object is inactive.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed)
            {
                return;
            }
            if (!b.awoken)
            {
                if (building || !IsLive(b.gameObject))
                {
                    return;
                }
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = IsOn(b);
            if (on != b.enableSent)
            {
                b.enableSent = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
            if (!IsLive(b.gameObject))
            {
                StopCoroutines(b);
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (MonoBehaviour b in go.Tree(true).OfType<MonoBehaviour>().ToList())
            {
                Refresh(b);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Scene().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList())
            {
                if (!b.started && b.awoken && IsOn(b))
                {
                    b.started = true;
                    if (Send(b, "Start", null, out object result) && result is IEnumerator routine)
                    {
                        StartCoroutine(b, routine);
                    }
                }
            }
        }

        internal static bool Send(MonoBehaviour b, string message, object arg = null)
        {
            return Send(b, message, arg, out _);
        }

        /// <summary>Calls the method of that name, public or not, with arg when it takes a parameter.</summary>
        internal static bool Send(MonoBehaviour b, string message, object arg, out object result)
        {
            result = null;
            Handler[] found = Handlers(b.GetType(), message);
            if (found.Length == 0)
            {
                return false;
            }
            Handler h = found.FirstOrDefault(x => (x.arg != null) == (arg != null)) ?? found[0];
            try
            {
                result = h.method.Invoke(b, h.arg == null ? null : new[] { Fit(arg, h.arg) });
            }
            catch (Exception e)
            {
                Report(b, message, e is TargetInvocationException t ? t.InnerException : e);
            }
            return true;
        }

        static Handler[] Handlers(Type type, string message)
        {
            if (handlers.TryGetValue((type, message), out Handler[] found))
            {
                return found;
            }
            var list = new List<Handler>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == message && ps.Length <= 1 && !m.ContainsGenericParameters)
                    {
                        list.Add(new Handler { method = m, arg = ps.Length == 1 ? ps[0].ParameterType : null });
                    }
                }
            }
            return handlers[(type, message)] = list.ToArray();
        }

        static object Fit(object arg, Type type)
        {
            if (arg == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            try
            {
                return type.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return arg;
            }
        }

        /// <summary>As Unity: an exception in a script is logged and the frame goes on.</summary>
        static void Report(MonoBehaviour b, string message, Exception e)
        {
            // Only the first line of the stack trace is logged, while Unity logs the exception
            // with its whole trace.
            string at = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
            Debug.LogError(b.GetType().Name + "." + message + ": " + e.GetType().Name + ": " + e.Message + at);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (!IsLive(b.gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            coroutines.ForEach(c => c.done |= ReferenceEquals(c.owner, b));
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(c.owner, "coroutine " + c.routine.GetType().Name, e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            // A yielded Coroutine is not waited on here: like any value other than
            // WaitForEndOfFrame, WaitForSeconds or an AsyncOperation, it makes the routine resume
            // on the next frame. Unity holds the routine until that coroutine has finished.
            object y = c.routine.Current;
            c.atEnd = y is WaitForEndOfFrame;
            c.frame = c.atEnd && midFrame ? FrameCount : FrameCount + 1;
            c.until = y is WaitForSeconds w ? time + w.seconds : 0;
            c.op = y as AsyncOperation;
        }

        /// <summary>Steps the coroutines whose wait is over: those on WaitForEndOfFrame when atEnd, the rest otherwise.</summary>
        static void Resume(bool atEnd)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && (c.owner.destroyed || !IsLive(c.owner.gameObject)))
                {
                    c.done = true;
                }
                if (!c.done && c.atEnd == atEnd && FrameCount >= c.frame && time >= c.until - 1e-6 && (c.op == null || c.op.isDone))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { owner = b, method = method, due = time + delay, rate = rate });
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                if (!invokes.Contains(i) || time < i.due - 1e-6 || !IsLive(i.owner.gameObject))
                {
                    continue;
                }
                if (i.rate > 0)
                {
                    i.due += i.rate;
                }
                else
                {
                    invokes.Remove(i);
                }
                if (!Send(i.owner, i.method))
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                }
            }
        }

        /// <summary>The pending Destroys: OnDisable and OnDestroy, then the object reads as null.</summary>
        static void Sweep()
        {
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                if (o.destroyed)
                {
                    continue;
                }
                // A Transform matches none of these branches, so Destroy on it does nothing and
                // logs nothing, while Unity logs an error that a Transform cannot be destroyed.
                if (o is GameObject go)
                {
                    Kill(go);
                }
                else if (o is Component c && !(c is Transform))
                {
                    Finish(c as MonoBehaviour);
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else if (!(o is Component))
                {
                    o.destroyed = true;
                }
            }
            objects.RemoveAll(go => go.destroyed);
        }

        static void Kill(GameObject go)
        {
            Component[] all = go.Tree(true).ToArray();
            foreach (MonoBehaviour b in all.OfType<MonoBehaviour>())
            {
                Finish(b);
            }
            go.transform.up?.children.Remove(go.transform);
            foreach (Component c in all)
            {
                c.destroyed = true;
                c.gameObject.destroyed = true;
            }
        }

        static void Finish(MonoBehaviour b)
        {
            if (b is null || b.destroyed)
            {
                return;
            }
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
            if (b.awoken)
            {
                Send(b, "OnDestroy");
            }
            StopCoroutines(b);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
        }

        internal static bool Known(string scene)
        {
            if (!scenes.ContainsKey(scene))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            return true;
        }

        static void LoadPending()
        {
            loads.ForEach(a => a.progress = Math.Max(a.progress, 0.9f));
            AsyncOperation op = pendingLoad == null ? loads.FirstOrDefault(a => a.allowSceneActivation) : null;
            string name = pendingLoad ?? op?.scene;
            if (name == null)
            {
                return;
            }
            pendingLoad = null;
            loads.Clear();
            foreach (GameObject go in objects.Where(go => !go.prefab && !go.keep && go.transform.up is null).ToList())
            {
                Kill(go);
            }
            objects.RemoveAll(go => go.destroyed);
            (int index, Action build) scene = scenes[name];
            Application.loadedLevelName = name;
            building = true;
            try
            {
                scene.build();
            }
            finally
            {
                building = false;
            }
            foreach (MonoBehaviour b in objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList())
            {
                Refresh(b);
            }
            if (op != null)
            {
                op.progress = 1;
                op.isDone = true;
            }
            Debug.Log("[Scene] " + name + " loaded");
            Broadcast("OnLevelWasLoaded", scene.index, false);
        }
    }
}
