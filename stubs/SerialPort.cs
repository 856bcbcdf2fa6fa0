/*
 * Stand-in for System.IO.Ports.SerialPort, compiled into the program only off Windows. Mono's own
 * SerialPort never raises DataReceived and cannot open a pseudo-terminal, so this one opens the
 * port's device file through libc, reads it on a background thread and raises DataReceived for
 * what arrives. It has only the members that the connectors and the connection forms use; being
 * in their namespace, it is found before the one that `using System.IO.Ports` brings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;

namespace Zenderen.Zenderen_DATA.Connection
{
    public class SerialPort
    {
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc")] static extern int close(int fd);
        [DllImport("libc")] static extern int read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] static extern int cfsetspeed(byte[] termios, uint speed);
        [DllImport("libc")] static extern int tcsetattr(int fd, int when, byte[] termios);

        private const int O_RDWR = 2, O_NOCTTY = 0x100, O_NONBLOCK = 0x800;

        private string portName;
        private int baudRate;
        private volatile int fd = -1;
        private List<byte> received = new List<byte>();

        public SerialPort(string portName, int baudRate)
        {
            this.portName = portName;
            this.baudRate = baudRate;
        }

        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : this(portName, baudRate)
        {
            DataBits = dataBits;
        }

        public int DataBits { get; set; }

        /// <summary>
        /// Linux raises DTR and RTS itself when the port opens.
        /// </summary>
        public bool DtrEnable { get; set; }
        public bool RtsEnable { get; set; }

        /// <summary>
        /// Raised on the reader thread; the connectors do not read the event arguments, so they are null.
        /// </summary>
        public event SerialDataReceivedEventHandler DataReceived;

        public bool IsOpen
        {
            get { return fd >= 0; }
        }

        public int BytesToRead
        {
            get { lock (received) return received.Count; }
        }

        public static string[] GetPortNames()
        {
            return System.IO.Ports.SerialPort.GetPortNames();
        }

        public void Open()
        {
            int handle = open(portName, O_RDWR | O_NOCTTY | O_NONBLOCK);
            if (handle < 0)
            {
                throw new IOException(portName + ": errno " + Marshal.GetLastWin32Error());
            }
            // Raw 8-bit bytes at the port's speed (8N1, as the connectors ask).
            byte[] termios = new byte[256];
            tcgetattr(handle, termios);
            cfmakeraw(termios);
            cfsetspeed(termios, (uint)baudRate);
            tcsetattr(handle, 0, termios);
            fd = handle;
            Thread reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Start(handle);
        }

        /// <summary>
        /// Returns at once: the reader may be inside a DataReceived handler that waits for the form's
        /// thread, so the reader closes the device itself once it sees the port closed.
        /// </summary>
        public void Close()
        {
            fd = -1;
        }

        private void ReadLoop(object state)
        {
            int handle = (int)state;
            byte[] chunk = new byte[4096];
            while (fd == handle)
            {
                int n = read(handle, chunk, (IntPtr)chunk.Length);
                if (n > 0)
                {
                    lock (received)
                    {
                        for (int i = 0; i < n; i++) received.Add(chunk[i]);
                    }
                    if (DataReceived != null) DataReceived(this, null);
                }
                else
                {
                    Thread.Sleep(20);
                }
            }
            close(handle);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                count = Math.Min(count, received.Count);
                received.CopyTo(0, buffer, offset, count);
                received.RemoveRange(0, count);
                return count;
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            byte[] bytes = new byte[count];
            Array.Copy(buffer, offset, bytes, 0, count);
            if (write(fd, bytes, (IntPtr)count) != count)
            {
                throw new IOException(portName);
            }
        }
    }
}
