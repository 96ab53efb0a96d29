// Stand-in for UnityEngine.Time, Debug and UnityEngine.SceneManagement: scaled and unscaled time as
// the host's player loop advances it (Time.deltaTime is the fixed step inside FixedUpdate), log
// messages written to the console, and scene loading by build index through the host's registry.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static double frameTime, fixedTime, unscaled;
        static float frameDelta, scale = 1;
        static bool inFixedStep;

        public static float time => (float)(inFixedStep ? fixedTime : frameTime);
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledTime => (float)unscaled;
        public static float timeScale
        {
            get => scale;
            set
            {
                if (value < 0) throw new ArgumentException("Time.timeScale can't be negative");
                scale = value;
            }
        }

        internal static void BeginFrame(float dt)
        {
            unscaled += dt;
            frameDelta = dt * scale;
            frameTime += frameDelta;
        }

        /// <summary>Enters the next fixed step that the frame's scaled time has reached, if any.</summary>
        internal static bool NextFixedStep()
        {
            if (fixedTime + fixedDeltaTime > frameTime + 1e-7) return false;
            fixedTime += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }
        internal static void EndFixedSteps() => inFixedStep = false;

        internal static void Reset()
        {
            frameTime = fixedTime = unscaled = 0;
            frameDelta = 0;
            scale = 1;
            inFixedStep = false;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Host.Write(LogType.Log, message);
        public static void LogWarning(object message) => Host.Write(LogType.Warning, message);
        public static void LogError(object message) => Host.Write(LogType.Error, message);
        public static void LogException(Exception exception) => Host.Write(LogType.Exception, exception);
        /// <summary>Drawn in the editor's scene view only, so nothing is drawn here.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Unloads the scene's objects and builds the scene with that build index, at the end of the frame when called inside one.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.ActiveSceneIndex, name = Host.ActiveSceneName };
    }
}
