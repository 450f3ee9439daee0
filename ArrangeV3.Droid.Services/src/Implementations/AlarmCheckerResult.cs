/*
 * Two outcomes of checking whether a task alarm can be added or updated.
 */
using Android.Content;
using Android.OS;
using ArrangeV3.UtilitiesX;

namespace ArrangeV3.Droid.Services.Implementations
{
    public enum AlarmCheckerResult
    {
        Success,
        NeedsFutureTime
    }
}
