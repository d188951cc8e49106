/*
 * Gives the app one shared set of settings, each a typed property that reads or writes a named
 * value through the Registry class, so reads follow its policy-first lookup and writes go to the
 * current user's key. Boolean settings are stored as DWORD 1 or 0 and read as true for any value
 * above zero. Only the Teams SMS setting is cached, and its first read loads both the value and
 * whether a policy fixed it.
 */
namespace Zentadex
{
    sealed class BusyLightConfig_NEW : BusyLightConfigBase
    {
        /// <summary>
        /// Built once by the static initializer; with the private constructor this is the only
        /// instance, so all callers share the SMS cache fields below.
        /// </summary>
        private static readonly BusyLightConfig_NEW _instance = new BusyLightConfig_NEW();
        public static BusyLightConfig_NEW Instance
        {
            get
            {
                return _instance;
            }
        }

        internal bool _ro_Teams_SMS_Enabled = false;
        /// <summary>
        /// -1 means not yet loaded; afterwards it holds the stored DWORD, where 0 reads as false
        /// and any positive value as true.
        /// </summary>
        private int _teams_SMS_Enabled = -1;

        private BusyLightConfig_NEW() { }

        #region "configurations"
        internal bool UseGUIClient
        {
            get
            {
                return Registry.GetDwordValue("UseGUIClient", 1) > 0;  // default = use GUI
            }
            set
            {
                Registry.SetDwordValue("UseGUIClient", (value) ? 1 : 0);
            }
        }
        internal bool UseTeamsIconInfo
        {
            get
            {
                return Registry.GetDwordValue("UseTeamsIconInfo", 0) > 0;  // default = false
            }
            set
            {
                Registry.SetDwordValue("UseTeamsIconInfo", (value) ? 1 : 0);
            }
        }
        internal bool IgnoreTeamsConfigIssue
        {
            get
            {
                return Registry.GetDwordValue("IgnoreTeamsConfigIssue", 0) > 0;  // default = false
            }
            set
            {
                Registry.SetDwordValue("IgnoreTeamsConfigIssue", (value) ? 1 : 0);
            }
        }
        internal bool UseMSGraph
        {
            get
            {
                return Registry.GetDwordValue("UseMSGraph", 0) > 0;  // default = false
            }
            set
            {
                Registry.SetDwordValue("UseMSGraph", (value) ? 1 : 0);
            }
        }
        internal bool MSGraphLimitationToastShown
        {
            get
            {
                return Registry.GetDwordValue("MSGraphLimitationToastShown", 0) > 0;  // default = false
            }
            set
            {
                Registry.SetDwordValue("MSGraphLimitationToastShown", (value) ? 1 : 0);
            }
        }
        /// <summary>
        /// Reads the value named TeamsUISleeptime; anything at or below 1000 comes back as 1000, so
        /// 500 gives 1000 and 2500 stays 2500. The setter stores values unclamped.
        /// </summary>
        internal int TeamsUIPollSleeptime
        {
            get
            {
                int val = Registry.GetDwordValue("TeamsUISleeptime", 2000); // milliseconds, default = 2 sec
                if (val > 1000) // sanity check
                    return val;
                return 1000;
            }
            set
            {
                Registry.SetDwordValue("TeamsUISleeptime", (value));
            }
        }
        internal int GraphPollSleeptime
        {
            get
            {
                int val = Registry.GetDwordValue("GraphPollSleeptime", 3000); // milliseconds, default = 3 sec
                if (val > 1000) // sanity check
                    return val;
                return 1000;
            }
            set
            {
                Registry.SetDwordValue("GraphPollSleeptime", value);
            }
        }
        internal bool MSTeamsUseNewAppSearch
        {
            get
            {
                return Registry.GetDwordValue("MSTeamsUseNewAppSearch", 0) > 0;  // default = false
            }
            set
            {
                Registry.SetDwordValue("MSTeamsUseNewAppSearch", (value) ? 1 : 0);
            }
        }
        internal string GraphCloudInstance
        {
            get
            {
                return Registry.GetStringValue("GraphCloudInstance", "PUBLIC_CLOUD");
            }
            set
            {
                Registry.SetStringValue("GraphCloudInstance", value);
            }
        }
        internal string GraphEndpoint
        {
            get
            {
                return Registry.GetStringValue("GraphEndpoint", "https://graph.microsoft.com");
            }
            set
            {
                Registry.SetStringValue("GraphEndpoint", value);
            }
        }

        internal bool GraphMultipleCloudsSupported
        {
            get
            {
                return Registry.GetDwordValue("GraphMultipleCloudsSupported", 0) > 0;  // default = false
            }
            set
            {
                Registry.SetDwordValue("GraphMultipleCloudsSupported", (value) ? 1 : 0);
            }
        }
        /// <summary>
        /// Reading Teams_SMS_Enabled first makes sure the policy flag has been loaded, instead of
        /// returning the field's initial false.
        /// </summary>
        internal bool RO_Teams_SMS_Enabled
        {
            get
            {
                if (_teams_SMS_Enabled < 0)
                {
                    bool dummy = this.Teams_SMS_Enabled;
                }
                return _ro_Teams_SMS_Enabled;
            }
            // Only moves the flag from false to true; assigning false changes nothing.
            private set
            {
                if (value && !_ro_Teams_SMS_Enabled)
                    _ro_Teams_SMS_Enabled = value;
            }
        }

        /// <summary>
        /// While the cache is -1 it reads the DWORD (default 1) together with its policy flag and
        /// hands both to the base class's SetPropertyField by ref; later reads use the cache only,
        /// so registry changes made elsewhere are not picked up.
        /// </summary>
        internal bool Teams_SMS_Enabled
        {
            get
            {
                if (_teams_SMS_Enabled < 0)
                {
                    bool readOnly;
                    int newVal = Registry.GetDwordValue("Teams_SMS_Enabled", 1, out readOnly); // default = 1 = true
                    SetPropertyField<int>("Teams_SMS_Enabled", ref _teams_SMS_Enabled, newVal);
                    SetPropertyField<bool>("RO_Teams_SMS_Enabled", ref _ro_Teams_SMS_Enabled, readOnly);
                }
                return _teams_SMS_Enabled > 0;
            }
            set
            {
                // Writes 1 or 0 to the current user's key and sets the cache to match, so the next
                // get returns it without a lookup, even where a policy value would win on a fresh
                // read.
                Registry.SetDwordValue("Teams_SMS_Enabled", (value) ? 1 : 0);
                SetPropertyField<int>("Teams_SMS_Enabled", ref _teams_SMS_Enabled, (value) ? 1 : 0);
            }
        }
        #endregion
    }
}
