/*
 * Keeps one shared SQLite connection to a database file in the user's personal folder, opened on
 * first read of Connection. Dispose closes it, and the next read opens a new one.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SQLite;

namespace ArrangeV3.DBsDroid
{
    public class SQLiteConnectionFactory
    {
        /// <summary>
        /// Lazy is thread-safe by default, so concurrent first reads of Instance still build only
        /// one factory.
        /// </summary>
        static Lazy<SQLiteConnectionFactory> _instance = new Lazy<SQLiteConnectionFactory>(() => { return new SQLiteConnectionFactory(); });
        public static SQLiteConnectionFactory Instance
        {
            get { return _instance.Value; }
        }

        private SQLiteConnection _connection;
        public SQLiteConnection Connection
        {
            // Synchronized locks this instance, so two threads that both see a null field cannot
            // each open a connection.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                if (_connection == null)
                {
                    var rootPath = System.Environment.GetFolderPath(
                       System.Environment.SpecialFolder.Personal);
                    var dbName = "Arrange.V3.db";
                    var dbPath = System.IO.Path.Combine(rootPath, dbName);

                    // FullMutex puts SQLite in serialized mode so this shared connection can be
                    // used from several threads. Create makes the file if it is absent.
                    _connection = new SQLiteConnection(
                        dbPath,
                        (SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex),
                        true);
                }
                return _connection;
            }
        }

        public void Dispose()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                // Clearing the field makes the next Connection read reopen the database instead of
                // returning the disposed connection.
                _connection = null;
            }
        }
    }
}
