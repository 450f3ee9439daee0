/*
 * Shows a dialog with one text box for a new category name and hands the typed text to the
 * caller's callbacks when Create or Cancel is tapped. The callbacks live only in fields set by the
 * two-argument constructor. A fragment the system rebuilds from saved state therefore closes
 * itself in OnCreate instead of showing a dialog with no callbacks.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.Resources;
using System;

namespace ArrangeV3.Droid.DialogFragments
{
    public class AddCategoryDialogFragment : Android.Support.V4.App.DialogFragment
    {
        public static readonly string TAG = $"X:{nameof(AddCategoryDialogFragment).ToUpperInvariant()}";

        private Action<string> _onOkClicked;
        private Action<string> _onCancelClicked;

        private EditText _editText;
        private Context _context;
        private AlertDialog _alertDialog;

        // The system rebuilds a restored fragment through this constructor; OnCreate then closes it.
        public AddCategoryDialogFragment()
        {
        }

        /// <summary>
        /// onNegativeClicked is optional. Both callbacks receive the box's text as it stands when
        /// the button is tapped.
        /// </summary>
        public AddCategoryDialogFragment(Action<string> onPositiveClicked, Action<string> onNegativeClicked = null)
        {
            _onOkClicked = onPositiveClicked;
            _onCancelClicked = onNegativeClicked;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // Kept for OnCreateDialog, which the fragment lifecycle runs after OnAttach.
            _context = context;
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


        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(_context);

            LayoutInflater inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            // Inflated with no parent because the AlertDialog supplies the container through
            // SetView.
            View view = inflater.Inflate(Resource.Layout.category_edit, null);
            _editText = view.FindViewById<EditText>(Resource.Id.newCategoryTextBox);
            builder.SetView(view);
            builder.SetTitle(ArrangeResources.B_NewCategory);
            builder.SetPositiveButton(ArrangeResources.B_Create, (sender, e) =>
            {
                _onOkClicked?.Invoke(_editText.Text);
            });
            builder.SetNegativeButton(ArrangeResources.B_Cancel, (sender, e) =>
            {
                _onCancelClicked?.Invoke(_editText.Text);
            });
            _alertDialog = builder.Create();
            _editText.FocusChange += EditText_FocusChange;
            return _alertDialog;
        }

        /// <summary>
        /// Forces the soft keyboard open while the name box has focus and hides it when focus
        /// leaves.
        /// </summary>
        private void EditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                _alertDialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            }
            else
            {
                _alertDialog.Window.SetSoftInputMode(SoftInput.StateHidden);
            }
        }
    }
}
