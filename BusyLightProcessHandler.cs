/*
 * Finds every running process with the fixed name and, if there is any, shows one modal error
 * dialog and then kills each match once the user closes it. With no match, nothing is shown or
 * killed.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Zentadex
{
    class BusyLightProcessHandler
    {
        private const String busylightprocess = "Busylight";

        internal static void Exit_BusyLightProcess()
        {
            // GetProcessesByName matches names without the ".exe" extension, so the constant
            // carries none.
            Process[] processes = Process.GetProcessesByName(busylightprocess);
            if(processes.Length > 0)
            {
                MessageBox.Show(
                    LocalizationUtil.GetLocString(LocalizationUtil.LocString.Busylight_Uninstall),
                    LocalizationUtil.GetLocString(LocalizationUtil.LocString.Software_found_header), 
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                /// Close all processes
                foreach (Process process in processes)
                {
                    // One that has ended or can't be ended doesn't keep the others running.
                    try { process.Kill(); }
                    catch (Exception e) { Logger.WriteLine("Exit_BusyLightProcess: " + e.Message); }
                }
            }
        }
    }
}
