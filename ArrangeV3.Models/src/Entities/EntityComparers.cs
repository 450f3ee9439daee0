using System;
using System.Collections.Generic;

namespace ArrangeV3.Models.Entities
{
    /// <summary>
    /// Categories are the same when their names match, whatever the case.
    /// </summary>
    public class CategoryComparer : IEqualityComparer<Category>
    {
        public static readonly Lazy<CategoryComparer> Instance = new Lazy<CategoryComparer>(() => new CategoryComparer());

        public bool Equals(Category x, Category y)
        {
            return ReferenceEquals(x, y) || (x != null && y != null && string.Equals(x.ID, y.ID, StringComparison.OrdinalIgnoreCase));
        }

        public int GetHashCode(Category obj)
        {
            return obj?.ID == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.ID);
        }
    }

    /// <summary>
    /// Recurrences are the same when their IDs match.
    /// </summary>
    public class RecurrenceComparer : IEqualityComparer<Recurrence>
    {
        public static readonly Lazy<RecurrenceComparer> Instance = new Lazy<RecurrenceComparer>(() => new RecurrenceComparer());

        public bool Equals(Recurrence x, Recurrence y)
        {
            return ReferenceEquals(x, y) || (x != null && y != null && string.Equals(x.ID, y.ID, StringComparison.Ordinal));
        }

        public int GetHashCode(Recurrence obj)
        {
            return obj?.ID == null ? 0 : obj.ID.GetHashCode();
        }
    }

    /// <summary>
    /// Tags are the same when both the task and the tag text match, as the table's key.
    /// </summary>
    public class TaskTagComparer : IEqualityComparer<TaskTag>
    {
        public static readonly TaskTagComparer Instance = new TaskTagComparer();

        public bool Equals(TaskTag x, TaskTag y)
        {
            return ReferenceEquals(x, y) || (x != null && y != null
                && string.Equals(x.TaskId, y.TaskId, StringComparison.Ordinal)
                && string.Equals(x.Tag, y.Tag, StringComparison.Ordinal));
        }

        public int GetHashCode(TaskTag obj)
        {
            return obj == null ? 0 : ((obj.TaskId ?? string.Empty) + "\n" + (obj.Tag ?? string.Empty)).GetHashCode();
        }
    }
}
