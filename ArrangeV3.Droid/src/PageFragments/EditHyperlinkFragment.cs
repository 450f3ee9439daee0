/*
 * Shows and edits the web links of the task being edited. On first creation it loads the initial
 * entity's links from IHyperlinkService, sorts them, renumbers their display order and stores them
 * in the view model; on recreation it reuses the view model's list. HyperlinkListAdapter renders
 * the list. Its per-item callback opens a popup menu and records the item's position in
 * _popupOnPosition, which OnMenuItemClick later uses for edit or delete. Pull-to-refresh and the
 * create menu item both open AddHyperlinkDialogFragment for a new link. InitializeComponents must
 * run before InitializeData, which uses the list view and refresh layout it finds.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.Adapters;
using ArrangeV3.Droid.CommonComponents;
using ArrangeV3.Droid.CustomControls;
using ArrangeV3.Droid.DialogFragments;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.Models.Entities;
using Arrange.Services.Interfaces;
using GalaSoft.MvvmLight.Helpers;
using System;
using System.Linq;

namespace ArrangeV3.Droid.PageFragments
{
    /// <summary>
    /// Lists the task's web links. A pull-down, the create menu item, or the per-item edit
    /// entry opens the add and edit dialog; the per-item delete entry removes the link.
    /// Use instance method rather than creating a new instance for each list item to create a better performance.
    /// </summary>
    public class EditHyperlinkFragment : Android.Support.V4.App.Fragment,
        SwipeRefreshLayout.IOnRefreshListener,
        View.IOnTouchListener,
        PopupMenu.IOnMenuItemClickListener
    {
        public static readonly string TAG = $"X:{nameof(EditHyperlinkFragment)}";

        private Android.Views.View _view;
        private Context _context;

        private HyperlinkListAdapter _hyperlinkListAdapter;
        private volatile FixedSwipeRefreshLayout _refreshLayout;

        private readonly IHyperlinkService _hyperlinkService;
        private readonly IArrangeUtilitiesX _utilities;

        private EditViewHolder _viewHolder => EditViewHolder.GetInstance();

        private EditTaskViewModel _viewModel => ((EditTaskActivity)Activity).ViewModel;
        private ArrangeTask _initialEntity => ((EditTaskActivity)Activity).InitialEntity;

        /// <summary>
        /// int.MinValue means no popup has been opened yet; edit and delete act only on values of
        /// zero or more. The value is not cleared after use.
        /// </summary>
        private volatile int _popupOnPosition = int.MinValue;

        /// <summary>
        /// Services are resolved when the fragment is constructed, so the service locator must be
        /// set up before any instance is created.
        /// </summary>
        public EditHyperlinkFragment()
        {
            _hyperlinkService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IHyperlinkService>();
            _utilities = CommonServiceLocator.ServiceLocator.Current.GetInstance<IArrangeUtilitiesX>();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            _context = context;
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;

            _view = inflater.Inflate(Resource.Layout.widgetEditHyperlink, null);

            InitializeComponents();
            InitializeData(savedInstanceState);

            return _view;
        }

        private void InitializeData(Bundle savedInstanceState)
        {
            #region If restore from saved state, don't need to query from database and convert from backend.

            // If restore from saved state, don't need to query from database and convert from backend.
            if (savedInstanceState == null)
            {
                // With no initial entity, a null ID is passed to GetBy.
                var hyperlinks = _hyperlinkService.GetBy(_initialEntity?.ID)
                    .OrderBy(c => c.DisplayOrder)
                    .ThenBy(c => c.Url)
                    .ToList();


                // Resort display order.
                int order = 0;

                // Renumbers from zero in sorted order: orders 3, 3, 7 with urls b, a, c sort to a,
                // b, c and become 0, 1, 2.
                foreach (var link in hyperlinks)
                {
                    link.DisplayOrder = order++;
                }

                _viewModel.HyperlinkList = hyperlinks;
            }

            #endregion

            _hyperlinkListAdapter = new HyperlinkListAdapter(
                _context,
                _viewModel,
                (view) => // Create a popup menu and show popup menu when click on the hidden "dots" in the list item.
                {
                    var popup = new PopupMenu(_context, view);

                    // The position comes from the clicked view's Tag and is kept for
                    // OnMenuItemClick.
                    _popupOnPosition = (int)view.Tag;

                    popup.SetOnMenuItemClickListener(this);

                    popup.MenuInflater.Inflate(Resource.Menu.hyperlinkItemMenu, popup.Menu);
                    popup.Show();
                },
                async (url) => await _utilities.InvokeUrlAsync(url));

            _viewHolder.HyperlinkListView.Adapter = _hyperlinkListAdapter;

            _refreshLayout.ListView = _viewHolder.HyperlinkListView;
            _refreshLayout.SetOnRefreshListener(this);

            #region Indicate empty data

            // The empty-list indicator is decided only here, when the view is created.
            if (_viewModel.HyperlinkList != null && _viewModel.HyperlinkList.Count > 0)
            {
                _viewHolder.NoHyperlinkTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                _viewHolder.NoHyperlinkTextView.Visibility = ViewStates.Visible;
            }

            #endregion
        }

        private void InitializeComponents()
        {
            _viewHolder.HyperlinkListView = _view.FindViewById<ListView>(Resource.Id.widgetEditHyperlink_listView);
            _viewHolder.HyperlinkListView.SetOnTouchListener(this);
            _viewHolder.NoHyperlinkTextView = _view.FindViewById<TextView>(Resource.Id.widgetEditHyperlink_indicatorTextView);

            _refreshLayout = _view.FindViewById<FixedSwipeRefreshLayout>(Resource.Id.widgetEditHyperlink_swipeRefreshLayout);
        }


        #region Events handler

        public void OnRefresh()
        {
            // The spinner is stopped at once; the pull gesture only opens the add dialog.
            _refreshLayout.Refreshing = false;

            ShowAddEditHyperlinkDialog();
        }

        /// <summary>
        /// A null updateSpec opens the dialog for a new link; otherwise it edits the given one.
        /// </summary>
        private void ShowAddEditHyperlinkDialog(ArrangeHyperlink updateSpec = null)
        {
            new AddHyperlinkDialogFragment(
                (data) =>
                {
                    // A result with an empty ID is added as a new item; otherwise it replaces the
                    // item with that ID. A null result takes the add branch.
                    if (string.IsNullOrEmpty(data?.ID))
                    {
                        _hyperlinkListAdapter.Add(data);
                    }
                    else
                    {
                        _hyperlinkListAdapter.Update(data.ID, data);
                    }
                },
                null,
                GetString(Resource.String.hint_url),
                updateSpec)
                .Show(base.Activity.SupportFragmentManager, AddHyperlinkDialogFragment.TAG);
        }

        public bool OnTouch(Android.Views.View v, MotionEvent e)
        {
            Android.Util.Log.Debug(TAG, $"Motion: {e.Action.ToString()}");
            Android.Util.Log.Debug(TAG, $"Touch on View: {v.GetType().Name}");

            // Marks a strip along the right edge, 64 dp wide as converted by GetPxFromDPs. If that
            // gives 192 px on a 1080 px screen, the zone starts at x = 888.
            int screenWidth = Resources.DisplayMetrics.WidthPixels;
            var deadZoneWidth = Extensions.GetPxFromDPs(64, Resources);
            var deadZoneStartsFrom = screenWidth - (int)deadZoneWidth;

            // A Down touch on the list inside the zone disables swipe-to-refresh. Any touch
            // outside the zone enables it again, and other touches inside the zone leave it
            // unchanged.
            if (e.GetX() > deadZoneStartsFrom)
            {
                Android.Util.Log.Debug(TAG, $"In dead zone.");

                // Slides on the button "clear" item.
                if (v.Id == _viewHolder?.HyperlinkListView.Id && e.Action == MotionEventActions.Down)
                {
                    // Disable swipe to refresh.
                    _refreshLayout.IsEnabled = false;
                }
            }
            else
            {
                Android.Util.Log.Debug(TAG, $"Not in dead zone.");
                _refreshLayout.IsEnabled = true;
            }

            // Returning false leaves the touch for the list's normal handling.
            return false; // false means any other code listen to this event will be executed.
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // Unlike the essentials form, this create action is always added.
            IMenuItem item = menu.Add(0, Resource.Id.editTask_createTaskMenu, 0, Resource.String.create);
            item.SetIcon(Resource.Drawable.addIcon);
            item.SetShowAsAction(ShowAsAction.Always);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Returns false while detached, since the dialog needs the activity's fragment
            // manager.
            if (Activity == null)
                return false;

            switch (item.ItemId)
            {
                case Resource.Id.editTask_createTaskMenu:
                    ShowAddEditHyperlinkDialog();

                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        #region PopupMenu Events

        public bool OnMenuItemClick(IMenuItem item)
        {
            Android.Util.Log.Debug(TAG, _popupOnPosition.ToString());

            switch (item.ItemId)
            {
                case Resource.Id.hyperlinkItemMenu_editMenu:
                    if (_popupOnPosition >= 0)
                    {
                        // Skip and FirstOrDefault give null when the position is past the end. The
                        // ID check then skips the dialog, but the click still counts as handled.
                        var hyperlink = _hyperlinkListAdapter.Items.Skip(_popupOnPosition).FirstOrDefault();

                        // Items with an empty ID open no edit dialog.
                        if (!string.IsNullOrEmpty(hyperlink?.ID))
                        {
                            ShowAddEditHyperlinkDialog(hyperlink);
                        }

                        return true;
                    }

                    return false;

                case Resource.Id.hyperlinkItemMenu_deleteMenu:
                    if (_popupOnPosition >= 0)
                    {
                        // Removes by list position rather than by ID.
                        _hyperlinkListAdapter.Remove(_popupOnPosition);

                        return true;
                    }

                    return false;
            }

            return false;
        }

        #endregion

        #endregion
    }
}
