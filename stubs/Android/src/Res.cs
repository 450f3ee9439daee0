// Stand-in resource table for the Android stand-in. Ids come from the nested Resource.<Type> classes of
// every loaded assembly (app and libraries merged, the app first); files come from
// <output>/res/<AssemblyName>/{layout,menu,values,drawable,raw}/ and res/<AssemblyName>/AndroidManifest.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Views;

namespace Android.Testing
{
	internal static class ResTable
	{
		static readonly object Gate = new object();
		static volatile bool _dirty = true;
		static Dictionary<string, Dictionary<int, string>> _names;
		static Dictionary<string, Dictionary<string, int>> _ids;
		static Dictionary<string, XElement> _values;
		static Dictionary<string, Type> _types;
		static List<string> _dirs;
		internal static List<Assembly> AppAssemblies;
		internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

		static ResTable() { AppDomain.CurrentDomain.AssemblyLoad += (s, e) => _dirty = true; }

		internal static string Root => Path.Combine(AppContext.BaseDirectory, "res");

		static void Ensure()
		{
			lock (Gate)
			{
				if (!_dirty) return;
				var resDirs = Directory.Exists(Root) ? Directory.GetDirectories(Root).OrderBy(d => d).ToList() : new List<string>();
				foreach (var d in resDirs)
					try { Assembly.Load(new AssemblyName(Path.GetFileName(d))); } catch { }
				_dirty = false;
				Build(resDirs);
			}
		}

		static IEnumerable<Type> TypesOf(Assembly a)
		{
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		static void Build(List<string> resDirs)
		{
			var asms = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !Regex.IsMatch(a.GetName().Name, "^(System|Microsoft|netstandard|mscorlib|xunit|Newtonsoft|SQLite|GalaSoft|CommonServiceLocator)", RegexOptions.IgnoreCase)).ToList();
			var types = asms.ToDictionary(a => a, a => TypesOf(a).ToList());
			var resClasses = asms.SelectMany(a => types[a].Where(t => t.Name == "Resource" && !t.IsNested && t.IsClass)).ToList();
			// An assembly that references another one comes first: the app overrides its libraries.
			var order = resClasses.Select(t => t.Assembly).Distinct()
				.OrderBy(a => resClasses.Count(o => o.Assembly != a && o.Assembly.GetReferencedAssemblies().Any(n => n.Name == a.GetName().Name)))
				.ThenBy(a => a.GetName().Name).ToList();
			// Built aside and published at the end: readers on other threads never see a table half built.
			var names = new Dictionary<string, Dictionary<int, string>>();
			var ids = new Dictionary<string, Dictionary<string, int>>();
			foreach (var rc in resClasses.OrderBy(t => order.IndexOf(t.Assembly)))
				foreach (var nested in rc.GetNestedTypes())
				{
					var type = TypeName(nested.Name);
					if (type == null) continue;
					if (!names.TryGetValue(type, out var byId)) { names[type] = byId = new Dictionary<int, string>(); ids[type] = new Dictionary<string, int>(); }
					var byName = ids[type];
					foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
					{
						int id = f.IsLiteral ? (int)f.GetRawConstantValue() : (int)f.GetValue(null);
						if (!byId.ContainsKey(id)) byId[id] = f.Name;
						if (!byName.ContainsKey(f.Name)) byName[f.Name] = id;
					}
				}
			var dirs = order.Select(a => Path.Combine(Root, a.GetName().Name)).Where(Directory.Exists).ToList();
			dirs.AddRange(resDirs.Where(d => !dirs.Contains(d)));
			var values = new Dictionary<string, XElement>();
			foreach (var d in dirs)
			{
				var vd = Path.Combine(d, "values");
				if (!Directory.Exists(vd)) continue;
				foreach (var file in Directory.GetFiles(vd, "*.xml").OrderBy(f => f))
					foreach (var e in XDocument.Load(file).Root.Elements())
					{
						var type = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
						var key = type + "/" + (string)e.Attribute("name");
						if (!values.ContainsKey(key)) values[key] = e;
					}
			}
			var viewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
			foreach (var t in types.Values.SelectMany(l => l).Where(t => typeof(View).IsAssignableFrom(t) && t.FullName != null))
				viewTypes.TryAdd(t.FullName, t);
			(_names, _ids, _dirs, _values, _types) = (names, ids, dirs, values, viewTypes);
			AppAssemblies = order.Where(a => a != typeof(ResTable).Assembly).ToList();
		}

		static string TypeName(string nested)
		{
			switch (nested)
			{
				case "Styleable": return null;
				case "Attribute": return "attr";
				case "Boolean": return "bool";
				case "Dimension": return "dimen";
				case "Animation": return "anim";
				default: return nested.ToLowerInvariant();
			}
		}

