/*
 * Receives a download over a serial port at 2400 baud. The data handler drops the first four bytes
 * of the stream, stores the rest in buf, and sets readingFinished when the stored data ends with
 * two zero bytes. AcceptSerialPort waits for that flag, builds a GaugeBulat1M from buf and hands
 * it to the form through the accepter and close delegates. No progress is reported for this model.
 */
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class ConnectorBulat1M : ConnectorBasic
    {
        private volatile bool readingFinished = false;
        int fourBytesCtr;
        ArrayList buf;
        SerialPort port = null;
        GaugeThroughSerialPortParams param;

        public override void AcceptSerialPort(object args)
        {

            if (args is GaugeThroughSerialPortParams)
            {
                param = (GaugeThroughSerialPortParams)args;

                buf = new ArrayList();
                readingFinished = false;
                // Reset before the port opens so the four dropped bytes are counted from the start
                // of this download.
                fourBytesCtr = 0;

                try
                {

                    port = new SerialPort(param.portName, 2400);

                    port.DataBits = 8;
                    port.DtrEnable = true;
                    port.RtsEnable = true;
                    port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);

                    port.Open();

                    while (readingFinished == false) { }
                    port.Close();

                    GaugeBasic receivedGauge = ReceivedGauge(buf);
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
                    // Other failures get the generic serial-port message; GaugeException text is
                    // shown in full above.
                    MessageBox.Show(Gauges.strings_Gauges.SerialPortException);
                }
                finally {
                    // Runs on every exit, so the port is closed after success or failure.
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
            port.Read(input, 0, bytesToRead);

            foreach (byte b in input)
            {
                // The counter spans all DataReceived calls, so four bytes are dropped even when
                // they arrive in separate chunks.
                fourBytesCtr++;
                if (fourBytesCtr > DroppedBytes())
                {
                    buf.Add(b);
                }
            }

            // At least four stored bytes are required, so a zero pair among the first three stored
            // bytes does not end the transfer.
            if (buf.Count > 3
                && (byte)buf[buf.Count - 1] == 0
                && (byte)buf[buf.Count - 2] == 0)
            {
                readingFinished = true;
            }
        }

        /// <summary>
        /// Прибор из принятых байтов
        /// </summary>
        protected virtual GaugeBasic ReceivedGauge(ArrayList buf)
        {
            return new GaugeBulat1M(buf);
        }

        /// <summary>
        /// Сколько первых байтов потока отбрасывается
        /// </summary>
        protected virtual int DroppedBytes()
        {
            return 4;
        }

        public override GaugeTypes GetGaugeType()
        {
            return GaugeTypes.Булат_1М;
        }
    }
}
