/*
 * Syncs phones through a shared cloud folder, where one sync file holds the merged tasks.
 * DeviceWithTask starts a phone at home with one task of its own. Later calls within one test act
 * as further phones that read and write the same file, so each phone sees the tasks uploaded
 * before it. The tests also cover the prompts for metered data, a missing connection, a turned-off
 * feature and the sync-on-exit setting.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Android.Testing;
using Android.Widget;
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using Arrange.Tests.Cloud;
using ArrangeV3.Droid;
using ArrangeV3.Droid.Services.Implementations;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.ConstInfo;
using Xunit;
using static Arrange.Tests.App7.EditTaskTests;

namespace Arrange.Tests.App7
{
	[Collection("Device")]
	public class SyncTests
	{
		private readonly DeviceFixture _device;
		private readonly string _syncFile;

		public SyncTests(DeviceFixture device, CloudFixture cloud)
		{
			_device = device;
			// xUnit makes a new instance for each test, so the folder is removed before every test
			// and File.Exists then shows whether this test uploaded.
			var folder = Path.Combine(cloud.Folder, "ArrangeSync");
			if (Directory.Exists(folder))
			{
				Directory.Delete(folder, true);
			}
			_syncFile = Path.Combine(folder, "ArrangeSync.arg");
		}

		/// <summary>A freshly installed phone at home with one task of its own.</summary>
		void DeviceWithTask(string title)
		{
			_device.StartAtHome();
			var tasks = Get<ITaskServiceX>();
			var task = tasks.CreateNewTask();
			task.Title = title;
			tasks.QuickAddTaskToRepo(task);
		}

		/// <summary>
		/// Sorted so comparisons do not depend on storage order.
		/// </summary>
		static string[] Titles() => Get<ITaskServiceX>().GetTasks().Select(t => t.Title).OrderBy(t => t).ToArray();

		[Fact]
		public void SyncFromHomeMatrixAndSettingsMergesTwoDevicesBothWays()
		{
			DeviceWithTask("From A");
			Get<IArrangeSettingsServiceExt>().IsNotifyOnSynced = true;
			Get<IArrangeSettingsServiceExt>().IsRingOnSynced = false;
			// On a metered connection the sync first asks whether to use mobile data.
			Phone.Metered = true;
			Phone.TapRow(4);
			var screen = (SyncToOneDriveActivity)Phone.Current;
			Assert.Equal("Mobile data", Phone.DialogTitle);
			Phone.Choose("Yes");
			Assert.IsType<HomeActivity>(Phone.Current);
			// The sync screen's views are read on the main thread; its progress is 100 and it
			// shows the finished text even though Home is current again.
			Assert.Equal(100, Phone.OnMainThread(() => screen.FindViewById<ProgressBar>(Resource.Id.synchronize_progress).Progress));
			Assert.Equal(screen.GetString(Resource.String.sync_finished), Phone.OnMainThread(() => screen.FindViewById<TextView>(Resource.Id.text_synchronize).Text));
			Assert.Contains("Sync finished.", Phone.Toasts);
			Assert.Equal("Sync finished.", Assert.Single(Phone.Notifications).Text);
			Assert.True(File.Exists(_syncFile));
			// Ring off, vibrate on: it vibrates without a sound.
			Phone.WaitFor(() => Phone.Vibrations.Contains(200));
			Assert.DoesNotContain("pkol", Phone.Sounds);

			// A second phone with its own task syncs from the matrix: it gets A's task and uploads both.
			DeviceWithTask("From B");
			// This phone turns vibrate off; it plays the sound, shows no notification and does not
			// vibrate.
			Get<IArrangeSettingsServiceExt>().IsVibrateOnSynced = false;
			Phone.TapRow(1);
			Phone.Menu("syncToOneDrive");
			Assert.Equal(new[] { "From A", "From B" }, Titles());
			Assert.Empty(Phone.Notifications);
			Phone.WaitFor(() => Phone.Sounds.Contains("pkol"));
			Assert.Empty(Phone.Vibrations);

			// A third phone syncs from the settings' data page and gets both.
			_device.StartAtHome();
			Phone.TapRow(3);
			Phone.Tap("Data");
			Phone.Tap("manage_data_sync_to_onedrive_text_view");
			Assert.IsType<SettingsActivity>(Phone.Current);
			Assert.Equal(new[] { "From A", "From B" }, Titles());
		}

		[Fact]
		public void CancelNoConnectionAndDisabledFeature()
		{
			DeviceWithTask("Local");
			Phone.Metered = true;
			Phone.TapRow(4);
			// Yes, and Cancel as soon as the dialog has closed, before the sync goes on.
			Phone.OnMainThread(() =>
			{
				Phone.TapNow("Yes");
				// Post queues the cancel tap to run after this block returns, instead of tapping
				// it inline with Yes.
				SynchronizationContext.Current.Post(_ => Phone.TapNow("job_cancel_button"), null);
			});
			// Waits until the main thread is idle so the failed sync has finished reporting.
			Phone.WaitIdle();
			Assert.IsType<HomeActivity>(Phone.Current);
			Assert.Contains("Sync failed.", Phone.Toasts);
			Assert.Equal("Sync failed.", Assert.Single(Phone.Notifications).Text);
			Assert.False(File.Exists(_syncFile));

			// With no connection the sync stops before uploading and says why in a toast.
			Phone.Metered = false;
			Phone.Connected = false;
			Phone.TapRow(4);
			Assert.IsType<HomeActivity>(Phone.Current);
			Assert.Contains("Sync failed: no internet connection\nCheck your internet connection and try again.", Phone.Toasts);
			Assert.False(File.Exists(_syncFile));

			Phone.Connected = true;
			var features = Get<IFeatureSwitchService>();
			features.DisableFeature(FeatureIDs.SyncToOneDrive);
			Phone.TapRow(4);
			Assert.Equal("Turn on Sync to OneDrive", Phone.DialogTitle);
			Assert.NotNull(Phone.Find("Sync to OneDrive is turned off. Turn it on and go on?"));
			// No leaves the feature off; Yes turns it on and the sync runs to the end.
			Phone.Choose("No");
			Assert.False(features.IsFeatureEnabled(FeatureIDs.SyncToOneDrive, true));
			Phone.TapRow(4);
			Phone.Choose("Yes");
			Assert.True(features.IsFeatureEnabled(FeatureIDs.SyncToOneDrive, true));
			Assert.Contains("Sync finished.", Phone.Toasts);
			Assert.True(File.Exists(_syncFile));
		}

		[Fact]
		public void BackOnHomeAsksAlwaysNeverOrNothingWhenTheFeatureIsOff()
		{
			_device.StartAtHome();
			var settings = Get<IArrangeSettingsServiceExt>();

			// Ask, no, remember: the app closes and next time back just leaves.
			Phone.Back();
			Assert.NotNull(Phone.Find("Sync to OneDrive before leaving?"));
			// Ticking remember before No stores Never, so the next back closes the app without
			// asking or syncing.
			Phone.Tap("remind_to_sync_cb");
			Phone.Choose("No");
			Assert.Empty(Phone.Activities);
			Assert.Equal((int)SyncOnExitOptions.Never, settings.SyncOnExitOption);
			Phone.Launch();
			Phone.Back();
			Assert.Empty(Phone.Activities);
			Assert.Empty(Phone.Toasts);

			// Ask, yes: it syncs and goes to the background.
			settings.SyncOnExitOption = (int)SyncOnExitOptions.Prompt;
			Phone.Launch();
			Phone.Back();
			// Yes syncs and sends the app to the background instead of closing it; Prompt stays
			// stored because remember was not ticked.
			Phone.Choose("Yes");
			Assert.True(Phone.InBackground);
			Assert.Equal(new[] { "Sync finished." }, Phone.Toasts);
			Assert.Equal((int)SyncOnExitOptions.Prompt, settings.SyncOnExitOption);

			// Always: no question.
			settings.SyncOnExitOption = (int)SyncOnExitOptions.Always;
			Phone.Launch();
			Phone.Back();
			Assert.True(Phone.InBackground);
			Assert.Equal(2, Phone.Toasts.Count(t => t == "Sync finished."));

			// The feature off: back leaves without a question or a sync.
			Get<IFeatureSwitchService>().DisableFeature(FeatureIDs.SyncToOneDrive);
			Phone.Launch();
			// The toast count stays at two: back neither asked nor synced.
			Phone.Back();
			Assert.Empty(Phone.Activities);
			Assert.Equal(2, Phone.Toasts.Count);
		}
	}
}
