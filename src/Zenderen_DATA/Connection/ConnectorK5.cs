/*
 * Receives a download from Константа-К5 over its USB CP2101 cable: AcceptSerialPort opens the port
 * at 600 baud, spins until the data handler sets readingFinished, then builds a GaugeK5 from the
 * collected bytes and hands it to the form through the accepter and close delegates.
 * port_DataReceived appends every byte to buf, works out the expected size from the header for
 * progress reports and flags the end when the data ends with two 0xFF bytes.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class ConnectorK5 : ConnectorBasic
    {
        private bool readingFinished = false;
        ArrayList buf;
        SerialPort port = null;
        int progressBarLen;
        GaugeThroughSerialPortParams param;

        /// <summary>
        /// The same USB identifiers as the other CP2101 gauges.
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

                progressBarLen = 0;
                buf = new ArrayList();

                try {
                    port = new SerialPort(param.portName, 600);

                    port.DataBits = 8;
                    port.DtrEnable = true;
                    port.RtsEnable = true;
                    port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);

                    port.Open();

                    while (readingFinished == false) { }

                    GaugeK5 receivedGauge = new GaugeK5(buf);
                    param.progressForm.Invoke(param.accepter, new object[] { receivedGauge });

                    param.progressForm.Invoke(param.closeDelegate);
                    Thread.CurrentThread.Suspend();
                }
                catch (ThreadAbortException) { 
                }
                catch (GaugeException ex) {
                    MessageBox.Show(ex.ToString());
                }
                catch {
                    MessageBox.Show(Gauges.strings_Gauges.SerialPortException);
                }
                finally {
                    if (port.IsOpen) {
                        port.Close();
                    }
                }
            }
        }

        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e) {

            int bytesToRead = port.BytesToRead;
            byte[] input = new byte[bytesToRead];
            int checkParam = port.Read(input, 0, bytesToRead);

            foreach (byte b in input) {
                buf.Add(b);
            }

            if (buf.Count >= 4 && progressBarLen == 0) {
                //first we receive number of readings, then number of groups
                int readingsQty = (byte)(buf[1]) * 256 + (byte)(buf[0]);
                int groupQty = (byte)(buf[3]) * 256 + (byte)(buf[2]);

                // Four header bytes, a two-byte length per group, two bytes per reading and the
                // two-byte end marker: 5 readings in 2 groups give 4 + 4 + 10 + 2 = 20 bytes.
                progressBarLen = readingsQty * 2 + groupQty * 2 + 6;

            } else if (progressBarLen != 0 && (buf.Count <= progressBarLen)) {
                param.progressForm.Invoke(param.progressDelegate, new object[] { progressBarLen, buf.Count });
            }

            if (buf.Count >= 2 && (byte)(buf[buf.Count - 1]) == 0xFF && (byte)(buf[buf.Count - 2]) == 0xFF) {
                readingFinished = true;
            }
        }

        public override GaugeTypes GetGaugeType() {
            return GaugeTypes.Константа_К5;
        }
    }
}
