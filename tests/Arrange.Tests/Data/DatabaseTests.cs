/*
 * Checks that SQLiteConnectionFactory puts the database under HOME/Documents. It also checks that
 * DBInitializer.CreateDB builds every table and seeds fixed rows only once. HOME points at a new
 * temp folder for the test and is restored in finally, so later tests see the old value.
 */
using System;
using System.IO;
using System.Linq;
using ArrangeV3.DBsDroid;
using ArrangeV3.DBsX.Databases;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.Entities;
using SQLite;
using Xunit;

namespace Arrange.Tests.Data
{
    [Collection("Device")]
    public class DatabaseTests
    {
        [Fact]
        public void CreateDBMakesEveryTableAndSeedsOnce()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            string folder = Directory.CreateTempSubdirectory("arrange-db").FullName;
            // The database file lies inside Documents, and SQLite cannot create a file in a folder
            // that does not exist.
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", folder);
            var factory = new SQLiteConnectionFactory();
            try
            {
                SQLiteConnection db = factory.Connection;
                Assert.Equal(Path.Combine(folder, "Documents", "Arrange.V3.db"), db.DatabasePath);
                new DBInitializer(db).CreateDB();
                // A second CreateDB must not add seed rows again; the exact ID lists below would
                // gain repeats if it did.
                new DBInitializer(db).CreateDB();

                var tables = db.QueryScalars<string>("SELECT name FROM sqlite_master WHERE type = 'table'");
                // Ordinal ordering keeps the expected table list independent of culture.
                Assert.Equal(new[] { "Category", "ChecklistItem", "DBDict", "DeletedTask", "Hyperlink", "Recurrence", "Status", "Task", "TaskTag" }, tables.OrderBy(t => t, StringComparer.Ordinal));
                Assert.Equal(new[] { 1, 2, 4, 8, 16, 31 }, new StatusRepo(db).Select().Select(s => s.ID).OrderBy(i => i));
                Assert.Equal(new[] { 1, 2, 3, 4, 5 }, new DBDictRepo(db).Select().Where(d => d.Type == "HealthKPI").Select(d => d.Key).OrderBy(i => i));
                Assert.Equal(new[] { "All", "Life", "Work" }, new CategoryRepo(db).Select().Select(c => c.ID).OrderBy(i => i, StringComparer.Ordinal));
            }
            finally
            {
                factory.Dispose();
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }
    }
}
