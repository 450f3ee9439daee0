/*
 * Feeds a ListView from one flat list in which header rows and task rows are both ArrangeTaskItem.
 * The row's ID tells them apart, and a side dictionary keyed by the header object holds each
 * header's count. Callers build the list by alternating AddHeader and AddItemRange, then change
 * rows by task ID. Each row view is inflated anew, and the overflow icon on a task row opens a
 * popup menu whose choice is passed on with that row's task ID.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.CustomControls;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;

namespace ArrangeV3.Droid.Adapters
{
    /// <summary>
    /// The rows of one matrix page: a header with its count before the tasks of each quadrant.
    /// Every row is an ArrangeTaskItem; a header has no ID. Each task row has a popup menu whose
    /// choice goes to the listener with the task's ID.
    /// </summary>
    internal class MatrixTaskListAdapter : BaseAdapter
    {
        public interface IOnPopupMenuItemClickListener
        {
            void OnPopupMenuItemClicked(int menuItemResId, string taskId);
        }

        #region Private Members

        private readonly Context _context;
        private readonly LayoutInflater _inflater;
        private readonly IOnPopupMenuItemClickListener _listener;
        private readonly List<ArrangeTaskItem> _data = new List<ArrangeTaskItem>();
        /// <summary>
        /// Looked up in GetView with the same header object that AddHeader put into _data.
        /// </summary>
        private readonly Dictionary<ArrangeTaskItem, int> _headerCounts = new Dictionary<ArrangeTaskItem, int>();

        #endregion

        #region Constructors

        public MatrixTaskListAdapter(Context context, IOnPopupMenuItemClickListener listener)
        {
            _context = context.IsNotNull(nameof(context));
            // May be null; menu choices are then dropped by the nested listener.
            _listener = listener;
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        #endregion

        #region Public Methods

        public void AddHeader(int titleResId, int count)
        {
            var header = new ArrangeTaskItem(new ArrangeTask { Title = _context.GetString(titleResId) });
            // The count is set once here; later removals or status changes by task ID leave it as
            // it was.
            _headerCounts[header] = count;
            _data.Add(header);
            NotifyDataSetChanged();
        }

        public void AddItemRange(IEnumerable<ArrangeTaskItem> items)
        {
            _data.AddRange(items);
            NotifyDataSetChanged();
        }

        public void RemoveItemBy(string taskId)
        {
            // Removes every row with this ID, so duplicate rows for one task all go.
            _data.RemoveAll(i => i.ID == taskId);
            NotifyDataSetChanged();
        }

        public void SetItemNewStatus(string taskId, TaskItemStatus status)
        {
            foreach (var item in _data.Where(i => i.ID == taskId))
            {
                // Stores the status as its int value on each matching row.
                item.StatusId = (int)status;
            }
            NotifyDataSetChanged();
        }

        #endregion

        #region BaseAdapter

        public override int Count => _data.Count;

        /// <summary>
        /// Two view types, matching the ListViewItemType values 0 and 1 returned by
        /// GetItemViewType; Android requires each type to be below this count.
        /// </summary>
        public override int ViewTypeCount => 2;

        public override int GetItemViewType(int position)
        {
            return string.IsNullOrEmpty(_data[position].ID) ? (int)ListViewItemType.Header : (int)ListViewItemType.Item;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return _data[position];
        }

        public override long GetItemId(int position)
        {
            // The position doubles as the ID, so an ID moves to another row after an insert or a
            // removal.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _data[position];
            if ((ListViewItemType)GetItemViewType(position) == ListViewItemType.Header)
            {
                // convertView is never reused, so each call inflates a new view, and the click
                // handler below is attached only to that new view.
                var header = _inflater.Inflate(Resource.Layout.MatrixTaskSectionHeader, null);
                header.FindViewById<TextView>(Resource.Id.captionTextView).Text = item.Title;
                // A header added with count 3 shows "(3)".
                header.FindViewById<TextView>(Resource.Id.taskCountTextView).Text = $"({_headerCounts[item]})";
                return header;
            }

            var view = _inflater.Inflate(Resource.Layout.matrix_item, null);
            view.FindViewById<TextView>(Resource.Id.title).Text = item.Title;
            var dueDate = view.FindViewById<TextView>(Resource.Id.dueDateTextView);
            dueDate.Text = item.DueDateDescription;
            dueDate.SetTextColor(item.DueDateTextColor);
            view.FindViewById<ImageView>(Resource.Id.statusImageView).SetImageDrawable(item.StatusIcon);
            view.FindViewById<ImageView>(Resource.Id.repeatImageView).Visibility = item.IsRecurrence ? ViewStates.Visible : ViewStates.Gone;
            view.FindViewById<ImageView>(Resource.Id.alarmImageView).Visibility = item.IsAlarmSet ? ViewStates.Visible : ViewStates.Gone;
            view.FindViewById<CircleProgressView>(Resource.Id.progressView).Progress = item.Progress;
            view.FindViewById<TextView>(Resource.Id.tagStringTextView).Text = item.TagString;
            var health = view.FindViewById<TextView>(Resource.Id.healthkpiStringTextView);
            health.Text = item.HealthKPIString;
            health.SetTextColor(item.HealthKPIForeground);

            var more = view.FindViewById<ImageView>(Resource.Id.vertMoreImageView);
            more.Click += (sender, e) =>
            {
                // The popup is built on each click; item was captured when this view was made, so
                // the menu acts on the task shown at that time.
                var popup = new PopupMenu(_context, more);
                popup.MenuInflater.Inflate(Resource.Menu.popup_taskitem, popup.Menu);
                // Passes the task ID rather than the position, so the choice reaches the right
                // task even if rows shift before the click.
                popup.SetOnMenuItemClickListener(new PopupMenuItemClickListener(_listener, item.ID));
                popup.Show();
            };
            return view;
        }

        #endregion

        #region Nested Types

        private class PopupMenuItemClickListener : Java.Lang.Object, PopupMenu.IOnMenuItemClickListener
        {
            private readonly IOnPopupMenuItemClickListener _listener;
            private readonly string _taskId;

            public PopupMenuItemClickListener(IOnPopupMenuItemClickListener listener, string taskId)
            {
                _listener = listener;
                _taskId = taskId;
            }

            public bool OnMenuItemClick(IMenuItem item)
            {
                _listener?.OnPopupMenuItemClicked(item.ItemId, _taskId);
                // Returning true marks the click as handled even when no listener is set.
                return true;
            }
        }

        #endregion
    }
}
