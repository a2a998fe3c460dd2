/*
 * Static front over log4net. Init configures the root logger once per process with a rolling file
 * appender writing log/BeltaRia.log under the application directory, then picks a named logger.
 * Every level method is a no-op until Init has run, because each checks that the logger exists and
 * that its level is enabled. Each variant ending in 2 formats the message with string.Format and
 * then passes it to its base method.
 */
using System;

using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace BeltaRia.Util
{
    /// <summary>
    /// 本地日志工具类 2017-03-17
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// Null until Init runs; every static method below shares it.
        /// </summary>
        private static log4net.ILog _logger = null;

        public static bool Init(string loggerName)
        {
            Hierarchy hierarchy = (Hierarchy)log4net.LogManager.GetRepository();
            // Skips setup when the repository is already configured, whether by a config file or
            // by an earlier Init, so repeated Init calls add no second appender.
            if (!hierarchy.Configured)
            {
                PatternLayout layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
                RollingFileAppender appender = new RollingFileAppender();
                appender.File = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "BeltaRia.log");
                appender.AppendToFile = true;
                // Keeps up to 10 rolled-over backup files next to the current log.
                appender.MaxSizeRollBackups = 10;
                appender.Layout = layout;
                appender.ActivateOptions();
                hierarchy.Root.AddAppender(appender);
                // The root accepts every level. When configuration came from elsewhere, those
                // levels decide what the methods below write.
                hierarchy.Root.Level = Level.All;
                hierarchy.Configured = true;
            }
            // A null or empty name falls back to the logger named log4net.
            _logger = log4net.LogManager.GetLogger(string.IsNullOrEmpty(loggerName) ? "log4net" : loggerName);
            return _logger != null;
        }

        /// <summary>
        /// 调试
        /// </summary>
        public static void Debug(string msg, Exception ex = null)
        {
            // The enabled check skips the call entirely when the level is off.
            if (_logger != null && _logger.IsDebugEnabled)
            {
                if (ex != null)
                    _logger.Debug(msg, ex);
                else
                    _logger.Debug(msg);
            }
        }

        /// <summary>
        /// msg is a format string, so a literal brace in it makes string.Format throw
        /// FormatException before anything is logged.
        /// </summary>
        public static void Debug2(string msg, params object[] args)
        {
            Debug(string.Format(msg, args));
        }

        /// <summary>
        /// 普通
        /// </summary>
        public static void Info(string msg, Exception ex = null)
        {
            if (_logger != null && _logger.IsInfoEnabled)
            {
                if (ex != null)
                    _logger.Info(msg, ex);
                else
                    _logger.Info(msg);
            }
        }

        public static void Info2(string msg, params object[] args)
        {
            Info(string.Format(msg, args));
        }


        public static void Warn(string msg, Exception ex = null)
        {
            if (_logger != null && _logger.IsWarnEnabled)
            {
                if (ex != null)
                    _logger.Warn(msg, ex);
                else
                    _logger.Warn(msg);
            }
        }

        public static void Warn2(string msg, params object[] args)
        {
            Warn(string.Format(msg, args));
        }

        public static void Error(string msg, Exception ex = null)
        {
            if (_logger != null && _logger.IsErrorEnabled)
            {
                if (ex != null)
                    _logger.Error(msg, ex);
                else
                    _logger.Error(msg);
            }
        }

        public static void Error2(string msg, params object[] args)
        {
            Error(string.Format(msg, args));
        }

        /// <summary>
        /// 致命
        /// </summary>
        public static void Fatal(string msg, Exception ex = null)
        {
            if (_logger != null && _logger.IsFatalEnabled)
            {
                if (ex != null)
                    _logger.Fatal(msg, ex);
                else
                    _logger.Fatal(msg);
            }
        }

        /// <summary>
        /// Same as Fatal, but the message is formatted first.
        /// </summary>
        public static void Fatal2(string msg, params object[] args)
        {
            Fatal(string.Format(msg, args));
        }
    }

} // end BeltaRia.Util
