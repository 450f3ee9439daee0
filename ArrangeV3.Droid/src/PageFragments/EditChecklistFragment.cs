/*
 * Hosts the checklist tab of the task editor. It loads the task's checklist items into the shared
 * edit view model, binds them to a list through ChecklistItemAdapter and keeps the view model's
 * Progress in step with how many items are checked. OnCreateView must run InitializeComponents
 * before InitializeData, because InitializeData uses the list view and refresh layout that
 * InitializeComponents finds. New items are added through a dialog, opened either from the options
 * menu or by pulling the list down. A touch listener turns the pull gesture off for presses near
 * the right edge of the screen.
 */
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Adapters;
using ArrangeV3.Droid.CustomControls;
using ArrangeV3.Droid.DialogFragments;
using Log = Android.Util.Log;

namespace ArrangeV3.Droid.PageFragments
{
    using Android.Support.V4.App;

    public class EditChecklistFragment : Fragment, SwipeRefreshLayout.IOnRefreshListener, Android.Views.View.IOnTouchListener
    {
        /// <summary>
        /// Log tag used by the debug messages in OnTouch.
        /// </summary>
        public static readonly string TAG = $"X:{nameof(EditChecklistFragment)}";

        private Context _context;

        private View _view;

        private ChecklistItemAdapter _checklistItemAdapter;

        /// <summary>
        /// Fetched from EditViewHolder.GetInstance() on every access rather than stored;
        /// InitializeComponents assigns the checklist widgets on it.
        /// </summary>
        private EditViewHolder _viewHolder => EditViewHolder.GetInstance();

        /// <summary>
        /// Both this and _initialEntity cast the host activity, so they only work while the
        /// fragment is attached to an EditTaskActivity; any other host makes the cast throw.
        /// </summary>
        private ViewModels.EditTaskViewModel _viewModel => ((EditTaskActivity)Activity).ViewModel;

        private Models.Entities.ArrangeTask _initialEntity => ((EditTaskActivity)Activity).InitialEntity;

        private IChecklistService _checklistService;

        /// <summary>
        /// Assigned in InitializeComponents; OnRefresh checks it for null before resetting the
        /// spinner.
        /// </summary>
        private volatile FixedSwipeRefreshLayout _refreshLayout;

        /// <summary>
        ///     The default constructor is mandatory to make the class instantiable.
        /// </summary>
        /// <remarks>
        ///     If it was not set, the "Unable to find explicit constructor" runtime exception would be thrown.
        /// </remarks>
        public EditChecklistFragment()
        {
            _checklistService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IChecklistService>();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            _context = context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Without this flag Android does not call OnCreateOptionsMenu for this fragment, so
            // the add button would not appear.
            HasOptionsMenu = true;
            _view = inflater.Inflate(Resource.Layout.fragment_edittask_checklist, null);
            InitializeComponents();
            InitializeData(savedInstanceState);
            return _view;
        }

        private void InitializeData(Bundle savedInstanceState)
        {
            // Only a fresh creation reloads from the service; on a restore, the list the view
            // model already holds is reused.
            if (savedInstanceState == null)
            {
                // after add or remove the ViewModel.Checklist will be changed, then the backing entities will be updated.
                var list = _checklistService.GetChecklistItemBy(_initialEntity).
                    OrderBy(c => c.DisplayOrder).ThenBy(c => c.Text).ToList();
                // Renumbers DisplayOrder from zero in sorted order, closing gaps and breaking
                // ties: orders 5, 5, 9 become 0, 1, 2, with the tie settled by Text.
                var i = 0;
                foreach (var checklistItem in list)
                {
                    checklistItem.DisplayOrder = i++; // make sure it is ordered.
                }
                _viewModel.Checklist = list;
            }
            // The callback recomputes Progress from the whole list on each check change: 2 of 3
            // checked gives 66.67, which is truncated to 66 and then floored to 60. An empty list
            // leaves Progress unchanged, which also avoids dividing by zero.
            _checklistItemAdapter = new ChecklistItemAdapter(_context, _viewModel, null, (which, isChecked) => {
                var checkedCount = _viewModel.Checklist.Count(i => i.IsChecked);
                var totalCount = _viewModel.Checklist.Count;
                if (totalCount > 0)
                {
                    var newProgress = (int)((double)checkedCount / totalCount * 100);

                    // make sure the progress is processed to tenth.
                    newProgress = newProgress / 10 * 10;
                    _viewModel.Progress = newProgress;
                }
            });

            _viewHolder.ChecklistListView.Adapter = _checklistItemAdapter;
            _refreshLayout.ListView = _viewHolder.ChecklistListView;
            _refreshLayout.SetOnRefreshListener(this);
            // The empty-state label is shown when Checklist is null or has no items, and hidden
            // otherwise.
            if (_viewModel.Checklist != null && _viewModel.Checklist.Count > 0)
            {
                _viewHolder.NoChecklistItemTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                _viewHolder.NoChecklistItemTextView.Visibility = ViewStates.Visible;
            }
        }

