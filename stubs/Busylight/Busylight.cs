// Stand-in for the status light vendor's device SDK (namespace Busylight). The SDK and the USB
// device are not available here: this library keeps only the members the program calls, reports
// the devices named in the BUSYLIGHT_DEVICES environment variable, and writes one line to standard
// output for every call that would light, pulse, blink, flash, alert, play, end an event or turn
// the light off.
//
// BUSYLIGHT_DEVICES: comma-separated ProductID:UniqueID[:FirmwareRelease] entries, for example
// "Omega:A1B2,Alpha:C3D4,Hub:H1". Unset means one device ("Omega:0001"); "none" means no device.
// ProductID "Hub" is a hub, "Box" a device with input events, "Omega" an Omega light; every entry
// but a hub lights, and Alpha and Omega lights play sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Busylight
{
    public enum BusylightBrightness { High = 0, Normal = 1, Low = 2, ExtraLow = 3 }

    public enum BusylightVolume { Zero = 0, TwentyFivePercent = 25, FiftyPercent = 50, SeventyFivePercent = 75, OneHundredPercent = 100 }

    public enum BusylightSoundClip { OpenOffice = 1, Quiet = 2, Funky = 3, Fairytale = 4, DaldebexTrain = 5, TelephoneNordic = 6, TelephoneOriginal = 7, TelephonePickMeUp = 8 }

    public enum BusylightJingleClip { OneNote = 1 }

    public class BusylightColor
    {
        public int RedRgbValue { get; set; }
        public int GreenRgbValue { get; set; }
        public int BlueRgbValue { get; set; }

        // A new instance each time, because callers adjust the colours they get in place.
        public static BusylightColor Red => new BusylightColor { RedRgbValue = 100 };
        public static BusylightColor Blue => new BusylightColor { BlueRgbValue = 100 };

        public override string ToString() => RedRgbValue + "," + GreenRgbValue + "," + BlueRgbValue;
    }

    public class PulseSequence
    {
        public BusylightColor Color { get; set; }
        public int Step1 { get; set; }
        public int Step2 { get; set; }
        public int Step3 { get; set; }
        public int Step4 { get; set; }
        public int Step5 { get; set; }
        public int Step6 { get; set; }
        public int Step7 { get; set; }
    }

    public interface IBusylightDevice
    {
        string ProductID { get; }
        string UniqueID { get; }
        string FirmwareRelease { get; }
    }

    public class BusylightDeviceColor
    {
        public string uniqueid;
        public BusylightColor busylightColor;
    }

    public class BusylightDeviceVolume
    {
        public string uniqueid;
        public BusylightVolume busylightVolume;
    }

    public class DevicePulseSequence
    {
        public string uniqueid;
        public PulseSequence sequence;
    }

    public class BusylightEventType
    {
        public bool IsAlertPriority;
        public List<string> EventNames;
    }

    public class BusylightHubDataSourceParameter
    {
        public string DataSourceName;
        public string Version;
        public Dictionary<string, BusylightEventType> eventnames;
    }

    public class BusylightHubPriorityParameter
    {
        public bool enabled;
        public bool IsAlertPriority;
        public string sender;
        public string eventtype;
        public List<string> eventnames;
    }

    public class DaldebexSDK
    {
        private class Device : IBusylightDevice
        {
            public string ProductID { get; set; }
            public string UniqueID { get; set; }
            public string FirmwareRelease { get; set; }
        }

        private readonly Device[] devices;
        private readonly Device[] lights;
        private readonly Timer foundTimer;

        public event Action OnBusylightChanged;
        public event Action OnHubModeChanged;
        public event Action<string> OnDaldebexHubChanged;

        public string AlertEventType { get; set; }
        public string BlinkEventType { get; set; }
        public string LightEventType { get; set; }
        public string PulseEventType { get; set; }
        public string ColorWithFlashEventType { get; set; }
        public string JingleEventType { get; set; }
        public bool AutomaticEndEventMode { get; set; }
        public byte DPI_Sensivity { get; set; }
        public byte DPI_Triggertime { get; set; }
        public byte DPI_Timeout { get; set; }

        public DaldebexSDK(string datasourcename)
        {
            string setting = Environment.GetEnvironmentVariable("BUSYLIGHT_DEVICES") ?? "Omega:0001";
            devices = setting.Trim().Equals("none", StringComparison.OrdinalIgnoreCase) ? new Device[0] :
                setting.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(entry => entry.Trim().Split(':'))
                    .Select(parts => new Device { ProductID = parts[0], UniqueID = parts.Length > 1 ? parts[1] : string.Empty, FirmwareRelease = parts.Length > 2 ? parts[2] : string.Empty })
                    .ToArray();
            lights = devices.Where(d => !Is(d, "Hub")).ToArray();
            // A device raises its change events when it is found, shortly after the SDK starts.
            foundTimer = new Timer(_ =>
            {
                OnBusylightChanged?.Invoke();
                if (IsHubConnected) OnHubModeChanged?.Invoke();
            }, null, 500, Timeout.Infinite);
        }

        private static bool Is(Device device, string product) => device.ProductID.Equals(product, StringComparison.OrdinalIgnoreCase);

        public bool IsLightSupported => lights.Length > 0;
        public bool IsSoundSupported => lights.Any(d => Is(d, "Alpha") || Is(d, "Omega"));
        public bool IsOmegaConnected => lights.Any(d => Is(d, "Omega"));
        public bool IsInputEventSupported => lights.Any(d => Is(d, "Box"));
        public bool IsHubConnected => devices.Any(d => Is(d, "Hub"));

        public IBusylightDevice[] GetAttachedBusylightDeviceList() => lights.ToArray<IBusylightDevice>();

        private static void Write(string call, string eventName, string colors, string sound = null)
        {
            Console.Out.WriteLine(("Busylight " + call + " [" + eventName + "] " + colors + (sound == null ? string.Empty : " " + sound)).TrimEnd());
            Console.Out.Flush();
        }

        private static string Colors(BusylightColor color) => "default=" + color;
        private static string Colors(IEnumerable<BusylightDeviceColor> colors) =>
            string.Join(" ", colors.Select(c => (string.IsNullOrEmpty(c.uniqueid) ? "default" : c.uniqueid) + "=" + c.busylightColor));
        private static string Pulse(PulseSequence s) => "default=" + s.Color + " steps=" + string.Join("/", s.Step1, s.Step2, s.Step3, s.Step4, s.Step5, s.Step6, s.Step7);
        private static string Sound(object clip, BusylightVolume volume) => "clip=" + clip + " volume=" + (int)volume;
        private static string Sound(object clip, IEnumerable<BusylightDeviceVolume> volumes) =>
            "clip=" + clip + " volume=" + string.Join(" ", volumes.Select(v => (string.IsNullOrEmpty(v.uniqueid) ? "default" : v.uniqueid) + ":" + (int)v.busylightVolume));

        public void Light(BusylightColor color, string eventName = "") => Write("Light", eventName, Colors(color));
        public void Light(List<BusylightDeviceColor> colors, string eventName = "") => Write("Light", eventName, Colors(colors));
        public void Pulse(PulseSequence sequence, string eventName = "") => Write("Pulse", eventName, Pulse(sequence));
        public void Pulse(BusylightColor color, string eventName = "") => Write("Pulse", eventName, Colors(color));
        public void Pulse(List<BusylightDeviceColor> colors, string eventName = "") => Write("Pulse", eventName, Colors(colors));
        public void Blink(BusylightColor color, int onTime, int offTime, string eventName = "") => Write("Blink", eventName, Colors(color) + " on=" + onTime + " off=" + offTime);
        public void Blink(List<BusylightDeviceColor> colors, int onTime, int offTime, string eventName = "") => Write("Blink", eventName, Colors(colors) + " on=" + onTime + " off=" + offTime);
        public void ColorWithFlash(BusylightColor color, BusylightColor flashColor, string eventName = "") => Write("ColorWithFlash", eventName, Colors(color) + " flash " + Colors(flashColor));
        public void ColorWithFlash(List<BusylightDeviceColor> colors, List<BusylightDeviceColor> flashColors, string eventName = "") => Write("ColorWithFlash", eventName, Colors(colors) + " flash " + Colors(flashColors));
        public void Alert(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, string eventName, bool repeat) => Write("Alert", eventName, Colors(color), Sound(clip, volume));
        public void Alert(List<BusylightDeviceColor> colors, BusylightSoundClip clip, List<BusylightDeviceVolume> volumes, string eventName, bool repeat) => Write("Alert", eventName, Colors(colors), Sound(clip, volumes));
        public void Alert2(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, byte length, string eventName, bool repeat) => Write("Alert2", eventName, Colors(color), Sound(clip, volume) + " length=" + length);
        public void Alert2(List<BusylightDeviceColor> colors, BusylightSoundClip clip, List<BusylightDeviceVolume> volumes, byte length, string eventName, bool repeat) => Write("Alert2", eventName, Colors(colors), Sound(clip, volumes) + " length=" + length);
        public void AlertSolid(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, string eventName, bool repeat) => Write("AlertSolid", eventName, Colors(color), Sound(clip, volume));
        public void AlertSolid(List<BusylightDeviceColor> colors, BusylightSoundClip clip, List<BusylightDeviceVolume> volumes, string eventName, bool repeat) => Write("AlertSolid", eventName, Colors(colors), Sound(clip, volumes));
        public void AlertSolidSpecificTime(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, int time, string eventName, bool repeat) => Write("AlertSolidSpecificTime", eventName, Colors(color), Sound(clip, volume) + " time=" + time);
        public void AlertSolidSpecificTime(List<BusylightDeviceColor> colors, BusylightSoundClip clip, List<BusylightDeviceVolume> volumes, int time, string eventName, bool repeat) => Write("AlertSolidSpecificTime", eventName, Colors(colors), Sound(clip, volumes) + " time=" + time);
        public void AlertAndReturn(BusylightColor color, BusylightSoundClip clip, BusylightVolume volume, string eventName = "Test") => Write("AlertAndReturn", eventName, Colors(color), Sound(clip, volume));
        public void AlertAndReturn(List<BusylightDeviceColor> colors, BusylightSoundClip clip, List<BusylightDeviceVolume> volumes, string eventName = "Test") => Write("AlertAndReturn", eventName, Colors(colors), Sound(clip, volumes));
        public void Jingle(BusylightColor color, BusylightJingleClip clip, BusylightVolume volume, string eventName = "") => Write("Jingle", eventName, Colors(color), Sound(clip, volume));
        public void Jingle(List<BusylightDeviceColor> colors, BusylightJingleClip clip, List<BusylightDeviceVolume> volumes, string eventName = "") => Write("Jingle", eventName, Colors(colors), Sound(clip, volumes));
        public void JingleWithSolidColor(BusylightColor color, BusylightJingleClip clip, BusylightVolume volume, string eventName = "") => Write("JingleWithSolidColor", eventName, Colors(color), Sound(clip, volume));
        public void JingleWithSolidColor(List<BusylightDeviceColor> colors, BusylightJingleClip clip, List<BusylightDeviceVolume> volumes, string eventName = "") => Write("JingleWithSolidColor", eventName, Colors(colors), Sound(clip, volumes));
        public void EndEvent(string eventType, string eventName) => Write("EndEvent", eventName, "type=" + eventType);
        public void EndAlert(string eventName) => Write("EndAlert", eventName, string.Empty);
        public void StopNotification(string eventName) => Write("StopNotification", eventName, string.Empty);
        public void Off() => Write("Off", string.Empty, string.Empty);

        public void RegisterDataSource(BusylightHubDataSourceParameter source) { }
        public void CreateInitialPriority(BusylightHubPriorityParameter priority) { }

        // A hub answers a capabilities request with a message of its own.
        public void RequestCapabilities()
        {
            if (IsHubConnected) OnDaldebexHubChanged?.Invoke("capabilities");
        }

        public void Logout() => foundTimer.Dispose();
        public void Terminate() => foundTimer.Dispose();
    }
}
