using System;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;

internal partial class LogSetup
{
    public enum AppenderType
    {
        LogFileAppender,
        DebugFileAppender,
        ErrorFileAppender,
        FatalFileAppender,
        AllFileAppender
    }

    // un file per livello sul logger root: tutti i logger del programma scrivono sotto path
    public static void ConfigureAppenders(string strlevel, string path, bool sss)
    {
        Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
        foreach (AppenderType type in Enum.GetValues(typeof(AppenderType)))
            hierarchy.Root.AddAppender(CreateFileAppender(logfilename + "_" + type, path, type, sss, false, defaul_max_size, default_max_roll_backup));
        hierarchy.Root.Level = hierarchy.LevelMap[strlevel] ?? Level.All;
        hierarchy.Configured = true;
    }

    // file proprio del logger name, più i file comuni del root (additività aa), configurati una volta sola
    public static void ConfigureLogger(string name, string path, bool aa)
    {
        if (!LogManager.GetRepository().Configured)
            ConfigureAppenders(Level.All.Name, path, false);
        ((Logger)LogManager.GetLogger(name).Logger).AddAppender(CreateFileAppender(name, path, AppenderType.DebugFileAppender, false, false, defaul_max_size, default_max_roll_backup));
        SetLoggerAdditivity(aa, name);
    }
}
