/*
 * Keeps a Microsoft Graph presence reading current for the signed-in user and reports changes
 * through static events. Start records the parent window and starts the integration. That builds
 * one shared MSAL public client, acquires a token and launches a loop that fetches presence every
 * GraphPollSleeptime milliseconds. Each new token schedules its own refresh about a minute before
 * expiry. HTTP 429 replies lengthen the poll interval, and a timer firing every one to two hours
 * shortens it again. The NetworkAvailable setter starts or stops the integration after startup,
 * and a Forbidden reply from Graph shuts the application down.
 */
using FlaUI.Core.WindowsAPI;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Broker;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Zentadex
{
    internal partial class MSGraphClient
    {
        /// <summary>
        /// Shared by the poll loop, the 429 back-off and the recovery timer, and read again on each
        /// poll, so a change applies from the next cycle. Start overwrites the 3000 ms default with
        /// the configured value.
        /// </summary>
        internal static int GraphPollSleeptime { get; set; } = 3000;

        private static event Action onConnected;
        /// <summary>
        /// Each public event adds a handler only when that delegate is not already in the
        /// invocation list. Subscribing the same method twice therefore still gets one call per
        /// raise.
        /// </summary>
        public static event Action OnConnected
        {
            add
            {
                if (onConnected == null || !onConnected.GetInvocationList().Contains(value)) onConnected += value;
            }
            remove
            {
                onConnected -= value;
            }
        }
        private static event Action onDisconnected;
        public static event Action OnDisconnected
        {
            add
            {
                if (onDisconnected == null || !onDisconnected.GetInvocationList().Contains(value)) onDisconnected += value;
            }
            remove
            {
                onDisconnected -= value;
            }
        }
        private static event Action<string, string> onPresenceChanged;
        public static event Action<string, string> OnPresenceChanged
        {
            add
            {
                if (onPresenceChanged == null || !onPresenceChanged.GetInvocationList().Contains(value)) onPresenceChanged += value;
            }
            remove
            {
                onPresenceChanged -= value;
            }
        }
        private static event Action<string> onCallEvent;
        public static event Action<string> OnCallEvent
        {
            add
            {
                if (onCallEvent == null || !onCallEvent.GetInvocationList().Contains(value)) onCallEvent += value;
            }
            remove
            {
                onCallEvent -= value;
            }
        }
        private static event Action<string> onInstantMessage;
        public static event Action<string> OnInstantMessage
        {
            add
            {
                if (onInstantMessage == null || !onInstantMessage.GetInvocationList().Contains(value)) onInstantMessage += value;
            }
            remove
            {
                onInstantMessage -= value;
            }
        }
        /// <summary>
        /// Raised with 0, 0 and the exception message when building the MSAL client fails.
        /// </summary>
        private static event Action<int, int, string> onError;
        public static event Action<int, int, string> OnError
        {
            add
            {
                if (onError == null || !onError.GetInvocationList().Contains(value)) onError += value;
            }
            remove
            {
                onError -= value;
            }
        }

        /// <summary>
        /// Static, so every MSGraphClient instance shares one client. A non-null value is what
        /// marks the integration as running.
        /// </summary>
        private static IPublicClientApplication _clientApp;
        /// <summary>
        /// Only set through Token, whose setter reschedules the refresh.
        /// </summary>
        private AuthenticationResult _token = null;
        private BusyLightConfig_NEW config = BusyLightConfig_NEW.Instance;
        /// <summary>
        /// Cancels the poll loop and any in-flight Graph request; replaced on each start.
        /// </summary>
        private CancellationTokenSource ctsIntegration = null;
        /// <summary>
        /// Cancels the pending token refresh; replaced each time a refresh is scheduled.
        /// </summary>
        private CancellationTokenSource ctsRefresh = null;
        private static Random randomobject = null;
        /// <summary>
        /// Remembered so a network reconnect can restart the integration with the same owner window
        /// for sign-in prompts.
        /// </summary>
        private nint _currentParentUIHandle = IntPtr.Zero;
        private System.Timers.Timer tmrGraphRecover = null;
        /// <summary>
        /// Last reported presence pair, compared on each poll so that only changes raise
        /// OnPresenceChanged.
        /// </summary>
        private string oldactivity = string.Empty;
        private string oldavailability = string.Empty;

        public string lasterror = string.Empty;
        /// <summary>
        /// Flips to true on the first successful token; stopIntegration resets it so that
        /// OnConnected fires again after a restart.
        /// </summary>
        public bool IsAuthenticated = false;
        public MSGraphClient()
        {
            randomobject = new Random();
            // Startup begins offline; the owner must set NetworkAvailable to true before Start for
            // the integration to run.
            networkAvailable = false;
            tmrGraphRecover = new System.Timers.Timer();
            tmrGraphRecover.Elapsed += tmrGraphRecover_Tick;
            Logger.WriteLine("MSGraphClient: Client initialized.");
        }

        internal void Start(IntPtr ParentUIHandle)
        {
            // A zero handle returns before startupCompleted is set, so network changes stay
            // ignored and Stop does nothing.
            if(ParentUIHandle ==  IntPtr.Zero)
            {
                Logger.WriteLine("MSGraphClient.Start: parent handle is zero, cannot start");
                return;
            }
            _currentParentUIHandle = ParentUIHandle;
            startIntegration(ParentUIHandle);
            // Set even when startIntegration returned false, so a later network change can still
            // trigger another attempt.
            startupCompleted = true;
        }
        internal void Stop()
        {
            stopIntegration();
        }
        /// <summary>
        /// CallerMemberName fills in the calling method, giving log lines of the form
        /// MSGraphClient.Method: message.
        /// </summary>
        private void WriteLine(string message, [System.Runtime.CompilerServices.CallerMemberName] string callerName = "")
        {
            Logger.WriteLine("{0}.{1}: {2}", nameof(MSGraphClient), callerName, message);
        }

        private async Task PollThread()
        {
            // The source is taken once, so a restart that assigns a new one does not keep this
            // loop alive.
            var cts = ctsIntegration;
            // Cancellation is checked only between polls, so a stop takes effect after the current
            // fetch and sleep.
            while (!cts.IsCancellationRequested)
            {
                await GetPresenceFromGraphV2();
                // Blocks the pool thread instead of awaiting a delay.
                Thread.Sleep(GraphPollSleeptime);
            }
        }
        private void initGraphRecoveryTimer()
        {
            // Random interval from 3,600,000 up to, but not including, 7,200,000 ms. The timer
            // keeps firing at that interval, and each tick steps the poll interval down by one
            // level.
            tmrGraphRecover.Interval = randomobject.Next((int)TimeSpan.FromHours(1).TotalMilliseconds, (int)TimeSpan.FromHours(2).TotalMilliseconds);
            tmrGraphRecover.Enabled = true;
        }
        private void startTokenRefreshTimer()
        {
           
            // A null token, such as after a failed refresh, schedules nothing and leaves any
            // earlier refresh source untouched.
            if(Token == null)
            {
                Logger.WriteLine("MSGraphClient.startTokenRefreshTask: token is null");
                return;
            }

            stopTokenRefreshTask();
            ctsRefresh = new CancellationTokenSource();
            int TimeUntilTokenExpiry = (int)Token.ExpiresOn.LocalDateTime.Subtract(DateTime.Now).TotalSeconds;
            int RenewTimeBeforeExpire = 60;// seconds before token expiry
            // Example: a token expiring in 3600 s is renewed after 3540 s, which is logged as 59
            // minutes.
            int TimeUntilTokenRenew = TimeUntilTokenExpiry - RenewTimeBeforeExpire;
            Logger.WriteLine("MSGraphClient.startTokenRefreshTimer: scheduling refresh in " + (TimeUntilTokenRenew / 60) + " minutes");
            // Passing ctsRefresh.Token to both the delay and the continuation means a cancel
            // before the delay ends stops the refresh from running. Assigning Token inside the
            // continuation goes through the setter, which schedules the next refresh and so keeps
            // the chain going.
            Task.Delay(TimeUntilTokenRenew * 1000, ctsRefresh.Token).ContinueWith(async action =>
            {
                Token = await GetToken();
                Logger.WriteLine("MSGraphClient.TokenRefreshTask: ran token refresh");
            }, ctsRefresh.Token);

        }
        private bool startIntegration(nint ParentUIHandle)
        {
            // Blocks the caller until start, including any interactive sign-in, has finished.
            // Running on the thread pool keeps the inner awaits from needing the caller's
            // synchronization context, which this wait holds.
            return Task.Run(() => startIntegrationAsync(ParentUIHandle)).GetAwaiter().GetResult();
        }
        private async Task<bool> startIntegrationAsync(nint ParentUIHandle)
        {
            Logger.WriteLine("MSGraphClient.startIntegration: called");
            if (!config.UseMSGraph)
            {
                Logger.WriteLine("MSGraphClient.startIntegration: use of MS Graph not selected");
                return false;
            }
            // A non-null _clientApp means an integration is live; only stopIntegration or a failed
            // sign-in clears it, so repeated starts, such as network flaps, are ignored until then.
            if (_clientApp != null)
            {
                Logger.WriteLine("MSGraphClient.startIntegration: already running");
                return false;
            }
            if (!this.NetworkAvailable)
            {
                Logger.WriteLine("MSGraphClient.startIntegration: no network");
                return false;
            }
            // Cancels any earlier poll loop before a fresh source is created, so two loops do not
            // poll together.
            stopIntegrationTask();
            ctsIntegration = new CancellationTokenSource();

            if (!buildMsalApp(ParentUIHandle))
                return false;

            // The configured interval replaces any back-off left from an earlier run.
            GraphPollSleeptime = config.GraphPollSleeptime;
            // Setting Token also schedules its refresh.
            this.Token = await GetToken();
            if (Token == null)
            {
                Logger.WriteLine("MSGraphClient.startIntegration: token is null");
                // Cleared, so the next start signs in again instead of reporting a live integration.
                _clientApp = null;
                return false;
            }
            if (Token.ExpiresOn.LocalDateTime < DateTime.Now)
            {
                Logger.WriteLine("MSGraphClient.startIntegration: token has expired on start");
                return false;
            }
            // The poll loop runs detached and is stopped only through ctsIntegration.
            Task.Run(() => PollThread(), ctsIntegration.Token);
            initGraphRecoveryTimer();
            return true;
        }
        private bool buildMsalApp(nint ParentUIHandle)
        {
            Logger.WriteLine("MSGraphClient.buildMsalApp: called");
            if (_clientApp != null) // Already Built
            {
                Logger.WriteLine("MSGraphClient.buildMsalApp: app already exist");
                return true;
            }

            AzureCloudInstance cloudInstance = AzureCloudInstance.AzurePublic;
            string ClientId = MSGraphClient.PublicCloud_ClientId;
            // The government client ID is chosen whenever CLOUD_INSTANCE is GOVERNMENT_CLOUD. The
            // authority switches to US Government only when CLOUD_AUTHORITY is also
            // GOVERNMENT_AUTHORITY; otherwise it stays on the public cloud.
            if (MSGraphClient.CloudInstance == "GOVERNMENT_CLOUD")
            {
                if (MSGraphClient.CloudAuthority == "GOVERNMENT_AUTHORITY")
                    cloudInstance = AzureCloudInstance.AzureUsGovernment;
                ClientId = MSGraphClient.GovernmentCloud_ClientId;
            }
            string RedirectURI = "https://login.microsoftonline.com/common/oauth2/nativeclient";
            // The native-client redirect URI is kept only when UseEmbeddedWebview is 1 or more;
            // otherwise the loopback URI is used. GetToken reads the same value to choose the
            // embedded web view.
            if (Registry.GetDwordValue("UseEmbeddedWebview", 0) < 1)
            {
                RedirectURI = "http://localhost";
            }
            
            try
            {
                var windowsBrokerOptions = new BrokerOptions(BrokerOptions.OperatingSystems.Windows)
                {
                    Title = "Busylight for MS Teams - Graph Client",
                };
                // Verbose MSAL logging needs a VerboseLogging value of 2 or more; a value of 1
                // builds without it.
                if (Registry.GetDwordValue("VerboseLogging", 0) > 1)
                {
                    Logger.WriteLine("MSGraphClient.stopIntegration: build with logging on");
                    _clientApp = PublicClientApplicationBuilder.Create(ClientId)
                        .WithRedirectUri(RedirectURI) // needed for interactive auth windows    
                        .WithAuthority(cloudInstance, Tenant, true)
                        .WithLogging(Logger.WriteLog, LogLevel.Verbose, true, true)
                        .WithBroker(windowsBrokerOptions)
                        .WithParentActivityOrWindow(() => ParentUIHandle)
                        .Build();
                }
                else
                {
                    _clientApp = PublicClientApplicationBuilder.Create(ClientId)
                        .WithRedirectUri(RedirectURI) // needed for interactive auth windows    
                        .WithAuthority(cloudInstance, Tenant, true)
                        .WithBroker(windowsBrokerOptions)
                        .WithParentActivityOrWindow(() => ParentUIHandle)
                        .Build();
                }
                // Hooks the user token cache into TokenCacheHelper so that silent acquisition in
                // GetToken can draw on it.
                TokenCacheHelper.EnableSerialization(_clientApp.UserTokenCache);
            }
            catch (Exception ex)
            {
                onError?.Invoke(0, 0, ex.Message);
                Logger.WriteLine("MSGraphClient.startIntegration: exception: " + ex.ToString());
                return false;
            }
            Logger.WriteLine("MSGraphClient.buildMsalApp: success");
            return true;
        }
        private bool stopIntegration()
        {
            Logger.WriteLine("MSGraphClient.stopIntegration: called");
            // Does nothing until Start has succeeded once and while no client exists, so repeated
            // network drops are harmless.
            if(!startupCompleted)
            {
                Logger.WriteLine("MSGraphClient.stopIntegration: startup not completed");
                return false;
            }
            if (_clientApp == null)
            {
                Logger.WriteLine("MSGraphClient.stopIntegration: not running");
                return false;
            }
            stopIntegrationTask();
            stopTokenRefreshTask();
            _clientApp = null;
            IsAuthenticated = false;
            tmrGraphRecover.Enabled = false;
            // Clearing the stored availability makes the first poll after a restart report
            // presence even when it has not changed.
            oldavailability = string.Empty;
            return true;
        }
        private void ExtendPollSleeptime()
        {
            // Back-off ladder 3000, 5000, 7000, 10000, 15000, 20000 ms, one step per 429 reply.
            // Values not on the ladder, such as a configured 4000, match no case and stay as they
            // are.
            switch (GraphPollSleeptime)
            {
                case 3000:
                    GraphPollSleeptime = GraphPollSleeptime + 2000;
                    break;
                case 5000:
                    GraphPollSleeptime = GraphPollSleeptime + 2000;
                    break;
                case 7000:
                    GraphPollSleeptime = GraphPollSleeptime + 3000;
                    break;
                case 10000:
                    GraphPollSleeptime = GraphPollSleeptime + 5000;
                    break;
                case 15000:
                    GraphPollSleeptime = GraphPollSleeptime + 5000;
                    break;
                case 20000:
                    // At the top of the ladder the interval stays at 20000 ms and the notice is
                    // shown once, with the flag kept in config.
                    if (!config.MSGraphLimitationToastShown)
                    {
                        config.MSGraphLimitationToastShown = true;
                        ShowGraphLimitationToast();
                    }
                    // unable to poll more aggressively. show Toast     
                    break;
            }
        }
        private void tmrGraphRecover_Tick(object sender, EventArgs e)
        {
            // Steps down only while the interval is above the registry baseline, which defaults to
            // 3000. Example: 10000 becomes 7000 on one tick and 5000 on the next, down to the
            // baseline.
            if (GraphPollSleeptime > Registry.GetDwordValue("GraphPollSleeptime", 3000))
            {
                int oldpolltime = GraphPollSleeptime;
                switch (GraphPollSleeptime)
                {
                    case 20000:
                        GraphPollSleeptime = 15000;
                        break;
                    case 15000:
                        GraphPollSleeptime = 10000;
                        break;
                    case 10000:
                        GraphPollSleeptime = 7000;
                        break;
                    case 7000:
                        GraphPollSleeptime = 5000;
                        break;
                    case 5000:
                        GraphPollSleeptime = 3000;
                        break;
                }
                Logger.WriteLine(string.Format("MSGraphClient.tmrGraphRecover_Tick: Old sleep time: {0} - New sleep time: {1}", oldpolltime, GraphPollSleeptime));
            }
        }
        private void stopRunningThread(CancellationTokenSource ctsource)
        {
            // Cancels the given source, which ends the loop or refresh watching its token. A null
            // source is only logged.
            if (ctsource != null)
            {
                Logger.WriteLine("MSGraphClient.Stopping thread.");
                ctsource.Cancel(); // stop the running thread
                ctsource = null; // destroy current cancellation token source
            }
            else
                Logger.WriteLine("MSGraphClient.StopRunningThread: ctsToken not initialized");
        }
        private void stopTokenRefreshTask()
        {
            Logger.WriteLine("MSGraphClient.stopTokenRefreshTask: trying");
            this.stopRunningThread(this.ctsRefresh);
        }
        private void stopIntegrationTask()
        {
            Logger.WriteLine("MSGraphClient.stopIntegrationTask: trying");
            this.stopRunningThread(this.ctsIntegration);
        }
        /// <summary>
        /// Uses a new HttpClient per call and ctsIntegration's token, so stopping the integration
        /// aborts a request in flight.
        /// </summary>
        async Task<string> GetHttpContentWithToken(string url, string token)
        {
            using HttpClient httpClient = new HttpClient();
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, url);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                using HttpResponseMessage response = await httpClient.SendAsync(request, ctsIntegration.Token);
                var content = await response.Content.ReadAsStringAsync();
                // A 429 body is replaced by the sentinel "Error 429" that GetPresenceFromGraphV2
                // compares against. Other error statuses pass their body through to be parsed as
                // JSON.
                if ((int)response.StatusCode == 429)
                {
                    content = "Error 429";
                }
                return content;
            }
            catch (Exception ex)
            {
                // Any failure, including cancellation, gives an empty string, which the poll
                // treats as nothing to report.
                lasterror = ex.ToString();
                Logger.WriteLine("MSGraphClient.GetHttpContentWithToken Exception: " + ex?.ToString());
                return string.Empty;
            }
        }
        private void WaitRandomly()
        {
            // Pauses 15 to 45 s, upper bound excluded, blocking the poll thread, on top of the
            // lengthened interval.
            int TimeoutResume = randomobject.Next(15000, 45000);
            Logger.WriteLine("MSGraphClient.WaitRandomly: Pausing Graph for " + (TimeoutResume / 1000) + " seconds");
            Thread.Sleep(TimeoutResume);
        }
        private async Task GetPresenceFromGraphV2()
        {
            // https://docs.microsoft.com/en-us/graph/api/presence-get?view=graph-rest-1.0&tabs=http#optional-query-parameters
            string message = await GetPresenceV2();

            // Also covers the case where GetPresenceV2 had no token and only fetched one.
            if (string.IsNullOrEmpty(message))
            {
                Logger.WriteLine("MSGraphClient.GetPresenceFromGraphV2: message empty");
                return;
            }
            if (message == "Error 429") // requests being blocked due to too many requests 
            {
                int oldsleeptime = GraphPollSleeptime;
                ExtendPollSleeptime(); // extend poll delay
                Logger.WriteLine(string.Format("MSGraphClient.GetPresenceFromGraphV2: Error 429 ocurred - too many requests. Old sleep time: {0} - New sleep time: {1}",oldsleeptime, GraphPollSleeptime));
                WaitRandomly(); // Sometimes requests appear to start working right after we hit 429... lets hang out for a bit, there is no rush anyway
                return;
            }
            dynamic eventobject;
            try // if the server does not respond with valid json we need to catch the error.
            {
                eventobject = JObject.Parse(message);
            }
            catch (Newtonsoft.Json.JsonException jex)
            {
                Logger.WriteLine("MSGraphClient.GetPresenceFromGraphV2: JsonException: " +jex.Message);
                return;
            }
            
            dynamic Error = eventobject.error;
            if (Error != null)
            {
                // Forbidden stops the integration, shows a modal dialog, then closes the
                // application mutex and exits. The log line below still runs after these calls
                // return.
                if (Error.code != null)
                    if (Error.code == "Forbidden")
                    {
                        stopIntegration();
                        frmErrorDuplicate f = new frmErrorDuplicate(frmErrorDuplicate.DuplicateErrorType.AccessForbidden);
                        f.ShowDialog();
                        Program.mutex.Close();
                        Application.Exit();
                    }
                Logger.WriteLine("MSGraphClient.GetPresenceFromGraphV2: recieved unhandled error: " +
                                 (Error.code ?? "code not included"));
            }
            else
            {
                string activity = eventobject.activity;
                string availability = eventobject.availability;
                // Either field changing raises the event once with both values. Example:
                // Available/Available followed by Busy/InACall raises it once; repeating
                // Busy/InACall raises nothing.
                if (availability != oldavailability || activity != oldactivity)
                {
                    oldavailability = availability;
                    oldactivity = activity;
                    onPresenceChanged(activity, availability);
                }

            }
        }
        /// <summary>
        /// Returns the raw response body, or an empty string when there is no token.
        /// </summary>
        internal async Task<string> GetPresenceV2()
        {
            string retval = string.Empty;
            if (Token != null)
            {
                retval = await GetHttpContentWithToken(MSGraphClient.graphAPIEndpoint, Token.AccessToken);
                Logger.WriteLine("MSGraphClient.GetPresenceV2: Presence data retrieved: " + retval);
            }
            else
            {
                Logger.WriteLine("MSGraphClient.GetPresenceV2: token not loaded");
                // A failed refresh leaves no token, so one is fetched again for the next poll; a
                // new token also schedules the next refresh.
                Token = await GetToken();
            }
            return retval;
        }
        public async Task<AuthenticationResult> GetToken()
        {
            AuthenticationResult retval = null;
            var app = PublicClientApp;
            var accounts = await app.GetAccountsAsync();
            var firstAccount = accounts.FirstOrDefault();

            // With no cached account, the operating system account is tried, which the Windows
            // broker can sign in silently.
            if (firstAccount == null)
            {
                firstAccount = PublicClientApplication.OperatingSystemAccount;
            }
            try
            {
                // Silent acquisition first. Only MsalUiRequiredException leads on to an
                // interactive prompt; any other failure leaves the result null.
                retval = await app.AcquireTokenSilent(scopes, firstAccount).ExecuteAsync();

            }
            catch (MsalUiRequiredException ex)
            {
                Logger.WriteLine("MSGraphClient.GetToken: MsalUiRequiredException: " + ex.Message);
                bool useEmbeddedView = Registry.GetDwordValue("UseEmbeddedWebview", 0) > 0;
                try
                {
                    // Prompts with account selection and forwards the claims carried by the
                    // exception. UseEmbeddedWebview above zero selects the embedded web view.
                    retval = await app.AcquireTokenInteractive(scopes)
                        .WithAccount(accounts.FirstOrDefault())
                        .WithPrompt(Prompt.SelectAccount)
                        .WithClaims(ex.Claims)
                        .WithUseEmbeddedWebView(useEmbeddedView)
                        .ExecuteAsync();
                }
                catch (MsalException msalex)
                {
                    lasterror = msalex.Message;
                    Logger.WriteLine($"MSGraphClient.GetToken: MsalException Acquiring Token:{System.Environment.NewLine}{msalex}");
                }
                catch (HttpRequestException hre)
                {
                    Logger.WriteLine($"MSGraphClient.GetToken: MsalException Acquiring Token:{System.Environment.NewLine}{hre}");
                }
            }
            catch (Exception ex)
            {
                lasterror = ex.Message;
                Logger.WriteLine($"MSGraphClient.GetToken: Exception Acquiring Token Silently:{System.Environment.NewLine}{ex}");
            }
            if (retval != null)
            {
                // OnConnected fires only on the change from unauthenticated to authenticated, not
                // on each refresh.
                if (!IsAuthenticated)
                {
                    IsAuthenticated = true;
                    if(onConnected != null)
                    {
                        onConnected();
                    }
                    
                }
            }
            return retval;
        }
        /// <summary>
        /// Null until buildMsalApp succeeds and again after stopIntegration. GetToken reads it
        /// directly.
        /// </summary>
        public static IPublicClientApplication PublicClientApp { get { return _clientApp; } }
        internal static string PublicCloud_ClientId { get { return Registry.GetStringValue("AzureADClientID", "YOUR_PUBLIC_CLOUD_CLIENT_ID"); } }
        /// <summary>
        /// Reads the same AzureADClientID value as the public-cloud property; the two differ only
        /// in their default.
        /// </summary>
        internal static string GovernmentCloud_ClientId { get { return Registry.GetStringValue("AzureADClientID", "YOUR_GOVERNMENT_CLOUD_CLIENT_ID"); } }
        private static string Tenant { get { return Registry.GetStringValue("AzureADTenantType", "organizations"); } }
        private static string CloudInstance { get { return Registry.GetStringValue("CLOUD_INSTANCE", "PUBLIC_CLOUD"); } }
        private static string CloudAuthority { get { return Registry.GetStringValue("CLOUD_AUTHORITY", "PUBLIC_AUTHORITY"); } }
        /// <summary>
        /// These registry-backed values are read on every access, so edits apply at the next build
        /// or poll.
        /// </summary>
        private static string graphAPIEndpoint { get { return Registry.GetStringValue("GraphAPIEndpoint", "https://graph.microsoft.com/v1.0/me/presence"); } }
        private static string[] scopes
        {
            get
            {
                // The requested scopes default to user.read and presence.read when the registry
                // holds none.
                return Registry.GetStringArray("GraphApiScopes", new string[] { "user.read", "presence.read" }, out _);
            }
        }

        private AuthenticationResult Token
        {
            get => _token;
            set
            {
                // Reference comparison: assigning the same result does not reschedule, while any
                // new value, including null, goes through startTokenRefreshTimer.
                if (value == _token)
                    return;
                _token = value;
                startTokenRefreshTimer();
            }
        }
        public bool NetworkAvailable
        {
            get => networkAvailable;
            set
            {
                // Only real changes act. Before startup completes, the value is just stored, so
                // the first start can read it.
                if (value == networkAvailable)
                    return;
                networkAvailable = value;
                if (!startupCompleted)
                {
                    Logger.WriteLine("MSGraphClient.NetworkChanged: startup not finished");
                    return;
                }
                if (value)
                {
                    // Going online restarts the integration synchronously, which can include a
                    // sign-in prompt. Going offline stops it.
                    this.startIntegration(this._currentParentUIHandle);
                }
                else
                {
                    this.stopIntegration();
                }
            }
        }
        private bool networkAvailable;
        private bool startupCompleted;

    }
}
