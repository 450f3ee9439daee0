/*
 * Declares token retrieval keyed either by scope or by an existing authorization code, each
 * returning either the bare access token or the full authentication result.
 */
using Arrange.LiveSDKProvider;
using System.Threading.Tasks;

namespace ArrangeV3.OneDrive.Authentications
{
    public interface IOneDriveAuthService
    {
        Task<string> GetAccessTokenAsync(string scope);
        Task<string> GetAccessTokenWithAuthCodeAsync(string authCode);
        Task<AuthenticationResultWrapper> GetAuthenticationResultAsync(string scope);
        Task<AuthenticationResultWrapper> GetAuthenticationResultWithAuthCodeAsync(string authCode);
    }
}
