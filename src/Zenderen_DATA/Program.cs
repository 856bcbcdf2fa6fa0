/*
 * Starts the main window only if no other instance already owns the named mutex; a second instance
 * shows a message and exits.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using Zenderen.Zenderen_DATA.GUI;

namespace Zenderen.Zenderen_DATA
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Boolean isNew;
            Mutex mutex = new Mutex(true, "SingleProgramInstanceMutex", out isNew);
            if (!isNew)
            {
                MessageBox.Show(Resources.SingleProgramInstanceMessage);
                return;
            }
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());

            // Keeps the mutex reachable until Run returns.
            GC.KeepAlive(mutex);
        }
    }
}
