using Android.Content;
using Android.Util;
using Android.Widget;

namespace ArrangeV3.Droid.CommonComponents
{
}

namespace ArrangeV3.Droid
{
    /// <summary>
    /// A list whose rows can be reordered: a long press picks a row up, moving over a neighbour
    /// swaps the two through the adapter, and lifting the finger drops it.
    /// </summary>
    public class DraggableListView : ListView
    {
        /// <summary>
        /// An adapter whose rows can be reordered. mMobileCellPosition is the row being dragged,
        /// int.MinValue when none; that row is hidden while its copy moves.
        /// </summary>
        public interface IDraggableListAdapter
        {
            int mMobileCellPosition { get; set; }

            void SwapItems(int from, int to);
        }

        public DraggableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ItemLongClick += (sender, e) =>
            {
                if (Adapter is IDraggableListAdapter adapter)
                {
                    adapter.mMobileCellPosition = e.Position;
                }
            };
        }

        /// <summary>
        /// Moves the dragged row to the given position, one neighbour at a time.
        /// </summary>
        public void DragTo(int position)
        {
            if (Adapter is IDraggableListAdapter adapter && adapter.mMobileCellPosition != int.MinValue)
            {
                while (adapter.mMobileCellPosition != position)
                {
                    int from = adapter.mMobileCellPosition;
                    adapter.SwapItems(from, from < position ? from + 1 : from - 1);
                }
            }
        }

        /// <summary>
        /// Drops the dragged row where it is.
        /// </summary>
        public void Drop()
        {
            if (Adapter is IDraggableListAdapter adapter)
            {
                adapter.mMobileCellPosition = int.MinValue;
                (Adapter as BaseAdapter)?.NotifyDataSetChanged();
            }
        }
    }
}
