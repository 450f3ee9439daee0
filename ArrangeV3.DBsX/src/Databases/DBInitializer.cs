/*
 * Builds the schema and default data on the injected SQLite connection in a single transaction:
 * nine entity tables are created, then Status, DBDict and Category are seeded. Seeding uses the V4
 * repos built on that same connection, so their writes join the surrounding transaction. CreateDB
 * can be called on every start, since CreateTable keeps existing tables and each seed block only
 * runs when its table is empty. UpdateDB does nothing.
 */
using ArrangeV3.DBsX.Interfaces;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArrangeV3.DBsX.Databases
{
    public class DBInitializer : IDBInitializer
    {
        #region [Constructor]
        private readonly SQLiteConnection _dbConnection;
        public DBInitializer(SQLiteConnection dbConnection)
        {
            _dbConnection = Arguments.IsNotNull(dbConnection, nameof(dbConnection));
        }
        #endregion


        /// <summary>
        /// Creates the database.
        /// </summary>
        public void CreateDB()
        {
            SQLiteConnection db = _dbConnection;
            // sqlite-net rolls the transaction back and rethrows if the action throws, so a
            // failure leaves no half-built schema or partial seed data.
            db.RunInTransaction(() =>
            {
                // Create Table
                db.CreateTable<DeletedTask>();
                db.CreateTable<Status>();
                db.CreateTable<Category>();
                db.CreateTable<ArrangeTask>();
                db.CreateTable<ChecklistItem>();
                db.CreateTable<TaskTag>();
                db.CreateTable<ArrangeHyperlink>();
                db.CreateTable<Recurrence>();
                db.CreateTable<DBDict>();

                // Initial data
                StatusRepo statusRepo = new StatusRepo(db);
                // Seeding happens only when the table has no rows at all; if some rows already
                // exist, missing defaults are not added back.
                if (!statusRepo.Select().Any())
                {
                    // IDs come from the TaskItemStatus enum, so stored StatusId values map
                    // straight back to enum members, including the All entry.
                    statusRepo.Insert(new List<Status>()
                    {
                        new Status() {ID=(int)TaskItemStatus.InProgress, StatusName="InProgress"},
                        new Status() {ID=(int)TaskItemStatus.New, StatusName="New"},
                        new Status() {ID=(int)TaskItemStatus.Finished, StatusName="Finished"},
                        new Status() {ID=(int)TaskItemStatus.Blocked, StatusName="Blocked"},
                        new Status() {ID=(int)TaskItemStatus.Cancelled, StatusName="Cancelled"},
                        new Status() {ID=(int)TaskItemStatus.All, StatusName="All"}
                    });
                }

                DBDictRepo dbdictRepo = new DBDictRepo(db);
                // Five HealthKPI rows are seeded, keyed 1 to 5, each with its Value set to the
                // same number as text.
                if (!dbdictRepo.Select().Any())
                {
                    dbdictRepo.Insert(new List<DBDict>()
                    {
                        new DBDict() {Key=1, Value="1", Type="HealthKPI", Remark="On track"},
                        new DBDict() {Key=2, Value="2", Type="HealthKPI", Remark="On track, minor changes"},
                        new DBDict() {Key=3, Value="3", Type="HealthKPI", Remark="Address (Meeting needed)"},
                        new DBDict() {Key=4, Value="4", Type="HealthKPI", Remark="Failing"},
                        new DBDict() {Key=5, Value="5", Type="HealthKPI", Remark="Failed"},
                    });
                }

                // Initial data
                CategoryRepo categoryRepo = new CategoryRepo(_dbConnection);
                if (!categoryRepo.Select().Any())
                {
                    // DateTime.Now is read once, so all three seed categories get the same local
                    // Timestamp.
                    DateTime now = DateTime.Now;
                    // Passing false makes InsertAll insert row by row without opening its own
                    // transaction, so these rows commit or roll back with the outer one.
                    categoryRepo.Insert(new List<Category>()
                    {
                        new Category{ID="All",IsDeleted=false, Timestamp=now, ColorARGBString="#FFC0C0C0"},
                        new Category{ID="Life",IsDeleted=false, Timestamp=now, ColorARGBString="#FF008000"},
                        new Category{ID="Work",IsDeleted=false, Timestamp=now, ColorARGBString="#FF0000FF"},
                    }, false);
                }
            });
        }

        /// <summary>
        /// Updates the database.
        /// </summary>
        [Obsolete("This should not be used as CreateTable in CreateDB will update the table accordingly.")]
        public void UpdateDB()
        {
        }
    }
}
