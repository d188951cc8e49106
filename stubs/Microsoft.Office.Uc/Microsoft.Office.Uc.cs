// Stand-in for Microsoft.Office.Uc, the COM interop of the IM provider's Office integration
// interface, which is not served. It holds only the interfaces, enums and event delegates that the
// program calls; it computes nothing. The IM provider, a Windows COM server, implements them.
namespace Microsoft.Office.Uc
{
    public enum OIInterface { oiInterfaceILyncClient = 1 }

    public enum ContactInformationType
    {
        ucPresenceAvailability = 0,
        ucPresenceActivity = 1,
        ucPresenceActivityId = 2,
        ucPresenceAttributionString = 3
    }

    public enum ContactSubscriptionRefreshRate { ucSubscriptionRefreshRateHigh = 1 }

    public delegate void _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler();
    public delegate void _ILyncClientEvents_OnNotificationReceivedEventHandler(LyncClient _eventSource, LyncClientNotificationReceivedEventData _eventData);
    public delegate void _IConversationManagerEvents_OnConversationAddedEventHandler(ConversationManager _eventSource, ConversationManagerEventData _eventData);
    public delegate void _IContactEvents_OnUriChangedEventHandler(Contact _eventSource, UriChangedEventData _eventData);
    public delegate void _IContactEvents_OnContactInformationChangedEventHandler(Contact _eventSource, ContactInformationChangedEventData _eventData);

    public interface UCOfficeIntegration
    {
        string GetAuthenticationInfo(string _version);
        object GetInterface(string _version, OIInterface _interface);
        event _IUCOfficeIntegrationEvents_OnShuttingDownEventHandler OnShuttingDown;
    }

    public interface LyncClient
    {
        Self Self { get; }
        ContactManager ContactManager { get; }
        ConversationManager ConversationManager { get; }
        event _ILyncClientEvents_OnNotificationReceivedEventHandler OnNotificationReceived;
    }

    /// <summary>
    /// The signed-in user.
    /// </summary>
    public interface Self
    {
        Contact Contact { get; }
    }

    public interface Contact
    {
        string Uri { get; }
        ContactInformationDictionary BatchGetContactInformation(ContactInformationType[] _contactInformationTypes);
        event _IContactEvents_OnUriChangedEventHandler OnUriChanged;
        event _IContactEvents_OnContactInformationChangedEventHandler OnContactInformationChanged;
    }

    public interface ContactInformationDictionary
    {
        ContactInformationType[] Keys { get; }
        object this[ContactInformationType _key] { get; }
    }

    public interface ContactManager
    {
        ContactSubscription CreateSubscription();
    }

    public interface ContactSubscription
    {
        void AddContact(Contact _contact);
        void Subscribe(ContactSubscriptionRefreshRate _refreshRate, ContactInformationType[] _contactInformationTypes);
        void Unsubscribe();
    }

    public interface ConversationManager
    {
        event _IConversationManagerEvents_OnConversationAddedEventHandler OnConversationAdded;
    }

    public interface UriChangedEventData
    {
        string OldUri { get; }
        string NewUri { get; }
    }

    public interface LyncClientNotificationReceivedEventData { }

    public interface ConversationManagerEventData { }

    public interface ContactInformationChangedEventData { }
}
