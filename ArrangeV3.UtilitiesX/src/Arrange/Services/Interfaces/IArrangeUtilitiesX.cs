/*
 * Declares the members a utility service provides: a cancellation check, asynchronous compression
 * of an object to bytes and its reading back from bytes or a stream, copying a value with a
 * fallback, query-string parsing, typed dictionary lookup, and HTTP checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Arrange.Services.Interfaces
{
	public interface IArrangeUtilitiesX
	{
		void CheckCancellation(CancellationToken ct);

		Task<byte[]> CompressDataAsync<T>(T data, CancellationToken cancellationToken = default(CancellationToken));

		Task<T> DecompressObjectAsync<T>(Stream compressedData);

		Task<T> DecompressObjectAsync<T>(byte[] compressedData);

		T Duplicate<T>(T origin, T fallback = default(T)) where T : new();

		IDictionary<string, string> ParseQueryString(string url);

		T TryGetValue<T>(IDictionary<string, object> dict, string key, T fallback = default(T));

		bool IsSuccessHttpStatusCode(HttpStatusCode statusCode);

		Task<bool> InvokeUrlAsync(string url);

		bool IsInternetGood();
	}
}
