/*
 * Asks the user to accept the privacy terms before the app can be used and reports the answer as
 * an activity result. The OK button is enabled only while the accept box is checked. OK returns Ok
 * and back returns Canceled. Two underlined texts open the agreement pages through _utilities. The
 * activity is its own click and checked-change listener and dispatches by view id.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Arrange.LiveSDKProvider;
using Arrange.Services.Interfaces;
using CommonServiceLocator;
using Debug = System.Diagnostics.Debug;

namespace ArrangeV3.Droid
{
	[Activity(Label = nameof(PrivacySettingsActivity))]
	public class PrivacySettingsActivity : ArrangeAppCompatActivityBase, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener
	{
		IArrangeUtilitiesX _utilities;

		CheckBox _acceptPrivacyCheckBox;
		Button _okButton;
		TextView _eulaAgreementTextView, _privacyAgreementTextView;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			InitializeServices();
			InitializeComponents();
		}

		void InitializeServices()
		{
			_utilities = ServiceLocator.Current.GetInstance<IArrangeUtilitiesX>();
		}

		void InitializeComponents()
		{
			SetContentView(Resource.Layout.activity_privacy_settings);
			_acceptPrivacyCheckBox = FindViewById<CheckBox>(Resource.Id.acceptPrivacyCheckBox);
			_okButton = FindViewById<Button>(Resource.Id.privateSettingsButton);

			_eulaAgreementTextView = FindViewById<TextView>(Resource.Id.go_to_eula_textview);
			// Assigning PaintFlags replaces all existing flags with UnderlineText alone.
			_eulaAgreementTextView.PaintFlags = PaintFlags.UnderlineText;

			_privacyAgreementTextView = FindViewById<TextView>(Resource.Id.goto_pp_textview);
			_privacyAgreementTextView.PaintFlags = PaintFlags.UnderlineText;

			// installing events
			_acceptPrivacyCheckBox.SetOnCheckedChangeListener(this);
			_eulaAgreementTextView.SetOnClickListener(this);
			// Starts disabled; only OnCheckedChanged enables it.
			_okButton.Enabled = false;
			_okButton.SetOnClickListener(this);
			_privacyAgreementTextView.SetOnClickListener(this);
		}

		/// <summary>
		/// Overridden so that leaving by back always reports Canceled, which makes the home screen
		/// finish.
		/// </summary>
		public override void OnBackPressed()
		{
			SetResult(Result.Canceled);
			Finish();
		}

		public void OnClick(View v)
		{
			switch (v.Id)
			{
				case Resource.Id.privateSettingsButton:
					SetResult(Result.Ok);
					Finish();
					break;
				case Resource.Id.goto_pp_textview:
					this._utilities.InvokeUrlAsync("https://bit.ly/ArrangePrivacy");
					break;
				case Resource.Id.go_to_eula_textview:
					this._utilities.InvokeUrlAsync("https://bit.ly/argEula");
					break;
			}
		}

		public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
		{
			switch (buttonView.Id)
			{
				case Resource.Id.acceptPrivacyCheckBox:
					// Unchecking the box disables OK again, so Ok can only be returned while the
					// box is checked.
					_okButton.Enabled = isChecked;
					break;
			}
		}
	}
}
