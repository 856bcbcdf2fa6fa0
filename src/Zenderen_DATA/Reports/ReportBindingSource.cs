/*
 * BindingSource with a read-only name that MyReportViewer uses as the report data source name.
 */
using System.Windows.Forms;

namespace Zenderen.Zenderen_DATA.Reports
{
    public class ReportBindingSource : BindingSource
    {
        string _Name;
        public ReportBindingSource(string Name)
        {
            _Name = Name;
        }
        public string Name
        {
            get { return _Name; }
        }
    }
}
