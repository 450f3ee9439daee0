/*
 * Message payload carrying the newly chosen finished-task date range.
 */
using ArrangeV3.Models.Entities;

namespace ArrangeV3.Droid.Messengers
{
    class FinishedTaskFilterChangedEvent
    {
        public DateRangeItem NewFilter { get; set; }
    }
}
