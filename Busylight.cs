/*
 * Drives attached busylight devices through a DaldebexSDK object. It turns presence changes and
 * alerts (ringing, new IM, text message, missed-call flashing, sound tests) into SDK light, pulse,
 * blink and jingle calls, taking colors, volumes and clips from registry values with
 * BusylightDefaults fallbacks. Each presence method stores its state in _actualPresence, which
 * later gates IM alerts, stops Ringing from repeating and is redisplayed after a sound test. With
 * MultipleModernDevicesConnected true, calls get per-device lists keyed by UniqueID plus one
 * empty-id entry built from the defaults. ResetDevice builds and wires the SDK object, and the
 * first hub connection registers the data source and starts a capability check.
 */
using Busylight;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Timers;

namespace Zentadex
{
    /// <summary>
    /// An instance holds one SDK object at a time, and ResetDevice replaces it. MissedSignalling,
    /// kuandohubcapability, the capability timer, bls_msteams and BusylightError are static, so
    /// every instance shares them, while presence state and the first-hub-call flag belong to each
    /// instance.
    /// </summary>
    internal class BusyLight
    {
        /// <summary>
        /// Ringing is stored by Ringing() and blocks IM alerts and StopIM. Ring is only handled in
        /// DisplayPresence, as a plain red light. Unknown is what Off and Logout store. The null
        /// case of _actualPresence is separate: it means no state is recorded, and DisplayPresence
        /// turns it into Off.
        /// </summary>
        internal enum PresenceState { Unknown = 0, Available = 1, Ringing = 2, Ring = 3, Busy = 4, Away = 5, DoNotDisturb = 6, BusyInCallSequence = 7, Meeting = 8, Presenting = 9 };
        internal enum PresenceColor { Green, Yellow, Red };

        /// <summary>
        /// Set by SetBrightness during ResetDevice. AdjustColorBrightness falls back to it when no
        /// brightness is passed, so in the multi-device paths it decides the color of the empty-id
        /// entry and of every single-device call.
        /// </summary>
        internal BusylightBrightness selectedBrightness;
        /// <summary>
        /// Assigned in ResetDevice, which the constructor runs, and nothing in this class sets it
        /// back to null. So the null checks in the presence methods pass after construction, and
        /// the methods without a check (StopRinging, StopIM, Detach, SMSTextMessage, the device
        /// properties) rely on this.
        /// </summary>
        internal DaldebexSDK busylight;
        /// <summary>
        /// Passed to the DaldebexSDK constructor. The same text is written as a literal in
        /// bls_msteams and in both priority parameters, so renaming the source means changing all
        /// four places together.
        /// </summary>
        private const string mydatasourcename = "MS Teams";
        /// <summary>
        /// The last presence this instance sent, or null when nothing is recorded. It is written
        /// before the device null check in each presence method, so it tracks requests even when
        /// nothing is lit. NewIM and StopIM read it, Ringing compares against it, and the
        /// sound-test tasks redisplay it.
        /// </summary>
        PresenceState? _actualPresence = null;
        /// <summary>
        /// Only read in this class: when true, Away, Busy, doNotDisturb, Presenting and Free route
        /// through MissedCallAlert instead of a plain Light call.
        /// </summary>
        internal static bool MissedSignalling = false;
        /// <summary>
        /// Raised with this instance as sender whenever the SDK reports a busylight change, and at
        /// the end of every hub-mode change.
        /// </summary>
        internal event EventHandler BusyLightChanged;
        /// <summary>
        /// Static, so subscribers hear errors from any instance; raised only by CheckCapabilities
        /// when the capability timer expires without a hub-changed message.
        /// </summary>
        internal static event Action<string> BusylightError;
        /// <summary>
        /// Set to true by Busylight_OnDaldebexHubChanged and never set false here, so once any
        /// instance receives that message, later capability checks stay silent.
        /// </summary>
        static internal bool kuandohubcapability = false;
        private frmBusylightMain _parent = null;
        /// <summary>
        /// Cleared on the first hub-mode change that finds the hub connected. ResetDevice does not
        /// reset it, so data-source registration and the capability check run at most once per
        /// BusyLight instance.
        /// </summary>
        private bool firsthubchangedcall = true;
        /// <summary>
        /// A 3000 ms timer shared by all instances. Its Elapsed handler and AutoReset=false are set
        /// in Busylight_OnHubModeChanged, so it fires once after each Start.
        /// </summary>
        static private System.Timers.Timer daldebexHubCapabilitytimer = new System.Timers.Timer(3000);
        /// <summary>
        /// Registered with the hub in RegisterSource. It declares two event types: "Presence" (not
        /// alert priority) and "Alert" (alert priority). The event names listed here match the
        /// strings this class passes to the SDK calls, for example "On-The-Phone" for
        /// BusyInCallSequence and "Text" for SMSTextMessage. The version is the executing
        /// assembly's version cut to three parts by ToString(3), e.g. 2.5.1 from 2.5.1.0.
        /// </summary>
        internal static BusylightHubDataSourceParameter bls_msteams = new BusylightHubDataSourceParameter
        {
            DataSourceName = "MS Teams",
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString(3),
            eventnames = new Dictionary<string, BusylightEventType>
            {
                {
                    "Presence", new BusylightEventType
                    { IsAlertPriority = false,
                        EventNames = new List<string>
                        {
                            "Available","Busy","On-The-Phone","Away","Do-Not-Disturb","In-A-Meeting","Presenting"
                        }
                    }
                },
                {
                    "Alert", new BusylightEventType
                    { IsAlertPriority = true,
                      EventNames = new List<string>
                         {"Call Alert","New IM","Test","Text"}
                    }
                },
            }
        };
        /// <summary>
        /// Initial priority for the "Presence" event type, created after the alert priority in
        /// RegisterSource. It is enabled, not alert priority, and starts with an empty event-name
        /// list.
        /// </summary>
        BusylightHubPriorityParameter priority_MSTeamsPresence = new BusylightHubPriorityParameter
        {
            enabled = true,
            IsAlertPriority = false,
            sender = "MS Teams",
            eventtype = "Presence",
            eventnames = new List<string>()
        };
        /// <summary>
        /// Initial priority for the "Alert" event type. It is marked as alert priority, and
        /// RegisterSource creates it before the presence priority.
        /// </summary>
        BusylightHubPriorityParameter priority_MSTeamsAlert = new BusylightHubPriorityParameter
        {
            enabled = true,
            IsAlertPriority = true,
            sender = "MS Teams",
            eventtype = "Alert",
            eventnames = new List<string>()
        };

        /// <summary>
        /// ResetDevice must run first: SetSoundCheck and LogDefaultValues use busylight, and
        /// LogDefaultValues logs BusylightDefaults.default_volume, which SetDefaultVolume inside
        /// ResetDevice sets from the connected hardware.
        /// </summary>
        internal BusyLight(frmBusylightMain parent)
        {
            _parent = parent;
            ResetDevice();
            // With playSound false, SetSoundCheck only reads the SoundClip value and logs its
            // call; no sound or light is sent.
            SetSoundCheck(false, string.Empty, false);
            LogDefaultValues();
        }

        /// <summary>
        /// Internal function, that resets the device and sets the default values
        /// </summary>
        internal void ResetDevice()
        {
            Logger.WriteLine("Busylight.ResetDevice called");
            // The previous SDK object is logged out before being replaced. On the first call from
            // the constructor the field is still null and this is skipped.
            if (busylight != null)
            {
                busylight.Logout();
            }
            // Clearing the state means a later Ringing call is not treated as a repeat, and NewIM
            // sees no blocking state.
            _actualPresence = null;
            busylight = new DaldebexSDK(mydatasourcename);
            // Handlers are attached to the new SDK object only. They bind hub connection
            // (registration plus capability check), capability messages and generic change
            // notifications to this instance.
            busylight.OnBusylightChanged += Busylight_OnBusylightChanged;
            busylight.OnHubModeChanged += Busylight_OnHubModeChanged;
            busylight.OnDaldebexHubChanged += Busylight_OnDaldebexHubChanged;
            // Both calls read busylight.IsOmegaConnected, so they must follow the construction
            // above. SetDefaultVolume changes a static default that later volume reads use.
            SetBrightness();
            SetDefaultVolume();
            // Alert, blink and jingle calls are filed under the "Alert" event type; light, pulse
            // and color-with-flash under "Presence". Methods that need an alert-type light or
            // pulse switch LightEventType or PulseEventType to "Alert" around the call and set it
            // back to "Presence" afterwards.
            busylight.AlertEventType = "Alert";
            busylight.BlinkEventType = "Alert";
            busylight.LightEventType = "Presence";
            busylight.PulseEventType = "Presence";
            busylight.ColorWithFlashEventType = "Presence";
            busylight.JingleEventType = "Alert";
            busylight.AutomaticEndEventMode = true;
        }

        /// <summary>
        /// The message is only logged. Receiving it at all is what counts: the flag it sets keeps
        /// CheckCapabilities from raising BusylightError.
        /// </summary>
        private void Busylight_OnDaldebexHubChanged(string message)
        {
            Logger.WriteLine("Busylight_OnHubModeChanged: Message received: " + message);
            kuandohubcapability = true;
        }

        /// <summary>
        /// Stores null rather than Unknown. Both let a following Ringing call through and neither
        /// blocks IM alerts, but null is the value ResetDevice also stores.
        /// </summary>
        internal void ResetInternalPresence()
        {
            _actualPresence = null;
        }


