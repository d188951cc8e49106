/*
 * Scans top-level windows of one class for a narrow window whose title contains a fixed
 * application name. For each candidate it reports whether any visible child render window passes a
 * size test supplied by the caller. Child sizes are divided by the screen scaling factor before
 * the test, so the predicate sees unscaled units. The first match ends both loops.
 */
using System;
using System.Windows.Automation;

namespace Zentadex
{
    class daldebexToastSearch
    {

        internal static bool IsTeamsToasting(Func<RECT, bool> identify)
        {
            bool result = false;
            // FindWindowEx with a zero parent and the previous hit as the child-after argument
            // enumerates the top-level windows of this class one by one until it returns zero.
            for (IntPtr hWnd = PInvoke.FindWindowEx(IntPtr.Zero, IntPtr.Zero, "Chrome_WidgetWin_1", null); hWnd != IntPtr.Zero; hWnd = PInvoke.FindWindowEx(IntPtr.Zero, hWnd, "Chrome_WidgetWin_1", null))
            {
                string wndTitle = PInvoke.getHwndTitle(hWnd);

                RECT parentPos;
                if (PInvoke.GetClientRect(hWnd, out parentPos))
                {
                    // GetClientRect always reports Left as 0, so Right is the client width, and
                    // only windows narrower than 400 are candidates.
                    if (wndTitle.Contains("Microsoft Teams") && parentPos.Right < 400)
                    {
                        // The first child is sought under the D3D class, or else under the
                        // render-widget class. Later steps search only the D3D class, so after the
                        // fallback, only that render child and the D3D siblings after it are
                        // visited.
                        IntPtr hwndSearch = PInvoke.FindWindowEx(hWnd, IntPtr.Zero, "Intermediate D3D Window", null);
                        if (hwndSearch == IntPtr.Zero)
                            hwndSearch = PInvoke.FindWindowEx(hWnd, IntPtr.Zero, "Chrome_RenderWidgetHostHWND", null);
                        while (hwndSearch != IntPtr.Zero)
                        {
                            if (PInvoke.IsWindowVisible(hwndSearch))
                            {
                                RECT childRect;
                                PInvoke.GetClientRect(hwndSearch, out childRect);

                                int style = PInvoke.GetWindowLong(hwndSearch, PInvoke.GWL_STYLE);

                                double scaling = PInvoke.GetWindowsScreenScalingFactor(false);
                                // For example, at 150% scaling a 450 by 300 client area becomes
                                // 300 by 200 before identify sees it.
                                RECT childRectScaled = childRect.Scale(1 / scaling);

                                Logger.WriteLine("Child Window: Bottom: {0} Height: {1} Width: {2} Scaling: {3}% Resulting Height: {4} Resulting Width: {5} Style: {6}",
                                    childRect.Bottom,
                                    childRect.Height,
                                    childRect.Width,
                                    scaling * 100,
                                    childRectScaled.Height,
                                    childRectScaled.Width,
                                    style);

                                if (identify(childRectScaled))
                                {
                                    result = true;
                                    break;
                                }
                            }

                            hwndSearch = PInvoke.FindWindowEx(hWnd, hwndSearch, "Intermediate D3D Window", null);
                        }
                        // The break in the inner loop leaves only that loop, so this second break
                        // stops the top-level enumeration as well.
                        if (result)
                            break;
                    }
                }
                else
                {
                    Logger.WriteLine("Could not find Client rectangle for " + wndTitle);
                }
            }
            return result;
        }
    }
}
