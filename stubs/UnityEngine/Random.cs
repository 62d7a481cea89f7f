// Stand-in for UnityEngine.Random (plain engine stand-in, written from the project's callers).
namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed;
        private static System.Random s_Rng = new System.Random(0);

        public static int seed
        {
            get => s_Seed;
            set { s_Seed = value; s_Rng = new System.Random(value); }
        }

        // Uniform in [0, 1], both ends inclusive.
        public static float value => (float)(s_Rng.Next(0, 16777217) / 16777216.0);

        public static float Range(float min, float max) => min + (max - min) * value;

        // [min, max) when min < max; (max, min] when min > max (as Unity does); min when equal.
        public static int Range(int min, int max)
        {
            if (min < max) return min + (int)s_Rng.NextInt64(0, (long)max - min);
            if (min > max) return min - (int)s_Rng.NextInt64(0, (long)min - max);
            return min;
        }

        [System.Obsolete("Use Random.Range instead")]
        public static float RandomRange(float min, float max) => Range(min, max);

        [System.Obsolete("Use Random.Range instead")]
        public static int RandomRange(int min, int max) => Range(min, max);
    }
}
