/*
 * Declares only contracts for data access: a generic CRUD repository per table, its hyperlink,
 * recurrence and task-tag variants, a transaction runner and a database initializer.
 */
using ArrangeV3.Models.Entities;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ArrangeV3.DBsX.Interfaces
{
    /// <summary>
    /// CRUD over one table, keyed by TPrimaryKey.
    /// </summary>
    public interface IArrangeRepo<TModel, TPrimaryKey> where TModel : class, new()
    {
        bool Insert(TModel model);
        /// <summary>
        /// runInTransaction defaults to true, so a batch insert asks for one transaction unless the
        /// caller passes false.
        /// </summary>
        bool Insert(IEnumerable<TModel> list, bool runInTransaction = true);
        IEnumerable<TModel> Select();
        TModel Select(TPrimaryKey id);
        IEnumerable<TModel> Select(Expression<Func<TModel, bool>> predicate);
        bool Update(TModel model);
        bool DeleteByPK(TPrimaryKey id);
        bool DeleteByEntity(TModel entity);
        bool DeleteAll();
    }

    public interface ITransactionRunner
    {
        bool RunInTransaction(Action action);
    }

    public interface IDBInitializer
    {
        void CreateDB();
    }

    public interface IHyperlinkRepo : IArrangeRepo<ArrangeHyperlink, string>
    {
        bool DeleteBy(string taskId);
    }

    public interface IRecurrenceRepo : IArrangeRepo<Recurrence, string>
    {
        Recurrence GetByTaskId(string taskId);
    }

    /// <summary>
    /// TaskTag is its own primary-key type here, so Select(id) and DeleteByPK take a whole TaskTag
    /// rather than a string.
    /// </summary>
    public interface ITaskTagRepoExt : IArrangeRepo<TaskTag, TaskTag>
    {
        IEnumerable<TaskTag> SelectByTag(IEnumerable<string> tags);
        IEnumerable<TaskTag> SelectByTask(string taskId);
    }
}
