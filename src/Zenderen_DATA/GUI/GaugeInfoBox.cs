/*
 * Shows a gauge's name, file path and reading date as a borderless two-column list, with captions
 * on the left and values on the right.
 */
using System;
using System.Windows.Forms;

namespace Zenderen.Zenderen_DATA.GUI
{
    /// <summary>
    /// Сведения о датчике: тип, файл и дата считывания
    /// </summary>
    class GaugeInfoBox : ListView
    {
        public GaugeInfoBox(string gaugeName, string fileName, string date)
        {
            InitializeComponent();
            Items.Add(new ListViewItem(new string[] { strings_GUI.GaugeName, gaugeName }));
            Items.Add(new ListViewItem(new string[] { strings_GUI.FilePath, fileName }));
            Items.Add(new ListViewItem(new string[] { strings_GUI.ReadingDate, date }));
            // Runs after the rows are added, so the widths fit the texts.
            AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        private void InitializeComponent()
        {
            Dock = DockStyle.Fill;
            View = View.Details;
            HeaderStyle = ColumnHeaderStyle.None;
            FullRowSelect = true;
            BorderStyle = BorderStyle.None;
            Columns.Add("");
            Columns.Add("");
        }
    }
}
