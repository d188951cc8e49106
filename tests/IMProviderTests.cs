/*
 * Checks the IM provider code against registry values under Software\IM Providers and against a
 * fake COM server. Registry tests write values through the inherited Set helper and read them back
 * through OfficeIMClient and IMProvider. The presence test plants FakeProvider in OfficeIMClient's
 * private IMClient field, calls the private connect method and drives presence changes through the
 * fake's event. The last test builds the Teams settings dialog inside OnUIThread and invokes its
 * button handler by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Uc;
using Microsoft.Win32;
using OfficeIMLib;
using Xunit;

namespace Zentadex.Tests
{
    public class IMProviderTests : TestRegistry
    {
        private const string Providers = @"Software\IM Providers";

        [Fact]
        public void DefaultIMAppAndUpAndRunningFollowTheRegistry()
        {
            // DefaultIMApp reads as an empty string both when no value exists and when the value
            // is the DWORD 5; setting the property makes the getter return MsTeams.
            Assert.Equal("", OfficeIMClient.DefaultIMApp);
            Set(RegistryHive.CurrentUser, Providers, "DefaultIMApp", 5);
            Assert.Equal("", OfficeIMClient.DefaultIMApp);
            OfficeIMClient.DefaultIMApp = "MsTeams";
            Assert.Equal("MsTeams", OfficeIMClient.DefaultIMApp);

            // UpAndRunning gives 0 both for a missing value and for the string "2"; of the DWORDs,
            // IsUpAndRunning is false for 1 and true for 2.
            Assert.Equal(0, OfficeIMClient.UpAndRunning("MsTeams"));
            Set(RegistryHive.CurrentUser, Providers + @"\MsTeams", "UpAndRunning", "2");
            Assert.Equal(0, OfficeIMClient.UpAndRunning("MsTeams"));
            Set(RegistryHive.CurrentUser, Providers + @"\MsTeams", "UpAndRunning", 1);
            Assert.False(OfficeIMClient.IsUpAndRunning("MsTeams"));
            Set(RegistryHive.CurrentUser, Providers + @"\MsTeams", "UpAndRunning", 2);
            Assert.True(OfficeIMClient.IsUpAndRunning("MsTeams"));
        }

        [Fact]
        public void ReadIMProvidersListsEachProviderWithItsState()
        {
            // With no providers the list is empty and the default provider reads as the dash
            // string.
            Assert.Empty(IMProvider.ReadIMProviders());
            Assert.Equal("-------------", IMProvider.GetDefaultProvider());
            Set(RegistryHive.CurrentUser, Providers + @"\MsTeams", "UpAndRunning", 2);
            // Lync has a key but no UpAndRunning value, which the list reports as -1, unlike
            // UpAndRunning's 0 for a missing value.
            Set(RegistryHive.CurrentUser, Providers + @"\Lync", "Other", 1);
            var providers = IMProvider.ReadIMProviders();
            Assert.Equal(2, providers.Count);
            Assert.Equal(2, providers.Find(p => p.name.Equals("MsTeams", StringComparison.OrdinalIgnoreCase)).upandrunning);
            Assert.Equal(-1, providers.Find(p => p.name.Equals("Lync", StringComparison.OrdinalIgnoreCase)).upandrunning);
        }

        /// <summary>
        /// Stands for the IM provider's COM server: the integration object, the client, the
        /// signed-in contact and its subscription.
        /// </summary>
        private class FakeProvider : UCOfficeIntegration, LyncClient, Self, Contact, ContactInformationDictionary, ContactManager, ContactSubscription, ConversationManager
        {
            /// <summary>
            /// Backs both Keys and the indexer; a key never added makes the indexer throw
            /// KeyNotFoundException.
            /// </summary>
            public Dictionary<ContactInformationType, object> Info = new Dictionary<ContactInformationType, object>();
            public bool Subscribed;
            public event _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler OnShuttingDown;
            public event _ILyncClientEvents_OnNotificationReceivedEventHandler OnNotificationReceived;
            public event _IContactEvents_OnUriChangedEventHandler OnUriChanged;
            public event _IContactEvents_OnContactInformationChangedEventHandler OnContactInformationChanged;
            public event _IConversationManagerEvents_OnConversationAddedEventHandler OnConversationAdded;

            /// <summary>
            /// True while any of the five events holds a handler, so the test can check that Stop
            /// unhooked them all.
            /// </summary>
            public bool HasHandlers => OnShuttingDown != null || OnNotificationReceived != null || OnUriChanged != null || OnContactInformationChanged != null || OnConversationAdded != null;
            /// <summary>
            /// The event carries null data, so reports after a change show the new values only if
            /// the client rereads them.
            /// </summary>
            public void ChangePresence(int availability, string activity)
            {
                Info[ContactInformationType.ucPresenceAvailability] = availability;
                Info[ContactInformationType.ucPresenceActivityId] = activity;
                OnContactInformationChanged?.Invoke(this, null);
            }

            public string GetAuthenticationInfo(string _version) => "<authenticationinfo>";
            /// <summary>
            /// Every interface request returns the same object, so the client, contact, contact
            /// manager, subscription and conversation manager are all this fake.
            /// </summary>
            public object GetInterface(string _version, OIInterface _interface) => this;
            Self LyncClient.Self => this;
            public ContactManager ContactManager => this;
            public ConversationManager ConversationManager => this;
            Contact Self.Contact => this;
            public string Uri => "sip:user@example.org";
            public ContactInformationDictionary BatchGetContactInformation(ContactInformationType[] types) => this;
            /// <summary>
            /// Keys copies Info's keys into a new array, so later writes to Info do not change an
            /// array already handed out.
            /// </summary>
            public ContactInformationType[] Keys => new List<ContactInformationType>(Info.Keys).ToArray();
            public object this[ContactInformationType key] => Info[key];
            public ContactSubscription CreateSubscription() => this;
            public void AddContact(Contact _contact) { }
            public void Subscribe(ContactSubscriptionRefreshRate rate, ContactInformationType[] types) => Subscribed = true;
            public void Unsubscribe() => Subscribed = false;
        }

        [Fact]
        public void ConnectedClientReportsTheContactsAvailabilityAndActivityUntilStopped()
        {
            var provider = new FakeProvider();
            // The activity text is null while the activity id is Free, and the first report shows
            // Free, so the id is what gets reported.
            provider.Info[ContactInformationType.ucPresenceAvailability] = 3000;
            provider.Info[ContactInformationType.ucPresenceActivityId] = "Free";
            provider.Info[ContactInformationType.ucPresenceActivity] = null;
            var client = new OfficeIMClient("MsTeams");
            var reports = new List<Tuple<int, string>>();
            // The event is static, so the handler is removed in finally, even when an assert
            // fails.
            Action<int, string> handler = (a, s) => reports.Add(Tuple.Create(a, s));
            OfficeIMClient.OnPresenceChanged += handler;
            try
            {
                // The fake replaces the COM object in IMClient before the private connect method
                // runs, which must subscribe and report the current presence once.
                typeof(OfficeIMClient).GetField("IMClient", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, provider);
                typeof(OfficeIMClient).GetMethod("ConnectToIMClientClientInterface", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, null);
                Assert.True(provider.Subscribed);
                Assert.Equal(Tuple.Create(3000, "Free"), reports[0]);

                // A change event must add a second report, and GetCurrentPresenceStatus must
                // return the same pair.
                provider.ChangePresence(6500, "on-the-phone");
                Assert.Equal(Tuple.Create(6500, "on-the-phone"), reports[1]);
                Assert.Equal(Tuple.Create(6500, "on-the-phone"), client.GetCurrentPresenceStatus());

                // Stop must unsubscribe, remove every event handler from the fake and reset the
                // status to 0 and an empty string.
                client.Stop();
                Assert.False(provider.Subscribed);
                Assert.False(provider.HasHandlers);
                Assert.Equal(Tuple.Create(0, ""), client.GetCurrentPresenceStatus());
            }
            finally { OfficeIMClient.OnPresenceChanged -= handler; }
        }

        [Fact]
        public void TeamsSettingsDialogMakesTeamsTheDefaultIMApp()
        {
            OnUIThread(() =>
            {
                using (var dialog = new frmTeamsSettings())
                {
                    var info = (Label)typeof(frmTeamsSettings).GetField("lblInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    Assert.Equal(Properties.Resources.TeamsNotSelected, info.Text);
                    // The handler is invoked directly with a null sender and empty arguments; it
                    // must store MsTeams as DefaultIMApp and set the label to DefaultIMChanged.
                    typeof(frmTeamsSettings).GetMethod("btnSetDefault_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });
                    Assert.Equal("MsTeams", OfficeIMClient.DefaultIMApp);
                    Assert.Equal(Properties.Resources.DefaultIMChanged, info.Text);
                }
                // The details form is only constructed and disposed, so the test fails only if
                // building it throws.
                using (new frmShowConfigDetails()) { }
            });
        }
    }
}
