/*
 * Lets the user download a gauge's readings over a USB cable once its virtual serial port is
 * present. The constructor asks the connector for the USB identifiers and the candidate port names
 * found in the driver records, and enables Connect only if one of them is present now. WndProc
 * then follows plug and unplug messages to switch Connect on and off. Connect starts a worker
 * thread that runs the connector's AcceptSerialPort. That thread reports progress and asks the
 * form to close through the two public delegates, and closing the form stops the thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using Zenderen.Gauges;
using System.IO.Ports;

namespace Zenderen.Zenderen_DATA.Connection
{
    /// <summary>
    /// Класс формы считывания данных с прибора "по кабелю".
    /// </summary>
    public class FormCDCConnector : Form
    {
        /// <summary>
        /// Windows device-change message and its wParam event codes, plus the device-type values
        /// found in the broadcast header that lParam points to; only the port type is acted on.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVTYP_PORT = 0x00000003;
        private const int DBT_DEVTYP_DEVICEINTERFACE = 0x00000005;

        /// <summary>
        /// Matches the three 32-bit fields that start every device-change broadcast, so the device
        /// type is read from byte offset 4; only that type is exposed.
        /// </summary>
        private struct DEV_BROADCAST_HDR
        {
            uint dbch_size;
            uint dbch_devicetype;
            uint dbch_reserved;

            public uint Dbch_devicetype
            {
                get { return dbch_devicetype; }
            }
        }

        /// <summary>
        /// Same three 32-bit fields as the header; its 12-byte size is used as the offset where the
        /// port name text starts in a port broadcast.
        /// </summary>
        private struct DEV_BROADCAST_PORT
        {
            public Int32 dbcp_size;
            public Int32 dbcp_devicetype;
            public Int32 dbcp_reserved;
        }

        /// <summary>
        /// Делегат обновления прогрессбара на форме считывания с прибора.
        /// </summary>
        public ProgressbarProvider progressbarDelegate;

        /// <summary>
        /// Делегат закрытия формы считывания с прибора.
        /// </summary>
        public CloseForm closeDelegate;

        /// <summary>
        /// Built around connector.AcceptSerialPort in the constructor, not started there, and anew
        /// by each Connect, which starts it; FormClosing and ClosingReader abort it.
        /// </summary>
        private Thread readThread;

        private NewGaugeAccepter gaugeAccepter;

        private ConnectorBasic connector;

        /// <summary>
        /// Static, so every instance of this form shares one value; each constructor resets it
        /// before searching, and WndProc overwrites it when a matching port arrives.
        /// </summary>
        private static string portNameRegistered;

        private Button buttonCancel;
        private Button buttonConnect;
        private TextBox helpBox;
        private TextBox portInfoBox;
        private ProgressBar transferProgress;

        /// <summary>
        /// Candidate port names taken from the driver records; WndProc matches arriving ports only
        /// against this list.
        /// </summary>
        private string[] possiblePorts = new string[] { };

        private IContainer components = null;


        /// <summary>
        /// Конструктор формы считывания с прибора с кабельным интерфейсом.
        /// </summary>
        /// <param name="gaugeAccepter">Делегат успешного осуществления считывания с прибора.</param>
        /// <param name="connector">Код связи с прибором.</param>
        public FormCDCConnector(NewGaugeAccepter gaugeAccepter, ConnectorBasic connector)
        {
            this.gaugeAccepter = gaugeAccepter;
            this.connector = connector;
            InitializeComponent();
            this.Text = strings_Connection.FormConnectorHeader;
            this.StartPosition = FormStartPosition.CenterParent;
            this.CancelButton = buttonCancel;
            buttonCancel.Text = strings_Connection.CancelButtonText;
            buttonConnect.Text = strings_Connection.ConnectButtonText;

            //Подсказка по установке драйвера под прибором
            switch (connector.GetGaugeType())
            {
                case GaugeTypes.Константа_ВД1:
                case GaugeTypes.Константа_К5:
                case GaugeTypes.Константа_Т:
                    {
                        helpBox.Text = strings_Connection.CP2101ConnectionHelp;
                        break;
                    }             	
                case GaugeTypes.Булат_1М10:
                    {
                        helpBox.Text = strings_Connection.Bulat1M10ConnectionHelp;
                        break;
                    }
            }            

            portInfoBox.Text = strings_Connection.ConnectionNotDetected;
            buttonConnect.Enabled = false;

            string vid, pid, ser;

            // Both calls can throw CDCException (the base GetCDCParams always does, and
            // CDCGetPortName does when nothing is found); the exception leaves this constructor.
            connector.GetCDCParams(out vid, out pid, out ser);

            possiblePorts = connector.CDCGetPortName(vid, pid, ser);
            portNameRegistered = "";

            // Only a candidate that is also present right now counts, and the first match in
            // GetPortNames order wins: candidates {COM5, COM7} with present {COM1, COM7} give
            // COM7.
            string[] allPorts = SerialPort.GetPortNames();
            foreach (string currentPort in allPorts)
            {
                foreach (string possiblePort in possiblePorts)
                {
                    if (currentPort == possiblePort)
                    {
                        portNameRegistered = currentPort;
                        portInfoBox.Text = strings_Connection.ConnectionDetected;
                        buttonConnect.Enabled = true;
                        break;
                    }
                }
                // The inner break leaves only the candidate loop, so this check stops the outer
                // scan once a port is recorded.
                if (portNameRegistered != "")
                {
                    break;
                }
            }

            progressbarDelegate = new ProgressbarProvider(moveProgressBar);
            closeDelegate = new CloseForm(ClosingReader);
            // The connector method is used as the thread body, so its argument comes from
            // readThread.Start in buttonConnect_Click.
            readThread = new Thread(connector.AcceptSerialPort);
        }

        /// <summary>
        /// Обработчик событий формы считывания с прибора для установки кабельного интерфейса - включен/выключен.
        /// </summary>
        /// <param name="m">Экземпляр класса Message, описывающего событие.</param>
        protected override void WndProc(ref Message m)
        {
            // Base processing runs first, so the form handles every message as usual before the
            // device checks.
            base.WndProc(ref m);

            if (m.Msg == WM_DEVICECHANGE)
            {

                string portName;

                switch (m.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL:   //new device 
                        DEV_BROADCAST_HDR dr = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_HDR));
                        if (dr.Dbch_devicetype == DBT_DEVTYP_PORT)
                        {
                            // The port name text follows the 12-byte fixed part, so it is read
                            // from lParam plus that size, giving a string such as "COM7".
                            portName = Marshal.PtrToStringAuto((IntPtr)((long)m.LParam + Marshal.SizeOf(typeof(DEV_BROADCAST_PORT))));
                            foreach (string possiblePort in possiblePorts)
                            {
                                if (portName == possiblePort)
                                {
                                    portNameRegistered = portName;
                                    portInfoBox.Text = strings_Connection.ConnectionDetected + portNameRegistered + ".";
                                    buttonConnect.Enabled = true;
                                }
                            }
                        }
                        break;

                    case DBT_DEVICEREMOVECOMPLETE:
                        dr = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_HDR));
                        if (dr.Dbch_devicetype == DBT_DEVTYP_PORT)
                        {
                            portName = Marshal.PtrToStringAuto((IntPtr)((long)m.LParam + Marshal.SizeOf(typeof(DEV_BROADCAST_PORT))));
                            // Only the removal of the recorded port disables Connect; unplugging
                            // any other port leaves the state as it is.
                            if (portName == portNameRegistered)
                            {
                                portInfoBox.Text = strings_Connection.ConnectionNotDetected;
                                buttonConnect.Enabled = false;
                            }
                        }
                        break;
                }
            }

        }

        private void FormCDCConnector_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Aborts and then waits for the reader so that the thread has ended before the form
            // finishes closing.
            if (readThread.IsAlive)
            {
                readThread.Abort();
                readThread.Join();
            }
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            transferProgress.Visible = true;
            // A second click while the reader is running only shows the bar again.
            if (!readThread.IsAlive)
            {
                // Bundles the accepter, this form as the Invoke target, both delegates and the
                // chosen port for the connector.
                GaugeThroughSerialPortParams gaugeParams = new GaugeThroughSerialPortParams(gaugeAccepter, this, progressbarDelegate, closeDelegate, portNameRegistered);
                readThread = new Thread(connector.AcceptSerialPort);
                readThread.Start(gaugeParams);
            }
        }


        /// <summary>
        /// Called on the UI thread through progressbarDelegate; with a total of 300 and 120 bytes
        /// received, Maximum becomes 301 and Value 120.
        /// </summary>
        private void moveProgressBar(int max, int value)
        {
            transferProgress.Maximum = max + 1;
            transferProgress.Value = value;
        }

        /// <summary>
        /// Reached through closeDelegate, which the reading thread invokes on this form after
        /// handing the gauge on; it stops that thread and then closes the form.
        /// </summary>
        private void ClosingReader()
        {
            readThread.Abort();
            readThread.Join();
            Close();
        }

        /// <summary>
        /// Освобождение используемых ресурсов.
        /// </summary>
        /// <param name="disposing">true, если управляемые ресурсы должны быть освобождены.</param>
        protected override void Dispose(bool disposing)
        {
            // Frees the designer container only on an explicit dispose and then lets the base form
            // release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCDCConnector));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.helpBox = new System.Windows.Forms.TextBox();
            this.portInfoBox = new System.Windows.Forms.TextBox();
            this.transferProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(481, 271);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(99, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(330, 271);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(99, 23);
            this.buttonConnect.TabIndex = 1;
            this.buttonConnect.Text = "buttonConnect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // helpBox
            // 
            this.helpBox.BackColor = System.Drawing.SystemColors.Info;
            this.helpBox.Location = new System.Drawing.Point(12, 12);
            this.helpBox.Multiline = true;
            this.helpBox.Name = "helpBox";
            this.helpBox.ReadOnly = true;
            this.helpBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.helpBox.Size = new System.Drawing.Size(280, 242);
            this.helpBox.TabIndex = 2;
            // 
            // portInfoBox
            // 
            this.portInfoBox.Location = new System.Drawing.Point(330, 12);
            this.portInfoBox.Name = "portInfoBox";
            this.portInfoBox.ReadOnly = true;
            this.portInfoBox.Size = new System.Drawing.Size(250, 20);
            this.portInfoBox.TabIndex = 3;
            // 
            // transferProgress
            // 
            this.transferProgress.Location = new System.Drawing.Point(330, 235);
            this.transferProgress.Name = "transferProgress";
            this.transferProgress.Size = new System.Drawing.Size(250, 19);
            this.transferProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.transferProgress.TabIndex = 4;
            this.transferProgress.Visible = false;
            // 
            // FormCDCConnector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 306);
            this.Controls.Add(this.transferProgress);
            this.Controls.Add(this.portInfoBox);
            this.Controls.Add(this.helpBox);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.buttonCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormCDCConnector";
            this.Text = "FormCOMConnector";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCDCConnector_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
