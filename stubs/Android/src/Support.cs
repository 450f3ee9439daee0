// Stand-in for the Android support libraries (v4, v7 appcompat, design): fragments and their manager,
// pagers and tabs, pull-to-refresh, the app-compat action bar and toolbar, and the compat helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Testing;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class Fragment : Java.Lang.Object
	{
		internal enum St { None, Created, ViewCreated, Started, Resumed }
		internal St State;
		internal FragmentManager Manager;
		internal string FTag;
		internal ViewGroup Container;
		internal View FView;
		internal bool Detached, MenuVisible = true;
		bool _hasMenu;

		public FragmentActivity Activity { get; internal set; }
		public Context Context => Activity;
		public Bundle Arguments { get; set; }
		public string Tag => FTag;
		public Resources Resources => (Activity ?? throw new Java.Lang.Exception($"IllegalStateException: Fragment {GetType().Name} not attached to Activity")).Resources;
		public string GetString(int resId) => Resources.GetString(resId);

		public bool HasOptionsMenu
		{
			get => _hasMenu;
			set { if (_hasMenu == value) return; _hasMenu = value; if (Manager != null && !Detached) Activity?.InvalidateOptionsMenu(); }
		}

		internal void SetMenuVisible(bool visible)
		{
			if (MenuVisible == visible) return;
			MenuVisible = visible;
			if (_hasMenu && Manager != null && !Detached) Activity?.InvalidateOptionsMenu();
		}

		internal bool ContributesMenu => State >= St.Created && !Detached && _hasMenu && MenuVisible;

		public virtual void OnAttach(Context context) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnSaveInstanceState(Bundle outState) { }
		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		/// <summary>The host sees the request code with the fragment's index in its upper 16 bits, as FragmentActivity does.</summary>
		public void StartActivityForResult(Intent intent, int requestCode) =>
			Activity.StartActivityForResult(intent, ((Manager.Active.IndexOf(this) + 1) << 16) + (requestCode & 0xffff));
	}

	public class DialogFragment : Fragment
	{
		internal Dialog Dlg;
		internal bool Dismissed, ViewDestroyed, PendingShow;

		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

		/// <summary>Runs when the dialog has gone (button, back, Dismiss or the host closing).</summary>
		public virtual void OnDismiss(IDialogInterface dialog) { if (!ViewDestroyed) DismissInternal(); }

		public void Show(FragmentManager manager, string tag)
		{
			Dismissed = false;
			PendingShow = true;
			manager.Commit(() =>
			{
				if (!PendingShow) return;
				PendingShow = false;
				manager.Add(this, tag, null);
			});
		}

		public void Dismiss() => UiThread.Run(DismissInternal);

		void DismissInternal()
		{
			if (Dismissed) return;
			Dismissed = true;
			if (PendingShow) { PendingShow = false; return; }
			Dlg?.Dismiss();
			ViewDestroyed = true;
			var m = Manager;
			m?.Commit(() => m.Remove(this));
		}
	}

	public class FragmentActivity : Android.App.Activity
	{
		public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }
		public FragmentManager SupportFragmentManager { get; }
	}

	/// <summary>Moves each fragment through attach, create, view, start and resume with its host, and back down.</summary>
	public class FragmentManager : Java.Lang.Object
	{
		internal readonly FragmentActivity Host;
		internal readonly List<Fragment> Active = new List<Fragment>();
		internal FragmentManager(FragmentActivity host) { Host = host; }

		internal void Commit(Action transaction) => UiThread.Instance.Enqueue(transaction);

		Fragment.St HostState
		{
			get
			{
				switch (Host.Lifecycle)
				{
					case Android.App.Activity.State.Created: return Fragment.St.Created;
					case Android.App.Activity.State.Started:
					case Android.App.Activity.State.Paused: return Fragment.St.Started;
					case Android.App.Activity.State.Resumed: return Fragment.St.Resumed;
					case Android.App.Activity.State.Stopped: return Fragment.St.ViewCreated;
					default: return Fragment.St.None;
				}
			}
		}

		internal void Add(Fragment f, string tag, ViewGroup container)
		{
			if (Host.Lifecycle == Android.App.Activity.State.Destroyed) throw new Java.Lang.Exception("IllegalStateException: Activity has been destroyed");
			f.Manager = this;
			f.FTag = tag;
			f.Container = container;
			f.Detached = false;
			Active.Add(f);
			Move(f, HostState);
		}

		internal void Remove(Fragment f)
		{
			if (!Active.Contains(f)) return;
			Move(f, Fragment.St.None);
			Active.Remove(f);
		}

		internal void Detach(Fragment f) { f.Detached = true; Move(f, (Fragment.St)Math.Min((int)Fragment.St.Created, (int)HostState)); }
		internal void Attach(Fragment f) { f.Detached = false; Move(f, HostState); }
		internal Fragment FindByTag(string tag) => Active.LastOrDefault(f => f.FTag == tag);

		internal void DispatchState()
		{
			var target = HostState;
			foreach (var f in Active.ToList())
				Move(f, f.Detached ? (Fragment.St)Math.Min((int)Fragment.St.Created, (int)target) : target);
			if (target == Fragment.St.None) Active.Clear();
		}

		internal bool DispatchCreateOptionsMenu(Views.Menu menu, MenuInflater inflater)
		{
			bool show = false;
			foreach (var f in Active.Where(f => f.ContributesMenu).ToList()) { show = true; f.OnCreateOptionsMenu(menu, inflater); }
			return show;
		}

		internal bool DispatchOptionsItemSelected(IMenuItem item) => Active.Where(f => f.ContributesMenu).ToList().Any(f => f.OnOptionsItemSelected(item));

		void Move(Fragment f, Fragment.St target)
		{
			var d = f as DialogFragment;
			while (f.State < target)
			{
				switch (f.State)
				{
					case Fragment.St.None:
						f.Activity = Host;
						f.OnAttach(Host);
						// OnCreate always receives null here, so saved state never reaches a
						// fragment, unlike the support library when a fragment is re-created.
						f.OnCreate(null);
						f.State = Fragment.St.Created;
						if (d != null && d.Dismissed) return;
						break;
					case Fragment.St.Created:
						if (d != null)
						{
							d.Dlg = d.OnCreateDialog(null);
							var content = f.OnCreateView(Host.LayoutInflater, null, null);
							if (d.Dlg != null)
							{
								if (content != null) d.Dlg.SetContentView(content);
								d.Dlg.OnDismissed = dlg => d.OnDismiss(dlg);
							}
						}
						else
						{
							f.FView = f.OnCreateView(Host.LayoutInflater, f.Container, null);
							if (f.FView != null) f.Container?.AddView(f.FView);
						}
						f.State = Fragment.St.ViewCreated;
						break;
					// Going up calls no OnActivityCreated or OnStart, which the support library's
					// fragment receives. Only OnAttach, OnCreate, OnCreateView and OnResume run on
					// the way up.
					case Fragment.St.ViewCreated:
						if (d != null && !d.Dismissed) d.Dlg?.Show();
						f.State = Fragment.St.Started;
						break;
					default:
						f.OnResume();
						f.State = Fragment.St.Resumed;
						break;
				}
			}
			while (f.State > target)
			{
				switch (f.State)
				{
					case Fragment.St.Resumed:
						f.OnPause();
						f.State = Fragment.St.Started;
						break;
					case Fragment.St.Started:
						f.OnStop();
						if (d?.Dlg != null) d.Dlg.Hidden = true;
						f.State = Fragment.St.ViewCreated;
						break;
					case Fragment.St.ViewCreated:
						if (f.FView != null) { f.FView.Parent?.RemoveView(f.FView); f.FView = null; }
						if (d?.Dlg != null) { d.ViewDestroyed = true; d.Dlg.Dismiss(); d.Dlg = null; }
						f.State = Fragment.St.Created;
						break;
					// Going down to none runs no OnDestroyView, OnDestroy or OnDetach, unlike the
					// support library. The fragment only loses its view, its dialog and its
					// activity.
					default:
						f.Activity = null;
						f.State = Fragment.St.None;
						break;
				}
			}
		}
	}

	/// <summary>Creates page fragments tagged "android:switcher:&lt;pager id&gt;:&lt;item id&gt;" (the position unless overridden), detaching those the pager drops.</summary>
	public abstract class FragmentPagerAdapter : PagerAdapter
	{
		readonly FragmentManager _fm;
		readonly List<Action> _pending = new List<Action>();
		Fragment _primary;

		public FragmentPagerAdapter(FragmentManager fm) { _fm = fm; }
		public abstract Fragment GetItem(int position);
		public virtual long GetItemId(int position) => position;

		internal override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			var tag = $"android:switcher:{container.Id}:{GetItemId(position)}";
			var f = _fm.FindByTag(tag);
			if (f != null) _pending.Add(() => _fm.Attach(f));
			else
			{
				f = GetItem(position);
				_pending.Add(() => _fm.Add(f, tag, container));
			}
			if (f != _primary) f.MenuVisible = false;
			return f;
		}

		internal override void DestroyItem(ViewGroup container, int position, Java.Lang.Object item) => _pending.Add(() => _fm.Detach((Fragment)item));

		internal override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object item)
		{
			var f = (Fragment)item;
			if (f == _primary) return;
			_primary?.SetMenuVisible(false);
			f.SetMenuVisible(true);
			_primary = f;
		}

		internal override void FinishUpdate(ViewGroup container)
		{
			var ops = _pending.ToList();
			_pending.Clear();
			foreach (var op in ops) op();
		}

		internal override View PageView(Java.Lang.Object item) => ((Fragment)item).FView;
	}

	public class NotificationCompat
	{
		public class Builder : Java.Lang.Object
		{
			readonly Notification _n = new Notification();
			public Builder(Context context) { }
			public Builder SetAutoCancel(bool autoCancel) { _n.AutoCancel = autoCancel; return this; }
			public Builder SetContentIntent(PendingIntent intent) { _n.ContentIntent = intent; return this; }
			public Builder SetContentText(string text) { _n.Text = text; return this; }
			public Builder SetContentTitle(string title) { _n.Title = title; return this; }
			/// <summary>
			/// The defaults are dropped, unlike the support library's builder, which stores them on
			/// the notification it builds.
			/// </summary>
			public Builder SetDefaults(int defaults) => this;
			public Builder SetDefaults(NotificationDefaults defaults) => SetDefaults((int)defaults);
			public Builder SetSmallIcon(int icon) { _n.SmallIcon = icon; return this; }
			public Notification Build() => _n;
		}
	}

	public sealed class TaskStackBuilder : Java.Lang.Object
	{
		public static TaskStackBuilder Create(Context context) => new TaskStackBuilder();
		/// <summary>
		/// Both calls ignore their argument and record nothing, unlike the support library's
		/// builder, which collects the parent and next intents.
		/// </summary>
		public TaskStackBuilder AddParentStack(Java.Lang.Class sourceActivityClass) => this;
		public TaskStackBuilder AddNextIntent(Intent nextIntent) => this;
	}
}

