/*
 * Offers a single-choice list of date ranges, shown by their DisplayText with one index
 * preselected, and passes the tapped DateRangeItem to a callback. NewInstance copies the items
 * into a list that OnClick indexes by the tapped row, so the rows and the items keep the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using ArrangeV3.Models.Entities;
using Android.Content.Res;
using Android.OS;

namespace ArrangeV3.Droid.DialogFragments
{
    public class FinishedTaskFilterPicker : Android.Support.V4.App.DialogFragment, IDialogInterfaceOnClickListener
    {
        public static readonly string TAG = "x:" + typeof(FinishedTaskFilterPicker).Name;

        private Action<DateRangeItem> _onItemClicked;
        private int _checkedItemIndex;

        private List<DateRangeItem> _data { get; set; }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // which is the tapped row and the same index into _data as the text shown for it.
            var clickedItem = _data[which];

            _onItemClicked?.Invoke(clickedItem);

            // The callback runs first, then the dialog closes.
            dialog.Dismiss();
        }

        public static FinishedTaskFilterPicker NewInstance(IEnumerable<DateRangeItem> items, int checkedItemIndex, Action<DateRangeItem> onItemClicked)
        {
            return new FinishedTaskFilterPicker()
            {
                _data = items.ToList(),
                _onItemClicked = onItemClicked,
                _checkedItemIndex = checkedItemIndex
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The items and callback live only in fields, so a restored instance has neither and
            // closes itself.
            if (savedInstanceState != null)
            {
                Dismiss();
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // A recreated instance has no items; it gets a plain dialog that the dismiss closes.
            if (_data == null)
            {
                return base.OnCreateDialog(savedInstanceState);
            }

            var builder = new AlertDialog.Builder(Context);

            builder.SetTitle(Resource.String.FinishedTaskFilterPickerTitle);

            var items = _data.Select(d => d.DisplayText).ToArray();
            builder.SetSingleChoiceItems(items, _checkedItemIndex, this);

            return builder.Create();
        }
    }
}
