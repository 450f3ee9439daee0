/*
 * Shows tags as a multi-choice list and, when Ok is pressed, returns the checked names joined with
 * commas. Items are added through Add before the dialog is shown. Each item's IsChecked sets its
 * starting tick and is flipped on every tap, so _data follows the boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using ArrangeV3.Droid.ViewModels;

namespace ArrangeV3.Droid.DialogFragments
{
    public class TagsPickerDialogFragment : Android.Support.V4.App.DialogFragment
    {
        public static readonly string TAG = $"X:{nameof(TagsPickerDialogFragment)}";

        /// <summary>
        /// The items also hold the current ticks, so toggles made in the dialog stay on these items
        /// even after Cancel.
        /// </summary>
        private readonly List<TagPickerItem> _data;

        public Action<string> OnOKClicked { get; set; }

        public Action OnCancelClicked { get; set; }

        public TagsPickerDialogFragment()
        {
            _data = new List<TagPickerItem>();
        }

        public void Add(TagPickerItem newItem)
        {
            _data.Add(newItem);
        }

        public void Add(IEnumerable<TagPickerItem> newItems)
        {
            _data.AddRange(newItems);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                // A restored instance has no items or callbacks, so it closes itself.
                Dismiss();
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // Without an activity, no dialog is built and null is returned.
            if (Activity == null)
            {
                return null;
            }

            var items = _data.Select(t => t.TagName).ToArray();
            var checkedItems = _data.Select(t => t.IsChecked).ToArray();

            var builder = new AlertDialog.Builder(Activity);

            builder
                .SetTitle("Pick tag")
                .SetMultiChoiceItems(items, checkedItems, (sender, e) =>
                {
                    // The item is flipped rather than set from the event, which stays correct only
                    // while _data and the boxes start out equal.
                    _data[e.Which].IsChecked = !_data[e.Which].IsChecked;
                })
                .SetPositiveButton(Resource.String.Ok, (sender, e) =>
                {
                    // Names keep list order, so checked tags a and c give a,c.
                    var picked = string.Join(",", _data.Where(t => t.IsChecked).Select(t => t.TagName));
                    OnOKClicked?.Invoke(picked);
                })
                .SetNegativeButton(Resource.String.Cancel, (sender, e) =>
                {
                    OnCancelClicked?.Invoke();
                });


            return builder.Create();
        }
    }
}
