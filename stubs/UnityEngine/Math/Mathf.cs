// Stand-in for UnityEngine's Mathf maths (the engine is not on this machine); written for this project, not the engine's source.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public static readonly float Epsilon = float.Epsilon;

        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);

        public static float Min(float a, float b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        public static float Clamp01(float value)
        {
            if (value < 0f)
            {
                return 0f;
            }
            if (value > 1f)
            {
                return 1f;
            }
            return value;
        }

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float InverseLerp(float a, float b, float value)
        {
            if (a != b)
            {
                return Clamp01((value - a) / (b - a));
            }
            return 0f;
        }

        // Smooth (cubic Hermite) interpolation from 'from' to 'to' with t clamped to 0..1.
        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }

        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);

        public static int FloorToInt(float f) => (int)Math.Floor(f);

        // Halves go to the even neighbour, as the engine's do.
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);

        // 1 for zero and positive values, -1 for negative ones.
        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(0.000001f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
        }

        // 2D gradient noise: a pseudo-random unit gradient at each integer lattice point, dotted with the
        // offset to the sample and blended with a quintic fade. Deterministic; 0.5 on lattice points; output 0..1.
        public static float PerlinNoise(float x, float y)
        {
            // The stub makes its noise from its own lattice hash and gradient set rather than from
            // the engine's implementation, so the same coordinates give different numbers than the
            // engine does. Values tuned against engine output will not match here.
            double fx = Math.Floor((double)x);
            double fy = Math.Floor((double)y);
            int ix = (int)(long)fx;
            int iy = (int)(long)fy;
            double dx = x - fx;
            double dy = y - fy;

            double n00 = GradientDot(ix, iy, dx, dy);
            double n10 = GradientDot(ix + 1, iy, dx - 1.0, dy);
            double n01 = GradientDot(ix, iy + 1, dx, dy - 1.0);
            double n11 = GradientDot(ix + 1, iy + 1, dx - 1.0, dy - 1.0);

            double u = Fade(dx);
            double v = Fade(dy);
            double nx0 = n00 + (n10 - n00) * u;
            double nx1 = n01 + (n11 - n01) * u;
            double n = nx0 + (nx1 - nx0) * v;

            // With unit gradients |n| <= sqrt(2)/2.
            double result = 0.5 + n * 0.70710678118654752;
            if (result < 0.0)
            {
                result = 0.0;
            }
            else if (result > 1.0)
            {
                result = 1.0;
            }
            return (float)result;
        }

        private static double Fade(double t) => t * t * t * (t * (t * 6.0 - 15.0) + 10.0);

        private static double GradientDot(int ix, int iy, double dx, double dy)
        {
            uint h = LatticeHash(ix, iy);
            // 32 evenly spaced gradient directions.
            double angle = (h & 31u) * (2.0 * Math.PI / 32.0);
            return Math.Cos(angle) * dx + Math.Sin(angle) * dy;
        }

        private static uint LatticeHash(int ix, int iy)
        {
            unchecked
            {
                uint h = (uint)ix * 0x9E3779B1u + (uint)iy * 0x85EBCA77u + 0x165667B1u;
                h ^= h >> 16;
                h *= 0x7FEB352Du;
                h ^= h >> 15;
                h *= 0x846CA68Bu;
                h ^= h >> 16;
                return h >> 8;
            }
        }
    }
}
