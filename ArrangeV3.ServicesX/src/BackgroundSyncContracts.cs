/*
 * Holds string key names for background sync; each constant's value equals its name.
 */
namespace ArrangeV3.ServicesX
{
    public class BackgroundSyncContracts
    {
        public const string AccessToken = "AccessToken";
        public const string Scopes = "Scopes";
        public const string IsSupressingNotificationOnSuccess = "IsSupressingNotificationOnSuccess";
    }
}
