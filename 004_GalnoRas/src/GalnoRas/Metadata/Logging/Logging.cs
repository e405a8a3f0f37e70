/*
 * Keeps one process-wide logger in a static field: Start replaces it, Stop clears it, and the
 * internal Log methods forward to it only while one is set. Without a logger, the library's log
 * calls do nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Logging
{
    /// <summary>
    /// Static logging manager
    /// </summary>
    [ComVisible(false)]
    public static class Logging
    {
        /// <summary>
        /// A null value means logging is off.
        /// </summary>
        internal static ILogger activeLogger;

        /// <summary>
        /// Start logging using the specified logger.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public static void Start(ILogger logger)
        {
            activeLogger = logger;
        }

        /// <summary>
        /// Stop logging
        /// </summary>
        public static void Stop()
        {
            // The previous logger is only dropped, not disposed, so a FileLogger passed to Start
            // stays open until its owner disposes it.
            activeLogger = null;
        }

        internal static void LogError(string message, Exception ex)
        {
            if (activeLogger != null)
            {
                activeLogger.Error(message, ex);
            }
        }

        internal static void LogTrace(string message)
        {
            if (activeLogger != null)
            {
                activeLogger.Trace(message);
            }
        }

        internal static void LogWarning(string v)
        {
            if (activeLogger != null)
            {
                activeLogger.Warning(v);
            }
        }
    }
}
