/*
 * Declares recurrence storage and date math: adding or updating, disabling, lookups by task, the
 * next occurrence, and merging a snapshot.
 */
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using System;
using System.Collections.Generic;

namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// At most one recurrence per task.
    /// </summary>
    public interface IRecurrenceService
    {
        Recurrence AddOrUpdate(Recurrence spec);
        bool DeleteAll();
        Recurrence DisableRecurrence(string recurrenceId);
        DateTime GetNextOccurrence(string taskId);
        /// <summary>
        /// DuplicateRecurrenceTask calls this twice, first from today and then from the day after
        /// the first result, to step one occurrence on.
        /// </summary>
        DateTime GetNextOccurrence(DateTime startDate, DateTime today, RecurrencePattern pattern);
        IEnumerable<Recurrence> GetRecurrence();
        Recurrence GetRecurrence(string taskId);
        bool IsRecurrence(string taskId);
        bool MergeData(ArrangeDataspace3 source, List<string> allTaskIds);
    }
}
