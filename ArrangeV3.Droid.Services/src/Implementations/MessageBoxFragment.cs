/*
 * Shows a plain alert dialog with a title and a message. NewInstance puts both into the fragment's
 * arguments Bundle, OnCreate reads them back into the properties, and OnCreateDialog builds the
 * AlertDialog from them. The dialog is built on the context from the current context holder, not
 * on the fragment's own activity.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.UtilitiesX;
using Arguments = ArrangeV3.UtilitiesX.Arguments;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using Fragment = Android.Support.V4.App.Fragment;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class MessageBoxFragment : DialogFragment
    {
        private const string ArgTitleKey = "ARG_TITLE";
        private const string ArgMessageKey = "ARG_MESSAGE";
        private Context _context;

        public string Title { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Storing the values in the Arguments Bundle lets the fragment framework restore them when
        /// it recreates the fragment.
        /// </summary>
        public static MessageBoxFragment NewInstance(string title, string message)
        {
            var args = new Bundle();
            args.PutString(ArgTitleKey, title);
            args.PutString(ArgMessageKey, message);

            return new MessageBoxFragment { Arguments = args };
        }

        /// <summary>
        /// Title and Message are overwritten from Arguments on every create, so setting the
        /// properties directly before showing has no effect. The method needs Arguments to be set,
        /// as NewInstance does.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this._context = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICurrentContextHolder>().Current;

            this.Title = this.Arguments.GetString(ArgTitleKey);
            this.Message = this.Arguments.GetString(ArgMessageKey);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container,
          Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }


        /// <summary>
        /// The builder sets only a title and a message and adds no buttons.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this._context);

            builder.SetTitle(this.Title);
            builder.SetMessage(this.Message);
            
            return builder.Create();
        }
    }
}
