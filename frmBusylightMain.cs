using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Busylight;
using Zentadex.GlobalHook;
using System.Threading;
using System.Diagnostics;
using OfficeIMLib;
using System.Reflection;
using System.Resources;
using System.Globalization;
using Microsoft.Toolkit.Uwp.Notifications;
using System.Timers;
using System.Drawing;
using NAudio.CoreAudioApi;
using System.Linq;

namespace Zentadex
{
  public partial class frmBusylightMain : Form
  {
    /// <summary>
    /// Set from the constructor argument; frmBusylightMain_Load hides the form when false and shows
    /// it in normal window state when true.
    /// </summary>
    private bool _visible = false;
    static internal int GraphPollSleeptime { get; set; } = 3000;

    /// <summary>
    /// Last known network state, seeded by InitGraphClientV2 and compared in checkNetwork, so the
    /// Graph client is told only when availability actually flips.
    /// </summary>
    bool isNetworkAvailable;
    /// <summary>
    /// Static, so the access-rights message from MSGraphClient_OnError appears at most once per
    /// process, even across client reinitialization.
    /// </summary>
    static bool accessrightboxshown = false;
    /// <summary>
    /// Lets the static HookManager_MouseMove handler reach this instance; it is assigned in the
    /// constructor right after InitializeComponent.
    /// </summary>
    private static frmBusylightMain me = null;

    /// <summary>
    /// -1 matches no presence id the OfficeIM handler compares against, so the first presence event
    /// always counts as a change.
    /// </summary>
    int oldpresence = -1;
    /// <summary>
    /// Last known activity string, written by the OfficeIM and Graph presence handlers and by
    /// Busylight_MissedCall. It is read to block notifications during calls and to redraw the light
    /// in Graph mode.
    /// </summary>
    string oldactivity = string.Empty;
    /// <summary>
    /// Last Graph availability. "Off" makes SetBusyLight switch the light off, and stopIntegrations
    /// restores it so a Graph-mode resync before fresh data darkens the light.
    /// </summary>
    string oldavailability = "Off";

    private BusyLightConfig_NEW config = BusyLightConfig_NEW.Instance;
    bool _textSignalling = false;
    /// <summary>
    /// Setting true while already true returns early, so the MouseMove handler is added only once
    /// per false-to-true transition. A failed hook registration is only logged and the flag stays
    /// set. Setting false removes the handler inside a try/catch.
    /// </summary>
    bool TextSignalling { get { return _textSignalling; } set { if (value && _textSignalling) return; _textSignalling = value; if (value) { HookManager.MouseMove += HookManager_MouseMove; if (!HookManager.MouseMoveOK) { Logger.WriteLine("Disabling Text Information due to problems registering MouseMove."); } } else { try { HookManager.MouseMove -= HookManager_MouseMove; } catch (Exception ex) { Logger.WriteLine("Exception on unsubscribing Mouse Events: " + ex?.ToString()); } } } }

    /// <summary>
    /// True from the moment a call or meeting alert rings until ringing ends or a telephony resync
    /// runs. While true, the integer SetBusyLight overload drops presence updates that are not
    /// flagged as telephony events, so ringing is not overwritten.
    /// </summary>
    bool IsTelephonyState = false;
    bool IsSessionLocked = false;
    /// <summary>
    /// Alerts are muted only when MuteOnAway is set and the session is locked. IsSessionLocked
    /// changes only when AwayOnLockedScreen is on, so muting also depends on that option.
    /// </summary>
    internal bool IsMuteAlertsOnAwayActive => config.MuteOnAway && IsSessionLocked;

    /// <summary>
    /// Backed by the static BusyLight.MissedSignalling. Turning it on needs the global mouse hook.
    /// If the DisableMouseHook registry value is nonzero or the hook fails, the stored missed-call
    /// notification setting is switched off. The first mouse move afterwards clears the flag
    /// through HookManager_MouseMove.
    /// </summary>
    bool MissedSignalling { get { return BusyLight.MissedSignalling; } set { if (value && BusyLight.MissedSignalling) return; BusyLight.MissedSignalling = value; if (value) { if (Registry.GetDwordValue("DisableMouseHook", 0) == 0) { HookManager.MouseMove += HookManager_MouseMove; if (!HookManager.MouseMoveOK) { Logger.WriteLine("Disabling Missed Call Information due to problems registering MouseMove."); SetMissedCallNotification(false); } } else { Logger.WriteLine("Disabling Missed Call Information due to registry setting."); SetMissedCallNotification(false); } } else { try { HookManager.MouseMove -= HookManager_MouseMove; } catch (Exception ex) { Logger.WriteLine("Exception on unsubscribing Mouse Events: " + ex?.ToString()); } } } }

    /// <summary>
    /// Each client field is null while its integration is not set up. The Init methods return early
    /// when the field is already set, and the deInit methods set it back to null.
    /// </summary>
    OfficeIMClient IMClientClient = null;
    daldebexGUIClient guiClient = null;
    MSGraphClient graphClient = null;
    /// <summary>
    /// Non-null only while the Teams settings dialog opened by InitIMClientV2 is showing.
    /// </summary>
    frmTeamsSettings teamsSettingsForm = null;

    private BackgroundWorker backgroundWorker2;
    private BackgroundWorker backgroundWorker1;
    private BusyLight busyLight;
    /// <summary>
    /// Captured in the constructor on the UI thread. Post queues work to that thread without
    /// waiting; Send blocks the caller until the work has run.
    /// </summary>
    private static SynchronizationContext syncContext;
    /// <summary>
    /// Built at runtime by InitializeBrightness, only when several modern devices are connected; it
    /// holds one submenu per device.
    /// </summary>
    private ContextMenuStrip cmsBrightnessSelect;
    /// <summary>
    /// Built the same way by InitializeVolume and walked by SetVolumeChecked to set the per-device
    /// check marks.
    /// </summary>
    private ContextMenuStrip cmsVolumeSelect;
    private NotifyIcon niMain;
    private Button btnClose;
    private ContextMenuStrip cmsMenu;
    private ToolStripMenuItem tsmiColours;
    private ToolStripMenuItem tsmiBusyInACall;
    private ToolStripMenuItem tsmiBiCPulse;
    private ToolStripMenuItem tsmiBiCRed;
    private ToolStripMenuItem tsmiDoNotDisturb;
    private ToolStripMenuItem tsmiDnDPurple;
    private ToolStripMenuItem tsmiDnDRed;
    private ToolStripMenuItem tsmiExit;
    private ToolStripMenuItem tsmiAbout;
    private ToolStripMenuItem tsmiResetLight;
    private ToolStripMenuItem tsmiAVRingtones;
    private ToolStripMenuItem tsmiOpenOffice;
    private ToolStripMenuItem tsmiQuiet;
    private ToolStripMenuItem tsmiFunky;
    private ToolStripMenuItem tsmiFairytale;
    private ToolStripMenuItem tsmiDaldebexTrain;
    private ToolStripMenuItem tsmiTelephoneNordic;
    private ToolStripMenuItem tsmiTelephoneOriginal;
    private ToolStripMenuItem tsmiTelephonePickMeUp;
    private ToolStripMenuItem tsmiAVvolume;
    private ToolStripMenuItem tsmiVol100;
    private ToolStripMenuItem tsmiVol075;
    private ToolStripMenuItem tsmiVol050;
    private ToolStripMenuItem tsmiVol025;
    private ToolStripMenuItem tsmiVol000;
    private ToolStripMenuItem tsmiSound;
    private ToolStripMenuItem tsmiMeeting;
    private ToolStripMenuItem tsmiMeetingPulse;
    private ToolStripMenuItem tsmiMeetingSolid;
    private ToolStripMenuItem tsmiBiCYellow;
    private ToolStripMenuItem tsmiNotifications;
    private ToolStripMenuItem tsmiMissedCall;
    private ToolStripMenuItem tsmiNotificationOn;
    private ToolStripMenuItem tsmiNotificationOff;
    private ToolStripMenuItem tsmiBrightness;
    private ToolStripMenuItem tsmiBrightnessHigh;
    private ToolStripMenuItem tsmiBrightnessNormal;
    private ToolStripMenuItem tsmiBrightnessLow;
    private ToolStripMenuItem tsmiBrightnessExtraLow;
    private System.Windows.Forms.Timer tmrGraphRecover;
    private ToolStripMenuItem tsmiIMAlert;
    private ToolStripMenuItem tsmiIMFlash;
    private ToolStripMenuItem tsmiIMFlashAndSound;
    private ToolStripMenuItem tsmiIMOff;
    private ToolStripMenuItem tsmiNotificationHelp;
    private ToolStripMenuItem tsmiAlertCallQueue;
    private Button btnTest;
    private Button button1;
    private ToolStripMenuItem tsmiMuteOnAway;
    private ToolStripMenuItem tsmiLogout;
    private ToolStripMenuItem tsmiClientSide;
    private ToolStripMenuItem tsmiServerSide;
    private ContextMenuStrip cmsRingTone;
    private ContextMenuStrip cmsVolume;
    private ContextMenuStrip cmsSound;
    private ContextMenuStrip cmsColor;
    private ContextMenuStrip cmsNotifications;
    private ContextMenuStrip cmsOperationMode;
    private ContextMenuStrip cmsIMAlert;
    private ContextMenuStrip cmsMissedCall;
    private ContextMenuStrip cmsBusyInACall;
    private ContextMenuStrip cmsMeeting;
    private ContextMenuStrip cmsDoNotDisturb;
    private ContextMenuStrip cmsBrightness;
    private Button button2;
    private ToolStripMenuItem incomingCallToolStripMenuItem;
    private ToolStripMenuItem incomingMeetingToolStripMenuItem;
    private ContextMenuStrip cmsIncomingCallNotification;
    private ToolStripMenuItem tsmiIncomingCallNotificationOn;
    private ToolStripMenuItem tsmiIncomingCallNotificationDnD;
    private ToolStripMenuItem tsmiIncomingCallNotificationOff;
    private ContextMenuStrip cmsIncomingMeetingNotification;
    private ToolStripMenuItem tsmiIncomingMeetingNotificationOn;
    private ToolStripMenuItem tsmiIncomingMeetingNotificationDnD;
    private ToolStripMenuItem tsmiIncomingMeetingNotificationOff;
    private ContextMenuStrip cmsInACall;
    private ToolStripMenuItem tsmiInACallOff;
    private ToolStripMenuItem tsmiInACallOn;
    private ToolStripMenuItem tsmiOperationalMode;
    private ToolStripMenuItem tsmiInACall;

    #region Handler for Busylight SDK events

    #region OfficeIM

    /// <summary>
    /// Only a true status raises the SMS alert; false is logged and otherwise ignored.
    /// </summary>
    private void GUIClient_OnIncomingSMS(bool obj)
    {
      Logger.WriteLine("GUIClient_OnIncomingSMS: Status: (" + obj.ToString() + ")");
      if (obj)
      {
        Busylight_SMSCommand();
      }
    }

    /// <summary>
    /// True starts the IM flash together with its five-second stop timer; false stops the flash at
    /// once without waiting for that timer.
    /// </summary>
    private void GUIClient_OnIncomingChat(bool obj)
    {
      Logger.WriteLine("GUIClient_OnIncomingChat: Status: (" + obj.ToString() + ")");
      if (obj)
      {
        Busylight_IM();
      }
      else
      {
        busyLight.StopIM();
      }
    }

    private void GUIClient_OnIncomingCall_NewTeams(NotificationType obj)
    {
      // Activities treated as already busy. In onlyIdle mode an alert is suppressed when
      // oldactivity is one of them: "InACall" blocks the ring, while "Available" or an empty
      // string lets it through.
      var ActiveCall = new string[] { "on-the-phone", "InACall", "in-presentation", "Presenting" };
      switch (obj)
      {
        case NotificationType.IncomingCall:
          Logger.WriteLine($"GUIClient_OnIncomingCall_NewTeams: Call. Oldactivity: [{oldactivity}] NotificationMode: [{Config.MeetingNotificationMode}]");
          // off leaves the light alone, on rings whatever the activity, and onlyIdle rings only
          // outside the ActiveCall activities.
          switch (Config.CallNotificationMode)
          {
            case NotificationMode.off:
              break;
            case NotificationMode.onlyIdle:
              if (!ActiveCall.Contains(oldactivity))
              {
                Logger.WriteLine("GUIClient_OnIncomingCall_NewTeams: Meeting. Notification not blocked.");
                Busylight_Notified();
              }
              else
              {
                Logger.WriteLine("GUIClient_OnIncomingCall_NewTeams: Meeting. Blocked notification.");
              }
              break;
            case NotificationMode.on:
              Busylight_Notified();
              break;
          }
          break;
        case NotificationType.Meeting:
          Logger.WriteLine($"GUIClient_OnIncomingCall_NewTeams: Meeting. Oldactivity: [{oldactivity}] NotificationMode: [{Config.MeetingNotificationMode}]");
          // Meeting alerts use the same three modes, read from the separate meeting setting.
          switch (Config.MeetingNotificationMode)
          {
            case NotificationMode.off:
              break;
            case NotificationMode.onlyIdle:
              if (!ActiveCall.Contains(oldactivity))
              {
                Logger.WriteLine("GUIClient_OnIncomingCall_NewTeams: Meeting. Notification not blocked.");
                Busylight_Notified();
              }
              else
              {
                Logger.WriteLine("GUIClient_OnIncomingCall_NewTeams: Meeting. Blocked notification.");
              }
              break;
            case NotificationMode.on:
              Busylight_Notified();
              break;
          }
          break;
        // None means the alert has ended. Ringing stops, the telephony flag is cleared,
        // missed-call signalling is armed, and a non-telephony resync is posted to the UI thread
        // to restore the presence colour.
        case NotificationType.None:
          Busylight_Notify_Ended();
          IsTelephonyState = false;
          Busylight_MissedCall();
          syncContext.Post((x) => SynchronizeLight(false), null);
          break;
      }
    }

    /// <summary>
    /// Classic incoming-call event from daldebexGUIClient. True rings; false ends the ring and arms
    /// missed-call signalling.
    /// </summary>
    private void GUIClient_OnIncomingCall(bool obj)
    {
      Logger.WriteLine("daldebexGUIClient_OnIncomingCall: Status: (" + obj.ToString() + ")");
      if (obj)
      {
        Busylight_Notified();
      }
      else
      {
        Busylight_Notify_Ended();
        IsTelephonyState = false;
        Busylight_MissedCall();

        // With Teams as the default IM app the light switches to silent ringing. The six-second
        // one-shot endringingTimer later stops it and resyncs, unless a presence change cancels
        // the timer first. Other apps resync at once.
        if (OfficeIMClient.DefaultIMApp == "Teams")
        {
          busyLight.SilentRinging();
          endringingTimer.Start();
        }
        else
        {
          syncContext.Post((x) => SynchronizeLight(false), null);
        }
      }
    }

    private void GUIClient_OnIncomingCallQueueCall(bool obj)
    {
      Logger.WriteLine("DaldebexGUIClient_OnIncomingCallQueueCall: Status: (" + obj.ToString() + ")");
      // CallQueueAlert defaults to 0, so queue calls are ignored unless the value is exactly 1.
      // Unlike normal calls, the end of a queue call does not arm missed-call signalling.
      var value = Registry.GetDwordValue("CallQueueAlert", 0, out _);
      if (value == 1)
      {
        if (obj)
        {
          Busylight_Notified();
        }
        else
        {
          IsTelephonyState = false;
          if (OfficeIMClient.DefaultIMApp == "Teams")
          {
            busyLight.SilentRinging();
            endringingTimer.Start();
          }
          else
          {
            syncContext.Post((x) => SynchronizeLight(false), null);
          }
        }
      }
    }

