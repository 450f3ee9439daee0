/*
 * Edits a hyperlink inside the shared ArrangeDialogFragment dialog. It supplies a view with URL
 * and description boxes, prefilled when an existing hyperlink is passed for update, and builds the
 * result from those boxes when a button is tapped.
 */
using ArrangeV3.Droid.Resources;
using ArrangeV3.Models.Entities;
using System;
using Android.Views;
using Android.Widget;

namespace ArrangeV3.Droid.DialogFragments
{
    class AddHyperlinkDialogFragment : ArrangeDialogFragment<ArrangeHyperlink>
    {
        public static readonly string TAG = $"X:{nameof(AddHyperlinkDialogFragment).ToUpperInvariant()}";

        private EditText _urlEditText;
        private EditText _descriptionEditText;

        private ArrangeHyperlink _updateSpec;
        /// <summary>
        /// The parameterless form, used when the system rebuilds the fragment, has no callbacks,
        /// title or update target; the base class dismisses such a restored fragment.
        /// </summary>
        public AddHyperlinkDialogFragment() : this(null, null, null) { }

        public AddHyperlinkDialogFragment(Action<ArrangeHyperlink> onPositiveClicked, Action<ArrangeHyperlink> onNegativeClicked, 
            string title, ArrangeHyperlink updateSpec = null)
            :base (onPositiveClicked, onNegativeClicked, title)
        {
            _updateSpec = updateSpec;
        }


        protected override ArrangeHyperlink GetData()
        {
            // ID comes from the hyperlink being updated, or is null for a new one. Text is read
            // from the boxes at click time, and each call returns a new object.
            return new ArrangeHyperlink { ID = _updateSpec?.ID, DisplayText = _descriptionEditText.Text, Url = _urlEditText.Text };
        }

        protected override View OnCreateDialogView(LayoutInflater inflater)
        {
            View view = inflater.Inflate(Resource.Layout.hyperlink_edit, null);
            _urlEditText = view.FindViewById<EditText>(Resource.Id.hyperlink_url);
            _descriptionEditText = view.FindViewById<EditText>(Resource.Id.hyperlink_description);

            if (_updateSpec != null)
            {
                _urlEditText.Text = _updateSpec.Url;
                _descriptionEditText.Text = _updateSpec.DisplayText;
            }

            _urlEditText.FocusChange += UrlEditText_FocusChange;

            return view;
        }

        private void UrlEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // ThisDialog is only set after this view is built, hence the null check.
                ThisDialog?.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            }
            else
            {
                ThisDialog?.Window.SetSoftInputMode(SoftInput.StateHidden);
            }
        }
    }
}
