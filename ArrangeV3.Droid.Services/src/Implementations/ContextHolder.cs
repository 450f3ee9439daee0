/*
 * Holds the Android Context that services read at call time. It also remembers the last context
 * that was a FragmentActivity, so dialogs can reach that activity's support fragment manager.
 */
using Android.Content;
using ArrangeV3.Droid.Services.Interfaces;
using Arrange.Services.Interfaces;
using ArrangeV3.UtilitiesX;
using Android.Support.V4.App;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class ContextHolder : ICurrentContextHolder
    {
        private Context _current;



        public Context Current
        {
            get { return _current; }
            private set
            {
                _current = value;
                // A context that is not a FragmentActivity leaves CurrentFragmentActivity as it
                // was, so it can point to an older activity than Current does.
                if (_current is FragmentActivity)
                    this.CurrentFragmentActivity = _current as FragmentActivity;
            }
        }

        public FragmentActivity CurrentFragmentActivity { get; private set; }


        /// <summary>
        /// Returns the stored context, so callers can switch to a context and use it in one
        /// expression.
        /// </summary>
        public Context SwitchContext(Context newContext)
        {
            this.Current = newContext.IsNotNull("newContext");

            return this.Current;
        }
    }
}
