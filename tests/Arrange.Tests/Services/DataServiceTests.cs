using ArrangeV3.Models.Entities;
using System;
using System.Linq;
using Xunit;

namespace Arrange.Tests.Services
{
    /// <summary>
    /// Categories, checklists, tags, links and recurrences on a real SQLite file.
    /// </summary>
    public class DataServiceTests
    {
        [Fact]
        public void AddCategory_refuses_duplicates_ignoring_case_and_revives_a_deleted_one()
        {
            using var s = new ServiceSet();

            Assert.Null(s.Categories.AddCategory(s.Categories.GetCategories(), "work"));
            Assert.Null(s.Categories.AddCategory(null, "Work"));
            var home = s.Categories.AddCategory(null, "Home");
            Assert.Contains(home.ColorARGBString, ((ArrangeV3.ServicesX.CategoryService)s.Categories).CategoryPreDefinedColors);
            Assert.False(((ArrangeV3.ServicesX.CategoryService)s.Categories).GetCategory("Home").IsDeleted);

            Assert.True(s.Categories.DeleteCategory(new Category { ID = "Home" }));
            Assert.Null(((ArrangeV3.ServicesX.CategoryService)s.Categories).GetCategory("Home"));
            Assert.True(((ArrangeV3.ServicesX.CategoryService)s.Categories).GetCategory("Home", true).IsDeleted);
            Assert.DoesNotContain("Home", s.Categories.GetCategories().Select(c => c.ID));
            Assert.False(s.Categories.DeleteCategory(new Category { ID = "Home" }));

            Assert.Equal("Home", s.Categories.AddCategory(s.Categories.GetCategories(), "Home").ID);
            Assert.False(((ArrangeV3.ServicesX.CategoryService)s.Categories).GetCategory("Home").IsDeleted);
            Assert.Equal(1, s.Db.Table<Category>().Count(c => c.ID == "Home"));
        }

        [Fact]
        public void DeleteCategory_refuses_All_and_moves_the_default_to_Work_or_the_next()
        {
            using var s = new ServiceSet();
            s.Categories.AddCategory(null, "Garden");

            Assert.False(s.Categories.DeleteCategory(new Category { ID = "All" }));
            Assert.False(s.Categories.DeleteCategory(new Category { ID = "Nowhere" }));

            Assert.True(s.Categories.SetDefaultCategory("Life"));
            Assert.True(s.Categories.DeleteCategory(new Category { ID = "Life" }));
            Assert.Equal("Work", s.Settings.DefaultCategory);

            Assert.True(s.Categories.DeleteCategory(new Category { ID = "Work" }));
            Assert.Equal("Garden", s.Settings.DefaultCategory);
            Assert.True(s.Categories.DeleteCategory(new Category { ID = "Garden" }));
            Assert.Null(s.Settings.DefaultCategory);
        }

        [Fact]
        public void Current_and_default_category_fall_back_and_colours_are_assigned()
        {
            using var s = new ServiceSet();

            // No default stored: the first category that is not All becomes it and is saved.
            Assert.Equal("Life", s.Categories.GetDefaultCategory().ID);
            Assert.Equal("Life", s.Settings.DefaultCategory);
            Assert.False(s.Categories.SetDefaultCategory("All"));
            Assert.True(s.Categories.SetDefaultCategory("Work"));
            Assert.True(s.Categories.IsDefaultCategory("work"));

            Assert.Equal("Work", s.Categories.GetCurrentCategory().ID);   // none stored
            s.Settings.CurrentCategoryName = "Gone";
            Assert.Equal("Work", s.Categories.GetCurrentCategory().ID);   // missing
            Assert.True(s.Categories.SetCurrentCategory(new Category { ID = "Life" }));
            Assert.Equal("Life", s.Categories.GetCurrentCategory().ID);
            s.Categories.DeleteCategory(new Category { ID = "Life" });
            Assert.Equal("Work", s.Categories.GetCurrentCategory().ID);   // deleted

            // A category without a colour gets the palette entry of its position, unsaved.
            s.Db.Insert(new Category { ID = "Plain", Timestamp = DateTime.Now });
            var palette = ((ArrangeV3.ServicesX.CategoryService)s.Categories).CategoryPreDefinedColors.ToList();
            var list = s.Categories.GetCategories().ToList();
            Assert.Equal(palette[list.FindIndex(c => c.ID == "Plain")], list.Single(c => c.ID == "Plain").ColorARGBString);
            Assert.Null(s.Db.Find<Category>("Plain").ColorARGBString);

            Assert.True(((ArrangeV3.ServicesX.CategoryService)s.Categories).UpdateCategoryColor("Plain", "#FF123456"));
            Assert.Equal("#FF123456", ((ArrangeV3.ServicesX.CategoryService)s.Categories).GetCategory("Plain").ColorARGBString);
            ((ArrangeV3.ServicesX.CategoryService)s.Categories).AssignColorsToCateogries();
            Assert.Equal(palette.Take(3), new[] { "All", "Plain", "Work" }.Select(id => s.Db.Find<Category>(id).ColorARGBString));
            Assert.Equal(palette[3], s.Db.Find<Category>("Life").ColorARGBString);   // deleted ones come last
        }

