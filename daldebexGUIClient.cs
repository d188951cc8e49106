/*
 * Polls a desktop client's UI on a timer and turns what it sees into static events: presence
 * changes, incoming-call toast start and stop, and incoming chat. Start creates a timer whose
 * callback runs CheckNewTeams. CheckNewTeams asks UIA3_FlaUI_Teams, on the thread pool, whether
 * the client runs and which notification types show. It compares that list with the previous
 * tick's list and raises at most one new-notification event per tick. Presence is cached in
 * lastPresenceState, which the instance keeps current through its own OnPresenceChanged
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Threading.Tasks;

namespace Zentadex
{
    public class daldebexGUIClient
    {
        /// <summary>
        /// An add that passes a delegate equal to one already subscribed (same method and target)
        /// is ignored, so double subscription never doubles calls; remove is plain delegate
        /// removal. The events below follow the same pattern.
        /// </summary>
        public static event Action<PresenceStates> OnPresenceChanged
        {
            add
            {
                if (onPresenceChanged == null || !onPresenceChanged.GetInvocationList().Contains(value))
                {
                    onPresenceChanged += value;
                }
            }
            remove
            {
                onPresenceChanged -= value;
            }
        }

        public static event Action<bool> OnIncomingCall
        {
            add
            {
                if (onIncomingCall == null || !onIncomingCall.GetInvocationList().Contains(value))
                {
                    onIncomingCall += value;
                }
            }
            remove
            {
                onIncomingCall -= value;
            }
        }

        public static event Action<NotificationType> OnIncomingCall_NewTeams
        {
            add
            {
                if (onIncomingCall_NewTeams == null || !onIncomingCall_NewTeams.GetInvocationList().Contains(value))
                {
                    onIncomingCall_NewTeams += value;
                }
            }
            remove
            {
                onIncomingCall_NewTeams -= value;
            }
        }

        public static event Action<bool> OnIncomingChat
        {
            add
            {
                if (onIncomingChat == null || !onIncomingChat.GetInvocationList().Contains(value))
                {
                    onIncomingChat += value;
                }
            }
            remove
            {
                onIncomingChat -= value;
            }
        }

        public static event Action<bool> OnIncomingCallQueueCall
        {
            add
            {
                if (onIncomingCallQueueCall == null || !onIncomingCallQueueCall.GetInvocationList().Contains(value))
                {
                    onIncomingCallQueueCall += value;
                }
            }
            remove
            {
                onIncomingCallQueueCall -= value;
            }
        }

        public static event Action<bool> OnIncomingSMS
        {
            add
            {
                if (onIncomingSMS == null || !onIncomingSMS.GetInvocationList().Contains(value))
                {
                    onIncomingSMS += value;
                }
            }
            remove
            {
                onIncomingSMS -= value;
            }
        }

        /// <summary>
        /// Backing events behind the public accessors; they are static, so every instance raises to
        /// the same subscribers.
        /// </summary>
        private static event Action<PresenceStates> onPresenceChanged;
        private static event Action<bool> onIncomingCall;
        private static event Action<NotificationType> onIncomingCall_NewTeams;
        private static event Action<bool> onIncomingChat;
        private static event Action<bool> onIncomingCallQueueCall;
        private static event Action<bool> onIncomingSMS;

        private System.Threading.Timer GUITimer = null;
        private System.Threading.Timer GCTimer = null;
        private BusyLightConfig_NEW config = BusyLightConfig_NEW.Instance;
        /// <summary>
        /// Running state from the previous tick; a change either way emits offline or available
        /// once, when BusyLightConfig.UseTeamsGUIInfo is set.
        /// </summary>
        private bool newTeamsWasRunning = false;
        private bool isTeamsRunning = false;
        private PresenceStates lastPresenceState = PresenceStates.unknown;
        /// <summary>
        /// Notification types from the previous tick, compared with the next reading element by
        /// element and in order.
        /// </summary>
        private List<NotificationType> lastToast = new List<NotificationType>();
        /// <summary>
        /// A tick that finds this set returns at once, so a slow UI read is not overlapped by the
        /// next timer callback.
        /// </summary>
        private bool checkTeamsUIRunning = false;


        /// <summary>
        /// Each instance adds its own handler, since handlers bound to different instances are not
        /// equal and are not filtered.
        /// </summary>
        public daldebexGUIClient ()
        {
            Logger.WriteLine("daldebexGUIClient: Client initialized.");
            OnPresenceChanged += onPresenceChangedHandler;
        }

        /// <summary>
        /// Due time 0 runs the first check at once, then again every config.TeamsUIPollSleeptime
        /// milliseconds.
        /// </summary>
        public void Start ()
        {
            Logger.WriteLine("daldebexGUIClient.Start: called");

            if (GUITimer != null)
            {
                Logger.WriteLine("daldebexGUIClient.Start: already running");
                return;
            }

            GUITimer = new System.Threading.Timer(daldebexGUITimer_Tick, null, 0, config.TeamsUIPollSleeptime);
        }

        /// <summary>
        /// Change to Infinite stops further callbacks, but a check already running still completes;
        /// setting the field to null lets Start create a new timer.
        /// </summary>
        public void Stop ()
        {
            Logger.WriteLine("daldebexGUIClient.Stop: called");

            if (GUITimer != null)
            {
                GUITimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                GUITimer = null;
            }
            else
            {
                Logger.WriteLine("daldebexGUIClient.Stop: GUITimer did not run");
            }

            if (GCTimer != null)
            {
                GCTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                GCTimer = null;
            }
            else
            {
                Logger.WriteLine("daldebexGUIClient.Stop: GCTimer did not run");
            }

        }

        /// <summary>
        /// An exception thrown by CheckNewTeams is caught here, because async void has no caller to
        /// observe it; the busy flag is cleared so the next tick checks again.
        /// </summary>
        private async void daldebexGUITimer_Tick (object state)
        {
            try
            {
                await CheckNewTeams();
            }
            catch (Exception ex)
            {
                checkTeamsUIRunning = false;
                Logger.WriteLine("daldebexGUITimer_Tick: exception: " + ex.Message);
            }
        }


        private void onPresenceChangedHandler (PresenceStates state)
        {
            lastPresenceState = state;
        }

        internal PresenceStates? GetPresenceState ()
        {
            return lastPresenceState;
        }

        private void daldebexGCTimer_Tick (object state)
        {
            Logger.WriteLine("daldebexGCTimer_Tick: start GC");
            GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
            GC.Collect(3, GCCollectionMode.Forced, true, true);
            GC.WaitForPendingFinalizers();
            Logger.WriteLine("daldebexGCTimer_Tick: end GC");
            lastToast = new List<NotificationType>();
        }

        /// <summary>
        /// Every return path clears checkTeamsUIRunning; after an exception, the caller clears it.
        /// </summary>
        private async Task CheckNewTeams ()
        {
            if (checkTeamsUIRunning)
            {
                return;
            }

            checkTeamsUIRunning = true;

            isTeamsRunning = await Task.Run(() => UIA3_FlaUI_Teams.IsTeamsRunning());

            // Stop path: a running-to-stopped change emits offline once, and lastToast is kept.
            if (!isTeamsRunning)

            {
                if (newTeamsWasRunning)
                {
                    newTeamsWasRunning = false;

                    if (BusyLightConfig.UseTeamsGUIInfo)
                    {
                        Logger.WriteLine("daldebexGUITimer_Tick: UseTeamsIconInfo active, Teams was terminated - emulating offline");
                        onPresenceChanged?.Invoke(PresenceStates.offline);
                    }
                }

                checkTeamsUIRunning = false;
                return;
            }

            if (!newTeamsWasRunning)
            {
                newTeamsWasRunning = true;

                if (BusyLightConfig.UseTeamsGUIInfo)
                {
                    Logger.WriteLine("daldebexGUITimer_Tick: UseTeamsIconInfo active, Teams is running - emulating available");
                    onPresenceChanged?.Invoke(PresenceStates.available);
                }
            }

            // A null list means no reading; lastToast stays as it was, so the next reading is
            // compared with the last good one.
            List<NotificationType> teamsToast = await Task.Run(() => UIA3_FlaUI_Teams.GetTeamsState());

            if (teamsToast == null)
            {
                checkTeamsUIRunning = false;
                return;
            }

            // Order counts, so [IM, Call] after [Call, IM] is a change. For an unchanged list,
            // presence is read only when nothing is showing, and the event fires only for a known
            // state that differs from the cached one.
            if (teamsToast.SequenceEqual(lastToast))
            {
                if (teamsToast.Count == 0 && BusyLightConfig.UseTeamsGUIInfo)
                {
                    PresenceStates pre = UIA3_FlaUI_Teams.GetTeamsPresence();
                    if (pre != PresenceStates.unknown && pre != lastPresenceState)
                    {
                        lastPresenceState = pre;
                        onPresenceChanged?.Invoke(pre);
                    }
                }
                checkTeamsUIRunning = false;
                return;
            }

            // Runs before the new-toast checks, so one tick can raise both this stop
            // (NotificationType.None) and one new event.
            if (lastToast.Contains(NotificationType.IncomingCall) || lastToast.Contains(NotificationType.Meeting))
            {
                if (!teamsToast.Contains(NotificationType.IncomingCall) && !teamsToast.Contains(NotificationType.Meeting))
                {
                    Logger.WriteLine("daldebexGUITimer_Tick: Call Toast stop");
                    onIncomingCall_NewTeams?.Invoke(NotificationType.None);
                }
            }

            // now, check for new Toasts
            if (teamsToast.Contains(NotificationType.Call))
            {
                // Priority is Call, Meeting, IncomingCall, IM, and only the first type present
                // raises. Any change re-runs this chain, so [IncomingCall] followed by
                // [IncomingCall, IM] raises IncomingCall again and no chat event.
                Logger.WriteLine("daldebexGUITimer_Tick: Call detected");
                onPresenceChanged?.Invoke(PresenceStates.on_the_phone);
            }
            else if (teamsToast.Contains(NotificationType.Meeting))
            {
                Logger.WriteLine("daldebexGUITimer_Tick: Meeting Toast detected");
                onIncomingCall_NewTeams?.Invoke(NotificationType.Meeting);
            }
            else if (teamsToast.Contains(NotificationType.IncomingCall))
            {
                Logger.WriteLine("daldebexGUITimer_Tick: Call Toast detected");
                onIncomingCall_NewTeams?.Invoke(NotificationType.IncomingCall);
            }
            else if (teamsToast.Contains(NotificationType.IM))
            {
                Logger.WriteLine("daldebexGUITimer_Tick: IM Toast detected");
                onIncomingChat?.Invoke(true);
            }

            // Stored only after a non-null reading that differs from the last one.
            lastToast = teamsToast;
            checkTeamsUIRunning = false;
        }
    }
}
