// Stand-in for UnityEngine.Time (the engine is not on this machine): the engine's clock, advanced
// one step at a time by the host.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float _deltaTime)
        {
            frameCount++;
            unscaledDeltaTime = _deltaTime;
            unscaledTime += _deltaTime;
            deltaTime = _deltaTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
