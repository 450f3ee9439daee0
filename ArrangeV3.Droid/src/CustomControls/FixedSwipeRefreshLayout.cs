/*
 * A pull-to-refresh layout that decides whether the pull gesture may start by asking an attached
 * ListView, and blocks the gesture entirely while IsEnabled is false.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;

namespace ArrangeV3.Droid.CustomControls
{
    public class FixedSwipeRefreshLayout : SwipeRefreshLayout
    {
        public bool IsEnabled { get; set; } = true;

        public FixedSwipeRefreshLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public FixedSwipeRefreshLayout(Context context)
            : base(context)
        {
        }

        public ListView ListView { get; set; }

        /// <summary>
        /// Returning true means the content can still scroll up, which stops the refresh gesture;
        /// -1 asks about scrolling toward the top. A null or hidden list returns false, so refresh
        /// is allowed.
        /// </summary>
        public override bool CanChildScrollUp()
        {
            if (!IsEnabled)
            {
                return true;
            }
            return ListView != null
                && ListView.Visibility == ViewStates.Visible
                && ListView.CanScrollVertically(-1);
        }
    }
}
