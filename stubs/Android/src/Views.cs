// Stand-in for Mono.Android: Android.Views. Views are an in-memory tree with ids, text, state and
// listeners; layouts and menus are inflated from the app's XML resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Testing;
using Android.Util;

namespace Android.Views
{
	/// <summary>
	/// Views form a tree in which ViewGroup.AddView sets each child's Parent, Find and Descendants
	/// walk it depth first, and RequestFocus clears focus on the view that holds it under the same
	/// root before focusing this one. LayoutInflater loads a layout's XML and builds each element
	/// through its (Context, IAttributeSet) constructor with XmlAttributes when it has one. It then
	/// recurses into child elements, resolving include and merge, and MenuInflater adds menu items
	/// from a menu's XML in the same way.
	/// </summary>
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum MotionEventActions { Down = 0, Up = 1 }
	[Flags] public enum ShowAsAction { IfRoom = 1, Always = 2 }
	[Flags] public enum SoftInput { StateHidden = 2, StateAlwaysVisible = 5 }

	public class ContextThemeWrapper : ContextWrapper { }

	public class View : Java.Lang.Object
	{
		public interface IOnClickListener { void OnClick(View v); }
		public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}

		public static class MeasureSpec
		{
			public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
		}

		internal ViewGroup Parent;
		internal bool Clickable, Focusable, IsFocused;
		internal string XmlId;
		IOnClickListener _onClick;
		EventHandler _click;
		IOnTouchListener _onTouch;
		int _width, _height;

