/*
 * Wraps one log4net logger behind a singleton and prefixes each message with the full name of the
 * method that called the logging method. Each level has a plain overload and an exception
 * overload. Each overload checks the level's Is...Enabled flag first, so the stack walk and string
 * building are skipped when the level is off. Callers reach it through Singleton because the
 * constructor is private.
 */
using log4net;
using log4net.Config;
using System;
using System.Diagnostics;

namespace GALMEZA.Common.Logs
{
    /// <summary>
    /// log4net日志记录帮助类Logger
    /// </summary>
    public partial class Logger
    {
        /// <summary>
        /// 单例
        /// </summary>
        private static readonly Logger _logger = new Logger();

        /// <summary>
        /// log4net 对象
        /// </summary>
        private static readonly ILog _Logger4net = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// StackTrace
        /// </summary>
        private StackTrace trace;

        /// <summary>
        /// MethodBase
        /// </summary>
        private System.Reflection.MethodBase method;

        /// <summary>
        /// Static fields initialize in textual order, so this runs while the singleton field is
        /// being set and before _Logger4net is assigned; InitLog therefore cannot use _Logger4net.
        /// </summary>
        private Logger()
        {
            InitLog();
        }


        /// <summary>
        /// The only instance, created together with the type; all callers share it and its single
        /// log4net logger.
        /// </summary>
        public static Logger Singleton
        {
            get { return _logger; }
        }


        /// <summary>
        /// Frame 0 is this method, frame 1 is the public logging method, and frame 2 is its caller.
        /// A call from Ns.Foo.Bar therefore yields the prefix "Ns.Foo.Bar-". This holds only while
        /// exactly one logging method sits between the caller and here; JIT inlining can also shift
        /// the frames.
        /// </summary>
        private string GetMethodFullName(string separateStr = "-")
        {
            try
            {
                trace = new StackTrace();
                method = trace.GetFrame(2).GetMethod();
                return method.DeclaringType.FullName + "." + method.Name + separateStr;
            }
            catch (Exception e)
            {
                // Any failure, such as a frame with no declaring type, yields an error text in
                // place of the prefix, so building the prefix never throws into the caller.
                return $"日志异常{e}";
            }
        }

        /// <summary>
        /// Debug
        /// </summary>
        /// <param name="message">message</param>
        public void Debug(string message)
        {
            // Checking the level first avoids the stack walk for messages that log4net would
            // discard anyway.
            if (_Logger4net.IsDebugEnabled)
            {
                _Logger4net.Debug(GetMethodFullName() + message);
            }
        }

        /// <summary>
        /// Debug
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="exception">exception</param>
        public void Debug(string message, Exception exception)
        {
            if (_Logger4net.IsDebugEnabled)
            {
                // The exception goes to log4net as its own argument rather than being concatenated
                // into the message text.
                _Logger4net.Debug(GetMethodFullName() + message, exception);
            }
        }

        /// <summary>
        /// Info
        /// </summary>
        /// <param name="message">message</param>
        public void Info(string message)
        {
            if (_Logger4net.IsInfoEnabled)
            {
                _Logger4net.Info(GetMethodFullName() + message);
            }
        }

        /// <summary>
        /// Info
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="exception">exception</param>
        public void Info(string message, Exception exception)
        {
            if (_Logger4net.IsInfoEnabled)
            {
                _Logger4net.Info(GetMethodFullName() + message, exception);
            }
        }

        /// <summary>
        /// Warn
        /// </summary>
        /// <param name="message">message</param>
        public void Warn(string message)
        {
            if (_Logger4net.IsWarnEnabled)
            {
                _Logger4net.Warn(GetMethodFullName() + message);
            }
        }

        /// <summary>
        /// Warn
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="exception">exception</param>
        public void Warn(string message, Exception exception)
        {
            if (_Logger4net.IsWarnEnabled)
            {
                _Logger4net.Warn(GetMethodFullName() + message, exception);
            }
        }

        /// <summary>
        /// Error
        /// </summary>
        /// <param name="message">message</param>
        public void Error(string message)
        {
            if (_Logger4net.IsErrorEnabled)
            {
                _Logger4net.Error(GetMethodFullName() + message);
            }
        }

        /// <summary>
        /// Error
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="exception">exception</param>
        public void Error(string message, Exception exception)
        {
            if (_Logger4net.IsErrorEnabled)
            {
                _Logger4net.Error(GetMethodFullName() + message, exception);
            }
        }


        /// <summary>
        /// Fatal
        /// </summary>
        /// <param name="message">message</param>
        public void Fatal(string message)
        {
            if (_Logger4net.IsFatalEnabled)
            {
                _Logger4net.Fatal(GetMethodFullName() + message);
            }
        }

        /// <summary>
        /// Fatal
        /// </summary>
        /// <param name="message">message</param>
        /// <param name="exception">exception</param>
        public void Fatal(string message, Exception exception)
        {
            if (_Logger4net.IsFatalEnabled)
            {
                _Logger4net.Fatal(GetMethodFullName() + message, exception);
            }
        }
    }
}
