/*
 * An immutable holder that bundles what a serial-port gauge transfer needs: the accepter for the
 * new gauge, the progress form with its progress and close delegates, and the port name. Each
 * value is set once in the constructor and exposed through a read-only property.
 */
using System.Windows.Forms;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class GaugeThroughSerialPortParams
    {
        /// <summary>
        /// No argument is checked; null values are stored as given.
        /// </summary>
        public GaugeThroughSerialPortParams(NewGaugeAccepter accepter, Form progressForm, ProgressbarProvider progressDelegate, CloseForm closeDelegate, string portName)
        {
            _accepter = accepter;
            _progressForm = progressForm;
            _progressDelegate = progressDelegate;
            _closeDelegate = closeDelegate;
            _portName = portName;
        }
        private NewGaugeAccepter _accepter;
        private Form _progressForm;
        private ProgressbarProvider _progressDelegate;
        private CloseForm _closeDelegate;
        private string _portName;

        public NewGaugeAccepter accepter
        {
            get { return _accepter; }
        }

        public Form progressForm
        {
            get { return _progressForm; }
        }

        public ProgressbarProvider progressDelegate
        {
            get { return _progressDelegate; }
        }

        public CloseForm closeDelegate
        {
            get { return _closeDelegate; }
        }

        public string portName
        {
            get { return _portName; }
        }
    }
}
