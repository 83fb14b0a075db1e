/*
 * Configures log4net file logging and offers shortcuts for writing messages. SetUpFileLogging
 * makes sure a log folder exists under the application base directory, then passes it on with the
 * requested level. CreateFileAppender builds one rolling file appender whose threshold and line
 * layout follow its arguments. LogInfo, LogError and LogDebug all write through the single logger
 * named "AVReject:", so which files receive a message depends on the appenders and additivity
 * configured beforehand.
 */
using System;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using System.IO;
using Ipc600;


internal partial class LogSetup
{

    public const string logfilename = "IPC600";
    /// <summary>
    /// "10MB" is in log4net's size notation, which MaximumFileSize parses.
    /// </summary>
    public const string defaul_max_size = "10MB";
    public const int default_max_roll_backup = 10;
    /// <summary>
    /// Creates a rolling appender writing to fileName\name.log, so fileName acts as the folder.
    /// Composite mode rolls both when the dd.MM.yyyy date changes and when the file exceeds fs,
    /// keeping at most roll_count size backups. Because StaticLogFileName is false, the active file
    /// name carries the date too. The appender name joins name and the enum name of type, for
    /// example "IPC600-LogFileAppender".
    /// </summary>
    private static IAppender CreateFileAppender(string name, string fileName, AppenderType type, bool sss, bool cc, string fs, int roll_count)
    {
        var appender = new RollingFileAppender();
        appender.Name = String.Format("{0}-{1}", name, type);
        appender.File = String.Format(@"{0}\{1}", fileName, name + ".log");
        appender.Encoding = Encoding.UTF8;
        appender.RollingStyle = RollingFileAppender.RollingMode.Composite;
        appender.DatePattern = @"dd.MM.yyyy";
        appender.MaxSizeRollBackups = roll_count;
        appender.MaximumFileSize = fs;
        appender.StaticLogFileName = false;
        appender.AppendToFile = true;
        // Настраиваем Level (логирования)
        if (type == AppenderType.LogFileAppender)
            appender.Threshold = log4net.Core.Level.Info;
        else if (type == AppenderType.DebugFileAppender)
            appender.Threshold = log4net.Core.Level.Debug;
        else if (type == AppenderType.ErrorFileAppender)
            appender.Threshold = log4net.Core.Level.Warn;
        else if (type == AppenderType.FatalFileAppender)
            appender.Threshold = log4net.Core.Level.Fatal;
        else if (type == AppenderType.AllFileAppender)
            appender.Threshold = log4net.Core.Level.All;
        // Настраиваем Layout, т.е. то как строки будут выглядеть в логах.
        var layout = new PatternLayout();
        // cc appends the caller's location and sss adds one extra newline, so with sss true and cc
        // false each entry ends in [%message] followed by a blank line.
        string strpattern = "[%date{yyyy-MM-dd ddd HH:mm:ss.fff}] [t=%thread] [%logger] [%level] [%message]";

        if (cc) strpattern += "[%caller]";
        if (sss) strpattern += "%newline";
        strpattern += "%newline";
        layout.ConversionPattern = strpattern;
        // log4net applies settings only after ActivateOptions, so the layout and then the appender
        // are activated once all their properties are set.
        layout.ActivateOptions();

        appender.Layout = layout;

        //Это активирует объект для работы
        appender.ActivateOptions();

        return appender;
    }

    /// <summary>
    /// Sets whether events logged to the named logger also reach its ancestors' appenders; false
    /// keeps them on appenders attached to that logger alone. The cast assumes the default
    /// repository is a Hierarchy.
    /// </summary>
    public static void SetLoggerAdditivity(bool aa, string repno)
    {
        Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
        ((Logger)hierarchy.GetLogger(repno)).Additivity = aa;
    }


    public static void SetUpFileLogging(string strlevel)
    {
        var path = AppDomain.CurrentDomain.BaseDirectory + "\\log";
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);

        ConfigureAppenders(strlevel, path, true);
    }

    public static void LogInfo(string message)
    {
        var logger = LogManager.GetLogger("AVReject:");
        logger.Info(message);
    }


    public static void LogError(string message)
    {
        var logger = LogManager.GetLogger("AVReject:");
        logger.Error(message);
    }

    public static void LogDebug(string message)
    {
        var logger = LogManager.GetLogger("AVReject:");
        logger.Debug(message);
    }

    /// <summary>
    /// Plain value holder with property wrappers around its fields; a default instance has null
    /// strings and payload, false flags and zero severity.
    /// </summary>
    public struct LogContext
    {
        private string message;
        private bool hasData;
        private object payload;
        private bool isActive;
        private bool isCritical;
        private string category;
        private int severity;

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public bool HasData
        {
            get { return hasData; }
            set { hasData = value; }
        }

        public object Payload
        {
            get { return payload; }
            set { payload = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsCritical
        {
            get { return isCritical; }
            set { isCritical = value; }
        }

        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        public int Severity
        {
            get { return severity; }
            set { severity = value; }
        }
    }
}
