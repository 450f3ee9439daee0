/*
 * Android messaging contract on top of IMessageServiceX. It schedules a toast for a given time,
 * posts a notification and shows yes/no dialogs, with variants that wait for the answer and accept
 * cancellation.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Arrange.Services.Interfaces;
using ArrangeV3.ServicesX;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArrangeV3.Droid.Services.Interfaces
{
    public interface IMessageService : IMessageServiceX
    {
        /// <summary>
        /// Scheduling defaults to UpdateCurrent pending intents, while notifications default to
        /// OneShot.
        /// </summary>
        bool ScheduleAToast(Context context, int id, IDictionary<string, string> extras, DateTime deliverTime, Type listenerType, 
            PendingIntentFlags pendingIntentFlags = PendingIntentFlags.UpdateCurrent);
        void SendNotification(int notificationId, Context context, Intent intentToInvoke, string title, string content, int smallIconResId,
            PendingIntentFlags pendingIntentFlags = PendingIntentFlags.OneShot);
        Task ShowYesNoMessageAsync(string text, string caption, Action yesAction, Action noAction = null, View customView = null);

        /// <summary>
        /// Unlike ShowYesNoMessageAsync, the waiting variants take a cancellation token, which
        /// defaults to none.
        /// </summary>
        Task ShowYesNoMessageWaitResultAsync(string text, string caption, Action yesAction, Action noAction = null, 
            View customView = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        Task Show2ButtonsMessageWaitResultAsync(string text, string caption, Action yesAction, Action noAction = null,
            View customView = null, int? button1TextResId = null, int? button2TextResId = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
    }
}
