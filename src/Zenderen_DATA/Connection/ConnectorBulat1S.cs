/*
 * Receives a download over a serial port at 2400 baud. The data handler stores every byte in buf
 * from the first one on and sets readingFinished when the stored data ends with two zero bytes.
 * AcceptSerialPort waits for that flag, builds a GaugeBulat1S from buf and hands it to the form
 * through the accepter and close delegates. No progress is reported for this model.
 */
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class ConnectorBulat1S : ConnectorBasic
    {
        private bool readingFinished = false;
        ArrayList buf;
        SerialPort port = null;
        GaugeThroughSerialPortParams param;

        public override void AcceptSerialPort(object args)
        {

            if (args is GaugeThroughSerialPortParams)
            {
                param = (GaugeThroughSerialPortParams)args;

                buf = new ArrayList();

                try
                {

                    port = new SerialPort(param.portName, 2400);

                    port.DataBits = 8;
                    port.DtrEnable = true;
                    port.RtsEnable = true;
                    port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);

                    port.Open();

                    while (readingFinished == false) { }

                    GaugeBulat1S receivedGauge = new GaugeBulat1S(buf);
                    param.progressForm.Invoke(param.accepter, new object[] { receivedGauge });

                    param.progressForm.Invoke(param.closeDelegate);
                    Thread.CurrentThread.Suspend();
                }
                catch (ThreadAbortException) { 
                }
                catch (GaugeException ex) {
                    MessageBox.Show(ex.ToString());
                }
                catch
                {
                    MessageBox.Show(Gauges.strings_Gauges.SerialPortException);
                }
                finally {
                    // Closes the port on every exit path.
                    if (port.IsOpen)
                    {
                        port.Close();
                    }
                }
            }

        }

        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {

            int bytesToRead = port.BytesToRead;
            byte[] input = new byte[bytesToRead];
            int checkParam = port.Read(input, 0, bytesToRead);

            foreach (byte b in input)
            {
                buf.Add(b);
            }

            // The header opens with a zero boundary, so the first stored zero pair does not end
            // the transfer; it ends on the two zero bytes after the points checksum.
            if (buf.Count > 3
                && (byte)buf[buf.Count - 1] == 0
                && (byte)buf[buf.Count - 2] == 0)
            {
                readingFinished = true;
            }
        }

        public override GaugeTypes GetGaugeType()
        {
            return GaugeTypes.Булат_1S;
        }
    }
}
