/*
 * Runs OneDriveClient against the cloud server from CloudFixture. Each test signs in afresh
 * through OneDriveAuthService, using a CodeHost that counts the codes it hands out. The tests
 * cover token caching and renewal, drive lookup, paged folder listing, item lookup and ETag change
 * checks. They also cover download, conditional upload, and copy, move and delete by path and id.
 * Tests that upload each use their own top-level folder, so their files do not collide on the
 * shared server.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Arrange.LiveSDKProvider;
using ArrangeV3.OneDrive;
using ArrangeV3.OneDrive.Authentications;
using ArrangeV3.UtilitiesX;
using Xunit;

namespace Arrange.Tests.Cloud
{
    [Collection("Device")]
    public class OneDriveClientTests
    {
        const string Scope = "onedrive.readwrite";
        /// <summary>
        /// xUnit builds a new class instance per test, so Calls counts only the current test's
        /// sign-ins.
        /// </summary>
        readonly CodeHost _host = new CodeHost();

        async Task<OneDriveClient> SignedInClientAsync()
        {
            var client = OneDriveClient.Create(new OneDriveAuthService(new AppSpec("client", "secret"), _host));
            // force: true asks the host for a new code even if a token is cached, so each test
            // starts with exactly one host call.
            Assert.True(await client.AuthenticateAsync(Scope, force: true));
            return client;
        }

        static byte[] Bytes(string text) => Encoding.UTF8.GetBytes(text);

        [Fact]
        public async Task AuthenticateKeepsCachedTokenRenewsExpiredOrForced()
        {
            var client = await SignedInClientAsync();
            Assert.True(client.IsAuthenticated);
            // Without force, a still-valid cached token is reused and the host is not asked, so
            // Calls stays at 1.
            Assert.True(await client.AuthenticateAsync(Scope));
            Assert.Equal(1, _host.Calls);
            Assert.True(await client.AuthenticateAsync(Scope, force: true));
            Assert.Equal(2, _host.Calls);

            // The shared token cache is keyed by the resolved API base. Backdating the expiry by
            // one second makes the client treat the token as expired at once.
            OneDriveAuthInMemoryCache.Instance[CloudUrl.Resolve("https://api.onedrive.com/v1.0")].TokenExpiration = DateTime.Now.AddSeconds(-1);
            Assert.False(client.IsAuthenticated);
            // A call does not renew an expired token by itself; it throws until AuthenticateAsync
            // runs again.
            await Assert.ThrowsAsync<AccessTokenExpiredException>(() => client.GetDriveAsync());
            Assert.True(await client.AuthenticateAsync(Scope));
            Assert.Equal(3, _host.Calls);
            Assert.NotNull((await client.GetDriveAsync()).Id);

            // A code from the caller's auth host: an empty one fails, a real one is exchanged.
            Assert.False(await client.AuthenticateAsync(Scope, true, () => Task.FromResult("")));
            Assert.True(await client.AuthenticateAsync(Scope, true, () => Task.FromResult("caller-code")));
        }

        [Fact]
        public async Task CallWithoutTokenFailsWithAuthenticationFailed()
        {
            // A failed silent sign-in leaves a wrapper without a token.
            var client = OneDriveClient.Create(new GraphAuthService(new AuthenticationResultWrapper(null, "Bearer")));
            // ClearCache removes tokens cached by earlier tests, leaving only the empty wrapper.
            client.ClearCache();
            Assert.False(client.IsAuthenticated);
            var ex = await Assert.ThrowsAsync<AuthenticationFailedException>(() => client.GetDriveAsync());
            Assert.Equal("Call authenticate on the client first!", ex.Message);
        }

        [Fact]
        public async Task DriveAndDriveListShowTheAccount()
        {
            var client = await SignedInClientAsync();
            var drive = await client.GetDriveAsync();
            Assert.Equal(CloudFixture.AccountName, drive.UserDisplayName);
            Assert.True(drive.Quota.Total >= drive.Quota.Used);
            // The account has exactly one drive, the same one GetDriveAsync returns without an id.
            Assert.Equal(drive.Id, Assert.Single(await client.ListMyDrivesAsync()).Id);
            Assert.Equal(CloudFixture.AccountName, (await client.GetDriveAsync(drive.Id)).UserDisplayName);
        }

        [Fact]
        public async Task ListFolderItemsFollowsPagesSplitsFoldersAndFiles()
        {
            var client = await SignedInClientAsync();
            foreach (var name in new[] { "a.txt", "b.txt", "c.txt" })
                await client.UploadToItemByPath(Bytes(name), name, "list");
            await client.UploadToItemByPath(Bytes("d"), "d.txt", "list/sub");
            var folderId = (await client.GetItemByPath("list")).Id;

            // CloudFixture pages two items at a time, so list's four children (three files and
            // sub) span two pages. A count of 4 shows ListFolderItems follows the next page
            // instead of stopping at the first.
            Assert.Equal(4, (await client.ListFolderItems(folderId)).Count());
            Assert.Equal("sub", Assert.Single(await client.ListSubFolders(folderId)).Name);
            // ListFiles keeps only files, and they come back in upload order.
            Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, (await client.ListFiles(folderId)).Select(f => f.Name));
            // Without an id, ListSubFolders lists the drive root.
            Assert.Contains(await client.ListSubFolders(), f => f.Name == "list");
        }

        [Fact]
        public async Task GetItemByPathAndIdAndChangeCheck()
        {
            var client = await SignedInClientAsync();
            await client.UploadToItemByPath(Bytes("one"), "a.txt", "items");
            var byPath = await client.GetItemByPath("items/a.txt");
            var byId = await client.GetItemById(byPath.Id);
            // Size is the UTF-8 byte count, 3 for one.
            Assert.Equal(("a.txt", 3L, byPath.ETag), (byId.Name, byId.Size, byId.ETag));
            // A missing path throws InvalidOperationException rather than giving a null item.
            await Assert.ThrowsAsync<InvalidOperationException>(() => client.GetItemByPath("items/missing.txt"));

            Assert.False(await client.IsFileChangedByPath("items/a.txt", byPath.ETag));
            Assert.False(await client.IsFileChangedById(byPath.Id, byPath.CTag));
            // The rewrite issues a new ETag, so the old one now reports a change by both path and
            // id.
            await client.UploadToItemByPath(Bytes("two"), "a.txt", "items");
            Assert.True(await client.IsFileChangedByPath("items/a.txt", byPath.ETag));
            Assert.True(await client.IsFileChangedById(byPath.Id, byPath.ETag));
        }

        [Fact]
        public async Task DownloadByPathAndId()
        {
            var client = await SignedInClientAsync();
            var item = await client.UploadToItemByPath(Bytes("content"), "d.bin", "down");
            Assert.Equal("content", Encoding.UTF8.GetString(await client.DownloadByPathAsync("down/d.bin")));
            Assert.Equal("content", Encoding.UTF8.GetString(await client.DownloadByIdAsync(item.Id)));
            await Assert.ThrowsAsync<FileNotFoundException>(() => client.DownloadByPathAsync("down/none.bin"));
        }

        [Fact]
        public async Task UploadByPathAndParentIdHonoursETag()
        {
            var client = await SignedInClientAsync();
            var first = await client.UploadToItemByPath(Bytes("1"), "u.txt", "up");
            // The fourth argument is the expected ETag. It matches the current version, so the
            // overwrite goes through.
            var second = await client.UploadToItemByPath(Bytes("22"), "u.txt", "up", first.ETag);
            Assert.NotEqual(first.ETag, second.ETag);
            // first.ETag is stale now, so the upload is refused. The HTTP 412 status becomes the
            // exception message, and the file keeps the 2-byte second upload.
            var stale = await Assert.ThrowsAsync<InvalidOperationException>(() => client.UploadToItemByPath(Bytes("3"), "u.txt", "up", first.ETag));
            Assert.Equal("412", stale.Message);
            Assert.Equal(2, (await client.GetItemByPath("up/u.txt")).Size);

            var parentId = (await client.GetItemByPath("up")).Id;
            var byId = await client.UploadToItemById(Bytes("v"), "v.txt", parentId);
            Assert.Equal(byId.Id, (await client.GetItemByPath("up/v.txt")).Id);
        }

        [Fact]
        public async Task CopyMoveDelete()
        {
            var client = await SignedInClientAsync();
            await client.UploadToItemByPath(Bytes("x"), "a.txt", "ops");

            // Arguments are source folder, file name and destination folder.
            Assert.True(await client.CopyItem("ops", "a.txt", "ops/copies"));
            Assert.Equal(1, (await client.GetItemByPath("ops/copies/a.txt")).Size);

            // MoveItem can rename on the way; afterwards the old path no longer resolves.
            var moved = await client.MoveItem("ops", "a.txt", "ops/moved", "b.txt");
            Assert.Equal("b.txt", moved.Name);
            Assert.Equal(moved.Id, (await client.GetItemByPath("ops/moved/b.txt")).Id);
            await Assert.ThrowsAsync<InvalidOperationException>(() => client.GetItemByPath("ops/a.txt"));
            // Moving a file that is no longer at its source path throws InvalidOperationException.
            await Assert.ThrowsAsync<InvalidOperationException>(() => client.MoveItem("ops", "a.txt", "ops/moved"));

            Assert.True(await client.DeleteItemByIdAsync(moved.Id));
            Assert.True(await client.DeleteItemByPathAsync("ops/copies/a.txt"));
            // Deleting a path that is already gone returns false instead of throwing.
            Assert.False(await client.DeleteItemByPathAsync("ops/copies/a.txt"));
            Assert.Empty(await client.ListFiles((await client.GetItemByPath("ops/moved")).Id));
        }
    }
}
