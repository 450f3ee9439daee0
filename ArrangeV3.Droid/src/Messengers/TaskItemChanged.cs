/*
 * Message payloads for the MVVM Light Messenger: MatrixAreaFragment sends CategoryChangedEvent and
 * reloads its list on any of these four, on TaskAddedEvent only when the category fits.
 */
using ArrangeV3.Models.Entities;
using System;

namespace ArrangeV3.Droid.Messengers
{
    public class CategoryChangedEvent
    {
        public String NewCategoryName
        {
            get;
            set;
        }
    }

    public class SyncToOneDriveEvent
    {
        public bool Success { get; set; }
    }

    public class TaskAddedEvent
    {
        public ArrangeTask NewTask { get; set; }
    }

    public class TaskEditEvent
    {
        public ArrangeTask ChangedTask { get; set; }
    }
}
