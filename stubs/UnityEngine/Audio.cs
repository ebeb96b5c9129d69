// Stand-in for the Unity engine (AudioSource, AudioClip, AudioListener): playback state only, no sound.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // For the host: a silent clip with a length in seconds.
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    // isPlaying from Play() until Stop(), the source is disabled or deactivated, or a non-looping clip's length has passed (real time, times pitch).
    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing, oneShot;
        [NonSerialized] float played;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            if (clip == null || !enabledFlag || !go.activeInHierarchy) return;
            playing = true; played = 0f;
        }
        public void Stop() { playing = false; played = 0f; }
        internal override void Halt() { Stop(); }

        internal void Advance(float dt)
        {
            if (!playing) return;
            played += dt * Math.Abs(pitch);
            if (clip == null || played < clip.length) return;
            if (loop && clip.length > 0f) { played %= clip.length; return; }
            Stop();
            if (oneShot) Destroy(gameObject);
        }

        // Like Unity: a temporary "One shot audio" object that plays the clip and is destroyed when it ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var g = new GameObject("One shot audio");
            g.transform.position = position;
            var s = g.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume; s.oneShot = true;
            s.Play();
        }
    }
}
