using System;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zentadex.Tests
{
    /// <summary>
    /// Each test starts with none of the program's keys; Mono keeps them under MONO_REGISTRY_PATH.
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
