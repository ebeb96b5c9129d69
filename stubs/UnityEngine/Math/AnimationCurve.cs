// Stand-in for the Unity engine (UnityEngine.AnimationCurve): keyed curve with smooth (auto) tangents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationCurve
    {
        readonly List<float> times = new List<float>();
        readonly List<float> values = new List<float>();

        public AnimationCurve() { }

        // Index of the new key, or -1 when a key already exists at that time.
        public int AddKey(float time, float value)
        {
            int i = times.BinarySearch(time);
            if (i >= 0) return -1;
            i = ~i;
            times.Insert(i, time);
            values.Insert(i, value);
            return i;
        }

        // Hermite between neighbouring keys; clamped to the first/last value outside the keys.
        public float Evaluate(float time)
        {
            int n = times.Count;
            if (n == 0) return 0f;
            if (time <= times[0]) return values[0];
            if (time >= times[n - 1]) return values[n - 1];
            int i = times.BinarySearch(time);
            if (i < 0) i = ~i - 1;
            float dt = times[i + 1] - times[i], s = (time - times[i]) / dt;
            float m0 = Slope(i) * dt, m1 = Slope(i + 1) * dt, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * values[i] + (s3 - 2f * s2 + s) * m0
                + (-2f * s3 + 3f * s2) * values[i + 1] + (s3 - s2) * m1;
        }

        // Smooth tangent: mean of the slopes of the neighbouring segments (one segment at the ends).
        float Slope(int i)
        {
            if (i == 0) return Segment(0);
            if (i == times.Count - 1) return Segment(i - 1);
            return 0.5f * (Segment(i - 1) + Segment(i));
        }

        float Segment(int i) { return (values[i + 1] - values[i]) / (times[i + 1] - times[i]); }
    }
}
