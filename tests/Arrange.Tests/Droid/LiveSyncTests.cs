using System;
using System.Text;
using System.Threading.Tasks;
using Android.Testing;
using Arrange.LiveSDKProvider;
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using ArrangeV3.Droid.Listeners;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.ConstInfo;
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

        public LiveSyncTests(DeviceFixture device, Arrange.Tests.Cloud.CloudFixture cloud)
        {
            _device = device;
        }

        private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

        /// <summary>A fresh install with a client signed in and no sync file in the cloud.</summary>
        private async Task<OneDriveClient> FreshInstallSignedInAsync()
        {
            _device.FreshInstall();
            var token = new AuthenticationResultWrapper { AccessToken = "token", TokenType = "Bearer", TokenExpiration = DateTime.Now.AddHours(1) };
            var client = OneDriveClient.Create(new GraphAuthService(token), new Uri(CloudUrl.Resolve("https://graph.microsoft.com/v1.0/me/")));
            client.ClearCache();
            await client.DeleteItemByPathAsync(Sync.SyncFilePath);
            return client;
        }

        private static string AddTask(string title)
        {
            var tasks = Get<ITaskServiceX>();
            var task = tasks.CreateNewTask();
            task.Title = title;
            Assert.True(string.IsNullOrEmpty(tasks.QuickAddTaskToRepo(task)));
            return task.ID;
        }

        private static async Task<ArrangeDataspace3> RemoteAsync(OneDriveClient client) =>
            await Get<IArrangeUtilitiesX>().DecompressObjectAsync<ArrangeDataspace3>(await client.DownloadByPathAsync(Sync.SyncFilePath));

        private static Task<bool> SyncAsync() => Get<ISyncService>().SyncAsync(new Progress<SyncProgress>());

        [Fact]
        public async Task CorruptRemoteFailsWithoutUploadUnchangedRemoteIsNotDownloaded()
        {
            var client = await FreshInstallSignedInAsync();
            var settings = Get<IArrangeSettingsServiceExt>();
            AddTask("local");
            Assert.True(await SyncAsync());
            var syncedETag = settings.LastSyncETag;
            Assert.Equal((await client.GetItemByPath(Sync.SyncFilePath)).ETag, syncedETag);

            var garbage = Encoding.UTF8.GetBytes("not a snapshot");
            var corrupt = await client.UploadToItemByPath(garbage, "ArrangeSync.arg", "ArrangeSync");
            Assert.False(await SyncAsync());
            Assert.Equal(garbage, await client.DownloadByPathAsync(Sync.SyncFilePath));
            Assert.Equal(syncedETag, settings.LastSyncETag);

            // Were the file, unchanged since the last sync, downloaded, this sync would fail as above.
            settings.LastSyncETag = corrupt.ETag;
            Assert.True(await SyncAsync());
            Assert.Equal("local", Assert.Single((await RemoteAsync(client)).TaskListItems).Title);
        }

        [Fact]
        public async Task SnapshotWithStoredAlarmsRoundTripsThroughCompression()
        {
            _device.FreshInstall();
            var taskId = AddTask("with alarm");
            var task = Get<ITaskServiceX>().GetTaskById(taskId);
            Get<IAlarmManageService>().AddOrUpdateAlarm(Phone.App, task, DateTime.Now.AddHours(1), typeof(AlarmListener));

            var snapshot = await Get<IDataspaceFactory>().CreateAsync(Get<ITaskServiceX>(), Get<IChecklistService>(), Get<ICategoryService>(),
                Get<IRecurrenceService>(), Get<ITaskTagService>(), Get<IMessageServiceX>(), Get<IHyperlinkService>());
            Assert.Equal(taskId, Assert.Single(snapshot.TaskListItems).Id);
            Assert.Equal(taskId, Assert.Single(snapshot.ScheduledToasts).Id);
            Assert.NotEmpty(snapshot.CategoryList);

            var utilities = Get<IArrangeUtilitiesX>();
            var back = await utilities.DecompressObjectAsync<ArrangeDataspace3>(await utilities.CompressDataAsync(snapshot));
            Assert.Equal(JsonConvert.SerializeObject(snapshot), JsonConvert.SerializeObject(back));
        }
    }
}
