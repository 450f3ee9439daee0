/*
 * Implements the task logic shared by the platforms over the task, deleted-task, tag and
 * recurrence repositories and the category, checklist, recurrence, tag and link services; queries
 * by date and alarms are left to a subclass. Updates and copies stamp TimeStamp with local time,
 * which MergeData compares to pick the newer copy, and deletions cascade to the checklist, tags,
 * links and recurrence and leave a DeletedTask record. MergeData applies remote deletions and
 * newer tasks in one transaction, then merges categories, recurrences, tags and links against the
 * surviving task IDs, and last passes the written task IDs to MergeToasts.
 */
using Arrange.Services.Interfaces;
using ArrangeV3.DBsX.Interfaces;
using ArrangeV3.DBsX.Repos;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ArrangeV3.ServicesX
{
    /// <summary>
    /// Task service shared by the platforms. Alarms belong to the platform, so nothing here calls
    /// SetAlarm, IsAlarmSet or ClearAlarm.
    /// </summary>
    public abstract class TaskServiceX : ITaskServiceX
    {
        /// <summary>
        /// Opaque red in the "#AARRGGBB" form that GetTaskOverdueColorArgbString returns.
        /// </summary>
        private const string OverdueColorArgbString = "#FFFF0000";
        /// <summary>
        /// Mask of both end states; a status counts as ended when it shares any bit with this mask.
        /// </summary>
        private const TaskItemStatus EndedStatuses = TaskItemStatus.Finished | TaskItemStatus.Cancelled;

        #region [Fields]
        protected readonly TaskRepo _taskRepo;
        protected readonly DeletedTaskRepo _deletedTaskRepo;
        protected readonly ICategoryService _categoryService;
        protected readonly IChecklistService _checklistService;
        protected readonly IRecurrenceService _recurrenceService;
        /// <summary>
        /// RemoveTask deletes a task's recurrence and tags through these two repositories directly
        /// rather than through the services.
        /// </summary>
        protected readonly IRecurrenceRepo _recurrenceRepo;
        protected readonly ITaskTagRepoExt _tagRepo;
        protected readonly ITaskTagService _tagService;
        protected readonly IHyperlinkService _hyperlinkService;
        #endregion

        #region [Constructors]
        /// <summary>
        /// Each argument goes through Arguments.IsNotNull, whose returned value is what gets
        /// stored; statusService, messageService and utilities pass the check but are not kept.
        /// </summary>
        public TaskServiceX(TaskRepo taskRepo, DeletedTaskRepo deletedTaskRepo, ICategoryService categoryService, IStatusService statusService, IChecklistService checklistService,
            IMessageServiceX messageService, IArrangeUtilitiesX utilities, IRecurrenceService recurrenceService, IRecurrenceRepo recurrenceRepo, ITaskTagRepoExt tagRepo, ITaskTagService tagService,
            IHyperlinkService hyperlinkService)
        {
            _taskRepo = Arguments.IsNotNull(taskRepo, nameof(taskRepo));
            _deletedTaskRepo = Arguments.IsNotNull(deletedTaskRepo, nameof(deletedTaskRepo));
            _categoryService = Arguments.IsNotNull(categoryService, nameof(categoryService));
            Arguments.IsNotNull(statusService, nameof(statusService));
            _checklistService = Arguments.IsNotNull(checklistService, nameof(checklistService));
            Arguments.IsNotNull(messageService, nameof(messageService));
            Arguments.IsNotNull(utilities, nameof(utilities));
            _recurrenceService = Arguments.IsNotNull(recurrenceService, nameof(recurrenceService));
            _recurrenceRepo = Arguments.IsNotNull(recurrenceRepo, nameof(recurrenceRepo));
            _tagRepo = Arguments.IsNotNull(tagRepo, nameof(tagRepo));
            _tagService = Arguments.IsNotNull(tagService, nameof(tagService));
            _hyperlinkService = Arguments.IsNotNull(hyperlinkService, nameof(hyperlinkService));
        }
        #endregion

        #region [Platform members]
        /// <summary>
        /// Left to the platform; PrepareWhereClause below builds a filter for these same arguments.
        /// </summary>
        public abstract Task<IEnumerable<ArrangeTask>> GetTasksAsync(string categoryId, TaskItemStatus status, DateTime? startOfEndAt = null,
            DateTime? endOfEndAt = null, bool? isImportant = null, bool? isUrgent = null);

        public abstract Task<IEnumerable<ArrangeTask>> GetTodaysTasksAsync(bool includeRecurringOnToday = true);

        public abstract string SetAlarm(ArrangeTask task, DateTimeOffset dueTime);

        public abstract bool IsAlarmSet(ArrangeTask task);

        public abstract void ClearAlarm(ArrangeTask task);

        /// <summary>
        /// Called at the end of MergeData with the IDs of the tasks taken from the source.
        /// </summary>
        protected abstract void MergeToasts(ArrangeDataspace3 source, List<string> newAndUpdatedTaskIds);
        #endregion

        #region [Queries]
        /// <summary>
        /// The All choice reaches the repository as null, as does a null ID; ToList runs the query
        /// at once, so callers get a finished list rather than a live query.
        /// </summary>
        public IEnumerable<ArrangeTask> GetTasks(string categoryId = null)
        {
            return _taskRepo.SelectByCategory(_categoryService.IsAllCategory(categoryId) ? null : categoryId).ToList();
        }

        public ArrangeTask GetTaskById(string taskId)
        {
            return _taskRepo.Select(taskId);
        }

        /// <summary>
        /// MergeData reads these IDs to skip remote tasks that were already deleted on this device.
        /// </summary>
        public IEnumerable<string> GetDeletedTaskIds()
        {
            return _deletedTaskRepo.Select().Select(d => d.TaskId).ToList();
        }

        public int CountAllTasks()
        {
            return _taskRepo.Count();
        }

        /// <summary>
        /// Builds the " WHERE ..." that follows "FROM Task". Values enter only as numbers or as a
        /// hex blob, never as text: statuses as a flag mask, the EndAt range by whole days for
        /// finished and cancelled tasks, flags as 0/1, and "All" or null as no category.
        /// </summary>
        protected StringBuilder PrepareWhereClause(string categoryId, TaskItemStatus status, DateTime? startOfEndAt, DateTime? endOfEndAt,
            bool? isImportant, bool? isUrgent)
        {
            // The status test always comes first: with a mask whose value is 6, rows with StatusId
            // 2 or 4 match because 2 & 6 and 4 & 6 are non-zero, while StatusId 1 gives 0 and is
            // left out.
            var where = new StringBuilder();
            where.AppendFormat(CultureInfo.InvariantCulture, " WHERE (StatusId & {0}) <> 0", (int)status);

            // The name is compared as raw UTF-8 bytes, so the match is exact and case matters; for
            // example "Work" becomes X'576F726B'.
            if (!string.IsNullOrEmpty(categoryId) && !_categoryService.IsAllCategory(categoryId))
            {
                where.AppendFormat(CultureInfo.InvariantCulture, " AND CAST(CategoryName AS BLOB) = X'{0}'",
                    Convert.ToHexString(Encoding.UTF8.GetBytes(categoryId)));
            }

            // The outer OR lets every open task through whatever its EndAt; only rows with an
            // ended status are held to the range.
            if (startOfEndAt.HasValue || endOfEndAt.HasValue)
            {
                // An ended task with no EndAt falls outside any range.
                var range = new StringBuilder("EndAt IS NOT NULL");
                if (startOfEndAt.HasValue)
                {
                    // Truncating to midnight counts the whole start day.
                    range.AppendFormat(CultureInfo.InvariantCulture, " AND EndAt >= {0}", startOfEndAt.Value.Date.GetBindValue());
                }
                // The last day has no day after it to bound by, so it leaves the range open.
                if (endOfEndAt.HasValue && endOfEndAt.Value.Date < DateTime.MaxValue.Date)
                {
                    // The bound is the next midnight, exclusive, so the whole end day counts: an
                    // end at day D 15:30 gives EndAt < day D+1 00:00; the check above keeps
                    // AddDays(1) from passing DateTime.MaxValue, which would throw.
                    range.AppendFormat(CultureInfo.InvariantCulture, " AND EndAt < {0}", endOfEndAt.Value.Date.AddDays(1).GetBindValue());
                }
                where.AppendFormat(CultureInfo.InvariantCulture, " AND ((StatusId & {0}) = 0 OR ({1}))", (int)EndedStatuses, range);
            }

            // A null flag adds no condition and so matches true, false and NULL rows; a given flag
            // matches only that value, since a NULL column never compares equal.
            if (isImportant.HasValue)
            {
                where.AppendFormat(CultureInfo.InvariantCulture, " AND IsImportant = {0}", isImportant.Value.GetBindValue());
            }
            if (isUrgent.HasValue)
            {
                where.AppendFormat(CultureInfo.InvariantCulture, " AND IsUrgent = {0}", isUrgent.Value.GetBindValue());
            }

            // For categoryId "Work", no dates and isUrgent true, the text is " WHERE (StatusId &
            // m) <> 0 AND CAST(CategoryName AS BLOB) = X'576F726B' AND IsUrgent = b", with m the
            // status mask and b the bound form of true.
            return where;
        }

        /// <summary>
        /// The ID of a task's alarm (ScheduledToastDataContract.Id) is the task ID itself.
        /// </summary>
        protected string GetAlarmId(string taskId)
        {
            // Using the task ID itself means a task's alarm can be found or replaced from the task
            // alone, with no stored mapping.
            return taskId;
        }

        public (bool? IsImportant, bool? IsUrgent) GetPriority(ArrangeTask task)
        {
            return (task.IsImportant, task.IsUrgent);
        }

        public string GetTaskOverdueColorArgbString(DateTimeOffset eta)
        {
            // Compares calendar days only, the offset's own date against the device's local today:
            // a due time earlier today is not overdue, a due day of yesterday or before is; the
            // DateTime.MaxValue.Date placeholder never is.
            return eta.Date < DateTime.Today ? OverdueColorArgbString : null;
        }
        #endregion

        #region [Changes]
        /// <summary>
        /// The task goes to the current category, or to the default one while "All" is current.
        /// </summary>
        public ArrangeTask CreateNewTask()
        {
            // One clock reading, so CreateAt and TimeStamp start equal.
            var now = DateTime.Now;
            // Both category lookups must return a category, since its ID is read straight away.
            var category = _categoryService.GetCurrentCategory();
            if (_categoryService.IsAllCategory(category.ID))
            {
                category = _categoryService.GetDefaultCategory();
            }

            // Nothing is stored here; the task starts as important, urgent and at progress 0 until
            // it is saved.
            return new ArrangeTask
            {
                ID = Guid.NewGuid().ToString(),
                CategoryName = category.ID,
                StatusId = (int)TaskItemStatus.New,
                IsImportant = true,
                IsUrgent = true,
                Progress = 0,
                // No due date yet: a date this far ahead is shown as "No Due Date".
                ETA = DateTime.MaxValue.Date,
                CreateAt = now,
                TimeStamp = now
            };
        }

        public string QuickAddTaskToRepo(ArrangeTask task)
        {
            // Errors come back as text: an exception from the null check or the insert gives its
            // message, a false insert a fixed text, and success null.
            try
            {
                return _taskRepo.Insert(Arguments.IsNotNull(task, nameof(task))) ? null : "The task could not be added.";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public string UpdateTaskToRepo(ArrangeTask task, bool isNewCategory, string newCategory = null,
            IEnumerable<ChecklistItem> checklist = null, bool updateChecklist = true)
        {
            try
            {
                // The stored row gives the old status that StampEnd compares against; the edited
                // task carries the new one.
                var stored = _taskRepo.Select(Arguments.IsNotNull(task, nameof(task)).ID);
                if (stored == null)
                {
                    return "The task no longer exists.";
                }
                if (string.IsNullOrWhiteSpace(task.Title))
                {
                    return "The title is empty.";
                }
                // The category is added before the task is saved, so the method returns before
                // saving a task whose new category could not be created.
                if (isNewCategory && _categoryService.AddCategory(null, newCategory) == null)
                {
                    return string.Format(CultureInfo.CurrentCulture, "The category {0} could not be added.", newCategory);
                }

                // Runs before Update so that a fresh EndAt is written with the row.
                StampEnd(task, stored.StatusId);
                task.TimeStamp = DateTime.Now;
                // A false result returns before the checklist is touched.
                if (!_taskRepo.Update(task))
                {
                    return "The task could not be saved.";
                }
                // A null checklist means none was edited, so the stored one stays.
                if (updateChecklist && checklist != null && !_checklistService.UpdateChecklist(task, checklist))
                {
                    return "The checklist could not be saved.";
                }
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public TaskItemStatus? SetNewStatus(string taskId, TaskItemStatus newStatus)
        {
            // A missing task and a failed update both give null.
            var task = GetTaskById(taskId);
            if (task == null)
            {
                return null;
            }

            // Captured before the overwrite so StampEnd can tell a fresh ending: Finished on a New
            // task stamps EndAt now, Finished on a Cancelled task keeps its EndAt, and moving back
            // to an open status leaves EndAt as it was.
            var oldStatusId = task.StatusId;
            task.StatusId = (int)newStatus;
            StampEnd(task, oldStatusId);
            task.TimeStamp = DateTime.Now;

            return _taskRepo.Update(task) ? newStatus : (TaskItemStatus?)null;
        }

        public bool SetNewPriority(string taskId, (bool? IsImportant, bool? IsUrgent) priority)
        {
            var task = GetTaskById(taskId);
            if (task == null)
            {
                return false;
            }

            // Both flags are overwritten, nulls included, so a null in the pair clears that flag.
            task.IsImportant = priority.IsImportant;
            task.IsUrgent = priority.IsUrgent;
            task.TimeStamp = DateTime.Now;

            return _taskRepo.Update(task);
        }

        /// <summary>
        /// Removes the task with its checklist, tags, links and recurrence, and records the
        /// deletion for sync.
        /// </summary>
        public string DeleteTask(string taskId)
        {
            // Existence is checked before the transaction starts; the removal itself runs inside
            // it.
            if (GetTaskById(taskId) == null)
            {
                return "The task no longer exists.";
            }

            // RemoveTask returns nothing and ignores each step's result, so the outcome here rests
            // on RunInTransaction's bool alone.
            return _taskRepo.RunInTransaction(() => RemoveTask(taskId)) ? null : "The task could not be deleted.";
        }

        /// <summary>
        /// Clears every task and its children, and the deletion records, as a fresh start.
        /// </summary>
        public bool DeleteAll()
        {
            // Set inside the lambda because the transaction's own bool cannot carry the steps'
            // results.
            var result = false;
            var done = _taskRepo.RunInTransaction(() =>
            {
                // The non-short-circuit & runs every step even after one returns false, and any
                // false makes the result false; link IDs are gathered first because the link
                // service deletes by ID, and the task rows go last.
                result = _checklistService.DeleteAll()
                    & _tagService.DeleteAll()
                    & _recurrenceService.DeleteAll()
                    & _hyperlinkService.DeleteBy(_hyperlinkService.GetAll().Select(h => h.ID).ToArray())
                    & _deletedTaskRepo.DeleteAll()
                    & _taskRepo.DeleteAll();
            });

            // Both the transaction and every step must succeed.
            return done && result;
        }

        public ArrangeTask DeepCopyTaskInRepo(ArrangeTask task)
        {
            // No adjustment and ticks kept, so the copy matches the source apart from its new ID,
            // CreateAt and TimeStamp.
            return CopyTaskInRepo(Arguments.IsNotNull(task, nameof(task)), null, false);
        }

        /// <summary>
        /// The copy is due on the first occurrence after today, and the recurrence moves to it;
        /// null when the task does not recur.
        /// </summary>
        public ArrangeTask DuplicateRecurrenceTask(ArrangeTask task)
        {
            Arguments.IsNotNull(task, nameof(task));
            var recurrence = _recurrenceService.GetRecurrence(task.ID);
            // A None pattern counts as no recurrence, so nothing is copied.
            if (recurrence == null || recurrence.Pattern == (int)RecurrencePattern.None)
            {
                return null;
            }

            // The occurrence completed is the one the matrix shows; the copy starts at the one after.
            var completedOccurrence = _recurrenceService.GetNextOccurrence(recurrence.InEffect.Date, DateTime.Today, (RecurrencePattern)recurrence.Pattern);
            // Searching again from the day after the first answer steps one occurrence on: if the
            // first answer is day D, the second search starts at D+1.
            var nextOccurrence = _recurrenceService.GetNextOccurrence(recurrence.InEffect.Date, completedOccurrence.Date.AddDays(1), (RecurrencePattern)recurrence.Pattern);
            // The callback resets the copy to an open, unstarted task, and the true argument
            // unticks its checklist.
            var copy = CopyTaskInRepo(task, c =>
            {
                c.StatusId = (int)TaskItemStatus.New;
                c.StartAt = null;
                c.EndAt = null;
                c.Progress = 0;
                // Keeps the source's time of day on the new date; with no ETA the copy is due at
                // midnight.
                c.ETA = nextOccurrence.Date + (task.ETA?.TimeOfDay ?? TimeSpan.Zero);
            }, true);

            // Disabling the source's recurrence and adding one for the copy moves the repeat to
            // the newest copy, in effect from nextOccurrence; the new recurrence carries no ID,
            // leaving its key to AddOrUpdate.
            _recurrenceService.DisableRecurrence(recurrence.ID);
            _recurrenceService.AddOrUpdate(new Recurrence
            {
                TaskID = copy.ID,
                InEffect = nextOccurrence,
                Pattern = recurrence.Pattern,
                Timestamp = DateTime.Now
            });

            return copy;
        }
        #endregion

        #region [Sync]
        /// <summary>
        /// Applies the remote deletions, takes remote tasks that are new or have a newer time stamp
        /// (with their checklists), then merges categories, recurrences, tags, links and toasts.
        /// </summary>
        public bool MergeData(ArrangeDataspace3 source)
        {
            Arguments.IsNotNull(source, nameof(source));
            // Filled inside the transaction and emptied if it fails, so MergeToasts is given only
            // tasks from a transaction that reported success.
            var mergedTasks = new List<ArrangeTask>();

            var success = _taskRepo.RunInTransaction(() =>
            {
                // Deletions go first, with blank and repeated IDs dropped; RemoveTask also records
                // each one here, so the loop below skips those tasks.
                foreach (var taskId in source.DeletedItems.Where(id => !string.IsNullOrEmpty(id)).Distinct())
                {
                    RemoveTask(taskId);
                }

                // Case-insensitive, so a remote ID that differs from a deleted one only by case is
                // skipped too; the set also holds deletions made earlier on this device.
                var deletedIds = new HashSet<string>(GetDeletedTaskIds(), StringComparer.OrdinalIgnoreCase);
                foreach (var remote in source.TaskListItems.Select(t => t.ToEntity()))
                {
                    if (string.IsNullOrEmpty(remote.ID) || deletedIds.Contains(remote.ID))
                    {
                        continue;
                    }

                    var local = _taskRepo.Select(remote.ID);
                    // The later TimeStamp wins and a tie keeps the local copy: local 10:00 against
                    // remote 10:05 takes the remote task, both at 10:05 keep the local one.
                    if (local != null && local.TimeStamp >= remote.TimeStamp)
                    {
                        continue;
                    }

                    // Binds every checklist item to the task's ID, whatever TaskItemID the file
                    // held.
                    remote.ChecklistItems.ForEach(c => c.TaskId = remote.ID);
                    // False for runInTransaction, since this already runs inside the task
                    // transaction.
                    if (!(local == null ? _taskRepo.Insert(remote) : _taskRepo.Update(remote))
                        || !_checklistService.UpdateChecklist(remote, remote.ChecklistItems, false))
                    {
                        // Throwing leaves the lambda; the check below treats a false result from
                        // RunInTransaction as nothing merged.
                        throw new InvalidOperationException(remote.ID);
                    }
                    mergedTasks.Add(remote);
                }
            });
            if (!success)
            {
                mergedTasks.Clear();
            }

            // Each merge call sits before "&& success", so it still runs after an earlier step
            // failed.
            success = _categoryService.MergeData(source) && success;

            // Read after the task merge, so remote tasks just taken count as present; links of
            // tasks not in this list are skipped below.
            var allTaskIds = GetTasks().Select(t => t.ID).ToList();
            success = _recurrenceService.MergeData(source, allTaskIds) && success;
            success = _tagService.MergeData(source, allTaskIds) && success;
            success = MergeHyperlinks(source.Hyperlinks, allTaskIds) && success;

            // Runs even when earlier steps failed, with only the IDs inserted or updated by the
            // task transaction.
            MergeToasts(source, mergedTasks.Select(t => t.ID).ToList());

            return success;
        }

        /// <summary>
        /// Adds remote links of existing tasks that are missing here and updates those with a
        /// newer time stamp.
        /// </summary>
        private bool MergeHyperlinks(IEnumerable<ArrangeHyperlink> remoteLinks, List<string> allTaskIds)
        {
            var result = true;
            // Case-insensitive, like the deleted-ID set in MergeData.
            var taskIds = new HashSet<string>(allTaskIds, StringComparer.OrdinalIgnoreCase);
            // Keyed by link ID, so a link listed twice in the file is added once and its last copy
            // wins.
            var newLinks = new Dictionary<string, ArrangeHyperlink>();

            // Null links, links without an ID or a task, and links of tasks not present here are
            // ignored.
            foreach (var remote in remoteLinks.Where(h => !string.IsNullOrEmpty(h?.ID) && h.TaskId != null && taskIds.Contains(h.TaskId)))
            {
                var local = _hyperlinkService.GetById(remote.ID);
                if (local == null)
                {
                    newLinks[remote.ID] = remote;
                }
                else if (remote.TimeStamp > local.TimeStamp)
                {
                    // A null from Update counts as failure, but the loop goes on; an equal time
                    // stamp keeps the local link.
                    result = _hyperlinkService.Update(remote) != null && result;
                }
            }

            // New links are added in one call after the loop; Add runs even after an update
            // failed, and gets an empty list when nothing is new.
            return _hyperlinkService.Add(newLinks.Values.ToList()) && result;
        }
        #endregion

        #region [Private Methods]
        private static bool IsEnded(int statusId)
        {
            // Any shared bit counts, so Finished alone, Cancelled alone or a value holding either
            // is ended.
            return (statusId & (int)EndedStatuses) != 0;
        }

        /// <summary>
        /// Sets EndAt when the task has just become finished or cancelled (or is so without one).
        /// </summary>
        private void StampEnd(ArrangeTask task, int oldStatusId)
        {
            // An open new status never touches EndAt, and moving between Finished and Cancelled
            // keeps the first end time.
            if (IsEnded(task.StatusId) && (!IsEnded(oldStatusId) || !task.EndAt.HasValue))
            {
                task.EndAt = DateTime.Now;
            }
        }

        private void RemoveTask(string taskId)
        {
            // A stub task with only the ID is enough for UpdateChecklist, the null list clears the
            // checklist, and false keeps it inside the caller's transaction.
            _checklistService.UpdateChecklist(new ArrangeTask { ID = taskId }, null, false);
            // ToList takes the tags in full before any are deleted, so the loop is not reading the
            // query while rows go.
            foreach (var tag in _tagRepo.SelectByTask(taskId).ToList())
            {
                _tagRepo.DeleteByPK(tag);
            }
            _hyperlinkService.DeleteBy(taskId);
            var recurrence = _recurrenceRepo.GetByTaskId(taskId);
            if (recurrence != null)
            {
                _recurrenceRepo.DeleteByPK(recurrence.ID);
            }
            // The children go first, then the task row.
            _taskRepo.DeleteByPK(taskId);

            // The check keeps one record per ID when the same task is removed again, as when a
            // remote deletion names a task already deleted here.
            if (_deletedTaskRepo.Select(taskId) == null)
            {
                _deletedTaskRepo.Insert(new DeletedTask { TaskId = taskId });
            }
        }

        /// <summary>
        /// Stores a copy of the task under a new ID, stamped now, with copies of its checklist,
        /// tags and links; throws when any part is not stored.
        /// </summary>
        private ArrangeTask CopyTaskInRepo(ArrangeTask source, Action<ArrangeTask> adjust, bool uncheckChecklist)
        {
            // The round trip builds a new task with the same fields and new checklist objects, so
            // changing the copy leaves the source alone; its Category and Status navigation values
            // are not carried.
            var copy = source.ToDataContract().ToEntity();
            copy.ID = Guid.NewGuid().ToString();
            copy.CreateAt = copy.TimeStamp = DateTime.Now;
            // The adjustment runs before the insert, so its values are the ones stored.
            adjust?.Invoke(copy);

            // The copy is inserted first so its ID exists before the children refer to it.
            if (!_taskRepo.Insert(copy))
            {
                throw new InvalidOperationException("The task could not be copied.");
            }

            // Checklist items get fresh IDs and point to the copy; with uncheckChecklist every
            // item is unticked, otherwise each keeps its tick.
            var checklist = _checklistService.GetChecklistItemBy(source).Select(c => new ChecklistItem
            {
                ID = Guid.NewGuid(),
                TaskId = copy.ID,
                Text = c.Text,
                IsChecked = c.IsChecked && !uncheckChecklist,
                DisplayOrder = c.DisplayOrder
            }).ToList();
            // Only the tag text is copied; UpdateTaskTags is handed the copy's ID to bind the
            // tags.
            var tags = _tagService.GetBy(source.ID).Select(t => new TaskTag { Tag = t.Tag }).ToList();
            // Links are sorted by DisplayOrder and given new IDs without DisplayOrder or TaskId;
            // SyncTaskHyperlinks receives them in that order together with the copy's ID.
            var links = _hyperlinkService.GetBy(source.ID).OrderBy(h => h.DisplayOrder).Select(h => new ArrangeHyperlink
            {
                ID = Guid.NewGuid().ToString(),
                Url = h.Url,
                DisplayText = h.DisplayText
            }).ToList();

            // The non-short-circuit & runs all three updates even when one returns false, and then
            // a single false throws.
            if (!(_checklistService.UpdateChecklist(copy, checklist)
                  & _tagService.UpdateTaskTags(copy.ID, tags)
                  & _hyperlinkService.SyncTaskHyperlinks(copy.ID, links)))
            {
                throw new InvalidOperationException("The checklist, tags or links of the task could not be copied.");
            }

            return copy;
        }
        #endregion
    }
}
