/*
 * Main window that holds one tab per gauge record, opened from a file or received from a device,
 * with toolbar commands to connect, open, save, close, copy, paste and select all. Each tab is a
 * DevicePage wrapping a GaugeBasic, and every gauge shown is also kept in gaugeList, which pages
 * join when created and leave in ClosePage. Device connections run as modal connector dialogs that
 * hand back a gauge through AcceptNewGauge into the newGauge field, which ConnectorLauncher reads
 * once the dialog closes. Saving writes four archive sections in a fixed order, and opening reads
 * them back in the same order, tolerating files that end early. Adding a page to tabDevices fires
 * tabDevices_ControlAdded, which numbers the tab and enables Save and Close; ClosePage disables
 * them again when the last tab goes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Zenderen.Zenderen_DATA.Connection;
using Zenderen.ArchiveSerialization;
using Zenderen.Gauges;
using System.Threading;
using Zenderen.Zenderen_DATA.Reports;

namespace Zenderen.Zenderen_DATA.GUI
{
    public partial class FormMain : Form
    {
        // Provides a set of toolstrip buttons in accordance with active buttons
        public class ToolstripProvider
        {
            /// <summary>
            /// Parallel to options: items[i] is enabled when options[i] is requested.
            /// </summary>
            System.Windows.Forms.ToolStripItem[] items;
            ToolstripOptions[] options;
            /// <summary>
            /// Both arrays are kept by reference and must have equal length, since ToolstripConfig
            /// pairs them by index; a mismatch throws before any field is set.
            /// </summary>
            public ToolstripProvider (System.Windows.Forms.ToolStripItem[] items, ToolstripOptions[] options)
            {
                if (items.Length != options.Length) throw new ArgumentException();
                this.items = items;
                this.options = options;
            }

            // Use optionsRequest as null or empty to disable all buttons
            public void ToolstripConfig (ToolstripOptions[] optionsRequest)
            {
                // Every item is first disabled, so a request only ever turns buttons on and
                // anything not named stays off.
                foreach (ToolStripItem item in items)
                {
                    item.Enabled = false;
                }

                // A null request returns here with all items disabled; an empty array reaches the
                // same result because the loop below never runs.
                if (optionsRequest == null) return;

                // Each requested option is compared with every slot, so duplicates in the request
                // are harmless and an option shared by several slots enables all of them. Example:
                // with the edit provider built in the constructor, a request of { Paste } enables
                // only buttonPaste.
                foreach (ToolstripOptions optionCurrent in optionsRequest)
                {
                    for (int i = 0; i < options.Length; i++)
                    {
                        if (options[i] == optionCurrent)
                        {
                            items[i].Enabled = true;
                        }
                    }
                }
            }

            public ToolStripItem[] GetToolstripItems ()
            {
                // Returns the provider's own array, not a copy, so callers see and affect the same
                // items.
                return items;
            }
        }

        /// <summary>
        /// Signature handed to each gauge menu entry together with its gauge type;
        /// ConnectorLauncher matches it.
        /// </summary>
        public delegate void ConnectorLauncherDelegate (GaugeTypes gaugeType);

        /// <summary>
        /// Every gauge currently shown in a tab; entries are added when a page is created and
        /// removed in ClosePage.
        /// </summary>
        private List<GaugeBasic> gaugeList;
        /// <summary>
        /// Only ever incremented, so tab numbers are never reused: opening two pages gives "1 - …"
        /// and "2 - …", and after closing the first the next page is "3 - …".
        /// </summary>
        private int pageCounter;
        /// <summary>
        /// Shared with every DevicePage so that the focused page can switch the Copy, Paste and
        /// Select All buttons.
        /// </summary>
        private ToolstripProvider toolstripEditProvider;

        public FormMain ()
        {
            pageCounter = 0;
            // This provides Russian string for Messages
            Microsoft.Reporting.WinForms.ReportViewer lameHack = new Microsoft.Reporting.WinForms.ReportViewer ();

            // Designer controls exist only after this call, so the localized texts and positions
            // below must follow it.
            InitializeComponent ();

            // Set text for buttons accrdoding to localization
            buttonSave.Text = strings_GUI.ButtonSave;
            // Every designer text is replaced by the localized resource string.
            buttonOpen.Text = strings_GUI.ButtonOpen;
            buttonGaugeSelect.Text = strings_GUI.ButtonGaugeSelect;
            buttonClose.Text = strings_GUI.ButtonClose;
            buttonCopy.Text = strings_GUI.ButtonCopy;
            buttonPaste.Text = strings_GUI.ButtonPaste;
            buttonSelectAll.Text = strings_GUI.ButtonSelectAll;
            buttonHelp.Text = strings_GUI.ButtonHelp;

            // set toolstrip location
            toolStripMain.Location = new Point (0, 0);

            // set Toolstrip states
            buttonClose.Enabled = false;
            // Save and Close stay disabled until tabDevices_ControlAdded sees the first
            // DevicePage.
            buttonSave.Enabled = false;


            // The edit strip sits directly below the main strip, using the main strip's actual
            // height.
            toolStripEdit.Location = new Point (0, toolStripMain.Height);
            // Slots are paired by index: Copy is matched against the default ToolstripOptions
            // value, Paste against Paste and Select All against SelectAll.
            toolstripEditProvider = new ToolstripProvider (new ToolStripItem[] { buttonCopy, buttonPaste, buttonSelectAll }, new ToolstripOptions[] { default (ToolstripOptions), ToolstripOptions.Paste, ToolstripOptions.SelectAll });
            // Disable buttons by now
            toolstripEditProvider.ToolstripConfig (null);


            // The service strip (Help) is placed on the same row, just right of the main strip's
            // width.
            toolStripService.Location = new Point (toolStripMain.Width, 0);

            // One delegate instance is shared by all gauge menu entries; each entry is given its
            // own gauge type.
            ConnectorLauncherDelegate connectorLauncher = new ConnectorLauncherDelegate (ConnectorLauncher);
            // The Bulat-1M entry is a submenu whose two children carry different gauge types,
            // Булат_1М10 labelled USB and Булат_1М labelled COM, which ConnectorLauncher maps to
            // different connector dialogs.
            ToolStripMenuItem itemBulat1M = new ToolStripMenuItem (GaugeTypesStrings.GetString (GaugeTypes.Булат_1М));
            itemBulat1M.DropDownItems.AddRange (new ToolStripItem[] { new DropDownGauge (GaugeTypes.Булат_1М10, connectorLauncher, "USB"), new DropDownGauge (GaugeTypes.Булат_1М, connectorLauncher, "COM") });

            // Gauge types listed here must each have a case in ConnectorLauncher; a type without
            // one opens no dialog.
            buttonGaugeSelect.DropDownItems.AddRange (new ToolStripItem[] {itemBulat1M
                                                                            ,new DropDownGauge (GaugeTypes.Булат_1S, connectorLauncher, GaugeTypesStrings.GetString (GaugeTypes.Булат_1S))
                                                                            ,new DropDownGauge (GaugeTypes.Булат_2, connectorLauncher, GaugeTypesStrings.GetString (GaugeTypes.Булат_2))
                                                                            ,new DropDownGauge (GaugeTypes.Булат_5, connectorLauncher, GaugeTypesStrings.GetString (GaugeTypes.Булат_5))

                                                                            ,new DropDownGauge (GaugeTypes.Константа_ВД1, connectorLauncher, GaugeTypesStrings.GetString (GaugeTypes.Константа_ВД1))
                                                                            ,new DropDownGauge (GaugeTypes.Константа_К5, connectorLauncher, GaugeTypesStrings.GetString (GaugeTypes.Константа_К5))
                                                                            ,new DropDownGauge (GaugeTypes.Константа_Т, connectorLauncher, GaugeTypesStrings.GetString (GaugeTypes.Константа_Т))
                                                                          });


            // Created last, after all controls are set up, and empty until a page is opened or
            // received.
            gaugeList = new List<GaugeBasic> ();
        }

        // Connectors use it to pass new gauge to graphic interface
        public void AcceptNewGauge (GaugeBasic newGauge)
        {
            // Only stores the gauge; the tab is built by ConnectorLauncher after the connector
            // dialog has closed.
            this.newGauge = newGauge;
        }

        // new gauge Gauge from Connectors - in case if new one Gauge is recieved
        private GaugeBasic newGauge = null;

        //In addition to proper adjustment of file extension it is possible to save file to any user folder
        private bool Save (DevicePage page)
        {
            //It forces any unsaved edit of any control to be applyed to gauge page
            Validate ();

            // The gauge object itself is written, so edits committed by Validate above are
            // included.
            GaugeBasic gaugeCurrent = page.GetGauge ();

            System.IO.Stream stream;
            SaveFileDialog saveFileDialog = new SaveFileDialog ();

            // Picks the save filter from the gauge's type: the localized gauge name followed by
            // what GetFileExtension returns for the page's type. A type with no case leaves the
            // filter unset.
            switch (gaugeCurrent.GetGaugeType ())
            {
                case GaugeTypes.Булат_1М10:
                    
                    saveFileDialog.Filter = strings_Gauges_names.Bulat1m10 + GaugeTypesStrings.GetFileExtension (page.GetGaugeType (), true);
                    break;
                case GaugeTypes.Булат_1М:
                    
                    saveFileDialog.Filter = strings_Gauges_names.Bulat1m + GaugeTypesStrings.GetFileExtension (page.GetGaugeType (), true);
                    break;
                case GaugeTypes.Булат_1S:
                    saveFileDialog.Filter = strings_Gauges_names.Bulat1s + GaugeTypesStrings.GetFileExtension (page.GetGaugeType (), true);
                    break;
                // Bulat-1SN shares the Bulat-1S display name.
                case GaugeTypes.Булат_1SN:
                    //Just to be sure...
                    saveFileDialog.Filter = strings_Gauges_names.Bulat1s + GaugeTypesStrings.GetFileExtension (page.GetGaugeType (), true);
                    break;
                case GaugeTypes.Булат_2:
                    saveFileDialog.Filter = strings_Gauges_names.Bulat2 + GaugeTypesStrings.GetFileExtension (page.GetGaugeType (), true);
                    break;
                case GaugeTypes.Булат_5:
                    saveFileDialog.Filter = strings_Gauges_names.Bulat5 + GaugeTypesStrings.GetFileExtension (page.GetGaugeType (), true);
                    break;
                case GaugeTypes.Константа_ВД1:
                    saveFileDialog.Filter = strings_Gauges_names.VD1 + GaugeTypesStrings.GetFileExtension (page.GetGaugeType (), true);
                    break;
                case GaugeTypes.Константа_К5:
                    saveFileDialog.Filter = strings_Gauges_names.K5 + GaugeTypesStrings.GetFileExtension (page.GetGaugeType (), true);
                    break;
                case GaugeTypes.Константа_Т:
                    saveFileDialog.Filter = strings_Gauges_names.KT + GaugeTypesStrings.GetFileExtension (page.GetGaugeType (), true);
                    break;
            }

            // FilterIndex is 1-based; each case sets a single entry, so this selects it.
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;

            // Cancelling the dialog returns false, which ClosePage treats as "keep the page open".
            if (saveFileDialog.ShowDialog () != DialogResult.OK)
            {
                return false;
            }


            try
            {
                // OpenFile is compared with null before use; only a non-null stream is wrapped in
                // using and closed.
                if ((stream = saveFileDialog.OpenFile ()) != null)
                {
                    using (stream)
                    {
                        // The four sections are written in the same order buttonOpen_Click reads
                        // them: base archive, Is1SN flag, Extended, Extended2. Changing the order
                        // or omitting one breaks loading.
                        MFCArchiveWriter archiveWriter = new MFCArchiveWriter (stream);
                        gaugeCurrent.WriteMfcArchive (archiveWriter);
                        gaugeCurrent.WriteMfcArchiveIs1SN (archiveWriter);
                        gaugeCurrent.WriteMfcArchiveExtended (archiveWriter);
                        gaugeCurrent.WriteMfcArchiveExtended2 (archiveWriter);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any write failure is shown in full and reported as false, so a failed save never
                // lets ClosePage discard the page.
                MessageBox.Show (ex.ToString ());
                return false;
            }
            return true;
        }

        private void buttonSave_Click (object sender, EventArgs e)
        {
            // With no tabs there is no SelectedTab, so the handler stops here.
            if (tabDevices.Controls.Count == 0)
            {
                return;
            }

            // The result is ignored here; it matters only to ClosePage.
            Save (tabDevices.SelectedTab as DevicePage);
        }

        /// <summary>
        /// Opens an archive, picks the gauge class from the file extension, reads its sections in
        /// save order and shows it in a new tab.
        /// </summary>
        private void buttonOpen_Click (object sender, EventArgs e)
        {
            System.IO.Stream stream = null;

            OpenFileDialog openFileDialog = new OpenFileDialog ();
            // Entry 1 is "all documents"; the rest come from each gauge name plus GetFileExtension
            // for that type, joined with "|".
            openFileDialog.Filter = strings_GUI.AllDocuments + " (*.*)|*.*|" +
                                   Zenderen.Gauges.strings_Gauges_names.Bulat1m + Zenderen.Gauges.GaugeTypesStrings.GetFileExtension (Zenderen.Gauges.GaugeTypes.Булат_1М, true) + "|" +
                                   Zenderen.Gauges.strings_Gauges_names.Bulat1s + Zenderen.Gauges.GaugeTypesStrings.GetFileExtension (Zenderen.Gauges.GaugeTypes.Булат_1S, true) + "|" +
                                   Zenderen.Gauges.strings_Gauges_names.Bulat2 + Zenderen.Gauges.GaugeTypesStrings.GetFileExtension (Zenderen.Gauges.GaugeTypes.Булат_2, true) + "|" +
                                   Zenderen.Gauges.strings_Gauges_names.Bulat5 + Zenderen.Gauges.GaugeTypesStrings.GetFileExtension (Zenderen.Gauges.GaugeTypes.Булат_5, true) + "|" +
                                   Zenderen.Gauges.strings_Gauges_names.VD1 + Zenderen.Gauges.GaugeTypesStrings.GetFileExtension (Zenderen.Gauges.GaugeTypes.Константа_ВД1, true) + "|" +
                                   Zenderen.Gauges.strings_Gauges_names.K5 + Zenderen.Gauges.GaugeTypesStrings.GetFileExtension (Zenderen.Gauges.GaugeTypes.Константа_К5, true) + "|" +
                                   Zenderen.Gauges.strings_Gauges_names.KT + Zenderen.Gauges.GaugeTypesStrings.GetFileExtension (Zenderen.Gauges.GaugeTypes.Константа_Т, true);
                // Starts on the "all documents" entry, so files of any extension are listed.
                openFileDialog.FilterIndex = 1;
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog () == DialogResult.OK)
                {
                    try
                    {
                        // The extension is the text after the last '.', e.g. "record.xyz" gives
                        // "xyz". With no dot LastIndexOf returns -1, so the whole name is used and
                        // the type lookup decides.
                        string extension = openFileDialog.FileName;
                        extension = extension.Substring (extension.LastIndexOf ('.') + 1);

                        using (stream = openFileDialog.OpenFile())
                        {
                            MFCArchiveReader archive = new MFCArchiveReader (stream);
                            // Placeholder only: each supported case replaces it, and the default
                            // case throws before it could be added.
                            TabPage page = new TabPage ("error");
                            // The extension alone decides which gauge class parses the stream; the
                            // content is not checked beforehand.
                            GaugeTypes gaugeType = GaugeTypesStrings.GetTypeOfExtension (extension);
                            GaugeBasic gauge;

                            // Each case builds the gauge from the base archive, reads the Is1SN
                            // section, then tries both extended sections, creates the page with
                            // the file name, so it is not treated as unsaved, and registers the
                            // gauge in gaugeList.
                            switch (gaugeType)
                            {
                                case GaugeTypes.Булат_1М:

                                    gauge = new GaugeBulat1M (archive, gaugeType);
                                    gauge.ReadMfcArchiveIs1SN (archive);
                                  
                                    // Files with no extended sections end early;
                                    // EndOfStreamException is swallowed so they still load, with
                                    // whatever the extended readers left in place.
                                    try
                                    {
                                        gauge.ReadMfcArchiveExtended (archive);
                                        gauge.ReadMfcArchiveExtended2 (archive);
                                    }
                                    catch (System.IO.EndOfStreamException)
                                    {
                                    }
                                   
                                    page = new DevicePage (gauge, toolstripEditProvider, openFileDialog.FileName);
                                    gaugeList.Add (gauge);

                                    break;
                                case GaugeTypes.Булат_1S:
                                    gauge = new GaugeBulat1S (archive, gaugeType);
                                    // here it could be a 1S or 1SN. Archive reader could handle this
                                    if (gauge.ReadMfcArchiveIs1SN (archive) != 0)
                                    {
                                        // Rewinding restarts parsing from the first byte through
                                        // the same reader so the 1SN constructor sees the base
                                        // archive.
                                        stream.Position = 0;
                                        gauge = new GaugeBulat1SN (archive, GaugeTypes.Булат_1S);
                                        gauge.ReadMfcArchiveIs1SN (archive);
                                    }
                                    // these gauges has extended data besides is1SN, try to read it
                                    try
                                    {
                                        gauge.ReadMfcArchiveExtended (archive);
                                        gauge.ReadMfcArchiveExtended2 (archive);
                                    }
                                    catch (System.IO.EndOfStreamException)
                                    {
                                    }
                                   
                                    // The page gets the file name, so ClosePage prompts only if
                                    // the content later changes.
                                    page = new DevicePage (gauge, toolstripEditProvider, openFileDialog.FileName);
                                    gaugeList.Add (gauge);
                                    
                                    break;
                                case GaugeTypes.Булат_2:
                                    gauge = new GaugeBulat2 (archive, gaugeType);
                                    gauge.ReadMfcArchiveIs1SN (archive);

                                     // Same early-end tolerance as the other gauge types.
                                     try
                                     {
                                        gauge.ReadMfcArchiveExtended (archive);
                                        gauge.ReadMfcArchiveExtended2 (archive);
                                     }
                                     catch (System.IO.EndOfStreamException)
                                     {
                                     }
                                   
                                    page = new DevicePage (gauge, toolstripEditProvider, openFileDialog.FileName);
                                    gaugeList.Add (gauge);

                                     break;
                                case GaugeTypes.Булат_5:
                                   
                                    gauge = new GaugeBulat5 (archive, gaugeType);
                                    gauge.ReadMfcArchiveIs1SN (archive);
                                    
                                    try
                                    {
                                        gauge.ReadMfcArchiveExtended (archive);
                                        gauge.ReadMfcArchiveExtended2 (archive);
                                    }
                                    catch (System.IO.EndOfStreamException)
                                    {
                                    }
                                  
                                    page = new DevicePage (gauge, toolstripEditProvider, openFileDialog.FileName);
                                    gaugeList.Add (gauge);
                                   
                                    break;
                                case GaugeTypes.Константа_ВД1:
                                   
                                    gauge = new GaugeVD1 (archive, gaugeType);
                                    gauge.ReadMfcArchiveIs1SN (archive);
                                    
                                    try
                                    {
                                        gauge.ReadMfcArchiveExtended (archive);
                                        gauge.ReadMfcArchiveExtended2 (archive);
                                    }
                                    catch (System.IO.EndOfStreamException)
                                    {
                                    }

                                     page = new DevicePage (gauge, toolstripEditProvider, openFileDialog.FileName);
                                     gaugeList.Add (gauge);
                                    
                                    break;
                                case GaugeTypes.Константа_К5:
                                    
                                    gauge = new GaugeK5 (archive, gaugeType);
                                    gauge.ReadMfcArchiveIs1SN (archive);
                                  
                                    try
                                    {
                                        gauge.ReadMfcArchiveExtended (archive);
                                        gauge.ReadMfcArchiveExtended2 (archive);
                                    }
                                    catch (System.IO.EndOfStreamException)
                                    {
                                    }

                                    page = new DevicePage (gauge, toolstripEditProvider, openFileDialog.FileName);
                                    gaugeList.Add (gauge);
                                    
                                    break;
                                case GaugeTypes.Константа_Т:
                                    
                                    gauge = new GaugeKT (archive, gaugeType);
                                    gauge.ReadMfcArchiveIs1SN (archive);
                                   
                                    try
                                    {
                                        gauge.ReadMfcArchiveExtended (archive);
                                        gauge.ReadMfcArchiveExtended2 (archive);
                                    }
                                    catch (System.IO.EndOfStreamException)
                                    {
                                    }

                                    page = new DevicePage (gauge, toolstripEditProvider, openFileDialog.FileName);
                                    gaugeList.Add (gauge);
                                    
                                    break;
                                default:
                                    // Extensions without a gauge class end here; the
                                    // ArgumentException is caught below and shown with the generic
                                    // open-error text.
                                    throw new ArgumentException (strings_GUI.ErrorUnsupportedFile);
                            }

                            // Adding the page fires tabDevices_ControlAdded, which sets the tab
                            // title and enables Save and Close.
                            tabDevices.Controls.Add (page);
                            tabDevices.SelectTab (page);
                            // The tab control starts hidden and is shown once it holds a page.
                            tabDevices.Visible = true;
                        }
                    }
                    catch (GaugeException gaugeException)
                    {
                        // Gauge and report errors show the full exception text; any other error
                        // shows the localized message plus ex.Message.
                        MessageBox.Show (gaugeException.ToString ());
                    }
                    catch (ReportException reportException)
                    {
                        MessageBox.Show (reportException.ToString ());
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show (strings_GUI.ErrorOpenFile + " " + ex.Message);
                    }
                }
            
        }

        /// <summary>
        /// Fires for every control added to tabDevices, whether opened from a file or received from
        /// a device.
        /// </summary>
        private void tabDevices_ControlAdded (object sender, ControlEventArgs e)
        {
            if (e.Control is DevicePage)
            {
                // Incremented before use, so the first page is numbered 1; the title joins the
                // number with the gauge type name.
                pageCounter++;
                (e.Control as DevicePage).Text = pageCounter + " - " + GaugeTypesStrings.GetString ((e.Control as DevicePage).GetGaugeType ());
                
                buttonClose.Enabled = true;
                buttonSave.Enabled = true;
            }
        }

        /// <summary>
        /// Closes one page, asking to save first when it has changes or was never saved. The page
        /// stays open if the user cancels or the save fails; FormMain_FormClosing checks for that.
        /// </summary>
        private void ClosePage (DevicePage page)
        {
            tabDevices.Focus (); // под Mono TabControl падает, если удаляемая вкладка держит фокус
            // An empty file name marks a gauge received from a device (see ConnectorLauncher),
            // which always prompts even if unchanged.
            if (page.IsDocChanged () || page.GetFileName () == "")
            {
                string question;
                // Unsaved pages are named by their tab title in brackets, saved ones by their file
                // name in quotes.
                if (page.GetFileName () == "")
                {
                    question = string.Format (strings_GUI.SavePromptDialog, "[" + page.Text + "]");
                }
                else
                {
                    question = string.Format (strings_GUI.SavePromptDialog, "'" + page.GetFileName() + "'");
                }

                // Yes saves first, No falls through and discards the changes, Cancel leaves
                // everything as it was.
                switch (MessageBox.Show (question, "Zenderen-DATA", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk))
                {
                    case DialogResult.Yes:

                        // A cancelled or failed save returns without removing the page, so nothing
                        // is lost.
                        if (!Save (page))
                        {
                            return;
                        }
                        break;

                    case DialogResult.Cancel:

                        return;

                }
            }

            // The page is removed from the tabs and its gauge from gaugeList before the page is
            // disposed.
            tabDevices.Controls.Remove (page);
            gaugeList.Remove (page.GetGauge ());
            page.Dispose ();
            // With the last tab gone the control is hidden and Save and Close are disabled until a
            // new page is added.
            if (tabDevices.Controls.Count == 0)
            {
                tabDevices.Visible = false;
                buttonClose.Enabled = false;
                buttonSave.Enabled = false;
            }
        }
        
        private void buttonClose_Click (object sender, EventArgs e)
        {
            // Closes only the selected tab; every tab is a DevicePage, since this form adds no
            // other kind.
            if (tabDevices.Controls.Count != 0)
            {
                ClosePage (tabDevices.SelectedTab as DevicePage);

            }
        }

        /// <summary>
        /// Like Copy and Select All, it forwards to the selected page only if keyboard focus is
        /// inside it, so the command acts on the control the user was editing.
        /// </summary>
        private void buttonPaste_Click (object sender, EventArgs e)
        {
            if (tabDevices.Controls.Count > 0)
            {
                DevicePage page = tabDevices.SelectedTab as DevicePage;

                if (page.ContainsFocus)
                {
                    page.ToolEditPaste ();
                }
            }
        }

        private void buttonCopy_Click (object sender, EventArgs e)
        {
            if (tabDevices.Controls.Count > 0)
            {
                DevicePage page = tabDevices.SelectedTab as DevicePage;

                if (page.ContainsFocus)
                {
                    page.ToolEditCopy ();
                }
            }
        }

        private void buttonSelectAll_Click (object sender, EventArgs e)
        {
            if (tabDevices.Controls.Count > 0)
            {
                DevicePage page = tabDevices.SelectedTab as DevicePage;

                if (page.ContainsFocus)
                {
                    page.ToolEditSelectAll ();
                }
            }
        }

        private void buttonHelp_Click (object sender, EventArgs e)
        {
            // The help file is chosen by the thread's current culture language: Russian gets the
            // Ru file, every other language the En file.
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "ru")
            {
                Help.ShowHelp (this, "help/Zenderen-DATA Help Ru.chm");
            }
            else
            {
                Help.ShowHelp (this, "help/Zenderen-DATA Help En.chm");
            }
        }

       
         #region Connection launchers and gauge receiver

        /// <summary>
        /// Opens the modal connector dialog for a gauge type and, if the dialog delivered a gauge
        /// through AcceptNewGauge, shows it in a new tab.
        /// </summary>
        private void ConnectorLauncher (GaugeTypes gaugeType)
        {
            // The connector receives this delegate and calls it to set newGauge while its dialog
            // is open.
            NewGaugeAccepter accepter = new NewGaugeAccepter (AcceptNewGauge);
            try
            {
                // USB-style types (1M10, VD1, K5, T) use FormCDCConnector; COM types (1M, 1S, 2,
                // 5) use PureCOMConnector. Types with no case open nothing and leave newGauge
                // null.
                switch (gaugeType)
                {
                    case GaugeTypes.Булат_1М10:
                        FormCDCConnector connector10 = new FormCDCConnector (accepter, new ConnectorBulat1M10 ());
                        // ShowDialog blocks until the connector closes, so newGauge is final when
                        // the check below runs.
                        connector10.ShowDialog (this);
                        break;
                    case GaugeTypes.Булат_1М:
                        PureCOMConnector connector1m = new PureCOMConnector (accepter, new ConnectorBulat1M ());
                        connector1m.ShowDialog (this);
                        break;
                    case GaugeTypes.Булат_1S:
                        PureCOMConnector connector1s = new PureCOMConnector (accepter, new ConnectorBulat1S ());
                        connector1s.ShowDialog (this);
                        break;
                    case GaugeTypes.Булат_2:
                        PureCOMConnector connector2 = new PureCOMConnector (accepter, new ConnectorBulat2 ());
                        connector2.ShowDialog (this);
                        break;
                    case GaugeTypes.Булат_5:
                        PureCOMConnector connector5 = new PureCOMConnector (accepter, new ConnectorBulat5 ());
                        connector5.ShowDialog (this);
                        break;
                    case GaugeTypes.Константа_ВД1:
                        FormCDCConnector connectorVD1 = new FormCDCConnector (accepter, new ConnectorVD1 ());
                        connectorVD1.ShowDialog (this);
                        break;
                    case GaugeTypes.Константа_К5:
                        FormCDCConnector connectorK5 = new FormCDCConnector (accepter, new ConnectorK5 ());
                        connectorK5.ShowDialog (this);
                        break;
                    case GaugeTypes.Константа_Т:
                        FormCDCConnector connectorKT = new FormCDCConnector (accepter, new ConnectorKT ());
                        connectorKT.ShowDialog (this);
                        break;
                }

                // Null means the dialog closed without delivering a gauge, so no tab is created.
                if (newGauge != null)
                {
                    // An empty file name marks the page as never saved, so ClosePage will prompt
                    // before closing it.
                    DevicePage page = new DevicePage (newGauge, toolstripEditProvider, "");
                    gaugeList.Add (newGauge);
                    tabDevices.Controls.Add (page);
                    tabDevices.SelectTab (page);
                    if (!tabDevices.Visible) tabDevices.Visible = true;
                }
            }
            catch (Exception ex)
            {
                // Errors from the connector or from page creation are shown in full; no partial
                // page is kept.
                MessageBox.Show (ex.ToString ());
            }
            finally
            {
                // Cleared on every path so a gauge from this launch can never be reused by the
                // next one.
                newGauge = null;
            }
        }
        #endregion

        #region Resizing and dragging prefomance
        /// <summary>
        /// Layout is suspended for the whole drag-resize and resumed once in ResizeEnd, so these
        /// two handlers must stay paired.
        /// </summary>
        private void FormMain_ResizeBegin (object sender, EventArgs e)
        {
            SuspendLayout ();
        }

        private void FormMain_ResizeEnd (object sender, EventArgs e)
        {
            ResumeLayout ();
        }


        private void FormMain_FormClosing (object sender, FormClosingEventArgs e)
        {
            // Pages are copied to an array first because ClosePage removes them from
            // tabDevices.Controls during the loop.
            DevicePage[] pages = new DevicePage[tabDevices.Controls.Count];
            tabDevices.Controls.CopyTo (pages, 0);
            foreach (DevicePage page in pages)
            {
                // Each page gets its own save prompt in tab order.
                ClosePage (page);
                // A page still present means the user cancelled or its save failed: closing the
                // form is cancelled and the remaining pages stay open, while pages already closed
                // stay closed.
                if (tabDevices.Controls.Contains (page))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }
        #endregion

    }
}
