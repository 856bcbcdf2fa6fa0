/*
 * Draws a histogram of float samples on a ZedGraph control. The constructor sets up the pane:
 * ordinal X axis, hidden title and legend, touching bars and a point-value text handler. FillChart
 * clears earlier curves and text, then shows a message if fewer than four samples are given.
 * Otherwise it sorts them and splits min..max into about sqrt(N) equal bins. It counts samples per
 * bin and labels each bar with its midpoint.
 */
using System;
using ZedGraph;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Zenderen.Zenderen_DATA.GUI
{
    public class ZedHist : ZedCharts
    {
        #region ctor
        /// <summary>
        /// Инициирует содержимое графика
        /// </summary>
        /// <param name="valueTitle">Подпись оси абсцисс с обозначением содержимого градуировочной таблицы</param>
        public ZedHist(String valueTitle)
            : base(valueTitle)
        {

            // get a reference to the GraphPane
            GraphPane myPane= GraphPane;


            // Make Pane invisible

            BorderStyle = BorderStyle.None;

            // Make Pane smaller

            Size = new Size(600, 300);

            // Set the Titles
            myPane.Title.IsVisible = false;
            // An ordinal axis places bars at successive positions, so the TextLabels set in
            // FillChart name them.
            myPane.XAxis.Type = AxisType.Ordinal;
            myPane.XAxis.Title.Text = valueTitle;
            myPane.YAxis.Title.Text = strings_GUI.Frequency;
            myPane.Legend.IsVisible = false;
            myPane.Border = new ZedGraph.Border(false, Color.Black, 1);

            // A zero gap makes neighbouring bars touch, as in a histogram.
            myPane.BarSettings.MinClusterGap = 0.0f;

            // XFormatter supplies the text shown for a point value.
            PointValueEvent+=new ZedGraphControl.PointValueHandler(XFormatter);
        }
        #endregion



        #region FormChartEvents

        /// <summary>
        /// Sorts the caller's list in place, so its order changes.
        /// </summary>
        public override void FillChart(List<float> points, String format)
        {
            GraphPane myPane = GraphPane;

            //подготавливаем графики к рисованию
            myPane.CurveList.Clear();
            myPane.GraphObjList.Clear();

            // форматируем Х-ось
            this.format = format;
            // The format is kept in a field and also applied to the axis scale.
            myPane.XAxis.Scale.Format = format;


            // если выборка слишком мала
            if (points.Count < 4)
            {
                // Centred in pane-fraction coordinates (0.5, 0.5) with the font tripled.
                TextObj tooSmallText = new TextObj(strings_GUI.CoupleSizeTooSmall, 0.5, 0.5, CoordType.PaneFraction, AlignH.Center, AlignV.Center);
                
                tooSmallText.FontSpec.Size *= 3;
                myPane.GraphObjList.Add(tooSmallText);

                Invalidate();
                return;
            }

            //сортируем построчно массив входных данных
            points.Sort();
            
            //количество столбцов гистограммы
            Int32 n = (Int32)(Math.Sqrt(points.Count) + .5);

            //шаг гистограммы
            Double h = (points[points.Count - 1] - points[0]) / n;

            //правые границы интервалов
            Double[] xVal = new Double[n];

            //координаты середин баров
            Double[] lfVal = new Double[n];

            // Example: 10 points from 0 to 9 give n = (int)(3.16+0.5) = 3 and h = 3. The right
            // edges are 3, 6 and 9, and the midpoints are 1.5, 4.5 and 7.5.
            xVal[0] = points[0] + h;
            lfVal[0] = xVal[0] - h / 2.0;

            for (int i = 1; i < n; i++)
            {
                xVal[i] = xVal[i - 1] + h;
                lfVal[i] = xVal[i] - h / 2.0;
            }

            //Частоты попадания в бар.
            Double[] yVal = new Double[n];

            int itr = 0;

            for (int i = 0; i < n; i++)
            {
                // A value equal to a right edge counts in the lower bin. The last bin takes every
                // remaining point, so rounding in xVal cannot drop the maximum.
                while (points[itr] <= xVal[i] || i == n - 1) // последний бар - до максимума включительно
                {
                    yVal[i]++;
                    itr++;
                    if (itr >= points.Count)
                        break;
                }
                // Once all points are used the outer loop ends, and any later bins stay at zero.
                if (itr >= points.Count)
                    break;
            }

            String[] labelsXAxis = new String[n];

            for (int i = 0; i < n; i++)
            {
                // Labels always use two decimals, whatever format was passed in.
                labelsXAxis[i] = lfVal[i].ToString("0.00");
            }

            myPane.AddBar("Гистограмма", lfVal, yVal, Color.Gray);
            myPane.XAxis.Scale.TextLabels = labelsXAxis;
            // AxisChange recomputes the scales for the new bars before Invalidate redraws.
            AxisChange();
            Invalidate();
        }
        #endregion

    }
}
