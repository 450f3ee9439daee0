// Stand-in phone for the Android stand-in: the activity stack and windows, the records (toasts,
// notifications, alarms, started intents, log, sounds, vibrations) and the driver that tests and the
// stand-in phone console (stubs/Device) use to run the app.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Activity = Android.App.Activity;

namespace Android.Testing
{
	public static class Phone
	{
		public sealed class Notice
		{
			internal Notification N;
			public int Id { get; internal set; }
			public string Title => N.Title;
			public string Text => N.Text;
			public int SmallIcon => N.SmallIcon;
			public override string ToString() => $"#{Id} {Title}: {Text}";
		}

		public sealed class Alarm
		{
			internal PendingIntent Operation;
			public DateTime Due { get; internal set; }
			public int RequestCode => Operation.RequestCode;
			public Intent Intent => Operation.Intent;
			public override string ToString() => $"{Due:yyyy-MM-dd HH:mm:ss} {Intent}";
		}

		internal static class Windows
		{
			internal static readonly List<Dialog> Dialogs = new List<Dialog>();
			internal static PopupMenu Popup;
			internal static Dialog TopDialog { get { lock (Dialogs) return Dialogs.LastOrDefault(d => !d.Hidden); } }
			internal static bool AnyShown => TopDialog != null;
			internal static List<Dialog> Shown { get { lock (Dialogs) return Dialogs.Where(d => !d.Hidden).ToList(); } }
			internal static void Add(Dialog d) { lock (Dialogs) Dialogs.Add(d); }
			internal static void Remove(Dialog d) { lock (Dialogs) Dialogs.Remove(d); }
			internal static void ShowPopup(PopupMenu p) => UiThread.Run(() => Popup = p);
			internal static void DismissPopup(PopupMenu p) => UiThread.Run(() => { if (Popup == p) Popup = null; });
		}

		internal static readonly List<string> ToastList = new List<string>(), LogList = new List<string>(), SoundList = new List<string>();
		internal static readonly List<long> VibrationList = new List<long>();
		internal static readonly List<Intent> IntentList = new List<Intent>();
		static readonly List<Notice> NoticeList = new List<Notice>();
		static readonly List<Alarm> AlarmList = new List<Alarm>();
		internal static readonly List<Activity> Stack = new List<Activity>();
		static volatile bool _background;

		/// <summary>Network state seen by ConnectivityManager (connected) and ConnectivityManagerCompat (metered).</summary>
		public static bool Connected { get; set; } = true;
		public static bool Metered { get; set; }
		/// <summary>How long WaitIdle and WaitFor wait before they throw.</summary>
		public static int TimeoutMs { get; set; } = 20000;
		public static Context App => Application.Instance;

		public static Activity Current => UiThread.Instance.Invoke(() => Top);
		public static IReadOnlyList<Activity> Activities => UiThread.Instance.Invoke(() => Stack.ToList());
		public static bool InBackground => _background;
		public static Dialog Dialog => UiThread.Instance.Invoke(() => Windows.TopDialog);
		public static string DialogTitle => UiThread.Instance.Invoke(() => Windows.TopDialog?.Title);
		public static IReadOnlyList<string> Toasts => Copy(ToastList);
		public static IReadOnlyList<string> Log => Copy(LogList);
		public static IReadOnlyList<string> Sounds => Copy(SoundList);
		public static IReadOnlyList<long> Vibrations => Copy(VibrationList);
		public static IReadOnlyList<Intent> StartedIntents => Copy(IntentList);
		public static IReadOnlyList<Notice> Notifications => Copy(NoticeList);
		public static IReadOnlyList<Alarm> Alarms => Copy(AlarmList);

		internal static Activity Top => Stack.LastOrDefault();
		internal static void Record<T>(List<T> list, T item) { lock (list) { list.Add(item); if (list.Count > 5000) list.RemoveRange(0, 1000); } }
		static IReadOnlyList<T> Copy<T>(List<T> list) { lock (list) return list.ToList(); }

		#region Starting, results, broadcasts

