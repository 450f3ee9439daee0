using ArrangeV3.Models.Entities;
using System.Collections.Generic;

namespace Arrange.Services.Interfaces
{
    /// <summary>
    /// The date ranges offered for finished tasks, and the one saved in settings.
    /// </summary>
    public interface IFinishedDateFilterService
    {
        IEnumerable<DateRangeItem> GetChoices();
        int SavedIndex { get; set; }
        DateRangeItem SavedItem { get; set; }
    }
}
