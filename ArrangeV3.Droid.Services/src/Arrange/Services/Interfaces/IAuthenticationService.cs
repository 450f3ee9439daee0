/*
 * Declares one asynchronous call that gets an access token for a UI parent.
 */
using Arrange.LiveSDKProvider;
using Microsoft.Identity.Client;
using System.Threading.Tasks;

namespace Arrange.Services.Interfaces
{
    public interface IAuthenticationService
    {
        Task<AuthenticationResultWrapper> GetAccessTokenAsync(UIParent uiParent);
    }
}
