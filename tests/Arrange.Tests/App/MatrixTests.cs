/*
 * Drives the important/urgent matrix screen on the shared device fixture. Each test starts at
 * home, seeds tasks through the task and category services from the service locator, and opens the
 * matrix from the home list. It then compares the screen dump with the expected tab strips and
 * rows. Rows flattens the dump into a list in which quadrant headers carry their counts. TaskMenu
 * always acts on the first task row's popup, so the seeded tasks and their order decide which task
 * a menu item hits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Testing;
using Arrange.Services.Interfaces;
using Arrange.Tests.App7;
using ArrangeV3.Droid;
using ArrangeV3.Models.Entities;
using CommonServiceLocator;
using Xunit;

namespace Arrange.Tests.App
{
	/// <summary>
	/// Shares the DeviceFixture with every other class in the Device collection; xUnit runs the
	/// tests of one collection one after another, so two tests never drive the phone at the same
	/// time.
	/// </summary>
	[Collection("Device")]
	public class MatrixTests
	{
		/// <summary>
		/// Quadrant header captions as the screen shows them; Rows appends the count, so a header
		/// row reads, for example, DoFirst + " (2)".
		/// </summary>
		private const string DoFirst = "Do first: important and urgent", Plan = "Plan: important, not urgent",
			Delegate = "Delegate: urgent, not important", Drop = "Drop: neither important nor urgent";

		private readonly DeviceFixture _device;

		public MatrixTests(DeviceFixture device)
		{
			_device = device;
		}

		/// <summary>
		/// Looked up on every access and never cached in the test.
		/// </summary>
		private static ITaskServiceX Tasks => ServiceLocator.Current.GetInstance<ITaskServiceX>();

		private static ICategoryService Categories => ServiceLocator.Current.GetInstance<ICategoryService>();

		/// <summary>
		/// Stores the status as its int value and treats a null result from QuickAddTaskToRepo as
		/// success; when eta is null, the due date that CreateNewTask set is kept rather than
		/// cleared.
		/// </summary>
		private static ArrangeTask Add(string title, string category, bool important, bool urgent,
			TaskItemStatus status = TaskItemStatus.New, DateTime? endAt = null, DateTime? eta = null)
		{
			var task = Tasks.CreateNewTask();
			task.Title = title;
			task.CategoryName = category;
			task.IsImportant = important;
			task.IsUrgent = urgent;
			task.StatusId = (int)status;
			task.EndAt = endAt;
			task.ETA = eta ?? task.ETA;
			Assert.Null(Tasks.QuickAddTaskToRepo(task));
			return task;
		}

		/// <summary>
		/// Home row 1 leads to the matrix; the type check fails the test at once if the tap opened
		/// something else.
		/// </summary>
		private static void OpenMatrix()
		{
			Phone.TapRow(1);
			Assert.IsType<MatrixActivity>(Phone.Current);
		}

		/// <summary>The rows of the shown page: "header (count)" or a task's title.</summary>
		private static List<string> Rows()
		{
			var rows = new List<string>();
			// Each matched line has the form "text" #id. A title line such as "Call" #title adds
			// Call, while "(2)" #taskCountTextView is joined to the header before it, giving "Do
			// first: important and urgent (2)".
			foreach (Match m in Regex.Matches(Phone.Screen(), "\"(.*)\" #(captionTextView|taskCountTextView|title)\\n"))
			{
				if (m.Groups[2].Value == "taskCountTextView")
				{
					// Relies on each count line following its caption; a count before any caption
					// or title would index -1 and throw.
					rows[rows.Count - 1] += " " + m.Groups[1].Value;
				}
				else
				{
					rows.Add(m.Groups[1].Value);
				}
			}
			return rows;
		}

		/// <summary>Opens the popup of the first task row and picks the item.</summary>
		private static void TaskMenu(string item)
		{
			// Taps the first view with this id, which is the more button of the top task row; the
			// popup item is then picked by its id.
			Phone.Tap("vertMoreImageView");
			Phone.Popup(item);
		}

		[Fact]
		public void TabsPerCategoryWithTasksInQuadrants()
		{
			_device.StartAtHome();
			Categories.AddCategory(null, "Travel");
			Add("Call", "Work", true, true);
			Add("Report", "Work", true, true, TaskItemStatus.InProgress);
			Add("Course", "Work", true, false);
			Add("Mail", "Work", false, true);
			Add("Tidy", "Work", false, false, TaskItemStatus.Blocked);
			// Finished, so the default finished-task filter leaves it out of the rows below.
			Add("Old", "Work", false, false, TaskItemStatus.Finished, DateTime.Now);
			// A task with neither flag nor due date set, as an older copy may hold it.
			var someday = Tasks.CreateNewTask();
			someday.Title = "Someday";
			someday.CategoryName = "Work";
			// With both flags null, the rows below show the task lands in Drop, and the null ETA
			// gives no overdue mark.
			someday.IsImportant = someday.IsUrgent = null;
			someday.ETA = null;
			Assert.Null(Tasks.QuickAddTaskToRepo(someday));
			OpenMatrix();

			var screen = Phone.Screen();
			// All comes first, then the categories by name, including Travel, which was added only
			// through the service; the asterisk marks the selected tab, here Life.
			Assert.Contains("tabs #matrix_category_tabLayout indicator #FF008000\n    tab All\n    tab* Life\n    tab Travel\n    tab Work\n", screen);
			Assert.Empty(Rows());
			Assert.Contains("No tasks here", screen);

			// Tapping a tab also makes that category the current one in the category service.
			Phone.Tap("Work");
			Assert.Equal("Work", Categories.GetCurrentCategory().ID);
			Assert.Contains("indicator #FF0000FF\n    tab All\n    tab Life\n    tab Travel\n    tab* Work\n", Phone.Screen());
			Assert.DoesNotContain("No tasks here", Phone.Screen());
			// Within Do first, the InProgress Report is listed before the New Call; in Drop,
			// Someday is listed before the Blocked Tidy.
			Assert.Equal(new[] { DoFirst + " (2)", "Report", "Call", Plan + " (1)", "Course", Delegate + " (1)", "Mail", Drop + " (2)", "Someday", "Tidy" }, Rows());
			Assert.DoesNotContain("overdue", EditTaskTests.RowOf("Someday"));

			// The selected tab survives leaving and reopening the matrix.
			Phone.Back();
			OpenMatrix();
			Assert.Contains("tab* Work", Phone.Screen());

			// A category added in settings has its tab when the matrix shows again; the current one stays.
			Phone.Menu("manageCategoryMatrix");
			Phone.Menu("MENU_ADD_CATEGORY");
			Phone.Type("newCategoryTextBox", "Garden");
			Phone.Choose("Create");
			Phone.Back();
			Assert.Contains("tab All\n    tab Garden\n    tab Life\n    tab Travel\n    tab* Work\n", Phone.Screen());
			Assert.Equal("Work", Categories.GetCurrentCategory().ID);
			Assert.Equal(DoFirst + " (2)", Rows()[0]);

			// The current category deleted in settings: its tab goes and the default one is selected.
			Phone.Tap("Garden");
			Phone.Menu("manageCategoryMatrix");
			Phone.Tap("removeCategory");
			Phone.Choose("Yes");
			Phone.Back();
			Assert.Contains("tab All\n    tab* Life\n    tab Travel\n    tab Work\n", Phone.Screen());
			Assert.Equal("Life", Categories.GetCurrentCategory().ID);
			// Life holds no tasks, so no quadrant is listed.
			Assert.Empty(Rows());
		}

		[Fact]
		public void QuickAddPutsATitledTaskIntoTheCurrentCategory()
		{
			_device.StartAtHome();
			// The quick-added task is the only task and lands in Life, the current category, under
			// Do first.
			OpenMatrix();

			Phone.Menu("menu_quick_add");
			Phone.Type("NewTitle", "Buy milk");
			Phone.Choose("Create");
			Assert.Equal(new[] { DoFirst + " (1)", "Buy milk" }, Rows());
			Assert.Equal("Life", Tasks.GetTasks().Single().CategoryName);

			// Pull returns true when the pull opened the New task dialog; creating from it with an
			// empty title adds no task.
			Assert.True(Phone.Pull("taskList"));
			Assert.Equal("New task", Phone.DialogTitle);
			Phone.Choose("Create");
			Assert.Single(Tasks.GetTasks());

			Phone.Pull("taskList");
			Phone.Type("NewTitle", "Call mum");
			Phone.Choose("Create");
			// Only the header is compared in place; the two titles are sorted, so the test does
			// not depend on their order inside the quadrant.
			Assert.Equal(new[] { DoFirst + " (2)", "Buy milk", "Call mum" }, Rows().Take(1).Concat(Rows().Skip(1).OrderBy(t => t)));
		}

		[Fact]
		public void TaskMenuChangesStatusPriorityAndHealthOrDeletesAfterConfirming()
		{
			_device.StartAtHome();
			var task = Add("Plan trip", "Life", true, true);
			OpenMatrix();

			// Each item flips one flag: important off leaves urgent only (Delegate), urgent off
			// leaves neither (Drop), then important on gives Plan.
			TaskMenu("miIsImportant");
			Assert.Equal(new[] { Delegate + " (1)", "Plan trip" }, Rows());
			TaskMenu("miIsUrgent");
			Assert.Equal(new[] { Drop + " (1)", "Plan trip" }, Rows());
			TaskMenu("miIsImportant");
			Assert.Equal(new[] { Plan + " (1)", "Plan trip" }, Rows());

			TaskMenu("miInProgress");
			Assert.Contains("image #statusImageView ic_inprogress", Phone.Screen());
			Assert.Equal((int)TaskItemStatus.InProgress, Tasks.GetTaskById(task.ID).StatusId);

			// miBlue stores HealthKPI 2, which the row shows as Okay.
			TaskMenu("miBlue");
			Assert.Equal(2, Tasks.GetTaskById(task.ID).HealthKPI);
			Assert.Contains("\"Okay\" #healthkpiStringTextView", Phone.Screen());

			// The duplicate keeps the title and quadrant. Deleting goes through the first row, so
			// only the task count is checked, not which copy went.
			TaskMenu("miDuplicate");
			Assert.Equal(new[] { Plan + " (2)", "Plan trip", "Plan trip" }, Rows());
			TaskMenu("miDelete");
			Assert.Contains("Delete the task Plan trip?", Phone.Screen());
			Phone.Choose("No");
			Assert.Equal(2, Tasks.GetTasks().Count());
			TaskMenu("miDelete");
			Phone.Choose("Yes");
			Assert.Single(Tasks.GetTasks());
			Assert.Equal(new[] { Plan + " (1)", "Plan trip" }, Rows());

			// Completing a task with no recurrence asks nothing, plays the notification sound, and
			// the finished task drops out of the rows.
			TaskMenu("miComplete");
			Assert.Null(Phone.Dialog);
			Assert.Equal((int)TaskItemStatus.Finished, Tasks.GetTasks().Single().StatusId);
			Assert.Empty(Rows());
			Assert.Contains("notification", Phone.Sounds);

			// A recurring task asks whether to create its next occurrence before it completes; the copy is
			// due at the occurrence after the one completed.
			var recurrences = ServiceLocator.Current.GetInstance<IRecurrenceService>();
			var dentist = Add("Dentist", "Life", true, true);
			recurrences.AddOrUpdate(new Recurrence { TaskID = dentist.ID, InEffect = DateTime.Today, Pattern = (int)RecurrencePattern.Weekly });
			var yoga = Add("Yoga", "Life", true, true, eta: DateTime.Today.AddDays(1));
			recurrences.AddOrUpdate(new Recurrence { TaskID = yoga.ID, InEffect = DateTime.Today.AddDays(1), Pattern = (int)RecurrencePattern.Weekly });
			// Gym, due yesterday, is listed first, so the first-row menu below cancels it and it
			// leaves the matrix.
			Add("Gym", "Life", true, true, eta: DateTime.Today.AddDays(-1));
			Phone.Back();
			OpenMatrix();
			Assert.Equal(new[] { DoFirst + " (3)", "Gym", "Dentist", "Yoga" }, Rows());
			TaskMenu("miCancelled");
			Assert.Equal((int)TaskItemStatus.Cancelled, Tasks.GetTasks().Single(t => t.Title == "Gym").StatusId);
			// Dentist is now the first row; answering yes leaves a New copy beside the Finished
			// original.
			TaskMenu("miComplete");
			Assert.Contains("This task repeats", Phone.Screen());
			Phone.Choose("Yes");
			Assert.Equal(new[] { TaskItemStatus.New, TaskItemStatus.Finished }, Tasks.GetTasks().Where(t => t.Title == "Dentist").Select(t => (TaskItemStatus)t.StatusId).OrderBy(t => t));
			// The first row is now Yoga, due tomorrow, ahead of Dentist's copy due in seven days.
			// Weekly from tomorrow, the occurrence after the completed one is tomorrow plus seven,
			// so Yoga's copy is due in eight days.
			TaskMenu("miComplete");
			Phone.Choose("Yes");
			Assert.Equal(new[] { DoFirst + " (2)", "Dentist", "Yoga" }, Rows());
			Assert.Contains("7 days left", EditTaskTests.RowOf("Dentist"));
			Assert.Contains("8 days left", EditTaskTests.RowOf("Yoga"));
			Assert.Equal(DateTime.Today.AddDays(8), Tasks.GetTasks().Single(t => t.Title == "Yoga" && t.StatusId == (int)TaskItemStatus.New).ETA.Value.Date);
		}

		[Fact]
		public void FinishedTasksShowOnlyWithinTheSavedRange()
		{
			_device.StartAtHome();
			// One open task and three closed ones: finished now, cancelled five days ago, finished
			// a hundred days ago. Closed tasks stay hidden until a range is picked.
			Add("Open", "Life", true, true);
			Add("Done today", "Life", true, true, TaskItemStatus.Finished, DateTime.Now);
			Add("Dropped last week", "Life", true, true, TaskItemStatus.Cancelled, DateTime.Now.AddDays(-5));
			Add("Done long ago", "Life", true, true, TaskItemStatus.Finished, DateTime.Now.AddDays(-100));
			OpenMatrix();
			Assert.Equal(new[] { DoFirst + " (1)", "Open" }, Rows());

			Phone.Menu("setFinishTaskFilter");
			Phone.Choose("Today");
			// Today is stored as index 1 in the filter service; the open task and the one finished
			// today are listed.
			Assert.Equal(1, ServiceLocator.Current.GetInstance<IFinishedDateFilterService>().SavedIndex);
			Assert.Equal(new[] { "Open", "Done today" }, Rows().Skip(1).OrderByDescending(t => t == "Open"));

			Phone.Menu("setFinishTaskFilter");
			Phone.Choose("Last 7 days");
			// Last 7 days adds the task cancelled five days ago, so Do first counts three; the
			// task finished a hundred days ago stays out.
			Assert.Equal(new[] { DoFirst + " (3)" }, Rows().Take(1));
			Assert.DoesNotContain("Done long ago", Rows());

			// After a reset and a fresh launch the saved range still applies: the count is three,
			// and the dialog marks Last 7 days with (o).
			Phone.Reset();
			Phone.Launch(typeof(HomeActivity).Assembly);
			OpenMatrix();
			Assert.Equal(DoFirst + " (3)", Rows()[0]);
			Phone.Menu("setFinishTaskFilter");
			Assert.Contains("(o) Last 7 days", Phone.Screen());
		}
	}
}
