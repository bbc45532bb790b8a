/*
 * Tests that XmlHelper serializes objects to compact XML and reads them back from a string, UTF-8
 * bytes or a file. They also check that bytes which are not XML raise a typed exception carrying
 * the input.
 */
using System;
using System.IO;
using Xunit;

namespace Leap.Timesheet.Common.Tests
{
    public class XmlHelperTests
    {
        public class Entry
        {
            public string Client { get; set; }
            public decimal Hours { get; set; }
        }

        [Fact]
        public void RoundTripsThroughStringBytesAndFile()
        {
            Entry entry = new Entry { Client = "Smith & Co", Hours = 7.5m };

            string xml = XmlHelper.Serialize(entry);
            // The expected text has no XML declaration and no namespace attributes, the ampersand
            // is escaped, and the decimal is written as 7.5.
            Assert.Equal("<Entry><Client>Smith &amp; Co</Client><Hours>7.5</Hours></Entry>", xml);
            Assert.Equal("Smith & Co", XmlHelper.Deserialize<Entry>(xml).Client);

            byte[] bytes = XmlHelper.StringToUTF8ByteArray(xml);
            Assert.Equal(xml, XmlHelper.UTF8ByteArrayToString(bytes));
            Assert.Equal(7.5m, XmlHelper.Deserialize<Entry>(bytes).Hours);

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // Saving a longer document first and then a shorter one to the same path checks that
            // the second save leaves no leftover tail that would break the read below.
            XmlHelper.Serialize(new Entry { Client = "a much longer client name" }, path);
            XmlHelper.Serialize(entry, path);
            Assert.Equal("Smith & Co", XmlHelper.GetXmlConfiguration<Entry>(path).Client);
        }

        [Fact]
        public void BytesThatAreNotXmlRaiseXmlDeserializationException()
        {
            byte[] buffer = { 1, 2, 3 };

            XmlDeserializationException error = Assert.Throws<XmlDeserializationException>(() => XmlHelper.Deserialize<Entry>(buffer));

            // The exception holds the same buffer instance, not a copy, together with the
            // requested target type.
            Assert.Same(buffer, error.Buffer);
            Assert.Equal(typeof(Entry), error.TargetType);
        }
    }
}