		/// <summary>Kills the app: activities and windows are dropped without callbacks, all records are cleared and shared preferences are read from their files again.</summary>
		public static void Reset()
		{
			UiThread.Instance.Invoke(() =>
			{
				foreach (var a in Stack) a.Lifecycle = Activity.State.Destroyed;
				Stack.Clear();
				lock (Windows.Dialogs) Windows.Dialogs.Clear();
				Windows.Popup = null;
			});
			foreach (var l in new System.Collections.IList[] { ToastList, LogList, SoundList, VibrationList, IntentList, NoticeList, AlarmList }) lock (l) l.Clear();
			lock (UiThread.Instance.Crashes) UiThread.Instance.Crashes.Clear();
			PendingIntent.Clear();
			Content.SharedPreferences.Forget();
			_background = false;
			Connected = true;
			Metered = false;
		}

		/// <summary>Opens the app as the launcher does: brings a task in the background to the front, or starts the
		/// activity marked [Activity(MainLauncher = true)] in the given assembly (default: the app's assemblies).</summary>
		public static Activity Launch(Assembly app = null)
		{
			if (UiThread.Instance.Invoke(() => Top) != null)
			{
				UiThread.Instance.Invoke(ToFront);
				WaitIdle();
				return Current;
			}
			var launcher = (app != null ? new List<Assembly> { app } : ResTable.Assemblies()).SelectMany(TypesOf)
				.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
				?? throw new InvalidOperationException("No activity has [Activity(MainLauncher = true)].");
			return Start(launcher);
		}

		public static Activity Start(Type activity) => Start(new Intent(App, activity));

		public static Activity Start(Intent intent)
		{
			StartActivity(App, intent, -1);
			WaitIdle();
			return Current;
		}

