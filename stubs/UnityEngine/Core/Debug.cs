// Stand-in for UnityEngine's Debug and Application (the engine is not on this machine): each log
// prints one line to standard output and reaches Application.logMessageReceived; the data folder
// is GAME_DATA_DIR when set.
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object _message) => Write(LogType.Log, _message);

        /// <summary>
        /// The context object is ignored here, in this overload and the other context overloads; in
        /// Unity it names the object the Console entry points to.
        /// </summary>
        public static void Log(object _message, Object _context) => Write(LogType.Log, _message);

        public static void LogWarning(object _message) => Write(LogType.Warning, _message);

        public static void LogWarning(object _message, Object _context) => Write(LogType.Warning, _message);

        public static void LogError(object _message) => Write(LogType.Error, _message);

        public static void LogError(object _message, Object _context) => Write(LogType.Error, _message);

        public static void LogException(Exception _exception) => LogException(_exception, null);

        public static void LogException(Exception _exception, Object _context)
        {
            string line = _exception.GetType().Name + ": " + _exception.Message;
            Engine.Print(line);
            Application.Raise(line, _exception.StackTrace ?? "", LogType.Exception);
        }

        /// <summary>
        /// Editor drawing: nothing is drawn here.
        /// </summary>
        public static void DrawRay(Vector3 _start, Vector3 _direction, Color _color, float _duration)
        {
        }

        public static void DrawLine(Vector3 _start, Vector3 _end, Color _color, float _duration)
        {
        }

        private static void Write(LogType _type, object _message)
        {
            string text = _message?.ToString() ?? "Null";
            Engine.Print(_type switch
            {
                LogType.Warning => "Warning: " + text,
                LogType.Error => "Error: " + text,
                _ => text
            });
            Application.Raise(text, _type == LogType.Log ? "" : Environment.StackTrace, _type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string _condition, string _stackTrace, LogType _type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// This is a fixed value in this stub; Unity returns the version set in the project's
        /// Player Settings.
        /// </summary>
        public static string version => "1.0";

        /// <summary>
        /// GAME_DATA_DIR when set, else a folder under the user's local data folder; made on first use.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BlockBuilder");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        internal static void Raise(string _condition, string _stackTrace, LogType _type)
        {
            logMessageReceived?.Invoke(_condition, _stackTrace, _type);
        }
    }
}
