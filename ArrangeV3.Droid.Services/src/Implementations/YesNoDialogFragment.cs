/*
 * Shows a two-button alert dialog with a title and a message, a custom view, or both. The
 * NewInstance factories store everything in fields, not in the fragment's arguments, so an
 * instance the system re-creates has none of it. OnCreate dismisses such an instance at once, and
 * OnCreateDialog gives it a plain dialog. On dismissal, the optional ManualResetEventSlim is set
 * so a thread waiting on it can continue.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using System;
using System.Threading;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class YesNoDialogFragment : DialogFragment
    {
        /// <summary>
        /// The uppercased type name with a prefix, giving "X:YESNODIALOGFRAGMENT".
        /// </summary>
        public static readonly string TAG = $"X:{typeof(YesNoDialogFragment).Name.ToUpperInvariant()}";

        private Context _context;
        private string _title;
        private string _message;
        private string _yesButtonText;
        private string _noButtonText;
        private View _customView;
        private ManualResetEventSlim _signalOnDismiss;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A non-null saved state means the fragment was re-created and its fields are empty,
            // so it closes itself.
            if (savedInstanceState != null)
            {
                Dismiss();
            }
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);

            if (_signalOnDismiss != null)
            {
                // This runs on every dismissal, so a waiting thread is released whatever the
                // answer.
                _signalOnDismiss.Set();
            }
        }

        /// <summary>
        /// Resolves the resource ids to strings through the context. Absent button ids stay null,
        /// so the string overload applies its "Yes" and "No" defaults.
        /// </summary>
        public static YesNoDialogFragment
            NewInstance(Context context,
            int titleResId,
            int messageResId,
            int? yesButtonTextResId = null,
            int? noButtonTextResId = null,
            Action<Android.Content.DialogClickEventArgs> yesHandler = null,
            Action<Android.Content.DialogClickEventArgs> noHandler = null,
            View customView = null,
            ManualResetEventSlim signalOnDismiss = null
            )
        {
            var title = context.GetString(titleResId);
            var message = context.GetString(messageResId);
            string yesText = null;
            string noText = null;

            if (yesButtonTextResId.HasValue)
            {
                yesText = context.GetString(yesButtonTextResId.Value);
            }

            if (noButtonTextResId.HasValue)
            {
                noText = context.GetString(noButtonTextResId.Value);
            }

            return NewInstance(context, title, message, yesText, noText, yesHandler, noHandler, customView, signalOnDismiss);
        }

        public static
            YesNoDialogFragment NewInstance(Context context,
                                            string title,
                                            string message,
                                            string yesButtonText = null,
                                            string noButtonText = null,
                                            Action<DialogClickEventArgs> yesHandler = null,
                                            Action<DialogClickEventArgs> noHandler = null,
                                            View customView = null,
                                            ManualResetEventSlim signalOnDismiss = null)
        {
            YesNoDialogFragment yesNoDialog = new YesNoDialogFragment();

            yesNoDialog._context = context;
            yesNoDialog._title = title ?? "No Title";
            // A dialog needs a message or a custom view, and with both null this throws
            // ArgumentNullException.
            if (message == null && customView == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            yesNoDialog._message = message;
            yesNoDialog._yesButtonText = yesButtonText ?? "Yes";
            yesNoDialog._noButtonText = noButtonText ?? "No";

            if (yesHandler != null)
            {
                // Adapts the caller's Action to the EventHandler the builder expects and drops the
                // sender.
                yesNoDialog._yesHandler = (sender, e) =>
                {
                    yesHandler(e);
                };
            }

            if (noHandler != null)
            {
                yesNoDialog._noHandler = (sender, e) =>
                {
                    noHandler(e);
                };
            }
            yesNoDialog._customView = customView;
            yesNoDialog._signalOnDismiss = signalOnDismiss;

            return yesNoDialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        /// <summary>
        /// No-op defaults mean a button without a handler still closes the dialog and does nothing
        /// else.
        /// </summary>
        private EventHandler<DialogClickEventArgs> _yesHandler = delegate { };
        private EventHandler<DialogClickEventArgs> _noHandler = delegate { };

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // A restored instance has no context; it gets a plain dialog that OnCreate's dismiss closes.
            if (_context == null)
            {
                return base.OnCreateDialog(savedInstanceState);
            }

            var alert = new Android.App.AlertDialog.Builder(_context);
            alert.SetTitle(_title);

            // A null or empty message adds no message area, so a custom view can stand alone.
            if (!string.IsNullOrEmpty(_message))
            {
                alert.SetMessage(_message);
            }

            if (_customView != null)
            {
                alert.SetView(_customView);
            }
            // No is the negative button and Yes the positive one.
            alert.SetNegativeButton(_noButtonText, _noHandler);
            alert.SetPositiveButton(_yesButtonText, _yesHandler);

            return alert.Create();
        }
    }
}
