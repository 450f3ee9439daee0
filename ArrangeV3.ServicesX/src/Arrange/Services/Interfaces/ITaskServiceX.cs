using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// Tasks and their children (checklist, tags, links, recurrence). The members that return a
    /// string return null or empty on success and an error text otherwise.
    /// </summary>
    public interface ITaskServiceX
    {
        /// <summary>
        /// Every task of the category, finished ones included; null or "All" means every category.
        /// </summary>
        IEnumerable<ArrangeTask> GetTasks(string categoryId = null);

        /// <summary>
        /// Tasks whose status is in the taskStatus flags; the EndAt range (whole days) applies to
        /// finished and cancelled tasks only.
        /// </summary>
        Task<IEnumerable<ArrangeTask>> GetTasksAsync(string categoryId = null, TaskItemStatus taskStatus = TaskItemStatus.All,
            DateTime? startOfEndAt = null, DateTime? endOfEndAt = null, bool? isImportant = null, bool? isUrgent = null);

        /// <summary>
        /// Null when there is no such task.
        /// </summary>
        ArrangeTask GetTaskById(string taskId);

        IEnumerable<string> GetDeletedTaskIds();

        int CountAllTasks();

        /// <summary>
        /// A new, not yet stored task in the current category.
        /// </summary>
        ArrangeTask CreateNewTask();

        string QuickAddTaskToRepo(ArrangeTask task);

        /// <summary>
        /// Refuses a blank title; adds newCategory first when isNewCategory; replaces the checklist
        /// only when updateChecklist is true and a checklist is given.
        /// </summary>
        string UpdateTaskToRepo(ArrangeTask task, bool isNewCategory, string newCategory = null,
            IEnumerable<ChecklistItem> checklist = null, bool updateChecklist = true);

        string DeleteTask(string taskId);

        bool DeleteAll();

        /// <summary>
        /// Stores a copy under a new ID; throws on failure.
        /// </summary>
        ArrangeTask DeepCopyTaskInRepo(ArrangeTask task);

        /// <summary>
        /// Stores the next occurrence of a recurring task as a new open task.
        /// </summary>
        ArrangeTask DuplicateRecurrenceTask(ArrangeTask task);

        /// <summary>
        /// The new status, or null on failure.
        /// </summary>
        TaskItemStatus? SetNewStatus(string taskId, TaskItemStatus newStatus);

        /// <summary>
        /// The task's important and urgent flags, as SetNewPriority stores them.
        /// </summary>
        (bool? IsImportant, bool? IsUrgent) GetPriority(ArrangeTask task);

        bool SetNewPriority(string taskId, (bool? IsImportant, bool? IsUrgent) priority);

        /// <summary>
        /// "#AARRGGBB" for an overdue due date, otherwise null.
        /// </summary>
        string GetTaskOverdueColorArgbString(DateTimeOffset eta);

        /// <summary>
        /// Merges a remote snapshot; true only when every step succeeded.
        /// </summary>
        bool MergeData(ArrangeDataspace3 source);
    }
}
