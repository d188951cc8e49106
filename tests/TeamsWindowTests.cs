/*
 * These tests cover process watching, the matching of localised status texts, the window client
 * when Teams is absent or unreadable, and the ending of another running instance. To get processes
 * with chosen names, they copy /bin/sleep under those names into the temp folder and start the
 * copies. The copy is made only when it does not exist yet, so later runs reuse it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Zentadex.Tests
{
    public class TeamsWindowTests : TestRegistry
    {
        /// <summary>
        /// A copy of sleep under the chosen name, so the process list shows that name.
        /// </summary>
        private static readonly string SleepCopy = Path.Combine(Path.GetTempPath(), "zdxwatch");

        private static Process StartNamed()
        {
            // Sleeps for 30 seconds, long enough to outlast the test.
            return Process.Start(new ProcessStartInfo(SleepCopy, "30") { UseShellExecute = false });
        }

        [Fact]
        public void ProcessWatcherSeesAProcessUpAndItsExitOnce()
        {
            // A name that matches no process reports it as not running.
            Assert.False(new ProcessWatcher("zdx-absent").IsProcessUp);

            if (!File.Exists(SleepCopy)) File.Copy("/bin/sleep", SleepCopy);
            var first = StartNamed();
            var second = StartNamed();
            var watcher = new ProcessWatcher("zdxwatch");
            int exits = 0;
            string exitedName = null;
            watcher.ProcessExited += (s, name) => { exits++; exitedName = name; };
            // Initialize runs before the first query of IsProcessUp.
            watcher.Initialize();
            Assert.True(watcher.IsProcessUp);

            first.Kill();
            first.WaitForExit();
            Thread.Sleep(500);
            // While a second process with the name runs, killing the first raises no exit.
            Assert.Equal(0, exits);
            second.Kill();
            second.WaitForExit();
            // Waits up to five seconds for the event, then 300 ms more, so a second event would
            // also be counted.
            for (int i = 0; i < 50 && exits == 0; i++) Thread.Sleep(100);
            Thread.Sleep(300);
            Assert.Equal(1, exits);
            // Exactly one event, carrying the watched name.
            Assert.Equal("zdxwatch", exitedName);
            Assert.False(watcher.IsProcessUp);
        }

        [Fact]
        public void AStatusTextIsTheStateWithTheLongestMatchingText()
        {
            // The longer do-not-disturb text with its suffix gives focusing, and the bare text
            // gives do_not_disturb.
            Assert.Equal(TeamsPresenceStates.focusing, Zentadex.OLD.TeamsLocalizer.FindPresenceStatePrefix("Ne pas déranger (travail individuel)"));
            Assert.Equal(TeamsPresenceStates.do_not_disturb, Zentadex.OLD.TeamsLocalizer.FindPresenceStatePrefix("Ne pas déranger"));
            Assert.False(Zentadex.OLD.TeamsLocalizer.IsPresenceStatePrefix("Vardiyada değil", TeamsPresenceStates.on_shift));
            // A status string that begins with the off-shift text plus a time matches off_shift.
            Assert.True(Zentadex.OLD.TeamsLocalizer.IsPresenceStatePrefix("Vardiyada değil, 17:00", TeamsPresenceStates.off_shift));
        }

        [Fact]
        public void AFailingTeamsWindowQueryEndsOnlyItsOwnCheck()
        {
            // A process under the Teams name: reading its windows fails here (no user32).
            string teams = Path.Combine(Path.GetTempPath(), UIA3_FlaUI_Teams.NewTeams_ProcessName);
            if (!File.Exists(teams)) File.Copy("/bin/sleep", teams);
            var process = Process.Start(new ProcessStartInfo(teams, "30") { UseShellExecute = false });
            var client = new daldebexGUIClient();
            try
            {
                client.Start();
                Thread.Sleep(1500);
                client.Stop();
                // After reading the windows fails, the running-check flag is false, and Stop
                // returns without an exception from the client.
                Assert.False((bool)typeof(daldebexGUIClient).GetField("checkTeamsUIRunning", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(client));
            }
            finally
            {
                process.Kill();
                process.WaitForExit();
            }
        }

        [Fact]
        public void AnotherLightProgramIsEndedEvenWhenOneOfItsProcessesEndsFirst()
        {
            string copy = Path.Combine(Path.GetTempPath(), "Busylight");
            if (!File.Exists(copy)) File.Copy("/bin/sleep", copy);
            // One process ends after a second; the other runs for 30.
            Process.Start(new ProcessStartInfo(copy, "1") { UseShellExecute = false });
            var running = Process.Start(new ProcessStartInfo(copy, "30") { UseShellExecute = false });
            OnUIThread(() =>
            {
                // The warning is answered after the first process has ended.
                var answer = new System.Windows.Forms.Timer { Interval = 2000 };
                // Closes the last open form, which is the warning, after two seconds, once the
                // short process has ended.
                answer.Tick += (s, e) => { answer.Stop(); var forms = System.Windows.Forms.Application.OpenForms; forms[forms.Count - 1].Close(); };
                answer.Start();
                BusyLightProcessHandler.Exit_BusyLightProcess();
            });
            // The long-running copy must end within two seconds after the call returns.
            Assert.True(running.WaitForExit(2000));
        }

        [Fact]
        public void GUIClientRaisesNothingWhileTeamsIsAbsent()
        {
            Registry.SetDwordValue("UseTeamsGUIInfo", 1);
            int events = 0;
            Action<PresenceStates> presence = _ => events++;
            Action<NotificationType> toast = _ => events++;
            Action<bool> chat = _ => events++;
            // The events are static, so these handlers also count events from any other client.
            daldebexGUIClient.OnPresenceChanged += presence;
            daldebexGUIClient.OnIncomingCall_NewTeams += toast;
            daldebexGUIClient.OnIncomingChat += chat;
            var client = new daldebexGUIClient();
            try
            {
                client.Start();
                Thread.Sleep(1500);
                client.Stop();
                Assert.Equal(0, events);
                // No event fires and the presence stays unknown.
                Assert.Equal(PresenceStates.unknown, client.GetPresenceState());
            }
            finally
            {
                // Unsubscribed in finally, so later tests' clients do not bump this counter.
                daldebexGUIClient.OnPresenceChanged -= presence;
                daldebexGUIClient.OnIncomingCall_NewTeams -= toast;
                daldebexGUIClient.OnIncomingChat -= chat;
            }
        }
    }
}
