/*
 * Checks the first-run privacy consent screen. A fresh install opens it instead of home, and its
 * button is enabled only while the accept box is ticked. Once consent is given, later launches go
 * straight home; backing out without consent closes the app, and the next launch asks again.
 */
using Android.Testing;
using ArrangeV3.Droid;
using Xunit;

namespace Arrange.Tests.App
{
	[Collection("Device")]
	public class StartTests
	{
		private readonly DeviceFixture _device;

		public StartTests(DeviceFixture device)
		{
			_device = device;
		}

		[Fact]
		public void FirstRunAsksForConsentOnceThenOpensHome()
		{
			_device.FreshInstall();
			Phone.Launch(typeof(HomeActivity).Assembly);
			Assert.IsType<PrivacySettingsActivity>(Phone.Current);

			// Kept so its Enabled state can be read after each tap on the checkbox.
			var ok = Phone.Find("privateSettingsButton");
			Assert.False(ok.Enabled);
			Phone.Tap("acceptPrivacyCheckBox");
			Assert.True(ok.Enabled);
			Phone.Tap("acceptPrivacyCheckBox");
			Assert.False(ok.Enabled);
			Phone.Tap("acceptPrivacyCheckBox");
			Phone.Tap("privateSettingsButton");
			Assert.IsType<HomeActivity>(Phone.Current);

			Phone.Reset();
			Phone.Launch(typeof(HomeActivity).Assembly);
			Assert.IsType<HomeActivity>(Phone.Current);
		}

		[Fact]
		public void BackOnTheConsentScreenClosesTheAppUntilConsentIsGiven()
		{
			_device.FreshInstall();
			Phone.Launch(typeof(HomeActivity).Assembly);
			Phone.Back();
			Assert.Empty(Phone.Activities);

			Phone.Launch(typeof(HomeActivity).Assembly);
			Assert.IsType<PrivacySettingsActivity>(Phone.Current);
		}
	}
}
