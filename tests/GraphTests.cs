/*
 * Runs the presence client's Graph polling against a local HTTP listener, and the token cache
 * against a fake sign-in handler, checking results through an event, static settings and a cache
 * file. Each GraphTests instance starts a listener on a random port from 20000 to 39999 and points
 * GraphAPIEndpoint at it. It plants a token and a cancellation source in the client's private
 * fields by reflection and records OnPresenceChanged. Each test queues one status and body per
 * expected request, then invokes the client's private methods. TokenCacheTests builds MSAL client
 * apps whose HTTP traffic goes to FakeSignIn and checks that a new app reads the token an earlier
 * one cached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Xunit;

namespace Zentadex.Tests
{
    /// <summary>
    /// OnPresenceChanged is static, so Dispose must unhook this instance's handler or later tests
    /// would also append to this instance's list.
    /// </summary>
    public class GraphTests : TestRegistry, IDisposable
    {
        /// <summary>
        /// Private members of MSGraphClient are found by name with these flags; a renamed member
        /// makes GetField or GetMethod return null, and the next call on it throws
        /// NullReferenceException.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Each tuple is a status code and a body; the listener binds them to requests strictly in
        /// arrival order.
        /// </summary>
        private readonly BlockingCollection<Tuple<int, string>> answers = new BlockingCollection<Tuple<int, string>>();
        private readonly MSGraphClient client = new MSGraphClient();
        private readonly List<string> changes = new List<string>();
        private readonly Action<string, string> handler;

        /// <summary>
        /// A presence server on this machine, named by GraphAPIEndpoint, answers each request with
        /// the next queued status and body; the client holds a token as if signed in.
        /// </summary>
        public GraphTests()
        {
            // Next's upper bound is exclusive, so the port lies between 20000 and 39999.
            int port = new Random().Next(20000, 40000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(() =>
            {
                try
                {
                    // Take blocks this pool thread until a test queues an answer, and the pending
                    // request waits with it; the loop ends only when GetContext or another call
                    // throws.
                    while (true)
                    {
                        var context = listener.GetContext();
                        var answer = answers.Take();
                        byte[] body = Encoding.UTF8.GetBytes(answer.Item2);
                        context.Response.StatusCode = answer.Item1;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }   // the listener was closed
            });
            Registry.SetStringValue("GraphAPIEndpoint", "http://127.0.0.1:" + port + "/v1.0/me/presence");
            var token = new AuthenticationResult("token", false, "id", DateTimeOffset.Now.AddHours(1), DateTimeOffset.Now.AddHours(1), "tenant", null, null, new[] { "presence.read" }, Guid.NewGuid());
            // Writing the token and cancellation source straight into private fields lets the poll
            // methods run without a sign-in or a Start.
            typeof(MSGraphClient).GetField("_token", Private).SetValue(client, token);
            typeof(MSGraphClient).GetField("ctsIntegration", Private).SetValue(client, new CancellationTokenSource());
            // The event passes activity first, so an event of ("InACall", "Busy") is recorded as
            // "Busy/InACall".
            handler = (activity, availability) => changes.Add(availability + "/" + activity);
            MSGraphClient.OnPresenceChanged += handler;
        }

        public void Dispose()
        {
            MSGraphClient.OnPresenceChanged -= handler;
            listener.Close();
        }

        /// <summary>
        /// The answer is queued before the call so the listener can respond as soon as the request
        /// arrives; the method's own Task is returned for the caller to await or leave running.
        /// </summary>
        private Task Poll(int status, string body)
        {
            answers.Add(Tuple.Create(status, body));
            return (Task)typeof(MSGraphClient).GetMethod("GetPresenceFromGraphV2", Private).Invoke(client, null);
        }

        [Fact]
        public async Task PresenceIsRaisedOnlyWhenItChanges()
        {
            // Poll one records Busy/InACall, poll two repeats it and records nothing, and poll
            // three records only because the activity changed.
            await Poll(200, "{\"availability\":\"Busy\",\"activity\":\"InACall\"}");
            await Poll(200, "{\"availability\":\"Busy\",\"activity\":\"InACall\"}");
            await Poll(200, "{\"availability\":\"Busy\",\"activity\":\"InAMeeting\"}");
            Assert.Equal(new[] { "Busy/InACall", "Busy/InAMeeting" }, changes);
        }

        [Fact]
        public async Task AnswersThatAreNotJsonOrCarryAnErrorLeaveTheStateAsItWas()
        {
            await Poll(200, "{\"availability\":\"Available\",\"activity\":\"Available\"}");
            // The HTML 502 and the JSON 401 error raise nothing, and the final Available poll also
            // raises nothing, which shows neither failure reset the stored presence.
            await Poll(502, "<html>Bad gateway</html>");
            await Poll(401, "{\"error\":{\"code\":\"InvalidAuthenticationToken\"}}");
            await Poll(200, "{\"availability\":\"Available\",\"activity\":\"Available\"}");
            Assert.Equal(new[] { "Available/Available" }, changes);
        }

        [Fact]
        public void APollLoopEndsWithTheCancellationItWasStartedWith()
        {
            // With 100 ms between polls about three polls fit in the 300 ms wait, and 100 queued
            // answers keep every one of them from blocking at the listener.
            MSGraphClient.GraphPollSleeptime = 100;
            for (int i = 0; i < 100; i++) answers.Add(Tuple.Create(200, "{\"availability\":\"Busy\",\"activity\":\"InACall\"}"));
            var field = typeof(MSGraphClient).GetField("ctsIntegration", Private);
            var first = (CancellationTokenSource)field.GetValue(client);
            // Task.Run unwraps the Task returned by Invoke, so loop completes only when
            // PollThread's own Task does.
            var loop = Task.Run(() => (Task)typeof(MSGraphClient).GetMethod("PollThread", Private).Invoke(client, null));
            Thread.Sleep(300);
            // Stopped, then started again while the loop sleeps.
            first.Cancel();
            field.SetValue(client, new CancellationTokenSource());
            // ctsIntegration now holds a fresh, uncancelled source, so the loop ends within 2 s
            // only if it keeps watching the source it started with.
            Assert.True(loop.Wait(2000));
        }

        [Fact]
        public void AStartThatCannotSignInLeavesTheNextStartFree()
        {
            Registry.SetDwordValue("UseMSGraph", 1);
            client.NetworkAvailable = true;
            Registry.SetStringValue("AzureADTenantType", "");
            // The second Start must still try to sign in after the first failed; PublicClientApp
            // stays null both times because no sign-in is possible here.
            client.Start(new IntPtr(1));    // with no tenant the sign-in app can't be built
            Assert.Null(MSGraphClient.PublicClientApp);
            Registry.SetStringValue("AzureADTenantType", "organizations");
            client.Start(new IntPtr(1));    // no sign-in can be had here
            Assert.Null(MSGraphClient.PublicClientApp);
        }

        [Fact]
        public void TooManyRequestsSlowThePollOneRungAndRecoveryStepsBack()
        {
            MSGraphClient.GraphPollSleeptime = 3000;
            Task.Run(() => Poll(429, "{}"));    // it then pauses for 15 to 45 s, and is not awaited
            // The 429 poll is not awaited, so the test waits up to 5 s (50 × 100 ms) for the
            // interval to move one rung, from 3000 to 5000.
            for (int i = 0; i < 50 && MSGraphClient.GraphPollSleeptime == 3000; i++) Thread.Sleep(100);
            Assert.Equal(5000, MSGraphClient.GraphPollSleeptime);

            // The recovery timer is started on a pool thread, as after the sign-in.
            Task.Run(() => typeof(MSGraphClient).GetMethod("initGraphRecoveryTimer", Private).Invoke(client, null)).Wait();
            var timer = typeof(MSGraphClient).GetField("tmrGraphRecover", Private).GetValue(client);
            var interval = timer.GetType().GetProperty("Interval");
            // Convert.ChangeType turns 100 into whatever type Interval has, such as int on a
            // Windows Forms timer or double on System.Timers.Timer.
            interval.SetValue(timer, Convert.ChangeType(100, interval.PropertyType));
            // Within up to 2 s a tick must step the interval back from 5000 to 3000; the timer is
            // disabled before the assert so no later tick moves it again.
            for (int i = 0; i < 20 && MSGraphClient.GraphPollSleeptime == 5000; i++) Thread.Sleep(100);
            timer.GetType().GetProperty("Enabled").SetValue(timer, false);
            Assert.Equal(3000, MSGraphClient.GraphPollSleeptime);

            // At a configured 20000 a recovery tick still queued on the pool leaves the rate alone.
            Registry.SetDwordValue("GraphPollSleeptime", 20000);
            MSGraphClient.GraphPollSleeptime = 20000;
            Task.Run(() => Poll(429, "{}"));
            // The toast flag is awaited for up to 10 s, and the interval must then still be 20000.
            for (int i = 0; i < 100 && !BusyLightConfig.MSGraphLimitationToastShown; i++) Thread.Sleep(100);
            Assert.True(BusyLightConfig.MSGraphLimitationToastShown);
            Assert.Equal(20000, MSGraphClient.GraphPollSleeptime);
        }
    }

    /// <summary>
    /// Checks that TokenCacheHelper writes an app's token cache to CacheFilePath, that a newly
    /// built app reads it, and that RemoveCache deletes the file.
    /// </summary>
    public class TokenCacheTests : TestRegistry
    {
        /// <summary>
        /// Stands for the sign-in service: counts token requests and answers each with a token.
        /// </summary>
        private class FakeSignIn : HttpMessageHandler, IMsalHttpClientFactory
        {
            /// <summary>
            /// Only requests whose path ends in /token are counted; the count goes into the access
            /// token, so the first token request yields token1 and the second token2.
            /// </summary>
            public int TokenRequests;

            /// <summary>
            /// Every HttpClient MSAL asks for sends through this one handler, so the count spans
            /// every app built with it.
            /// </summary>
            public HttpClient GetHttpClient() => new HttpClient(this);

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                if (request.RequestUri.AbsolutePath.EndsWith("/token"))
                    TokenRequests++;
                // Any other request, such as authority discovery, gets a document that points at
                // the tenant's OpenID configuration.
                string body = request.RequestUri.AbsolutePath.EndsWith("/token")
                    ? "{\"token_type\":\"Bearer\",\"expires_in\":3600,\"access_token\":\"token" + TokenRequests + "\"}"
                    : "{\"tenant_discovery_endpoint\":\"https://login.microsoftonline.com/tenant/v2.0/.well-known/openid-configuration\",\"metadata\":[]}";
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(body, Encoding.UTF8, "application/json") });
            }
        }

        private static async Task<AuthenticationResult> SignIn(FakeSignIn signIn)
        {
            var app = ConfidentialClientApplicationBuilder.Create("11111111-1111-1111-1111-111111111111")
                .WithClientSecret("secret")
                .WithAuthority("https://login.microsoftonline.com/22222222-2222-2222-2222-222222222222")
                .WithHttpClientFactory(signIn)
                .WithInstanceDiscovery(false)   // leaves MSAL's process-wide discovery cache to the Graph tests
                .Build();
            // Serialization is hooked before the token request so the acquired token reaches the
            // cache file.
            TokenCacheHelper.EnableSerialization(app.AppTokenCache);
            return await app.AcquireTokenForClient(new[] { "https://graph.microsoft.com/.default" }).ExecuteAsync();
        }

        [Fact]
        public async Task ACacheWrittenByOneAppIsReadByTheNextUntilRemoved()
        {
            // Starting with no cache file forces the first SignIn to reach the token endpoint.
            TokenCacheHelper.RemoveCache();
            var signIn = new FakeSignIn();
            Assert.Equal("token1", (await SignIn(signIn)).AccessToken);
            Assert.True(File.Exists(TokenCacheHelper.CacheFilePath));

            // Each Build gives a new app with its own token cache object, so token1 with
            // TokenSource.Cache and a count still at 1 means the token came from the file.
            var next = await SignIn(signIn);
            Assert.Equal("token1", next.AccessToken);
            Assert.Equal(TokenSource.Cache, next.AuthenticationResultMetadata.TokenSource);
            Assert.Equal(1, signIn.TokenRequests);

            TokenCacheHelper.RemoveCache();
            Assert.False(File.Exists(TokenCacheHelper.CacheFilePath));
            // After the file is removed the next app must ask again, and the counter, now 2, makes
            // the token token2.
            Assert.Equal("token2", (await SignIn(signIn)).AccessToken);
        }
    }
}
