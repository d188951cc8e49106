using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Zentadex.GlobalHook
{
    /// <summary>
    /// Reports pointer movement anywhere on the screen. While a handler is subscribed the pointer
    /// position is watched; watching stops when the last handler goes.
    /// </summary>
    static class HookManager
    {
        private const int WatchInterval = 100; // milliseconds
        private static readonly object watchLock = new object();
        private static MouseEventHandler mouseMove;
        private static System.Threading.Timer watcher;
        private static Point lastPosition;

        /// <summary>
        /// Whether watching the pointer could start.
        /// </summary>
        public static bool MouseMoveOK { get; private set; }

        public static event MouseEventHandler MouseMove
        {
            add
            {
                lock (watchLock)
                {
                    mouseMove += value;
                    if (watcher != null)
                        return;
                    try
                    {
                        lastPosition = Control.MousePosition;
                        watcher = new System.Threading.Timer(Watch, null, WatchInterval, WatchInterval);
                        MouseMoveOK = true;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLine("HookManager: pointer can't be watched: " + ex.Message);
                        MouseMoveOK = false;
                    }
                }
            }
            remove
            {
                lock (watchLock)
                {
                    mouseMove -= value;
                    if (mouseMove == null && watcher != null)
                    {
                        watcher.Dispose();
                        watcher = null;
                    }
                }
            }
        }

        private static void Watch(object state)
        {
            Point position = Control.MousePosition;
            if (position == lastPosition)
                return;
            lastPosition = position;
            mouseMove?.Invoke(null, new MouseEventArgs(MouseButtons.None, 0, position.X, position.Y, 0));
        }
    }
}
