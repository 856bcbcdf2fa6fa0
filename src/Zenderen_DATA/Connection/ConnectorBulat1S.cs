/*
 * Receives a download from Булат-1S exactly as ConnectorBulat1M does from Булат-1М (2400 baud, no
 * progress, end on two zero bytes), except that every byte is stored from the first one on and a
 * GaugeBulat1S is built. The header opens with a zero boundary, so the first stored zero pair does
 * not end the transfer (at least four stored bytes are required); it ends on the two zero bytes
 * after the points checksum.
 */
using System.Collections;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class ConnectorBulat1S : ConnectorBulat1M
    {
        protected override GaugeBasic ReceivedGauge(ArrayList buf)
        {
            return new GaugeBulat1S(buf);
        }

        protected override int DroppedBytes()
        {
            return 0;
        }

        public override GaugeTypes GetGaugeType()
        {
            return GaugeTypes.Булат_1S;
        }
    }
}
