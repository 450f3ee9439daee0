// Stand-in of the old sign-in client API (Microsoft.Identity.Client) for this project: only the members that
// the app's assemblies call, written from those callers. No server is asked: interactive sign-in signs in one
// local account (its name from the environment variable ARRANGE_ACCOUNT_NAME, default "user@example.com") and
// issues a random access token that expires after an hour; silent sign-in works only for that signed-in
// account; Remove signs it out. The signed-in state is kept per process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Microsoft.Identity.Client
{
	public interface IUser
	{
		string DisplayableId { get; }
	}

	/// <summary>The window an interactive sign-in would show over (an activity on a phone).</summary>
	public class UIParent
	{
		public UIParent(object activity)
		{
		}
	}

	public class AuthenticationResult
	{
		public string AccessToken { get; internal set; }
		public DateTimeOffset ExpiresOn { get; internal set; }
	}

	public class MsalServiceException : Exception
	{
		public MsalServiceException(string errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}

		public string ErrorCode { get; }
	}

	/// <summary>A failure on the client's side, for example "authentication_canceled" when the user cancels sign-in.</summary>
	public class MsalClientException : Exception
	{
		public MsalClientException(string errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}

		public string ErrorCode { get; }
	}

	public class PublicClientApplication
	{
		static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);
		static readonly object Gate = new object();
		static readonly List<Account> SignedIn = new List<Account>();

		public PublicClientApplication(string clientId)
		{
		}

		public string RedirectUri { get; set; }

		/// <summary>A snapshot, so callers may remove users while walking it.</summary>
		public IEnumerable<IUser> Users
		{
			get { lock (Gate) return SignedIn.ToArray(); }
		}

		public Task<AuthenticationResult> AcquireTokenSilentAsync(string[] scopes, IUser user)
		{
			lock (Gate)
			{
				var account = user as Account;
				if (account == null || !SignedIn.Contains(account))
					throw new MsalServiceException("user_null", "No signed-in account; an interactive sign-in is required.");
				if (account.Token == null || account.Token.ExpiresOn <= DateTimeOffset.Now)
					account.Token = NewToken();
				return Task.FromResult(account.Token);
			}
		}

		public Task<AuthenticationResult> AcquireTokenAsync(string[] scopes, UIParent parent)
		{
			var name = Environment.GetEnvironmentVariable("ARRANGE_ACCOUNT_NAME");
			if (string.IsNullOrEmpty(name))
				name = "user@example.com";
			lock (Gate)
			{
				var account = SignedIn.FirstOrDefault(a => a.DisplayableId == name);
				if (account == null)
					SignedIn.Add(account = new Account(name));
				account.Token = NewToken();
				return Task.FromResult(account.Token);
			}
		}

		public void Remove(IUser user)
		{
			lock (Gate)
				SignedIn.Remove(user as Account);
		}

		static AuthenticationResult NewToken() => new AuthenticationResult
		{
			AccessToken = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)),
			ExpiresOn = DateTimeOffset.Now + TokenLifetime
		};

		class Account : IUser
		{
			public Account(string name) { DisplayableId = name; }
			public string DisplayableId { get; }
			public AuthenticationResult Token { get; set; }
		}
	}
}
