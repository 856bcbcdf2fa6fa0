/*
 * ReportViewer that wraps each ReportBindingSource in a named ReportDataSource once, at
 * construction. Each LoadReport call then resets the viewer, reapplies toolbar and processing
 * settings, builds five fixed parameters and attaches the same data sources to a report definition
 * given as a file path or a stream. Rendering happens only when MyRefreshReport is called. After
 * every completed render the viewer switches to print layout at page width.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zenderen.Zenderen_DATA.Reports
{
    internal class MyReportViewer : Microsoft.Reporting.WinForms.ReportViewer
    {
        private List<Microsoft.Reporting.WinForms.ReportDataSource> repSources;
        private Microsoft.Reporting.WinForms.ReportParameter[] repParameters;

        /// <summary>
        /// Each data source takes its name from the binding source, and a LocalReport dataset is
        /// matched to it by that name.
        /// </summary>
        public MyReportViewer(ReportBindingSource[] sources)
        {
            repSources = new List<Microsoft.Reporting.WinForms.ReportDataSource>();

            foreach (ReportBindingSource bs in sources)
            {
                Microsoft.Reporting.WinForms.ReportDataSource dataSource = new Microsoft.Reporting.WinForms.ReportDataSource();
                repSources.Add(dataSource);
                dataSource.Name = bs.Name;
                dataSource.Value = bs;
            }
            // Subscribed once here, so the handler runs after every render of every loaded report.
            RenderingComplete += new Microsoft.Reporting.WinForms.RenderingCompleteEventHandler(MyReportViewer_RenderingComplete);
        }

        private void MyReportViewer_RenderingComplete(object sender, Microsoft.Reporting.WinForms.RenderingCompleteEventArgs e)
        {
            SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
            ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.PageWidth;
        }

        private void InitReportViewer()
        {
            ShowBackButton = false;
            ShowContextMenu = false;
            ShowDocumentMapButton = false;
            ShowFindControls = false;
            ShowRefreshButton = false;
            ShowStopButton = false;
            ProcessingMode = Microsoft.Reporting.WinForms.ProcessingMode.Local;

            // for external uri's in report ex. "file:///D:/...." 
            LocalReport.EnableExternalImages = true;
        }

        public void LoadReport(object source, string[] param)
        {
            // Reset clears the previous definition and data sources, so InitReportViewer must run
            // again after it and the sources must be re-added below.
            Reset();
            InitReportViewer();

            // Exactly five values are expected, in order: gauge name, file name, reading date,
            // active group, unit.
            if (param.Length != 5) throw new ArgumentException("Wrong report param. array length");

            // The last argument false leaves each parameter visible.
            repParameters = new Microsoft.Reporting.WinForms.ReportParameter[5];
            repParameters[0] = new Microsoft.Reporting.WinForms.ReportParameter("RP_GaugeName", param[0], false);
            repParameters[1] = new Microsoft.Reporting.WinForms.ReportParameter("RP_FileName", param[1], false);
            repParameters[2] = new Microsoft.Reporting.WinForms.ReportParameter("RP_ReadingDate", param[2], false);
            repParameters[3] = new Microsoft.Reporting.WinForms.ReportParameter("RP_ActiveGroup", param[3], false);
            repParameters[4] = new Microsoft.Reporting.WinForms.ReportParameter("RP_Unit", param[4], false);

            // A string is taken as a path to the report definition, a Stream as the definition
            // itself. Any other type gets no definition and raises no error.
            if (source is string)
            {
                LocalReport.ReportPath = source as string;
                // Parameters are set after the definition is assigned, because LocalReport checks
                // them against it.
                LocalReport.SetParameters(repParameters);
                foreach (Microsoft.Reporting.WinForms.ReportDataSource rds in repSources)
                {
                    LocalReport.DataSources.Add(rds);
                }

            }
            else if (source is System.IO.Stream)
            {
                LocalReport.LoadReportDefinition(source as System.IO.Stream);
                LocalReport.SetParameters(repParameters);
                foreach (Microsoft.Reporting.WinForms.ReportDataSource rds in repSources)
                {
                    LocalReport.DataSources.Add(rds);
                }
            }

        }

        public void MyRefreshReport()
        {
            RefreshReport();
        }
    }
}
