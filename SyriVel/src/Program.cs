/*
 * Starts the tray client, allowing only one instance per user session by creating a named mutex in
 * the Local namespace.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace SyriVel
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool first;
            Mutex mutex = new Mutex(false, @"Local\SyriVel", out first);
            // The mutex already exists, so another instance is running; this one warns and exits.
            if (first == false)
            {
                MessageBox.Show("Only one instance of the client can be run per user. Look in the system tray to find the current instance.", "CalsaZo Connection Client", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Forms.App());
            // Keeps the mutex handle alive until the message loop ends, so later launches keep
            // finding it.
            GC.KeepAlive(mutex);
        }

    }
}
