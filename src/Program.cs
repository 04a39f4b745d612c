using System;
using System.Windows.Forms;
using PerformanceCommon;
using System.Runtime.InteropServices;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Globalization;

namespace PerformanceWindow
{
    static class Program
    {
        #region Private fields
        /// <summary>
        /// The Global\ prefix makes the name shared across all sessions, so only one instance runs
        /// per machine.
        /// </summary>
        private const string mutex_id = @"Global\{89FBC9DB-AAEC-46BE-8689-A57C29606BCD}";
        #endregion Private fields

        #region  DllImport
        /// <summary>
        /// Gives us the last UI language used
        /// </summary>
        /// <returns></returns>
        [DllImport("orshr20.dll")]
        private static extern int GetUILCID();
        #endregion DllImport

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {

            //Global Mutex To check only and unique instance of Analysis introspection
            using (Mutex mutex = new Mutex(false, mutex_id))
            {
                //Setup Security Access
                MutexAccessRule allowEveryoneRule = new MutexAccessRule(
                new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                MutexRights.FullControl, AccessControlType.Allow);
                // Everyone gets full control, so an instance under another account can open and
                // wait on the mutex.
                MutexSecurity securitySettings = new MutexSecurity();
                securitySettings.AddAccessRule(allowEveryoneRule);
                try
                {
                    // Where access control is not supported, the mutex keeps its default security
                    // and start-up continues.
                    mutex.SetAccessControl(securitySettings);
                }
                catch (PlatformNotSupportedException)
                {
                }

                bool ownsMutex = false;
                try
                {
                    // Waits half a second, which gives a closing instance time to release the
                    // mutex.
                    try
                    {
                        //Ask for ownershp
                        ownsMutex = mutex.WaitOne(500, false);
                        //If another instance owns the mutex, return
                        if (!ownsMutex)
                            return;
                    }
                    catch (AbandonedMutexException)
                    {
                        //The previous owner ended without releasing it: the ownership is ours now
                        ownsMutex = true;
                    }

                    //Set the current UI culture same as the language used
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(GetUILCID());

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // This blocks until the main form closes, so the mutex is held for the whole
                    // run.
                    Application.Run(new MainForm());
                }
                finally
                {
                    //If we had the ownership, realease the mutex to other process
                    if (ownsMutex)
                    {
                        // Release only when owned, because releasing a mutex this thread does not
                        // own throws.
                        mutex.ReleaseMutex();
                    }
                }

            }
        }
    }
}