    private void GUIClient_OnPresenceChanged(PresenceStates obj)
    {
      Logger.WriteLine("GUIClient_OnPresenceChange: new Presence (" + obj.ToString() + ")");
      // Applied only when presence comes from the Teams icon or GUI. The pending end-ringing timer
      // and any ringing are cancelled first, so the new presence replaces the ring display.
      if (config.UseTeamsIconInfo || BusyLightConfig.UseTeamsGUIInfo)
      {
        endringingTimer.Stop();
        busyLight.StopRinging();
        SetBusyLight(obj);
      }
    }

    private void IMClientClient_OnPresenceChange(int presence, string activity)
    {
      Logger.WriteLine("IMClientClient_OnPresenceChange: new Presence (" + presence.ToString() + "): " + activity);

      // Duplicate events are dropped; a change in either the numeric presence or the activity
      // counts. The cache is updated even when the light is not driven from this client.
      if ((presence != oldpresence) || (activity != oldactivity))
      {
        oldpresence = presence;
        oldactivity = activity;

        // Drives the light only in pure client mode. telephonyEvent true lets the update through
        // even while IsTelephonyState is set.
        if (!config.UseTeamsIconInfo && !config.UseMSGraph)
        {
          endringingTimer.Stop();
          busyLight.StopRinging();
          SetBusyLight(presence, false, false, activity, true);
        }
      }
    }



    #endregion

    #region Graph client

    /// <summary>
    /// Catch MS Graph Errors. Severity and errornumber are semi-specified. Not all errors are detected or reported. 
    /// Errornumbers 1: accessrights not granted
    /// </summary>
    /// <param name="severity"></param>
    /// <param name="errornumber"></param>
    /// <param name="message"></param>
    private void MSGraphClient_OnError(int severity, int errornumber, string message)
    {
      // Severity below 1 is fatal unless errornumber is 1 (access rights), which shows its message
      // only once. Severity 1 with errornumber 2 switches the light off. Every other combination
      // is ignored.
      if (severity < 1)
      {
        if (errornumber == 1)
        {
          if (!accessrightboxshown)
          {
            accessrightboxshown = true;
            MessageBox.Show(message);
          }
        }
        else
        {
          //Non-recoverable error
          MessageBox.Show(message, "Busylight for MS Teams - Graph error");
          // The exit runs after the modal error box is dismissed.
          Application.Exit();
        }
      }
      else if (severity == 1)
      {
        if (errornumber == 2)
        {
          busyLight.Off();
        }
      }
    }

    private void MSGraphClient_OnPresenceChanged(string activity, string availability)
    {
      // The values are cached before they are applied, so SynchronizeLight can redraw the same
      // Graph state later, for example after an IM flash or an unlock.
      oldactivity = activity;
      oldavailability = availability;
      SetBusyLight(activity, availability);
    }

    #endregion

    #endregion


    #region Initialize classes

    private void initializeClients()
    {
      // Each Init method checks the configuration itself, so all four are called in every mode.
      // Those not wanted return without starting anything; in Graph mode, for example, the IM
      // client declines.
      InitGraphClientV2();
      InitGUIClientV2();
      InitIMClientV2();
      InitMicClient();
    }

    private void deinitializeClients()
    {
      // Each deInit returns early when its client is null, so with nothing running this only logs.
      deInitIMClient();
      deInitGUIClient();
      deInitGraphClient();
      deInitMicClient();
    }

    private void reinitializeClients()
    {
      // Used after an operation-mode switch. Tearing down first matters because the Init methods
      // skip clients that are already non-null.
      deinitializeClients();
      initializeClients();
    }

    private void InitGraphClientV2()
    {
      Logger.WriteLine("InitGraphClientV2: called");
      // An existing client is kept as it is; to pick up changed settings, reinitializeClients must
      // deinitialize first.
      if (graphClient != null)
      {
        Logger.WriteLine("InitGraphClientV2: already initialized");
        return;
      }

      if (!config.UseMSGraph)
      {
        Logger.WriteLine("InitGraphClientV2: disabled by setting UseMSGraph = " + config.UseMSGraph.ToString());
        return;
      }

      // An empty public-cloud client id shows an error box and ends the application.
      if (string.IsNullOrEmpty(MSGraphClient.PublicCloud_ClientId))
      {
        Logger.WriteLine("InitGraphClientV2: missing ClientID! Check registry. Exiting program");
        MessageBox.Show("Missing ClientID! Check registry. Exiting program.", "Busylight", MessageBoxButtons.OK, MessageBoxIcon.Error);
        Application.Exit();
        return;
      }

      graphClient = new MSGraphClient();

      // The events are static on MSGraphClient, so deInitGraphClient must remove them; otherwise
      // each reinitialization would add another copy of the handlers.
      MSGraphClient.OnError += MSGraphClient_OnError;
      MSGraphClient.OnPresenceChanged += MSGraphClient_OnPresenceChanged;

      // Seeds both the client and isNetworkAvailable, so checkNetwork compares against the same
      // starting state.
      var networkAvailable = Network.CheckNetworkConnectivity();

      graphClient.NetworkAvailable = networkAvailable;
      isNetworkAvailable = networkAvailable;

      // Without a connected device the client is created but not started. When a device appears,
      // busyLight_BusyLightChanged calls startIntegrations, which starts it with the window
      // handle.
      if (busyLight.BusyLightExists)
      {
        graphClient.Start(Handle);
        Logger.WriteLine("InitGraphClientV2: started");
      }
      else
      {
        Logger.WriteLine("InitGraphClientV2: no busylight connected");
      }
    }

    private void deInitGraphClient()
    {
      Logger.WriteLine("deInitGraphClient: called");
      if (graphClient == null)
      {
        Logger.WriteLine("deInitGraphClient: graphclient is null, leaving it");
        return;
      }

      // Handlers are detached before Stop, so this form gets no further events from a client being
      // torn down.
      MSGraphClient.OnError -= MSGraphClient_OnError;
      MSGraphClient.OnPresenceChanged -= MSGraphClient_OnPresenceChanged;

      graphClient.Stop();
      graphClient = null;

      Logger.WriteLine("deInitGraphClient: success");

    }

    private void InitIMClientV2()
    {
      Logger.WriteLine("InitIMClientV2: called");
      if (IMClientClient != null)
      {
        Logger.WriteLine("InitIMClientV2: already initialized");
        return;
      }

      // Skipped when presence comes from the Teams icon, the Teams GUI or Graph; only pure client
      // mode uses OfficeIM.
      if (config.UseTeamsIconInfo)
      {
        Logger.WriteLine("InitIMClientV2: disabled by setting, UseTeamsIconInfo = " + config.UseTeamsIconInfo.ToString());
        return;
      }
      if (BusyLightConfig.UseTeamsGUIInfo)
      {
        Logger.WriteLine("InitIMClientV2: disabled by setting, UseTeamsGUIInfo = " + BusyLightConfig.UseTeamsGUIInfo.ToString());
        return;
      }
      if (config.UseMSGraph)
      {
        Logger.WriteLine("InitIMClientV2: disable by setting UseMSGraph = " + config.UseMSGraph.ToString());
        return;
      }


      // When Teams is not the default IM app and no ignore flag is set, the user must either close
      // the settings dialog or switch to Graph mode from the menu. Closing the dialog without
      // switching ends the application.
      if (!CheckTeamsConfig())
      {
        Logger.WriteLine("InitIMClientV2: Teams config not right, DefaultIMApp = " + OfficeIMClient.DefaultIMApp);
        // Send blocks this method until the settings dialog closes. teamsSettingsForm is non-null only while the
        // dialog is open, which lets tsmiServerSide_Click close it from the menu.
        syncContext.Send((_) =>
        {
          teamsSettingsForm = new frmTeamsSettings();
          teamsSettingsForm.ShowDialog();
          teamsSettingsForm = null;
        }, null);
        // If the dialog was closed by switching to Graph mode, the application keeps running and
        // no IM client is created here.
        if (!BusyLightConfig.UseMSGraph)
          Application.Exit();
        return;
      }

      IMClientClient = new OfficeIMClient();
      // Static event; deInitIMClient detaches it.
      OfficeIMClient.OnPresenceChanged += IMClientClient_OnPresenceChange;

      if (busyLight.BusyLightExists)
      {
        IMClientClient.Start();
        Logger.WriteLine("InitIMClientV2: started");
      }
      else
      {
        Logger.WriteLine("InitIMClientV2: no busylight connected");
      }
    }


    private void deInitIMClient()
    {
      Logger.WriteLine("deInitIMClient: called");
      if (IMClientClient == null)
      {
        Logger.WriteLine("deInitIMClient: IMClient is null, leaving it");
        return;
      }

      OfficeIMClient.OnPresenceChanged -= IMClientClient_OnPresenceChange;

      IMClientClient.Stop();
      IMClientClient = null;

      Logger.WriteLine("deInitIMClient: success");
    }

    private void InitMicClient()
    {
      Logger.WriteLine("IniteMicClient: called");
      // Returns early only when a timer is running; a timer that exists but is stopped is replaced
      // by a new one.
      if (micTimer != null && micTimer.Enabled)
      {
        Logger.WriteLine("IniteMicClient: already initialized");
        return;
      }

      //get config for mic usage
      if (!BusyLightConfig.MicMonitorEnabled)
      {
        Logger.WriteLine("IniteMicClient: disabled by setting, MicMonitorEnabled = " + BusyLightConfig.MicMonitorEnabled.ToString());
        return;
      }

      // System.Timers.Timer raises Elapsed on a thread-pool thread every 1000 ms, so MicTimer_Tick
      // does not run on the UI thread. The SetBusyLight overloads move the work there through
      // Invoke.
      micTimer = new System.Timers.Timer(1000);
      micTimer.Elapsed += MicTimer_Tick;

      if (busyLight.BusyLightExists)
      {
        micTimer.Start();
        Logger.WriteLine("IniteMicClient: started");
      }
      else
      {
        Logger.WriteLine("IniteMicClient: no busylight connected");
      }
    }

    /// <summary>
    /// Resyncs only when the polled state differs from the cached one, so the light is redrawn once
    /// per microphone transition rather than every second. While the microphone is active,
    /// presenceOverruledCheck shows the in-call sequence.
    /// </summary>
    private void MicTimer_Tick(object sender, EventArgs e)
    {
      var mics = MicrophoneHelper.GetMicrophoneState;

      if (Microphone_Status != mics)
      {
        Logger.WriteLine("MicTimer_Tick: Status changed to {0}", mics);
        Microphone_Status = mics;
        SynchronizeLight();

      }
    }

    /// <summary>
    /// Cached microphone state. It is reset to inactive whenever monitoring stops, so a stale
    /// active value cannot hold the in-call display.
    /// </summary>
    private Microphone_Status Microphone_Status = Microphone_Status.inactive;

    private void deInitMicClient()
    {
      Logger.WriteLine("deInitMicClient: called");
      if (micTimer == null)
      {
        Logger.WriteLine("deInitMicClient: MicTimer is null, leaving it");
        return;
      }

      micTimer.Stop();
      micTimer = null;
      // Reset after stopping, so the next SynchronizeLight shows presence instead of the in-call
      // sequence.
      Microphone_Status = Microphone_Status.inactive;
      Logger.WriteLine("deInitMicClient: success");
    }

    private void InitGUIClientV2()
    {
      Logger.WriteLine("InitGUIClientV2: called");
      if (guiClient != null)
      {
        Logger.WriteLine("InitGUIClientV2: already initialized");
        return;
      }

      if (!config.UseGUIClient)
      {
        Logger.WriteLine("InitGUIClientV2: disabled by setting, UseGUIClient = " + config.UseGUIClient.ToString());
        return;
      }

      // Six static events are attached here, and deInitGUIClient detaches the same six.
      guiClient = new daldebexGUIClient();
      daldebexGUIClient.OnPresenceChanged += GUIClient_OnPresenceChanged;
      daldebexGUIClient.OnIncomingCall += GUIClient_OnIncomingCall;
      daldebexGUIClient.OnIncomingCall_NewTeams += GUIClient_OnIncomingCall_NewTeams;
      daldebexGUIClient.OnIncomingCallQueueCall += GUIClient_OnIncomingCallQueueCall;
      daldebexGUIClient.OnIncomingChat += GUIClient_OnIncomingChat;
      daldebexGUIClient.OnIncomingSMS += GUIClient_OnIncomingSMS;

      if (busyLight.BusyLightExists)
      {
        guiClient.Start();
        Logger.WriteLine("InitGUIClientV2: started");
      }
      else
      {
        Logger.WriteLine("InitGUIClientV2: no busylight connected");
      }
    }

    private void deInitGUIClient()
    {
      Logger.WriteLine("deInitGUIClient: called");
      if (guiClient == null)
      {
        Logger.WriteLine("deInitGUIClient: guiclient is null, leaving it");
        return;
      }

      daldebexGUIClient.OnPresenceChanged -= GUIClient_OnPresenceChanged;
      daldebexGUIClient.OnIncomingCall -= GUIClient_OnIncomingCall;
      daldebexGUIClient.OnIncomingCall_NewTeams -= GUIClient_OnIncomingCall_NewTeams;
      daldebexGUIClient.OnIncomingCallQueueCall -= GUIClient_OnIncomingCallQueueCall;
      daldebexGUIClient.OnIncomingChat -= GUIClient_OnIncomingChat;
      daldebexGUIClient.OnIncomingSMS -= GUIClient_OnIncomingSMS;

      guiClient.Stop();
      guiClient = null;

      Logger.WriteLine("deInitGUIClient: success");
    }

    /// <summary>
    /// Stops every client that exists without discarding it, so startIntegrations can restart them.
    /// Used on device removal, on suspend and when the form closes.
    /// </summary>
    private void stopIntegrations()
    {
      Logger.WriteLine("stopIntegrations: stopping workers");
      if (IMClientClient != null)
      {
        // The IM client is stopped through Post, so this method returns before that stop has run;
        // the other clients stop inline.
        syncContext.Post((x) => IMClientClient.Stop(), null);
      }

      if (guiClient != null)
      {
        guiClient.Stop();
      }

      if (graphClient != null)
      {
        graphClient.Stop();
      }

      if (micTimer != null)
    {
        micTimer.Stop();
        Microphone_Status = Microphone_Status.inactive;
    }

      // Forgets the last Graph availability, so a later Graph-mode resync turns the light off
      // until fresh presence arrives.
      oldavailability = "Off";
    }

    private void startIntegrations()
    {
      // Nothing restarts without a device; the next device-change event calls this again.
      if (!busyLight.BusyLightExists)
      {
        Logger.WriteLine("Busylight.startIntegrations: no busylight device connected");
        return;
      }
      Logger.WriteLine("startIntegrations: starting workers");
      if (IMClientClient != null)
      {
        IMClientClient.Start();
      }

      if (guiClient != null)
      {
        guiClient.Start();
      }

      if (graphClient != null)
      {
        // Graph start is posted to the UI thread and receives the window handle.
        syncContext.Post((x) => graphClient.Start(Handle), null);
      }

      if (micTimer != null)
      {
        // The timer object survives stopIntegrations, so it restarts only if monitoring is still
        // enabled in the config.
        if (BusyLightConfig.MicMonitorEnabled)
          micTimer.Start();
      }
    }

    #endregion

    #region Busylight integration layer

