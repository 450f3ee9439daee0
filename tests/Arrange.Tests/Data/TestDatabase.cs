using System;
using System.IO;
using ArrangeV3.DBsX.Databases;
using SQLite;

namespace Arrange.Tests.Data
{
	/// <summary>
	/// A fresh database file, created the way the app creates it, removed on dispose.
	/// </summary>
	public sealed class TestDatabase : IDisposable
	{
		public SQLiteConnection Connection { get; }

		public TestDatabase()
		{
			string path = Path.Combine(Path.GetTempPath(), "arrange-test-" + Guid.NewGuid().ToString("N") + ".db");
			Connection = new SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex, true);
			new DBInitializer(Connection).CreateDB();
		}

		public void Dispose()
		{
			string path = Connection.DatabasePath;
			Connection.Dispose();
			File.Delete(path);
		}
	}
}
