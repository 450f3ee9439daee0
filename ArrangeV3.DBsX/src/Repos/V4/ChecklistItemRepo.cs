using ArrangeV3.Models.Entities;
using SQLite;
using System;
using System.Collections.Generic;

namespace ArrangeV3.DBsX.Repos.V4
{
    /// <summary>
    /// Checklist items are keyed by Guid and belong to a task through TaskId.
    /// </summary>
    public class ChecklistItemRepo : ArrangeRepoBase<ChecklistItem, Guid>
    {
        #region [Constructors]
        public ChecklistItemRepo(SQLiteConnection db) : base(db)
        {
        }
        #endregion

        /// <summary>
        /// Selects all the ChecklistItem instances by the parent task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns></returns>
        public IEnumerable<ChecklistItem> SelectByTask(ArrangeTask task)
        {
            // Both a null task and a task with a null or empty ID are rejected.
            if (string.IsNullOrEmpty(task?.ID))
            {
                throw new ArgumentNullException(nameof(task));
            }

            // Column and table names come from nameof, so renaming a model property also renames
            // the column used here.
            string sql = $@"
SELECT {nameof(ChecklistItem.ID)}, {nameof(ChecklistItem.IsChecked)}, {nameof(ChecklistItem.Text)}, {nameof(ChecklistItem.TaskId)}, {nameof(ChecklistItem.DisplayOrder)}
FROM {nameof(ChecklistItem)}
WHERE {nameof(ChecklistItem.TaskId)} = ?
";

            return DB.Query<ChecklistItem>(sql, task.ID);
        }

        /// <summary>
        /// Deletes the ChecklistItem by the parent task.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <returns>The number of deleted rows</returns>
        public int DeleteByTask(ArrangeTask task)
        {
            // Same rule as SelectByTask: the task and its ID must be present.
            if (string.IsNullOrEmpty(task?.ID))
            {
                throw new ArgumentNullException(nameof(task));
            }

            string sql = $"DELETE FROM {nameof(ChecklistItem)} WHERE {nameof(ChecklistItem.TaskId)} = ?";

            // Returns the number of rows removed, which is 0 when the task has no items.
            return DB.Execute(sql, task.ID);
        }
    }
}
