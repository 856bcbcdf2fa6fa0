/*
 * Tests the Reports tab of a DevicePage. They write user report definitions into a temporary
 * reports/ folder next to templates from the ReportTemplates assembly, then check the viewer's
 * text for parameters, point rows, statistics and chart images. Further tests check that the
 * report follows group and point edits and survives a damaged definition. PageWindow changes the
 * process's working directory for its lifetime and restores it on Dispose. MessageShownBy, also
 * used by PageTests, answers modal boxes through a timer while a blocking action runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Zenderen.Gauges;
using Zenderen.Zenderen_DATA.GUI;

namespace Zenderen.Zenderen_DATA.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// The template's display name; it is both the node text under the templates branch and the
        /// title its report starts with.
        /// </summary>
        const string TemplateName = "Протокол измерений";
        /// <summary>
        /// Indexes of the two branches under the tree root.
        /// </summary>
        const int UserReports = 0, Templates = 1;

        /// <summary>
        /// A Булат-2 page shown in a window at its Reports tab, run from a working folder whose reports/ holds the given user reports.
        /// </summary>
        class PageWindow : IDisposable
        {
            /// <summary>
            /// Captured before the constructor switches directories, so Dispose can restore it.
            /// </summary>
            readonly string oldFolder = Environment.CurrentDirectory;
            /// <summary>
            /// A random name under the temp path, so each window gets a fresh folder.
            /// </summary>
            readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            readonly Form form = new Form();
            public readonly GaugeBasic Gauge = new GaugeBulat2(Datagrams.Bulat2());
            public readonly TreeView Tree;
            public readonly DataGridView Groups, Points;
            readonly Control viewer;

            /// <summary>
            /// Arguments alternate file name and file text; each pair becomes name.rdlc under
            /// reports/.
            /// </summary>
            public PageWindow(params string[] nameAndText)
            {
                Directory.CreateDirectory(Path.Combine(folder, "reports"));
                for (int i = 0; i < nameAndText.Length; i += 2)
                    File.WriteAllText(Path.Combine(folder, "reports", nameAndText[i] + ".rdlc"), nameAndText[i + 1]);
                // Set before the page is built, so the relative reports/ path resolves to the
                // folder just written.
                Environment.CurrentDirectory = folder;
                DevicePage page = new DevicePage(Gauge,
                    new FormMain.ToolstripProvider(new ToolStripItem[0], new ToolstripOptions[0]), "проба.b2");
                TabControl tabs = new TabControl();
                tabs.Dock = DockStyle.Fill;
                tabs.Controls.Add(page);
                form.Controls.Add(tabs);
                form.Show();
                // Choosing the Reports tab and pumping messages creates its controls before the
                // fields below are read.
                Field<TabControl>(page, "tabCharts").SelectedTab = Field<TabPage>(page, "tabReportPage");
                Application.DoEvents();
                Tree = Field<TreeView>(page, "reportTree");
                viewer = Field<Control>(page, "reportView");
                Groups = Field<DataGridView>(page, "gridGroups");
                Points = Field<DataGridView>(page, "gridPoints");
            }

            static T Field<T>(object o, string name)
            {
                return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
            }

            public TreeNode Node(int branch, string text)
            {
                // Searches only the direct children of the given branch and returns null when no
                // text matches.
                foreach (TreeNode node in Tree.Nodes[0].Nodes[branch].Nodes)
                    if (node.Text == text) return node;
                return null;
            }

            /// <summary>The text the report viewer shows.</summary>
            public string Shown
            {
                get { return viewer.Controls[0].Text; }
            }

            public void Dispose()
            {
                form.Dispose();
                Environment.CurrentDirectory = oldFolder;
                // The working directory is restored first, so the folder is no longer in use when
                // it is deleted recursively.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>The strings a message box or dialog holds, a line each.</summary>
        internal static string Strings(Form form)
        {
            string strings = "";
            // Only private instance fields declared on the form's own type are read; a null string
            // adds an empty line.
            foreach (FieldInfo field in form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
                if (field.FieldType == typeof(string)) strings += field.GetValue(form) + "\n";
            return strings;
        }

        /// <summary>Runs the action, answering the message box it opens (closing it: Cancel) and cancelling any dialog after it; returns their strings.</summary>
        internal static string MessageShownBy(Action action, DialogResult answer = DialogResult.Cancel)
        {
            string shown = "";
            // A Windows Forms timer ticks on the UI thread, and the modal box's own message loop
            // keeps it ticking while the action blocks.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // The open forms are copied first because closing one changes
                // Application.OpenForms during the loop.
                foreach (Form form in new List<Form>(Application.OpenForms.OfType<Form>()))
                    if (form.Modal)
                    {
                        shown += Strings(form);
                        // Setting DialogResult on a modal form closes it with that answer; Cancel
                        // simply closes it.
                        if (answer != DialogResult.Cancel) form.DialogResult = answer;
                        else form.Close();
                        // Only the first modal form gets the given answer; any later dialog, such
                        // as a save dialog, is cancelled.
                        answer = DialogResult.Cancel;
                    }
            };
            timer.Start();
            action();
            timer.Dispose();
            return shown;
        }

        /// <summary>The template's definition, as a user would copy it into reports/.</summary>
        static string Template()
        {
            // The template assembly is loaded from the dll subfolder of the test's base directory,
            // and its first manifest resource is taken as the template.
            Assembly templates = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dll", "Zenderen.Zenderen-DATA.ReportTemplates.dll"));
            using (StreamReader reader = new StreamReader(templates.GetManifestResourceStream(templates.GetManifestResourceNames()[0])))
                return reader.ReadToEnd();
        }

        [Fact]
        public void ChosenReportShowsThePageData()
        {
            // The file name gives the node text "Мой протокол", while the renamed title inside
            // gives the report's first words.
            using (PageWindow window = new PageWindow("Мой протокол", Template().Replace(TemplateName, "Мой отчёт")))
            {
                foreach (TreeNode node in new TreeNode[] { window.Node(UserReports, "Мой протокол"), window.Node(Templates, TemplateName) })
                {
                    window.Tree.SelectedNode = node;
                    string shown = window.Shown;
                    Assert.StartsWith(node.Parent.Index == UserReports ? "Мой отчёт" : TemplateName, shown);
                    Assert.Contains("RP_GaugeName = " + GaugeTypesStrings.GetString(GaugeTypes.Булат_2), shown);
                    Assert.Contains("RP_FileName = проба.b2", shown);
                    Assert.Contains("RP_ReadingDate = " + window.Gauge.GetDate().ToShortDateString(), shown);
                    Assert.Contains("RP_ActiveGroup = 1", shown);
                    Assert.Contains("RP_Unit = " + window.Gauge.GetMeasureUnit(), shown);
                    // The point rows of both groups appear, with values formatted in the current
                    // culture as the report does.
                    Assert.Contains("index = 2; final = " + 2.75f.ToString("0.0##") + "; isActive = True; groupNum = 1", shown);
                    Assert.Contains("index = 2; final = " + 2.6f.ToString("0.0##") + "; isActive = True; groupNum = 2", shown);
                    // The first group's statistics: four readings with mean 2.875.
                    Assert.Contains("readings = 4; mean = " + 2.875f.ToString("0.0##"), shown);
                    foreach (string chart in new string[] { "points", "stairs", "hist" })
                        Assert.Contains(chart + " = Qk", shown); // "BM", a bitmap
                }
            }
        }

        [Fact]
        public void ShownReportFollowsGroupAndPointChanges()
        {
            using (PageWindow window = new PageWindow())
            {
                window.Tree.SelectedNode = window.Node(Templates, TemplateName);
                // Choosing the second group changes the active group parameter and the statistics,
                // which now cover two readings.
                window.Groups.CurrentCell = window.Groups.Rows[1].Cells[0];
                Assert.Contains("RP_ActiveGroup = 2", window.Shown);
                Assert.Contains("readings = 2;", window.Shown);

                // Writing false into the isActive cell leaves one active reading in group 2.
                window.Points.Rows[0].Cells[2].Value = false;
                Assert.Contains("index = 0; final = " + 2.5f.ToString("0.0##") + "; isActive = False; groupNum = 2", window.Shown);
                Assert.Contains("readings = 1;", window.Shown);

                window.Points.Rows[1].Cells[1].Value = 3.5f;
                Assert.Contains("final = " + 3.5f.ToString("0.0##") + "; isActive = True; groupNum = 2", window.Shown);
                // The edited point is the only active one, so the mean equals its new value of
                // 3.5.
                Assert.Contains("mean = " + 3.5f.ToString("0.0##"), window.Shown);
            }
        }

        [Fact]
        public void DamagedUserReportGivesAMessageAndThePageGoesOn()
        {
            // A truncated definition stands for a damaged user report.
            using (PageWindow window = new PageWindow("Испорченный", "<Report><Description>"))
            {
                string message = MessageShownBy(delegate { window.Tree.SelectedNode = window.Node(UserReports, "Испорченный"); });
                Assert.Contains(strings_GUI.ErrorReportDamaged, message);
                // After the error message the selection is cleared instead of staying on the
                // damaged node.
                Assert.Null(window.Tree.SelectedNode);

                window.Points.Rows[0].Cells[2].Value = false;
                window.Tree.SelectedNode = window.Node(Templates, TemplateName);
                // The page still applies point edits and shows a template afterwards.
                Assert.Contains("index = 0; final = " + 2.5f.ToString("0.0##") + "; isActive = False; groupNum = 1", window.Shown);
            }
        }
    }
}
