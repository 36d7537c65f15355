// Stand-in for the game engine's animation, particle and audio components and assets (Animation,
// AnimationClip, AnimationState, Animator, ParticleSystem, AudioClip, AudioSource, Sprite): plain
// replacement so the project's code runs here. Animation and ParticleSystem play for a clip's length
// or their duration (default 1 s) as the frames advance, then stop; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class AnimationClip : Object { public float length { get; set; } = 1f; }

    public class AnimationState
    {
        internal AnimationClip m_clip;
        internal bool m_playing;
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length => m_clip != null ? m_clip.length : 1f;
    }

    /// <summary>States are made on first use by name; a state's length is that of the clip of that name
    /// (clip, or AddClip), else 1 s. A state plays from its time at its speed until it passes either end.</summary>
    public class Animation : Behaviour, ITick
    {
        AnimationClip m_clip;
        List<AnimationClip> m_clips = new List<AnimationClip>();
        List<string> m_clipNames = new List<string>();
        [NonSerialized] Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get => m_clip; set { m_clip = value; if (value != null) AddClip(value, value.name); } }
        public void AddClip(AnimationClip clip, string newName)
        {
            m_clips.Add(clip); m_clipNames.Add(newName);
            if (m_states.TryGetValue(newName, out var s)) s.m_clip = clip;
        }
        public AnimationState this[string name]
        {
            get
            {
                if (!m_states.TryGetValue(name, out var s))
                {
                    int i = m_clipNames.LastIndexOf(name);
                    m_states[name] = s = new AnimationState { name = name, m_clip = i >= 0 ? m_clips[i] : null };
                }
                return s;
            }
        }
        public bool isPlaying { get { foreach (var s in m_states.Values) if (s.m_playing) return true; return false; } }
        public bool Play() => m_clip != null && Play(m_clip.name);
        public bool Play(string animation)
        {
            foreach (var s in m_states.Values) s.m_playing = false;
            this[animation].m_playing = true;
            return true;
        }
        public void Stop() { foreach (var s in m_states.Values) { s.m_playing = false; s.time = 0; } }
        public void Sample() { }
        void ITick.Tick(float dt)
        {
            foreach (var s in m_states.Values)
            {
                if (!s.m_playing) continue;
                s.time += dt * s.speed;
                if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) { s.m_playing = false; s.time = 0; }
            }
        }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }
    }

    /// <summary>Plays for duration seconds (default 1), then stops.</summary>
    public class ParticleSystem : Component, ITick
    {
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_elapsed;
        public float duration { get; set; } = 1f;
        public bool isStopped => !m_playing;
        public void Play() { m_playing = true; m_elapsed = 0; }
        void ITick.Tick(float dt) { if (m_playing && (m_elapsed += dt) >= duration) m_playing = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public void Play() { }
        public void Stop() { }
    }
}
