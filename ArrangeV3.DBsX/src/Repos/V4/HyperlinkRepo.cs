using ArrangeV3.DBsX.Interfaces;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using SQLite;

namespace ArrangeV3.DBsX.Repos.V4
{
    /// <summary>
    /// Hyperlinks are keyed by a string ID and linked to a task through TaskID.
    /// </summary>
    public class HyperlinkRepo : ArrangeRepoBase<ArrangeHyperlink, string>, IHyperlinkRepo
    {
        #region [Constructors]
        public HyperlinkRepo(SQLiteConnection db) : base(db)
        {


        }
        #endregion

        #region [IHyperlinkRepo]

        /// <summary>
        /// Deletes the hyperlinks of a Task by the specified task identifier.
        /// </summary>
        /// <param name="taskId">The task identifier.</param>
        /// <returns></returns>
        public bool DeleteBy(string taskId)
        {
            // Rejects null or empty IDs before any SQL runs.
            Arguments.IsNotNullOrEmpty(taskId, nameof(taskId));

            string sql = $"DELETE FROM Hyperlink WHERE {nameof(ArrangeHyperlink.TaskId)} = ?";

            // True for any non-negative count, including when the task had no links.
            return DB.Execute(sql, taskId) >= 0;
        }

        #endregion
    }
}
