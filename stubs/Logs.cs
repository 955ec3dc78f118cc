// replacement for the outside CaldeLia.Core logging: a static logger, a file log and a cleaner of old log files
using System;
using System.IO;
using System.Threading;

namespace CaldeLia.Core.Logs {

    /// <summary>
    /// severity of a log entry
    /// </summary>
    public enum LogLevel {
        Info,
        Warning,
        Error
    }

    /// <summary>
    /// static logger raising an event for each entry
    /// </summary>
    public static class Logger {

        /// <summary>
        /// is raised for each entry with level, sender, message and details
        /// </summary>
        public static event Action<LogLevel, object, string, string> Message;

        public static void Info(object sender, string message, string details = null) {
            Message?.Invoke(LogLevel.Info, sender, message, details);
        }

        public static void Warning(object sender, string message, string details = null) {
            Message?.Invoke(LogLevel.Warning, sender, message, details);
        }

        public static void Error(object sender, string message, Exception details = null) {
            Message?.Invoke(LogLevel.Error, sender, message, details?.ToString());
        }
    }

    /// <summary>
    /// writes log entries to a file, one line each
    /// </summary>
    public class FileLogger {
        private readonly object filelock = new object();
        private readonly string path;

        public FileLogger(string path) {
            this.path = path;
        }

        public void Log(LogLevel level, object sender, string message, string details) {
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {sender?.GetType().Name}: {message} {details}".TrimEnd().Replace("\r", "").Replace('\n', ' ');
            lock(filelock) {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.AppendAllText(path, line + Environment.NewLine);
            }
        }
    }

    /// <summary>
    /// deletes log files which were not written for a week
    /// </summary>
    public class LogFileCleaner {
        private readonly string directory;
        private Timer timer;

        public LogFileCleaner(string directory) {
            this.directory = directory;
        }

        public void Start(TimeSpan interval) {
            Clean();
            timer = new Timer(state => Clean(), null, interval, interval);
        }

        public void Stop() {
            timer?.Dispose();
            timer = null;
        }

        private void Clean() {
            if(!Directory.Exists(directory))
                return;
            foreach(string file in Directory.GetFiles(directory, "*.log"))
                if(File.GetLastWriteTime(file) < DateTime.Now.AddDays(-7))
                    File.Delete(file);
        }
    }
}
