/*
 * Tests how LogLoader reads JSON log lines from files into LogEntity rows. It covers missing
 * files, blank lines, lines that are not JSON and fields that do not parse, along with Logger
 * disposal and the two-entry sample generator. Each input file is written into its own fresh temp
 * folder, so no two tests read the same file.
 */
namespace Microsoft.Commerce.Tools.LogExplorer.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using Microsoft.Commerce.Tools.LogExplorer.Helper;
    using Xunit;

    public class LogLoaderTests
    {
        const string InfoLine = "{\"Header\":{\"Timestamp\":\"2026/08/01 10:00:00.123\",\"ActivityId\":\"5f0c7d3e-1b2a-4c5d-8e9f-0a1b2c3d4e5f\",\"ProcessId\":12,\"ThreadId\":34,\"Level\":4},\"OperationName\":\"GetOrder\",\"Host\":\"MachineA\",\"Message\":\"Order read\"}";
        const string ErrorLine = "{\"Header\":{\"Level\":2},\"OperationName\":\"PutOrder\",\"Host\":\"MachineB\"}";

        /// <summary>
        /// A new GUID folder for each call lets every file keep the same name, test.log, without
        /// clashing.
        /// </summary>
        private static string WriteFile(params string[] lines)
        {
            string dir = Path.Combine(Path.GetTempPath(), "LogExplorer.Tests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "test.log");
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void ReadFromFile_ReadsEveryFileWithRunningIds()
        {
            // The blank middle line yields no entry.
            string first = WriteFile(InfoLine, "", ErrorLine);
            string second = WriteFile(ErrorLine);
            // The writing process still holds the second file open.
            using FileStream writer = new FileStream(second, FileMode.Append, FileAccess.Write, FileShare.Read);

            // The middle path does not exist, so it is skipped and numbering carries on into the
            // third file.
            var logs = LogLoader.ReadFromFile(new[] { first, first + ".missing", second });

            // Ids run 1 to 3 across all files: two entries come from the first file and one from
            // the second.
            Assert.Equal(new[] { 1, 2, 3 }, logs.Select(l => l.Id));
            LogEntity info = logs[0];
            Assert.Equal("2026/08/01 10:00:00.123", info.Timestamp);
            Assert.Equal(Guid.Parse("5f0c7d3e-1b2a-4c5d-8e9f-0a1b2c3d4e5f"), info.ActivityId);
            Assert.Equal(12, info.ProcessId);
            Assert.Equal(34, info.ThreadId);
            // Header Level 4 maps to Information, and 2 maps to Error.
            Assert.Equal(LogLevel.Information, info.Level);
            Assert.Equal("GetOrder", info.OperationName);
            Assert.Equal("MachineA", info.Host);
            // Content holds the whole raw line.
            Assert.Equal(InfoLine, info.Content);
            Assert.Equal(LogLevel.Error, logs[1].Level);
            Assert.Equal("MachineB", logs[2].Host);
            // A null list of paths gives an empty result.
            Assert.Empty(LogLoader.ReadFromFile(null));
        }

        [Fact]
        public void ReadFromFile_StopsAFileAtALineThatIsNotJsonAndLogsIt()
        {
            // Row 2 is not JSON, so reading this file ends there and the ErrorLine after it is not
            // read.
            string broken = WriteFile(InfoLine, "not json", ErrorLine);
            string next = WriteFile(ErrorLine);

            var logs = LogLoader.ReadFromFile(new[] { broken, next });

            // MachineB comes from the next file, showing that the failure does not stop later
            // files.
            Assert.Equal(new[] { "MachineA", "MachineB" }, logs.Select(l => l.Host));
            // exception.log is opened from the working directory, and ReadWrite sharing lets this
            // read succeed while the logger may still hold the file open.
            using (var reader = new StreamReader(new FileStream("exception.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                // Rows count from 1, so the bad second line is reported as row#2.
                Assert.Contains($"row#2 in file \"{broken}\"", reader.ReadToEnd());
            }
        }

        [Fact]
        public void Logger_DisposesWhenNoExceptionWasLogged()
        {
            // The test passes as long as neither Dispose call throws, with only an information
            // message logged between them.
            new Logger().Dispose();
            Logger.LogInformation("No exception logged");
            new Logger().Dispose();
        }

        [Fact]
        public void ReadFromFile_GivesDefaultsForUnreadableFields()
        {
            // Each Header field holds text its type cannot parse: a non-GUID, a non-number, and a
            // level name in place of its number.
            string path = WriteFile("{\"Header\":{\"ActivityId\":\"none\",\"ProcessId\":\"abc\",\"Level\":\"Error\"}}");

            LogEntity log = LogLoader.ReadFromFile(new[] { path }).Single();

            Assert.Equal(Guid.Empty, log.ActivityId);
            Assert.Equal(0, log.ProcessId);
            // A level given by name is not recognised, so it falls back to Unknown.
            Assert.Equal(LogLevel.Unknown, log.Level);
        }

        [Fact]
        public void LogEntityGenerator_GivesTwoSampleEntries()
        {
            var logs = LogLoader.LogEntityGenerator();

            Assert.Equal(new[] { 1, 2 }, logs.Select(l => l.Id));
            Assert.Equal(new[] { LogLevel.Information, LogLevel.Error }, logs.Select(l => l.Level));
            // The two sample entries get distinct activity ids.
            Assert.NotEqual(logs[0].ActivityId, logs[1].ActivityId);
        }
    }
}