namespace Android.Support.V4.Content
{
	using View = Android.Views.View;

	public class ContextCompat : Java.Lang.Object
	{
		/// <summary>
		/// The context is ignored and the colour is read from the resource table, where the support
		/// library goes through the context's resources.
		/// </summary>
		public static int GetColor(Context context, int id) => ResTable.Color(id);
		public static Drawable GetDrawable(Context context, int id) => new Drawable(ResTable.NameOrThrow("drawable", id));
	}
}

namespace Android.Support.V4.Net
{
	using View = Android.Views.View;

	public class ConnectivityManagerCompat : Java.Lang.Object
	{
		/// <summary>
		/// The manager passed in is ignored and the answer is whatever Phone.Metered holds, where
		/// the support library asks the manager about the active network.
		/// </summary>
		public static bool IsActiveNetworkMetered(Android.Net.ConnectivityManager cm) => Phone.Metered;
	}
}

namespace Android.Support.V4.View
{
	using View = Android.Views.View;

	public abstract class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
		public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();
		internal abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);
		internal abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object item);
		internal virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object item) { }
		internal virtual void FinishUpdate(ViewGroup container) { }
		internal abstract View PageView(Java.Lang.Object item);
	}

	/// <summary>Instantiates the current page first, then its neighbours within OffscreenPageLimit, on a
	/// layout pass posted to the main thread; only the current page counts as on screen.</summary>
	public class ViewPager : ViewGroup
	{
		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs(int position) { Position = position; }
			public int Position { get; }
		}

		PagerAdapter _adapter;
		int _limit = 1, _current;
		bool _pending;
		readonly SortedDictionary<int, Java.Lang.Object> _items = new SortedDictionary<int, Java.Lang.Object>();
		internal event Action<int> Selected;
		internal event Action AdapterChanged;

		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler<PageSelectedEventArgs> PageSelected;

		public PagerAdapter Adapter
		{
			get => _adapter;
			set
			{
				if (_adapter != null)
				{
					foreach (var kv in _items) _adapter.DestroyItem(this, kv.Key, kv.Value);
					_adapter.FinishUpdate(this);
					_items.Clear();
				}
				_adapter = value;
				_current = 0;
				AdapterChanged?.Invoke();
				RequestPopulate();
			}
		}

		public int OffscreenPageLimit { get => _limit; set { _limit = Math.Max(1, value); RequestPopulate(); } }

		internal int CurrentItem
		{
			get => _current;
			set
			{
				if (_adapter == null || _adapter.Count <= 0) return;
				value = Math.Max(0, Math.Min(_adapter.Count - 1, value));
				if (value == _current) return;
				_current = value;
				PageSelected?.Invoke(this, new PageSelectedEventArgs(value));
				Selected?.Invoke(value);
				RequestPopulate();
			}
		}

		void RequestPopulate()
		{
			lock (_items) { if (_pending) return; _pending = true; }
			UiThread.Instance.Enqueue(Populate);
		}

		void Populate()
		{
			lock (_items) _pending = false;
			if (_adapter == null || (Context as Android.App.Activity)?.Lifecycle == Android.App.Activity.State.Destroyed) return;
			int n = _adapter.Count;
			if (_current >= n) _current = Math.Max(0, n - 1);
			int lo = Math.Max(0, _current - _limit), hi = Math.Min(n - 1, _current + _limit);
			foreach (var pos in _items.Keys.Where(p => p < lo || p > hi).ToList())
			{
				_adapter.DestroyItem(this, pos, _items[pos]);
				_items.Remove(pos);
			}
			var order = new[] { _current }.Concat(Enumerable.Range(lo, Math.Max(0, _current - lo)).Reverse()).Concat(Enumerable.Range(_current + 1, Math.Max(0, hi - _current)));
			foreach (var pos in order.Where(p => p < n && !_items.ContainsKey(p)).ToList())
				_items[pos] = _adapter.InstantiateItem(this, pos);
			if (_items.TryGetValue(_current, out var cur)) _adapter.SetPrimaryItem(this, _current, cur);
			_adapter.FinishUpdate(this);
		}

		internal override IEnumerable<View> ShownChildren =>
			_adapter != null && _items.TryGetValue(_current, out var cur) && _adapter.PageView(cur) is View v && v.Parent == this ? new[] { v } : new View[0];
	}

	/// <summary>Feeds touch events to the listener: down, and on up a single tap.</summary>
	public sealed class GestureDetectorCompat : Java.Lang.Object
	{
		readonly GestureDetector.IOnGestureListener _listener;
		MotionEvent _down;

		public GestureDetectorCompat(Context context, GestureDetector.IOnGestureListener listener) { _listener = listener; }

		public bool OnTouchEvent(MotionEvent e)
		{
			switch (e.Action)
			{
				case MotionEventActions.Down:
					_down = e;
					return _listener.OnDown(e);
				case MotionEventActions.Up:
					if (_down == null) return false;
					_down = null;
					return _listener.OnSingleTapUp(e);
				// Any other action, a move included, drops the pending down, so the next up gives
				// no tap. The support library's detector tolerates movement within the touch slop
				// and also reports scroll, fling and long press, which this stub never does.
				default:
					_down = null;
					return false;
			}
		}
	}
}

