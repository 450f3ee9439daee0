/*
 * Checks the IArrangeUtilitiesX service resolved from the locator. InvokeUrlAsync must start an
 * Android view intent that carries the URL. IsInternetGood must follow the phone's connection
 * flag.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Testing;
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using CommonServiceLocator;
using Xunit;

namespace Arrange.Tests.Droid
{
    /// <summary>
    /// The ArrangeV3.Droid.Services services as DroidServiceLocator registers them, on the stand-in phone.
    /// </summary>
    [Collection("Device")]
    public class DroidServiceTests
    {
        private readonly DeviceFixture _device;

        public DroidServiceTests(DeviceFixture device)
        {
            _device = device;
        }

        private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

        [Fact]
        public async Task UtilitiesInvokeUrlStartsAViewIntentInternetFollowsTheNetwork()
        {
            _device.FreshInstall();
            var utilities = Get<IArrangeUtilitiesX>();
            Assert.True(await utilities.InvokeUrlAsync("https://example.com/help"));
            // The last started intent is the one InvokeUrlAsync raised, and its Data holds the URL
            // unchanged.
            var intent = Phone.StartedIntents.Last();
            Assert.Equal(Intent.ActionView, intent.Action);
            Assert.Equal("https://example.com/help", intent.Data.ToString());

            Assert.True(utilities.IsInternetGood());
            // Clearing Phone.Connected after the fresh install makes the next check see no
            // network.
            Phone.Connected = false;
            Assert.False(utilities.IsInternetGood());
        }
    }
}
