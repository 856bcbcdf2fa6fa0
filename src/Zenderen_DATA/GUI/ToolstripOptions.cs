/*
 * Declares the contract a control implements to offer copy, paste and select-all through a context
 * menu.
 */
using System;
using System.Windows.Forms;


namespace Zenderen.Zenderen_DATA.GUI
{
    public interface ToolEditUser
    {
        ToolstripOptions[] GetToolEditAbilities();
        String GetClipboardString();
        void SetContextMenuStrip(ToolStripItem[] items);
        int GetClickedItemIndex(ToolStripItem item);
    }
    
    public enum ToolstripOptions { Copy, Paste, SelectAll };
}
