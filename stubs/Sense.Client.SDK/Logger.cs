// Stand-in for the host application's client SDK (Sense.Client.SDK), which no registry serves.
// Only the logger that the project calls: time-stamped lines appended to a log file.
namespace Sense.Client.SDK
{
    public static class Logger
    {
        static readonly object locker = new object();

        /// <summary>The log file; logs/SenseAlgorithmFSI.log beside the program unless set.</summary>
        public static string LogFile { get; set; } =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "SenseAlgorithmFSI.log");

        public static void LogInfo(string message, object extra = null) => Write("INFO", message, extra);

        public static void LogError(string message, object extra = null) => Write("ERROR", message, extra);

        static void Write(string level, string message, object extra)
        {
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}{(extra == null ? "" : " " + extra)}";
            lock (locker)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFile));
                    File.AppendAllText(LogFile, line + Environment.NewLine);
                }
                catch (IOException) { }
            }
        }
    }
}
