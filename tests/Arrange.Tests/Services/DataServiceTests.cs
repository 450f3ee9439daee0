/*
 * Checks the category, checklist, tag, hyperlink and recurrence services from the locator, each on
 * a fresh install. Deletes are soft: a deleted category or tag stays stored with IsDeleted set. It
 * shows up only when deleted rows are asked for. The tests also cover the default-category
 * hand-over, checklist ordering and rollback of failed checklist updates. They also cover per-task
 * replacement of tags and links, one recurrence per task, and next-occurrence dates for each
 * pattern.
 */
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using ArrangeV3.Models.Entities;
using ArrangeV3.ServicesX;
using CommonServiceLocator;
using System;
using System.Linq;
using Xunit;

namespace Arrange.Tests.Services
{
    /// <summary>
    /// Categories, checklists, tags, links and recurrences as DroidServiceLocator registers their
    /// services, on a freshly installed app.
    /// </summary>
    [Collection("Device")]
    public class DataServiceTests
    {
        private readonly DeviceFixture _device;

        public DataServiceTests(DeviceFixture device)
        {
            _device = device;
        }

        private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

        [Fact]
        public void AddCategoryRevivesADeletedOne()
        {
            _device.FreshInstall();
            var categories = Get<ICategoryService>();
            categories.AddCategory(null, "Home");

            Assert.True(categories.DeleteCategory(new Category { ID = "Home" }));
            Assert.DoesNotContain("Home", categories.GetCategories().Select(c => c.ID));
            // GetCategories(true) includes deleted categories; without it, Home no longer appears.
            Assert.True(categories.GetCategories(true).Single(c => c.ID == "Home").IsDeleted);

            // Adding the name of a deleted category clears IsDeleted and returns that category.
            var revived = categories.AddCategory(null, "Home");
            Assert.Equal(("Home", false), (revived.ID, revived.IsDeleted));
            Assert.False(categories.GetCategories(true).Single(c => c.ID == "Home").IsDeleted);
        }

        [Fact]
        public void DeletingTheDefaultCategoryMovesTheDefaultToTheNextOrNone()
        {
            _device.FreshInstall();
            var categories = Get<ICategoryService>();
            categories.AddCategory(null, "Garden");
            // A fresh install holds All, Life and Work. Garden is added so the hand-over order can
            // be traced.
            Assert.True(categories.SetDefaultCategory("Work"));

            // Without Work the first category by name but All takes over.
            Assert.True(categories.DeleteCategory(new Category { ID = "Work" }));
            Assert.True(categories.IsDefaultCategory("Garden"));
            Assert.True(categories.DeleteCategory(new Category { ID = "Garden" }));
            Assert.True(categories.IsDefaultCategory("Life"));
            Assert.True(categories.DeleteCategory(new Category { ID = "Life" }));
            // With no default left, the roaming setting is null.
            Assert.Null(Get<IArrangeRoamingSettingsService>().DefaultCategory);
            // With only All left, the matrix still gets a category to show.
            Assert.Equal(("All", "All"), (categories.GetDefaultCategory().ID, categories.GetCurrentCategory().ID));
        }

        [Fact]
        public void ChecklistsAreOrderedWithItemsWithoutAnOrderLastByText()
        {
            _device.FreshInstall();
            var checklists = Get<IChecklistService>();
            var task = new ArrangeTask { ID = "t" };
            ChecklistItem Item(string text, long? order) => new ChecklistItem { TaskId = "t", Text = text, DisplayOrder = order };

            // Items with a DisplayOrder come first in that order (0, then 1). The rest follow
            // sorted by text, so a comes before b, although b was passed first.
            Assert.True(checklists.UpdateChecklist(task, new[] { Item("b", null), Item("second", 1), Item("a", null), Item("first", 0) }));

            Assert.Equal(new[] { "first", "second", "a", "b" }, checklists.GetChecklistItemBy(task).Select(c => c.Text));

            // An item without its task, or an insert that fails (the same item twice), keeps the old list.
            var twice = Item("c", null);
            // The second item has no TaskId, so the whole update is refused.
            Assert.False(checklists.UpdateChecklist(task, new[] { Item("c", null), new ChecklistItem { Text = "d" } }));
            // The same object twice fails on insert, and the update is undone, leaving the
            // previous four items.
            Assert.False(checklists.UpdateChecklist(task, new[] { twice, twice }));
            Assert.Equal(new[] { "first", "second", "a", "b" }, checklists.GetChecklistItemBy(task).Select(c => c.Text));
        }

        [Fact]
        public void UpdateTaskTagsReplacesTheSetAndKeepsRemovedTagsSoftDeleted()
        {
            _device.FreshInstall();
            var tags = Get<ITaskTagService>();
            TaskTag[] Tags(params string[] names) => names.Select(n => new TaskTag { Tag = n }).ToArray();
            // Lists a task's non-deleted tags, sorted, so the comparisons ignore order.
            string[] Live(string taskId) => tags.GetBy(taskId).Select(t => t.Tag).OrderBy(t => t).ToArray();
            // Task u's tag shows that changes to t's tags leave other tasks alone.
            Assert.True(tags.UpdateTaskTags("u", Tags("a")));

            // As the edit page splits "a, b ," at the commas.
            Assert.True(tags.UpdateTaskTags("t", Tags("a", " b ", " ")));
            // Tag names are trimmed and blank ones dropped, so " b " is stored as b and " " not at
            // all.
            Assert.Equal(new[] { "a", "b" }, Live("t"));

            // Replacing a, b with b, c keeps b, adds c and soft-deletes a.
            Assert.True(tags.UpdateTaskTags("t", Tags("b", "c")));
            Assert.Equal(new[] { "b", "c" }, Live("t"));
            Assert.True(tags.GetBy("t", true).Single(t => t.Tag == "a").IsDeleted);
            Assert.Equal(new[] { "a" }, Live("u"));
            // GetTasksByTag needs the cast to TaskTagService; only u still has a live tag a.
            Assert.Equal(new[] { "u" }, ((TaskTagService)tags).GetTasksByTag(new[] { "a" }));
        }

