/*
 * Manages task categories kept in the category repo, along with the default category held in
 * roaming settings and the current category held in local settings. Deleting only flags a category
 * and stamps it, and re-adding revives it; the reserved "All" ID can be neither deleted nor made
 * the default. GetCategories fills in missing colours from a fixed list of nine. Current-category
 * lookups fall back to GetDefaultCategory, which repairs the stored default when it names no live
 * category. MergeData inserts remote categories that are unknown here and takes remote copies
 * whose timestamp is newer.
 */
using Arrange.Services.Interfaces;
using ArrangeV3.DBsX;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArrangeV3.ServicesX
{
    public class CategoryService : ICategoryService
    {
        /// <summary>
        /// Compared case-insensitively by IsAllCategory, so "all" and "ALL" match as well.
        /// </summary>
        private const string AllCategoryID = "All";

        private readonly CategoryRepo _categoryRepo;
        private readonly IArrangeRoamingSettingsService _roamingSettingsService;
        private readonly IArrangeLocalSettingsService _localSettingsService;
        /// <summary>
        /// Nine ARGB strings that GetCategories and AssignColorsToCategories cycle through and that
        /// new or revived categories draw from at random.
        /// </summary>
        private List<string> _predefinedColors;

        public CategoryService(CategoryRepo categoryRepo = null,
                               IArrangeRoamingSettingsService roamingSettingsService = null,
                               IArrangeLocalSettingsService localSettingsService = null)
        {
            _predefinedColors = new List<string>()
            {
                "#FFFF0000",
                "#FFFFA500",
                "#FFFFFF00",
                "#FF008000",
                "#FF0000FF",
                "#FF4B0082",
                "#FFEE82EE",
                "#FFC0C0C0",
                "#FF000000"
            };

            // The repository and settings services come through DI.
            _categoryRepo = Arguments.IsNotNull(categoryRepo, "categoryRepo");
            _roamingSettingsService = Arguments.IsNotNull(roamingSettingsService, "roamingSettingsService");
            _localSettingsService = Arguments.IsNotNull(localSettingsService, "localSettingsService");
        }

        public IEnumerable<Category> GetCategories(bool includeDeleted)
        {
            // Ordering by ID ties each fallback colour to the category's position, so it stays
            // stable while the set of categories stays the same.
            var categories = _categoryRepo.Select(c => includeDeleted || !c.IsDeleted)
                                          .OrderBy(c => c.ID)
                                          .ToList();

            var categoryCount = categories.Count;
            var colorCount = CategoryPreDefinedColors.Count();
            for (var i = 0; i < categoryCount; i++)
            {
                if (string.IsNullOrEmpty(categories[i].ColorARGBString))
                {
                    // Colours filled in here exist only on the returned objects and are not
                    // written back. Example: with ten uncoloured categories, the tenth (i = 9)
                    // gets index 9 % 9 = 0, the same colour as the first.
                    categories[i].ColorARGBString = _predefinedColors[i % colorCount];
                }
            }

            return categories;
        }

        private string GetRandomColorStringFromPredefined()
        {
            var index = new Random()
                            .Next(_predefinedColors.Count);

            return _predefinedColors[index];
        }

        public IEnumerable<string> CategoryPreDefinedColors
        {
            get { return _predefinedColors; }
        }

        public Category AddCategory(IEnumerable<Category> existingCategories, string newCategoryName)
        {
            if (string.IsNullOrEmpty(newCategoryName))
            {
                throw new ArgumentNullException("newCategoryName");
            }

            // Only the caller's list is checked here, ignoring case; passing null skips this
            // check, as ResetCategories does.
            if (existingCategories != null && existingCategories.Any(c => c.ID.Equals(newCategoryName, StringComparison.OrdinalIgnoreCase)))
            {
                return null;
            }

            // if this category is already existed
            var existingCategory = _categoryRepo
                                        .Select(newCategoryName);
            
            // A stored row with this ID blocks a plain insert: a deleted one is revived with a new
            // timestamp and a random colour, and a live one makes the call return null.
            if (existingCategory != null)
            {
                if (existingCategory.IsDeleted)
                {
                    existingCategory.IsDeleted = false;
                    existingCategory.Timestamp = DateTime.Now;
                    existingCategory.ColorARGBString = GetRandomColorStringFromPredefined();

                    if (_categoryRepo.Update(existingCategory))
                    {
                        return existingCategory;
                    }
                }
                else
                {
                    return null;
                }
            }

            // Reached when no row exists, and also when updating a deleted row to revive it fails.
            var newCategory = new Category
            {
                ID = newCategoryName,
                IsDeleted = false,
                ColorARGBString = GetRandomColorStringFromPredefined(),
                Timestamp = DateTime.Now
            };

            if (!_categoryRepo.Insert(newCategory))
            {
                return null;
            }

            return newCategory;
        }

        public bool DeleteCategory(Category category)
        {
            // The repo row is looked up, so only category.ID is used and the deleted flag read is
            // the stored one.
            var existingCategory = _categoryRepo.Select(category.ID);
            if (existingCategory == null)
            {
                return false;
            }

            if (IsAllCategory(existingCategory.ID))
            {
                return false;
            }

            if (existingCategory.IsDeleted)
            {
                return false;
            }
            // The row stays with IsDeleted set, so AddCategory can revive it later and MergeData
            // still compares its timestamp.
            existingCategory.IsDeleted = true;
            existingCategory.Timestamp = DateTime.Now;

            if (!_categoryRepo.Update(existingCategory))
            {
                return false;
            }

            // Checked after the update because the roaming default still names this category;
            // RestoreDefaultCategory reads only live categories and so no longer sees it.
            if (IsDefaultCategory(existingCategory.ID))
            {
                RestoreDefaultCategory();
            }
            
            return true;
        }
        
        /// <summary>
        /// Picks a new default from live categories: "Work" if present, else the first non-All
        /// category in ID order, else null.
        /// </summary>
        private void RestoreDefaultCategory()
        {
            var categories = GetCategories(false);
            if (categories.Any(c => c.ID.Equals("Work", StringComparison.OrdinalIgnoreCase)))
            {
                _roamingSettingsService.DefaultCategory = "Work";
            }
            else
            {
                var category = categories
                            .FirstOrDefault(c => IsAllCategory(c.ID) == false);

                if (category != null)
                {
                    _roamingSettingsService.DefaultCategory = category.ID;
                }
                else
                {
                    _roamingSettingsService.DefaultCategory = null;
                }
            }
        }

        public bool IsAllCategory(string categoryID)
        {
            return categoryID != null &&
                   categoryID.Equals(AllCategoryID, StringComparison.OrdinalIgnoreCase);
        }

        public bool ResetCategories(IEnumerable<Category> currentCategories)
        {
            
            var succeed = true;
            // Rows are removed outright here; once one delete fails, the && short-circuit skips
            // the remaining deletes and both adds.
            foreach (var category in currentCategories)
            {
                if (IsAllCategory(category.ID) == false)
                {
                    succeed = succeed && _categoryRepo.DeleteByPK(category.ID);
                }
            }

            // AddCategory returns null while a live row with that ID still exists, so a skipped or
            // failed delete of Work or Life makes the reset report failure.
            succeed = succeed && (AddCategory(null, "Work") != null);
            succeed = succeed && (AddCategory(null, "Life") != null);

            if (succeed)
            {
                RestoreDefaultCategory();
            }

            return succeed;
        }

        
        public bool IsDefaultCategory(string categoryID)
        {
            return !string.IsNullOrEmpty(categoryID) &&
                   categoryID.Equals(_roamingSettingsService.DefaultCategory, StringComparison.OrdinalIgnoreCase);
        }

        public bool SetDefaultCategory(string defaultCategoryID)
        {
            if (string.IsNullOrEmpty(defaultCategoryID))
            {
                return false;
            }
            if (IsAllCategory(defaultCategoryID))
            {
                return false;
            }

            _roamingSettingsService.DefaultCategory = defaultCategoryID;
            
            return true;
        }
        

        public Category GetDefaultCategory()
        {
            var defaultCategoryName = _roamingSettingsService.DefaultCategory;
            var categories = GetCategories(false);
            
            var result = categories.FirstOrDefault(c => c.ID.Equals(defaultCategoryName, StringComparison.OrdinalIgnoreCase));
            if (result == null)
            {
                // When only All remains it is returned, as callers need a category, but never saved
                // as the default; any other fallback found here is saved as the new default.
                result = categories.FirstOrDefault(c => IsAllCategory(c.ID) == false) ?? categories.FirstOrDefault();
                // With no categories at all, result is null and SetDefaultCategory rejects it, so
                // nothing is stored.
                SetDefaultCategory(result?.ID);
            }
            return result;
        }

        public Category GetCurrentCategory()
        {
            var currentCategoryName = _localSettingsService.CurrentCategoryName;
            // An unset current category, or one that is missing or deleted, falls back to the
            // default.
            if (string.IsNullOrEmpty(currentCategoryName))
            {
                return GetDefaultCategory();
            }
            
            var currentCategory = GetCategories(false)
                                    .FirstOrDefault(c => c.ID.Equals(currentCategoryName, StringComparison.OrdinalIgnoreCase));

            if (currentCategory == null)
            {
                return GetDefaultCategory();
            }

            return currentCategory;
        }


        public bool SetCurrentCategory(Category value)
        {
            if (value == null)
            {
                return false;
            }
            // Only the ID is stored, in local rather than roaming settings, and its existence is
            // not checked.
            _localSettingsService.CurrentCategoryName = value.ID;
            return true;
        }

        public Category GetCategory(string id, bool includeDeleted = false)
        {
            var result = _categoryRepo.Select(id);
            if (result == null)
            {
                return null;
            }

            if (result.IsDeleted && 
                includeDeleted == false)
            {
                return null;        
            }

            return result;
        }

        public bool CategoryExist(string id, bool includeDeleted = false)
        {
            if (string.IsNullOrEmpty(id))
            {
                return false;
            }
            return GetCategory(id, includeDeleted) != null;
        }

        public bool MergeData(ArrangeDataspace3 source)
        {
            var success = true;
            
            // Deal with new categories
            var sourceCategories = source.CategoryList.Select(dc => dc.ToEntity());
            // Deleted local categories take part too, so a remote row that matches a deleted local
            // one counts as an update and not an insert.
            var localCategories = GetCategories(true).ToList();

            // These are the new ones
            var newCategories = sourceCategories.Except(localCategories, CategoryComparer.Instance.Value);
            // Once success is false, && skips every later repo write, so a failed insert also
            // stops all updates.
            success = success && _categoryRepo.Insert(newCategories, true);


            // Deal with updated categories
            foreach (var category in sourceCategories.Intersect(localCategories, CategoryComparer.Instance.Value))
            {
                // The loop visits only categories the comparer finds on both sides; the local row
                // is then found by ID, ignoring case.
                var existingCategory = localCategories.First(c => c.ID.Equals(category.ID, StringComparison.OrdinalIgnoreCase));

                // The remote copy replaces the local one only when its timestamp is later; equal
                // or older copies are ignored.
                if (existingCategory != null && existingCategory.Timestamp < category.Timestamp)
                {
                    // The stored row keeps its own ID, which may differ from the remote one in case.
                    category.ID = existingCategory.ID;
                    success = success && _categoryRepo.Update(category);
                }
            }

            return success;
        }

        public bool UpdateCategoryColor(string id, string newColorString)
        {
            // Deleted categories are included, and the new timestamp lets this change win over an
            // older remote copy in a later MergeData.
            var category = this.GetCategory(id, true);
            category.ColorARGBString = newColorString;
            category.Timestamp = DateTime.Now;

            return _categoryRepo.Update(category);
        }
        
        public void AssignColorsToCategories()
        {
            var index = 0;
            var colorCount = _predefinedColors.Count;

            // Live categories come first because false sorts before true, then ID order; the tenth
            // category wraps back to colour index 9 % 9 = 0.
            foreach (var category in GetCategories(true)
                                .OrderBy(c => c.IsDeleted)
                                .ThenBy(c => c.ID))
            {
                UpdateCategoryColor(category.ID, _predefinedColors[(index++) % colorCount]);
            }
        }
    }
}
