/*
 * Edits every page of the task editor and checks what is saved, then checks the refusals and the
 * discard on a second back. It also supplies helpers to the other device test classes. Get
 * resolves a service from the locator, and OpenNewTask quick-adds a task in the matrix and opens
 * it in edit. RowOf cuts one task's row out of the matrix screen dump so callers can look for its
 * badges and texts.
 */
using System;
using System.Linq;
using Android.App;
using Android.Testing;
using Android.Widget;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.Entities;
using Arrange.Tests.App;
using CommonServiceLocator;
using Xunit;

namespace Arrange.Tests.App7
{
	[Collection("Device")]
	public class EditTaskTests
	{
		private readonly DeviceFixture _device;

		public EditTaskTests(DeviceFixture device)
		{
			_device = device;
		}

		/// <summary>
		/// Resolved on every call and never cached.
		/// </summary>
		internal static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

		/// <summary>Home, matrix, quick add of a task, then a tap on its row opens it in edit.</summary>
		internal static ArrangeTask OpenNewTask(DeviceFixture device, string title)
		{
			device.StartAtHome();
			Phone.TapRow(1);
			Phone.Menu("menu_quick_add");
			Phone.Type("NewTitle", title);
			Phone.Choose("Create");
			Phone.Tap(title);
			Assert.IsType<EditTaskActivity>(Phone.Current);
			// Looks the task up by title; Single throws if the test has made two tasks with the
			// same title.
			return Get<ITaskServiceX>().GetTasks().Single(t => t.Title == title);
		}

		/// <summary>The screen lines of the matrix row with this title.</summary>
		internal static string RowOf(string title)
		{
			var screen = Phone.Screen();
			// The row runs from the title line up to just before that row's more button, for
			// example from "Gym" #title to #vertMoreImageView, so later rows are left out; the
			// assertion prints the whole screen when the title is absent.
			int start = screen.IndexOf($"\"{title}\" #title");
			Assert.True(start >= 0, screen);
			return screen.Substring(start, screen.IndexOf("#vertMoreImageView", start) - start);
		}

