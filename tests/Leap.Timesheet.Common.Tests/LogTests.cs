/*
 * Checks the log4net-backed logging helpers against the files they write. Entries are read back
 * from two files: the file of the repository's appender named LogFileAppender, opened so the
 * appender can keep writing it, and the dated debug log under the application data folder. The
 * tests cover the XML log items written for each level, the copy of a warning into the debug log,
 * reading and replacing the log file, and removing debug logs older than a given number of days.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using Xunit;

namespace Leap.Timesheet.Common.Tests
{
    public class LogTests
    {
        private static string DebugFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LEAP_Timesheet"); }
        }

        private static string TodaysDebugLog
        {
            // There is one debug log per day, named by day, month and year, for example
            // Debug_log_17012024.txt.
            get { return Path.Combine(DebugFolder, "Debug_log_" + DateTime.Now.ToString("ddMMyyyy") + ".txt"); }
        }

        private static FileAppender LogFileAppender
        {
            // Single throws unless exactly one appender has this name, so the configuration must
            // keep the name unique.
            get { return (FileAppender)LogManager.GetRepository().GetAppenders().Single(a => a.Name == "LogFileAppender"); }
        }

        // The file that the configured LogFileAppender writes now.
        private static string LogFileText()
        {
            // FileShare.ReadWrite lets the file be opened while the appender still holds it open
            // for writing.
            using (FileStream stream = new FileStream(LogFileAppender.File, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new StreamReader(stream).ReadToEnd();
            }
        }

        [Fact]
        public void LogErrorWritesAnEscapedLogItemNamingBothExceptionTypes()
        {
            Exception error = new InvalidOperationException("outer", new FormatException("inner <b>"));

            // The message and the types and messages of both the outer and the inner exception
            // must appear, with less-than, greater-than and ampersand escaped so the item stays
            // well-formed XML.
            LogHelper.LogError("total < 0 & rising", error);

            string log = LogFileText();
            Assert.Contains("<Type>ERROR</Type>", log);
            Assert.Contains("<Message>total &lt; 0 &amp; rising</Message>", log);
            Assert.Contains("<Type>InvalidOperationException</Type>", log);
            Assert.Contains("<Type>FormatException</Type>", log);
            Assert.Contains("<Message>inner &lt;b&gt;</Message>", log);
        }

        [Fact]
        public void InfoWarningAndFatalWriteTheirLogType()
        {
            LogHelper.LogInfo("info entry");
            LogHelper.LogWarning("warning entry");
            LogHelper.LogFatal("fatal entry", new Exception("boom"));

            string log = LogFileText();
            // Each item puts its type and its message on lines separated by a space, a newline and
            // two spaces. The warning type is written as WARNINING.
            Assert.Contains("<Type>INFO</Type> \n  <Message>info entry</Message>", log);
            Assert.Contains("<Type>WARNINING</Type> \n  <Message>warning entry</Message>", log);
            Assert.Contains("<Type>FATAL</Type> \n  <Message>fatal entry</Message>", log);
        }

        [Fact]
        public void DebugOnCopiesTheMessageToTheDebugLog()
        {
            Directory.CreateDirectory(DebugFolder);
            string message = "copied " + Guid.NewGuid();

            // A warning is also copied to the debug log, so the unique text must show up in
            // today's file.
            LogHelper.LogWarning(message);

            Assert.Contains(message, File.ReadAllText(TodaysDebugLog));
        }

        [Fact]
        public void ReadWrapsTheLogFileAndGivesEmptyForAMissingOne()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string path = Path.Combine(folder, "Timesheet.Log");

            // A missing file reads as an empty string, and existing items come back wrapped in a
            // Log root element.
            Assert.Equal(string.Empty, LogHelper.Read(path));

            File.WriteAllText(path, "<LogItem />");
            Assert.Equal("<Log><LogItem /></Log>", LogHelper.Read(path));
        }

        [Fact]
        public void WriteReplacesTheLogFileContent()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string path = Path.Combine(folder, "Timesheet.Log");
            string tempPath = Path.Combine(folder, "Timesheet.tmp");
            File.WriteAllText(path, "<LogItem>old</LogItem>");

            // Write takes the whole document and keeps only the items inside the root, followed by
            // a newline. It also points the appender at the same path again and removes the
            // temporary file.
            LogHelper.Write(path, tempPath, "<Log><LogItem>kept</LogItem></Log>");

            Assert.Equal("<LogItem>kept</LogItem>" + Environment.NewLine, LogFileText());
            Assert.Equal(path, LogFileAppender.File);
            Assert.False(File.Exists(tempPath));
        }

        [Fact]
        public void LogDebugAppendsToTodaysDebugLog()
        {
            Directory.CreateDirectory(DebugFolder);
            string message = "debug " + Guid.NewGuid();

            FileLogger.LogDebug(message);

            // Each debug line ends with " - ", then the message, then a newline.
            Assert.EndsWith(" - " + message + Environment.NewLine, File.ReadAllText(TodaysDebugLog));
        }

        [Fact]
        public void ClearFilesOlderThanRemovesOnlyOldDebugLogs()
        {
            Directory.CreateDirectory(DebugFolder);
            string oldLog = Path.Combine(DebugFolder, "Debug_log_01012000.txt");
            string newLog = Path.Combine(DebugFolder, "Debug_log_02012000.txt");
            File.WriteAllText(oldLog, "old");
            File.WriteAllText(newLog, "new");
            // Mono on Linux reports the earlier of the change and write times as the creation time.
            File.SetCreationTime(oldLog, DateTime.Now.AddDays(-10));
            File.SetLastWriteTime(oldLog, DateTime.Now.AddDays(-10));

            // Only the file aged ten days is past the five-day limit. The new file is deleted
            // afterwards so such files do not pile up.
            FileLogger.ClearFilesOlderThan(5);

            Assert.False(File.Exists(oldLog));
            Assert.True(File.Exists(newLog));
            File.Delete(newLog);
        }
    }
}
