/*
 * Gives Category rows the shared ArrangeRepoBase operations, keyed by a string ID.
 */
using ArrangeV3.Models.Entities;
using SQLite;

namespace ArrangeV3.DBsX.Repos.V4
{
    public class CategoryRepo : ArrangeRepoBase<Category, string>
    {
        #region [Constructors]
        public CategoryRepo(SQLiteConnection db) : base(db)
        {
        }
        #endregion

    }
}
