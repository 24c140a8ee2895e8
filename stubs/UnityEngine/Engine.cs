// Stand-in for the Unity engine, not the engine: the player loop that the host's part drives. It
// keeps the objects, calls the lifecycle messages, runs Invoke and coroutines, destroys at the end
// of the frame, and catches what the scripts throw, logging it as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal sealed class Invocation
    {
        internal MonoBehaviour target;
        internal string method;
        internal double due;
    }

    internal static class Engine
    {
        /// <summary>
        /// Every frame advances time by exactly 1/60 s, whereas Unity's frame time follows the real
        /// frame rate.
        /// </summary>
        internal const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly MainThreadContext context = new MainThreadContext();

        internal static long frame;
        internal static double time;
        internal static bool inFrame;
        internal static bool endOfFramePhase;
        internal static int building;
        internal static bool quitRequested;
        internal static readonly List<string> logs = new List<string>();
        internal static Action<string> logged;

        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            frame = 0;
            time = 0;
            building = 0;
            quitRequested = false;
            logs.Clear();
            Time.Reset();
            Input.Reset();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Screen.width = 1920;
            Screen.height = 1080;
            SceneManagement.SceneManager.Reset();
            EventSystems.EventSystem.systems.Clear();
            Localization.Settings.LocalizationSettings.Reset();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        internal static void Log(string line)
        {
            logs.Add(line);
            logged?.Invoke(line);
        }

        internal static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            inFrame = true;
            frame++;
            Time.Advance(FrameTime);
            time += Time.deltaTime;
            Input.BeginFrame();
            SceneManagement.SceneManager.ProcessLoads();
            context.RunPending();

            Component[] all = LiveComponents();
            foreach (Component c in all)
            {
                if (c.live && !c.started && !c.destroyed)
                {
                    c.started = true;
                    CallMessage(c, "Start");
                }
            }
            foreach (Component c in all)
            {
                if (c.live && c.started && !c.destroyed) CallMessage(c, "Update");
            }
            RunInvokes();
            RunCoroutines();
            foreach (Component c in LiveComponents())
            {
                if (c.live && c.started && !c.destroyed) CallMessage(c, "LateUpdate");
            }
            endOfFramePhase = true;
            RunCoroutines();
            endOfFramePhase = false;
            Localization.Settings.LocalizationSettings.CompleteInitialization();
            ProcessDestroys();
            Input.EndFrame();
            inFrame = false;
        }

        private static Component[] LiveComponents() =>
            objects.ToArray().SelectMany(go => go.components.ToArray()).Where(c => c.live).ToArray();

        // Lifecycle: Awake once the object is active, OnEnable/OnDisable as the component goes live.
        internal static void Refresh(Component c)
        {
            if (c.destroyed || building > 0) return;
            GameObject go = c.gameObject;
            if (go.activeInHierarchy && !c.awoken)
            {
                c.awoken = true;
                CallMessage(c, "Awake");
            }
            bool want = !c.destroyed && go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
            if (want && !c.live)
            {
                c.live = true;
                CallMessage(c, "OnEnable");
            }
            else if (!want && c.live)
            {
                c.live = false;
                CallMessage(c, "OnDisable");
            }
            if (!go.activeInHierarchy)
            {
                foreach (Coroutine routine in coroutines)
                {
                    if (routine.owner == c) routine.done = true;
                }
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Refresh(c);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        internal static void AwakenAll()
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray()) Refresh(c);
            }
        }

        internal static T[] InChildren<T>(GameObject go)
        {
            var found = new List<T>();
            if (!go.activeInHierarchy) return found.ToArray();
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T t) found.Add(t);
            }
            foreach (Transform child in go.transform.children) found.AddRange(InChildren<T>(child.gameObject));
            return found.ToArray();
        }

        internal static bool CallMessage(Component c, string name)
        {
            MethodInfo method = FindMethod(c.GetType(), name);
            if (method == null) return false;
            // The return value is dropped, so an iterator Start never runs its body here. Unity
            // runs a Start that returns IEnumerator as a coroutine.
            Run(() => method.Invoke(c, null));
            return true;
        }

        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogException(inner);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            messages[(type, name)] = found;
            return found;
        }

        internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Invocation { target = target, method = method, due = time + delay });
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.due <= time + 1e-6).OrderBy(i => i.due).ToArray())
            {
                if (!invokes.Remove(i) || i.target.destroyed) continue;
                if (!CallMessage(i.target, i.method))
                {
                    Debug.LogError($"Trying to Invoke method: {i.target.GetType().Name}.{i.method} couldn't be called.");
                }
            }
        }

        internal static void Step(Coroutine c)
        {
            bool more = false;
            Run(() => more = c.routine.MoveNext());
            if (!more)
            {
                c.done = true;
                return;
            }
            c.Wait(c.routine.Current);
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.owner.destroyed) c.done = true;
                if (!c.done && c.Ready()) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject || obj is Component) pendingDestroy.Add(obj);
            else obj.destroyed = true;
        }

        private static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in batch) DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component component)
            {
                // Destroying a Transform is ignored without a word here. Unity refuses as well,
                // but logs an error.
                if (component is Transform) return;
                Kill(component);
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)obj;
            var tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.live)
                    {
                        c.live = false;
                        CallMessage(c, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray()) Kill(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, tree);
        }

        private static void Kill(Component c)
        {
            if (c.live)
            {
                c.live = false;
                CallMessage(c, "OnDisable");
            }
            if (c.awoken) CallMessage(c, "OnDestroy");
            c.destroyed = true;
            invokes.RemoveAll(i => i.target == c);
            foreach (Coroutine routine in coroutines)
            {
                if (routine.owner == c) routine.done = true;
            }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(original, parent);
                copy.name = original.name + "(Clone)";
            }
            finally
            {
                building--;
            }
            if (building == 0) AwakenAll();
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            if (original.transform is RectTransform) copy.AddComponent<RectTransform>();
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            // Fields are copied shallowly, so references to objects inside the original tree still
            // point at the originals. Unity's Instantiate points them at the copies instead.
            foreach (Component c in original.components.Skip(1)) copy.components.Add(c.CloneFor(copy));
            foreach (Transform child in original.transform.children) CloneTree(child.gameObject, copy.transform);
            return copy;
        }

        // Like Unity's own context: continuations and async void failures posted to the main
        // thread run at the start of the next frame, and what they throw is logged.
        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly Queue<(SendOrPostCallback, object)> posted = new Queue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted) posted.Enqueue((d, state));
            }

            public override void Send(SendOrPostCallback d, object state) => d(state);

            internal void RunPending()
            {
                while (true)
                {
                    (SendOrPostCallback d, object state) item;
                    lock (posted)
                    {
                        if (posted.Count == 0) return;
                        item = posted.Dequeue();
                    }
                    Run(() => item.d(item.state));
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    internal interface IYieldWait
    {
        bool Done { get; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        private object waitingOn;
        private long yieldFrame;
        private double until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Wait(object instruction)
        {
            waitingOn = instruction;
            yieldFrame = Engine.frame;
            if (instruction is WaitForSeconds w) until = Engine.time + w.seconds;
            if (instruction is WaitForEndOfFrame && (!Engine.inFrame || Engine.endOfFramePhase)) yieldFrame++;
        }

        internal bool Ready()
        {
            if (waitingOn is WaitForEndOfFrame) return Engine.endOfFramePhase && Engine.frame >= yieldFrame;
            if (Engine.endOfFramePhase || Engine.frame <= yieldFrame) return false;
            if (waitingOn is WaitForSeconds) return Engine.time >= until - 1e-6;
            if (waitingOn is IYieldWait op) return op.Done;
            return true;
        }
    }

    public class AsyncOperation : YieldInstruction, IYieldWait
    {
        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        bool IYieldWait.Done => isDone;
    }
}
