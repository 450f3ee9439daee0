/*
 * Turns one ArrangeTask entity into display values for a task list row. The constructor copies
 * plain fields and computes ETA and the health-KPI text and colour once, while StatusIcon,
 * DueDateDescription, DueDateTextColor, IsRecurrence and IsAlarmSet ask their services again on
 * every read. Tag strings are cached in a static dictionary shared by all items and keyed by task
 * ID. Each item built with an ID registers with the MvvmLight default messenger, so a
 * TaskEditEvent drops the edited task's entry and the next read of TagString reloads it.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using ArrangeV3.Droid.Messengers;
using ArrangeV3.Droid.Services;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalaSoft.MvvmLight.Messaging;
using Log = Android.Util.Log;

namespace ArrangeV3.Droid.ViewModels
{
    class ArrangeTaskItem : Java.Lang.Object
    {
        private static readonly string TAG = $"X:{nameof(ArrangeTaskItem)}";

        /// <summary>
        /// Lazy so the dictionary is only built on the first TagString lookup; the IsValueCreated
        /// checks avoid creating it just to read or remove.
        /// </summary>
        private static Lazy<IDictionary<string, string>> _tagDict = new Lazy<IDictionary<string, string>>(() => new Dictionary<string, string>());

        private readonly ICurrentContextHolder _contextHolder;

        private readonly IDateAnnotationProvider _dueDateAnnotationProvider;

        private readonly IRecurrenceServiceExt _recurrenceService;

        private readonly IStatusService _statusService;

        private readonly ITaskTagService _tagService;

        private readonly ITaskServiceX _taskService;

        private readonly IAlarmManageService _alarmManageService;

        /// <summary>
        /// A null ID, an uncreated dictionary or a missing key each make this a no-op.
        /// </summary>
        public static void RemoveTagCacheForTask(string taskId)
        {
            if (taskId == null) return;
            if (_tagDict.IsValueCreated && _tagDict.Value.ContainsKey(taskId))
                _tagDict.Value.Remove(taskId);
        }

        public ArrangeTaskItem(ArrangeTask entity,
            IStatusService statusService = null, ICurrentContextHolder contextHolder = null, IDateAnnotationProvider dueDateAnnotationProvider = null,
            IRecurrenceServiceExt recurrenceService = null, ITaskTagService tagService = null, ITaskServiceX taskService = null,
            IAlarmManageService alarmManageService = null)
        {
            // A service not passed in comes from the service locator.
            Arguments.IsNotNull(entity, nameof(entity));

            _statusService = statusService ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<IStatusService>();
            _contextHolder = contextHolder ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<ICurrentContextHolder>();
            // This service is resolved by the registration key "DueDateAnnotationProviderX", not
            // just by type.
            _dueDateAnnotationProvider = dueDateAnnotationProvider ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<IDateAnnotationProvider>("DueDateAnnotationProviderX");
            _recurrenceService = recurrenceService ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<IRecurrenceServiceExt>();
            _tagService = tagService ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<ITaskTagService>();
            _taskService = taskService ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<ITaskServiceX>();
            _alarmManageService = alarmManageService ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<IAlarmManageService>();

            ID = entity.ID;
            Title = entity.Title;

            // An item with no ID keeps default values for everything below and is never registered
            // for TaskEditEvent messages.
            if (string.IsNullOrEmpty(ID))
                return;

            // The category's ID stands in when the entity has no category name.
            CategoryName = entity.CategoryName ?? entity.Category?.ID;
            // The loaded Status entity takes precedence over the raw StatusId value.
            StatusId = entity.Status?.ID ?? entity.StatusId;
            IsImportant = entity.IsImportant ?? false;
            IsUrgent = entity.IsUrgent ?? false;
            DateTime utc;
            // IsRecurrence asks the recurrence service using ID, so it must run after ID and
            // _recurrenceService are assigned.
            if (!IsRecurrence)
            {
                try
                {
                    // A missing ETA stays null, so no due date is shown. The kind is forced to Utc
                    // because DateTimeOffset then gets a zero offset.
                    utc = entity.ETA.GetValueOrDefault();
                    utc = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
                    ETA = entity.ETA.HasValue ? utc : (DateTimeOffset?)null;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    // If building the UTC value throws, ETA falls back to DateTimeOffset.MaxValue
                    // rather than staying null.
                    ETA = DateTimeOffset.MaxValue;
                }
            }
            else
            {
                // A recurring task ignores the entity's ETA and shows its next occurrence, so its
                // ETA is never null.
                utc = _recurrenceService.GetNextOccurrence(ID);
                utc = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
                ETA = utc;
            }
            Progress = entity.Progress ?? 0;

            if (entity.HealthKPI != null)
            {
                if (entity.HealthKPI != null)
                {
                    HealthKPIString = GetHealthKPIString(entity.HealthKPI.Value);
                    HealthKPIForeground = GetHealthKPIColor(entity.HealthKPI.Value);
                }
            }

            // Each item registers itself as recipient; whichever item receives a TaskEditEvent
            // clears that task's entry in the shared cache, and a null ChangedTask or ID is
            // ignored.
            Messenger.Default.Register<TaskEditEvent>(this, p => { RemoveTagCacheForTask(p.ChangedTask?.ID); });
        }

        public string ID { get; set; }

        public string Title { get; set; }

        public string CategoryName { get; set; }

        public int StatusId { get; set; }

        public string HealthKPIString { get; set; }

        public Color HealthKPIForeground { get; set; }

        /// <summary>
        /// Use DateTimeOffset to ensure it has the DateTimeKind of DateTimeKind.Utc.
        /// Especially for the database fetched DateTime value.
        /// </summary>
        public DateTimeOffset? ETA { get; set; }

        /// <summary>
        /// With a zero offset, ETA's DateTime keeps the UTC clock time; a null ETA passes null to
        /// the provider.
        /// </summary>
        public string DueDateDescription => _dueDateAnnotationProvider.GetDateAnnotation(ETA?.DateTime);

        public Drawable StatusIcon
        {
            get
            {
                // The status service returns a drawable name, which is resolved to a resource ID
                // in the app's package before the drawable is loaded.
                var iconKeyName = _statusService.GetStatusIcon(StatusId);
                var resId = _contextHolder.Current.Resources.GetIdentifier(iconKeyName, "drawable",
                    _contextHolder.Current.ApplicationContext.PackageName);

                return ContextCompat.GetDrawable(_contextHolder.Current, resId);
            }
        }

        public bool IsRecurrence => _recurrenceService.IsRecurrence(ID);

        public string TagString
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ID))
                    return null;

                if (_tagDict.IsValueCreated && _tagDict.Value.ContainsKey(ID))
                    return _tagDict.Value[ID];

                // Only the first ten tags are joined with commas, giving for example "work,home".
                // An item with no tags caches an empty string, so the service is not queried again
                // until the entry is removed.
                var tags = _tagService.GetBy(ID, false).Take(10);

                var result = string.Join(",", tags.Select(t => t.Tag));

                _tagDict.Value[ID] = result; // store it anyway.

                return result;
            }
        }

        public bool IsImportant { get; set; }

        public bool IsUrgent { get; set; }

        public Color DueDateTextColor
        {
            get
            {
                string defaultArgb = "#FF000000";
                // No ID or no ETA gives the default colour, and Finished or Cancelled tasks get
                // the fixed processed colour whatever the date. Otherwise the task service picks a
                // colour from the ETA, with the default used when it returns null.
                if (string.IsNullOrWhiteSpace(ID) || ETA == null || !ETA.HasValue) return Color.ParseColor(defaultArgb);

                string processedArgb = "#FF888888";
                var status = (TaskItemStatus)StatusId;
                if (status == TaskItemStatus.Finished || status == TaskItemStatus.Cancelled) return Color.ParseColor(processedArgb);

                return Color.ParseColor(_taskService.GetTaskOverdueColorArgbString(ETA.Value) ?? defaultArgb);
            }
        }

        public int Progress { get; set; }

        public bool IsAlarmSet
        {
            get
            {
                var result = false;
                if (string.IsNullOrEmpty(ID))
                {
                    result = false;
                }

                // The alarm service's answer for this ID is the result, and it is logged on every
                // read.
                result = _alarmManageService.IsAlarmExist(ID);

                Log.Debug(TAG, $"Is Alarm Set for {ID}: {result} ");
                return result;
            }
        }

        /// <summary>
        /// Maps a health-KPI marker value to a localized label; values outside the listed markers
        /// return null.
        /// </summary>
        private string GetHealthKPIString(int id)
        {
            var resId = -1;
            switch (id)
            {
                case (int)TaskHealthKPIMarkerName.Green:
                    resId = Resource.String.health_kpi_happy;
                    break;
                case (int)TaskHealthKPIMarkerName.Blue:
                    resId = Resource.String.health_kpi_okay;
                    break;
                case (int)TaskHealthKPIMarkerName.Yellow:
                    resId = Resource.String.health_kpi_monotone;
                    break;
                case (int)TaskHealthKPIMarkerName.Orange:
                    resId = Resource.String.health_kpi_meditation;
                    break;
                case (int)TaskHealthKPIMarkerName.Red:
                    resId = Resource.String.health_kpi_hardout;
                    break;
                default:
                    break;
            }

            return resId == -1 ? null : _contextHolder.Current.GetString(resId);
        }

        /// <summary>
        /// Uses the same marker cases as GetHealthKPIString and returns a fixed colour per marker,
        /// or Color.Black for any other value.
        /// </summary>
        private Color GetHealthKPIColor(int id)
        {
            switch (id)
            {
                case (int)TaskHealthKPIMarkerName.Green:
                    return Color.ParseColor("#FF69d058");
                case (int)TaskHealthKPIMarkerName.Blue:
                    return Color.ParseColor("#FF509bdb");
                case (int)TaskHealthKPIMarkerName.Yellow:
                    return Color.ParseColor("#FFdba250");
                case (int)TaskHealthKPIMarkerName.Orange:
                    return Color.ParseColor("#FFc341a9");
                case (int)TaskHealthKPIMarkerName.Red:
                    return Color.ParseColor("#FFdb5a5a");
                default: break;
            }

            return Color.Black;
        }
    }
}