		[Fact]
		public void EveryPageIsSavedAndTheMatrixShowsIt()
		{
			var other = OpenNewTask(_device, "Other");
			// Gives the other task a home tag so the tag picker of the next task offers it.
			Get<ITaskTagService>().UpdateTaskTags(other.ID, new[] { new TaskTag { Tag = "home", TaskId = other.ID, TimeStamp = DateTime.Now } });
			Phone.Back();
			Phone.Back();
			Phone.Menu("menu_quick_add");
			Phone.Type("NewTitle", "Buy milk");
			Phone.Choose("Create");
			Phone.Tap("Buy milk");
			var task = Get<ITaskServiceX>().GetTasks().Single(t => t.Title == "Buy milk");

			// Essentials: title, a new category, status, due date, important off.
			Phone.Type("widgetEditTask_titleEditText", "Buy oat milk");
			Phone.Type("widgetEditTask_categoryEditText", "Errands");
			Phone.Tap("widgetEditTask_statusTextView");
			Phone.Choose("InProgress");
			Phone.Tap("widgetEditTask_dateTextView");
			Phone.PickDate(new DateTime(2031, 5, 6));
			// Turns important off; urgent stays on from the quick add, which had placed the task
			// in Do first.
			Phone.Tap("widgetEditTask_importantSwitch");

			// Optional: notes, a tag from the picker, progress, recurrence, alarm.
			Phone.Tap("Optional");
			Phone.Type("optionalFormNotesEditText", "two litres");
			Phone.Tap("pickTagsImageView");
			Phone.Choose("home");
			Phone.Choose("OK");
			Assert.Equal("home", ((EditText)Phone.Find("optionalFormTagTextView")).Text);
			// Set to 35; the saved progress asserted below is 30.
			Phone.SetProgress("seekbarTaskProgress", 35);
			Phone.Tap("switch4Recurrence");
			Phone.Tap("recurrencePatternTextView");
			Phone.Choose("Monthly");
			Phone.Tap("recurrenceStartDateTextView");
			Phone.PickDate(new DateTime(2031, 5, 1));
			Phone.Tap("switch4Alarm");
			Phone.PickDate(new DateTime(2031, 5, 5));
			Phone.PickTime(9, 30);

			// Checklist: add by menu and by pull, tick, delete, reorder.
			Phone.Tap("Checklist");
			// Oats is added by pulling the list and the others through the menu, so both ways are
			// used.
			foreach (var item in new[] { "Milk", "Oats", "Bag", "Cup" })
			{
				if (item == "Oats") Phone.Pull("listview_checklist"); else Phone.Menu("menu_add_checklist");
				Phone.Type("newChecklistTextBox", item);
				Phone.Choose("Add");
			}
			// The first delete button removes Milk, Oats is ticked, and Cup is dragged to the top,
			// which leaves the order Cup, Oats, Bag.
			Phone.Tap("ChecklistItemDeleteButton");
			Phone.Tap("Oats");
			Phone.LongTap("Cup");
			var list = (DraggableListView)Phone.Find("listview_checklist");
			// The drag calls the list view directly, so it runs on the main thread.
			Phone.OnMainThread(() => { list.DragTo(0); list.Drop(); });

			// Links: add by menu and by pull, edit, delete, open.
			Phone.Tap("Links");
			Phone.Menu("editTask_createTaskMenu");
			Phone.Type("hyperlink_url", "https://example.org/gone");
			Phone.Choose("OK");
			Phone.Pull("widgetEditHyperlink_listView");
			Phone.Type("hyperlink_url", "example.com/milk");
			Phone.Type("hyperlink_description", "Milk shop");
			Phone.Choose("OK");
			Phone.Tap("HyperlinkMoreButton");
			Phone.Popup("hyperlinkItemMenu_deleteMenu");
			Phone.Tap("HyperlinkMoreButton");
			Phone.Popup("hyperlinkItemMenu_editMenu");
			Phone.Type("hyperlink_description", "Dairy");
			Phone.Choose("OK");
			Phone.Tap("Dairy");
			Assert.Equal("https://example.com/milk", Phone.StartedIntents.Last().Data.ToString());

			Phone.Menu("action_save");
			Assert.IsType<MatrixActivity>(Phone.Current);

			var saved = Get<ITaskServiceX>().GetTaskById(task.ID);
			// Urgent is still true, and the typed category name is also stored as a new category.
			Assert.Equal(("Buy oat milk", "Errands", (int)TaskItemStatus.InProgress, new DateTime(2031, 5, 6), false, true, "two litres", 30),
				(saved.Title, saved.CategoryName, saved.StatusId, saved.ETA.Value.Date, saved.IsImportant.Value, saved.IsUrgent.Value, saved.Details, saved.Progress.Value));
			Assert.Contains("Errands", Get<ICategoryService>().GetCategories().Select(c => c.ID));
			Assert.Equal(new[] { "home" }, Get<ITaskTagService>().GetBy(task.ID).Select(t => t.Tag));
			Assert.Equal(new DateTime(2031, 5, 5, 9, 30, 0), Get<IAlarmManageService>().GetAlarmDeliver(task.ID));
			Assert.Contains(Phone.Alarms, a => Math.Abs((a.Due - new DateTime(2031, 5, 5, 9, 30, 0)).TotalSeconds) < 2 && a.Intent.GetStringExtra("TASK_ID") == task.ID);
			var recurrence = Get<IRecurrenceService>().GetRecurrence(task.ID);
			Assert.Equal(((int)RecurrencePattern.Monthly, new DateTime(2031, 5, 1)), (recurrence.Pattern, recurrence.InEffect.Date));
			Assert.Equal(new[] { "Cup:False", "Oats:True", "Bag:False" },
				Get<IChecklistService>().GetChecklistItemBy(saved).OrderBy(c => c.DisplayOrder).Select(c => $"{c.Text}:{c.IsChecked}"));
			var link = Assert.Single(Get<IHyperlinkService>().GetBy(task.ID));
			Assert.Equal(("https://example.com/milk", "Dairy"), (link.Url, link.DisplayText));

			// On the All tab the row shows the tag, the repeat and alarm icons, and the health
			// Happy, which was never changed.
			Phone.Tap("All");
			var row = RowOf("Buy oat milk");
			Assert.Contains("\"home\" #tagStringTextView", row);
			Assert.Contains("#repeatImageView", row);
			Assert.Contains("#alarmImageView", row);
			Assert.Contains("\"Happy\" #healthkpiStringTextView", row);
		}

		[Fact]
		public void EmptyTitleAndPastAlarmAreRefusedAndBackTwiceDiscards()
		{
			var task = OpenNewTask(_device, "Call Bob");
			Phone.Type("widgetEditTask_titleEditText", "");
			Phone.Menu("action_save");
			// The empty title is refused with an Error dialog; Back closes only the dialog and
			// stays in edit.
			Assert.Equal("Error", Phone.DialogTitle);
			Assert.NotNull(Phone.Find("The title is empty."));
			Phone.Back();
			Assert.IsType<EditTaskActivity>(Phone.Current);

			Phone.Type("widgetEditTask_titleEditText", "Call Bob today");
			Phone.Tap("Optional");
			Phone.Tap("switch4Alarm");
			Phone.PickDate(DateTime.Today.AddDays(-1));
			Phone.PickTime(8, 0);
			// The picked date and time are shown in the current culture's short formats.
			Assert.Equal((DateTime.Today.AddDays(-1).ToShortDateString(), DateTime.Today.AddHours(8).ToShortTimeString()),
				(((TextView)Phone.Find("alarmDateTextView")).Text, ((TextView)Phone.Find("alarmTimeTextView")).Text));
			Phone.Menu("action_save");
			Assert.Equal("Error", Phone.DialogTitle);
			Assert.NotNull(Phone.Find("The alarm time has passed."));
			Phone.Back();
			// The refused save scheduled no alarm.
			Assert.Empty(Phone.Alarms);

			// The first back only warns with a toast; the second leaves and discards the edits, so
			// the stored title is unchanged.
			Phone.Back();
			Assert.IsType<EditTaskActivity>(Phone.Current);
			Assert.Contains("Press back again to discard change", Phone.Toasts);
			Phone.Back();
			Assert.IsType<MatrixActivity>(Phone.Current);
			Assert.Equal("Call Bob", Get<ITaskServiceX>().GetTaskById(task.ID).Title);
		}
	}
}
