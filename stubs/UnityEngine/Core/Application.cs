// Stand-in for UnityEngine's Application, RuntimePlatform, Debug and LogType: paths beside the
// running program, OpenURL recorded in a list, log lines on Console.Out raised to logMessageReceived.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        // Stand-in only: every URL given to OpenURL, in order.
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>
        /// Always Android in this stub; Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>
        /// A fixed version here; Unity returns the version set in the Player Settings.
        /// </summary>
        public static string version { get { return "1.0.0"; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SchoolIdle");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>
        /// Only records and logs the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        static readonly object s_Lock = new object();

        static void Write(LogType type, string tag, string message, string stackTrace)
        {
            lock (s_Lock) Console.Out.WriteLine("[" + tag + "] " + message);
            Application.RaiseLog(message, stackTrace, type);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, "Log", Text(message), ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, "Warning", Text(message), ""); }
        public static void LogError(object message) { Write(LogType.Error, "Error", Text(message), ""); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, "Exception", exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }
    }
}