		public View(Context context) : this(context, null, 0) { }
		public View(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

		public View(Context context, IAttributeSet attrs, int defStyleAttr)
		{
			Context = context;
			if (!(attrs is XmlAttributes a)) return;
			XmlId = a.IdName("id");
			Id = a.Id("id");
			var vis = a.Get("visibility");
			Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			Enabled = a.Get("enabled") != "false";
			if (a.Get("clickable") is string c) Clickable = c == "true";
			if (a.Get("focusable") is string f) Focusable = f == "true";
			if (a.Text("tag") is string t) Tag = t;
		}

		public Context Context { get; }
		public int Id { get; set; }
		public Java.Lang.Object Tag { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public float TranslationY { get; set; }
		public int Width => _width;
		public int Height => _height;
		public Resources Resources => Context.Resources;

		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public event EventHandler Click
		{
			add { _onClick = null; _click += value; Clickable = true; }
			remove { _click -= value; }
		}

		public void SetOnClickListener(IOnClickListener l) { _onClick = l; _click = null; Clickable = true; }
		public void SetOnTouchListener(IOnTouchListener l) => _onTouch = l;

		public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
		internal View FindViewById(int id) => id == 0 ? null : Find(v => v.Id == id);

		public virtual bool CanScrollVertically(int direction) => false;
		/// <summary>
		/// Does nothing in this stub, unlike Android, where invalidating schedules a redraw that
		/// calls OnDraw.
		/// </summary>
		public virtual void Invalidate() { }
		protected virtual void OnDraw(Graphics.Canvas canvas) { }
		/// <summary>
		/// Ignores the measure mode in this stub; Android's default uses the suggested minimum for
		/// an unspecified spec and the spec size otherwise.
		/// </summary>
		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
			SetMeasuredDimension(Math.Max(SuggestedMinimumWidth, MeasureSpec.GetSize(widthMeasureSpec)), Math.Max(SuggestedMinimumHeight, MeasureSpec.GetSize(heightMeasureSpec)));
		protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { _width = measuredWidth; _height = measuredHeight; }
		protected virtual int SuggestedMinimumWidth => 0;
		protected virtual int SuggestedMinimumHeight => 0;
		protected virtual IParcelable OnSaveInstanceState() => null;
		protected virtual void OnRestoreInstanceState(IParcelable state) { }

		internal string IdName => (Id != 0 ? ResTable.Name("id", Id) : null) ?? XmlId;
		internal View Root => Parent == null ? this : Parent.Root;
		internal bool HasClickHandler => _onClick != null || _click != null;

		internal View Find(Func<View, bool> match)
		{
			if (match(this)) return this;
			if (this is ViewGroup g)
				foreach (var c in g.Children.ToList())
				{
					var r = c.Find(match);
					if (r != null) return r;
				}
			return null;
		}

		internal IEnumerable<View> Descendants(bool shownOnly = false)
		{
			if (shownOnly && Visibility != ViewStates.Visible) yield break;
			yield return this;
			if (this is ViewGroup g)
				foreach (var c in shownOnly ? g.ShownChildren : g.Children.ToList())
					foreach (var d in c.Descendants(shownOnly)) yield return d;
		}

		internal virtual bool PerformClick()
		{
			if (!HasClickHandler) return false;
			_onClick?.OnClick(this);
			_click?.Invoke(this, EventArgs.Empty);
			return true;
		}

		internal bool DispatchTouch(MotionEvent e) => _onTouch != null && _onTouch.OnTouch(this, e);

		internal void RequestFocus()
		{
			var old = Root.Find(v => v.IsFocused);
			if (old == this) return;
			old?.SetFocus(false);
			SetFocus(true);
		}

		internal void SetFocus(bool focused)
		{
			if (IsFocused == focused) return;
			IsFocused = focused;
			FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
		}
	}

	public class ViewGroup : View
	{
		internal readonly List<View> Children = new List<View>();
		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

		internal virtual IEnumerable<View> ShownChildren => Children.ToList();

		internal void AddView(View child, int index = -1)
		{
			if (child.Parent != null) throw new Java.Lang.Exception("IllegalStateException: The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.Parent = this;
			Children.Insert(index < 0 ? Children.Count : index, child);
			OnChildAdded(child);
		}

		internal virtual void OnChildAdded(View child) { }

		internal void RemoveView(View child)
		{
			if (Children.Remove(child)) child.Parent = null;
		}

		internal void RemoveAllViews() { foreach (var c in Children.ToList()) RemoveView(c); }
	}

	/// <summary>The attributes of one layout element: android:* first, then any other namespace (app:*).</summary>
	internal sealed class XmlAttributes : IAttributeSet
	{
		readonly XElement _e;
		internal XmlAttributes(XElement e) { _e = e; }
		internal string Get(string name, bool androidOnly = true) =>
			(_e.Attribute(ResTable.AndroidNs + name) ?? (androidOnly ? null : _e.Attributes().FirstOrDefault(a => a.Name.LocalName == name)))?.Value;
		internal string Text(string name) => ResTable.Resolve(Get(name));
		internal string IdName(string name) => Get(name) is string v && Regex.Match(v, @"^@\+?(?:android:)?id/(\w+)$") is Match m && m.Success ? m.Groups[1].Value : null;
		internal int Id(string name) => IdName(name) is string n ? ResTable.Id("id", n) : 0;
	}

	public class LayoutInflater : Java.Lang.Object
	{
		internal readonly Context Context;
		internal LayoutInflater(Context context) { Context = context; }

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var xml = ResTable.File("layout", resource);
			if (xml.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot) throw new Java.Lang.Exception("InflateException: <merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren(xml, root);
				return root;
			}
			var view = Create(xml);
			if (root == null || !attachToRoot) return view;
			root.AddView(view);
			return root;
		}

		void AddChildren(XElement parentXml, ViewGroup parent)
		{
			foreach (var e in parentXml.Elements())
			{
				// A requestFocus element is skipped in this stub, while Android gives focus to its
				// parent view.
				if (e.Name.LocalName == "requestFocus") continue;
				if (e.Name.LocalName != "include") { parent.AddView(Create(e)); continue; }
				var name = Regex.Match((string)e.Attribute("layout") ?? "", @"^@layout/(\w+)$").Groups[1].Value;
				var inc = ResTable.File("layout", ResTable.Id("layout", name));
				if (inc.Name.LocalName == "merge") { AddChildren(inc, parent); continue; }
				var v = Create(inc);
				var a = new XmlAttributes(e);
				if (a.IdName("id") != null) { v.Id = a.Id("id"); v.XmlId = a.IdName("id"); }
				if (a.Get("visibility") is string vis) v.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
				parent.AddView(v);
			}
		}

		View Create(XElement e)
		{
			var name = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
			var type = ResTable.ViewType(name) ?? throw new Java.Lang.Exception($"InflateException: Error inflating class {name}: no such view type");
			var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
			View view;
			try { view = ctor != null ? (View)ctor.Invoke(new object[] { Context, new XmlAttributes(e) }) : (View)Activator.CreateInstance(type, Context); }
			catch (TargetInvocationException x) { ExceptionDispatchInfo.Capture(x.InnerException).Throw(); throw; }
			if (!e.HasElements) return view;
			if (!(view is ViewGroup g)) throw new Java.Lang.Exception($"InflateException: {name} is not a ViewGroup but has children");
			AddChildren(e, g);
			return view;
		}
	}

	public interface IMenu { IMenuItem Add(int groupId, int itemId, int order, int titleRes); }

	public interface IMenuItem
	{
		int ItemId { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		IMenuItem SetIcon(int iconRes);
		void SetShowAsAction(ShowAsAction actionEnum);
	}

	internal sealed class Menu : Java.Lang.Object, IMenu
	{
		readonly List<MenuItem> _items = new List<MenuItem>();
		internal IEnumerable<MenuItem> Items => _items.OrderBy(i => i.Order).ToList();
		internal MenuItem Add(int id, string title, int order) { var i = new MenuItem { ItemId = id, Title = title, Order = order }; _items.Add(i); return i; }
		/// <summary>
		/// The group id is ignored in this stub, unlike Android, which files the item under that
		/// group.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, int titleRes) => Add(itemId, ResTable.String(titleRes), order);
	}

	internal sealed class MenuItem : Java.Lang.Object, IMenuItem
	{
		internal string Title, XmlId;
		internal int Order;
		internal bool Visible = true, Enabled = true;
		public int ItemId { get; internal set; }
		public Java.Lang.ICharSequence TitleFormatted => Title == null ? null : new Java.Lang.String(Title);
		/// <summary>
		/// The icon is dropped in this stub; Android stores it on the item.
		/// </summary>
		public IMenuItem SetIcon(int iconRes) => this;
		public void SetShowAsAction(ShowAsAction actionEnum) { }
		internal string IdName => ResTable.Name("id", ItemId) ?? XmlId;
		public override string ToString() => Title ?? IdName;
	}

	public class MenuInflater : Java.Lang.Object
	{
		internal MenuInflater() { }

		public void Inflate(int menuRes, IMenu menu)
		{
			// Items nested inside a submenu are skipped in this stub, whereas Android builds them
			// into a SubMenu.
			foreach (var e in ResTable.File("menu", menuRes).Descendants("item").Where(e => e.Parent.Name.LocalName != "item" && e.Parent.Parent?.Name.LocalName != "item"))
			{
				var a = new XmlAttributes(e);
				var item = ((Menu)menu).Add(a.Id("id"), a.Text("title"), int.TryParse(a.Get("orderInCategory"), out var o) ? o : 0);
				item.XmlId = a.IdName("id");
				item.Visible = a.Get("visible") != "false";
				item.Enabled = a.Get("enabled") != "false";
			}
		}
	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		readonly float _x, _y;
		internal MotionEvent(MotionEventActions action, float x, float y) { Action = action; _x = x; _y = y; }
		public MotionEventActions Action { get; }
		public float GetX() => _x;
		public float GetY() => _y;
	}

	public class GestureDetector : Java.Lang.Object
	{
		internal GestureDetector() { }

		public interface IOnGestureListener
		{
			bool OnDown(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
			void OnLongPress(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
		}
	}

	public class Window : Java.Lang.Object
	{
		internal Window() { }
		/// <summary>
		/// Ignored in this stub; Android sets how the window treats the soft keyboard.
		/// </summary>
		public void SetSoftInputMode(SoftInput mode) { }
	}
}
