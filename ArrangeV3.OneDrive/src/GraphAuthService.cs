/*
 * Exposes one already-obtained authentication result through IOneDriveAuthService without
 * contacting any server. Every method returns the stored wrapper, or its access token, as an
 * already-completed task.
 */
using Arrange.LiveSDKProvider;
using ArrangeV3.OneDrive.Authentications;
using Microsoft.Identity.Client;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace ArrangeV3.OneDrive
{
    public class GraphAuthService : IOneDriveAuthService
    {
        AuthenticationResultWrapper _authResultWrapper;

        /// <summary>
        /// Tags the raw result with the "Bearer" token type before storing it in the wrapper.
        /// </summary>
        public GraphAuthService(AuthenticationResult authenticationResult) 
            : this(new AuthenticationResultWrapper(authenticationResult, "Bearer"))
        {
        }

        public GraphAuthService(AuthenticationResultWrapper authenticationResult)
        {
            _authResultWrapper = authenticationResult;
        }

        /// <summary>
        /// The scope is ignored, so the same stored token comes back for any scope.
        /// </summary>
        public Task<string> GetAccessTokenAsync(string scope)
            => Task.FromResult(_authResultWrapper.AccessToken);

        /// <summary>
        /// The auth code is ignored, so this returns the same stored token as the scope-based call.
        /// </summary>
        public Task<string> GetAccessTokenWithAuthCodeAsync(string authCode)
            => GetAccessTokenAsync(null);

        public Task<AuthenticationResultWrapper> GetAuthenticationResultAsync(string scope)
            => Task.FromResult(_authResultWrapper);

        public Task<AuthenticationResultWrapper> GetAuthenticationResultWithAuthCodeAsync(string authCode)
            => GetAuthenticationResultAsync(null);
    }
}
