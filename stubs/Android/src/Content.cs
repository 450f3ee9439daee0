// Stand-in for Mono.Android: Android.Content (+ .PM, .Res), Android.OS, Android.Net, Android.Util,
// Android.Text, Android.Provider. Only what the app calls, doing the real work in memory.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.Testing;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string AlarmService = "alarm", ConnectivityService = "connectivity", LayoutInflaterService = "layout_inflater",
			NotificationService = "notification", VibratorService = "vibrator";

		public virtual Context ApplicationContext => App.Application.Instance;
		public virtual Resources Resources => Resources.Instance;
		public virtual PackageManager PackageManager => PackageManager.Instance;
		public virtual string PackageName => PackageManager.Instance.Package;
		public virtual Resources.Theme Theme => new Resources.Theme();
		public string GetString(int resId) => Resources.GetString(resId);
		public string GetText(int resId) => GetString(resId);
		public virtual void StartActivity(Intent intent) => Phone.StartActivity(this, intent, -1);
		/// <summary>
		/// The mode is ignored: every call opens the same map for the package and name.
		/// </summary>
		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(PackageName, name);

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				case LayoutInflaterService: return (this as App.Activity)?.LayoutInflater ?? new Views.LayoutInflater(this);
				case AlarmService: return App.AlarmManager.Instance;
				case NotificationService: return App.NotificationManager.Instance;
				case ConnectivityService: return Net.ConnectivityManager.Instance;
				case VibratorService: return OS.Vibrator.Instance;
				default: return null;
			}
		}
	}

	public class ContextWrapper : Context { }

	public enum FileCreationMode { Private = 0 }

	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000 }

	public sealed class ComponentName : Java.Lang.Object
	{
		internal ComponentName(string name) { Value = name; }
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		internal Type Component;
		internal OS.Bundle Extras = new OS.Bundle();

		internal Intent() { }
		internal Intent(Intent o) { Component = o.Component; Action = o.Action; Data = o.Data; Extras = new OS.Bundle(o.Extras); }
		public Intent(Context packageContext, Type type) { Component = type; }
		public Intent(string action, Net.Uri uri) { Action = action; Data = uri; }

		public string Action { get; internal set; }
		public Net.Uri Data { get; }
		/// <summary>
		/// The flags are ignored and not kept on the intent, whereas Android adds them to the
		/// intent's flags.
		/// </summary>
		public Intent AddFlags(ActivityFlags flags) => this;
		public Intent PutExtra(string name, string value) { Extras.Map[name] = value; return this; }
		public Intent PutExtra(string name, int value) { Extras.Map[name] = value; return this; }
		public string GetStringExtra(string name) => Extras.GetString(name);
		public int GetIntExtra(string name, int defaultValue) => Extras.Map.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
		public bool HasExtra(string name) => Extras.ContainsKey(name);
		public void RemoveExtra(string name) => Extras.Map.Remove(name);
		/// <summary>Every intent resolves: app activities to themselves, anything else to the recording stand-in.</summary>
		public ComponentName ResolveActivity(PackageManager pm) => new ComponentName(Component?.FullName ?? "viewer");
		internal bool FilterEquals(Intent o) => o.Component == Component && o.Action == Action && o.Data?.ToString() == Data?.ToString();

		public override string ToString() =>
			$"Intent {{ {(Action != null ? "act=" + Action + " " : "")}{(Data != null ? "dat=" + Data + " " : "")}{(Component != null ? "cmp=" + Component.Name + " " : "")}{string.Join(" ", Extras.Map.Select(kv => kv.Key + "=" + kv.Value))} }}";
	}

	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		public abstract void OnReceive(Context context, Intent intent);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Permission { get; set; }
	}

	public interface IDialogInterface { void Dismiss(); }
	public interface IDialogInterfaceOnClickListener { void OnClick(IDialogInterface dialog, int which); }
	public enum DialogButtonType { Negative = -2, Positive = -1 }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public class DialogMultiChoiceClickEventArgs : DialogClickEventArgs
	{
		public DialogMultiChoiceClickEventArgs(int which) : base(which) { }
	}

	public interface ISharedPreferences
	{
		ISharedPreferencesEditor Edit();
		string GetString(string key, string defValue);
	}

	public interface ISharedPreferencesEditor
	{
		bool Commit();
		ISharedPreferencesEditor PutString(string key, string value);
	}

	/// <summary>Preferences kept as Android keeps them, one XML map per name, under $HOME/.android-standin/&lt;package&gt;/shared_prefs/.</summary>
	internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> Open_ = new Dictionary<string, SharedPreferences>();
		readonly string _path;
		readonly Dictionary<string, string> _map = new Dictionary<string, string>();

		internal static string Folder(string package) =>
			Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".android-standin", package, "shared_prefs");

		internal static SharedPreferences Open(string package, string name)
		{
			var path = Path.Combine(Folder(package), name + ".xml");
			lock (Open_)
			{
				if (!Open_.TryGetValue(path, out var p)) Open_[path] = p = new SharedPreferences(path);
				return p;
			}
		}

		/// <summary>The process dies: maps are read from their files again when next opened.</summary>
		internal static void Forget() { lock (Open_) Open_.Clear(); }

		SharedPreferences(string path)
		{
			_path = path;
			if (!File.Exists(path)) return;
			foreach (var e in XDocument.Load(path).Root.Elements("string"))
				_map[(string)e.Attribute("name")] = e.Value;
		}

		public string GetString(string key, string defValue) { lock (_map) return _map.TryGetValue(key, out var v) ? v : defValue; }
		public ISharedPreferencesEditor Edit() => new Editor(this);

		void Write(Dictionary<string, string> changes)
		{
			lock (_map)
			{
				foreach (var kv in changes)
					if (kv.Value == null) _map.Remove(kv.Key); else _map[kv.Key] = kv.Value;
				Directory.CreateDirectory(Path.GetDirectoryName(_path));
				new XDocument(new XElement("map", _map.OrderBy(kv => kv.Key).Select(kv => new XElement("string", new XAttribute("name", kv.Key), kv.Value)))).Save(_path);
			}
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences _owner;
			readonly Dictionary<string, string> _changes = new Dictionary<string, string>();
			internal Editor(SharedPreferences owner) { _owner = owner; }
			/// <summary>
			/// Changes are written to the file at once and true is always returned; a failed write
			/// throws here instead of giving false as on Android.
			/// </summary>
			public bool Commit() { _owner.Write(_changes); _changes.Clear(); return true; }
			public ISharedPreferencesEditor PutString(string key, string value) { _changes[key] = value; return this; }
		}
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum PackageInfoFlags { MetaData = 128 }

	public class PackageInfo : Java.Lang.Object
	{
		public int VersionCode;
	}

	/// <summary>Package data from the AndroidManifest.xml copied to res/&lt;assembly&gt;/, or defaults when there is none.</summary>
	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager();
		XElement Manifest => ResTable.Manifest();
		internal string Package => (string)Manifest?.Attribute("package") ?? ResTable.AppAssemblies?.FirstOrDefault()?.GetName().Name.ToLowerInvariant() ?? "app";

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo
		{
			VersionCode = (int?)Manifest?.Attribute(ResTable.AndroidNs + "versionCode") ?? 1,
		};
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Instance = new Resources();
		/// <summary>
		/// Fixed metrics stand in for the device's own: 1080 pixels wide at density 3, with text
		/// scaled the same way.
		/// </summary>
		public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics { WidthPixels = 1080, Density = 3f, ScaledDensity = 3f };
		/// <summary>
		/// The defPackage argument is ignored; the id is looked up by type and name alone.
		/// </summary>
		public int GetIdentifier(string name, string defType, string defPackage) => ResTable.Id(defType, name);
		public string GetString(int id) => ResTable.String(id);

		public class NotFoundException : Java.Lang.Exception
		{
			public NotFoundException(string message) : base(message) { }
		}

		public sealed class Theme : Java.Lang.Object
		{
			public TypedArray ObtainStyledAttributes(Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) =>
				new TypedArray(attrs.Select(a => set is Views.XmlAttributes x && ResTable.Name("attr", a) is string n ? x.Get(n, false) : null).ToArray());
		}
	}

	/// <summary>Styled attribute values read from the layout element, defaults where it has none.</summary>
	public sealed class TypedArray : Java.Lang.Object
	{
		readonly string[] _values;
		internal TypedArray(string[] values) { _values = values; }
		string At(int i) => ResTable.Resolve(_values[i]);
		public int GetColor(int index, int defValue) => At(index) is string s ? ResTable.ParseColor(s) : defValue;
		public int GetInt(int index, int defValue) => At(index) is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defValue;
		public string GetString(int index) => At(index);
		/// <summary>
		/// Recycle does nothing here, so recycling twice goes unnoticed; Android throws on a second
		/// call.
		/// </summary>
		public void Recycle() { }

		public float GetDimension(int index, float defValue)
		{
			// Dimensions accept only a number with dp, dip, sp, px or no unit; anything else, or a
			// missing value, gives defValue. Every unit but px is multiplied by Density: "16dp"
			// gives 16 × 3 = 48. Unlike Android, sp also uses Density rather than ScaledDensity.
			var m = Regex.Match(At(index) ?? "", @"^([\d.]+)(dp|dip|sp|px)?$");
			return m.Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) * (m.Groups[2].Value == "px" ? 1 : Resources.Instance.DisplayMetrics.Density) : defValue;
		}
	}
}