        [Fact]
        public void SyncTaskHyperlinksReplacesTheLinksOfATaskInOrder()
        {
            _device.FreshInstall();
            var links = Get<IHyperlinkService>();
            ArrangeHyperlink Link(string id) => new ArrangeHyperlink { ID = id, Url = "http://" + id, DisplayText = id };
            // Task u's link w must survive every change to t's links.
            Assert.True(links.SyncTaskHyperlinks("u", new[] { Link("w") }));

            Assert.True(links.SyncTaskHyperlinks("t", new[] { Link("x"), Link("y"), Link("z") }));
            // The second call drops y and reorders. DisplayOrder is the position in the list
            // passed in, so z gets 0 and x gets 1.
            Assert.True(links.SyncTaskHyperlinks("t", new[] { Link("z"), Link("x") }));

            var stored = links.GetBy("t").OrderBy(h => h.DisplayOrder).ToList();
            Assert.Equal(new[] { "z", "x" }, stored.Select(h => h.ID));
            Assert.Equal(new[] { 0, 1 }, stored.Select(h => h.DisplayOrder));
            // Each stored link is stamped with the time of the call.
            Assert.All(stored, h => Assert.InRange(h.TimeStamp, DateTime.Now.AddMinutes(-1), DateTime.Now));
            Assert.Equal("w", Assert.Single(links.GetBy("u")).ID);
        }

        [Fact]
        public void RecurrenceKeepsOnePerTask()
        {
            _device.FreshInstall();
            var recurrences = Get<IRecurrenceService>();

            // The edit page saves a recurrence without an ID each time.
            var first = recurrences.AddOrUpdate(new Recurrence { TaskID = "t", InEffect = new DateTime(2024, 1, 1), Pattern = (int)RecurrencePattern.Daily });
            // This save also has no ID but the same TaskID. It updates the first row, keeping its
            // ID, and takes the new pattern and InEffect.
            var second = recurrences.AddOrUpdate(new Recurrence { TaskID = "t", InEffect = new DateTime(2024, 2, 1), Pattern = (int)RecurrencePattern.Weekly });

            Assert.Equal(first.ID, second.ID);
            var stored = Assert.Single(recurrences.GetRecurrence());
            Assert.Equal(((int)RecurrencePattern.Weekly, new DateTime(2024, 2, 1)), (stored.Pattern, stored.InEffect));
        }

        /// <summary>
        /// Each row gives pattern, start, today and the expected next date. Before the start, the
        /// start itself is next; Daily on or after the start gives today. Weekly steps whole weeks
        /// from a Monday start, giving the next Monday on or after today. Monthly keeps the start's
        /// day, clamped to the month's length: the 31st gives April's 30th, while a day already
        /// passed moves to the next month. Yearly gives the next anniversary. Weekdays moves a
        /// Saturday or Sunday to Monday, and Weekends moves a Wednesday to Saturday.
        /// </summary>
        [Theory]
        [InlineData(RecurrencePattern.Daily, "2024-01-31", "2024-05-15", "2024-05-15")]
        [InlineData(RecurrencePattern.Daily, "2024-06-01", "2024-05-15", "2024-06-01")]   // not started yet
        [InlineData(RecurrencePattern.Weekly, "2024-01-01", "2024-05-15", "2024-05-20")]  // Monday
        [InlineData(RecurrencePattern.Monthly, "2024-01-31", "2024-04-15", "2024-04-30")] // day 31 in April
        [InlineData(RecurrencePattern.Monthly, "2024-01-10", "2024-04-15", "2024-05-10")]
        [InlineData(RecurrencePattern.Yearly, "2020-03-10", "2024-05-15", "2025-03-10")]
        [InlineData(RecurrencePattern.Weekdays, "2024-01-01", "2024-05-18", "2024-05-20")] // Saturday
        [InlineData(RecurrencePattern.Weekdays, "2024-01-01", "2024-05-19", "2024-05-20")] // Sunday
        [InlineData(RecurrencePattern.Weekdays, "2024-01-01", "2024-05-15", "2024-05-15")]
        [InlineData(RecurrencePattern.Weekends, "2024-01-01", "2024-05-15", "2024-05-18")]
        [InlineData(RecurrencePattern.Weekends, "2024-01-01", "2024-05-19", "2024-05-19")]
        public void GetNextOccurrenceFollowsEachPattern(RecurrencePattern pattern, string start, string today, string expected)
        {
            _device.FreshInstall();
            // DateTime.Parse turns the date-only strings into midnights, so whole days are
            // compared.
            Assert.Equal(DateTime.Parse(expected), Get<IRecurrenceService>().GetNextOccurrence(DateTime.Parse(start), DateTime.Parse(today), pattern));
        }
    }
}
