using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.ConstInfo;
using ArrangeV3.ServicesX.Core;
using CommonServiceLocator;
using Microsoft.Identity.Client;
using Newtonsoft.Json;

namespace ArrangeV3.Droid
{
	/// <summary>
	/// The base of every activity: it starts the services, makes itself the current context, shows
	/// the sub page toolbar and starts the sync screen with a token.
	/// </summary>
	public abstract class ArrangeAppCompatActivityBase : AppCompatActivity
	{
		protected ArrangeAppCompatActivityBase()
		{
			// Subclasses resolve services in their constructors, so the locator starts first.
			var locator = DroidServiceLocator.Instance.Value;
		}

		/// <summary>
		/// Hosts the sign-in UI.
		/// </summary>
		public UIParent AuthUiParent
		{
			get { return new UIParent(this); }
		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			ServiceLocator.Current.GetInstance<ICurrentContextHolder>().SwitchContext(this);
			base.OnCreate(savedInstanceState);
		}

		protected override void OnResume()
		{
			ServiceLocator.Current.GetInstance<ICurrentContextHolder>().SwitchContext(this);
			base.OnResume();
		}

		/// <summary>
		/// Shows the toolbar of a sub page with the Up button.
		/// </summary>
		protected void ShowSubpageToolbar()
		{
			SetSupportActionBar(FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.SetDisplayShowHomeEnabled(true);
		}

		/// <summary>
		/// Asks to turn the sync feature on when it is off, then gets a token and starts the sync
		/// screen; its result comes back to OnActivityResult with the request code.
		/// </summary>
		public Task InvokeSyncToOneDriveAsync(int requestCode)
		{
			return ServiceLocator.Current.GetInstance<IFeatureSwitchService>().RequestTurnOnFeatureByActionAsync(FeatureIDs.SyncToOneDrive,
				async () =>
				{
					var token = await ServiceLocator.Current.GetInstance<IAuthenticationService>().GetAccessTokenAsync(AuthUiParent);
					var intent = new Intent(this, typeof(SyncToOneDriveActivity));
					intent.PutExtra("ACCESS_TOKEN", JsonConvert.SerializeObject(token));
					StartActivityForResult(intent, requestCode);
				}, null, true);
		}
	}
}
