// Stand-in for the Unity engine (UnityEngine): Debug, the console log (kept in Debug.logs; to stderr only when UNITY_DEBUG_LOG is set). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<string> logs = new List<string>();

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        static void Write(string kind, object message)
        {
            string line = kind + (message == null ? "Null" : message.ToString());
            logs.Add(line);
            if (Environment.GetEnvironmentVariable("UNITY_DEBUG_LOG") != null)
                Console.Error.WriteLine(line);
        }
    }
}
