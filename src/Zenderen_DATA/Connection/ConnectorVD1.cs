/*
 * Receives a download over a serial port: AcceptSerialPort opens the port, spins until the data
 * handler sets readingFinished, then builds a GaugeVD1 from the collected bytes and hands it to
 * the form through the accepter and close delegates. port_DataReceived runs on the port's event
 * thread, appends every byte to buf, works out the expected size from the header for progress
 * reports and flags the end when the data ends with two 0xFF bytes. buf, progressBarLen and
 * readingFinished are the state both threads share.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class ConnectorVD1 : ConnectorBasic
    {
        private volatile bool readingFinished = false;
        ArrayList buf;
        SerialPort port = null;
        int progressBarLen;
        GaugeThroughSerialPortParams param;

        /// <summary>
        /// Supplies three fixed strings through the vid, pid and ser out parameters.
        /// </summary>
        public override void GetCDCParams(out string vid, out string pid, out string ser) 
        {
            vid = "10c4";
            pid = "ea60";
            ser = "Silicon Laboratories";
        }

        public override void AcceptSerialPort(object args) {

            if (args is GaugeThroughSerialPortParams) {
                param = (GaugeThroughSerialPortParams)args;

                // Reset before the port opens so the handler reads the header afresh for this
                // download.
                progressBarLen = 0;
                buf = new ArrayList();
                readingFinished = false;

                try {
                    // 600 baud; parity and stop bits keep the SerialPort defaults.
                    port = new SerialPort(param.portName, 600);

                    port.DataBits = 8;
                    port.DtrEnable = true;
                    port.RtsEnable = true;
                    port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);

                    port.Open();

                    while (readingFinished == false) { }
                    port.Close();

                    GaugeBasic receivedGauge = ReceivedGauge(buf);
                    // Invoke runs the delegates on the progress form's thread, which owns its
                    // controls.
                    param.progressForm.Invoke(param.accepter, new object[] { receivedGauge });

                    param.progressForm.Invoke(param.closeDelegate);
                    Thread.CurrentThread.Suspend();
                }
                catch (ThreadAbortException) { 
                }
                catch (GaugeException ex) {
                    // A GaugeException from decoding is shown in full; any other failure gets the
                    // generic serial-port message.
                    MessageBox.Show(ex.ToString());
                }
                catch {
                    MessageBox.Show(Gauges.strings_Gauges.SerialPortException);
                }
                finally {
                    // Runs on every exit path, so the port is closed after success, failure or
                    // abort.
                    if (port.IsOpen) {
                        port.Close();
                    }
                }
            }
        }

        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e) {

            int bytesToRead = port.BytesToRead;
            byte[] input = new byte[bytesToRead];
            port.Read(input, 0, bytesToRead);

            foreach (byte b in input) {
                buf.Add(b);
            }

            if (buf.Count >= 4 && progressBarLen == 0) {
                //first we receive number of readings, then valid readings points quantity
                int singlePointReadingsQty = (byte)(buf[1]) * 256 + (byte)(buf[0]);
                int validReadingsQty = (byte)(buf[3]) * 256 + (byte)(buf[2]);

                // Both counts are low byte first; e.g. 10 single readings and 3 valid readings
                // give 10 * 2 + 3 * 4 + 8 = 40 expected bytes. The result is at least 8, so the
                // header is read only once.
                progressBarLen = ExpectedLength(singlePointReadingsQty, validReadingsQty);

            } else if (progressBarLen != 0 && (buf.Count <= progressBarLen)) {
                // Progress starts from the chunk after the header and is reported only while the
                // received count stays within the expected size.
                param.progressForm.Invoke(param.progressDelegate, new object[] { progressBarLen, buf.Count });
            }

            // The end is decided only by the two trailing 0xFF bytes, not by reaching
            // progressBarLen.
            if (buf.Count >= 2 && (byte)(buf[buf.Count - 1]) == 0xFF && (byte)(buf[buf.Count - 2]) == 0xFF) {
                readingFinished = true;
            }
        }

        /// <summary>
        /// Прибор из принятых байтов
        /// </summary>
        protected virtual GaugeBasic ReceivedGauge(ArrayList buf) {
            return new GaugeVD1(buf);
        }

        /// <summary>
        /// Ожидаемая длина данных по двум числам заголовка
        /// </summary>
        protected virtual int ExpectedLength(int singlePointReadingsQty, int validReadingsQty) {
            return singlePointReadingsQty * 2 + validReadingsQty * 4 + 8;
        }

        public override GaugeTypes GetGaugeType() {
            return GaugeTypes.Константа_ВД1;
        }
    }
}
