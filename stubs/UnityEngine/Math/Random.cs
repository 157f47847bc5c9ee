// Stand-in for UnityEngine's Random maths (the engine is not on this machine); written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    // One seedable generator shared by the whole game (static state, as the engine's).
    public static class Random
    {
        public const int DefaultSeed = 12345;

        private static System.Random generator = new System.Random(DefaultSeed);

        // A fresh engine (Engine.Reset) starts the generator again from DefaultSeed.
        static Random()
        {
            Engine.Resetting += () => InitState(DefaultSeed);
        }

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // A float in 0..1 (0 possible, 1 not).
        public static float value => (float)generator.NextDouble();

        // A float between minInclusive and maxInclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // An int from minInclusive up to but not including maxExclusive (minInclusive when they are equal).
        public static int Range(int minInclusive, int maxExclusive)
        {
            return (int)(minInclusive + (long)(generator.NextDouble() * ((long)maxExclusive - minInclusive)));
        }
    }
}
