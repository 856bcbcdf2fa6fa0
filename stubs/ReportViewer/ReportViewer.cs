// Stand-in for Microsoft's report viewer (Microsoft.Reporting.WinForms), which no package registry serves here.
// It lays nothing out: RefreshReport shows, as plain text, the report's description, the parameter values
// and the rows of each data source, so what the program hands the viewer can be seen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Only Local is defined in this stub, so ProcessingMode can hold nothing else; the library's
    /// enum also has Remote, which is the viewer's default there.
    /// </summary>
    public enum ProcessingMode { Local }

    public enum DisplayMode { PrintLayout }

    public enum ZoomMode { PageWidth }

    public class RenderingCompleteEventArgs : EventArgs
    {
    }

    public delegate void RenderingCompleteEventHandler(object sender, RenderingCompleteEventArgs e);

    /// <summary>
    /// The report definition can't be read or doesn't fit the parameters given.
    /// </summary>
    public class LocalProcessingException : Exception
    {
        public LocalProcessingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class ReportDataSource
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ReportParameter
    {
        internal string name;
        internal string value;

        /// <summary>
        /// visible is dropped in this stub; the library's ReportParameter keeps it in its Visible
        /// property.
        /// </summary>
        public ReportParameter(string name, string value, bool visible)
        {
            this.name = name;
            this.value = value;
        }
    }

    public class LocalReport
    {
        private const string RdlNamespace = "http://schemas.microsoft.com/sqlserver/reporting/2005/01/reportdefinition";

        private string reportPath;
        private string definition;
        private IEnumerable<ReportParameter> parameters = new ReportParameter[0];
        private List<ReportDataSource> dataSources = new List<ReportDataSource>();

        public string ReportPath
        {
            get { return reportPath; }
            set { reportPath = value; definition = null; }
        }

        public bool EnableExternalImages { get; set; }

        public IList<ReportDataSource> DataSources
        {
            get { return dataSources; }
        }

        public void LoadReportDefinition(Stream stream)
        {
            definition = new StreamReader(stream).ReadToEnd();
            reportPath = null;
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            XmlNamespaceManager ns;
            XmlDocument report = LoadDefinition(out ns);
            foreach (ReportParameter p in parameters)
                if (report.SelectSingleNode("/nm:Report/nm:ReportParameters/nm:ReportParameter[@Name='" + p.name + "']", ns) == null)
                    throw new LocalProcessingException("The report parameter '" + p.name + "' is not declared in the report definition.", null);
            this.parameters = parameters;
        }

        private XmlDocument LoadDefinition(out XmlNamespaceManager ns)
        {
            XmlDocument report = new XmlDocument();
            try
            {
                if (definition != null)
                    report.LoadXml(definition);
                else
                    report.Load(reportPath);
            }
            catch (Exception e) when (e is XmlException || e is IOException || e is UnauthorizedAccessException)
            {
                throw new LocalProcessingException("An error occurred during local report processing: " + e.Message, e);
            }
            ns = new XmlNamespaceManager(report.NameTable);
            ns.AddNamespace("nm", RdlNamespace);
            return report;
        }

        /// <summary>
        /// Description, parameters and data source rows as plain text.
        /// </summary>
        internal string Render()
        {
            if (definition == null && reportPath == null)
                return "";
            XmlNamespaceManager ns;
            XmlNode description = LoadDefinition(out ns).SelectSingleNode("/nm:Report/nm:Description", ns);
            StringBuilder text = new StringBuilder();
            if (description != null)
                text.AppendLine(description.InnerText).AppendLine();
            foreach (ReportParameter p in parameters)
                text.AppendLine(p.name + " = " + p.value);
            foreach (ReportDataSource source in dataSources)
            {
                text.AppendLine().AppendLine(source.Name + ":");
                IEnumerable rows = source.Value as IEnumerable ?? new object[] { source.Value };
                foreach (object row in rows)
                {
                    List<string> fields = new List<string>();
                    foreach (PropertyInfo property in row.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        if (property.GetIndexParameters().Length > 0)
                            continue;
                        string value = Convert.ToString(property.GetValue(row, null));
                        if (value.Length > 60)
                            value = value.Substring(0, 40) + "... (" + value.Length + " chars)";
                        fields.Add(property.Name + " = " + value);
                    }
                    text.AppendLine("  " + string.Join("; ", fields.ToArray()));
                }
            }
            return text.ToString();
        }
    }

    public class ReportViewer : UserControl
    {
        private LocalReport localReport = new LocalReport();
        private TextBox textView = new TextBox();

        public ReportViewer()
        {
            textView.Multiline = true;
            textView.ReadOnly = true;
            textView.ScrollBars = ScrollBars.Vertical;
            textView.Dock = DockStyle.Fill;
            Controls.Add(textView);
        }

        public event RenderingCompleteEventHandler RenderingComplete;

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        public ProcessingMode ProcessingMode { get; set; }
        public ZoomMode ZoomMode { get; set; }
        /// <summary>
        /// The Show flags are only stored in this stub and change nothing on screen; in the library
        /// they show or hide parts of the toolbar and the context menu.
        /// </summary>
        public bool ShowBackButton { get; set; }
        public bool ShowContextMenu { get; set; }
        public bool ShowDocumentMapButton { get; set; }
        public bool ShowFindControls { get; set; }
        public bool ShowRefreshButton { get; set; }
        public bool ShowStopButton { get; set; }

        /// <summary>
        /// Nothing is laid out, so every display mode looks the same.
        /// </summary>
        public void SetDisplayMode(DisplayMode mode)
        {
        }

        public void Reset()
        {
            localReport = new LocalReport();
            textView.Text = "";
        }

        /// <summary>
        /// Shows the report; processing errors are shown in its place, as the viewer does.
        /// </summary>
        public void RefreshReport()
        {
            // In this stub the report is rendered at once on the calling thread, and
            // RenderingComplete is raised before RefreshReport returns; the library processes the
            // report in the background and raises the event later.
            try
            {
                textView.Text = localReport.Render();
            }
            catch (LocalProcessingException e)
            {
                textView.Text = e.Message;
            }
            if (RenderingComplete != null)
                RenderingComplete(this, new RenderingCompleteEventArgs());
        }
    }
}
