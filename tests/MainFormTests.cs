/*
 * These tests drive the main form through reflection on its private fields and methods, always on
 * the shared UI thread, and judge the light by the text the device writes to the console. The
 * constructor stores the settings every test starts from and sends Console output into a
 * StringWriter. WithForm builds, shows and pumps a form, throws away its start-up lines, runs the
 * test body, and then closes and disposes the form. Light returns the captured text and clears it,
 * so each assertion sees only the lines written since the previous Light call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Busylight;
using Microsoft.Win32;
using Xunit;

namespace Zentadex.Tests
{
    /// <summary>
    /// The main form as Program creates and shows it, on a UI thread of its own, with the Teams
    /// window as presence source; the device stand-in's lines tell what the light does.
    /// </summary>
    public class MainFormTests : TestRegistry, IDisposable
    {
        /// <summary>
        /// Binding flags for the form's non-public instance fields and methods, which every
        /// reflection helper below reads or invokes.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Captures all console output once the constructor has redirected it; Light reads it and
        /// then empties it.
        /// </summary>
        private readonly StringWriter device = new StringWriter();
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the real console
        /// writer from before SetOut, and Dispose puts it back.
        /// </summary>
        private readonly TextWriter console = Console.Out;
        /// <summary>
        /// Assigned on the UI thread by WithForm. It still refers to the last form after that form
        /// is closed, and Dispose's own WithForm round replaces it.
        /// </summary>
        private frmBusylightMain form;

        /// <summary>
        /// The base constructor has already deleted the program's keys, so these two values are the
        /// only settings present when the form starts.
        /// </summary>
        public MainFormTests()
        {
            Registry.SetDwordValue("UseTeamsGUIInfo", 1);
            Registry.SetDwordValue("MicMonitorEnabled", 0);
            // The flag is static and outlives a test instance, so a missed call signalled in an
            // earlier test would otherwise still be flashing.
            BusyLight.MissedSignalling = false;
            // From here on, device writes land in the StringWriter rather than on the real
            // console.
            Console.SetOut(device);
        }

        public void Dispose()
        {
            // The restore runs through WithForm, so one more form is shown, pumped and closed
            // before the console and the BUSYLIGHT_DEVICES variable are reset.
            WithForm(() =>
            {
                Console.SetOut(console);
                Environment.SetEnvironmentVariable("BUSYLIGHT_DEVICES", null);
            });
        }

        private frmBusylightMain Form => form;

        /// <summary>
        /// Runs the test on the UI thread: shows the form, lets the device be found, and closes the
        /// form at the end.
        /// </summary>
        private void WithForm(Action test)
        {
            // OnUIThread blocks until the body finishes and rethrows any exception, so a failed
            // assertion fails the calling test.
            OnUIThread(() =>
            {
                try
                {
                    form = new frmBusylightMain(false);
                    form.Show();
                    // Pump gives the form a second to handle its start-up messages and posted work
                    // before the test looks at the light.
                    Pump(1000);
                    // Throws away the start-up lines, so the test's assertions see only the output
                    // its own actions cause.
                    Light();
                    test();
                }
                finally
                {
                    // Runs even when the test throws. The null check skips closing when no form
                    // was ever assigned.
                    form?.Close();
                    // The close messages are pumped before Dispose, so the form's closing handlers
                    // run first.
                    Pump(300);
                    form?.Dispose();
                }
            });
        }

        /// <summary>
        /// Looks up a private field by name and casts it, so a renamed field or one of another type
        /// makes the test throw rather than silently click nothing.
        /// </summary>
        private ToolStripMenuItem Item(string item) => (ToolStripMenuItem)typeof(frmBusylightMain).GetField(item, Private).GetValue(Form);

        private void Click(string item)
        {
            Item(item).PerformClick();
            // The 100 ms pump lets the click handler's follow-up messages run before the caller
            // checks the registry or the light.
            Pump(100);
        }

        /// <summary>
        /// Picks the single private method whose parameter types equal the runtime types of the
        /// arguments, in order. Single throws when none or several match, and every argument must
        /// be non-null. For example, passing 6500, false, false, "" and true selects an overload
        /// taking int, bool, bool, string and bool.
        /// </summary>
        private void Call(string method, params object[] args) =>
            typeof(frmBusylightMain).GetMethods(Private).Single(m => m.Name == method && m.GetParameters().Length == args.Length
                && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select(a => a.GetType()))).Invoke(Form, args);

        /// <summary>
        /// The Teams window source reports a presence to its client and to this form (its event is
        /// static, so earlier tests' forms are left out).
        /// </summary>
        private void GUIPresence(PresenceStates presence)
        {
            // The form's own client instance; invoking its handler lets the client record the
            // presence as well.
            object client = typeof(frmBusylightMain).GetField("guiClient", Private).GetValue(Form);
            typeof(daldebexGUIClient).GetMethod("onPresenceChangedHandler", Private).Invoke(client, new object[] { presence });
            // The form's handler is called directly rather than by raising the static event, so
            // only this test's form reacts.
            Call("GUIClient_OnPresenceChanged", presence);
        }

        private BusyLight Device => (BusyLight)typeof(frmBusylightMain).GetField("busyLight", Private).GetValue(Form);

        /// <summary>
        /// Writes a private field of the form. The value must be assignable to the field's type or
        /// SetValue throws.
        /// </summary>
        private void Set(string field, object value) => typeof(frmBusylightMain).GetField(field, Private).SetValue(Form, value);

        /// <summary>
        /// The device lines written since the last call.
        /// </summary>
        private string Light()
        {
            string lines = device.ToString();
            // Clearing the builder makes the next call return only newer lines.
            device.GetStringBuilder().Clear();
            return lines;
        }

        [Fact]
        public void SoundMenusStoreTheirChoiceAndPlayATestAlert()
        {
            WithForm(() =>
            {
                ((ContextMenuStrip)typeof(frmBusylightMain).GetField("cmsMenu", Private).GetValue(Form)).Show(100, 100);
                // The context menu and the sound submenu are shown first, so the items are clicked
                // from an open menu.
                Item("tsmiSound").ShowDropDown();
                Click("tsmiVol050");
                Assert.Equal(50, Registry.GetDwordValue("Volume"));
                Click("tsmiFunky");
                Assert.Equal((int)BusylightSoundClip.Funky, Registry.GetDwordValue("SoundClip"));
                string light = Light();
                // Picking a clip plays a test alert with the stored clip and the volume of 50
                // chosen just before it.
                Assert.Contains("AlertAndReturn [Test] default=100,0,0 clip=Funky volume=50", light);
                Click("tsmiVol000");
                // A stored 0 reads back as 0 and not as the default of 75, so zero is a real value
                // here.
                Assert.Equal(0, Registry.GetDwordValue("Volume", 75));
                // At volume zero, choosing the volume plays no test alert.
                Assert.DoesNotContain("AlertAndReturn", Light());
                Pump(2200);
                // The test alert started by the clip choice ends about two seconds later and is
                // logged as an EndEvent.
                Assert.Contains("EndEvent [Test] type=Alert", Light());
            });
        }

        [Fact]
        public void BrightnessAndColourMenusStoreTheirChoiceAndResynchroniseTheLight()
        {
            WithForm(() =>
            {
                GUIPresence(PresenceStates.do_not_disturb);
                // Do-not-disturb at the starting brightness shows 67,2,100.
                Assert.Contains("Light [Do-Not-Disturb] default=67,2,100", Light());
                Click("tsmiBrightnessLow");
                Assert.Equal((int)BusylightBrightness.Low, Registry.GetDwordValue("DefaultBrightness"));
                // Low brightness scales each channel to a quarter and drops the remainder: 67/4
                // gives 16, 2/4 gives 0 and 100/4 gives 25.
                Assert.Contains("Light [Do-Not-Disturb] default=16,0,25", Light());
                Click("tsmiDnDRed");
                Assert.Equal(100, Registry.GetDwordValue("DoNotDisturb", "Red", 0));
                // Red stored as 100 for do-not-disturb, at Low brightness, shows 25,0,0.
                Assert.Contains("Light [Do-Not-Disturb] default=25,0,0", Light());
                Click("tsmiBiCRed");
                Assert.Equal("Red", Registry.GetStringValue("BusyInACallColor"));
                Click("tsmiMeetingSolid");
                Assert.Equal("Solid", Registry.GetStringValue("In_A_Meeting"));
            });
        }

        [Fact]
        public void NotificationAndModeMenusStoreTheirChoice()
        {
            WithForm(() =>
            {
                Click("tsmiNotificationOff");
                Assert.Equal(0, Registry.GetDwordValue("MissedCallNotification", 1));
                Click("tsmiIMFlash");
                Assert.Equal(0, Registry.GetDwordValue("IMAlertWithSound", 1));
                // The do-not-disturb item stores the onlyIdle mode.
                Click("tsmiIncomingCallNotificationDnD");
                Assert.Equal(NotificationMode.onlyIdle, Config.CallNotificationMode);
                Click("tsmiIncomingMeetingNotificationOff");
                Assert.Equal(NotificationMode.off, Config.MeetingNotificationMode);
                Click("tsmiAlertCallQueue");
                Assert.Equal(1, Registry.GetDwordValue("CallQueueAlert"));
                Click("tsmiMuteOnAway");
                Assert.Equal(1, Registry.GetDwordValue("MuteOnAway"));
                Click("tsmiInACallOn");
                // The constructor stored MicMonitorEnabled as 0, so this shows the item turned it
                // on.
                Assert.True(BusyLightConfig.MicMonitorEnabled);
                Click("tsmiClientSide");
                Assert.Equal(0, Registry.GetDwordValue("UseMSGraph", 1));
            });
        }

        [Fact]
        public void EachSourcesPresenceMapsToTheLight()
        {
            WithForm(() =>
            {
                // The string overload takes an activity and an availability. A call activity
                // pulses the phone light whatever the availability is.
                Call("SetBusyLight", "InACall", "Busy");
                Assert.Contains("Pulse [On-The-Phone]", Light());
                Call("SetBusyLight", "Available", "Available");
                Assert.Contains("Light [Available] default=0,100,0", Light());
                Call("SetBusyLight", "Away", "BeRightBack");
                Assert.Contains("Light [Away]", Light());
                // An empty activity with an unknown presence shows the Away light, and Offline
                // turns the light off.
                Call("SetBusyLight", "", "PresenceUnknown");
                Assert.Contains("Light [Away]", Light());
                Call("SetBusyLight", "", "Offline");
                Assert.Contains("Off []", Light());

                // The numeric overload: the assertions map 6500 to Busy, 10000 to do-not-disturb
                // and 15000 to Away, and 3500 with the in-a-meeting text to a meeting pulse.
                Call("SetBusyLight", 6500, false, false, "", true);
                Assert.Contains("Light [Busy] default=100,0,0", Light());
                Call("SetBusyLight", 10000, false, false, "", true);
                Assert.Contains("Light [Do-Not-Disturb]", Light());
                Call("SetBusyLight", 15000, false, false, "", true);
                Assert.Contains("Light [Away]", Light());
                Call("SetBusyLight", 3500, false, false, "in-a-meeting", true);
                Assert.Contains("Pulse [In-A-Meeting]", Light());

                // The PresenceStates overload: idle shows Away and focusing shows do-not-disturb.
                Call("SetBusyLight", PresenceStates.idle);
                Assert.Contains("Light [Away]", Light());
                Call("SetBusyLight", PresenceStates.focusing);
                Assert.Contains("Light [Do-Not-Disturb]", Light());
            });
        }

        [Fact]
        public void ALockedSessionThenAnActiveMicrophoneOverruleThePresence()
        {
            WithForm(() =>
            {
                // With the microphone active, an Available presence still pulses the phone light.
                Set("Microphone_Status", Microphone_Status.active);
                Call("SetBusyLight", "Available", "Available");
                Assert.Contains("Pulse [On-The-Phone]", Light());
                // Monitoring is running (a timer that does not tick, as this machine has no audio
                // session); turning it off shows the presence's own light again.
                Set("micTimer", new System.Timers.Timer());
                GUIPresence(PresenceStates.available);
                // Turning monitoring off brings back the light of the presence the client last
                // reported.
                Click("tsmiInACallOff");
                Assert.Contains("Light [Available]", Light());
                // A locked session turns Available into the Away light.
                Set("IsSessionLocked", true);
                Call("SetBusyLight", PresenceStates.available);
                Assert.Contains("Light [Away]", Light());
            });
        }

        [Theory]
        [InlineData(NotificationMode.on, "", true)]
        [InlineData(NotificationMode.off, "", false)]
        [InlineData(NotificationMode.onlyIdle, "", true)]
        [InlineData(NotificationMode.onlyIdle, "InACall", false)]
        public void IncomingCallsAndMeetingsRingByTheirMode(NotificationMode mode, string activity, bool rings)
        {
            WithForm(() =>
            {
                Config.CallNotificationMode = mode;
                Config.MeetingNotificationMode = mode;
                GUIPresence(PresenceStates.available);
                // The activity is set before each notification, so onlyIdle rings only when the
                // activity is empty.
                Set("oldactivity", activity);
                Call("GUIClient_OnIncomingCall_NewTeams", NotificationType.IncomingCall);
                Assert.Equal(rings, Light().Contains("Alert [Call Alert] default=0,0,100 clip=DaldebexTrain"));
                // A None notification ends the alert in all four cases, including those where
                // nothing rang.
                Call("GUIClient_OnIncomingCall_NewTeams", NotificationType.None);
                Pump(100);
                Assert.Contains("EndAlert [Call Alert]", Light());
                // Reset again so the meeting notification starts from the same activity the call
                // did.
                Set("oldactivity", activity);
                Call("GUIClient_OnIncomingCall_NewTeams", NotificationType.Meeting);
                Assert.Equal(rings, Light().Contains("Alert [Call Alert]"));
            });
        }

        [Fact]
        public void ANewChatMessageFlashesUnlessTheLightRings()
        {
            WithForm(() =>
            {
                Call("GUIClient_OnIncomingChat", true);
                // A new chat jingles in blue with the OneNote clip at volume 25.
                Assert.Contains("Jingle [New IM] default=0,0,100 clip=OneNote volume=25", Light());
                Call("GUIClient_OnIncomingCall_NewTeams", NotificationType.IncomingCall);
                // Throws away the ring lines, so the next assertion checks only the second chat.
                Light();
                Call("GUIClient_OnIncomingChat", true);
                // While a call rings, a new chat adds no jingle.
                Assert.DoesNotContain("Jingle", Light());
            });
        }

        [Fact]
        public void AMissedCallFlashesUntilThePointerMoves()
        {
            WithForm(() =>
            {
                GUIPresence(PresenceStates.available);
                Call("GUIClient_OnIncomingCall_NewTeams", NotificationType.IncomingCall);
                Call("GUIClient_OnIncomingCall_NewTeams", NotificationType.None);
                // A call that rings and then ends unanswered leaves the presence colour flashing
                // blue.
                Pump(200);
                Assert.Contains("ColorWithFlash [Available] default=0,100,0 flash default=0,0,100", Light());
                // Moving the pointer 40 pixels on each axis counts as activity: the flag clears
                // and the plain presence light returns.
                Cursor.Position = new System.Drawing.Point(Cursor.Position.X + 40, Cursor.Position.Y + 40);
                Pump(500);
                Assert.False(BusyLight.MissedSignalling);
                Assert.Contains("Light [Available] default=0,100,0", Light());
            });
        }

        [Fact]
        public void BusyLightDimsByBrightness()
        {
            WithForm(() =>
            {
                var light = Device;
                var red = new BusylightColor { RedRgbValue = 100, GreenRgbValue = 150, BlueRgbValue = -5 };
                // The assertions show each channel capped to 0 to 100 before dimming: 150 becomes
                // 100 and -5 becomes 0. High keeps 100, Normal halves it to 50, Low quarters it to
                // 25 and ExtraLow gives 12 from 100/8, with the fraction dropped.
                Assert.Equal("100,100,0", light.AdjustColorBrightness(red, BusylightBrightness.High).ToString());
                Assert.Equal("50,50,0", light.AdjustColorBrightness(red, BusylightBrightness.Normal).ToString());
                Assert.Equal("25,25,0", light.AdjustColorBrightness(red, BusylightBrightness.Low).ToString());
                Assert.Equal("12,12,0", light.AdjustColorBrightness(red, BusylightBrightness.ExtraLow).ToString());
            });
        }

        [Fact]
        public void SeveralDevicesGetTheirOwnColoursAndVolumes()
        {
            // Set before WithForm, so the form reads it while it starts. The output shows the
            // devices a1 and b2 plus the default.
            Environment.SetEnvironmentVariable("BUSYLIGHT_DEVICES", "Alpha:a1,Omega:b2,Alpha");
            WithForm(() =>
            {
                Registry.SetDwordValue("DefaultBrightness", (int)BusylightBrightness.High);
                // Keys under BusylightDevices\b2 override brightness and volume for b2 alone: b2
                // dims to 25 while a1 and the default stay at 100.
                Registry.SetDwordValue(@"BusylightDevices\b2", "DefaultBrightness", (int)BusylightBrightness.Low);
                Registry.SetDwordValue(@"BusylightDevices\b2", "Volume", 100);
                Registry.SetDwordValue("Volume", 50);
                Device.Busy();
                Assert.Contains("Light [Busy] a1=100,0,0 b2=25,0,0 default=100,0,0", Light());
                Device.Ringing();
                // Only b2 gets its own volume in the alert line; every other device uses the
                // default of 50.
                Assert.Contains("Alert [Call Alert] a1=0,0,100 b2=0,0,25 default=0,0,100 clip=DaldebexTrain volume=b2:100 default:50", Light());
                // Below High, each device is dimmed once, by its own brightness.
                Registry.SetDwordValue("DefaultBrightness", (int)BusylightBrightness.Normal);
                Device.SetBrightness();
                Device.Busy();
                // At Normal, a1 and the default drop to 50 but b2 stays at 25, so b2 is dimmed by
                // its own Low setting only and not by Normal as well.
                Assert.Contains("Light [Busy] a1=50,0,0 b2=25,0,0 default=50,0,0", Light());
                Registry.SetDwordValue("Away", "Red", 100);
                Device.Away();
                // Red at 100 for Away, at Normal, gives 50 on a1.
                Assert.Contains("Light [Away] a1=50,", Light());
            });
        }

        [Fact]
        public void AboutStoresATypedDeviceNameAndTheOtherDialogsOpen()
        {
            // A device entry c3, whose stored name the About dialog changes.
            Environment.SetEnvironmentVariable("BUSYLIGHT_DEVICES", "Omega:c3:2.1");
            OnUIThread(() =>
            {
                using (var about = new frmAbout(new DaldebexSDK("MS Teams")))
                {
                    about.Show();
                    ((TextBox)typeof(frmAbout).GetField("txtDeviceName", Private).GetValue(about)).Text = "Desk";
                    // The save handler is invoked with a null sender and empty arguments, as a
                    // button click would pass them.
                    typeof(frmAbout).GetMethod("btnSaveName_Click", Private).Invoke(about, new object[] { null, EventArgs.Empty });
                }
                // Each error form is only constructed and disposed; the test passes if neither
                // throws.
                using (new ErrorForm(new InvalidOperationException("broken"))) { }
                using (new frmErrorDuplicate(frmErrorDuplicate.DuplicateErrorType.TooManyRequests)) { }
            });
            // The name typed in the About dialog ends up as the ProductID of device c3 in the
            // registry device list.
            Assert.Equal("Desk", Config.ReadRegistryDevicesList()["c3"].ProductID);
        }
    }
}
