/*
 * Lists the instant-messaging providers registered under HKCU\SOFTWARE\IM Providers and reads
 * which one is the default. ReadIMProviders first gets the subkey names. It then reopens the key
 * for each name to read that provider's "UpAndRunning" value into an IMProvider.
 */
using Microsoft.Win32;
using System.Collections.Generic;

namespace Zentadex
{
    public class IMProvider
    {
        private const string registrypath = @"SOFTWARE\IM Providers";
        public string name { get; set; }

        public int upandrunning { get; set; }
        /// <summary>
        /// Creates one IMProvider per subkey, in the order GetSubKeyNames returns them.
        /// </summary>
        internal static List<IMProvider> ReadIMProviders()
        {
            List<IMProvider> providers = new List<IMProvider>();
            List<string> subkeys = GetSubkeyList();

            foreach(string provider in subkeys)
            {
                IMProvider item = new IMProvider();
                item.name = provider;
                item.upandrunning = GetUpAndRunning(provider);
                providers.Add(item);
            }
            return providers;
        }

        internal static string GetDefaultProvider()
        {
            using RegistryKey k = OpenKey();
            // A missing key and a missing "DefaultIMApp" value both yield the dashed placeholder
            // instead of null.
            return (string)(k?.GetValue("DefaultIMApp") ?? "-------------");
            
        }
        private static List<string> GetSubkeyList()
        {
            List<string> list = new List<string>();
            RegistryKey key = OpenKey();
            // Without the IM Providers key the result is an empty list, so ReadIMProviders returns
            // no providers.
            if (key == null) return list;

            foreach (string name in key.GetSubKeyNames())
            {
                list.Add(name);
            }
            key.Close();
            return list;
        }

        private static int GetUpAndRunning(string provider)
        {
            using RegistryKey key = OpenKey();
            using RegistryKey subkey = key.OpenSubKey(provider);
            // A provider subkey that has no "UpAndRunning" value reports -1.
            return (int)subkey.GetValue("UpAndRunning", -1);

        }

        /// <summary>
        /// Opens HKCU\SOFTWARE\IM Providers read-only in the 64-bit view. OpenSubKey returns null
        /// when the path is absent.
        /// </summary>
        private static RegistryKey OpenKey()
        {
            RegistryKey rootkey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
            return rootkey.OpenSubKey(registrypath,false);

        }
    }
}
