/*
 * Extends the recurrence contract by mapping a resource id to a pattern id through a supplied
 * function.
 */
using Arrange.Services.Interfaces;
using System;

namespace ArrangeV3.Droid.Services.Interfaces
{
    public interface IRecurrenceServiceExt : IRecurrenceService
    {
        int GetRecurrencePatternId(int resId, Func<int, int> toPatternId);
    }
}