        [Fact]
        public void Checklists_are_added_ordered_replaced_and_deleted()
        {
            using var s = new ServiceSet();
            var task = s.AddTask("t");

            Assert.False(((ArrangeV3.ServicesX.ChecklistService)s.Checklists).AddChecklistItem(new[] { new ChecklistItem { Text = "orphan" } }));
            Assert.True(((ArrangeV3.ServicesX.ChecklistService)s.Checklists).AddChecklistItem(new[]
            {
                new ChecklistItem { Text = "b" }, new ChecklistItem { Text = "a" },
                new ChecklistItem { Text = "first", DisplayOrder = 0 }, new ChecklistItem { Text = "second", DisplayOrder = 1 }
            }, task));
            var items = s.Checklists.GetChecklistItemBy(task).ToList();
            Assert.Equal(new[] { "first", "second", "a", "b" }, items.Select(c => c.Text));
            Assert.All(items, c => Assert.Equal("t", c.TaskId));
            Assert.Equal("first\nsecond\na\nb\n", ((ArrangeV3.ServicesX.ChecklistService)s.Checklists).GetChecklistString(items).Replace("\r", ""));

            var kept = items[0];
            Assert.True(s.Checklists.UpdateChecklist(task, new[] { kept, new ChecklistItem { Text = "new", TaskId = "t", DisplayOrder = 2 } }));
            items = s.Checklists.GetChecklistItemBy(task).ToList();
            Assert.Equal(new[] { "first", "new" }, items.Select(c => c.Text));
            Assert.Equal(kept.ID, items[0].ID);
            Assert.NotEqual(Guid.Empty, items[1].ID);

            Assert.True(((ArrangeV3.ServicesX.ChecklistService)s.Checklists).DeleteById(kept.ID));
            Assert.Equal(new[] { "new" }, s.Checklists.GetChecklistItemBy(task).Select(c => c.Text));
            Assert.True(s.Checklists.UpdateChecklist(task, null));
            Assert.Empty(s.Checklists.GetChecklistItemBy(task));
        }

        [Fact]
        public void UpdateTaskTags_replaces_the_set_and_keeps_removed_tags_soft_deleted()
        {
            using var s = new ServiceSet();

            Assert.True(s.Tags.UpdateTaskTags("t", new[] { "a", " b ", " " }.Select(t => new TaskTag { Tag = t })));
            Assert.Equal(new[] { "a", "b" }, s.Tags.GetBy("t").Select(t => t.Tag).OrderBy(t => t));

            Assert.True(s.Tags.UpdateTaskTags("t", new[] { "b", "c" }.Select(t => new TaskTag { Tag = t })));
            Assert.Equal(new[] { "b", "c" }, s.Tags.GetBy("t").Select(t => t.Tag).OrderBy(t => t));
            Assert.True(s.Tags.GetBy("t", true).Single(t => t.Tag == "a").IsDeleted);
            Assert.Equal(new[] { "t" }, ((ArrangeV3.ServicesX.TaskTagService)s.Tags).GetTasksByTag(new[] { "c" }));

            Assert.Equal(1, ((ArrangeV3.ServicesX.TaskTagService)s.Tags).MarkAllTagAsDelete("B"));
            Assert.Equal(new[] { "c" }, s.Tags.Get(includeDeleted: false).Select(t => t.Tag));

            Assert.True(((ArrangeV3.ServicesX.TaskTagService)s.Tags).Delete(new TaskTag { TaskId = "t", Tag = "c" }).IsDeleted);
            Assert.DoesNotContain("c", s.Tags.Get(includeDeleted: true).Select(t => t.Tag));
        }

