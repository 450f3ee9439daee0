using System;

namespace Arrange.Services.Interfaces
{
    public interface IDateAnnotationProvider
    {
        /// <summary>
        /// A short text about the date, or null for no date.
        /// </summary>
        string GetDateAnnotation(DateTime? dateTime);
    }
}
