using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text.Method;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Graphics;

using GalaSoft.MvvmLight.Messaging;

using CommonServiceLocator;

using Arrange.Services.Interfaces;

using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Droid.Services.Implementations;
using ArrangeV3.Droid.Adapters;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.Droid.Messengers;
using ArrangeV3.Droid.Listeners;

using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;

using IMessageService = ArrangeV3.Droid.Services.Interfaces.IMessageService;


namespace ArrangeV3.Droid
{
    /// <summary>
    /// Screen for editing one existing task, identified by the "TASK_ID" intent extra. It finishes
    /// with Result.Ok after a save, or Result.Canceled when changes are discarded.
    /// </summary>
    [Activity(Label = "Edit")]
    public class EditTaskActivity : ArrangeAppCompatActivityBase
    {
        #region Constructors
        
        /// <summary>
        /// Services are resolved in the constructor, so the service locator must be configured
        /// before Android creates this activity.
        /// </summary>
        public EditTaskActivity() 
        {
            _categoryService = ServiceLocator.Current.GetInstance<ICategoryService>();
            _messageService = ServiceLocator.Current.GetInstance<IMessageService>();
            _statusService = ServiceLocator.Current.GetInstance<IStatusService>();
            _taskService = ServiceLocator.Current.GetInstance<ITaskServiceX>();
            _tagService = ServiceLocator.Current.GetInstance<ITaskTagService>();
            _recurrenceService = ServiceLocator.Current.GetInstance<IRecurrenceServiceExt>();
            _contextHolder = ServiceLocator.Current.GetInstance<ICurrentContextHolder>();
            _activeNotificationService = ServiceLocator.Current.GetInstance<IActiveNotificationService>();
            _alarmManageService = ServiceLocator.Current.GetInstance<IAlarmManageService>();
            _hyperlinkService = ServiceLocator.Current.GetInstance<IHyperlinkService>();
        }

        #endregion

        #region Lifecycle overridden methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // On a fresh start, the task is loaded from the repository. On a re-creation, the
            // ViewModel and the initial task come back from the JSON saved in OnSaveInstanceState.
            if (savedInstanceState == null)
            {
                // Create ViewModel
                //
                ViewModel = new EditTaskViewModel(_statusService, _contextHolder);

                // Get Task Id from Intent Extra
                //
                var taskId = Arguments.IsNotNullOrEmpty(Intent.GetStringExtra("TASK_ID"), "TASK_ID");

                // Get Task from Repo and populate the ViewModel
                //
                InitialEntity = _taskService.GetTaskById(taskId);

                // A missing or deleted task id closes the screen at this point, before any view is
                // built.
                if (InitialEntity == null)
                {
                    Finish();
                    return;
                }                
            }
            else
            {
                // Get back stuff
                ViewModel = savedInstanceState.GetFromJsonString<EditTaskViewModel>(typeof(EditTaskViewModel).FullName);
                // The Bundle key is the full type name, so it must match the key used in
                // OnSaveInstanceState.
                InitialEntity = savedInstanceState.GetFromJsonString<ArrangeTask>(typeof(ArrangeTask).FullName);
            }

            // The view pager and its fragments are built after ViewModel and InitialEntity are
            // set, because the pages can read them.
            InitializeComponents();
            InitializeToolbar();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // PutAsJsonString writes nothing when the value is null, so GetFromJsonString then
            // returns null for that key.
            outState.PutAsJsonString(typeof(EditTaskViewModel).FullName, ViewModel);
            outState.PutAsJsonString(typeof(ArrangeTask).FullName, InitialEntity);
        }

        protected override void OnResume()
        {
            base.OnResume();           
        }

        #endregion

        #region Private methods

        void InitializeToolbar()
        {
            // Set the toolbar
            //
            var toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            // Show the back button in the Toolbar
            //
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetDisplayShowHomeEnabled(true);
        }

