using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Repository.Hierarchy;
using Xunit;

// log4net's configuration is global: this is the only test that configures it.
public class LoggingTests
{
    [Fact]
    public void ConfiguredLoggersWriteTheirFilesUnderTheLogFolder()
    {
        string root = Path.Combine(Path.GetTempPath(), "ipc600-log-" + Guid.NewGuid().ToString("N"));
        string path = root + "/logs/"; // as the window builds it: BaseDirectory + "/logs/"
        Directory.CreateDirectory(path);
        try
        {
            LogSetup.ConfigureLogger("IPC600WorkLog", path, true);
            LogSetup.ConfigureLogger("IPC600completeLog", path, true);       // a second logger: the root keeps one set of files
            Assert.Equal(5, ((Hierarchy)LogManager.GetRepository()).Root.Appenders.Count);
            LogManager.GetLogger("IPC600WorkLog").Info("work: started");     // MainWindow.PrintLog
            LogManager.GetLogger("IPC600ErrorLog").Error("error: no board"); // MainWindow.PrintLogError
            LogManager.GetLogger("IPC600DebugLog").Debug("debug: frame");    // MainWindow.PrintLogDebug
            LogSetup.LogError("SaveZeroCable error: locked");                 // LiteDbStore's errors
            ((Hierarchy)LogManager.GetRepository()).Shutdown();               // flush and close the files

            // the appender files are <path>\<name>.log<dd.MM.yyyy>
            string Log(string name) => File.ReadAllText(Directory.GetFiles(path, "*" + name + ".log*").Single());
            string work = Log("IPC600WorkLog");
            Assert.Contains("[IPC600WorkLog] [INFO] [work: started]", work);
            Assert.DoesNotContain("error: no board", work);

            string info = Log("IPC600_LogFileAppender");  // Info and above, every logger
            Assert.Contains("work: started", info);
            Assert.Contains("[IPC600ErrorLog] [ERROR] [error: no board]", info);
            Assert.Contains("[AVReject:] [ERROR] [SaveZeroCable error: locked]", info);
            Assert.DoesNotContain("debug: frame", info);

            Assert.Contains("debug: frame", Log("IPC600_DebugFileAppender"));
            string errors = Log("IPC600_ErrorFileAppender"); // Warn and above
            Assert.Contains("error: no board", errors);
            Assert.DoesNotContain("work: started", errors);
            Assert.Contains("SaveZeroCable error: locked", Log("IPC600_AllFileAppender"));
            Assert.DoesNotContain("error", Log("IPC600_FatalFileAppender"));
        }
        finally
        {
            LogManager.GetRepository().ResetConfiguration();
            Directory.Delete(root, true);
        }
    }
}
