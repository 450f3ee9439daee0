/*
 * Asks for a new item's title in a small dialog and hands the typed text to a callback when Create
 * is pressed. OnAttach stores the context that OnCreateDialog uses to build the dialog and inflate
 * its content view, so attach must run before the dialog is built. The soft keyboard is kept up
 * while the title box has focus and hidden when focus leaves.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Arrange.Services.Interfaces;

namespace ArrangeV3.Droid.DialogFragments
{
    public class QuickAddDialogFragment : Android.Support.V4.App.DialogFragment, IDialogInterfaceOnClickListener
    {
        public static readonly string TAG = $"X:{nameof(QuickAddDialogFragment)}";

        private Context _context;
        private AlertDialog _alertDialog;
        private EditText _titleEditText;
        private Action<string> _onOkClicked;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A recreated instance lacks the callback, so it closes at once.
            if (savedInstanceState != null)
            {
                Dismiss();
            }
        }

        public static QuickAddDialogFragment NewInstance(Action<string> onOkClicked)
        {
            return new QuickAddDialogFragment
            {
                _onOkClicked = onOkClicked
            };
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(_context);

            var dialogContentView = _context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>().Inflate(Resource.Layout.QuickAddContentView, null);

            // Kept so OnClick can read the title when a button is pressed.
            _titleEditText = dialogContentView.FindViewById<EditText>(Resource.Id.NewTitle);
            builder.SetView(dialogContentView);

            builder.SetTitle(Resource.String.CreateNewItemAreaTitle);

            builder.SetPositiveButton(Resource.String.Create, this);
            builder.SetNegativeButton(Resource.String.Cancel, this);

            // Stored so the focus handler can reach the dialog's window.
            _alertDialog = builder.Create();

            dialogContentView.FindViewById<EditText>(Resource.Id.NewTitle).FocusChange += NewTitleEditText_FocusChange;

            return _alertDialog;
        }

        private void NewTitleEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // StateAlwaysVisible brings the keyboard up as soon as the field gains focus.
                _alertDialog.Window.SetSoftInputMode(Android.Views.SoftInput.StateAlwaysVisible);
            }
            else
            {
                _alertDialog.Window.SetSoftInputMode(Android.Views.SoftInput.StateHidden);
            }
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            _context = context;
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // Both buttons route here; only Create passes the text on, and Cancel just closes.
            if (which == (int)DialogButtonType.Positive)
            {
                _onOkClicked?.Invoke(_titleEditText.Text);
            }

            dialog.Dismiss();
        }
    }
}
