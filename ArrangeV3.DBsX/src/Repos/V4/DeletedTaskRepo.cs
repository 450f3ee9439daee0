/*
 * Gives DeletedTask rows the shared ArrangeRepoBase operations, keyed by a string, with no
 * additions.
 */
using ArrangeV3.Models.Entities;
using SQLite;

namespace ArrangeV3.DBsX.Repos.V4
{
    public class DeletedTaskRepo : ArrangeRepoBase<DeletedTask, string>
    {
        #region [Constructors]
        public DeletedTaskRepo(SQLiteConnection db) : base(db)
        {
        }
        #endregion

    }
}
