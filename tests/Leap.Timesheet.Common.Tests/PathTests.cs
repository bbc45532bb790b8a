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
            get { return Path.GetDirectoryName(Path.GetFullPath(Environment.GetCommandLineArgs()[0])); }
        }

        [Fact]
        public void DataDirectoryIsTheRunningProgramsFolder()
        {
            Assert.Equal(RunningProgramFolder, GeneralUtilities.DataDirectory);
        }
    }
}
