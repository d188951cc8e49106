/*
 * Tracks the PIDs of every running process with one configured name and finds top-level windows
 * that belong to them, by class name or by window title. Each lookup first calls
 * RefreshPidsIfNeeded, which rescans through AcquireProcesses when the PID set is empty or older
 * than 15 seconds. It then walks all top-level windows with EnumWindows and skips any window whose
 * owning PID is not tracked, before it reads the class or title text into shared buffers. Exited
 * handlers remove PIDs as processes end and raise ProcessExited once the last one is gone.
 * ProcessWatcher_OLD runs the same single lookup with static state and a fixed process name and
 * class name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using Zentadex.Properties;

namespace Zentadex
{
    public class ProcessWatcher
    {
        #region DLL IMPORTS

        /// <summary>
        /// Callback shape for EnumWindows: it receives each top-level window handle and the lParam
        /// passed in, and returning false stops the enumeration.
        /// </summary>
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = false)]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = false)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll", SetLastError = false, CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll", SetLastError = false, CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        #endregion

        /// <summary>
        /// PIDs from the last scan, shrunk by Exited handlers; while the set is empty, every lookup
        /// rescans before giving up.
        /// </summary>
        private readonly HashSet<uint> _pids    = new HashSet<uint>();
        /// <summary>
        /// Process objects are kept so that their Exited events can fire; they are disposed and
        /// replaced on each rescan.
        /// </summary>
        private readonly List<Process> _processes = new List<Process>();
        /// <summary>
        /// Shared by all lookup callbacks, which run synchronously inside EnumWindows, so one
        /// buffer is cleared and reused per window; its Capacity of 256 is also the length passed
        /// to the native call.
        /// </summary>
        private readonly StringBuilder _classNameBuffer = new StringBuilder(256);
        private readonly StringBuilder _titleBuffer     = new StringBuilder(256);
        private readonly TimeSpan  _pidScanInterval  = TimeSpan.FromSeconds(15);
        private readonly string    _processName;
        private readonly string    _windowClassName;
        /// <summary>
        /// Guards _pids, _processes and _exitEventFired between AcquireProcesses and the Exited
        /// handlers, which run on other threads.
        /// </summary>
        private readonly object    _lock = new object();

        /// <summary>
        /// Makes ProcessExited fire once per scan: it is set when the last PID exits and cleared by
        /// the next AcquireProcesses.
        /// </summary>
        private bool _exitEventFired = false;
        /// <summary>
        /// PID owning the last matched window; windows of this PID pass the filter without the
        /// _pids lookup. It is reset to 0 on each rescan.
        /// </summary>
        private uint _lastHitPid       = 0;
        private DateTime _lastPidScan  = DateTime.MinValue;

        /// <summary>
        /// Raised with the exiting process's name when the last tracked PID exits; it is invoked
        /// from the Exited handler while _lock is held.
        /// </summary>
        public event EventHandler<string> ProcessExited;
        /// <summary>
        /// Reading this property can trigger a rescan; it is true while at least one watched PID is
        /// known.
        /// </summary>
        internal bool IsProcessUp { get {
            RefreshPidsIfNeeded();
            return _pids.Count > 0; 
        } }

        public ProcessWatcher(string processName)
        {
            _processName = processName;
        }

        /// <summary>
        /// The parameterless FindWindowByClassName and FindNextWindowByClassName need this
        /// overload, since they throw when no class name was given.
        /// </summary>
        public ProcessWatcher(string processName, string windowClassName)
        {
            _processName      = processName;
            _windowClassName  = windowClassName;
        }

        /// <summary>
        /// Scans eagerly; lookups also scan on demand whenever the PID set is empty.
        /// </summary>
        public void Initialize()
        {
            AcquireProcesses();
        }

        public IntPtr FindWindowByClassName()
        {
            if (string.IsNullOrEmpty(_windowClassName))
            {
                throw new InvalidOperationException("Window class name must be configured in cunstructor for this method.");
            }
            return FindWindowByClassName(_windowClassName);
        }
        /// <summary>
        /// Returns the first top-level window, in EnumWindows order, whose class name equals
        /// windowClassName exactly and case-sensitively, or IntPtr.Zero. A processName other than
        /// the configured one resolves that name's PIDs afresh on every call, and _lastHitPid is
        /// left unchanged.
        /// </summary>
        public IntPtr FindWindowByClassName(string windowClassName, string processName = null)
        {
            HashSet<uint> pids;

            // A null processName, or one equal to the configured name ignoring case, uses the
            // cached PIDs.
            if (processName == null || processName.Equals(_processName, StringComparison.OrdinalIgnoreCase))
            {
                RefreshPidsIfNeeded();
                if (_pids.Count == 0) return IntPtr.Zero;
                pids = _pids;
            }
            else
            {
                // One-off scan; these PIDs are neither cached nor watched for exit.
                pids = ResolveProcessPids(processName);
                if (pids.Count == 0) return IntPtr.Zero;
            }

            var found = IntPtr.Zero;

            // The callback writes found, and EnumWindows calls it synchronously, so found holds
            // the match once the call returns.
            EnumWindows((hwnd, _) =>
            {
                GetWindowThreadProcessId(hwnd, out var pid);
                // This is cheaper than reading the class name, so windows from unrelated processes
                // are filtered out first. The last hit belongs to the watched process, so it only
                // counts when the watched PIDs are searched.
                if ((pid != _lastHitPid || pids != _pids) && !pids.Contains(pid)) return true;

                _classNameBuffer.Clear();
                GetClassName(hwnd, _classNameBuffer, _classNameBuffer.Capacity);

                if (_classNameBuffer.ToString() == windowClassName)
                {
                    if (processName == null || processName.Equals(_processName, StringComparison.OrdinalIgnoreCase))
                        _lastHitPid = pid;
                    found = hwnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);

            return found;
        }

        public IntPtr FindNextWindowByClassName(IntPtr childAfter = default)
        {
            if (string.IsNullOrEmpty(_windowClassName))
            {
                throw new InvalidOperationException("Window class name must be configured in cunstructor for this method.");
            }
            return FindNextWindowByClassName(_windowClassName, childAfter);
        }

        /// <summary>
        /// Skips windows in enumeration order up to and including childAfter, then returns the
        /// first later match. With the default IntPtr.Zero it acts like a first-match search. If
        /// childAfter is never seen, for example because that window closed, nothing is checked and
        /// IntPtr.Zero comes back. Passing each result back as childAfter steps through all matches
        /// while the window order stays the same.
        /// </summary>
        public IntPtr FindNextWindowByClassName(string className, IntPtr childAfter = default)
        {
            RefreshPidsIfNeeded();
            if (_pids.Count == 0) return IntPtr.Zero;

            var found          = IntPtr.Zero;
            var passedChildAfter = childAfter == IntPtr.Zero;

            EnumWindows(delegate (IntPtr hwnd, IntPtr _) {
                if (!passedChildAfter)
                {
                    if (hwnd == childAfter) passedChildAfter = true;
                    return true;
                }
                GetWindowThreadProcessId(hwnd, out var pid);
                if (pid != _lastHitPid && !_pids.Contains(pid)) return true;
                _classNameBuffer.Clear();
                GetClassName(hwnd, _classNameBuffer, _classNameBuffer.Capacity);
                if (_classNameBuffer.ToString() == className)
                {
                    _lastHitPid = pid;
                    found       = hwnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);

            return found;
        }

        /// <summary>
        /// The result has a key for each distinct name, possibly with an empty list, even when no
        /// watched process runs. The callback always returns true, so every window is visited.
        /// </summary>
        public Dictionary<string, List<IntPtr>> FindAllWindowsByClassName(params string[] classNames)
        {
            var results = new Dictionary<string, List<IntPtr>>();
            foreach (var name in classNames) results[name] = new List<IntPtr>();

            RefreshPidsIfNeeded();
            if (_pids.Count == 0) return results;

            EnumWindows(delegate (IntPtr hwnd, IntPtr _) {
                GetWindowThreadProcessId(hwnd, out var pid);
                if (pid != _lastHitPid && !_pids.Contains(pid)) return true;

                _classNameBuffer.Clear();
                GetClassName(hwnd, _classNameBuffer, _classNameBuffer.Capacity);
                string cls = _classNameBuffer.ToString();

                if (results.ContainsKey(cls))
                {
                    _lastHitPid = pid;
                    results[cls].Add(hwnd);
                }
                return true;
            }, IntPtr.Zero);

            return results;
        }

        /// <summary>
        /// The match ignores case but must cover the whole title: a window titled "Inbox - App"
        /// does not match "Inbox".
        /// </summary>
        public IntPtr FindWindowByTitle(string title)
        {
            RefreshPidsIfNeeded();
            if (_pids.Count == 0) return IntPtr.Zero;

            var found = IntPtr.Zero;

            EnumWindows((hwnd, _) =>
            {
                GetWindowThreadProcessId(hwnd, out var pid);
                if (pid != _lastHitPid && !_pids.Contains(pid)) return true;

                _titleBuffer.Clear();
                GetWindowText(hwnd, _titleBuffer, _titleBuffer.Capacity);

                if (_titleBuffer.ToString().Equals(title, StringComparison.OrdinalIgnoreCase))
                {
                    _lastHitPid = pid;
                    found = hwnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);

            return found;
        }

        /// <summary>
        /// Returns the first match for each distinct class name, and IntPtr.Zero for a name not
        /// found.
        /// </summary>
        public Dictionary<string, IntPtr> FindFirstWindowsByClassNames(params string[] classNames)
        {
            var results = new Dictionary<string, IntPtr>();
            foreach (var name in classNames) results[name] = IntPtr.Zero;

            RefreshPidsIfNeeded();
            if (_pids.Count == 0) return results;

            int found = 0;

            EnumWindows((hwnd, _) =>
            {
                GetWindowThreadProcessId(hwnd, out var pid);
                if (pid != _lastHitPid && !_pids.Contains(pid)) return true;

                _classNameBuffer.Clear();
                GetClassName(hwnd, _classNameBuffer, _classNameBuffer.Capacity);
                string cls = _classNameBuffer.ToString();

                if (results.ContainsKey(cls) && results[cls] == IntPtr.Zero)
                {
                    _lastHitPid  = pid;
                    results[cls] = hwnd;
                    found++;
                }
                // Stops once found reaches the array length. found counts filled keys, so when a
                // name appears twice (two entries, one key) it never gets there and every window
                // is visited.
                return found < classNames.Length;
            }, IntPtr.Zero);

            return results;
        }

        public Dictionary<string, IntPtr> FindWindowsByTitles(params string[] titles)
        {
            var results = new Dictionary<string, IntPtr>();
            foreach (var title in titles) results[title] = IntPtr.Zero;

            RefreshPidsIfNeeded();
            if (_pids.Count == 0) return results;

            int found = 0;

            EnumWindows((hwnd, _) =>
            {
                GetWindowThreadProcessId(hwnd, out var pid);
                if (pid != _lastHitPid && !_pids.Contains(pid)) return true;

                _titleBuffer.Clear();
                GetWindowText(hwnd, _titleBuffer, _titleBuffer.Capacity);
                string wndTitle = _titleBuffer.ToString();

                // An untitled window reads as an empty string, so passing "" as a title matches
                // the first untitled watched window.
                if (results.ContainsKey(wndTitle) && results[wndTitle] == IntPtr.Zero)
                {
                    _lastHitPid      = pid;
                    results[wndTitle] = hwnd;
                    found++;
                }
                return found < titles.Length;
            }, IntPtr.Zero);

            return results;
        }

        /// <summary>
        /// Does both lookups in one enumeration; it reads the class only when class names were
        /// given and the title only when titles were given.
        /// </summary>
        public (Dictionary<string, IntPtr> byClass, Dictionary<string, IntPtr> byTitle)
            FindWindows(string[] classNames = null, string[] titles = null)
        {
            var byClass = new Dictionary<string, IntPtr>();
            var byTitle = new Dictionary<string, IntPtr>();

            if (classNames != null)
                foreach (var name in classNames) byClass[name] = IntPtr.Zero;
            if (titles != null)
                foreach (var title in titles) byTitle[title] = IntPtr.Zero;

            RefreshPidsIfNeeded();
            if (_pids.Count == 0) return (byClass, byTitle);

            int found = 0;
            // total counts distinct keys, and a window matching both a class and a title adds 2 to
            // found. For example, with one class and one title, a window matching both ends the
            // walk at once.
            int total = byClass.Count + byTitle.Count;

            EnumWindows((hwnd, _) =>
            {
                GetWindowThreadProcessId(hwnd, out var pid);
                if (pid != _lastHitPid && !_pids.Contains(pid)) return true;

                if (byClass.Count > 0)
                {
                    _classNameBuffer.Clear();
                    GetClassName(hwnd, _classNameBuffer, _classNameBuffer.Capacity);
                    string cls = _classNameBuffer.ToString();
                    if (byClass.ContainsKey(cls) && byClass[cls] == IntPtr.Zero)
                    {
                        _lastHitPid   = pid;
                        byClass[cls]  = hwnd;
                        found++;
                    }
                }

                if (byTitle.Count > 0)
                {
                    _titleBuffer.Clear();
                    GetWindowText(hwnd, _titleBuffer, _titleBuffer.Capacity);
                    string wndTitle = _titleBuffer.ToString();
                    if (byTitle.ContainsKey(wndTitle) && byTitle[wndTitle] == IntPtr.Zero)
                    {
                        _lastHitPid    = pid;
                        byTitle[wndTitle] = hwnd;
                        found++;
                    }
                }

                return found < total;
            }, IntPtr.Zero);

            return (byClass, byTitle);
        }

        /// <summary>
        /// A call 16 s after a scan rescans and one at 10 s does not. While no watched process
        /// runs, every call rescans.
        /// </summary>
        private void RefreshPidsIfNeeded()
        {
            if (_pids.Count == 0 || DateTime.UtcNow - _lastPidScan > _pidScanInterval)
                AcquireProcesses();
        }

        /// <summary>
        /// Each Process object is disposed right away, since only the IDs are kept.
        /// </summary>
        private static HashSet<uint> ResolveProcessPids(string processName)
        {
            var pids = new HashSet<uint>();
            foreach (Process proc in Process.GetProcessesByName(processName))
            {
                pids.Add((uint)proc.Id);
                proc.Dispose();
            }
            return pids;
        }

        /// <summary>
        /// Replaces the tracked state with a fresh snapshot: old Process objects are disposed, the
        /// PID set and _lastHitPid are cleared, and each new process gets an Exited handler.
        /// Holding _lock means a concurrent Exited handler sees either the old state or the new
        /// one.
        /// </summary>
        private void AcquireProcesses()
        {
            lock (_lock)
            {
                _exitEventFired = false;

                foreach (Process proc in _processes) proc.Dispose();

                _processes.Clear();
                _pids.Clear();
                _lastHitPid = 0;

                foreach (Process proc in Process.GetProcessesByName(_processName))
                {
                    _pids.Add((uint)proc.Id);
                    _processes.Add(proc);

                    // Exited is raised only while this is true.
                    proc.EnableRaisingEvents = true;
                    // Each handler captures its own proc. Removing the PID keeps the set current
                    // between rescans; once the set is empty, ProcessExited fires and the next
                    // lookup rescans.
                    proc.Exited += (s, e) => {
                        lock (_lock)
                        {
                            _pids.Remove((uint)proc.Id);
                            _processes.Remove(proc);

                            if (_pids.Count == 0 && !_exitEventFired)
                            {
                                _exitEventFired = true;
                                ProcessExited?.Invoke(this, proc.ProcessName);
                            }
                        }
                    };
                }

                _lastPidScan = DateTime.UtcNow;
            }
        }
    }

    /// <summary>
    /// Static lookup of one fixed window class in processes with one fixed name; all callers share
    /// its state. Its native calls go through PInvoke, not the imports above.
    /// </summary>
    internal class ProcessWatcher_OLD
    {
        private static readonly TimeSpan      _pidScanInterval = TimeSpan.FromSeconds(15);
        private static readonly StringBuilder _classNameBuffer = new StringBuilder(256);
        private static DateTime               _lastPidScan     = DateTime.MinValue;
        private static HashSet<uint>          _webexPids       = new HashSet<uint>();
        private static uint                   _lastHitPid      = 0;
        private static List<Process>          _webexProcesses  = new List<Process>();

        internal static IntPtr FindToastWindow()
        {
            if (_webexPids.Count == 0 || DateTime.UtcNow - _lastPidScan > _pidScanInterval)
                AcquireProcesses();
            if (_webexPids.Count == 0) return IntPtr.Zero;

            var found = IntPtr.Zero;

            PInvoke.EnumWindows((hwnd, _) =>
            {
                PInvoke.GetWindowThreadProcessId(hwnd, out var pid);
                if (pid != _lastHitPid && !_webexPids.Contains(pid)) return true;

                _classNameBuffer.Clear();
                PInvoke.GetClassName(hwnd, _classNameBuffer, _classNameBuffer.Capacity);

                if (_classNameBuffer.ToString() == "Qt653QWindow")
                {
                    _lastHitPid = pid;
                    found = hwnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);

            return found;
        }

        private static void AcquireProcesses()
        {
            foreach (Process proc in _webexProcesses) proc.Dispose();

            _webexProcesses.Clear();
            _webexPids.Clear();
            _lastHitPid = 0;

            foreach (Process proc in Process.GetProcessesByName("CiscoCollabHost"))
            {
                _webexPids.Add((uint)proc.Id);
                _webexProcesses.Add(proc);

                proc.EnableRaisingEvents = true;
                proc.Exited += (s, e) => {
                    _webexPids.Remove((uint)proc.Id);
                    _webexProcesses.Remove(proc);
                };
            }

            _lastPidScan = DateTime.UtcNow;
        }
    }
}
