/*
 * Reads and changes microphone state through the Windows Core Audio API wrapped by NAudio.
 * GetMicrophoneState walks every active capture endpoint and its audio sessions, and reports
 * active when any session is running; it logs per-session detail at higher verbosity. MuteMic and
 * UnmuteMic set the mute flag on the default communications capture device. GetMicCardState
 * returns inactive without querying any device. All members are static and keep no state between
 * calls.
 */
using System;
using NAudio.CoreAudioApi;

namespace Zentadex
{
    class MicrophoneHelper
    {
        public static Microphone_Status GetMicrophoneState
        {
            get
            {
                // if not otherwise determined, we expect the microphone to be inactive
                Microphone_Status microphoneStatus = Microphone_Status.inactive;
                NAudio.CoreAudioApi.Interfaces.PropVariant propVariant = new NAudio.CoreAudioApi.Interfaces.PropVariant();

                try
                {
                    var enumerator = new MMDeviceEnumerator();
                    var endpoints = enumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
                    // The loop does not stop early, so every endpoint and session is visited; once
                    // any session sets the status to active, it stays active.
                    foreach (var endpoint in endpoints)
                    {
                        AudioSessionManager sessionManager = null;
                        // The finally below disposes this endpoint's session manager even if
                        // reading its sessions throws, before the exception reaches the outer
                        // catch.
                        try
                        {
                            sessionManager = endpoint.AudioSessionManager;
                            var sessions = sessionManager.Sessions;
                            for (int i = 0; i < sessions.Count; i++)
                            {
                                var session = sessions[i];
                                // Per-session details are written only when the verbosity level is
                                // 2 or higher.
                                if (Logger.VerboseLoggingEnabled > 1)
                                {
                                    Logger.WriteLine(String.Format("Displayname {0}  State: {1} Mute: {2} Volume: {3} ",
                                        session.DisplayName,
                                        session.State,
                                        session.SimpleAudioVolume.Mute,
                                        session.SimpleAudioVolume.Volume));
                                }
                                var active = session.State == NAudio.CoreAudioApi.Interfaces.AudioSessionState.AudioSessionStateActive;
                                if (active)
                                {
                                    microphoneStatus = Microphone_Status.active;
                                }
                            }
                        }
                        finally
                        {
                            sessionManager?.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so the result reflects only the sessions
                    // seen before the failure; for example, it is active if an active session was
                    // found first.
                    Logger.WriteLine("Exception: " + ex.Message);
                }
                finally
                {
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(propVariant.pointerValue);
                }

                // if none is found
                return microphoneStatus;
            }
        }

        public static void MuteMic()
        {
            var enumerator = new MMDeviceEnumerator();
            // Unlike the state query, this has no error handling, so a failed device lookup or
            // mute change throws to the caller.
            var microphone = enumerator.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Communications);
            microphone.AudioEndpointVolume.Mute = true;
            Logger.WriteLine("MicrophoneHelper.MuteMic: called");
        }
        public static void UnmuteMic()
        {
            var enumerator = new MMDeviceEnumerator();
            var microphone = enumerator.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Communications);
            microphone.AudioEndpointVolume.Mute = false;
            Logger.WriteLine("MicrophoneHelper.UnmuteMic: called");
        }
        public static Microphone_Status GetMicCardState
        {
            get
            {
                return Microphone_Status.inactive;
            }
        }
    }
}
