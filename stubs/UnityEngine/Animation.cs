// Stand-in for the Unity engine (UnityEngine): legacy Animation. Nothing is posed; each state only
// keeps its time. A clip that was not added is a blank one-second placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        public WrapMode wrapMode;
        public bool enabled;

        public float length { get { return clip.length; } }

        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour
    {
        // Kept in public lists so that Instantiate copies them; clipNames[i] names clips[i].
        public List<AnimationClip> clips = new List<AnimationClip>();
        public List<string> clipNames = new List<string>();
        [System.NonSerialized]
        Dictionary<string, AnimationState> states;
        WrapMode mode;
        string queued;

        // Setting it sets every state too, as Unity does.
        public WrapMode wrapMode
        {
            get { return mode; }
            set
            {
                mode = value;
                foreach (AnimationState s in States.Values)
                    s.wrapMode = value;
            }
        }

        Dictionary<string, AnimationState> States
        {
            get { return states ?? (states = new Dictionary<string, AnimationState>()); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.Add(clip);
            clipNames.Add(newName);
            States.Remove(newName);
        }

        public AnimationClip GetClip(string name)
        {
            return this[name].clip;
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!States.TryGetValue(name, out s))
                {
                    int i = clipNames.LastIndexOf(name);
                    AnimationClip clip = i >= 0 ? clips[i] : new AnimationClip { name = name };
                    s = new AnimationState { name = name, clip = clip, wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : mode };
                    States[name] = s;
                }
                return s;
            }
        }

        public bool Play(string animation)
        {
            return CrossFade(animation, 0f, PlayMode.StopSameLayer);
        }

        // Switches to the named state at once (no blending); a playing state goes on from where it is.
        public bool CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState target = this[animation];
            foreach (AnimationState s in States.Values)
                if (s != target)
                    Halt(s);
            target.enabled = true;
            return true;
        }

        // Starts the named state once every state playing now has stopped (Unity's default
        // QueueMode.CompleteOthers).
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f)
        {
            queued = animation;
            return this[animation];
        }

        public void Stop()
        {
            foreach (AnimationState s in States.Values)
                Halt(s);
        }

        public bool IsPlaying(string name)
        {
            AnimationState s;
            return States.TryGetValue(name, out s) && s.enabled;
        }

        static void Halt(AnimationState s)
        {
            s.enabled = false;
            s.time = 0f;
        }

        // Once and Default states stop (and rewind) at their end, ClampForever holds the end,
        // Loop and PingPong run on.
        internal override void EngineTick(float deltaTime)
        {
            foreach (AnimationState s in States.Values)
            {
                if (!s.enabled)
                    continue;
                s.time += deltaTime;
                if (s.time < s.length)
                    continue;
                if (s.wrapMode == WrapMode.ClampForever)
                    s.time = s.length;
                else if (s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default)
                    Halt(s);
            }
            foreach (AnimationState s in States.Values)
                if (s.enabled)
                    return;
            if (queued != null)
                CrossFade(queued);
            queued = null;
        }
    }
}
