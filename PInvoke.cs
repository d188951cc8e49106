using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Zentadex
{
    /// <summary>
    /// The Windows calls that the Teams window searches use (user32).
    /// </summary>
    static class PInvoke
    {
        public const int GWL_STYLE = -16;

        public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern uint GetDpiForSystem();

        /// <summary>
        /// The window's title, empty when it has none.
        /// </summary>
        public static string getHwndTitle(IntPtr hWnd)
        {
            var title = new StringBuilder(GetWindowTextLength(hWnd) + 1);
            GetWindowText(hWnd, title, title.Capacity);
            return title.ToString();
        }

        /// <summary>
        /// The screen scaling: 1.5 at 150 %, or 150 when a percentage is asked for.
        /// </summary>
        public static double GetWindowsScreenScalingFactor(bool percentage = true)
        {
            double factor = GetDpiForSystem() / 96.0;
            return percentage ? factor * 100 : factor;
        }
    }

    /// <summary>
    /// A window rectangle as user32 fills it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int Width => Right - Left;
        public int Height => Bottom - Top;

        public RECT Scale(double factor)
        {
            return new RECT { Left = (int)(Left * factor), Top = (int)(Top * factor), Right = (int)(Right * factor), Bottom = (int)(Bottom * factor) };
        }
    }
}