namespace Android.Support.V4.Widget
{
	using View = Android.Views.View;

	/// <summary>A pull (Phone.Pull) refreshes only when the layout is enabled and its content cannot scroll up.</summary>
	public class SwipeRefreshLayout : ViewGroup
	{
		public interface IOnRefreshListener { void OnRefresh(); }
		IOnRefreshListener _listener;

		public SwipeRefreshLayout(Context context) : base(context) { }
		public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public bool Refreshing { get; set; }
		public void SetOnRefreshListener(IOnRefreshListener listener) => _listener = listener;
		public virtual bool CanChildScrollUp() => Children.FirstOrDefault()?.CanScrollVertically(-1) ?? false;

		internal bool Pull()
		{
			if (!Enabled || Refreshing || CanChildScrollUp()) return false;
			Refreshing = true;
			_listener?.OnRefresh();
			return true;
		}
	}
}

namespace Android.Support.V7.App
{
	using View = Android.Views.View;

	public class ActionBar : Java.Lang.Object
	{
		internal bool HomeAsUp;
		internal ActionBar(string title) { Title = title; }
		public string Title { get; set; }
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
		/// <summary>
		/// Ignored here, unlike the support library's action bar, which shows or hides the home
		/// element.
		/// </summary>
		public void SetDisplayShowHomeEnabled(bool showHome) { }
	}

