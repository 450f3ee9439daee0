using System;

namespace ArrangeV3.OneDrive.Authentications
{
    /// <summary>
    /// No token could be had: no auth code, a refused code exchange, or no authentication before a call.
    /// </summary>
    public class AuthenticationFailedException : Exception
    {
        public AuthenticationFailedException(string message) : base(message)
        {
        }
    }
}
