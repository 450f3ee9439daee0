/*
 * Keeps one recurrence record per task in the recurrence repository and works out when a recurring
 * task next falls due. AddOrUpdate writes by task ID. DisableRecurrence turns a record off by
 * setting its pattern to None instead of deleting it, and IsRecurrence and GetNextOccurrence treat
 * a None pattern like no record. The date overload of GetNextOccurrence does the calendar
 * arithmetic for each pattern. MergeData folds incoming recurrence contracts into local storage:
 * it inserts unknown ones and overwrites known ones when the incoming timestamp is newer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArrangeV3.ServicesX
{
	using Arrange.Services.Interfaces;
	using ArrangeV3.DBsX.Interfaces;
	using ArrangeV3.Models.Entities;
	using ArrangeV3.Models.DataContracts.V3;
	using ArrangeV3.UtilitiesX;

	public class RecurrenceService : IRecurrenceService
    {
        private readonly IRecurrenceRepo _repo;

        public RecurrenceService(IRecurrenceRepo recurrenceRepo)
        {
            _repo = Arguments.IsNotNull(recurrenceRepo, nameof(recurrenceRepo));
        }

        public Recurrence AddOrUpdate(Recurrence spec)
        {
            Arguments.IsNotNull(spec, nameof(spec));
            var taskId = Arguments.IsNotNullOrEmpty(spec?.TaskID, nameof(spec.TaskID));
            var localRecurrence = _repo.GetByTaskId(taskId);

            // The ID and the timestamp are filled in only when missing.
            spec.ID = spec.ID ?? Guid.NewGuid().ToString();
            if (spec.Timestamp==default(DateTime)) spec.Timestamp= DateTime.Now;

            if (localRecurrence==null)
            {
                _repo.Insert(spec);
            }
            else
            {
                // Reuses the stored row's ID, overriding any ID on spec, so this write updates the
                // task's existing row instead of adding another.
                spec.ID = localRecurrence.ID;
                _repo.Update(spec);
            }
            return spec;
        }

        public bool DeleteAll()
        {
            return _repo.DeleteAll();
        }

        public Recurrence DisableRecurrence(string recurrenceId)
        {
            Arguments.IsNotNullOrEmpty(recurrenceId, nameof(recurrenceId));
            var recurrence = _repo.Select(recurrenceId);
            if (recurrence == null) return null;
            recurrence.Pattern = (Int32)RecurrencePattern.None;
            recurrence.Timestamp = DateTime.Now;
            _repo.Update(recurrence);
            return recurrence;
        }

        public DateTime GetNextOccurrence(string taskId)
        {
            var recurrence = GetRecurrence(taskId);

            if (recurrence == null || recurrence.Pattern == (Int32)RecurrencePattern.None) return default(DateTime);

            // SpecifyKind only relabels the kind, so the clock values are kept without any time
            // zone conversion.
            var localToday = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
            localToday = DateTime.SpecifyKind(localToday, DateTimeKind.Local); //Change to device timezone

            var localInEffect = recurrence.InEffect.Date;
            localInEffect = DateTime.SpecifyKind(localInEffect, DateTimeKind.Local);

            return GetNextOccurrence(localInEffect, localToday, (RecurrencePattern)recurrence.Pattern);
        }

        public DateTime GetNextOccurrence(DateTime startDate, DateTime today, RecurrencePattern pattern)
        {
            // A start of today or later is returned as it is, with its time of day.
            if (startDate.Date >= today) return startDate;

            Int32 distanceFromToday;
            DateTime candidate;
            switch (pattern)
            {
                case RecurrencePattern.Daily:
                    return today.Date;
                case RecurrencePattern.Weekly:
                    // Example: start Monday (1) and today Thursday (4) give 1 - 4 = -3, plus 7
                    // makes 4, so next Monday. The same weekday gives today.
                    distanceFromToday = (int)startDate.DayOfWeek - (int)today.DayOfWeek;
                    if (distanceFromToday < 0) distanceFromToday = 7 + distanceFromToday;
                    return today.Date.AddDays(distanceFromToday);
                case RecurrencePattern.Monthly:
                    var day = startDate.Day;
                    while (true)
                    {
                        try
                        {
                            candidate = new DateTime(today.Year, today.Month, day);
                            break;
                        }catch(ArgumentOutOfRangeException)
                        {
                            day -= 1;
                        }
                    }
                    while(candidate.Date<today.Date) candidate = candidate.AddMonths(1);
                    return candidate;
                case RecurrencePattern.Weekdays:
                    // Saturday and Sunday move to the following Monday.
                    if (today.DayOfWeek == DayOfWeek.Saturday)
                    {
                        return today.Date.AddDays(2);
                    }
                    else if (today.DayOfWeek == DayOfWeek.Sunday)
                    {
                        return today.Date.AddDays(1);
                    }
                    else
                    {
                        return today.Date;
                    }
                case RecurrencePattern.Weekends:
                    if (today.DayOfWeek == DayOfWeek.Sunday || today.DayOfWeek == DayOfWeek.Saturday)
                    {
                        return today.Date;
                    }
                    else
                    {
                        // Example: Wednesday (3) gives 6 - 3 = 3 days, which is the coming
                        // Saturday.
                        var daysToSaturday = 6 - (int)today.DayOfWeek;
                        return today.Date.AddDays(daysToSaturday);
                    }
                case RecurrencePattern.Yearly:
                    // Adds whole years to the start date until it reaches today, keeping its time
                    // of day.
                    candidate = startDate;
                    while (candidate < today.Date) candidate = candidate.AddYears(1);
                    return candidate;
                // Uses the system clock rather than the today argument.
                default: return DateTime.Today;
            }
        }

        public IEnumerable<Recurrence> GetRecurrence()
        {
            return _repo.Select();
        }

        public Recurrence GetRecurrence(string taskId)
        {
            Arguments.IsNotNullOrEmpty(taskId, nameof(taskId));
            return _repo.GetByTaskId(taskId);
        }

        public bool IsRecurrence(string taskId)
        {
            // Null or empty IDs return false here instead of reaching the argument check in
            // GetRecurrence.
            if (string.IsNullOrEmpty(taskId)) return false;
            var recurrence = GetRecurrence(taskId);
            return (recurrence != null && recurrence.Pattern != (Int32)RecurrencePattern.None);
        }

        public bool IsWorthUpdate(Recurrence spec)
        {
            if (spec == null) return false;
            var pattern = (RecurrencePattern)spec.Pattern;
            // A spec without an ID is always worth writing. A stored spec is worth writing only
            // when it is being disabled or differs in InEffect, Pattern or TaskID, since Timestamp
            // is not compared.
            if (string.IsNullOrEmpty(spec.ID)) return true;
            var localRecurrence = _repo.Select(spec.ID);
            if (localRecurrence == null)
            {
                return (pattern == RecurrencePattern.None) ? false : true;
            }
            return (pattern == RecurrencePattern.None) ? true : !IsSameValue(localRecurrence, spec);
        }

        public bool MergeData(ArrangeDataspace3 source, List<string> allTaskIds)
        {
            var result = true;
            if (source.RecurrenceItems == null || source.RecurrenceItems.Count == 0) return result;
            var sourceRecurrences = source.RecurrenceItems.Select(d => d.ToEntity());
            var localRecurrences = GetRecurrence().ToList();
            // New items are those not already local according to the comparer, with duplicates
            // removed and only known task IDs kept, ignoring case.
            var newItems = sourceRecurrences.Except(localRecurrences, RecurrenceComparer.Instance.Value)
                .Distinct(RecurrenceComparer.Instance.Value)
                .Where(item => allTaskIds.Contains(item.TaskID, StringComparer.OrdinalIgnoreCase)).ToList();

            // Because && short-circuits, once any step returns false the later updates are skipped
            // and false is returned.
            result = result && _repo.Insert(newItems, false);
            var intersectItems = sourceRecurrences.Intersect(localRecurrences, RecurrenceComparer.Instance.Value).ToList();

            foreach (var candidate in intersectItems)
            {
                // First throws InvalidOperationException if no local record has the candidate's
                // exact ID.
                var local = localRecurrences.First(u => u.ID.Equals(candidate.ID));
                if (candidate.Timestamp > local.Timestamp)
                {
                    result = result && _repo.Update(candidate);
                }
            }
            return result;
        }

        private bool IsSameValue(Recurrence local, Recurrence spec)
        {
            return local.InEffect == spec.InEffect && local.Pattern == spec.Pattern && local.TaskID == spec.TaskID;
        }
    }
}
