using ArrangeV3.Models.Entities;
using ArrangeV3.ServicesX;
using ArrangeV3.ServicesX.DateAnnotationProviders;
using ArrangeV3.ServicesX.TaskFilters;
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Arrange.Tests.Services
{
    /// <summary>
    /// The finished-date choices, the due-date annotations and the task filters.
    /// </summary>
    public class FilterTests
    {
        [Fact]
        public void FinishedDateFilter_offers_seven_ranges_and_saves_the_chosen_index()
        {
            var settings = new FakeSettings();
            var service = new FinishedDateFilterService(settings);
            var choices = service.GetChoices().ToList();
            var today = DateTime.Today;

            Assert.Equal(new[] { "Don't Show", "Today", "Yesterday", "This Week", "Last 7 days", "Last 30 days", "All" }, choices.Select(c => c.DisplayText));
            Assert.Equal((DateTime.MaxValue, DateTime.MinValue), (choices[0].StartDate.Value, choices[0].EndDate.Value));
            Assert.Equal((today, today), (choices[1].StartDate.Value, choices[1].EndDate.Value));
            Assert.Equal(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek, choices[3].StartDate.Value.DayOfWeek);
            Assert.InRange(choices[3].StartDate.Value, today.AddDays(-6), today);
            Assert.Equal((today.AddDays(-6), (DateTime?)null), (choices[4].StartDate.Value, choices[4].EndDate));
            Assert.Equal(6, service.AllFinishedTaskIndex);
            Assert.Equal("All", choices[service.AllFinishedTaskIndex].DisplayText);

            service.SavedItem = new DateRangeItem { DisplayText = "Yesterday" };
            Assert.Equal(2, settings.SavedFinishedDateFilterIndex);
            service.SavedItem = new DateRangeItem { DisplayText = "Unknown" };
            Assert.Equal(2, service.SavedIndex);
            settings.SavedFinishedDateFilterIndex = 5;
            Assert.Same(choices[5], service.SavedItem);
        }

        [Fact]
        public void DueDate_annotations_tell_the_days_left_or_overdue()
        {
            var today = DateTime.Today;
            string Suffix(DateTime d) => d.ToString("MM/dd", CultureInfo.CurrentUICulture);
            var due = new DueDateAnnotationProviderX();

            Assert.Null(due.GetDateAnnotation(null));
            Assert.Equal($"Today, {Suffix(today)}.", due.GetDateAnnotation(today.AddHours(20)));
            Assert.Equal($"Tomorrow, {Suffix(today.AddDays(1))}.", due.GetDateAnnotation(today.AddDays(1)));
            Assert.Equal($"3 days left, {Suffix(today.AddDays(3))}.", due.GetDateAnnotation(today.AddDays(3)));
            Assert.Equal($"1 day overdue, {Suffix(today.AddDays(-1))}.", due.GetDateAnnotation(today.AddDays(-1)));
            Assert.Equal($"4 days overdue, {Suffix(today.AddDays(-4))}.", due.GetDateAnnotation(today.AddDays(-4)));
            Assert.Equal("No Due Date", due.GetDateAnnotation(today.AddYears(51)));

            // Chained providers join their texts with "; ".
            due.OtherProvider = new DateNumberAnnotationProvider();
            Assert.Equal($"2 days left, {Suffix(today.AddDays(2))}.; 2 days", due.GetDateAnnotation(today.AddDays(2)));
            Assert.Equal("2 days", new DateNumberAnnotationProvider().GetDateAnnotation(today.AddDays(-2)));
            Assert.Equal("Tomorrow", new DateNumberAnnotationProvider().GetDateAnnotation(today.AddDays(1)));
        }

        static ArrangeTask T(string id, string category = "Work", TaskItemStatus status = TaskItemStatus.New, DateTime? endAt = null, bool? important = true, bool? urgent = true)
            => new ArrangeTask { ID = id, CategoryName = category, StatusId = (int)status, EndAt = endAt, IsImportant = important, IsUrgent = urgent };

        static string[] Ids(System.Collections.Generic.IEnumerable<ArrangeTask> tasks) => tasks.Select(t => t.ID).ToArray();

        [Fact]
        public void Task_filters_keep_by_priority_category_end_date_and_existing_category()
        {
            var day = new DateTime(2024, 3, 5);
            var tasks = new[]
            {
                T("open"), T("life", "Life", important: false), T("nullflag", urgent: null),
                T("doneIn", status: TaskItemStatus.Finished, endAt: day.AddHours(23)), T("doneOut", status: TaskItemStatus.Finished, endAt: day.AddDays(1)),
                T("doneNoEnd", status: TaskItemStatus.Finished), T("cancelIn", status: TaskItemStatus.Cancelled, endAt: day.AddHours(23).AddMinutes(59)),
                T("cancelOut", status: TaskItemStatus.Cancelled, endAt: day.AddDays(1)), T("cancelEarly", status: TaskItemStatus.Cancelled, endAt: day.AddDays(-1)),
                null
            };
            var known = tasks.Where(t => t != null).ToList();

            Assert.Equal(new[] { "open", "doneIn", "doneOut", "doneNoEnd", "cancelIn", "cancelOut", "cancelEarly" }, Ids(new TaskPriorityFilter(true, true).Execute(known)));
            Assert.Equal(new[] { "life" }, Ids(new TaskPriorityFilter(false, true).Execute(known)));

            Assert.Equal(new[] { "open", "life", "nullflag", "doneIn", "cancelIn", "cancelOut", "cancelEarly" }, Ids(new TaskFinishedDateFilter(day, day).Execute(tasks)));
            Assert.Equal(new[] { "open", "life", "nullflag", "doneIn", "doneOut", "doneNoEnd", "cancelIn" }, Ids(new TaskCanceledDateFilter(day, day).Execute(tasks)));

            using var s = new ServiceSet();
            Assert.Equal(known.Count, new TaskCategoryFilter("All", s.Categories).Execute(known).Count());
            Assert.Equal(new[] { "life" }, Ids(new TaskCategoryFilter("life", s.Categories).Execute(known)));
            Assert.Null(new TaskCategoryFilter("", s.Categories).Execute(known));

            var exists = new TaskNonExistCategoryFilter();
            Assert.Throws<NullReferenceException>(() => exists.Execute(known));
            exists.Config(new[] { new Category { ID = "life" } });
            Assert.Equal(new[] { "life" }, Ids(exists.Execute(known)));
            Assert.Throws<NullReferenceException>(() => exists.Execute(known));   // Config is needed before every run
        }
    }
}
