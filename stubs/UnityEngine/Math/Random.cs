// Stand-in for the Unity engine (UnityEngine.Random): random numbers from a System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        // 0..1, both ends included.
        public static float value { get { return rng.Next(0x1000001) / 16777216f; } }

        // max excluded; min when equal; (max, min] when reversed, as in Unity.
        public static int Range(int min, int max)
        {
            return min < max ? rng.Next(min, max) : min > max ? min - rng.Next(min - max) : min;
        }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                while (p.sqrMagnitude > 1f);
                return p;
            }
        }
    }
}
