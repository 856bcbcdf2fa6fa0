namespace Zenderen.Zenderen_DATA.GUI
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (FormMain));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer ();
            this.tabDevices = new System.Windows.Forms.TabControl ();
            this.toolStripService = new System.Windows.Forms.ToolStrip ();
            this.buttonHelp = new System.Windows.Forms.ToolStripButton ();
            this.toolStripEdit = new System.Windows.Forms.ToolStrip ();
            this.buttonCopy = new System.Windows.Forms.ToolStripButton ();
            this.buttonPaste = new System.Windows.Forms.ToolStripButton ();
            this.buttonSelectAll = new System.Windows.Forms.ToolStripButton ();
            this.toolStripMain = new System.Windows.Forms.ToolStrip ();
            this.buttonGaugeSelect = new System.Windows.Forms.ToolStripDropDownButton ();
            this.buttonOpen = new System.Windows.Forms.ToolStripButton ();
            this.buttonSave = new System.Windows.Forms.ToolStripButton ();
            this.buttonClose = new System.Windows.Forms.ToolStripButton ();
            this.toolStripContainer1.ContentPanel.SuspendLayout ();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout ();
            this.toolStripContainer1.SuspendLayout ();
            this.toolStripService.SuspendLayout ();
            this.toolStripEdit.SuspendLayout ();
            this.toolStripMain.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add (this.tabDevices);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size (992, 491);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point (0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size (992, 566);
            this.toolStripContainer1.TabIndex = 0;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add (this.toolStripService);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add (this.toolStripEdit);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add (this.toolStripMain);
            this.toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // tabDevices
            // 
            this.tabDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDevices.Location = new System.Drawing.Point (0, 0);
            this.tabDevices.Multiline = true;
            this.tabDevices.Name = "tabDevices";
            this.tabDevices.SelectedIndex = 0;
            this.tabDevices.Size = new System.Drawing.Size (992, 491);
            this.tabDevices.TabIndex = 0;
            this.tabDevices.Visible = false;
            this.tabDevices.ControlAdded += new System.Windows.Forms.ControlEventHandler (this.tabDevices_ControlAdded);
            // 
            // toolStripService
            // 
            this.toolStripService.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripService.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
            this.buttonHelp});
            this.toolStripService.Location = new System.Drawing.Point (86, 0);
            this.toolStripService.Name = "toolStripService";
            this.toolStripService.Size = new System.Drawing.Size (60, 25);
            this.toolStripService.TabIndex = 2;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Image = Resources.Help;
            this.buttonHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size (48, 22);
            this.buttonHelp.Text = "Help";
            this.buttonHelp.Click += new System.EventHandler (this.buttonHelp_Click);
            // 
            // toolStripEdit
            // 
            this.toolStripEdit.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripEdit.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
            this.buttonCopy,
            this.buttonPaste,
            this.buttonSelectAll});
            this.toolStripEdit.Location = new System.Drawing.Point (3, 25);
            this.toolStripEdit.Name = "toolStripEdit";
            this.toolStripEdit.Size = new System.Drawing.Size (188, 25);
            this.toolStripEdit.TabIndex = 1;
            // 
            // buttonCopy
            // 
            this.buttonCopy.Image = Resources.CopyHS;
            this.buttonCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Size = new System.Drawing.Size (52, 22);
            this.buttonCopy.Text = "Copy";
            this.buttonCopy.Click += new System.EventHandler (this.buttonCopy_Click);
            // 
            // buttonPaste
            // 
            this.buttonPaste.Image = Resources.PasteHS;
            this.buttonPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonPaste.Name = "buttonPaste";
            this.buttonPaste.Size = new System.Drawing.Size (54, 22);
            this.buttonPaste.Text = "Paste";
            this.buttonPaste.Click += new System.EventHandler (this.buttonPaste_Click);
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Image = Resources.ShowAllCommentsHS;
            this.buttonSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size (70, 22);
            this.buttonSelectAll.Text = "Select All";
            this.buttonSelectAll.Click += new System.EventHandler (this.buttonSelectAll_Click);
            // 
            // toolStripMain
            // 
            this.toolStripMain.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripMain.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
            this.buttonGaugeSelect,
            this.buttonOpen,
            this.buttonSave,
            this.buttonClose});
            this.toolStripMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripMain.Location = new System.Drawing.Point (3, 50);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size (245, 25);
            this.toolStripMain.TabIndex = 0;
            // 
            // buttonGaugeSelect
            // 
            this.buttonGaugeSelect.Image = Resources.DoubleRightArrowHS;
            this.buttonGaugeSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonGaugeSelect.Name = "buttonGaugeSelect";
            this.buttonGaugeSelect.Size = new System.Drawing.Size (76, 22);
            this.buttonGaugeSelect.Text = "Connect";
            // 
            // buttonOpen
            // 
            this.buttonOpen.Image = Resources.openHS;
            this.buttonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size (53, 22);
            this.buttonOpen.Text = "Open";
            this.buttonOpen.Click += new System.EventHandler (this.buttonOpen_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Image = Resources.saveHS;
            this.buttonSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size (51, 22);
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler (this.buttonSave_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Image = Resources.DeleteHS;
            this.buttonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size (53, 22);
            this.buttonClose.Text = "Close";
            this.buttonClose.Click += new System.EventHandler (this.buttonClose_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size (992, 566);
            this.Controls.Add (this.toolStripContainer1);
            this.Icon = ((System.Drawing.Icon) (resources.GetObject ("$this.Icon")));
            this.Name = "FormMain";
            this.Text = "Zenderen-DATA";
            this.ResizeBegin += new System.EventHandler (this.FormMain_ResizeBegin);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler (this.FormMain_FormClosing);
            this.ResizeEnd += new System.EventHandler (this.FormMain_ResizeEnd);
            this.toolStripContainer1.ContentPanel.ResumeLayout (false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout (false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout ();
            this.toolStripContainer1.ResumeLayout (false);
            this.toolStripContainer1.PerformLayout ();
            this.toolStripService.ResumeLayout (false);
            this.toolStripService.PerformLayout ();
            this.toolStripEdit.ResumeLayout (false);
            this.toolStripEdit.PerformLayout ();
            this.toolStripMain.ResumeLayout (false);
            this.toolStripMain.PerformLayout ();
            this.ResumeLayout (false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton buttonSave;
        private System.Windows.Forms.ToolStripButton buttonOpen;
        private System.Windows.Forms.TabControl tabDevices;
        private System.Windows.Forms.ToolStripDropDownButton buttonGaugeSelect;
        private System.Windows.Forms.ToolStrip toolStripEdit;
        private System.Windows.Forms.ToolStripButton buttonCopy;
        private System.Windows.Forms.ToolStripButton buttonSelectAll;
        private System.Windows.Forms.ToolStripButton buttonClose;
        private System.Windows.Forms.ToolStripButton buttonPaste;
        private System.Windows.Forms.ToolStrip toolStripService;
        private System.Windows.Forms.ToolStripButton buttonHelp;
    }
}
