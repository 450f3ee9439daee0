using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Testing;
using Arrange.LiveSDKProvider;
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using ArrangeV3.DBsX.Interfaces;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Droid.Services.Implementations;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.ConstInfo;
using ArrangeV3.Models.Entities;
using ArrangeV3.ServicesX.DateAnnotationProviders;
using CommonServiceLocator;
using SQLite;
using Xunit;

namespace Arrange.Tests.Droid
{
	/// <summary>
	/// The 004 services as DroidServiceLocator registers them, on the stand-in phone.
	/// </summary>
	[Collection("Device")]
	public class DroidServiceTests
	{
		private readonly DeviceFixture _device;

		public DroidServiceTests(DeviceFixture device)
		{
			_device = device;
		}

		private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

		[Fact]
		public void Locator_ResolvesEveryRegistration()
		{
			_device.FreshInstall();
			var types = new[]
			{
				typeof(SQLiteConnection), typeof(IDBInitializer), typeof(GraphServiceProvider), typeof(ICurrentContextHolder),
				typeof(IArrangeUtilitiesX), typeof(CategoryRepo), typeof(StatusRepo), typeof(TaskRepo), typeof(DeletedTaskRepo),
				typeof(ChecklistItemRepo), typeof(IRecurrenceRepo), typeof(ITaskTagRepoExt), typeof(IHyperlinkRepo),
				typeof(IArrangeSettingsServiceExt), typeof(IActiveNotificationService), typeof(IArrangeLocalSettingsService),
				typeof(IArrangeRoamingSettingsService), typeof(IFinishedDateFilterService), typeof(ICategoryService),
				typeof(IStatusService), typeof(IChecklistService), typeof(IMessageServiceX), typeof(IMessageService),
				typeof(IAuthenticationService), typeof(IFeatureSwitchService), typeof(IRecurrenceServiceExt), typeof(IRecurrenceService),
				typeof(ITaskTagService), typeof(IHyperlinkService), typeof(ITaskServiceX), typeof(IDataspaceFactory),
				typeof(ISyncService), typeof(IReviewService), typeof(IAlarmManageService),
			};
			foreach (var type in types)
			{
				Assert.IsAssignableFrom(type, ServiceLocator.Current.GetInstance(type));
			}
			Assert.IsType<DueDateAnnotationProviderX>(ServiceLocator.Current.GetInstance<IDateAnnotationProvider>(nameof(DueDateAnnotationProviderX)));

			// The shared registrations hand out one instance.
			var settings = Get<IArrangeSettingsServiceExt>();
			Assert.Same(settings, Get<IArrangeLocalSettingsService>());
			Assert.Same(settings, Get<IArrangeRoamingSettingsService>());
			Assert.Same(Get<IMessageServiceX>(), Get<IMessageService>());
			Assert.Same(Get<IRecurrenceServiceExt>(), Get<IRecurrenceService>());
		}

		[Fact]
		public void Settings_PersistAcrossNewServiceInstance()
		{
			_device.FreshInstall();
			var s = Get<IArrangeSettingsServiceExt>();
			Assert.Null(s.LastSyncETag);
			Assert.Equal((int)SyncOnExitOptions.Prompt, s.SyncOnExitOption);
			Assert.False(s.IsNotifyOnSynced);
			Assert.True(s.IsRingOnSynced);
			Assert.True(s.IsVibrateOnSynced);

			s.CurrentCategoryName = "Work";
			s.DefaultCategory = "Life";
			s.SavedFinishedDateFilterIndex = 3;
			s.IsReviewed = true;
			s.FeatureSettingsRunOnVersion = 7;
			s.LastSyncETag = "\"e42\"";
			s.SyncOnExitOption = (int)SyncOnExitOptions.Never;
			s.IsNotifyOnSynced = true;
			s.IsRingOnSynced = false;
			s.IsVibrateOnSynced = false;
			s.Alarms = new List<string> { "{\"id\":\"a\"}", "{\"id\":\"b\"}" };
			s["feature-x"] = true;

			// The app is killed; a new instance over the same context holder reads what was stored.
			Phone.Reset();
			var t = new ArrangeSettingsServiceExt(Get<ICurrentContextHolder>());
			Assert.Equal("Work", t.CurrentCategoryName);
			Assert.Equal("Life", t.DefaultCategory);
			Assert.Equal(3, t.SavedFinishedDateFilterIndex);
			Assert.True(t.IsReviewed);
			Assert.Equal(7d, t.FeatureSettingsRunOnVersion);
			Assert.Equal("\"e42\"", t.LastSyncETag);
			Assert.Equal((int)SyncOnExitOptions.Never, t.SyncOnExitOption);
			Assert.True(t.IsNotifyOnSynced);
			Assert.False(t.IsRingOnSynced);
			Assert.False(t.IsVibrateOnSynced);
			Assert.Equal(new[] { "{\"id\":\"a\"}", "{\"id\":\"b\"}" }, t.Alarms);
			Assert.True(t.GetValue("feature-x", false));
			Assert.Equal(true, t["feature-x"]);
			Assert.Equal(5, t.GetValue("never-set", 5));
		}

