/*
 * Checks that gauges survive a save and a reopen through the MFC archive classes, and that bad
 * files are refused. Save and Open repeat the main window's calls in order: the base section, the
 * Is1SN section, then the two extended sections. Open picks the gauge class from the file
 * extension and accepts files that end before the extended sections. Downloaded builds each gauge
 * from a recorded datagram, and the round-trip test edits marks, a value, the comment and the date
 * before saving. The other tests corrupt, truncate or mislabel a saved file, or test the archive's
 * string lengths and its end-of-stream handling.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using Xunit;
using Zenderen.ArchiveSerialization;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Tests
{
    public class FileTests
    {
        /// <summary>The calls FormMain.Save makes.</summary>
        internal static byte[] Save(GaugeBasic gauge)
        {
            MemoryStream stream = new MemoryStream();
            MFCArchiveWriter archiveWriter = new MFCArchiveWriter(stream);
            // The four sections go into one stream in this order, and Open reads them back in the
            // same order.
            gauge.WriteMfcArchive(archiveWriter);
            gauge.WriteMfcArchiveIs1SN(archiveWriter);
            gauge.WriteMfcArchiveExtended(archiveWriter);
            gauge.WriteMfcArchiveExtended2(archiveWriter);
            return stream.ToArray();
        }

        /// <summary>The calls FormMain's Open makes for a file of that extension.</summary>
        internal static GaugeBasic Open(byte[] file, string extension)
        {
            MemoryStream stream = new MemoryStream(file);
            MFCArchiveReader archive = new MFCArchiveReader(stream);
            // An extension with no gauge type gives a value outside GaugeTypes, which falls to the
            // default case and throws ArgumentException.
            GaugeTypes gaugeType = GaugeTypesStrings.GetTypeOfExtension(extension);
            GaugeBasic gauge;
            switch (gaugeType)
            {
                case GaugeTypes.Булат_1М: gauge = new GaugeBulat1M(archive, gaugeType); break;
                case GaugeTypes.Булат_1S:
                    gauge = new GaugeBulat1S(archive, gaugeType);
                    // A Булат-1S file is first read as GaugeBulat1S to get its Is1SN flag. Zero
                    // keeps that gauge; any other value rewinds the stream and reads the whole
                    // file again as GaugeBulat1SN, still under the Булат_1S type.
                    if (gauge.ReadMfcArchiveIs1SN(archive) == 0) break;
                    stream.Position = 0;
                    gauge = new GaugeBulat1SN(archive, GaugeTypes.Булат_1S);
                    break;
                case GaugeTypes.Булат_2: gauge = new GaugeBulat2(archive, gaugeType); break;
                case GaugeTypes.Булат_5: gauge = new GaugeBulat5(archive, gaugeType); break;
                case GaugeTypes.Константа_ВД1: gauge = new GaugeVD1(archive, gaugeType); break;
                case GaugeTypes.Константа_К5: gauge = new GaugeK5(archive, gaugeType); break;
                case GaugeTypes.Константа_Т: gauge = new GaugeKT(archive, gaugeType); break;
                default: throw new ArgumentException();
            }
            // Only a gauge still of class GaugeBulat1S has read its Is1SN section already; every
            // other gauge reads it here, a re-read GaugeBulat1SN included.
            if (gauge.GetType() != typeof(GaugeBulat1S))
                gauge.ReadMfcArchiveIs1SN(archive);
            // Files that end before the extended sections still open: an EndOfStreamException from
            // either read is dropped, and those parts stay as the constructor left them.
            try
            {
                gauge.ReadMfcArchiveExtended(archive);
                gauge.ReadMfcArchiveExtended2(archive);
            }
            catch (EndOfStreamException)
            {
            }
            return gauge;
        }

        static GaugeBasic Downloaded(string name)
        {
            switch (name)
            {
                // Булат-1М's datagram is read from its fifth byte, as in WrongChecksumIsRefused;
                // 1SN is built from the Булат-2 recording, and any other name, KT included, gives
                // GaugeKT.
                case "1M": return new GaugeBulat1M(Datagrams.Load("bulat1m", 4));
                case "1M10": return new GaugeBulat1M10(Datagrams.Load("bulat1m10"));
                case "1S": return new GaugeBulat1S(Datagrams.Load("bulat1s"));
                case "1SN": return new GaugeBulat1SN(Datagrams.Load("bulat2"));
                case "2": return new GaugeBulat2(Datagrams.Load("bulat2"));
                case "5": return new GaugeBulat5(Datagrams.Load("bulat5"));
                case "VD1": return new GaugeVD1(Datagrams.Load("vd1"));
                case "K5": return new GaugeK5(Datagrams.Load("k5"));
                default: return new GaugeKT(Datagrams.Load("kt"));
            }
        }

        [Theory]
        [InlineData("1M"), InlineData("1M10"), InlineData("1S"), InlineData("1SN"), InlineData("2"), InlineData("5"),
         InlineData("VD1"), InlineData("K5"), InlineData("KT")]
        public void SavedGaugeOpensWithItsGroupsMarksCommentAndDate(string name)
        {
            GaugeBasic gauge = Downloaded(name);
            DataTable points = gauge.GetGroup(0).GetPointsTable();
            // Group 0 needs at least two points: row 0 is deactivated and row 1 gets an edited
            // final value, so both marks and edits must survive the round trip.
            points.Rows[0]["isActive"] = false;
            points.Rows[1]["final"] = 7.5f;
            points.Rows[1]["isEdited"] = true;
            gauge.comment = "Участок №2";
            gauge.SetDate(new DateTime(2026, 3, 14));

            GaugeBasic opened = Open(Save(gauge), GaugeTypesStrings.GetFileExtension(gauge.GetGaugeType(), false));

            // Булат-1М/10 is written under Булат-1М's type code and opens as a Булат-1М.
            Assert.Equal(name == "1M10" ? typeof(GaugeBulat1M) : gauge.GetType(), opened.GetType());
            Assert.Equal("Участок №2", opened.comment);
            Assert.Equal(new DateTime(2026, 3, 14), opened.GetDate());
            Assert.Equal(gauge.GetGroupNum(), opened.GetGroupNum());
            for (int g = 0; g < gauge.GetGroupNum(); g++)
            {
                DataTable before = gauge.GetGroup(g).GetPointsTable(), after = opened.GetGroup(g).GetPointsTable();
                Assert.Equal(before.Rows.Count, after.Rows.Count);
                // Each point is compared on five columns, and each groups-table row on all its
                // values.
                for (int i = 0; i < before.Rows.Count; i++)
                    foreach (string column in new string[] { "raw", "formatted", "final", "isActive", "isEdited" })
                        Assert.Equal(before.Rows[i][column], after.Rows[i][column]);
            }
            DataTable groupsBefore = gauge.GetGroupsTable(), groupsAfter = opened.GetGroupsTable();
            for (int i = 0; i < groupsBefore.Rows.Count; i++)
                Assert.Equal(groupsBefore.Rows[i].ItemArray, groupsAfter.Rows[i].ItemArray);
        }

        [Fact]
        public void FileWithoutExtendedSectionsOpensWithAllPointsActive()
        {
            MemoryStream stream = new MemoryStream();
            GaugeBasic gauge = new GaugeBulat2(Datagrams.Load("bulat2"));
            gauge.GetGroup(0).GetPointsTable().Rows[0]["isActive"] = false;
            gauge.WriteMfcArchive(new MFCArchiveWriter(stream));
            // Only the first two sections are written, each through its own writer on the same
            // stream, so Open reaches the end in ReadMfcArchiveExtended and keeps the gauge.
            gauge.WriteMfcArchiveIs1SN(new MFCArchiveWriter(stream));

            GaugeBasic opened = Open(stream.ToArray(), "b2");

            Assert.Equal(2, opened.GetGroupNum());
            // Row 0 was deactivated before saving but opens active, so the first two sections do
            // not keep the active mark.
            Assert.True((bool)opened.GetGroup(0).GetPointsTable().Rows[0]["isActive"]);
        }

        [Fact]
        public void TypeCodeNotMatchingTheExtensionIsRefused()
        {
            byte[] file = Save(new GaugeBulat2(Datagrams.Load("bulat2")));
            // A Булат-2 file opened under the Булат-5 extension goes to GaugeBulat5, which refuses
            // its type code; Contains is used because ToString adds the type name.
            GaugeException e = Assert.Throws<GaugeException>(() => Open(file, "b5"));
            Assert.Contains(strings_Gauges.WrongReadFileExtensionException, e.ToString());
        }

        [Theory]
        [InlineData(0), InlineData(121)]
        public void CorruptGroupCountIsRefused(int groupCount)
        {
            byte[] file = Save(new GaugeBulat2(Datagrams.Load("bulat2")));
            // The test expects the group count at byte 65, stored as a 4-byte integer in
            // BitConverter's byte order; the reader must refuse both 0 and 121.
            int offset = 4 + 60 + 1;
            BitConverter.GetBytes(groupCount).CopyTo(file, offset);
            GaugeException e = Assert.Throws<GaugeException>(() => Open(file, "b2"));
            Assert.Contains(strings_Gauges.DataFileCorruptedException, e.ToString());
        }

        [Fact]
        public void TruncatedFileIsRefused()
        {
            byte[] file = Save(new GaugeBulat2(Datagrams.Load("bulat2")));
            // The cut at 600 bytes must fall inside the sections read before Open's try block; a
            // cut inside the extended sections would only raise EndOfStreamException, which Open
            // drops.
            Array.Resize(ref file, 600);
            Assert.Throws<GaugeException>(() => Open(file, "b2"));
        }

        [Fact]
        public void UnknownExtensionHasNoGaugeType()
        {
            // GetTypeOfExtension does not throw on an unknown extension; it returns a number that
            // names no member, and it accepts "KT" in capitals.
            Assert.False(Enum.IsDefined(typeof(GaugeTypes), GaugeTypesStrings.GetTypeOfExtension("txt")));
            Assert.Equal(GaugeTypes.Константа_Т, GaugeTypesStrings.GetTypeOfExtension("KT"));
        }

        [Theory]
        [InlineData(3), InlineData(300), InlineData(70000)]
        public void StringLengthFormsReadBack(int length)
        {
            string text = new string('ж', length);
            MemoryStream stream = new MemoryStream();
            new MFCArchiveWriter(stream).Write(text);
            byte[] bytes = stream.ToArray();
            // The length prefix is 1 byte below 0xFF, 3 below 0xFFFF and 7 otherwise, so 3, 300
            // and 70000 characters give 4, 303 and 70007 bytes. The arithmetic holds only because
            // each 'ж' is written as one byte, as the last-byte check confirms.
            Assert.Equal(length < 0xFF ? 1 : length < 0xFFFF ? 3 : 7, bytes.Length - length);
            Assert.Equal(0xE6, bytes[bytes.Length - 1]);

            string read;
            new MFCArchiveReader(new MemoryStream(bytes)).Read(out read);
            Assert.Equal(text, read);
        }

        [Fact]
        public void ReadingPastTheEndThrowsEndOfStream()
        {
            MFCArchiveReader reader = new MFCArchiveReader(new MemoryStream(new byte[] { 1, 2, 3 }));
            byte[] buf;
            // Asking for 4 bytes from a 3-byte stream must throw EndOfStreamException, the
            // exception Open relies on to accept files without extended sections.
            Assert.Throws<EndOfStreamException>(() => reader.Read(out buf, 4));
        }
    }
}
