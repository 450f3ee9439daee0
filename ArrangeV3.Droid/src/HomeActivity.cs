/*
 * Serves as the launcher screen. OnCreate resolves services from the service locator, refreshes
 * alarms on a background task and builds a grouped button list. Each button's click handler is
 * stored in the adapter and looked up again when a row is tapped. On every resume, the activity
 * first sends the user to PrivacySettingsActivity until that run has been recorded. Otherwise it
 * may show a review prompt, which is dismissed on pause. Back presses may sync first, skip the
 * sync, or ask the user, depending on a feature switch and a saved option.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Arrange.LiveSDKProvider;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Adapters;
using ArrangeV3.Droid.DialogFragments;
using ArrangeV3.Droid.Services;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.Models;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Threading.Tasks;

namespace ArrangeV3.Droid
{
	[Activity(Label = "Arrange", MainLauncher = true, Icon = "@mipmap/ic_launcher")]
	public class HomeActivity : ArrangeAppCompatActivityBase
	{
		public static readonly string TAG = $"X:{nameof(HomeActivity)}";

		HomeButtonListAdapter _homeButtonListAdapter;
		IArrangeLocalSettingsService _localSettings;
		ArrangeV3.Droid.Services.Interfaces.IArrangeSettingsServiceExt _extSettings;
		IArrangeUtilitiesX _utilities;
		IFeatureSwitchService _featureSwitchService;
		ArrangeV3.Droid.Services.Interfaces.IMessageService _messageService;
		IReviewService _reviewService;

		/// <summary>
		/// OnActivityResult has cases for PRIVACY_SETTINGS and SYNC_TO_ONEDRIVE_EXIT only, so a
		/// result arriving with SYNC_TO_ONEDRIVE is ignored here.
		/// </summary>
		const int SYNC_TO_ONEDRIVE = 1;
		const int PRIVACY_SETTINGS = 2;
		const int SYNC_TO_ONEDRIVE_EXIT = 3;

		/// <summary>
		/// Stays null until a review prompt is shown, and then keeps the last instance so that
		/// OnPause can dismiss it.
		/// </summary>
		Android.Support.V4.App.DialogFragment _requestReviewDialog;

		ListView _homeButtonListView;
		Android.Support.V7.Widget.Toolbar _toolbar;

		/// <summary>
		/// Must run before InitializeHomeButtonList, which attaches the adapter to the
		/// _homeButtonListView found here.
		/// </summary>
		void InitializeComponents()
		{

			SetContentView(Resource.Layout.activity_home);

			_homeButtonListView = FindViewById<ListView>(Resource.Id.homeButtonListView);
			_toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.tool_bar);

			SetSupportActionBar(_toolbar);
			// SupportActionBar is only available after SetSupportActionBar, so the title is set
			// afterwards.
			SupportActionBar.Title = "Arrange";
		}
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// Resolved before OnResume runs, which reads _featureSwitchService and _reviewService.
			_featureSwitchService = ServiceLocator.Current.GetInstance<IFeatureSwitchService>();
			_utilities = ServiceLocator.Current.GetInstance<IArrangeUtilitiesX>();
			_reviewService = ServiceLocator.Current.GetInstance<IReviewService>();
			_localSettings = ServiceLocator.Current.GetInstance<IArrangeLocalSettingsService>();
			_messageService = ServiceLocator.Current.GetInstance<ArrangeV3.Droid.Services.Interfaces.IMessageService>();
			_extSettings = ServiceLocator.Current.GetInstance<ArrangeV3.Droid.Services.Interfaces.IArrangeSettingsServiceExt>();

			// Runs on the thread pool so alarm refresh does not hold up the UI setup; OnCreate
			// does not wait for it.
			Task.Run(() => ServiceLocator.Current.GetInstance<ArrangeV3.Droid.Services.Interfaces.IAlarmManageService>()
				.RefreshAlarms(this, typeof(Listeners.AlarmListener)));

			InitializeComponents();

			InitializeHomeButtonList();
		}

		protected override void OnResume()
		{
			base.OnResume();

			// On the first run, OnActivityResult records the run before this activity resumes.
			// Until PrivacySettingsActivity returns Ok, every resume opens it again.
			if (!_featureSwitchService.IsFeatureSettingsRun())
			{
				Log.Debug(TAG, "Start Feature Switch Activity");
				var intent = new Intent(this, typeof(PrivacySettingsActivity));
				StartActivityForResult(intent, PRIVACY_SETTINGS);
			}
			else if (_reviewService.IsAskingForReview())
			{
				// The first callback launches the review and the second marks the app as reviewed
				// in local settings.
				_requestReviewDialog = RequestReviewDialogFragment.NewInstance(
		async () => await _reviewService.LaunchReviewAsync(),
		() => _localSettings.IsReviewed = true);
				_requestReviewDialog.Show(SupportFragmentManager, RequestReviewDialogFragment.TAG);
			}
		}
		protected override void OnPause()
		{
			base.OnPause();
			// Null-conditional because the dialog exists only after a review prompt has been
			// shown.
			_requestReviewDialog?.Dismiss();
		}


		/// <summary>
		/// The call order sets the display order: each header is followed by the items added after
		/// it. Each item carries its resource id, texts and click handler.
		/// </summary>
		void InitializeHomeButtonList()
		{
			_homeButtonListAdapter = new HomeButtonListAdapter(this);

			_homeButtonListAdapter.AddHeader(Resource.String.home_list_action_group_txt);

			// Navigate to Matrix
			_homeButtonListAdapter.AddItem(new HomeButtonItem(
				Resource.Id.home_list_matrix_layout,
				Resource.Drawable.ic_exchange,
				GetString(Resource.String.home_button_act_navigate_to_matrix_txt),
				GetString(Resource.String.home_button_act_navigate_to_matrix_rmk),
				OnNavigateToMatrix_Clicked
			));

			_homeButtonListAdapter.AddHeader(Resource.String.home_list_extra_setting_header_txt);
			_homeButtonListAdapter.AddItem(new HomeButtonItem(
				Resource.Id.home_list_settings_layout,
				Resource.Drawable.ic_settings,
				GetString(Resource.String.home_button_act_settings_txt),
				GetString(Resource.String.home_button_act_settings_rmk),
				OnSettings_Clicked
			));

			_homeButtonListAdapter.AddItem(new HomeButtonItem(
				Resource.Id.home_list_sync_to_live_layout,
				Resource.Drawable.ic_cloud,
				GetString(Resource.String.home_button_act_sync_to_live_txt),
				GetString(Resource.String.home_button_act_sync_to_live_rmk),
				OnSyncToLive_Clicked));

			_homeButtonListAdapter.AddHeader(Resource.String.home_list_useful_links_txt);

			// Arrange Website
			_homeButtonListAdapter.AddItem(new HomeButtonItem(
				Resource.Id.home_list_home_page_layout,
				Resource.Drawable.ic_earth,
				GetString(Resource.String.home_button_act_home_page_txt),
				GetString(Resource.String.home_button_act_home_page_rmk),
				OnHomePage_Clicked));

			_homeButtonListAdapter.AddItem(new HomeButtonItem(
				Resource.Id.home_list_known_issue_layout,
				Resource.Drawable.ic_flag_red_25,
				GetString(Resource.String.home_button_act_known_issue_txt),
				GetString(Resource.String.home_button_act_known_issue_rmk),
				OnKnownIssue_Clicked));

			_homeButtonListAdapter.AddItem(new HomeButtonItem(
				Resource.Id.home_list_donation_layout,
				Resource.Drawable.ic_star,
				GetString(Resource.String.home_button_act_donation_txt),
				GetString(Resource.String.home_button_act_donation_rmk),
				(s, e) =>
				{
					// Opens the link through _utilities, not through an ActionView intent like the
					// other link handlers; the returned task is not awaited.
					_utilities.InvokeUrlAsync("market://details?id=com.example.arrange");
				}));

			// Twitter
			_homeButtonListAdapter.AddItem(new HomeButtonItem(
				Resource.Id.home_list_twittr_layout,
				Resource.Drawable.ic_twitter,
				GetString(Resource.String.home_button_act_twittr_txt),
				GetString(Resource.String.home_button_act_twittr_rmk),
				OnTwitter_Clicked));

			_homeButtonListAdapter.AddItem(new HomeButtonItem(
				Resource.Id.home_list_blog_layout,
				Resource.Drawable.ic_blog,
				GetString(Resource.String.home_button_act_blog_txt),
				GetString(Resource.String.home_button_act_blog_rmk),
				(s, e) =>
				{
					_utilities.InvokeUrlAsync("https://bit.ly/argBlog2");
				}));

			_homeButtonListView.Adapter = _homeButtonListAdapter;
			// Each row tap goes through OnHomeButtonList_ItemClicked, which finds the handler
			// given to the matching HomeButtonItem.
			_homeButtonListView.ItemClick += OnHomeButtonList_ItemClicked;
		}
		void OnSettings_Clicked(object sender, EventArgs e)
		{
			var intent = new Intent(this, typeof(SettingsActivity));
			StartActivity(intent);
		}

		void OnSyncToLive_Clicked(object sender, EventArgs e)
		{
			// Uses SYNC_TO_ONEDRIVE, so, unlike a sync on exit, nothing follows in
			// OnActivityResult.
			InvokeSyncToOneDriveAsync(SYNC_TO_ONEDRIVE);
		}

		void OnHomeButtonList_ItemClicked(object sender, AdapterView.ItemClickEventArgs e)
		{
			// When the adapter returns no handler for the row id, the tap does nothing.
			_homeButtonListAdapter.GetOnClickHandler(e.Id)?.Invoke(sender, e);
		}

		void OnTwitter_Clicked(object sender, EventArgs e)
		{
			var uri = Android.Net.Uri.Parse("https://twitter.com/AppArrange");
			var intent = new Intent(Intent.ActionView, uri);
			StartActivity(intent);
		}

		void OnHomePage_Clicked(object sender, EventArgs e)
		{
			var uri = Android.Net.Uri.Parse("https://arrange.example");
			var intent = new Intent(Intent.ActionView, uri);
			StartActivity(intent);
		}

		void OnKnownIssue_Clicked(object sender, EventArgs e)
		{
			var uri = Android.Net.Uri.Parse("https://bit.ly/argKnown");
			var intent = new Intent(Intent.ActionView, uri);
			StartActivity(intent);
		}

		void OnNavigateToMatrix_Clicked(object sender, EventArgs e)
		{
			Log.Debug("Navigate", "Navigate to Matrix is invoked.");
			var intent = new Intent(this, typeof(MatrixActivity));
			StartActivity(intent);
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			switch (requestCode)
			{
				// Canceled (the user pressed back on the privacy screen) closes this activity, so
				// the app can't be used without accepting. Ok records the run. Any other result
				// code leaves the run unrecorded, so the privacy screen comes back on the next
				// resume.
				case PRIVACY_SETTINGS:
					if (resultCode == Result.Canceled)
					{
						Finish();
					}
					else if (resultCode == Result.Ok)
					{
						_featureSwitchService.RecordFeatureSettingsRun();
					}

					break;
				case SYNC_TO_ONEDRIVE_EXIT:
					if (resultCode == Result.Ok)
						MoveTaskToBack(true);
					break;
			}
		}

		public override async void OnBackPressed()
		{
			Log.Debug(TAG, "Back button is clicked.");
			Log.Debug(TAG, $"Is Task Root: {IsTaskRoot}.");

			// With the sync feature off, back behaves normally.
			if (_featureSwitchService.IsFeatureEnabled(Models.ConstInfo.FeatureIDs.SyncToOneDrive, true))
			{
				// The option is saved as an int. Any value other than Always, Never or Prompt matches no
				// case, and then back does nothing.
				switch ((Droid.Services.Implementations.SyncOnExitOptions)_extSettings.SyncOnExitOption)
				{
					case Droid.Services.Implementations.SyncOnExitOptions.Always:
						await InvokeSyncToOneDriveAsync(SYNC_TO_ONEDRIVE_EXIT);
						break;
					case Droid.Services.Implementations.SyncOnExitOptions.Never:
						base.OnBackPressed();
						break;
					case Droid.Services.Implementations.SyncOnExitOptions.Prompt:
						// The dialog shows this inflated view, and both callbacks read its
						// checkbox when the user answers. Checked with Yes saves Always, and
						// checked with No saves Never, so the prompt is not shown again.
						var customContent = LayoutInflater.Inflate(Resource.Layout.yes_no_dialog_content, null);
						await _messageService.ShowYesNoMessageAsync(null, GetString(Resource.String.remind_sync_on_exit_msg),
							async () =>
							{
								if (customContent.FindViewById<CheckBox>(Resource.Id.remind_to_sync_cb).Checked)
								{
									// The option is stored as an int, so the enum is cast back
									// before saving.
									_extSettings.SyncOnExitOption = (int)Droid.Services.Implementations.SyncOnExitOptions.Always;
								}
								await InvokeSyncToOneDriveAsync(SYNC_TO_ONEDRIVE_EXIT);
							},
							() =>
							{
								if (customContent.FindViewById<CheckBox>(Resource.Id.remind_to_sync_cb).Checked)
								{
									_extSettings.SyncOnExitOption = (int)Droid.Services.Implementations.SyncOnExitOptions.Never;
								}
								// Declining the sync finishes with a normal back action.
								base.OnBackPressed();
							}, customContent);
						break;
				}
			}
			else
			{
				base.OnBackPressed();
			}
		}
	}
}
