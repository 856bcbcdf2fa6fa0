/*
 * Receives a download from Константа-К5 over its USB CP2101 cable exactly as ConnectorVD1 does
 * from Константа-ВД1 (same USB identifiers, port settings, progress and end); only the gauge built
 * from the bytes and the expected size worked out from the header differ.
 */
using System.Collections;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class ConnectorK5 : ConnectorVD1
    {
        protected override GaugeBasic ReceivedGauge(ArrayList buf) {
            return new GaugeK5(buf);
        }

        /// <summary>
        /// The header holds the number of readings, then the number of groups. Four header bytes,
        /// a two-byte length per group, two bytes per reading and the two-byte end marker:
        /// 5 readings in 2 groups give 4 + 4 + 10 + 2 = 20 bytes.
        /// </summary>
        protected override int ExpectedLength(int readingsQty, int groupQty) {
            return readingsQty * 2 + groupQty * 2 + 6;
        }

        public override GaugeTypes GetGaugeType() {
            return GaugeTypes.Константа_К5;
        }
    }
}