        private void InitializeComponents()
        {
            _viewHolder.ChecklistListView = _view.FindViewById<ListView>(Resource.Id.listview_checklist);
            _viewHolder.ChecklistListView.SetOnTouchListener(this);
            _viewHolder.NoChecklistItemTextView = _view.FindViewById<TextView>(Resource.Id.tv_no_checklist_item);
            _refreshLayout = _view.FindViewById<FixedSwipeRefreshLayout>(Resource.Id.refresh_checklist);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            var menuItem = menu.Add(0, Resource.Id.menu_add_checklist, 0, Resource.String.btn_add);
            menuItem.SetIcon(Resource.Drawable.@plus_round);
            menuItem.SetShowAsAction(ShowAsAction.IfRoom);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Returns false when detached, since the dialog needs the activity's fragment manager.
            if (Activity == null) return false;

            switch (item.ItemId)
            {
                case Resource.Id.menu_add_checklist:
                    {
                        ShowAddChecklistItem();

                        return true;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }

        private void ShowAddChecklistItem()
        {
            // The dialog hands back the entered text, which the adapter adds under the original
            // task's ID; if the list's adapter is not a ChecklistItemAdapter, the text is dropped.
            AddChecklistItemDialogFragment.NewInstance(text =>
                {
                    (_viewHolder.ChecklistListView.Adapter as ChecklistItemAdapter)?.Add(_initialEntity?.ID, text);
                })
                .Show(Activity?.SupportFragmentManager, AddChecklistItemDialogFragment.TAG);
        }

        /// <summary>
        /// Pull-to-refresh is a second way to open the add dialog; the finally block stops the
        /// spinner even if opening the dialog throws, otherwise it would keep spinning.
        /// </summary>
        public void OnRefresh()
        {
            try
            {
                if (_viewHolder?.ChecklistListView != null)
                {
                    ShowAddChecklistItem();
                }
            }
            finally
            {
                if (_refreshLayout != null)
                    _refreshLayout.Refreshing = false;
            }
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            Android.Util.Log.Debug(TAG, $"Motion: {e.Action.ToString()}");
            Android.Util.Log.Debug(TAG, $"Touch on View: {v.GetType().Name}");
            // Worked example: if GetPxFromDPs returns 192 for 64 dp on a 1080-pixel-wide screen,
            // deadZoneLeft is 888, and only presses with x above 888 fall in the zone.
            var width = this.Resources.DisplayMetrics.WidthPixels;
            var deadZone = (int)(Extensions.GetPxFromDPs(64f, Resources));
            var deadZoneLeft = width - deadZone;
            if (e.GetX() > deadZoneLeft)
            {
                Android.Util.Log.Debug(TAG, "In dead zone.");
                // Only a Down press on the checklist itself disables pull-to-refresh; every touch
                // outside the zone, on any view this listener is attached to, enables it again.
                if (v.Id == _viewHolder?.ChecklistListView.Id && e.Action == MotionEventActions.Down)
                {
                    _refreshLayout.IsEnabled = false;
                }
            }
            else
            {
                Android.Util.Log.Debug(TAG, "Not in dead zone.");
                _refreshLayout.IsEnabled = true;
            }
            // This must return false, or the eventlistener will be consumed here until the user finishes the gesture of UP
            // otherwise the OnItemclick or OnItemLongClick won't work.
            return false;
        }

        
    }
}
