/*
 * Shows the platform date picker opened on a given date, or on today if none is given. It passes
 * the chosen day to a callback as a local-time DateTimeOffset. Only the first OnDateSet is acted
 * on. A recreated instance dismisses itself, because its callback field is not restored.
 */
using System;
using Android.App;
using Android.OS;
using Android.Util;

namespace ArrangeV3.Droid.DialogFragments
{
    public class DatePickerFragment : Android.Support.V4.App.DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        public static readonly string TAG = "X:" + "DatePickerFragment".ToUpper();

        /// <summary>
        /// Set on the first OnDateSet and never cleared, so each instance reports at most one date.
        /// </summary>
        private volatile bool _isOnSet;
        private Action<DateTimeOffset> _dateSelectedHandler;
        private DateTime _pickedDate;

        public DatePickerFragment()
        {
            _isOnSet = false;
        }

        public static DatePickerFragment NewInstance(Action<DateTimeOffset> onDateSelected, DateTimeOffset? pickedDate)
        {
            return new DatePickerFragment
            {
                _dateSelectedHandler = onDateSelected,
                _pickedDate = pickedDate?.Date ?? DateTime.Today
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                Dismiss();
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The platform picker counts months from 0, so March (3) is passed as 2.
            return new DatePickerDialog(Activity, this, _pickedDate.Year, _pickedDate.Month - 1, _pickedDate.Day);
        }

        public void OnDateSet(Android.Widget.DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            if (_isOnSet)
            {
                return;
            }

            _isOnSet = true;
            // monthOfYear is 0-based, hence the +1; a value of 2 becomes March. The date is marked
            // local, so the cast applies the device's offset at midnight.
            var selectedDate = (DateTimeOffset)DateTime.SpecifyKind(new DateTime(year, monthOfYear + 1, dayOfMonth), DateTimeKind.Local);

            Log.Debug(TAG, selectedDate.ToString());

            _dateSelectedHandler?.Invoke(selectedDate);
        }
    }
}
