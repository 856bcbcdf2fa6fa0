/*
 * Wraps ZedGraph controls that plot a list of readings against their 1-based position, one as
 * black points and one as a filled step line. The abstract base keeps the number format passed to
 * FillChart. The Y axis labels and the hover text both use that format, so FillChart must run
 * before the tooltips show the readings' precision. Each subclass sets up an untitled pane with a
 * hidden legend in its constructor and rebuilds its curve from scratch on every FillChart call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;
using System.Drawing;

namespace Zenderen.Zenderen_DATA.GUI 
{
    public abstract class ZedCharts : ZedGraphControl {

        /// <summary>
        /// Set by FillChart and read by both tooltip formatters.
        /// </summary>
        protected string format = "";

        public ZedCharts(string valueTitle) {
        }

        /// <summary>
        /// Shows X as a whole number and Y in the chart's format; e.g. with format "0.00" the point
        /// (3, 1.5) shows "X: 3" over "Y: 1.50".
        /// </summary>
        protected String YFormatter(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt) {
            PointPair pt = curve[iPt];
            string label = string.Format("X: {0:0.}\nY: {1:" + format + "}", pt.X, pt.Y);
            return label;
        }

        /// <summary>
        /// Swaps the roles of YFormatter: X takes the shared format and Y is shown as a whole
        /// number.
        /// </summary>
        protected String XFormatter(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt) {
            PointPair pt = curve[iPt];
            string label = string.Format("X: {0:" + format + "}\nY: {1:0.}", pt.X, pt.Y);
            return label;
        }

        /// <summary>
        /// Takes the readings and a .NET number format and replaces whatever the chart showed
        /// before.
        /// </summary>
        public abstract void FillChart(List<float> points, string format);
        }

    public class ZedPointChart : ZedCharts {

        public ZedPointChart(string valueTitle)
            : base(valueTitle)
        {

            GraphPane myPane = GraphPane;

            this.BorderStyle = BorderStyle.None;
            this.Size = new Size(600, 300);

            myPane.Title.IsVisible = false;
            myPane.XAxis.Title.IsVisible = false;
            // An ordinal X axis places points by their order, which agrees with the X values 1, 2,
            // 3 that FillChart assigns.
            myPane.XAxis.Type = AxisType.Ordinal;
            myPane.XAxis.Scale.Format = "0.";
            myPane.XAxis.Scale.MajorStep = 2.0;
            myPane.XAxis.Scale.MinorStep = 1.0;
            myPane.XAxis.Scale.BaseTic = 2.0;

            myPane.YAxis.Title.Text = valueTitle;

            myPane.Legend.IsVisible = false;

            myPane.Border = new ZedGraph.Border(false, Color.Black, 1.0f);

            this.PointValueEvent += new ZedGraphControl.PointValueHandler(YFormatter);
        }

        public override void FillChart(List<float> points, string format)
        {
            GraphPane myPane = GraphPane;
            // Clearing curves and graph objects first makes repeated calls replace the plotted
            // data instead of adding to it.
            myPane.CurveList.Clear();
            myPane.GraphObjList.Clear();

            this.format = format;

            // The same format drives the axis labels and, through the field set above, the
            // tooltips.
            myPane.YAxis.Scale.Format = format;

            PointPairList list = new PointPairList();

            for (int i = 0; i < points.Count; i++)
            {
                // X is i + 1, so readings [1.2, 1.5] become points (1, 1.2) and (2, 1.5).
                list.Add(i + 1, (double)points[i]);
            }

            myPane.CurveList.Clear();
            LineItem curve = myPane.AddCurve("My Curve", list, Color.Black, SymbolType.Circle);

            // Fills the circle symbols solid black.
            curve.Symbol.Fill = new Fill(Color.Black);
            // AxisChange rescales the axes to the new data and Invalidate repaints. Without them
            // the old scale and picture would remain.
            this.AxisChange();
            this.Invalidate();
        }
    }

    public class ZedStepChart : ZedCharts {

        public ZedStepChart(string valueTitle)
            : base(valueTitle)
        {
            GraphPane myPane = GraphPane;

            this.BorderStyle = BorderStyle.None;
            this.Size = new Size(600, 300);

            myPane.Title.IsVisible = false;
            myPane.XAxis.Title.IsVisible = false;
            myPane.XAxis.Type = AxisType.Ordinal;
            myPane.XAxis.Scale.Format = "0.";
            myPane.XAxis.Scale.MajorStep = 2.0;
            myPane.XAxis.Scale.MinorStep = 1.0;
            myPane.XAxis.Scale.BaseTic = 2.0;

            myPane.YAxis.Title.Text = valueTitle;

            myPane.Legend.IsVisible = false;

            myPane.Border = new ZedGraph.Border(false, Color.Black, 1.0f);

            this.PointValueEvent += new ZedGraphControl.PointValueHandler(YFormatter);
        } 

        public override void FillChart(List<float> points, string format) {
            GraphPane myPane = GraphPane;
            myPane.CurveList.Clear();
            myPane.GraphObjList.Clear();

            this.format = format;
            
            myPane.YAxis.Scale.Format = format;

            PointPairList list = new PointPairList();

            for (int i = 0; i < points.Count; i++) {
                list.Add(i + 1, (double)(points[i]));
            }

            myPane.CurveList.Clear();
            // No symbol type is passed; the shape of the line comes from StepType below.
            LineItem curve = myPane.AddCurve("Step", list, Color.Black);
            curve.Symbol.Fill = new Fill(Color.Black);
            // Shades the area under the step line in light gray.
            curve.Line.Fill = new Fill(Color.LightGray);
            // ForwardSegment holds each value flat until the next reading's X, giving one step per
            // reading.
            curve.Line.StepType = StepType.ForwardSegment;

            this.AxisChange();
            this.Invalidate();
        }
    }
}
