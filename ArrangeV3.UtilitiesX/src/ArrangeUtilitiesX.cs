/*
 * Abstract base of shared helpers: gzip-compressed JSON serialization, deep copy through
 * DataContractSerializer, query-string parsing, dictionary lookup with fallback and HTTP status
 * checks. Decompression, URL invocation and connectivity checks are left to subclasses. The stream
 * overload of DecompressObjectAsync buffers the stream and passes the bytes to the abstract
 * byte-array overload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;


using Newtonsoft.Json;

using Arrange.Services.Interfaces;

namespace ArrangeV3.UtilitiesX
{
	public abstract class ArrangeUtilitiesX : IArrangeUtilitiesX
	{
		public void CheckCancellation(CancellationToken ct)
		{
			if (ct.IsCancellationRequested)
			{
				ct.ThrowIfCancellationRequested();
			}
		}

		public async Task<byte[]> CompressDataAsync<T>(T data, CancellationToken cancellationToken = default(CancellationToken))
		{
			string jsonString = JsonConvert.SerializeObject(data);
			var bytes = Encoding.UTF8.GetBytes(jsonString);

			using (var memoryStream = new MemoryStream()) {
				// The gzip stream must be disposed before ToArray, because disposal writes the
				// final compressed block; ToArray still works after the MemoryStream is closed.
				using (var gZipStream = new GZipStream(memoryStream, CompressionMode.Compress, false)) {
					await gZipStream.WriteAsync (bytes, 0, bytes.Length);
					await gZipStream.FlushAsync (cancellationToken);
				}
				memoryStream.Flush ();
				return memoryStream.ToArray ();
			}
		}

		public async Task<T> DecompressObjectAsync<T>(Stream compressedData)
		{
			byte[] bytes;
			using (var ms = new MemoryStream()) {
				await compressedData.CopyToAsync (ms);
				await compressedData.FlushAsync ();
				// The caller's stream is disposed here, so the caller cannot reuse it after this
				// call.
				compressedData.Dispose ();
				bytes = ms.ToArray ();
			}
			return await DecompressObjectAsync<T> (bytes);
		}

		public abstract Task<T> DecompressObjectAsync<T>(byte[] compressedData);

		public T Duplicate<T>(T origin, T fallback = default(T)) where T : new()
		{
			try {
				using (var stream = new MemoryStream ()) {
					DataContractSerializer serializer = new DataContractSerializer (typeof(T));
					serializer.WriteObject (stream, origin);
					stream.Position = 0;

					return (T)serializer.ReadObject (stream);
				}
			} catch {
				// Any serialization failure yields fallback instead of an exception.
				return fallback;
			}
		}

		public IDictionary<string, string> ParseQueryString (string url)
		{
			int queryIndex = url.IndexOf ('?');
			if (0 > queryIndex) {
				// Null, not an empty dictionary, means there is no query; the same holds when
				// nothing but '&' follows '?'.
				return null;
			}

			string[] keyValuePairs = url.Substring (queryIndex + 1).Split (new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);
			if (0 != keyValuePairs.Length) {
				IDictionary<string, string> dictionary = new Dictionary<string, string> ();
				foreach (string keyValuePair in keyValuePairs) {
					// Pairs such as "a=1=2", "flag" or "a=" do not split into exactly two parts
					// and are dropped; a duplicate key makes Add throw, and values are not
					// URL-decoded.
					string[] rawKeyValuePair = keyValuePair.Split (new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
					if (2 == rawKeyValuePair.Length) {
						dictionary.Add (rawKeyValuePair [0], rawKeyValuePair [1]);
					}
				}

				return dictionary;
			}

			return null;
		}

		public T TryGetValue<T> (IDictionary<string, object> dict, string key, T fallback = default(T))
		{
			try {
				object result = dict [key];
				if (null == result) {
					return fallback;
				}

				// A value of the wrong type makes this cast throw InvalidCastException, which this
				// method does not catch.
				return (T)result;
			} catch (KeyNotFoundException) {
				return fallback;
			}
		}

		public bool IsSuccessHttpStatusCode(HttpStatusCode statusCode)
		{
			// Only 2xx codes count as success: 200 and 204 pass, while 300 and 404 fail.
			return 200 <= (int)statusCode && 300 > (int)statusCode;
		}

		public abstract Task<bool> InvokeUrlAsync(string url);

		public abstract bool IsInternetGood();
	}
}
