/*
 * Runs each gauge download end to end. Cable starts the bash script that plays a recorded datagram
 * on a pseudo-terminal, and Dialog builds the USB or COM connection form. Download then shows that
 * form modally, clicks Connect once it is shown and keeps the gauge passed to the accepter
 * delegate. A WinForms timer on the dialog's message loop closes stray message boxes and the
 * dialog so no test hangs. Values flattens the final values into one string for comparison. The
 * checksum tests check a refused datagram both directly and through a second Connect on the same
 * dialog, and Dispose removes the USB driver records after every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Zenderen.Gauges;
using Zenderen.Zenderen_DATA.Connection;

namespace Zenderen.Zenderen_DATA.Tests
{
    /// <summary>
    /// Downloads through the connection dialogs, Connect pressed by code, against the gauge
    /// stand-in (stubs/gauge-cable.sh) on a pseudo-terminal linked as /dev/ttyUSB9.
    /// </summary>
    public class DownloadTests : IDisposable
    {
        /// <summary>
        /// Cable waits for this path to appear, and Dialog picks it in the COM form's port list;
        /// the script is started with the 9 that ends it.
        /// </summary>
        const string Port = "/dev/ttyUSB9";
        /// <summary>
        /// DeleteDriverRecords removes these two HKEY_LOCAL_MACHINE keys; without them
        /// FormCDCConnector's constructor throws CDCException, as MissingDriverRecordIsReported
        /// checks.
        /// </summary>
        static readonly string[] UsbRecords = { @"SYSTEM\CurrentControlSet\Enum\USB\Vid_2047&Pid_ffd5", @"SYSTEM\CurrentControlSet\Enum\USB\Vid_10c4&Pid_ea60" };

        /// <summary>Deletes the driver records through Microsoft.Win32.Registry, so Mono's key cache agrees.</summary>
        static void DeleteDriverRecords()
        {
            // Passing false makes DeleteSubKeyTree skip an absent key instead of throwing, so this
            // can run when the records were never made or are already gone.
            foreach (string record in UsbRecords) Registry.LocalMachine.DeleteSubKeyTree(record, false);
        }

        /// <summary>
        /// xUnit creates a fresh instance for each test and disposes it afterwards, so every test,
        /// passed or failed, ends with the driver records deleted.
        /// </summary>
        public void Dispose()
        {
            DeleteDriverRecords();
        }

        /// <summary>Starts the stand-in playing the datagram in chunks of CHUNK bytes and waits for its port.</summary>
        static Process Cable(string gauge, string datagram, string chunk)
        {
            string root = Datagrams.Root();
            // The script gets the gauge name, the full path of tests/data/DATAGRAM.bin and 9; the
            // paths are quoted so a checkout path with spaces stays one argument.
            ProcessStartInfo start = new ProcessStartInfo("bash", string.Format("\"{0}/stubs/gauge-cable.sh\" {1} \"{0}/tests/data/{2}.bin\" 9", root, gauge, datagram));
            // Process.Start refuses to use EnvironmentVariables unless UseShellExecute is false,
            // so CHUNK could not reach the script otherwise.
            start.UseShellExecute = false;
            start.EnvironmentVariables["CHUNK"] = chunk;
            Process cable = Process.Start(start);
            // Polls at most 100 times, 50 ms apart, so about 5 seconds; if the port never appears
            // the process is still returned, and the test fails later.
            for (int i = 0; i < 100 && !File.Exists(Port); i++) System.Threading.Thread.Sleep(50);
            return cable;
        }

        /// <summary>The connection dialog the main window opens for the gauge, with the stand-in's port chosen.</summary>
        static Form Dialog(ConnectorBasic connector, bool usb, NewGaugeAccepter accepter)
        {
            Form form = usb ? (Form)new FormCDCConnector(accepter, connector) : new PureCOMConnector(accepter, connector);
            // Only the COM form lists ports; Controls[...] finds the box by its Name among the
            // form's direct children.
            if (!usb) ((ComboBox)form.Controls["portsBox"]).SelectedItem = Port;
            return form;
        }

        /// <summary>Closes the message boxes that the reading thread shows; their strings.</summary>
        static string CloseMessageBoxes(Form dialog)
        {
            string shown = "";
            // The loop walks a copy of OpenForms, because closing a form removes it from that
            // collection. Modal skips windows that are not dialogs, and the check against dialog
            // keeps the connection form open.
            foreach (Form box in new List<Form>(Application.OpenForms.OfType<Form>()))
                if (box != dialog && box.Modal)
                {
                    shown += ReportTests.Strings(box);
                    // Invoke runs Close on the thread that owns the box and waits for it to
                    // finish.
                    box.Invoke(new MethodInvoker(box.Close));
                }
            return shown;
        }

        /// <summary>Plays the datagram on the cable, shows the dialog, presses Connect; the gauge handed to the accepter.</summary>
        static GaugeBasic Download(string gauge, string datagram, ConnectorBasic connector, bool usb, string chunk = "5")
        {
            using (Process cable = Cable(gauge, datagram, chunk))
            {
                try
                {
                    GaugeBasic received = null;
                    // The accepter only stores the gauge; received stays null if none is handed
                    // over, and the test's IsType check then fails.
                    Form form = Dialog(connector, usb, delegate (GaugeBasic g) { received = g; });
                    form.Shown += delegate { ((Button)form.Controls["buttonConnect"]).PerformClick(); };
                    // This System.Windows.Forms timer ticks on this thread inside ShowDialog's
                    // message loop, so after 10 seconds it can close the boxes and the dialog even
                    // while a download hangs.
                    Timer timeout = new Timer();
                    timeout.Interval = 10000;
                    timeout.Tick += delegate { CloseMessageBoxes(form); form.Close(); };
                    timeout.Start();
                    form.ShowDialog();
                    timeout.Dispose();
                    // The stand-in ends once the connector has closed the port.
                    Assert.True(cable.WaitForExit(5000));
                    return received;
                }
                finally
                {
                    // Kills the script if it is still running, for instance after a failed assert,
                    // so it does not keep playing into the next test.
                    if (!cable.HasExited) cable.Kill();
                }
            }
        }

        /// <summary>Final values, groups parted by " | ".</summary>
        static string Values(GaugeBasic gauge)
        {
            List<string> groups = new List<string>();
            for (int i = 0; i < gauge.GetGroupNum(); i++)
            {
                List<string> points = new List<string>();
                foreach (DataRow row in gauge.GetGroup(i).GetPointsTable().Rows)
                    points.Add(((float)row["final"]).ToString(CultureInfo.InvariantCulture));
                groups.Add(string.Join(" ", points.ToArray()));
            }
            return string.Join(" | ", groups.ToArray());
        }

        [Fact]
        public void Bulat1M10OverUsb()
        {
            GaugeBasic gauge = Download("bulat1m10", "bulat1m10", new ConnectorBulat1M10(), true, "1"); // the length's first byte alone
            Assert.IsType<GaugeBulat1M10>(gauge);
            Assert.Equal("12.34 5.67 12.3", Values(gauge));
        }

        [Fact]
        public void VD1OverUsb()
        {
            GaugeBasic gauge = Download("vd1", "vd1", new ConnectorVD1(), true);
            Assert.IsType<GaugeVD1>(gauge);
            Assert.Equal("250 12.34 | 100 0.55 312 -20", Values(gauge));
        }

        [Fact]
        public void K5OverUsb()
        {
            GaugeBasic gauge = Download("k5", "k5", new ConnectorK5(), true);
            Assert.IsType<GaugeK5>(gauge);
            Assert.Equal("1.234 20 | 15 0.5 3.7", Values(gauge));
        }

        [Fact]
        public void KTOverUsb()
        {
            GaugeBasic gauge = Download("t", "kt", new ConnectorKT(), true);
            Assert.IsType<GaugeKT>(gauge);
            Assert.Equal("45.5 52.3 | 200 210 198", Values(gauge));
        }

        [Fact]
        public void Bulat1MOverCom()
        {
            GaugeBasic gauge = Download("bulat1m", "bulat1m", new ConnectorBulat1M(), false);
            Assert.IsType<GaugeBulat1M>(gauge);
            Assert.Equal("25 12.34 8.5", Values(gauge));
        }

        [Fact]
        public void Bulat1SOverCom()
        {
            GaugeBasic gauge = Download("bulat1s", "bulat1s", new ConnectorBulat1S(), false);
            Assert.IsType<GaugeBulat1S>(gauge);
            Assert.Equal("25 12.34 8.5 | 13.32 20", Values(gauge));
        }

        [Fact]
        public void Bulat2OverCom()
        {
            GaugeBasic gauge = Download("bulat2", "bulat2", new ConnectorBulat2(), false);
            Assert.IsType<GaugeBulat2>(gauge);
            Assert.Equal("12.34 5.67 | 12.3 2.5 1", Values(gauge));
        }

        [Fact]
        public void Bulat5OverCom()
        {
            GaugeBasic gauge = Download("bulat5", "bulat5", new ConnectorBulat5(), false);
            Assert.IsType<GaugeBulat5>(gauge);
            Assert.Equal("12.34 5.67 12.3", Values(gauge));
        }

        [Fact]
        public void WrongChecksumIsRefused()
        {
            // What ConnectorBulat1M gathers: the bytes after the first four.
            ArrayList buf = Datagrams.Load("bulat1m-badsum", 4);
            GaugeException e = Assert.Throws<GaugeException>(delegate { new GaugeBulat1M(buf); });
            // Building the gauge straight from the bytes checks the sum without a port or dialog;
            // GaugeException's ToString puts the type name before the message.
            Assert.Equal("GaugeException: " + strings_Gauges.CheckSumError, e.ToString());
        }

        [Theory]
        [InlineData("bulat1m", false)]
        [InlineData("bulat1m10", true)]
        public void ConnectAgainAfterWrongChecksum(string gauge, bool usb)
        {
            ConnectorBasic connector = usb ? (ConnectorBasic)new ConnectorBulat1M10() : new ConnectorBulat1M();
            Process cable = Cable(gauge, gauge + "-badsum", "5");
            GaugeBasic received = null;
            Form form = Dialog(connector, usb, delegate (GaugeBasic g) { received = g; });
            Button connect = (Button)form.Controls["buttonConnect"];
            string message = "";
            // ticks counts 100 ms ticks, so the dialog closes after about 15 seconds at most;
            // again lets the second Connect happen only once.
            int ticks = 0;
            bool again = false;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                message += CloseMessageBoxes(form);
                if (++ticks > 150) form.Close();
                // The good recording starts only after the first script has exited, so the two
                // never play on the port at once, and only after the error was shown.
                if (!again && message != "" && cable.HasExited)
                {
                    again = true;
                    // The lambda captures cable and reassigns it here, so the finally block kills
                    // the second script, not the disposed first one.
                    cable.Dispose();
                    cable = Cable(gauge, gauge, "5");
                    connect.PerformClick(); // Connect again, the gauge sending right
                }
            };
            form.Shown += delegate { connect.PerformClick(); timer.Start(); };
            try
            {
                form.ShowDialog();
            }
            finally
            {
                timer.Dispose();
                if (!cable.HasExited) cable.Kill();
            }
            Assert.Contains(strings_Gauges.CheckSumError, message);
            // The second download must give the same values as Bulat1M10OverUsb or Bulat1MOverCom,
            // which play the same good recordings.
            Assert.Equal(usb ? "12.34 5.67 12.3" : "25 12.34 8.5", Values(received));
        }

        [Fact]
        public void MissingDriverRecordIsReported()
        {
            DeleteDriverRecords();
            // With the records deleted, the dialog's constructor throws, so no form is shown;
            // unlike GaugeException, CDCException's ToString equals the bare message.
            CDCException e = Assert.Throws<CDCException>(delegate { new FormCDCConnector(delegate { }, new ConnectorK5()); });
            Assert.Equal(strings_Connection.ErrorCDCDriverNotValidOrNotFound, e.ToString());
        }
    }
}
