/*
 * Receives a download over a serial port at 2400 baud. The data handler collects bytes into buf,
 * reads the total length from the first two bytes, reports progress on the form's thread, and sets
 * readingFinished once exactly that many bytes have arrived. AcceptSerialPort waits for that flag,
 * builds a GaugeBulat2 from buf and passes it to the form through the accepter and close
 * delegates.
 */
using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class ConnectorBulat2 : ConnectorBasic
    {
        private volatile bool readingFinished = false;
        ArrayList buf;
        SerialPort port = null;
        int progressBarLen;
        GaugeThroughSerialPortParams param;

        public override void AcceptSerialPort(object args)
        {

            if (args is GaugeThroughSerialPortParams)
            {
                param = (GaugeThroughSerialPortParams)args;

                buf = new ArrayList();
                readingFinished = false;
                // Zero marks that the length header has not been read yet for this download.
                progressBarLen = 0;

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
                    // Failures other than GaugeException and thread abort get the generic
                    // serial-port message.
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

        private void port_DataReceived(object sender,SerialDataReceivedEventArgs e)
        {

            int bytesToRead = port.BytesToRead;
            byte[] input = new byte[bytesToRead];
            port.Read(input, 0, bytesToRead);

            foreach (byte b in input)
            {
                buf.Add(b);
            }

            if (buf.Count >= 2 && progressBarLen == 0)
            {
                // This length is high byte first, e.g. 0x01, 0x2C means 300. It is compared with
                // buf.Count, so it includes these two header bytes.
                progressBarLen = (byte)(buf[0]) * 256 + (byte)(buf[1]);
            }
            else if (progressBarLen != 0)
            {
                // Sent for every later chunk with the expected and received byte counts.
                param.progressForm.Invoke(param.progressDelegate, new object[] { progressBarLen, buf.Count });
            }

            // The end needs an exact match, so the transfer finishes on the chunk that brings buf
            // to the announced size.
            if (progressBarLen == buf.Count)
            {
                readingFinished = true;
            }
        }

        /// <summary>
        /// Прибор из принятых байтов
        /// </summary>
        protected virtual GaugeBasic ReceivedGauge(ArrayList buf)
        {
            return new GaugeBulat2(buf);
        }

        public override GaugeTypes GetGaugeType()
        {
            return GaugeTypes.Булат_2;
        }
    }
}
