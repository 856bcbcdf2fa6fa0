/*
 * Receives a download from Булат-5 exactly as ConnectorBulat2 does from Булат-2 (same port
 * settings, length header, progress and end); only the gauge built from the bytes differs.
 */
using System.Collections;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class ConnectorBulat5 : ConnectorBulat2
    {
        protected override GaugeBasic ReceivedGauge(ArrayList buf)
        {
            return new GaugeBulat5(buf);
        }

        public override GaugeTypes GetGaugeType()
        {
            return GaugeTypes.Булат_5;
        }
    }
}
