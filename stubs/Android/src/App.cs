// Stand-in for Mono.Android: Android.App and Android.Media. Activities run their lifecycle on the
// main-thread looper through the activity stack in Phone; dialogs are view trees shown as windows;
// notifications, alarms and sounds are recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Testing;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Icon { get; set; }
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
	}

	/// <summary>The application context.</summary>
	public class Application : ContextWrapper
	{
		internal static readonly Application Instance = new Application();
		internal Application() { }
		public override Context ApplicationContext => this;
	}

	public class Activity : ContextThemeWrapper
	{
		internal enum State { New, Created, Started, Resumed, Paused, Stopped, Destroyed }
		internal State Lifecycle;
		internal Activity ResultTo;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal readonly List<(int code, Result result, Intent data)> PendingResults = new List<(int, Result, Intent)>();
		internal readonly FrameLayout Content;
		internal Views.Menu OptionsMenu;
		internal bool MenuShown, IsFinishing;
		bool _menuDirty;
		LayoutInflater _inflater;

		public Activity() { Content = new FrameLayout(this, null) { Id = 16908290 }; }

		public Intent Intent { get; set; }
		public bool IsTaskRoot => Phone.Stack.FirstOrDefault() == this;
		public LayoutInflater LayoutInflater => _inflater ?? (_inflater = new LayoutInflater(this));
		public virtual MenuInflater MenuInflater => new MenuInflater();
		internal string Title => GetType().GetCustomAttribute<ActivityAttribute>()?.Label ?? GetType().Name;

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnActivityResult(int requestCode, [Runtime.GeneratedEnum] Result resultCode, Intent data) { }
		public virtual void OnBackPressed() => Finish();
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);
		public void Finish() => Phone.Finish(this);
		/// <summary>
		/// Always returns true and ignores nonRoot, so whichever activity calls it moves the task
		/// back; Android's Activity.moveTaskToBack with nonRoot false works only from the task's
		/// root activity, and it returns whether the task moved.
		/// </summary>
		public bool MoveTaskToBack(bool nonRoot) { Phone.MoveTaskToBack(); return true; }
		public void RunOnUiThread(Action action) => UiThread.Run(action);
		public void SetContentView(int layoutResID) { Content.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, Content, true); }
		public void SetResult(Result resultCode) => ResultCode = resultCode;
		public void StartActivityForResult(Intent intent, int requestCode) => Phone.StartActivity(this, intent, requestCode);

		public void InvalidateOptionsMenu()
		{
			lock (Content) { if (_menuDirty) return; _menuDirty = true; }
			UiThread.Instance.Enqueue(BuildMenu);
		}

		internal void BuildMenu()
		{
			lock (Content) { if (!_menuDirty) return; _menuDirty = false; }
			if (Lifecycle == State.Destroyed) return;
			var menu = new Views.Menu();
			bool show = OnCreateOptionsMenu(menu);
			if (this is Support.V4.App.FragmentActivity fa) show |= fa.SupportFragmentManager.DispatchCreateOptionsMenu(menu, MenuInflater);
			OptionsMenu = menu;
			MenuShown = show && OnPrepareOptionsMenu(menu);
		}

		internal bool SelectMenuItem(IMenuItem item) =>
			OnOptionsItemSelected(item) || this is Support.V4.App.FragmentActivity fa && fa.SupportFragmentManager.DispatchOptionsItemSelected(item);

		void Fragments() => (this as Support.V4.App.FragmentActivity)?.SupportFragmentManager.DispatchState();

		internal void PerformCreate(Bundle state) { Lifecycle = State.Created; OnCreate(state); Fragments(); }
		internal void PerformStart() { Lifecycle = State.Started; Fragments(); }

		internal void PerformResume()
		{
			foreach (var r in PendingResults.ToList()) { PendingResults.Remove(r); OnActivityResult(r.code, r.result, r.data); }
			if (IsFinishing) return;
			OnResume();
			Lifecycle = State.Resumed;
			Fragments();
			InvalidateOptionsMenu();
			UiThread.Instance.Enqueue(() =>
			{
				if (Lifecycle == State.Resumed && Content.Find(v => v.IsFocused) == null)
					Content.Descendants(true).FirstOrDefault(v => v.Focusable && v is EditText)?.RequestFocus();
			});
		}

		internal void PerformPause() { Lifecycle = State.Paused; Fragments(); OnPause(); }
		internal void PerformStop()
		{
			Lifecycle = State.Stopped;
			Fragments();
			if (IsFinishing) return;
			// The saved bundle, here and for each fragment below, is dropped and never reaches
			// OnCreate again, whereas Android keeps it and hands it to onCreate when the activity
			// is recreated.
			OnSaveInstanceState(new Bundle());
			foreach (var f in (this as Support.V4.App.FragmentActivity)?.SupportFragmentManager.Active.ToList() ?? new List<Support.V4.App.Fragment>()) f.OnSaveInstanceState(new Bundle());
		}
		internal void PerformDestroy() { Lifecycle = State.Destroyed; Fragments(); }

		public override void StartActivity(Intent intent) => Phone.StartActivity(this, intent, -1);
	}

	/// <summary>A window with its own view tree; shown dialogs are what Phone searches first.</summary>
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		internal readonly Context Context;
		internal readonly LinearLayout Root;
		internal string Title;
		internal bool Showing, Hidden;
		internal Action<Dialog> OnDismissed;

		internal Dialog(Context context) { Context = context; Root = new LinearLayout(context, null); }

		public Window Window { get; } = new Window();

		public void Dismiss() => UiThread.Run(() =>
		{
			if (!Showing) return;
			Showing = false;
			Phone.Windows.Remove(this);
			UiThread.Instance.Enqueue(() => OnDismissed?.Invoke(this));
		});

		internal void Show()
		{
			Hidden = false;
			if (Showing) return;
			Showing = true;
			Phone.Windows.Add(this);
			UiThread.Instance.Enqueue(() =>
			{
				if (Showing && Root.Find(v => v.IsFocused) == null) Root.Descendants(true).FirstOrDefault(v => v.Focusable && v is EditText)?.RequestFocus();
			});
		}

		internal void Cancel()
		{
			if (!Showing) return;
			Dismiss();
		}

		internal void SetContentView(View view) { Root.RemoveAllViews(); Root.AddView(view); }
	}

	public class AlertDialog : Dialog
	{
		internal AlertDialog(Context context) : base(context) { }

		/// <summary>A button runs its handler and then dismisses the dialog, each as its own message.</summary>
		internal void AddButtons(IEnumerable<(int which, string text, Action<IDialogInterface, int> click)> buttons)
		{
			var bar = new LinearLayout(Context, null);
			foreach (var (which, text, click) in buttons.OrderBy(b => b.which == -2 ? 0 : 1))
			{
				var b = new Button(Context, null) { Text = text };
				b.SetOnClickListener(new Clicker(v =>
				{
					UiThread.Instance.Enqueue(() => click?.Invoke(this, which));
					UiThread.Instance.Enqueue(Dismiss);
				}));
				bar.AddView(b);
			}
			Root.AddView(bar);
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context _context;
			string _title, _message;
			View _view;
			string[] _items;
			IListAdapter _adapter;
			int _checked = -1;
			bool[] _checkedItems;
			IDialogInterfaceOnClickListener _itemListener;
			EventHandler<DialogMultiChoiceClickEventArgs> _multiHandler;
			readonly List<(int, string, Action<IDialogInterface, int>)> _buttons = new List<(int, string, Action<IDialogInterface, int>)>();

			public Builder(Context context) { _context = context; }

			public Builder SetTitle(string title) { _title = title; return this; }
			public Builder SetTitle(int titleId) => SetTitle(_context.GetString(titleId));
			public Builder SetMessage(string message) { _message = message; return this; }
			public Builder SetView(View view) { _view = view; return this; }

			Builder Button(DialogButtonType which, string text, Action<IDialogInterface, int> click)
			{
				_buttons.RemoveAll(b => b.Item1 == (int)which);
				_buttons.Add(((int)which, text, click));
				return this;
			}

			static Action<IDialogInterface, int> Of(EventHandler<DialogClickEventArgs> h) => (d, w) => h?.Invoke(d, new DialogClickEventArgs(w));
			static Action<IDialogInterface, int> Of(IDialogInterfaceOnClickListener l) => (d, w) => l?.OnClick(d, w);
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, Of(handler));
			public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, _context.GetString(textId), Of(handler));
			public Builder SetPositiveButton(int textId, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Positive, _context.GetString(textId), Of(listener));
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, Of(handler));
			public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, _context.GetString(textId), Of(handler));
			public Builder SetNegativeButton(int textId, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Negative, _context.GetString(textId), Of(listener));

			public Builder SetSingleChoiceItems(string[] items, int checkedItem, IDialogInterfaceOnClickListener listener) { _items = items; _checked = checkedItem; _itemListener = listener; return this; }
			public Builder SetSingleChoiceItems(IListAdapter adapter, int checkedItem, IDialogInterfaceOnClickListener listener) { _adapter = adapter; _checked = checkedItem; _itemListener = listener; return this; }
			public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> listener) { _items = items; _checkedItems = checkedItems; _multiHandler = listener; return this; }

			public AlertDialog Create()
			{
				var d = new AlertDialog(_context) { Title = _title };
				if (_title != null) d.Root.AddView(new TextView(_context, null) { Text = _title });
				if (_message != null) d.Root.AddView(new TextView(_context, null) { Text = _message });
				if (_view != null) d.Root.AddView(_view);
				if (_items != null || _adapter != null)
				{
					var list = new ListView(_context, null) { CheckedPosition = _checked };
					var choices = new ChoiceAdapter(list, _items, _checkedItems);
					list.Adapter = _adapter ?? choices;
					list.OnItemClickListener = new ItemClicker((pos, row) =>
					{
						if (_checkedItems != null)
						{
							_checkedItems[pos] = !_checkedItems[pos];
							choices.NotifyDataSetChanged();
							_multiHandler?.Invoke(d, new DialogMultiChoiceClickEventArgs(pos));
							return;
						}
						list.CheckedPosition = pos;
						if (_adapter == null) choices.NotifyDataSetChanged();
						_itemListener?.OnClick(d, pos);
					});
					d.Root.AddView(list);
				}
				d.AddButtons(_buttons);
				return d;
			}
		}
	}

	public class DatePickerDialog : AlertDialog
	{
		public interface IOnDateSetListener { void OnDateSet(DatePicker view, int year, int month, int dayOfMonth); }

		public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int monthOfYear, int dayOfMonth) : base(context)
		{
			var picker = new DatePicker(context, null) { Year = year, Month = monthOfYear, DayOfMonth = dayOfMonth };
			Root.AddView(picker);
			AddButtons(new (int, string, Action<IDialogInterface, int>)[]
			{
				(-2, "Cancel", null),
				(-1, "OK", (d, w) => listener?.OnDateSet(picker, picker.Year, picker.Month, picker.DayOfMonth)),
			});
		}
	}

	public class TimePickerDialog : AlertDialog
	{
		public interface IOnTimeSetListener { void OnTimeSet(TimePicker view, int hourOfDay, int minute); }

		/// <summary>
		/// is24HourView is ignored here, whereas Android's TimePickerDialog uses it to choose
		/// between a 12-hour and a 24-hour display.
		/// </summary>
		public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
		{
			var picker = new TimePicker(context, null) { Hour = hourOfDay, Minute = minute };
			Root.AddView(picker);
			AddButtons(new (int, string, Action<IDialogInterface, int>)[]
			{
				(-2, "Cancel", null),
				(-1, "OK", (d, w) => listener?.OnTimeSet(picker, picker.Hour, picker.Minute)),
			});
		}
	}

	/// <summary>Rows of a string list in a dialog: single choice marks the list's checked position, multi choice the flags.</summary>
	internal sealed class ChoiceAdapter : BaseAdapter
	{
		readonly ListView _list;
		readonly string[] _items;
		readonly bool[] _checked;
		internal ChoiceAdapter(ListView list, string[] items, bool[] isChecked) { _list = list; _items = items ?? new string[0]; _checked = isChecked; }
		public override int Count => _items.Length;
		public override Java.Lang.Object GetItem(int position) => _items[position];
		public override long GetItemId(int position) => position;
		public override View GetView(int position, View convertView, ViewGroup parent) =>
			new ChoiceRow(_list.Context) { Text = _items[position], On = _checked != null ? _checked[position] : _list.CheckedPosition == position, Multi = _checked != null };
	}

	internal sealed class ChoiceRow : TextView
	{
		internal bool On, Multi;
		internal ChoiceRow(Context c) : base(c, null) { }
	}

	internal sealed class Clicker : Java.Lang.Object, View.IOnClickListener
	{
		readonly Action<View> _a;
		internal Clicker(Action<View> a) { _a = a; }
		public void OnClick(View v) => _a(v);
	}

	internal sealed class ItemClicker : Java.Lang.Object, AdapterView.IOnItemClickListener
	{
		readonly Action<int, View> _a;
		internal ItemClicker(Action<int, View> a) { _a = a; }
		public void OnItemClick(AdapterView parent, View view, int position, long id) => _a(position, view);
	}

	[Flags]
	public enum NotificationDefaults { All = -1 }

	public class Notification : Java.Lang.Object
	{
		internal string Title, Text;
		internal int SmallIcon;
		internal bool AutoCancel;
		internal PendingIntent ContentIntent;
	}

	/// <summary>Posted notifications are kept by id (Phone.Notifications).</summary>
	public class NotificationManager : Java.Lang.Object
	{
		internal static readonly NotificationManager Instance = new NotificationManager();
		public void Notify(int id, Notification notification) => Phone.Notify(id, notification);
	}

	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 0x8000000, OneShot = 0x40000000 }

	/// <summary>Equal intents (action, data, component; extras not compared) with the same request code give the same PendingIntent.</summary>
	public sealed class PendingIntent : Java.Lang.Object
	{
		static readonly List<PendingIntent> Registry = new List<PendingIntent>();
		internal bool Broadcast;
		internal int RequestCode;
		internal Intent Intent;
		internal PendingIntentFlags Flags;

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(false, requestCode, intent, flags);
		public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(true, requestCode, intent, flags);

		static PendingIntent Get(bool broadcast, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			lock (Registry)
			{
				var p = Registry.FirstOrDefault(x => x.Broadcast == broadcast && x.RequestCode == requestCode && x.Intent.FilterEquals(intent));
				if (p != null)
				{
					if (flags.HasFlag(PendingIntentFlags.UpdateCurrent)) p.Intent.Extras = new Bundle(intent.Extras);
					return p;
				}
				p = new PendingIntent { Broadcast = broadcast, RequestCode = requestCode, Intent = new Intent(intent), Flags = flags };
				Registry.Add(p);
				return p;
			}
		}

		internal static void Clear() { lock (Registry) Registry.Clear(); }

		internal void Send()
		{
			// A OneShot intent leaves the registry, so a later Get makes a fresh one, but sending
			// this same object again still delivers; Android cancels a one-shot PendingIntent
			// after its first send, and further sends fail.
			if (Flags.HasFlag(PendingIntentFlags.OneShot)) lock (Registry) Registry.Remove(this);
			if (Broadcast) Phone.Deliver(Intent.Component, new Intent(Intent));
			else Phone.StartActivity(Application.Instance, new Intent(Intent), -1);
		}
	}

	public enum AlarmType { ElapsedRealtimeWakeup = 2 }

	/// <summary>Alarms are recorded (Phone.Alarms), their time counted on SystemClock.ElapsedRealtime; one alarm per PendingIntent; Phone.Fire delivers one.</summary>
	public class AlarmManager : Java.Lang.Object
	{
		internal static readonly AlarmManager Instance = new AlarmManager();
		/// <summary>
		/// The alarm type is ignored and the trigger time is always read on ElapsedRealtime,
		/// whereas Android's AlarmManager uses the type to pick the clock and to decide whether to
		/// wake the device.
		/// </summary>
		public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => Phone.SetAlarm(triggerAtMillis, operation);
		public void Cancel(PendingIntent operation) => Phone.SetAlarm(0, operation, cancel: true);
	}
}

namespace Android.Media
{
	/// <summary>Playing is recorded (Phone.Sounds, by raw resource name).</summary>
	public class MediaPlayer : Java.Lang.Object
	{
		string _name;
		public static MediaPlayer Create(Context context, int resid) => new MediaPlayer { _name = ResTable.NameOrThrow("raw", resid) };
		public void Start() => Phone.Record(Phone.SoundList, _name);
	}
}
