/*
 * Checks, on a freshly installed app, that the finished-date filter's "This Week" choice begins on
 * the current culture's first day of the week. It also checks that the due-date annotation
 * provider names today, tomorrow and overdue days with a month/day suffix, and that it reports a
 * new task as having no due date.
 */
using Arrange.Services.Interfaces;
using Arrange.Tests.App;
using ArrangeV3.ServicesX.DateAnnotationProviders;
using CommonServiceLocator;
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace Arrange.Tests.Services
{
    /// <summary>
    /// The finished-date choices and the due-date annotations as DroidServiceLocator registers
    /// them.
    /// </summary>
    [Collection("Device")]
    public class FilterTests
    {
        private readonly DeviceFixture _device;

        public FilterTests(DeviceFixture device)
        {
            _device = device;
        }

        /// <summary>
        /// Resolves from ServiceLocator.Current on every call, so nothing is cached between tests.
        /// </summary>
        private static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

        [Fact]
        public void FinishedDateFilterThisWeekStartsOnTheFirstDayOfTheWeek()
        {
            _device.FreshInstall();

            var start = Get<IFinishedDateFilterService>().GetChoices().Single(c => c.DisplayText == "This Week").StartDate.Value;

            Assert.Equal(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek, start.DayOfWeek);
            // A week start is at most six days back. With Sunday as the first day and today a
            // Wednesday, the start is three days ago.
            Assert.InRange(start, DateTime.Today.AddDays(-6), DateTime.Today);
        }

        [Fact]
        public void DueDateAnnotationsTellTheDaysLeftOrOverdue()
        {
            _device.FreshInstall();
            var due = ServiceLocator.Current.GetInstance<IDateAnnotationProvider>(nameof(DueDateAnnotationProviderX));
            var today = DateTime.Today;
            string Suffix(DateTime d) => d.ToString("MM/dd", CultureInfo.CurrentUICulture);

            // Twenty hours into today is still today's date, so the annotation depends on the day
            // and not on the time.
            Assert.Equal($"Today, {Suffix(today)}.", due.GetDateAnnotation(today.AddHours(20)));
            Assert.Equal($"Tomorrow, {Suffix(today.AddDays(1))}.", due.GetDateAnnotation(today.AddDays(1)));
            Assert.Equal($"1 day overdue, {Suffix(today.AddDays(-1))}.", due.GetDateAnnotation(today.AddDays(-1)));
            Assert.Equal($"4 days overdue, {Suffix(today.AddDays(-4))}.", due.GetDateAnnotation(today.AddDays(-4)));
            Assert.Equal("No Due Date", due.GetDateAnnotation(Get<ITaskServiceX>().CreateNewTask().ETA));
        }
    }
}
