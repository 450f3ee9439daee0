/*
 * Exercises OneDriveAuthService's code-for-token exchange. GetAuthenticationResultAsync asks the
 * auth host for one code and trades it for a token result. A missing code, host or client secret
 * is rejected with ArgumentNullException.
 */
using System;
using System.Threading.Tasks;
using ArrangeV3.OneDrive;
using ArrangeV3.OneDrive.Authentications;
using Xunit;

namespace Arrange.Tests.Cloud
{
    [Collection("Device")]
    public class OneDriveAuthServiceTests
    {
        [Fact]
        public async Task CodeFromHostIsExchangedOnceWithComputedExpiry()
        {
            var host = new CodeHost();
            var service = new OneDriveAuthService(new AppSpec("client", "secret"), host);
            var before = DateTime.Now;
            var result = await service.GetAuthenticationResultAsync("onedrive.readwrite");

            Assert.Equal(1, host.Calls);
            Assert.False(string.IsNullOrEmpty(result.AccessToken));
            Assert.Equal(3600, result.ExpiresInSeconds);
            // The window allows five seconds of margin under the lifetime: with ExpiresInSeconds
            // 3600, TokenExpiration must fall between start time plus 3595 s and end time plus
            // 3595 s.
            Assert.InRange(result.TokenExpiration, before.AddSeconds(3595), DateTime.Now.AddSeconds(3595));
            Assert.False(result.IsAccessTokenExpired);

            Assert.NotNull(await service.GetAccessTokenWithAuthCodeAsync("code-1"));
            // An auth code is single-use here, so a second exchange of code-1 throws
            // AuthenticationFailedException.
            await Assert.ThrowsAsync<AuthenticationFailedException>(() => service.GetAccessTokenWithAuthCodeAsync("code-1"));
        }

        [Fact]
        public async Task MissingSecretOrCodeIsRefusedBeforeAnyRequest()
        {
            // A request that reached the token endpoint would fail with AuthenticationFailedException instead.
            var spec = new AppSpec("client", "secret");
            // With a null auth host, GetAuthenticationResultAsync has no source for a code.
            var service = new OneDriveAuthService(spec, null);
            await Assert.ThrowsAsync<ArgumentNullException>(() => service.GetAuthenticationResultWithAuthCodeAsync(""));
            await Assert.ThrowsAsync<ArgumentNullException>(() => service.GetAuthenticationResultAsync("onedrive.readwrite"));
            spec.ClientSecret = null;
            var ex = await Assert.ThrowsAsync<ArgumentNullException>(() => service.GetAuthenticationResultWithAuthCodeAsync("code-2"));
            // ParamName names the missing input, here the secret cleared just above.
            Assert.Equal("ClientSecret", ex.ParamName);
        }
    }
}
