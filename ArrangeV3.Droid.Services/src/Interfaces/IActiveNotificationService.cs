/*
 * Contract for an async notification from a context, sound resource and vibration length.
 */
using Android.Content;
using System.Threading.Tasks;

namespace ArrangeV3.Droid.Services.Interfaces
{
    public interface IActiveNotificationService
    {
        Task NotifyAsync(Context context, int soundResId, int vibrationLength);
    }
}
