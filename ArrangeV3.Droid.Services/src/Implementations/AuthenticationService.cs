/*
 * Obtains an access token for the signed-in user through GraphServiceProvider, returning null
 * instead of throwing when sign-in or the request fails.
 */
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Arrange.LiveSDKProvider;
using IAuthenticationService = Arrange.Services.Interfaces.IAuthenticationService;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly GraphServiceProvider _graphServiceProvider;

        public AuthenticationService(GraphServiceProvider graphServiceProvider = null)
        {
            _graphServiceProvider = graphServiceProvider ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<GraphServiceProvider>();
        }

        /// <summary>
        /// First sends a request for the user's drive through an authenticated client, then asks
        /// the provider for the user's token with true as the second argument. Any failure, whether
        /// an MSAL service error or anything else, gives a null wrapper.
        /// </summary>
        public async Task<AuthenticationResultWrapper> GetAccessTokenAsync(UIParent uiParent)
        {
            AuthenticationResultWrapper resultWrapper = null;
            try
            {
                await _graphServiceProvider.GetAuthenticatedClient(uiParent, "https://graph.microsoft.com/beta").Me.Drive.Request().GetAsync();
                resultWrapper = await _graphServiceProvider.GetTokenForUserAsync(uiParent, true);
            }
            catch(MsalServiceException)
            {
                resultWrapper = null;
            }
            catch
            {
                resultWrapper = null;
            }
            return resultWrapper;
        }
    }
}
