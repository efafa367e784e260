/*
 * Implements the logging interface as a sink that accepts every call and produces no output.
 * Because each level flag reports true, code that checks a flag before logging still builds its
 * message, which then reaches an empty method.
 */
using JS.Common.Logging;
using System;

namespace SELVEREN.Common
{
    /// <summary>
    /// Simple ILogger implementation that discards all messages.
    /// </summary>
    public sealed class DebugLogger : ILogger
    {
        /// <summary>
        /// All five flags return a constant true and are not tied to any setting, so every guarded
        /// logging branch in callers runs.
        /// </summary>
        public bool IsDebugEnabled => true;

        public bool IsErrorEnabled => true;

        public bool IsFatalEnabled => true;

        public bool IsInfoEnabled => true;

        public bool IsWarnEnabled => true;

        /// <summary>
        /// None of the logging bodies read their arguments, so null messages, null exceptions and
        /// malformed format strings pass without error.
        /// </summary>
        public void Debug(object message)
        {
        }

        public void Debug(object message, Exception exception)
        {
        }

        /// <summary>
        /// Formatted overloads never call string formatting: the params array is built by the
        /// caller and then dropped, and the provider goes unused.
        /// </summary>
        public void DebugFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters)
        {
        }

        public void DebugFormatted(string messageFormat, params object[] messageParameters)
        {
        }

        public void Error(object message)
        {
        }

        public void Error(object message, Exception exception)
        {
        }

        public void ErrorFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters)
        {
        }

        public void ErrorFormatted(string messageFormat, params object[] messageParameters)
        {
        }

        public void Fatal(object message)
        {
        }

        public void Fatal(object message, Exception exception)
        {
        }

        public void FatalFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters)
        {
        }

        public void FatalFormatted(string messageFormat, params object[] messageParameters)
        {
        }

        public void Info(object message)
        {
        }

        public void Info(object message, Exception exception)
        {
        }

        public void InfoFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters)
        {
        }

        public void InfoFormatted(string messageFormat, params object[] messageParameters)
        {
        }

        public void Warn(object message)
        {
        }

        public void Warn(object message, Exception exception)
        {
        }

        public void WarnFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters)
        {
        }

        public void WarnFormatted(string messageFormat, params object[] messageParameters)
        {
        }
    }
}
