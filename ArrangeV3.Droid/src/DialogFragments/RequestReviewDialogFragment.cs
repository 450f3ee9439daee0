/*
 * Asks the user whether to leave a review, with Ok and Later buttons that each call their own
 * callback. The context saved in OnAttach is used to build the dialog and inflate its view, so
 * attach must run before OnCreateDialog. The utilities and settings services are resolved through
 * the service locator only when their Value is first read.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Arrange.Services.Interfaces;
using CommonServiceLocator;

namespace ArrangeV3.Droid.DialogFragments
{
    public class RequestReviewDialogFragment : Android.Support.V4.App.DialogFragment
    {
        public static readonly string TAG = $"X:{nameof(RequestReviewDialogFragment)}";

        private Lazy<IArrangeUtilitiesX> _utilities = new Lazy<IArrangeUtilitiesX>(() => ServiceLocator.Current.GetInstance<IArrangeUtilitiesX>());
        private Lazy<IArrangeLocalSettingsService> _localSettings = new Lazy<IArrangeLocalSettingsService>(() => ServiceLocator.Current.GetInstance<IArrangeLocalSettingsService>());
        private Context _context;
        private Action _onYes;
        private Action _onNo;

        public static RequestReviewDialogFragment NewInstance(Action onYes, Action onNo)
        {
            return new RequestReviewDialogFragment
            {
                _onYes = onYes,
                _onNo = onNo
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The callbacks live only in fields, so a restored instance has none and closes at
            // once.
            if (savedInstanceState != null)
            {
                Dismiss();
            }
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            _context = context;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(_context);

            // The content view comes from a layout, and nothing in it is read back.
            var dialogContentView = _context.GetSystemService(Context.LayoutInflaterService).JavaCast<Android.Views.LayoutInflater>().Inflate(Resource.Layout.RequestReviewContentView, null);

            builder.SetTitle(Resource.String.RequestReviewTitle);
            builder.SetView(dialogContentView);

            // Later maps to _onNo and Ok maps to _onYes. AlertDialog closes itself after either
            // button, so neither handler dismisses it.
            builder.SetNegativeButton(Resource.String.Later, delegate
            {
                _onNo?.Invoke();
            });

            builder.SetPositiveButton(Resource.String.Ok, delegate
            {
                _onYes?.Invoke();
            });

            return builder.Create();
        }
    }
}
