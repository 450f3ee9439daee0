/*
 * Checks GraphServiceProvider sign-in against the cloud server that CloudFixture starts. The first
 * token request signs in, a later one returns the same token without a new sign-in, and SignOut
 * drops the account so the next token differs. The second test hands the provider's token to a
 * OneDriveClient rooted at Graph's me/ path, as the sync screen does. That client must see the
 * same drive as the Graph client. Each test calls SignOut first so it starts with no signed-in
 * user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Arrange.LiveSDKProvider;
using ArrangeV3.OneDrive;
using ArrangeV3.UtilitiesX;
using Xunit;

namespace Arrange.Tests.Cloud
{
    [Collection("Device")]
    public class GraphServiceProviderTests
    {
        readonly GraphServiceProvider _provider = new GraphServiceProvider("client", new List<string> { OfficeServiceScopes.Files.ReadWrite });

        [Fact]
        public async Task FirstTokenSignsInNextIsSilentSignOutRemovesAccount()
        {
            _provider.SignOut();
            Assert.False(_provider.IsSignedInUserExists());
            // With promptOnFailure false and no account, the request gives a result whose
            // AccessToken is null instead of signing in.
            Assert.Null((await _provider.GetTokenForUserAsync(null, promptOnFailure: false)).AccessToken);

            var first = await _provider.GetTokenForUserAsync(null);
            Assert.False(first.IsAccessTokenExpired);
            Assert.True(_provider.IsSignedInUserExists());
            Assert.Equal(CloudFixture.AccountName, _provider.IdentityClientApp.Users.Single().DisplayableId);
            Assert.Equal(first.AccessToken, (await _provider.GetTokenForUserAsync(null)).AccessToken);

            _provider.SignOut();
            Assert.False(_provider.IsSignedInUserExists());
            Assert.NotEqual(first.AccessToken, (await _provider.GetTokenForUserAsync(null)).AccessToken);
        }

        [Fact]
        public async Task AuthenticatedClientReachesMeDriveAndItsTokenServesTheSync()
        {
            _provider.SignOut();
            var graphDrive = await _provider.GetAuthenticatedClient(null).Me.Drive.Request().GetAsync();
            Assert.True(_provider.IsSignedInUserExists());

            // The sync screen's way: the signed-in token, the OneDrive client on Graph's me/ root.
            var token = await _provider.GetTokenForUserAsync(null);
            var client = OneDriveClient.Create(new GraphAuthService(token), new Uri(CloudUrl.Resolve("https://graph.microsoft.com/v1.0/me/")));
            Assert.True(await client.AuthenticateAsync("Files.ReadWrite", force: true));
            Assert.Equal(graphDrive.Id, (await client.GetDriveAsync()).Id);
            var item = await client.UploadToItemByPath(new byte[] { 1, 2 }, "ArrangeSync.arg", "ArrangeSync");
            // The ETag just returned by the upload is the current one, so IsFileChangedById
            // reports no change.
            Assert.False(await client.IsFileChangedById(item.Id, item.ETag));
        }
    }
}
