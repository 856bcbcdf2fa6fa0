/*
 * Lets the user download a gauge's readings over a plain COM port. The constructor lists the
 * ports present now and enables Connect only if there is one. Connect starts a worker thread that
 * runs the connector's AcceptSerialPort on the chosen port. That thread reports progress and asks
 * the form to close through the two public delegates, and closing the form stops the thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;

namespace Zenderen.Zenderen_DATA.Connection
{
    /// <summary>
    /// Класс формы считывания данных с прибора через COM-порт.
    /// </summary>
    public class PureCOMConnector : Form
    {
        /// <summary>
        /// Делегат обновления прогрессбара на форме считывания с прибора.
        /// </summary>
        public ProgressbarProvider progressbarDelegate;

        /// <summary>
        /// Делегат закрытия формы считывания с прибора.
        /// </summary>
        public CloseForm closeDelegate;

        /// <summary>
        /// Built around connector.AcceptSerialPort in the constructor and anew by each Connect,
        /// which starts it; FormClosing and ClosingReader abort it.
        /// </summary>
        private Thread readThread;

        private NewGaugeAccepter gaugeAccepter;

        private ConnectorBasic connector;

        private Button buttonCancel;
        private Button buttonConnect;
        private TextBox helpBox;
        private TextBox portInfoBox;
        private ComboBox portsBox;
        private ProgressBar transferProgress;

        private IContainer components = null;

        /// <summary>
        /// Конструктор формы считывания с прибора через COM-порт.
        /// </summary>
        /// <param name="gaugeAccepter">Делегат успешного осуществления считывания с прибора.</param>
        /// <param name="connector">Код связи с прибором.</param>
        public PureCOMConnector(NewGaugeAccepter gaugeAccepter, ConnectorBasic connector)
        {
            this.gaugeAccepter = gaugeAccepter;
            this.connector = connector;
            InitializeComponent();
            this.Text = strings_Connection.FormConnectorHeader;
            this.StartPosition = FormStartPosition.CenterParent;
            this.CancelButton = buttonCancel;
            buttonCancel.Text = strings_Connection.CancelButtonText;
            buttonConnect.Text = strings_Connection.ConnectButtonText;
            helpBox.Text = strings_Connection.PureCOMConnectionHelp;

            //Порты, присутствующие в системе; первый выбран
            portsBox.Items.AddRange(SerialPort.GetPortNames());
            if (portsBox.Items.Count > 0)
            {
                portsBox.SelectedIndex = 0;
                portInfoBox.Text = strings_Connection.ConnectionDetected;
            }
            else
            {
                portInfoBox.Text = strings_Connection.ConnectionNotDetected;
                buttonConnect.Enabled = false;
            }

            progressbarDelegate = new ProgressbarProvider(moveProgressBar);
            closeDelegate = new CloseForm(ClosingReader);
            readThread = new Thread(connector.AcceptSerialPort);
        }

        private void PureCOMConnector_FormClosing(object sender, FormClosingEventArgs e)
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
                GaugeThroughSerialPortParams gaugeParams = new GaugeThroughSerialPortParams(gaugeAccepter, this, progressbarDelegate, closeDelegate, (string)portsBox.SelectedItem);
                readThread = new Thread(connector.AcceptSerialPort);
                readThread.Start(gaugeParams);
            }
        }

        private void moveProgressBar(int max, int value)
        {
            transferProgress.Maximum = max + 1;
            transferProgress.Value = value;
        }

        /// <summary>
        /// Reached through closeDelegate once the reading thread has handed the gauge on; it stops
        /// that thread and then closes the form.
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.helpBox = new System.Windows.Forms.TextBox();
            this.portInfoBox = new System.Windows.Forms.TextBox();
            this.portsBox = new System.Windows.Forms.ComboBox();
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
            // portsBox
            // 
            this.portsBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.portsBox.Location = new System.Drawing.Point(330, 42);
            this.portsBox.Name = "portsBox";
            this.portsBox.Size = new System.Drawing.Size(250, 21);
            this.portsBox.TabIndex = 4;
            // 
            // transferProgress
            // 
            this.transferProgress.Location = new System.Drawing.Point(330, 235);
            this.transferProgress.Name = "transferProgress";
            this.transferProgress.Size = new System.Drawing.Size(250, 19);
            this.transferProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.transferProgress.TabIndex = 5;
            this.transferProgress.Visible = false;
            // 
            // PureCOMConnector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 306);
            this.Controls.Add(this.transferProgress);
            this.Controls.Add(this.portsBox);
            this.Controls.Add(this.portInfoBox);
            this.Controls.Add(this.helpBox);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.buttonCancel);
            this.Icon = Resources.FauxS_XP__Universal__V_2_5_Icon_28;
            this.Name = "PureCOMConnector";
            this.Text = "PureCOMConnector";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PureCOMConnector_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
