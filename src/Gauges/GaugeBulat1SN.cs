/*
 * Bulat-1SN gauge that reuses all of GaugeBulat2's datagram and archive reading and changes only
 * its type tag and how it writes itself to an archive.
 */
using System.Collections;
using System.Windows.Forms;
using Zenderen.ArchiveSerialization;

namespace Zenderen.Gauges
{
    public class GaugeBulat1SN : GaugeBulat2
    {
        public GaugeBulat1SN(ArrayList buf) : base(buf)
        {
            gaugeType = GaugeTypes.Булат_1SN;
        }

        public GaugeBulat1SN(MFCArchiveReader archiveReader, GaugeTypes typeFromFileExtension)
            : base(archiveReader, typeFromFileExtension)
        {
            gaugeType = GaugeTypes.Булат_1SN;
        }

        public override void WriteMfcArchive(MFCArchiveWriter archiveWriter)
        {
            // The base writer is made to see the Булат_1S type, and 1SN is restored afterwards; if
            // the base write throws, the tag stays Булат_1S.
            gaugeType = GaugeTypes.Булат_1S;
            base.WriteMfcArchive(archiveWriter);
            gaugeType = GaugeTypes.Булат_1SN;
        }

        public override void WriteMfcArchiveIs1SN(MFCArchiveWriter archiveWriter)
        {
            // Writes the integer 1 as the 1SN marker.
            archiveWriter.Write(1);
        }
    }
}
