/*
 * Static front end over one log4net logger named iServicesLogging, configured from the
 * application's XML configuration when the class is first used. Each level has a one-argument form
 * and a two-argument form that puts seq on its own line above msg.
 */
using log4net;
using System.Diagnostics;

namespace InterFaceServices.iService.Utils
{
    /// <summary>
    /// 日志管理器
    /// </summary>
    public class LoggerManager
    {
        /// <summary>
        /// The private constructor prevents instances; every member is static.
        /// </summary>
        private LoggerManager()
        {

        }

        private static ILog _Logger;       //定义日志
        private const string NewLine = "\r\n";

        /// <summary>
        /// The static constructor runs before any member is reached, so every logging call finds
        /// the logger already set up.
        /// </summary>
        static LoggerManager()
        {
            _Logger = LogManager.GetLogger("iServicesLogging");
            log4net.Config.XmlConfigurator.Configure(); //读入log4net配置信息
        }

        public static ILog Logger
        {
            get { return _Logger; }
        }

        public static void Warn(string msg)
        {
            // Formatting with "{0}" turns a null msg into an empty string before it is logged.
            _Logger.Warn(string.Format("{0}", msg));
        }

        public static void Warn(string seq, string msg)
        {
            Warn(seq + NewLine + msg);
        }

        public static void Debug(string msg)
        {
            _Logger.Debug(string.Format("{0}", msg));
        }

        public static void Debug(string seq, string msg)
        {
            Debug(seq + NewLine + msg);
        }

        public static void Error(string msg)
        {
            _Logger.Error(string.Format("{0}", msg));
        }

        public static void Error(string seq, string msg)
        {
            Error(seq + NewLine + msg);
        }

        public static void Info(string msg)
        {
            _Logger.Info(string.Format("{0}", msg));
        }

        public static void Info(string seq, string msg)
        {
            Info(seq + NewLine + msg);
        }
    }
}
