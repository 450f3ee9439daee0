/*
 * Base class for named filters that decide whether an ArrangeTask passes. A filter needs a
 * non-empty id and display text, and may have a status scope. IsSatisfied first rejects tasks
 * whose status falls outside that scope, then hands the decision to the subclass's
 * IsSatisfiedByCondition. Ordering, equality and hashing go by Id alone, so two filters with the
 * same Id are treated as equal.
 */
using System;

namespace ArrangeV3.Models.Entities.TaskFilters
{
    public abstract class TaskFilterItem : IComparable<TaskFilterItem>
    {
        /// <summary>
        /// Id values for the built-in filters.
        /// </summary>
        public static class IDs
        {
            public const string All = "All";
            public const string DueToday = "DueToday";
            public const string DueTomorrow = "DueTomorrow";
            public const string Actionable = "Actionable";
            public const string Blocked = "Blocked";
            public const string Passdue = "Passdue";
        }

        public string Id { get; set; }
        public string DisplayText { get; set; }

        protected TaskItemStatus? StatusScope { get; private set; }

        public TaskFilterItem(string id, string displayText, TaskItemStatus? statusScope = null)
        {
            if(string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            if (string.IsNullOrEmpty(displayText))
            {
                throw new ArgumentNullException("displayText");
            }

            this.Id = id;
            this.DisplayText = displayText;
            this.StatusScope = statusScope;
        }

        public bool IsSatisfied(ArrangeTask compareTarget)
        {
            if (this.StatusScope.HasValue)
            {
                // A task is kept only if every bit of its StatusId is also set in the scope; for
                // example, StatusId 2 with scope 3 gives 2 & 3 = 2 and is kept, while StatusId 4
                // gives 0 and is rejected.
                if (this.StatusScope.HasValue
                    && (compareTarget.StatusId & (int)this.StatusScope.Value) != compareTarget.StatusId)
                    return false;
            }

            return IsSatisfiedByCondition(compareTarget);
        }

        protected abstract bool IsSatisfiedByCondition(ArrangeTask compareTarget);

        public int CompareTo(TaskFilterItem other)
        {
            // A null Id sorts first and a null other.Id sorts last; other itself must not be null.
            if (this.Id == null)
                return int.MinValue;

            if (other.Id == null)
                return int.MaxValue;

            return string.Compare(this.Id, other.Id, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            var item = obj as TaskFilterItem;
            // Null, a non-filter, or a filter with a null Id is never equal.
            if (item?.Id == null)
                return false;

            if (this.Id == null)
                return false;

            return item.Id.Equals(this.Id);
        }

        public override int GetHashCode()
        {
            if (this.Id != null)
                return this.Id.GetHashCode();

            // Without an Id, the hash falls back to the object's default hash.
            return base.GetHashCode();
        }

    }
}
