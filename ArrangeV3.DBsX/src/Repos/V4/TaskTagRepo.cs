/*
 * Stores task tags under a composite key made of TaskId and Tag. The key is passed as a TaskTag
 * instance, so key-based select, update and delete are overridden with explicit SQL matching both
 * columns. ValidatePrimaryKeys checks both key parts before any of these statements run. The
 * ITaskTagRepoExt queries filter by a set of tags or by one task.
 */
using ArrangeV3.DBsX.Interfaces;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using SQLite;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ArrangeV3.DBsX.Repos.V4
{
    public class TaskTagRepo : ArrangeRepoBase<TaskTag, TaskTag>, ITaskTagRepoExt
    {
        #region [Properties]
        private string _selectAllSQL = $@"SELECT {nameof(TaskTag.TaskId)}, {nameof(TaskTag.Tag)}, {nameof(TaskTag.IsDeleted)}, {nameof(TaskTag.TimeStamp)} FROM {nameof(TaskTag)} ";
        #endregion

        #region [Constructor]
        public TaskTagRepo(SQLiteConnection db) : base(db)
        {
        }
        #endregion

        #region [Public Methods]
        /// <summary>
        /// Selects the record with the specified primary keys (TaskId, Tag).
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">id</exception>
        public override TaskTag Select(TaskTag id)
        {
            // Both key parts are checked before the query is built.
            ValidatePrimaryKeys(id);

            string sql = $"{_selectAllSQL} WHERE ({nameof(TaskTag.TaskId)} = ?) AND ({nameof(TaskTag.Tag)} = ?)";

            // FirstOrDefault returns null when no row has this TaskId and Tag pair.
            return DB.Query<TaskTag>(sql, id.TaskId, id.Tag).FirstOrDefault();
        }

        /// <summary>
        /// Updates the specified TaskTag record.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">model</exception>
        public override bool Update(TaskTag model)
        {
            ValidatePrimaryKeys(model);

            string sql = $@"
Update {nameof(TaskTag)} SET
    {nameof(TaskTag.IsDeleted)} = ?,
    {nameof(TaskTag.TimeStamp)} = ?
WHERE
    {nameof(TaskTag.TaskId)} = ? AND
    {nameof(TaskTag.Tag)} = ?
";
            // Only IsDeleted and TimeStamp change. Returns true only if exactly one row matched; a
            // missing row returns false, and no row is inserted.
            return DB.Execute(sql, model.IsDeleted, model.TimeStamp, model.TaskId, model.Tag) == 1;
        }

        /// <summary>
        /// Deletes the by pk.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public override bool DeleteByPK(TaskTag id)
        {
            ValidatePrimaryKeys(id);

            string sql = $@"
DELETE FROM {nameof(TaskTag)}
WHERE {nameof(TaskTag.TaskId)} = ? AND {nameof(TaskTag.Tag)} = ?
";
            // True only when exactly one row was removed; deleting a pair that isn't there returns
            // false.
            return DB.Execute(sql, id.TaskId, id.Tag) == 1;
        }



        #endregion

        #region [Private Methods]
        private void ValidatePrimaryKeys(TaskTag objectAsPK)
        {
            Arguments.IsNotNullOrEmpty(objectAsPK?.TaskId, nameof(objectAsPK.TaskId));
            Arguments.IsNotNullOrEmpty(objectAsPK?.Tag, nameof(objectAsPK.Tag));
        }
        #endregion


        #region [ITaskTagRepo]
        /// <summary>
        /// Selects TaskTag instances by the specified tags.
        /// </summary>
        /// <param name="tags">The tags.</param>
        /// <returns></returns>
        public IEnumerable<TaskTag> SelectByTag(IEnumerable<string> tags)
        {
            // A null or empty tag list returns an empty sequence without querying. Note that
            // Count() and the later ToArray() each enumerate tags.
            if (tags == null || tags.Count() == 0)
            {
                return Enumerable.Empty<TaskTag>();
            }

            // WHERE 1=2 is always false, so every tag can append the same OR term. For tags "a"
            // and "b", the query ends "WHERE 1=2  OR ( Tag = ? ) OR ( Tag = ? )" with "a" and "b"
            // bound.
            string sql = $"{_selectAllSQL} WHERE 1=2 ";
            StringBuilder whereClauses = new StringBuilder();
            foreach (var tag in tags)
            {
                whereClauses.AppendFormat(CultureInfo.InvariantCulture, " OR ( {0} = ? )",
                    nameof(TaskTag.Tag)
                    );
            }
            sql += whereClauses.ToString();

            // One placeholder is written per tag, so the parameter array matches the placeholders
            // in count and order.
            return DB.Query<TaskTag>(sql, tags.ToArray());

        }


        /// <summary>
        /// Selects TaskTag by the specified task identifier.
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        /// <returns></returns>
        public IEnumerable<TaskTag> SelectByTask(string taskId)
        {
            // taskId is not checked here; a null binds as NULL, and "= NULL" matches no rows in
            // SQL.
            string sql = $"{_selectAllSQL} WHERE {nameof(TaskTag.TaskId)} = ?";

            return DB.Query<TaskTag>(sql, taskId);
        }
        #endregion
    }
}
