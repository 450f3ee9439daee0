/*
 * Shows the task categories as tabs over a view pager. Selecting a page makes that category
 * current in the category service and colours the tab indicator with it. The options menu offers
 * quick add, sync, a finished-task filter and category management. Quick adds and filter changes
 * are broadcast through the MvvmLight Messenger so the matrix pages can update. On every resume
 * the pager adapter is rebuilt and the current category's tab is selected again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Adapters;
using ArrangeV3.Droid.DialogFragments;
using ArrangeV3.Droid.Listeners;
using ArrangeV3.Droid.Messengers;
using ArrangeV3.Droid.Services;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.Entities;
using CommonServiceLocator;
using Debug = System.Diagnostics.Debug;
using Messenger = GalaSoft.MvvmLight.Messaging.Messenger;

namespace ArrangeV3.Droid
{
	[Activity(Label = "Matrix")]
	public class MatrixActivity : ArrangeAppCompatActivityBase
	{
		public static readonly string TAG = $"X:{nameof(MatrixActivity)}";
		const int AddTaskRequest = 1;

		TabLayout _tabLayout;
		ViewPager _viewPager;
		IArrangeLocalSettingsService _settingsService;
		ICategoryService _categoryService;
		IFeatureSwitchService _featureSwitchService;
		IFinishedDateFilterService _finishedTaskFilterService;
		ITaskServiceX _taskService;
		IAuthenticationService _authService;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			_authService = ServiceLocator.Current.GetInstance<IAuthenticationService>();
			_categoryService = ServiceLocator.Current.GetInstance<ICategoryService>();
			_featureSwitchService = ServiceLocator.Current.GetInstance<IFeatureSwitchService>();
			_settingsService = ServiceLocator.Current.GetInstance<IArrangeLocalSettingsService>();
			_finishedTaskFilterService = ServiceLocator.Current.GetInstance<IFinishedDateFilterService>();
			_taskService = ServiceLocator.Current.GetInstance<ITaskServiceX>();

			SetContentView(Resource.Layout.fragment_matrix_repository);
			ShowSubpageToolbar();

			_viewPager = FindViewById<ViewPager>(Resource.Id.matrix_category_viewPager);

			_viewPager.Adapter = new MatrixAreaFragmentPagerAdapter(SupportFragmentManager);
			_viewPager.PageSelected += ViewPager_PageSelected;

			_tabLayout = FindViewById<TabLayout>(Resource.Id.matrix_category_tabLayout);
			_tabLayout.SetupWithViewPager(_viewPager);

			SetCurrentTab();
		}

		/// <summary>
		/// The page title is used as the category ID. Example: if the current ID is "Work" and the
		/// page title is "work", the case-insensitive match leaves the current category unchanged.
		/// </summary>
		void ViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
			Log.Debug(TAG, $"ViewPager {e.Position} selected.");

			if (_viewPager.Adapter is MatrixAreaFragmentPagerAdapter pagerAdapter)
			{
				string categoryID = pagerAdapter.GetPageTitle(e.Position);
				Log.Debug(TAG, $"OnTabSelected named {categoryID}");
				if (!_categoryService.GetCurrentCategory().ID.Equals(categoryID, StringComparison.CurrentCultureIgnoreCase))
				{
					_categoryService.SetCurrentCategory(new Category { ID = categoryID });
				}
				// Read back from the service, so the colour comes from what the service now
				// returns, not from the object above, which holds only an ID.
				Category currentCategory = _categoryService.GetCurrentCategory();
				// Falls back to the accent colour when the category has no ARGB string.
				var indicatorColor = ContextCompat.GetColor(this, Resource.Color.accentColor);

				string categoryColor = currentCategory.ColorARGBString;
				if (!string.IsNullOrEmpty(categoryColor))
					indicatorColor = Color.ParseColor(categoryColor);
				_tabLayout.SetSelectedTabIndicatorColor(indicatorColor);

			}
		}

		void SetCurrentTab()
		{
			// The index is found among IDs sorted with the default string comparer. It picks the
			// right tab only while the pager adapter lists categories in that same order.
			var sortedCategoryNames = _categoryService.GetCategories()
				.Select(c => c.ID)
				.OrderBy(n => n);
			var currentCategoryName = _categoryService.GetCurrentCategory().ID
				?? _categoryService.GetDefaultCategory().ID;
			// IndexOf returns -1 if the ID is not found; then the first tab is selected.
			var currentCategoryIndex = sortedCategoryNames.ToList().IndexOf(currentCategoryName);
			try
			{
				// Example: with 3 tabs, index 2 selects the third tab, while index 3 or -1 selects
				// the first tab. Any exception raised while selecting is swallowed.
				if (currentCategoryIndex >= 0 && _tabLayout.TabCount > currentCategoryIndex)
				{
					_tabLayout.GetTabAt(currentCategoryIndex).Select();
				}
				else if (_tabLayout.TabCount > 0)
				{
					_tabLayout.GetTabAt(0).Select();
				}
			}
			catch
			{

			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			// Runs on resume so the tabs and the selection follow the categories changed on another
			// screen, such as settings.
			_viewPager.Adapter = new MatrixAreaFragmentPagerAdapter(SupportFragmentManager);
			SetCurrentTab();
		}
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.menu_matrix_category, menu);
			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnPrepareOptionsMenu(IMenu menu)
		{
			return base.OnPrepareOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			Log.Debug("Menu", item.TitleFormatted != null
				? item.TitleFormatted.ToString()
				: item.ItemId.ToString());

			switch (item.ItemId)
			{
				// The toolbar's up button closes the matrix.
				case Android.Resource.Id.Home:
					Finish();
					break;

				case Resource.Id.menu_quick_add:
					ShowQuickAddDialog();
					break;

				case Resource.Id.syncToOneDrive:
					// Passes request code 100, which this activity has no result handling for.
					InvokeSyncToOneDriveAsync(100);
					break;
				case Resource.Id.setFinishTaskFilter:
					ShowFinishedDateFilterDialog();
					break;
				case Resource.Id.manageCategoryMatrix:
					GoToManageCategory();
					break;
				default:
					break;
			}
			// Returns the base result for every item, including the ones handled above.
			return base.OnOptionsItemSelected(item);
		}

		/// <summary>
		/// Calls to this method are removed from builds without DEBUG. Example: with 5 tasks, index
		/// is 2, so the third task gets a toast scheduled 5 seconds ahead.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		void AddAlarmForDebug()
		{
			var allTasks = _taskService.GetTasks();
			var allTaskCount = allTasks.Count();
			if (allTaskCount > 0)
			{
				var index = allTaskCount / 2;
				var toSetAlarmTask = allTasks.Skip(index).First();
				ServiceLocator.Current.GetInstance<IMessageService>().ScheduleAToast(this,
					0, new Dictionary<string, string>
					{
						{"TASK_ID", toSetAlarmTask.ID }
					},
					DateTime.Now.AddSeconds(5),
					typeof(AlarmListener), Android.App.PendingIntentFlags.UpdateCurrent);
			}
		}

		void GoToManageCategory()
		{
			Log.Info(TAG, "Navigate to Manage Category Matrix in Settings page.");
			var intent = new Intent(this, typeof(SettingsActivity));
			// SettingsActivity reads this extra to open the category management page directly.
			intent.PutExtra("TARGET_FRAGMENT_POS", (int)SettingsFragmentPagerAdapter.FragmentPages.ManageAppCategories);
			StartActivity(intent);
		}

		public void ShowQuickAddDialog()
		{
			// An empty or null title adds nothing. A new task gets a fresh GUID and a Green health
			// marker. The event is sent only when QuickAddTaskToRepo returns null or empty; any
			// other string skips the notification.
			QuickAddDialogFragment.NewInstance(
				(title) =>
				{
					if (!string.IsNullOrEmpty(title))
					{
						ArrangeTask newTask = _taskService.CreateNewTask();
						newTask.Title = title;
						newTask.ID = Guid.NewGuid().ToString();
						newTask.HealthKPI = (int)TaskHealthKPIMarkerName.Green;
						if (string.IsNullOrEmpty(_taskService.QuickAddTaskToRepo(newTask)))
						{
							// Notify the matrix pages
							Messenger.Default.Send(new TaskAddedEvent
							{
								NewTask = newTask
							});
						}
					}
				}).Show(SupportFragmentManager, QuickAddDialogFragment.TAG);
		}

		void ShowFinishedDateFilterDialog()
		{
			// The picker preselects the saved position. Choices are compared by DisplayText only,
			// so picking the same text again saves nothing and sends no event. With no saved item,
			// the null-conditional makes any pick count as a change.
			FinishedTaskFilterPicker.NewInstance(
			_finishedTaskFilterService.GetChoices(),
			_finishedTaskFilterService.SavedIndex,   // select item by position
			(item) =>
			{
				Log.Debug("TaskFilter", $"Picked:  {item.DisplayText}");
				var originalSetting = _finishedTaskFilterService.SavedItem;
				Log.Debug("TaskFilter", $"Original: {originalSetting?.DisplayText}");
				if (originalSetting?.DisplayText != item.DisplayText)
				{
					// REM: Save setting so that FilterService will have the new filter value
					_finishedTaskFilterService.SavedItem = item;
					Log.Debug("TaskFilter", $"New: {_finishedTaskFilterService.SavedItem.DisplayText}");
					Messenger.Default.Send(new FinishedTaskFilterChangedEvent
					{
						NewFilter = item
					});

				}
			}).Show(SupportFragmentManager, FinishedTaskFilterPicker.TAG);

		}
	}
}
