// Stand-in for Mono.Android: Android.Widget (and Android.Resource). Widgets keep their state in memory
// and raise their listeners as the platform does; ListView builds its rows through the adapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Testing;
using Android.Util;
using Android.Views;

namespace Android
{
	/// <summary>
	/// CompoundButton's Checked setter calls its listener and then its GroupHook, and RadioGroup
	/// uses that hook to uncheck the previously checked button. SeekBar raises ProgressChanged from
	/// ProgressBar's clamped SetProgress. ListView queues a layout on the UI thread whenever its
	/// adapter is replaced or a BaseAdapter calls NotifyDataSetChanged.
	/// </summary>
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Home = 16908332;
		}
	}
}

namespace Android.Widget
{
	public class FrameLayout : ViewGroup { public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { } }
	public class LinearLayout : ViewGroup { public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { } }
	public class TableLayout : LinearLayout { public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { } }
	public class TableRow : LinearLayout { public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { } }

	public class TextView : View
	{
		public enum BufferType { Normal = 0 }
		string _text = "";
		internal string Hint;

		public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (!(attrs is XmlAttributes a)) return;
			Text = a.Text("text");
			Hint = a.Text("hint");
		}

		public string Text { get => _text; set => _text = value ?? ""; }
		public PaintFlags PaintFlags { get; set; }
		public void SetText(string text, BufferType type) => Text = text;
		/// <summary>
		/// The typeface is ignored in this stub, unlike Android, which applies it to the text.
		/// </summary>
		public void SetTypeface(Typeface tf, TypefaceStyle style) { }
		/// <summary>
		/// The color is ignored in this stub; Android redraws the text in it.
		/// </summary>
		public void SetTextColor(Color color) { }
	}

	public class EditText : TextView { public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = Clickable = true; } }
	public class Button : TextView { public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; } }

	public abstract class CompoundButton : Button
	{
		public interface IOnCheckedChangeListener { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }
		IOnCheckedChangeListener _listener;
		internal Action<CompoundButton> GroupHook;
		bool _checked, _broadcasting;

		protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs is XmlAttributes a) _checked = a.Get("checked") == "true";
		}

		public bool Checked
		{
			get => _checked;
			set
			{
				if (_checked == value) return;
				_checked = value;
				if (_broadcasting) return;
				_broadcasting = true;
				try { _listener?.OnCheckedChanged(this, value); GroupHook?.Invoke(this); }
				finally { _broadcasting = false; }
			}
		}

		public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;
		internal virtual void Toggle() => Checked = !Checked;
		/// <summary>
		/// Returns true even when no click handler exists in this stub, while Android's
		/// performClick returns whether a listener handled the click.
		/// </summary>
		internal override bool PerformClick() { Toggle(); base.PerformClick(); return true; }
	}

	public class CheckBox : CompoundButton { public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { } }
	public class Switch : CompoundButton { public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { } }

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		internal override void Toggle() { if (!Checked) Checked = true; }
	}

	/// <summary>Keeps one of its child RadioButtons checked.</summary>
	public class RadioGroup : LinearLayout
	{
		RadioButton _current;
		public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

		internal override void OnChildAdded(View child)
		{
			if (!(child is RadioButton r)) return;
			r.GroupHook = OnChecked;
			if (r.Checked) OnChecked(r);
		}

		void OnChecked(CompoundButton b)
		{
			if (!b.Checked) { if (_current == b) _current = null; return; }
			var old = _current;
			_current = (RadioButton)b;
			if (old != null && old != b) old.Checked = false;
		}
	}

	public class ImageView : View
	{
		internal int ImageRes;
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (attrs is XmlAttributes a && a.Get("src") is string s && s.StartsWith("@drawable/")) ImageRes = ResTable.Id("drawable", s.Substring(10));
		}
		/// <summary>
		/// Only the id is stored in this stub, so Drawable keeps its old value; on Android the
		/// loaded resource becomes the drawable.
		/// </summary>
		public void SetImageResource(int resId) => ImageRes = resId;
		public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
		public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable;
	}

	public class ImageButton : ImageView { public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; } }

	public class ProgressBar : View
	{
		int _progress;
		internal int Max = 100;

		public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			if (!(attrs is XmlAttributes a)) return;
			if (int.TryParse(a.Get("max"), out var m)) Max = m;
			if (int.TryParse(a.Get("progress"), out var p)) _progress = Math.Min(Max, Math.Max(0, p));
		}

		public int Progress { get => _progress; set => SetProgress(value); }

		internal void SetProgress(int value)
		{
			value = Math.Min(Max, Math.Max(0, value));
			if (value == _progress) return;
			_progress = value;
			OnProgressChanged();
		}

		internal virtual void OnProgressChanged() { }
	}

	public class SeekBar : ProgressBar
	{
		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs(int progress) { Progress = progress; }
			public int Progress { get; }
		}

		public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		internal override void OnProgressChanged() => ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(Progress));
	}

	public class DatePicker : FrameLayout
	{
		internal int Year, Month, DayOfMonth;
		public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class TimePicker : FrameLayout
	{
		internal int Hour, Minute;
		public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public interface IListAdapter
	{
		int Count { get; }
		int ViewTypeCount { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		int GetItemViewType(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		internal event Action Changed;
		public abstract int Count { get; }
		public virtual int ViewTypeCount => 1;
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public virtual int GetItemViewType(int position) => 0;
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public void NotifyDataSetChanged() => Changed?.Invoke();
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(this[position]);
	}

	public abstract class AdapterView : ViewGroup
	{
		public interface IOnItemClickListener { void OnItemClick(AdapterView parent, View view, int position, long id); }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(int position, long id) { Position = position; Id = id; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemLongClickEventArgs : ItemClickEventArgs
		{
			public ItemLongClickEventArgs(int position, long id) : base(position, id) { }
		}

		IOnItemClickListener _listener;
		EventHandler<ItemClickEventArgs> _itemClick;
		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public IOnItemClickListener OnItemClickListener { get => _listener; set { _listener = value; _itemClick = null; } }
		public event EventHandler<ItemClickEventArgs> ItemClick { add { _listener = null; _itemClick += value; } remove { _itemClick -= value; } }
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

		internal bool PerformItemClick(View view, int position, long id)
		{
			if (_listener == null && _itemClick == null) return false;
			_listener?.OnItemClick(this, view, position, id);
			_itemClick?.Invoke(this, new ItemClickEventArgs(position, id));
			return true;
		}

		internal void PerformItemLongClick(int position, long id) => ItemLongClick?.Invoke(this, new ItemLongClickEventArgs(position, id));
	}

	/// <summary>Shows every row (no scrolling): after the adapter is set or changes, a layout pass on the
	/// main thread asks the adapter for each row, handing back earlier rows of the same view type for reuse.</summary>
	public class ListView : AdapterView
	{
		IListAdapter _adapter;
		bool _layoutPending;
		readonly List<int> _rowKeys = new List<int>();
		internal int CheckedPosition = -1;

		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public IListAdapter Adapter
		{
			get => _adapter;
			set
			{
				if (_adapter is BaseAdapter old) old.Changed -= RequestLayout;
				_adapter = value;
				if (value is BaseAdapter b) b.Changed += RequestLayout;
				RemoveAllViews();
				_rowKeys.Clear();
				RequestLayout();
			}
		}

		internal void RequestLayout()
		{
			lock (_rowKeys) { if (_layoutPending) return; _layoutPending = true; }
			UiThread.Instance.Enqueue(Layout);
		}

		internal void Layout()
		{
			lock (_rowKeys) _layoutPending = false;
			var scrap = Children.Select((v, i) => (v, i, key: i < _rowKeys.Count ? _rowKeys[i] : 0)).ToList();
			RemoveAllViews();
			_rowKeys.Clear();
			if (_adapter == null) return;
			for (int i = 0; i < _adapter.Count; i++)
			{
				var key = _adapter.ViewTypeCount > 1 ? _adapter.GetItemViewType(i) : 0;
				var s = scrap.Where(x => x.key == key).OrderBy(x => x.i == i ? 0 : 1).ThenByDescending(x => x.i).FirstOrDefault();
				if (s.v != null) scrap.Remove(s);
				AddView(_adapter.GetView(i, s.v, this));
				_rowKeys.Add(key);
			}
		}

		internal int PositionOf(View row) => Children.IndexOf(row);
	}

	public class PopupMenu : Java.Lang.Object
	{
		public interface IOnMenuItemClickListener { bool OnMenuItemClick(IMenuItem item); }
		internal readonly Views.Menu Items = new Views.Menu();
		IOnMenuItemClickListener _listener;

		/// <summary>
		/// Context and anchor are ignored in this stub, unlike Android, which anchors the popup to
		/// that view.
		/// </summary>
		public PopupMenu(Context context, View anchor) { }
		public IMenu Menu => Items;
		public MenuInflater MenuInflater => new MenuInflater();
		public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => _listener = listener;
		public void Show() => Phone.Windows.ShowPopup(this);
		public void Dismiss() => Phone.Windows.DismissPopup(this);

		internal void Click(Views.MenuItem item)
		{
			_listener?.OnMenuItemClick(item);
			Dismiss();
		}
	}

	public enum ToastLength { Short = 0, Long = 1 }

	/// <summary>Shown toasts are recorded (Phone.Toasts).</summary>
	public class Toast : Java.Lang.Object
	{
		string _text;
		/// <summary>
		/// Context and duration are ignored in this stub, and Show records the text, where Android
		/// would display it for the chosen length.
		/// </summary>
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };
		public void Show() => Phone.Record(Phone.ToastList, _text);
	}
}
