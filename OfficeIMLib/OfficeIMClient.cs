/*
 * Connects to an instant-messaging provider through the Office integration COM interface and
 * reports presence via the static OnPresenceChanged event as (availability, activity id), with -1
 * meaning presence could not be read. Start runs a watchdog timer that fires at once and then
 * every 10000 ms. A tick needs a running Teams process, an UpAndRunning value of 2 and positive
 * availability; otherwise it drops IMClient and calls reconnect. reconnect syncs SelectedIM with
 * DefaultIMApp, CheckIMProvider stores the provider GUID in myguid, and CheckCOMInterface creates
 * and verifies the COM object before ConnectToIMClientClientInterface runs.
 */
using Zentadex;
using System;
using System.Linq;
using Microsoft.Office.Uc;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Microsoft.Win32;
using Register = Microsoft.Win32.Registry;

namespace OfficeIMLib
{
    public partial class OfficeIMClient
    {
        /// <summary>
        /// The watchdog sets this to null whenever a tick fails, and reconnect does work only while
        /// it is null.
        /// </summary>
        private Microsoft.Office.Uc.UCOfficeIntegration IMClient;
        private Microsoft.Office.Uc.LyncClient lyncClient;
        /// <summary>
        /// Static backing delegate, so its handlers are shared by every OfficeIMClient instance and
        /// fire for whichever instance raises it.
        /// </summary>
        private static event Action<int, string> onPresenceChanged;
        public static event Action<int, string> OnPresenceChanged
        {
            add
            {
                // Try to add only once
                if ((onPresenceChanged == null)
                        || (!onPresenceChanged.GetInvocationList().Contains(value)))
                {
                    // Contains compares delegates by target and method, so adding the same method
                    // on the same target a second time is ignored.
                    onPresenceChanged += value;
                }
            }
            remove
            {
                onPresenceChanged -= value;
            }
        }

        private Microsoft.Office.Uc.Contact Self = null;
        private Microsoft.Office.Uc.ContactSubscription subscription = null;
        /// <summary>
        /// Empty until CheckIMProvider finds a GUID. CheckCOMInterface parses it as the CLSID to
        /// instantiate, so it must be filled first.
        /// </summary>
        private string myguid = string.Empty;
        /// <summary>
        /// This interface id is passed by ref to Marshal.QueryInterface in CheckCOMInterface, which
        /// needs a variable rather than a literal.
        /// </summary>
        private Guid IUCOfficeIntegrationGUID = new Guid("{6A222195-F65E-467F-8F77-EB180BD85288}");
        /// <summary>
        /// Null until StartWatchdog creates the timer; StartWatchdog uses this null check to avoid
        /// creating a second timer.
        /// </summary>
        Timer timerWatchdog = null;

        //Teams, Skype...
        public static string SelectedIM { get; private set; }

        /// <summary>
        /// The four presence fields requested on every watchdog tick and on every contact change.
        /// Only availability and activity id feed the returned tuple; the others are only logged.
        /// </summary>
        ContactInformationType[] informationTypes = new ContactInformationType[] {
                                        ContactInformationType.ucPresenceAvailability,
                                        ContactInformationType.ucPresenceActivity,
                                        ContactInformationType.ucPresenceActivityId,
                                        ContactInformationType.ucPresenceAttributionString };

        /// <summary>
        /// Only records the provider and logs; nothing connects until Start is called. Because
        /// SelectedIM is static, constructing a second client also changes it for the first.
        /// </summary>
        public OfficeIMClient(string IMProvider)
        {
            SelectedIM = IMProvider;
            Logger.WriteLine("Busylight: OfficeIMClient initialized.");
            Logger.WriteLine("OfficeIMClient: Selected IM Provider: " + SelectedIM);
            Logger.WriteLine("OfficeIMClient: System Default IM Provider: " + DefaultIMApp);
            Logger.WriteLine(String.Format("OfficeIMClient: UpAndRunning value: {0}", UpAndRunning(SelectedIM)));
        }
        public OfficeIMClient()
        {
            // Takes the provider from DefaultIMApp, which yields an empty string when none is
            // configured.
            SelectedIM = DefaultIMApp;
            Logger.WriteLine("Busylight: OfficeIMClient initialized.");
            Logger.WriteLine("OfficeIMClient: Selected Default IM Provider: " + SelectedIM);
            Logger.WriteLine(String.Format("OfficeIMClient: Webex UpAndRunning value: {0}", UpAndRunning(SelectedIM)));
        }
        //Workaround if registry value UpAndRunning doesn't change
        private bool IsTeamsRunning()
        {
            // Maps SelectedIM to a process name: MsTeams to ms-teams and Teams to Teams. Any other
            // value, including empty, leaves the empty array and returns false.
            Process[] processes = new Process[0];
            if (SelectedIM == "MsTeams") processes = Process.GetProcessesByName("ms-teams");
            else if (SelectedIM == "Teams") processes = Process.GetProcessesByName("Teams");
            return processes.Length > 0;
        }

