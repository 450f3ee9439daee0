using System.Threading.Tasks;
using Android.Content;
using Android.Media;
using Android.OS;
using ArrangeV3.Droid.Services.Interfaces;

namespace ArrangeV3.Droid.Services.Implementations
{
    /// <summary>
    /// Plays a raw sound and vibrates. A sound of int.MinValue means vibration only; a vibration
    /// length of 0 means sound only.
    /// </summary>
    public class ActiveNotificationService : IActiveNotificationService
    {
        public Task NotifyAsync(Context context, int soundResId, int vibrationLength)
        {
            return Task.Run(() =>
            {
                if (soundResId != int.MinValue)
                {
                    MediaPlayer.Create(context, soundResId)?.Start();
                }

                if (vibrationLength > 0)
                {
                    (context.GetSystemService(Context.VibratorService) as Vibrator)?.Vibrate(vibrationLength);
                }
            });
        }
    }
}
