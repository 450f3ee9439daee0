/*
 * Exercises task alarms and recurrence through the edit screen. Tasks are made with OpenNewTask,
 * edited by tapping views and saved with action_save. They are then checked against the alarm and
 * recurrence services and the phone's scheduled alarms, each of which carries its task id in the
 * TASK_ID extra. Reboot and relaunch steps show that scheduled alarms are rebuilt from what was
 * saved.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Testing;
using Android.Widget;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid;
using ArrangeV3.Droid.Listeners;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.Entities;
using Arrange.Tests.App;
using Xunit;
using static Arrange.Tests.App7.EditTaskTests;

namespace Arrange.Tests.App7
{
	[Collection("Device")]
	public class AlarmRecurrenceTests
	{
		private readonly DeviceFixture _device;

		public AlarmRecurrenceTests(DeviceFixture device)
		{
			_device = device;
		}

		[Fact]
		public void AlarmIsScheduledNotifiesOpensEditAndComesBackAfterBootAndStart()
		{
			var task = OpenNewTask(_device, "Water plants");
			Phone.Tap("widgetEditTask_categoryImageView");
			Phone.Choose("Work");
			Phone.Tap("Optional");
			Phone.Tap("switch4Alarm");
			// Due at 7:00 tomorrow; scheduled times are compared with a tolerance of two seconds
			// either way.
			var due = DateTime.Today.AddDays(1).AddHours(7);
			Phone.PickDate(due);
			Phone.PickTime(7, 0);
			Phone.Menu("action_save");
			Assert.Equal("Work", Get<ITaskServiceX>().GetTaskById(task.ID).CategoryName);
			var alarm = Assert.Single(Phone.Alarms);
			Assert.Equal(task.ID, alarm.Intent.GetStringExtra("TASK_ID"));
			Assert.InRange((alarm.Due - due).TotalSeconds, -2, 2);

			var other = Get<ITaskServiceX>().CreateNewTask();
			other.Title = "Feed cat";
			Get<ITaskServiceX>().QuickAddTaskToRepo(other);
			// Set a second time, the alarm moves: still one per task.
			Get<IAlarmManageService>().AddOrUpdateAlarm(Phone.App, other, due.AddHours(3), typeof(AlarmListener));
			Get<IAlarmManageService>().AddOrUpdateAlarm(Phone.App, other, due.AddHours(1), typeof(AlarmListener));

			// After a restart of the phone the alarms are there again. Both fire before the notification
			// is opened: it names the second task and opens it.
			Phone.Reboot();
			var alarms = Phone.Alarms.OrderBy(a => a.Due).ToList();
			Assert.Equal(new[] { task.ID, other.ID }, alarms.Select(a => a.Intent.GetStringExtra("TASK_ID")));
			Assert.InRange((alarms[1].Due - due.AddHours(1)).TotalSeconds, -2, 2);
			alarms.ForEach(Phone.Fire);
			var notice = Assert.Single(Phone.Notifications);
			Assert.Equal("Feed cat", notice.Text);
			Phone.Open(notice);
			Assert.IsType<EditTaskActivity>(Assert.Single(Phone.Activities));
			Assert.Equal("Feed cat", ((EditText)Phone.Find("widgetEditTask_titleEditText")).Text);

			// Its alarm switched off and saved, it does not come back after a restart.
			Phone.Tap("Optional");
			Phone.Tap("switch4Alarm");
			Phone.Menu("action_save");
			Phone.Reboot();
			Assert.Equal(task.ID, Assert.Single(Phone.Alarms).Intent.GetStringExtra("TASK_ID"));

			Phone.Reset();
			Phone.Launch(typeof(HomeActivity).Assembly);
			// The rebuilt alarm may appear only after Launch returns, so the test waits for it
			// before checking its time.
			Phone.WaitFor(() => Phone.Alarms.Count == 1);
			Assert.InRange((Phone.Alarms.Single().Due - due).TotalSeconds, -2, 2);
		}

		[Fact]
		public void RecurringTaskShowsNextOccurrenceAndCompletingWithYesLeavesTheNextOneOpen()
		{
			var task = OpenNewTask(_device, "Gym");
			Phone.Tap("Optional");
			Phone.Tap("switch4Recurrence");
			Phone.Tap("recurrencePatternTextView");
			// Choosing Habit leaves the pattern shown as None, so Weekly is picked next.
			Phone.Choose("Habit");
			Assert.Equal("None", ((TextView)Phone.Find("recurrencePatternTextView")).Text);
			Phone.Tap("recurrencePatternTextView");
			Phone.Choose("Weekly");
			Phone.Tap("recurrenceStartDateTextView");
			// Weekly from ten days ago gives occurrences at minus ten, minus three and plus four
			// days, so the row reads 4 days left and shows the plus-four date as month/day.
			Phone.PickDate(DateTime.Today.AddDays(-10));
			Phone.Menu("action_save");
			var next = DateTime.Today.AddDays(4);
			Assert.Contains($"4 days left, {next.ToString("MM/dd", CultureInfo.CurrentUICulture)}.", RowOf("Gym"));

			// From edit: status Finished with a past alarm is refused before anything is saved; without
			// the alarm, save, yes: only the new copy recurs.
			Phone.Tap("Gym");
			Phone.Tap("widgetEditTask_statusTextView");
			Phone.Choose("Finished");
			Phone.Tap("Optional");
			Phone.Tap("switch4Alarm");
			Phone.PickDate(DateTime.Today.AddDays(-1));
			Phone.PickTime(8, 0);
			Phone.Menu("action_save");
			Assert.Equal("Error", Phone.DialogTitle);
			// Back closes the error dialog; there is still one task and it still recurs, so the
			// refused save changed nothing.
			Phone.Back();
			Assert.Single(Get<ITaskServiceX>().GetTasks());
			Assert.True(Get<IRecurrenceService>().IsRecurrence(task.ID));
			// With the past alarm turned off, the Finished save goes through and asks about the
			// repeat.
			Phone.Tap("switch4Alarm");
			Phone.Menu("action_save");
			Assert.Equal("Repeating task", Phone.DialogTitle);
			Phone.Choose("Yes, create the next one");
			Assert.IsType<MatrixActivity>(Phone.Current);
			var tasks = Get<ITaskServiceX>();
			var recurrences = Get<IRecurrenceService>();
			Assert.Equal((int)TaskItemStatus.Finished, tasks.GetTaskById(task.ID).StatusId);
			var copy = tasks.GetTasks().Single(t => t.StatusId == (int)TaskItemStatus.New);
			// The recurrence is now attached only to the new copy; the finished original has none.
			Assert.Equal(new[] { copy.ID }, tasks.GetTasks().Where(t => recurrences.IsRecurrence(t.ID)).Select(t => t.ID));
		}
	}
}
