// Stand-in for the Unity engine's player loop (UnityEngine): MonoBehaviour's Awake, Start and
// Update, coroutines, Invoke, and frames that run on game time. EngineLoop is the stand-in's own
// door for the host, which Unity keeps inside the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        bool awoken, started;

        internal void ResetLifeCycle()
        {
            awoken = false;
            started = false;
        }

        internal void CallAwake()
        {
            if (awoken) return;
            awoken = true;
            EngineLoop.Call(this, "Awake");
        }

        internal void CallStartAndUpdate()
        {
            if (!awoken || destroyed || !enabled || !gameObject.activeInHierarchy) return;
            if (!started)
            {
                started = true;
                EngineLoop.Call(this, "Start");
            }
            EngineLoop.Call(this, "Update");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void Invoke(string methodName, float time) => EngineLoop.invokes.Add(new EngineLoop.Invocation(this, methodName, Time.time + time, -1));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.invokes.Add(new EngineLoop.Invocation(this, methodName, Time.time + time, repeatRate));

        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; protected set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        Func<bool> ready = () => true;
        int steppedFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Tick()
        {
            if (done) return;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                done = true;
                return;
            }
            if (steppedFrame != EngineLoop.frameCount && ready()) Step();
        }

        /// <summary>Runs the routine to its next yield and decides when it may go on.</summary>
        internal void Step()
        {
            steppedFrame = EngineLoop.frameCount;
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            switch (routine.Current)
            {
                case WaitForSeconds w:
                    float until = Time.time + w.seconds;
                    ready = () => Time.time >= until - 1e-4f;
                    break;
                case WaitUntil u:
                    ready = u.predicate;
                    break;
                case Coroutine c:
                    ready = () => c.done;
                    break;
                case IEnumerator nested:
                    var inner = owner.StartCoroutine(nested);
                    ready = () => inner == null || inner.done;
                    break;
                case AsyncOperation op:
                    ready = () => op.isDone;
                    break;
                default:
                    ready = () => true;
                    break;
            }
        }
    }

    /// <summary>
    /// The frame loop of the stand-in engine. The host builds a scene, then calls RunFrame or Run to
    /// move game time on; Reset clears the scene for a new one.
    /// </summary>
    public static class EngineLoop
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal float due;
            internal readonly float repeat;

            internal Invocation(MonoBehaviour owner, string method, float due, float repeat)
            {
                this.owner = owner;
                this.method = method;
                this.due = due;
                this.repeat = repeat;
            }
        }

        sealed class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => posted.Add(() => d(state));
        }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(float due, Action action)> timers = new List<(float, Action)>();
        static readonly List<Action> posted = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static int frameCount { get; private set; }

        /// <summary>How many times the scene was reset, so that hooks know to hook again.</summary>
        public static int resetCount { get; private set; }

        /// <summary>Called once a frame after the behaviours' Update, by the tween stand-in.</summary>
        public static event Action LateFrame;

        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>Runs action once game time reaches at, on the loop's thread.</summary>
        public static void Schedule(float at, Action action) => timers.Add((at, action));

        public static void Reset()
        {
            GameObject.roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            timers.Clear();
            posted.Clear();
            LateFrame = null;
            Resources.registered.Clear();
            frameCount = 0;
            resetCount++;
            Time.time = 0;
            quitRequested = false;
            SynchronizationContext.SetSynchronizationContext(new Context());
        }

        /// <summary>Runs frames of 0.02 s of game time until seconds have passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f && !quitRequested) RunFrame(Math.Min(0.02f, end - Time.time));
        }

        public static void RunFrame(float deltaTime)
        {
            if (!(SynchronizationContext.Current is Context)) SynchronizationContext.SetSynchronizationContext(new Context());
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var b in behaviours.ToList()) Guard(b.CallStartAndUpdate);
            foreach (var i in invokes.Where(i => Time.time >= i.due - 1e-4f).ToList())
            {
                if (i.repeat > 0) i.due += i.repeat;
                else invokes.Remove(i);
                if (i.owner) Guard(() => Call(i.owner, i.method));
            }
            foreach (var c in coroutines.ToList()) Guard(c.Tick);
            coroutines.RemoveAll(c => c.done);
            foreach (var t in timers.Where(t => Time.time >= t.due - 1e-4f).ToList())
            {
                timers.Remove(t);
                Guard(t.action);
            }
            while (posted.Count > 0)
            {
                var p = posted[0];
                posted.RemoveAt(0);
                Guard(p);
            }
            Guard(() => LateFrame?.Invoke());
            foreach (var o in destroyQueue.ToList())
            {
                var go = o as GameObject ?? ((Component)o).gameObject;
                foreach (var t in go.transform.Descendants())
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                }
                go.transform.SetParent(null, false);
                GameObject.roots.Remove(go);
                behaviours.RemoveAll(b => b.destroyed);
            }
            destroyQueue.Clear();
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        /// <summary>Calls a method by name with no arguments, private ones and base classes' included.</summary>
        internal static void Call(MonoBehaviour target, string method)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, method), out var info))
            {
                for (var t = type; t != null && info == null; t = t.BaseType)
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, method)] = info;
            }
            // The return value is dropped. An Awake or Start declared as IEnumerator, which Unity
            // runs as a coroutine, here only has its iterator created, so none of its body runs.
            info?.Invoke(target, null);
        }
    }
}
