// Stand-in for the Unity player's frame loop (UnityEngine). The host calls Load once the scene is
// built, then Frame for each frame of 1/60 s, and ApplicationPause when the app is paused or
// resumed. Script methods are found by name on active, enabled behaviours, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static bool _loaded;
        internal static int _suspend;
        static float _fixedElapsed;
        static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        public static int frameCount { get; private set; }

        static MainThreadScheduler _mainThread = new MainThreadScheduler();

        /// <summary>
        /// Runs the host on the player's main thread: task continuations that the scripts start
        /// there wait for the next frame and run on this thread, as Unity's main-thread queue does.
        /// </summary>
        public static void RunOnMainThread(Action host)
        {
            Task task = new Task(host);
            task.RunSynchronously(_mainThread);
            task.GetAwaiter().GetResult();
        }

        /// <summary>The scene is built: Awake and OnEnable run for what is active.</summary>
        public static void Load()
        {
            _loaded = true;
            foreach (MonoBehaviour mb in Behaviours()) Refresh(mb);
        }

        /// <summary>
        /// One frame: Start before a behaviour's first update, FixedUpdate and the physics step at
        /// 0.02 s of scaled time, Update, the coroutines, LateUpdate.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            _mainThread.RunPending();
            foreach (MonoBehaviour mb in Behaviours()) Refresh(mb);

            _fixedElapsed += Time.deltaTime;
            while (Time.timeScale > 0f && _fixedElapsed >= Time.fixedDeltaTime - 1e-6f)
            {
                _fixedElapsed -= Time.fixedDeltaTime;
                Time._inFixedStep = true;
                foreach (MonoBehaviour mb in Behaviours()) Run(mb, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time._inFixedStep = false;
            }

            foreach (MonoBehaviour mb in Behaviours()) Run(mb, "Update");

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.gameObject.activeInHierarchy) continue;
                foreach (IEnumerator routine in mb._coroutines.ToArray())
                {
                    if (!mb._coroutines.Contains(routine)) continue;
                    bool alive;
                    try { alive = routine.MoveNext(); }
                    catch (Exception e) { Debug.LogException(e); alive = false; }
                    if (!alive) mb._coroutines.Remove(routine);
                }
            }

            foreach (MonoBehaviour mb in Behaviours()) Run(mb, "LateUpdate");
            Input.EndFrame();
        }

        public static void ApplicationPause(bool pause)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", pause);
            }
        }

        /// <summary>Sends a message to the enabled scripts of one object, as a physics event does.</summary>
        internal static void Send(GameObject go, string method, object argument)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Call(mb, method, argument);
            }
        }

        static void Run(MonoBehaviour mb, string method)
        {
            if (mb.gameObject == null || !mb.isActiveAndEnabled) return;
            if (!mb._started)
            {
                mb._started = true;
                Call(mb, "Start");
                if (!mb.isActiveAndEnabled) return;
            }
            Call(mb, method);
        }

        internal static void OnHierarchyChanged(GameObject go)
        {
            if (!_loaded || _suspend > 0) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) Refresh(mb);
        }

        /// <summary>Awake when first active, OnEnable and OnDisable as active-and-enabled changes.</summary>
        internal static void Refresh(MonoBehaviour mb)
        {
            if (!_loaded || _suspend > 0 || mb.gameObject == null) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb._awoken)
            {
                mb._awoken = true;
                Call(mb, "Awake");
            }
            bool on = mb.isActiveAndEnabled;
            if (on && !mb._onEnabled)
            {
                mb._onEnabled = true;
                Call(mb, "OnEnable");
            }
            else if (!on && mb._onEnabled)
            {
                mb._onEnabled = false;
                if (!mb.gameObject.activeInHierarchy) mb._coroutines.Clear();
                Call(mb, "OnDisable");
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject._all.ToArray())
            {
                foreach (Component c in go._components) if (c is MonoBehaviour mb) list.Add(mb);
            }
            return list;
        }

        static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method = Find(mb.GetType(), name, args.Length);
            if (method == null) return;
            try { method.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static MethodInfo Find(Type type, string name, int argumentCount)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argumentCount) { found = m; break; }
                }
                if (found != null) break;
            }
            _methods[(type, name)] = found;
            return found;
        }
    }

    internal class MainThreadScheduler : TaskScheduler
    {
        readonly Queue<Task> _queue = new Queue<Task>();

        protected override void QueueTask(Task task) { lock (_queue) _queue.Enqueue(task); }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) { return TryExecuteTask(task); }

        protected override IEnumerable<Task> GetScheduledTasks() { lock (_queue) return _queue.ToArray(); }

        internal void RunPending()
        {
            Task[] pending;
            lock (_queue)
            {
                pending = _queue.ToArray();
                _queue.Clear();
            }
            foreach (Task task in pending) TryExecuteTask(task);
        }
    }
}