		[Fact]
		public void FeatureSwitch_DisabledFeatureAsksFirst_YesEnablesAndRuns()
		{
			_device.StartAtHome();
			var features = Get<IFeatureSwitchService>();
			var id = FeatureIDs.SyncToOneDrive;
			int runs = 0, declined = 0;
			Assert.False(features.IsFeatureEnabled(id, false));

			Phone.OnMainThread(() => { features.RequestTurnOnFeatureByActionAysnc(id, () => runs++, () => declined++, false); });
			Phone.WaitIdle();
			Assert.Contains("Sync to OneDrive", Phone.DialogTitle);
			Phone.Choose("No");
			Assert.Equal((0, 1), (runs, declined));
			Assert.False(features.IsFeatureEnabled(id, false));

			Phone.OnMainThread(() => { features.RequestTurnOnFeatureByActionAysnc(id, () => runs++, () => declined++, false); });
			Phone.WaitIdle();
			Assert.Equal(0, runs);
			Phone.Choose("Yes");
			Assert.Equal(1, runs);
			Assert.True(features.IsFeatureEnabled(id, false));

			// Enabled: the action runs at once, with no dialog.
			Phone.OnMainThread(() => { features.RequestTurnOnFeatureByActionAysnc(id, () => runs++, null, false); });
			Phone.WaitIdle();
			Assert.Null(Phone.Dialog);
			Assert.Equal(2, runs);
		}

		[Fact]
		public async Task Review_AsksOnlyAbove15Tasks_AndNotAfterAReview()
		{
			_device.FreshInstall();
			var tasks = Get<ITaskServiceX>();
			var review = Get<IReviewService>();
			while (tasks.CountAllTasks() < 15)
			{
				var task = tasks.CreateNewTask();
				task.Title = "task " + tasks.CountAllTasks();
				Assert.True(string.IsNullOrEmpty(tasks.QuickAddTaskToRepo(task)));
			}
			Assert.False(review.IsAskingForReview());
			var sixteenth = tasks.CreateNewTask();
			sixteenth.Title = "sixteenth";
			tasks.QuickAddTaskToRepo(sixteenth);
			Assert.True(review.IsAskingForReview());

			Assert.True(await review.LaunchReviewAsync());
			Assert.StartsWith("market://", Phone.StartedIntents.Last().Data.ToString());
			Assert.False(review.IsAskingForReview());
		}

		[Fact]
		public void StatusIcons_NameDrawablesOfTheApp()
		{
			_device.FreshInstall();
			var status = Get<IStatusService>();
			var res = Phone.App.Resources;
			foreach (var s in new[] { TaskItemStatus.New, TaskItemStatus.InProgress, TaskItemStatus.Blocked, TaskItemStatus.Cancelled, TaskItemStatus.Finished })
			{
				var name = status.GetStatusIcon((int)s);
				Assert.Equal("ic_" + s.ToString().ToLowerInvariant(), name);
				Assert.NotEqual(0, res.GetIdentifier(name, "drawable", Phone.App.PackageName));
			}
			Assert.Throws<ArgumentOutOfRangeException>(() => status.GetStatusIcon((int)TaskItemStatus.All));
		}

		[Fact]
		public async Task Utilities_InvokeUrlStartsAViewIntent_InternetFollowsTheNetwork()
		{
			_device.FreshInstall();
			var utilities = Get<IArrangeUtilitiesX>();
			Assert.True(await utilities.InvokeUrlAsync("https://example.com/help"));
			var intent = Phone.StartedIntents.Last();
			Assert.Equal(Intent.ActionView, intent.Action);
			Assert.Equal("https://example.com/help", intent.Data.ToString());

			Assert.True(utilities.IsInternetGood());
			Phone.Connected = false;
			Assert.False(utilities.IsInternetGood());
		}
	}
}
