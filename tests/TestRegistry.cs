using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zentadex.Tests
{
    /// <summary>
    /// Each test starts with none of the program's keys (Mono keeps them under the home folder and
    /// MONO_REGISTRY_PATH) and no meeting mode remembered by Config.
    /// </summary>
    public abstract class TestRegistry
    {
        protected const string Settings = @"Software\Busylight";
        protected const string Policies = @"Software\Policies\Busylight";

        protected TestRegistry()
        {
            foreach (var hive in new[] { RegistryHive.CurrentUser, RegistryHive.LocalMachine })
                foreach (var path in new[] { Settings, Policies, @"SOFTWARE\IM Providers" })
                    RegistryKey.OpenBaseKey(hive, RegistryView.Registry64).DeleteSubKeyTree(path, false);
            typeof(Config).GetField("lastset", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// One UI thread for every form, as in the program: Mono's WinForms posts work to the
        /// thread that made the first form.
        /// </summary>
        private static readonly BlockingCollection<Action> uiThread = StartUIThread();

        private static BlockingCollection<Action> StartUIThread()
        {
            var work = new BlockingCollection<Action>();
            var ui = new Thread(() => { foreach (var item in work.GetConsumingEnumerable()) item(); }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            return work;
        }

        protected static void OnUIThread(Action test)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            uiThread.Add(() =>
            {
                try { test(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Lets the UI thread handle its messages and posted work for a while.
        /// </summary>
        protected static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        protected static void Set(RegistryHive hive, string path, string name, object value)
        {
            using (var key = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64).CreateSubKey(path))
                key.SetValue(name, value);
        }

        protected static object Get(RegistryHive hive, string path, string name)
        {
            using (var key = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64).OpenSubKey(path))
                return key?.GetValue(name);
        }
    }
}
