/*
 * Shows the count, mean, min, max, range, sample standard deviation and coefficient of variation
 * of a group's active points in a read-only grid of text, value and unit. The seven rows are fixed
 * ReportSingleParameter objects bound through a BindingSource. RefreshTable overwrites their
 * values and resets the binding, and GetStatParams copies the current values out for a report, so
 * it reflects the last RefreshTable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Zenderen.Gauges;
using Zenderen.Zenderen_DATA.Reports;

namespace Zenderen.Zenderen_DATA.GUI
{
    /// <summary>
    /// Таблица статистики по активным точкам группы
    /// </summary>
    class StatBox : ToolEditGrid
    {
        /// <summary>
        /// The order is fixed: indexes 0 to 6 match the figures array in RefreshTable and the
        /// properties of StatParameters.
        /// </summary>
        private ReportSingleParameter[] stats;
        private BindingSource bs;

        public StatBox(string unit)
            : base()
        {
            ReadOnly = true;
            stats = new ReportSingleParameter[] {
                new ReportSingleParameter(strings_GUI.Readings, "", ""),
                new ReportSingleParameter(strings_GUI.Mean, "", unit),
                new ReportSingleParameter(strings_GUI.Min, "", unit),
                new ReportSingleParameter(strings_GUI.Max, "", unit),
                new ReportSingleParameter(strings_GUI.Range, "", unit),
                new ReportSingleParameter(strings_GUI.StandartDeviation, "", unit),
                new ReportSingleParameter(strings_GUI.CoefOfVariation, "", "%")};
            bs = new BindingSource();
            bs.DataSource = stats;
            DataSource = bs;
            // The columns bind by name to the text, val and unit members of ReportSingleParameter.
            AddColumn("text", strings_GUI.Statistics, DataGridViewAutoSizeColumnMode.AllCells).DefaultCellStyle.Alignment
                = DataGridViewContentAlignment.MiddleLeft;
            AddColumn("val", "", DataGridViewAutoSizeColumnMode.AllCells);
            AddColumn("unit", "", DataGridViewAutoSizeColumnMode.Fill).DefaultCellStyle.Alignment
                = DataGridViewContentAlignment.MiddleLeft;
        }

        private DataGridViewColumn AddColumn(string name, string header, DataGridViewAutoSizeColumnMode sizeMode)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = name;
            column.HeaderText = header;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.AutoSizeMode = sizeMode;
            Columns.Add(column);
            return column;
        }

        /// <summary>
        /// Пересчитывает статистику по итоговым значениям активных точек группы
        /// </summary>
        public void RefreshTable(GaugeBasic.Group group)
        {
            List<double> values = new List<double>();
            foreach (DataRow point in group.GetPointsTable().Rows)
                if ((bool)point["isActive"]) values.Add((float)point["final"]);
            int n = values.Count;
            double sum = 0, sumSq = 0, min = double.PositiveInfinity, max = double.NegativeInfinity;
            foreach (double x in values)
            {
                sum += x;
                min = Math.Min(min, x);
                max = Math.Max(max, x);
            }
            // With no active points n is 0, so the mean is NaN and min and max stay infinite; all
            // such figures are shown blank below.
            double mean = sum / n;
            foreach (double x in values) sumSq += (x - mean) * (x - mean);
            // Divides by n - 1: for values 2 and 4 the mean is 3 and sumSq is 2, so sd is the
            // square root of 2, about 1.414; a single point gives 0/0, which is NaN, and a blank
            // cell.
            double sd = Math.Sqrt(sumSq / (n - 1)); // выборочное
            // The coefficient of variation is in percent; a zero mean gives an infinite or NaN
            // result, which is blanked.
            double[] figures = new double[] { n, mean, min, max, max - min, sd, sd / mean * 100 };

            // The count is shown even when it is 0.
            stats[0].val = n.ToString();
            for (int i = 1; i < figures.Length; i++)
            {
                bool defined = !double.IsNaN(figures[i]) && !double.IsInfinity(figures[i]);
                stats[i].val = defined ? ((float)figures[i]).ToString(group.GetFormat()) : ""; // как float, без шума расширения до double
            }
            // The array elements are changed in place, so the grid sees the new values only after
            // ResetBindings.
            bs.ResetBindings(false);
            AutoResizeColumn(0); // под Mono AllCells сам не пересчитывает ширину
            AutoResizeColumn(1);
        }

        /// <summary>
        /// Статистика для отчета
        /// </summary>
        public StatParameters GetStatParams()
        {
            return new StatParameters(stats);
        }
    }

    /// <summary>
    /// Строка статистики для отчета
    /// </summary>
    public class StatParameters
    {
        string[] vals;

        public StatParameters(ReportSingleParameter[] stats)
        {
            // Copies the strings into a new array, so later refreshes of the box do not change a
            // StatParameters that was already built.
            vals = Array.ConvertAll(stats, delegate(ReportSingleParameter s) { return s.val; });
        }

        /// <summary>
        /// The indexes follow the row order of StatBox.stats.
        /// </summary>
        public string readings { get { return vals[0]; } }
        public string mean { get { return vals[1]; } }
        public string min { get { return vals[2]; } }
        public string max { get { return vals[3]; } }
        public string range { get { return vals[4]; } }
        public string standardDeviation { get { return vals[5]; } }
        public string coefOfVariation { get { return vals[6]; } }
    }
}
