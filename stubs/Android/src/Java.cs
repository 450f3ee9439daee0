// Stand-in for Mono.Android: Java.Lang, Java.Interop and Android.Runtime, only what the app calls.
using System;
using System.Threading;

namespace Java.Lang
{
	public interface ICharSequence { string ToString(); }

	/// <summary>Base of all platform objects. Wraps a .NET value where the app boxes one (View.Tag = 3).</summary>
	public class Object : Android.Runtime.IJavaObject, IDisposable
	{
		static long _handles;
		readonly IntPtr _handle = (IntPtr)Interlocked.Increment(ref _handles);
		internal object Value;

		public IntPtr Handle => _handle;
		public void Dispose() { }

		internal static Object Wrap(object v) => v == null ? null : v as Object ?? new Object { Value = v };
		public static implicit operator Object(int value) => Wrap(value);
		public static implicit operator Object(string value) => Wrap(value);
		public static explicit operator int(Object value) => (int)value.Value;
		public static explicit operator string(Object value) => value == null ? null : value.Value is string s ? s : value.ToString();
		public override string ToString() => Value != null ? Value.ToString() : GetType().FullName + "@" + _handle.ToString("x");
		public override bool Equals(object obj) => Value != null && obj is Object o ? Equals(Value, o.Value) : base.Equals(obj);
		public override int GetHashCode() => Value != null ? Value.GetHashCode() : base.GetHashCode();
	}

	public sealed class String : Object, ICharSequence
	{
		public String(string value) { Value = value ?? ""; }
	}

	public sealed class Class : Object
	{
		/// <summary>
		/// The type is ignored, and a new empty Class is returned each time.
		/// </summary>
		public static Class FromType(Type type) => new Class();
	}

	public static class Math
	{
		public static float Abs(float a) => System.Math.Abs(a);
	}

	public class Exception : System.Exception
	{
		public Exception(string message) : base(message) { }
	}
}

namespace Java.Interop
{
	/// <summary>Present so that `using Java.Interop;` resolves.</summary>
	public static class JavaObjectExtensions { }
}

namespace Android.Runtime
{
	public interface IJavaObject { IntPtr Handle { get; } }

	public static class Extensions
	{
		/// <summary>
		/// A plain .NET cast, so a wrong target type throws InvalidCastException and no new wrapper
		/// is created.
		/// </summary>
		public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => (T)instance;
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	public static class ResourceIdManager
	{
		public static void UpdateIdValues() { }
	}
}
