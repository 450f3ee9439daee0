// Stand-in of the Graph client calls (Microsoft.Graph) for this project: only the members that the app's
// assemblies call, written from those callers. `client.Me.Drive.Request().GetAsync()` sends a real
// GET {baseUrl}/me/drive, lets the authentication provider set its header, and returns the drive; an answer
// other than success throws.
using System;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Microsoft.Graph
{
	public interface IAuthenticationProvider
	{
		Task AuthenticateRequestAsync(HttpRequestMessage request);
	}

	public class DelegateAuthenticationProvider : IAuthenticationProvider
	{
		readonly Func<HttpRequestMessage, Task> _authenticate;

		public DelegateAuthenticationProvider(Func<HttpRequestMessage, Task> authenticate)
		{
			_authenticate = authenticate;
		}

		public Task AuthenticateRequestAsync(HttpRequestMessage request) => _authenticate(request);
	}

	public interface IGraphServiceClient
	{
		UserRequestBuilder Me { get; }
	}

	public class GraphServiceClient : IGraphServiceClient
	{
		public GraphServiceClient(string baseUrl, IAuthenticationProvider authenticationProvider)
		{
			Me = new UserRequestBuilder(baseUrl.TrimEnd('/') + "/me", authenticationProvider);
		}

		public UserRequestBuilder Me { get; }
	}

	public class UserRequestBuilder
	{
		internal UserRequestBuilder(string url, IAuthenticationProvider provider)
		{
			Drive = new DriveRequestBuilder(url + "/drive", provider);
		}

		public DriveRequestBuilder Drive { get; }
	}

	public class DriveRequestBuilder
	{
		readonly string _url;
		readonly IAuthenticationProvider _provider;

		internal DriveRequestBuilder(string url, IAuthenticationProvider provider)
		{
			_url = url;
			_provider = provider;
		}

		public DriveRequest Request() => new DriveRequest(_url, _provider);
	}

	public class DriveRequest
	{
		static readonly HttpClient Http = new HttpClient();
		readonly string _url;
		readonly IAuthenticationProvider _provider;

		internal DriveRequest(string url, IAuthenticationProvider provider)
		{
			_url = url;
			_provider = provider;
		}

		public async Task<Drive> GetAsync()
		{
			using (var request = new HttpRequestMessage(HttpMethod.Get, _url))
			{
				await _provider.AuthenticateRequestAsync(request).ConfigureAwait(false);
				using (var response = await Http.SendAsync(request).ConfigureAwait(false))
				{
					var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						throw new HttpRequestException($"GET {_url} answered {(int)response.StatusCode}: {body}", null, response.StatusCode);
					return JsonSerializer.Deserialize<Drive>(body);
				}
			}
		}
	}

	public class Drive
	{
		/// <summary>
		/// Only the id is read from the answer, unlike the Graph Drive type, which also maps owner,
		/// quota and other fields.
		/// </summary>
		[JsonPropertyName("id")]
		public string Id { get; set; }
	}
}
