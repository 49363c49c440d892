// Stand-in for the Unity engine's Time: advanced by PlayerLoop.RunFrame(); everything starts at 0.
namespace UnityEngine
{
    public static class Time
    {
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Mathf.Max(0f, value); }
        }

        internal static void Advance(float unscaled)
        {
            unscaledDeltaTime = unscaled;
            deltaTime = unscaled * s_TimeScale;
            time += deltaTime;
            unscaledTime += unscaled;
            // Unity reads the real clock here; this stub grows it only by the frame steps passed
            // in.
            realtimeSinceStartup += unscaled;
            frameCount++;
        }
    }
}