    /// <summary>
    /// Decodes the integer presence state from OfficeIM into a string that can be used for switch case on the Busylight
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    private string DecodePresence(int item)
    {
      // Ranges are inclusive and do not overlap: 0–5999 Green, 6000–8999 Red, 9000–11999 DND,
      // 12000–17999 Yellow. Anything else, including negative ids and 18000 or more, stays "Off".
      // For example, 7500 gives "Red" and 15000 gives "Yellow".
      string retVal = "Off";
      if ((item >= 0) && (item <= 5999))
      {
        retVal = "Green";
      }
      else if ((item >= 12000) && (item <= 17999))
      {
        retVal = "Yellow";
      }
      else if ((item >= 6000) && (item <= 8999))
      {
        retVal = "Red";
      }
      else if ((item >= 9000) && (item <= 11999))
      {
        retVal = "DND";
      }

      return retVal;
    }

    /// <summary>
    /// When an override applies, this sets the light itself and returns true, so callers skip
    /// presence mapping. A locked session wins over an active microphone: with both true the light
    /// shows Away.
    /// </summary>
    bool presenceOverruledCheck()
    {
      if (IsSessionLocked)
      {
        busyLight.Away();
        return true;
      }

      if (Microphone_Status == Microphone_Status.active)
      {
        busyLight.BusyInCallSequence();
        return true;
      }
      return false;
    }
    void SetBusyLight(PresenceStates obj)
    {
      // Invoke blocks the calling thread until the UI thread has run the same call, so device
      // writes happen on the UI thread.
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { SetBusyLight(obj); }));
        return;
      }

      if (presenceOverruledCheck())
        return;

      Logger.WriteLine("Setbusylight called [" + obj.ToString() + "]");
      // States not listed here leave the light unchanged.
      switch (obj)
      {
        case PresenceStates.available:
          busyLight.Free();
          break;
        case PresenceStates.away:
        case PresenceStates.idle:
        case PresenceStates.be_right_back:
          busyLight.Away();
          break;
        case PresenceStates.busy:
          busyLight.Busy();
          break;
        case PresenceStates.do_not_disturb:
        case PresenceStates.focusing:
          busyLight.doNotDisturb();
          break;
        case PresenceStates.presenting:
          busyLight.Presenting();
          break;
        case PresenceStates.offline:
          busyLight.Off();
          break;
        case PresenceStates.on_the_phone:
          busyLight.BusyInCallSequence();
          break;
        case PresenceStates.in_a_meeting:
          busyLight.In_A_Meeting();
          break;
      }
    }

    void SetBusyLight(string activity, string availability)
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { SetBusyLight(activity, availability); }));
        return;
      }

      if (presenceOverruledCheck())
        return;

      // Only "Busy" looks at the activity: "InACall" selects the in-call sequence, and any other
      // activity gives plain Busy. For example, ("InAMeeting", "Busy") shows Busy.
      switch (availability)
      {
        case "Offline":
          busyLight.Off();
          break;
        case "Available":
          busyLight.Free();
          break;
        case "Busy":
          if (activity == "InACall")
          {
            busyLight.BusyInCallSequence();
          }
          else
          {
            busyLight.Busy();
          }
          break;
        case "BeRightBack":
        case "Away":
          busyLight.Away();
          break;
        case "DoNotDisturb":
          busyLight.doNotDisturb();
          break;
        case "Off":
          busyLight.Off();
          break;
        // Any availability not listed, null included, falls back to Away.
        default:
          Logger.WriteLine("SetBusylight got unknown Availability: " + availability + " and Activity: " + activity + ". Set Busylight to Yellow");
          busyLight.Away();
          break;
      }
    }

    /// <summary>
    /// Sets the busylight according to the given state, if no telephonyevent occured. Busylight is switched to Off otherwise
    /// </summary>
    /// <param name="presenceid"></param>
    /// <param name="in_a_call"></param>
    /// <param name="telephonyEvent"></param>
    private void SetBusyLight(int presenceid, bool ringingPresence, bool in_a_call, string activity, bool telephonyEvent)
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { SetBusyLight(presenceid, ringingPresence, in_a_call, activity, telephonyEvent); }));
        return;
      }
      // While a call rings or runs, non-telephony updates are dropped so a presence poll cannot
      // overwrite the ring; telephony-driven calls pass through.
      if (!telephonyEvent)
        {
        if (IsTelephonyState)
        {
          return;
        }
        }

      // The override check runs after the telephony guard, so during a ring even a locked session
      // does not change the light through this path.
      if (presenceOverruledCheck())
        return;



      // Activity takes precedence over the numeric presence. Presence 7000 with activity
      // "in-a-meeting" shows the meeting pattern, not Busy.
      switch (activity)
      {
        case "on-the-phone":
          busyLight.BusyInCallSequence();
          return;
        case "in-a-meeting":
          busyLight.In_A_Meeting();
          return;
        case "in-presentation":
          busyLight.Presenting();
          return;
      }


      // Reached only when the activity is none of the three handled above.
      string presence = DecodePresence(presenceid);

      Logger.WriteLine("Setbusylight called [" + presence + "]");
      switch (presence)
      {
        case "Green":
          busyLight.Free();
          break;
        case "Yellow":
          busyLight.Away();
          break;
        case "Red":
          busyLight.Busy();
          break;
        case "DND":
          busyLight.doNotDisturb();
          break;
        case "Off":
          busyLight.Off();
          break;
      }
    }
    #endregion

    #region Handler

    public frmBusylightMain(bool visible)
    {
      _visible = visible;
      // An empty GUILanguage keeps the system UI culture. An invalid culture name makes the
      // CultureInfo constructor throw, which is logged and ignored.
      String setLanguage = Registry.GetStringValue("GUILanguage");
      if (!string.IsNullOrEmpty(setLanguage))
      {
        try
        {
          System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(setLanguage);
        }
        catch (Exception ex)
        {
          Logger.WriteLine("Exception on setting UI Language: " + ex?.ToString());
        }
      }

      // Runs after the culture is set, so the resource lookups inside it use the chosen language.
      InitializeComponent();
      me = this;

      Logger.WriteLine("Busylight for MS Teams Release " + Assembly.GetExecutingAssembly().GetName().Version.ToString(3) + ": Initialization started.");
      Logger.WriteLine("Busylight: Running on " + Registry.WindowsVersion());

      // The device wrapper receives this form. Its BusyLightChanged event drives the menu refresh
      // and starts or stops the integrations.
      busyLight = new BusyLight(this);
      busyLight.BusyLightChanged += busyLight_BusyLightChanged;
      // Static event on BusyLight that reports device hub errors.
      BusyLight.BusylightError += BusyLight_BusylightError;

      // Runs before any client exists, so the first menu reflects whether a device was found
      // during construction.
      SetMenus();

      SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
      SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
      NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;
      NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
      // Read after InitializeComponent has created the controls, by which point WinForms has
      // installed its synchronization context on this thread.
      syncContext = AsyncOperationManager.SynchronizationContext;

      // The timers are created here but started only by the alert handlers.
      initTimers();
    }

    private void initStopIMTimer()
    {
      // One-shot five-second timer that ends an IM flash; Busylight_IM stops and restarts it for
      // each message.
      tmrStopIM = new System.Timers.Timer(5000);
      tmrStopIM.Elapsed += tmrStopIM_Elapsed;
      tmrStopIM.AutoReset = false;
    }
    private void initEndringTimer()
    {
      // One-shot six-second timer that ends silent ringing after a Teams call stops ringing.
      endringingTimer = new System.Timers.Timer(6000);
      endringingTimer.Elapsed += EndringingTimer_Elapsed;
      endringingTimer.AutoReset = false;
    }

    private System.Timers.Timer tmrStopIM = null;
    private System.Timers.Timer endringingTimer = null;
    private System.Timers.Timer micTimer = null;

    private void initTimers()
    {
      initStopIMTimer();
      initEndringTimer();
    }

    private void BusyLight_BusylightError(string obj)
    {
      MessageBox.Show(obj, "Busylight for MS Teams - daldebexHUB Issue", MessageBoxButtons.OK);
    }

    private void frmBusylightMain_Load(object sender, EventArgs e)
    {
      // Clients are created in Load, after the constructor, so the window handle the Graph client
      // receives already exists.
      initializeClients();

      if (!_visible)
      {
        // When started hidden, the form stays off screen and the tray icon's menu is the only
        // interface.
        Hide();
      }
      else
      {
        WindowState = FormWindowState.Normal;
        if (!IsDisposed)
        {
          Show();
        }
      }

      Logger.WriteLine("frmBusylightMain_Load ended.");
    }

    private void frmBusylightMain_Shown(object sender, EventArgs e)
    {
      Logger.WriteLine("frmFonComfortMain_Shown started.");

      if (config.UseMSGraph)
      {
        backgroundWorker1.RunWorkerAsync();
      }
    }

    private void frmBusylightMain_FormClosing(object sender, FormClosingEventArgs e)
    {
      // The device is logged out before the clients stop. ToastNotificationManagerCompat.Uninstall
      // removes the app's toast registration.
      busyLight.Logout();
      backgroundWorker2.CancelAsync();
      ToastNotificationManagerCompat.Uninstall();
      stopIntegrations();
    }

    private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
    {
      // The availability event carries the new state, so no separate connectivity test is needed.
      checkNetwork(e.IsAvailable, "NetworkChange_NetworkAvailabilityChanged");
    }

    private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
    {
      // An address change carries no state, so checkNetwork runs its own connectivity test.
      checkNetwork(null, "NetworkChange_NetworkAddressChanged");
    }

    private void checkNetwork(bool? networkChange = null, [CallerMemberName] string caller = "")
    {
      Logger.WriteLine($"checkNetwork caller: {caller} with value: {networkChange}");

      // Null means the caller did not know the state; Network.CheckNetworkConnectivity supplies
      // it.
      if (networkChange == null)
      {
        networkChange = Network.CheckNetworkConnectivity();
        Logger.WriteLine($"checkNetwork check connectivity resulted in: {networkChange}");
      }

      // Only a real change is logged and forwarded; repeated events with the same state do
      // nothing.
      if (networkChange != isNetworkAvailable)
      {
        Logger.WriteLine("Network status changed to " + (networkChange.Value ? "available" : "unavailable"));

        isNetworkAvailable = networkChange.Value;

        if (graphClient != null)
          graphClient.NetworkAvailable = isNetworkAvailable;
      }
    }

    private void busyLight_BusyLightChanged(object sender, EventArgs e)
    {
      // Menus are rebuilt first, since the number of devices and their abilities decide which
      // entries are shown.
      SetMenus();
      Logger.WriteLine("busyLight_BusyLightChanged: synchronizing Busylight");
      // The telephony resync (true) clears IsTelephonyState, so a ring interrupted by unplugging
      // does not block presence on the next device.
      syncContext.Post((x) => SynchronizeLight(true), null);

      if (busyLight.BusyLightExists)
      {
        Logger.WriteLine("busyLight_BusyLightChanged: device connected");
        startIntegrations();
      }
      else
      {
        Logger.WriteLine("busyLight_BusyLightChanged: device disconnected");
        stopIntegrations();
      }

    }

    private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
    {
      if (InvokeRequired)
      {
        // SystemEvents can raise this event off the UI thread; Invoke reruns the handler on the UI
        // thread.
        Invoke(new MethodInvoker(() => { SystemEvents_PowerModeChanged(sender, e); }));
        return;
      }

      Logger.WriteLine("SystemEvents_PowerModeChanged called. New mode: " + e.Mode.ToString());
      // Suspend stops the clients and darkens the light. Resume restarts the clients and posts a
      // resync.
      if (e.Mode == PowerModes.Suspend)
      {
        stopIntegrations();
        busyLight.Off();
      }
      else if (e.Mode == PowerModes.Resume)
      {
        startIntegrations();
        syncContext.Post((x) => SynchronizeLight(), null);
      }

    }

    private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
    {
      Logger.WriteLine("SystemEvents_SessionSwitch called. Reason: " + e.Reason.ToString());
      // Lock and unlock are tracked only when AwayOnLockedScreen is on; any other switch reason
      // changes nothing.
      if (config.AwayOnLockedScreen)
      {
        if (e.Reason == SessionSwitchReason.SessionLock)
        {
          // The flag makes presenceOverruledCheck keep the light at Away for every presence update
          // while the session is locked.
          IsSessionLocked = true;
          busyLight.Away();
        }
        else if (e.Reason == SessionSwitchReason.SessionUnlock)
        {
          IsSessionLocked = false;
          // Unlock clears the override and redraws the light from the current presence source.
          syncContext.Post((x) => SynchronizeLight(), null);
        }
      }
      else
      {
        Logger.WriteLine("SystemEvents_SessionSwitch: AwayOnLockedScreen feature disabled");
      }
    }

    /// <summary>
    /// Runs on a thread-pool thread five seconds after the last IM; the resync is posted to the UI
    /// thread.
    /// </summary>
    private void tmrStopIM_Elapsed(object sender, ElapsedEventArgs e)
    {
      Logger.WriteLine("tmrStopIM_Elapsed called: ");
      tmrStopIM.Stop();
      busyLight.StopIM();
      syncContext.Post((x) => SynchronizeLight(), null);
    }

    /// <summary>
    /// Static because HookManager's event is static; it reaches the form through me. Only the first
    /// mouse move after an alert does anything, because clearing MissedSignalling also removes this
    /// handler.
    /// </summary>
    static void HookManager_MouseMove(object sender, MouseEventArgs e)
    {
      if (me.MissedSignalling)
      {
        me.MissedSignalling = false;
        // While an IM flash is still timed, its own timer resyncs when it fires, so the resync is
        // skipped here.
        if (!me.tmrStopIM.Enabled)
        {
          Logger.WriteLine("HookManager_MouseMove: Synchronizing Busylight");
          syncContext.Post((x) => me.SynchronizeLight(), null);
        }
      }
    }

    private void EndringingTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      Logger.WriteLine("EndringingTimer_Elapsed.");
      endringingTimer.Stop();
      // Ends the silent ringing started by the call-ended handlers, then posts a non-telephony
      // resync.
      busyLight.StopRinging();

      syncContext.Post((x) => SynchronizeLight(false), null);

    }
    /// <summary>
    /// Picks the presence source by mode: Graph first, then OfficeIM in pure client mode, then the
    /// GUI client. With telephonyevent true the redraw may replace ringing and clears
    /// IsTelephonyState. With false, an active ring stays on the OfficeIM path because its
    /// SetBusyLight call drops the update.
    /// </summary>
    private void SynchronizeLight(bool telephonyevent)
    {
      if (config.UseMSGraph)
      {
        if (telephonyevent)
          IsTelephonyState = false;
        // In Graph mode the cached activity and availability are applied again; the string
        // overload has no telephony guard.
        SetBusyLight(oldactivity, oldavailability);
      }
      else if (!config.UseTeamsIconInfo && !BusyLightConfig.UseTeamsGUIInfo)
      {
        try
        {
          // Queries the IM client directly. A null client or a failing query ends up in the catch
          // and leaves the light unchanged.
          Tuple<int, string> TeamsIMClientPresence = IMClientClient.GetCurrentPresenceStatus();
          SetBusyLight(TeamsIMClientPresence.Item1, false, false, TeamsIMClientPresence.Item2, telephonyevent);
          if (telephonyevent)
            IsTelephonyState = false;
        }
        catch (Exception ex)
        {
          Logger.WriteLine(": SynchronizeLight: Exception: " + ex?.ToString());
        }
      }
      else if (guiClient != null)
      {
        var GUIClientClientPresence = guiClient.GetPresenceState();
        // A null state from the GUI client leaves the light unchanged.
        if (GUIClientClientPresence != null)
        {
          SetBusyLight(GUIClientClientPresence.Value);
        }
      }
      else
      {
        Logger.WriteLine("SynchronizeLight: no source active");
      }
    }

    /// <summary>
    /// Shorthand for the plain resync, which never clears the telephony flag.
    /// </summary>
    private void SynchronizeLight()
    {
      SynchronizeLight(false);
    }

    private void Busylight_MissedCall()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { Busylight_MissedCall(); }));
        return;
      }

      // MissedCallNotification defaults to 1, so signalling is armed unless the stored value is
      // something else.
      var value = Registry.GetDwordValue("MissedCallNotification", 1, out _);
      if (value == 1)
      {
        Logger.WriteLine("Busylight_MissedCall called, MissedCallNotification enabled.");
        MissedSignalling = true;
      }
      // Cleared and, in pure client mode, refreshed from the IM client, so the next onlyIdle check
      // in the NewTeams handler sees the current activity rather than the call's.
      oldactivity = string.Empty;
      if (!config.UseTeamsIconInfo && !BusyLightConfig.UseTeamsGUIInfo && !config.UseMSGraph)
      {
        Tuple<int, string> TeamsIMClientPresence = IMClientClient.GetCurrentPresenceStatus();
        oldactivity = TeamsIMClientPresence.Item2;
      }
    }

    private void Busylight_SMSCommand()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { Busylight_SMSCommand(); }));
        return;
      }

      // Teams_SMS_Enabled defaults to 0, so SMS alerts stay off unless the value is set above
      // zero.
      bool smsEnabled = Registry.GetDwordValue("Teams_SMS_Enabled", 0) > 0;
      if (smsEnabled)
      {
        TextSignalling = true;
        busyLight.SMSTextMessage(IsMuteAlertsOnAwayActive);
      }

    }

    private void Busylight_IM()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { Busylight_IM(); }));
        return;
      }


      // After a chat message, any value above zero arms the missed signal.
      var value = Registry.GetDwordValue("MissedCallNotification", 1);
      if (value > 0)
      {
        Logger.WriteLine("Busylight_IM called, MissedCallNotification enabled.");
        MissedSignalling = true;
      }

      // Stop followed by Start restarts the five-second window, so a burst of messages keeps the
      // flash on until five seconds after the last one.
      tmrStopIM.Stop();
      busyLight.NewIM(IsMuteAlertsOnAwayActive);
      tmrStopIM.Start();
      Logger.WriteLine("Busylight_IM called, IM timer started.");

    }

    private void Busylight_Notified_Meeting()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { Busylight_Notified_Meeting(); }));
        return;
      }

      Logger.WriteLine("Notified Meeting -> Set BL to Ringing");
      IsTelephonyState = true;
      busyLight.Ringing(IsMuteAlertsOnAwayActive);
    }

    private void Busylight_Notified()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { Busylight_Notified(); }));
        return;
      }

      Logger.WriteLine("Notified -> Set BL to Ringing");
      // The flag is set before ringing starts, so the integer SetBusyLight overload ignores
      // non-telephony presence until the ring ends.
      IsTelephonyState = true;
      busyLight.Ringing(IsMuteAlertsOnAwayActive);
    }

    private void Busylight_Notify_Ended()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { Busylight_Notify_Ended(); }));
        return;
      }

      Logger.WriteLine("NotifiedEnded -> Stop BL Ringing");
      // Clearing the flag lets presence updates apply again.
      IsTelephonyState = false;
      busyLight.EndRinging();
    }

    private void Busylight_InACall()
    {
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { Busylight_InACall(); }));
        return;
      }

      Logger.WriteLine("Call accepted -> Set BL to In-A-Call");
      // Marks telephony state, so presence polls do not replace the in-call display.
      IsTelephonyState = true;
      busyLight.BusyInCallSequence();
    }

    #endregion

    #region GUI

    private void SetMenus(bool test = false)
    {
      // May be called from any thread; the work is moved to the UI thread.
      if (InvokeRequired)
      {
        Invoke(new MethodInvoker(() => { SetMenus(test); }));
        return;
      }

      Logger.WriteLine("Busylight SetMenus called");
      // The operation-mode marks are set even when no device is present.
      SetOperationModeChecked();
      // test true shows the full menu without a device; button2 uses it.
      if (test || busyLight.BusyLightExists)
      {
        //colour settings
        tsmiColours.Visible = BusyLightConfig.ColoursMenuVisible;
        tsmiSound.Visible = BusyLightConfig.SoundMenuVisible;

        //general colour settings
        tsmiBusyInACall.Visible = true;
        tsmiMeeting.Visible = true;
        tsmiResetLight.Visible = true;

        //sound is supported since v1.7
        if (busyLight.IsSoundSupported)
        {
          tsmiSound.Visible = true;
        }
        else
        {
          tsmiSound.Visible = false;
        }

        //notifications
        tsmiNotifications.Visible = true;
        tsmiMissedCall.Visible = true;

        // The device menus are built before the check-mark calls because SetVolumeChecked and
        // SetBrightnessChecked walk the strips built here.
        InitializeBrightness();
        InitializeVolume();

        SetDoNotDisturbColorChecked();
        SetBrightnessChecked();
        SetMeetingColorChecked();
        SetBusyOnCallColorChecked();
        SetSoundChecked();
        SetVolumeChecked();
        SetMCNChecked();
        SetIMChecked();
        SetCallQueueAlertChecked();
        SetMuteOnAwayChecked();
        SetMicMonitoringChecked();

        SetIncomingCallNotificationChecked();
        SetIncomingMeetingNotificationChecked(Config.MeetingNotificationMode);

        // Logout is visible only in Graph mode.
        tsmiLogout.Visible = BusyLightConfig.UseMSGraph;

        tsmiOperationalMode.Visible = BusyLightConfig.OperationModeMenuVisible;

        tsmiInACall.Visible = BusyLightConfig.InACallMenuVisible;

        // Assigned last, so the config flag overrides the true value set earlier in this block.
        tsmiNotifications.Visible = BusyLightConfig.NotificationsMenuVisible;

      }
      else
      {
        // Without a device, the top-level menu keeps only About and Exit.
        tsmiNotifications.Visible = false;
        tsmiSound.Visible = false;
        tsmiColours.Visible = false;
        tsmiResetLight.Visible = false;
        tsmiOperationalMode.Visible = false;
        tsmiInACall.Visible = false;
        tsmiLogout.Visible = false;
      }
    }

    private void SetMuteOnAwayChecked()
    {
      // When the read reports the value as tenanted, the item is disabled.
      int value = Registry.GetDwordValue("MuteOnAway", 0, out bool istenanted);

      tsmiMuteOnAway.Checked = value > 0;
      tsmiMuteOnAway.Enabled = !istenanted;
    }

    private void SetOperationModeChecked()
    {
      bool IsGraphmode = config.UseMSGraph;
      tsmiClientSide.Checked = !IsGraphmode;
      tsmiServerSide.Checked = IsGraphmode;

      tsmiLogout.Visible = IsGraphmode;
    }

    private void SetSoundChecked()
    {
      // SoundClip defaults to 1 and is cast straight to BusylightSoundClip; a value that matches
      // no listed clip leaves every item unchecked.
      var value = Registry.GetDwordValue("SoundClip", 1, out bool istenanted);

      Busylight.BusylightSoundClip SoundClip = (Busylight.BusylightSoundClip)value;

      //sounds
      tsmiOpenOffice.Checked = (SoundClip == BusylightSoundClip.OpenOffice);
      tsmiQuiet.Checked = (SoundClip == BusylightSoundClip.Quiet);
      tsmiFunky.Checked = (SoundClip == BusylightSoundClip.Funky);
      tsmiFairytale.Checked = (SoundClip == BusylightSoundClip.Fairytale);
      tsmiDaldebexTrain.Checked = (SoundClip == BusylightSoundClip.DaldebexTrain);
      tsmiTelephoneNordic.Checked = (SoundClip == BusylightSoundClip.TelephoneNordic);
      tsmiTelephoneOriginal.Checked = (SoundClip == BusylightSoundClip.TelephoneOriginal);
      tsmiTelephonePickMeUp.Checked = (SoundClip == BusylightSoundClip.TelephonePickMeUp);

      tsmiOpenOffice.Enabled = !istenanted;
      tsmiQuiet.Enabled = !istenanted;
      tsmiFunky.Enabled = !istenanted;
      tsmiFairytale.Enabled = !istenanted;
      tsmiDaldebexTrain.Enabled = !istenanted;
      tsmiTelephoneNordic.Enabled = !istenanted;
      tsmiTelephoneOriginal.Enabled = !istenanted;
      tsmiTelephonePickMeUp.Enabled = !istenanted;
    }

    /// <summary>
    /// Saves the various Volume settings. All 5 Steps are saved as integer values - allow of easy customization if required.
    /// </summary>
    /// <param name="volume"></param>
    /// <param name="playSound">if set to <c>true</c> [play sound].</param>
    private void SetVolume(int volume, bool playSound, string serialno)
    {
      // ShowDropDown reopens the sound and volume submenus after the click.
      tsmiAVvolume.ShowDropDown();
      tsmiSound.ShowDropDown();

      // A null or empty serial sets the default volume; single-device items carry no Tag. A serial
      // from a per-device item sets only that device.
      if (string.IsNullOrEmpty(serialno))
      {
        // The percentage is cast straight to BusylightVolume, so callers pass the numeric value of
        // the wanted member: 100, 75, 50, 25 or 0.
        Config.SetDefaultVolume((BusylightVolume)volume);
      }
      else
      {
        Config.SetDeviceVolume(serialno, (BusylightVolume)volume);
      }

      // Among the handlers, only the 0 % item passes playSound false.
      busyLight.SetSoundCheck(playSound, serialno, false);
    }

    private void SetMissedCallNotification(bool activated)
    {
      // Stores the value, then refreshes both check marks from the registry.
      Registry.SetDwordValue("MissedCallNotification", activated ? 1 : 0);
      SetMCNChecked();
    }

    private void SetMCNChecked()
    {
      var value = Registry.GetDwordValue("MissedCallNotification", 1, out bool istenanted) == 1;
      tsmiNotificationOn.Checked = value;
      tsmiNotificationOff.Checked = !value;

      tsmiNotificationOn.Enabled = !istenanted;
      tsmiNotificationOff.Enabled = !istenanted;
    }

    private void SetBusyInCallColor(string busyInCallColor)
    {
      Registry.SetStringValue("BusyInACallColor", busyInCallColor);
    }

    private void SetBusyOnCallColorChecked()
    {
      // Defaults to "Pulse". Any stored value other than "Pulse" or "Yellow" checks Red.
      string value = Registry.GetStringValue("BusyInACallColor", "Pulse", out bool istenanted);

      if (value.Equals("Pulse"))
      {
        tsmiBiCPulse.Checked = true;
        tsmiBiCRed.Checked = false;
        tsmiBiCYellow.Checked = false;
      }
      else
      {
        if (value.Equals("Yellow"))
        {
          tsmiBiCPulse.Checked = false;
          tsmiBiCRed.Checked = false;
          tsmiBiCYellow.Checked = true;
        }
        else
        {
          tsmiBiCPulse.Checked = false;
          tsmiBiCRed.Checked = true;
          tsmiBiCYellow.Checked = false;
        }
      }

      tsmiBiCPulse.Enabled = !istenanted;
      tsmiBiCRed.Enabled = !istenanted;
      tsmiBiCYellow.Enabled = !istenanted;
    }

    private void SetIn_A_MeetingColor(string MeetingBehavior)
    {
      Registry.SetStringValue("In_A_Meeting", MeetingBehavior);
    }

    private void SetMeetingColorChecked()
    {
      // Defaults to "Pulse"; any other value checks Solid.
      string value = Registry.GetStringValue("In_A_Meeting", "Pulse", out bool istenanted);

      if (value.Equals("Pulse"))
      {
        tsmiMeetingPulse.Checked = true;
        tsmiMeetingSolid.Checked = false;
      }
      else
      {
        tsmiMeetingPulse.Checked = false;
        tsmiMeetingSolid.Checked = true;
      }

      tsmiMeetingPulse.Enabled = !istenanted;
      tsmiMeetingSolid.Enabled = !istenanted;
    }

    private void SetDoNotDisturbColor(int red, int blue, int green)
    {
      // The parameter order is red, blue, green, and both click handlers pass their defaults in
      // that order.
      Registry.SetDwordValue("DoNotDisturb", "Red", red);
      Registry.SetDwordValue("DoNotDisturb", "Blue", blue);
      Registry.SetDwordValue("DoNotDisturb", "Green", green);
    }

    private void SetDoNotDisturbColorChecked()
    {
      var red = Registry.GetDwordValue("DoNotDisturb", "Red", BusylightDefaults.default_dnd_red_red, out bool redtenanted);
      var green = Registry.GetDwordValue("DoNotDisturb", "Green", BusylightDefaults.default_dnd_red_green, out bool greentenanted);
      var blue = Registry.GetDwordValue("DoNotDisturb", "Blue", BusylightDefaults.default_dnd_red_blue, out bool bluetenanted);

      // Red is checked only when all three channels equal the red defaults. Any other triple,
      // custom ones included, checks Purple.
      if (blue == BusylightDefaults.default_dnd_red_blue && red == BusylightDefaults.default_dnd_red_red &&
          green == BusylightDefaults.default_dnd_red_green)
      {
        tsmiDnDPurple.Checked = false;
        tsmiDnDRed.Checked = true;
      }
      else
      {
        tsmiDnDPurple.Checked = true;
        tsmiDnDRed.Checked = false;
      }

      // A single tenanted channel is enough to disable both items.
      bool istenanted = redtenanted || greentenanted || bluetenanted;

      tsmiDnDPurple.Enabled = !istenanted;
      tsmiDnDRed.Enabled = !istenanted;
    }

    private void InitializeVolume()
    {
      // With several modern devices, the volume submenu becomes one entry per device; otherwise
      // the single designer strip is attached again.
      if (busyLight.MultipleModernDevicesConnected)
      {
        // Item1 is the display text and Item2 the serial, which is stored in each Tag.
        List<Tuple<string, string>> devicelist = busyLight.BusylightDeviceNames;
        cmsVolumeSelect = new System.Windows.Forms.ContextMenuStrip();
        cmsVolumeSelect.Items.Clear();

        ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBusylightMain));

        foreach (var device in devicelist)
        {
          ContextMenuStrip cmsDeviceSelect = new ContextMenuStrip();
          // Each device strip gets the shared closing handler, so KeepMenuOpen applies to it too.
          cmsDeviceSelect.Closing += new ToolStripDropDownClosingEventHandler(cmsMenu_Closing);

          ToolStripMenuItem tsmiVol100a = new ToolStripMenuItem();
          ToolStripMenuItem tsmiVol075a = new ToolStripMenuItem();
          ToolStripMenuItem tsmiVol050a = new ToolStripMenuItem();
          ToolStripMenuItem tsmiVol025a = new ToolStripMenuItem();
          ToolStripMenuItem tsmiVol000a = new ToolStripMenuItem();

          tsmiVol100a.Tag = device.Item2;
          tsmiVol075a.Tag = device.Item2;
          tsmiVol050a.Tag = device.Item2;
          tsmiVol025a.Tag = device.Item2;
          tsmiVol000a.Tag = device.Item2;


          // The single-device captions are reused so SetVolumeChecked can recognise each level by
          // its text.
          tsmiVol100a.Text = resources.GetString("tsmiVol100.Text");
          tsmiVol075a.Text = resources.GetString("tsmiVol075.Text");
          tsmiVol050a.Text = resources.GetString("tsmiVol050.Text");
          tsmiVol025a.Text = resources.GetString("tsmiVol025.Text");
          tsmiVol000a.Text = resources.GetString("tsmiVol000.Text");

          tsmiVol100a.Name = "tsmiVolumeItem100" + device.Item2;
          tsmiVol075a.Name = "tsmiVolumeItem075" + device.Item2;
          tsmiVol050a.Name = "tsmiVolumeItem050" + device.Item2;
          tsmiVol025a.Name = "tsmiVolumeItem025" + device.Item2;
          tsmiVol000a.Name = "tsmiVolumeItem000" + device.Item2;

          // Shares the single-device click handlers, which read the serial from Tag.
          tsmiVol100a.Click += tsmiVol100_Click;
          tsmiVol075a.Click += tsmiVol075_Click;
          tsmiVol050a.Click += tsmiVol050_Click;
          tsmiVol025a.Click += tsmiVol025_Click;
          tsmiVol000a.Click += tsmiVol000_Click;

          cmsDeviceSelect.Items.AddRange(new ToolStripItem[] {tsmiVol100a,
                                                        tsmiVol075a,
                                                        tsmiVol050a,
                                                        tsmiVol025a,
                                                        tsmiVol000a});

          ToolStripMenuItem tsmiDeviceSelect = new ToolStripMenuItem();
          tsmiDeviceSelect.Tag = device.Item2;
          tsmiDeviceSelect.Text = device.Item1;
          tsmiDeviceSelect.DropDown = cmsDeviceSelect;
          cmsDeviceSelect.OwnerItem = tsmiDeviceSelect;
          cmsVolumeSelect.Items.Add(tsmiDeviceSelect);
        }
        // Every call builds a new strip that replaces the previous one.
        tsmiAVvolume.DropDown = cmsVolumeSelect;
        cmsVolumeSelect.OwnerItem = this.tsmiAVvolume;


      }
      else
      {
        tsmiAVvolume.DropDown = this.cmsVolume;
      }
    }

    private void InitializeBrightness()
    {
      // Same structure as InitializeVolume, with four brightness levels.
      if (busyLight.MultipleModernDevicesConnected)
      {
        List<Tuple<string, string>> devicelist = busyLight.BusylightDeviceNames;
        cmsBrightnessSelect = new System.Windows.Forms.ContextMenuStrip();
        cmsBrightnessSelect.Items.Clear();

        ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBusylightMain));

        foreach (var device in devicelist)
        {
          ContextMenuStrip cmsDeviceSelect = new ContextMenuStrip();
          cmsDeviceSelect.Closing += new ToolStripDropDownClosingEventHandler(cmsMenu_Closing);

          ToolStripMenuItem tsmiBrightnessHigha = new ToolStripMenuItem();
          ToolStripMenuItem tsmiBrightnessNormala = new ToolStripMenuItem();
          ToolStripMenuItem tsmiBrightnessLowa = new ToolStripMenuItem();
          ToolStripMenuItem tsmiBrightnessExtraLowa = new ToolStripMenuItem();

          tsmiBrightnessHigha.Tag = device.Item2;
          tsmiBrightnessNormala.Tag = device.Item2;
          tsmiBrightnessLowa.Tag = device.Item2;
          tsmiBrightnessExtraLowa.Tag = device.Item2;


          tsmiBrightnessHigha.Text = resources.GetString("tsmiBrightnessHigh.Text");
          tsmiBrightnessNormala.Text = resources.GetString("tsmiBrightnessNormal.Text");
          tsmiBrightnessLowa.Text = resources.GetString("tsmiBrightnessLow.Text");
          tsmiBrightnessExtraLowa.Text = resources.GetString("tsmiBrightnessExtraLow.Text");

          tsmiBrightnessHigha.Name = "tsmiBrightnessItemHigh" + device.Item2;
          tsmiBrightnessNormala.Name = "tsmiBrightnessItemNormal" + device.Item2;
          tsmiBrightnessLowa.Name = "tsmiBrightnessItemLow" + device.Item2;
          tsmiBrightnessExtraLowa.Name = "tsmiBrightnessItemExtraLow" + device.Item2;

          tsmiBrightnessHigha.Click += tsmiBrightnessHigh_Click;
          tsmiBrightnessNormala.Click += tsmiBrightnessNormal_Click;
          tsmiBrightnessLowa.Click += tsmiBrightnessLow_Click;
          tsmiBrightnessExtraLowa.Click += tsmiBrightnessExtraLow_Click;

          cmsDeviceSelect.Items.AddRange(new ToolStripItem[] {tsmiBrightnessHigha,
                                                        tsmiBrightnessNormala,
                                                        tsmiBrightnessLowa,
                                                        tsmiBrightnessExtraLowa});

          ToolStripMenuItem tsmiDeviceSelect = new ToolStripMenuItem();
          tsmiDeviceSelect.Tag = device.Item2;
          tsmiDeviceSelect.Text = device.Item1;
          tsmiDeviceSelect.DropDown = cmsDeviceSelect;
          cmsDeviceSelect.OwnerItem = tsmiDeviceSelect;
          cmsBrightnessSelect.Items.Add(tsmiDeviceSelect);
        }
        tsmiBrightness.DropDown = cmsBrightnessSelect;
        cmsBrightnessSelect.OwnerItem = this.tsmiBrightness;


      }
      else
      {
        tsmiBrightness.DropDown = this.cmsBrightness;
      }
    }


    private void SetVolumeChecked()
    {
      // The default volume also serves as the fallback for devices that have no value of their
      // own.
      var v = Config.GetDefaultVolume(out bool istenanted);

      if (busyLight.MultipleModernDevicesConnected)
      {
        ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBusylightMain));

        // Items are matched by exact type, and levels by their localized caption, so the captions
        // must match those set in InitializeVolume.
        foreach (var x in cmsVolumeSelect.Items)
        {
          if (x.GetType() == typeof(ToolStripMenuItem))
          {
            ToolStripMenuItem tsmiV = (ToolStripMenuItem)x;

            Debug.WriteLine($"control: {tsmiV.Text} tag: {tsmiV.Tag}");

            BusylightVolume devicevolume = v;

            // An empty or missing Tag keeps the default. A serial reads the per-device value, with
            // the default as fallback, and updates the tenanted flag.
            if (!string.IsNullOrEmpty((string)tsmiV.Tag))
            {
              devicevolume = Config.GetDeviceVolume((string)tsmiV.Tag, v, out istenanted);
            }

            foreach (var y in tsmiV.DropDownItems)
            {
              ToolStripMenuItem setting = (ToolStripMenuItem)y;
              setting.Enabled = !istenanted;

              if (setting.Text == resources.GetString("tsmiVol100.Text"))
                setting.Checked = (devicevolume == BusylightVolume.OneHundredPercent);

              if (setting.Text == resources.GetString("tsmiVol075.Text"))
                setting.Checked = (devicevolume == BusylightVolume.SeventyFivePercent);

              if (setting.Text == resources.GetString("tsmiVol050.Text"))
                setting.Checked = (devicevolume == BusylightVolume.FiftyPercent);

              if (setting.Text == resources.GetString("tsmiVol025.Text"))
                setting.Checked = (devicevolume == BusylightVolume.TwentyFivePercent);

              if (setting.Text == resources.GetString("tsmiVol000.Text"))
                setting.Checked = (devicevolume == BusylightVolume.Zero);


            }

          }
        }
      }
      else
      {
        tsmiVol100.Checked = (v == Busylight.BusylightVolume.OneHundredPercent);
        tsmiVol075.Checked = (v == Busylight.BusylightVolume.SeventyFivePercent);
        tsmiVol050.Checked = (v == Busylight.BusylightVolume.FiftyPercent);
        tsmiVol025.Checked = (v == Busylight.BusylightVolume.TwentyFivePercent);
        tsmiVol000.Checked = (v == Busylight.BusylightVolume.Zero);

        tsmiVol100.Enabled = !istenanted;
        tsmiVol075.Enabled = !istenanted;
        tsmiVol050.Enabled = !istenanted;
        tsmiVol025.Enabled = !istenanted;
        tsmiVol000.Enabled = !istenanted;
      }
    }

    private void SetBrightnessChecked()
    {
      var v = Config.GetDefaultBrightness(out bool istenanted);

      if (busyLight.MultipleModernDevicesConnected)
      {
        ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBusylightMain));

        foreach (var x in cmsBrightnessSelect.Items)
        {
          if (x.GetType() == typeof(ToolStripMenuItem))
          {
            ToolStripMenuItem tsmiV = (ToolStripMenuItem)x;

            Debug.WriteLine($"control: {tsmiV.Text} tag: {tsmiV.Tag}");

            BusylightBrightness devicevalue = v;

            if (!string.IsNullOrEmpty((string)tsmiV.Tag))
            {
              devicevalue = Config.GetDeviceBrightness((string)tsmiV.Tag, v, out istenanted);
            }

            foreach (var y in tsmiV.DropDownItems)
            {
              ToolStripMenuItem setting = (ToolStripMenuItem)y;
              setting.Enabled = !istenanted;

              if (setting.Text == resources.GetString("tsmiBrightnessHigh.Text"))
                setting.Checked = (devicevalue == BusylightBrightness.High);

              if (setting.Text == resources.GetString("tsmiBrightnessNormal.Text"))
                setting.Checked = (devicevalue == BusylightBrightness.Normal);

              if (setting.Text == resources.GetString("tsmiBrightnessLow.Text"))
                setting.Checked = (devicevalue == BusylightBrightness.Low);

              if (setting.Text == resources.GetString("tsmiBrightnessExtraLow.Text"))
                setting.Checked = (devicevalue == BusylightBrightness.ExtraLow);
            }

          }
        }
      }
      else
      {
        // The single-device branch reads the device's selectedBrightness rather than the stored
        // default; only the tenanted flag comes from the config.
        tsmiBrightnessHigh.Checked = (busyLight.selectedBrightness == BusylightBrightness.High);
        tsmiBrightnessNormal.Checked = (busyLight.selectedBrightness == BusylightBrightness.Normal);
        tsmiBrightnessLow.Checked = (busyLight.selectedBrightness == BusylightBrightness.Low);
        tsmiBrightnessExtraLow.Checked = (busyLight.selectedBrightness == BusylightBrightness.ExtraLow);

        tsmiBrightnessHigh.Enabled = !istenanted;
        tsmiBrightnessNormal.Enabled = !istenanted;
        tsmiBrightnessLow.Enabled = !istenanted;
        tsmiBrightnessExtraLow.Enabled = !istenanted;

      }
    }

    private void Setbrightness(BusylightBrightness brightness, string serialno)
    {
      // Follows the same default-versus-device rule as SetVolume.
      if (string.IsNullOrEmpty(serialno))
      {
        Config.SetDefaultBrightness(brightness);
      }
      else
      {
        Config.SetDeviceBrightness(serialno, brightness);
      }


      // Applies the new brightness, refreshes the marks, then resyncs so the current colour is
      // redrawn at the new level.
      busyLight.SetBrightness();

      SetBrightnessChecked();

      SynchronizeLight();

    }
    private void SetIMAlert(bool activated, bool playSound)
    {
      // Off writes 0 to both values, Flash writes 1 and 0, and Flash and Sound writes 1 and 1.
      Registry.SetDwordValue("IMAlert", activated ? 1 : 0);
      Registry.SetDwordValue("IMAlertWithSound", playSound ? 1 : 0);
      SetIMChecked();
    }
    private void SetIMChecked()
    {
      // Both values default to 1. With IMAlert at 1, the sound value chooses between the two flash
      // items; any other IMAlert value checks Off. Only IMAlert's tenanted flag decides Enabled.
      var value = Registry.GetDwordValue("IMAlert", 1, out bool istenantedAlert) == 1;
      var sound = Registry.GetDwordValue("IMAlertWithSound", 1, out bool istenantedWithSound) == 1;

      if (value)
      {
        tsmiIMFlashAndSound.Checked = sound;
        tsmiIMFlash.Checked = !sound;
        tsmiIMOff.Checked = false;
      }
      else
      {
        tsmiIMFlashAndSound.Checked = false;
        tsmiIMFlash.Checked = false;
        tsmiIMOff.Checked = true;
      }

      tsmiIMFlashAndSound.Enabled = !istenantedAlert;
      tsmiIMFlash.Enabled = !istenantedAlert;
      tsmiIMOff.Enabled = !istenantedAlert;

    }
    private void SetCallQueueAlert(bool activated)
    {
      Registry.SetDwordValue("CallQueueAlert", activated ? 1 : 0);
      SetCallQueueAlertChecked();
    }
    private void SetCallQueueAlertChecked()
    {
      // Checked only when the value is exactly 1, the same test the call-queue handler uses.
      var value = Registry.GetDwordValue("CallQueueAlert", 0, out bool istenanted) == 1;
      tsmiAlertCallQueue.Checked = value;
      tsmiAlertCallQueue.Enabled = !istenanted;
    }
    #region Missed call signal

    private void SetMicMonitoring(bool activated)
    {
      // The static config is written first because SetMicTimer and SetMicMonitoringChecked both
      // read it.
      BusyLightConfig.MicMonitorEnabled = activated;
      SetMicTimer();
      SetMicMonitoringChecked();
    }


    private void SetMicTimer()
    {
      // Enabling restarts an existing timer or creates one. Disabling stops and discards the timer
      // and resyncs, so a microphone in-call override is lifted.
      if (BusyLightConfig.MicMonitorEnabled)
      {
        if (micTimer == null)
        {
          InitMicClient();
        }
        else
        {
          micTimer.Start();
        }
      }
      else
      {
        micTimer?.Stop();
        deInitMicClient();
        SynchronizeLight();
      }
    }


    private void SetMicMonitoringChecked()
    {
      tsmiInACallOn.Checked = BusyLightConfig.MicMonitorEnabled;
      // RO_MicDetectionEnabled disables both items.
      tsmiInACallOn.Enabled = !BusyLightConfig.RO_MicDetectionEnabled;

      tsmiInACallOff.Checked = !BusyLightConfig.MicMonitorEnabled;
      tsmiInACallOff.Enabled = !BusyLightConfig.RO_MicDetectionEnabled;
    }

    #endregion


    private void SetIncomingMeetingNotificationChecked(NotificationMode val)
    {
      // The check marks come from the passed value, so callers hand over the mode they have just
      // stored.
      var isTenanted = Config.MeetingNotificationMode_Readonly;

      tsmiIncomingMeetingNotificationOn.Checked = (val == NotificationMode.on);
      tsmiIncomingMeetingNotificationDnD.Checked = (val == NotificationMode.onlyIdle);
      tsmiIncomingMeetingNotificationOff.Checked = (val == NotificationMode.off);

      tsmiIncomingMeetingNotificationOn.Enabled = !isTenanted;
      tsmiIncomingMeetingNotificationDnD.Enabled = !isTenanted;
      tsmiIncomingMeetingNotificationOff.Enabled = !isTenanted;
    }
    private void SetIncomingCallNotificationChecked()
    {
      var val = Config.CallNotificationMode;
      var isTenanted = Config.CallNotificationMode_Readonly;

      tsmiIncomingCallNotificationOn.Checked = (val == NotificationMode.on);
      tsmiIncomingCallNotificationDnD.Checked = (val == NotificationMode.onlyIdle);
      tsmiIncomingCallNotificationOff.Checked = (val == NotificationMode.off);

      tsmiIncomingCallNotificationOn.Enabled = !isTenanted;
      tsmiIncomingCallNotificationDnD.Enabled = !isTenanted;
      tsmiIncomingCallNotificationOff.Enabled = !isTenanted;
    }

    private void tsmiMuteOnAway_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem tsmi = sender as ToolStripMenuItem;

      // tsmiMuteOnAway has no CheckOnClick, so Checked still shows the old state here: checked
      // writes 0, unchecked writes 1.
      if (tsmi.Checked)
      {
        Registry.SetDwordValue("MuteOnAway", 0);
      }
      else
      {
        Registry.SetDwordValue("MuteOnAway", 1);
      }

      SetMuteOnAwayChecked();
    }

    private void tsmiClientSide_Click(object sender, EventArgs e)
    {
      // The menu is closed before reinitializing, which may open the Teams settings dialog.
      cmsMenu.Close();
      config.UseMSGraph = false;
      SetOperationModeChecked();

      reinitializeClients();
    }

    private void tsmiServerSide_Click(object sender, EventArgs e)
    {
      config.UseMSGraph = true;
      SetOperationModeChecked();

      // If InitIMClientV2 is waiting on its settings dialog, closing the dialog lets that method
      // continue; it then sees Graph mode and does not exit the application.
      if (teamsSettingsForm != null)
        syncContext.Post((_) => teamsSettingsForm.Close(), null);

      // Rebuilds the clients for Graph mode.
      reinitializeClients();
    }


    private void btnTest_Click(object sender, EventArgs e)
    {
      // Runs the SMS alert path directly, including its registry check.
      Busylight_SMSCommand();
    }

    private void tsmiExit_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void notifyIcon1_Click(object sender, EventArgs e)
    {
      if ((e as MouseEventArgs)?.Button == MouseButtons.Left)
      {
        // NotifyIcon opens its menu natively only on a right click. Calling its non-public
        // ShowContextMenu through reflection makes a left click open the same menu.
        MethodInfo mi = typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);
        mi.Invoke(niMain, null);
      }
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
      // Hides rather than closes, so the tray icon and the integrations keep running.
      Hide();
    }

    private void tsmiOpenOffice_Click(object sender, EventArgs e)
    {
      SetSound(BusylightSoundClip.OpenOffice, true);
      SetSoundChecked();
    }

    private void tsmiQuiet_Click(object sender, EventArgs e)
    {
      SetSound(BusylightSoundClip.Quiet, true);
      SetSoundChecked();
    }

    private void tsmiFunky_Click(object sender, EventArgs e)
    {
      SetSound(BusylightSoundClip.Funky, true);
      SetSoundChecked();
    }

    private void tsmiFairytale_Click(object sender, EventArgs e)
    {
      SetSound(BusylightSoundClip.Fairytale, true);
      SetSoundChecked();
    }

    private void tsmiDaldebexTrain_Click(object sender, EventArgs e)
    {
      SetSound(BusylightSoundClip.DaldebexTrain, true);
      SetSoundChecked();
    }

    private void tsmiTelephoneNordic_Click(object sender, EventArgs e)
    {
      SetSound(BusylightSoundClip.TelephoneNordic, true);
      SetSoundChecked();
    }

    private void tsmiTelephoneOriginal_Click(object sender, EventArgs e)
    {
      SetSound(BusylightSoundClip.TelephoneOriginal, true);
      SetSoundChecked();
    }

    private void tsmiTelephonePickMeUp_Click(object sender, EventArgs e)
    {
      SetSound(BusylightSoundClip.TelephonePickMeUp, true);
      SetSoundChecked();
    }

    private void SetSound(BusylightSoundClip sound, bool playSound)
    {
      // Reopens the submenus, stores the clip number, then calls SetSoundCheck with an empty
      // serial and true.
      tsmiAVRingtones.ShowDropDown();
      tsmiSound.ShowDropDown();
      Registry.SetDwordValue("SoundClip", (int)sound);

      busyLight.SetSoundCheck(playSound, String.Empty, true);
    }
    private void tsmiVol100_Click(object sender, EventArgs e)
    {
      // Tag holds the device serial on per-device items and is null on the single-device item.
      var tsmi = (ToolStripMenuItem)sender;

      SetVolume(100, true, (string)tsmi.Tag);
      SetVolumeChecked();
    }
    private void tsmiVol075_Click(object sender, EventArgs e)
    {
      var tsmi = (ToolStripMenuItem)sender;

      SetVolume(75, true, (string)tsmi.Tag);
      SetVolumeChecked();
    }
    private void tsmiVol050_Click(object sender, EventArgs e)
    {
      var tsmi = (ToolStripMenuItem)sender;

      SetVolume(50, true, (string)tsmi.Tag);
      SetVolumeChecked();
    }
    private void tsmiVol025_Click(object sender, EventArgs e)
    {
      var tsmi = (ToolStripMenuItem)sender;

      SetVolume(25, true, (string)tsmi.Tag);
      SetVolumeChecked();
    }
    private void tsmiVol000_Click(object sender, EventArgs e)
    {
      var tsmi = (ToolStripMenuItem)sender;

      // The 0 % item is the only one that passes playSound false.
      SetVolume(0, false, (string)tsmi.Tag);
      SetVolumeChecked();
    }

    private void tsmiBiCPulse_Click(object sender, EventArgs e)
    {
      // Stores the choice, sets the three marks directly and resyncs so the light is redrawn with
      // the new setting.
      SetBusyInCallColor("Pulse");
      tsmiBiCPulse.Checked = true;
      tsmiBiCRed.Checked = false;
      tsmiBiCYellow.Checked = false;
      SynchronizeLight();
    }

    private void tsmiBiCRed_Click(object sender, EventArgs e)
    {
      SetBusyInCallColor("Red");
      tsmiBiCPulse.Checked = false;
      tsmiBiCRed.Checked = true;
      tsmiBiCYellow.Checked = false;
      SynchronizeLight();
    }
    private void tsmiBiCYellow_Click(object sender, EventArgs e)
    {
      SetBusyInCallColor("Yellow");
      tsmiBiCPulse.Checked = false;
      tsmiBiCRed.Checked = false;
      tsmiBiCYellow.Checked = true;
      SynchronizeLight();
    }
    private void tsmiDnDPurple_Click(object sender, EventArgs e)
    {
      // Writes the purple default channels and resyncs, so a current Do Not Disturb state shows
      // the new colour.
      SetDoNotDisturbColor(BusylightDefaults.default_dnd_purple_red, BusylightDefaults.default_dnd_purple_blue, BusylightDefaults.default_dnd_purple_green);
      tsmiDnDRed.Checked = false;
      tsmiDnDPurple.Checked = true;
      SynchronizeLight();
    }
    private void tsmiDnDRed_Click(object sender, EventArgs e)
    {
      SetDoNotDisturbColor(BusylightDefaults.default_dnd_red_red, BusylightDefaults.default_dnd_red_blue, BusylightDefaults.default_dnd_red_green);
      tsmiDnDRed.Checked = true;
      tsmiDnDPurple.Checked = false;
      SynchronizeLight();
    }
    private void tsmiResetLight_Click(object sender, EventArgs e)
    {
      // Closes the menu, resets the device, then redraws the current presence on it.
      cmsMenu.Close();
      busyLight.ResetDevice();
      SynchronizeLight();
    }
    private void tsmiAbout_Click(object sender, EventArgs e)
    {
      cmsMenu.Close();

      // The About dialog receives the inner device object. When it closes, and before ShowDialog
      // returns, the per-device brightness and volume menus and their marks are rebuilt.
      frmAbout frmAbout = new frmAbout(busyLight.busylight);
      frmAbout.FormClosed += (o, i) =>
      {
        InitializeBrightness();
        InitializeVolume();
        SetBrightnessChecked();
        SetVolumeChecked();
      };
      frmAbout.ShowDialog();
    }
    private void tsmiMeetingPulse_Click(object sender, EventArgs e)
    {
      SetIn_A_MeetingColor("Pulse");
      tsmiMeetingPulse.Checked = true;
      tsmiMeetingSolid.Checked = false;
      SynchronizeLight();
    }

    private void tsmiMeetingSolid_Click(object sender, EventArgs e)
    {
      SetIn_A_MeetingColor("Solid");
      tsmiMeetingPulse.Checked = false;
      tsmiMeetingSolid.Checked = true;
      SynchronizeLight();
    }

    private void tsmiNotificationOn_Click(object sender, EventArgs e)
    {
      // Both missed-call items store the setting and refresh the two marks.
      SetMissedCallNotification(true);
    }

    private void tsmiNotificationOff_Click(object sender, EventArgs e)
    {
      SetMissedCallNotification(false);
    }
    private void tsmiBrightnessHigh_Click(object sender, EventArgs e)
    {
      var tsmi = (ToolStripMenuItem)sender;
      Setbrightness(BusylightBrightness.High, (string)tsmi.Tag);
    }

    private void tsmiBrightnessNormal_Click(object sender, EventArgs e)
    {
      var tsmi = (ToolStripMenuItem)sender;
      Setbrightness(BusylightBrightness.Normal, (string)tsmi.Tag);
    }

    private void tsmiBrightnessLow_Click(object sender, EventArgs e)
    {
      var tsmi = (ToolStripMenuItem)sender;
      Setbrightness(BusylightBrightness.Low, (string)tsmi.Tag);
    }

    private void tsmiBrightnessExtraLow_Click(object sender, EventArgs e)
    {
      var tsmi = (ToolStripMenuItem)sender;
      Setbrightness(BusylightBrightness.ExtraLow, (string)tsmi.Tag);
    }
    private void tsmiIMFlashAndSound_Click(object sender, EventArgs e)
    {
      SetIMAlert(true, true);
    }

    private void tsmiIMFlash_Click(object sender, EventArgs e)
    {
      SetIMAlert(true, false);
    }

    private void tsmiIMOff_Click(object sender, EventArgs e)
    {
      SetIMAlert(false, false);
    }

    private void tsmiNotificationHelp_Click(object sender, EventArgs e)
    {
      // Opens a help page in the default browser through the shell.
      System.Diagnostics.Process.Start("https://support.microsoft.com/en-us/office/manage-notifications-in-teams-1cc31834-5fe5-412b-8edb-43fecc78413d?ui=en-us&rs=en-us&ad=us");
    }

    private void tsmiAlertCallQueue_Click(object sender, EventArgs e)
    {
      // Flips the current check state and stores the result.
      SetCallQueueAlert(!tsmiAlertCallQueue.Checked);
    }


    #region Handler MissedCall

    private void tsmiInACallEnabled_Click(object sender, EventArgs e)
    {
      var tsmi = (ToolStripMenuItem)sender;
      // Tag is "1" on the On item and "0" on the Off item; 1 enables monitoring.
      var x = int.Parse(tsmi.Tag.ToString());
      SetMicMonitoring(x == 1);
    }

    #endregion

    private void tsmiLogout_Click(object sender, EventArgs e)
    {
      cmsMenu.Close();

      // Stops the Graph client, removes its token cache, then starts it again, so it starts
      // without the removed cache.
      if (graphClient != null)
        graphClient.Stop();

      TokenCacheHelper.RemoveCache();

      if (graphClient != null)
        graphClient.Start(Handle);
    }

    private void cmsMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      // With KeepMenuOpen set, closes caused by clicking an item are cancelled, so several
      // settings can be changed in one visit. Closes for any other reason still go through.
      if (BusyLightConfig.KeepMenuOpen)
      {
        if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
        {
          e.Cancel = true;
        }
      }
    }

    #endregion
    #region Teams/Slack Communication
    /// <summary>
    /// Passes when presence comes from the Teams icon or the ignore flag is set; otherwise the
    /// default IM app must be exactly "Teams" or "MsTeams".
    /// </summary>
    private bool CheckTeamsConfig()
    {
      if (config.UseTeamsIconInfo)
    {
        return true;
    }
      if (config.IgnoreTeamsConfigIssue)
    {
        return true;
    }

      return (OfficeIMClient.DefaultIMApp == "Teams" || OfficeIMClient.DefaultIMApp == "MsTeams");
    }

    #endregion

    private void tmrGraphRecover_Tick(object sender, EventArgs e)
    {
    }

    private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
    {

    }

    private void backgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {

    }

    private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
    {

    }

    private void tsmiIncomingMeetingNotificationOn_Click(object sender, EventArgs e)
    {
      // Stores the mode and refreshes the marks with the same value.
      Config.MeetingNotificationMode = NotificationMode.on;
      SetIncomingMeetingNotificationChecked(NotificationMode.on);
    }

    private void tsmiIncomingMeetingNotificationDnD_Click(object sender, EventArgs e)
    {
      Config.MeetingNotificationMode = NotificationMode.onlyIdle;
      SetIncomingMeetingNotificationChecked(NotificationMode.onlyIdle);
    }

    private void tsmiIncomingMeetingNotificationOff_Click(object sender, EventArgs e)
    {
      Config.MeetingNotificationMode = NotificationMode.off;
      SetIncomingMeetingNotificationChecked(NotificationMode.off);
    }

    private void tsmiIncomingCallNotificationOn_Click(object sender, EventArgs e)
    {
      // The call variant reads the mode back from Config when refreshing.
      Config.CallNotificationMode = NotificationMode.on;
      SetIncomingCallNotificationChecked();
    }

    private void tsmiIncomingCallNotificationDnD_Click(object sender, EventArgs e)
    {
      Config.CallNotificationMode = NotificationMode.onlyIdle;
      SetIncomingCallNotificationChecked();
    }

    private void tsmiIncomingCallNotificationOff_Click(object sender, EventArgs e)
    {
      Config.CallNotificationMode = NotificationMode.off;
      SetIncomingCallNotificationChecked();
    }

    private void button1_Click(object sender, EventArgs e)
    {
      // Opens a configuration details window without blocking the menu.
      var frmDetails = new frmShowConfigDetails();
      frmDetails.Show();
    }

    private void button2_Click(object sender, EventArgs e)
    {
      // Reads presence through the UIA3_FlaUI_Teams helper, logs it, and shows the full menu with
      // test set.
      var x = UIA3_FlaUI_Teams.GetTeamsPresence();

      Logger.WriteLine($"Presence: {x}");
      SetMenus(true);
    }

    #region Designercode

    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer container, which owns the tray icon, the menus and the timer created
      // with it.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(frmBusylightMain));
      this.niMain = new System.Windows.Forms.NotifyIcon(components);
      this.cmsMenu = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiSound = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsSound = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiAVRingtones = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsRingTone = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiOpenOffice = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiQuiet = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiFunky = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiFairytale = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiDaldebexTrain = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiTelephoneNordic = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiTelephoneOriginal = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiTelephonePickMeUp = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiAVvolume = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsVolume = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiVol100 = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiVol075 = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiVol050 = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiVol025 = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiVol000 = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiMuteOnAway = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiColours = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsColor = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiBusyInACall = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsBusyInACall = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiBiCPulse = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiBiCRed = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiBiCYellow = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiMeeting = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsMeeting = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiMeetingPulse = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiMeetingSolid = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiDoNotDisturb = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsDoNotDisturb = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiDnDPurple = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiDnDRed = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiBrightness = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsBrightness = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiBrightnessHigh = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiBrightnessNormal = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiBrightnessLow = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiBrightnessExtraLow = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiNotifications = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsNotifications = new System.Windows.Forms.ContextMenuStrip(components);
      this.incomingCallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsIncomingCallNotification = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiIncomingCallNotificationOn = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiIncomingCallNotificationDnD = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiIncomingCallNotificationOff = new System.Windows.Forms.ToolStripMenuItem();
      this.incomingMeetingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsIncomingMeetingNotification = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiIncomingMeetingNotificationOn = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiIncomingMeetingNotificationDnD = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiIncomingMeetingNotificationOff = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiIMAlert = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsIMAlert = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiIMFlash = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiIMFlashAndSound = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiIMOff = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiMissedCall = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsMissedCall = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiNotificationOn = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiNotificationOff = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiAlertCallQueue = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiNotificationHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiInACall = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsInACall = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiInACallOn = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiInACallOff = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiOperationalMode = new System.Windows.Forms.ToolStripMenuItem();
      this.cmsOperationMode = new System.Windows.Forms.ContextMenuStrip(components);
      this.tsmiClientSide = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiServerSide = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiLogout = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiAbout = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiResetLight = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiExit = new System.Windows.Forms.ToolStripMenuItem();
      this.btnClose = new System.Windows.Forms.Button();
      this.btnTest = new System.Windows.Forms.Button();
      this.button1 = new System.Windows.Forms.Button();
      this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
      this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
      this.tmrGraphRecover = new System.Windows.Forms.Timer(this.components);
      this.button2 = new System.Windows.Forms.Button();
      this.cmsMenu.SuspendLayout();
      this.cmsSound.SuspendLayout();
      this.cmsRingTone.SuspendLayout();
      this.cmsVolume.SuspendLayout();
      this.cmsColor.SuspendLayout();
      this.cmsBusyInACall.SuspendLayout();
      this.cmsMeeting.SuspendLayout();
      this.cmsDoNotDisturb.SuspendLayout();
      this.cmsBrightness.SuspendLayout();
      this.cmsNotifications.SuspendLayout();
      this.cmsIncomingCallNotification.SuspendLayout();
      this.cmsIncomingMeetingNotification.SuspendLayout();
      this.cmsIMAlert.SuspendLayout();
      this.cmsMissedCall.SuspendLayout();
      this.cmsInACall.SuspendLayout();
      this.cmsOperationMode.SuspendLayout();
      this.SuspendLayout();
      // 
      // niMain
      // 
      this.niMain.ContextMenuStrip = this.cmsMenu;
      resources.ApplyResources(this.niMain, "niMain");
      this.niMain.Click += new System.EventHandler(this.notifyIcon1_Click);
      // 
      // cmsMenu
      // 
      this.cmsMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSound,
            this.tsmiColours,
            this.tsmiNotifications,
            this.tsmiInACall,
            this.tsmiOperationalMode,
            this.tsmiLogout,
            this.tsmiAbout,
            this.tsmiResetLight,
            this.tsmiExit});
      this.cmsMenu.Name = "contextMenuStrip1";
      resources.ApplyResources(this.cmsMenu, "cmsMenu");
      this.cmsMenu.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiSound
      // 
      this.tsmiSound.DropDown = this.cmsSound;
      resources.ApplyResources(this.tsmiSound, "tsmiSound");
      this.tsmiSound.Name = "tsmiSound";
      // 
      // cmsSound
      // 
      this.cmsSound.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsSound.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAVRingtones,
            this.tsmiAVvolume,
            this.tsmiMuteOnAway});
      this.cmsSound.Name = "cmsSound";
      this.cmsSound.OwnerItem = this.tsmiSound;
      resources.ApplyResources(this.cmsSound, "cmsSound");
      this.cmsSound.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiAVRingtones
      // 
      this.tsmiAVRingtones.DropDown = this.cmsRingTone;
      this.tsmiAVRingtones.Name = "tsmiAVRingtones";
      resources.ApplyResources(this.tsmiAVRingtones, "tsmiAVRingtones");
      // 
      // cmsRingTone
      // 
      this.cmsRingTone.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsRingTone.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpenOffice,
            this.tsmiQuiet,
            this.tsmiFunky,
            this.tsmiFairytale,
            this.tsmiDaldebexTrain,
            this.tsmiTelephoneNordic,
            this.tsmiTelephoneOriginal,
            this.tsmiTelephonePickMeUp});
      this.cmsRingTone.Name = "cmsRingTone";
      this.cmsRingTone.OwnerItem = this.tsmiAVRingtones;
      resources.ApplyResources(this.cmsRingTone, "cmsRingTone");
      this.cmsRingTone.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiOpenOffice
      // 
      this.tsmiOpenOffice.Name = "tsmiOpenOffice";
      resources.ApplyResources(this.tsmiOpenOffice, "tsmiOpenOffice");
      this.tsmiOpenOffice.Click += new System.EventHandler(this.tsmiOpenOffice_Click);
      // 
      // tsmiQuiet
      // 
      this.tsmiQuiet.Name = "tsmiQuiet";
      resources.ApplyResources(this.tsmiQuiet, "tsmiQuiet");
      this.tsmiQuiet.Click += new System.EventHandler(this.tsmiQuiet_Click);
      // 
      // tsmiFunky
      // 
      this.tsmiFunky.Name = "tsmiFunky";
      resources.ApplyResources(this.tsmiFunky, "tsmiFunky");
      this.tsmiFunky.Click += new System.EventHandler(this.tsmiFunky_Click);
      // 
      // tsmiFairytale
      // 
      this.tsmiFairytale.Name = "tsmiFairytale";
      resources.ApplyResources(this.tsmiFairytale, "tsmiFairytale");
      this.tsmiFairytale.Click += new System.EventHandler(this.tsmiFairytale_Click);
      // 
      // tsmiDaldebexTrain
      // 
      this.tsmiDaldebexTrain.Name = "tsmiDaldebexTrain";
      resources.ApplyResources(this.tsmiDaldebexTrain, "tsmiDaldebexTrain");
      this.tsmiDaldebexTrain.Click += new System.EventHandler(this.tsmiDaldebexTrain_Click);
      // 
      // tsmiTelephoneNordic
      // 
      this.tsmiTelephoneNordic.Name = "tsmiTelephoneNordic";
      resources.ApplyResources(this.tsmiTelephoneNordic, "tsmiTelephoneNordic");
      this.tsmiTelephoneNordic.Click += new System.EventHandler(this.tsmiTelephoneNordic_Click);
      // 
      // tsmiTelephoneOriginal
      // 
      this.tsmiTelephoneOriginal.Name = "tsmiTelephoneOriginal";
      resources.ApplyResources(this.tsmiTelephoneOriginal, "tsmiTelephoneOriginal");
      this.tsmiTelephoneOriginal.Click += new System.EventHandler(this.tsmiTelephoneOriginal_Click);
      // 
      // tsmiTelephonePickMeUp
      // 
      this.tsmiTelephonePickMeUp.Name = "tsmiTelephonePickMeUp";
      resources.ApplyResources(this.tsmiTelephonePickMeUp, "tsmiTelephonePickMeUp");
      this.tsmiTelephonePickMeUp.Click += new System.EventHandler(this.tsmiTelephonePickMeUp_Click);
      // 
      // tsmiAVvolume
      // 
      this.tsmiAVvolume.DropDown = this.cmsVolume;
      this.tsmiAVvolume.Name = "tsmiAVvolume";
      resources.ApplyResources(this.tsmiAVvolume, "tsmiAVvolume");
      // 
      // cmsVolume
      // 
      this.cmsVolume.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsVolume.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiVol100,
            this.tsmiVol075,
            this.tsmiVol050,
            this.tsmiVol025,
            this.tsmiVol000});
      this.cmsVolume.Name = "cmsVolume";
      this.cmsVolume.OwnerItem = this.tsmiAVvolume;
      resources.ApplyResources(this.cmsVolume, "cmsVolume");
      this.cmsVolume.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiVol100
      // 
      this.tsmiVol100.Name = "tsmiVol100";
      resources.ApplyResources(this.tsmiVol100, "tsmiVol100");
      this.tsmiVol100.Click += new System.EventHandler(this.tsmiVol100_Click);
      // 
      // tsmiVol075
      // 
      this.tsmiVol075.Name = "tsmiVol075";
      resources.ApplyResources(this.tsmiVol075, "tsmiVol075");
      this.tsmiVol075.Click += new System.EventHandler(this.tsmiVol075_Click);
      // 
      // tsmiVol050
      // 
      this.tsmiVol050.Name = "tsmiVol050";
      resources.ApplyResources(this.tsmiVol050, "tsmiVol050");
      this.tsmiVol050.Click += new System.EventHandler(this.tsmiVol050_Click);
      // 
      // tsmiVol025
      // 
      this.tsmiVol025.Name = "tsmiVol025";
      resources.ApplyResources(this.tsmiVol025, "tsmiVol025");
      this.tsmiVol025.Click += new System.EventHandler(this.tsmiVol025_Click);
      // 
      // tsmiVol000
      // 
      this.tsmiVol000.Name = "tsmiVol000";
      resources.ApplyResources(this.tsmiVol000, "tsmiVol000");
      this.tsmiVol000.Click += new System.EventHandler(this.tsmiVol000_Click);
      // 
      // tsmiMuteOnAway
      // 
      this.tsmiMuteOnAway.Name = "tsmiMuteOnAway";
      resources.ApplyResources(this.tsmiMuteOnAway, "tsmiMuteOnAway");
      this.tsmiMuteOnAway.Click += new System.EventHandler(this.tsmiMuteOnAway_Click);
      // 
      // tsmiColours
      // 
      this.tsmiColours.DropDown = this.cmsColor;
      resources.ApplyResources(this.tsmiColours, "tsmiColours");
      this.tsmiColours.Name = "tsmiColours";
      // 
      // cmsColor
      // 
      this.cmsColor.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsColor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiBusyInACall,
            this.tsmiMeeting,
            this.tsmiDoNotDisturb,
            this.tsmiBrightness});
      this.cmsColor.Name = "cmsColor";
      this.cmsColor.OwnerItem = this.tsmiColours;
      resources.ApplyResources(this.cmsColor, "cmsColor");
      this.cmsColor.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiBusyInACall
      // 
      this.tsmiBusyInACall.DropDown = this.cmsBusyInACall;
      this.tsmiBusyInACall.Name = "tsmiBusyInACall";
      resources.ApplyResources(this.tsmiBusyInACall, "tsmiBusyInACall");
      // 
      // cmsBusyInACall
      // 
      this.cmsBusyInACall.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsBusyInACall.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiBiCPulse,
            this.tsmiBiCRed,
            this.tsmiBiCYellow});
      this.cmsBusyInACall.Name = "cmsBusyInACall";
      this.cmsBusyInACall.OwnerItem = this.tsmiBusyInACall;
      resources.ApplyResources(this.cmsBusyInACall, "cmsBusyInACall");
      this.cmsBusyInACall.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiBiCPulse
      // 
      this.tsmiBiCPulse.CheckOnClick = true;
      this.tsmiBiCPulse.Name = "tsmiBiCPulse";
      resources.ApplyResources(this.tsmiBiCPulse, "tsmiBiCPulse");
      this.tsmiBiCPulse.Click += new System.EventHandler(this.tsmiBiCPulse_Click);
      // 
      // tsmiBiCRed
      // 
      this.tsmiBiCRed.CheckOnClick = true;
      this.tsmiBiCRed.Name = "tsmiBiCRed";
      resources.ApplyResources(this.tsmiBiCRed, "tsmiBiCRed");
      this.tsmiBiCRed.Click += new System.EventHandler(this.tsmiBiCRed_Click);
      // 
      // tsmiBiCYellow
      // 
      this.tsmiBiCYellow.Name = "tsmiBiCYellow";
      resources.ApplyResources(this.tsmiBiCYellow, "tsmiBiCYellow");
      this.tsmiBiCYellow.Click += new System.EventHandler(this.tsmiBiCYellow_Click);
      // 
      // tsmiMeeting
      // 
      this.tsmiMeeting.DropDown = this.cmsMeeting;
      this.tsmiMeeting.Name = "tsmiMeeting";
      resources.ApplyResources(this.tsmiMeeting, "tsmiMeeting");
      // 
      // cmsMeeting
      // 
      this.cmsMeeting.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsMeeting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMeetingPulse,
            this.tsmiMeetingSolid});
      this.cmsMeeting.Name = "cmsMeeting";
      this.cmsMeeting.OwnerItem = this.tsmiMeeting;
      resources.ApplyResources(this.cmsMeeting, "cmsMeeting");
      this.cmsMeeting.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiMeetingPulse
      // 
      this.tsmiMeetingPulse.Name = "tsmiMeetingPulse";
      resources.ApplyResources(this.tsmiMeetingPulse, "tsmiMeetingPulse");
      this.tsmiMeetingPulse.Click += new System.EventHandler(this.tsmiMeetingPulse_Click);
      // 
      // tsmiMeetingSolid
      // 
      this.tsmiMeetingSolid.Name = "tsmiMeetingSolid";
      resources.ApplyResources(this.tsmiMeetingSolid, "tsmiMeetingSolid");
      this.tsmiMeetingSolid.Click += new System.EventHandler(this.tsmiMeetingSolid_Click);
      // 
      // tsmiDoNotDisturb
      // 
      this.tsmiDoNotDisturb.DropDown = this.cmsDoNotDisturb;
      this.tsmiDoNotDisturb.Name = "tsmiDoNotDisturb";
      resources.ApplyResources(this.tsmiDoNotDisturb, "tsmiDoNotDisturb");
      // 
      // cmsDoNotDisturb
      // 
      this.cmsDoNotDisturb.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsDoNotDisturb.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiDnDPurple,
            this.tsmiDnDRed});
      this.cmsDoNotDisturb.Name = "cmsDoNotDisturb";
      this.cmsDoNotDisturb.OwnerItem = this.tsmiDoNotDisturb;
      resources.ApplyResources(this.cmsDoNotDisturb, "cmsDoNotDisturb");
      this.cmsDoNotDisturb.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiDnDPurple
      // 
      this.tsmiDnDPurple.CheckOnClick = true;
      this.tsmiDnDPurple.Name = "tsmiDnDPurple";
      resources.ApplyResources(this.tsmiDnDPurple, "tsmiDnDPurple");
      this.tsmiDnDPurple.Click += new System.EventHandler(this.tsmiDnDPurple_Click);
      // 
      // tsmiDnDRed
      // 
      this.tsmiDnDRed.CheckOnClick = true;
      this.tsmiDnDRed.Name = "tsmiDnDRed";
      resources.ApplyResources(this.tsmiDnDRed, "tsmiDnDRed");
      this.tsmiDnDRed.Click += new System.EventHandler(this.tsmiDnDRed_Click);
      // 
      // tsmiBrightness
      // 
      this.tsmiBrightness.DropDown = this.cmsBrightness;
      this.tsmiBrightness.Name = "tsmiBrightness";
      resources.ApplyResources(this.tsmiBrightness, "tsmiBrightness");
      // 
      // cmsBrightness
      // 
      this.cmsBrightness.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsBrightness.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiBrightnessHigh,
            this.tsmiBrightnessNormal,
            this.tsmiBrightnessLow,
            this.tsmiBrightnessExtraLow});
      this.cmsBrightness.Name = "cmsBrightness";
      this.cmsBrightness.OwnerItem = this.tsmiBrightness;
      resources.ApplyResources(this.cmsBrightness, "cmsBrightness");
      this.cmsBrightness.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiBrightnessHigh
      // 
      this.tsmiBrightnessHigh.Name = "tsmiBrightnessHigh";
      resources.ApplyResources(this.tsmiBrightnessHigh, "tsmiBrightnessHigh");
      this.tsmiBrightnessHigh.Click += new System.EventHandler(this.tsmiBrightnessHigh_Click);
      // 
      // tsmiBrightnessNormal
      // 
      this.tsmiBrightnessNormal.Name = "tsmiBrightnessNormal";
      resources.ApplyResources(this.tsmiBrightnessNormal, "tsmiBrightnessNormal");
      this.tsmiBrightnessNormal.Click += new System.EventHandler(this.tsmiBrightnessNormal_Click);
      // 
      // tsmiBrightnessLow
      // 
      this.tsmiBrightnessLow.Name = "tsmiBrightnessLow";
      resources.ApplyResources(this.tsmiBrightnessLow, "tsmiBrightnessLow");
      this.tsmiBrightnessLow.Click += new System.EventHandler(this.tsmiBrightnessLow_Click);
      // 
      // tsmiBrightnessExtraLow
      // 
      this.tsmiBrightnessExtraLow.Name = "tsmiBrightnessExtraLow";
      resources.ApplyResources(this.tsmiBrightnessExtraLow, "tsmiBrightnessExtraLow");
      this.tsmiBrightnessExtraLow.Click += new System.EventHandler(this.tsmiBrightnessExtraLow_Click);
      // 
      // tsmiNotifications
      // 
      this.tsmiNotifications.DropDown = this.cmsNotifications;
      resources.ApplyResources(this.tsmiNotifications, "tsmiNotifications");
      this.tsmiNotifications.Name = "tsmiNotifications";
      // 
      // cmsNotifications
      // 
      this.cmsNotifications.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsNotifications.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.incomingCallToolStripMenuItem,
            this.incomingMeetingToolStripMenuItem,
            this.tsmiIMAlert,
            this.tsmiMissedCall,
            this.tsmiAlertCallQueue,
            this.tsmiNotificationHelp});
      this.cmsNotifications.Name = "cmsNotifications";
      resources.ApplyResources(this.cmsNotifications, "cmsNotifications");
      this.cmsNotifications.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // incomingCallToolStripMenuItem
      // 
      this.incomingCallToolStripMenuItem.DropDown = this.cmsIncomingCallNotification;
      this.incomingCallToolStripMenuItem.Name = "incomingCallToolStripMenuItem";
      resources.ApplyResources(this.incomingCallToolStripMenuItem, "incomingCallToolStripMenuItem");
      // 
      // cmsIncomingCallNotification
      // 
      this.cmsIncomingCallNotification.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsIncomingCallNotification.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiIncomingCallNotificationOn,
            this.tsmiIncomingCallNotificationDnD,
            this.tsmiIncomingCallNotificationOff});
      this.cmsIncomingCallNotification.Name = "cmsIncomingCallNotification";
      this.cmsIncomingCallNotification.OwnerItem = this.incomingCallToolStripMenuItem;
      resources.ApplyResources(this.cmsIncomingCallNotification, "cmsIncomingCallNotification");
      this.cmsIncomingCallNotification.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiIncomingCallNotificationOn
      // 
      this.tsmiIncomingCallNotificationOn.Name = "tsmiIncomingCallNotificationOn";
      resources.ApplyResources(this.tsmiIncomingCallNotificationOn, "tsmiIncomingCallNotificationOn");
      this.tsmiIncomingCallNotificationOn.Click += new System.EventHandler(this.tsmiIncomingCallNotificationOn_Click);
      // 
      // tsmiIncomingCallNotificationDnD
      // 
      this.tsmiIncomingCallNotificationDnD.Name = "tsmiIncomingCallNotificationDnD";
      resources.ApplyResources(this.tsmiIncomingCallNotificationDnD, "tsmiIncomingCallNotificationDnD");
      this.tsmiIncomingCallNotificationDnD.Click += new System.EventHandler(this.tsmiIncomingCallNotificationDnD_Click);
      // 
      // tsmiIncomingCallNotificationOff
      // 
      this.tsmiIncomingCallNotificationOff.Name = "tsmiIncomingCallNotificationOff";
      resources.ApplyResources(this.tsmiIncomingCallNotificationOff, "tsmiIncomingCallNotificationOff");
      this.tsmiIncomingCallNotificationOff.Click += new System.EventHandler(this.tsmiIncomingCallNotificationOff_Click);
      // 
      // incomingMeetingToolStripMenuItem
      // 
      this.incomingMeetingToolStripMenuItem.DropDown = this.cmsIncomingMeetingNotification;
      this.incomingMeetingToolStripMenuItem.Name = "incomingMeetingToolStripMenuItem";
      resources.ApplyResources(this.incomingMeetingToolStripMenuItem, "incomingMeetingToolStripMenuItem");
      // 
      // cmsIncomingMeetingNotification
      // 
      this.cmsIncomingMeetingNotification.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsIncomingMeetingNotification.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiIncomingMeetingNotificationOn,
            this.tsmiIncomingMeetingNotificationDnD,
            this.tsmiIncomingMeetingNotificationOff});
      this.cmsIncomingMeetingNotification.Name = "cmsIncomingCallNotification";
      this.cmsIncomingMeetingNotification.OwnerItem = this.incomingMeetingToolStripMenuItem;
      resources.ApplyResources(this.cmsIncomingMeetingNotification, "cmsIncomingMeetingNotification");
      this.cmsIncomingMeetingNotification.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiIncomingMeetingNotificationOn
      // 
      this.tsmiIncomingMeetingNotificationOn.Name = "tsmiIncomingMeetingNotificationOn";
      resources.ApplyResources(this.tsmiIncomingMeetingNotificationOn, "tsmiIncomingMeetingNotificationOn");
      this.tsmiIncomingMeetingNotificationOn.Click += new System.EventHandler(this.tsmiIncomingMeetingNotificationOn_Click);
      // 
      // tsmiIncomingMeetingNotificationDnD
      // 
      this.tsmiIncomingMeetingNotificationDnD.Name = "tsmiIncomingMeetingNotificationDnD";
      resources.ApplyResources(this.tsmiIncomingMeetingNotificationDnD, "tsmiIncomingMeetingNotificationDnD");
      this.tsmiIncomingMeetingNotificationDnD.Click += new System.EventHandler(this.tsmiIncomingMeetingNotificationDnD_Click);
      // 
      // tsmiIncomingMeetingNotificationOff
      // 
      this.tsmiIncomingMeetingNotificationOff.Name = "tsmiIncomingMeetingNotificationOff";
      resources.ApplyResources(this.tsmiIncomingMeetingNotificationOff, "tsmiIncomingMeetingNotificationOff");
      this.tsmiIncomingMeetingNotificationOff.Click += new System.EventHandler(this.tsmiIncomingMeetingNotificationOff_Click);
      // 
      // tsmiIMAlert
      // 
      this.tsmiIMAlert.DropDown = this.cmsIMAlert;
      this.tsmiIMAlert.Name = "tsmiIMAlert";
      resources.ApplyResources(this.tsmiIMAlert, "tsmiIMAlert");
      // 
      // cmsIMAlert
      // 
      this.cmsIMAlert.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsIMAlert.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiIMFlash,
            this.tsmiIMFlashAndSound,
            this.tsmiIMOff});
      this.cmsIMAlert.Name = "cmsIMAlert";
      this.cmsIMAlert.OwnerItem = this.tsmiIMAlert;
      resources.ApplyResources(this.cmsIMAlert, "cmsIMAlert");
      this.cmsIMAlert.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiIMFlash
      // 
      this.tsmiIMFlash.Name = "tsmiIMFlash";
      resources.ApplyResources(this.tsmiIMFlash, "tsmiIMFlash");
      this.tsmiIMFlash.Click += new System.EventHandler(this.tsmiIMFlash_Click);
      // 
      // tsmiIMFlashAndSound
      // 
      this.tsmiIMFlashAndSound.Name = "tsmiIMFlashAndSound";
      resources.ApplyResources(this.tsmiIMFlashAndSound, "tsmiIMFlashAndSound");
      this.tsmiIMFlashAndSound.Click += new System.EventHandler(this.tsmiIMFlashAndSound_Click);
      // 
      // tsmiIMOff
      // 
      this.tsmiIMOff.Name = "tsmiIMOff";
      resources.ApplyResources(this.tsmiIMOff, "tsmiIMOff");
      this.tsmiIMOff.Click += new System.EventHandler(this.tsmiIMOff_Click);
      // 
      // tsmiMissedCall
      // 
      this.tsmiMissedCall.DropDown = this.cmsMissedCall;
      this.tsmiMissedCall.Name = "tsmiMissedCall";
      resources.ApplyResources(this.tsmiMissedCall, "tsmiMissedCall");
      // 
      // cmsMissedCall
      // 
      this.cmsMissedCall.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsMissedCall.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiNotificationOn,
            this.tsmiNotificationOff});
      this.cmsMissedCall.Name = "cmsMissedCall";
      this.cmsMissedCall.OwnerItem = this.tsmiMissedCall;
      resources.ApplyResources(this.cmsMissedCall, "cmsMissedCall");
      this.cmsMissedCall.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiNotificationOn
      // 
      this.tsmiNotificationOn.Name = "tsmiNotificationOn";
      resources.ApplyResources(this.tsmiNotificationOn, "tsmiNotificationOn");
      this.tsmiNotificationOn.Click += new System.EventHandler(this.tsmiNotificationOn_Click);
      // 
      // tsmiNotificationOff
      // 
      this.tsmiNotificationOff.Name = "tsmiNotificationOff";
      resources.ApplyResources(this.tsmiNotificationOff, "tsmiNotificationOff");
      this.tsmiNotificationOff.Click += new System.EventHandler(this.tsmiNotificationOff_Click);
      // 
      // tsmiAlertCallQueue
      // 
      resources.ApplyResources(this.tsmiAlertCallQueue, "tsmiAlertCallQueue");
      this.tsmiAlertCallQueue.Name = "tsmiAlertCallQueue";
      this.tsmiAlertCallQueue.Click += new System.EventHandler(this.tsmiAlertCallQueue_Click);
      // 
      // tsmiNotificationHelp
      // 
      this.tsmiNotificationHelp.Name = "tsmiNotificationHelp";
      resources.ApplyResources(this.tsmiNotificationHelp, "tsmiNotificationHelp");
      this.tsmiNotificationHelp.Click += new System.EventHandler(this.tsmiNotificationHelp_Click);
      // 
      // tsmiInACall
      // 
      this.tsmiInACall.CheckOnClick = true;
      this.tsmiInACall.DropDown = this.cmsInACall;
      resources.ApplyResources(this.tsmiInACall, "tsmiInACall");
      this.tsmiInACall.Name = "tsmiInACall";
      // 
      // cmsInACall
      // 
      this.cmsInACall.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsInACall.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiInACallOn,
            this.tsmiInACallOff});
      this.cmsInACall.Name = "cmsSettings";
      this.cmsInACall.OwnerItem = this.tsmiInACall;
      resources.ApplyResources(this.cmsInACall, "cmsInACall");
      this.cmsInACall.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiInACallOn
      // 
      this.tsmiInACallOn.CheckOnClick = true;
      this.tsmiInACallOn.Name = "tsmiInACallOn";
      resources.ApplyResources(this.tsmiInACallOn, "tsmiInACallOn");
      this.tsmiInACallOn.Tag = "1";
      this.tsmiInACallOn.Click += new System.EventHandler(this.tsmiInACallEnabled_Click);
      // 
      // tsmiInACallOff
      // 
      this.tsmiInACallOff.Name = "tsmiInACallOff";
      resources.ApplyResources(this.tsmiInACallOff, "tsmiInACallOff");
      this.tsmiInACallOff.Tag = "0";
      this.tsmiInACallOff.Click += new System.EventHandler(this.tsmiInACallEnabled_Click);
      // 
      // tsmiOperationalMode
      // 
      this.tsmiOperationalMode.DropDown = this.cmsOperationMode;
      resources.ApplyResources(this.tsmiOperationalMode, "tsmiOperationalMode");
      this.tsmiOperationalMode.Name = "tsmiOperationalMode";
      // 
      // cmsOperationMode
      // 
      this.cmsOperationMode.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.cmsOperationMode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiClientSide,
            this.tsmiServerSide});
      this.cmsOperationMode.Name = "cmsOperationMode";
      this.cmsOperationMode.OwnerItem = this.tsmiOperationalMode;
      resources.ApplyResources(this.cmsOperationMode, "cmsOperationMode");
      this.cmsOperationMode.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmsMenu_Closing);
      // 
      // tsmiClientSide
      // 
      this.tsmiClientSide.Name = "tsmiClientSide";
      resources.ApplyResources(this.tsmiClientSide, "tsmiClientSide");
      this.tsmiClientSide.Click += new System.EventHandler(this.tsmiClientSide_Click);
      // 
      // tsmiServerSide
      // 
      this.tsmiServerSide.Name = "tsmiServerSide";
      resources.ApplyResources(this.tsmiServerSide, "tsmiServerSide");
      this.tsmiServerSide.Click += new System.EventHandler(this.tsmiServerSide_Click);
      // 
      // tsmiLogout
      // 
      resources.ApplyResources(this.tsmiLogout, "tsmiLogout");
      this.tsmiLogout.Name = "tsmiLogout";
      this.tsmiLogout.Click += new System.EventHandler(this.tsmiLogout_Click);
      // 
      // tsmiAbout
      // 
      resources.ApplyResources(this.tsmiAbout, "tsmiAbout");
      this.tsmiAbout.Name = "tsmiAbout";
      this.tsmiAbout.Click += new System.EventHandler(this.tsmiAbout_Click);
      // 
      // tsmiResetLight
      // 
      resources.ApplyResources(this.tsmiResetLight, "tsmiResetLight");
      this.tsmiResetLight.Name = "tsmiResetLight";
      this.tsmiResetLight.Click += new System.EventHandler(this.tsmiResetLight_Click);
      // 
      // tsmiExit
      // 
      resources.ApplyResources(this.tsmiExit, "tsmiExit");
      this.tsmiExit.Name = "tsmiExit";
      this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
      // 
      // btnClose
      // 
      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.Name = "btnClose";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // btnTest
      // 
      resources.ApplyResources(this.btnTest, "btnTest");
      this.btnTest.Name = "btnTest";
      this.btnTest.UseVisualStyleBackColor = true;
      this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
      // 
      // button1
      // 
      resources.ApplyResources(this.button1, "button1");
      this.button1.Name = "button1";
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Click += new System.EventHandler(this.button1_Click);
      // 
      // backgroundWorker2
      // 
      this.backgroundWorker2.WorkerSupportsCancellation = true;
      this.backgroundWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker2_DoWork);
      this.backgroundWorker2.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker2_RunWorkerCompleted);
      // 
      // backgroundWorker1
      // 
      this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
      // 
      // tmrGraphRecover
      // 
      this.tmrGraphRecover.Tick += new System.EventHandler(this.tmrGraphRecover_Tick);
      // 
      // button2
      // 
      resources.ApplyResources(this.button2, "button2");
      this.button2.Name = "button2";
      this.button2.UseVisualStyleBackColor = true;
      this.button2.Click += new System.EventHandler(this.button2_Click);
      // 
      // frmBusylightMain
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ControlBox = false;
      this.Controls.Add(this.button2);
      this.Controls.Add(this.button1);
      this.Controls.Add(this.btnTest);
      this.Controls.Add(this.btnClose);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "frmBusylightMain";
      this.ShowInTaskbar = false;
      this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmBusylightMain_FormClosing);
      this.Load += new System.EventHandler(this.frmBusylightMain_Load);
      this.Shown += new System.EventHandler(this.frmBusylightMain_Shown);
      this.cmsMenu.ResumeLayout(false);
      this.cmsSound.ResumeLayout(false);
      this.cmsRingTone.ResumeLayout(false);
      this.cmsVolume.ResumeLayout(false);
      this.cmsColor.ResumeLayout(false);
      this.cmsBusyInACall.ResumeLayout(false);
      this.cmsMeeting.ResumeLayout(false);
      this.cmsDoNotDisturb.ResumeLayout(false);
      this.cmsBrightness.ResumeLayout(false);
      this.cmsNotifications.ResumeLayout(false);
      this.cmsIncomingCallNotification.ResumeLayout(false);
      this.cmsIncomingMeetingNotification.ResumeLayout(false);
      this.cmsIMAlert.ResumeLayout(false);
      this.cmsMissedCall.ResumeLayout(false);
      this.cmsInACall.ResumeLayout(false);
      this.cmsOperationMode.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #endregion

  }
}
