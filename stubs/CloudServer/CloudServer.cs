// Stand-in of the cloud endpoints that this project calls, for running and testing without the real services:
// the OneDrive item API that OneDriveClient uses (under /v1.0/ and /v1.0/me/), Graph's me/drive (under
// /beta/ and /v1.0/), and the Live token endpoint that OneDriveAuthService posts to. The drive is a folder
// on disk. Bound to 127.0.0.1 only. API requests without a bearer token are answered 401; any bearer token is
// taken (the sign-in stand-in issues its tokens locally). See README.md for how to start it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Arrange.CloudServer
{
	public static class CloudServer
	{
		/// <summary>
		/// Folder: --folder or ARRANGE_CLOUD_FOLDER (default ./cloud-data). Port: --urls or ASPNETCORE_URLS, else the
		/// port of ARRANGE_CLOUD_URL, else 5080.
		/// </summary>
		public static void Main(string[] args)
		{
			var config = new ConfigurationBuilder().AddEnvironmentVariables("ASPNETCORE_").AddCommandLine(args).Build();
			var folder = config["folder"] ?? Environment.GetEnvironmentVariable("ARRANGE_CLOUD_FOLDER") ?? "cloud-data";
			var url = config["urls"]?.Split(';')[0].Replace("*", "localhost").Replace("+", "localhost")
				?? Environment.GetEnvironmentVariable("ARRANGE_CLOUD_URL");
			var port = string.IsNullOrEmpty(url) ? 5080 : new Uri(url).Port;
			var app = Start(folder, port);
			Console.WriteLine($"Cloud stand-in on {app.Urls.First()}, files in {Path.GetFullPath(folder)}");
			app.WaitForShutdown();
		}

		/// <summary>Starts the server on 127.0.0.1:port (0 picks a free port; read it from Urls). Stop it with StopAsync/Dispose.</summary>
		public static WebApplication Start(string folder, int port, int pageSize = 200)
		{
			var builder = WebApplication.CreateSlimBuilder();
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
			var app = builder.Build();
			app.Run(new CloudDrive(folder, pageSize).HandleAsync);
			app.Start();
			return app;
		}
	}

	sealed class CloudDrive
	{
		static readonly Regex ApiPath = new Regex(@"^/(?:v1\.0|beta)(?:/me)?/(drives?)(/.*)?$");
		static readonly JsonSerializerOptions Json = new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };
		static readonly FileExtensionContentTypeProvider ContentTypes = new FileExtensionContentTypeProvider();
		readonly string _root;
		readonly int _pageSize;
		readonly object _gate = new object();
		readonly HashSet<string> _usedCodes = new HashSet<string>();
		readonly ConcurrentDictionary<string, string> _downloads = new ConcurrentDictionary<string, string>();

		public CloudDrive(string folder, int pageSize)
		{
			_root = Path.GetFullPath(folder);
			Directory.CreateDirectory(_root);
			_pageSize = pageSize;
		}

		record Reply(int Status, object Body = null, string Location = null, byte[] Bytes = null);

		public async Task HandleAsync(HttpContext ctx)
		{
			var req = ctx.Request;
			var path = req.Path.Value ?? "";
			var origin = $"{req.Scheme}://{req.Host}";
			Reply reply;
			if (path == "/oauth20_token.srf" && HttpMethods.IsPost(req.Method))
				reply = Token(req.HasFormContentType ? await req.ReadFormAsync() : null);
			else if (path.StartsWith("/download/") && HttpMethods.IsGet(req.Method))
				reply = _downloads.TryGetValue(path.Substring(10), out var rel) && File.Exists(Full(rel))
					? new Reply(200, Bytes: File.ReadAllBytes(Full(rel))) : new Reply(404);
			else if (!(ApiPath.Match(path) is var m && m.Success))
				reply = new Reply(404);
			else if (!(req.Headers.Authorization.ToString() is var auth)
				|| !auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || auth.Substring(7).Trim().Length == 0)
			{
				ctx.Response.Headers.WWWAuthenticate = "Bearer";
				reply = new Reply(401, new { error = new { code = "unauthenticated", message = "A bearer token is required." } });
			}
			else
			{
				var body = new MemoryStream();
				await req.Body.CopyToAsync(body);
				lock (_gate)
					reply = Handle(req, origin, m.Groups[1].Value, m.Groups[2].Value, body.ToArray());
			}
			ctx.Response.StatusCode = reply.Status;
			if (reply.Location != null)
				ctx.Response.Headers.Location = reply.Location;
			if (reply.Bytes != null)
			{
				ctx.Response.ContentType = "application/octet-stream";
				await ctx.Response.Body.WriteAsync(reply.Bytes);
			}
			else if (reply.Body != null)
			{
				ctx.Response.ContentType = "application/json";
				await ctx.Response.WriteAsync(JsonSerializer.Serialize(reply.Body, Json));
			}
		}

		/// <summary>An authorization code is exchanged for a token once; a used or missing code is refused.</summary>
		Reply Token(IFormCollection form)
		{
			string Field(string name) => form?[name].ToString();
			lock (_gate)
				if (Field("grant_type") != "authorization_code" || string.IsNullOrEmpty(Field("client_id"))
					|| string.IsNullOrEmpty(Field("client_secret")) || string.IsNullOrEmpty(Field("redirect_uri"))
					|| string.IsNullOrEmpty(Field("code")) || !_usedCodes.Add(Field("code")))
					return new Reply(400, new { error = "invalid_grant", error_description = "The code is missing, used or the request incomplete." });
			var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
			return new Reply(200, new { token_type = "bearer", expires_in = 3600, access_token = token, user_id = UserId() });
		}

		Reply Handle(HttpRequest req, string origin, string kind, string rest, byte[] body)
		{
			var method = req.Method;
			if (kind == "drives")
				return !HttpMethods.IsGet(method) ? new Reply(404) : rest == "" ? new Reply(200, new { value = new[] { Drive() } })
					: rest == "/" + DriveId() ? new Reply(200, Drive()) : new Reply(404);
			if (rest == "" && HttpMethods.IsGet(method))
				return new Reply(200, Drive());

			string action = null;
			foreach (var a in new[] { ":/content", ":/copy", "/content", "/children" })
				if (rest.EndsWith(a) && (a[0] == ':' || !rest.Contains(':')))
				{
					action = a.TrimStart(':', '/');
					rest = rest.Substring(0, rest.Length - a.Length);
					break;
				}
			string rel;
			if (rest == "/root")
				rel = "";
			else if (rest.StartsWith("/root:"))
				rel = Normalize(rest.Substring(6).TrimEnd(':'));
			else if (rest.StartsWith("/items/"))
			{
				var x = rest.Substring(7);
				var i = x.IndexOf(":/");
				rel = FromId(i < 0 ? x : x.Substring(0, i));
				if (i >= 0 && rel != null)
					rel = Normalize(rel + "/" + x.Substring(i + 2).TrimEnd(':'));
			}
			else
				return new Reply(404);
			if (rel == null)
				return new Reply(400, new { error = new { code = "invalidRequest", message = "Bad item path or id." } });

			var full = Full(rel);
			bool isFile = File.Exists(full), exists = isFile || Directory.Exists(full);
			switch ((method, action))
			{
				case ("GET", null):
					if (!exists)
						return NotFound();
					var tag = req.Headers.IfNoneMatch.ToString().Trim('"');
					var item = Item(rel);
					return tag.Length > 0 && (tag == item.eTag || tag == item.cTag) ? new Reply(304) : new Reply(200, item);
				case ("GET", "children"):
					if (!Directory.Exists(full))
						return NotFound();
					// $skiptoken is a plain entry offset and $top is ignored, unlike OneDrive,
					// where the skip token is opaque and $top sets the page size; a missing or
					// unparsable token gives 0, the first page.
					int.TryParse(req.Query["$skiptoken"], out var skip);
					var names = Directory.EnumerateFileSystemEntries(full).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToList();
					var page = names.Skip(skip).Take(_pageSize).Select(n => Item(Normalize(rel + "/" + n))).ToList();
					var next = skip + _pageSize < names.Count ? $"{origin}{req.Path}?$skiptoken={skip + _pageSize}" : null;
					return new Reply(200, new Dictionary<string, object> { ["value"] = page, ["@odata.nextLink"] = next });
				case ("GET", "content"):
					if (!isFile)
						return NotFound();
					var key = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
					// Download keys stay valid for the life of the server, unlike OneDrive, whose
					// pre-authenticated download links expire after a short time.
					_downloads[key] = rel;
					return new Reply(302, Location: $"{origin}/download/{key}");
				case ("PUT", "content"):
					var ifMatch = req.Headers.IfMatch.ToString().Trim('"');
					if (rel == "" || Directory.Exists(full))
						return new Reply(409, new { error = new { code = "nameAlreadyExists", message = "A folder has that name." } });
					if (ifMatch.Length > 0 && (!isFile || (ifMatch != Item(rel).eTag && ifMatch != Item(rel).cTag)))
						return new Reply(412, new { error = new { code = "resourceModified", message = "The eTag does not match." } });
					Directory.CreateDirectory(Path.GetDirectoryName(full));
					File.WriteAllBytes(full, body);
					return new Reply(isFile ? 200 : 201, Item(rel));
				case ("POST", "copy"):
				case ("PATCH", null):
					if (!exists || rel == "")
						return NotFound();
					var text = Encoding.UTF8.GetString(body);
					// Only a parent path containing "root:" is read; a parent given by id is
					// ignored and the item keeps its folder, unlike OneDrive, which accepts a
					// parent id.
					var parent = Field(text, "path") is string p && p.IndexOf("root:") is var r && r >= 0 ? Normalize(p.Substring(r + 5)) : Normalize(Path.GetDirectoryName(rel));
					var dest = parent == null ? null : Normalize(parent + "/" + (Field(text, "name") ?? Path.GetFileName(rel)));
					if (dest == null)
						return new Reply(400, new { error = new { code = "invalidRequest", message = "Bad parent path or name." } });
					if (File.Exists(Full(dest)) || Directory.Exists(Full(dest)))
						return new Reply(409, new { error = new { code = "nameAlreadyExists", message = "The target exists." } });
					Directory.CreateDirectory(Path.GetDirectoryName(Full(dest)));
					// The copy is finished before the reply, and the 202 carries no Location
					// header, unlike OneDrive, which copies in the background and returns a
					// monitor URL; folders are refused here, though OneDrive copies them.
					if (action == "copy")
					{
						if (!isFile)
							return new Reply(400, new { error = new { code = "invalidRequest", message = "Only files are copied." } });
						File.Copy(full, Full(dest));
						return new Reply(202);
					}
					if (isFile)
						File.Move(full, Full(dest));
					else
						Directory.Move(full, Full(dest));
					return new Reply(200, Item(dest));
				case ("DELETE", null):
					if (!exists || rel == "")
						return NotFound();
					// Deletion is permanent and the quota's deleted count is always 0, unlike
					// OneDrive, which moves deleted items to the recycle bin.
					if (isFile)
						File.Delete(full);
					else
						Directory.Delete(full, true);
					return new Reply(204);
				default:
					return new Reply(405);
			}
		}

		static Reply NotFound() => new Reply(404, new { error = new { code = "itemNotFound", message = "The item does not exist." } });

		/// <summary>The value of a field in the request body; the client's copy/move body is JSON-like with bare names.</summary>
		static string Field(string text, string name)
		{
			var m = Regex.Match(text, "\"?" + name + "\"?\\s*:\\s*\"([^\"]*)\"");
			return m.Success ? m.Groups[1].Value : null;
		}

		/// <summary>A relative path with '/' separators ("" is the root); null when it leaves the drive.</summary>
		static string Normalize(string path)
		{
			var parts = (path ?? "").Replace('\\', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
			return parts.Any(s => s == "." || s == "..") ? null : string.Join("/", parts);
		}

		string Full(string rel) => Path.Combine(_root, rel.Replace('/', Path.DirectorySeparatorChar));

		/// <summary>
		/// Ids are the hex of the relative path, so a moved or renamed item gets a new id, unlike
		/// OneDrive, where an item keeps its id.
		/// </summary>
		static string ToId(string rel) => rel == "" ? "root" : Convert.ToHexString(Encoding.UTF8.GetBytes(rel));

		static string FromId(string id)
		{
			if (id == "root")
				return "";
			try { return Normalize(Encoding.UTF8.GetString(Convert.FromHexString(id))); }
			catch (FormatException) { return null; }
		}

		class ItemJson
		{
			public string id { get; set; }
			public string name { get; set; }
			public long size { get; set; }
			public string eTag { get; set; }
			public string cTag { get; set; }
			public object file { get; set; }
			public object folder { get; set; }
		}

		/// <summary>The tags follow the last write time, so every upload changes them.</summary>
		ItemJson Item(string rel)
		{
			var full = Full(rel);
			var isFile = File.Exists(full);
			FileSystemInfo info = isFile ? new FileInfo(full) : new DirectoryInfo(full);
			// Both tags come from the last write time, which a move keeps, so a rename leaves the
			// eTag unchanged, unlike OneDrive, whose eTag also changes with metadata.
			var stamp = info.LastWriteTimeUtc.Ticks.ToString("x");
			var name = rel == "" ? "root" : Path.GetFileName(full);
			return new ItemJson
			{
				id = ToId(rel),
				name = name,
				size = isFile ? ((FileInfo)info).Length : Directory.EnumerateFiles(full, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length),
				eTag = "e" + stamp,
				cTag = "c" + stamp,
				file = isFile ? new { mimeType = ContentTypes.TryGetContentType(name, out var type) ? type : "application/octet-stream" } : null,
				folder = isFile ? null : new { childCount = Directory.EnumerateFileSystemEntries(full).Count() }
			};
		}

		static string AccountName()
		{
			var name = Environment.GetEnvironmentVariable("ARRANGE_ACCOUNT_NAME");
			return string.IsNullOrEmpty(name) ? "user@example.com" : name;
		}

		static string UserId() => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(AccountName()))).Substring(0, 16);

		string DriveId() => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(_root))).Substring(0, 16);

		object Drive()
		{
			var used = Directory.EnumerateFiles(_root, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length);
			var free = new DriveInfo(_root).AvailableFreeSpace;
			return new
			{
				id = DriveId(),
				driveType = "personal",
				owner = new { user = new { id = UserId(), displayName = AccountName() } },
				quota = new { total = used + free, used, remaining = free, deleted = 0, state = "normal" }
			};
		}
	}
}
