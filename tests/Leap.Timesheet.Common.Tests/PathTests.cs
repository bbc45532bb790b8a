/*
 * Checks the paths GeneralUtilities hands out: the startup and data folders against the running
 * program's folder, numbered backup folders created in turn under a fresh temporary root, error
 * file names that avoid existing files, and the user file under the application data folder.
 */
using System;
using System.IO;
using Xunit;

namespace Leap.Timesheet.Common.Tests
{
    public class PathTests
    {
        // Under Mono the first argument is the running program's main assembly (vstest's testhost).
        private static string RunningProgramFolder
        {
            // GetFullPath resolves a relative first argument against the current directory before
            // the folder is taken.
            get { return Path.GetDirectoryName(Path.GetFullPath(Environment.GetCommandLineArgs()[0])); }
        }

        [Fact]
        public void StartupPathIsTheRunningProgramsFolder()
        {
            Assert.Equal(RunningProgramFolder, GeneralUtilities.StartupPath);
        }

        [Fact]
        public void DataDirectoryIsTheRunningProgramsFolder()
        {
            Assert.Equal(RunningProgramFolder, GeneralUtilities.DataDirectory);
        }

        [Fact]
        public void GetBackupPathCreatesTheNextNumberedFolder()
        {
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

            // The first call makes Backup001 and the next makes Backup002, taking the next free
            // number padded to three digits. The expected paths are joined with a backslash rather
            // than with Path.Combine.
            Assert.Equal(root + "\\Backup001", GeneralUtilities.GetBackupPath(root));
            Assert.Equal(root + "\\Backup002", GeneralUtilities.GetBackupPath(root));
            Assert.True(Directory.Exists(Path.Combine(root, "Backup002")));
        }

        [Fact]
        public void GetErrorFilePathSkipsAFileThatExists()
        {
            // A file is written at the first name so that the second call must choose another .xml
            // name that does not exist yet. The finally block removes the file.
            string first = GeneralUtilities.GetErrorFilePath();
            File.WriteAllText(first, "<Error />");
            try
            {
                string second = GeneralUtilities.GetErrorFilePath();

                Assert.NotEqual(first, second);
                Assert.EndsWith(".xml", second);
                Assert.False(File.Exists(second));
            }
            finally
            {
                File.Delete(first);
            }
        }

#pragma warning disable 618
        [Fact]
        public void UserFileLiesInTheApplicationDataDirectory()
        {
            GeneralUtilities.CreateDirectory(GeneralUtilities.ApplicationDataDirectory);

            Assert.True(Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "LEAP_Timesheet")));
            Assert.Equal(GeneralUtilities.ApplicationDataDirectory + "\\user.txt", GeneralUtilities.UserFilePath);
        }
#pragma warning restore 618
    }
}