	public class AppCompatActivity : FragmentActivity
	{
		ActionBar _bar;
		internal ActionBar Bar => _bar;
		public ActionBar SupportActionBar => _bar ?? (_bar = new ActionBar(Title));
		/// <summary>
		/// The toolbar is ignored and a fresh action bar titled from the activity replaces any
		/// earlier one, where the support library wraps the given toolbar.
		/// </summary>
		public void SetSupportActionBar(V7.Widget.Toolbar toolbar) => _bar = new ActionBar(Title);
	}
}

namespace Android.Support.V7.Widget
{
	using View = Android.Views.View;

	public class Toolbar : ViewGroup
	{
		public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class AppCompatSeekBar : SeekBar { public AppCompatSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { } }
}

namespace Android.Support.Design.Widget
{
	using View = Android.Views.View;

	/// <summary>One tab per pager page (titled by the adapter), kept in step with the pager; tabs are tappable views.</summary>
	public class TabLayout : ViewGroup
	{
		public sealed class Tab : Java.Lang.Object
		{
			internal TabLayout Owner;
			internal int Position;
			internal string Text;
			public void Select() => Owner.SelectTab(this);
		}

		readonly List<Tab> _tabs = new List<Tab>();
		internal Tab Selected;
		internal int IndicatorColor;
		ViewPager _pager;

