using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CALLENEX.Droid.Silo.Animation;
using CALLENEX.DataLib.Odyssey;
using CALLENEX.Droid.Activities;
using CALLENEX.DataLib.Interfaces;
using Microsoft.AppCenter.Crashes;
using static CALLENEX.Droid.Helpers.App;

namespace CALLENEX.Droid.Silo
{
    /// <summary>
    /// Renders each page in its own web view and is also that view's client, so page-load callbacks
    /// arrive here. State gates turning: Ready, then ContentLoading, ContentLoaded, TurnStarted,
    /// and back to Ready only in AnimationComplete.
    /// </summary>
    public class SiloReflowable : WebViewClient, ISiloRenderer, GestureDetector.IOnGestureListener, GestureDetector.IOnDoubleTapListener, View.IOnTouchListener, ISilo
    {
        #region Props

        private State State { get; set; } = State.Initializing;
        readonly string package;
        AbsoluteLayout placeholder { get; set; }
        public Odyssey Engine { get; set; }

        public event Silo.SiloDualHandler BeforePageTurned;
        public int PageCount => Engine?.GetPageCount() ?? 0;
        public WebView NewPage { get; protected set; }

        public int JumpPage { get; set; }
        


        public event Silo.SiloHandler OnContentLoaded;
        public event Odyssey.OdysseyParameterHandler OnPageTurned;


        protected readonly Activity context;
        public WebView CurrentPage { get; protected set; }
        readonly GestureDetector gestureDetector;
        public int newPage { get; protected set; }
        private CancellationTokenSource cancellationTokenSource;
        readonly List<string> injectedScripts = new List<string>();
        float currentScale { get; set; } = 1.0f;
        float defaultScale { get; set; } = 1.0f;
        bool isPreview { get; set; }
        public event Odyssey.OdysseyHandler OnConfigurationLoaded;

        #endregion

        private readonly uint AnimationDuration;
        private SiloAnimationType Animation = SiloAnimationType.Turn;

        public int pageNo { get; set; }


        /// <summary>
        /// The constructor only wires events. Nothing is shown until Initialize loads the
        /// configuration, which sets Ready and opens JumpPage.
        /// </summary>
        public SiloReflowable(BookReader page, string id, AbsoluteLayout wrapper, string highlightedText, bool preview = false, SiloAnimationType animation = SiloAnimationType.Turn)
        {
            package = id;
            placeholder = wrapper;
            context = page;
            Animation = animation;
            gestureDetector = new GestureDetector(context, this);
            AnimationDuration = 200U;
            Engine = new Odyssey(this);
#if DEBUG
            Android.Webkit.WebView.SetWebContentsDebuggingEnabled(true);
#endif
            HandleEvents();

        }


        private void HandleEvents()
        {
            Engine.OnConfigurationLoaded += Odyssey_OnConfigurationLoaded;
            Engine.BookError += OnBookError;
            OnContentLoaded += Silo_PageContentLoaded;
        }

        /// <summary>
        /// Raised from OnPageFinished. The 200 ms delay gives the new page time to apply its zoom
        /// before it is animated.
        /// </summary>
        private async void Silo_PageContentLoaded()
        {
            await Task.Delay(200);
            // On the first page there is no CurrentPage to animate from, so the swap happens at
            // once.
            if (NewPage == null) return;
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
            // Forward when the target page number is higher. For example, moving from page 3 to
            // page 4 passes true.
            animatior.Animate(context, CurrentPage, NewPage, newPage > pageNo);
        }

        /// <summary>
        /// Ends every turn, animated or not. It removes the old view, promotes the new one, and
        /// reopens turning by setting Ready.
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
            // -1 means no page is pending.
            newPage = -1;

            OnPageTurned?.Invoke(pageNo);

            State = State.Ready;
        }

        /// <summary>
        /// Book errors can be raised from the background task started by Initialize, so the dialog
        /// is shown on the UI thread. Pressing Ok closes the activity.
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

        void Odyssey_OnConfigurationLoaded()
        {
            State = State.Ready;
            TurnPage(JumpPage);
        }