        /// <summary>
        /// Runs on a thread-pool thread from System.Threading.Timer. A healthy tick needs all three
        /// checks to pass; anything else, including an exception, ends in reconnect.
        /// </summary>
        private void WatchDog_Tick(object state)
        {
            Logger.WriteLine("Busylight: Watchdog tick.");
            bool bOK = false;

            try
            {
                //We compare Teams Process running and IUCAvailability
                if (IsTeamsRunning())
                {
                    if (IsUpAndRunning(SelectedIM))
                    {
                        var pr = GetCurrentPresenceStatus(informationTypes);
                        // Availability is 0 while Self is null, so a client with no contact
                        // attached fails this check and reconnects on every tick.
                        if (pr.Item1 > 0)
                        {
                            bOK = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine(String.Format("Busylight: Watchdog encountered an exception at GetPresenceStatus: {0}", ex));
                if (onPresenceChanged != null)
                {
                    // Minus one with an empty activity tells subscribers that presence could not
                    // be read. bOK stays false, so reconnect still runs below.
                    onPresenceChanged(-1, "");
                }
            }

            // Seems the COM interface is gone / stalled
            if (!bOK)
            {
                // Clearing IMClient is required because reconnect does nothing while it is
                // non-null.
                IMClient = null;
                try
                {
                    // The return value is ignored; a failed attempt is simply retried on the next
                    // tick.
                    reconnect();
                }
                catch (Exception ex)
                {
                    Logger.WriteLine(String.Format("Busylight: Watchdog encountered an exception: {0}", ex));
                }
            }
        }

        public void StartWatchdog()
        {
            if (timerWatchdog != null)
            {
                Logger.WriteLine("OfficeIMClient.StartWatchdog: already running");
                return;
            }

            // A due time of 0 runs the first tick immediately, then one every 10000 ms. The first
            // tick always calls reconnect, because Self starts null and the availability check
            // fails.
            timerWatchdog = new Timer(new TimerCallback(WatchDog_Tick), null, 0, 10000);
        }

        public void Start()
        {
            Logger.WriteLine("OfficeIMClient.Start: called");
            StartWatchdog();
        }

        /// <summary>
        /// Returns false without doing anything when IMClient is already set. Otherwise each
        /// failure is logged and followed by a 2000 ms sleep on the calling thread, which for the
        /// watchdog is the timer callback.
        /// </summary>
        private bool reconnect()
        {
            bool success = false;
            try
            {
                if (IMClient == null)
                {
                    //New from 2.1.3: Check for Teams and MsTeams only.
                    string defaultIMApp = DefaultIMApp;
                    // When the configured default differs, SelectedIM follows it, but only for
                    // Teams or MsTeams. For example, SelectedIM Teams with DefaultIMApp MsTeams
                    // becomes MsTeams. Any other DefaultIMApp empties SelectedIM, so
                    // CheckIMProvider below fails and the attempt throws.
                    if (defaultIMApp != SelectedIM)
                    {
                        //Teams or MsTeams Only.
                        SelectedIM = (defaultIMApp == "Teams" || defaultIMApp == "MsTeams") ? defaultIMApp : string.Empty;

                        if (!string.IsNullOrEmpty(SelectedIM))
                        {
                            Logger.WriteLine("OfficeIMClient.reconnect: found new IM Provider: " + SelectedIM);
                        }
                    }
                    // The order matters: CheckIMProvider fills myguid, which CheckCOMInterface
                    // then uses to create the COM object.
                    if (!CheckIMProvider(SelectedIM))
                    {
                        Logger.WriteLine("OfficeIMClient.reconnect: found wrong IM Provider: " + defaultIMApp);
                        throw new Exception("Busylight: IM Provider is not correctly configured.");
                    };
                    if (!CheckCOMInterface())
                    {
                        throw new Exception("Busylight: IM Provider issue.");
                    };
                    ConnectToIMClientClientInterface();
                    success = true;
                };
            }
            catch (Exception ex)
            {
                success = false;
                Logger.WriteLine(String.Format("Busylight: IM Client not found! Sleep some seconds. Reason: {0}", ex));
                Thread.Sleep(2000);
            }
            return success;
        }

        /// <summary>
        /// Check if registry key SelectedIm is set and service UpAndRunning is 2.
        /// </summary>
        /// <returns></returns>
        private bool CheckIMProvider(string SelectedIM)
        {

            // The parameter shadows the static SelectedIM property. A GUID is searched for only
            // when the name is non-empty, a matching Teams process is running and UpAndRunning
            // equals 2; otherwise the result is false.
            if (!string.IsNullOrEmpty(SelectedIM))
            {
                //New from 2.1.3: Check for Teams and MsTeams only.
                if (IsTeamsRunning())
                {
                    Logger.WriteLine("CheckIMProvider: SelectedIM is set to " + SelectedIM);
                    if (IsUpAndRunning(SelectedIM)) //Teams has been launched and registeroffice key has been written.
                    {
                        // Opens HKLM in the 64-bit view and tries four subkeys in turn: the plain
                        // and Wow6432Node paths, then the same two under the ClickToRun registry
                        // tree. The first GUID value found wins.
                        var hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                        object guid = null;
                        RegistryKey testkey = hive.OpenSubKey(@"SOFTWARE\IM Providers\" + SelectedIM);
                        if (testkey != null)
                        {
                            guid = testkey.GetValue("GUID");
                            testkey.Close();
                        }
                        if (guid == null)
                        {
                            testkey = hive.OpenSubKey(@"SOFTWARE\Wow6432Node\IM Providers\" + SelectedIM);
                            if (testkey != null)
                            {
                                guid = testkey.GetValue("GUID");
                                testkey.Close();
                            }
                        }
                        if (guid == null)
                        {
                            testkey = hive.OpenSubKey(@"SOFTWARE\Microsoft\Office\ClickToRun\REGISTRY\MACHINE\Software\IM Providers\" + SelectedIM);
                            if (testkey != null)
                            {
                                guid = testkey.GetValue("GUID");
                                testkey.Close();
                            }
                        }
                        if (guid == null)
                        {
                            testkey = hive.OpenSubKey(@"SOFTWARE\Microsoft\Office\ClickToRun\REGISTRY\MACHINE\Software\Wow6432Node\IM Providers\" + SelectedIM);
                            if (testkey != null)
                            {
                                guid = testkey.GetValue("GUID");
                                testkey.Close();
                            }
                        }
                        if (guid != null)
                        {
                            // The cast expects a string value; any other type throws
                            // InvalidCastException, which reconnect catches and logs.
                            myguid = (string)guid;
                            Logger.WriteLine("OfficeIMCLient.CheckIMProvider: found " + (guid != null ? guid.ToString() : null));
                            return true;
                        }
                        else
                        {
                            //Should not be here as SelecteIM is verified befor by DefaultIMApp and UpAndRunning.
                            Logger.WriteLine("Busylight: FATAL ERROR: GUID for IM Provider " + SelectedIM + " not found.");
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// These handlers only log and have no effect on presence reporting.
        /// </summary>
        private void Self_OnUriChanged(Contact _eventSource, UriChangedEventData _eventData)
        {
            Logger.WriteLine("Busylight: UniChanged received. Changed from " + _eventData.OldUri + " to " + _eventData.NewUri);
        }
        private void LyncClient_OnNotificationReceived(LyncClient _eventSource, LyncClientNotificationReceivedEventData _eventData)
        {
            Logger.WriteLine("Busylight: Notification received.");
        }

        private void ConversationManager_OnConversationAdded(ConversationManager source, ConversationManagerEventData e)
        {
            Logger.WriteLine("Busylight: Conversation was added.");
        }

        /// <summary>
        /// Re-reads the full presence on any contact change and forwards it to subscribers. A
        /// failure is rethrown as a new Exception carrying only the original message.
        /// </summary>
        private void contact_OnContactInformationChanged(Contact sender, ContactInformationChangedEventData _eventData)
        {

            Logger.WriteLine("Busylight: contact_OnContactInformationChanged.");
            try
            {
                var pr = GetCurrentPresenceStatus(informationTypes);
                if (onPresenceChanged != null)
                {
                    onPresenceChanged(pr.Item1, pr.Item2);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        private bool CheckCOMInterface()
        {
            bool success = false;
            // This runs before the try block, so an empty or malformed myguid, or a failed
            // activation, throws to the caller instead of returning false. IMClient also stays
            // assigned when the checks below fail.
            IMClient = (UCOfficeIntegration)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(myguid)));
            try
            {
                // Check if the COM object supports the interface, this throws an exception when it fails 
                IntPtr oToken = Marshal.GetIUnknownForObject(IMClient);
                IntPtr oPointer = IntPtr.Zero;
                // A non-zero HRESULT from QueryInterface means the object does not expose the
                // IUCOfficeIntegration IID. Both references are released once the answer is known.
                int hresult = Marshal.QueryInterface(oToken, ref IUCOfficeIntegrationGUID, out oPointer);
                Marshal.Release(oToken);
                if (oPointer != IntPtr.Zero) Marshal.Release(oPointer);
                if (hresult != 0)
                {
                    throw new Exception("Busylight: IM Provider doesn't support the IUCOfficeIntegration COM interface");
                }

                //Check if the authentication info check returns anything (like the skype plugin does)
                if (IMClient.GetAuthenticationInfo("15.0.0.0") != "<authenticationinfo>")
                {
                    if (IMClient.GetAuthenticationInfo("14.0.0.0") != "<authenticationinfo>")
                    {
                        throw new Exception("Busylight: IM Provider doesn't support office integration version 15.0.0.0 or 14.0.0.0");
                    }
                }
                success = true;


            }
            catch (Exception ex)
            {
                // Only the message is logged and false is returned, which reconnect turns into an
                // IM Provider issue exception.
                Logger.WriteLine(ex.Message);
            }
            return success;
        }

        public Tuple<int, string> GetCurrentPresenceStatus()
        {
            return GetCurrentPresenceStatus(informationTypes);
        }

        /// <summary>
        /// Returns (0, empty) while Self is null. Otherwise it requests the given types in one
        /// batch call, logs each entry, and keeps only availability (as int) and activity id (as
        /// string). A type missing from the result leaves its default.
        /// </summary>
        public Tuple<int, string> GetCurrentPresenceStatus(ContactInformationType[] aoContactInformationType)
        {
            int availability = 0;
            string activity = string.Empty;


            if (Self != null)
            {
                string sEntry = Self.Uri;

                ContactInformationDictionary infos = Self.BatchGetContactInformation(aoContactInformationType);

                foreach (ContactInformationType info in infos.Keys)
                {
                    object val = infos[info];
                    // This substitution is only for logging; the switch below casts the stored
                    // entry, not val.
                    if (val == null) val = "null";
                    Logger.WriteLine(String.Format("ContactInformation {0}: [{1}]", info, val.ToString()));
                    switch (info)
                    {
                        case ContactInformationType.ucPresenceAvailability:
                            availability = (int)infos[info];
                            break;
                        case ContactInformationType.ucPresenceActivityId:
                            activity = (string)infos[info];
                            break;
                    }


                }



                Logger.WriteLine(String.Format("Busylight: Got presence information for {0}: Availability: [{1}] Activity: [{2}]", sEntry, availability, activity));
            }

            return new Tuple<int, string>(availability, activity);
        }

        #region helpers

        internal static string DefaultIMApp
        {
            get
            {
                string rv = string.Empty;
                // Registry.GetValue returns null when the key is missing and the default 0 when
                // the value is missing. The boxed int 0 fails the string cast below, is logged and
                // gives an empty string; null also gives an empty string.
                object o_value = Register.GetValue(@"HKEY_CURRENT_USER\Software\IM Providers", "DefaultIMApp", 0);
                try
                {

                    if (o_value != null)
                    {
                        rv = (string)o_value;
                    }

                }
                catch (Exception ex)
                {
                    Logger.WriteLine(String.Format("Busylight: Exception accessing DefaultIMApp. Value: [{0}] Exception: {1}", o_value, ex));
                }
                return rv;
            }
            set
            {
                try
                {
                    // Writes a REG_SZ value; failures are logged and otherwise ignored.
                    Register.SetValue(@"HKEY_CURRENT_USER\Software\IM Providers", "DefaultIMApp", value, RegistryValueKind.String);
                }
                catch (Exception ex)
                {
                    Logger.WriteLine(String.Format("Busylight: Exception writing DefaultIMApp. Value: [{0}] Exception: {1}", value, ex));
                }

            }
        }

        internal static bool IsUpAndRunning(string SelectedIM)
        {
            // Only the exact value 2 counts as running; 0, 1 or any other number does not.
            return UpAndRunning(SelectedIM) == 2;
        }

        internal static int UpAndRunning(string SelectedIM)
        {
            var v = Register.GetValue(@"HKEY_CURRENT_USER\Software\IM Providers\" + SelectedIM, "UpAndRunning", 0);
            // Any non-int result, such as null for a missing key or a string value, reads as 0.
            return v != null && v is int ? (int)v : 0;
        }

        #endregion

        /// <summary>
        /// Signals -1 to subscribers, then restarts through Stop and Start. Start creates a new
        /// timer only if timerWatchdog is null once Stop returns.
        /// </summary>
        private void IMClient_OnShuttingDown()
        {
            if (onPresenceChanged != null)
            {
                onPresenceChanged(-1, "");
            }
            Stop();
            Start();
        }

    }

}
