/*
 * Contract for task alarms: refreshing them, looking one up by task id, checking with
 * AlarmCheckerResult before adding or updating, and deleting. The Android-side calls take a
 * context and a listener type.
 */
using Android.Content;
using ArrangeV3.Droid.Services.Implementations;
using ArrangeV3.Models.Entities;
using System;

namespace ArrangeV3.Droid.Services.Interfaces
{
    public interface IAlarmManageService
    {
        void RefreshAlarms(Context context, Type listenerType);
        bool IsAlarmExist(string taskId);
        DateTime? GetAlarmDeliver(string taskId);
        AlarmCheckerResult CanAddOrUpdateAlarm(Context context, ArrangeTask task, DateTime alarmDateTime, Type listenerType);
        void AddOrUpdateAlarm(Context context, ArrangeTask task, DateTime alarmDateTime, Type listenerType);
        void DeleteAlarm(Context context, ArrangeTask task, Type listenerType);
    }
}