namespace Android.OS
{
	public interface IParcelable { }

	public sealed class Bundle : Java.Lang.Object, IParcelable
	{
		internal readonly Dictionary<string, object> Map;
		public Bundle() { Map = new Dictionary<string, object>(); }
		internal Bundle(Bundle b) { Map = new Dictionary<string, object>(b.Map); }

		T Get<T>(string key) => Map.TryGetValue(key, out var v) && v is T t ? t : default;
		public bool ContainsKey(string key) => Map.ContainsKey(key);
		public string GetString(string key) => Get<string>(key);
		public int GetInt(string key) => Get<int>(key);
		public bool GetBoolean(string key) => Get<bool>(key);
		public float GetFloat(string key) => Get<float>(key);
		public IParcelable GetParcelable(string key) => Get<IParcelable>(key);
		public void PutString(string key, string value) => Map[key] = value;
		public void PutInt(string key, int value) => Map[key] = value;
		public void PutBoolean(string key, bool value) => Map[key] = value;
		public void PutFloat(string key, float value) => Map[key] = value;
		public void PutParcelable(string key, IParcelable value) => Map[key] = value;
	}

	public static class SystemClock
	{
		static readonly Stopwatch Clock = Stopwatch.StartNew();
		/// <summary>Milliseconds since "boot" (this process start, plus a minute so it is never small).</summary>
		public static long ElapsedRealtime() => 60000 + Clock.ElapsedMilliseconds;
	}

