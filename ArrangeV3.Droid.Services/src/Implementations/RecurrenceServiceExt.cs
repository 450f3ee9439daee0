/*
 * Extends the shared recurrence service for Android. The repository is handed to the base class,
 * and a context holder is kept, taken from the service locator when the constructor receives null.
 * Pattern ids come from a mapping the caller supplies.
 */
using System;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.DBsX.Interfaces;
using RecurrenceService = ArrangeV3.ServicesX.RecurrenceService;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class RecurrenceServiceExt : RecurrenceService, IRecurrenceServiceExt
    {
        private ICurrentContextHolder _contextHolder;


        public RecurrenceServiceExt(ICurrentContextHolder contextHolder, IRecurrenceRepo recurrenceRepo) : base(recurrenceRepo)
        {
            this._contextHolder = contextHolder ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<ICurrentContextHolder>();
        }

        /// <summary>
        /// Just applies toPatternId to resId. The mapping is entirely up to the caller.
        /// </summary>
        public int GetRecurrencePatternId(int resId, Func<int, int> toPatternId)
        {
            // A null toPatternId throws here, since it is invoked without a check.
            return toPatternId.Invoke(resId);
        }
    }
}
