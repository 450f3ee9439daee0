/*
 * Holds the client id, client secret and redirect URL that an app registration needs, with the
 * desktop sign-in page as the redirect when none is given.
 */
using ArrangeV3.UtilitiesX;

namespace ArrangeV3.OneDrive
{
    public class AppSpec
    {
        public AppSpec(string clientId, string clientSecret, string redirectUrl = @"https://login.live.com/oauth20_desktop.srf")
        {
            ClientId = clientId.IsNotNullOrEmpty(nameof(clientId));
            ClientSecret = clientSecret.IsNotNullOrEmpty(nameof(clientSecret));
            // An explicit null gets the same desktop default as an omitted argument.
            RedirectUrl = redirectUrl ?? @"https://login.live.com/oauth20_desktop.srf";
        }

        public string ClientId { get; set; }

        public string ClientSecret { get; set; }

        public string RedirectUrl { get; set; }
    }
}
