/*
 * Binds an edit view model's checklist to checkbox rows, and keeps each item's DisplayOrder in
 * step as items are added, removed and swapped by dragging. The adapter works directly on the view
 * model's list, so each change is seen by anything else holding that view model, and each mutator
 * ends with NotifyDataSetChanged to redraw. Each row stores its position in the Tag of its
 * checkbox and delete button, and the shared listener methods read it back to find the item.
 * mMobileCellPosition marks the row being dragged, which GetView draws invisible.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using ArrangeV3.Models.Entities;
using System.Collections.Generic;
using System.Linq;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.UtilitiesX;
using Java.Lang;
using System;

namespace ArrangeV3.Droid.Adapters
{
    class ChecklistItemAdapter : BaseAdapter, CompoundButton.IOnCheckedChangeListener, View.IOnClickListener, DraggableListView.IDraggableListAdapter
    {
        private Context _context;
        private LayoutInflater _inflater;
        private Action<int> _onItemDeleted;
        private Action<int, bool> _onItemChecked;
        private EditTaskViewModel _viewModel;

        /// <summary>
        /// Null only when no view model is set; the constructor makes sure the list itself is not
        /// null.
        /// </summary>
        private List<ChecklistItem> Data => _viewModel?.Checklist;

        public void Add(string taskId, string newItemText)
        {
            long lastDisplayOrder = 0;

            // An empty list starts at 0. Otherwise the new order is one past the highest, with a
            // missing DisplayOrder counted as 0: orders 0, 1, 4 give 5.
            if (Data.Count > 0)
            {
                lastDisplayOrder = Data.Max(c => c.DisplayOrder == null ? 0 : c.DisplayOrder.Value);
                lastDisplayOrder = lastDisplayOrder + 1;
            }

            var newItem = new ChecklistItem
            {
                DisplayOrder = lastDisplayOrder,
                ID = System.Guid.NewGuid(),
                IsChecked = false,
                TaskId = taskId,
                Text = newItemText
            };

            Add(newItem);
        }

        public void Add(ChecklistItem newItem)
        {
            _viewModel.Checklist.Add(newItem);

            NotifyDataSetChanged();
        }

        public void Remove(int position)
        {
            // Items after the removed one move up a slot, so their orders drop by one: removing
            // position 1 of orders 0 to 3 turns 2 and 3 into 1 and 2. This loop runs before
            // RemoveAt, because RemoveAt shifts the indexes.
            for (int i = position + 1; i < Data.Count; i++)
            {
                ChecklistItem item = Data[i];

                item.DisplayOrder = item.DisplayOrder - 1;
            }

            Data.RemoveAt(position);

            NotifyDataSetChanged();
        }

        public override int Count => Data == null ? 0 : Data.Count;

        public int mMobileCellPosition { get; set; }

        public ChecklistItemAdapter(Context context, EditTaskViewModel viewModel, Action<int> onItemDeleted, Action<int, bool> onItemChecked)
        {
            _context = context;
            _onItemDeleted = onItemDeleted;
            _onItemChecked = onItemChecked;
            _inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            _viewModel = viewModel.IsNotNull(nameof(viewModel));
            if (viewModel.Checklist == null)
            {
                viewModel.Checklist = new List<ChecklistItem>();
            }

            // int.MinValue matches no position, so no row is hidden until a swap sets it.
            this.mMobileCellPosition = int.MinValue;
        }

        public IEnumerable<ChecklistItem> AsEnumerable()
        {
            return _viewModel.Checklist;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row keeps whatever state it had, so every field below is set again,
            // including visibility and any leftover TranslationY.
            View view = convertView ?? _inflater.Inflate(Resource.Layout.ChecklistItemRow, null);
            ChecklistItem item = _viewModel.Checklist.ElementAt(position);
            CheckBox checkbox = view.FindViewById<CheckBox>(Resource.Id.ChecklistItemCheckbox);
            View deleteButton = view.FindViewById<ImageButton>(Resource.Id.ChecklistItemDeleteButton);
            // The position is stored in both tags, so OnCheckedChanged and OnClick can find the
            // item without needing a listener per row.
            deleteButton.Tag = position;
            checkbox.Tag = position;
            // Detached while the box takes the item's state, so a rebind reports no toggle.
            checkbox.SetOnCheckedChangeListener(null);
            checkbox.Checked = item.IsChecked;
            checkbox.Text = item.Text;
            checkbox.SetOnCheckedChangeListener(this);
            deleteButton.SetOnClickListener(this);
            view.Visibility = (mMobileCellPosition == position) ? ViewStates.Invisible : ViewStates.Visible;
            view.TranslationY = 0.0f;
            return view;
        }

        public override long GetItemId(int position)
        {
            // Ids are positions, so an item's id changes when it moves.
            return position;
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            if (buttonView.Id == Resource.Id.ChecklistItemCheckbox)
            {
                int index = (int)buttonView.Tag;
                // The view model is updated before the caller is told.
                _viewModel.Checklist[index].IsChecked = isChecked;
                _onItemChecked?.Invoke(index, isChecked);
            }
        }

        public void OnClick(View v)
        {
            if (v.Id == Resource.Id.ChecklistItemDeleteButton)
            {
                int index = (int)v.Tag;

                // The index is passed on after removal, so it names a slot that now holds the next
                // item or lies past the end.
                Remove(index);

                _onItemDeleted?.Invoke(index);
            }
        }

        /// <summary>
        /// Display orders become the target positions. Swapping 2 and 3 gives the dragged item
        /// order 3 and its neighbour order 2, and then the two items trade places in the list.
        /// </summary>
        public void SwapItems(int from, int to)
        {
            // swap display orders
            Data[from].DisplayOrder = to;
            Data[to].DisplayOrder = from;

            // swap elements in list
            var oldItemTo = Data[to];
            Data[to] = Data[from];
            Data[from] = oldItemTo;

            // The dragged item now sits at to, so that row stays hidden while the drag goes on.
            mMobileCellPosition = to;
            NotifyDataSetChanged();
        }

        public ChecklistItem GetChecklistItem(int position)
        {
            return Data[position];
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // No Java object wraps an item; GetChecklistItem gives typed access instead.
            return null;
        }
    }
}