		/// <summary>Delivers the action to every receiver declaring it in [IntentFilter]; returns how many got it.</summary>
		public static int SendBroadcast(string action)
		{
			var receivers = ResTable.Assemblies().SelectMany(TypesOf)
				.Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(action))).ToList();
			foreach (var r in receivers) Deliver(r, new Intent { Action = action });
			WaitIdle();
			return receivers.Count;
		}

		/// <summary>A restart of the phone: the app is killed, alarms and notifications are gone, then BOOT_COMPLETED is sent.</summary>
		public static void Reboot()
		{
			Reset();
			SendBroadcast("android.intent.action.BOOT_COMPLETED");
		}

		static IEnumerable<Type> TypesOf(Assembly a)
		{
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}

		static object Create(Type t)
		{
			try { return Activator.CreateInstance(t); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		internal static void StartActivity(Context from, Intent intent, int requestCode)
		{
			if (intent?.Component == null || !typeof(Activity).IsAssignableFrom(intent.Component)) { Record(IntentList, new Intent(intent)); return; }
			var copy = new Intent(intent);
			UiThread.Instance.Enqueue(() => Launch(copy, from as Activity, requestCode));
		}

		static void Launch(Intent intent, Activity caller, int requestCode)
		{
			var prev = Top;
			if (prev?.Lifecycle == Activity.State.Resumed) prev.PerformPause();
			Activity a = null;
			try
			{
				a = (Activity)Create(intent.Component);
				a.Intent = intent;
				a.ResultTo = requestCode >= 0 ? caller : null;
				a.RequestCode = requestCode;
				Stack.Add(a);
				_background = false;
				a.PerformCreate(null);
				if (!a.IsFinishing) { a.PerformStart(); a.PerformResume(); }
			}
			catch
			{
				if (a != null && Stack.Remove(a)) try { a.PerformDestroy(); } catch { }
				if (Top?.Lifecycle == Activity.State.Paused) Top.PerformResume();
				throw;
			}
			if (prev != null && Stack.Contains(prev) && prev.Lifecycle == Activity.State.Paused) prev.PerformStop();
		}

		internal static void Finish(Activity a)
		{
			lock (a) { if (a.IsFinishing) return; a.IsFinishing = true; }
			UiThread.Instance.Enqueue(() =>
			{
				if (!Stack.Contains(a)) return;
				bool wasTop = a == Top;
				if (a.Lifecycle == Activity.State.Resumed) a.PerformPause();
				Stack.Remove(a);
				if (a.ResultTo != null && Stack.Contains(a.ResultTo)) a.ResultTo.PendingResults.Add((a.RequestCode, a.ResultCode, null));
				if (wasTop && !_background) ToFront();
				if (a.Lifecycle == Activity.State.Started || a.Lifecycle == Activity.State.Paused) a.PerformStop();
				a.PerformDestroy();
			});
		}

		static void ToFront()
		{
			_background = false;
			var t = Top;
			if (t == null || t.Lifecycle == Activity.State.Resumed) return;
			if (t.Lifecycle == Activity.State.Stopped) t.PerformStart();
			t.PerformResume();
		}

		internal static void MoveTaskToBack() => UiThread.Instance.Enqueue(() =>
		{
			if (_background) return;
			_background = true;
			var t = Top;
			if (t?.Lifecycle == Activity.State.Resumed) t.PerformPause();
			if (t?.Lifecycle == Activity.State.Paused) t.PerformStop();
		});

		internal static void Deliver(Type receiver, Intent intent) =>
			UiThread.Run(() => ((BroadcastReceiver)Create(receiver)).OnReceive(Application.Instance, intent));

		internal static void Notify(int id, Notification n)
		{
			lock (NoticeList) { NoticeList.RemoveAll(x => x.Id == id); NoticeList.Add(new Notice { Id = id, N = n }); }
		}

		internal static void SetAlarm(long triggerAtMillis, PendingIntent operation, bool cancel = false)
		{
			lock (AlarmList)
			{
				AlarmList.RemoveAll(a => a.Operation == operation);
				if (cancel) return;
				var due = DateTime.Now.AddMilliseconds(triggerAtMillis - SystemClock.ElapsedRealtime());
				AlarmList.Add(new Alarm { Due = due, Operation = operation });
			}
		}

		/// <summary>Fires the alarm now (as if its time had come): it leaves the list and its PendingIntent is sent.</summary>
		public static void Fire(Alarm alarm)
		{
			lock (AlarmList) AlarmList.Remove(alarm);
			alarm.Operation.Send();
			WaitIdle();
		}

		/// <summary>Taps the notification: it is removed when auto-cancel is set and its content intent is sent.</summary>
		public static void Open(Notice notice)
		{
			if (notice.N.AutoCancel) lock (NoticeList) NoticeList.Remove(notice);
			notice.N.ContentIntent?.Send();
			WaitIdle();
		}

		#endregion

		#region Waiting

		/// <summary>Waits until the main thread has nothing queued or running, no thread-pool work is queued and no async void
		/// method started on the main thread is still running (unless it waits for an answer in a dialog or popup). Rethrows
		/// what crashed the main thread.</summary>
		public static void WaitIdle(int? timeoutMs = null)
		{
			if (UiThread.IsCurrent) throw new InvalidOperationException("The driver waits for the main thread, so it cannot be called on it.");
			var u = UiThread.Instance;
			var sw = Stopwatch.StartNew();
			long ticks = -1;
			int quiet = 0;
			while (true)
			{
				ThrowCrash();
				bool awaitingInput = Windows.Popup != null || Windows.AnyShown;
				long t = Interlocked.Read(ref u.Ticks);
				bool busy = u.Pending > 0 || u.Running || ThreadPool.PendingWorkItemCount > 0 || u.AsyncOps > 0 && !awaitingInput;
				quiet = !busy && t == ticks ? quiet + 1 : 0;
				ticks = Interlocked.Read(ref u.Ticks);
				if (quiet >= 3) return;
				if (sw.ElapsedMilliseconds > (timeoutMs ?? TimeoutMs))
					throw new TimeoutException($"The phone did not become idle: {u.Pending} queued, {u.AsyncOps} async operations running.");
				Thread.Sleep(10);
			}
		}

		/// <summary>Waits until the condition (evaluated on the main thread) holds.</summary>
		public static void WaitFor(Func<bool> condition, int? timeoutMs = null)
		{
			var sw = Stopwatch.StartNew();
			while (!UiThread.Instance.Invoke(condition))
			{
				ThrowCrash();
				if (sw.ElapsedMilliseconds > (timeoutMs ?? TimeoutMs)) throw new TimeoutException("The condition did not come true.\n" + Screen());
				Thread.Sleep(20);
			}
			WaitIdle();
		}

		static void ThrowCrash()
		{
			Exception e;
			lock (UiThread.Instance.Crashes)
			{
				e = UiThread.Instance.Crashes.FirstOrDefault();
				UiThread.Instance.Crashes.Clear();
			}
			if (e != null) throw new InvalidOperationException("The app crashed on the main thread: " + e.Message, e);
		}

		/// <summary>Runs code on the main thread and returns its result (to read or change app state as the app would).</summary>
		public static T OnMainThread<T>(Func<T> f) => UiThread.Instance.Invoke(f);
		public static void OnMainThread(Action a) => UiThread.Instance.Invoke(a);

		#endregion

		#region Finding and input

		static List<View> Roots()
		{
			var roots = Windows.Shown.AsEnumerable().Reverse().Select(d => (View)d.Root).ToList();
			if (!_background && Top != null) roots.Add(Top.Content);
			return roots;
		}

		static View FindIn(IEnumerable<View> roots, string key)
		{
			var all = roots.SelectMany(r => r.Descendants(true)).ToList();
			var texts = all.OfType<TextView>().ToList();
			return all.FirstOrDefault(v => v.IdName == key)
				?? texts.FirstOrDefault(v => v.Text == key)
				?? texts.FirstOrDefault(v => string.Equals(v.Text.Trim(), key.Trim(), StringComparison.OrdinalIgnoreCase))
				?? texts.FirstOrDefault(v => v.Text.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
				?? texts.FirstOrDefault(v => v.Hint == key);
		}

		/// <summary>A shown view by id name (as in Resource.Id), else by text (exact, then ignoring case, then contained) or
		/// hint; dialogs first, then the activity. Null when there is none.</summary>
		public static View Find(string key) => UiThread.Instance.Invoke(() => FindIn(Roots(), key));

		static View Target(string key)
		{
			var roots = Roots();
			if (roots.Count == 0) throw new InvalidOperationException("Nothing is on the screen.");
			return FindIn(roots.Take(1), key) ?? throw new InvalidOperationException(FindIn(roots.Skip(1), key) != null
				? $"'{key}' is covered by a dialog.\n{Dump()}" : $"No view '{key}' on the screen.\n{Dump()}");
		}

		static void Act(Action action) { UiThread.Instance.Invoke(action); WaitIdle(); }

		static bool Touch(View handler)
		{
			bool down = handler.DispatchTouch(new MotionEvent(MotionEventActions.Down, 540, 100));
			bool up = handler.DispatchTouch(new MotionEvent(MotionEventActions.Up, 540, 100));
			return down || up;
		}

		static void Click(View v)
		{
			if (v.Focusable && !v.IsFocused && v.Enabled) { v.RequestFocus(); return; }
			for (var x = v; x != null; x = x.Parent)
			{
				if (x.Clickable)
				{
					if (!Touch(x) && x.Enabled) x.PerformClick();
					return;
				}
				if (x.Parent is ListView list)
				{
					int pos = list.PositionOf(x);
					if (!Touch(list)) list.PerformItemClick(x, pos, list.Adapter.GetItemId(pos));
					return;
				}
			}
			throw new InvalidOperationException($"Nothing handles a tap on {Describe(v)}.");
		}

		/// <summary>Taps a view as a finger would: the first clickable view from it upwards handles it (a disabled one
		/// swallows it), a list row that is not clickable itself is an item click; an unfocused text box only takes focus.</summary>
		public static void Tap(string key) => Act(() => Click(Target(key)));

		/// <summary>Taps at once without waiting for the app to become idle, as a finger does while the app is busy (also on the main thread).</summary>
		public static void TapNow(string key) => UiThread.Instance.Invoke(() => Click(Target(key)));

		public static void LongTap(string key) => Act(() =>
		{
			for (var x = Target(key); x != null; x = x.Parent)
			{
				if (x.Parent is ListView list) { int pos = list.PositionOf(x); list.PerformItemLongClick(pos, list.Adapter.GetItemId(pos)); return; }
			}
		});

		/// <summary>Focuses the text box and replaces its text.</summary>
		public static void Type(string key, string text) => Act(() =>
		{
			var box = Target(key) as EditText ?? throw new InvalidOperationException($"'{key}' is not a text box.");
			box.RequestFocus();
			box.Text = text;
		});

		/// <summary>Taps row <paramref name="position"/> of the list (by id name; default: the first list on top).</summary>
		public static void TapRow(int position, string list = null) => Act(() =>
		{
			var roots = Roots().Take(1);
			var lv = (list != null ? Target(list) : roots.SelectMany(r => r.Descendants(true)).OfType<ListView>().FirstOrDefault()) as ListView
				?? throw new InvalidOperationException("No list on the screen.\n" + Dump());
			if (position >= lv.Children.Count) throw new InvalidOperationException($"The list has {lv.Children.Count} rows.");
			Click(lv.Children[position]);
		});

		/// <summary>Taps an item or a button of the dialog on top, by its text.</summary>
		public static void Choose(string text) => Act(() =>
		{
			var d = Windows.TopDialog ?? throw new InvalidOperationException("No dialog is showing.\n" + Dump());
			Click(FindIn(new[] { d.Root }, text) ?? throw new InvalidOperationException($"The dialog has no '{text}'.\n{Dump()}"));
		});

		/// <summary>Sets the date picker dialog on top to the date and presses OK.</summary>
		public static void PickDate(DateTime date) => Act(() =>
		{
			var p = Windows.TopDialog?.Root.Find(v => v is DatePicker) as DatePicker ?? throw new InvalidOperationException("No date picker is showing.");
			p.Year = date.Year; p.Month = date.Month - 1; p.DayOfMonth = date.Day;
			Click(FindIn(new[] { Windows.TopDialog.Root }, "OK"));
		});

		/// <summary>Sets the time picker dialog on top and presses OK.</summary>
		public static void PickTime(int hour, int minute) => Act(() =>
		{
			var p = Windows.TopDialog?.Root.Find(v => v is TimePicker) as TimePicker ?? throw new InvalidOperationException("No time picker is showing.");
			p.Hour = hour; p.Minute = minute;
			Click(FindIn(new[] { Windows.TopDialog.Root }, "OK"));
		});

		static IEnumerable<Views.MenuItem> ShownMenu(Activity a) =>
			a != null && a.MenuShown && a.OptionsMenu != null ? a.OptionsMenu.Items.Where(i => i.Visible) : Enumerable.Empty<Views.MenuItem>();

		/// <summary>Picks an options menu item by id name or title; "home" (or "up") is the toolbar's up arrow when it is shown.</summary>
		public static void Menu(string key) => Act(() =>
		{
			var a = _background ? null : Top ?? throw new InvalidOperationException("No activity is showing.");
			if (Windows.TopDialog != null) throw new InvalidOperationException("The menu is covered by a dialog.\n" + Dump());
			a.BuildMenu();
			var item = ShownMenu(a).FirstOrDefault(i => i.IdName == key || string.Equals(i.Title, key, StringComparison.OrdinalIgnoreCase));
			if (item == null && (key == "home" || key == "up") && (a as AppCompatActivity)?.Bar?.HomeAsUp == true)
				item = new Views.MenuItem { ItemId = Resource.Id.Home, Title = "Navigate up" };
			if (item == null) throw new InvalidOperationException($"No menu item '{key}'. Shown: {string.Join(", ", ShownMenu(a))}");
			if (item.Enabled) a.SelectMenuItem(item);
		});

		/// <summary>Picks an item of the popup menu that is showing, by id name or title.</summary>
		public static void Popup(string key) => Act(() =>
		{
			var p = Windows.Popup ?? throw new InvalidOperationException("No popup menu is showing.");
			var item = p.Items.Items.FirstOrDefault(i => i.Visible && (i.IdName == key || string.Equals(i.Title, key, StringComparison.OrdinalIgnoreCase)))
				?? throw new InvalidOperationException($"No popup item '{key}'. Shown: {string.Join(", ", p.Items.Items)}");
			p.Click(item);
		});

		/// <summary>The back key: closes a popup menu, else cancels the dialog on top, else goes to the activity.</summary>
		public static void Back() => Act(() =>
		{
			if (Windows.Popup != null) { Windows.Popup = null; return; }
			var d = Windows.TopDialog;
			if (d != null) { d.Cancel(); return; }
			(_background ? null : Top ?? throw new InvalidOperationException("No activity is showing.")).OnBackPressed();
		});

		/// <summary>Pulls down the pull-to-refresh layout (given or around the given view); false when it would not refresh.</summary>
		public static bool Pull(string key)
		{
			bool pulled = UiThread.Instance.Invoke(() =>
			{
				var v = Target(key);
				while (v != null && !(v is SwipeRefreshLayout)) v = v.Parent;
				return (v as SwipeRefreshLayout ?? throw new InvalidOperationException($"'{key}' is not in a pull-to-refresh layout.")).Pull();
			});
			WaitIdle();
			return pulled;
		}

		/// <summary>Drags a seek bar to the value.</summary>
		public static void SetProgress(string key, int progress) => Act(() =>
			(Target(key) as SeekBar ?? throw new InvalidOperationException($"'{key}' is not a seek bar.")).SetProgress(progress));

		#endregion

		#region Screen

		/// <summary>The screen as text: the activity (title, menu, shown views), then shown dialogs and a popup menu.</summary>
		public static string Screen() => UiThread.Instance.Invoke(Dump);

		static string Dump()
		{
			var sb = new StringBuilder();
			var a = Top;
			if (a == null || _background) sb.AppendLine(a == null ? "(no activity: home screen)" : $"(in background: {a.GetType().Name})");
			else
			{
				var bar = (a as AppCompatActivity)?.Bar;
				sb.AppendLine($"[{a.GetType().Name}] {bar?.Title ?? a.Title}{(bar?.HomeAsUp == true ? "   <- up" : "")}");
				var menu = ShownMenu(a).ToList();
				if (menu.Count > 0) sb.AppendLine("  menu: " + string.Join(" | ", menu.Select(i => i.Title + (i.IdName != null ? " #" + i.IdName : ""))));
				DumpView(sb, a.Content, 1);
			}
			foreach (var d in Windows.Shown)
			{
				sb.AppendLine("--- dialog");
				DumpView(sb, d.Root, 1);
			}
			if (Windows.Popup != null) sb.AppendLine("--- popup menu: " + string.Join(" | ", Windows.Popup.Items.Items.Where(i => i.Visible)));
			return sb.ToString();
		}

		static void DumpView(StringBuilder sb, View v, int depth)
		{
			if (v.Visibility != ViewStates.Visible) return;
			var line = Describe(v);
			if (v.Parent is ListView list) line = $"{list.PositionOf(v)}:{(line != null ? " " + line : "")}";
			if (line != null) { sb.Append(' ', depth * 2).AppendLine(line); depth++; }
			if (v is ViewGroup g) foreach (var c in g.ShownChildren) DumpView(sb, c, depth);
		}

		static string Describe(View v)
		{
			var id = v.IdName != null ? " #" + v.IdName : "";
			var off = v.Enabled ? "" : " (disabled)";
			switch (v)
			{
				case ChoiceRow r: return (r.Multi ? (r.On ? "[x] " : "[ ] ") : (r.On ? "(o) " : "( ) ")) + r.Text;
				case CompoundButton c: return $"{(c.Checked ? "[x]" : "[ ]")} {c.GetType().Name.ToLowerInvariant()} \"{c.Text}\"{id}{off}";
				case EditText e: return $"edit{id} \"{e.Text}\"{(e.Hint != null ? " hint \"" + e.Hint + "\"" : "")}{(e.IsFocused ? " (focused)" : "")}{off}";
				case Button b: return $"button \"{b.Text}\"{id}{off}";
				case TextView t when v.Parent is TabLayout tabs: return (tabs.Selected?.Position == tabs.Children.IndexOf(v) ? "tab* " : "tab ") + t.Text;
				case TextView t: return t.Text.Length == 0 && id.Length == 0 ? null : $"\"{t.Text}\"{id}{(v.Clickable ? " (tap)" : "")}{off}";
				case ImageView i: return id.Length == 0 && !v.Clickable ? null : $"image{id}{((ResTable.Name("drawable", i.ImageRes) ?? i.Drawable?.ToString()) is string n ? " " + n : "")}{(v.Clickable ? " (tap)" : "")}{off}";
				case SeekBar s: return $"seek{id} {s.Progress}/{s.Max}{off}";
				case ProgressBar p: return $"progress{id} {p.Progress}/{p.Max}";
				case DatePicker d: return $"date {d.Year:0000}-{d.Month + 1:00}-{d.DayOfMonth:00}";
				case TimePicker tp: return $"time {tp.Hour:00}:{tp.Minute:00}";
				case ListView l: return $"list{id} ({l.Children.Count} rows){(l.CheckedPosition >= 0 ? " checked " + l.CheckedPosition : "")}";
				case ViewPager p: return $"pager{id} page {p.CurrentItem + 1}/{p.Adapter?.Count ?? 0}";
				case TabLayout tl: return $"tabs{id}{(tl.IndicatorColor != 0 ? $" indicator #{tl.IndicatorColor:X8}" : "")}";
				case SwipeRefreshLayout _: return id.Length == 0 ? null : $"pull-to-refresh{id}";
				case Support.V7.Widget.Toolbar _: return null;
				default: return id.Length == 0 && !v.HasClickHandler ? null : $"{v.GetType().Name}{id}{(v.HasClickHandler ? " (tap)" : "")}{off}";
			}
		}

		#endregion
	}
}
