// Stand-in for the Unity engine's legacy Animation (clips, states, CrossFade) and Animator, as
// holders: playing marks a state as playing until it is stopped; time does not run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            length = clip != null ? clip.length : 0f;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get; private set; }
        public int layer { get; set; }
        public bool enabled { get; set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // The clips are what a copy shares; the states are each Animation's own.
        List<KeyValuePair<string, AnimationClip>> m_Clips = new List<KeyValuePair<string, AnimationClip>>();
        [NonSerialized] List<AnimationState> m_States;

        internal Animation() { }

        List<AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new List<AnimationState>();
                    foreach (KeyValuePair<string, AnimationClip> c in m_Clips)
                        m_States.Add(new AnimationState(c.Value, c.Key));
                }
                return m_States;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in States)
                    if (s.name == name)
                        return s;
                return null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States)
                    if (s.enabled)
                        return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s != null ? s.clip : null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            States.RemoveAll(s => s.name == newName);
            m_Clips.RemoveAll(c => c.Key == newName);
            m_Clips.Add(new KeyValuePair<string, AnimationClip>(newName, clip));
            States.Add(new AnimationState(clip, newName));
        }

        // Plays the state and stops the others on its layer.
        public void CrossFade(string animation, float fadeLength = 0.3f)
        {
            AnimationState target = this[animation];
            if (target == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return;
            }
            foreach (AnimationState s in States)
                if (s != target && s.layer == target.layer)
                    s.enabled = false;
            target.enabled = true;
        }

        public void Stop()
        {
            foreach (AnimationState s in States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s == null) return;
            s.enabled = false;
            s.time = 0f;
        }

        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Unity's Animator plays the states of a controller; this stub gives it no members of its
        /// own, so nothing is animated.
        /// </summary>
        internal Animator() { }
    }
}
