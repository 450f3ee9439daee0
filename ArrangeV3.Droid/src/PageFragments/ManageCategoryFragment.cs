/*
 * Shows the user's categories with a task count for each, and lets the user add a category, delete
 * one or mark one as the default. OnCreateView inflates the layout, wires the views and fetches
 * the services from the service locator. OnResume subscribes to TaskClearedEvent and calls
 * InitializeData, which loads tasks on a worker thread, counts them per category and hands the
 * resulting items to a fresh list adapter on the UI thread. One static CancellationTokenSource
 * controls loading: OnStop cancels it and OnResume replaces it once cancelled. The add menu item
 * and the pull-to-refresh gesture both open the add dialog, while delete and set-default arrive as
 * callbacks from the adapter.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.CustomControls;
using Arrange.Services.Interfaces;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using GalaSoft.MvvmLight.Messaging;
using System;
using ArrangeV3.Models.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using ArrangeV3.Droid.ViewModels;
using System.Linq;
using ArrangeV3.Droid.DialogFragments;
using ArrangeV3.Droid.Adapters;
using ArrangeV3.Droid.Messengers;

namespace ArrangeV3.Droid.PageFragments
{
    public class ManageCategoryFragment : Fragment, SwipeRefreshLayout.IOnRefreshListener
    {
        private Context _context;
        private ICategoryService _categoryService;
        private IMessageServiceX _messageService;
        private ITaskServiceX _taskService;

        private FixedSwipeRefreshLayout _refreshLayout;
        private ListView _categoryListView;
        private ProgressBar _categoryLoadingSpinner;

        /// <summary>
        /// Task count per category name, rebuilt on every load. ToViewModel reads it, so it must be
        /// filled before any item is mapped.
        /// </summary>
        private Dictionary<string, int> _taskCountByCategory;

        /// <summary>
        /// Static, so every instance of this fragment shares one source, and cancelling it affects
        /// them all.
        /// </summary>
        private static CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Needed so that Android calls OnCreateOptionsMenu and OnOptionsItemSelected for this
            // fragment.
            HasOptionsMenu = true;
            var view = inflater.Inflate(Resource.Layout.manage_category_fragment, container, false);

            //Components
            InitializeComponents(view);

            //Service
            InitializeServices();

            return view;
        }


        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            var addMenu = menu.Add(0, Resource.Id.MENU_ADD_CATEGORY, 0, Resource.String.main_menu_actions_add_category);
            addMenu.SetIcon(Resource.Drawable.appbar_add_large_x_filled);
            // ShowAsAction.Always keeps the add icon in the app bar instead of the overflow menu.
            addMenu.SetShowAsAction(ShowAsAction.Always);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.MENU_ADD_CATEGORY:
                    ShowAddCategoryDialog();
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        private void ShowAddCategoryDialog()
        {
            // Receives the name typed in the dialog. A null or empty name is ignored, and a null
            // result from AddCategory leaves the list untouched. Otherwise the new item is added
            // to the current adapter without reloading the data.
            var addCategoryCompletedAction = new Action<string>((categoryId) =>
            {
                if (!string.IsNullOrEmpty(categoryId))
                {
                    var newCategory = _categoryService.AddCategory(null, categoryId);
                    if (newCategory != null)
                    {
                        var listAdapter = _categoryListView.Adapter as ManageCategoryListAdapter;
                        listAdapter.Add(ToViewModel(newCategory));

                        _messageService.ShowShortToast($"{_context.Resources.GetString(Resource.String.category_setting_prompt)}: {newCategory.ID}");
                    }
                }
            });
            var dialogFragment = new AddCategoryDialogFragment(addCategoryCompletedAction);
            dialogFragment.Show(Activity.SupportFragmentManager, AddCategoryDialogFragment.TAG);
        }

        public override async void OnResume()
        {
            base.OnResume();

            // A cancelled CancellationTokenSource cannot be reset, so a source cancelled by OnStop
            // is disposed and a new one is created before this load uses its token.
            if (_cancellationTokenSource == null)
            {
                _cancellationTokenSource = new CancellationTokenSource();
            }

            if (_cancellationTokenSource.IsCancellationRequested)
            {
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();
            }

            //Bind customized events using Messenger, before the await, so OnPause always finds it.
            Messenger.Default.Register<TaskClearedEvent>(this, async (p) => await InitializeData(_cancellationTokenSource.Token));

            //Populate data for list view.
            await InitializeData(_cancellationTokenSource.Token);
        }

        public override void OnPause()
        {
            // Pairs with the Register call in OnResume, so TaskClearedEvent triggers no reloads
            // while the fragment is paused.
            Messenger.Default.Unregister<TaskClearedEvent>(this);
            base.OnPause();
        }

        private void InitializeServices()
        {
            _categoryService = CommonServiceLocator.ServiceLocator.Current.GetInstance<ICategoryService>();
            _taskService = CommonServiceLocator.ServiceLocator.Current.GetInstance<ITaskServiceX>();
            _messageService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IMessageServiceX>();
        }

        /// <summary>
        /// Shows the spinner, builds the items off the UI thread, then checks the token again
        /// before touching any views. If loading was stopped, the adapter is never replaced. A
        /// cancel disposes the source, and any other error hides the spinner and shows the
        /// exception message.
        /// </summary>
        private async Task InitializeData(CancellationToken cancellationToken)
        {
            try
            {
                Activity?.RunOnUiThread(() =>
                {
                    _categoryLoadingSpinner.Visibility = ViewStates.Visible;
                });

                cancellationToken.ThrowIfCancellationRequested();

                var viewModelCollection = default(IEnumerable<ManageCategoryItem>);

                await Task.Run(
                    async () =>
                    {
                        try
                        {
                            // Every status flag is requested, so the counts include tasks of
                            // every status, not just open ones.
                            var taskCollection = await _taskService.GetTasksAsync(taskStatus: TaskItemStatus.All).ConfigureAwait(false);
                            // Groups tasks by CategoryName. For example, tasks in categories A, A
                            // and B give {A: 2, B: 1}.
                            _taskCountByCategory = taskCollection.GroupBy(t => t.CategoryName).ToDictionary(g => g.Key, g => g.Count());

                            // The cache must be filled before ToViewModel runs, because it reads
                            // _taskCountByCategory for every count.
                            var categoryCollection = _categoryService.GetCategories();
                            // Select and OrderBy are deferred. ToViewModel therefore runs when the
                            // sequence is enumerated by AddRange on the UI thread, not inside this
                            // worker. The ?. is there because ToViewModel returns null for a null
                            // category.
                            viewModelCollection = categoryCollection.Select(ToViewModel).OrderBy(c => c?.Name);
                        }
                        catch (NullReferenceException)
                        {
                            // Cancels the shared source. The ThrowIfCancellationRequested check
                            // after the await then throws, and no adapter is built from the
                            // unfinished collection.
                            _cancellationTokenSource.Cancel();
                        }
                    }, cancellationToken);

                cancellationToken.ThrowIfCancellationRequested();
                Activity?.RunOnUiThread(() =>
                {
                    _categoryLoadingSpinner.Visibility = ViewStates.Gone;

                    // Each load builds a new adapter that replaces the old one. DeleteCategory and
                    // SetAsDefaultCategory are passed in as the adapter's callbacks.
                    var adapter = new ManageCategoryListAdapter(_context, Activity.SupportFragmentManager, DeleteCategory, SetAsDefaultCategory);
                    adapter.AddRange(viewModelCollection);
                    _categoryListView.Adapter = adapter;
                });
            }
            catch (OperationCanceledException)
            {
                _cancellationTokenSource.Dispose();
            }
            catch (Exception e)
            {
                Activity?.RunOnUiThread(() => _categoryLoadingSpinner.Visibility = ViewStates.Gone);
                _messageService.ShowShortToast(e.Message);
            }
        }

        /// <summary>
        /// Returns null for a null category. The "all" category gets the sum of every count, so {A:
        /// 2, B: 1} gives 3. Any other category gets its own count, or 0 when no task names it.
        /// </summary>
        private ManageCategoryItem ToViewModel(Category entity)
        {
            if (entity == null)
            {
                return null;
            }

            var model = new ManageCategoryItem()
            {
                Name = entity.ID,
            };

            model.IsDefault = _categoryService.IsDefaultCategory(model.Name);
            
            if (_categoryService.IsAllCategory(model.Name))
            {
                model.TaskCount = _taskCountByCategory.Sum(c => c.Value);
            }
            else
            {
                model.TaskCount = _taskCountByCategory.ContainsKey(model.Name) ? _taskCountByCategory[model.Name] : 0;
            }

            return model;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // Kept for resource strings, dialogs and adapter construction, which all need a
            // Context.
            _context = context;
        }

        public override void OnStop()
        {
            // Stops any load in progress. The null check guards a source that was never set.
            _cancellationTokenSource?.Cancel();
            base.OnStop();
        }

        private void InitializeComponents(View view)
        {
            _categoryListView = view.FindViewById<ListView>(Resource.Id.category_manage_list_view);
            _categoryLoadingSpinner = view.FindViewById<ProgressBar>(Resource.Id.category_manage_list_loading_spinner);

            _refreshLayout = view.FindViewById<FixedSwipeRefreshLayout>(Resource.Id.category_manage_list_swipe_refresh);
            _refreshLayout.ListView = _categoryListView;
            // The fragment handles the pull gesture itself through OnRefresh.
            _refreshLayout.SetOnRefreshListener(this);
        }

        public void OnRefresh()
        {
            // The indicator is cleared right away, because the gesture opens the add dialog
            // instead of reloading.
            _refreshLayout.Refreshing = false;

            ShowAddCategoryDialog();
        }


        /// <summary>
        /// Deletion runs only in the Yes delegate of the confirmation dialog, and No does nothing.
        /// The row is removed and the toast shown only when the service reports success.
        /// </summary>
        private async void DeleteCategory(string categoryName)
        {
            var deleteCategoryDelegate = new Action(() =>
            {
                var adapter = _categoryListView.Adapter as ManageCategoryListAdapter;
                if (_categoryService.DeleteCategory(new Category() { ID = categoryName }))
                {
                    adapter.RemoveCategory(categoryName);

                    var messageTemplate = GetString(Resource.String.category_deleted_popup_prompt);
                    _messageService.ShowShortToast(string.Format(messageTemplate, categoryName));
                }
            });
            await _messageService.ShowYesNoMessageAsync(_context.GetString(Resource.String.category_delete_popup_propmt), _context.GetString(Resource.String.category_delete_popup_title), deleteCategoryDelegate, null);
        }

        /// <summary>
        /// which is a position in the adapter. The item's name is sent to the service, and the
        /// adapter marks that row as default only if the service reports success.
        /// </summary>
        private void SetAsDefaultCategory(int which)
        {
            var adapter = _categoryListView.Adapter as ManageCategoryListAdapter;
            var item = adapter.GetItem(which) as ManageCategoryItem;
            var categoryName = item.Name;

            if (_categoryService.SetDefaultCategory(categoryName))
            {
                adapter.SetAsDefaultCategory(which);
            }
        }
    }
}