        /// <summary>
        /// Calls made while a turn is in progress are dropped, because State is only Ready between
        /// turns. fastSeek is not read.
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
                // View creation and AddView must run on the UI thread. The new view goes in at
                // index 0, beneath the current page, so the old page stays on top until the
                // animation ends.
                context.RunOnUiThread(() =>
                       {
                           LoadContent(page);
                           State = State.TurnStarted;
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
        /// Sizes and centres a new view for the page and starts loading it. The view is stored in
        /// NewPage and is not made current until AnimationComplete.
        /// </summary>
        public void LoadContent(int page)
        {
                State = State.ContentLoading;
                var dim = this.Engine.CalculateDimensions(placeholder.Width, placeholder.Height);
                // Ratio between the laid-out width and the page's own width. For example, 1080 /
                // 1440 = 0.75. It is stored in Tag for the scaling scripts.
                var scalarFactor = dim["Width"] / dim["ActualWidth"];
                NewPage = new SiloWebView(context)
                {
                    LayoutParameters = new AbsoluteLayout.LayoutParams((int)dim["Width"], (int)dim["Height"], (placeholder.Width - (int)dim["Width"]) / 2, (placeholder.Height - (int)dim["Height"]) / 2),
                };
                // This instance receives the page events, which drive PreScaleContent,
                // ScaleContent and OnContentLoaded.
                NewPage.SetWebViewClient(this);
                string path = "file://" + FileManager.GetFullPath(package + "/" + Engine.GetPageSource(page));
                NewPage.Tag = scalarFactor;
                NewPage.Settings.BuiltInZoomControls = true;
                NewPage.Settings.DisplayZoomControls = false;
                NewPage.Settings.JavaScriptEnabled = true;
                NewPage.Settings.AllowUniversalAccessFromFileURLs = false;
                NewPage.Settings.DomStorageEnabled = true;
                // Touches on the page feed the gesture detector for swipes and double taps.
                NewPage.SetOnTouchListener(this);
                NewPage.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
                NewPage.Settings.UseWideViewPort = false;
                NewPage.LoadUrl(path);
                newPage = page;
                State = State.ContentLoaded;
            
        }

        /// <summary>
        /// Loads the book configuration off the UI thread. Completion arrives through
        /// Odyssey_OnConfigurationLoaded.
        /// </summary>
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
            // Tag must hold the double set in LoadContent, or this cast throws outside the try.
            var scalarFactor = (double)view.Tag;
            try
            {
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.display = 'none';", null);
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.webkitTransformOrigin = '0 0';", null);
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.zoom=" + scalarFactor/view.Scale + ";", null);
            }
            catch (Exception e)
            {
                // If EvaluateJavascript throws, the same statements are sent as javascript: URLs.
                try
                {
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.display = 'none';");
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.webkitTransformOrigin = '0 0';");
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.zoom=" + scalarFactor/view.Scale + ";");
                }
                catch (Exception exc)
                {
                    Crashes.TrackError(exc);
                }
            }
        }

        /// <summary>
        /// Applies the zoom first and shows the page last, so the reader sees only the scaled
        /// result.
        /// </summary>
        void ScaleContent(WebView view)
        {
            var scalarFactor = (double)view.Tag;
            try
            {
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.webkitTransformOrigin = '0 0';", null);
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.zoom=" + scalarFactor/view.Scale + ";", null);
                view.EvaluateJavascript("document.getElementsByTagName('html')[0].style.display = 'block';", null);
                view.ZoomBy(1.0f);
            }
            catch (Exception e)
            {
                try
                {
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.display = 'block';");
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.webkitTransformOrigin = '0 0';");
                    view.LoadUrl("javascript:document.getElementsByTagName('html')[0].style.zoom=" + scalarFactor/view.Scale + ";");
                }
                catch (Exception exc)
                {
                    Crashes.TrackError(exc);
                }
            }
        }

        /// <summary>
        /// Both page moves are ignored unless Ready, and do nothing at the first or last page where
        /// the engine has no neighbour.
        /// </summary>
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

        #region Listeners

        #region TouchListeners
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

        

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            ScaleContent(view);
            injectedScripts.Clear();
            InjectJS(view, "JQueryLib.js");
            InjectJS(view, "SiloJSInterface.js");

            // A newly loaded page counts as unzoomed, so swipes work on it until the reader zooms.
            currentScale = defaultScale = view.Scale;

            OnContentLoaded?.Invoke();
        } 

        /// <summary>
        /// Appends a script tag to the page head. The name is resolved relative to the page's own
        /// URL.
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

        /// <summary>
        /// Tracks pinch zoom so that flings and double taps know whether the page is zoomed.
        /// </summary>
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
        /// Swipes turn pages only at the default zoom; while zoomed, the gesture is left to
        /// panning. The swipe must be more horizontal than vertical and faster than 200 px/s. A
        /// right-to-left swipe goes to the next page.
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
        /// Toggles zoom. At the default scale it zooms by 2. Otherwise it zooms by the inverse
        /// ratio, for example 1 / 2, to return to the default.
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
