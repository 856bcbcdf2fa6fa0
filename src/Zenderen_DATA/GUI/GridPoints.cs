using System;
using System.Windows.Forms;
using System.Data;

namespace Zenderen.Zenderen_DATA.GUI
{
    class GridPoints : ToolEditGrid
    {
        /// <summary>
        /// Пользователь исправил значение точки или исключил/включил точку
        /// </summary>
        public event EventHandler TableChanged;

        public GridPoints()
            : base()
        {
            InitializeComponent();
        }

        public void LoadData(DataTable pointsTable, string format)
        {
            this.SuspendLayout();
            Columns.Clear();
            BindingSource bs = new BindingSource();
            bs.DataSource = pointsTable;
            DataSource = bs;

            DataGridViewTextBoxColumn indexColumn = new DataGridViewTextBoxColumn();
            indexColumn.DataPropertyName = "index";
            indexColumn.HeaderText = pointsTable.Columns["index"].Caption;
            indexColumn.ReadOnly = true;
            Columns.Add(indexColumn);

            DataGridViewTextBoxColumn finalColumn = new DataGridViewTextBoxColumn();
            finalColumn.DataPropertyName = "final";
            finalColumn.HeaderText = pointsTable.Columns["final"].Caption;
            finalColumn.DefaultCellStyle.Format = format;
            Columns.Add(finalColumn);

            DataGridViewCheckBoxColumn activeColumn = new DataGridViewCheckBoxColumn();
            activeColumn.DataPropertyName = "isActive";
            activeColumn.HeaderText = pointsTable.Columns["isActive"].Caption;
            activeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Columns.Add(activeColumn);

            foreach (DataGridViewColumn column in Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

            this.ResumeLayout();
        }

        /// <summary>
        /// Галочку фиксируем сразу, не дожидаясь ухода из ячейки
        /// </summary>
        private void GridPoints_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (CurrentCell is DataGridViewCheckBoxCell && IsCurrentCellDirty)
                CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Сохраняет правку в строке таблицы точек и сообщает о ней
        /// </summary>
        private void GridPoints_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            DataRowView point = (DataRowView)Rows[e.RowIndex].DataBoundItem;
            if (Columns[e.ColumnIndex].DataPropertyName == "final")
                point["isEdited"] = true;
            point.EndEdit();
            if (TableChanged != null) TableChanged(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Dock = DockStyle.Fill;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            AutoGenerateColumns = false;
            BackgroundColor = this.DefaultCellStyle.BackColor;
            BorderStyle = BorderStyle.None;
            CurrentCellDirtyStateChanged += GridPoints_CurrentCellDirtyStateChanged;
            CellValueChanged += GridPoints_CellValueChanged;
            this.ResumeLayout();
        }
    }
}
