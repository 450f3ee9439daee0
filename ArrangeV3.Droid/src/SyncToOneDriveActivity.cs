/*
 * Runs one OneDrive sync as a screen with a progress bar, stage text and a cancel button. OnCreate
 * resolves services and, when the ACCESS_TOKEN extra holds a fixed marker value, fetches a token
 * through the auth service. OnResume waits for that, checks connectivity and metered data, picks
 * the token, creates the OneDrive client if needed and starts the sync. Static flags shared across
 * instances stop a second concurrent sync and a nested failure report. Success and failure each
 * show a toast, play a notification, broadcast a SyncToOneDriveEvent, set the activity result and
 * finish.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

using ArrangeV3.Droid.Messengers;
using ArrangeV3.Droid.Services.Interfaces;
using CommonServiceLocator;
using Arrange.Services.Interfaces;
using Newtonsoft.Json;
using Android.Util;
using Android.Views;
using Android.Widget;
using Microsoft.Identity.Client;
using ArrangeV3.OneDrive;
using System.Diagnostics;
using ArrangeV3.OneDrive.Authentications;
using GalaSoft.MvvmLight.Messaging;

namespace ArrangeV3.Droid
{
    [Activity(Label = "SyncToOneDriveActivity")]
    public class SyncToOneDriveActivity : ArrangeAppCompatActivityBase, View.IOnClickListener
    {
        public static readonly string TAG = $"X:{nameof(SyncToOneDriveActivity)}";

        private IArrangeUtilitiesX _utilities;
        private Arrange.Services.Interfaces.ISyncService _syncService;
        private IMessageService _messageService;
        private IActiveNotificationService _activeNotificationService;
        private IArrangeSettingsServiceExt _settings;
        private Arrange.LiveSDKProvider.GraphServiceProvider _graphServiceProvider;
        private IAuthenticationService _authService;
        private Arrange.LiveSDKProvider.AuthenticationResultWrapper _accessTokenForWidgetCall;

        private Button _cancelButton;
        private ProgressBar _syncProgressBar;
        private TextView _stageTextView;

        /// <summary>
        /// Stays unsignaled until OnCreate has resolved every service and any token. OnResume
        /// blocks on it because an awaiting OnCreate lets OnResume start before those fields are
        /// set.
        /// </summary>
        EventWaitHandle _createdWaitHandle = new ManualResetEvent(false);

        /// <summary>
        /// Static so every instance sees them: a second instance started during a sync closes
        /// instead of syncing twice.
        /// </summary>
        private static volatile bool _isSyncing = false;
        private static volatile bool _isFailing = false;
        /// <summary>
        /// Remembers the user's yes to syncing over metered data, so a resume during the same sync
        /// does not ask again. It is cleared when a sync ends or is declined.
        /// </summary>
        private static volatile bool _syncOnMeteredNetwork = false;
        /// <summary>
        /// Shared by the five-minute timeout and the cancel button.
        /// </summary>
        private CancellationTokenSource _cancellationSource = new CancellationTokenSource();

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _createdWaitHandle.Reset();
            InitializeComponents();

            _syncService = ServiceLocator.Current.GetInstance<Arrange.Services.Interfaces.ISyncService>();
            _messageService = ServiceLocator.Current.GetInstance<IMessageService>();
            _utilities = ServiceLocator.Current.GetInstance<IArrangeUtilitiesX>();
            _activeNotificationService = ServiceLocator.Current.GetInstance<IActiveNotificationService>();
            _graphServiceProvider = ServiceLocator.Current.GetInstance<Arrange.LiveSDKProvider.GraphServiceProvider>();
            _authService = ServiceLocator.Current.GetInstance<IAuthenticationService>();
            _settings = ServiceLocator.Current.GetInstance<IArrangeSettingsServiceExt>();

            // With the marker value the extra carries no token, so one is requested through the
            // auth service; otherwise OnResume deserializes the extra as JSON.
            if (this.Intent.GetStringExtra("ACCESS_TOKEN") == "356A9762-D822-4ABB-B777-4363002478CD")
            {
                _accessTokenForWidgetCall = await _authService.GetAccessTokenAsync(this.AuthUiParent);
            }

            // Set only after the await, so OnResume never reads a null token that is still being
            // fetched.
            _createdWaitHandle.Set();
        }

        private void InitializeComponents()
        {
            SetContentView(Resource.Layout.activity_sync_to_onedrive);

            _cancelButton = FindViewById<Button>(Resource.Id.job_cancel_button);
            _syncProgressBar = FindViewById<ProgressBar>(Resource.Id.synchronize_progress);
            _stageTextView = FindViewById<TextView>(Resource.Id.text_synchronize);

            _cancelButton.SetOnClickListener(this);
        }

        protected override async void OnResume()
        {
            Log.Debug(TAG, $"[{DateTime.Now.ToString("o")},{Thread.CurrentThread.ManagedThreadId}] Entering {nameof(OnResume)}");
            base.OnResume();

            // Wait until the services have been resolved in OnCreate
            await Task.Run(() => _createdWaitHandle.WaitOne());

            // Check Internet connectivity
            if (!_utilities.IsInternetGood())
            {
                // With no usable connection the screen closes before any prompt or token handling,
                // and no result is set.
                _messageService.ShowLongToast(this.GetString(Resource.String.check_internet_connection),
                    this.GetString(Resource.String.message_sync_failed_check_internet));
                this.Finish();
                return;
            }

            // Check for a metered connection
            bool continueSync = false;
            // The prompt appears only on a metered network when the user has not already agreed;
            // unmetered networks continue directly.
            if (Android.Support.V4.Net.ConnectivityManagerCompat.IsActiveNetworkMetered((Android.Net.ConnectivityManager)this.GetSystemService(Context.ConnectivityService)) && !_syncOnMeteredNetwork)
            {
                // Waits for the user's answer; yes sets both the local decision and the shared
                // flag, no clears both.
                await _messageService.ShowYesNoMessageWaitResultAsync(this.GetString(Resource.String.connected_via_data_network_notice), this.GetString(Resource.String.data_network_issue_notice), 
                    () => { continueSync = true; _syncOnMeteredNetwork = true; },
                    () => { continueSync = false; _syncOnMeteredNetwork = false; }, 
                    null, new System.Threading.CancellationToken());
            }
            else
            {
                continueSync = true;
            }

            Arrange.LiveSDKProvider.AuthenticationResultWrapper accessToken = null;
            if (this.Intent.GetStringExtra("ACCESS_TOKEN") == "356A9762-D822-4ABB-B777-4363002478CD")
            {
                accessToken = _accessTokenForWidgetCall;
            }
            else
            {
                accessToken = JsonConvert.DeserializeObject<Arrange.LiveSDKProvider.AuthenticationResultWrapper>(this.Intent.GetStringExtra("ACCESS_TOKEN"));
            }

            // A missing token or an empty access token string cancels the sync even if the user
            // agreed to metered data.
            if (string.IsNullOrEmpty(accessToken?.AccessToken))
            {
                continueSync = false;
            }

            if (!continueSync)
            {
                // Cancel synchronization; consent to metered data was for this sync only.
                _syncOnMeteredNetwork = false;
                this.SetResult(Result.Canceled);
                this.Finish();
                return;
            }

            // An existing authenticated client is reused; otherwise one is created with the token
            // and the Graph base address passed through CloudUrl.Resolve.
            if (OneDriveClient.Current == null || !OneDriveClient.Current.IsAuthenticated)
            {
                OneDriveClient.Create(new GraphAuthService(accessToken), new Uri(ArrangeV3.UtilitiesX.CloudUrl.Resolve("https://graph.microsoft.com/v1.0/me/")));
            }

            await OneDriveClient.WaitUntilCreatedAsync();

            await RequestSyncToOneDriveAsync();
            return;
        }

        private async Task RequestSyncToOneDriveAsync()
        {
            // Checked before the try, so the finally below does not clear the flag owned by the
            // sync already running.
            if (_isSyncing)
            {
                Log.Debug(TAG, "RequestSyncToOneDriveAsync is requested more than one time.");
                // The running sync reports and closes its own screen, so this one closes now.
                Finish();
                return;
            }

            try
            {
                _isSyncing = true;
                await InvokeSyncToOneDriveAsync();
            }
            catch
            {
                // Reached only if something escapes InvokeSyncToOneDriveAsync, which handles its
                // own exceptions.
                OnSyncFailed();
            }
            finally
            {
                // Both flags are cleared however the sync ended, so the next sync can start and
                // must ask about metered data again.
                _isSyncing = false;
                _syncOnMeteredNetwork = false;
            }
        }

        private void OnSyncFailed()
        {
            // Skips the report while another call is still inside it; the flag is reset in
            // finally, so later failures report again.
            if (!_isFailing)
            {
                _isFailing = true;
                try
                {
                    _messageService.ShowShortToast(this.GetString(Resource.String.message_sync_failed), null);
                    Messenger.Default.Send(new SyncToOneDriveEvent() { Success = false });
                    OneDriveClient.Current.ClearCache();

                    // The notification task is not awaited, so Finish runs without waiting for it.
                    new System.Action(async () => await this._activeNotificationService.NotifyAsync(this, Resource.Raw.preich, 500))();

                    var intent = new Intent(this, typeof(HomeActivity));
                    _messageService.SendNotification(2, this, intent, this.GetString(Resource.String.app_name), this.GetString(Resource.String.message_sync_failed), Resource.Drawable.check, Android.App.PendingIntentFlags.OneShot);
                    SetResult(Result.Canceled);
                    Finish();
                }
                finally
                {
                    _isFailing = false;
                }
            }
        }

        private async Task InvokeSyncToOneDriveAsync()
        {
            try
            {
                // Progress<T> posts each report to the context captured here, so the bar and stage
                // text are updated from the thread that started the sync.
                IProgress<Models.Entities.SyncProgress> progress = new Progress<Models.Entities.SyncProgress>(p =>
                    {
                        _syncProgressBar.Progress = p.Progress;
                        _stageTextView.Text = p.Stage;
                    });

                // Any sync still running five minutes after this call is cancelled through the
                // same token the cancel button uses.
                this._cancellationSource.CancelAfter(TimeSpan.FromMinutes(5));
                // A false result, a cancellation or any other exception all fall through to
                // OnSyncFailed below; only true returns early.
                if (await _syncService.SyncAsync(progress, this._cancellationSource.Token))
                {
                    SetResult(Result.Ok);
                    _messageService.ShowShortToast(this.GetString(Resource.String.message_sync_succeeded), null);

                    // The sound and the vibration follow the ring and vibrate settings.
                    new System.Action(async () => await this._activeNotificationService.NotifyAsync(this, _settings.IsRingOnSynced ? Resource.Raw.pkol : int.MinValue, _settings.IsVibrateOnSynced ? 200 : 0))();

                    // The notification is posted only when the notify-on-sync setting is on; sound
                    // and vibration above are decided separately.
                    if (_settings.IsNotifyOnSynced)
                    {
                        var intent = new Intent(this, typeof(HomeActivity));
                        _messageService.SendNotification(2, this, intent, this.GetString(Resource.String.app_name), this.GetString(Resource.String.message_sync_succeeded), Resource.Drawable.check, Android.App.PendingIntentFlags.OneShot);
                    }

                    Messenger.Default.Send(new SyncToOneDriveEvent() { Success = true });
                    Finish();
                    return;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                // Other exceptions are logged with their stack trace only; cancellation is not
                // logged, and both then count as failures.
                Log.Error(TAG, e.StackTrace);
            }

            OnSyncFailed();
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        #region IOnClickListener
        public void OnClick(View v)
        {
            // Cancelling stops the running SyncAsync through its token; the finally closes the
            // screen with a Canceled result even if Cancel throws.
            if (v.Id == Resource.Id.job_cancel_button)
            {
                try
                {
                    if (!_cancellationSource.IsCancellationRequested)
                    {
                        _cancellationSource.Cancel();
                    }
                }
                finally
                {
                    SetResult(Result.Canceled);
                    Finish();
                }
            }

            return;
        }
        #endregion
    }
}
