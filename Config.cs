/*
 * Reads and writes the call and meeting notification modes and the Busylight brightness and volume
 * settings through the project's Registry helper. Global settings use plain value names.
 * Per-device settings live under "BusylightDevices\<UniqueID>", where the subkey name serves as
 * the device's unique ID. Getters report whether a value is read-only, through an out flag or a
 * matching "_Readonly" property, so callers can tell whether it may be edited.
 */
using System.Collections.Generic;
using Busylight;
using Microsoft.Win32;

namespace Zentadex
{
    class Config
    {
        /// <summary>
        /// Holds the last meeting mode written in this process. It stays null until the
        /// MeetingNotificationMode setter runs.
        /// </summary>
        private static NotificationMode? lastset = null;

        public static NotificationMode CallNotificationMode
        {
            get
            {
                return (NotificationMode)Registry.GetDword(RegistryBase.LocalMachine, "CallNotificationMode");
            }

            set
            {
                Registry.SetDword((int)value, "CallNotificationMode");
            }
        }

        public static bool CallNotificationMode_Readonly
        {
            get
            {

                return Registry.GetDword_ReadOnly("CallNotificationMode_Readonly");
            }
        }



        public static NotificationMode MeetingNotificationMode
        {
            get
            {
                // Once the setter has run, reads return the cached value and skip the registry for
                // the rest of the process. The call mode has no such cache, so every read of it
                // goes to the registry.
                if (lastset != null)
                {
                    return (NotificationMode)lastset;
                }

                return (NotificationMode)Registry.GetDword(RegistryBase.LocalMachine, "MeetingNotificationMode");
            }

            set
            {
                lastset = value;
                Registry.SetDword((int)value, "MeetingNotificationMode");
            }
        }

        public static bool MeetingNotificationMode_Readonly
        {
            get
            {

                return Registry.GetDword_ReadOnly("MeetingNotificationMode_Readonly");
            }
        }

        /// <summary>
        /// Builds a map from each "BusylightDevices" subkey name to a bldata, with that name as
        /// UniqueID and its "devicename" value as ProductID. Subkeys whose devicename is missing or
        /// empty are skipped. For example, three subkeys where one lacks devicename yield two
        /// entries.
        /// </summary>
        internal static Dictionary<string, bldata> ReadRegistryDevicesList()
        {
            Dictionary<string, bldata> list = new Dictionary<string, bldata>();
            string[] subkeys = Registry.GetSubkeyList("BusylightDevices");
            for( int i = 0; i<subkeys.Length;i++)
            {
                string productid = Registry.GetStringValue("BusylightDevices\\" + subkeys[i], "devicename", string.Empty, out _);
                if (!string.IsNullOrEmpty(productid))
                {
                    bldata blitem = new bldata { UniqueID = subkeys[i], ProductID = productid };
                    list.Add(subkeys[i], blitem);
                }
            }
            return list;
        }

        internal static BusylightBrightness GetDeviceBrightness(string UniqueID, BusylightBrightness default_brightness, out bool readOnly)
        {
            // The per-device getters take their fallback value from the caller, while the global
            // getters below supply their own.
            return (BusylightBrightness)Registry.GetDwordValue("BusylightDevices\\" + UniqueID, "DefaultBrightness", default_brightness, out readOnly);
        }

        internal static void SetDeviceBrightness(string UniqueID,BusylightBrightness brightness)
        {
            Registry.SetDwordValue("BusylightDevices\\" + UniqueID, "DefaultBrightness", (int)brightness);
        }


        internal static BusylightVolume GetDeviceVolume(string UniqueID, BusylightVolume default_volume, out bool readOnly)
        {
            return (BusylightVolume)Registry.GetDwordValue("BusylightDevices\\" + UniqueID, "Volume", default_volume, out readOnly);
        }

        internal static void SetDeviceVolume(string UniqueID,BusylightVolume volume)
        {
            Registry.SetDwordValue("BusylightDevices\\" + UniqueID, "Volume", (int)volume);
        }

        /// <summary>
        /// When no value exists, this falls back to -1 cast to BusylightBrightness.
        /// GetDefaultVolume instead falls back to BusylightDefaults.default_volume.
        /// </summary>
        internal static BusylightBrightness GetDefaultBrightness(out bool readOnly)
        {
            return (BusylightBrightness)Registry.GetDwordValue("DefaultBrightness", -1, out readOnly);
        }

        internal static void SetDefaultBrightness(BusylightBrightness brightness)
        {
            Registry.SetDwordValue("DefaultBrightness", (int)brightness);
        }


        internal static BusylightVolume GetDefaultVolume(out bool volume_readonly)
        {
            return (BusylightVolume)Registry.GetDwordValue("Volume", BusylightDefaults.default_volume, out volume_readonly);
        }

        internal static void SetDefaultVolume(BusylightVolume volume)
        {
            Registry.SetDwordValue("Volume", (int)volume);
        }

    }
}
