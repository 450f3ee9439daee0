/*
 * Shows a single-choice dialog that lists category IDs in sorted order, with the one matching the
 * passed name preselected. It hands the tapped ID to a callback and then closes. NewInstance
 * stores the callback and the current name in plain fields. OnCreateDialog resolves the category
 * service and builds the list that OnClick later indexes, so that list exists before any click. A
 * recreated instance lacks those fields, so it dismisses itself in OnCreate.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Arrange.Services.Interfaces;
using Java.Interop;
using Android.OS;
using CommonServiceLocator;
using ArrangeV3.Models.Entities;

namespace ArrangeV3.Droid.DialogFragments
{
    public sealed class ChooseCategoryDialogFragment : Android.Support.V4.App.DialogFragment, IDialogInterfaceOnClickListener
    {
        public static readonly string TAG = "x:" + typeof(ChooseCategoryDialogFragment).Name;

        public interface IChooseCategoryDialogListener
        {
            void OnCategoryItemChosen(string newCategoryName);
        }

        private string _selectedCategoryName;
        private ICategoryService _categoryService;
        private System.Collections.Generic.IEnumerable<string> _categoryNames;
        private Action<string> _itemChosenHandler;

        public static ChooseCategoryDialogFragment NewInstance(string selectedCategoryName, Action<string> categoryChosenHandler)
        {
            return new ChooseCategoryDialogFragment
            {
                _itemChosenHandler = categoryChosenHandler,
                _selectedCategoryName = selectedCategoryName
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (savedInstanceState != null)
            {
                Dismiss();
            }
        }

        private void OnItemChosen(string categoryName)
        {
            // If the given action is not null, execute it
            _itemChosenHandler?.Invoke(categoryName);
        }

        private int _selectedItemIndex = -1;

        public void OnClick(IDialogInterface dialog, int which)
        {
            Log.Debug("Dialog", $"Index of {which} item is chosen.");

            // which is the row index into the same sorted list the dialog shows.
            var categoryName = _categoryNames.ToArray()[which];

            Log.Debug("Dialog", $"Category of {categoryName} is chosen.");

            // Invoke the stored action:
            _itemChosenHandler.Invoke(categoryName);

            Dismiss();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The service is resolved each time a dialog is built, not in the constructor.
            _categoryService = ServiceLocator.Current.GetInstance<ICategoryService>();

            // The 'all' category is left out. The sorted list is kept so OnClick can map a tapped
            // position back to the same name that was shown.
            _categoryNames = _categoryService.GetCategories(false)
                .Where(c => !_categoryService.IsAllCategory(c.ID))
                .Select(c => c.ID)
                .OrderBy(c => c)
                .ToList();

            // With no current category, -1 leaves no row checked.
            _selectedItemIndex = string.IsNullOrEmpty(_selectedCategoryName)
                ? -1
                : _categoryNames.IndexOf(_selectedCategoryName);

            var builder = new AlertDialog.Builder(Activity);

            builder.SetTitle(Resource.String.ChooseCategoryDialogTitle);

            builder.SetSingleChoiceItems(_categoryNames.ToArray(), _selectedItemIndex, this);

            return builder.Create();
        }
    }
}
