/*
 * Edits a group's points table in a grid of three bound columns (index, final value and active
 * flag) and raises TableChanged after each real change. Begin-edit and end-edit handlers keep the
 * cell's old value, so a value-changed event with no actual change is ignored. A changed final
 * value also marks its row as edited. The columns exist only after LoadData, which can be called
 * again to rebind the grid to another table.
 */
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

        /// <summary>
        /// Значение ячейки до правки (конец правки приходит в CellValueChanged и без изменения)
        /// </summary>
        private object valueBeforeEdit;

        public GridPoints()
            : base()
        {
            CellContentClick += GridPoints_CellContentClick;
            CellBeginEdit += delegate(object sender, DataGridViewCellCancelEventArgs e) { valueBeforeEdit = this[e.ColumnIndex, e.RowIndex].Value; };
            CellEndEdit += delegate { valueBeforeEdit = null; };
            CellValueChanged += GridPoints_CellValueChanged;
        }

        /// <summary>
        /// The table must have index, final, isActive and isEdited columns; format is a .NET
        /// numeric format string used to display the final column.
        /// </summary>
        public void LoadData(DataTable pointsTable, string format)
        {
            this.SuspendLayout();
            // Clearing first lets a repeated call replace the previous columns instead of adding
            // to them.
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

            // Sorting is off on every column, so rows stay in the table's order.
            foreach (DataGridViewColumn column in Columns)
                column.SortMode = DataGridViewColumnSortMode.NotSortable;

            this.ResumeLayout();
        }

        /// <summary>
        /// Галочку фиксируем сразу, не дожидаясь ухода из ячейки
        /// </summary>
        private void GridPoints_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Сохраняет правку в строке таблицы точек и сообщает о ней
        /// </summary>
        private void GridPoints_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex below zero is the header row; Equals also treats two nulls as equal, so
            // an empty cell left empty is ignored.
            if (e.RowIndex < 0 || Equals(this[e.ColumnIndex, e.RowIndex].Value, valueBeforeEdit)) return;
            DataRowView point = (DataRowView)Rows[e.RowIndex].DataBoundItem;
            if (Columns[e.ColumnIndex].DataPropertyName == "final")
                point["isEdited"] = true;
            // EndEdit writes the pending change into the DataRow, so handlers of TableChanged
            // already see the new value.
            point.EndEdit();
            if (TableChanged != null) TableChanged(this, EventArgs.Empty);
        }
    }
}
