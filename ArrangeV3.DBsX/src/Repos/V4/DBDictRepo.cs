/*
 * Gives DBDict rows the shared ArrangeRepoBase operations, keyed by an int primary key.
 */
using ArrangeV3.Models.Entities;
using SQLite;

namespace ArrangeV3.DBsX.Repos.V4
{
    public class DBDictRepo : ArrangeRepoBase<DBDict, int>
    {
        #region [Constructors]
        public DBDictRepo(SQLiteConnection db) : base(db)
        {
        }
        #endregion
    }
}
