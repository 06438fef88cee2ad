/*
 * Sends formatted messages to Unity's log, each method passing its format string and arguments
 * unchanged to the Debug call of the matching level.
 */
using UnityEngine;

namespace Altevel
{
    /// <summary>
    /// Formatted messages to Unity's log at the matching level.
    /// </summary>
    public static class KLogger
    {
        public static void LogFormat(string format, params object[] args)
        {
            Debug.LogFormat(format, args);
        }

        /// <summary>
        /// Like the other two methods, this treats its text as a format string, so a literal brace
        /// must be doubled.
        /// </summary>
        public static void LogWarning(string format, params object[] args)
        {
            Debug.LogWarningFormat(format, args);
        }

        public static void LogError(string format, params object[] args)
        {
            Debug.LogErrorFormat(format, args);
        }
    }
}
