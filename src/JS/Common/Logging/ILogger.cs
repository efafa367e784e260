using System;
using System.ComponentModel;

namespace JS.Common.Logging
{
    /// <summary>
    /// Interface for logging to different repositories.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Writes log messages/exceptions to preconfigured logging levels
    /// Each of the the IsXXXEnabled properties should be called before
    /// calling the associated Logging methods. For example:
    /// <pre>
    /// if (Log.IsInfoEnabled) Log.Info("Hello " + world);
    /// 
    /// If this is the only log message in the method, the condition can be
    /// ignored as the info message will only be logged if Info is enabled:
    /// 
    /// Log.Info("Hello " + world);
    /// </pre>
    /// </para>
    /// </remarks>
    [Localizable(false)]
    public interface ILogger
    {
        

        /// <summary>
        /// Is Debug logging enabled.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This function is intended to lessen the computational cost of
        /// disabled log debug statements.
        /// </para>
        /// </remarks>
        bool IsDebugEnabled { get; }

        /// <summary>
        /// Is Error logging enabled.
        /// </summary>
        bool IsErrorEnabled { get; }

        /// <summary>
        /// Is Fatal logging enabled.
        /// </summary>
        /// <seealso cref="IsDebugEnabled"/>
        bool IsFatalEnabled { get; }

        /// <summary>
        /// Is Info logging enabled.
        /// </summary>
        bool IsInfoEnabled { get; }

        /// <summary>
        /// Is Warn logging enabled.
        /// </summary>
        bool IsWarnEnabled { get; }

