using ArrangeV3.Models.DataContracts;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Arrange.Tests.Services
{
    public class MergeDataTests
    {
        static readonly Guid Item1 = Guid.Parse("11111111-0000-0000-0000-000000000001");
        static readonly Guid Item2 = Guid.Parse("11111111-0000-0000-0000-000000000002");

        /// <summary>
        /// A remote snapshot: T1 (Work, two checklist items, recurring, tags a and deleted b),
        /// T2 (Garden, one link), T3 (Attic, a category the snapshot does not list), and a tag and
        /// a link of a task that is not in it.
        /// </summary>
        static ArrangeDataspace3 Remote(DateTime stamp, string title, string colour, RecurrencePattern pattern, string url, bool bDeleted)
        {
            var ds = new ArrangeDataspace3();
            ds.CategoryList.Add(new CategoryDataContract { CategoryName = "Garden", Timestamp = stamp, ColorARGBString = colour });
            ds.TaskListItems.Add(new TaskDataContract
            {
                Id = "T1", Title = title, Category = "Work", Status = TaskItemStatusDataContract.InProgress, IsImportant = true, IsUrgent = false,
                TimeStamp = stamp, CreateAt = stamp.AddDays(-3), ETA = stamp.Date.AddDays(2), HealthKPI = 2,
                CheckList = new Dictionary<Guid, ChecklistItemDataContract>
                {
                    [Item1] = new ChecklistItemDataContract { Id = Item1, TaskItemID = "T1", Text = title + " one", DisplayOrder = 0 },
                    [Item2] = new ChecklistItemDataContract { Id = Item2, TaskItemID = "T1", Text = "two", IsChecked = true, DisplayOrder = 1 }
                }
            });
            ds.TaskListItems.Add(new TaskDataContract { Id = "T2", Title = title, Category = "Garden", Status = TaskItemStatusDataContract.New, IsImportant = false, IsUrgent = true, TimeStamp = stamp });
            ds.TaskListItems.Add(new TaskDataContract { Id = "T3", Title = title, Category = "Attic", Status = TaskItemStatusDataContract.Finished, EndAt = stamp, IsImportant = false, IsUrgent = false, TimeStamp = stamp });
            ds.RecurrenceItems.Add(new RecurrenceDataContract { ID = "R1", TaskID = "T1", InEffect = stamp.Date, Pattern = (int)pattern, Timestamp = stamp });
            ds.TaskTags.Add(new TaskTag { TaskId = "T1", Tag = "a", TimeStamp = stamp });
            ds.TaskTags.Add(new TaskTag { TaskId = "T1", Tag = "b", IsDeleted = bDeleted, TimeStamp = stamp });
            ds.TaskTags.Add(new TaskTag { TaskId = "ZZ", Tag = "x", TimeStamp = stamp });
            ds.Hyperlinks.Add(new ArrangeHyperlink { ID = "L1", TaskId = "T2", Url = url, DisplayText = "link", TimeStamp = stamp });
            ds.Hyperlinks.Add(new ArrangeHyperlink { ID = "L2", TaskId = "ZZ", Url = url, TimeStamp = stamp });
            return ds;
        }

        static string Snapshot(ServiceSet s) => JsonConvert.SerializeObject(new object[]
        {
            s.Db.Query<ArrangeTask>("SELECT * FROM Task ORDER BY ID"), s.Db.Query<ChecklistItem>("SELECT * FROM ChecklistItem ORDER BY Text"),
            s.Db.Query<Category>("SELECT * FROM Category ORDER BY ID"), s.Db.Query<Recurrence>("SELECT * FROM Recurrence ORDER BY ID"),
            s.Db.Query<TaskTag>("SELECT * FROM TaskTag ORDER BY TaskId, Tag"), s.Db.Query<ArrangeHyperlink>("SELECT * FROM Hyperlink ORDER BY ID"),
            s.Db.Query<DeletedTask>("SELECT * FROM DeletedTask ORDER BY TaskId")
        });

        [Fact]
        public void Merge_reproduces_the_source_ignores_an_older_copy_and_takes_a_newer_one()
        {
            using var s = new ServiceSet();
            var stamp = DateTime.Now.AddDays(-1);

            Assert.True(s.Tasks.MergeData(Remote(stamp, "v1", "#FF00FF00", RecurrencePattern.Daily, "http://one", true)));

            Assert.Equal(new[] { "T1", "T2", "T3" }, s.Tasks.ToastTaskIds.OrderBy(i => i));
            var t1 = s.Tasks.GetTaskById("T1");
            Assert.Equal(("v1", "Work", (int)TaskItemStatus.InProgress, true, false, stamp, stamp.Date.AddDays(2), 2),
                (t1.Title, t1.CategoryName, t1.StatusId, t1.IsImportant.Value, t1.IsUrgent.Value, t1.TimeStamp, t1.ETA.Value, t1.HealthKPI.Value));
            Assert.Equal(new[] { (Item1, "v1 one", false), (Item2, "two", true) },
                s.Checklists.GetChecklistItemBy(t1).Select(c => (c.ID, c.Text, c.IsChecked)));
            Assert.Equal(stamp, s.Tasks.GetTaskById("T3").EndAt);
            Assert.Equal("#FF00FF00", ((ArrangeV3.ServicesX.CategoryService)s.Categories).GetCategory("Garden").ColorARGBString);
            Assert.NotNull(((ArrangeV3.ServicesX.CategoryService)s.Categories).GetCategory("Attic"));
            Assert.Equal((int)RecurrencePattern.Daily, s.Recurrences.GetRecurrence("T1").Pattern);
            Assert.Equal(new[] { ("a", false), ("b", true) }, s.Tags.Get(true).OrderBy(t => t.Tag).Select(t => (t.Tag, t.IsDeleted)));
            Assert.Equal("http://one", Assert.Single(s.Links.GetAll()).Url);

            var before = Snapshot(s);
            Assert.True(s.Tasks.MergeData(Remote(stamp.AddHours(-1), "old", "#FF000001", RecurrencePattern.Weekly, "http://old", false)));
            Assert.Equal(before, Snapshot(s));
            Assert.Empty(s.Tasks.ToastTaskIds);

            Assert.True(s.Tasks.MergeData(Remote(stamp.AddHours(1), "v2", "#FF000002", RecurrencePattern.Monthly, "http://two", false)));
            Assert.Equal(new[] { "v2", "v2", "v2" }, s.Tasks.GetTasks().Select(t => t.Title));
            Assert.Equal("v2 one", s.Checklists.GetChecklistItemBy(t1).First().Text);
            Assert.Equal("#FF000002", ((ArrangeV3.ServicesX.CategoryService)s.Categories).GetCategory("Garden").ColorARGBString);
            Assert.Equal((int)RecurrencePattern.Monthly, s.Recurrences.GetRecurrence("T1").Pattern);
            Assert.False(s.Tags.Get(true).Single(t => t.Tag == "b").IsDeleted);
            Assert.Equal("http://two", s.Links.GetById("L1").Url);
            Assert.Equal(3, s.Tasks.ToastTaskIds.Count);
        }

        [Fact]
        public void Merge_applies_remote_deletions()
        {
            using var s = new ServiceSet();
            s.AddTask("T1");
            s.AddTask("kept");
            s.AddChildren("T1");
            s.AddChildren("kept");
            var remote = Remote(DateTime.Now.AddDays(1), "remote", "#FF00FF00", RecurrencePattern.Daily, "http://one", false);
            remote.DeletedItems.AddRange(new[] { "T1", "T9" });

            Assert.True(s.Tasks.MergeData(remote));

            Assert.Null(s.Tasks.GetTaskById("T1"));   // also not taken again from TaskListItems
            Assert.Empty(s.Checklists.GetChecklistItemBy(new ArrangeTask { ID = "T1" }));
            Assert.Empty(s.Tags.GetBy("T1", true));
            Assert.Null(s.Recurrences.GetRecurrence("T1"));
            Assert.Empty(s.Links.GetBy("T1"));
            Assert.Equal(new[] { "T1", "T9" }, s.Tasks.GetDeletedTaskIds().OrderBy(i => i));
            Assert.Equal(new[] { "T2", "T3" }, s.Tasks.ToastTaskIds.OrderBy(i => i));
            Assert.NotNull(s.Tasks.GetTaskById("kept"));
            Assert.Equal(2, s.Tags.GetBy("kept").Count());
        }
    }
}
