/*
 * Rebuilds this app's scheduled reminders after the device restarts. The constructor creates the
 * service locator if needed and resolves the alarm service. OnReceive then points the shared
 * context holder at the receiver's context and asks that service to register the alarms again,
 * with AlarmListener as the receiver type. Java exceptions are logged and not rethrown, in both
 * the constructor and OnReceive.
 */
using System;

using Android.App;
using Android.Content;

using Android.Util;
using ArrangeV3.Droid.Services.Interfaces;
using CommonServiceLocator;
using ArrangeV3.ServicesX.Core;

namespace ArrangeV3.Droid.Listeners
{
    /// <summary>
    /// Alarms scheduled with AlarmManager are lost on reboot, so this receiver registers them again
    /// on BOOT_COMPLETED.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = "RECEIVE_BOOT_COMPLETED")]
    [IntentFilter(new string[] { "android.intent.action.BOOT_COMPLETED" })]
    public class BootCompleteListener : BroadcastReceiver
    {
        public static readonly string TAG = $"X:{nameof(BootCompleteListener)}";
        private readonly IAlarmManageService _alarmManageService;

        public BootCompleteListener()
        {
            Log.Debug(TAG, "BootComplete creating (ctor.).");
            try
            {
                // Reading Value creates the service locator on first use; the variable is kept
                // only for that side effect.
                if (!DroidServiceLocator.Instance.IsValueCreated)
                {
                    var initializeServices = DroidServiceLocator.Instance.Value;
                }
                IServiceLocator serviceLocator = ServiceLocator.Current;
                _alarmManageService = serviceLocator.GetInstance<IAlarmManageService>();
            }
            catch (Java.Lang.Exception e)
            {
                Log.Error(TAG, e.Message);
                Log.Error(TAG, e.StackTrace);
            }
            Log.Debug(TAG, "BootComplete created (ctor.).");
        }

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                Log.Debug(TAG, "Start On boot complete received.");

                IServiceLocator serviceLocator = ServiceLocator.Current;

                // The services receive the receiver's context before the alarms are rebuilt,
                // because no activity context exists at boot time.
                serviceLocator.GetInstance<ICurrentContextHolder>().SwitchContext(context);

                // The same boot context that was just given to the context holder is passed to the
                // service here.
                _alarmManageService.RefreshAlarms(context, typeof(AlarmListener));

                Log.Debug(TAG, "Successfully finished on boot completed.");
                return;
            }
            catch (Java.Lang.Exception e)
            {
                // Errors here are logged at debug level, not error level as in the constructor,
                // and the method returns normally.
                Log.Debug(TAG, e.Message);
                Log.Debug(TAG, e.StackTrace);
                return;
            }
            finally
            {
                // Runs on both the success and the error path, so every boot broadcast logs an end
                // line.
                Log.Debug(TAG, $"End On boot complete received.");
            }
        }
    }
}
