using System;

namespace ArrangeV3.OneDrive.Authentications
{
    /// <summary>
    /// The cached access token has expired; authenticate again.
    /// </summary>
    public class AccessTokenExpiredException : Exception
    {
        public AccessTokenExpiredException(string message) : base(message)
        {
        }
    }
}
