/*
 * Holds the Microsoft Graph base URLs for the stable v1.0 and beta endpoints.
 */
namespace Arrange.LiveSDKProvider
{
    public class GraphAPIConsts
    {
        public const string BaseGraphUrl = "https://graph.microsoft.com/v1.0";
        public const string BaseGraphUrlBeta = "https://graph.microsoft.com/beta";
    }
}
