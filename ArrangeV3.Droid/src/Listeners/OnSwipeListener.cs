/*
 * Turns fling gestures on a view into four direction callbacks. OnSwipeListener is the view's
 * touch listener and feeds every touch event to a GestureDetectorCompat. The detector calls
 * SwipeGestureListener.OnFling, which picks the dominant axis, checks distance and speed
 * thresholds and runs the matching action. The other gesture methods do nothing except OnDown,
 * which lets the detector keep receiving the gesture.
 */
using Android.Content;
using Android.Support.V4.View;
using Android.Views;
using System;

namespace ArrangeV3.Droid.Listeners
{
    public class OnSwipeListener : Java.Lang.Object, View.IOnTouchListener
    {
        private GestureDetectorCompat _gestureDetector;

        public OnSwipeListener (Context context, Action swipeLeft, Action swipeRight, Action swipeUp, Action swipeDown)
        {
            // The two constructors order their parameters differently: left, right, up, down here,
            // and left, up, right, down there. This call reorders the arguments to match.
            _gestureDetector = new GestureDetectorCompat (context, new SwipeGestureListener (context, swipeLeft, swipeUp, swipeRight, swipeDown));
        }

        public bool OnTouch (View v, MotionEvent e)
        {
            return _gestureDetector.OnTouchEvent (e);
        }
    }
}

namespace ArrangeV3.Droid.Listeners
{
    public class SwipeGestureListener : Java.Lang.Object, GestureDetector.IOnGestureListener
    {
        /// <summary>
        /// Both thresholds are in raw pixels and pixels per second, the units of MotionEvent
        /// coordinates and fling velocities. The required swipe is therefore physically shorter on
        /// denser screens.
        /// </summary>
        private const int SWIPE_THRESHOLD = 100;
        private const int SWIPE_VELOCITY_THRESHOLD = 100;

        private IntPtr _handle;

        private Action _swipeLeft;
        private Action _swipeRight;
        private Action _swipeUp;
        private Action _swipeDown;

        private void OnSwipeLeft ()
        {
            _swipeLeft?.Invoke ();
        }

        private void OnSwipeRight ()
        {
            _swipeRight?.Invoke ();
        }

        private void OnSwipeUp ()
        {
            _swipeUp?.Invoke ();
        }

        private void OnSwipeDown ()
        {
            _swipeDown?.Invoke ();
        }

        public SwipeGestureListener (Context context, Action swipeLeft, Action swipeUp, Action swipeRight, Action swipeDown)
        {
            _handle = context.Handle;
            _swipeLeft = swipeLeft;
            _swipeUp = swipeUp;
            _swipeRight = swipeRight;
            _swipeDown = swipeDown;
        }

        public bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            var result = false;
            try
            {
                var diffY = e2.GetY () - e1.GetY ();
                var diffX = e2.GetX () - e1.GetX ();

                // The larger axis wins. A dx of -150 and dy of 20 with velocityX -800 is a left
                // swipe, while a dx of 60 fails the 100-pixel distance check and runs nothing.
                if (Java.Lang.Math.Abs (diffX) > Java.Lang.Math.Abs (diffY))
                {
                    if (Java.Lang.Math.Abs (diffX) > SWIPE_THRESHOLD && Java.Lang.Math.Abs (velocityX) > SWIPE_VELOCITY_THRESHOLD)
                    {
                        if (diffX > 0)
                        {
                            OnSwipeRight ();
                        }
                        else
                        {
                            OnSwipeLeft ();
                        }
                    }
                    result = true;
                }
                else if (Java.Lang.Math.Abs (diffY) > SWIPE_THRESHOLD && Java.Lang.Math.Abs (velocityY) > SWIPE_VELOCITY_THRESHOLD)
                {
                    // Screen Y grows downward, so a positive diffY is a swipe down.
                    if (diffY > 0)
                    {
                        OnSwipeDown ();
                    }
                    else
                    {
                        OnSwipeUp ();
                    }
                }

                // result becomes true on every path without an exception, so the fling counts as
                // consumed even when no action ran.
                result = true;
            }
            catch (System.Exception exception)
            {
                Android.Util.Log.Debug ("Swipe", exception.Message);
            }

            return result;
        }

        public bool OnDown (MotionEvent e)
        {
            // Returning true claims the touch, so the detector gets the later move and up events
            // even when this listener is the view's only touch handler.
            return true;
        }

        public void OnLongPress (MotionEvent e)
        {
        }

        public bool OnScroll (MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress (MotionEvent e)
        {

        }

        public bool OnSingleTapUp (MotionEvent e)
        {
            return false;
        }
    }
}
