/*
 * Appends timestamped lines to Log.log and, for exceptions, also to exception.log, both relative
 * to the working directory. The static writers open lazily on first write and are shared by the
 * whole process, and calling Dispose on any instance closes them.
 */
namespace Microsoft.Commerce.Tools.LogExplorer.Helper
{
    using System;
    using System.IO;

    public class Logger : IDisposable
    {
        const string logFilePath = "Log.log";
        const string exceptionFilePath = "exception.log";

        private static StreamWriter sw_log = null;
        private static StreamWriter sw_exception = null;

        private static StreamWriter SW_Log
        {
            get
            {
                if (sw_log == null)
                {
                    // FileMode.Append creates the file if it is missing and otherwise writes after
                    // its end.
                    sw_log = new StreamWriter(new FileStream(logFilePath, FileMode.Append, FileAccess.Write));
                }
                return sw_log;
            }
        }

        private static StreamWriter SW_Exception
        {
            get
            {
                if (sw_exception == null)
                {
                    sw_exception = new StreamWriter(new FileStream(exceptionFilePath, FileMode.Append, FileAccess.Write));
                }
                return sw_exception;
            }
        }

        public static void LogInformation(string message)
        {
            WriteLog(SW_Log, "Information", message);
        }

        public static void LogError(string message)
        {
            WriteLog(SW_Log, "Error", message);
        }

        public static void LogException(string message)
        {
            // Exceptions go to both files, so Log.log keeps the full sequence while exception.log
            // holds only failures.
            WriteLog(SW_Log, "Exception", message);
            WriteLog(SW_Exception, "Exception", message);
        }

        private static void WriteLog(StreamWriter sw, string level, string message)
        {
            // Each line reads "[yyyy/MM/dd HH:mm:ss.fff] [level] message" in UTC. Flushing after
            // each line puts it in the file without waiting for Dispose.
            sw.WriteLine(string.Format("[{0}] [{1}] {2}", DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss.fff"), level, message));
            sw.Flush();
        }

        public void Dispose()
        {
            // A writer that was never opened is skipped; both are cleared so the next write opens
            // them again.
            sw_log?.Close();
            sw_log?.Dispose();
            sw_log = null;

            sw_exception?.Close();
            sw_exception?.Dispose();
            sw_exception = null;
        }
    }
}
