// Stand-in for Unity's Debug, Application, Time and Handheld: logs raise
// Application.logMessageReceived (the host prints them), time advances by a fixed step per frame.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum ThreadPriority
    {
        BelowNormal,
        High
    }

    public class Debug
    {
        static void Write(object message, LogType type)
        {
            Application.Raise(message == null ? "Null" : message.ToString(), new StackTrace(2, true).ToString(), type);
        }

        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        /// <summary>
        /// Draws nothing in this stub, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ClearHandlers()
        {
            logMessageReceived = null;
        }

        public static ThreadPriority backgroundLoadingPriority { get; set; }

        public static NetworkReachability internetReachability
        {
            // Always gives a local network connection in this stub, while Unity gives the device's
            // actual reachability.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        [Obsolete("Use SceneManager.GetActiveScene().buildIndex")]
        public static int loadedLevel
        {
            get { return Runtime.activeScene.buildIndex; }
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index)
        {
            Runtime.RequestScene(index);
        }

        // There is no browser here: the address is printed (logged).
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Runtime.Quit();
        }
    }

    public class Time
    {
        public static float deltaTime
        {
            get { return Runtime.deltaTime; }
        }

        public static float time
        {
            get { return (float)Runtime.time; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)Runtime.timeSinceLevelLoad; }
        }

        public static float timeScale
        {
            get { return Runtime.timeScale; }
            set { Runtime.timeScale = value; }
        }
    }

    public sealed class Handheld
    {
        /// <summary>
        /// Does nothing in this stub, while Unity vibrates a handheld device.
        /// </summary>
        public static void Vibrate()
        {
        }
    }
}
