/*
 * Drives ISyncService from the locator against the cloud server that CloudFixture starts. The
 * client is signed in with a fixed bearer token and rooted at Graph's me/ path. Each scenario
 * starts from a fresh install with no remote sync file, adds tasks and syncs. It then inspects the
 * compressed ArrangeDataspace3 at Sync.SyncFilePath or the ETag saved in LastSyncETag.
 * StageProgress runs code at each reported stage, so a test can change the token mid-sync. A
 * second test builds a snapshot holding an alarm and checks that it survives compression.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Testing;
using Arrange.LiveSDKProvider;
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using ArrangeV3.Droid.Listeners;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.ConstInfo;
using ArrangeV3.Models.DataContracts;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using ArrangeV3.OneDrive;
using ArrangeV3.UtilitiesX;
using CommonServiceLocator;
using Newtonsoft.Json;
using Xunit;

namespace Arrange.Tests.Droid
{
    /// <summary>
    /// ISyncService (LiveSyncService) from the locator against the cloud stand-in, signed in as
    /// SyncToOneDriveActivity does it.
    /// </summary>
    [Collection("Device")]
    public class LiveSyncTests
    {
        private readonly DeviceFixture _device;
        /// <summary>
        /// Kept in a field so a test can change its AccessToken while a sync runs.
        /// </summary>
        private AuthenticationResultWrapper _token;

        /// <summary>
        /// The cloud fixture is requested only so that the server is running and ARRANGE_CLOUD_URL
        /// is set before the test; it is not stored.
        /// </summary>
        public LiveSyncTests(DeviceFixture device, Arrange.Tests.Cloud.CloudFixture cloud)
        {
            _device = device;
        }

        private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

        /// <summary>A fresh install with a client signed in and no sync file in the cloud.</summary>
        private async Task<OneDriveClient> FreshInstallSignedInAsync()
        {
            _device.FreshInstall();
            // The token expires an hour out, so it stays valid for the whole test.
            _token = new AuthenticationResultWrapper { AccessToken = "token", TokenType = "Bearer", TokenExpiration = DateTime.Now.AddHours(1) };
            var client = OneDriveClient.Create(new GraphAuthService(_token), new Uri(CloudUrl.Resolve("https://graph.microsoft.com/v1.0/me/")));
            client.ClearCache();
            // Deleting the sync file leaves each scenario with no previous snapshot; if no file
            // exists, the delete just gives false.
            await client.DeleteItemByPathAsync(Sync.SyncFilePath);
            return client;
        }

        private static string AddTask(string title)
        {
            var tasks = Get<ITaskServiceX>();
            var task = tasks.CreateNewTask();
            task.Title = title;
            // An empty or null result from QuickAddTaskToRepo counts as success.
            Assert.True(string.IsNullOrEmpty(tasks.QuickAddTaskToRepo(task)));
            return task.ID;
        }

        private static async Task<ArrangeDataspace3> RemoteAsync(OneDriveClient client) =>
            await Get<IArrangeUtilitiesX>().DecompressObjectAsync<ArrangeDataspace3>(await client.DownloadByPathAsync(Sync.SyncFilePath));

        private static Task<bool> SyncAsync() => Get<ISyncService>().SyncAsync(new Progress<SyncProgress>());

        /// <summary>Hands each stage's progress to an action as the sync reports it.</summary>
        private sealed class StageProgress : IProgress<SyncProgress>
        {
            private readonly Action<int> _atStage;

            public StageProgress(Action<int> atStage) => _atStage = atStage;

            /// <summary>
            /// Only the stage number is passed on, for example 1 while the remote file is being
            /// looked up.
            /// </summary>
            public void Report(SyncProgress value) => _atStage(value.Progress);
        }

        [Fact]
        public async Task CorruptRemoteFailsWithoutUploadUnchangedRemoteIsNotDownloaded()
        {
            var client = await FreshInstallSignedInAsync();
            var settings = Get<IArrangeSettingsServiceExt>();
            AddTask("local");
            Assert.True(await SyncAsync());
            var syncedETag = settings.LastSyncETag;
            // After a good sync, LastSyncETag holds the ETag of the file just uploaded.
            Assert.Equal((await client.GetItemByPath(Sync.SyncFilePath)).ETag, syncedETag);

            var garbage = Encoding.UTF8.GetBytes("not a snapshot");
            var corrupt = await client.UploadToItemByPath(garbage, "ArrangeSync.arg", "ArrangeSync");
            // Bytes that do not decompress make the sync fail. The remote file stays as uploaded,
            // and LastSyncETag keeps the last good ETag.
            Assert.False(await SyncAsync());
            Assert.Equal(garbage, await client.DownloadByPathAsync(Sync.SyncFilePath));
            Assert.Equal(syncedETag, settings.LastSyncETag);

            // Were the file, unchanged since the last sync, downloaded, this sync would fail as above.
            settings.LastSyncETag = corrupt.ETag;
            // The sync now succeeds and overwrites the garbage with the local snapshot, whose only
            // task is local.
            Assert.True(await SyncAsync());
            Assert.Equal("local", Assert.Single((await RemoteAsync(client)).TaskListItems).Title);

            // The token is refused while the remote file is looked up: the sync fails and uploads nothing.
            var synced = (await client.GetItemByPath(Sync.SyncFilePath)).ETag;
            AddTask("second");
            // The action blanks the token at stage 1 and restores it at any other stage. The next
            // statement restores it in case the sync stopped while it was blank.
            Assert.False(await Get<ISyncService>().SyncAsync(new StageProgress(stage => _token.AccessToken = stage == 1 ? "" : "token")));
            _token.AccessToken = "token";
            // The unchanged ETag shows nothing was uploaded, even though a new local task was
            // waiting.
            Assert.Equal(synced, (await client.GetItemByPath(Sync.SyncFilePath)).ETag);

            // A newer remote category that differs from ours in case only updates ours.
            var remote = new ArrangeDataspace3();
            // A timestamp one day ahead makes this category newer than the local one. The local ID
            // stays Work, and only the colour is taken over.
            remote.CategoryList.Add(new CategoryDataContract { CategoryName = "work", Timestamp = DateTime.Now.AddDays(1), ColorARGBString = "#FF112233" });
            await client.UploadToItemByPath(await Get<IArrangeUtilitiesX>().CompressDataAsync(remote), "ArrangeSync.arg", "ArrangeSync");
            Assert.True(await SyncAsync());
            Assert.Equal("#FF112233", Get<ICategoryService>().GetCategories().Single(c => c.ID == "Work").ColorARGBString);

            // A remote copy that cannot be merged (one checklist item twice) stays as it is.
            var item = new ChecklistItemDataContract { Id = Guid.NewGuid(), Text = "twice" };
            // One ChecklistItemDataContract under two keys gives two entries with the same Id. The
            // sync then returns false, and the remote file keeps this upload's ETag.
            remote.TaskListItems.Add(new TaskDataContract { Id = "T9", Title = "remote", Category = "Work", TimeStamp = DateTime.Now,
                CheckList = new Dictionary<Guid, ChecklistItemDataContract> { [Guid.NewGuid()] = item, [Guid.NewGuid()] = item } });
            var unmerged = await client.UploadToItemByPath(await Get<IArrangeUtilitiesX>().CompressDataAsync(remote), "ArrangeSync.arg", "ArrangeSync");
            Assert.False(await SyncAsync());
            Assert.Equal(unmerged.ETag, (await client.GetItemByPath(Sync.SyncFilePath)).ETag);
        }

        [Fact]
        public async Task SnapshotWithStoredAlarmsRoundTripsThroughCompression()
        {
            _device.FreshInstall();
            var taskId = AddTask("with alarm");
            var task = Get<ITaskServiceX>().GetTaskById(taskId);
            // Storing the alarm gives the snapshot's ScheduledToasts an entry for the task.
            Get<IAlarmManageService>().AddOrUpdateAlarm(Phone.App, task, DateTime.Now.AddHours(1), typeof(AlarmListener));

            var snapshot = await Get<IDataspaceFactory>().CreateAsync(Get<ITaskServiceX>(), Get<IChecklistService>(), Get<ICategoryService>(),
                Get<IRecurrenceService>(), Get<ITaskTagService>(), Get<IMessageServiceX>(), Get<IHyperlinkService>());
            Assert.Equal(taskId, Assert.Single(snapshot.TaskListItems).Id);
            Assert.Equal(taskId, Assert.Single(snapshot.ScheduledToasts).Id);
            Assert.NotEmpty(snapshot.CategoryList);

            var utilities = Get<IArrangeUtilitiesX>();
            var back = await utilities.DecompressObjectAsync<ArrangeDataspace3>(await utilities.CompressDataAsync(snapshot));
            // Comparing the JSON of both objects checks every serialized field at once, without a
            // custom equality.
            Assert.Equal(JsonConvert.SerializeObject(snapshot), JsonConvert.SerializeObject(back));
        }
    }
}
