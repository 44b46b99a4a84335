// Stand-in for Unity's player loop: the host's API (Reset, Frame, RunSeconds, QuitRequested, AllObjects) and the scene list.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float FrameStep = 1f / 60f;
        public static bool QuitRequested { get; internal set; }
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

        public static IEnumerable<GameObject> AllObjects() { return scene.ToArray(); }

        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            scene.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Time.Reset();
            Input.Reset();
            PhysicsWorld.Reset();
            PlayerPrefs.Drop();
            Resources.ClearCache();
            QuitRequested = false;
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)System.Math.Ceiling(seconds / FrameStep - 1e-3);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            // Each frame advances simulated time by the fixed FrameStep, whereas Unity measures
            // the real time since the previous frame.
            Time.Advance(FrameStep);
            var behaviours = new List<MonoBehaviour>();
            var animations = new List<Animation>();
            foreach (GameObject go in scene.ToArray())
                if (go.live)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb) behaviours.Add(mb); else if (c is Animation anim) animations.Add(anim);
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.started && Runs(mb)) { mb.started = true; Messages.Call(mb, "Start", null); }
            foreach (MonoBehaviour mb in behaviours)
                if (mb.started && Runs(mb)) Messages.Call(mb, "Update", null);
            ResumeCoroutines(false);
            RunInvokes();
            foreach (Animation anim in animations) if (anim && anim.enabled && anim.gameObject.live) anim.Advance(Time.deltaTime);
            foreach (MonoBehaviour mb in behaviours)
                if (mb.started && Runs(mb)) Messages.Call(mb, "LateUpdate", null);
            // Physics steps here once per frame, after LateUpdate. Unity's player loop runs the
            // physics step before Update, zero or more times per frame at fixedDeltaTime.
            PhysicsWorld.Step();
            ResumeCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.live; }

        static void ResumeCoroutines(bool endOfFrame)
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                Coroutine co = coroutines[i];
                if (!co.done && co.Ready(endOfFrame)) co.Step();
            }
            coroutines.RemoveAll(co => co.done);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.due) continue;
                invokes.Remove(inv);
                if (!inv.owner) { invokes.Remove(inv); continue; }
                if (!Messages.Call(inv.owner, inv.method, null))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        internal static void ScheduleDestroy(Object o, float at) { destroys.Add(new KeyValuePair<Object, float>(o, at)); }

        static void RunDestroys()
        {
            var due = destroys.FindAll(d => d.Value <= Time.time);
            destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) if (d.Key) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go) DestroyObject(go);
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) Retire(mb);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) Retire(mb);
            go.transform.SetParentRaw(null);
            go.live = false;
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            scene.Remove(go);
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            mb.Deactivate();
            if (mb.awoken) Messages.Call(mb, "OnDestroy", null);
            mb.destroyed = true;
            invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
        }
    }
}