        #region Debug

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Debug"/> level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <remarks>
        /// <para>
        /// This method first checks if this logger is <c>DEBUG</c>
        /// enabled by comparing the level of this logger with the
        /// <see cref="ILogger.Debug"/> level. If this logger is
        /// <c>DEBUG</c> enabled, then it converts the message object
        /// (passed as a parameter) to a string by invoking the appropriate
        /// <see cref="log4net.ObjectRenderer.IObjectRenderer"/>. It then 
        /// proceeds to call all the registered appenders in this logger 
        /// and also higher in the hierarchy depending on the value of the 
        /// additivity flag.
        /// </para>
        /// <para><b>WARNING</b> Note that passing an <see cref="Exception"/>
        /// to this method will print the name of the <see cref="Exception"/> 
        /// but no stack trace. To print a stack trace use the 
        /// <see cref="Debug(object,Exception)"/> form instead.
        /// </para>
        /// </remarks>
        void Debug(object message);

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Debug"/> level
        /// including the stack trace of the <see cref="Exception"/> passed
        /// as a parameter.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <param name="exception">The exception to log, including its stack trace.</param>
        /// <remarks>
        /// <para>
        /// See the <see cref="Debug(object)"/> form for more detailed information.
        /// </para>
        /// </remarks>
        /// <seealso cref="Debug(object)"/>
        void Debug(object message, Exception exception);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Debug"/> level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method.
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Debug(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="Debug(object)"/>
        void DebugFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Debug"/> level.
        /// </summary>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method using the 
        /// <see cref="CultureInfo.CurrentCulture"/> for the <see cref="IFormatProvider"/> .
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Debug(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="M:Debug(object)"/>
        void DebugFormatted(string messageFormat, params object[] messageParameters);
        #endregion

        #region Error

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Error"/> level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <remarks>
        /// <para>
        /// This method first checks if this logger is <c>ERROR</c>
        /// enabled by comparing the level of this logger with the
        /// <see cref="ILogger.Error"/> level. If this logger is
        /// <c>ERROR</c> enabled, then it converts the message object
        /// (passed as a parameter) to a string by invoking the appropriate
        /// <see cref="log4net.ObjectRenderer.IObjectRenderer"/>. It then 
        /// proceeds to call all the registered appenders in this logger 
        /// and also higher in the hierarchy depending on the value of the 
        /// additivity flag.
        /// </para>
        /// </remarks>
        void Error(object message);

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Error"/> level
        /// including the stack trace of the <see cref="Exception"/> passed
        /// as a parameter.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <param name="exception">The exception to log, including its stack trace.</param>
        /// <remarks>
        /// <para>
        /// See the <see cref="Error(object)"/> form for more detailed information.
        /// </para>
        /// </remarks>
        /// <seealso cref="Error(object)"/>
        void Error(object message, Exception exception);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Error"/> level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method.
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Error(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="Error(object)"/>
        void ErrorFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Error"/> level.
        /// </summary>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method.
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Error(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="M:Error(object)"/>
        void ErrorFormatted(string messageFormat, params object[] messageParameters);
        #endregion

        #region Fatal

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Fatal"/> level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <remarks>
        /// <para>
        /// This method first checks if this logger is <c>FATAL</c>
        /// enabled by comparing the level of this logger with the
        /// <see cref="ILogger.Fatal"/> level. If this logger is
        /// <c>FATAL</c> enabled, then it converts the message object
        /// (passed as a parameter) to a string by invoking the appropriate
        /// <see cref="log4net.ObjectRenderer.IObjectRenderer"/>. It then 
        /// proceeds to call all the registered appenders in this logger 
        /// and also higher in the hierarchy depending on the value of the 
        /// additivity flag.
        /// </para>
        /// </remarks>
        void Fatal(object message);

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Fatal"/> level
        /// including the stack trace of the <see cref="Exception"/> passed
        /// as a parameter.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <param name="exception">The exception to log, including its stack trace.</param>
        /// <remarks>
        /// <para>
        /// See the <see cref="Fatal(object)"/> form for more detailed information.
        /// </para>
        /// </remarks>
        /// <seealso cref="Fatal(object)"/>
        void Fatal(object message, Exception exception);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Fatal"/> level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method.
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Fatal(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="Fatal(object)"/>
        void FatalFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Fatal"/> level.
        /// </summary>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method using the 
        /// <see cref="CultureInfo.CurrentCulture"/> for the <see cref="IFormatProvider"/> .
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Fatal(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="M:Fatal(object)"/>
        void FatalFormatted(string messageFormat, params object[] messageParameters);
        #endregion

        #region Info

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Info"/> level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <remarks>
        /// <para>
        /// This method first checks if this logger is <c>INFO</c>
        /// enabled by comparing the level of this logger with the
        /// <see cref="ILogger.Info"/> level. If this logger is
        /// <c>INFO</c> enabled, then it converts the message object
        /// (passed as a parameter) to a string by invoking the appropriate
        /// <see cref="log4net.ObjectRenderer.IObjectRenderer"/>. It then 
        /// proceeds to call all the registered appenders in this logger 
        /// and also higher in the hierarchy depending on the value of the 
        /// additivity flag.
        /// </para>
        /// </remarks>
        void Info(object message);

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Info"/> level
        /// including the stack trace of the <see cref="Exception"/> passed
        /// as a parameter.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <param name="exception">The exception to log, including its stack trace.</param>
        /// <remarks>
        /// <para>
        /// See the <see cref="Info(object)"/> form for more detailed information.
        /// </para>
        /// </remarks>
        /// <seealso cref="Info(object)"/>
        void Info(object message, Exception exception);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Info"/> level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method.
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Info(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="Info(object)"/>
        void InfoFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Info"/> level.
        /// </summary>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method.
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Info(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="M:Info(object)"/>
        void InfoFormatted(string messageFormat, params object[] messageParameters);
        #endregion

        #region Warn

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Warn"/> level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <remarks>
        /// <para>
        /// This method first checks if this logger is <c>WARN</c>
        /// enabled by comparing the level of this logger with the
        /// <see cref="ILogger.Warn"/> level. If this logger is
        /// <c>WARN</c> enabled, then it converts the message object
        /// (passed as a parameter) to a string by invoking the appropriate
        /// <see cref="log4net.ObjectRenderer.IObjectRenderer"/>. It then 
        /// proceeds to call all the registered appenders in this logger 
        /// and also higher in the hierarchy depending on the value of the 
        /// additivity flag.
        /// </para>
        /// </remarks>
        void Warn(object message);

        /// <summary>
        /// Log a message object with the <see cref="ILogger.Warn"/> level
        /// including the stack trace of the <see cref="Exception"/> passed
        /// as a parameter.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        /// <param name="exception">The exception to log, including its stack trace.</param>
        /// <remarks>
        /// <para>
        /// See the <see cref="Warn(object)"/> form for more detailed information.
        /// </para>
        /// </remarks>
        /// <seealso cref="Warn(object)"/>
        void Warn(object message, Exception exception);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Warn"/> level.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider"/> that supplies culture-specific formatting information.</param>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>
        /// The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method.
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Warn(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="Warn(object)"/>
        void WarnFormatted(IFormatProvider formatProvider, string messageFormat, params object[] messageParameters);

        /// <summary>
        /// Logs a formatted message string with the <see cref="ILogger.Warn"/> level.
        /// </summary>
        /// <param name="messageFormat">A String containing zero or more format items.</param>
        /// <param name="messageParameters">An <see cref="Object"/> array containing zero or more objects to format.</param>
        /// <remarks>
        /// <para>The message is formatted using the <see cref="M:String.Format(IFormatProvider, String, Object[])"/> method using the 
        /// <see cref="CultureInfo.CurrentCulture"/> for the <see cref="IFormatProvider"/> .
        /// See <see cref="M:String.Format(IFormatProvider, String, Object[])"/>
        /// for details of the syntax of the format string and the behavior
        /// of the formatting.
        /// </para>
        /// <para>This method does not take an <see cref="Exception"/> object to include in the
        /// log event. To pass an <see cref="Exception"/> use one of the 
        /// <see cref="Warn(object)"/> methods instead.
        /// </para>
        /// </remarks>
        /// <seealso cref="M:Warn(object)"/>
        void WarnFormatted(string messageFormat, params object[] messageParameters);
        #endregion
    }
}