        void InitializeComponents()
        {
            SetContentView(Resource.Layout.EditTask);

            _viewPager = FindViewById<ViewPager>(Resource.Id.Pager);
            _tabLayout = FindViewById<TabLayout>(Resource.Id.SlidingTabs);

            // Configure and attach the Adapter
            //
            _viewPager.OffscreenPageLimit = 5;
            _pagerAdapter = new EditFragmentPagerAdapter(this, SupportFragmentManager);
            _viewPager.Adapter = _pagerAdapter;

            // Link the TabLayout with the ViewPager
            //
            _tabLayout.SetupWithViewPager(_viewPager);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar back arrow follows the same double-press rule as the hardware back
                // key.
                case global::Android.Resource.Id.Home: // Back arrow icon
                    {
                        RequestDiscardChange();
                        break;
                    }
                case Resource.Id.action_save:
                    {
                        SaveAndBack();
                        break;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }

        void RequestDiscardChange()
        {
            // The first press opens a 2-second window. A second press inside that window discards
            // the changes. For example, a press at 10:00:00 allows discarding until 10:00:02.
            // _discardChangeDeadline starts at DateTime.MinValue, so the first press always shows
            // the warning.
            if (DateTime.Now < _discardChangeDeadline)
            {
                SetResult(Result.Canceled);
                Finish();
            }
            else
            {
                _messageService.ShowShortToast("Press back again to discard change");
                _activeNotificationService.NotifyAsync(this, int.MinValue, 500);
                _discardChangeDeadline = DateTime.Now.AddSeconds(2);
            }
        }

        /// <summary>
        /// The base method is not called, so back never closes the screen on the first press.
        /// </summary>
        public override void OnBackPressed()
        {
            RequestDiscardChange();
        }

        /// <summary>
        /// This is async void, so the catch block below is the only place its errors are handled.
        /// </summary>
        async void SaveAndBack()
        {
            try
            {
                // Synchronise changed data in the ViewModel
                //
                ViewModel.SyncFromView();

                // The stored copy is read again here instead of using InitialEntity, so the "was
                // it already Done" check uses what is in the repository now.
                var oldItem = _taskService.GetTaskById(InitialEntity.ID);

                // Populate edited task and validate
                //
                var newItem = ViewModel.ToArrangeTask(oldItem, 
                    (_viewHolder.TitleEditText != null),
                    (_viewHolder.ProgressSeekBar != null),
                    (_viewHolder.NoChecklistItemTextView != null));

                // The alarm is checked before anything is written, so a refused alarm leaves no
                // tags or recurring copy saved, and a retry does not write them twice.
                var checkResult = (_viewHolder.ProgressSeekBar != null && ViewModel.IsAlarmEnabled)
                    ? _alarmManageService.CanAddOrUpdateAlarm(this, newItem, ViewModel.AlarmDateTime, typeof(AlarmListener))
                    : AlarmCheckerResult.Success;
                if (checkResult == AlarmCheckerResult.NeedsFutureTime)
                {
                    await _messageService.ShowMessageAsync(GetString(Resource.String.msg_alarm_date_overlap), 
                        GetString(Resource.String.msg_error));
                    return;
                }

                // If the updated status Id = Done, prompt for Recurrence choice only when the old task is recurrence, 
                // update the recurrence date if needed                
                //
                if ((oldItem.StatusId != (int)TaskItemStatus.Finished) && newItem.StatusId == (int)TaskItemStatus.Finished)
                {
                    // Only the change into Done asks about recurrence. Saving a task that was
                    // already Done does not ask again.
                    if (_recurrenceService.IsRecurrence(oldItem.ID))
                    {
                        int choice = 0;
                        await _messageService.Show2ButtonsMessageWaitResultAsync(GetString(Resource.String.msg_recurrence_message), 
                            GetString(Resource.String.msg_title_recurrence),
                            () => { choice = 1; }, () => { choice = 2; },
                            null, // View
                            Resource.String.btn_yes_create_new,
                            Resource.String.btn_no);

                        // choice stays 0 when neither button callback runs. In that case nothing
                        // is saved and the screen stays open.
                        if (choice == 0) // Back button was pressed
                            return;

                        if (choice == 1) // Yes, create new task for next recurring instance
                        {
                            _taskService.DuplicateRecurrenceTask(oldItem);
                            // The recurrence has moved to the next occurrence, so it is not saved
                            // again for this task below.
                            ViewModel.IsRecurrence = false;
                        }                                                    
                    }                                        
                }

                bool isNewCategory = false;
                string newCategory = null;

                // Prepare new category name
                //
                if (_viewHolder.TitleEditText != null)
                {
                    var categories = _categoryService.GetCategories();
                    // Category IDs are compared with the typed name, ignoring case. For example,
                    // "work" matches an existing "Work", so no new category is created.
                    isNewCategory = !categories.Select(c => c.ID).Any(c => c.Equals(newItem.CategoryName, StringComparison.OrdinalIgnoreCase));
                    newCategory = isNewCategory ? newItem.CategoryName : null;
                }

                var oldTags = _tagService.GetBy(oldItem.ID).Select(t => t.Tag).ToArray();

                // Tags and alarm are handled only when ProgressSeekBar has been bound. Otherwise
                // their page was never shown and its values are not used.
                if (_viewHolder.ProgressSeekBar != null)
                {
                    // Do Update
                    var tags = ViewModel.Tags.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    _tagService.UpdateTaskTags(newItem.ID, tags.Select(t => new TaskTag
                    {
                        IsDeleted = false,
                        Tag = t,
                        TaskId = newItem.ID,
                        TimeStamp = DateTime.Now
                    }));

                    if (ViewModel.IsAlarmEnabled)
                    {
                        // NeedsFutureTime has returned above. Any other check result than Success
                        // skips the alarm without a message and still saves the task.
                        if (checkResult == AlarmCheckerResult.Success)
                        {
                            _alarmManageService.AddOrUpdateAlarm(this, newItem, ViewModel.AlarmDateTime, typeof(AlarmListener));
                        }
                    }
                    else
                    {
                        _alarmManageService.DeleteAlarm(this, newItem, typeof(AlarmListener));
                    }
                }

                string result = null;
                                
                // Data Update and Sync
                //                
                if (_viewHolder.NoChecklistItemTextView != null)
                {
                    // Full complete update
                    //
                    result = _taskService.UpdateTaskToRepo(newItem, isNewCategory, newCategory, ViewModel?.Checklist);
                }
                else
                {
                    // Fast Update
                    //
                    result = _taskService.UpdateTaskToRepo(newItem, isNewCategory, newCategory, null, false);
                }

                // A non-blank string returned by UpdateTaskToRepo counts as an error and goes to
                // the catch block.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    throw new Exception(result);
                }

                // Persist Recurrence
                //
                if (_viewHolder.ProgressSeekBar != null)
                {
                    if (ViewModel.IsRecurrence)
                    {
                        _recurrenceService
                            .AddOrUpdate(new Recurrence
                            {
                                InEffect = ViewModel.RecurrenceStartDate.UtcDateTime.Date,
                                Pattern = ViewModel.RecurrencePatternId,
                                TaskID = newItem.ID,                              
                                Timestamp = DateTime.Now                                
                            });
                    }
                    else
                    {
                        // Turning recurrence off disables the existing record instead of deleting
                        // it. This is looked up by the old task id.
                        var recurrence = _recurrenceService.GetRecurrence(oldItem.ID);
                        if (recurrence != null)
                        {
                            _recurrenceService.DisableRecurrence(recurrence.ID);
                        }
                    }         
                }

                // Save Hyperlinks              
                //
                foreach(var hyperlink in ViewModel.HyperlinkList)
                {
                    // A hyperlink with no id or an all-zero GUID gets a new GUID before syncing.
                    if (string.IsNullOrEmpty(hyperlink.ID) || hyperlink.ID.Equals(Guid.Empty.ToString()))
                    {
                        hyperlink.ID = Guid.NewGuid().ToString();
                    }
                }

                _hyperlinkService.SyncTaskHyperlinks(newItem.ID, ViewModel.HyperlinkList);

                // Send to Main view to reload the screen (reload the data since
                // we can change and delete the data outside the Main view
                //
                Messenger.Default.Send(new TaskEditEvent { ChangedTask = newItem });

                SetResult(Result.Ok);

                Finish();

                if (newItem.StatusId == (int)TaskItemStatus.Finished)
                {
                    // The applause sound plays after Finish, so the activity is already closing
                    // while it plays.
                    await _activeNotificationService.NotifyAsync(this, Resource.Raw.applause, 200);
                }
                
            }
            catch (Exception except)
            {
                await _messageService.ShowMessageAsync(except.Message, "Error");
                // After an error the screen stays open with Result.Canceled, so the user can correct
                // the input and try again.
                SetResult(Result.Canceled);
            }            
        }
               

