/*
 * Tab page with a white background that hosts one ZedCharts control, keeps it centred horizontally
 * 10 px from the top, and feeds it the "final" values of active rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace Zenderen.Zenderen_DATA.GUI
{
    class ChartBox : TabPage
    {
        private ZedCharts chart;

        public ChartBox(ZedCharts chart, string title)
        {
            this.chart = chart;
            Controls.Add(chart);
            Resize += new EventHandler(ChartBox_Resize);

            this.Text = title;
            BackColor = Color.White;
            AutoScroll = true; 
        }

        private void ChartBox_Resize(object sender, System.EventArgs e)
        {
            int x;
            // A chart 600 wide in an 800 wide tab gets x = 100. A chart as wide as the tab or
            // wider sits at x = 0, and AutoScroll lets the user scroll to the rest.
            if (chart.Size.Width < this.Width)
            {
                x = (this.Width - chart.Size.Width) / 2;
                chart.Location = new System.Drawing.Point(x, 10);
            }
            else chart.Location = new System.Drawing.Point(0, 10);
        }

        /// <summary>
        /// Rows are plotted in table order, skipping those with isActive false. "final" must hold a
        /// boxed float, or the cast throws.
        /// </summary>
        public void FillChart(DataTable pointsTable, string format)
        {
            List<float> points = new List<float>();
            for (int i = 0; i < pointsTable.Rows.Count; i++)
                if ((bool)pointsTable.Rows[i]["isActive"])
                {
                    points.Add((float)pointsTable.Rows[i]["final"]);
                }
            chart.FillChart(points, format);
        }

        public Image GetImage()
        {
            return chart.GetImage();
        }
    }
}
