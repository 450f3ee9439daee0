/*
 * Supplies Android's task queries and alarm-sync merge on top of TaskServiceX. Queries run on the
 * thread pool through Task.Run and pass SQL WHERE text to the task repository. Today's list
 * combines three such queries that are started together. The alarm hooks are not supported here
 * and throw. MergeToasts applies scheduled toasts from a synced dataspace to the alarms the
 * settings service keeps as JSON strings, and blocks until that is done.
 */
using Arrange.Services.Interfaces;
using ArrangeV3.DBsX.Interfaces;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using ArrangeV3.ServicesX;
using ArrangeV3.UtilitiesX;
using ArrangeV3.Droid.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ArrangeV3.Models.DataContracts;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class TaskService : TaskServiceX, ITaskServiceX
    {
        private readonly IArrangeSettingsServiceExt _settingsService;

        public TaskService(TaskRepo taskRepo, DeletedTaskRepo deletedTaskRepo, ICategoryService categoryService, IStatusService statusService, IChecklistService checklistService,
            IMessageServiceX messageService, IArrangeUtilitiesX utilities, IRecurrenceService recurrenceService, IRecurrenceRepo recurrenceRepo, ITaskTagRepoExt tagRepo, ITaskTagService tagService,
            IArrangeSettingsServiceExt settingsService, IHyperlinkService hyperlinkService) 
            : base(taskRepo, deletedTaskRepo, categoryService, statusService, checklistService, messageService, utilities, recurrenceService, recurrenceRepo, tagRepo, tagService, hyperlinkService)
        {
            _settingsService = settingsService.IsNotNull(nameof(settingsService));
        }

        public override async Task<IEnumerable<ArrangeTask>> GetTasksAsync(string categoryId,
            TaskItemStatus status,
            DateTime? startOfEndAt = null,
            DateTime? endOfEndAt = null,
            bool? isImportant = null,
            bool? isUrgent = null)
        {
            // The WHERE clause comes from the base class's PrepareWhereClause, and Task.Run keeps
            // the blocking repository call off the caller's thread.
            return await Task.Run(() =>
            {
                var whereClause = PrepareWhereClause(categoryId, status, startOfEndAt, endOfEndAt, isImportant, isUrgent);

                return _taskRepo.SelectBy(whereClause.ToString());
            });
        }

        public override async Task<IEnumerable<ArrangeTask>> GetTodaysTasksAsync(bool includeRecurringOnToday = true)
        {
            // Today is the half-open tick range from midnight up to, but not including, the next
            // midnight, compared directly with the tick values in the ETA and EndAt columns.
            var startTicks = DateTime.Today.Ticks;
            var endTicks = DateTime.Today.AddDays(1).Ticks;

            var getOpenDueToday = Task.Run(() =>
            {
                // Tasks whose status id is 1, 2 or 8 count when their ETA falls within today.
                var whereClause = $" WHERE (StatusId in (1,2,8)) " +
                $"AND ETA >= {startTicks} AND ETA < {endTicks} ";

                return _taskRepo.SelectBy(whereClause);
            });

            var getClosedToday = Task.Run(() =>
            {
                // Tasks whose status id is 4 or 16 count when their EndAt falls within today.
                var whereClause = $" WHERE (StatusId in (4,16)) " +
                $"AND EndAt >= {startTicks} AND EndAt < {endTicks} ";

                return _taskRepo.SelectBy(whereClause);
            });

            var getRecurringToday = Task.Run(() =>
            {
                var tasks = new List<ArrangeTask>();
                // A recurrence counts when the date part of its next occurrence is today, and a
                // task id with no task found is skipped.
                foreach (var recurrence in _recurrenceService.GetRecurrence())
                {
                    var taskId = recurrence.TaskID;
                    var nextOccurrence = _recurrenceService.GetNextOccurrence(taskId);
                    if (nextOccurrence.Date == DateTime.Today)
                    {
                        var task = this.GetTaskById(taskId);
                        if (task != null)
                        {
                            tasks.Add(task);
                        }
                    }
                }

                return tasks;
            });

            // All three queries run at once, so after WhenAll the Result reads below do not block.
            await Task.WhenAll(getOpenDueToday, getClosedToday, getRecurringToday);

            var datedTasks = getOpenDueToday.Result.Union(getClosedToday.Result);
            // Union removes duplicates only by the task's own equality, so recurring tasks are
            // filtered by ID first. datedTasks is lazy, so each Any call evaluates the union
            // again.
            var recurringTasks = getRecurringToday.Result.Where(t => !datedTasks.Any(d => d.ID.Equals(t.ID)));
            return datedTasks.Union(recurringTasks);
        }

        public override string SetAlarm(ArrangeTask task, DateTimeOffset dueTime)
        {
            // These base-class alarm hooks throw NotSupportedException on every call.
            throw new NotSupportedException();
        }

        public override bool IsAlarmSet(ArrangeTask task)
        {
            throw new NotSupportedException();
        }

        public override void ClearAlarm(ArrangeTask task)
        {
            throw new NotSupportedException();
        }

        protected override void MergeToasts(ArrangeDataspace3 source, List<string> newAndUpdatedTaskIds)
        {
            // Each stored alarm is a JSON-serialized ScheduledToastDataContract, and a null Alarms
            // collection starts as an empty list.
            ICollection<ScheduledToastDataContract> existingToasts = null;
            if (_settingsService.Alarms != null)
            {
                existingToasts = _settingsService.Alarms.Select(a => JsonConvert.DeserializeObject<ScheduledToastDataContract>(a)).ToList();
            }
            else
            {
                existingToasts = new List<ScheduledToastDataContract>();
            }

            // Toast ids come from task ids through GetAlarmId, so only toasts of tasks touched by
            // the sync are considered.
            var newAndUpdatedToastIds = newAndUpdatedTaskIds.Select(taskId => GetAlarmId(taskId)).ToList();
            var localToastIds = existingToasts.Select(t => t.Id).ToList();
            var remoteToastIds = source.ScheduledToasts.Select(t => t.Id).ToList();

            var merge = Task.Run(() =>
            {
                // Removes local toasts of touched tasks that the remote no longer has. Example:
                // local {a, b}, touched {a, b}, remote {b} removes a. These set operations compare
                // ids case-sensitively, while the lookup below ignores case.
                var toastIdsToRemove = localToastIds.Intersect(newAndUpdatedToastIds).Except(remoteToastIds);
                foreach (var toastId in toastIdsToRemove)
                {
                    var toastToRemove = existingToasts.FirstOrDefault(i => i.Id.Equals(toastId, StringComparison.InvariantCultureIgnoreCase));
                    if (toastToRemove != null)
                    {
                        existingToasts.Remove(toastToRemove);
                        // Storage is rewritten after each removal, so it matches the list at every
                        // step.
                        _settingsService.Alarms = existingToasts.Select(t => JsonConvert.SerializeObject(t)).ToList();
                    }
                }

                if (source.ScheduledToasts != null && source.ScheduledToasts.Count > 0)
                {
                    foreach (var contract in source.ScheduledToasts)
                    {
                        // An exception from one contract is swallowed, so the remaining contracts
                        // still merge.
                        try
                        {
                            // Only remote toasts for touched tasks are applied, and the others are
                            // left as they are.
                            if (newAndUpdatedToastIds.Any(id => contract.Id.Equals(id, StringComparison.OrdinalIgnoreCase)))
                            {
                                // A toast due within two seconds, or already past, is not stored,
                                // and any existing entry with that id stays unchanged.
                                if (contract.DeliverTime > DateTime.Now.AddSeconds(2))
                                {
                                    var existingToast = existingToasts.FirstOrDefault(t => t.Id.Equals(contract.Id, StringComparison.OrdinalIgnoreCase));
                                    if (existingToast != null)
                                    {
                                        existingToasts.Remove(existingToast);
                                    }
                                    existingToasts.Add(contract);
                                }
                                
                                _settingsService.Alarms = existingToasts.Select(t => JsonConvert.SerializeObject(t)).ToList();
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            });

            // Wait blocks the caller until the merge finishes, and an exception outside the try
            // comes out here wrapped in an AggregateException.
            merge.Wait();
        }
    }
}