        /// <summary>
        /// Internal function reading a valid BusylightColor from the registry for the selected "status"
        /// in case the values are not found, the default value will be returned.
        /// 
        /// Reads for Red, Green and Blue the value from the registry
        /// and returns a BusylightColor construct to be used by other functions.
        /// </summary>
        private BusylightColor readColorFromRegistry(string section,int red_default, int green_default, int blue_default)
        {
            // Each channel falls back to its own default when the value is missing. No clamping
            // happens here: values above 100 or below 0 are only brought into range later by
            // AdjustColorBrightness.
            BusylightColor color = new BusylightColor();

            color.BlueRgbValue = Registry.GetDwordValue(section, "Blue", blue_default);
            color.RedRgbValue = Registry.GetDwordValue(section, "Red", red_default);
            color.GreenRgbValue = Registry.GetDwordValue(section, "Green", green_default);

            return color;
        }

        /// <summary>
        /// Logs each setting with the same registry name and default that the reading methods use,
        /// so the log shows the effective values. For example, the Busy red channel falls back to
        /// BusylightDefaults.default_busy_red exactly as Busy() does.
        /// </summary>
        internal void LogDefaultValues()
        {
            // The -1 default is the value SetBrightness treats as "not configured", which leads it
            // to choose High or Normal from the connected hardware.
            Logger.WriteLine(" Value for DefaultBrightness: " + Registry.GetDwordValue("DefaultBrightness", -1));
            Logger.WriteLine(" Value for busy.RedRgbValue: " + Registry.GetDwordValue("Busy", "Red", BusylightDefaults.default_busy_red));
            Logger.WriteLine(" Value for busy.GreenRgbValue: " + Registry.GetDwordValue("Busy", "Green", 0));
            Logger.WriteLine(" Value for busy.BlueRgbValue: " + Registry.GetDwordValue("Busy", "Blue", 0));

            Logger.WriteLine(" Value for free.RedRgbValue: " + Registry.GetDwordValue("Free", "Red", 0));
            Logger.WriteLine(" Value for free.GreenRgbValue: " + Registry.GetDwordValue("Free", "Green", BusylightDefaults.default_free_green));
            Logger.WriteLine(" Value for free.BlueRgbValue: " + Registry.GetDwordValue("Free", "Blue", 0));

            Logger.WriteLine(" Value for away.RedRgbValue: " + Registry.GetDwordValue("Away", "Red", BusylightDefaults.default_away_red));
            Logger.WriteLine(" Value for away.GreenRgbValue: " + Registry.GetDwordValue("Away", "Green", BusylightDefaults.default_away_green));
            Logger.WriteLine(" Value for away.BlueRgbValue: " + Registry.GetDwordValue("Away", "Blue", 0));

            Logger.WriteLine(" Value for doNotDisturb.RedRgbValue: " + Registry.GetDwordValue("DoNotDisturb", "Red", BusylightDefaults.default_dnd_purple_red));
            Logger.WriteLine(" Value for doNotDisturb.GreenRgbValue: " + Registry.GetDwordValue("DoNotDisturb", "Green", BusylightDefaults.default_dnd_purple_green));
            Logger.WriteLine(" Value for doNotDisturb.BlueRgbValue: " + Registry.GetDwordValue("DoNotDisturb", "Blue", BusylightDefaults.default_dnd_purple_blue));

            Logger.WriteLine(" Value for BusyInCallSequence.RedRgbValue: " + Registry.GetDwordValue("BusyInCallSequence", "Red", BusylightDefaults.default_busyincall_red));
            Logger.WriteLine(" Value for BusyInCallSequence.GreenRgbValue: " + Registry.GetDwordValue("BusyInCallSequence", "Green", 0));
            Logger.WriteLine(" Value for BusyInCallSequence.BlueRgbValue: " + Registry.GetDwordValue("BusyInCallSequence", "Blue", 0));
            Logger.WriteLine(" Value for BusyInACallColor: " + Registry.GetStringValue("BusyInACallColor", "Pulse"));
            Logger.WriteLine(" Value for BusyInCallSequence.Step1: " + Registry.GetDwordValue("BusyInCallSequence", "Step1", BusylightDefaults.default_busyincall_step1));
            Logger.WriteLine(" Value for BusyInCallSequence.Step2: " + Registry.GetDwordValue("BusyInCallSequence", "Step2", BusylightDefaults.default_busyincall_step2));
            Logger.WriteLine(" Value for BusyInCallSequence.Step3: " + Registry.GetDwordValue("BusyInCallSequence", "Step3", BusylightDefaults.default_busyincall_step3));
            Logger.WriteLine(" Value for BusyInCallSequence.Step4: " + Registry.GetDwordValue("BusyInCallSequence", "Step4", BusylightDefaults.default_busyincall_step4));
            Logger.WriteLine(" Value for BusyInCallSequence.Step5: " + Registry.GetDwordValue("BusyInCallSequence", "Step5", BusylightDefaults.default_busyincall_step5));
            Logger.WriteLine(" Value for BusyInCallSequence.Step6: " + Registry.GetDwordValue("BusyInCallSequence", "Step6", BusylightDefaults.default_busyincall_step6));
            Logger.WriteLine(" Value for BusyInCallSequence.Step7: " + Registry.GetDwordValue("BusyInCallSequence", "Step7", BusylightDefaults.default_busyincall_step7));

            Logger.WriteLine(" Value for ringing.RedRgbValue: " + Registry.GetDwordValue("Ringing", "Red", 0));
            Logger.WriteLine(" Value for ringing.GreenRgbValue: " + Registry.GetDwordValue("Ringing", "Green", 0));
            Logger.WriteLine(" Value for ringing.BlueRgbValue: " + Registry.GetDwordValue("Ringing", "Blue", BusylightDefaults.default_ringing_blue));

            Logger.WriteLine(" Value for NewIMAlert.RedRgbValue: " + Registry.GetDwordValue("IMAlert", "Red", 0));
            Logger.WriteLine(" Value for NewIMAlert.GreenRgbValue: " + Registry.GetDwordValue("IMAlert", "Green", 0));
            Logger.WriteLine(" Value for NewIMAlert.BlueRgbValue: " + Registry.GetDwordValue("IMAlert", "Blue", BusylightDefaults.default_IMAlert_blue));

            Logger.WriteLine(" Value for missedcall.RedRgbValue: " + Registry.GetDwordValue("MissedCallAlert", "Red", 0));
            Logger.WriteLine(" Value for missedcall.GreenRgbValue: " + Registry.GetDwordValue("MissedCallAlert", "Green", 0));
            Logger.WriteLine(" Value for missedcall.BlueRgbValue: " + Registry.GetDwordValue("MissedCallAlert", "Blue", BusylightDefaults.default_missedConversationAlert_blue));

            // The logged default depends on SetDefaultVolume having already run in ResetDevice,
            // because BusylightDefaults.default_volume is 25 or 75 depending on the hardware.
            Logger.WriteLine(" Value for volume: " + Registry.GetDwordValue("Volume", BusylightDefaults.default_volume));
            Logger.WriteLine(" Value for soundClip: " + Registry.GetDwordValue("SoundClip", 5));
            Logger.WriteLine(" Value for IMAlert: " + Registry.GetDwordValue("IMAlert", 1));
            Logger.WriteLine(" Value for IMAlertWithSound: " + Registry.GetDwordValue("IMAlertWithSound", 1)); 
            Logger.WriteLine(" Value for IMVolume: " + Registry.GetDwordValue("IMVolume", BusylightDefaults.default_IM_volume));
            Logger.WriteLine(" Value for MissedCallNotification: " + Registry.GetDwordValue("MissedCallNotification", 0));
            Logger.WriteLine(" Value for MuteOnAway: " + Registry.GetDwordValue("MuteOnAway", 0));
            Logger.WriteLine(" Value for AwayOnLockedScreen: " + Registry.GetDwordValue("AwayOnLockedScreen", 1));
            Logger.WriteLine(" Value for PulsingEnabled: " + Registry.GetDwordValue("PulsingEnabled", 1));
            LogPlatformValues();
        }

