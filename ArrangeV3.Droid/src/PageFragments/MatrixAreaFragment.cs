/*
 * Shows one category's tasks in four sections split by the IsImportant and IsUrgent flags (both,
 * important only, urgent only, neither), each under a header with its count. Services come from
 * ServiceLocator in the constructor and the category name from the arguments in OnCreate. OnResume
 * registers Messenger handlers and loads; OnPause removes them. InitializeTasksAsync is the one
 * reload path: it fetches open tasks plus, when a finished-date filter is saved, finished and
 * cancelled ones in its range, builds a new adapter and keeps the merged list in _taskList for
 * IsNewStatus. Popup-menu actions change tasks through the service and mostly reload.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Content;
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using ArrangeV3.Droid.ViewModels;
using System.Linq;
using ArrangeV3.Models.Entities;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Droid.Adapters;
using CommonServiceLocator;
using ArrangeV3.UtilitiesX;
using System.Threading;
using ArrangeV3.Droid.Messengers;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.DialogFragments;
using System.Globalization;
using ArrangeV3.Droid.CustomControls;

namespace ArrangeV3.Droid.PageFragments
{
    /// <summary>
    /// Acts as its own listener for the category dialog, the adapter's popup menus, row clicks and
    /// pull-to-refresh, so it hands this to each of them.
    /// </summary>
    public class MatrixAreaFragment : Android.Support.V4.App.Fragment, ChooseCategoryDialogFragment.IChooseCategoryDialogListener, MatrixTaskListAdapter.IOnPopupMenuItemClickListener, AdapterView.IOnItemClickListener, SwipeRefreshLayout.IOnRefreshListener
    {
        /// <summary>
        /// Bundle key written by NewInstance and read back in OnCreate; both must use this same
        /// key.
        /// </summary>
        private const string ARG_CATEGORY_NAME = "ARG_CATEGORY_NAME";
        /// <summary>
        /// Log tag used by the duplicate action's debug message.
        /// </summary>
        public static readonly string TAG = $"X:{nameof(MatrixAreaFragment)}";
        private const string CHOOSE_CATEGORY = "CHOOSE_CATEGORY";
        /// <summary>
        /// Request code sent with the EditTaskActivity intent in OnTaskClicked.
        /// </summary>
        private const int EDIT_TASK_REQUEST_CODE = 1;

        /// <summary>
        /// Set in OnAttach, which runs before OnCreate and any load, and used to build each new
        /// adapter.
        /// </summary>
        private Context _context;
        /// <summary>
        /// Merged result of the last load; IsNewStatus looks tasks up here, so it reflects the list
        /// as last loaded, not the repository. Null until the first load completes.
        /// </summary>
        private List<ArrangeTask> _taskList;
        /// <summary>
        /// Replaced by a new instance on every reload; status actions update the current one first,
        /// then the reload swaps it out.
        /// </summary>
        private MatrixTaskListAdapter _taskListAdapter;
        private IArrangeLocalSettingsService _settingsService;
        private ICategoryService _categoryService;
        private ITaskServiceX _taskService;
        private IMessageService _messageService;
        private ICurrentContextHolder _contextHolder;
        private IFinishedDateFilterService _finishedTaskFilterService;
        private IActiveNotificationService _activeNotificationService;
        private IRecurrenceService _recurrenceService;
        /// <summary>
        /// Category name from the arguments, changed by OnCategoryItemChosen; when null, the load
        /// falls back to the ID of the service's current category.
        /// </summary>
        private string _currentCategory;

        //Views
        private LinearLayout _hintLayout;
        private ListView _taskListView;
        private FixedSwipeRefreshLayout _swipeRefreshLayout;

        /// <summary>
        /// Resolves all eight services from ServiceLocator, so the locator must be set up before
        /// Android creates or recreates this fragment through this parameterless constructor.
        /// </summary>
        public MatrixAreaFragment()
        {
            _categoryService = ServiceLocator.Current.GetInstance<ICategoryService>();
            _settingsService = ServiceLocator.Current.GetInstance<IArrangeLocalSettingsService>();
            _messageService = ServiceLocator.Current.GetInstance<IMessageService>();
            _taskService = ServiceLocator.Current.GetInstance<ITaskServiceX>();
            _contextHolder = ServiceLocator.Current.GetInstance<ICurrentContextHolder>();
            _finishedTaskFilterService = ServiceLocator.Current.GetInstance<IFinishedDateFilterService>();
            _activeNotificationService = ServiceLocator.Current.GetInstance<IActiveNotificationService>();
            _recurrenceService = ServiceLocator.Current.GetInstance<IRecurrenceService>();
        }

        /// <summary>
        /// The name goes into the arguments bundle, not a field, because Android restores arguments
        /// when it recreates a fragment; a null name leaves _currentCategory null and the load uses
        /// the service's current category.
        /// </summary>
        public static MatrixAreaFragment NewInstance(string categoryName)
        {
            var bundle = new Bundle();
            bundle.PutString(ARG_CATEGORY_NAME, categoryName);
            return new MatrixAreaFragment() { Arguments = bundle };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Arguments is null when the fragment was built without NewInstance, and this line
            // then throws.
            _currentCategory = this.Arguments.GetString(ARG_CATEGORY_NAME);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.matrix_area_fragment, container, false);

            // Initialize components
            InitializeComponents(view);

            return view;
        }

        /// <summary>
        /// Handlers are registered on every resume, before the initial load is awaited, and removed
        /// in OnPause, so a paused fragment never reloads in the background, even when it pauses
        /// during that load.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();
            // OnResume is async void, so an exception rethrown below reaches the synchronization
            // context rather than any caller.
            try
            {
                // Update Category Title
                Messenger.Default.Register<CategoryChangedEvent>(this, async p =>
                {
                    // When OnCategoryItemChosen on this instance sent the event, _currentCategory
                    // already holds the new name, so the reload shows that category.
                    await InitializeTasksAsync();
                });

                // New task added
                Messenger.Default.Register<TaskAddedEvent>(this, async p =>
                {
                    // Reloads on the all category page, or for a task with no category or this page's one
                    if (_categoryService.IsAllCategory(_currentCategory) || (p?.NewTask == null || p?.NewTask.CategoryName == null || p.NewTask.CategoryName.Equals(_currentCategory)))
                    {
                        // The match is an exact, case-sensitive string Equals: on page "Work" a
                        // task in "Home" or "work" is skipped, while a null message or null task
                        // also reloads.
                        await InitializeTasksAsync();
                    }
                });

                // A task is edited
                Messenger.Default.Register<TaskEditEvent>(this, async p =>
                {
                    await InitializeTasksAsync();
                });

                // Reloads whether the sync reported Success or not.
                Messenger.Default.Register<SyncToOneDriveEvent>(this, async p =>
                {
                    await InitializeTasksAsync();
                });

                Messenger.Default.Register<FinishedTaskFilterChangedEvent>(this, async p =>
                {
                    Log.Debug("TaskFilter", "Received message on Finished Task Filter changed.");
                    await InitializeTasksAsync();
                });

                // The first load of this resume; events arriving meanwhile start reloads of their
                // own.
                await InitializeTasksAsync();
            }
            catch (Exception e)
            {
                // Only the message text is logged; throw; rethrows with the stack trace intact.
                Log.Error("TaskList", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Fetches, merges and splits the tasks, then builds a new adapter and sets it on the list,
        /// so headers, counts and the empty hint all follow the latest data.
        /// </summary>
        private async Task InitializeTasksAsync()
        {
            try
            {
                // The value passed as categoryId is the name itself when set, otherwise the
                // current category's ID.
                var categoryId = _currentCategory ?? _categoryService.GetCurrentCategory().ID;

                // Read finish tasks filter
                var filter = _finishedTaskFilterService.SavedItem;

                // First get a list of tasks in an async fashion
                var tasks = new List<System.Threading.Tasks.Task<IEnumerable<ArrangeTask>>>();

                // Open statuses are combined as flags into one request with no date range, so
                // every open task of the category is fetched.
                var getOpenTasksTask = _taskService.GetTasksAsync(categoryId, TaskItemStatus.New | TaskItemStatus.InProgress | TaskItemStatus.Blocked);
                tasks.Add(getOpenTasksTask);

                // Get finished tasks based on the current filter
                if (filter != null)
                {
                    // Finished and cancelled tasks are fetched only within the saved range; with
                    // no saved filter none are shown at all.
                    var getFinishedTasksTask = _taskService.GetTasksAsync(categoryId, TaskItemStatus.Finished | TaskItemStatus.Cancelled, filter.StartDate, filter.EndDate);
                    tasks.Add(getFinishedTasksTask);
                }

                // Both requests run at once; if either fails, WhenAll rethrows here and the catch
                // below logs and rethrows it.
                await System.Threading.Tasks.Task.WhenAll(tasks);

                // Get the union of all the tasks
                IEnumerable<ArrangeTask> taskItems = Enumerable.Empty<ArrangeTask>();
                foreach (var t in tasks)
                {
                    // Union is deferred until ToList, keeps first-seen order (open tasks before
                    // finished ones) and drops tasks that are equal under ArrangeTask's equality.
                    taskItems = taskItems.Union(t.Result);
                }

                // Store the list as a page attribute
                _taskList = taskItems.ToList();

                // Initialize data for list
                _taskListAdapter = new MatrixTaskListAdapter(_context, this);

                // Add tasks to Do first
                IEnumerable<ArrangeTaskItem> toDoItems = from t in _taskList
                                                         where (t.IsImportant ?? false) && (t.IsUrgent ?? false)
                                                         select new ArrangeTaskItem(t);

                // Quadrant queries are deferred, so each Count() runs the filter again over
                // _taskList. A null IsImportant or IsUrgent counts as false, as the toggles do.
                if (toDoItems.Count() > 0)
                {
                    // SortItems returns a new deferred query, so the Count() and AddItemRange
                    // below each re-run the filter, the sort and the ArrangeTaskItem creation.
                    toDoItems = SortItems(toDoItems);
                    // Example: three tasks with both flags set give this header with count 3
                    // followed by those three rows; an empty quadrant gets no header.
                    _taskListAdapter.AddHeader(Resource.String.matrix_title_1, toDoItems.Count());
                    _taskListAdapter.AddItemRange(toDoItems);
                }

                // Add plan to do second
                IEnumerable<ArrangeTaskItem> planItems = from t in _taskList
                                                         where (t.IsImportant ?? false) && !(t.IsUrgent ?? false)
                                                         select new ArrangeTaskItem(t);

                // Important but not urgent; a task with IsUrgent null lands here when IsImportant
                // is true.
                if (planItems.Count() > 0)
                {
                    planItems = SortItems(planItems);
                    _taskListAdapter.AddHeader(Resource.String.matrix_title_2, planItems.Count());
                    _taskListAdapter.AddItemRange(planItems);
                }

                // Add delegate to do third
                IEnumerable<ArrangeTaskItem> delegateItems = from t in _taskList
                                                             where !(t.IsImportant ?? false) && (t.IsUrgent ?? false)
                                                             select new ArrangeTaskItem(t);

                // Urgent but not important.
                if (delegateItems.Count() > 0)
                {
                    delegateItems = SortItems(delegateItems);
                    _taskListAdapter.AddHeader(Resource.String.matrix_title_3, delegateItems.Count());
                    _taskListAdapter.AddItemRange(delegateItems);
                }

                // Add delete to do fourth
                IEnumerable<ArrangeTaskItem> deleteItems = from t in _taskList
                                                           where !(t.IsImportant ?? false) && !(t.IsUrgent ?? false)
                                                           select new ArrangeTaskItem(t);

                // Neither flag set, including tasks where both flags are null.
                if (deleteItems.Count() > 0)
                {
                    deleteItems = SortItems(deleteItems);
                    _taskListAdapter.AddHeader(Resource.String.matrix_title_4, deleteItems.Count());
                    _taskListAdapter.AddItemRange(deleteItems);
                }

                // Replaces the previous adapter, discarding any status changes made on it
                // directly.
                _taskListView.Adapter = _taskListAdapter;

                _taskListView.OnItemClickListener = this;

                // The empty hint follows the rebuilt adapter's row count on every reload.
                if (_taskListView.Adapter.Count == 0)
                {
                    _hintLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    _hintLayout.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception e)
            {
                // Rethrown to the caller; from the async void callers in this class it reaches the
                // synchronization context.
                Log.Error("TaskList", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Unregisters the same five message types that OnResume registered; without this, a paused
        /// fragment would keep reloading, and the next resume would add another handler per type.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            Messenger.Default.Unregister<CategoryChangedEvent>(this);
            Messenger.Default.Unregister<TaskAddedEvent>(this);
            Messenger.Default.Unregister<TaskEditEvent>(this);
            Messenger.Default.Unregister<SyncToOneDriveEvent>(this);
            Messenger.Default.Unregister<FinishedTaskFilterChangedEvent>(this);
        }
        /// <summary>
        /// Orders a quadrant by StatusId ascending, then by ETA ascending; OrderBy is stable, so
        /// ties keep their load order.
        /// </summary>
        private static IEnumerable<ArrangeTaskItem> SortItems(IEnumerable<ArrangeTaskItem> sectionItems)
        {
            return sectionItems.OrderBy(t => t.StatusId)
                .ThenBy(t =>
                {
                    if (t.ETA.HasValue && t.ETA.HasValue)
                    {
                        return t.ETA.Value;
                    }
                    else
                    {
                        // A missing ETA becomes default(DateTimeOffset), equal to
                        // DateTimeOffset.MinValue, so within one status undated tasks come before
                        // dated ones.
                        return new DateTimeOffset();
                    }
                });
        }

        /// <summary>
        /// Called from OnCreateView, so the views exist before OnResume starts the first load.
        /// </summary>
        private void InitializeComponents(View view)
        {
            // The hint layout when there is no items to show
            _hintLayout = view.FindViewById<LinearLayout>(Resource.Id.hintLayout);
            // Hidden until a load finds nothing to show.
            _hintLayout.Visibility = ViewStates.Gone;

            // The item list
            _taskListView = view.FindViewById<ListView>(Resource.Id.taskList);

            // Pull to refresh
            _swipeRefreshLayout = view.FindViewById<FixedSwipeRefreshLayout>(Resource.Id.taskListSwipeRefreshLayout);
            // Gives the custom refresh layout the list view it wraps.
            _swipeRefreshLayout.ListView = _taskListView;
            // A pull gesture calls OnRefresh on this fragment.
            _swipeRefreshLayout.SetOnRefreshListener(this);
        }

        #region UI events

        /// <summary>
        /// Does nothing when the same category is chosen again; newCategoryName must not be null,
        /// since Equals is called on it.
        /// </summary>
        public void OnCategoryItemChosen(string newCategoryName)
        {
            if (!newCategoryName.Equals(_currentCategory))
            {
                _currentCategory = newCategoryName;
                _settingsService.CurrentCategoryName = newCategoryName;
                // Sent after the field and the setting are updated, so receivers, including this
                // fragment's own handler while resumed, see the new name.
                Messenger.Default.Send(new CategoryChangedEvent() { NewCategoryName = newCategoryName });
            }
        }

        /// <summary>
        /// Handling popup menu item clicked event
        /// </summary>
        /// <param name="menuItemResId"></param>
        /// <param name="taskId"></param>
        public async void OnPopupMenuItemClicked(int menuItemResId, string taskId)
        {
            // Only the delete and duplicate actions set this; any non-empty text is shown after
            // the switch.
            string message = null;

            switch (menuItemResId)
            {
                case Resource.Id.miDelete:
                    {
                        ArrangeV3.UtilitiesX.Arguments.IsNotNullOrEmpty(taskId, nameof(taskId));
                        // An unknown id leaves task null, and then no dialog is shown.
                        var task = _taskService.GetTaskById(taskId);
                        if (task != null)
                        {
                            var caption = this.Activity.GetString(Resource.String.title_are_you_sure);
                            var msg = this.Activity.GetString(Resource.String.message_delete_task_template);
                            // Inserts the task title into the template using the current culture.
                            msg = String.Format(CultureInfo.CurrentCulture, msg, task.Title);

                            // Show a confirm dialog when removing a task
                            await _messageService.ShowYesNoMessageAsync(msg, caption, async () =>
                            {
                                // Delete the task from repository
                                message = _taskService.DeleteTask(taskId);
                                // DeleteTask returns error text, empty or null on success; only
                                // success reloads, and a failure's text is kept in message.
                                if (string.IsNullOrEmpty(message))
                                {
                                    // Reload, so the headers' counts and the hint follow
                                    await InitializeTasksAsync();
                                }
                            });
                        }

                        break;
                    }

                case Resource.Id.miDuplicate:
                    {
                        Log.Debug(TAG, "Duplicate task is clicked");
                        // Any exception from the copy becomes the error message instead of
                        // propagating out of this async void method.
                        var task = _taskService.GetTaskById(taskId);

                        try
                        {
                            // Duplicate the task in repository
                            _taskService.DeepCopyTaskInRepo(task);
                        }
                        catch (Exception e)
                        {
                            message = e.Message;
                        }

                        // Reloads only when the copy raised nothing.
                        if (string.IsNullOrEmpty(message))
                        {
                            // Initialize list
                            await InitializeTasksAsync();
                        }
                        break;
                    }
                case Resource.Id.miNew:
                    {
                        // IsNewStatus skips the call when the loaded task already has this status;
                        // SetNewStatus returns a status or null, and only a returned value updates
                        // the adapter row and reloads.
                        if (IsNewStatus(taskId, TaskItemStatus.New))
                        {
                            // IsNotNullOrEmpty checks taskId, and its return value is passed on as
                            // the id.
                            var status = _taskService.SetNewStatus(ArrangeV3.UtilitiesX.Arguments.IsNotNullOrEmpty(taskId, nameof(taskId)), TaskItemStatus.New);
                            if (status != null && status.HasValue)
                            {
                                // The row is updated at once; the reload then rebuilds the whole
                                // list from the services.
                                _taskListAdapter.SetItemNewStatus(taskId, status.Value);
                                await InitializeTasksAsync();
                            }
                        }

                        break;
                    }

                case Resource.Id.miInProgress:
                    {
                        if (IsNewStatus(taskId, TaskItemStatus.InProgress))
                        {
                            var status = _taskService.SetNewStatus(ArrangeV3.UtilitiesX.Arguments.IsNotNullOrEmpty(taskId, nameof(taskId)), TaskItemStatus.InProgress);
                            if (status != null && status.HasValue)
                            {
                                _taskListAdapter.SetItemNewStatus(taskId, status.Value);
                                await InitializeTasksAsync();
                            }
                        }

                        break;
                    }

                case Resource.Id.miComplete:
                    {
                        // A recurring task asks first: choice 0 means the dialog closed without
                        // either button, so nothing changes; choice 1 first creates the next
                        // occurrence, choice 2 completes without one, as any other task does.
                        if (IsNewStatus(taskId, TaskItemStatus.Finished))
                        {
                            var status = (TaskItemStatus?)null;
                            // If it is a recurrence item, ask for the user's choice
                            var choice = 2;
                            if (_recurrenceService.IsRecurrence(taskId))
                            {
                                choice = 0;
                                // The new CancellationToken() can never be cancelled, so only the
                                // dialog itself ends this wait; the two callbacks set choice to 1
                                // or 2.
                                await _messageService.Show2ButtonsMessageWaitResultAsync(this.GetString(Resource.String.message_create_duplicate), this.GetString(Resource.String.title_are_you_sure), () =>
                                {
                                    choice = 1;
                                }, () =>
                                {
                                    choice = 2;
                                }, null, Resource.String.label_yes, Resource.String.label_no, new CancellationToken());
                            }

                                if (choice != 0)
                                {
                                    if (choice == 1)
                                    {
                                        var task = _taskService.GetTaskById(taskId);
                                        // The next occurrence is made from the task as stored
                                        // before it is marked Finished.
                                        _taskService.DuplicateRecurrenceTask(task);
                                    }
                                    status = _taskService.SetNewStatus(ArrangeV3.UtilitiesX.Arguments.IsNotNullOrEmpty(taskId, nameof(taskId)), TaskItemStatus.Finished);

                                    if (status != null && status.HasValue)
                                    {
                                        _taskListAdapter.SetItemNewStatus(taskId, status.Value);
                                        // The notification sound and the reload run concurrently;
                                        // the method continues once both complete.
                                        await System.Threading.Tasks.Task.WhenAll(
                                            _activeNotificationService.NotifyAsync(this.Activity, Resource.Raw.notification, 200),
                                            InitializeTasksAsync());
                                    }
                                }
                        }

                        break;
                    }
                case Resource.Id.miUrgent:
                    {
                        if (IsNewStatus(taskId, TaskItemStatus.Blocked))
                        {
                            var status = _taskService.SetNewStatus(ArrangeV3.UtilitiesX.Arguments.IsNotNullOrEmpty(taskId, nameof(taskId)), TaskItemStatus.Blocked);
                            if (status != null && status.HasValue)
                            {
                                _taskListAdapter.SetItemNewStatus(taskId, status.Value);
                                await InitializeTasksAsync();
                            }
                        }

                        break;
                    }

                case Resource.Id.miCancelled:
                    {
                        if (IsNewStatus(taskId, TaskItemStatus.Cancelled))
                        {
                            var status = _taskService.SetNewStatus(ArrangeV3.UtilitiesX.Arguments.IsNotNullOrEmpty(taskId, nameof(taskId)), TaskItemStatus.Cancelled);
                            if (status != null && status.HasValue)
                            {
                                _taskListAdapter.SetItemNewStatus(taskId, status.Value);
                                await InitializeTasksAsync();
                            }
                        }

                        break;
                    }
                case Resource.Id.miIsImportant:
                    {
                        // taskId must name an existing task, since a null result throws on the
                        // next line. A null flag counts as false, so the first toggle sets it
                        // true.
                        var task = _taskService.GetTaskById(taskId);
                        task.IsImportant = !(task.IsImportant ?? false);
                        // Update priority field based on the important and urgent tags.
                        var priority = _taskService.GetPriority(task);
                        // The priority is derived from the task with its flag already flipped,
                        // then stored by id.
                        _taskService.SetNewPriority(taskId, priority);

                        await InitializeTasksAsync();

                        break;
                    }
                case Resource.Id.miIsUrgent:
                    {
                        var task = _taskService.GetTaskById(taskId);
                        // Example: a task that is important but not urgent sits in the second
                        // quadrant; toggling urgent sets both flags, and GetPriority is asked for
                        // that combination.
                        task.IsUrgent = !(task.IsUrgent ?? false);
                        // Update priority field based on the important and urgent tags.
                        var priority = _taskService.GetPriority(task);
                        _taskService.SetNewPriority(taskId, priority);

                        await InitializeTasksAsync();

                        break;
                    }

                case Resource.Id.miBlue:
                    {
                        // The enum member is cast to int because HealthKPI holds an int;
                        // ConfigureAwait(false) lets the rest of this method resume without the
                        // captured context.
                        await SetNewHealthKPIAsync(taskId, (int)(TaskHealthKPIMarkerName.Blue)).ConfigureAwait(false);
                        break;
                    }

                case Resource.Id.miGreen:
                    {
                        await SetNewHealthKPIAsync(taskId, (int)(TaskHealthKPIMarkerName.Green)).ConfigureAwait(false);
                        break;
                    }
                case Resource.Id.miYellow:
                    {
                        await SetNewHealthKPIAsync(taskId, (int)(TaskHealthKPIMarkerName.Yellow)).ConfigureAwait(false);
                        break;
                    }

                case Resource.Id.miOrange:
                    {
                        await SetNewHealthKPIAsync(taskId, (int)(TaskHealthKPIMarkerName.Orange)).ConfigureAwait(false);
                        break;
                    }
                case Resource.Id.miRed:
                    {
                        await SetNewHealthKPIAsync(taskId, (int)(TaskHealthKPIMarkerName.Red)).ConfigureAwait(false);
                        break;
                    }
                // Unknown menu ids fall through with nothing changed.
                default:
                    break;
            }

            if (!string.IsNullOrEmpty(message))
            {
                // Shows the collected error text under the fixed title "Error".
                await _messageService.ShowMessageAsync(message, "Error");
            }
        }

        /// <summary>
        /// Writes and reloads only when the chosen value differs from the stored one or none was
        /// set; for example, choosing a stored Green again does nothing. An unknown id is ignored.
        /// </summary>
        private async System.Threading.Tasks.Task SetNewHealthKPIAsync(string taskId, int newHealthKPI)
        {
            var task = _taskService.GetTaskById(taskId);
            if (task != null)
            {
                if (!task.HealthKPI.HasValue || (task.HealthKPI.HasValue && task.HealthKPI.Value != newHealthKPI))
                {
                    task.HealthKPI = newHealthKPI;
                    _taskService.UpdateTaskToRepo(task, false);
                    await InitializeTasksAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Return false if the task to be updated is the same with the input status.
        /// </summary>
        /// <param name="taskId"></param>
        /// <param name="compareTo"></param>
        /// <returns></returns>
        private bool IsNewStatus(string taskId, TaskItemStatus compareTo)
        {
            // Looks the task up in _taskList from the last load, not in the repository.
            var oldStatusId = _taskList.FirstOrDefault(t => t.ID.Equals(taskId))?.StatusId;

            // An int? is compared with an int: a task missing from the list gives null, which is
            // unequal, so the result is true.
            if (oldStatusId != (int)compareTo)
            {
                return true;
            }
            else
            {
                // Reached only when the values are equal, so HasValue is true and this returns
                // false. Example: InProgress compared with InProgress gives false; compared with
                // Finished, true.
                return !oldStatusId.HasValue;
            }
        }

        #endregion UI events

        #region Task ListView events

        private void OnTaskClicked(string taskId)
        {
            // A null or empty id opens nothing.
            if (!string.IsNullOrEmpty(taskId))
            {
                var intent = new Intent(this.Activity, typeof(EditTaskActivity));
                intent.PutExtra("TASK_ID", taskId);
                // The id travels in the "TASK_ID" extra, and the result comes back under
                // EDIT_TASK_REQUEST_CODE.
                StartActivityForResult(intent, EDIT_TASK_REQUEST_CODE);
            }
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // The clicked row's item is read back from the adapter by position and cast to
            // ArrangeTaskItem for its ID.
            var taskId = ((ArrangeTaskItem)_taskListAdapter.GetItem(position)).ID;
            OnTaskClicked(taskId);
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // Stored for the adapter, which InitializeTasksAsync creates after attach.
            _context = context;
        }

        /// <summary>
        /// Pull-to-refresh does not reload: on a MatrixActivity host it opens the quick-add dialog,
        /// on any other host it does nothing, and finally clears the spinner even if the dialog
        /// call throws.
        /// </summary>
        public void OnRefresh()
        {
            // Tag here is the Fragment's own tag property, not the TAG constant.
            Log.Info(Tag, "onRefresh called from SwipeRefreshLayout");

            // The method calls setRefreshing(false) when it's finished.
            try
            {
                if (this.Activity is MatrixActivity activity)
                {
                    activity.ShowQuickAddDialog();
                }
            }
            finally
            {
                _swipeRefreshLayout.Refreshing = false;
            }
        }

        #endregion Task ListView events
    }
}
