/*
 * Shows a dialog with one text box for a new checklist item and hands the typed text to the
 * callback given to NewInstance when Add is pressed. The soft keyboard is shown while the box has
 * focus and hidden when it loses focus. A dialog restored after recreation is dismissed in
 * OnCreate, before it is shown.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.Resources;
using System;

namespace ArrangeV3.Droid.DialogFragments
{
    public class AddChecklistItemDialogFragment : Android.Support.V4.App.DialogFragment
    {
        public static readonly string TAG = $"X:{nameof(AddChecklistItemDialogFragment).ToUpper()}";

        private Action<string> _onItemAdded;
        private AlertDialog _dialog;
        
        /// <summary>
        /// The callback is set through an object initializer on the parameterless constructor, so
        /// the system can still rebuild the fragment by itself, without the callback.
        /// </summary>
        public static AddChecklistItemDialogFragment NewInstance(Action<string> onItemAdded)
        {
            return new AddChecklistItemDialogFragment
            {
                _onItemAdded = onItemAdded
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // _onItemAdded is set only through NewInstance and is lost on recreation, so the
            // restored dialog is closed.
            if (savedInstanceState != null)
            {
                Dismiss();
                return;
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The host Activity supplies both the builder's context and the inflater for the
            // layout.
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            View view = Activity.LayoutInflater.Inflate(Resource.Layout.checklist_item_add, null);
            builder.SetTitle(ArrangeResources.B_AddChecklistItem);
            builder.SetView(view);
            EditText newChecklistEditText = view.FindViewById<EditText>(Resource.Id.newChecklistTextBox);
            builder.SetNegativeButton(ArrangeResources.B_Cancel, (sender, e) =>
            {
                Dismiss();
            });
            builder.SetPositiveButton(ArrangeResources.B_Add, (sender, e) =>
            {
                // If empty, do nothing.
                if (string.IsNullOrEmpty(newChecklistEditText.Text))
                {
                    return;
                }
                // Only null or empty text is rejected, so text made only of spaces is still passed
                // on as typed.
                _onItemAdded?.Invoke(newChecklistEditText.Text);
            });
            // The handler is attached before _dialog is created, and it runs only after the dialog
            // is shown, when _dialog is set.
            newChecklistEditText.FocusChange += NewChecklistEditText_FocusChange;
            _dialog = builder.Create();
            return _dialog;
        }

        private void NewChecklistEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // StateAlwaysVisible asks the window to keep the keyboard up while the text box is
                // focused.
                _dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            }
            else
            {
                _dialog.Window.SetSoftInputMode(SoftInput.StateHidden);
            }
        }
    }
}
