/*
 * Displays a book one page per web view inside a ViewPager, taking page sources, sizes and
 * neighbouring pages from an Odyssey engine. Initialize loads the configuration on a background
 * thread, and the loaded event sets Ready and turns to JumpPage. A turn builds NewPage on the UI
 * thread. This class is that view's client, so it scales the page as loading starts and finishes,
 * then raises OnContentLoaded, which animates from CurrentPage to NewPage. AnimationComplete swaps
 * the views and returns State to Ready, and turn requests made before then are dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Support.V4.View;
using CALLENEX.Droid.Silo.Animation;
using CALLENEX.DataLib.Odyssey;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.DataLib.Interfaces;
using Microsoft.AppCenter.Crashes;

namespace CALLENEX.Droid.Silo
{
    public class SiloFixedLayout : WebViewClient, ISiloRenderer, GestureDetector.IOnGestureListener, GestureDetector.IOnDoubleTapListener, View.IOnTouchListener, ISilo
    {
        #region Props

        /// <summary>
        /// Initializing until the configuration loads, then Ready only between turns; TurnPage,
        /// NextPage and PreviousPage return at once in any other state.
        /// </summary>
        private State State { get; set; } = State.Initializing;
        readonly string package;
        ViewPager placeholder { get; set; }
        public Odyssey Engine { get; set; }
        public WebView NewPage { get; protected set; }
        public int JumpPage { get; set; }


        public event Odyssey.OdysseyHandler OnConfigurationLoaded;
        public event Odyssey.OdysseyParameterHandler OnPageTurned;

        public event Silo.SiloHandler OnContentLoaded;
        protected readonly Activity context;
        public WebView CurrentPage { get; protected set; }

        public event Silo.SiloDualHandler BeforePageTurned;
        private readonly GestureDetector gestureDetector;
        public int PageCount => Engine?.GetPageCount() ?? 0;
        public int newPage { get; protected set; }

        private CancellationTokenSource cancellationTokenSource;
        readonly List<string> injectedScripts = new List<string>();
        /// <summary>
        /// Updated by OnScaleChanged, while defaultScale is the scale a page had when it finished
        /// loading. A ratio of exactly 1 counts as unzoomed for flings and double taps.
        /// </summary>
        float currentScale { get; set; } = 1.0f;
        float defaultScale { get; set; } = 1.0f;
        bool isPreview { get; set; }
        #endregion
        private readonly uint AnimationDuration;
        private SiloAnimationType Animation = SiloAnimationType.Turn;

        /// <summary>
        /// Number of the page in CurrentPage; it is compared with newPage to choose the animation
        /// direction.
        /// </summary>
        public int pageNo { get; set; }

        public SiloFixedLayout(BookReader page, string id, ViewPager wrapper, string highlightedText, bool preview = false, SiloAnimationType animation = SiloAnimationType.SwipeUp)
        {
            package = id;
            placeholder = wrapper;
            context = page;
            this.Animation = animation;
            gestureDetector = new GestureDetector(context, this);
            AnimationDuration = 200U;
            Engine = new Odyssey(this);
            Android.Webkit.WebView.SetWebContentsDebuggingEnabled(true);
            HandleEvents();

        }


        private void HandleEvents()
        {
            Engine.OnConfigurationLoaded += Odyssey_OnConfigurationLoaded;
            Engine.BookError += OnBookError;
            OnContentLoaded += Silo_PageContentLoaded;
        }

        /// <summary>
        /// Handler for OnContentLoaded, which is raised at the end of OnPageFinished. It waits 200
        /// ms, then either swaps the views directly or runs the chosen animator, whose completion
        /// calls AnimationComplete.
        /// </summary>
        private async void Silo_PageContentLoaded()
        {
            await Task.Delay(200);

            if (NewPage == null) return;
            // With nothing on screen yet, the new view is promoted without any animation.
            if (CurrentPage == null)
            {
                AnimationComplete();
                return;
            }


            ISiloAnimator animatior;
            switch (Animation)
            {
                default:
                case SiloAnimationType.Turn:
                    animatior = new SiloPageTurn();
                    break;
                case SiloAnimationType.SwipeUp:
                    animatior = new SiloSwipeUp();
                    break;
                case SiloAnimationType.Fade:
                    animatior = new SiloFade();
                    break;
            }
            animatior.AnimationComplete += () =>
            {
                AnimationComplete();
            };
            // The last argument is true only when the target number is higher, so going from page
            // 7 to page 2 passes false.
            animatior.Animate(context, CurrentPage, NewPage, newPage > pageNo);
        }

        /// <summary>
        /// Ends every turn by removing the old view, promoting NewPage and its number, and raising
        /// OnPageTurned, and only then setting Ready. Because Ready comes last, a TurnPage call
        /// made from an OnPageTurned handler is dropped.
        /// </summary>
        public void AnimationComplete()
        {
            if (CurrentPage != null)
            {
                placeholder?.RemoveView(CurrentPage);
            }

            if (NewPage != null)
            {
                CurrentPage = NewPage;
                pageNo = newPage;
            }

            NewPage = null;
            newPage = -1;

            OnPageTurned?.Invoke(pageNo);

            State = State.Ready;
        }

        /// <summary>
        /// The dialog is built on the calling thread but shown through RunOnUiThread, so the event
        /// may be raised from any thread. Pressing Ok finishes the activity.
        /// </summary>
        private void OnBookError()
        {
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetTitle("Book Data Invalid");
            alert.SetMessage("There was an error loading book data. If this problem persists, please contact support.");
            alert.SetPositiveButton("Ok", (senderAlert, args) =>
            {
                context.RunOnUiThread(() =>
                {
                    // if we were called from a goto link close this activity and return to the previous one
                    context.Finish();
                });
            });
            context.RunOnUiThread(() => { alert.Show(); });
        }

        /// <summary>
        /// Ready has to be set before TurnPage, which ignores calls in any other state. Outside
        /// listeners are told only after the first turn has been queued.
        /// </summary>
        void Odyssey_OnConfigurationLoaded()
        {
            State = State.Ready;
            TurnPage(JumpPage);
            OnConfigurationLoaded?.Invoke();
        }

        /// <summary>
        /// Notifies BeforePageTurned with the engine's current page and the target, then builds and
        /// attaches the new view on the UI thread. Exceptions from either step are reported and
        /// swallowed.
        /// </summary>
        public void TurnPage(int page, bool fastSeek = false)
        {
            if (State != State.Ready) return;
            BeforePageTurned?.Invoke(Engine.CurrentPage, page);
            // turn the page (slide to the appropriate side)
            try
            {
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Cancel();
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                context.RunOnUiThread(() => {
                    LoadContent(page);
                    State = State.TurnStarted;
                    // Index 0 places the new view first in the child order, under the page already
                    // shown, so the old page covers it until the animation removes it.
                    placeholder?.AddView(NewPage, 0);
                }
                );

            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Creates, sizes and starts loading the view for a page, storing it in NewPage and its
        /// number in newPage; attaching it is left to TurnPage. The container must be non-null and
        /// laid out, because its width and height are read directly.
        /// </summary>
        public void LoadContent(int page)
        {
                State = State.ContentLoading;
                var dim = Engine.CalculateDimensions(placeholder.Width, placeholder.Height);
                // Ratio of the laid-out width to the page's own width, for example 900 / 1200 =
                // 0.75. It is stored in Tag, where the scaling methods unbox it as a double.
                var scalarFactor = dim["Width"] / dim["ActualWidth"];
                NewPage = new SiloWebView(context)
                {
                    LayoutParameters = new AbsoluteLayout.LayoutParams((int)dim["Width"], (int)dim["Height"], (placeholder.Width - (int)dim["Width"]) / 2, (placeholder.Height - (int)dim["Height"]) / 2),
                };
                NewPage.SetWebViewClient(this);
                string path = "file://" + new FileManager().GetFullPath(package + "/" + Engine.GetPageSource(page));
                NewPage.Tag = scalarFactor;
                NewPage.Settings.BuiltInZoomControls = true;
                NewPage.Settings.DisplayZoomControls = false;
                NewPage.Settings.JavaScriptEnabled = true;
                NewPage.Settings.AllowUniversalAccessFromFileURLs = false;
                NewPage.Settings.DomStorageEnabled = true;
                NewPage.SetOnTouchListener(this);
                NewPage.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
                NewPage.Settings.UseWideViewPort = false;
                NewPage.LoadUrl(path);
                newPage = page;
                State = State.ContentLoaded;

        }

        public async void Initialize()
        {
            await Task.Run(() =>
            {
                Engine.Initialize(package, isPreview, 0);
            });
        }

        public void DeInitialize()
        {
            CurrentPage?.Destroy();
            placeholder = null;
            Engine = null;
            Dispose();
        }

        /// <summary>
        /// Applies transforms to the webview content that are required before loading and displaying the content.
        /// </summary>
        private void PreScaleContent(WebView view)
        {
            // The cast requires Tag to hold the double set in LoadContent. It sits outside the
            // try, so a mismatch is not caught here.
            var scalarFactor = (double)view.Tag;
            try
            {
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.display = 'none';", null);
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.webkitTransformOrigin = '0 0';", null);
                // The CSS zoom divides the ratio by the view's own scale, for example 0.75 / 1.5 =
                // 0.5, so the two scales combine to the ratio.
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.zoom=" + scalarFactor / view.Scale + ";", null);
            }
            catch (Exception e)
            {
                try
                {
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.display = 'none';");
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.webkitTransformOrigin = '0 0';");
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.zoom=" + scalarFactor / view.Scale + ";");
                }
                catch (Exception exc)
                {
                    Crashes.TrackError(exc);
                }
            }
        }

        /// <summary>
        /// Runs when loading finishes. It reapplies the transform origin and the zoom using the
        /// view's current scale, then sets display to block, so the page reappears already scaled.
        /// </summary>
        void ScaleContent(WebView view)
        {
            var scalarFactor = (double)view.Tag;
            try
            {
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.webkitTransformOrigin = '0 0';", null);
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.zoom=" + scalarFactor / view.Scale + ";", null);
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.display = 'block';", null);
                view.ZoomBy(1.0f);
            }
            catch (Exception e)
            {
                try
                {
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.display = 'block';");
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.webkitTransformOrigin = '0 0';");
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.zoom=" + scalarFactor / view.Scale + ";");
                }
                catch (Exception exc)
                {
                    Crashes.TrackError(exc);
                }
            }
        }

        public void NextPage()
        {
            if (State != State.Ready) return;
            if (Engine.NextPage.HasValue) TurnPage(Engine.NextPage.Value);
        }

        public void PreviousPage()
        {
            if (State != State.Ready) return;
            if (Engine.PreviousPage.HasValue) TurnPage(Engine.PreviousPage.Value);
        }

        public List<Chapter> GetChapters()
        {
            return Engine.Configuration.Chapters;
        }

        #region Listeners

        #region TouchListeners
        /// <summary>
        /// Returns the detector's result. That result is true after a handled fling or a double
        /// tap, which consumes the event, so the web view does not also process it.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            return gestureDetector.OnTouchEvent(e);
        }
        #endregion

        #region WebViewClients
        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            PreScaleContent(view);
        }

        /// <summary>
        /// Order matters here: reveal the scaled page, inject the scripts, take the new scale as
        /// the unzoomed baseline, and only then raise OnContentLoaded, which starts the turn
        /// animation.
        /// </summary>
        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            ScaleContent(view);
            injectedScripts.Clear();
            InjectJS(view, "JQueryLib.js");
            InjectJS(view, "SiloJSInterface.js");

            currentScale = defaultScale = view.Scale;

            OnContentLoaded?.Invoke();

        }

        /// <summary>
        /// Appends a script element to the page head through a javascript: URL and records the
        /// name. A bare name, like the two used here, resolves against the page's own file URL.
        /// </summary>
        public void InjectJS(WebView view, string name)
        {
            injectedScripts.Add(name);
            view.LoadUrl("javascript:(function() { " +
                         "var parent = document.getElementsByTagName('head').item(0);" +
                         "var script = document.createElement('script'); " +
                         "script.type = 'text/javascript';" +
                         "script.src = \"" + name + "\";" +
                         "parent.appendChild(script)" +
                         "})()");
        }
        #endregion

        #region WebViewOverride
        public override void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
            base.OnReceivedError(view, request, error);

        }

        public override void OnReceivedHttpError(WebView view, IWebResourceRequest request, WebResourceResponse errorResponse)
        {
            base.OnReceivedHttpError(view, request, errorResponse);
        }

        public override void OnScaleChanged(WebView view, float oldScale, float newScale)
        {
            base.OnScaleChanged(view, oldScale, newScale);
            currentScale = newScale;
        }
        #endregion

        #region OnGestureListeners
        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Turns pages only while a page is shown and at the baseline zoom. The swipe must be more
        /// horizontal than vertical, with a horizontal speed over 200 px per second. For example, a
        /// swipe from x 800 to x 200 at -1500 px/s goes to the next page.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (CurrentPage == null) return false;
            if ((currentScale / defaultScale) != 1.0f) return false;
            if (Math.Abs(e1.RawX - e2.RawX) > Math.Abs(e1.RawY - e2.RawY) && Math.Abs(velocityX) > 200)
            {
                if (e1.RawX > e2.RawX) NextPage();
                else PreviousPage();
                return true;
            }

            return false;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {
        }
        #endregion

        #region OnDoubleTap
        /// <summary>
        /// Toggles zoom from the ratio of current to baseline scale. At 1 it zooms by 2; otherwise
        /// it zooms by the inverse, so a ratio of 1.5 zooms by about 0.667 back to the baseline.
        /// The tap is always reported as handled.
        /// </summary>
        public bool OnDoubleTap(MotionEvent e)
        {
            var value = currentScale / defaultScale;
            CurrentPage?.ZoomBy(value == 1.0f ? 2.0f : 1.0f / value);
            return true;
        }

        public bool OnDoubleTapEvent(MotionEvent e)
        {
            return false;
        }
        #endregion

        public bool OnSingleTapConfirmed(MotionEvent e)
        {
            return false;
        }
        #endregion

        #region IScreenSilo

        #region Inherited

        public void Pause()
        {
            CurrentPage?.OnPause();
        }

        public void Resume()
        {
            CurrentPage?.OnResume();
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        #endregion Inherited

        #endregion

        public void SetThumbnail(View view, int pageNo)
        {
            return;
        }

        public void SeekDone()
        {
        }
    }
}
