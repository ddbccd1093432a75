namespace Microsoft.Xbox.Samples.Video.Common.Logging
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Static logger helper class.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Gets a value indicating whether this instance is verbose logging enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is verbose logging enabled; otherwise, <c>false</c>.
        /// </value>
        private static bool IsVerboseLoggingEnabled
        {
            // Both switches are fixed at false and unused by the empty logging methods.
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visual UI logging enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visual UI logging enabled; otherwise, <c>false</c>.
        /// </value>
        private static bool IsVuiLoggingEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The args.</param>
        [Conditional("DEBUG")]
        public static void Log(string message, params object[] args)
        {
        }

        /// <summary>
        /// Logs the specified exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        [Conditional("DEBUG")]
        public static void Log(Exception ex)
        {
        }

        /// <summary>
        /// Logs for visual UI.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        [Conditional("DEBUG")]
        public static void LogVui(string format, params object[] args)
        {
        }

        /// <summary>
        /// Logs verbose for visual UI.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <param name="args">The args.</param>
        [Conditional("DEBUG")]
        public static void LogVuiVerbose(string format, params object[] args)
        {
        }
    }
}