		/// <summary>The app's assemblies: those with a Resource class or a res/ folder, app first.</summary>
		internal static List<Assembly> Assemblies() { lock (Gate) { Ensure(); return AppAssemblies; } }

		static List<string> Dirs() { lock (Gate) { Ensure(); return _dirs.ToList(); } }

		internal static string Name(string type, int id)
		{
			lock (Gate) { Ensure(); return _names.TryGetValue(type, out var m) && m.TryGetValue(id, out var n) ? n : null; }
		}

		internal static int Id(string type, string name)
		{
			lock (Gate) { Ensure(); return _ids.TryGetValue(type, out var m) && m.TryGetValue(name, out var id) ? id : 0; }
		}

		internal static string NameOrThrow(string type, int id) =>
			Name(type, id) ?? throw new Content.Res.Resources.NotFoundException($"Resource ID #0x{id:x} ({type})");

		/// <summary>The XML file res/&lt;type&gt;/&lt;name&gt;.xml of the first assembly that has it.</summary>
		internal static XElement File(string type, int id)
		{
			var name = NameOrThrow(type, id);
			foreach (var d in Dirs())
			{
				var p = Path.Combine(d, type, name + ".xml");
				if (System.IO.File.Exists(p)) return XDocument.Load(p).Root;
			}
			throw new Content.Res.Resources.NotFoundException($"File res/{type}/{name}.xml not found under {Root}");
		}

		internal static XElement Manifest()
		{
			return Dirs().Select(d => Path.Combine(d, "AndroidManifest.xml")).Where(System.IO.File.Exists).Select(p => XDocument.Load(p).Root).FirstOrDefault();
		}

		internal static Type ViewType(string element)
		{
			if (!element.Contains('.'))
				return typeof(View).Assembly.GetType("Android.Widget." + element) ?? typeof(View).Assembly.GetType("Android.Views." + element);
			lock (Gate) { Ensure(); return _types.TryGetValue(element, out var t) ? t : null; }
		}

		internal static string Value(string type, string name)
		{
			XElement e;
			lock (Gate) { Ensure(); _values.TryGetValue(type + "/" + name, out e); }
			if (e == null)
				throw new Content.Res.Resources.NotFoundException($"{type}/{name} is not in any values/*.xml under {Root}");
			var raw = e.Value;
			return raw.TrimStart().StartsWith("@") ? Resolve(raw.Trim()) : type == "string" ? Unescape(raw) : raw.Trim();
		}

		internal static string String(int id) => Value("string", NameOrThrow("string", id));

		internal static int Color(int id) => ParseColor(Value("color", NameOrThrow("color", id)));

		internal static int ParseColor(string s)
		{
			s = s.Trim().TrimStart('#');
			if (s.Length <= 4) s = string.Concat(s.Select(c => new string(c, 2)));
			if (s.Length == 6) s = "ff" + s;
			return unchecked((int)Convert.ToUInt32(s, 16));
		}

		/// <summary>An attribute value as written: "@string/x" and "@color/x" are looked up, anything else is kept.</summary>
		internal static string Resolve(string v)
		{
			if (v == null || !v.StartsWith("@") || v.StartsWith("@+") || v.StartsWith("@id/")) return v;
			var m = Regex.Match(v, @"^@(?:android:)?(\w+)/(\w+)$");
			if (!m.Success) return v;
			// Only framework strings are looked up, through Framework; any other "@android:"
			// reference, colours included, comes back as written, where Android would resolve it.
			if (v.StartsWith("@android:")) return m.Groups[1].Value == "string" ? Framework(m.Groups[2].Value) : v;
			// App references of any type other than string and colour, such as dimensions or
			// drawables, are kept as written rather than resolved as Android would.
			return m.Groups[1].Value == "string" || m.Groups[1].Value == "color" ? Value(m.Groups[1].Value, m.Groups[2].Value) : v;
		}

		/// <summary>
		/// Framework string names other than the four listed come back as the name itself, where
		/// Android gives the framework's own text.
		/// </summary>
		static string Framework(string name) => name == "ok" ? "OK" : name == "cancel" ? "Cancel" : name == "yes" ? "Yes" : name == "no" ? "No" : name;

		/// <summary>aapt's rules for string values: quotes keep white space, otherwise runs of it become one space; backslash escapes.</summary>
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			bool quoted = false, space = false;
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '"') { quoted = !quoted; continue; }
				if (!quoted && char.IsWhiteSpace(c)) { space = sb.Length > 0; continue; }
				if (space) { sb.Append(' '); space = false; }
				if (c != '\\' || i + 1 == s.Length) { sb.Append(c); continue; }
				char n = s[++i];
				if (n == 'n') sb.Append('\n');
				else if (n == 't') sb.Append('\t');
				else if (n == 'u' && i + 4 < s.Length) { sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; }
				else sb.Append(n);
			}
			return sb.ToString();
		}
	}
}
