/*
 * Checks the Android IMessageService through the Android.Testing Phone. It covers toast text
 * layout and yes/no and message dialogs opened on the main thread. It also covers a scheduled
 * toast set as an alarm and a notification that opens HomeActivity. Dialog calls are posted to the
 * main thread, and the test waits for idle before reading the dialog. A dialog is answered by
 * choosing a button or pressing Back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Testing;
using Arrange.Tests.App;
using ArrangeV3.Droid;
using ArrangeV3.Droid.Listeners;
using ArrangeV3.Droid.Services.Interfaces;
using CommonServiceLocator;
using Xunit;

namespace Arrange.Tests.Droid
{
    /// <summary>
    /// IMessageService from the locator, on the stand-in phone.
    /// </summary>
    [Collection("Device")]
    public class MessageAndAlarmTests
    {
        private readonly DeviceFixture _device;

        public MessageAndAlarmTests(DeviceFixture device)
        {
            _device = device;
        }

        private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

        /// <summary>
        /// Gives a time the given minutes ahead, cut to whole seconds. For example, 0.734 s past a
        /// second becomes exactly that second, because Ticks % TicksPerSecond removes the fraction.
        /// </summary>
        private static DateTime InMinutes(int minutes)
        {
            var t = DateTime.Now.AddMinutes(minutes);
            return t.AddTicks(-(t.Ticks % TimeSpan.TicksPerSecond));
        }

        [Fact]
        public void ToastsPutTheCaptionOnItsOwnLine()
        {
            _device.FreshInstall();
            var messages = Get<IMessageService>();
            messages.ShowShortToast("Saved", "Task");
            messages.ShowLongToast("Synced", null);
            messages.ShowLongToast("Gone", "");
            // The caption goes on its own line above the text; a null or empty caption leaves only
            // the text.
            Assert.Equal(new[] { "Task" + Environment.NewLine + "Saved", "Synced", "Gone" }, Phone.Toasts);
            // An empty message is refused; ThrowsAny also accepts ArgumentException subclasses.
            Assert.ThrowsAny<ArgumentException>(() => messages.ShowShortToast("", "Task"));
        }

        [Fact]
        public void DialogsYesNoRunsTheChosenActionWaitingFormCompletesOnAnswerMessageBoxShows()
        {
            _device.StartAtHome();
            var messages = Get<IMessageService>();
            int yes = 0, no = 0;

            // The call is not awaited. The dialog stays open until a button is chosen, and Choose
            // runs the matching action.
            Phone.OnMainThread(() => { messages.ShowYesNoMessageAsync("Delete it?", "Delete", () => yes++, () => no++); });
            Phone.WaitIdle();
            Assert.Equal("Delete", Phone.DialogTitle);
            Assert.NotNull(Phone.Find("Delete it?"));
            Phone.Choose("No");
            Assert.Equal((0, 1), (yes, no));
            // Choosing a button closes the dialog.
            Assert.Null(Phone.Dialog);

            Task answered = Phone.OnMainThread(() => messages.ShowYesNoMessageWaitResultAsync("Use mobile data?", "Metered", () => yes++, () => no++));
            Phone.WaitIdle();
            // The wait-result task stays pending while the dialog is open. It is not done after
            // 200 ms, and it finishes within 5 s once Yes is chosen.
            Assert.False(answered.Wait(200));
            Phone.Choose("Yes");
            Assert.True(answered.Wait(5000));
            Assert.Equal((1, 1), (yes, no));

            Phone.OnMainThread(() => { messages.ShowMessageAsync("All done.", "Sync"); });
            Phone.WaitIdle();
            Assert.Equal("Sync", Phone.DialogTitle);
            Assert.NotNull(Phone.Find("All done."));
            // Back dismisses the message box.
            Phone.Back();
            Assert.Null(Phone.Dialog);
        }

        [Fact]
        public void ScheduledToastRefusedForAPastTimeAcceptedAsAnAlarmNotificationSent()
        {
            _device.FreshInstall();
            var messages = Get<IMessageService>();
            var extras = new Dictionary<string, string> { { "TASK_ID", "t-1" } };
            // A due time one second in the past is refused, and no alarm is set.
            Assert.False(messages.ScheduleAToast(Phone.App, 77, extras, DateTime.Now.AddSeconds(-1), typeof(AlarmListener)));
            Assert.Empty(Phone.Alarms);

            var due = InMinutes(30);
            Assert.True(messages.ScheduleAToast(Phone.App, 77, extras, due, typeof(AlarmListener)));
            var alarm = Assert.Single(Phone.Alarms);
            Assert.Equal(77, alarm.RequestCode);
            Assert.Equal("t-1", alarm.Intent.GetStringExtra("TASK_ID"));
            // The alarm may differ from the requested time by up to one second either way.
            Assert.InRange(alarm.Due, due.AddSeconds(-1), due.AddSeconds(1));

            messages.SendNotification(5, Phone.App, new Intent(Phone.App, typeof(HomeActivity)), "Arrange", "Synced", Resource.Drawable.check);
            var notice = Assert.Single(Phone.Notifications);
            Assert.Equal((5, "Arrange", "Synced", Resource.Drawable.check), (notice.Id, notice.Title, notice.Text, notice.SmallIcon));
            // Opening the notification starts its intent, so HomeActivity is the first activity.
            Phone.Open(notice);
            Assert.IsType<HomeActivity>(Phone.Activities.First());
        }
    }
}
