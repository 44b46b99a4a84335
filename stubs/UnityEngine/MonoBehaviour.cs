// Stand-in for Unity's UnityEngine.MonoBehaviour: lifecycle messages by reflection, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, enableSent, started;

        public override bool enabled
        {
            get { return base.enabled; }
            set
            {
                if (base.enabled == value) return;
                base.enabled = value;
                if (!awoken || destroyed || !gameObject.live) return;
                if (value && !enableSent) { enableSent = true; Messages.Call(this, "OnEnable", null); }
                else if (!value && enableSent) { enableSent = false; Messages.Call(this, "OnDisable", null); }
            }
        }

        internal void Activate()
        {
            if (!awoken) { awoken = true; Messages.Call(this, "Awake", null); }
            if (base.enabled && !destroyed && !enableSent && gameObject.live) { enableSent = true; Messages.Call(this, "OnEnable", null); }
        }

        internal void Deactivate()
        {
            if (enableSent) { enableSent = false; Messages.Call(this, "OnDisable", null); }
            foreach (Coroutine c in EngineLoop.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            Messages.Target t = Messages.Find(GetType(), methodName, value?.GetType());
            if (t == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name); return null; }
            return StartCoroutine((IEnumerator)t.method.Invoke(this, t.argc == 0 ? null : new[] { value }));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new Invocation { owner = this, method = methodName, due = Time.time + time }); }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A running coroutine: a stack of enumerators (nested IEnumerator yields) and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int waitFrame;
        float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= waitFrame) return false;
            if (wait is WaitForSeconds) return Time.time >= waitUntil;
            if (wait is WWW www) return www.WaitDone();
            if (wait is Coroutine co) return co.done;
            return true;
        }

        internal void Step()
        {
            while (!done)
            {
                if (!owner || !owner.gameObject.live) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                wait = y;
                waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
        }
    }

    internal sealed class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public float due;
    }

    // Finds a behaviour's message method (public or private, along the class hierarchy) once per type and name:
    // with an argument a one-parameter method is preferred, without one only a parameterless method answers.
    internal static class Messages
    {
        internal sealed class Target { public MethodInfo method; public int argc; }
        static readonly Dictionary<(Type, string, Type), Target> cache = new Dictionary<(Type, string, Type), Target>();

        // The method of that name taking the argument's type (or no argument), as Unity's SendMessage picks it.
        public static Target Find(Type type, string name, Type argType)
        {
            if (cache.TryGetValue((type, name, argType), out Target found)) return found;
            for (int argc = argType != null ? 1 : 0; argc >= 0 && found == null; argc--)
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length == argc && (argc == 0 || m.GetParameters()[0].ParameterType.IsAssignableFrom(argType)))
                        { found = new Target { method = m, argc = argc }; break; }
            return cache[(type, name, argType)] = found;
        }

        // Calls the method if the behaviour has it; exceptions are logged as Unity does. Returns whether it was found.
        public static bool Call(MonoBehaviour mb, string name, object arg)
        {
            Target t = Find(mb.GetType(), name, arg?.GetType());
            if (t == null) return false;
            object result;
            try { result = t.method.Invoke(mb, t.argc == 0 ? null : new[] { arg }); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException ti ? ti.InnerException : e); return true; }
            // Any message method that returns an enumerator is started as a coroutine here, Awake
            // and OnEnable included; Unity allows this only for some messages such as Start, and
            // reports a coroutine Awake as a script error.
            if (result is IEnumerator routine) mb.StartCoroutine(routine);
            return true;
        }
    }
}
