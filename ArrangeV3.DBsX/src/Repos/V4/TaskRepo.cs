using ArrangeV3.Models.Entities;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArrangeV3.DBsX.Repos.V4
{
    /// <summary>
    /// Tasks are keyed by a string ID and read from the Task table.
    /// </summary>
    public class TaskRepo : ArrangeRepoBase<ArrangeTask, string>
    {
        #region [Properties]
        private string _selectAllSQL = $@"
SELECT {nameof(ArrangeTask.ID)},
    {nameof(ArrangeTask.Details)},
    {nameof(ArrangeTask.CreateAt)},
    {nameof(ArrangeTask.StartAt)},
    {nameof(ArrangeTask.EndAt)},
    {nameof(ArrangeTask.TimeStamp)},
    {nameof(ArrangeTask.ETA)},
    {nameof(ArrangeTask.Title)},
    {nameof(ArrangeTask.IsImportant)},
    {nameof(ArrangeTask.IsUrgent)},
    {nameof(ArrangeTask.StatusId)},
    {nameof(ArrangeTask.CategoryName)},
    {nameof(ArrangeTask.Progress)},
    {nameof(ArrangeTask.ConcentrateElapsed)},
    {nameof(ArrangeTask.HealthKPI)}
FROM Task 
";
        #endregion

        #region [Constructors]
        public TaskRepo(SQLiteConnection db) : base(db)
        {
        }
        #endregion

        /// <summary>
        /// Selects all ArrangeTask by the specified category identifier.
        /// </summary>
        /// <param name="categoryId">The category identifier.</param>
        /// <returns></returns>
        public IEnumerable<ArrangeTask> SelectByCategory(string categoryId)
        {
            // A null or empty category means no filter, so every task is returned.
            if (string.IsNullOrEmpty(categoryId))
            {
                return this.Select();
            }
            else
            {
                string sql = $@"
{_selectAllSQL} 
WHERE {nameof(ArrangeTask.CategoryName)} = ?";

                return DB.Query<ArrangeTask>(sql, categoryId);
            }
        }

        /// <summary>
        /// Updates the ArrangeTasks CategoryName from and to specified value.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <returns></returns>
        /// <remarks>It is not the consideration of this method to insert missing Category in the Category table.</remarks>
        public int UpdateCategory(string from, string to, DateTime newTimeStamp)
        {
            // Moves every task in one category to another and stamps them all with the same
            // timestamp.
            string sql = $@"
UPDATE Task SET
    {nameof(ArrangeTask.CategoryName)} = ?,
    {nameof(ArrangeTask.TimeStamp)} = ?
WHERE
    {nameof(ArrangeTask.CategoryName)} = ?
";
            // Parameters follow the placeholder order: new category, timestamp, then old category.
            return this.DB.Execute(sql, to, newTimeStamp, from);
        }

        /// <summary>
        /// Counts ArrangeTask in the database.
        /// </summary>
        /// <returns></returns>
        public int Count(string whereClause = null)
        {
            // The where clause is appended as given; null gives a count of all tasks.
            string sql = $"SELECT COUNT({nameof(ArrangeTask.ID)}) FROM Task {whereClause}";

            return DB.ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Selects ArrangeTask by the specified predicate (where clause).
        /// </summary>
        /// <param name="whereClause">The where clause.</param>
        /// <returns></returns>
        public IEnumerable<ArrangeTask> SelectBy(string whereClause)
        {
            // The where clause is appended as given, and no parameters are bound.
            string sql = $"{_selectAllSQL} {whereClause}";

            return DB.Query<ArrangeTask>(sql);
        }
    }
}
