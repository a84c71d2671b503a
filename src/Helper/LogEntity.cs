/*
 * Holds one log row as the window's list shows it: the identifiers, origin and level parsed from a
 * line, plus the raw line itself in Content.
 */
namespace Microsoft.Commerce.Tools.LogExplorer.Helper
{
    using System;

    /// <summary>
    /// Member order sets the numbers, from Unknown 0 through Verbose 5. Converter.ParseLogLevel
    /// casts stored numbers onto this order, so reordering the members changes how every loaded
    /// level reads.
    /// </summary>
    public enum LogLevel
    {
        Unknown,
        Critical,
        Error,
        Warning,
        Information,
        Verbose
    }

    /// <summary>
    /// Each property is a plain get/set over its field. Timestamp stays as the text that was read,
    /// not a DateTime, and ActivityId is Guid.Empty when the line had no parsable id.
    /// </summary>
    public class LogEntity
    {
        private int id;
        private string timestamp;
        private Guid activityId;
        private string operationName;
        private string host;
        private int processId;
        private int threadId;
        private string content;
        private LogLevel level;


        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        public Guid ActivityId
        {
            get { return activityId; }
            set { activityId = value; }
        }

        public string OperationName
        {
            get { return operationName; }
            set { operationName = value; }
        }

        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        public int ProcessId
        {
            get { return processId; }
            set { processId = value; }
        }

        public int ThreadId
        {
            get { return threadId; }
            set { threadId = value; }
        }

        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        public LogLevel Level
        {
            get { return level; }
            set { level = value; }
        }
    }
}
