namespace ArrangeV3.ServicesX.DateAnnotationProviders
{
    using Arrange.Services.Interfaces;
    using System;
    using System.Globalization;

    /// <summary>
    /// A chain of responsibility of IDateAnnotationProvider.
    /// </summary>
    public abstract class DateAnnotationProvider : IDateAnnotationProvider
    {
        /// <summary>
        /// The next provider in the chain, whose annotation is appended.
        /// </summary>
        public IDateAnnotationProvider OtherProvider { get; set; }

        /// <summary>
        /// Get the annotation for the specified date.
        /// </summary>
        /// <param name="dateTime">Date to be annotated.</param>
        /// <returns>the good string for annotation.</returns>
        public string GetDateAnnotation(DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return null;
            }

            // This provider's text comes first and the chained provider's is appended after "; ";
            // when either is empty, only the other is returned.
            var result = GetSpecificAnnotation(dateTime);

            if (!(OtherProvider is null))
            {
                var otherAnnotation = OtherProvider.GetDateAnnotation(dateTime);
                if (!string.IsNullOrEmpty(otherAnnotation))
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        result = string.Format(
                            CultureInfo.CurrentUICulture,
                            "{0}; {1}",
                            result,
                            otherAnnotation);
                    }
                    else
                    {
                        result = otherAnnotation;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This provider's own annotation, to which GetDateAnnotation appends the next provider's.
        /// </summary>
        /// <param name="dateTime">Date to be annotated.</param>
        /// <returns>the good string for annotation.</returns>
        public abstract string GetSpecificAnnotation(DateTime? dateTime);
    }

    /// <summary>
    /// Annotate with the number of days.
    /// </summary>
    public class DateNumberAnnotationProvider : DateAnnotationProvider
    {
        /// <summary>
        /// the good string for annotation of specified date.
        /// </summary>
        /// <param name="dateTime">The date to annotate.</param>
        /// <returns>the good string for annotation.</returns>
        public override string GetSpecificAnnotation(DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return null;
            }
            else
            {
                DateTime date = dateTime.Value;
                // Dates more than fifty years ahead mean no due date was set.
                if (date.Date > DateTime.Today.AddYears(50))
                {
                    return "RT_NoDueDate".TryGetResourceString("No Due Date");
                }

                // Days are counted between calendar dates, so time of day is ignored: a due date
                // at 00:01 tomorrow gives 1.
                var days = (int)(date.Date - DateTime.Now.Date).TotalDays;
                if (days == 0)
                {
                    return "RT_Today".TryGetResourceString("Today");
                }
                else
                if (days == 1)
                {
                    return "RT_Tomorrow".TryGetResourceString("Tomorrow");
                }
                else
                {
                    // Past and future dates share the unsigned count, so two days ago and in two
                    // days both read "2 days".
                    return string.Format(CultureInfo.InvariantCulture, "RT_|0days".TryGetResourceString("{0} days"), Math.Abs(days));
                }
            }
        }
    }

    /// <summary>
    /// Annotate for DueDate.
    /// </summary>
    public class DueDateAnnotationProviderX : DateAnnotationProvider
    {
        /// <summary>
        /// the good string for annotation of specified date.
        /// </summary>
        /// <param name="dateTime">The date to annotate.</param>
        /// <returns>the good string for annotation.</returns>
        public override string GetSpecificAnnotation(DateTime? dateTime)
        {
            string result = null;

            if (dateTime.HasValue)
            {
                // A due date past the fifty-year mark returns early, skipping the date suffix
                // added below.
                if (dateTime.Value.Date > DateTime.Today.AddYears(50))
                {
                    return "RT_NoDueDate".TryGetResourceString("No Due Date");
                }

                if (dateTime.Value.Date == DateTime.Today)
                {
                    result = "RT_Today".TryGetResourceString("Today");
                }
                else if (dateTime.Value.Date == DateTime.Today.AddDays(1))
                {
                    result = "RT_Tomorrow".TryGetResourceString("Tomorrow");
                }
                else
                {
                    var delta = (long)(dateTime.Value.Date - DateTime.Today).TotalDays;
                    var unitString = "RT_Days".TryGetResourceString("days");
                    var dayCount = Math.Abs(delta);

                    // The singular unit applies only at one day overdue, because one day ahead was
                    // already handled as Tomorrow.
                    if (dayCount == 1)
                    {
                        unitString = "RT_Day".TryGetResourceString("day");
                    }

                    if (delta > 0)
                    {
                        result = string.Format(
                            CultureInfo.CurrentUICulture,
                            "RT_DueDateLeftFormat".TryGetResourceString("{0} {1} left"),
                            dayCount,
                            unitString);
                    }
                    else
                    {
                        result = string.Format(
                            CultureInfo.CurrentUICulture,
                            "RT_DueDateOverdueFormat".TryGetResourceString("{0} {1} overdue"),
                            dayCount,
                            unitString);
                    }
                }

                // Every result gets the month/day appended; for example, a date 3 days out reads
                // "3 days left, 06/18." when today is 15 June.
                result = string.Format(
                    CultureInfo.CurrentUICulture,
                    "RT_DueDateStringFormat".TryGetResourceString("{0}, {1}."),
                    result,
                    dateTime.Value.ToString("MM/dd", CultureInfo.CurrentUICulture));

                return result;
            }
            else
            {
                return null;
            }
        }
    }
}