        #endregion

        #region Fields

        EditFragmentPagerAdapter _pagerAdapter;
        ViewPager _viewPager;
        TabLayout _tabLayout;

        /// <summary>
        /// Because this is a process-wide singleton, views bound by the pages outlive any single
        /// activity instance.
        /// </summary>
        EditViewHolder _viewHolder = EditViewHolder.GetInstance();

        /// <summary>
        /// DateTime.MinValue means no back press has happened yet. See RequestDiscardChange.
        /// </summary>
        DateTime _discardChangeDeadline = DateTime.MinValue;


        readonly ICategoryService _categoryService;
        readonly IMessageService _messageService;
        readonly IRecurrenceServiceExt _recurrenceService;
        readonly ITaskServiceX _taskService;
        readonly ITaskTagService _tagService;
        readonly IStatusService _statusService;
        readonly ICurrentContextHolder _contextHolder;        
        readonly IActiveNotificationService _activeNotificationService;
        readonly IAlarmManageService _alarmManageService;
        readonly IHyperlinkService _hyperlinkService;
        
        #endregion

        #region Properties

        internal ArrangeTask InitialEntity { get; private set; }
        internal EditTaskViewModel ViewModel { get; private set; }

        #endregion

        #region Events

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.edit_menu, menu);
            return base.OnCreateOptionsMenu(menu);
        }


        #endregion
    }
}
