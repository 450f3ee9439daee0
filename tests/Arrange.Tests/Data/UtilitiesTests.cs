using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using Xunit;

namespace Arrange.Tests.Data
{
	public class UtilitiesTests
	{
		/// <summary>
		/// Only the platform members are left out; the shared ones are under test.
		/// </summary>
		private class Utilities : ArrangeUtilitiesX
		{
			public override Task<T> DecompressObjectAsync<T>(byte[] compressedData) => throw new System.NotSupportedException();
			public override Task<bool> InvokeUrlAsync(string url) => throw new System.NotSupportedException();
			public override bool IsInternetGood() => throw new System.NotSupportedException();
		}

		public class Unserializable
		{
			public object Value { get; set; }
		}

		private readonly Utilities _utilities = new Utilities();

		[Fact]
		public void DuplicateCopiesDeeplyOrGivesTheFallback()
		{
			var origin = new ArrangeTask { ID = "1", Title = "a", Category = new Category { ID = "Work" } };
			var copy = _utilities.Duplicate(origin);
			Assert.NotSame(origin, copy);
			Assert.NotSame(origin.Category, copy.Category);
			Assert.Equal("a", copy.Title);
			Assert.Equal("Work", copy.Category.ID);

			var fallback = new Unserializable();
			Assert.Same(fallback, _utilities.Duplicate(new Unserializable { Value = (System.Action)(() => { }) }, fallback));
		}

		[Fact]
		public void ParseQueryStringKeepsOnlyPairsWithValues()
		{
			Assert.Null(_utilities.ParseQueryString("http://host/path"));
			Assert.Null(_utilities.ParseQueryString("http://host/path?"));
			var pairs = _utilities.ParseQueryString("http://host/cb?code=abc&&state=1&flag&k=a=b");
			Assert.Equal(new Dictionary<string, string> { { "code", "abc" }, { "state", "1" } }, pairs);
		}

		[Fact]
		public void TryGetValueFallsBackForMissingOrNull()
		{
			var dict = new Dictionary<string, object> { { "n", 5 }, { "null", null } };
			Assert.Equal(5, _utilities.TryGetValue(dict, "n", 1));
			Assert.Equal(1, _utilities.TryGetValue(dict, "missing", 1));
			Assert.Equal("f", _utilities.TryGetValue(dict, "null", "f"));
		}

		[Fact]
		public void OnlyTwoHundredsAreSuccess()
		{
			Assert.True(_utilities.IsSuccessHttpStatusCode(HttpStatusCode.OK));
			Assert.True(_utilities.IsSuccessHttpStatusCode(HttpStatusCode.Accepted));
			Assert.False(_utilities.IsSuccessHttpStatusCode(HttpStatusCode.NotModified));
			Assert.False(_utilities.IsSuccessHttpStatusCode(HttpStatusCode.Unauthorized));
		}
	}
}
