using System;
using System.IO;
using Android.Testing;
using ArrangeV3.DBsX.Databases;
using ArrangeV3.Droid;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.Entities;
using ArrangeV3.ServicesX.Core;
using Arrange.Tests.Cloud;
using CommonServiceLocator;
using SQLite;
using Xunit;

namespace Arrange.Tests.App
{
	/// <summary>
	/// Every test that touches process-wide state (HOME, ARRANGE_CLOUD_URL, the service locator, the
	/// sign-in stand-in, the stand-in phone) runs in this one collection, one at a time.
	/// </summary>
	[CollectionDefinition("Device", DisableParallelization = true)]
	public class DeviceCollection : ICollectionFixture<CloudFixture>, ICollectionFixture<DeviceFixture>
	{
	}

	/// <summary>
	/// The phone's home folder: the app's database (in its personal folder) and its shared preferences.
	/// </summary>
	public sealed class DeviceFixture : IDisposable
	{
		public string Home { get; }

		public DeviceFixture()
		{
			Home = Path.Combine(Path.GetTempPath(), "arrange-phone-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(Home, "Documents"));
			Environment.SetEnvironmentVariable("HOME", Home);
		}

		/// <summary>
		/// A freshly installed app: no activities, records, settings or data; the seeded database.
		/// </summary>
		public void FreshInstall()
		{
			Phone.Reset();
			var prefs = Path.Combine(Home, ".android-standin");
			if (Directory.Exists(prefs))
			{
				Directory.Delete(prefs, true);
			}
			var locator = DroidServiceLocator.Instance.Value;
			var db = ServiceLocator.Current.GetInstance<SQLiteConnection>();
			db.DeleteAll<ArrangeTask>();
			db.DeleteAll<ChecklistItem>();
			db.DeleteAll<TaskTag>();
			db.DeleteAll<ArrangeHyperlink>();
			db.DeleteAll<Recurrence>();
			db.DeleteAll<DeletedTask>();
			db.DeleteAll<Category>();
			new DBInitializer(db).CreateDB();
			ServiceLocator.Current.GetInstance<ICurrentContextHolder>().SwitchContext(Phone.App);
		}

		/// <summary>
		/// A fresh install that has been opened once and given consent: the home screen shows.
		/// </summary>
		public void StartAtHome()
		{
			FreshInstall();
			Phone.Launch(typeof(HomeActivity).Assembly);
			Phone.Tap("acceptPrivacyCheckBox");
			Phone.Tap("privateSettingsButton");
			Assert.IsType<HomeActivity>(Phone.Current);
		}

		public void Dispose()
		{
			Phone.Reset();
		}
	}
}
