// Stand-in for Unity's legacy Animation: named states (1 s each, the art is missing) whose time advances with Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get { return 1f; } }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal bool playing;
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return 1f; } }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool enabled { get { return playing; } set { playing = value; } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }

        internal void Advance(float dt)
        {
            time += dt * speed;
            if (time < length || wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong) return;
            if (wrapMode == WrapMode.ClampForever) time = length;
            else { playing = false; time = 0f; }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                // An unknown name makes a new state here, whereas Unity's indexer gives null.
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
                return s;
            }
        }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }

        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>
        /// Always returns true; Unity returns false when no clip has that name.
        /// </summary>
        public bool Play(string name)
        {
            AnimationState s = this[name];
            foreach (AnimationState other in states.Values) if (other != s) { other.playing = false; other.time = 0f; }
            if (!s.playing) { s.time = 0f; s.playing = true; }
            return true;
        }
        public void Stop() { foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = this[name]; s.playing = false; s.time = 0f; }
        public bool IsPlaying(string name) { return states.TryGetValue(name, out AnimationState s) && s.playing; }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.playing) return true; return false; } }

        /// <summary>
        /// Nothing in this class calls this each frame; in Unity the engine advances playing states
        /// itself.
        /// </summary>
        internal void Advance(float dt) { foreach (AnimationState s in states.Values) if (s.playing) s.Advance(dt); }
    }
}
