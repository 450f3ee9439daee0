/*
 * Small value types: a sync progress report whose number and stage text are set together, a
 * labelled date range with optional bounds, and the five health marker levels.
 */
using System;

namespace ArrangeV3.Models.Entities
{
    public class SyncProgress
    {
        public int Progress { get; private set; }
        public string Stage { get; private set; }

        /// <summary>
        /// The setters are private, so this is the only way to change Progress and Stage.
        /// </summary>
        public void SetProgress(int progress, string stage)
        {
            Progress = progress;
            Stage = stage;
        }
    }

    public class DateRangeItem
    {
        public string DisplayText { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    /// <summary>
    /// The health markers stored in ArrangeTask.HealthKPI, 1 to 5 as the DBDict levels.
    /// </summary>
    public enum TaskHealthKPIMarkerName
    {
        Green = 1,
        Blue = 2,
        Yellow = 3,
        Orange = 4,
        Red = 5
    }
}
