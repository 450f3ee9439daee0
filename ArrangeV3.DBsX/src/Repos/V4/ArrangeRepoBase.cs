using ArrangeV3.DBsX.Interfaces;
using ArrangeV3.UtilitiesX;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ArrangeV3.DBsX.Repos.V4
{
    /// <summary>
    /// Shared CRUD over one SQLite-net table; TPrimaryKey must match the type of the model's
    /// primary key column.
    /// </summary>
    public abstract class ArrangeRepoBase<TModel, TPrimaryKey> : IArrangeRepo<TModel, TPrimaryKey>, ITransactionRunner
        where TModel : class, new()
    {

        #region [Properties]
        protected SQLiteConnection DB { get; private set; }
        #endregion

        #region [Constructors]
        public ArrangeRepoBase(SQLiteConnection db)
        {
            DB = Arguments.IsNotNull(db, nameof(db));
        }
        #endregion

        #region [Public Methods]
        /// <summary>
        /// Inserts the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        public bool Insert(TModel model)
        {
            // True only when exactly one row was written.
            return DB.Insert(model) == 1;
        }

        /// <summary>
        /// Inserts the specified list.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        public bool Insert(IEnumerable<TModel> list, bool runInTransaction = true)
        {
            // Any non-negative row count counts as success, including zero rows for an empty list.
            return DB.InsertAll(list, runInTransaction) >= 0;
        }

        /// <summary>
        /// Selects all instances of TModel.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TModel> Select()
        {
            // Returns a lazy table query; rows are read when it is enumerated.
            return DB.Table<TModel>();
        }

        /// <summary>
        /// Selects a TModel instance by the specified primary key.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public virtual TModel Select(TPrimaryKey id)
        {
            try
            {
                return DB.Get<TModel>(id);
            }
            catch (InvalidOperationException){
                // A missing key surfaces as InvalidOperationException here and is turned into null
                // instead.
                return null; // .Net Portable only capable of throwing InvalidOperationException 
            }
        }

        /// <summary>
        /// Selects instances of TModel matching the where clause. 
        /// </summary>
        /// <param name="predicate">The predicate (where clause).</param>
        /// <returns></returns>
        public IEnumerable<TModel> Select(Expression<Func<TModel, bool>> predicate)
        {
            return DB.Table<TModel>().Where(predicate);
        }

        /// <summary>
        /// Updates the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        public virtual bool Update(TModel model)
        {
            // Returns false when no row matches the model's primary key.
            return DB.Update(model) == 1;
        }

        /// <summary>
        /// Deletes the by PK.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public virtual bool DeleteByPK(TPrimaryKey id)
        {
            return DB.Delete<TModel>(id) == 1;
        }

        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public bool DeleteByEntity(TModel entity)
        {
            return DB.Delete(entity) == 1;
        }

        /// <summary>
        /// Deletes all instances of TModel
        /// </summary>
        /// <returns></returns>
        public bool DeleteAll()
        {
            // Any non-negative count is success, so an already empty table still returns true.
            return DB.DeleteAll<TModel>() >= 0;
        }

        /// <summary>
        /// Runs the action in a transaction.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public bool RunInTransaction(Action action)
        {
            // Every exception from the action is swallowed and reported only as false.
            try
            {
                DB.RunInTransaction(action);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

    }
}