        [Fact]
        public void SyncTaskHyperlinks_replaces_the_links_of_a_task_in_order()
        {
            using var s = new ServiceSet();
            s.AddTask("t");
            ArrangeHyperlink Link(string id) => new ArrangeHyperlink { ID = id, Url = "http://" + id, DisplayText = id };

            Assert.True(s.Links.SyncTaskHyperlinks("t", new[] { Link("x"), Link("y"), Link("z") }));
            Assert.True(s.Links.SyncTaskHyperlinks("u", new[] { Link("orphan") }));
            Assert.True(s.Links.SyncTaskHyperlinks("t", new[] { Link("z"), Link("x") }));

            var links = s.Links.GetBy("t").OrderBy(h => h.DisplayOrder).ToList();
            Assert.Equal(new[] { "z", "x" }, links.Select(h => h.ID));
            Assert.Equal(new[] { 0, 1 }, links.Select(h => h.DisplayOrder));
            Assert.All(links, h => Assert.InRange(h.TimeStamp, DateTime.Now.AddMinutes(-1), DateTime.Now));

            // Links whose task does not exist are cleaned up.
            Assert.True(((ArrangeV3.ServicesX.HyperlinkService)s.Links).CleanupHyperlinksAsync(s.Tasks).Result);
            Assert.Equal(new[] { "x", "z" }, s.Links.GetAll().Select(h => h.ID).OrderBy(i => i));
        }

        [Fact]
        public void Recurrence_keeps_one_per_task_and_tells_whether_an_update_is_worth_it()
        {
            using var s = new ServiceSet();
            var first = s.Recurrences.AddOrUpdate(new Recurrence { TaskID = "t", InEffect = new DateTime(2024, 1, 1), Pattern = (int)RecurrencePattern.Daily });
            var second = s.Recurrences.AddOrUpdate(new Recurrence { TaskID = "t", InEffect = new DateTime(2024, 2, 1), Pattern = (int)RecurrencePattern.Weekly });

            Assert.Equal(first.ID, second.ID);
            var stored = Assert.Single(s.Recurrences.GetRecurrence());
            Assert.Equal(((int)RecurrencePattern.Weekly, new DateTime(2024, 2, 1)), (stored.Pattern, stored.InEffect));
            Assert.True(s.Recurrences.IsRecurrence("t"));

            Assert.False(((ArrangeV3.ServicesX.RecurrenceService)s.Recurrences).IsWorthUpdate(null));
            Assert.True(((ArrangeV3.ServicesX.RecurrenceService)s.Recurrences).IsWorthUpdate(new Recurrence { TaskID = "u", Pattern = (int)RecurrencePattern.None }));
            Assert.False(((ArrangeV3.ServicesX.RecurrenceService)s.Recurrences).IsWorthUpdate(new Recurrence { ID = "new", TaskID = "u", Pattern = (int)RecurrencePattern.None }));
            Assert.True(((ArrangeV3.ServicesX.RecurrenceService)s.Recurrences).IsWorthUpdate(new Recurrence { ID = "new", TaskID = "u", Pattern = (int)RecurrencePattern.Daily }));
            Assert.False(((ArrangeV3.ServicesX.RecurrenceService)s.Recurrences).IsWorthUpdate(new Recurrence { ID = first.ID, TaskID = "t", InEffect = new DateTime(2024, 2, 1), Pattern = (int)RecurrencePattern.Weekly }));
            Assert.True(((ArrangeV3.ServicesX.RecurrenceService)s.Recurrences).IsWorthUpdate(new Recurrence { ID = first.ID, TaskID = "t", InEffect = new DateTime(2024, 2, 1), Pattern = (int)RecurrencePattern.Monthly }));
            Assert.True(((ArrangeV3.ServicesX.RecurrenceService)s.Recurrences).IsWorthUpdate(new Recurrence { ID = first.ID, TaskID = "t", InEffect = new DateTime(2024, 2, 1), Pattern = (int)RecurrencePattern.None }));

            Assert.Equal((int)RecurrencePattern.None, s.Recurrences.DisableRecurrence(first.ID).Pattern);
            Assert.False(s.Recurrences.IsRecurrence("t"));
            Assert.Equal(default(DateTime), s.Recurrences.GetNextOccurence("t"));
        }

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
        public void GetNextOccurence_follows_each_pattern(RecurrencePattern pattern, string start, string today, string expected)
        {
            using var s = new ServiceSet();
            Assert.Equal(DateTime.Parse(expected), s.Recurrences.GetNextOccurence(DateTime.Parse(start), DateTime.Parse(today), pattern));
        }
    }
}
