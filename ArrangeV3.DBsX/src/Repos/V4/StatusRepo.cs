/*
 * Gives Status rows the shared ArrangeRepoBase operations, keyed by int IDs matching
 * TaskItemStatus values.
 */
using ArrangeV3.Models.Entities;
using SQLite;

namespace ArrangeV3.DBsX.Repos.V4
{
    public class StatusRepo : ArrangeRepoBase<Status, int>
    {
        #region [Constructors]
        public StatusRepo(SQLiteConnection db) : base(db)
        {
        }
        #endregion
    }
}
