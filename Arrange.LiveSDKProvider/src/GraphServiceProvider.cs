/*
 * Wraps an MSAL public client to sign a user in to Microsoft Graph and hands out Graph clients,
 * caching one per base URL. Before every request, each client built here asks GetTokenForUserAsync
 * for a token, which tries the silent cache first and falls back to an interactive prompt. All
 * those token requests share the scope array set in the constructor and widened by EnsureScopes,
 * so scopes should be ensured before tokens are needed. SignOut clears every cached account, and
 * OfficeServiceScopes supplies fully qualified scope strings to pass in.
 */
using Microsoft.Graph;
using Microsoft.Identity.Client;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Arrange.LiveSDKProvider
{

    public class GraphServiceProvider
    {
        /// <summary>
        /// Keyed by base URL, so the v1.0 and beta endpoints each get their own client.
        /// </summary>
        private ConcurrentDictionary<string, IGraphServiceClient> _graphClientCache;
        private string[] _scopes;

        public PublicClientApplication IdentityClientApp { get; private set; }
        /// <summary>
        /// Creates a Graph Service Provider.
        /// </summary>
        /// <param name="clientId">The client id.</param>
        /// <param name="scopes">scopes such as mail.send.</param>
        public GraphServiceProvider(string clientId, List<string> scopes)
        {
            this.IdentityClientApp = new PublicClientApplication(clientId);
            // Custom-scheme redirect URI of the form msal<clientId>://auth, the pattern MSAL uses
            // for native apps.
            this.IdentityClientApp.RedirectUri = $"msal{clientId}://auth";
            _graphClientCache = new ConcurrentDictionary<string, IGraphServiceClient>();
            this._scopes = scopes.ToArray();
        }

        /// <summary>
        /// Appends the current scopes to the caller's list, so that list is modified, then keeps
        /// distinct values; e.g. current [A,B] with passed [B,C] gives [B,C,A,B], then [B,C,A].
        /// </summary>
        public void EnsureScopes(List<string> scopes)
        {
            scopes.AddRange(_scopes);           
            this._scopes = scopes.Distinct().ToArray();
        }

        /// <summary>
        /// CreateAuthenticatedClient runs on every call because GetOrAdd is given a value, but only
        /// the first client stored for a base URL is returned.
        /// </summary>
        public IGraphServiceClient GetAuthenticatedClient(UIParent uiParent, string baseUrl = GraphAPIConsts.BaseGraphUrlBeta) =>
            _graphClientCache.GetOrAdd(baseUrl, CreateAuthenticatedClient(baseUrl, uiParent));

        private IGraphServiceClient CreateAuthenticatedClient(string baseUrl, UIParent uiParent)
        {

            return new GraphServiceClient(
                ArrangeV3.UtilitiesX.CloudUrl.Resolve(baseUrl),
                new DelegateAuthenticationProvider(
                    async requestMessage => {

                        // Runs for each request, so a token that expires between calls is
                        // re-acquired silently or by prompting.
                        var authResult = await GetTokenForUserAsync(uiParent);

                        requestMessage.Headers.Authorization =
                            new AuthenticationHeaderValue("bearer", authResult.AccessToken);
                    }));
        }

        public async Task<AuthenticationResultWrapper> GetTokenForUserAsync(UIParent uiParent, bool promptOnFailure = true)
        {
            AuthenticationResult result = null;
            try
            {
                // Uses the first cached account; if the silent call throws, control moves to the
                // interactive path.
                result = await IdentityClientApp.AcquireTokenSilentAsync(_scopes, IdentityClientApp.Users.FirstOrDefault())
                    .ConfigureAwait(false);
            }
            catch (System.Exception)
            {

                try
                {
                    // With promptOnFailure false, a failed silent call is swallowed and the
                    // wrapper holds a null result.
                    if (promptOnFailure)
                    {
                        if (result?.AccessToken == null)
                        {
                            result = await IdentityClientApp.AcquireTokenAsync(_scopes, uiParent).ConfigureAwait(false);

                        }
                    }
                }
                catch
                {
                    // A failed interactive sign-in drops all cached accounts before rethrowing.
                    SignOut();
                    throw;
                }

            }

            return new AuthenticationResultWrapper(result, "Bearer");
        }

        public void SignOut()
        {
            if (IdentityClientApp != null)
            { 
                foreach (var user in IdentityClientApp.Users)
                {
                    IdentityClientApp.Remove(user);
                }
            }

        }

        public bool IsSignedInUserExists()
        {
            return IdentityClientApp != null && IdentityClientApp.Users.Count() > 0;
        }
    }

    public static class OfficeServiceScopes
    { 
    
        private const string Prefix = "https://graph.microsoft.com/";

        public static class Calendars
        {
            public static readonly string Read = Prefix + "Calendars.Read";
            public static readonly string Read_Shared = Prefix + "Calendars.Read.Shared";
            public static readonly string ReadWrite = Prefix + "Calendars.ReadWrite";
            public static readonly string ReadWrite_Shared = Prefix + "Calendars.ReadWrite.Shared";
        }

        public static class User
        {          
            public static readonly string Read = Prefix + "User.Read";                          
        }

        public static class Files
        {
            public static readonly string ReadWrite = Prefix + "Files.ReadWrite";
            public static readonly string ReadWrite_All = Prefix + "Files.ReadWrite.All";
        }
    }
}
