/*
 * Draws a page-curl transition between two WebView pages. SiloPageTurn creates a SiloPageTurnProxy
 * view, which takes the layout of the page being turned, adds itself to the same AbsoluteLayout
 * and redraws about 60 times a second for 200 ms. Each frame clips the canvas to a rotated
 * rectangle anchored at a moving corner, draws the page inside it, then paints a white folded flap
 * and fading shadow lines. When time runs out the proxy makes the page visible and raises its
 * event. SiloPageTurn then removes the proxy, hides the old page and raises its own
 * AnimationComplete.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using ImageViews.Photo;

namespace CALLENEX.Droid.Silo.Animation
{
    public class SiloPageTurn : ISiloAnimator
    {
        private View CurrentPage;
        private View NewPage;
        private SiloPageTurnProxy animationProxy;

        public event Silo.SiloHandler AnimationComplete;

        /// <summary>
        /// Both pages must be WebView instances, since the casts below throw otherwise. A forward
        /// turn curls the new page in over the current one; a backward turn curls the current page
        /// away.
        /// </summary>
        public void Animate(Context context, View currentPage, View newPage, bool direction)
        {
            CurrentPage = currentPage;
            NewPage = newPage;

            String currentURL = ((WebView)CurrentPage).Url;
            String newURL = ((WebView)NewPage).Url;

            animationProxy = new SiloPageTurnProxy(context);
            animationProxy.AnimationComplete += AnimationCompleted;
            animationProxy.Start(direction ? NewPage : CurrentPage, direction);
        }

        /// <summary>
        /// Runs when the proxy finishes. Removing the proxy and hiding the old page leave only the
        /// new page showing.
        /// </summary>
        void AnimationCompleted()
        {
            ((AbsoluteLayout)animationProxy.Parent)?.RemoveView(animationProxy);
            CurrentPage.Visibility = ViewStates.Gone;
            AnimationComplete?.Invoke();
        }
    }

    /// <summary>
    /// Overlay view that works out each frame of the curl in OnDraw from the time elapsed since
    /// Start.
    /// </summary>
    public class SiloPageTurnProxy : View
    {
        private View view;
        private bool direction;
        private readonly Context context;

        private System.Threading.Timer eventAnimationTimer;

        //animation timing
        private const int framesPerSecond = 60;
        private const long animationDuration = 200; //millis

        //animation flipping coords
        private const double animationPageBottomAngleStart = -90F;
        private const double animationPageBottomAngleEnd = 0F;
        private const double animationPageSideAngleStart = 0F;
        private const double animationPageSideAngleEnd = 90F;

        private const double animationPageBottomAngleReverseStart = 0F;
        private const double animationPageBottomAngleReverseEnd = -90F;
        private const double animationPageSideAngleReverseStart = 90F;
        private const double animationPageSideAngleReverseEnd = 0F;

        /// <summary>
        /// The clip rectangle is twice the page's width and height, so it still covers the page
        /// while rotated.
        /// </summary>
        private const double animationPageScaleFactor = 2F;

        //animation shadow
        private const int animationShadowOpacity = 200;
        private const int animationShadowDistance = 50;
        private const int animationShadowInterpolation = 2;

        public event Silo.SiloHandler AnimationComplete;

        public SiloPageTurnProxy(Context context) : base(context)
        {
            this.context = context;
        }

        public SiloPageTurnProxy(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.context = context;
        }

        private long startTime;
        Android.Graphics.Paint paint;

        /// <summary>
        /// view.Parent must be an AbsoluteLayout. Copying the view's layout parameters puts the
        /// proxy exactly over the page, and the clock starts once the proxy is added.
        /// </summary>
        public void Start(View newView, bool direction)
        {
            view = newView;
            this.direction = direction;
            LayoutParameters = view.LayoutParameters;
            ((AbsoluteLayout)view.Parent).AddView(this);
            startTime = Java.Lang.JavaSystem.CurrentTimeMillis();
        }

        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            // percentage is the elapsed fraction of 200 ms, so 100 ms gives 0.5. Backward turns
            // run it from 1 down to 0, which plays the same geometry in reverse.
            long timeDif = Java.Lang.JavaSystem.CurrentTimeMillis() - startTime;
            float percentage = timeDif / (float)200;

            if (!direction)
            {
                percentage = 1F - percentage;
            }

            // Once the duration has passed nothing is drawn. The page is made visible, completion
            // is raised, and no further redraw is scheduled.
            if (timeDif >= animationDuration)
            {
                view.Visibility = ViewStates.Visible;
                AnimationComplete?.Invoke();
                return;
            }

            // The corner's x moves from W through 0 at halfway to −W. Its y is H −
            // sin(percentage·π)·|W−H|, so it starts and ends at the bottom and is highest at
            // halfway. With W 1000 and H 1600, at 0.5 the corner is at (0, 1000).
            float curlingCornerX = (view.Width - percentage * (view.Width * 2));
            double curlingCornerY = view.Height - Math.Cos((Math.PI / 2F) + (percentage * -Math.PI)) * (Math.Abs(view.Width - view.Height));

            // The bottom-edge angle runs from −90° to 0° and the side-edge angle from 0° to 90°,
            // always 90° apart. The corner, bottom end, far corner and side end therefore form a
            // rectangle: at the start its bottom edge points straight down and its side points
            // right.
            double bottomEndX = curlingCornerX + view.Width * animationPageScaleFactor * Math.Cos((animationPageBottomAngleStart + (percentage * (animationPageBottomAngleEnd - animationPageBottomAngleStart))) * Math.PI / 180);
            double bottomEndY = curlingCornerY - view.Width * animationPageScaleFactor * Math.Sin((animationPageBottomAngleStart + (percentage * (animationPageBottomAngleEnd - animationPageBottomAngleStart))) * Math.PI / 180);
            double sideX = curlingCornerX + view.Height * animationPageScaleFactor * Math.Cos((animationPageSideAngleStart + (percentage * (animationPageSideAngleEnd - animationPageSideAngleStart))) * Math.PI / 180);
            double sideY = curlingCornerY - view.Height * animationPageScaleFactor * Math.Sin((animationPageSideAngleStart + (percentage * (animationPageSideAngleEnd - animationPageSideAngleStart))) * Math.PI / 180);
            double bottomEndXSecondTriangle = sideX + view.Width * animationPageScaleFactor * Math.Cos((animationPageBottomAngleStart + (percentage * (animationPageBottomAngleEnd - animationPageBottomAngleStart))) * Math.PI / 180);
            double bottomEndYSecondTriangle = sideY - view.Width * animationPageScaleFactor * Math.Sin((animationPageBottomAngleStart + (percentage * (animationPageBottomAngleEnd - animationPageBottomAngleStart))) * Math.PI / 180);

            Android.Graphics.Path pathPoly = new Android.Graphics.Path();
            pathPoly.MoveTo(curlingCornerX, (float)curlingCornerY);
            pathPoly.LineTo((float)bottomEndX, (float)bottomEndY);
            pathPoly.LineTo((float)bottomEndXSecondTriangle, (float)bottomEndYSecondTriangle);
            pathPoly.LineTo((float)sideX, (float)sideY);
            pathPoly.Close();
            // Clipping to that rectangle before view.Draw shows only the part of the page that has
            // not yet turned.
            canvas.ClipPath(pathPoly);

            view.Draw(canvas);

            // The flap is a triangle. It joins the corner, the point where the bottom-edge line
            // meets y = H (x = corner x + (H − corner y) / slope), and the point where the side
            // line crosses the right edge, or the top edge when that crossing falls outside 0..H.
            Android.Graphics.Path path2 = new Android.Graphics.Path();
            path2.MoveTo(curlingCornerX, (float)curlingCornerY);
            double slope = (bottomEndY - curlingCornerY) / (bottomEndX - curlingCornerX);
            double tmpVar = (float)view.Height - curlingCornerY + slope * curlingCornerX;
            float preComputedX = (float)(tmpVar / slope);
            path2.LineTo(preComputedX, view.Height);

            double preComputedSideY = (sideY - curlingCornerY) / (sideX - curlingCornerX); // slope
            float preComputedSideC = (float)(preComputedSideY * view.Width + curlingCornerY - preComputedSideY * curlingCornerX);
            double preComputedSideYOffsetX = 0;
            if (preComputedSideC > 0 && preComputedSideC < view.Height)
            {
                path2.LineTo(view.Width, preComputedSideC);
            }
            else
            {
                preComputedSideYOffsetX = (0F - curlingCornerY + preComputedSideY * curlingCornerX) / preComputedSideY;
                path2.LineTo((float)preComputedSideYOffsetX, 0);
            }
            path2.Close();
            Android.Graphics.Paint paint = new Android.Graphics.Paint(Android.Graphics.PaintFlags.AntiAlias);
            paint.Color = Android.Graphics.Color.White;
            paint.SetStyle(Android.Graphics.Paint.Style.Fill);
            canvas.DrawPath(path2, paint);

            Android.Graphics.Paint paintShadows = new Android.Graphics.Paint(Android.Graphics.PaintFlags.AntiAlias);
            for (int i = 0; i < animationShadowDistance; i += animationShadowInterpolation)
            {
                paintShadows.Color = new Android.Graphics.Color(0, 0, 0, animationShadowOpacity - (int)(i * (animationShadowOpacity / animationShadowDistance)));
                canvas.DrawLine((float)preComputedX + i, view.Height, preComputedSideC > 0 && preComputedSideC < view.Height ? view.Width : (float)preComputedSideYOffsetX + i, preComputedSideC > 0 && preComputedSideC < view.Height ? (float)preComputedSideC + i : 0F, paintShadows);
            }
            for (int i = 0; i < animationShadowDistance; i += animationShadowInterpolation)
            {
                paintShadows.Color = new Android.Graphics.Color(0, 0, 0, animationShadowOpacity - (int)(i * (animationShadowOpacity / animationShadowDistance)));
                canvas.DrawLine(curlingCornerX - i, (float)curlingCornerY - i, preComputedSideC > 0 && preComputedSideC < view.Height ? view.Width : (float)preComputedSideYOffsetX - i, preComputedSideC > 0 && preComputedSideC < view.Height ? (float)preComputedSideC - i : 0F, paintShadows);
            }

            paintShadows.Color = new Android.Graphics.Color(0, 0, 0, animationShadowOpacity);
            for (int i = 0; i < animationShadowDistance; i += animationShadowInterpolation)
            {
                paintShadows.Color = new Android.Graphics.Color(0, 0, 0, animationShadowOpacity - (int)(i * (animationShadowOpacity / animationShadowDistance)));
                canvas.DrawLine((float)curlingCornerX - i, (float)curlingCornerY, (float)preComputedX - i, view.Height, paintShadows);
            }
            // The next frame comes after 1000 / 60 = 16 ms, about 12 frames over the 200 ms turn.
            if (timeDif < animationDuration)
            {
                PostInvalidateDelayed(1000 / framesPerSecond);
                return;
            }
            else
            {
                view.Visibility = ViewStates.Visible;
                AnimationComplete?.Invoke();
            }
        }
    }
}
