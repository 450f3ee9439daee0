/*
 * Walks the settings pages: the feature switch, the account page, category management and the data
 * page. Each test opens settings from home row 3, changes values by tapping, and checks them
 * through the settings, category and feature services. RestartIntoSettings kills and relaunches
 * the app, so a test can see that a value was saved and not just shown.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Android.Testing;
using Android.Widget;
using Arrange.LiveSDKProvider;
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
	public class SettingsTests
	{
		private readonly DeviceFixture _device;

		public SettingsTests(DeviceFixture device, CloudFixture cloud)
		{
			_device = device;
		}

		/// <summary>Kills the app, opens it again and goes to the settings page.</summary>
		static void RestartIntoSettings(string page)
		{
			Phone.Reset();
			Phone.Launch(typeof(HomeActivity).Assembly);
			Phone.TapRow(3);
			Phone.Tap(page);
		}

		/// <summary>
		/// Collapses every run of whitespace to one space so a row that spans several lines of the
		/// dump can be matched as one string.
		/// </summary>
		static string Flat() => Regex.Replace(Phone.Screen(), @"\s+", " ");

		/// <summary>
		/// Switches, checkboxes and radio buttons all derive from CompoundButton, so one cast
		/// covers them all.
		/// </summary>
		static bool Checked(string id) => ((CompoundButton)Phone.Find(id)).Checked;

		[Fact]
		public void FeatureSwitchTurnsSyncOffAndOnAndIsKept()
		{
			_device.StartAtHome();
			Phone.TapRow(3);
			Assert.IsType<SettingsActivity>(Phone.Current);
			// Tapping the switch turns sync off; tapping its name later turns it back on.
			Phone.Tap("featureSwitchViewId");
			Assert.False(Get<IFeatureSwitchService>().IsFeatureEnabled(FeatureIDs.SyncToOneDrive, true));
			RestartIntoSettings("Features");
			Assert.False(Checked("featureSwitchViewId"));

			Phone.Tap("featureSwitchName");
			Assert.True(Checked("featureSwitchViewId"));
			RestartIntoSettings("Features");
			Assert.True(Checked("featureSwitchViewId"));
		}

		[Fact]
		public void AccountSignsInShowsTheUserAndSignsOut()
		{
			_device.StartAtHome();
			// Signs out first so the page starts at Not signed in, whatever an earlier test left.
			Get<GraphServiceProvider>().SignOut();
			Phone.TapRow(3);
			Phone.Tap("Account");
			Assert.Equal("Not signed in", ((TextView)Phone.Find("editaccountUserNameTextView")).Text);
			Phone.Tap("Sign in");
			Assert.Equal(CloudFixture.AccountName, ((TextView)Phone.Find("editaccountUserNameTextView")).Text);
			Phone.Tap("Sign out");
			Assert.Equal("Not signed in", ((TextView)Phone.Find("editaccountUserNameTextView")).Text);
			Assert.NotNull(Phone.Find("Sign in"));
			Assert.Empty(Get<GraphServiceProvider>().IdentityClientApp.Users);
		}

		[Fact]
		public void CategoriesShowCountsAddRefuseSetDefaultAndDelete()
		{
			_device.StartAtHome();
			Phone.Tap("Matrix");
			// Both quick-added tasks go into Life, the current category; Work is then made the
			// default through the service, so its row carries the star and a count of 0.
			foreach (var title in new[] { "One", "Two" })
			{
				Phone.Menu("menu_quick_add");
				Phone.Type("NewTitle", title);
				Phone.Choose("Create");
			}
			Get<ICategoryService>().SetDefaultCategory("Work");
			Phone.Menu("manageCategoryMatrix");
			Assert.IsType<SettingsActivity>(Phone.Current);
			var screen = Flat();
			Assert.Contains("\"All\" #categoryName \"(2)\"", screen);
			Assert.Contains("#categoryDefault (tap) \"Life\" #categoryName \"(2)\"", screen);
			Assert.Contains("#categoryDefault ic_star_24dp \"Work\" #categoryName \"(0)\"", screen);

			// Home is added. Work already exists and the empty name is refused, neither with a
			// toast, so only Home's toast appears.
			foreach (var name in new[] { "Home", "Work", "" })
			{
				Phone.Menu("MENU_ADD_CATEGORY");
				Phone.Type("newCategoryTextBox", name);
				Phone.Choose("Create");
			}
			Assert.Equal(new[] { "Category added: Home" }, Phone.Toasts);
			Assert.Equal(new[] { "All", "Home", "Life", "Work" }, Get<ICategoryService>().GetCategories().Select(c => c.ID).OrderBy(n => n));
			Assert.NotNull(Phone.Find("Home"));

			// The tapped default button makes Life the default; deleting Life then leaves Work as
			// the default.
			Phone.Tap("categoryDefault");
			Assert.True(Get<ICategoryService>().IsDefaultCategory("Life"));
			Phone.Tap("removeCategory");
			Assert.Equal("Delete category", Phone.DialogTitle);
			Phone.Choose("Yes");
			Assert.Contains("Category Life deleted.", Phone.Toasts);
			Assert.Null(Phone.Find("Life"));
			Assert.DoesNotContain("Life", Get<ICategoryService>().GetCategories().Select(c => c.ID));
			Assert.True(Get<ICategoryService>().IsDefaultCategory("Work"));
			// The tasks are not moved: they keep the deleted category's name.
			Assert.All(Get<ITaskServiceX>().GetTasks(), t => Assert.Equal("Life", t.CategoryName));
		}

		[Fact]
		public void DataPageClearsAllDataAfterConfirmingAndKeepsItsOptions()
		{
			_device.StartAtHome();
			var task = Get<ITaskServiceX>().CreateNewTask();
			task.Title = "Doomed";
			Get<ITaskServiceX>().QuickAddTaskToRepo(task);
			Phone.TapRow(3);
			Phone.Tap("Data");
			// Turns on Always sync on exit and taps the three notification switches; the assert
			// shows that ring and vibrate end up off and notify on.
			Phone.Tap("settings_entry_sync_on_exit_options_always_sync_radio_button");
			Phone.Tap("manage_data_notification_ring_on_synced_switch");
			Phone.Tap("manage_data_notification_vibrate_on_synced_switch");
			Phone.Tap("manage_data_notification_notify_on_synced_switch");
			var settings = Get<IArrangeSettingsServiceExt>();
			Assert.Equal(((int)SyncOnExitOptions.Always, false, false, true),
				(settings.SyncOnExitOption, settings.IsRingOnSynced, settings.IsVibrateOnSynced, settings.IsNotifyOnSynced));

			Phone.Tap("manage_data_clear_data_text_view");
			Assert.Equal("Clear all data", Phone.DialogTitle);
			Phone.Choose("No");
			Assert.Single(Get<ITaskServiceX>().GetTasks());
			Phone.Tap("manage_data_clear_data_text_view");
			Phone.Choose("Yes");
			// Clearing removes the tasks and empties the stored sync tag.
			Assert.Empty(Get<ITaskServiceX>().GetTasks());
			Assert.Contains("All data cleared.", Phone.Toasts);
			Assert.Equal("", Get<IArrangeLocalSettingsService>().LastSyncETag);

			// After a restart the sync and notification options set above are still shown, so
			// clearing data left them in place.
			RestartIntoSettings("Data");
			Assert.Equal((true, false, false, false, true),
				(Checked("settings_entry_sync_on_exit_options_always_sync_radio_button"), Checked("settings_entry_sync_on_exit_options_prompt_sync_radio_button"),
				Checked("manage_data_notification_ring_on_synced_switch"), Checked("manage_data_notification_vibrate_on_synced_switch"),
				Checked("manage_data_notification_notify_on_synced_switch")));
		}
	}
}
