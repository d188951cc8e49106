/*
 * Wraps the Windows registry for the Busylight settings: reads search up to four keys in a fixed
 * order, HKLM policy, HKCU policy, HKCU settings, then HKLM settings, and return the first value
 * found or the caller's default. A hit under either policy key sets readOnly, letting callers
 * treat a setting as fixed. Each write method targets the current user's settings key, so a policy
 * value keeps winning over anything written. Typed getters cast the raw object, and caller-name
 * overloads let a property use its own name as the value name. Also offers Win32 declarations,
 * existence checks, subkey listing and a Windows version string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Zentadex
{
    /// <summary>
    /// The lowest key a lookup reaches; LocalMachine means the whole order, policies to machine.
    /// </summary>
    enum RegistryBase { LocalMachine }

    class Registry 
    {
        /// <summary>
        /// Access-rights flags in the layout the Win32 registry functions take as samDesired;
        /// [Flags] lets them be combined.
        /// </summary>
        [Flags()]
        public enum RegSAM
        {
            QueryValue = 0x00000001,
            SetValue = 0x00000002,
            CreateSubKey = 0x00000004,
            EnumerateSubKeys = 0x00000008,
            Notify = 0x00000010,
            CreateLink = 0x00000020,
            WOW64_32Key = 0x00000200,
            WOW64_64Key = 0x00000100,
            WOW64_Res = 0x00000300,
            Read = 0x00020019,
            Write = 0x00020006,
            Execute = 0x00020019,
            AllAccess = 0x000f003f
        }

        private enum RegistryRights
        {
            ReadKey = 131097,
            WriteKey = 131078
        }

        /// <summary>
        /// Selects the registry view that _openSubKey opens: default, 64-bit or 32-bit.
        /// </summary>
        private enum RegWow64Options
        {
            None = 0,
            KEY_WOW64_64KEY = 0x0100,
            KEY_WOW64_32KEY = 0x0200
        }

        /// <summary>
        /// Options and disposition values for RegCreateKeyEx, laid out as the Win32 call expects.
        /// </summary>
        [Flags()]
        public enum RegOption
        {
            NonVolatile = 0x0000,
            Volatile = 0x0001,
            CreateLink = 0x0002,
            BackupRestore = 0x0004,
            OpenLink = 0x0008
        }

        public enum RegResult
        {
            CreatedNewKey = 0x00000001,
            OpenedExistingKey = 0x00000002
        }

        /// <summary>
        /// Settings key under each hive; its policy twin below lives under Software\Policies and is
        /// only ever read by this class, never written.
        /// </summary>
        private const string regString = @"Software\Busylight";
        private const string regStringPolicy = @"Software\Policies\Busylight";

        /// <summary>
        /// Raw Win32 calls that return a Win32 error code, 0 on success.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int RegOpenKeyEx(IntPtr hKey, string subKey, int ulOptions, int samDesired, out int phkResult);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto)]
        public static extern int RegCreateKeyEx(
            IntPtr hKey, string lpSubKey, int Reserved, string lpClass, RegOption dwOptions,
            RegSAM samDesired, IntPtr lpSecurityAttributes, out IntPtr phkResult, out RegResult lpdwDisposition);

        /// <summary>
        /// Lookup stops at the first key holding the name; for example, if both HKCU policy and
        /// HKCU settings hold the value, the policy one is returned with readOnly true. Every key
        /// is opened in the 64-bit view, and exceptions are not caught here.
        /// </summary>
        private static object GetValue(string name, object defaultvalue, out bool readOnly)
        {
            object resvalue = null;
            // Search HKLM for policy entries (registry)
            readOnly = false;
            RegistryKey regkey = _openSubKey(Microsoft.Win32.Registry.LocalMachine, Registry.regStringPolicy, false, Registry.RegWow64Options.KEY_WOW64_64KEY);
            // A missing key gives null from _openSubKey and that stage is simply skipped.
            if (regkey != null)
            {
                resvalue = regkey.GetValue(name);
                regkey.Close();
                if (resvalue != null)
                {
                    readOnly = true;
                    Logger.WriteLine("HKLM Policy regkey: " + name + " = " + (resvalue != null ? resvalue.ToString() : null));
                }
            }
            // Search HKCU for policy entries (registry)
            if (resvalue == null)
            {
                regkey = _openSubKey(Microsoft.Win32.Registry.CurrentUser, Registry.regStringPolicy, false, Registry.RegWow64Options.KEY_WOW64_64KEY);
                if (regkey != null)
                {
                    resvalue = regkey.GetValue(name);
                    regkey.Close();
                    if (resvalue != null)
                    {
                        readOnly = true;
                        Logger.WriteLine("HKCU Policy regkey: " + name + " = " + (resvalue != null ? resvalue.ToString() : null));
                    }
                }
            }

            // Search in HKCU for user-specific keys
            if (resvalue == null)
            {
                regkey = _openSubKey(Microsoft.Win32.Registry.CurrentUser, Registry.regString, false, Registry.RegWow64Options.KEY_WOW64_64KEY);
                if (regkey != null)
                {
                    resvalue = regkey.GetValue(name);
                    regkey.Close();
                }
            }
            // Search in HKLM for non-user-specific keys
            if (resvalue == null)
            {
                regkey = _openSubKey(Microsoft.Win32.Registry.LocalMachine, Registry.regString, false, Registry.RegWow64Options.KEY_WOW64_64KEY);
                if (regkey != null)
                {
                    resvalue = regkey.GetValue(name);
                    regkey.Close();
                }
            }
            // Only a missing value falls back to the default; a stored value of any type,
            // including an empty string, is returned as is.
            if (resvalue == null)
            {
                resvalue = defaultvalue;
            }
            return resvalue;
        }

        /// <summary>
        /// Same four-stage order, but under a named subkey of each location. The two policy stages
        /// and the two settings stages sit in separate try blocks, so an exception logs a line and
        /// skips the rest of its block. The HKCU settings stage uses CreateSubKey, which creates
        /// the user's subkey if it is absent, and the HKLM stage opens in the process's default
        /// view.
        /// </summary>
        private static object GetValue(string subkey, string name, object defaultvalue, out bool readOnly)
        {
            object resvalue = null;
            readOnly = false;

            // Search HKLM for policy entries (registry)
            try
            {
                RegistryKey regkey = _openSubKey(Microsoft.Win32.Registry.LocalMachine, Registry.regStringPolicy + "\\" + subkey, false, Registry.RegWow64Options.KEY_WOW64_64KEY);
                if (regkey != null)
                {
                    resvalue = regkey.GetValue(name);
                    regkey.Close();
                    if (resvalue != null)
                    {
                        readOnly = true;
                        Logger.WriteLine("HKLM Policy regkey: " + name + "." + subkey + " = " + (resvalue != null ? resvalue.ToString() : null));
                    }
                }
                // Search HKCU for policy entries (registry)
                if (resvalue == null)
                {
                    regkey = _openSubKey(Microsoft.Win32.Registry.CurrentUser, Registry.regStringPolicy + "\\" + subkey, false, Registry.RegWow64Options.KEY_WOW64_64KEY);
                    if (regkey != null)
                    {
                        resvalue = regkey.GetValue(name);
                        regkey.Close();
                        if (resvalue != null)
                        {
                            readOnly = true;
                            Logger.WriteLine("HKCU Policy regkey: " + name + "." + subkey + " = " + (resvalue != null ? resvalue.ToString() : null));
                        }
                    }
                }
            }
            catch
            {
                Logger.WriteLine("Exception accessing Policy registry ");
            }

            try
            {
                // Search in HKCU for user-specific keys
                if (resvalue == null)
                {
                    using RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Registry.regString + "\\" + subkey);
                    if (regkey != null)
                    {
                        resvalue = regkey.GetValue(name);
                    }
                }
                // Search in HKLM for non-user-specific keys
                if (resvalue == null)
                {
                    using RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Registry.regString + "\\" + subkey);
                    if (regkey != null)
                    {
                        resvalue = regkey.GetValue(name);
                    }
                }
            }
            catch
            {
                Logger.WriteLine("Exception accessing registry ");
            }
            if (resvalue == null)
            {
                resvalue = defaultvalue;
            }
            return resvalue;
        }

        /// <summary>
        /// Checks presence only, whatever the value's type, in the order HKLM policy, HKCU
        /// settings, HKCU policy, HKLM settings, stopping at the first match. Only the first open
        /// is guarded, and CreateSubKey in the second stage creates the user's settings key if it
        /// is missing.
        /// </summary>
        public static bool ValueExists(string valuename)
        {
            bool bretval = false;

            RegistryKey keyHKLMPolicy = null;
            try { keyHKLMPolicy = _openSubKey(Microsoft.Win32.Registry.LocalMachine, Registry.regStringPolicy, false, Registry.RegWow64Options.KEY_WOW64_64KEY); }
            catch { Logger.WriteLine("Registry.ValueExists (HKLM\\" + valuename + "): Exception accessing registry "); }
            if (keyHKLMPolicy != null)
                bretval = keyHKLMPolicy.GetValueNames().Contains(valuename);
            keyHKLMPolicy?.Close();

            if (!bretval)
            {
                using RegistryKey keyHKCU = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Registry.regString);
                if (keyHKCU != null)
                    bretval = keyHKCU.GetValueNames().Contains(valuename);
            }
            if (!bretval)
            {
                using RegistryKey keyHKCUPolicy = _openSubKey(Microsoft.Win32.Registry.CurrentUser, Registry.regStringPolicy, false, Registry.RegWow64Options.KEY_WOW64_64KEY);
                if (keyHKCUPolicy != null)
                    bretval = keyHKCUPolicy.GetValueNames().Contains(valuename);
            }
            if (!bretval)
            {
                using RegistryKey key = _openSubKey(Microsoft.Win32.Registry.LocalMachine, Registry.regString, false, Registry.RegWow64Options.KEY_WOW64_64KEY);
                if (key != null)
                    bretval = key.GetValueNames().Contains(valuename);
            }
            return bretval;
        }

        /// <summary>
        /// Reads any HKLM path, not just the settings key, in the default view; returns null when
        /// the key or the value is absent.
        /// </summary>
        internal static object GetHKLMValue(string subkey, string name)
        {
            object resvalue = null;
            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subkey);
            if (key != null)
            {
                resvalue = key.GetValue(name);
            }
            return resvalue;
        }

        /// <summary>
        /// The default is the empty string. A stored value that is not a string, such as a DWORD,
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public static string GetStringValue(string name)
        {
            bool dummy;
            return (string)GetValue(name, "", out dummy);
        }

        public static string GetStringValue(string name, string defaultvalue)
        {
            bool dummy;
            return (string)GetValue(name, defaultvalue, out dummy);
        }

        public static string GetStringValue(string name, string defaultvalue, out bool readOnly)
        {
            return (string)GetValue(name, defaultvalue, out readOnly);
        }

        public static string GetStringValue(string subkey, string name, string defaultvalue, out bool readOnly)
        {
            return (string)GetValue(subkey, name, defaultvalue, out readOnly);
        }

        /// <summary>
        /// The default is 0. The cast unboxes, so the stored value must be a REG_DWORD; a string or
        /// QWORD value makes it throw InvalidCastException.
        /// </summary>
        public static int GetDwordValue(string name)
        {
            bool dummy;
            return (int)GetValue(name, 0, out dummy);
        }

        public static int GetDwordValue(string name, int defaultValue)
        {
            bool dummy;
            return (int)GetValue(name, defaultValue, out dummy);
        }
        public static int GetDwordValue(string name, out bool readOnly)
        {
            return (int)GetValue(name, 0, out readOnly);
        }

        public static int GetDwordValue(string name, int defaultValue, out bool readOnly)
        {
            return (int)GetValue(name, defaultValue, out readOnly);
        }

        /// <summary>
        /// defaultValue is typed as object but must be a boxed int whenever it is used, or the cast
        /// throws.
        /// </summary>
        public static int GetDwordValue(string subkey, string name, object defaultValue)
        {
            bool dummy;
            return (int)GetValue(subkey, name, defaultValue, out dummy);
        }

        public static int GetDwordValue(string subkey, string name, object defaultValue, out bool readOnly)
        {
            return (int)GetValue(subkey, name, defaultValue, out readOnly);
        }

        /// <summary>
        /// null is passed as the lookup default so that a miss can be detected and replaced by
        /// defaultValue; a found value must be REG_MULTI_SZ, which the .NET API returns as
        /// string[].
        /// </summary>
        public static string[] GetStringArray(string name, string[] defaultValue, out bool readOnly)
        {
            object result = GetValue(name, null, out readOnly);
            if (result != null)
            {
                return (string[])result;
            }
            else
                return defaultValue;
        }

        /// <summary>
        /// Copies a multi-string value into a new list; a miss gives an empty list, never null.
        /// </summary>
        public static List<string> GetStringList(string name, out bool readOnly)
        {
            List<string> result = new List<string>();
            object resValue = Registry.GetValue(name, null, out readOnly);
            if (resValue != null)
            {
                string[] theArray = (string[])resValue;
                for (int loop = 0; loop < theArray.Length; loop++)
                {
                    result.Add(theArray[loop]);
                }
            }
            return result;
        }

        /// <summary>
        /// CreateSubKey opens the settings key writable, creating it first if absent; the value
        /// lands in HKCU only, so a policy value of the same name still wins on read.
        /// </summary>
        public static void SetStringValue(string name, string value)
        {
            using RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Registry.regString);
            regkey.SetValue(name, value, RegistryValueKind.String);
        }

        /// <summary>
        /// Stored as REG_DWORD so that GetDwordValue's unboxing cast reads it back as an int.
        /// </summary>
        public static void SetDwordValue(string name, int value)
        {
            using RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Registry.regString);
            regkey.SetValue(name, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Subkey writes land under Software\Busylight\&lt;subkey&gt; in HKCU, the place the
        /// settings stage of the subkey GetValue reads first.
        /// </summary>
        public static void SetDwordValue(string subkey, string name, int value)
        {
            using RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Registry.regString + "\\" + subkey);
            regkey.SetValue(name, value, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Passing false means an absent value is ignored instead of throwing.
        /// </summary>
        public static void DeleteValue(string subkey, string name)
        {
            using RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Registry.regString + "\\" + subkey);
            regkey.DeleteValue(name, false);
        }

        /// <summary>
        /// Stored as REG_MULTI_SZ, the type that GetStringArray and GetStringList expect.
        /// </summary>
        public static void SetStringListValue(string name, string[] value)
        {
            using RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Registry.regString);
            regkey.SetValue(name, value, RegistryValueKind.MultiString);
        }

        /// <summary>
        /// The value name defaults to the calling member's name: a property Brightness calling
        /// GetDword(5) reads the value Brightness with default 5.
        /// </summary>
        public static int GetDword(int defaultValue, [System.Runtime.CompilerServices.CallerMemberName] string key = "")
        {
            return Registry.GetDwordValue(key, defaultValue);
        }

        /// <summary>
        /// Reads the named value through the whole lookup order, down to the given base (the
        /// machine key), with 0 as the default; so a value written by SetDword reads back.
        /// </summary>
        public static int GetDword(RegistryBase lowestBase, string key)
        {
            return Registry.GetDwordValue(key, 0);
        }

        /// <summary>
        /// Pairs with the caller-name GetDword, so a property setter writes the same value name its
        /// getter reads.
        /// </summary>
        public static void SetDword(int newValue, [System.Runtime.CompilerServices.CallerMemberName] string key = "")
        {
            Registry.SetDwordValue(key, newValue);
        }

        /// <summary>
        /// Strips the suffix to find the real value: a property Foo_Readonly reports whether Foo
        /// comes from a policy key. The replace is case-sensitive, so only the exact _Readonly
        /// spelling is removed.
        /// </summary>
        public static bool GetDword_ReadOnly([System.Runtime.CompilerServices.CallerMemberName] string key = "")
        {
            bool readOnly;
            Registry.GetDwordValue(key.Replace("_Readonly", ""), 0, out readOnly);
            return readOnly;
        }

        public static void SetStringValue(string subkey, string name, string value)
        {
            using RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Registry.regString + "\\" + subkey);
            regkey.SetValue(name, value, RegistryValueKind.String);
        }


        /// <summary>
        /// A null or empty path lists the children of the settings key itself. The key is created
        /// if missing and opened read-only, and an empty array is returned if no key comes back.
        /// </summary>
        public static string[] GetSubkeyList(string path)
        {
            string subkey = String.Empty;
            if (!String.IsNullOrEmpty(path))
                subkey = "\\" + path;

            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Registry.regString + subkey, false);
            if (key != null)
            {
                return key.GetSubKeyNames();
            }
            else
                return Array.Empty<string>();
        }

        /// <summary>
        /// Opens the base key of the parent's hive in an explicit view, so lookups can reach the
        /// 64-bit registry even from a 32-bit process. Parents other than HKLM and HKCU are treated
        /// as HKCU, and the result is null when the subkey does not exist.
        /// </summary>
        private static RegistryKey _openSubKey(RegistryKey parentKey, string subKeyName, bool writable, Registry.RegWow64Options options)
        {
            RegistryHive hive = RegistryHive.CurrentUser;
            if (parentKey.Name == "HKEY_LOCAL_MACHINE")
            {
                hive = RegistryHive.LocalMachine;
            }
            else if (parentKey.Name == "HKEY_CURRENT_USER")
            {
                hive = RegistryHive.CurrentUser;
            }

            RegistryView view = RegistryView.Registry64;
            // Any option value not listed keeps the 64-bit view set above.
            switch (options)
            {
                case Registry.RegWow64Options.None:
                    view = RegistryView.Default;
                    break;
                case Registry.RegWow64Options.KEY_WOW64_64KEY:
                    view = RegistryView.Registry64;
                    break;
                case Registry.RegWow64Options.KEY_WOW64_32KEY:
                    view = RegistryView.Registry32;
                    break;
            }

            var baseKey = RegistryKey.OpenBaseKey(hive, view);
            return baseKey.OpenSubKey(subKeyName, writable);
        }

        /// <summary>
        /// Builds a one-line description from kernel32's file version and the CurrentVersion key,
        /// for example Windows 11 &lt;EditionID&gt;, Version &lt;DisplayVersion&gt;, Build
        /// 22631.&lt;UBR&gt;, 64 bit. Any exception, such as one from a missing CurrentVersion key,
        /// replaces the whole result with the exception message.
        /// </summary>
        internal static string WindowsVersion()
        {
            string version = "";
            try
            {
                // we need to look at kernel32.dlls version to get correct version info
                // OS itself may report wrong version when running in compatibility mode
                string systemDir = System.Environment.SystemDirectory;
                var kernelPath = System.IO.Path.Combine(systemDir, "Kernel32.dll");

                var fvInfo = FileVersionInfo.GetVersionInfo(kernelPath);
                using (var view64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using (var ntVersion = view64.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion", false))
                    {
                        if ((fvInfo.ProductMajorPart == 10) && (fvInfo.ProductBuildPart >= 22000)) // 22000+: Win 11, see https://en.wikipedia.org/wiki/Windows_11_version_history
                        {
                            version = "Windows 11";
                            object editionId = ntVersion.GetValue("EditionID");
                            if (editionId is string)
                                version += " " + editionId;
                        }
                        else
                        {
                            version = (string)ntVersion.GetValue("ProductName");
                        }

                        object releaseId = ntVersion.GetValue("ReleaseId");          // deprecated since Win 10 version 20H2
                        object displayVersion = ntVersion.GetValue("DisplayVersion");  // introduced in Win 10 version 21H2
                        // DisplayVersion is preferred, ReleaseId is used only when it is absent,
                        // and if neither is a string the version part is left out.
                        if (displayVersion is string)
                            version += ", Version " + displayVersion;
                        else if (releaseId is string)
                            version += ", Version " + releaseId;
                        // The build number comes from the file version and the part after the dot
                        // from UBR; a missing UBR leaves nothing after the dot.
                        version += ", Build " + fvInfo.ProductBuildPart + "." + ntVersion.GetValue("UBR");

                        // Reports the bitness of the operating system, not of the process.
                        if (Environment.Is64BitOperatingSystem)
                        {
                            version += ", 64 bit";
                        }
                        else
                        {
                            version += ", 32 bit";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                version = e.Message;
            }
            return version;
        }
    }
}
