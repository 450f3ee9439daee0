/*
 * Adds a lookup of a task's Recurrence row to the base repo operations, using hand-written SQL.
 */
using ArrangeV3.DBsX.Interfaces;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using SQLite;
using System.Linq;

namespace ArrangeV3.DBsX.Repos.V4
{
    public class RecurrenceRepo : ArrangeRepoBase<Recurrence, string>,IRecurrenceRepo
    {
        #region [Properties]
        /// <summary>
        /// Shared SELECT listing all five Recurrence columns; callers add their own WHERE clause.
        /// </summary>
        private string _selectAllSQL = $@"
SELECT {nameof(Recurrence.ID)}, {nameof(Recurrence.TaskID)}, {nameof(Recurrence.InEffect)}, {nameof(Recurrence.Pattern)}, {nameof(Recurrence.Timestamp)}
FROM {nameof(Recurrence)}
";
        #endregion

        #region [Constructors]
        public RecurrenceRepo(SQLiteConnection db) : base(db)
        {
        }
        #endregion

        #region [IRecurrenceRepo]

        /// <summary>
        /// Gets the Recurrence by the specified task identifier.
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        /// <returns></returns>
        public Recurrence GetByTaskId(string taskId)
        {
            Arguments.IsNotNullOrEmpty(taskId, nameof(taskId));

            string sql = $@"
{_selectAllSQL}
WHERE {nameof(Recurrence.TaskID)} = ?
";

            var query = DB.Query<Recurrence>(sql, taskId);

            // Returns null when the task has no recurrence; with several matches and no ORDER BY,
            // which row comes first is unspecified.
            return query.FirstOrDefault();
        }
        #endregion


    }
}
