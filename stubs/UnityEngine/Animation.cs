// Stand-in for the Unity engine (legacy Animation, AnimationClip, AnimationEvent): plays a clip over its length and fires its events by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        // For the host: a clip of the given length in seconds.
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class Animation : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] float played, fired;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return playing; } }

        public bool Play()
        {
            if (clip == null) return false;
            playing = true; played = 0f; fired = -1f;
            return true;
        }

        // Scaled time; each event whose time is passed is sent by name to the object's scripts.
        internal void Advance(float dt)
        {
            if (!playing || !enabledFlag || clip == null) return;
            played += dt;
            float end = Math.Min(played, clip.length), from = fired;
            fired = end;
            foreach (var e in clip.events.ToArray())
                if (e.time > from && e.time <= end && !destroyed) go.SendMessage(e.functionName);
            if (played >= clip.length) playing = false;
        }
    }
}
