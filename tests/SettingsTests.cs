/*
 * These tests check how settings are looked up and stored: a policy beats the user's value, which
 * beats the machine's value, which beats the default. They also cover the read-only flags that
 * policies set, the range rules in the setters, a second registry helper, the newer configuration
 * class and the lookup of localised strings. Each test starts from deleted keys, because
 * TestRegistry's constructor removes them.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Busylight;
using Microsoft.Win32;
using Xunit;

namespace Zentadex.Tests
{
    public class SettingsTests : TestRegistry
    {
        [Fact]
        public void PolicyValueWinsAndIsReadOnly()
        {
            Set(RegistryHive.CurrentUser, Settings, "Volume", 50);
            Set(RegistryHive.LocalMachine, Policies, "Volume", 25);
            // A machine policy of 25 wins over the user's 50 and marks the value as read-only.
            Assert.Equal(25, Registry.GetDwordValue("Volume", 75, out bool readOnly));
            Assert.True(readOnly);
        }

        [Fact]
        public void UserValueBeatsMachineValueAndMissingGivesDefault()
        {
            Set(RegistryHive.LocalMachine, Settings, "Volume", 25);
            // With no user value the machine value is used, and it is not read-only.
            Assert.Equal(25, Registry.GetDwordValue("Volume", 75, out bool readOnly));
            Assert.False(readOnly);
            Registry.SetDwordValue("Volume", 50);
            Assert.Equal(50, Registry.GetDwordValue("Volume", 75));
            // A name that was never stored gives the passed default of 75.
            Assert.Equal(75, Registry.GetDwordValue("Busy", "Red", 75));
        }

        [Fact]
        public void NotificationModesDefaultToOnAndReadBack()
        {
            // With no keys stored, the call notification mode reads as on.
            Assert.Equal(NotificationMode.on, Config.CallNotificationMode);
            Config.CallNotificationMode = NotificationMode.onlyIdle;
            Assert.Equal(NotificationMode.onlyIdle, Config.CallNotificationMode);
            Assert.False(Config.CallNotificationMode_Readonly);
            // A machine policy overrides the user's onlyIdle and makes the mode read-only.
            Set(RegistryHive.LocalMachine, Policies, "CallNotificationMode", (int)NotificationMode.off);
            Assert.Equal(NotificationMode.off, Config.CallNotificationMode);
            Assert.True(Config.CallNotificationMode_Readonly);
        }

        [Fact]
        public void ConfigurationSettersStoreOutOfRangeColoursAsZeroAndLowBrightnessAsUnset()
        {
            // 150 is out of range and reads back as 0, while 60 is kept.
            BusyLightConfig.Busy_Red = 150;
            Assert.Equal(0, BusyLightConfig.Busy_Red);
            BusyLightConfig.Busy_Red = 60;
            Assert.Equal(60, BusyLightConfig.Busy_Red);
            BusyLightConfig.DefaultBrightness = 2;
            // Setting brightness 2 writes -1 to the user key, which is read back raw.
            Assert.Equal(-1, Get(RegistryHive.CurrentUser, Settings, "DefaultBrightness"));
            BusyLightConfig.TeamsUIPollSleeptime = 4000;
            Assert.Equal(4000, BusyLightConfig.TeamsUIPollSleeptime);
            BusyLightConfig.TeamsUIPollSleeptime = 500;
            // 4000 is kept, while 500 reads back as 1000.
            Assert.Equal(1000, BusyLightConfig.TeamsUIPollSleeptime);
        }

        [Fact]
        public void APolicyDefaultBrightnessReadsTheSameEachTime()
        {
            // As at the program's start: nothing read yet.
            typeof(BusyLightConfig).GetField("activeBrightnessLevel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Clears the cached level and read-only flag, so the next read has to look in the
            // registry.
            typeof(BusyLightConfig).GetField("ro_DefaultBrightness", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Set(RegistryHive.LocalMachine, Policies, "DefaultBrightness", 1);
            Assert.Equal(1, BusyLightConfig.DefaultBrightness);
            // A second read gives the same policy value as the first.
            Assert.Equal(1, BusyLightConfig.DefaultBrightness);
            Assert.True(BusyLightConfig.RO_DefaultBrightness);
        }

        [Fact]
        public void TheSecondSettingsHelperWritesWhereNoKeyExistsYet()
        {
            // Both writes go to keys the base constructor deleted, so the helper has to create
            // them.
            BusyLightRegistry.SetStringListValue("Devices", new[] { "a1", "b2" });
            Assert.Equal(new[] { "a1", "b2" }, BusyLightRegistry.GetStringList("Devices"));
            BusyLightRegistry.SetDwordValue("Busy", "Red", 60);
            Assert.Equal(60, BusyLightRegistry.GetDwordValue("Busy", "Red"));
        }

        /// <summary>
        /// Creates the configuration through its non-public constructor; each call gives a fresh
        /// instance.
        /// </summary>
        private static BusyLightConfig_NEW NewConfig() => (BusyLightConfig_NEW)Activator.CreateInstance(typeof(BusyLightConfig_NEW), true);

        [Fact]
        public void ConfigBaseWritesOnlyBrightnessZeroToTwoAndNotUnderPolicy()
        {
            var config = NewConfig();
            config.DefaultBrightness = 3;
            // 3 is outside 0 to 2, so nothing is written.
            Assert.Null(Get(RegistryHive.CurrentUser, Settings, "DefaultBrightness"));
            config.DefaultBrightness = 2;
            // A new instance reads the 2 that was written.
            Assert.Equal(2, NewConfig().DefaultBrightness);

            Set(RegistryHive.CurrentUser, Policies, "DefaultBrightness", 1);
            var locked = NewConfig();
            // A user-hive policy also locks the value: setting 0 is ignored and the policy's 1
            // stays.
            locked.DefaultBrightness = 0;
            Assert.Equal(1, locked.DefaultBrightness);
            Assert.True(locked.RO_DefaultBrightness);
        }

        [Fact]
        public void ConfigBaseColoursAreCappedAndLockedByAnyPolicyChannel()
        {
            Set(RegistryHive.CurrentUser, Settings + @"\Busy", "Red", 255);
            var config = NewConfig();
            // A stored red of 255 is capped to 100.
            Assert.Equal("100,0,0", config.Busy.ToString());

            Set(RegistryHive.LocalMachine, Policies + @"\Free", "Green", 40);
            var locked = NewConfig();
            locked.Free = new BusylightColor { RedRgbValue = 10 };
            // A machine policy on Free keeps its green of 40, and the assigned red of 10 is
            // ignored.
            Assert.Equal("0,40,0", locked.Free.ToString());
            Assert.True(locked.RO_Free);
        }

        [Fact]
        public void LocalizationFollowsUILanguageAndFallsBackToEnglish()
        {
            Assert.Equal("Angeschlossene Geräte:", LocalizationUtil.GetLocString(LocalizationUtil.LocString.ConnectedDevices, "de"));
            Assert.Equal("Connected devices:", LocalizationUtil.GetLocString(LocalizationUtil.LocString.ConnectedDevices, "xx"));
            // Upper-case DE finds no table and falls back to English, so codes must be lower-case.
            Assert.Equal("Connected devices:", LocalizationUtil.GetLocString(LocalizationUtil.LocString.ConnectedDevices, "DE"));
            Assert.Equal("Tilsluttede enheder:", LocalizationUtil.GetLocString(LocalizationUtil.LocString.ConnectedDevices, "da"));
            Assert.Equal("Busylight - 特性", LocalizationUtil.GetLocString(LocalizationUtil.LocString.WindowTitle, "zh"));
            Assert.Equal("příchozí", LocalizationUtil.GetLocString(LocalizationUtil.LocString.incoming, "cs"));
            Assert.Equal("prichádzajúce", LocalizationUtil.GetLocString(LocalizationUtil.LocString.incoming, "sk"));
            var culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // The regional culture de-AT selects the German text; the previous culture is put
                // back in finally.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-AT");
                Assert.Equal("Angeschlossene Geräte:", LocalizationUtil.GetLocString(LocalizationUtil.LocString.ConnectedDevices));
            }
            finally { Thread.CurrentThread.CurrentUICulture = culture; }
        }
    }
}
