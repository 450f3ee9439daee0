/*
 * Exchanges an OAuth authorization code for tokens by posting a form to the Live token endpoint.
 * The scope path asks the injected host for a code, then hands it to the code-exchange path. The
 * token-only methods just unwrap AccessToken from those results. The constructor does not check
 * the host; it is checked only on the scope path, so callers that already hold a code can go
 * without one.
 */
using Arrange.LiveSDKProvider;
using ArrangeV3.UtilitiesX;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ArrangeV3.OneDrive.Authentications
{
    public class OneDriveAuthService : IOneDriveAuthService
    {
        private readonly IAuthHost _authHost;

        private readonly AppSpec _clientSpec;

        public OneDriveAuthService(AppSpec appSpec, IAuthHost authHost)
        {
            _clientSpec = appSpec.IsNotNull(nameof(appSpec));
            _authHost = authHost;
        }

        public async Task<string> GetAccessTokenAsync(string scope)
        {
            var authResult = await GetAuthenticationResultAsync(scope);
            return authResult?.AccessToken;
        }

        public async Task<string> GetAccessTokenWithAuthCodeAsync(string authCode)
        {
            var authResult = await GetAuthenticationResultWithAuthCodeAsync(authCode);
            return authResult?.AccessToken;
        }

        public async Task<AuthenticationResultWrapper> GetAuthenticationResultWithAuthCodeAsync(string authCode)
        {
            // Client id, secret and code are checked before any request. The redirect URL is sent
            // unchecked and must match the one used when the code was issued.
            _clientSpec.ClientId.IsNotNullOrEmpty(nameof(_clientSpec.ClientId));
            _clientSpec.ClientSecret.IsNotNullOrEmpty(nameof(_clientSpec.ClientSecret));
            authCode.IsNotNullOrEmpty(nameof(authCode));

            string tokenUrl = CloudUrl.Resolve(@"https://login.live.com/oauth20_token.srf");
            // A new HttpClient is created and disposed for each exchange.
            using (HttpClient httpClient = new HttpClient())
            {
                Dictionary<String, String> tokenRequestBody = new Dictionary<string, string>();
                tokenRequestBody.Add("client_id", _clientSpec.ClientId);
                tokenRequestBody.Add("redirect_uri", _clientSpec.RedirectUrl);
                tokenRequestBody.Add("client_secret", _clientSpec.ClientSecret);
                tokenRequestBody.Add("code", authCode);
                // This grant redeems the code, which under OAuth is single-use, so the same code
                // cannot be exchanged twice.
                tokenRequestBody.Add("grant_type", "authorization_code");

                HttpContent content = new FormUrlEncodedContent(tokenRequestBody);
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                var responseMessage = await httpClient.PostAsync(tokenUrl, content);

                // A non-success status falls out of the using block to the exception below, and
                // the response body is discarded.
                if (responseMessage.IsSuccessStatusCode)
                {
                    var tokenResult = JsonConvert.DeserializeObject<AuthenticationResultWrapper>(
                    await responseMessage.Content.ReadAsStringAsync());
                    // Expiry is stored in local time, 5 seconds early so the token counts as
                    // expired slightly before the server rejects it. For example, ExpiresInSeconds
                    // 3600 fetched at 10:00:00 gives 10:59:55.
                    tokenResult.TokenExpiration = DateTime.Now.AddSeconds(tokenResult.ExpiresInSeconds).AddSeconds(-5);
                    return tokenResult;
                }
            }

            // Reached only on an unsuccessful status. Network and JSON errors propagate as their
            // own exceptions.
            throw new AuthenticationFailedException("OneDrive Authentication Fails.");
        }

        public async Task<AuthenticationResultWrapper> GetAuthenticationResultAsync(string scope)
        {
            _authHost.IsNotNull(nameof(_authHost));
            scope.IsNotNullOrEmpty(nameof(scope));

            // The code is passed on without a check here because the exchange method validates it.
            var authCode = await _authHost.GetAuthCodeAsync(scope);
            return await GetAuthenticationResultWithAuthCodeAsync(authCode);
        }
    }        // End Of Class
}
