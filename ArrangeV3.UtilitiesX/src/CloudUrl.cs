using System;

namespace ArrangeV3.UtilitiesX
{
	/// <summary>
	/// Points a cloud URL that the code names at the host in the environment variable ARRANGE_CLOUD_URL (for
	/// example http://127.0.0.1:5080): the URL keeps its path and query and takes that scheme, host and port.
	/// Unset, the URL stays as written.
	/// </summary>
	public static class CloudUrl
	{
		public static string Resolve(string url)
		{
			var cloudUrl = Environment.GetEnvironmentVariable("ARRANGE_CLOUD_URL");
			if (string.IsNullOrEmpty(cloudUrl))
				return url;
			var host = new Uri(cloudUrl);
			var builder = new UriBuilder(url) { Scheme = host.Scheme, Host = host.Host, Port = host.Port };
			return builder.Uri.AbsoluteUri;
		}
	}
}
