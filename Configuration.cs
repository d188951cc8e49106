/*
 * Persists the program's settings as DWORD values through a Registry helper. Each getter reads
 * storage again and each setter writes straight back, so no setting is held in memory except the
 * cached brightness level. Boolean settings are stored as 1 or 0 and read as true for any positive
 * value, and the two poll intervals are floored at 1000 on read. Reading three of the settings
 * also refreshes a matching ro_ field through an out argument; ro_DefaultBrightness decides
 * whether DefaultBrightness accepts writes and whether its cached level is used. BusylightDefaults
 * holds colour, step and volume defaults, of which only default_busy_red is read in this file.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Media;
using System.Windows.Forms;
using Busylight;

namespace Zentadex
{
    /// <summary>
    /// Mixes static settings properties, which need no instance, with two instance helpers that
    /// clamp colour values.
    /// </summary>
    internal class BusyLightConfig
    {
        #region Colors

        //Busy colors
        internal static int Busy_Red
        {
            // Falls back to BusylightDefaults.default_busy_red (100) when nothing is stored, while
            // Busy_Green and Busy_Blue fall back to a literal 0.
            get { return Registry.GetDwordValue(@"Busy", @"Red", BusylightDefaults.default_busy_red); }
            // Values outside 0 to 100 are stored as 0 rather than clamped: 150 and -5 both store
            // 0, and 100 stores 100. Busy_Green and Busy_Blue follow the same rule.
            set { Registry.SetDwordValue(@"Busy", @"Red", (value <= 100 && value >= 0) ? value : 0); }
        }
        internal static int Busy_Green
        {
            get { return Registry.GetDwordValue(@"Busy", @"Green", 0); }
            set { Registry.SetDwordValue(@"Busy", @"Green", (value <= 100 && value >= 0) ? value : 0); }
        }
        internal static int Busy_Blue
        {
            get { return Registry.GetDwordValue(@"Busy", @"Blue", 0); }
            set { Registry.SetDwordValue(@"Busy", @"Blue", (value <= 100 && value >= 0) ? value : 0); }
        }

        //Fix RGB colour values to max 100.
        internal int FixIntColor_MaxRGBValue(int value)
        {
            // Clamps only the upper end. 130 gives 100, while -20 is returned unchanged, unlike
            // the Busy_ setters, which turn out-of-range values into 0.
            if (value > 100) return 100;
            else return value;
        }
        /// <summary>
        /// Passes each of the three channels through FixIntColor_MaxRGBValue, writes the results
        /// back into color and returns that same color. An input of (120, 50, 200) comes back as
        /// (100, 50, 100).
        /// </summary>
        internal BusylightColor FixBLColor_MaxRGBValues(BusylightColor color)
        {
            color.RedRgbValue = FixIntColor_MaxRGBValue(color.RedRgbValue);
            color.GreenRgbValue = FixIntColor_MaxRGBValue(color.GreenRgbValue);
            color.BlueRgbValue = FixIntColor_MaxRGBValue(color.BlueRgbValue);
            return color;
        }

        #endregion

        /// <summary>
        /// Stays null until the first read of ActiveBrightnessLevel or the first accepted
        /// DefaultBrightness write. DefaultBrightness checks HasValue to decide whether it may skip
        /// the registry.
        /// </summary>
        private static BusylightBrightness? activeBrightnessLevel;
        internal static BusylightBrightness ActiveBrightnessLevel
        {
            get
            {
                // Lazy load: the first read takes its value from DefaultBrightness. At that point
                // there is no cache yet, so DefaultBrightness reads the registry, and a missing
                // value yields -1 cast to BusylightBrightness.
                if (!activeBrightnessLevel.HasValue)
                {
                    activeBrightnessLevel = (BusylightBrightness)DefaultBrightness;
                }
                return activeBrightnessLevel.Value;
            }
            private set
            {
                activeBrightnessLevel = value;
            }
        }

        private static bool ro_DefaultBrightness = false;
        internal static bool RO_DefaultBrightness
        {
            get
            {
                return ro_DefaultBrightness;
            }
            private set
            {
                // The private setter can only turn the flag on; false or a repeated true is
                // ignored. The DefaultBrightness getter assigns ro_DefaultBrightness through an
                // out argument, which writes the field directly and can therefore also clear it.
                if (value && !ro_DefaultBrightness) ro_DefaultBrightness = value;
            }
        }

        internal static int DefaultBrightness
        {

            get
            {
                // Once the value is read-only and the active level is cached, the cached level is
                // returned and the registry is not read again.
                if (RO_DefaultBrightness && activeBrightnessLevel.HasValue) return (int)ActiveBrightnessLevel;

                // Reads with a default of -1. On each uncached read the out argument overwrites
                // ro_DefaultBrightness with whatever the helper reports for this value.
                return Registry.GetDwordValue(@"DefaultBrightness", -1, out ro_DefaultBrightness);
            }
            set
            {
                // While the flag is set the write is dropped entirely, leaving both the cache and
                // the registry unchanged.
                if (RO_DefaultBrightness) return;

                // The cache takes the raw value before the registry filter below. A write of 2
                // therefore leaves ActiveBrightnessLevel at 2 while -1 is stored.
                ActiveBrightnessLevel = (BusylightBrightness)value;

                // Only values above 3 are persisted; anything from 3 down becomes -1, the same
                // value the getter returns when nothing is stored.
                Registry.SetDwordValue(@"DefaultBrightness", value > 3 ? value : -1);
            }
        }

        private static bool ro_MuteAlertsOnAway = false;
        internal static bool RO_MuteAlertsOnAway
        {
            get
            {
                return ro_MuteAlertsOnAway;
            }
            private set
            {
                if (value && !ro_MuteAlertsOnAway) ro_MuteAlertsOnAway = value;
            }
        }

        internal static bool MuteAlertsOnAway
        {
            get
            {
                // Each read refreshes ro_MuteAlertsOnAway through the out argument. The setter
                // below writes regardless of that flag, unlike DefaultBrightness.
                return Registry.GetDwordValue(@"MuteOnAway", 0, out ro_MuteAlertsOnAway) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"MuteOnAway", value ? 1 : 0);
            }
        }

        internal static bool AwayOnLockedScreen
        {
            get
            {
                // Defaults to enabled (1) when nothing is stored, as do PulsingEnabled,
                // MicMonitorEnabled, UseGUIClient, the menu visibility flags and KeepMenuOpen. The
                // settings from UseTeamsIconInfo through MSGraphLimitationToastShown default to 0
                // instead.
                return Registry.GetDwordValue(@"AwayOnLockedScreen", 1) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"AwayOnLockedScreen", value ? 1 : 0);
            }
        }

        internal static bool PulsingEnabled
        {
            get
            {
                return Registry.GetDwordValue(@"PulsingEnabled", 1) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"PulsingEnabled", value ? 1 : 0);
            }
        }

        private static bool ro_MicDetectionEnabled = false;
        internal static bool RO_MicDetectionEnabled
        {
            get
            {
                return ro_MicDetectionEnabled;
            }
            private set
            {
                if (value && !ro_MicDetectionEnabled) ro_MicDetectionEnabled = value;
            }
        }
        internal static bool MicMonitorEnabled
        {
            get
            {
                // Reading the setting also updates ro_MicDetectionEnabled through the out
                // argument, so RO_MicDetectionEnabled reflects the most recent read of
                // MicMonitorEnabled.
                return Registry.GetDwordValue(@"MicMonitorEnabled", 1, out ro_MicDetectionEnabled) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"MicMonitorEnabled", value ? 1 : 0);
            }
        }

        internal static bool UseGUIClient
        {
            get
            {
                return (Registry.GetDwordValue(@"UseGUIClient", 1) > 0);
            }
            set
            {
                Registry.SetDwordValue(@"UseGUIClient", value ? 1 : 0);
            }
        }
        internal static bool UseTeamsIconInfo
        {
            get
            {
                return Registry.GetDwordValue(@"UseTeamsIconInfo", 0) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"UseTeamsIconInfo", value ? 1 : 0);
            }
        }


        /// <summary>
        /// From Version 2.1.3
        /// 
        /// Use Teams GUI information.
        /// 
        /// </summary>
        internal static bool UseTeamsGUIInfo
        {
            get
            {
                return Registry.GetDwordValue(@"UseTeamsGUIInfo", 0) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"UseTeamsGUIInfo", value ? 1 : 0);
            }
        }

        /// <summary>
        /// From Version 2.1.4
        /// 
        /// Ignore Teams config issues as long as client is running.
        /// 
        /// </summary>
        internal static bool IgnoreTeamsConfigIssue
        {
            get
            {
                return Registry.GetDwordValue(@"IgnoreTeamsConfigIssue", 0) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"IgnoreTeamsConfigIssue", value ? 1 : 0);
            }
        }

        /// <summary>
        /// From Version 2.1.4
        /// 
        /// Use MSGraph API for info when using Teams GUI Integration.
        /// 
        /// </summary>
        internal static bool UseMSGraph
        {
            get
            {
                return Registry.GetDwordValue(@"UseMSGraph", 0) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"UseMSGraph", value ? 1 : 0);
            }
        }
        internal static bool MSGraphLimitationToastShown
        {
            get
            {
                return (Registry.GetDwordValue(@"MSGraphLimitationToastShown", 0) > 0);
            }
            set
            {
                Registry.SetDwordValue(@"MSGraphLimitationToastShown", value ? 1 : 0);
            }
        }
        internal static int TeamsUIPollSleeptime
        {
            get
            {
                int tmp = Registry.GetDwordValue(@"TeamsUISleeptime", 2000);
                // Floors the interval at 1000. A stored 500 reads as 1000, a stored 2500 reads as
                // 2500, and no stored value gives the default 2000.
                return (tmp > 1000) ? tmp : 1000;
            }
            set
            {
                // The value is stored unchecked; the floor applies only on read, so storage can
                // hold values below 1000.
                Registry.SetDwordValue(@"TeamsUISleeptime", value);
            }
        }
        internal static int GraphPollSleeptime
        {
            get
            {
                int tmp =Registry.GetDwordValue(@"GraphPollSleeptime", 3000);
                // Same floor as TeamsUIPollSleeptime, with a default of 3000.
                return (tmp > 1000) ? tmp : 1000;
            }
            set
            {
                Registry.SetDwordValue(@"GraphPollSleeptime", value);
            }
        }

        internal static bool InACallMenuVisible
        {
            get
            {
                return Registry.GetDwordValue(@"InACallMenuVisible", 1) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"InACallMenuVisible", value ? 1 : 0);
            }
        }
        internal static bool OperationModeMenuVisible
        {
            get
            {
                return Registry.GetDwordValue(@"OperationModeMenuVisible", 1) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"OperationModeMenuVisible", value ? 1 : 0);
            }
        }
        internal static bool NotificationsMenuVisible
        {
            get
            {
                return Registry.GetDwordValue(@"NotificationsMenuVisible", 1) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"NotificationsMenuVisible", value ? 1 : 0);
            }
        }
        internal static bool ColoursMenuVisible
        {
            get
            {
                return Registry.GetDwordValue(@"ColoursMenuVisible", 1) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"ColoursMenuVisible", value ? 1 : 0);
            }
        }
        internal static bool SoundMenuVisible
        {
            get
            {
                return Registry.GetDwordValue(@"SoundMenuVisible", 1) > 0;
            }
            set
            {
                Registry.SetDwordValue(@"SoundMenuVisible", value ? 1 : 0);
            }
        }
        internal static bool KeepMenuOpen
        {
            get
            {

                return (Registry.GetDwordValue(@"KeepMenuOpen", 1) > 0);
            }
            set
            {
                Registry.SetDwordValue(@"KeepMenuOpen", value ? 1 : 0);
            }
        }
    }
    /// <summary>
    /// These are mutable static fields rather than constants, so any code can change a default at
    /// run time. Colour values stay within the 0 to 100 range that the Busy_ setters accept.
    /// </summary>
    internal static class BusylightDefaults
    {
        internal static int default_busy_red = 100;
        internal static int default_free_green = 100;
        internal static int default_ringing_blue = 100;
        internal static int default_missedConversationAlert_blue = 100;
        internal static int default_IMAlert_blue = 100;
        internal static int default_away_red = 100;
        internal static int default_away_green = 100;

        /// <summary>
        /// Two alternative colour sets are defined, one purple and one red, each as a full red,
        /// green and blue triple.
        /// </summary>
        internal static int default_dnd_purple_red = 67;
        internal static int default_dnd_purple_green = 2;
        internal static int default_dnd_purple_blue = 100;
        internal static int default_dnd_red_red = 100;
        internal static int default_dnd_red_green = 0;
        internal static int default_dnd_red_blue = 0;

        internal static int default_busyincall_red = 100;
        /// <summary>
        /// Seven step values rise from 4 to a peak of 100 at step4 and fall back to 12 at step7.
        /// </summary>
        internal static int default_busyincall_step1 = 4;
        internal static int default_busyincall_step2 = 40;
        internal static int default_busyincall_step3 = 85;
        internal static int default_busyincall_step4 = 100;
        internal static int default_busyincall_step5 = 85;
        internal static int default_busyincall_step6 = 45;
        internal static int default_busyincall_step7 = 12;
        internal static int default_meeting_red = 98; //from 2.2.7 changed to recent Teams Meeting color
        internal static int default_meeting_green = 74;
        internal static int default_meeting_blue = 0;
        internal static int default_sms_red = 100;
        internal static int default_sms_green = 69;
        internal static int default_volume = 75;
        internal static int default_IM_volume = 100;
    }

}
