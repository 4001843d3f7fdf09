// Stand-in for Unity's UnityEngine.Random (not Unity's code): a shared pseudo-random source.
// Stand-in-only: InitState(seed) makes runs repeatable (tests and the example seed it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random source = new System.Random();

        public static void InitState(int seed) { source = new System.Random(seed); }

        // In [0, 1], both ends included.
        public static float value => (float)(source.Next(0, 1 << 24) / (double)((1 << 24) - 1));

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // min included, max excluded; with max < min the range is (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return source.Next(minInclusive, maxExclusive);
            return maxExclusive + 1 + source.Next(0, minInclusive - maxExclusive);
        }

        // A uniformly spread point on the sphere of radius 1.
        public static Vector3 onUnitSphere
        {
            get
            {
                double zc = source.NextDouble() * 2.0 - 1.0;
                double phi = source.NextDouble() * 2.0 * Math.PI;
                double rr = Math.Sqrt(1.0 - zc * zc);
                return new Vector3((float)(rr * Math.Cos(phi)), (float)(rr * Math.Sin(phi)), (float)zc);
            }
        }

        // A uniformly spread point inside the ball of radius 1.
        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(source.NextDouble());
    }
}
