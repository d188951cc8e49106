using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Zentadex
{
    /// <summary>
    /// Entry point: enforces a single instance, then runs the main form and restarts after
    /// unhandled errors.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Kept in a static field so the mutex stays alive, and owned, for the whole run of the
        /// process; a restart closes it first, so the new instance is not refused.
        /// </summary>
        internal static Mutex mutex;
        private static bool _isShuttingDown = false;

        [STAThread]
        static void Main(string[] args)
        {
            Logger.WriteLine("Busylight for MS Teams Release " + Assembly.GetExecutingAssembly().GetName().Version.ToString(3) + ": Startup");
            bool checkDuplicateHandlerReturn;
            // detect if Busylight for MS Teams is already running. ==============
            mutex = new System.Threading.Mutex(true, "A7728C69-40C3-491E-B542-76D6CCF35923", out checkDuplicateHandlerReturn);
            // False means another process already holds the named mutex, so this instance shows a
            // message and exits.
            if (checkDuplicateHandlerReturn == false)
            {
                MessageBox.Show(LocalizationUtil.GetLocString(LocalizationUtil.LocString.ErrorDuplicateStart),
                                LocalizationUtil.GetLocString(LocalizationUtil.LocString.Software_found_header),
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // detect if Busylight for MS Teams shall run hidden ==============
            int hidden = Registry.GetDwordValue("BLVisible", 0);
            // Any positive BLVisible value starts the main form hidden; 0 or a missing value shows
            // it.
            bool keepHidden = hidden > 0;

            // detect end of windows session to avoid exceptions if app is still running while windows is trying to close ======
            Microsoft.Win32.SystemEvents.SessionEnding += (s, e) => _isShuttingDown = true;

            // standard handling of Windows Forms application ==============
            AppDomain.CurrentDomain.UnhandledException += Application_UnhandledException;
            Application.ThreadException += Application_ThreadException;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmBusylightMain(keepHidden));
        }

        /// <summary>
        /// Shows the error, then restarts the application; skipped during session end.
        /// </summary>
        static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            if (_isShuttingDown)
                return;

            Logger.WriteLine("Busylight for MS Teams Application_UnhandledException: " + e.ExceptionObject);
            // The cast assumes the thrown object is an Exception.
            ErrorForm form = new ErrorForm((Exception)e.ExceptionObject);
            form.ShowDialog();
            Logger.WriteLine("Busylight for MS Teams Application_UnhandledException: Now restarting...");
            mutex.Close();
            Application.Restart();
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            if (_isShuttingDown)
                return;

            Logger.WriteLine("Busylight for MS Teams Application_ThreadException: " + e.Exception);
            ErrorForm form = new ErrorForm(e.Exception);
            form.ShowDialog();
            Logger.WriteLine("Busylight for MS Teams Application_ThreadException: Now restarting...");
            mutex.Close();
            Application.Restart();
        }
    }
}
