// The driver of the engine stand-in: what the Unity player does around the scripts. The host and the tests
// register scene builders, load scenes, step frames (1/60 s of unscaled time each), press keys, click objects by
// name and read the screen's texts. Objects, life cycle, coroutines, placeholders and copies live beside it
// (LifeCycle.cs, CoroutineRunner.cs, Placeholders.cs, Cloning.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        public const float FrameSeconds = 1f / 60f;

        // ---- settings and results for the host and tests ----

        // Debug.Log and Debug.LogWarning print nothing while this is true (errors still print).
        public static bool Quiet;

        // Step sleeps so that frames keep pace with the wall clock (the game's time still advances in fixed steps).
        public static bool PaceToRealTime;

        // Set by Application.Quit.
        public static bool QuitRequested;

        // Every address given to Application.OpenURL, in order.
        public static readonly List<string> OpenedUrls = new List<string>();

        // Resources.Load<GameObject> path's last part -> the component its placeholder prefab carries, when no game
        // MonoBehaviour has that exact name.
        public static readonly Dictionary<string, Type> PrefabComponents = new Dictionary<string, Type>();

        // The host's part of a placeholder prefab: the inspector values its designer would have set.
        public static Action<GameObject> PrefabMade;

        // Every exception a script threw into the engine (life-cycle calls, coroutines, clicks), which Unity would log.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static void SetSeed(int seed)
        {
            UnityEngine.Random.Seed(seed);
        }

        // ---- scenes ----

        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static string _pendingScene;

        public static void RegisterScene(string name, Action build)
        {
            _scenes[name] = build;
        }

        // Swaps in the named scene now (and any scene that its objects load while they wake).
        public static void LoadScene(string name)
        {
            RequestScene(name);
            ProcessPendingScene();
        }

        // The root objects of the current scene, in creation order.
        public static List<GameObject> SceneRoots
        {
            get
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in LiveObjects())
                {
                    if (go.transform._parent == null) roots.Add(go);
                }
                return roots;
            }
        }

        internal static void RequestScene(string name)
        {
            _pendingScene = name;
        }

        private static void ProcessPendingScene()
        {
            while (_pendingScene != null)
            {
                string name = _pendingScene;
                _pendingScene = null;
                SwapScene(name);
            }
        }

        private static void SwapScene(string name)
        {
            Action build;
            if (!_scenes.TryGetValue(name, out build))
            {
                UnityEngine.Debug.LogError("Scene '" + name + "' couldn't be loaded: no scene of that name is registered.");
                return;
            }
            foreach (GameObject root in SceneRoots) LifeCycle.DestroyNow(root);
            _objects.Clear();
            _behaviours.Clear();
            _startQueue.Clear();
            _destroyQueue.Clear();
            Coroutines.Clear();

            deferDepth++;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { deferDepth--; }

            foreach (GameObject go in _objects.ToArray())
            {
                foreach (Component c in go.components.ToArray()) Placeholders.Fill(c);
            }
            foreach (GameObject root in SceneRoots)
            {
                if (root._activeSelf) LifeCycle.Activate(root);
            }
        }

        // ---- the frame loop ----

        internal static int frame;
        internal static bool inFixedUpdate;
        internal static bool inEndOfFrame;
        private static double _time, _realtime, _fixedAccumulator;
        private static HashSet<KeyCode> _keysPressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Stopwatch _paceClock;
        private static long _pacedFrames;

        // One frame: pending scene swap, Start, FixedUpdate(s), Update, coroutines, LateUpdate, end-of-frame
        // coroutines, destroys, then the pressed keys are released.
        public static void Step()
        {
            ProcessPendingScene();

            frame++;
            Time._unscaledDeltaTime = FrameSeconds;
            _realtime += FrameSeconds;
            Time._realtimeSinceStartup = (float)_realtime;
            Time._deltaTime = FrameSeconds * Time._timeScale;
            _time += Time._deltaTime;
            Time._time = (float)_time;

            keysDown = _keysPressed;
            _keysPressed = new HashSet<KeyCode>();

            RunStarts();

            _fixedAccumulator += Time._deltaTime;
            while (Time._fixedDeltaTime > 0f && _fixedAccumulator >= Time._fixedDeltaTime - 1e-6)
            {
                _fixedAccumulator -= Time._fixedDeltaTime;
                inFixedUpdate = true;
                try { CallAll("FixedUpdate"); }
                finally { inFixedUpdate = false; }
            }

            CallAll("Update");
            Coroutines.Resume(false);
            CallAll("LateUpdate");
            inEndOfFrame = true;
            try { Coroutines.Resume(true); }
            finally { inEndOfFrame = false; }
            ProcessDestroys();
            keysDown.Clear();

            Pace();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameSeconds);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        // Steps until the condition holds (checked before each frame and after the last); false if it never did.
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds / FrameSeconds);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                if (QuitRequested) return false;
                Step();
            }
            return condition();
        }

        private static void Pace()
        {
            if (!PaceToRealTime)
            {
                _paceClock = null;
                return;
            }
            if (_paceClock == null)
            {
                _paceClock = Stopwatch.StartNew();
                _pacedFrames = 0;
            }
            _pacedFrames++;
            double ahead = _pacedFrames * (double)FrameSeconds - _paceClock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }

        private static void RunStarts()
        {
            while (_startQueue.Count > 0)
            {
                MonoBehaviour[] batch = _startQueue.ToArray();
                _startQueue.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb._startQueued = false;
                    if (mb._destroyed || mb._started || !mb.isActiveAndEnabled) continue;
                    mb._started = true;
                    System.Collections.IEnumerator routine = LifeCycle.Call(mb, "Start") as System.Collections.IEnumerator;
                    if (routine != null) mb.StartCoroutine(routine);
                }
            }
        }

        // The behaviours enabled when the pass begins; one enabled during it (a screen that another's Update opens on
        // a key press) is called from the next frame on, so it doesn't see the same key.
        private static void CallAll(string message)
        {
            List<MonoBehaviour> due = _behaviours.FindAll(mb => !mb._destroyed && mb._started && mb.isActiveAndEnabled);
            foreach (MonoBehaviour mb in due)
            {
                if (mb._destroyed || !mb.isActiveAndEnabled) continue;
                LifeCycle.Call(mb, message);
            }
        }

        // ---- input, clicks and the screen ----

        // The key reads as down (Input.GetKeyDown) during the next frame.
        public static void PressKey(KeyCode key)
        {
            _keysPressed.Add(key);
        }

        // Clicks the first active object of that name with an enabled IPointerClickHandler: each such handler gets
        // OnPointerDown, OnPointerUp and OnPointerClick, in that order. False if there is none.
        // PARENT/NAME clicks the NAME under an object named PARENT (list rows whose buttons share a name).
        public static bool Click(string name)
        {
            int slash = name.LastIndexOf('/');
            string parent = slash > 0 ? name.Substring(0, slash) : null;
            if (parent != null) name = name.Substring(slash + 1);
            foreach (GameObject go in LiveObjects())
            {
                if (go.name != name || !go.activeInHierarchy || (parent != null && !HasAncestor(go, parent))) continue;
                List<Component> handlers = ClickHandlers(go);
                if (handlers.Count == 0) continue;
                foreach (Component c in handlers)
                {
                    try
                    {
                        if (c is IPointerDownHandler down) down.OnPointerDown(new PointerEventData());
                        if (c is IPointerUpHandler up) up.OnPointerUp(new PointerEventData());
                        ((IPointerClickHandler)c).OnPointerClick(new PointerEventData());
                    }
                    catch (Exception e) { Report(e); }
                }
                return true;
            }
            return false;
        }

        private static bool HasAncestor(GameObject go, string name)
        {
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                if (t.gameObject.name == name) return true;
            }
            return false;
        }

        private static List<Component> ClickHandlers(GameObject go)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in go.components)
            {
                if (c._destroyed || !(c is IPointerClickHandler)) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.enabled) continue;
                list.Add(c);
            }
            return list;
        }

        public static GameObject FindActive(string name)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        // The non-empty `text` of every active component that has one (hierarchy order), one per line, then
        // "clickable: " and the names of the active objects that take clicks.
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            List<string> clickable = new List<string>();
            foreach (GameObject root in SceneRoots) ScreenWalk(root, sb, clickable);
            sb.Append("clickable: ").Append(string.Join(", ", clickable));
            return sb.ToString();
        }

        private static void ScreenWalk(GameObject go, StringBuilder sb, List<string> clickable)
        {
            if (!go._activeSelf) return;
            foreach (Component c in go.components)
            {
                if (c._destroyed) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.enabled) continue;
                PropertyInfo p = TextProperty(c.GetType());
                if (p == null) continue;
                string text = p.GetValue(c) as string;
                if (!string.IsNullOrEmpty(text)) sb.Append(text).Append('\n');
            }
            if (ClickHandlers(go).Count > 0) clickable.Add(go.name);
            foreach (Transform child in go.transform._children.ToArray()) ScreenWalk(child.gameObject, sb, clickable);
        }

        // The most-derived public string property named `text`, if any.
        private static PropertyInfo TextProperty(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty("text", BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.PropertyType == typeof(string) && p.CanRead) return p;
            }
            return null;
        }

        // OnApplicationFocus(focus) to every active and enabled behaviour.
        public static void SetApplicationFocus(bool focus)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._destroyed || !mb.isActiveAndEnabled) continue;
                LifeCycle.Call(mb, "OnApplicationFocus", focus);
            }
        }

        // ---- registries ----

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> _startQueue = new List<MonoBehaviour>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        internal static int deferDepth;  // while > 0 (scene build, copying, placeholders) no life cycle runs
        internal static int assetDepth;  // while > 0 new objects are prefab parts, not scene objects

        internal static bool Deferred { get { return deferDepth > 0; } }

        internal static void RegisterObject(GameObject go) { _objects.Add(go); }

        internal static void RegisterBehaviour(MonoBehaviour mb) { _behaviours.Add(mb); }

        internal static void QueueStart(MonoBehaviour mb)
        {
            if (mb._started || mb._startQueued) return;
            mb._startQueued = true;
            _startQueue.Add(mb);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < _objects.Count; i++)
            {
                if (!_objects[i]._destroyed) yield return _objects[i];
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (Object.IsNull(obj) || _destroyQueue.Contains(obj)) return;
            _destroyQueue.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (_destroyQueue.Count > 0)
            {
                Object[] batch = _destroyQueue.ToArray();
                _destroyQueue.Clear();
                foreach (Object obj in batch) LifeCycle.DestroyNow(obj);
            }
            _objects.RemoveAll(go => go._destroyed);
            _behaviours.RemoveAll(mb => mb._destroyed);
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }
    }
}
