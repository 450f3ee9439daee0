/*
 * Receives reminder alarms for tasks and turns each one into a notification. The constructor
 * builds the app's service locator if needed and fetches the task service. OnReceive reads the
 * task ID from the intent, looks the task up and posts a notification titled with it that opens
 * the task editor when tapped. Errors in either step are logged, not thrown.
 */
using System;
using Android.Content;

using Java.Lang;
using Android.Util;
using Exception = System.Exception;
using Arrange.Services.Interfaces;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using CommonServiceLocator;
using ArrangeV3.ServicesX.Core;
using Android.Support.V4.App;

namespace ArrangeV3.Droid.Listeners
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class AlarmListener : BroadcastReceiver
    {
        public static readonly string TAG = $"X:{nameof(AlarmListener)}";
        /// <summary>
        /// A single fixed ID, so each new reminder replaces the previous notification instead of
        /// stacking.
        /// </summary>
        private const int CurrentNotificationId = 201603826;

        private ITaskServiceX _taskService;
        public AlarmListener()
        {
            Log.Debug(TAG, "Alarm listner creating (ctor.).");

            try
            {
                if (!DroidServiceLocator.Instance.IsValueCreated)
                {
                    // The value is read only to force the locator's creation before
                    // ServiceLocator.Current is used; the result is discarded.
                    var initializeServices = DroidServiceLocator.Instance.Value;
                }
                IServiceLocator serviceLocator = ServiceLocator.Current;
                _taskService = serviceLocator.GetInstance<ITaskServiceX>();
            }
            catch (Exception e)
            {
                // If setup fails, _taskService stays null, and each later OnReceive fails inside
                // its own try block and is only logged.
                Log.Error(TAG, e.Message);
                Log.Error(TAG, e.StackTrace);
            }
            Log.Debug(TAG, "Alarm listener created (ctor.).");
        }

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                Log.Debug(TAG, "On Alarm received!");
                Log.Debug(TAG, intent?.Action ?? "No activity specified.");
                Log.Debug(TAG, context.ToString());
                Context appContext = context.ApplicationContext;

                // The ID travels in the TASK_ID extra, the same key the edit intent below uses.
                string taskIdOnAlarm = intent.GetStringExtra("TASK_ID");

                Arguments.IsNotNullOrEmpty(taskIdOnAlarm, nameof(taskIdOnAlarm));

                ArrangeTask currentTask = _taskService.GetTaskById(taskIdOnAlarm);
                // An unknown task ID posts nothing, yet success is still logged below.
                if (currentTask != null)
                {
                    string taskTitle = currentTask.Title;
                    Intent editTask = new Intent(appContext, typeof(EditTaskActivity));
                    // NewTask is needed because the activity is started from the application
                    // context, not from an activity.
                    editTask.AddFlags(ActivityFlags.NewTask);
                    editTask.PutExtra("TASK_ID", taskIdOnAlarm);

                    var stackBuilder = TaskStackBuilder.Create(appContext);
                    stackBuilder.AddParentStack(Class.FromType(typeof(MatrixActivity)));
                    stackBuilder.AddNextIntent(editTask);

                    // Built from editTask directly with request code 0, so the TaskStackBuilder
                    // above is not used for the tap action. UpdateCurrent puts this task's ID into
                    // a pending intent that an earlier reminder left.
                    var resultPendingIntent = Android.App.PendingIntent.GetActivity(appContext, 0, editTask, Android.App.PendingIntentFlags.OneShot | Android.App.PendingIntentFlags.UpdateCurrent);
                    // Auto-cancel removes the notification when it is tapped.
                    // NotificationDefaults.All turns on the default sound, vibration and lights.
                    var notification = new NotificationCompat.Builder(appContext)
                       .SetAutoCancel(true)
                       .SetContentIntent(resultPendingIntent)
                       .SetContentTitle("Arrange Task")
                       .SetContentText(taskTitle)
                       .SetDefaults((int)Android.App.NotificationDefaults.All)
                       .SetSmallIcon(Resource.Drawable.circle_tick)
                       .Build();
                    Android.App.NotificationManager notificationManager =
                      appContext.GetSystemService(Context.NotificationService) as Android.App.NotificationManager;
                    notificationManager.Notify(CurrentNotificationId, notification);
                }
                Log.Debug(TAG, "On Alarm handled! No error.");
            }
            catch (Exception e)
            {
                Log.Error(TAG, e.Message);
                Log.Error(TAG, e.StackTrace);
            }
        }
    }
}
