/*
 * Base grid for the gauge page tables. It fills its parent, forbids adding, deleting and
 * reordering columns or resizing rows, hides row headers and shows only the columns a subclass
 * adds. Through ToolEditUser it offers copy and select-all, gives the selected cells as clipboard
 * text, takes its context menu items from the caller and reports which item was clicked.
 */
using System;
using System.Windows.Forms;

namespace Zenderen.Zenderen_DATA.GUI
{
    /// <summary>
    /// Таблица страницы датчика, которая умеет копировать выделенные ячейки и выделять все
    /// </summary>
    abstract class ToolEditGrid : DataGridView, ToolEditUser
    {
        public ToolEditGrid()
            : base()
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
            // Subclasses must add their own columns, because none are generated from the data
            // source.
            AutoGenerateColumns = false;
            BackgroundColor = this.DefaultCellStyle.BackColor;
            BorderStyle = BorderStyle.None;
            this.ResumeLayout();
        }

        #region ToolEditUser Members
        public ToolstripOptions[] GetToolEditAbilities()
        {
            return new ToolstripOptions[] { ToolstripOptions.Copy, ToolstripOptions.SelectAll };
        }

        public string GetClipboardString()
        {
            DataObject content = GetClipboardContent();
            // When GetClipboardContent has nothing to copy it gives null, and that null is passed
            // on rather than an empty string.
            return content == null ? null : content.GetText();
        }

        public void SetContextMenuStrip(ToolStripItem[] items)
        {
            ContextMenuStrip cms = new ContextMenuStrip();
            cms.ShowCheckMargin = false;
            cms.Items.AddRange(items);
            ContextMenuStrip = cms;
        }

        public int GetClickedItemIndex(ToolStripItem item)
        {
            // Returns -1 when no menu is set or the item is not in it.
            if (ContextMenuStrip != null)
            {
                return ContextMenuStrip.Items.IndexOf(item);
            }
            else return -1;
        }
        #endregion
    }
}
