using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Testing;
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using ArrangeV3.Droid;
using ArrangeV3.Droid.Listeners;
using ArrangeV3.Droid.Services.Implementations;
using ArrangeV3.Droid.Services.Interfaces;
using CommonServiceLocator;
using Xunit;

namespace Arrange.Tests.Droid
{
	/// <summary>
	/// IMessageService and IAlarmManageService from the locator, on the stand-in phone.
	/// </summary>
	[Collection("Device")]
	public class MessageAndAlarmTests
	{
		private readonly DeviceFixture _device;

		public MessageAndAlarmTests(DeviceFixture device)
		{
			_device = device;
		}

		private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

		private static DateTime InMinutes(int minutes)
		{
			var t = DateTime.Now.AddMinutes(minutes);
			return t.AddTicks(-(t.Ticks % TimeSpan.TicksPerSecond));
		}

		[Fact]
		public void Toasts_PutTheCaptionOnItsOwnLine()
		{
			_device.FreshInstall();
			var messages = Get<IMessageService>();
			messages.ShowShortToast("Saved", "Task");
			messages.ShowLongToast("Synced", null);
			messages.ShowLongToast("Gone", "");
			Assert.Equal(new[] { "Task" + Environment.NewLine + "Saved", "Synced", "Gone" }, Phone.Toasts);
			Assert.ThrowsAny<ArgumentException>(() => messages.ShowShortToast("", "Task"));
		}

		[Fact]
		public void Dialogs_YesNoRunsTheChosenAction_WaitingFormCompletesOnAnswer_MessageBoxShows()
		{
			_device.StartAtHome();
			var messages = Get<IMessageService>();
			int yes = 0, no = 0;

			Phone.OnMainThread(() => { messages.ShowYesNoMessageAsync("Delete it?", "Delete", () => yes++, () => no++); });
			Phone.WaitIdle();
			Assert.Equal("Delete", Phone.DialogTitle);
			Assert.NotNull(Phone.Find("Delete it?"));
			Phone.Choose("No");
			Assert.Equal((0, 1), (yes, no));
			Assert.Null(Phone.Dialog);

			Task answered = Phone.OnMainThread(() => messages.ShowYesNoMessageWaitResultAsync("Use mobile data?", "Metered", () => yes++, () => no++));
			Phone.WaitIdle();
			Assert.False(answered.Wait(200));
			Phone.Choose("Yes");
			Assert.True(answered.Wait(5000));
			Assert.Equal((1, 1), (yes, no));

			Phone.OnMainThread(() => { messages.ShowMessageAsync("All done.", "Sync"); });
			Phone.WaitIdle();
			Assert.Equal("Sync", Phone.DialogTitle);
			Assert.NotNull(Phone.Find("All done."));
			Phone.Back();
			Assert.Null(Phone.Dialog);
		}

		[Fact]
		public void ScheduledToast_RefusedForAPastTime_AcceptedAsAnAlarm_NotificationSent()
		{
			_device.FreshInstall();
			var messages = Get<IMessageService>();
			var extras = new Dictionary<string, string> { { "TASK_ID", "t-1" } };
			Assert.False(messages.ScheduleAToast(Phone.App, 77, extras, DateTime.Now.AddSeconds(-1), typeof(AlarmListener)));
			Assert.Empty(Phone.Alarms);

			var due = InMinutes(30);
			Assert.True(messages.ScheduleAToast(Phone.App, 77, extras, due, typeof(AlarmListener)));
			var alarm = Assert.Single(Phone.Alarms);
			Assert.Equal(77, alarm.RequestCode);
			Assert.Equal("t-1", alarm.Intent.GetStringExtra("TASK_ID"));
			Assert.InRange(alarm.Due, due.AddSeconds(-1), due.AddSeconds(1));

			messages.SendNotification(5, Phone.App, new Intent(Phone.App, typeof(HomeActivity)), "Arrange", "Synced", Resource.Drawable.check);
			var notice = Assert.Single(Phone.Notifications);
			Assert.Equal((5, "Arrange", "Synced", Resource.Drawable.check), (notice.Id, notice.Title, notice.Text, notice.SmallIcon));
			Phone.Open(notice);
			Assert.IsType<HomeActivity>(Phone.Activities.First());
		}

		[Fact]
		public void Alarms_AddUpdateDeleteRefresh_FireNotifies()
		{
			_device.FreshInstall();
			var alarms = Get<IAlarmManageService>();
			var tasks = Get<ITaskServiceX>();
			var task = tasks.CreateNewTask();
			task.Title = "Call the plumber";
			tasks.QuickAddTaskToRepo(task);
			var listener = typeof(AlarmListener);

			Assert.False(alarms.IsAlarmExist(task.ID));
			Assert.False(alarms.IsAlarmExist(null));
			Assert.Equal(AlarmCheckerResult.NeedsFutureTime, alarms.CanAddOrUpdateAlarm(Phone.App, task, DateTime.Now.AddMinutes(-1), listener));
			var first = InMinutes(10);
			Assert.Equal(AlarmCheckerResult.Success, alarms.CanAddOrUpdateAlarm(Phone.App, task, first, listener));

			alarms.AddOrUpdateAlarm(Phone.App, task, first, listener);
			Assert.True(alarms.IsAlarmExist(task.ID));
			Assert.Equal(first, alarms.GetAlarmDeliver(task.ID));
			var scheduled = Assert.Single(Phone.Alarms);
			Assert.Equal(task.ID, scheduled.Intent.GetStringExtra("TASK_ID"));

			// An update moves the same alarm.
			var later = InMinutes(20);
			alarms.AddOrUpdateAlarm(Phone.App, task, later, listener);
			Assert.Equal(later, alarms.GetAlarmDeliver(task.ID));
			var moved = Assert.Single(Phone.Alarms);
			Assert.Equal(scheduled.RequestCode, moved.RequestCode);
			Assert.InRange(moved.Due, later.AddSeconds(-1), later.AddSeconds(1));
			Assert.Single(Get<IArrangeSettingsServiceExt>().Alarms);

			// The app is killed and the platform's alarms are gone; a refresh schedules them again.
			Phone.Reset();
			Assert.Empty(Phone.Alarms);
			alarms.RefreshAlarms(Phone.App, listener);
			var again = Assert.Single(Phone.Alarms);
			Assert.InRange(again.Due, later.AddSeconds(-1), later.AddSeconds(1));

			// Its time comes: the listener notifies with the task's title.
			Phone.Fire(again);
			Assert.Equal(task.Title, Assert.Single(Phone.Notifications).Text);

			alarms.AddOrUpdateAlarm(Phone.App, task, later, listener);
			alarms.DeleteAlarm(Phone.App, task, listener);
			Assert.False(alarms.IsAlarmExist(task.ID));
			Assert.Null(alarms.GetAlarmDeliver(task.ID));
			Assert.Empty(Phone.Alarms);
		}
	}
}
