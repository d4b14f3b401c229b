/*
 * Contract for animating a switch from a current page view to a new one, reporting completion
 * through an event, plus the available transition styles.
 */
using Android.Content;
using Android.Views;

namespace CALLENEX.Droid.Silo.Animation
{
    internal interface ISiloAnimator
    {
        event Silo.SiloHandler AnimationComplete;

        void Animate(Context context, View currentPage, View newPage, bool direction);
    }

    public enum SiloAnimationType
    {
        Fade,
        Turn,
        SwipeUp
    }
}