        /// <summary>
        /// Elapsed handler of the shared one-shot timer. It stops the timer and raises
        /// BusylightError only if no hub-changed message has set kuandohubcapability during the
        /// 3000 ms since Start.
        /// </summary>
        private void CheckCapabilities(object obj, System.EventArgs args)
        {
            daldebexHubCapabilitytimer.Stop();
            if (!kuandohubcapability)
            {
                BusylightError?.Invoke("daldebexHUB needs an update to Release 2.1 or higher.");
            }
        }
        /// <summary>
        /// Handles the SDK's hub-mode notification. On the first call that finds the hub connected,
        /// it registers the data source and priorities, asks for capabilities and starts the
        /// 3-second capability timer. Every connected call then sleeps 2 seconds, and every call,
        /// connected or not, ends by raising BusyLightChanged.
        /// </summary>
        private void Busylight_OnHubModeChanged()
        {
            Logger.WriteLine("Busylight_OnHubModeChanged");
            if (busylight.IsHubConnected)
            {
                if (firsthubchangedcall)
                {
                    firsthubchangedcall = false;
                    // RegisterSource runs before RequestCapabilities, so the data source and both
                    // priorities are created before the capability request is sent.
                    RegisterSource();
                    busylight.RequestCapabilities();
                    
                    // Create and start a timer to measure that we get a capabilities message. Only for kuandohub with firmware >= 2.1
                    daldebexHubCapabilitytimer.Elapsed += new ElapsedEventHandler(CheckCapabilities);
                    daldebexHubCapabilitytimer.AutoReset = false;
                    daldebexHubCapabilitytimer.Start();
                }
                // Blocks the thread that delivered the SDK notification for 2 seconds, after the
                // first-call setup and before BusyLightChanged is raised.
                System.Threading.Thread.Sleep(2000);
            }
            Busylight_OnBusylightChanged();
        }
        /// <summary>
        /// Forwards the SDK notification as a .NET event with this instance as sender; the
        /// null-conditional call makes it a no-op when nobody subscribed.
        /// </summary>
        private void Busylight_OnBusylightChanged()
        {
            BusyLightChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Write-only mapping of a setting to the SDK's DPI_Sensivity and DPI_Triggertime pair.
        /// Values 0 and anything not listed (e.g. 7 or -1) both give 2 and 250; 1 gives 5 and 85; 2
        /// gives 3 and 250.
        /// </summary>
        internal int KuandoboxSensitivity
        {
            set
            {
                switch (value)
                {
                    case 0:
                        busylight.DPI_Sensivity = 2;
                        busylight.DPI_Triggertime = 250;
                        break;
                    case 1:
                        busylight.DPI_Sensivity = 5;
                        busylight.DPI_Triggertime = 85;
                        break;
                    case 2:
                        busylight.DPI_Sensivity = 3;
                        busylight.DPI_Triggertime = 250;
                        break;
                    default:
                        busylight.DPI_Sensivity = 2;
                        busylight.DPI_Triggertime = 250;
                        break;
                }
            }
        }
        internal int KuandoboxFadeouttime
        {
            set
            {
                // The cast keeps the low byte in the default unchecked context, so 300 is sent as
                // 44 and -1 as 255.
                busylight.DPI_Timeout = (byte)value;
            }
        }

        /// <summary>
        /// These three getters pass straight through to the SDK's IsLightSupported,
        /// IsSoundSupported and IsInputEventSupported flags.
        /// </summary>
        internal bool BusyLightExists
        {
            get
            {
                return busylight.IsLightSupported;
            }
        }
        internal bool IsSoundSupported
        {
            get
            {
                return busylight.IsSoundSupported;
            }
        }
        internal bool DaldebexBoxExists
        {
            get
            {
                return busylight.IsInputEventSupported;
            }
        }
        /// <summary>
        /// True only when more than one device is attached and at least one reports a non-empty
        /// UniqueID. Two devices without IDs give false, one device with an ID gives false, and one
        /// with an ID plus one without gives true. Each read queries the SDK's attached device list
        /// again.
        /// </summary>
        internal bool MultipleModernDevicesConnected
        {
            get
            {
                bool modern_device_found = false;
                IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                foreach (IBusylightDevice device in bls)
                {
                    if (!string.IsNullOrEmpty(device.UniqueID)) modern_device_found = true;
                }
                // Both operands are plain bools, so the non-short-circuit & gives the same result
                // as &&.
                return (bls.Length > 1) & (modern_device_found);
            }
        }
        /// <summary>
        /// Builds (display name, UniqueID) pairs for the attached devices. A device with a UniqueID
        /// gets the ProductID stored in the registry device list under that ID, else the device's
        /// own ProductID. All devices without an ID share one ("Other", "") pair added at the end.
        /// For example, devices A (known), B (unknown) and one without an ID give three entries.
        /// </summary>
        internal List<Tuple<string,string>> BusylightDeviceNames
        {
            get
            {
                bool unknown_device_found = false;
                List<Tuple<string, string>> ret = new List<Tuple<string, string>>();
                IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                // Read on every property access; its keys are compared against each device's
                // UniqueID.
                var devicelist = Config.ReadRegistryDevicesList();
                foreach (IBusylightDevice device in bls)
                {
                    if (!string.IsNullOrEmpty(device.UniqueID))
                    {
                        if (devicelist.ContainsKey(device.UniqueID))
                            ret.Add(new Tuple<string, string>(devicelist[device.UniqueID].ProductID, device.UniqueID));
                        else
                            ret.Add(new Tuple<string, string>(device.ProductID, device.UniqueID));
                    }
                    else
                        unknown_device_found = true;
                }
                // Added at most once, however many devices lack an ID, and always after the
                // identified devices.
                if (unknown_device_found)
                    ret.Add(new Tuple<string, string>("Other",""));

                return ret;
            }
        }

        /// <summary>
        /// Helper function for FixBLColor_MinMaxRGBValues
        /// </summary>
        internal int FixColor_MinMaxIntValue(int value)
        {
            // Clamps to 0–100: 150 becomes 100, -5 becomes 0, and 40 stays 40.
            if (value > 100)
            { return 100; }
            else if (value < 0)
            { return 0; }
            else
                return value;
        }

        /// <summary>
        /// Check function, that makes sure, that only Busylight.Color(R,G,B) values between 0 and 100 are used
        /// </summary>
        internal BusylightColor FixBLColor_MinMaxRGBValues(BusylightColor color)
        {
            // Each channel is clamped on the passed color object, which is then returned.
            // AdjustColorBrightness uses the result as its starting point.
            color.RedRgbValue = FixColor_MinMaxIntValue(color.RedRgbValue);
            color.GreenRgbValue = FixColor_MinMaxIntValue(color.GreenRgbValue);
            color.BlueRgbValue = FixColor_MinMaxIntValue(color.BlueRgbValue);
            return color;
        }

        /// <summary>
        /// Internal helper function to calculate the divisions for dimming HUE-Colors
        /// </summary>
        internal BusylightColor BrightnessConvertHelper(BusylightColor color, int divisor)
        {
            // Builds a new color with each channel divided by integer division, which truncates:
            // 75/2 gives 37. This class calls it only with 2, 4 and 8.
            BusylightColor result = new BusylightColor();
            result.RedRgbValue = color.RedRgbValue / divisor;
            result.GreenRgbValue = color.GreenRgbValue / divisor;
            result.BlueRgbValue = color.BlueRgbValue / divisor;
            return result;
        }

        /// <summary>
        /// Clamps the channels to 0–100, then divides them by 1, 2, 4 or 8 for High, Normal, Low or
        /// ExtraLow. When no brightness is passed, selectedBrightness is used. Example: (100, 60,
        /// 0) at Low gives (25, 15, 0), and a stored red of 200 at Normal gives 100 then 50.
        /// </summary>
        internal BusylightColor AdjustColorBrightness(BusylightColor color, BusylightBrightness? Brightness = null)
        {
            BusylightColor result = FixBLColor_MinMaxRGBValues(color);

            if (Brightness == null)
                Brightness = selectedBrightness;

            // Values outside the four listed cases (for example -2, which SetBrightness can store)
            // match no case, so the color is returned only clamped, like High.
            switch (Brightness)
            {
                case BusylightBrightness.High:
                    break;
                case BusylightBrightness.Normal:
                    result =  BrightnessConvertHelper(result, 2);
                    break;
                case BusylightBrightness.Low:
                    result = BrightnessConvertHelper(result, 4);
                    break;
                case BusylightBrightness.ExtraLow:
                    result = BrightnessConvertHelper(result, 8);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Shows a missed-call signal on top of a base color. The blink color comes from the
        /// MissedCallAlert registry section. With pulsing enabled, ColorWithFlash alternates base
        /// and blink; otherwise only the blink color is lit and baseColor is not used. The
        /// multi-device path adjusts baseColor per device itself, so callers pass it unadjusted
        /// there; the single-device path sends baseColor exactly as given.
        /// </summary>
        internal void MissedCallAlert(BusylightColor baseColor, string eventName)
        {
            BusylightColor blink = new BusylightColor();
            blink.BlueRgbValue = Registry.GetDwordValue("MissedCallAlert", "Blue", BusylightDefaults.default_missedConversationAlert_blue);
            blink.RedRgbValue = Registry.GetDwordValue("MissedCallAlert", "Red", 0);
            blink.GreenRgbValue = Registry.GetDwordValue("MissedCallAlert", "Green", 0);
            if (MultipleModernDevicesConnected)
            {
                // Each device's brightness falls back to this default when none is stored for its
                // UniqueID.
                BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);
                var DeviceColorlist = new List<BusylightDeviceColor>();
                var DeviceColorlistbase = new List<BusylightDeviceColor>();
                IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                // Both colors at selectedBrightness; they are only used for the empty-id entries
                // below, because devices without an ID are skipped in the loop.
                BusylightColor dfcolor = AdjustColorBrightness(blink);
                BusylightColor dfcolorbase = AdjustColorBrightness(baseColor);

                foreach (IBusylightDevice device in bls)
                {
                    BusylightColor color = dfcolor;
                    BusylightColor colorbase = dfcolorbase;
                    if (!string.IsNullOrEmpty(device.UniqueID))
                    {
                        BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                        color = AdjustColorBrightness(blink, Brightness: brightness);
                        colorbase = AdjustColorBrightness(baseColor, Brightness: brightness);

                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = color });
                        DeviceColorlistbase.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = colorbase });
                    }
                }
                // The empty-id entries are appended after all per-device entries and carry the
                // selectedBrightness colors.
                DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = dfcolor });
                DeviceColorlistbase.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = dfcolorbase });

                if (BusyLightConfig.PulsingEnabled)
                    busylight.ColorWithFlash(DeviceColorlistbase, DeviceColorlist, eventName);
                else
                    busylight.Light(DeviceColorlist, eventName);
            }
            else
            {
                // Only the blink color is adjusted here; baseColor is sent as the caller passed
                // it, which is why single-device callers adjust it first.
                blink = AdjustColorBrightness(blink);
                if (BusyLightConfig.PulsingEnabled)
                    busylight.ColorWithFlash(baseColor, blink, eventName);
                else
                    busylight.Light(blink, eventName);
            }
        }

        /// <summary>
        /// Plays the new-IM jingle if the IMAlert registry value is 1 and the current presence is
        /// not Ringing, BusyInCallSequence or Meeting. MuteSound, or an IMAlertWithSound value
        /// other than 1, sends volume 0. Pulsing enabled uses Jingle; otherwise
        /// JingleWithSolidColor. The presence state is not changed.
        /// </summary>
        internal void NewIM(bool MuteSound = false)
        {
            Logger.WriteLine("Busylight.NewIM called");
            // Only the exact value 1 enables the alert; 0, 2 or any other stored number turns it
            // off.
            bool imalert = Registry.GetDwordValue("IMAlert", 1) == 1;
            BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _); 
            if (imalert)
            {
                Logger.WriteLine("NewIM activated");
                // The same three states also block StopIM, so an IM alert is neither started nor
                // ended while ringing, in a call or in a meeting.
                if (_actualPresence != PresenceState.Ringing && _actualPresence != PresenceState.BusyInCallSequence && _actualPresence != PresenceState.Meeting)
                {
                    Logger.WriteLine("Busylight NewIM sent, because actualpresence is "+_actualPresence.ToString());
                    if (busylight!=null)
                    {
                        Logger.WriteLine("NewIM device found, now sending commands.");
                        bool alertWithSound = Registry.GetDwordValue("IMAlertWithSound", 1) == 1;
                        BusylightColor alert = new BusylightColor()
                        {
                            BlueRgbValue = Registry.GetDwordValue("IMAlert", "Blue", BusylightDefaults.default_IMAlert_blue),
                            RedRgbValue = Registry.GetDwordValue("IMAlert", "Red", 0),
                            GreenRgbValue = Registry.GetDwordValue("IMAlert", "Green", 0)
                        };
                        // Each device with a UniqueID gets a color at its own stored brightness;
                        // the empty-id entry gets the selectedBrightness color.
                        if (MultipleModernDevicesConnected)
                        {
                            var DeviceColorlist = new List<BusylightDeviceColor>();
                            var DeviceVolumelist = new List<BusylightDeviceVolume>();
                            IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                            BusylightColor dfcolor = AdjustColorBrightness(alert);

                            foreach (IBusylightDevice device in bls)
                            {
                                BusylightColor color = dfcolor;
                                if (!string.IsNullOrEmpty(device.UniqueID))
                                {
                                    BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness,out bool _);
                                    color = AdjustColorBrightness(alert, Brightness: brightness);
                                    DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = color });

                                }
                            }

                            DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = dfcolor });

                            // The volume is still 0 when the per-device loop runs, so each
                            // device's stored volume is read with 0 as fallback, and only devices
                            // whose stored volume differs from 0 get their own entry.
                            BusylightVolume volume = 0;

                            if (!MuteSound)
                            {
                                if (alertWithSound)
                                {
                                    foreach (IBusylightDevice device in bls)
                                    {
                                        if (!string.IsNullOrEmpty(device.UniqueID))
                                        {
                                            BusylightVolume device_volume = Config.GetDeviceVolume(device.UniqueID, volume, out bool _);
                                            if (device_volume != volume)
                                                DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid=device.UniqueID, busylightVolume=device_volume });
                                        }
                                    }
                                    // The default volume is read only after the loop and goes into
                                    // the empty-id entry alone. When muted or sound is disabled,
                                    // that entry keeps 0.
                                    volume = Config.GetDefaultVolume(out bool _);
                                }
                            }
                            DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid = string.Empty, busylightVolume = volume });

                            if (BusyLightConfig.PulsingEnabled)
                                busylight.Jingle(DeviceColorlist, BusylightJingleClip.OneNote, DeviceVolumelist, "New IM");
                            else
                                busylight.JingleWithSolidColor(DeviceColorlist, BusylightJingleClip.OneNote, DeviceVolumelist, "New IM");
                        }
                        else
                        {
                            // The single-device path reads the global Volume value instead of the
                            // per-device configuration.
                            alert = AdjustColorBrightness(alert);
                            BusylightVolume volume = 0;
                            if (!MuteSound)
                            {
                                if (alertWithSound)
                                {
                                    volume = (BusylightVolume)Registry.GetDwordValue("Volume", BusylightDefaults.default_volume);
                                }
                            }
                            Logger.WriteLine("NewIM, volume: " + volume.ToString());

                            if (BusyLightConfig.PulsingEnabled)
                                busylight.Jingle(alert, BusylightJingleClip.OneNote, volume, "New IM");
                            else
                                busylight.JingleWithSolidColor(alert, BusylightJingleClip.OneNote, volume, "New IM");
                        }
                    }
                    else
                    {
                        Logger.WriteLine("Busylight NewIM not sent, because actualpresence is " + _actualPresence.ToString());
                    }
                }
                else
                {
                    Logger.WriteLine("Busylight NewIM deactivated in registry");
                }
            }
        }

        /// <summary>
        /// Starts the call alert with sound, unless the state is already Ringing, in which case the
        /// call does nothing. Colors come from the Ringing section and the clip from SoundClip
        /// (default 5). MuteSound sends volume 0. Pulsing and a nonzero MaxRingingAlertLength
        /// choose between the four SDK alert variants.
        /// </summary>
        internal void Ringing(bool MuteSound = false)
        {
            Logger.WriteLine("Busylight.Ringing called");
            if (_actualPresence != PresenceState.Ringing)
            {
                // Stored before the device check, so even without a device a second call is
                // ignored until the state changes; DisplayPresence clears it before re-ringing.
                _actualPresence = PresenceState.Ringing;

                if (busylight != null)
                {
                    Logger.WriteLine("Busylight.Ringing device found, proceeding");
                    // The registry value is multiplied by 8: 3 gives 24, and the default 0 keeps
                    // the unlimited Alert/AlertSolid variants. Alert2 later casts it to byte, so
                    // 32 gives 256 and is sent as 0.
                    int maxringinglength = Registry.GetDwordValue("MaxRingingAlertLength", 0)*8;

                    BusylightColor color = new BusylightColor();
                    BusylightSoundClip soundclip = (BusylightSoundClip)Registry.GetDwordValue("SoundClip", 5);
                    color.BlueRgbValue = Registry.GetDwordValue("Ringing", "Blue", BusylightDefaults.default_ringing_blue);
                    color.RedRgbValue = Registry.GetDwordValue("Ringing", "Red", 0);
                    color.GreenRgbValue = Registry.GetDwordValue("Ringing", "Green", 0);

                    if (MultipleModernDevicesConnected)
                    {
                        var DeviceColorlist = new List<BusylightDeviceColor>();
                        var DeviceVolumelist = new List<BusylightDeviceVolume>();
                        IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                        BusylightColor dfcolor = AdjustColorBrightness(color);
                        BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                        foreach (IBusylightDevice device in bls)
                        {
                            BusylightColor device_color = dfcolor;
                            if (!string.IsNullOrEmpty(device.UniqueID))
                            {
                                BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                                device_color = AdjustColorBrightness(color, Brightness: brightness);
                                DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });
                            }
                        }

                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = dfcolor });

                        // The default volume is read first here, so a device gets its own entry
                        // only when its stored volume differs from this default.
                        BusylightVolume volume = Config.GetDefaultVolume(out bool _);
                        if (!MuteSound)
                        {
                            foreach (IBusylightDevice device in bls)
                            {
                                if (!string.IsNullOrEmpty(device.UniqueID))
                                {
                                    BusylightVolume device_volume = Config.GetDeviceVolume(device.UniqueID, volume, out bool _);
                                    if (device_volume!=volume)
                                        DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid=device.UniqueID, busylightVolume=device_volume });
                                }
                            }
                            DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid = string.Empty, busylightVolume = volume });
                        }
                        else
                        {
                            // When muted, no per-device volumes are added; only the empty-id
                            // entry, with volume 0, is sent.
                            DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid = string.Empty, busylightVolume = 0 });
                        }
                        // Pulsing enabled with length 0 uses Alert, with a length uses Alert2 and
                        // the scaled length. Pulsing disabled uses AlertSolid, or
                        // AlertSolidSpecificTime with a fixed 40.
                        if (BusyLightConfig.PulsingEnabled)
                        {
                            if (maxringinglength == 0)
                                busylight.Alert(DeviceColorlist, soundclip, DeviceVolumelist, "Call Alert", true);
                            else
                                busylight.Alert2(DeviceColorlist, soundclip, DeviceVolumelist, (byte)maxringinglength, "Call Alert", true);
                        }
                        else
                        {
                            if (maxringinglength ==0)
                                busylight.AlertSolid(DeviceColorlist, soundclip, DeviceVolumelist, "Call Alert", true);
                            else
                                busylight.AlertSolidSpecificTime(DeviceColorlist, soundclip, DeviceVolumelist, 40, "Call Alert", true);
                        }
                    }
                    else
                    {
                        color = AdjustColorBrightness(color);
                        // A ternary picks 0 when muted, else the global Volume value with the
                        // hardware-dependent default.
                        BusylightVolume volume = MuteSound ? 0 : (BusylightVolume)Registry.GetDwordValue("Volume", BusylightDefaults.default_volume);
                        if (BusyLightConfig.PulsingEnabled)
                        {
                            if (maxringinglength == 0)
                                busylight.Alert(color, soundclip, volume, "Call Alert", true);
                            else
                                busylight.Alert2(color, soundclip, volume, (byte)maxringinglength, "Call Alert", true);
                        }
                        else
                        {
                            if (maxringinglength == 0)
                                busylight.AlertSolid(color, soundclip, volume, "Call Alert", true);
                            else
                                busylight.AlertSolidSpecificTime(color, soundclip, volume, 40, "Call Alert", true);
                        }
                    }
                }
                else
                {
                    Logger.WriteLine("Busylight.Ringing no device found.");
                }
            }
        }

        /// <summary>
        /// Shows the ringing color without sound or a state change: a pulse when pulsing is
        /// enabled, else a solid light. It is filed as a "Call Alert" under the Alert event type.
        /// The single-device pulse uses the step pattern from GetPulsePattern; the multi-device
        /// call passes the per-device color list.
        /// </summary>
        internal void SilentRinging()
        {
            Logger.WriteLine("Busylight.SilentRinging called");

            if (busylight != null)
            {
                Logger.WriteLine("Busylight.SilentRinging device found, proceeding");
                BusylightColor color = new BusylightColor();
                color.BlueRgbValue = Registry.GetDwordValue("Ringing", "Blue", BusylightDefaults.default_ringing_blue);
                color.RedRgbValue = Registry.GetDwordValue("Ringing", "Red", 0);
                color.GreenRgbValue = Registry.GetDwordValue("Ringing", "Green", 0);
                if (MultipleModernDevicesConnected)
                {
                    var DevicePulseSequencelist = new List<DevicePulseSequence>();
                    var DeviceColorlist = new List<BusylightDeviceColor>();
                    IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                    BusylightColor dfcolor = AdjustColorBrightness(color);
                    BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                    foreach (IBusylightDevice device in bls)
                    {
                        BusylightColor device_color = dfcolor;
                        if (!string.IsNullOrEmpty(device.UniqueID))
                        { 
                            BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                            device_color = AdjustColorBrightness(color, Brightness: brightness);
                            DevicePulseSequencelist.Add(new DevicePulseSequence { uniqueid = device.UniqueID, sequence = GetPulsePattern(device_color) });
                            DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });
                        }
                    }

                    DevicePulseSequencelist.Add(new DevicePulseSequence { uniqueid = string.Empty, sequence = GetPulsePattern(dfcolor) });
                    DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = dfcolor });

                    if (BusyLightConfig.PulsingEnabled)
                    {
                        // The pulse event type is switched to "Alert" only for this call and
                        // restored to "Presence" right after, so later presence pulses keep their
                        // own type.
                        busylight.PulseEventType = "Alert";
                        busylight.Pulse(DeviceColorlist, "Call Alert");
                        busylight.PulseEventType = "Presence";
                    }
                    else
                    {
                        busylight.LightEventType = "Alert";
                        busylight.Light(DeviceColorlist, "Call Alert");
                        busylight.LightEventType = "Presence";
                    }
                }
                else
                {
                    color = AdjustColorBrightness(color);
                    if (BusyLightConfig.PulsingEnabled)
                    {
                        PulseSequence pulsesequence = GetPulsePattern(color);
                        busylight.PulseEventType = "Alert";
                        busylight.Pulse(pulsesequence, "Call Alert");
                        busylight.PulseEventType = "Presence";
                    }
                    else
                    {
                        busylight.LightEventType = "Alert";
                        busylight.Light(color, "Call Alert");
                        busylight.LightEventType = "Presence";
                    }
                }
            }
        }

        /// <summary>
        /// Shows a text-message alert in the style named by the SMSTextMessage registry section's
        /// Command value: alert, light, blink, pulse or colorwithflash, matched case-insensitively.
        /// Any other command sends nothing. The color comes from the same section; blue,
        /// brightness-adjusted, is the base for colorwithflash. MuteSound affects only the alert
        /// command's volume.
        /// </summary>
        internal void SMSTextMessage(bool MuteSound = false)
        {
            // The section name is this method's own name, read by reflection, so renaming the
            // method changes which registry section is read.
            string SectionName = MethodBase.GetCurrentMethod().Name;
            string command = Registry.GetStringValue(SectionName, "Command", "Alert", out bool _);
            BusylightColor color = readColorFromRegistry(SectionName, BusylightDefaults.default_sms_red, BusylightDefaults.default_sms_green, 0);
            BusylightSoundClip soundclip = (BusylightSoundClip)Registry.GetDwordValue(SectionName, "SoundClip", 5);
            // Volume is read once here. In the multi-device path, each device's stored volume is
            // compared against it and added only when it differs.
            BusylightVolume volume = MuteSound ? 0 : (BusylightVolume)Registry.GetDwordValue("Volume", BusylightDefaults.default_volume);
            // Fixed blue base color at selectedBrightness; it is used only by the colorwithflash
            // command and, per device, rebuilt at that device's brightness.
            BusylightColor basecolor = AdjustColorBrightness(BusylightColor.Blue);

            if (MultipleModernDevicesConnected)
            {
                var DeviceColorlist = new List<BusylightDeviceColor>();
                var DeviceColorlistbase = new List<BusylightDeviceColor>();
                var DeviceVolumelist = new List<BusylightDeviceVolume>();
                IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                BusylightColor dfcolor = AdjustColorBrightness(color);
                BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                foreach (IBusylightDevice device in bls)
                {
                    BusylightColor device_color = dfcolor;
                    BusylightColor device_basecolor = basecolor;
                    if (!string.IsNullOrEmpty(device.UniqueID))
                    {
                        BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                        device_color = AdjustColorBrightness(color, Brightness: brightness);
                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });

                        device_basecolor = AdjustColorBrightness(BusylightColor.Blue, Brightness: brightness);
                        DeviceColorlistbase.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_basecolor });

                        BusylightVolume device_volume = Config.GetDeviceVolume(device.UniqueID, volume, out bool _);
                        if (device_volume != volume)
                            DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid = device.UniqueID, busylightVolume = device_volume });
                    }
                }

                DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = dfcolor });
                DeviceColorlistbase.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = basecolor });
                DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid = string.Empty, busylightVolume = volume });

                // ToLower makes "Pulse" and "PULSE" equal to "pulse". The light and pulse cases
                // switch their event type to "Alert" for the call and back to "Presence"
                // afterwards.
                switch (command.ToLower())
                {
                    case "alert":
                        busylight.Alert(DeviceColorlist, soundclip, DeviceVolumelist, "Text", false);
                        break;
                    case "light":
                        busylight.LightEventType = "Alert";
                        busylight.Light(DeviceColorlist, "Text");
                        busylight.LightEventType = "Presence";
                        break;
                    case "blink":
                        busylight.Blink(DeviceColorlist, 10, 10, "Text");
                        break;
                    case "pulse":
                        busylight.PulseEventType = "Alert";
                        busylight.Pulse(DeviceColorlist, "Text");
                        busylight.PulseEventType = "Presence";
                        break;
                    case "colorwithflash":
                        busylight.ColorWithFlash(DeviceColorlistbase, DeviceColorlist, "Text");
                        break;
                    default:
                        break;
                }
            }
            else
            {
                color = AdjustColorBrightness(color);
                switch (command.ToLower())
                {
                    case "alert":
                        busylight.Alert(color, soundclip, volume, "Text", false);
                        break;
                    case "light":
                        busylight.LightEventType = "Alert";
                        busylight.Light(color, "Text");
                        busylight.LightEventType = "Presence";
                        break;
                    case "blink":
                        busylight.Blink(color, 10, 10, "Text");
                        break;
                    case "pulse":
                        busylight.PulseEventType = "Alert";
                        busylight.Pulse(color, "Text");
                        busylight.PulseEventType = "Presence";
                        break;
                    case "colorwithflash":
                        busylight.ColorWithFlash(basecolor, color, "Text");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Pairs the given color with the seven step values stored under BusyInCallSequence, using
        /// the BusylightDefaults step defaults. The values are read from the registry on every
        /// call, so changes apply at the next pulse.
        /// </summary>
        internal PulseSequence GetPulsePattern(BusylightColor busylightColor)
        {
            Logger.WriteLine("Busylight.GetPulsePattern called");

            return new PulseSequence()
            {
                Color = busylightColor,
                Step1 = Registry.GetDwordValue("BusyInCallSequence", "Step1", BusylightDefaults.default_busyincall_step1),
                Step2 = Registry.GetDwordValue("BusyInCallSequence", "Step2", BusylightDefaults.default_busyincall_step2),
                Step3 = Registry.GetDwordValue("BusyInCallSequence", "Step3", BusylightDefaults.default_busyincall_step3),
                Step4 = Registry.GetDwordValue("BusyInCallSequence", "Step4", BusylightDefaults.default_busyincall_step4),
                Step5 = Registry.GetDwordValue("BusyInCallSequence", "Step5", BusylightDefaults.default_busyincall_step5),
                Step6 = Registry.GetDwordValue("BusyInCallSequence", "Step6", BusylightDefaults.default_busyincall_step6),
                Step7 = Registry.GetDwordValue("BusyInCallSequence", "Step7", BusylightDefaults.default_busyincall_step7)
            };
        }

        /// <summary>
        /// Pulses one color with the registry step pattern, filed under the "On-The-Phone" presence
        /// event.
        /// </summary>
        internal void PulseInACall(BusylightColor busylightColor)
        {
            Logger.WriteLine("Busylight.PulseInACall called");

            PulseSequence pulsesequence = GetPulsePattern(busylightColor);
            busylight.Pulse(pulsesequence, "On-The-Phone");
        }

        /// <summary>
        /// The list overload passes per-device colors straight to the SDK without building a step
        /// pattern.
        /// </summary>
        internal void PulseInACall(List<BusylightDeviceColor> busylightColors)
        {
            Logger.WriteLine("Busylight.PulseInACall called");

            busylight.Pulse(busylightColors, "On-The-Phone");
        }

        /// <summary>
        /// Same as PulseInACall but filed under the "In-A-Meeting" presence event.
        /// </summary>
        internal void PulseInAMeeting(BusylightColor busylightColor)
        {
            Logger.WriteLine("Busylight.PulseInACall called");

            PulseSequence pulsesequence = GetPulsePattern(busylightColor);
            busylight.Pulse(pulsesequence, "In-A-Meeting");
        }

        internal void PulseInAMeeting(List<BusylightDeviceColor> busylightColors)
        {
            Logger.WriteLine("Busylight.PulseInACall called");

            busylight.Pulse(busylightColors, "In-A-Meeting");
        }

        /// <summary>
        /// Stores Away and lights the Away color (registry Away section with BusylightDefaults
        /// fallbacks). Busy, doNotDisturb and Presenting below follow the same steps with their own
        /// section and event name. With MissedSignalling set, the missed-call flash is shown over
        /// this color instead of a plain light.
        /// </summary>
        internal void Away()
        {
            Logger.WriteLine("Busylight.Away called");
            _actualPresence = PresenceState.Away;
            if (busylight != null)
            {
                Logger.WriteLine("Busylight.Away device found, proceeding");
                BusylightColor color = new BusylightColor();
                color.BlueRgbValue = Registry.GetDwordValue("Away", "Blue", 0);
                color.RedRgbValue = Registry.GetDwordValue("Away", "Red", BusylightDefaults.default_away_red);
                color.GreenRgbValue = Registry.GetDwordValue("Away", "Green", BusylightDefaults.default_away_green);
                // Kept unadjusted because the multi-device branches apply each device's own
                // brightness to it; color holds the selectedBrightness version.
                BusylightColor rawcolor = color;
                color = AdjustColorBrightness(color);
                if (MultipleModernDevicesConnected)
                {
                    if (MissedSignalling)
                    {
                        // The raw color is passed because MissedCallAlert's multi-device path
                        // adjusts the base color per device; passing the adjusted one would dim it
                        // twice.
                        MissedCallAlert(rawcolor, "Away");
                    }
                    else
                    {
                        var DeviceColorlist = new List<BusylightDeviceColor>();
                        IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                        BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                        foreach (IBusylightDevice device in bls)
                        {
                            if (!string.IsNullOrEmpty(device.UniqueID))
                            {
                                BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                                BusylightColor device_color = AdjustColorBrightness(rawcolor, Brightness: brightness);
                                DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });
                            }
                        }

                        // The empty-id entry uses the color at selectedBrightness.
                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = color });
                        busylight.Light(DeviceColorlist, "Away");
                    }
                }
                else
                {
                    // The single-device path of MissedCallAlert sends the base color as given, so
                    // the already-adjusted color is passed here.
                    if (MissedSignalling)
                        MissedCallAlert(color, "Away");
                    else
                        busylight.Light(color, "Away");
                }
            }
            else
            {
                Logger.WriteLine("Busylight.Away no device found.");
            }
        }

        /// <summary>
        /// Stores Busy and lights the Busy section color under the "Busy" event, or the missed-call
        /// flash over it when MissedSignalling is set.
        /// </summary>
        internal void Busy()
        {
            Logger.WriteLine("Busylight.Busy called");
            _actualPresence = PresenceState.Busy;
            if (busylight != null)
            {
                Logger.WriteLine("Busylight.Busy device found, proceeding");
                BusylightColor color = new BusylightColor();
                color.BlueRgbValue = Registry.GetDwordValue("Busy", "Blue", 0);
                color.RedRgbValue = Registry.GetDwordValue("Busy", "Red", BusylightDefaults.default_busy_red);
                color.GreenRgbValue = Registry.GetDwordValue("Busy", "Green", 0);
                BusylightColor rawcolor = color;
                color = AdjustColorBrightness(color);
                if (MultipleModernDevicesConnected)
                {
                    if (MissedSignalling)
                    {
                        MissedCallAlert(rawcolor, "Busy");
                    }
                    else
                    {
                        var DeviceColorlist = new List<BusylightDeviceColor>();
                        IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                        BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                        foreach (IBusylightDevice device in bls)
                        {
                            if (!string.IsNullOrEmpty(device.UniqueID))
                            {
                                BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                                BusylightColor device_color = AdjustColorBrightness(rawcolor, Brightness: brightness);
                                DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });
                            }
                        }

                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = color });
                        busylight.Light(DeviceColorlist, "Busy");
                    }
                }
                else
                {
                    if (MissedSignalling)
                        MissedCallAlert(color, "Busy");
                    else
                        busylight.Light(color, "Busy");
                }
            }
            else
            {
                Logger.WriteLine("Busylight.Busy no device found.");
            }
        }

        /// <summary>
        /// Stores DoNotDisturb and lights the DoNotDisturb section color under "Do-Not-Disturb", or
        /// the missed-call flash when MissedSignalling is set.
        /// </summary>
        internal void doNotDisturb()
        {
            Logger.WriteLine("Busylight.doNotDisturb called");
            _actualPresence = PresenceState.DoNotDisturb;
            if (busylight != null)
            {
                Logger.WriteLine("Busylight.doNotDisturb device found, proceeding");
                BusylightColor color = new BusylightColor();
                color.BlueRgbValue = Registry.GetDwordValue("DoNotDisturb", "Blue", BusylightDefaults.default_dnd_purple_blue);
                color.RedRgbValue = Registry.GetDwordValue("DoNotDisturb", "Red", BusylightDefaults.default_dnd_purple_red);
                color.GreenRgbValue = Registry.GetDwordValue("DoNotDisturb", "Green", BusylightDefaults.default_dnd_purple_green);
                BusylightColor rawcolor = color;
                color = AdjustColorBrightness(color);
                if (MultipleModernDevicesConnected)
                {
                    if (MissedSignalling)
                    {
                        MissedCallAlert(rawcolor, "Do-Not-Disturb");
                    }
                    else
                    {
                        var DeviceColorlist = new List<BusylightDeviceColor>();
                        IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                        BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                        foreach (IBusylightDevice device in bls)
                        {
                            if (!string.IsNullOrEmpty(device.UniqueID))
                            {
                                BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                                BusylightColor device_color = AdjustColorBrightness(rawcolor, Brightness: brightness);
                                DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });
                            }
                        }

                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = color });
                        busylight.Light(DeviceColorlist, "Do-Not-Disturb");
                    }
                }
                else
                {
                    if (MissedSignalling)
                        MissedCallAlert(color, "Do-Not-Disturb");
                    else
                        busylight.Light(color, "Do-Not-Disturb");
                }
            }
            else
            {
                Logger.WriteLine("Busylight.doNotDisturb no device found.");
            }
        }

        /// <summary>
        /// Stores Presenting and lights the Presenting section color, which falls back to the
        /// do-not-disturb defaults. The section name also serves as the SDK event name
        /// "Presenting". DisplayPresence has no case for this state and only logs it.
        /// </summary>
        internal void Presenting()
        {
            Logger.WriteLine("Busylight.Presenting called");
            _actualPresence = PresenceState.Presenting;
            if (busylight != null)
            {
                Logger.WriteLine("Busylight.Presenting device found, proceeding");
                string variableName = "Presenting";
                BusylightColor color = new BusylightColor();
                color.BlueRgbValue = Registry.GetDwordValue(variableName, "Blue", BusylightDefaults.default_dnd_purple_blue);
                color.RedRgbValue = Registry.GetDwordValue(variableName, "Red", BusylightDefaults.default_dnd_purple_red);
                color.GreenRgbValue = Registry.GetDwordValue(variableName, "Green", BusylightDefaults.default_dnd_purple_green);
                BusylightColor rawcolor = color;
                color = AdjustColorBrightness(color);
                if (MultipleModernDevicesConnected)
                {
                    if (MissedSignalling)
                    {
                        MissedCallAlert(rawcolor, variableName);
                    }
                    else
                    {
                        var DeviceColorlist = new List<BusylightDeviceColor>();
                        IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                        BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                        foreach (IBusylightDevice device in bls)
                        {
                            if (!string.IsNullOrEmpty(device.UniqueID))
                            {
                                BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                                BusylightColor device_color = AdjustColorBrightness(rawcolor, Brightness: brightness);
                                DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });
                            }
                        }

                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = color });
                        busylight.Light(DeviceColorlist, variableName);
                    }
                }
                else
                {
                    if (MissedSignalling)
                        MissedCallAlert(color, variableName);
                    else
                        busylight.Light(color, variableName);
                }
            }
            else
            {
                Logger.WriteLine("Busylight.Presenting no device found.");
            }
        }

        /// <summary>
        /// Stores Available and lights the Free section color under "Available", or the missed-call
        /// flash over it when MissedSignalling is set.
        /// </summary>
        internal void Free()
        {
            Logger.WriteLine("Busylight.Free called");
            _actualPresence = PresenceState.Available;
            if (busylight != null)
            {
                Logger.WriteLine("Busylight.Free device found, proceeding");
                BusylightColor color = new BusylightColor();
                color.BlueRgbValue = Registry.GetDwordValue("Free", "Blue", 0);
                color.RedRgbValue = Registry.GetDwordValue("Free", "Red", 0);
                color.GreenRgbValue = Registry.GetDwordValue("Free", "Green", BusylightDefaults.default_free_green);

                // Unlike Away and Busy, the color is not adjusted before the branch. The
                // multi-device branch passes it raw to MissedCallAlert and adjusts per device,
                // while the single-device branch adjusts it inside each case.
                if (MultipleModernDevicesConnected)
                {
                    if (MissedSignalling)
                    {
                        MissedCallAlert(color, "Available");
                    }
                    else
                    {
                        var DeviceColorlist = new List<BusylightDeviceColor>();
                        IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                        BusylightColor dfcolor = AdjustColorBrightness(color);
                        BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                        foreach (IBusylightDevice device in bls)
                        {
                            BusylightColor device_color = dfcolor;
                            if (!string.IsNullOrEmpty(device.UniqueID))
                            {
                                BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                                device_color = AdjustColorBrightness(color, Brightness: brightness);
                                DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });
                            }
                        }

                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = dfcolor });
                        busylight.Light(DeviceColorlist, "Available");
                    }
                }
                else
                {
                    if (MissedSignalling)
                    {
                        color = AdjustColorBrightness(color);
                        MissedCallAlert(color, "Available");
                    }
                    else
                    {
                        color = AdjustColorBrightness(color);
                        busylight.Light(color, "Available");
                    }
                }
            }
            else
            {
                Logger.WriteLine("Busylight.Free no device found.");
            }
        }

        /// <summary>
        /// Stores BusyInCallSequence and shows the in-call color from the BusyInCallSequence
        /// section under "On-The-Phone". The BusyInACallColor value "Pulse", together with
        /// PulsingEnabled, chooses a single pulse sequence; otherwise a solid light is sent, per
        /// device when several modern devices are attached.
        /// </summary>
        internal void BusyInCallSequence()
        {
            Logger.WriteLine("Busylight.BusyInCallSequence called");
            _actualPresence = PresenceState.BusyInCallSequence;
            if (busylight != null)
            {
                Logger.WriteLine("Busylight.BusyInCallSequence device found, proceeding");
                BusylightColor color = new BusylightColor();
                color.BlueRgbValue = Registry.GetDwordValue("BusyInCallSequence", "Blue", 0);
                color.RedRgbValue = Registry.GetDwordValue("BusyInCallSequence", "Red", BusylightDefaults.default_busyincall_red);
                color.GreenRgbValue = Registry.GetDwordValue("BusyInCallSequence", "Green", 0);
                if (MultipleModernDevicesConnected)
                {
                    string BusyInACallColor = Registry.GetStringValue("BusyInACallColor", "Pulse");
                    // Equals is case-sensitive, so a stored "pulse" or "PULSE" gives the solid
                    // light.
                    if ((BusyInACallColor.Equals("Pulse")) && BusyLightConfig.PulsingEnabled)
                    {
                        PulseInACall(color);
                    }
                    else
                    {
                        var DeviceColorlist = new List<BusylightDeviceColor>();
                        IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                        BusylightColor dfcolor = AdjustColorBrightness(color);
                        BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                        foreach (IBusylightDevice device in bls)
                        {
                            BusylightColor device_color = dfcolor;
                            if (!string.IsNullOrEmpty(device.UniqueID))
                            {
                                BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                                device_color = AdjustColorBrightness(color, Brightness: brightness);
                                DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });
                            }
                        }

                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = dfcolor });
                        busylight.Light(DeviceColorlist, "On-The-Phone");
                    }
                }
                else
                {
                    color = AdjustColorBrightness(color);
                    string setting = Registry.GetStringValue("BusyInACallColor", "Pulse");
                    if ((setting.Equals("Pulse")) && BusyLightConfig.PulsingEnabled)
                    {
                        PulseInACall(color);
                    }
                    else
                    {
                        busylight.Light(color, "On-The-Phone");
                    }
                }
            }
            else
            {
                Logger.WriteLine("Busylight.BusyInCallSequence no device found.");
            }
        }

        /// <summary>
        /// Stores Meeting and shows the In_A_Meeting section color under "In-A-Meeting". The pulse
        /// setting is checked before the device count, so a pulse is sent as one sequence even with
        /// several devices; otherwise a solid light is sent, per device or single.
        /// </summary>
        internal void In_A_Meeting()
        {
            Logger.WriteLine("Busylight.In_A_Meeting called");
            _actualPresence = PresenceState.Meeting;
            if (busylight != null)
            {
                Logger.WriteLine("Busylight.In_A_Meeting device found, proceeding");
                BusylightColor color = new BusylightColor();
                color.BlueRgbValue = Registry.GetDwordValue("In_A_Meeting", "Blue", 0);
                color.RedRgbValue = Registry.GetDwordValue("In_A_Meeting", "Red", BusylightDefaults.default_busyincall_red);
                color.GreenRgbValue = Registry.GetDwordValue("In_A_Meeting", "Green", 0);
                BusylightColor dfcolor = AdjustColorBrightness(color);
                BusylightBrightness default_brightness = Config.GetDefaultBrightness(out bool _);

                // This reads a top-level value named In_A_Meeting with "Pulse" as default, not a
                // value inside the In_A_Meeting color section; the comparison is case-sensitive.
                string setting = Registry.GetStringValue("In_A_Meeting", "Pulse");
                if ((setting.Equals("Pulse")) && BusyLightConfig.PulsingEnabled)
                {
                    PulseInAMeeting(color);
                }
                else if (MultipleModernDevicesConnected)
                {
                    var DeviceColorlist = new List<BusylightDeviceColor>();
                    IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();

                    foreach (IBusylightDevice device in bls)
                    {
                        BusylightColor device_color = dfcolor;
                        if (!string.IsNullOrEmpty(device.UniqueID))
                        {
                            BusylightBrightness brightness = Config.GetDeviceBrightness(device.UniqueID, default_brightness, out bool _);
                            device_color = AdjustColorBrightness(color, Brightness: brightness);
                            DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = device.UniqueID, busylightColor = device_color });
                        }
                    }

                    DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = dfcolor });
                    busylight.Light(DeviceColorlist, "In-A-Meeting");
                }
                else
                {
                    busylight.Light(dfcolor, "In-A-Meeting");
                }
            }
            else
            {
                Logger.WriteLine("Busylight.In_A_Meeting no device found.");
            }
        }

        /// <summary>
        /// Stores Unknown, so a later Ringing call goes through and IM alerts are no longer
        /// blocked, then turns the light off.
        /// </summary>
        internal void Off()
        {
            Logger.WriteLine("Busylight.Off called");
            _actualPresence = PresenceState.Unknown;
            if (busylight != null)
            {
                Logger.WriteLine("Busylight.Off device found, proceeding");
                busylight.Off();
            }
            else
            {
                Logger.WriteLine("Busylight.Off no device found.");
            }
        }

        /// <summary>
        /// Plays the configured sound clip with a red light as a test. After 2 seconds a background
        /// task ends the "Test" alert and redisplays whatever _actualPresence holds at that moment.
        /// With playSound false, nothing is sent. alldevices, or fewer than two modern devices,
        /// uses one global color and volume.
        /// </summary>
        internal void SetSoundCheck(bool playSound, string serialno, bool alldevices)
        {
            Logger.WriteLine("Busylight.SetSoundCheck called");
            // The clip falls back to 1 here, not the 5 used by Ringing and SMSTextMessage.
            BusylightSoundClip readyToPlay = (BusylightSoundClip)Registry.GetDwordValue("SoundClip", 1);

            if (playSound)
            {
                if (MultipleModernDevicesConnected && !alldevices)
                {
                    var DeviceColorlist = new List<BusylightDeviceColor>();
                    var DeviceVolumelist = new List<BusylightDeviceVolume>();

                    if(!string.IsNullOrEmpty(serialno))
                    {
                        // Only the chosen device plays at its stored volume (default
                        // BusylightDefaults.default_volume); the empty-id entry is silenced with
                        // volume 0, though it is still red.
                        BusylightVolume device_volume = Config.GetDeviceVolume(serialno, (BusylightVolume)BusylightDefaults.default_volume, out bool _);
                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = serialno, busylightColor = BusylightColor.Red });
                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = BusylightColor.Red });
                        DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid = serialno, busylightVolume = device_volume });
                        DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid = string.Empty, busylightVolume = 0 });
                        busylight.AlertAndReturn(DeviceColorlist, readyToPlay, DeviceVolumelist);

                        System.Threading.Tasks.Task.Run(() =>
                        {
                            System.Threading.Thread.Sleep(2000);
                            busylight.EndEvent("Alert", "Test");
                            // _actualPresence is read when the task runs, 2 seconds later, so a
                            // presence change during the test is what gets restored.
                            DisplayPresence(_actualPresence);
                        });
                    }
                    else
                    {
                        
                        // No device chosen: every device with a UniqueID gets volume 0 and only
                        // the empty-id entry plays at the default volume.
                        BusylightVolume volume = Config.GetDefaultVolume(out bool _);
                        IBusylightDevice[] bls = busylight.GetAttachedBusylightDeviceList();
                        foreach (IBusylightDevice device in bls)
                        {
                            if (!string.IsNullOrEmpty(device.UniqueID))
                            {
                                DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid = device.UniqueID, busylightVolume = 0 });
                            }
                        }
                        DeviceVolumelist.Add(new BusylightDeviceVolume { uniqueid = string.Empty, busylightVolume = volume });
                        DeviceColorlist.Add(new BusylightDeviceColor { uniqueid = string.Empty, busylightColor = BusylightColor.Red });
                        busylight.AlertAndReturn(DeviceColorlist, readyToPlay, DeviceVolumelist);

                        System.Threading.Tasks.Task.Run(() =>
                        {
                            System.Threading.Thread.Sleep(2000);
                            busylight.EndEvent("Alert", "Test");
                            DisplayPresence(_actualPresence);
                        });
                    }
                }
                else
                {
                    // The single path uses the global Volume value and names its event "Test"
                    // directly; the multi-device AlertAndReturn calls pass no event name.
                    int volume = Registry.GetDwordValue("Volume", BusylightDefaults.default_volume);
                    busylight.AlertAndReturn(BusylightColor.Red, readyToPlay, (BusylightVolume)volume, "Test");
                    System.Threading.Tasks.Task.Run(() =>
                    {
                        System.Threading.Thread.Sleep(2000);
                        busylight.EndEvent("Alert", "Test");
                        DisplayPresence(_actualPresence);
                    });
                }
            }
        }

        /// <summary>
        /// Plays the IM jingle once as a test, with no presence or IMAlert check and no event name.
        /// Volume is the global Volume value, falling back to default_IM_volume, or 0 when
        /// IMAlertWithSound is not 1.
        /// </summary>
        internal void SetIMSoundCheck()
        {
            Logger.WriteLine("Busylight.SetIMSoundCheck called");
            if (busylight != null)
            {
                bool alertWithSound = Registry.GetDwordValue("IMAlertWithSound", 1) == 1;
                BusylightColor color = new BusylightColor();
                color.BlueRgbValue = Registry.GetDwordValue("IMAlert", "Blue", BusylightDefaults.default_IMAlert_blue);
                color.RedRgbValue = Registry.GetDwordValue("IMAlert", "Red", 0);
                color.GreenRgbValue = Registry.GetDwordValue("IMAlert", "Green", 0);
                BusylightColor busylightcolor = AdjustColorBrightness(color);
                BusylightVolume volume = 0;
                if (alertWithSound)
                {
                    volume = (BusylightVolume)Registry.GetDwordValue("Volume", BusylightDefaults.default_IM_volume);
                }
                busylight.Jingle(busylightcolor, BusylightJingleClip.OneNote, volume);
            }
            else
            {
                Logger.WriteLine("Busylight.SetImSoundCheck no device found.");
            }
        }

        /// <summary>
        /// Stored values of 0 or more, and -2, are cast to BusylightBrightness directly. The -1
        /// default, and any other negative value, chooses High when IsOmegaConnected and Normal
        /// otherwise. Example: stored 3 gives (BusylightBrightness)3; missing gives High or Normal
        /// depending on the hardware.
        /// </summary>
        internal void SetBrightness()
        {
            int defaultBrightness = Registry.GetDwordValue("DefaultBrightness", -1);

            if (defaultBrightness >= 0 || defaultBrightness == -2)
            {
                selectedBrightness = (BusylightBrightness)defaultBrightness;
            }
            else
            {
                if (busylight.IsOmegaConnected)
                {
                    selectedBrightness = BusylightBrightness.High;
                }
                else
                {
                    selectedBrightness = BusylightBrightness.Normal;
                }
            }
        }

        /// <summary>
        /// Writes the shared static default, 25 or 75 depending on IsOmegaConnected, which every
        /// later volume read with BusylightDefaults.default_volume as fallback then uses.
        /// </summary>
        private void SetDefaultVolume()
        {
            if (busylight.IsOmegaConnected)
            {
                BusylightDefaults.default_volume = 25;
            }
            else
            {
                BusylightDefaults.default_volume = 75;
            }
        }

        /// <summary>
        /// Ends the "Call Alert" event of the Alert type. It does not change _actualPresence, so
        /// the state stays Ringing until a presence method stores another.
        /// </summary>
        internal void StopRinging()
        {
            Logger.WriteLine("Busylight.StopRinging called. Actual presence is " + _actualPresence.ToString());
            busylight.EndEvent("Alert", "Call Alert");
        }

        /// <summary>
        /// Ends the call alert through the SDK's EndAlert call instead of EndEvent; it also leaves
        /// _actualPresence unchanged.
        /// </summary>
        internal void EndRinging()
        {
            Logger.WriteLine("Busylight.EndRinging called");
            busylight.EndAlert("Call Alert");
        }

        /// <summary>
        /// Ends the "New IM" alert event, but only outside the states that NewIM also refuses to
        /// interrupt.
        /// </summary>
        internal void StopIM()
        {
            Logger.WriteLine("Busylight.StopIM called");
            if (_actualPresence != PresenceState.Ringing && _actualPresence != PresenceState.BusyInCallSequence && _actualPresence != PresenceState.Meeting)
            {
                Logger.WriteLine("Busylight StopIM sent, because actualpresence is " + _actualPresence.ToString());
                busylight.EndEvent("Alert", "New IM");
            }
            else
            {
                Logger.WriteLine("Busylight StopIM not sent, because actualpresence is " + _actualPresence.ToString());
            }

        }

        /// <summary>
        /// Passes the notification name "Missed Call" to the SDK's StopNotification.
        /// </summary>
        internal void StopNotification()
        {
            busylight.StopNotification("Missed Call");
        }

        /// <summary>
        /// Stores Unknown and logs the SDK object out; the object stays assigned, and ResetDevice
        /// is what creates a new one.
        /// </summary>
        internal void Logout()
        {
            Logger.WriteLine("Busylight.Logout called");
            _actualPresence = PresenceState.Unknown;
            if (busylight != null)
            {
                Logger.WriteLine("Busylight.Logout device found, proceeding");
                busylight.Logout();
            }
        }

        internal void Detach()
        {
            Logger.WriteLine("Busylight.Detach called");
            // Terminates the SDK object without a null check and without changing _actualPresence.
            busylight.Terminate();
        }

        /// <summary>
        /// Re-sends the light for a stored state by calling the matching presence method, which
        /// also stores the state again. Ring lights plain red, null and Unknown turn the light off,
        /// and Presenting and Unknown-numbered values reach the default branch and are only logged.
        /// </summary>
        private void DisplayPresence(PresenceState? presence)
        {
            Logger.WriteLine("Busylight.DisplayPresence called");
            // Stored first so the Ring case and the default branch, which call no presence method,
            // still keep the state.
            _actualPresence = presence;
            if (presence != null)
            {
                switch (presence)
                {
                    case PresenceState.Available:
                        Free();
                        break;
                    case PresenceState.Busy:
                        Busy();
                        break;
                    case PresenceState.Ring:
                        // Plain red through the SDK's Light overload without an event name, no
                        // registry color and no brightness adjustment.
                        busylight.Light(BusylightColor.Red);
                        break;
                    case PresenceState.Ringing:
                        // Ringing() does nothing while the state is already Ringing.
                        _actualPresence = null;
                        Ringing();
                        break;
                    case PresenceState.Unknown:
                        Off();
                        break;
                    case PresenceState.DoNotDisturb:
                        doNotDisturb();
                        break;
                    case PresenceState.BusyInCallSequence:
                        BusyInCallSequence();
                        break;
                    case PresenceState.Meeting:
                        In_A_Meeting();
                        break;
                    case PresenceState.Away:
                        Away();
                        break;
                    default:
                        Logger.WriteLine("DisplayPresence: presence " + presence.ToString() + " ignored.");
                        break;
                }
            }
            else
            {
                // Off stores Unknown, so after this the state is no longer null.
                Off();
            }
        }

        /// <summary>
        /// Registers the data source first, then creates the alert priority before the presence
        /// priority, each with the parameters defined in the fields above.
        /// </summary>
        private void RegisterSource()
        {
            busylight.RegisterDataSource(bls_msteams);
            busylight.CreateInitialPriority(priority_MSTeamsAlert);
            busylight.CreateInitialPriority(priority_MSTeamsPresence);
        }
        /// <summary>
        /// Logs a platform setting, read with a default of 0, at the end of LogDefaultValues.
        /// </summary>
        private void LogPlatformValues()
        {
            Logger.WriteLine(" Value for UseTeamsIconInfo: " + Registry.GetDwordValue("UseTeamsIconInfo", 0));
        }
    }
}
