/*
 * Feeds a ListView with home-screen buttons mixed with section headers, all held in one list. A
 * set of indices marks which entries are headers. GetItemViewType checks that set, and GetView
 * uses the result to inflate and fill the matching layout. AddItem appends a button and refreshes
 * the list, while AddHeader appends a caption and records its index. GetOnClickHandler maps a
 * row's id back to the handler of the button it came from.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArrangeV3.Droid.Adapters
{
    internal class HomeButtonListAdapter : BaseAdapter
    {
        #region Private Members

        private Context _context;
        private LayoutInflater _inflater;

        #endregion

        #region Private Properties

        /// <summary>
        /// Indices into Data that hold headers. They are stored as positions, so they stay correct
        /// only while entries are appended and never removed or reordered.
        /// </summary>
        private HashSet<int> SectionHeaderPositions { get; } = new HashSet<int>();

        private List<HomeButtonItem> Data { get; } = new List<HomeButtonItem>();

        #endregion

        #region Constructors

        public HomeButtonListAdapter(Context context)
        {
            _context = context;
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
        }

        #endregion

        #region Public Methods

        public void AddItem(HomeButtonItem newItem)
        {
            // The refresh here also brings any header added since the last refresh onto the
            // screen.
            Data.Add(newItem);
            NotifyDataSetChanged();
        }

        public void AddHeader(string header)
        {
            // Headers pass int.MinValue for both numeric arguments and null for the last two. Only
            // their caption is shown.
            Data.Add(new HomeButtonItem(int.MinValue, int.MinValue, header, null, null));
            // Count - 1 is the index just appended: after two items, this header lands at position
            // 2.
            SectionHeaderPositions.Add(Data.Count - 1);
        }

        public void AddHeader(int resId)
        {
            var header = _context.Resources.GetString(resId);
            AddHeader(header);
        }

        public override int Count
        {
            get { return Data.Count; }
        }

        public override int GetItemViewType(int position)
        {
            // Headers and buttons use separate layouts, so the view type decides which one GetView
            // inflates.
            return SectionHeaderPositions.Contains(position)
                ? (int)ListViewItemType.Header
                : (int)ListViewItemType.Item;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return Data[position];
        }

        public override long GetItemId(int position)
        {
            // The id comes from the stored item, so GetOnClickHandler can look it up again later.
            return Data[position].Id;
        }

        public Action<object, EventArgs> GetOnClickHandler(long id)
        {
            // Returns the handler of the first entry whose Id matches, or null when no entry
            // matches.
            return Data.FirstOrDefault(b => b.Id.Equals(id))?.OnClickHandler;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;
            var rowType = (ListViewItemType)GetItemViewType(position);

            // A recycled view is reused only for a button row and only if it carries a holder.
            // Header rows are always inflated fresh.
            if (convertView?.Tag == null || rowType == ListViewItemType.Header)
            {
                holder = new ViewHolder();
                convertView = InflateItemView(rowType);

                switch (rowType)
                {
                    case ListViewItemType.Item:
                        holder.CaptionTextView = convertView.FindViewById<TextView>(Resource.Id.HomeButtonCaptionTextView);
                        holder.DescriptionTextView = convertView.FindViewById<TextView>(Resource.Id.HomeButtonDescriptionTextView);
                        holder.IconImageView = convertView.FindViewById<ImageView>(Resource.Id.HomeButtonIconImageView);
                        convertView.Tag = holder;
                        break;

                    case ListViewItemType.Header:
                        holder.CaptionTextView = convertView.FindViewById<TextView>(Resource.Id.HomeButtonHeaderTextView);
                        // A null Tag keeps a header view from passing the reuse check above if the
                        // ListView later offers it for a button row.
                        convertView.Tag = null;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("rowType");
                }
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
            }

            var item = Data[position];
            // Both row kinds have a caption. Description and icon exist only on button rows, so
            // they are filled in the switch below.
            holder.CaptionTextView.SetText(item.Caption, TextView.BufferType.Normal);

            switch (rowType)
            {
                case ListViewItemType.Item:
                    holder.DescriptionTextView.SetText(item.Description, TextView.BufferType.Normal);
                    holder.IconImageView.SetImageResource(item.IconResourceId);
                    break;

                case ListViewItemType.Header:
                    // Clears any click listener, so tapping a header row does nothing.
                    convertView.SetOnClickListener(null);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("rowType");
            }

            return convertView;
        }

        #endregion

        #region Private Methods

        private View InflateItemView(ListViewItemType listViewItemType = ListViewItemType.Item)
        {
            switch (listViewItemType)
            {
                case ListViewItemType.Item:
                    // Both layouts are inflated without a parent, and the returned view becomes
                    // the row.
                    return _inflater.Inflate(Resource.Layout.list_view_item_home_button, null);
                case ListViewItemType.Header:
                    return _inflater.Inflate(Resource.Layout.list_view_item_home_button_header, null);
                default:
                    throw new ArgumentOutOfRangeException(nameof(listViewItemType));
            }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag. It caches the child
        /// views, so a reused row skips FindViewById.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView CaptionTextView { get; set; }

            public TextView DescriptionTextView { get; set; }

            public ImageView IconImageView { get; set; }
        }

        #endregion
    }
}
