/*
 * Lets the user wipe all tasks, start a sync, pick a sync-on-exit option and set three sync-alert
 * switches. OnAttach keeps the context, and OnCreateView resolves the services and then builds the
 * controls from the current settings. Every tap on the clear, sync and radio views goes through
 * the single OnClick, which dispatches on the view id. Switch toggles go through OnCheckedChanged.
 * A successful wipe also clears the stored sync ETag and sends a TaskClearedEvent through the
 * default Messenger.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.Services.Interfaces;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Services.Implementations;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.App;
using GalaSoft.MvvmLight.Messaging;
using ArrangeV3.Droid.Messengers;
using Microsoft.Identity.Client;
using System;

namespace ArrangeV3.Droid.PageFragments
{
    /// <summary>
    /// Settings page for clearing tasks, syncing, choosing the sync-on-exit option and toggling
    /// sync alerts. Every change is written to settings immediately.
    /// </summary>
    public class ManageDataFragment : Fragment, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener
    {
        /// <summary>
        /// Set in OnAttach and stays null until then. It supplies the strings for the yes/no box
        /// and is cast to the activity base to start a sync.
        /// </summary>
        private Context _context;

        /// <summary>
        /// Holds the stored sync ETag, which is cleared after a successful wipe.
        /// </summary>
        private IArrangeLocalSettingsService _settingsService;
        /// <summary>
        /// Source and target of the sync-on-exit option and the three alert flags shown on this
        /// page.
        /// </summary>
        private IArrangeSettingsServiceExt _extSettings;
        private IFeatureSwitchService _featureSwitchService;
        private IMessageServiceX _messageService;
        private ITaskServiceX _taskService;

        /// <summary>
        /// Each action has three tappable views (image, icon and text). All six share the same
        /// click handling.
        /// </summary>
        private ImageView _clearDataImageView;
        private ImageView _clearDataIconImageView;
        private ImageView _syncToOneDriveImageView;
        private ImageView _syncToOneDriveIconImageView;
        private TextView _clearDataTextView;
        private TextView _syncToOneDriveTextView;
        private RadioGroup _syncOnExitOptionRadioGroup;
        private RadioButton _alwaysSyncOptionRadioButton;
        private RadioButton _neverSyncOptionRadioButton;
        private RadioButton _promptSyncOptionRadioButton;
        private Switch _ringOnSyncedSwitch;
        private Switch _vibrateOnSyncedSwitch;
        private Switch _notifyOnSyncedSwitch;
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.manage_data_fragment, container, false);

            // Services must be resolved before InitializeComponents, which reads _extSettings to
            // preset the controls.
            InitializeServices();

            InitializeComponents(view);

            return view;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            _context = context;
        }

        private void InitializeComponents(View view)
        {
            _clearDataImageView = view.FindViewById<ImageView>(Resource.Id.manage_data_clear_data_image_view);
            _clearDataIconImageView = view.FindViewById<ImageView>(Resource.Id.manage_data_clear_data_icon_image_view);
            _syncToOneDriveImageView = view.FindViewById<ImageView>(Resource.Id.manage_data_sync_to_onedrive_image_view);
            _syncToOneDriveIconImageView = view.FindViewById<ImageView>(Resource.Id.manage_data_sync_to_onedrive_icon_image_view);
            _clearDataTextView = view.FindViewById<TextView>(Resource.Id.manage_data_clear_data_text_view);
            _syncToOneDriveTextView = view.FindViewById<TextView>(Resource.Id.manage_data_sync_to_onedrive_text_view);
            _syncOnExitOptionRadioGroup = view.FindViewById<RadioGroup>(Resource.Id.settings_entry_sync_on_exit_options_radio_group);
            // The option buttons are looked up inside the radio group rather than the whole view.
            _alwaysSyncOptionRadioButton = _syncOnExitOptionRadioGroup.FindViewById<RadioButton>(Resource.Id.settings_entry_sync_on_exit_options_always_sync_radio_button);
            _neverSyncOptionRadioButton = _syncOnExitOptionRadioGroup.FindViewById<RadioButton>(Resource.Id.settings_entry_sync_on_exit_options_never_sync_radio_button);
            _promptSyncOptionRadioButton = _syncOnExitOptionRadioGroup.FindViewById<RadioButton>(Resource.Id.settings_entry_sync_on_exit_options_prompt_sync_radio_button);
            // A stored value matching no option leaves every radio button unchecked.
            switch (_extSettings.SyncOnExitOption)
            {
                // The setting is stored as an int, so each case casts the enum to compare. For
                // example, a stored Prompt value checks only the prompt button.
                case (int)SyncOnExitOptions.Never:
                    _neverSyncOptionRadioButton.Checked = true;
                    break;
                case (int)SyncOnExitOptions.Prompt:
                    _promptSyncOptionRadioButton.Checked = true;
                    break;
                case (int)SyncOnExitOptions.Always:
                    _alwaysSyncOptionRadioButton.Checked = true;
                    break;
            }

            _ringOnSyncedSwitch = view.FindViewById<Switch>(Resource.Id.manage_data_notification_ring_on_synced_switch);
            _vibrateOnSyncedSwitch = view.FindViewById<Switch>(Resource.Id.manage_data_notification_vibrate_on_synced_switch);
            _notifyOnSyncedSwitch = view.FindViewById<Switch>(Resource.Id.manage_data_notification_notify_on_synced_switch);
            // Switches are set before their listeners are attached below, so setting the initial
            // state does not write the same values back.
            _ringOnSyncedSwitch.Checked = _extSettings.IsRingOnSynced;
            _vibrateOnSyncedSwitch.Checked = _extSettings.IsVibrateOnSynced;
            _notifyOnSyncedSwitch.Checked = _extSettings.IsNotifyOnSynced;

            // The fragment is the click listener for every view, so OnClick must tell them apart
            // by id.
            _clearDataIconImageView.SetOnClickListener(this);
            _clearDataImageView.SetOnClickListener(this);
            _clearDataTextView.SetOnClickListener(this);
            _syncToOneDriveImageView.SetOnClickListener(this);
            _syncToOneDriveIconImageView.SetOnClickListener(this);
            _syncToOneDriveTextView.SetOnClickListener(this);
            // Radio buttons use click listeners rather than a group change listener, so only user
            // taps save an option. The programmatic Checked above does not.
            _alwaysSyncOptionRadioButton.SetOnClickListener(this);
            _neverSyncOptionRadioButton.SetOnClickListener(this);
            _promptSyncOptionRadioButton.SetOnClickListener(this);

            // From here on any change to Checked, by the user or by code, writes the new value to
            // settings.
            _ringOnSyncedSwitch.SetOnCheckedChangeListener(this);
            _vibrateOnSyncedSwitch.SetOnCheckedChangeListener(this);
            _notifyOnSyncedSwitch.SetOnCheckedChangeListener(this);
        }

        /// <summary>
        /// Each service is resolved from the global service locator, once per view creation.
        /// </summary>
        private void InitializeServices()
        {
            _taskService = CommonServiceLocator.ServiceLocator.Current.GetInstance<ITaskServiceX>();
            _messageService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessageServiceX>();
            _featureSwitchService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IFeatureSwitchService>();
            _settingsService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IArrangeLocalSettingsService>();
            _extSettings = CommonServiceLocator.ServiceLocator.Current.GetInstance<IArrangeSettingsServiceExt>();
        }

        /// <summary>
        /// The handler is async void because it is a listener callback. Only the clear-data branch
        /// awaits anything.
        /// </summary>
        public async void OnClick(View v)
        {
            switch (v.Id)
            {
                // Any of the three sync views starts the same sync. The call is not awaited, so
                // OnClick returns at once. If _context is not an ArrangeAppCompatActivityBase, the
                // null-conditional makes the tap do nothing.
                case Resource.Id.manage_data_sync_to_onedrive_icon_image_view:
                case Resource.Id.manage_data_sync_to_onedrive_image_view:
                case Resource.Id.manage_data_sync_to_onedrive_text_view:
                    (_context as ArrangeAppCompatActivityBase)?.InvokeSyncToOneDriveAsync(1000);
                    break;

                // Any of the three clear-data views opens the same confirmation.
                case Resource.Id.manage_data_clear_data_icon_image_view:
                case Resource.Id.manage_data_clear_data_image_view:
                case Resource.Id.manage_data_clear_data_text_view:
                    // Runs only after the user confirms. The follow-up steps happen only when
                    // DeleteAll reports success.
                    var confirmDeletion = new Action(() =>
                    {
                        if (_taskService.DeleteAll())
                        {
                            // Clears the stored sync ETag after every task is deleted, so the next
                            // sync does not go by the tag from before the clear.
                            _settingsService.LastSyncETag = string.Empty;
                            _messageService.ShowShortToast(this.GetString(Resource.String.clear_all_data_succeeded_prompt));
                            // Lets the category page, if it is resumed and registered, reload its
                            // now-empty task counts.
                            Messenger.Default.Send(new TaskClearedEvent());
                        }
                    });
                    // The yes/no box gets confirmDeletion as its action, so nothing is deleted
                    // until the user confirms.
                    await _messageService.ShowYesNoMessageAsync(_context.GetString(Resource.String.manage_data_clear_data_yesno_messagebox_content), _context.GetString(Resource.String.manage_data_clear_data_yesno_messagebox_title), confirmDeletion);
                    break;

                // Radio taps write the enum as an int, the same form InitializeComponents compares
                // against when it presets the group.
                case Resource.Id.settings_entry_sync_on_exit_options_always_sync_radio_button:
                    _extSettings.SyncOnExitOption = (int)SyncOnExitOptions.Always;
                    break;

                case Resource.Id.settings_entry_sync_on_exit_options_never_sync_radio_button:
                    _extSettings.SyncOnExitOption = (int)SyncOnExitOptions.Never;
                    break;

                case Resource.Id.settings_entry_sync_on_exit_options_prompt_sync_radio_button:
                    _extSettings.SyncOnExitOption = (int)SyncOnExitOptions.Prompt;
                    break;
            }
        }

        /// <summary>
        /// Saves each switch the moment it toggles. Unknown ids are ignored.
        /// </summary>
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            // Each switch maps to one setting by its id. For example, turning the vibrate switch
            // off sets IsVibrateOnSynced to false.
            switch (buttonView.Id)
            {
                case Resource.Id.manage_data_notification_ring_on_synced_switch:
                    _extSettings.IsRingOnSynced = isChecked;
                    break;

                case Resource.Id.manage_data_notification_vibrate_on_synced_switch:
                    _extSettings.IsVibrateOnSynced = isChecked;
                    break;

                case Resource.Id.manage_data_notification_notify_on_synced_switch:
                    _extSettings.IsNotifyOnSynced = isChecked;
                    break;
            }
        }
    }
}
