/*
 * Reads a gauge over its virtual COM port on the form's worker thread. AcceptSerialPort opens the
 * port, sends a two-byte request and waits until the DataReceived handler has gathered the whole
 * transfer. The first two bytes of that transfer give its total length, and the handler reports
 * progress through the form as bytes come in. After sending the request again and closing the
 * port, it builds the gauge object from the bytes and invokes the accepter and the close delegate
 * on the form.
 */
using System;
using System.IO.Ports;
using Zenderen.Gauges;
using System.Windows.Forms;
using System.Threading;

namespace Zenderen.Zenderen_DATA.Connection
{
    /// <summary>
    /// Класс содержит функции-обработчики, реализующие механизм подключения к прибору "БУЛАТ 1M10" через кабель.
    /// </summary>
    public class ConnectorBulat1M10 : ConnectorBasic
    {

        /// <summary>
        /// Every received byte in order, including the two length bytes; it is handed to the gauge
        /// constructor as is.
        /// </summary>
        private System.Collections.ArrayList buf;

        private SerialPort port;


        /// <summary>
        /// Expected total byte count; 0 means the length bytes have not been received yet.
        /// </summary>
        private int progressBarLen;


        /// <summary>
        /// Set by the DataReceived handler and polled by AcceptSerialPort, so the two threads share
        /// it.
        /// </summary>
        private volatile bool readingFinished = false;


        /// <summary>
        /// Kept in a field so that the DataReceived handler can reach the form and its progress
        /// delegate.
        /// </summary>
        private GaugeThroughSerialPortParams param;

        /// <summary>
        /// Метод установки данных для правильного подключения.
        /// </summary>
        /// <param name="vid">Номер вендора.</param>
        /// <param name="pid">Номер продукта.</param>
        /// <param name="ser">Серийный номер.</param>
        public override void GetCDCParams(out string vid, out string pid, out string ser)
        {
            vid = "2047";
            pid = "ffd5";
            ser = "Zenderen";
        }

        /// <summary>
        /// Метод запуска процесса чтения с прибора.
        /// </summary>
        /// <param name="args">Параментры чтения в порт.</param>
        public override void AcceptSerialPort(object args)
        {
            if (args is GaugeThroughSerialPortParams)
            {
                param = (GaugeThroughSerialPortParams)args;

                progressBarLen = 0;
                readingFinished = false;

                buf = new System.Collections.ArrayList();
                // The same two bytes are written before and after the transfer.
                byte[] toRead = new byte[2] { 0xAB, 0xCD };

                //"правим" драйвер - чтобы чтение происходило с прибором
                SerialPortFixer.Execute(param.portName);

                try
                {
                    try
                    {
                        // 2400 baud, 8 data bits, no parity and one stop bit; the handler is
                        // attached before Open so no incoming data is missed.
                        port = new SerialPort(param.portName, 2400, Parity.None, 8, StopBits.One);
                        port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);

                        port.Open();
                        port.Write(toRead, 0, 2);

                        //Ожидание конца считывания
                        do
                        {
                        } while (!readingFinished);

                        // Written only after the full length has arrived, and before the port is
                        // closed.
                        port.Write(toRead, 0, 2);

                        try
                        {
                            port.Close();
                        }
                        catch
                        {
                        }

                        //Подготовка считанного гейджа к передаче
                        GaugeBulat1M10 readGauge = new GaugeBulat1M10(buf);
                        // Invoke runs both delegates on the form's UI thread, so the accepter has
                        // the gauge before the form is asked to close.
                        param.progressForm.Invoke(param.accepter, new object[] { readGauge });
                        param.progressForm.Invoke(param.closeDelegate);
                        Thread.CurrentThread.Suspend();

                    }
                    catch (ThreadAbortException)
                    {
                        //Ничего не делаем - произведена попытка остановить поток и закрыть форму.
                    }
                    catch (GaugeException e)
                    {
                        MessageBox.Show(e.ToString());
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(Zenderen.Gauges.strings_Gauges.SerialPortException);
                    }
                }
                finally
                {
                    if (port.IsOpen)
                    {
                        port.Close();
                    }
                }
            }
        }

        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {

            // Takes everything currently buffered in one read and appends it byte by byte.
            int bytesToRead = port.BytesToRead;
            byte[] inBuff = new byte[bytesToRead];
            port.Read(inBuff, 0, bytesToRead);
            foreach (byte readByte in inBuff)
            {
                buf.Add(readByte);
            }
            if ((buf.Count >= 2) && (progressBarLen == 0))
            {
                // Big-endian 16-bit length from the first two bytes: 0x01 and 0x2C give 1*256+44 =
                // 300.
                progressBarLen = (byte)buf[0] * 256 + (byte)buf[1];
            }
            if (progressBarLen != 0)
            {
                param.progressForm.Invoke(param.progressDelegate, new object[] { progressBarLen, buf.Count });
            }
            // The count includes the two length bytes, so a length of 300 ends the reading once
            // 300 bytes are held.
            if (progressBarLen != 0 && buf.Count >= progressBarLen)
            {
                readingFinished = true;
            }
        }

        /// <summary>
        /// Метод передающий код прибора при подключении.
        /// </summary>
        /// <returns>Код прибора.</returns>
        public override Zenderen.Gauges.GaugeTypes GetGaugeType()
        {
            return GaugeTypes.Булат_1М10;
        }
    }
}
