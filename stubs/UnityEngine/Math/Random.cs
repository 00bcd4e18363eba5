// Stand-in for UnityEngine.Random (Unity engine): seeded pseudo-random numbers (int Range excludes max, float Range includes it).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Numbers come from a System.Random seeded once from Environment.TickCount, not from Unity's
    /// own generator, so sequences never match Unity's for any seed.
    /// </summary>
    public static class Random
    {
        private static int s_Seed = Environment.TickCount;
        private static int s_Calls;
        private static System.Random s_Rng = new System.Random(s_Seed);

        private static int NextInt(int maxExclusive)
        {
            s_Calls++;
            return s_Rng.Next(maxExclusive);
        }

        // Uniform in [0, 1], both ends included.
        public static float value => NextInt(16777217) / 16777216f;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
            {
                long span = (long)maxExclusive - minInclusive;
                if (span <= int.MaxValue) return minInclusive + NextInt((int)span);
                return (int)(minInclusive + (long)(value * (span - 1)));
            }
            long back = (long)minInclusive - maxExclusive;
            if (back <= int.MaxValue) return minInclusive - NextInt((int)back);
            return (int)(minInclusive - (long)(value * (back - 1)));
        }
    }
}
