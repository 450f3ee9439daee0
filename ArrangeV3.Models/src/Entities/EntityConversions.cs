/*
 * Maps each entity to its sync data contract and back with extension methods, field by field, so a
 * field added on one side has to be added in both directions. Tasks carry their checklist as a
 * dictionary keyed by item ID; categories, recurrences and checklist items are flat copies.
 * TaskServiceX.CopyTaskInRepo also runs a task through ToDataContract and then ToEntity to get a
 * new object with the same fields.
 */
using ArrangeV3.Models.DataContracts;
using System.Collections.Generic;
using System.Linq;

namespace ArrangeV3.Models.Entities
{
    /// <summary>
    /// Converts the entities to the data contracts of the sync file and back.
    /// </summary>
    public static class EntityConversions
    {
        /// <summary>
        /// StatusId is cast straight to the contract enum, so both enums need the same numbers; the
        /// Category and Status navigation values are not carried.
        /// </summary>
        public static TaskDataContract ToDataContract(this ArrangeTask task)
        {
            // A null checklist becomes an empty dictionary; two items sharing an ID would make
            // ToDictionary throw.
            return new TaskDataContract
            {
                Id = task.ID,
                Category = task.CategoryName,
                IsImportant = task.IsImportant,
                IsUrgent = task.IsUrgent,
                Status = (TaskItemStatusDataContract)task.StatusId,
                Title = task.Title,
                CheckList = (task.ChecklistItems ?? new List<ChecklistItem>()).ToDictionary(c => c.ID, c => c.ToDataContract()),
                CreateAt = task.CreateAt,
                Details = task.Details,
                ETA = task.ETA,
                EndAt = task.EndAt,
                StartAt = task.StartAt,
                TimeStamp = task.TimeStamp,
                Progress = task.Progress,
                ConcentrateElapsed = task.ConcentrateElapsed,
                HealthKPI = task.HealthKPI
            };
        }

        /// <summary>
        /// A missing status becomes New and a missing checklist an empty list, so ChecklistItems is
        /// never null on the result; MergeData in TaskServiceX calls ForEach on it without a check.
        /// </summary>
        public static ArrangeTask ToEntity(this TaskDataContract task)
        {
            // Items come in the dictionary's order and keep whatever TaskId the file held, which
            // MergeData then overwrites with the task's own ID.
            return new ArrangeTask
            {
                ID = task.Id,
                CategoryName = task.Category,
                IsImportant = task.IsImportant,
                IsUrgent = task.IsUrgent,
                StatusId = (int)(task.Status ?? TaskItemStatusDataContract.New),
                Title = task.Title,
                ChecklistItems = (task.CheckList ?? new Dictionary<System.Guid, ChecklistItemDataContract>()).Values.Select(c => c.ToEntity()).ToList(),
                CreateAt = task.CreateAt,
                Details = task.Details,
                ETA = task.ETA,
                EndAt = task.EndAt,
                StartAt = task.StartAt,
                TimeStamp = task.TimeStamp,
                Progress = task.Progress,
                ConcentrateElapsed = task.ConcentrateElapsed,
                HealthKPI = task.HealthKPI
            };
        }

        /// <summary>
        /// A one-to-one copy; the entity's TaskId travels as TaskItemID.
        /// </summary>
        public static ChecklistItemDataContract ToDataContract(this ChecklistItem item)
        {
            return new ChecklistItemDataContract { Id = item.ID, TaskItemID = item.TaskId, IsChecked = item.IsChecked, Text = item.Text, DisplayOrder = item.DisplayOrder };
        }

        public static ChecklistItem ToEntity(this ChecklistItemDataContract item)
        {
            return new ChecklistItem { ID = item.Id, TaskId = item.TaskItemID, IsChecked = item.IsChecked, Text = item.Text, DisplayOrder = item.DisplayOrder };
        }

        /// <summary>
        /// The entity's ID is the category name, so it travels as CategoryName and comes back into
        /// ID.
        /// </summary>
        public static CategoryDataContract ToDataContract(this Category category)
        {
            return new CategoryDataContract { CategoryName = category.ID, IsDeleted = category.IsDeleted, Timestamp = category.Timestamp, ColorARGBString = category.ColorARGBString };
        }

        public static Category ToEntity(this CategoryDataContract category)
        {
            return new Category { ID = category.CategoryName, IsDeleted = category.IsDeleted, Timestamp = category.Timestamp, ColorARGBString = category.ColorARGBString };
        }

        /// <summary>
        /// All five fields are copied as they are, Pattern included, in both directions.
        /// </summary>
        public static RecurrenceDataContract ToDataContract(this Recurrence recurrence)
        {
            return new RecurrenceDataContract { ID = recurrence.ID, TaskID = recurrence.TaskID, InEffect = recurrence.InEffect, Pattern = recurrence.Pattern, Timestamp = recurrence.Timestamp };
        }

        public static Recurrence ToEntity(this RecurrenceDataContract recurrence)
        {
            return new Recurrence { ID = recurrence.ID, TaskID = recurrence.TaskID, InEffect = recurrence.InEffect, Pattern = recurrence.Pattern, Timestamp = recurrence.Timestamp };
        }
    }
}
