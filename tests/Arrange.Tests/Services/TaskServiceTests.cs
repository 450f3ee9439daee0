/*
 * Exercises TaskService on a fresh install. It checks which category a new task gets while All is
 * current, including after a merged remote deletion removes the default. It checks when EndAt is
 * set and that it survives a later status change and edit. It also checks that UpdateTaskToRepo
 * without a checklist leaves stored items alone, and when an ETA yields an overdue colour. AddTask
 * builds a task with CreateNewTask and stores it, asserting a null result.
 */
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using ArrangeV3.Models.DataContracts;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using CommonServiceLocator;
using System;
using System.Linq;
using Xunit;

namespace Arrange.Tests.Services
{
    /// <summary>
    /// TaskService as DroidServiceLocator registers it, on a freshly installed app.
    /// </summary>
    [Collection("Device")]
    public class TaskServiceTests
    {
        private readonly DeviceFixture _device;

        public TaskServiceTests(DeviceFixture device)
        {
            _device = device;
        }

        private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

        private static ArrangeTask AddTask(string title)
        {
            var task = Get<ITaskServiceX>().CreateNewTask();
            task.Title = title;
            // QuickAddTaskToRepo is expected to return null. The caller gets the same object back
            // and uses its ID.
            Assert.Null(Get<ITaskServiceX>().QuickAddTaskToRepo(task));
            return task;
        }

        [Fact]
        public void ANewTaskInAllGoesToTheDefaultCategoryOrItsFallback()
        {
            _device.FreshInstall();
            var tasks = Get<ITaskServiceX>();
            var categories = Get<ICategoryService>();
            // With All as the current category, CreateNewTask is expected to take the default
            // category instead, here Work.
            Assert.True(categories.SetCurrentCategory(new Category { ID = "All" }));
            Assert.True(categories.SetDefaultCategory("Work"));
            Assert.Equal("Work", tasks.CreateNewTask().CategoryName);

            // A sync deletes the default category: the first one by name but All becomes the default.
            var remote = new ArrangeDataspace3();
            // Stamped a minute ahead, so the deletion is newer than the local Work category.
            remote.CategoryList.Add(new CategoryDataContract { CategoryName = "Work", IsDeleted = true, Timestamp = DateTime.Now.AddMinutes(1) });
            Assert.True(tasks.MergeData(remote));
            Assert.Equal("Life", tasks.CreateNewTask().CategoryName);
            Assert.True(categories.IsDefaultCategory("Life"));
        }

        [Fact]
        public void EndAtIsSetWhenATaskEndsAndKeptAfterwards()
        {
            _device.FreshInstall();
            var tasks = Get<ITaskServiceX>();
            var id = AddTask("Report").ID;

            // InProgress does not end the task, so EndAt stays null.
            Assert.Equal(TaskItemStatus.InProgress, tasks.SetNewStatus(id, TaskItemStatus.InProgress));
            Assert.Null(tasks.GetTaskById(id).EndAt);
            Assert.Equal(TaskItemStatus.Finished, tasks.SetNewStatus(id, TaskItemStatus.Finished));
            var end = tasks.GetTaskById(id).EndAt.Value;
            // Finishing stamps EndAt with the current time, allowing a minute of slack.
            Assert.InRange(end, DateTime.Now.AddMinutes(-1), DateTime.Now);

            // Cancelled instead, or edited, it keeps the day it ended.
            Assert.Equal(TaskItemStatus.Cancelled, tasks.SetNewStatus(id, TaskItemStatus.Cancelled));
            var stored = tasks.GetTaskById(id);
            stored.Title = "Report sent";
            Assert.Null(tasks.UpdateTaskToRepo(stored, false));
            // A second status change and an edit must both leave the first EndAt as it was.
            Assert.Equal(end, tasks.GetTaskById(id).EndAt);
        }

        [Fact]
        public void UpdateTaskToRepoReplacesTheChecklistOnlyWhenGiven()
        {
            _device.FreshInstall();
            var tasks = Get<ITaskServiceX>();
            var checklists = Get<IChecklistService>();
            var task = AddTask("Move");
            checklists.UpdateChecklist(task, new[] { new ChecklistItem { Text = "one", TaskId = task.ID }, new ChecklistItem { Text = "two", TaskId = task.ID } });

            // The matrix's health marker saves the task without a checklist.
            var stored = tasks.GetTaskById(task.ID);
            stored.HealthKPI = 3;
            // Only the task row is saved, and the two items added above must survive.
            Assert.Null(tasks.UpdateTaskToRepo(stored, false));

            Assert.Equal(3, tasks.GetTaskById(task.ID).HealthKPI);
            Assert.Equal(new[] { "one", "two" }, checklists.GetChecklistItemBy(task).Select(c => c.Text).OrderBy(t => t));
        }

        [Fact]
        public void OverdueDatesGetAColour()
        {
            _device.FreshInstall();
            var tasks = Get<ITaskServiceX>();

            // A day in the past is overdue and gets this colour. The present moment gets no
            // colour, so the result is null.
            Assert.Equal("#FFFF0000", tasks.GetTaskOverdueColorArgbString(DateTimeOffset.Now.AddDays(-1)));
            Assert.Null(tasks.GetTaskOverdueColorArgbString(DateTimeOffset.Now));
        }
    }
}
