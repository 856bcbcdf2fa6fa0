/*
 * Borderless multiline text box that fills its container and is bound two-way to the "comment"
 * property of the given source. It implements ToolEditUser so shared edit menus can ask what it
 * supports, what to copy, and which menu item was clicked.
 */
using System;
using System.Windows.Forms;

namespace Zenderen.Zenderen_DATA.GUI
{
    public class CommentBox : TextBox, ToolEditUser
    {
        public CommentBox(object source)
        {
            InitializeComponent();
            BindingSource bindSource = new BindingSource();
            bindSource.DataSource = source;
            BindingContext = new BindingContext(); // своя: под Mono общая не заполняет поле на второй странице
            // OnPropertyChanged writes every keystroke back to the source, not only when focus
            // leaves.
            DataBindings.Add("Text", bindSource, "comment", true, DataSourceUpdateMode.OnPropertyChanged);
            LostFocus += new EventHandler(CommentBox_LostFocus);
        }

        void CommentBox_LostFocus(object sender, EventArgs e)
        {
            // Clears the selection when focus is lost.
            DeselectAll();
        }

        void InitializeComponent()
        {
            Dock = DockStyle.Fill;
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
            BorderStyle = BorderStyle.None;
        }

        #region ToolEditUser Members
        public ToolstripOptions[] GetToolEditAbilities()
        {
            // The array has three slots. Slot 0 keeps the enum's default value, and the others are
            // Paste and SelectAll.
            ToolstripOptions[] res = new ToolstripOptions[3];
            res[1] = ToolstripOptions.Paste;
            res[2] = ToolstripOptions.SelectAll;
            return res;
        }

        public string GetClipboardString()
        {
            // Copy uses only the selected text, which is empty when nothing is selected.
            return SelectedText;
        }

        /// <summary>
        /// Each call builds a new menu that replaces the previous one.
        /// </summary>
        public void SetContextMenuStrip(ToolStripItem[] items)
        {
            ContextMenuStrip cms = new ContextMenuStrip();
            cms.ShowCheckMargin = false;
            cms.Items.Clear();
            cms.Items.AddRange(items);
            ContextMenuStrip = cms;
        }

        /// <summary>
        /// Returns -1 when no menu has been set yet, or when IndexOf does not find the item.
        /// </summary>
        public int GetClickedItemIndex(ToolStripItem item)
        {
            if (ContextMenuStrip != null)
            {
                return ContextMenuStrip.Items.IndexOf(item);
            }
            else return -1;
        }
        #endregion
    }
}
