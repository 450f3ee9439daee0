/*
 * Lets the user pick one of six recurrence choices and returns the chosen option's string resource
 * id, not a pattern value. OnCreate builds a dictionary from resource id to display text.
 * OnCreateDialog finds the current pattern's id among the keys to preselect a row, and OnClick
 * maps the tapped row back to a key. Both walk the same dictionary, so the text shown and the id
 * returned come from the same entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using Android.App;
using Android.Content;
using Android.OS;

namespace ArrangeV3.Droid.DialogFragments
{
    public class RecurrencePickerFragment : Android.Support.V4.App.DialogFragment, IDialogInterfaceOnClickListener
    {
        public static readonly string TAG = "x:" + typeof(RecurrencePickerFragment).Name;

        private Action<int> _onItemPicked;

        private IDictionary<int, string> _recurrenceItems;
        private RecurrencePattern _selectedPattern;

        public static RecurrencePickerFragment NewInstance(RecurrencePattern selectedPattern, Action<int> onItemPicked)
        {
            return new RecurrencePickerFragment
            {
                _onItemPicked = onItemPicked.IsNotNull(nameof(onItemPicked)),
                _selectedPattern = selectedPattern
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                // Returning early leaves _recurrenceItems unset, so OnCreateDialog gives a restored
                // instance a plain dialog that the dismiss closes.
                Dismiss();
                // A restored instance has no callback, so it builds nothing further.
                return;
            }
			
            // Keys are what callers receive and what ToResId must produce. For daily through
            // yearly, the key is a different resource from the text that is shown.
            _recurrenceItems = new Dictionary<int, string>
            {
                { Resource.String.RecurrencePatternNone, Resources.GetString(Resource.String.RecurrencePatternNone) },
                { Resource.String.recurrence_pattern_daily, Resources.GetString(Resource.String.RecurrencePatternDaily) },
                { Resource.String.recurrence_pattern_weekly, Resources.GetString(Resource.String.RecurrencePatternWeekly) },
                { Resource.String.recurrence_pattern_monthly, Resources.GetString(Resource.String.RecurrencePatternMonthly) },
                { Resource.String.recurrence_pattern_yearly, Resources.GetString(Resource.String.RecurrencePatternYearly) },
                { Resource.String.RecurrencePatternHabit, Resources.GetString(Resource.String.RecurrencePatternHabit) }
            };
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            if (_recurrenceItems == null)
            {
                return base.OnCreateDialog(savedInstanceState);
            }

            // ToResId turns the pattern into a key, and that key's position among the keys is the
            // row to check.
            var selectedResId = Extensions.ToResId(_selectedPattern);

            int selectedIndex = _recurrenceItems.Keys.IndexOf(selectedResId);

            var builder = new AlertDialog.Builder(Activity);

            builder.SetTitle(Resource.String.RecurrencePatternPickerTitle);

            // Values come out in the same order as the keys, so row i shows the text for the ith
            // key.
            builder.SetSingleChoiceItems(_recurrenceItems.Values.ToArray(), selectedIndex, this);

            return builder.Create();
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // Steps through the dictionary to the tapped row and returns that entry's key.
            var selectedItemResId = _recurrenceItems.Skip(which).First().Key;

            _onItemPicked?.Invoke(selectedItemResId);

            Dismiss();
        }
    }
}
