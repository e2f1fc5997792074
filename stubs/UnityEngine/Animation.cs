// Stand-in for the Unity engine: Animator (keeps its parameters) and the legacy Animation component
// (keeps its clips and their states); nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return _bools.TryGetValue(name, out value) && value;
        }

        // With no state machine to consume it, a trigger stays set.
        public void SetTrigger(string name)
        {
            _bools[name] = true;
        }

        public void Play(string stateName)
        {
        }

        /// <summary>
        /// This always gives a default value with length 0, while Unity reports the state that
        /// layer is playing.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public bool playAutomatically = true;

        /// <summary>
        /// A name with no clip throws KeyNotFoundException here, where Unity gives null.
        /// </summary>
        public AnimationState this[string name] { get { return _states[name]; } }

        public void AddClip(AnimationClip clip, string newName)
        {
            _states[newName] = new AnimationState { clip = clip, length = clip.length };
        }

        public void RemoveClip(string clipName)
        {
            _states.Remove(clipName);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state;
            return _states.TryGetValue(name, out state) ? state.clip : null;
        }

        public bool Play(string animation)
        {
            return _states.ContainsKey(animation);
        }

        public void Sample()
        {
        }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public bool enabled;
        public float speed = 1f;
        public WrapMode wrapMode;
        public float time;
        public float length;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }
}
