/*
 * Contract that holds the current Android context, switches it and exposes the current fragment
 * activity.
 */
using Android.Content;
using Android.Support.V4.App;

namespace ArrangeV3.Droid.Services.Interfaces
{
    public interface ICurrentContextHolder
    {
        Context Current { get; }
        Context SwitchContext(Context newContext);
        FragmentActivity CurrentFragmentActivity { get; }
    }
}
