using Microsoft.Identity.Client;
using Newtonsoft.Json;
using System;

namespace Arrange.LiveSDKProvider
{
    /// <summary>
    /// An access token with its expiry, built from a sign-in result or read from the Live token endpoint's
    /// JSON (access_token, token_type, expires_in), and passed between activities as JSON.
    /// </summary>
    public class AuthenticationResultWrapper
    {
        public AuthenticationResultWrapper()
        {
        }

        /// <summary>
        /// A null result (a failed silent sign-in) gives a wrapper without a token.
        /// </summary>
        public AuthenticationResultWrapper(AuthenticationResult result, string tokenType)
        {
            TokenType = tokenType;
            if (result != null)
            {
                AccessToken = result.AccessToken;
                TokenExpiration = result.ExpiresOn.LocalDateTime;
                ExpiresInSeconds = (long)(result.ExpiresOn - DateTimeOffset.Now).TotalSeconds;
            }
        }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [JsonProperty("expires_in")]
        public long ExpiresInSeconds { get; set; }

        /// <summary>
        /// Local time after which the token is no longer used.
        /// </summary>
        public DateTime TokenExpiration { get; set; }

        [JsonIgnore]
        public bool IsAccessTokenExpired => DateTime.Now >= TokenExpiration;
    }
}
