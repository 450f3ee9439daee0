using System.Linq;
using Android.Testing;
using Arrange.LiveSDKProvider;
using Arrange.Services.Interfaces;
using Arrange.Tests.Cloud;
using ArrangeV3.Droid;
using CommonServiceLocator;
using Xunit;

namespace Arrange.Tests.App
{
	[Collection("Device")]
	public class HomeTests
	{
		private readonly DeviceFixture _device;

		public HomeTests(DeviceFixture device, CloudFixture cloud)
		{
			_device = device;
		}

		[Fact]
		public void EachEntryOpensItsScreenOrLink()
		{
			_device.StartAtHome();
			// Row 1 opens the matrix and row 3 opens settings; Back returns home between taps so
			// each row index refers to the home list.
			Phone.TapRow(1);
			Assert.IsType<MatrixActivity>(Phone.Current);
			Phone.Back();
			Phone.TapRow(3);
			Assert.IsType<SettingsActivity>(Phone.Current);
			Phone.Back();

			// The sync screen stops at its question on a metered network, before any sync.
			Phone.Metered = true;
			Phone.TapRow(4);
			// The metered question appears after the screen opens, so the test polls for both the
			// activity and its dialog instead of asserting at once.
			Phone.WaitFor(() => Phone.Current is SyncToOneDriveActivity && Phone.Dialog != null);
			Phone.Choose("No");
			Assert.IsType<HomeActivity>(Phone.Current);
			// The entry signed in to get its token; later tests start signed out.
			ServiceLocator.Current.GetInstance<GraphServiceProvider>().SignOut();

			// Rows 6 to 10 open links rather than screens, so home stays current and their intents
			// collect in tap order.
			foreach (var row in new[] { 6, 7, 8, 9, 10 })
			{
				Phone.TapRow(row);
			}
			Assert.Equal(new[]
			{
				"https://arrange.example", "https://bit.ly/argKnown", "market://details?id=com.example.arrange",
				"https://twitter.com/AppArrange", "https://bit.ly/argBlog2"
			}, Phone.StartedIntents.Select(i => i.Data.ToString()));
			Assert.All(Phone.StartedIntents, i => Assert.Equal("android.intent.action.VIEW", i.Action));
			Assert.IsType<HomeActivity>(Phone.Current);
		}

		[Fact]
		public void AsksForAReviewAboveFifteenTasksUntilAnswered()
		{
			_device.StartAtHome();
			var tasks = ServiceLocator.Current.GetInstance<ITaskServiceX>();
			// Fifteen tasks leave home silent; the sixteenth makes the next resume ask for a
			// review.
			for (int i = 0; i < 15; i++)
			{
				tasks.QuickAddTaskToRepo(tasks.CreateNewTask());
			}
			Reopen();
			Assert.Null(Phone.Dialog);

			tasks.QuickAddTaskToRepo(tasks.CreateNewTask());
			Reopen();
			Assert.Equal("Enjoying Arrange?", Phone.DialogTitle);
			Phone.Choose("Later");
			Assert.True(ServiceLocator.Current.GetInstance<IArrangeLocalSettingsService>().IsReviewed);
			Reopen();
			Assert.Null(Phone.Dialog);

			// OK opens the store and ends the asking as well.
			ServiceLocator.Current.GetInstance<IArrangeLocalSettingsService>().IsReviewed = false;
			Reopen();
			Phone.Choose("OK");
			// Single also confirms that choosing Later started no intent.
			Assert.Equal("market://details?id=com.example.arrange", Phone.StartedIntents.Single().Data.ToString());
			Reopen();
			Assert.Null(Phone.Dialog);
		}

		/// <summary>Leaves home for the matrix and comes back, so home resumes.</summary>
		private static void Reopen()
		{
			Phone.TapRow(1);
			Phone.Back();
			Assert.IsType<HomeActivity>(Phone.Current);
		}
	}
}
