// Stand-in for the engine's runtime services: simulated time, logging, application paths and
// settings, the legacy input and cursor, immediate-mode GUI boxes, coroutine yields, scene loads
// and the inspector attributes.
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Simulated time: every frame lasts 1/60 s, so runs repeat exactly.
    /// </summary>
    public static class Time
    {
        private const double kFrameSeconds = 1.0 / 60.0;
        internal static double ms_dTime;
        private static double ms_dUnscaledTime;
        private static int ms_iFrameCount;

        public static float timeScale { get; set; } = 1.0f;
        public static float deltaTime { get { return (float)(kFrameSeconds * timeScale); } }
        public static float unscaledDeltaTime { get { return (float)kFrameSeconds; } }
        public static float time { get { return (float)ms_dTime; } }
        public static float unscaledTime { get { return (float)ms_dUnscaledTime; } }
        /// <summary>
        /// This advances only with simulated frames, as unscaled time does, unlike Unity, where it
        /// follows the real clock however long a frame takes.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)ms_dUnscaledTime; } }
        public static int frameCount { get { return ms_iFrameCount; } }

        internal static void Advance()
        {
            ms_iFrameCount++;
            ms_dTime += kFrameSeconds * timeScale;
            ms_dUnscaledTime += kFrameSeconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum SystemLanguage
    {
        English,
        French,
        German,
        Italian,
        Russian,
        Spanish,
        Unknown,
    }

    public static class Application
    {
        /// <summary>
        /// The folder named by PERSISTENT_DATA_PATH, else PersistentData under the current folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string sPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(sPath))
                    sPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(sPath);
                return sPath;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// This is always English here, unlike Unity, which reports the language of the operating
        /// system.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static bool CanStreamedLevelBeLoaded(string levelName) { return Host.SceneIndex(levelName) >= 0; }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1920 by 1080 here, unlike Unity, which reports the actual
        /// screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Input
    {
        public static bool GetButton(string buttonName) { return Host.ms_hsHeldButtons.Contains(buttonName); }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class GUI
    {
        public static Color color { get; set; } = new Color(1, 1, 1, 1);

        public static void Box(Rect position, string text)
        {
            Host.ms_lGuiBoxes.Add("\"" + text + "\" (" + position.x + ", " + position.y + ", " + position.width + ", " + position.height + ")");
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_mbOwner;
        internal IEnumerator m_routine;
        internal object m_oWait;
        internal int m_iWaitFrame;
        internal double m_dResumeTime;
        internal bool m_bDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_fSeconds;

        public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    #region Inspector attributes

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    #endregion
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene replaces the current one at the start of the next frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.RequestSceneLoad(sceneName); }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>
    /// Nothing in the game calls analytics; the namespace exists for its using directive.
    /// </summary>
    internal static class AnalyticsNamespace
    {
    }
}
