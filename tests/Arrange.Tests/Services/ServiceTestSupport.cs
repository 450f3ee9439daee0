using Arrange.Services.Interfaces;
using ArrangeV3.DBsX.Databases;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using ArrangeV3.ServicesX;
using ArrangeV3.UtilitiesX;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Arrange.Tests.Services
{
    // Test-only fakes of the 007 interfaces whose implementations live in 004, and the smallest
    // concrete TaskServiceX.

    sealed class FakeSettings : IArrangeLocalSettingsService, IArrangeRoamingSettingsService
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public object this[string key] { get => _values.TryGetValue(key, out var v) ? v : null; set => _values[key] = value; }
        public T GetValue<T>(string key, T defaultValue) => _values.TryGetValue(key, out var v) ? (T)v : defaultValue;
        public string CurrentCategoryName { get; set; }
        public int SavedFinishedDateFilterIndex { get; set; }
        public bool IsReviewed { get; set; }
        public double FeatureSettingsRunOnVersion { get; set; }
        public string LastSyncETag { get; set; }
        public string DefaultCategory { get; set; }
    }

    sealed class FakeMessages : IMessageServiceX
    {
        public void ShowLongToast(string content, string caption = null) => throw new NotSupportedException();
        public void ShowShortToast(string content, string caption = null) => throw new NotSupportedException();
        public Task ShowMessageAsync(string text, string caption) => throw new NotSupportedException();
        public Task ShowYesNoMessageAsync(string text, string caption, Action yesAction, Action noAction = null) => throw new NotSupportedException();
    }

    sealed class FakeUtilities : ArrangeUtilitiesX
    {
        public override Task<T> DecompressObjectAsync<T>(byte[] compressedData) => throw new NotSupportedException();
        public override Task<bool> InvokeUrlAsync(string url) => throw new NotSupportedException();
        public override bool IsInternetGood() => throw new NotSupportedException();
    }

    sealed class FakeStatusService : StatusServiceX
    {
        public FakeStatusService(StatusRepo repo) : base(repo) { }
        public override string GetStatusIcon(int id) => throw new NotSupportedException();
    }

    /// <summary>
    /// Queries as 004 does; the alarm members throw like 004's, so any call from the base fails a test.
    /// </summary>
    sealed class TestTaskService : TaskServiceX
    {
        public List<string> ToastTaskIds;

        public TestTaskService(ServiceSet s) : base(new TaskRepo(s.Db), new DeletedTaskRepo(s.Db), s.Categories, new FakeStatusService(new StatusRepo(s.Db)),
            s.Checklists, new FakeMessages(), new FakeUtilities(), s.Recurrences, s.RecurrenceRepo, s.TagRepo, s.Tags, s.Links) { }

        public override Task<IEnumerable<ArrangeTask>> GetTasksAsync(string categoryId, TaskItemStatus status, DateTime? startOfEndAt = null,
            DateTime? endOfEndAt = null, bool? isImportant = null, bool? isUrgent = null)
            => Task.FromResult(_taskRepo.SelectBy(PrepareWhereClause(categoryId, status, startOfEndAt, endOfEndAt, isImportant, isUrgent).ToString()));

        public override Task<IEnumerable<ArrangeTask>> GetTodaysTasksAsync(bool includeRecursiveOnToday = true) => throw new NotSupportedException();
        public override string SetAlarm(ArrangeTask task, DateTimeOffset dueTime) => throw new NotSupportedException();
        public override bool IsAlarmSet(ArrangeTask task) => throw new NotSupportedException();
        public override void ClearAlarm(ArrangeTask task) => throw new NotSupportedException();
        protected override void MergeToasts(ArrangeDataspace3 source, List<string> newAndUpdatedTaskIds) => ToastTaskIds = newAndUpdatedTaskIds;
    }

    /// <summary>
    /// The 007 services over a fresh, seeded SQLite file (categories All, Life, Work).
    /// </summary>
    sealed class ServiceSet : IDisposable
    {
        readonly string _path = Path.Combine(Path.GetTempPath(), "arrange-svc-" + Guid.NewGuid().ToString("N") + ".db");
        public readonly SQLiteConnection Db;
        public readonly FakeSettings Settings = new FakeSettings();
        public readonly ICategoryService Categories;
        public readonly IChecklistService Checklists;
        public readonly RecurrenceRepo RecurrenceRepo;
        public readonly IRecurrenceService Recurrences;
        public readonly TaskTagRepo TagRepo;
        public readonly ITaskTagService Tags;
        public readonly IHyperlinkService Links;
        public readonly TestTaskService Tasks;

        public ServiceSet()
        {
            Db = new SQLiteConnection(_path, storeDateTimeAsTicks: true);
            new DBInitializer(Db).CreateDB();
            Categories = new CategoryService(new CategoryRepo(Db), Settings, Settings);
            Checklists = new ChecklistService(new ChecklistItemRepo(Db));
            RecurrenceRepo = new RecurrenceRepo(Db);
            Recurrences = new RecurrenceService(RecurrenceRepo);
            TagRepo = new TaskTagRepo(Db);
            Tags = new TaskTagService(TagRepo);
            Links = new HyperlinkService(new HyperlinkRepo(Db));
            Tasks = new TestTaskService(this);
        }

        /// <summary>
        /// Stores a task with the given values and returns it as read back.
        /// </summary>
        public ArrangeTask AddTask(string id, string category = "Work", TaskItemStatus status = TaskItemStatus.New, DateTime? endAt = null,
            bool important = true, bool urgent = true, string title = null)
        {
            var task = new ArrangeTask
            {
                ID = id, Title = title ?? "Task " + id, CategoryName = category, StatusId = (int)status, EndAt = endAt,
                IsImportant = important, IsUrgent = urgent, CreateAt = DateTime.Now, TimeStamp = DateTime.Now.AddMinutes(-5)
            };
            Db.Insert(task);
            return Tasks.GetTaskById(id);
        }

        /// <summary>
        /// Gives the task a checked item, tags "home" and "urgent", links b then a, and a daily recurrence.
        /// </summary>
        public void AddChildren(string taskId)
        {
            var task = Tasks.GetTaskById(taskId);
            Checklists.UpdateChecklist(task, new[] { new ChecklistItem { Text = "x", TaskId = taskId, IsChecked = true, DisplayOrder = 0 } });
            Tags.UpdateTaskTags(taskId, new[] { new TaskTag { Tag = "home" }, new TaskTag { Tag = "urgent" } });
            Links.SyncTaskHyperlinks(taskId, new[] { "b", "a" }.Select(u => new ArrangeHyperlink { ID = Guid.NewGuid().ToString(), Url = "http://" + u, DisplayText = u }));
            Recurrences.AddOrUpdate(new Recurrence { TaskID = taskId, InEffect = DateTime.Today.AddDays(-7), Pattern = (int)RecurrencePattern.Daily });
        }

        public void Dispose()
        {
            Db.Dispose();
            File.Delete(_path);
        }
    }
}
