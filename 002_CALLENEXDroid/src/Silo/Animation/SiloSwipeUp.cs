/*
 * Page-transition animator that slides pages vertically. Forward moves the current page up out of
 * view. Backward places the new page directly above its slot, brings it to the front and slides it
 * down. AnimationComplete fires when the slide ends.
 */
using Android;
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.Renderscripts;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ImageViews.Photo;

namespace CALLENEX.Droid.Silo.Animation
{
    public class SiloSwipeUp : ISiloAnimator
    {
        public event Silo.SiloHandler AnimationComplete;

        public void Animate(Context context, View currentPage, View newPage, bool direction)
        {
            var animation = direction ? currentPage.Animate() : newPage.Animate();

            if (!direction)
            {
                // Example with Top 0 and height 1600: the page is placed at top −1600, then
                // translated down 1600, which brings it back to 0.
                newPage.LayoutParameters = new AbsoluteLayout.LayoutParams(
                     newPage.LayoutParameters.Width,
                     newPage.LayoutParameters.Height,
                     newPage.Left,
                     newPage.Top - newPage.LayoutParameters.Height);
                newPage.BringToFront();
            }

            animation.WithEndAction(new Runnable(() =>
            {
                AnimationComplete.Invoke();
            }));

            if (direction)
            {
                // Moving up by height plus top puts the page's bottom edge at y 0, just above the
                // visible area.
                animation.TranslationYBy(-currentPage.LayoutParameters.Height - currentPage.Top);
            }
            else
            {
                animation.TranslationYBy(newPage.LayoutParameters.Height + newPage.Top);
            }

            animation.Start();
        }
    }
}
