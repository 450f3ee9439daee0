/*
 * Declares the category operations TaskServiceX relies on: listing, adding, deleting, the All and
 * default checks, the current and default choice, and merging a sync snapshot.
 */
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using System.Collections.Generic;

namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// Categories, keyed by name, with the current (local) and default (roaming) choice.
    /// </summary>
    public interface ICategoryService
    {
        IEnumerable<Category> GetCategories(bool includeDeleted = false);
        /// <summary>
        /// TaskServiceX.UpdateTaskToRepo passes null for existingCategories and treats a null
        /// result as a failed add.
        /// </summary>
        Category AddCategory(IEnumerable<Category> existingCategories, string newCategoryName);
        bool DeleteCategory(Category category);
        bool IsAllCategory(string categoryID);
        bool IsDefaultCategory(string categoryID);
        bool SetDefaultCategory(string defaultCategoryID);
        Category GetDefaultCategory();
        Category GetCurrentCategory();
        bool SetCurrentCategory(Category value);
        bool MergeData(ArrangeDataspace3 source);
    }
}
