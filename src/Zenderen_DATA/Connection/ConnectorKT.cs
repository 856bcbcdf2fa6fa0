/*
 * Reads one complete data dump from a Константа_Т gauge over a serial port and hands the parsed
 * result to a progress form. AcceptSerialPort resets the shared fields, opens the port at 600 baud
 * and waits until port_DataReceived, running on the port's event thread, sets a volatile flag.
 * That handler appends every received byte to a shared list, derives the expected length from a
 * four-byte header and reports progress. The stream ends when the last two bytes received are both
 * 255. The waiting thread then closes the port, builds a GaugeKT from the bytes and invokes the
 * form's accepter and close delegates in that order.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

using Zenderen.Gauges;

namespace Zenderen.Zenderen_DATA.Connection
{
	/// <summary>
	/// Connector для приборов типа КОНСТАНТА-Т
	/// </summary>
	public class ConnectorKT : ConnectorBasic
	{
        #region Public methods

        /// <summary>
        /// Reports fixed USB vendor and product identifiers and a manufacturer string through the
        /// out parameters.
        /// </summary>
        public override void GetCDCParams(out string vid, out string pid, out string ser)
        {
            vid = "10c4";
            pid = "ea60";
            ser = "Silicon Laboratories";
        }

        /// <summary>
        /// Any argument that is not a GaugeThroughSerialPortParams makes the method return without
        /// doing anything.
        /// </summary>
        public override void AcceptSerialPort(object args)
        {
            if (args is GaugeThroughSerialPortParams)
            {
                param = (GaugeThroughSerialPortParams)args;
                
                // A zero length tells port_DataReceived to read the header again, so totals from
                // an earlier dump are not reused.
                progressBarLen = 0;
                buf = new ArrayList();
                readingFinished = false;



                try
                {
                    port = new SerialPort(param.portName, 600);
                    port.DataBits = 8;
                    port.DtrEnable = true;
                    port.RtsEnable = true;

                    // The handler is attached before Open so that bytes arriving right after
                    // opening are also collected.
                    port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
                    port.Open();
                    // Spins until port_DataReceived sees the end marker; the flag is volatile so
                    // that write from the event thread is seen here.
                    do
                    {
                    } while (!readingFinished);
                    port.Close();



                    GaugeKT g = new GaugeKT(buf);
                   
                    // Invoke runs the delegates on the form's thread: first the accepter gets the
                    // new gauge, then the form is closed.
                    param.progressForm.Invoke(param.accepter, new Object[] { g});
                    param.progressForm.Invoke(param.closeDelegate);
                    Thread.CurrentThread.Suspend();
                    
                }
                catch (ThreadAbortException) { ; }
                catch (GaugeException ge)
                {
                    MessageBox.Show(ge.ToString());
                }
                catch
                {
                    MessageBox.Show(Gauges.strings_Gauges.SerialPortException);
                }
                finally
                {
                    // Closes the port on error paths that left it open.
                    if (port.IsOpen) port.Close();
                }
            }
        }
        #endregion

        #region Private

        volatile bool readingFinished = false;
        ArrayList buf;
        SerialPort port;
        int progressBarLen;
        GaugeThroughSerialPortParams param;


        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int bytesToRead = port.BytesToRead;
            byte[] buffer = new byte[bytesToRead];
            port.Read(buffer, 0, bytesToRead);

            foreach(byte b in buffer)
            {
                buf.Add(b);
            }
            // The header is two little-endian 16-bit values. For example, bytes 16,0,3,0 give
            // recordSize 16 and numChains 3, so the expected total is 16*2+3*4+8 = 52 bytes.
            if (buf.Count >= 4 && progressBarLen == 0)
            {
                int recordSize = ((byte)buf[1]) * 256 + ((byte)buf[0]);
                int numChains = ((byte)buf[3]) * 256 + ((byte)buf[2]);

                progressBarLen = recordSize * 2 + numChains * 4 + 8;
            }
            else
                if (progressBarLen != 0 && buf.Count <= progressBarLen)
                    param.progressForm.Invoke(param.progressDelegate, new Object[] { progressBarLen, buf.Count});
            
            
            // Checks the tail of the whole list rather than of this chunk, so a marker split
            // across two events is still found.
            if (buf.Count >= 2 && (byte)buf[buf.Count - 1] == 255 && (byte)buf[buf.Count - 2] == 255)
            {
                readingFinished = true;
            }

        }

        #region Abstract methods

        public override GaugeTypes GetGaugeType()
        {
            return GaugeTypes.Константа_Т;
        }

        #endregion

        #endregion

    }
}
