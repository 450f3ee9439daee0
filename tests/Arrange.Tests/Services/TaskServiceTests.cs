using ArrangeV3.Models.Entities;
using ArrangeV3.ServicesX;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Arrange.Tests.Services
{
    public class TaskServiceTests
    {
        static string[] Ids(IEnumerable<ArrangeTask> tasks) => tasks.Select(t => t.ID).OrderBy(i => i).ToArray();

        [Fact]
        public void CreateNewTask_and_QuickAdd_store_a_new_task_in_the_current_category()
        {
            using var s = new ServiceSet();
            s.Settings.CurrentCategoryName = "Life";

            var task = s.Tasks.CreateNewTask();
            Assert.Equal(("Life", (int)TaskItemStatus.New, true, true), (task.CategoryName, task.StatusId, task.IsImportant, task.IsUrgent));
            Assert.InRange(task.CreateAt.Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(task.CreateAt, task.TimeStamp);

            task.Title = "Buy milk";
            Assert.True(string.IsNullOrEmpty(s.Tasks.QuickAddTaskToRepo(task)));
            Assert.Equal("Buy milk", s.Tasks.GetTaskById(task.ID).Title);
            Assert.Equal(1, s.Tasks.CountAllTasks());
            Assert.False(string.IsNullOrEmpty(s.Tasks.QuickAddTaskToRepo(task)));   // same ID again
            Assert.Null(s.Tasks.GetTaskById("missing"));

            // "All" is only a view: a task made there goes to the default category.
            s.Settings.CurrentCategoryName = "All";
            s.Settings.DefaultCategory = "Work";
            Assert.Equal("Work", s.Tasks.CreateNewTask().CategoryName);
        }

        [Fact]
        public void Tasks_are_read_by_category_status_mask_and_finished_date_range()
        {
            using var s = new ServiceSet();
            var today = DateTime.Today;
            s.AddTask("a");
            s.AddTask("b", category: "Life", status: TaskItemStatus.InProgress);
            s.AddTask("c", status: TaskItemStatus.Finished, endAt: today.AddHours(23));
            s.AddTask("d", status: TaskItemStatus.Finished, endAt: today.AddDays(-10));
            s.AddTask("e", status: TaskItemStatus.Cancelled, endAt: today.AddDays(-1));
            s.AddTask("f", category: "O'Brien", status: TaskItemStatus.Blocked, important: false);
            s.AddTask("g", status: TaskItemStatus.Finished);   // finished without EndAt

            IEnumerable<ArrangeTask> Get(string category, TaskItemStatus status, DateTime? from = null, DateTime? to = null, bool? important = null, bool? urgent = null)
                => s.Tasks.GetTasksAsync(category, status, from, to, important, urgent).Result;

            var open = TaskItemStatus.New | TaskItemStatus.InProgress | TaskItemStatus.Blocked;
            var ended = TaskItemStatus.Finished | TaskItemStatus.Cancelled;
            Assert.Equal(new[] { "a" }, Ids(Get("Work", open)));
            Assert.Equal(new[] { "a", "b", "f" }, Ids(Get("All", open)));
            Assert.Equal(new[] { "a", "b", "f" }, Ids(Get(null, open)));
            Assert.Equal(new[] { "c", "d", "e", "g" }, Ids(Get("Work", ended)));
            Assert.Equal(new[] { "c", "e" }, Ids(Get("Work", ended, today.AddDays(-1), today)));
            Assert.Equal(new[] { "a", "c" }, Ids(Get("Work", TaskItemStatus.New | TaskItemStatus.Finished, today, today)));   // the range limits ended tasks only
            Assert.Equal(new[] { "f" }, Ids(Get("O'Brien", TaskItemStatus.All)));
            Assert.Empty(Get("x' OR '1'='1", TaskItemStatus.All));
            Assert.Equal(new[] { "f" }, Ids(Get(null, TaskItemStatus.All, important: false)));
            Assert.Equal(new[] { "a", "b", "c", "d", "e", "f", "g" }, Ids(Get(null, TaskItemStatus.All, urgent: true)));

            // The finished-date filter's own choices, "Don't show" and "All", reach DateTime.MinValue and MaxValue.
            var choices = new FinishedDateFilterService(s.Settings).GetChoices().ToList();
            Assert.Empty(Get("Work", ended, choices[0].StartDate, choices[0].EndDate));
            Assert.Equal(new[] { "c", "d", "e" }, Ids(Get("Work", ended, choices[6].StartDate, choices[6].EndDate)));
            Assert.Equal(new[] { "c", "d", "e" }, Ids(Get("Work", ended, DateTime.MinValue, DateTime.MaxValue)));

            Assert.Equal(new[] { "a", "c", "d", "e", "g" }, Ids(s.Tasks.GetTasks("Work")));
            Assert.Equal(7, s.Tasks.GetTasks().Count());
        }

        [Fact]
        public void UpdateTaskToRepo_adds_the_new_category_stamps_EndAt_and_replaces_the_checklist_only_when_given()
        {
            using var s = new ServiceSet();
            var task = s.AddTask("t");
            var stamp = task.TimeStamp;
            s.Checklists.UpdateChecklist(task, new[] { new ChecklistItem { Text = "one", TaskId = "t" }, new ChecklistItem { Text = "two", TaskId = "t" } });

            task.CategoryName = "Home";
            task.StatusId = (int)TaskItemStatus.Finished;
            Assert.True(string.IsNullOrWhiteSpace(s.Tasks.UpdateTaskToRepo(task, true, "Home", null, false)));
            var stored = s.Tasks.GetTaskById("t");
            Assert.Equal("Home", stored.CategoryName);
            Assert.NotNull(((ArrangeV3.ServicesX.CategoryService)s.Categories).GetCategory("Home"));
            Assert.InRange(stored.EndAt.Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.True(stored.TimeStamp > stamp);
            Assert.Equal(2, s.Checklists.GetChecklistItemBy(task).Count());

            // The health-marker call passes no checklist: the stored one stays.
            stored.HealthKPI = 3;
            Assert.True(string.IsNullOrWhiteSpace(s.Tasks.UpdateTaskToRepo(stored, false)));
            Assert.Equal(3, s.Tasks.GetTaskById("t").HealthKPI);
            Assert.Equal(2, s.Checklists.GetChecklistItemBy(task).Count());

            Assert.True(string.IsNullOrWhiteSpace(s.Tasks.UpdateTaskToRepo(stored, false, null, new List<ChecklistItem> { new ChecklistItem { Text = "only", TaskId = "t" } })));
            Assert.Equal(new[] { "only" }, s.Checklists.GetChecklistItemBy(task).Select(c => c.Text));

            Assert.False(string.IsNullOrWhiteSpace(s.Tasks.UpdateTaskToRepo(new ArrangeTask { ID = "missing" }, false)));
        }

        [Fact]
        public void SetNewStatus_sets_EndAt_when_a_task_ends()
        {
            using var s = new ServiceSet();
            s.AddTask("t");

            Assert.Equal(TaskItemStatus.InProgress, s.Tasks.SetNewStatus("t", TaskItemStatus.InProgress));
            Assert.Null(s.Tasks.GetTaskById("t").EndAt);
            Assert.Equal(TaskItemStatus.Cancelled, s.Tasks.SetNewStatus("t", TaskItemStatus.Cancelled));
            var stored = s.Tasks.GetTaskById("t");
            Assert.Equal((int)TaskItemStatus.Cancelled, stored.StatusId);
            Assert.InRange(stored.EndAt.Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Null(s.Tasks.SetNewStatus("missing", TaskItemStatus.Finished));
        }

        [Fact]
        public void DeleteTask_removes_children_and_records_the_deletion_and_DeleteAll_clears_everything()
        {
            using var s = new ServiceSet();
            s.AddTask("gone");
            s.AddTask("kept");
            s.AddChildren("gone");
            s.AddChildren("kept");

            Assert.True(string.IsNullOrEmpty(s.Tasks.DeleteTask("gone")));
            Assert.Null(s.Tasks.GetTaskById("gone"));
            Assert.Empty(s.Checklists.GetChecklistItemBy(new ArrangeTask { ID = "gone" }));
            Assert.Empty(s.Tags.GetBy("gone", true));
            Assert.Empty(s.Links.GetBy("gone"));
            Assert.Null(s.Recurrences.GetRecurrence("gone"));
            Assert.Equal(new[] { "gone" }, s.Tasks.GetDeletedTaskIds());
            Assert.False(string.IsNullOrEmpty(s.Tasks.DeleteTask("gone")));

            Assert.Single(s.Checklists.GetChecklistItemBy(new ArrangeTask { ID = "kept" }));
            Assert.Equal(2, s.Tags.GetBy("kept").Count());
            Assert.Equal(2, s.Links.GetBy("kept").Count());
            Assert.True(s.Recurrences.IsRecurrence("kept"));

            Assert.True(s.Tasks.DeleteAll());
            Assert.Equal(0, s.Tasks.CountAllTasks());
            Assert.Empty(s.Tags.Get(true));
            Assert.Empty(s.Links.GetAll());
            Assert.Empty(s.Recurrences.GetRecurrence());
            Assert.Empty(s.Tasks.GetDeletedTaskIds());
            Assert.Equal(0, s.Db.Table<ChecklistItem>().Count());
        }

        [Fact]
        public void DeepCopy_stores_a_copy_with_its_checklist_tags_and_links()
        {
            using var s = new ServiceSet();
            var task = s.AddTask("t", status: TaskItemStatus.InProgress, title: "Original");
            s.AddChildren("t");

            var copy = s.Tasks.DeepCopyTaskInRepo(task);

            Assert.NotEqual("t", copy.ID);
            var stored = s.Tasks.GetTaskById(copy.ID);
            Assert.Equal(("Original", "Work", (int)TaskItemStatus.InProgress), (stored.Title, stored.CategoryName, stored.StatusId));
            var items = s.Checklists.GetChecklistItemBy(copy).ToList();
            Assert.Equal("x", Assert.Single(items).Text);
            Assert.True(items[0].IsChecked);
            Assert.NotEqual(s.Checklists.GetChecklistItemBy(task).Single().ID, items[0].ID);
            Assert.Equal(new[] { "home", "urgent" }, s.Tags.GetBy(copy.ID).Select(t => t.Tag).OrderBy(t => t));
            Assert.Equal(new[] { "http://b", "http://a" }, s.Links.GetBy(copy.ID).OrderBy(h => h.DisplayOrder).Select(h => h.Url));
            Assert.Equal(2, s.Links.GetBy("t").Count());
        }

        [Fact]
        public void DuplicateRecurrenceTask_stores_the_next_occurrence_as_a_new_open_task()
        {
            using var s = new ServiceSet();
            var task = s.AddTask("t", status: TaskItemStatus.InProgress);
            task.ETA = DateTime.Today.AddHours(9);
            task.Progress = 40;
            s.Db.Update(task);
            s.AddChildren("t");   // daily since a week ago

            var next = s.Tasks.DuplicateRecurrenceTask(task);

            var stored = s.Tasks.GetTaskById(next.ID);
            Assert.Equal(((int)TaskItemStatus.New, (DateTime?)null, 0), (stored.StatusId, stored.EndAt, stored.Progress));
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(9), stored.ETA);
            Assert.False(s.Checklists.GetChecklistItemBy(next).Single().IsChecked);
            Assert.True(s.Recurrences.IsRecurrence(next.ID));
            Assert.False(s.Recurrences.IsRecurrence("t"));

            Assert.Null(s.Tasks.DuplicateRecurrenceTask(s.AddTask("plain")));
        }

        [Fact]
        public void Priority_toggle_reaches_the_stored_task_and_overdue_dates_get_a_colour()
        {
            using var s = new ServiceSet();
            var task = s.AddTask("t");

            task.IsImportant = !task.IsImportant;
            Assert.True(s.Tasks.SetNewPriority("t", s.Tasks.GetPriority(task)));
            var stored = s.Tasks.GetTaskById("t");
            Assert.Equal((false, true), (stored.IsImportant.Value, stored.IsUrgent.Value));
            Assert.False(s.Tasks.SetNewPriority("missing", (true, true)));

            Assert.Equal("#FFFF0000", s.Tasks.GetTaskOverdueColorArgbString(DateTimeOffset.Now.AddDays(-1)));
            Assert.Null(s.Tasks.GetTaskOverdueColorArgbString(DateTimeOffset.Now));
            Assert.Null(s.Tasks.GetTaskOverdueColorArgbString(DateTimeOffset.Now.AddDays(1)));
        }
    }
}
