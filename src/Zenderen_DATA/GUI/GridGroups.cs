/*
 * A read-only grid with single full-row selection that shows a gauge's group list. LoadData binds
 * GetGroupsTable through a BindingSource and builds its own text columns, because column
 * auto-generation is turned off. After each bind, a handler raises every column's MinimumWidth to
 * its widest measured cell text plus the horizontal cell padding.
 */
using System;
using System.Windows.Forms;
using Zenderen.Gauges;
using System.Data;

namespace Zenderen.Zenderen_DATA.GUI
{
    class GridGroups:DataGridView
    {
        public GridGroups()
            : base()
        {
            InitializeComponent();
            // Only ever raises MinimumWidth. Because LoadData creates fresh columns, the widths
            // start over for each gauge. The +2 adds a small margin beyond the padding.
            DataBindingComplete += delegate
            {   // Mono подбирает ширину AllCells без отступов ячеек (Padding), а MinimumWidth соблюдает
                foreach (DataGridViewRow row in Rows)
                    foreach (DataGridViewCell cell in row.Cells)
                        cell.OwningColumn.MinimumWidth = Math.Max(cell.OwningColumn.MinimumWidth,
                            TextRenderer.MeasureText(Convert.ToString(cell.FormattedValue), Font).Width + DefaultCellStyle.Padding.Horizontal + 2);
            };
        }

        public void LoadData(GaugeBasic gauge)
        {
            this.SuspendLayout();
            // Clearing first keeps columns from piling up over repeated loads.
            Columns.Clear();
            BindingSource bs = new BindingSource();
            DataTable dt = gauge.GetGroupsTable();
            bs.DataSource = dt;
            DataSource = bs;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                DataColumn dc = dt.Columns[i];
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.DataPropertyName = dc.ColumnName;
                column.HeaderText = dc.Caption;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                // The groups table has only Int32 columns, so this branch is not taken for it. Its
                // numbers keep the right alignment set in InitializeComponent.
                if(dc.DataType == Type.GetType("System.String"))
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                Columns.Add(column);
            }

            // A trailing Fill column takes up the leftover width so the AllCells columns keep
            // their measured sizes. Its property name matches no table column, so its cells stay
            // blank.
            DataGridViewTextBoxColumn fillingColumn = new DataGridViewTextBoxColumn();
            fillingColumn.DataPropertyName = "dummy";
            fillingColumn.HeaderText = "";
            fillingColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            fillingColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Columns.Add(fillingColumn);

            this.ResumeLayout();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Dock = DockStyle.Fill;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = false;
            AllowUserToResizeColumns = true;
            AllowUserToResizeRows = false;
            TabStop = false;
            RowHeadersVisible = false;
            AllowDrop = false;
            ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            AutoGenerateColumns = false;
            DefaultCellStyle.Padding = new Padding(10, 0, 10, 0);
            BackgroundColor = this.DefaultCellStyle.BackColor;
            BorderStyle = BorderStyle.None;
            this.ResumeLayout();
        }
    }
}
