/*
 * Checks that Props saves its Fields to an XML file and loads them back. It covers a full
 * write-then-read round trip, a read with no file present, and a read of a file with the wrong
 * root element. Each test gets fresh Props instances aimed at its own uniquely named temp file, so
 * the tests share no state and can run in any order.
 */
using System;
using System.IO;
using Xunit;

namespace SolsaDex.Tests
{
    public class PropsTests : IDisposable
    {
        // XMLFileName defaults to a Windows path under Documents; each test points it at its own file.
        readonly string path = Path.Combine(Path.GetTempPath(), "RBGD_Settings_" + Guid.NewGuid().ToString("N") + ".xml");

        /// <summary>
        /// xUnit calls Dispose after each test. File.Delete does nothing when the file was never
        /// written, as happens in the no-file test.
        /// </summary>
        public void Dispose()
        {
            File.Delete(path);
        }

        Props NewProps()
        {
            Props props = new Props();
            // This must be set before any ReadXml or WriteXml call, or the default path would be
            // used.
            props.Fields.XMLFileName = path;
            return props;
        }

        [Fact]
        public void WriteXml_then_ReadXml_of_a_new_Props_gives_back_what_MainWindow_stores()
        {
            Props written = NewProps();
            written.Fields.STATUSRUNAPP = 1;
            written.Fields.STATUSRUS = 1;
            written.Fields.STATUSBACKUPSA = 2;
            written.Fields.STATUSBACKUPLVL = 1;
            written.Fields.STATUSBACKUPOTHR = 2;
            written.Fields.PATHGAME = @"D:\Games\Game";
            written.Fields.PATHDISK = "D:";
            written.Fields.VERSIONRUS = 7.5;
            written.Fields.VERSIONAPP = 2;
            written.WriteXml();

            // A second, separate instance ensures the asserted values come from the file, not from
            // memory.
            Props read = NewProps();
            read.ReadXml();

            Assert.Equal(1, read.Fields.STATUSRUNAPP);
            Assert.Equal(1, read.Fields.STATUSRUS);
            Assert.Equal(2, read.Fields.STATUSBACKUPSA);
            Assert.Equal(1, read.Fields.STATUSBACKUPLVL);
            Assert.Equal(2, read.Fields.STATUSBACKUPOTHR);
            Assert.Equal(@"D:\Games\Game", read.Fields.PATHGAME);
            Assert.Equal("D:", read.Fields.PATHDISK);
            Assert.Equal(7.5, read.Fields.VERSIONRUS);
            Assert.Equal(2, read.Fields.VERSIONAPP);
            Assert.Equal(path, read.Fields.XMLFileName);
        }

        [Fact]
        public void ReadXml_with_no_file_keeps_the_defaults()
        {
            Props props = NewProps();
            props.ReadXml();

            Assert.Equal(0, props.Fields.STATUSRUS);
            Assert.Equal("", props.Fields.PATHGAME);
            Assert.Equal(0, props.Fields.VERSIONRUS);
            // VERSIONAPP defaults to 1.9 rather than zero, so this shows the defaults were kept,
            // not cleared.
            Assert.Equal(1.9, props.Fields.VERSIONAPP);
            // Reading a missing file must not create it.
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void ReadXml_of_a_file_whose_root_is_not_PropsFields_throws()
        {
            // The root element is Settings rather than PropsFields, so reading fails and the
            // exception reaches the caller.
            File.WriteAllText(path, "<?xml version=\"1.0\"?><Settings><PATHGAME>C:\\Game</PATHGAME></Settings>");

            Assert.Throws<InvalidOperationException>(() => NewProps().ReadXml());
        }
    }
}
