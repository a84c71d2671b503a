/*
 * Produces the ObservableCollection of LogEntity that the window binds to. ReadFromFile reads each
 * line of each given file as one JSON object, pulls header fields out with
 * JsonHelper.GetAttribute, converts them with Converter and numbers the entries.
 * LogEntityGenerator instead returns two fixed sample entries with new Guids and the current time.
 */
namespace Microsoft.Commerce.Tools.LogExplorer.Helper
{
    using System;
    using System.IO;
    using System.Collections.ObjectModel;

    public static class LogLoader
    {
        /// <summary>
        /// Builds the sample entries in memory without reading any file; each call gives new
        /// ActivityIds and timestamps.
        /// </summary>
        public static ObservableCollection<LogEntity> LogEntityGenerator()
        {
            ObservableCollection<LogEntity> logs = new ObservableCollection<LogEntity>() {
                new LogEntity()
                {
                    Id = 1,
                    Level = LogLevel.Information,
                    ActivityId = Guid.NewGuid(),
                    Host = "MachineA",
                    Content = "uest : Method: Get, RequestUri: 'https://logs.example/adhoc/848023a2-4874-4d4a-9b51-0f0db4be9e63?status=Created', Version: 1.1, Content: <null>, Headers:\r\n{\r\n  x-ms-tracking-id: 807d09",
                    OperationName = "1223",
                    ProcessId = 12321,
                    ThreadId = 343412,
                    Timestamp = DateTime.Now.ToString()
                },
                new LogEntity()
                {
                    Id = 2,
                    Level = LogLevel.Error,
                    ActivityId = Guid.NewGuid(),
                    Host = "MachineB",
                    Content = "Microsoft.Commerce.Tools.ToolsService.WebApi.Interface, Version=22.20.2087.0, Culture=neut",
                    OperationName = "22323",
                    ProcessId = 111,
                    ThreadId = 222,
                    Timestamp = DateTime.Now.ToString()
                },
            };

            return logs;
        }

        public static ObservableCollection<LogEntity> ReadFromFile(string[] files)
        {
            ObservableCollection<LogEntity> logs = new ObservableCollection<LogEntity>();
            // A null array gives an empty collection, and paths that do not exist are skipped
            // without any log message.
            if (files == null) return logs;

            // id runs across all files, so entries are numbered 1, 2, 3 and so on over the whole
            // set. rowIndex restarts for each file and counts blank lines too, so it matches the
            // line number inside that file.
            int id = 0;
            int rowIndex = 0;
            foreach (var f in files)
            {
                if (File.Exists(f))
                {
                    rowIndex = 0;
                    var logContent = string.Empty;
                    // The try covers a whole file, so the first line that fails to parse ends
                    // reading of that file. Entries already added are kept, and the loop goes on
                    // to the next file. With three lines where the second is not JSON, entry one
                    // is kept, row#2 is logged and line three is never read.
                    try
                    {
                        // FileShare.ReadWrite lets a file be read while the writing process still
                        // has it open.
                        using (FileStream fs = new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            logContent = sr.ReadLine();
                            while (logContent != null)
                            {
                                rowIndex++;
                                if (!string.IsNullOrWhiteSpace(logContent))
                                {
                                    var jParser = new JsonHelper(logContent);

                                    // Timestamp, ActivityId, ProcessId, ThreadId and Level come
                                    // from the nested Header object, while OperationName and Host
                                    // come from the top level. A missing field is null: Converter
                                    // turns it into its default, and the text fields stay null.
                                    string timestamp = jParser.GetAttribute("Header", "Timestamp");
                                    string activityId = jParser.GetAttribute("Header", "ActivityId");
                                    string operationName = jParser.GetAttribute("OperationName");
                                    string host = jParser.GetAttribute("Host");
                                    string processId = jParser.GetAttribute("Header", "ProcessId");
                                    string threadId = jParser.GetAttribute("Header", "ThreadId");
                                    string level = jParser.GetAttribute("Header", "Level");

                                    LogEntity e = new LogEntity();

                                    e.Id = ++id;
                                    e.Timestamp = timestamp;
                                    e.ActivityId = Converter.ParseGuid(activityId);
                                    e.OperationName = operationName;
                                    e.Host = host;
                                    e.ProcessId = Converter.ParseInt(processId);
                                    e.ThreadId = Converter.ParseInt(threadId);
                                    // The raw line is kept so the window can search it and
                                    // re-parse it into a tree.
                                    e.Content = logContent;
                                    e.Level = Converter.ParseLogLevel(level);

                                    logs.Add(e);
                                }
                                logContent = sr.ReadLine();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // logContent is assigned before parsing, so it still holds the line that
                        // failed. If opening the file fails, the row is 0 and the content is
                        // empty.
                        Logger.LogException($"Find exception at row#{rowIndex} in file \"{f}\":" +
                            $"\r\nRow Content:{logContent}" +
                            $"\r\nException:{e.ToString()}");
                    }
                }
            }
            return logs;
        }
    }
}
