using Zentadex;
using Microsoft.Office.Uc;

namespace OfficeIMLib
{
    public partial class OfficeIMClient
    {
        /// <summary>
        /// Connects to the client behind IMClient, takes the signed-in contact as Self, subscribes
        /// to its presence and events, and reports the current presence.
        /// </summary>
        private void ConnectToIMClientClientInterface()
        {
            // CheckCOMInterface accepted version 15 or, failing that, 14.
            string version = IMClient.GetAuthenticationInfo("15.0.0.0") == "<authenticationinfo>" ? "15.0.0.0" : "14.0.0.0";
            lyncClient = (LyncClient)IMClient.GetInterface(version, OIInterface.oiInterfaceILyncClient);
            IMClient.OnShuttingDown += IMClient_OnShuttingDown;
            lyncClient.OnNotificationReceived += LyncClient_OnNotificationReceived;
            lyncClient.ConversationManager.OnConversationAdded += ConversationManager_OnConversationAdded;

            Self = lyncClient.Self.Contact;
            Self.OnUriChanged += Self_OnUriChanged;
            Self.OnContactInformationChanged += contact_OnContactInformationChanged;

            subscription = lyncClient.ContactManager.CreateSubscription();
            subscription.AddContact(Self);
            subscription.Subscribe(ContactSubscriptionRefreshRate.ucSubscriptionRefreshRateHigh, informationTypes);
            Logger.WriteLine("OfficeIMClient: connected to " + SelectedIM + " as " + Self.Uri);

            var pr = GetCurrentPresenceStatus(informationTypes);
            onPresenceChanged?.Invoke(pr.Item1, pr.Item2);
        }

        /// <summary>
        /// Stops the watchdog and undoes the connection, so that a later Start connects again.
        /// </summary>
        public void Stop()
        {
            Logger.WriteLine("OfficeIMClient.Stop: called");
            timerWatchdog?.Dispose();
            timerWatchdog = null;

            subscription?.Unsubscribe();
            subscription = null;
            if (Self != null)
            {
                Self.OnUriChanged -= Self_OnUriChanged;
                Self.OnContactInformationChanged -= contact_OnContactInformationChanged;
                Self = null;
            }
            if (lyncClient != null)
            {
                lyncClient.OnNotificationReceived -= LyncClient_OnNotificationReceived;
                lyncClient.ConversationManager.OnConversationAdded -= ConversationManager_OnConversationAdded;
                lyncClient = null;
            }
            if (IMClient != null)
            {
                IMClient.OnShuttingDown -= IMClient_OnShuttingDown;
                IMClient = null;
            }
        }
    }
}
