/*
 * Shows and edits a task's hyperlinks in a draggable list. The adapter keeps no list of its own;
 * it reads and writes the view model's HyperlinkList, creating it in the constructor when missing.
 * Add, Update, Remove and SwapItems therefore change the view model directly and then refresh the
 * list. During a drag, SwapItems exchanges two rows and their DisplayOrder values and records the
 * dragged row's new index in mMobileCellPosition, which GetView uses to keep that row hidden.
 * Clicks on a row's more button and on its content reach this adapter and are passed on to the two
 * callbacks given at construction.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArrangeV3.Droid.Adapters
{
    internal class HyperlinkListAdapter : BaseAdapter, DraggableListView.IDraggableListAdapter, View.IOnClickListener
    {
        #region Private Members

        private Context _context;
        private LayoutInflater _inflater;
        private Action<View> _onMoreClicked;
        private Action<string> _onItemClicked;
        private EditTaskViewModel _viewModel;

        #endregion

        #region Private Properties

        private List<ArrangeHyperlink> Data
        {
            // Null only when there is no view model, which Count guards against.
            get { return _viewModel?.HyperlinkList; }
        }

        #endregion

        #region Public Properties

        public IEnumerable<ArrangeHyperlink> Items
        {
            get { return Data; }
        }

        #endregion

        #region Constructors

        public HyperlinkListAdapter(Context context,
            EditTaskViewModel viewModel,
            Action<View> onMoreClicked,
            Action<string> onItemClicked)
        {
            _context = context.IsNotNull(nameof(context));
            _viewModel = viewModel.IsNotNull(nameof(viewModel));
            _onMoreClicked = onMoreClicked;
            _onItemClicked = onItemClicked;
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            // Creating the list here lets the rest of the adapter index HyperlinkList without null
            // checks.
            if (viewModel.HyperlinkList == null)
            {
                viewModel.HyperlinkList = new List<ArrangeHyperlink>();
            }

            // int.MinValue matches no row position, so no row starts hidden.
            mMobileCellPosition = int.MinValue;
        }

        #endregion

        #region DraggableListView.IDraggableListAdapter Implementation

        public override int Count
        {
            get { return Data == null ? 0 : Data.Count; }
        }
        /// <summary>
        /// Index of the row being dragged, which GetView renders invisible. Only SwapItems and the
        /// constructor set it in this adapter.
        /// </summary>
        public int mMobileCellPosition { get; set; }

        #endregion

        #region Public Methods

        public override Java.Lang.Object GetItem(int position)
        {
            // Always null here; rows are read through GetItem<T> instead.
            return null;
        }

        public T GetItem<T>(int position) where T : ArrangeHyperlink
        {
            // Gives null when the row is not of type T.
            return Data[position] as T;
        }

        public override long GetItemId(int position)
        {
            // Ids are row positions, so a link's id changes whenever rows are swapped or removed.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is reused as it is, and its child views are looked up again on every
            // call.
            var view = convertView ?? _inflater.Inflate(Resource.Layout.list_view_item_task_hyperlink, null);

            var hyperlink = _viewModel.HyperlinkList[position];

            // item view lookup: https://developer.xamarin.com/guides/android/user_interface/working_with_listviews_and_adapters/part_5_-_listview_performance_with_the_viewholder_pattern/
            var displayTextView = view.FindViewById<TextView>(Resource.Id.HyperlinkDisplayTextView);
            var urlTextView  = view.FindViewById<TextView>(Resource.Id.HyperlinkUrlTextView);
            var itemLayout   = view.FindViewById<LinearLayout>(Resource.Id.HyperlinkContentLayout);
            var moreButton   = view.FindViewById<ImageButton>(Resource.Id.HyperlinkMoreButton);

            // configure listeners and attach position
            moreButton.Tag = position;
            moreButton.SetOnClickListener(this);

            itemLayout.SetOnClickListener(this);

            // config item view
            var url = hyperlink.Url;
            var displayText = hyperlink.DisplayText;
            if (string.IsNullOrEmpty(displayText))
            {
                displayText = "No description.";
            }
            displayTextView.Text = displayText;
            urlTextView.Text = url;
            // The URL is stored in the content layout's Tag so OnClick can hand it to the item
            // callback.
            itemLayout.Tag = url;

            view.Visibility = mMobileCellPosition == position
                ? ViewStates.Invisible 
                : ViewStates.Visible;

            // Clears any vertical offset left on a recycled row.
            view.TranslationY = 0;

            return view;
        }

        public void Add(ArrangeHyperlink newItem)
        {
            if (string.IsNullOrEmpty(newItem?.ID))
            {
                // A link without an ID gets a new GUID so Update can find it by ID later.
                newItem.ID = Guid.NewGuid().ToString();
            }

            if (!string.IsNullOrEmpty(newItem?.Url) && !newItem.Url.Contains("://"))
            {
                newItem.Url = string.Format("https://{0}", newItem.Url);
            }

            _viewModel.HyperlinkList.Add(newItem);
            NotifyDataSetChanged();
        }

        public void Update(string hyperlinkId, ArrangeHyperlink spec)
        {
            hyperlinkId.IsNotNullOrEmpty(nameof(hyperlinkId));

            // Matches by ID. When nothing matches, nothing changes but the list is still
            // refreshed. The Url is copied as given, without the prefix Add applies.
            var link = Data.FirstOrDefault(l => hyperlinkId.Equals(l.ID));
            if (link != null)
            {
                link.DisplayText = spec.DisplayText;
                link.Url = spec.Url;
            }
            NotifyDataSetChanged();
        }

        public void Remove(int position)
        {
            // Update all display orders
            // (if we move item 3, then we will need to adjust the indices for the items after item 3).
            for (int i = position + 1; i < Data.Count; i++)
            {
                // Removing position 1 of four links decrements the orders at positions 2 and 3, so
                // orders that matched indices still match after RemoveAt.
                Data[i].DisplayOrder--;
            }

            Data.RemoveAt(position);
            NotifyDataSetChanged();
        }

        public void SwapItems(int from, int to)
        {
            // Each row gets the index it will hold after the swap: swapping 2 and 3 gives the row
            // moving down order 3 and the other row order 2.
            Data[from].DisplayOrder = to;
            Data[to].DisplayOrder = from;

            var oldItemTo = Data[to];
            Data[to]    = Data[from];
            Data[from]  = oldItemTo;

            // Points the hidden row at the dragged link's new index, so it stays invisible while
            // it moves.
            mMobileCellPosition = to;

            NotifyDataSetChanged();
        }

        #endregion

        #region View.IOnClickListener implementation

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.HyperlinkMoreButton:
                    var position = (int)v.Tag;
                    _onMoreClicked?.Invoke(v);
                    break;

                case Resource.Id.HyperlinkContentLayout:
                    var url = (string)v.Tag;
                    // A row with an empty URL does not fire the item callback.
                    if (!string.IsNullOrEmpty(url))
                    {
                        _onItemClicked?.Invoke(url);
                    }
                    break;
            }
        }
        #endregion
    }

}
