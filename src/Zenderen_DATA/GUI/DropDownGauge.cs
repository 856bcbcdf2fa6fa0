/*
 * A menu item that holds one gauge type and, when clicked, hands that type to the launcher
 * delegate given at construction.
 */
using System;
using System.Windows.Forms;
using Zenderen.Gauges;
using Zenderen.ArchiveSerialization;
using Zenderen.Zenderen_DATA.Reports;

namespace Zenderen.Zenderen_DATA.GUI
{
    class DropDownGauge:ToolStripMenuItem
    {
        private FormMain.ConnectorLauncherDelegate launcher;
        private GaugeTypes type;

        public DropDownGauge(GaugeTypes type, FormMain.ConnectorLauncherDelegate launcher, string text)
        {
            Text = text;
            this.type = type;
            Click += new EventHandler(DropDownGauge_Click);
            this.launcher = launcher;
        }

        private void DropDownGauge_Click(object sender, EventArgs e)
        {
            // The launcher must be non-null, since it is invoked here without a check.
            launcher(GetGaugeType());
        }

        public GaugeTypes GetGaugeType()
        {
            return type;
        }
    }
}
