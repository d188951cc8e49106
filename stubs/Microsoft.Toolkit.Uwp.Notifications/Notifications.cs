// Stand-in for Microsoft.Toolkit.Uwp.Notifications, whose net48 build needs a package that is not
// served. It shows toasts in Windows' notification centre, which this machine lacks: this stand-in
// keeps only the members the program calls and writes each toast's text to standard output.
using System;
using System.Collections.Generic;

namespace Microsoft.Toolkit.Uwp.Notifications
{
    public class ToastContentBuilder
    {
        private readonly List<string> texts = new List<string>();

        public ToastContentBuilder AddText(string text)
        {
            texts.Add(text);
            return this;
        }

        public void Show()
        {
            Console.Out.WriteLine("Toast: " + string.Join(" | ", texts));
            Console.Out.Flush();
        }
    }

    public static class ToastNotificationManagerCompat
    {
        /// <summary>
        /// Removes the program's toasts and registration; nothing is registered here.
        /// </summary>
        public static void Uninstall() { }
    }
}
