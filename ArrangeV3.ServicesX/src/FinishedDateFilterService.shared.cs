/*
 * Builds a fixed list of seven date ranges for filtering finished tasks and tracks which one is
 * selected. The ranges are computed once in the constructor from the current culture's first
 * weekday and today's date, so they stay tied to the day the service was created. The selection
 * lives only in the settings service, as an index into that list, and SavedItem converts between
 * that index and a range item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Arrange.Services.Interfaces;

namespace ArrangeV3.ServicesX
{
	using ArrangeV3.Models.Entities;
	using ArrangeV3.UtilitiesX;
	using System.Globalization;

    public class FinishedDateFilterService : IFinishedDateFilterService
	{
		private IArrangeLocalSettingsService _settingService;
		/// <summary>
		/// Order matters because the saved setting stores a position in this list, so inserting or
		/// reordering entries changes what saved indexes point to.
		/// </summary>
		private IList<DateRangeItem> Items;
		private static int _allFinishedTaskIndex;

		public FinishedDateFilterService( IArrangeLocalSettingsService settingsService )
		{
			_settingService = Arguments.IsNotNull( settingsService, "settingsService");
			// Counts days back from today to the culture's first day of week, e.g. Thursday with
			// Monday first gives daysFromWeekStart = 3.
			var firstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			var daysFromWeekStart = 0;
			var day = DateTime.Today;
			while ( day.DayOfWeek != firstDayOfWeek )
			{
				daysFromWeekStart++;
				day = day.AddDays(-1);
			}
			// Open-ended ranges have a null EndDate. "Last 7 days" starts six days back so that
			// today counts, e.g. today the 10th gives a start of the 4th.
			Items = new List<DateRangeItem>
			{
				new DateRangeItem
				{
					// The start lies after the end, so this range covers no date.
					DisplayText = "RT_DoNotShow".TryGetResourceString("Don't Show"),
					StartDate = DateTime.MaxValue,
					EndDate = DateTime.MinValue
				},
				new DateRangeItem
				{
					DisplayText = "RT_Today".TryGetResourceString("Today"),
					StartDate = DateTime.Today,
					EndDate = DateTime.Today
				},
				new DateRangeItem
				{
					DisplayText = "RT_Yesterday".TryGetResourceString("Yesterday"),
					StartDate = DateTime.Today.AddDays(-1),
					EndDate = DateTime.Today.AddDays(-1)
				},
				new DateRangeItem
				{
					DisplayText = "RT_ThisWeek".TryGetResourceString("This Week"),
					StartDate = DateTime.Today.AddDays(-daysFromWeekStart),
					EndDate = null
				},
				new DateRangeItem
				{
					DisplayText = string.Format(
						CultureInfo.CurrentUICulture,
						"RT_Last|0days".TryGetResourceString("Last {0} days"),
						7),
					StartDate = DateTime.Today.AddDays(-6),
					EndDate = null
				},
				new DateRangeItem
				{
					DisplayText = string.Format(
						CultureInfo.CurrentUICulture,
						"RT_Last|0days".TryGetResourceString("Last {0} days"),
						30),
					StartDate = DateTime.Today.AddDays(-29),
					EndDate = null
				},
				new DateRangeItem
				{
					DisplayText = "RT_All".TryGetResourceString("All"),
					StartDate = DateTime.MinValue.AddDays(1),
					EndDate = DateTime.MaxValue.AddDays(-1)
				}
			};
			// Position of the "All" entry, the last of the seven items, which must stay in step
			// with the list.
			_allFinishedTaskIndex = 6;
		}

		public IEnumerable<DateRangeItem> GetChoices()
		{
			return Items;
		}

		public int SavedIndex
		{
			get
			{
				return _settingService.SavedFinishedDateFilterIndex;
			}
			set
			{
				_settingService.SavedFinishedDateFilterIndex = value;
			}
		}

		public int AllFinishedTaskIndex
		{
			get
			{
				return _allFinishedTaskIndex;
			}
		}

		public DateRangeItem SavedItem 
		{
			get
			{
				// Throws ArgumentOutOfRangeException when the saved index is outside 0 to 6.
				return Items[SavedIndex];
			}
			set
			{
				// Items are matched by display text, and if none matches, the saved index stays
				// unchanged.
				var itemFound = Items.FirstOrDefault(i => i.DisplayText == value.DisplayText);
				if ( itemFound != null )
				{
					SavedIndex = Items.IndexOf(itemFound);
				}
			}
		}
	}
}
