/*
 * Reads and writes settings under a fixed registry path. A read checks four places in order and
 * takes the first non-null value: the policy key under LocalMachine, the policy key under
 * CurrentUser, the plain key under CurrentUser, then the plain key under LocalMachine. If none has
 * it, the read returns the caller's default. The typed getters cast the resulting object. Writers
 * touch only the CurrentUser plain key, so a policy value, when present, wins over anything the
 * setters store.
 */
using Microsoft.Win32;
using System.Collections.Generic;


namespace Zentadex
{	
	internal class BusyLightRegistry
	{
		const string regString = "Software\\Busylight";
		const string regStringPolicy = "Software\\Policies\\Busylight";
		
	    /// <summary>
	    /// Reads from the base key itself by passing an empty subkey, which the other overload
	    /// appends after a backslash.
	    /// </summary>
	    private static object GetValue(string name, object defaultvalue)
	    {
	   	    return GetValue("", name, defaultvalue);
	    }
        private static object GetValue(string subkey, string name, object defaultvalue)
        {
            object value = null;
            // The policy lookups have their own try, so a logged failure there still lets the
            // plain keys be read.
            try
            {
                RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regStringPolicy + "\\" + subkey, RegistryKeyPermissionCheck.ReadSubTree);
                if (key != null)
                    value = key.GetValue(name);
                // Closed before reuse, because the same variable then holds the CurrentUser policy
                // key.
                key?.Close();
                if (value == null)
                {
                    key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regStringPolicy + "\\" + subkey, RegistryKeyPermissionCheck.ReadSubTree);
                    if (key != null)
                        value = key.GetValue(name);
                    key?.Close();
                }
            }
            catch (System.Exception e) { Logger.WriteLine("Busylight: Exception accessing policy registry:" + e); }
            // Unlike the policy order, the plain keys prefer CurrentUser over LocalMachine, so a
            // per-user value written by the setters beats a machine-wide one.
            try
            {
                if (value == null)
                {
                    using RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(regString + "\\" + subkey, RegistryKeyPermissionCheck.ReadSubTree);
                    if (key != null)
                        value = key.GetValue(name);
                }
                if (value == null)
                {
                    using RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regString + "\\" + subkey, RegistryKeyPermissionCheck.ReadSubTree);
                    if (key != null)
                        value = key.GetValue(name);
                }
            }
            catch { Logger.WriteLine("Busylight: Exception accessing HKCU/HKLM registry "); }
            // The default applies only when all four places lack the value or threw. A found value
            // keeps the type the registry holds, e.g. a DWORD comes back as int and a REG_SZ as
            // string.
            if (value == null)
                value = defaultvalue;

            return value;
        }

        public static string GetStringValue(string name)
        {
            return (string)GetValue(name, "");
        }

        public static string GetStringValue(string name, string defaultvalue)
        {
            return (string)GetValue(name, defaultvalue);
        }

        /// <summary>
        /// Registry DWORDs read back as int, so the cast matches values stored as DWord. A value
        /// absent everywhere yields 0.
        /// </summary>
        public static int GetDwordValue(string name)
        {
            return (int)GetValue(name, 0);
        }

        public static int GetDwordValue(string name, int defaultvalue)
        {
            return (int)GetValue(name, defaultvalue);
        }

        public static int GetDwordValue(string subkey, string name)
        {
            return (int)GetValue(subkey, name, 0);
        }

        public static int GetDwordValue(string subkey, string name, int defaultValue)
        {
            return (int)GetValue(subkey, name, defaultValue);
        }

        public static List<string> GetStringList(string name)
        {
            List<string> returnList = new List<string>();
            // Passing null as the default lets an absent value be detected, so the method returns
            // an empty list instead of touching Length on null.
            object objValue = GetValue(name, null);

            if (objValue != null)
            {
                // REG_MULTI_SZ values come back as string[]. Each element is copied into the new
                // list in its stored order.
                string[] currentArray = (string[])objValue;
                for (int i = 0; i < currentArray.Length; i++)
                {
                    returnList.Add(currentArray[i]);
                }
            }
            return returnList;
        }

        /// <summary>
        /// CreateSubKey opens the key when it exists and creates it otherwise, so the first write
        /// needs no setup.
        /// </summary>
        public static void SetStringValue(string name, string value)
        {
            using RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(regString);
            key.SetValue(name, value, RegistryValueKind.String);
        }

        public static void SetDwordValue(string name, int value)
        {
            using RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(regString);
            key.SetValue(name, value, RegistryValueKind.DWord);
        }

        public static void SetDwordValue(string subkey, string name, int value)
        {
            // Like the base key writes, this creates the subkey when absent.
            using RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(regString + "\\" + subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            key.SetValue(name, value, RegistryValueKind.DWord);
        }

        public static void SetStringListValue(string name, string[] value)
        {
            using RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(regString, RegistryKeyPermissionCheck.ReadWriteSubTree);
            key.SetValue(name, value, RegistryValueKind.MultiString);
        }

    }
}