	/// <summary>Records each vibration (Phone.Vibrations).</summary>
	public class Vibrator : Java.Lang.Object
	{
		internal static readonly Vibrator Instance = new Vibrator();
		public void Vibrate(long milliseconds) => Phone.Record(Phone.VibrationList, milliseconds);
	}
}

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object
	{
		public static Uri Parse(string uriString) => new Uri { Value = uriString };
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected => Phone.Connected;
	}

	/// <summary>Connected and not metered unless a test says otherwise (Phone.Connected, Phone.Metered).</summary>
	public class ConnectivityManager : Java.Lang.Object
	{
		internal static readonly ConnectivityManager Instance = new ConnectivityManager();
		public NetworkInfo ActiveNetworkInfo => Phone.Connected ? new NetworkInfo() : null;
	}
}

namespace Android.Util
{
	public interface IAttributeSet { }

	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density;
		public float ScaledDensity;
		public int WidthPixels;
	}

	/// <summary>Log lines go to Phone.Log (and to stderr when ANDROID_LOG is set).</summary>
	public static class Log
	{
		static int Write(string level, string tag, string msg)
		{
			var line = $"{level}/{tag}: {msg}";
			Phone.Record(Phone.LogList, line);
			if (Environment.GetEnvironmentVariable("ANDROID_LOG") != null) Console.Error.WriteLine(line);
			return line.Length;
		}
		public static int Debug(string tag, string msg) => Write("D", tag, msg);
		public static int Error(string tag, string msg) => Write("E", tag, msg);
		public static int Info(string tag, string msg) => Write("I", tag, msg);
		public static int Warn(string tag, string msg) => Write("W", tag, msg);
	}
}

namespace Android.Text.Format
{
	public static class DateFormat
	{
		/// <summary>
		/// Always true here; on Android the answer follows the user's clock setting.
		/// </summary>
		public static bool Is24HourFormat(Content.Context context) => true;
	}
}

namespace Android.Text.Method
{
	/// <summary>Present so that `using Android.Text.Method;` resolves.</summary>
	public class PasswordTransformationMethod : Java.Lang.Object { }
}

namespace Android.Provider
{
	public static class Contacts
	{
		public static class Intents { }
	}
}
