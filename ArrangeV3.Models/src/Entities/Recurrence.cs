/*
 * A recurrence row that links a task by TaskID to a repeat pattern counted from the InEffect date.
 */
using SQLite;
using System;

namespace ArrangeV3.Models.Entities
{
    public class Recurrence
    {
        [PrimaryKey]
        public string ID { get; set; }
        public string TaskID { get; set; }
        public DateTime InEffect { get; set; }
        /// <summary>
        /// A <see cref="RecurrencePattern"/> value.
        /// </summary>
        public int Pattern { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
