/*
 * Shows the signed-in account and one button that signs in to or out of Microsoft Graph through
 * the GraphServiceProvider resolved from the service locator. The button's text holds the state.
 * OnClick compares it with the sign-in and sign-out strings to choose the action, and SignInAsync
 * and SignOut each rewrite it along with the user name. The name shown is the first user the
 * identity client knows, or a not-logged-in message when there is none.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Arrange.LiveSDKProvider;
using ArrangeV3.OneDrive;
using CommonServiceLocator;
using Microsoft.Identity.Client;

using static Android.Provider.Contacts.Intents;

namespace ArrangeV3.Droid.PageFragments
{
    public class ManageAccountFragment : Android.Support.V4.App.Fragment, View.IOnClickListener
    {
        private Context _context;
        private GraphServiceProvider _graphServiceProvider;
        private TextView _userNameTextView;
        private Button _signButton;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_editaccount, container, attachToRoot: false);

            // Services are resolved first because InitializeComponents reads the identity client's
            // users.
            InitializeServices();
            InitializeComponents(view);

            return view;
        }

        private void InitializeComponents(View view)
        {
            this._signButton = view.FindViewById<Button>(Resource.Id.editaccountSignButton);
            this._userNameTextView = view.FindViewById<TextView>(Resource.Id.editaccountUserNameTextView);

            this._signButton.SetOnClickListener(this);

            // A missing user and an empty displayable id are both shown as not logged in.
            var user = this._graphServiceProvider.IdentityClientApp.Users.FirstOrDefault()?.DisplayableId;
            if (string.IsNullOrEmpty(user))
            {
                this._userNameTextView.Text = this._context.GetString(Resource.String.editaccount_notloggedin);
                this._signButton.Text = this._context.GetString(Resource.String.editaccount_sign_in);
            }
            else
            {
                this._userNameTextView.Text = user;
                this._signButton.Text = this._context.GetString(Resource.String.editaccount_sign_out);
            }
        }

        private void InitializeServices()
        {
            this._graphServiceProvider = CommonServiceLocator.ServiceLocator.Current.GetInstance<GraphServiceProvider>();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            this._context = context;
        }

        /// <summary>
        /// Button text that matches neither string makes the click do nothing.
        /// </summary>
        public async void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.editaccountSignButton:
                    var buttonText = (v as Button).Text;
                    if (buttonText == this._context.GetString(Resource.String.editaccount_sign_in))
                    {
                        await SignInAsync();
                    }
                    else if (buttonText == this._context.GetString(Resource.String.editaccount_sign_out))
                    {
                        this.SignOut();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Signs in by requesting the user's drive through an authenticated Graph client, then asks
        /// for a token. The UI switches to signed in only when a non-empty access token comes back.
        /// A cancelled sign-in (error code authentication_canceled) is swallowed; any other
        /// exception leaves the method. The button stays disabled for the attempt and is re-enabled
        /// in finally.
        /// </summary>
        private async Task SignInAsync()
        {
            try
            {
                this._signButton.Enabled = false;


                // Null when the context is not an ArrangeAppCompatActivityBase; the null is passed
                // on to the provider unchanged.
                var uiParent = (this.Context as ArrangeAppCompatActivityBase)?.AuthUiParent;


                var client = this._graphServiceProvider.GetAuthenticatedClient(uiParent, "https://graph.microsoft.com/beta");
                await client.Me.Drive.Request().GetAsync();
                var result = await this._graphServiceProvider.GetTokenForUserAsync(uiParent, true);


                if (!string.IsNullOrEmpty(result?.AccessToken))
                {
                    this._signButton.Text = this._context.GetText(Resource.String.editaccount_sign_out);

                    this._userNameTextView.Text = this._graphServiceProvider.IdentityClientApp.Users.FirstOrDefault()?.DisplayableId
                        ?? this._context.GetText(Resource.String.editaccount_notloggedin);
                }
            }
            catch (MsalClientException ex)
                when (ex.ErrorCode == "authentication_canceled")
            {
            }
            finally
            {
                this._signButton.Enabled = true;
            }
        }

        /// <summary>
        /// Signs out of the provider and destroys the OneDrive client, then resets the labels so
        /// the next click signs in again.
        /// </summary>
        private void SignOut()
        {
            this._graphServiceProvider.SignOut();
            OneDriveClient.Destroy();

            this._userNameTextView.Text = this._context.GetText(Resource.String.editaccount_notloggedin);
            this._signButton.Text = this._context.GetText(Resource.String.editaccount_sign_in);
        }

    }
}
