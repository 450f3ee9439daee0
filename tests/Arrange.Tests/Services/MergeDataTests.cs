/*
 * Merges remote ArrangeDataspace3 snapshots built by Remote through TaskService.MergeData on a
 * fresh install, then reads the outcome back through the separate services, the SQLite connection
 * and the stored alarm strings. The first test merges the same shape at several timestamps. The
 * first merge fills every table, and a copy one hour older must leave Snapshot's JSON unchanged. A
 * copy one hour newer overwrites titles, colours, patterns, tag flags, links and alarms, and a
 * still newer copy without alarms clears them. The second test seeds local tasks with
 * AddTaskWithChildren and checks that remote deletions strip a task of its children and record its
 * id, while another task is left alone.
 */
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.DataContracts;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using CommonServiceLocator;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Arrange.Tests.Services
{
    /// <summary>
    /// A remote snapshot merged by TaskService as DroidServiceLocator registers it, on a
    /// freshly installed app.
    /// </summary>
    [Collection("Device")]
    public class MergeDataTests
    {
        /// <summary>
        /// Fixed checklist item ids, so snapshots merged at different timestamps address the same
        /// two items and the assertions can match them by id.
        /// </summary>
        static readonly Guid Item1 = Guid.Parse("11111111-0000-0000-0000-000000000001");
        static readonly Guid Item2 = Guid.Parse("11111111-0000-0000-0000-000000000002");

        private readonly DeviceFixture _device;

        public MergeDataTests(DeviceFixture device)
        {
            _device = device;
        }

        private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

        /// <summary>
        /// A remote snapshot: T1 (Work, two checklist items, recurring, tags a and deleted b),
        /// T2 (Garden, one link), T3 (finished), an alarm for each, and a tag and a link of a task
        /// that is not in it.
        /// </summary>
        static ArrangeDataspace3 Remote(DateTime stamp, string title, string colour, RecurrencePattern pattern, string url, bool bDeleted)
        {
            // Every record gets the same stamp, so one stamp decides whether the whole copy is
            // older or newer than what is stored. The title is written into all three tasks, the
            // first checklist item and every alarm's content, so a test can tell which copy won.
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
            ds.TaskListItems.Add(new TaskDataContract { Id = "T3", Title = title, Category = "Work", Status = TaskItemStatusDataContract.Finished, EndAt = stamp, IsImportant = false, IsUrgent = false, TimeStamp = stamp });
            // Alarm delivery is one day from now whatever the stamp, so the alarms stay in the
            // future in every merge.
            ds.ScheduledToasts.AddRange(new[] { "T1", "T2", "T3" }.Select(id => new ScheduledToastDataContract { Id = id, Content = title, DeliverTime = DateTimeOffset.Now.AddDays(1) }));
            ds.RecurrenceItems.Add(new RecurrenceDataContract { ID = "R1", TaskID = "T1", InEffect = stamp.Date, Pattern = (int)pattern, Timestamp = stamp });
            ds.TaskTags.Add(new TaskTag { TaskId = "T1", Tag = "a", TimeStamp = stamp });
            // Tag b carries the caller's deletion flag, which lets the later merges check that the
            // flag itself is merged.
            ds.TaskTags.Add(new TaskTag { TaskId = "T1", Tag = "b", IsDeleted = bDeleted, TimeStamp = stamp });
            // Task ZZ is not in TaskListItems. The first test's assertions expect neither this tag
            // nor link L2 to be stored.
            ds.TaskTags.Add(new TaskTag { TaskId = "ZZ", Tag = "x", TimeStamp = stamp });
            ds.Hyperlinks.Add(new ArrangeHyperlink { ID = "L1", TaskId = "T2", Url = url, DisplayText = "link", TimeStamp = stamp });
            ds.Hyperlinks.Add(new ArrangeHyperlink { ID = "L2", TaskId = "ZZ", Url = url, TimeStamp = stamp });
            return ds;
        }

        /// <summary>The stored alarms as "task:content".</summary>
        static string[] Alarms() => (Get<IArrangeSettingsServiceExt>().Alarms ?? new List<string>())
            .Select(a => JsonConvert.DeserializeObject<ScheduledToastDataContract>(a)).Select(t => t.Id + ":" + t.Content).OrderBy(a => a).ToArray();

        /// <summary>
        /// Every query has an ORDER BY, so two snapshots of unchanged tables serialize to the same
        /// JSON string and can be compared with Assert.Equal. The alarms are included because they
        /// come from the settings service and not from these tables.
        /// </summary>
        static string Snapshot()
        {
            var db = Get<SQLiteConnection>();
            return JsonConvert.SerializeObject(new object[]
            {
                db.Query<ArrangeTask>("SELECT * FROM Task ORDER BY ID"), db.Query<ChecklistItem>("SELECT * FROM ChecklistItem ORDER BY Text"),
                db.Query<Category>("SELECT * FROM Category ORDER BY ID"), db.Query<Recurrence>("SELECT * FROM Recurrence ORDER BY ID"),
                db.Query<TaskTag>("SELECT * FROM TaskTag ORDER BY TaskId, Tag"), db.Query<ArrangeHyperlink>("SELECT * FROM Hyperlink ORDER BY ID"),
                db.Query<DeletedTask>("SELECT * FROM DeletedTask ORDER BY TaskId"), Alarms()
            });
        }

        /// <summary>
        /// Stores a task with an item, tag "home", a link and a daily recurrence.
        /// </summary>
        static void AddTaskWithChildren(string id)
        {
            // QuickAddTaskToRepo is expected to return null here. The checklist, tag, link and
            // recurrence are then added through their own services under the same id, which T1
            // shares with the remote snapshot.
            var task = Get<ITaskServiceX>().CreateNewTask();
            task.ID = id;
            task.Title = id;
            Assert.Null(Get<ITaskServiceX>().QuickAddTaskToRepo(task));
            Get<IChecklistService>().UpdateChecklist(task, new[] { new ChecklistItem { Text = "x", TaskId = id } });
            Get<ITaskTagService>().UpdateTaskTags(id, new[] { new TaskTag { Tag = "home" } });
            Get<IHyperlinkService>().SyncTaskHyperlinks(id, new[] { new ArrangeHyperlink { ID = id + "-link", Url = "http://" + id } });
            Get<IRecurrenceService>().AddOrUpdate(new Recurrence { TaskID = id, InEffect = DateTime.Today, Pattern = (int)RecurrencePattern.Daily });
        }

        [Fact]
        public void MergeReproducesTheSourceIgnoresAnOlderCopyAndTakesANewerOne()
        {
            _device.FreshInstall();
            var tasks = Get<ITaskServiceX>();
            var checklists = Get<IChecklistService>();
            var recurrences = Get<IRecurrenceService>();
            var tags = Get<ITaskTagService>();
            var links = Get<IHyperlinkService>();
            string Colour(string category) => Get<ICategoryService>().GetCategories(true).Single(c => c.ID == category).ColorARGBString;
            // The first merge is stamped a day ago. The later copies are one hour older, one hour
            // newer and two hours newer than it.
            var stamp = DateTime.Now.AddDays(-1);

            // Tag b arrives already deleted in this first copy.
            Assert.True(tasks.MergeData(Remote(stamp, "v1", "#FF00FF00", RecurrencePattern.Daily, "http://one", true)));

            var t1 = tasks.GetTaskById("T1");
            // Compares all scalar fields as one tuple, so a failure shows every value at once.
            Assert.Equal(("v1", "Work", (int)TaskItemStatus.InProgress, true, false, stamp, stamp.Date.AddDays(2), 2),
                (t1.Title, t1.CategoryName, t1.StatusId, t1.IsImportant.Value, t1.IsUrgent.Value, t1.TimeStamp, t1.ETA.Value, t1.HealthKPI.Value));
            Assert.Equal(new[] { (Item1, "v1 one", false), (Item2, "two", true) },
                checklists.GetChecklistItemBy(t1).Select(c => (c.ID, c.Text, c.IsChecked)));
            Assert.Equal(stamp, tasks.GetTaskById("T3").EndAt);
            Assert.Equal("#FF00FF00", Colour("Garden"));
            Assert.Equal((int)RecurrencePattern.Daily, recurrences.GetRecurrence("T1").Pattern);
            // Get(true) is expected to return the deleted tag b as well, so the deletion flag is
            // stored rather than the tag being dropped.
            Assert.Equal(new[] { ("a", false), ("b", true) }, tags.Get(true).OrderBy(t => t.Tag).Select(t => (t.Tag, t.IsDeleted)));
            Assert.Equal("http://one", Assert.Single(links.GetAll()).Url);
            Assert.Equal(new[] { "T1:v1", "T2:v1", "T3:v1" }, Alarms());

            var before = Snapshot();
            // A copy one hour older, with different values everywhere, must change nothing, not
            // even the alarms, though MergeData still returns true.
            Assert.True(tasks.MergeData(Remote(stamp.AddHours(-1), "old", "#FF000001", RecurrencePattern.Weekly, "http://old", false)));
            Assert.Equal(before, Snapshot());

            Assert.True(tasks.MergeData(Remote(stamp.AddHours(1), "v2", "#FF000002", RecurrencePattern.Monthly, "http://two", false)));
            // All three tasks take the newer title.
            Assert.Equal(new[] { "v2", "v2", "v2" }, tasks.GetTasks().Select(t => t.Title));
            Assert.Equal("v2 one", checklists.GetChecklistItemBy(t1).First().Text);
            Assert.Equal("#FF000002", Colour("Garden"));
            Assert.Equal((int)RecurrencePattern.Monthly, recurrences.GetRecurrence("T1").Pattern);
            // The newer copy sends b undeleted, and that flag wins over the stored deletion.
            Assert.False(tags.Get(true).Single(t => t.Tag == "b").IsDeleted);
            Assert.Equal("http://two", links.GetById("L1").Url);
            Assert.Equal(new[] { "T1:v2", "T2:v2", "T3:v2" }, Alarms());

            // A newer copy whose alarms were all removed drops the alarms of the tasks it updates.
            var noAlarms = Remote(stamp.AddHours(2), "v3", "#FF000003", RecurrencePattern.Monthly, "http://three", false);
            noAlarms.ScheduledToasts.Clear();
            Assert.True(tasks.MergeData(noAlarms));
            Assert.Empty(Alarms());
        }

        [Fact]
        public void MergeAppliesRemoteDeletions()
        {
            _device.FreshInstall();
            var tasks = Get<ITaskServiceX>();
            // Both local tasks get a checklist item, a tag, a link and a daily recurrence. T1 is
            // then deleted remotely, and kept is not in the remote copy.
            AddTaskWithChildren("T1");
            AddTaskWithChildren("kept");
            // Stamped a day ahead, the remote records are newer than anything just stored locally.
            var remote = Remote(DateTime.Now.AddDays(1), "remote", "#FF00FF00", RecurrencePattern.Daily, "http://one", false);
            // T9 exists neither locally nor among the remote tasks, yet it is still expected among
            // the deleted ids.
            remote.DeletedItems.AddRange(new[] { "T1", "T9" });

            Assert.True(tasks.MergeData(remote));

            Assert.Null(tasks.GetTaskById("T1"));   // also not taken again from TaskListItems
            Assert.Empty(Get<IChecklistService>().GetChecklistItemBy(new ArrangeTask { ID = "T1" }));
            Assert.Empty(Get<ITaskTagService>().GetBy("T1", true));
            Assert.Null(Get<IRecurrenceService>().GetRecurrence("T1"));
            Assert.Empty(Get<IHyperlinkService>().GetBy("T1"));
            Assert.Equal(new[] { "T1", "T9" }, tasks.GetDeletedTaskIds().OrderBy(i => i));
            // The remote snapshot carried an alarm for T1 too, but only the alarms of T2 and T3
            // are left.
            Assert.Equal(new[] { "T2:remote", "T3:remote" }, Alarms());

            // The other task keeps its own.
            Assert.NotNull(tasks.GetTaskById("kept"));
            Assert.Single(Get<IChecklistService>().GetChecklistItemBy(new ArrangeTask { ID = "kept" }));
            Assert.Equal("home", Assert.Single(Get<ITaskTagService>().GetBy("kept")).Tag);
            Assert.Single(Get<IHyperlinkService>().GetBy("kept"));
            Assert.True(Get<IRecurrenceService>().IsRecurrence("kept"));
        }
    }
}