		public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public int TabCount => _tabs.Count;
		public Tab GetTabAt(int index) => index < 0 || index >= _tabs.Count ? null : _tabs[index];
		public void SetSelectedTabIndicatorColor(int color) => IndicatorColor = color;

		public void SetupWithViewPager(ViewPager viewPager)
		{
			if (_pager != null) { _pager.Selected -= OnPageSelected; _pager.AdapterChanged -= Populate; }
			_pager = viewPager;
			if (viewPager == null) return;
			viewPager.Selected += OnPageSelected;
			viewPager.AdapterChanged += Populate;
			Populate();
		}

		void OnPageSelected(int position) => SelectTab(GetTabAt(position));

		void Populate()
		{
			_tabs.Clear();
			RemoveAllViews();
			Selected = null;
			var adapter = _pager?.Adapter;
			if (adapter == null) return;
			for (int i = 0; i < adapter.Count; i++)
			{
				var tab = new Tab { Owner = this, Position = i, Text = adapter.GetPageTitle(i) };
				_tabs.Add(tab);
				var view = new TextView(Context, null) { Text = tab.Text };
				view.SetOnClickListener(new Clicker(v => tab.Select()));
				AddView(view);
			}
			Selected = GetTabAt(_pager.CurrentItem);
		}

		internal void SelectTab(Tab tab)
		{
			if (tab == null || tab == Selected) return;
			Selected = tab;
			if (_pager != null) _pager.CurrentItem = tab.Position;
		}
	}
}
