/*
 * Builds the edit form for a task's title, category, status, ETA and important/urgent flags, and
 * wires those controls to pickers and dialogs that write their results into the host
 * EditTaskActivity's view model. On first creation it copies the activity's initial entity into
 * the view model and then signals the static DataInitializedWaitHandle. On recreation it only asks
 * the view model to notify, so the view refreshes from state kept there. Focus on the category box
 * sets a flag that OnCreateOptionsMenu reads after the menu is invalidated, so a confirm action
 * shows only while that box has focus.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.CommonComponents;
using ArrangeV3.Droid.DialogFragments;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.Models.Entities;
using System;
using System.Threading;

namespace ArrangeV3.Droid.PageFragments
{
    public class EditEssentialsFragment : Android.Support.V4.App.Fragment,
        View.IOnClickListener,
        CompoundButton.IOnCheckedChangeListener
    {
        public static readonly string TAG = $"X:{nameof(EditEssentialsFragment)}";
        /// <summary>
        /// Starts unsignaled and is set in the finally of InitializeData, so it is signaled even if
        /// copying the entity throws. Nothing in this class resets it, so once set it stays
        /// signaled for later instances. The cast where it is set needs this public, non-readonly
        /// field to still hold a ManualResetEvent.
        /// </summary>
        public static WaitHandle DataInitializedWaitHandle = new ManualResetEvent(false);

        private Context _context;
        private View _view;
        private bool _isCategoryEditTextFocused;

        /// <summary>
        /// Both properties cast the host activity, so they throw when the fragment is hosted by
        /// another activity type or is detached.
        /// </summary>
        private EditTaskViewModel ViewModel => ((EditTaskActivity)Activity).ViewModel;
        private ArrangeTask InitialEntity => ((EditTaskActivity)Activity).InitialEntity;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            _context = context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            _view = inflater.Inflate(Resource.Layout.widgetEditTask, container, false);

            // Runs before InitializeData or NotifyViewModelChanged so the holder's views exist
            // before the view model pushes values to them.
            InitializeComponents();

            // Without this flag OnCreateOptionsMenu is never called for this fragment.
            HasOptionsMenu = true;

            // A null bundle means first creation; otherwise the view model already holds the
            // edited values.
            if (savedInstanceState == null)
            {
                InitializeData();
            }
            else
            {
                // Trigger data update to view.
                ViewModel.NotifyViewModelChanged();
            }

            return _view;
        }

        /// <summary>
        /// Nothing extra is saved; edited values live in the activity's view model instead.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        private void InitializeData()
        {
            try
            {
                ViewModel.Title = InitialEntity.Title;

                ViewModel.CategoryName = InitialEntity.CategoryName;

                ViewModel.Status = (TaskItemStatus)InitialEntity.StatusId;

                ViewModel.ETA = InitialEntity.ETA;

                // Missing flags on the entity default to false.
                ViewModel.IsImportant = InitialEntity.IsImportant ?? false;

                ViewModel.IsUrgent = InitialEntity.IsUrgent ?? false;
            }
            finally
            {
                ((ManualResetEvent)DataInitializedWaitHandle).Set();
            }
        }

        private void InitializeComponents()
        {
            EditViewHolder viewHolder = EditViewHolder.GetInstance();

            #region Title and category

            viewHolder.TitleEditText = _view.FindViewById<EditText>(Resource.Id.widgetEditTask_titleEditText);

            viewHolder.CategoryEditText = _view.FindViewById<EditText>(Resource.Id.widgetEditTask_categoryEditText);
            // Removing before adding keeps at most one subscription of this handler on the
            // EditText.
            viewHolder.CategoryEditText.FocusChange -= CategoryEditText_FocusChange;
            viewHolder.CategoryEditText.FocusChange += CategoryEditText_FocusChange;

            viewHolder.ChooseCategoryImageView = _view.FindViewById<ImageView>(Resource.Id.widgetEditTask_categoryImageView);
            // Every click listener here routes to OnClick, which dispatches by view id.
            viewHolder.ChooseCategoryImageView.SetOnClickListener(this);

            #endregion

            #region status

            viewHolder.StatusImageView = _view.FindViewById<ImageView>(Resource.Id.widgetEditTask_stautsImageView);
            viewHolder.StatusTextView = _view.FindViewById<TextView>(Resource.Id.widgetEditTask_statusTextView);
            viewHolder.PickStatusImageView = _view.FindViewById<ImageView>(Resource.Id.widgetEditTask_statusArrowImageView);

            viewHolder.StatusImageView.SetOnClickListener(this);
            viewHolder.StatusTextView.SetOnClickListener(this);
            viewHolder.PickStatusImageView.SetOnClickListener(this);

            #endregion

            #region ETA and Date Time

            viewHolder.SelectedDateTextView = _view.FindViewById<TextView>(Resource.Id.widgetEditTask_dateTextView);
            viewHolder.PickETAImageView = _view.FindViewById<ImageView>(Resource.Id.widgetEditTask_pickETAImageView);

            viewHolder.SelectedDateTextView.SetOnClickListener(this);
            viewHolder.PickETAImageView.SetOnClickListener(this);

            #endregion

            #region Important and Urgent

            viewHolder.ImportantSwitch = _view.FindViewById<Switch>(Resource.Id.widgetEditTask_importantSwitch);
            viewHolder.UrgentSwitch = _view.FindViewById<Switch>(Resource.Id.widgetEditTask_urgentSwitch);

            viewHolder.ImportantSwitch.SetOnCheckedChangeListener(this);
            viewHolder.UrgentSwitch.SetOnCheckedChangeListener(this);

            #endregion
        }

        private void CategoryEditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Read by OnCreateOptionsMenu when the menu is rebuilt.
            _isCategoryEditTextFocused = e.HasFocus;

            if (e.HasFocus)
                Android.Util.Log.Debug(TAG, "CategoryEditText is focused.");
            else
                Android.Util.Log.Debug(TAG, "CateogryEditTest lose focus.");

            // Forces the menu to be rebuilt so the confirm item appears or disappears; does
            // nothing while detached.
            Activity?.InvalidateOptionsMenu();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // While the category box is not focused nothing is added, and the base method is not
            // called.
            if (_isCategoryEditTextFocused)
            {
                IMenuItem item = menu.Add(0, Resource.Id.editTask_confirmEditingCategoryMenu, 0, Resource.String.confirm);
                item.SetIcon(Resource.Drawable.confirmIcon2);
                item.SetShowAsAction(ShowAsAction.Always);

                base.OnCreateOptionsMenu(menu, inflater);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The confirm item opens the same category dialog as the category image.
                case Resource.Id.editTask_confirmEditingCategoryMenu:
                    ShowEditingCategoryDialog();

                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        #region Click events

        public void OnClick(View v)
        {
            // Clicks are ignored when detached, because the view model and fragment manager both
            // come from the activity.
            if (Activity == null)
                return;

            switch (v.Id)
            {
                case Resource.Id.widgetEditTask_categoryImageView:
                    ShowEditingCategoryDialog();
                    break;

                case Resource.Id.widgetEditTask_dateTextView:
                case Resource.Id.widgetEditTask_pickETAImageView:
                    // The picker opens at the current ETA and the callback writes the chosen value
                    // back into the view model.
                    DatePickerFragment.NewInstance(
                        new Action<DateTimeOffset>((newDateTime) => ViewModel.ETA = newDateTime),
                        ViewModel.ETA)
                        .Show(Activity?.SupportFragmentManager, DatePickerFragment.TAG);

                    break;

                case Resource.Id.widgetEditTask_stautsImageView:
                case Resource.Id.widgetEditTask_statusTextView:
                case Resource.Id.widgetEditTask_statusArrowImageView:
                    // Three separate views all open the same status picker, seeded with the
                    // current status.
                    StatusPickerFragment.NewInstance(ViewModel.Status, (newStatus) => ViewModel.Status = newStatus)
                        .Show(Activity?.SupportFragmentManager, StatusPickerFragment.TAG);
                    break;
            }
        }

        /// <summary>
        /// The dialog starts from the current category name and writes the chosen name back into
        /// the view model.
        /// </summary>
        private void ShowEditingCategoryDialog()
            => ChooseCategoryDialogFragment.NewInstance(ViewModel.CategoryName, (c) => ViewModel.CategoryName = c).Show(Activity?.SupportFragmentManager, ChooseCategoryDialogFragment.TAG);

        /// <summary>
        /// Each switch maps to its own view model flag; other ids are ignored.
        /// </summary>
        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            switch (buttonView.Id)
            {
                case Resource.Id.widgetEditTask_importantSwitch:
                    ViewModel.IsImportant = isChecked;
                    break;

                case Resource.Id.widgetEditTask_urgentSwitch:
                    ViewModel.IsUrgent = isChecked;
                    break;
            }
        }

        #endregion
    }
}
