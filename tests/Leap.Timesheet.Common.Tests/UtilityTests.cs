/*
 * Unit tests that pin down the behaviour of the shared helper classes: encryption round trips, the
 * static callback slot, process lookup, resources, reflection, array chunking, property copying,
 * text, GUID and date formatting, and browser and printer discovery. Most tests call a static
 * helper and compare its result with a literal. Some depend on the machine: one starts a real
 * child process, one writes to the registry, and one relies on the CUPS printers set up before the
 * run.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Leap.Timesheet.Common.Tests
{
    public class UtilityTests
    {
        /// <summary>
        /// Records the last request it was given, so a test can check that a call made through the
        /// static handler reached this instance.
        /// </summary>
        private class Notifier : IServiceCallback
        {
            public string Received;

            public override void Callback(string request)
            {
                Received = request;
            }
        }

        /// <summary>
        /// Shares only the Name property with TimesheetRow in both name and type; Hours is an int
        /// here and a long there, which lets the Copy test show that type mismatches are skipped.
        /// </summary>
        public class Timesheet
        {
            public string Name { get; set; }
            public int Hours { get; set; }
        }

        public class TimesheetRow
        {
            public string Name { get; set; }
            public long Hours { get; set; }
        }

        [Fact]
        public void EncryptThenDecryptGivesTheText()
        {
            string encrypted = Cryptography.Encrypt("secret 42");

            // Checks that the output is not the plain text, so a pass-through implementation
            // cannot satisfy the round trip.
            Assert.NotEqual("secret 42", encrypted);
            Assert.Equal("secret 42", Cryptography.Decrypt(encrypted));
        }

        [Fact]
        public void CallbackHandlerHoldsTheCallersCallback()
        {
            Notifier notifier = new Notifier();

            // CallbackHandler is static, so this assignment replaces the handler for every other
            // caller in the process.
            IServiceCallback.CallbackHandler = notifier;
            IServiceCallback.CallbackHandler.Callback("refresh");

            Assert.Equal("refresh", notifier.Received);
        }

        [Fact]
        public void FindProcessByPartialNameFindsAChildProcess()
        {
            // A copy of the sleep program under a distinctive name gives the process a name that
            // no other running process is likely to share.
            string program = Path.Combine(Path.GetTempPath(), "leaptssleeper");
            File.Copy("/bin/sleep", program, true);
            Process child = Process.Start(program, "30");
            try
            {
                // The lowercase substring "tssleep" is searched for in uppercase, so the match
                // ignores case, and the result is the full process name.
                Assert.Equal("leaptssleeper", ProcessHelper.FindProcessByPartialName("TSSLEEP"));
                Assert.Null(ProcessHelper.FindProcessByPartialName("no process has this name"));
            }
            finally
            {
                // Killing the process in finally stops the 30-second child from outliving a failed
                // assertion.
                child.Kill();
            }
        }

        [Fact]
        public void FetchResourceReadsAStringFromTheTypesAssembly()
        {
            ResourceHelper<UtilityTests> helper = new ResourceHelper<UtilityTests>("Leap.Timesheet.Common.Tests.Strings");

            Assert.Equal("Good morning", helper.FetchResource("Greeting"));
        }

        [Fact]
        public void StackTraceNamesTheCaller()
        {
            Assert.Contains("StackTraceNamesTheCaller", StackTracer.StackTrace);
        }

        [Fact]
        public void GetStringValueReadsTheAttribute()
        {
            Assert.Equal("net.tcp", EndpointType.NET_TCP.GetStringValue());
            // An enum member without the string attribute gives null rather than throwing.
            Assert.Null(LogType.ERROR.GetStringValue());
        }

        [Fact]
        public void ReflectionHelperFindsConstructorsAndNamesTypes()
        {
            Assert.NotNull(ReflectionHelper.GetDefaultConstructor("System.Text.StringBuilder", "mscorlib"));
            // An unknown type name gives null instead of an exception.
            Assert.Null(ReflectionHelper.GetDefaultConstructor("System.Text.NoSuchType", "mscorlib"));
            Assert.Equal("Timesheet", ReflectionHelper.GetTypeName(new Timesheet()));
            // For a null argument, the name comes from the generic type parameter, behind a fixed
            // prefix.
            Assert.Equal("Null Reference - System.String", ReflectionHelper.GetTypeName<string>(null));
        }

        [Fact]
        public void SplitArrayMakesChunksOf250AndIdsJoinWithCommas()
        {
            int[] ids = new int[600];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = i;
            }

            var chunks = GeneralUtilities.SplitArray(ids);

            Assert.Equal(new[] { 250, 250, 100 }, chunks.ConvertAll(c => c.Length));
            // The third chunk begins at 500, so chunks keep the input order: 0–249, 250–499, then
            // 500–599.
            Assert.Equal(500, chunks[2][0]);
            // An exact multiple of 250 yields only full chunks and no trailing empty one, and
            // empty input yields no chunks.
            Assert.Equal(new[] { 250, 250 }, GeneralUtilities.SplitArray(new int[500]).ConvertAll(c => c.Length));
            Assert.Empty(GeneralUtilities.SplitArray(new int[0]));
            Assert.Equal("1,2,3", GeneralUtilities.ToCommaDelimitedString(new[] { 1, 2, 3 }));
            Assert.Equal(string.Empty, GeneralUtilities.ToCommaDelimitedString(new int[0]));
        }

        [Fact]
        public void CopyTakesOnlySameNamedSameTypedProperties()
        {
            TimesheetRow row = new TimesheetRow { Hours = 3 };

            GeneralUtilities.Copy(new Timesheet { Name = "Smith", Hours = 8 }, row);

            Assert.Equal("Smith", row.Name);
            // Hours stays 3 because the source's int property does not match the target's long
            // property.
            Assert.Equal(3, row.Hours);
        }

        [Fact]
        public void FourDStringsAndAddresses()
        {
            Assert.Equal("a\r\nb", GeneralUtilities.Convert4DString("a\nb"));
            Assert.Equal("http://server:8080/4DSOAP/", GeneralUtilities.Get4DAddress("server", "8080"));
            // With the secure flag the scheme becomes https and the port argument is left out of
            // the address.
            Assert.Equal("https://server/4DSOAP/", GeneralUtilities.Get4DAddress("server", "8080", true));
        }

#pragma warning disable 618
        [Fact]
        public void TextHelpers()
        {
            string text = GeneralUtilities.BuildExceptionString(new Exception("outer", new Exception("inner")));
            Assert.StartsWith("outer", text);
            // The inner exception's message follows a line holding " InnerException ", after the
            // outer message.
            Assert.Contains(" InnerException " + Environment.NewLine + "inner", text);

            Assert.Equal(1, GeneralUtilities.ToInt32(true));
            Assert.Equal(0, GeneralUtilities.ToInt32(false));
            Assert.Equal("Smith ", GeneralUtilities.AddTrailingSpace("Smith"));
            Assert.Equal("Smith ", GeneralUtilities.AddTrailingSpace("Smith "));
            Assert.Equal(string.Empty, GeneralUtilities.AddTrailingSpace(null));
            // Start index 1 and length 3 take characters 1 to 3 of "abcdef".
            Assert.Equal("bcd", GeneralUtilities.CropText("abcdef", 1, 3));

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // Content longer than what is saved is written first, so the comparison shows that the
            // save replaces the whole file instead of overwriting only its start.
            File.WriteAllText(path, "<old>longer content</old>");
            GeneralUtilities.SaveXmlToFile(path, new byte[] { 60, 97, 47, 62 });
            Assert.Equal("<a/>", File.ReadAllText(path));
        }
#pragma warning restore 618

        [Fact]
        public void GuidAndDateHelpers()
        {
            Guid id = Guid.NewGuid();
            Assert.Equal(id, GeneralUtilities.GetGuidFromString(id.ToString()));
            // Both "0" and text that does not parse give Guid.Empty instead of an exception.
            Assert.Equal(Guid.Empty, GeneralUtilities.GetGuidFromString("0"));
            Assert.Equal(Guid.Empty, GeneralUtilities.GetGuidFromString("not a guid"));

            Assert.True(GeneralUtilities.IsGuidNullorEmpty(null));
            Assert.True(GeneralUtilities.IsGuidNullorEmpty(Guid.Empty));
            Assert.False(GeneralUtilities.IsGuidNullorEmpty(id));

            Assert.Equal(Guid.Empty.ToString(), GeneralUtilities.GetStringFromNullableValue(null));
            Assert.Equal(id.ToString(), GeneralUtilities.GetStringFromNullableValue(id));
            Assert.Equal(string.Empty, GeneralUtilities.GetUtcDateStringFromNullableValue(null));
            // The time of day is dropped; only the year, month and day are kept, separated by
            // slashes.
            Assert.Equal("2024/02/29", GeneralUtilities.GetUtcDateStringFromNullableValue(new DateTime(2024, 2, 29, 17, 5, 0)));
        }

        [Fact]
        public void GetDefaultBrowserPathReadsTheHtmlfileOpenCommand()
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"htmlfile\shell\open\command"))
            {
                // Sets the key's default value; the expected path is the first quoted token, with
                // the quotes and the arguments after it removed.
                key.SetValue(null, "\"/usr/bin/browser\" -- \"%1\"");
            }

            Assert.Equal("/usr/bin/browser", GeneralUtilities.GetDefaultBrowserPath());
        }

        [Fact]
        public void DefaultPrinterNameIsTheCupsDefault()
        {
            // .ci/run adds LeapPrinterA and LeapPrinterB, and makes LeapPrinterB the default.
            Assert.Equal("LeapPrinterB", PrintingUtilities.DefaultPrinterName);
        }
    }
}
