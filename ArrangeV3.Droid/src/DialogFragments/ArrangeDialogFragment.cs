/*
 * Provides a reusable AlertDialog fragment for subclasses that supply a content view and a way to
 * read typed data from it. OnCreateDialog asks the subclass for its view and adds an optional
 * title. It then adds two buttons whose labels fall back to the OK and Cancel string resources.
 * Either tap calls GetData and passes the result to that button's callback.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.Resources;
using ArrangeV3.Models.Entities;
using System;

namespace ArrangeV3.Droid.DialogFragments
{
    // For simple dialogs that contain typed data and a custom view
    abstract class ArrangeDialogFragment<TData> : Android.Support.V4.App.DialogFragment
    {
        protected Action<TData> _onOkClicked;
        protected Action<TData> _onCancelClicked;

        /// <summary>
        /// Assigned only after OnCreateDialogView returns, so subclasses see null while building
        /// their view.
        /// </summary>
        protected AlertDialog ThisDialog { get; private set; }
        public ArrangeDialogFragment(Action<TData> positiveAction, Action<TData> negativeAction, string title = null, 
            string positiveButtonText = null, string negativeButtonText = null)
        {
            _onOkClicked = positiveAction;
            _onCancelClicked = negativeAction;
            _title = title;
            _positiveButtonText = positiveButtonText;
            _negativeButtonText = negativeButtonText;
        }

        private Context _context;
        private string _positiveButtonText;
        private string _negativeButtonText;
        private string _title;

        protected abstract View OnCreateDialogView(LayoutInflater inflater);
        protected abstract TData GetData();

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            _context = context;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Callbacks are not part of saved state, so a fragment recreated after a restore
            // closes itself.
            if (savedInstanceState != null)
            {
                Dismiss();
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(_context);
            var inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            View view = OnCreateDialogView(inflater);
            builder.SetView(view);
            if (!string.IsNullOrEmpty(_title))
            {
                builder.SetTitle(_title);
            }
            // Null or empty button text falls back to the B_OK and B_Cancel resources. Passing
            // only "Save" as the positive text shows Save, while the negative label stays Cancel.
            string positive = string.IsNullOrEmpty(_positiveButtonText) ? GetString(Resource.String.B_OK): _positiveButtonText;
            string negative = string.IsNullOrEmpty(_negativeButtonText) ? GetString(Resource.String.B_Cancel) : _negativeButtonText;
            builder.SetPositiveButton(positive, (sender, e) =>
            {
                _onOkClicked?.Invoke(GetData());
            });
            builder.SetNegativeButton(negative, (sender, e) =>
            {
                // Cancel also collects data, so the negative callback gets whatever the user had
                // typed.
                _onCancelClicked?.Invoke(GetData());
            });
            ThisDialog = builder.Create();
            return ThisDialog;
        }
    }
}
