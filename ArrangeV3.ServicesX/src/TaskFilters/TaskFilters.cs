namespace ArrangeV3.ServicesX.TaskFilters
{
    using Arrange.Services.Interfaces;
    using ArrangeV3.Models.Entities;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A task filter that keeps canceled tasks only when they ended within the date range.
    /// </summary>
    public class TaskCanceledDateFilter : TaskDateRangeFilter, ITaskFilter
    {
        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        /// <param name="startDate">Start date for any purpose.</param>
        /// <param name="endDate">End date for any purpose.</param>
        public TaskCanceledDateFilter(DateTime? startDate, DateTime? endDate)
            : base(startDate, endDate)
        {
        }

        /// <summary>
        /// Execute with a source.
        /// </summary>
        /// <param name="source">The source to be filtered.</param>
        /// <returns>The filtered value.</returns>
        public override IEnumerable<ArrangeTask> Execute(IEnumerable<ArrangeTask> source)
        {
            var result = new List<ArrangeTask>();

            // Assume that StartDate <= EndDate. Change it in parameter or view.
            foreach (var item in source)
            {
                if (item is null)
                {
                    continue;
                }

                // Only canceled tasks are tested against the range; every other status passes
                // through unchanged.
                if (item.StatusId != (int)TaskItemStatus.Cancelled)
                {
                    result.Add(item);
                    continue;
                }

                bool isInRange = true;

                if (item.EndAt.HasValue)
                {
                    if (StartDate.HasValue && item.EndAt.Value.Date < StartDate.Value.Date)
                    {
                        isInRange = false;
                    }

                    // The end date is inclusive by whole days: any EndAt before midnight after
                    // EndDate passes. For EndDate 5 March, an EndAt of 5 March 23:59 is kept and 6
                    // March 00:00 is dropped.
                    if (EndDate.HasValue && isInRange && item.EndAt.Value.Date >= EndDate.Value.Date.AddDays(1))
                    {
                        isInRange = false;
                    }
                }
                else
                {
                    // A canceled task with no end time is always dropped while this filter runs,
                    // even when no range is set.
                    isInRange = false;
                }

                if (isInRange)
                {
                    result.Add(item);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// A task filter that will filter out the ones that do not belong to current category.
    /// </summary>
    public class TaskCategoryFilter : ITaskFilter
    {
        private ICategoryService _categoryService;

        public string Category { get; set; }

        public TaskCategoryFilter(string category, ICategoryService categoryService)
        {
            Category = category;
            _categoryService = ArrangeV3.UtilitiesX.Arguments.IsNotNull(categoryService, nameof(categoryService));
        }

        /// <summary>
        /// Execute the filtering.
        /// </summary>
        /// <param name="source">The source to be filtered.</param>
        /// <returns>The filtered value.</returns>
        public IEnumerable<ArrangeTask> Execute(IEnumerable<ArrangeTask> source)
        {
            if (string.IsNullOrEmpty(Category))
            {
                // An empty category yields null, not the source, so callers must handle a null
                // result.
                return null;
            }

            if (_categoryService.IsAllCategory(Category))
            {
                return source;
            }
            else
            {
                // ToList evaluates now, so later changes to Category do not alter this result.
                return source.Where(t => t.CategoryName.Equals(Category, StringComparison.CurrentCultureIgnoreCase)).ToList();
            }
        }
    }

    public abstract class TaskDateRangeFilter : ITaskFilter
    {
        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public TaskDateRangeFilter(DateTime? startDate, DateTime? endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }

        public abstract IEnumerable<ArrangeTask> Execute(IEnumerable<ArrangeTask> source);
    }


    /// <summary>
    /// A task filter that keeps finished tasks only when they ended within the date range.
    /// </summary>
    public class TaskFinishedDateFilter : TaskDateRangeFilter, ITaskFilter
    {
        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        /// <param name="startDate">Start date for any purpose.</param>
        /// <param name="endDate">End date for any purpose.</param>
        public TaskFinishedDateFilter(DateTime? startDate, DateTime? endDate)
            : base(startDate, endDate)
        {
        }

        /// <summary>
        /// Execute with a source.
        /// </summary>
        /// <param name="source">The source to be filtered.</param>
        /// <returns>The filtered value.</returns>
        public override IEnumerable<ArrangeTask> Execute(IEnumerable<ArrangeTask> source)
        {
            var result = new List<ArrangeTask>();

            // Assume that StartDate <= EndDate. Change it in parameter or view.
            foreach (var item in source)
            {
                if (item is null)
                {
                    continue;
                }

                // Only finished tasks are tested; the date comparison is by day, inclusive at both
                // ends.
                if (item.StatusId != (int)TaskItemStatus.Finished)
                {
                    result.Add(item);
                    continue;
                }

                var isInRange = true;

                if (item.EndAt.HasValue)
                {
                    if (StartDate.HasValue)
                    {
                        if (item.EndAt.Value.Date < StartDate.Value.Date)
                        {
                            isInRange = false;
                        }
                    }

                    if (EndDate.HasValue && isInRange)
                    {
                        if (item.EndAt.Value.Date > EndDate.Value.Date)
                        {
                            isInRange = false;
                        }
                    }
                }
                else
                {
                    // A done task without EndAt is always dropped.
                    isInRange = false;
                }

                if (isInRange)
                {
                    result.Add(item);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// A task filter that keeps only the tasks whose category exists.
    /// </summary>
    public class TaskNonExistCategoryFilter : ITaskFilter
    {
        public List<Category> ExistingCategories { get; } = new List<Category>();

        public void Config(IEnumerable<Category> existingCategories)
        {
            ExistingCategories.Clear();
            ExistingCategories.AddRange(existingCategories);
        }

        /// <summary>
        /// Execute the filtering.
        /// </summary>
        /// <param name="source">The source to be filtered.</param>
        /// <returns>The filtered value.</returns>
        public IEnumerable<ArrangeTask> Execute(IEnumerable<ArrangeTask> source)
        {
            if (ExistingCategories.Count == 0)
            {
                // An empty category list is treated as a missing Config call, so an empty
                // configuration always throws.
                throw new NullReferenceException("No items in existing categories. Is Config() called before filtering?");
            }

            var result = new List<ArrangeTask>();

            foreach (var item in source)
            {
                // Category ID is compared against the task's CategoryName, ignoring case under the
                // current culture.
                if (ExistingCategories.Any(c => c.ID.Equals(item.CategoryName, StringComparison.CurrentCultureIgnoreCase)))
                {
                    result.Add(item);
                }
            }

            // The list is cleared after each run, so Config must be called again before every
            // Execute.
            ExistingCategories.Clear();
            return result;
        }
    }

    /// <summary>
    /// A task filter that keeps the tasks matching the importance and urgency.
    /// </summary>
    public class TaskPriorityFilter : ITaskFilter
    {
        public bool IsImportant { get; set; }

        public bool IsUrgent { get; set; }

        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        /// <param name="isImportant">Importance.</param>
        /// <param name="isUrgent">Urgency.</param>
        public TaskPriorityFilter(bool isImportant, bool isUrgent)
        {
            IsImportant = isImportant;
            IsUrgent = isUrgent;
        }

        /// <summary>
        /// Execute with a source.
        /// </summary>
        /// <param name="source">The source to be filtered.</param>
        /// <returns>The filtered value.</returns>
        public IEnumerable<ArrangeTask> Execute(IEnumerable<ArrangeTask> source)
        {
            foreach (var item in source)
            {
                // Tasks with either flag unset never match, whatever the filter's values.
                if (item.IsImportant.HasValue)
                {
                    if (item.IsImportant.Value == IsImportant)
                    {
                        if (item.IsUrgent.HasValue)
                        {
                            if (item.IsUrgent.Value == IsUrgent)
                            {
                                // Iterator: filtering runs lazily on each enumeration of the
                                // result.
                                yield return item;
                            }
                        }
                    }
                }
            }
        }
    }

}
