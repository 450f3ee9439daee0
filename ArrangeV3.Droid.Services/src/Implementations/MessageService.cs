/*
 * Handles user messaging on Android: broadcasts scheduled by alarm, status-bar notifications,
 * toasts and dialog fragments. Dialogs go on the support fragment manager of the holder's
 * CurrentFragmentActivity, while toasts and button labels use Current. Every dialog method except
 * Show2ButtonsMessageWaitResultAsync returns an already-completed task. That method's task waits
 * for the wait handle passed to the dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Widget;
using ArrangeV3.Droid.Services.Interfaces;
using Arrange.Services.Interfaces;
using Arguments = ArrangeV3.UtilitiesX.Arguments;
using IMessageService = ArrangeV3.Droid.Services.Interfaces.IMessageService;
using IMessageServiceX = Arrange.Services.Interfaces.IMessageServiceX;
using Android.OS;
using Android.Views;
using GalaSoft.MvvmLight.Ioc;
using Fragment = Android.Support.V4.App.Fragment;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class MessageService : IMessageService, IMessageServiceX
    {
        private ICurrentContextHolder _contextHolder;

        /// <summary>
        /// PreferredConstructor tells MVVM Light's SimpleIoc which constructor to use.
        /// </summary>
        [PreferredConstructor]
        public MessageService(ICurrentContextHolder currentContextHolder)
        {
            this._contextHolder= currentContextHolder ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<ICurrentContextHolder>();
        }

        /// <summary>
        /// Schedules a broadcast to listenerType at deliverTime and returns false, scheduling
        /// nothing, when that time is now or already past. For example, a deliverTime 5 seconds
        /// ahead gives a delay of 5000 ms and an alarm at the current elapsed realtime plus 5000.
        /// Because the alarm uses elapsed realtime, later wall-clock changes do not move it.
        /// </summary>
        public bool ScheduleAToast(Context context, int id, IDictionary<string, string> extras, DateTime deliverTime, Type listenerType,
            PendingIntentFlags pendingIntentFlags = PendingIntentFlags.UpdateCurrent)
        {
            Arguments.IsNotNull(context, nameof(context));
            Arguments.IsNotNull(listenerType, nameof(listenerType));

            long delayMilliseconds = (long)(deliverTime - DateTime.Now).TotalMilliseconds;

            if (delayMilliseconds <= 0)
                return false;

            Intent intent = new Intent(context, listenerType);
            if (extras != null && extras.Count > 0)
            {
                foreach (var extra in extras)
                {
                    intent.PutExtra(extra.Key, extra.Value);
                }
            }
            // The id is the request code, so calling again with the same id and listener gives an
            // equal PendingIntent. With UpdateCurrent its extras are replaced, and the new alarm
            // replaces the earlier one.
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(context, id, intent, pendingIntentFlags);

            AlarmManager alarmManager = context.GetSystemService(Context.AlarmService) as AlarmManager;
            alarmManager.Set(AlarmType.ElapsedRealtimeWakeup, Android.OS.SystemClock.ElapsedRealtime() + delayMilliseconds,
            pendingIntent);

            return true;
        }

        /// <summary>
        /// Posts a notification that opens intentToInvoke when tapped and then dismisses itself.
        /// Posting again with the same notificationId replaces the earlier notification. Every call
        /// uses request code 0 for the content intent.
        /// </summary>
        public void SendNotification(int notificationId, Context context, Intent intentToInvoke, string title, string content, int smallIconResId,
            PendingIntentFlags pendingIntentFlags = PendingIntentFlags.OneShot)
        {
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, intentToInvoke, pendingIntentFlags);

            NotificationCompat.Builder builder = new Android.Support.V4.App.NotificationCompat.Builder(context);
            Android.App.Notification notification = builder
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(title)
                .SetContentText(content)
                .SetDefaults(NotificationDefaults.All)

                .SetSmallIcon(smallIconResId)
                .Build();

            NotificationManager notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
            notificationManager.Notify(notificationId, notification);
        }

        public void ShowLongToast(string content, string caption)
        {
            this.ShowToast(content, caption, ToastLength.Long);
        }

        public System.Threading.Tasks.Task ShowMessageAsync(string text, string caption)
        {
            // The caption is used both as the dialog title and as the fragment tag, and the task
            // completes before the user dismisses the dialog.
            var dialog = MessageBoxFragment.NewInstance(caption, text);
            dialog.Show(this._contextHolder.CurrentFragmentActivity.SupportFragmentManager, caption);

            return System.Threading.Tasks.Task.FromResult<object>(null);
        }

        public void ShowShortToast(string content, string caption)
        {
            this.ShowToast(content, caption, ToastLength.Short);
        }

        /// <summary>
        /// Calls the overload that takes a custom view, passing no view.
        /// </summary>
        public Task ShowYesNoMessageAsync(string text, string caption, Action yesAction, Action noAction = null)
        {
            return this.ShowYesNoMessageAsync(text, caption, yesAction, noAction, null);
        }

        public Task ShowYesNoMessageAsync(string text, string caption, Action yesAction, Action noAction = null, View customView = null)
        {
            // yesAction must not be null, but noAction may be. Passing a null wait handle means
            // nothing waits on the dialog, and the task completes at once.
            YesNoDialogFragment.NewInstance(this._contextHolder.Current,caption, text, null, null, e => yesAction.Invoke(),
                e => noAction?.Invoke(), customView, null)
                .Show(this._contextHolder.CurrentFragmentActivity.SupportFragmentManager, YesNoDialogFragment.TAG);

            return System.Threading.Tasks.Task.FromResult<object>(null);
        }

        public Task ShowYesNoMessageWaitResultAsync(string text, string caption, Action yesAction, Action noAction = null,
            View customView = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return this.Show2ButtonsMessageWaitResultAsync(text,caption, yesAction, noAction, customView, null, null, cancellationToken);
        }

        public Task Show2ButtonsMessageWaitResultAsync(string text, string caption, Action yesAction, Action noAction = null,
            View customView = null, int? button1TextResId = null, int? button2TextResId = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The handle goes to the dialog. The returned task finishes when the handle is set, or
            // ends with an OperationCanceledException if the token is cancelled first.
            ManualResetEventSlim waitHandle=new ManualResetEventSlim();

            // An optional resource id becomes button text through the current context, and a
            // missing id passes null text.
            var button1Text = button1TextResId.HasValue ? this._contextHolder.Current?.GetString(button1TextResId.Value) : null;
            var button2Text = button2TextResId.HasValue ? this._contextHolder.Current?.GetString(button2TextResId.Value) : null;

            YesNoDialogFragment.NewInstance(this._contextHolder.Current, caption, text, button1Text, button2Text, e => yesAction.Invoke(),
                e => noAction?.Invoke(), customView, waitHandle)
                .Show(this._contextHolder.CurrentFragmentActivity.SupportFragmentManager, YesNoDialogFragment.TAG);


          // The wait runs on a thread-pool thread, so the calling thread, usually the UI thread
          // showing the dialog, is not blocked.
          return Task.Run(()=>waitHandle.Wait(cancellationToken)); 
        }

        /// <summary>
        /// Content must be non-empty. A non-empty caption is placed on its own line above it, so
        /// caption "Saved" and content "3 tasks" give "Saved", a newline, then "3 tasks".
        /// </summary>
        private void ShowToast(string content, string caption, ToastLength length)
        {
            string message = Arguments.IsNotNullOrEmpty(content, nameof(content));

            if (!string.IsNullOrEmpty(caption))
            {
                message = string.Join(Environment.NewLine, new[] { caption, content });
            }

            Toast.MakeText(this._contextHolder.Current, message, length).Show();
        }
    }
}
