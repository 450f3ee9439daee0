/*
 * Keeps task alarms as a list of JSON strings in the settings and schedules each one through the
 * message service. Each change reads the whole list, edits it, schedules, and writes the whole
 * list back, all under one lock so that concurrent calls don't overwrite each other's edits. An
 * alarm is matched to its task by ID, ignoring case. Its Android alarm ID, the request code of its
 * pending intent, stays distinct because a new one is always one more than the largest in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.DataContracts;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using Newtonsoft.Json;

namespace ArrangeV3.Droid.Services.Implementations
{
    /// <summary>
    /// Task alarms: each is stored in the settings as a JSON ScheduledToastDataContract whose Id is
    /// the task's alarm ID, and scheduled through the message service to the listener type with
    /// the task's ID in the TASK_ID extra.
    /// </summary>
    public class AlarmManageService : IAlarmManageService
    {
        public const string TaskIdExtra = "TASK_ID";

        private readonly IArrangeSettingsServiceExt _settingsService;
        private readonly IMessageService _messageService;
        /// <summary>
        /// Guards the read-edit-write of the stored list; GetAlarmDeliver and IsAlarmExist read
        /// without it.
        /// </summary>
        private readonly object _locker = new object();

        public AlarmManageService(IArrangeSettingsServiceExt settingsService, IMessageService messageService)
        {
            _settingsService = settingsService.IsNotNull(nameof(settingsService));
            _messageService = messageService.IsNotNull(nameof(messageService));
        }

        #region [IAlarmManageService]
        public void RefreshAlarms(Context context, Type listenerType)
        {
            lock (_locker)
            {
                // Alarms that are due already are dropped; the others are scheduled again.
                var alarms = ReadAlarms().Where(a => ScheduleAlarm(context, a, listenerType)).ToList();
                // Writing the filtered list is what drops the alarms that ScheduleAToast refused
                // from the settings; ToList makes every alarm get scheduled before this write.
                WriteAlarms(alarms);
            }
        }

        public bool IsAlarmExist(string taskId)
        {
            return GetAlarmDeliver(taskId).HasValue;
        }

        public DateTime? GetAlarmDeliver(string taskId)
        {
            var alarm = FindAlarm(ReadAlarms(), taskId);
            // An alarm whose time has passed counts as absent even while it is still stored, so
            // IsAlarmExist gives false for it.
            if (alarm == null || alarm.DeliverTime <= DateTimeOffset.Now)
            {
                return null;
            }
            return alarm.DeliverTime.LocalDateTime;
        }

        public AlarmCheckerResult CanAddOrUpdateAlarm(Context context, ArrangeTask task, DateTime alarmDateTime, Type listenerType)
        {
            // Only the time is compared: at 10:00, an alarm at 09:59 gives NeedsFutureTime and one
            // at 10:01 gives Success.
            return alarmDateTime > DateTime.Now ? AlarmCheckerResult.Success : AlarmCheckerResult.NeedsFutureTime;
        }

        public void AddOrUpdateAlarm(Context context, ArrangeTask task, DateTime alarmDateTime, Type listenerType)
        {
            lock (_locker)
            {
                var alarms = ReadAlarms();
                var alarm = FindAlarm(alarms, task.ID);
                if (alarm == null)
                {
                    alarm = new ScheduledToastDataContract
                    {
                        Id = GetAlarmId(task.ID),
                        AndroidAlarmId = NextAndroidAlarmId(alarms)
                    };
                    alarms.Add(alarm);
                }
                alarm.Content = task.Title;
                alarm.DeliverTime = alarmDateTime;

                // The list is saved only when scheduling succeeds, so a refused new alarm is never
                // stored and a refused update leaves the stored values as they were.
                if (ScheduleAlarm(context, alarm, listenerType))
                {
                    WriteAlarms(alarms);
                }
            }
        }

        public void DeleteAlarm(Context context, ArrangeTask task, Type listenerType)
        {
            lock (_locker)
            {
                var alarms = ReadAlarms();
                var alarm = FindAlarm(alarms, task.ID);
                if (alarm == null)
                {
                    return;
                }

                var alarmManager = context.GetSystemService(Context.AlarmService) as AlarmManager;
                // Android finds the pending intent to cancel by its request code and intent
                // target, so it is rebuilt from the alarm's Android ID and the listener type.
                alarmManager.Cancel(PendingIntent.GetBroadcast(context, alarm.AndroidAlarmId, new Intent(context, listenerType), PendingIntentFlags.UpdateCurrent));
                alarms.Remove(alarm);
                WriteAlarms(alarms);
            }
        }
        #endregion

        #region [Private Methods]
        /// <summary>
        /// The same ID as TaskServiceX gives a task's alarm: the task's own ID.
        /// </summary>
        private static string GetAlarmId(string taskId)
        {
            return taskId;
        }

        private static ScheduledToastDataContract FindAlarm(IEnumerable<ScheduledToastDataContract> alarms, string taskId)
        {
            if (string.IsNullOrEmpty(taskId))
            {
                return null;
            }
            var alarmId = GetAlarmId(taskId);
            // Case-insensitive, so a stored ID that differs from the task ID only in letter case
            // still matches.
            return alarms.FirstOrDefault(a => string.Equals(a.Id, alarmId, StringComparison.OrdinalIgnoreCase));
        }

        private bool ScheduleAlarm(Context context, ScheduledToastDataContract alarm, Type listenerType)
        {
            var extras = new Dictionary<string, string> { { TaskIdExtra, alarm.Id } };
            return _messageService.ScheduleAToast(context, alarm.AndroidAlarmId, extras, alarm.DeliverTime.LocalDateTime, listenerType);
        }

        /// <summary>
        /// Alarms that came with a sync have no Android alarm ID yet; they get the next free one.
        /// </summary>
        private List<ScheduledToastDataContract> ReadAlarms()
        {
            var alarms = (_settingsService.Alarms ?? new List<string>())
                .Select(a => JsonConvert.DeserializeObject<ScheduledToastDataContract>(a))
                .ToList();
            // Each ID is set before the next NextAndroidAlarmId call reads the list, so unset
            // alarms get different IDs; for example, 3, MinValue, MinValue become 3, 4, 5. They
            // are saved only if the caller writes the list back.
            foreach (var alarm in alarms.Where(a => a.AndroidAlarmId == int.MinValue))
            {
                alarm.AndroidAlarmId = NextAndroidAlarmId(alarms);
            }
            return alarms;
        }

        private static int NextAndroidAlarmId(IEnumerable<ScheduledToastDataContract> alarms)
        {
            // Negative IDs, including the int.MinValue marker, count as 0, and an empty list gives
            // 1.
            return alarms.Select(a => Math.Max(a.AndroidAlarmId, 0)).DefaultIfEmpty(0).Max() + 1;
        }

        private void WriteAlarms(IEnumerable<ScheduledToastDataContract> alarms)
        {
            // Replaces the whole stored collection, so any alarm missing from the given list is
            // gone from the settings.
            _settingsService.Alarms = alarms.Select(a => JsonConvert.SerializeObject(a)).ToList();
        }
        #endregion
    }
}
