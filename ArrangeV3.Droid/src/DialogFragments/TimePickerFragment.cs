/*
 * Shows the system time picker in the device's 12- or 24-hour format, starting at a given time or
 * at 09:00, and reports the picked time once as a TimeSpan. NewInstance is the only place the
 * callback is set, so a fragment rebuilt from saved state dismisses itself in OnCreate.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Text.Format;
using Android.Util;
using Android.Widget;

namespace ArrangeV3.Droid.DialogFragments
{
    public class TimePickerFragment : Android.Support.V4.App.DialogFragment, TimePickerDialog.IOnTimeSetListener
    {
        public static readonly string TAG = "X:TimePickerFragment";

        private TimeSpan pickedTime;
        private Action<TimeSpan> onTimeSelected;
        /// <summary>
        /// Set on the first OnTimeSet so that later calls on the same instance are ignored.
        /// </summary>
        private volatile bool isOnSet;

        public TimePickerFragment()
        {
            isOnSet = false;
        }

        public override void OnAttach(Android.Content.Context context)
        {
            base.OnAttach(context);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                Dismiss();
                return;
            }
        }

        public static TimePickerFragment NewInstance(Action<TimeSpan> onSelected, TimeSpan? initialValue = null)
        {
            return new TimePickerFragment
            {
                pickedTime = initialValue.HasValue ? initialValue.Value : TimeSpan.FromHours(9),
                onTimeSelected = onSelected
            };
        }

        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            if (!isOnSet)
            {
                isOnSet = true;

                // Hour 14 and minute 30 give a TimeSpan of 14:30.
                pickedTime = TimeSpan.FromHours(hourOfDay).Add(TimeSpan.FromMinutes(minute));
                onTimeSelected?.Invoke(pickedTime);
                Log.Debug(TAG, "OnTimeSet handled.");
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Only the hour and minute components are used, so an initial value of one day and two
            // hours opens at 02:00.
            int hour = pickedTime.Hours;
            int minute = pickedTime.Minutes;

            return new TimePickerDialog(Activity, this, hour, minute, DateFormat.Is24HourFormat(Activity));
        }
    }
}
