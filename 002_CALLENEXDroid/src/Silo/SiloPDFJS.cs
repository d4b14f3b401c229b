/*
 * Shows a PDF book one page at a time as zoomable images inside a ViewPager, and turns pages on
 * swipe gestures with an animation. Initialize runs on a background thread and writes a
 * quarter-size PNG thumbnail for each page that lacks one. It then marks the renderer Ready and
 * turns to JumpPage. Each turn goes through TurnPage, which loads the target page into NewPage on
 * the UI thread, either from a cached PNG or by rendering the PDF. The new view is added to the
 * pager and OnContentLoaded is raised; the animator then swaps NewPage into CurrentPage and sets
 * the state back to Ready. The State field gates every turn, so requests that arrive while a page
 * is loading or animating are dropped.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Pdf;
using Android.Net;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CALLENEX.DataLib.Odyssey;
using CALLENEX.Droid.Activities;
using static CALLENEX.Droid.Helpers.App;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using Activity = Android.App.Activity;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Exception = System.Exception;
using AnimationType = CALLENEX.Droid.Silo.Animation.SiloAnimationType;

namespace CALLENEX.Droid.Silo
{
    /// <summary>
    /// Acts as its own gesture listener: the GestureDetector built in the constructor calls back
    /// into OnFling, OnDoubleTap and the other listener methods below.
    /// </summary>
    public class SiloPDFJS : Java.Lang.Object, ISiloRenderer, GestureDetector.IOnGestureListener, GestureDetector.IOnDoubleTapListener
    {
        /// <summary>
        /// Book identifier used both as the folder name and as the file-name stem. The PDF lives at
        /// &lt;package&gt;/&lt;package&gt;.pdf, and pages and thumbnails are named
        /// &lt;package&gt;-&lt;page&gt;.png.
        /// </summary>
        private readonly string package;

        private readonly Activity context;
        private readonly GestureDetector gestureDetector;
        private CancellationTokenSource cancellationTokenSource;

        public event Silo.SiloDualHandler BeforePageTurned;

        /// <summary>
        /// Goes from Initializing to Ready after Initialize, then from ContentLoading to
        /// ContentLoaded and back to Ready on each turn; TurnPage, NextPage and PreviousPage act
        /// only in Ready.
        /// </summary>
        private State State { get; set; }
        private ViewPager placeholder { get; set; }
        /// <summary>
        /// Holds an open renderer only between an OpenFile and a CloseFile call and is null
        /// otherwise, so code outside those pairs must not read it.
        /// </summary>
        private PdfRenderer Document { get; set; }
        /// <summary>
        /// The incoming page view; it stays set from LoadContent until AnimationComplete moves it
        /// into CurrentPage.
        /// </summary>
        public ImageViews.Photo.PhotoView NewPage { get; protected set; }

        /// <summary>
        /// Page shown first once Initialize finishes, so it has to be set before the thumbnail pass
        /// ends to take effect.
        /// </summary>
        public int JumpPage { get; set; }

        public event Silo.SiloHandler OnContentLoaded;
        public event Odyssey.OdysseyParameterHandler OnPageTurned;
        public event Odyssey.OdysseyHandler OnConfigurationLoaded;

        List<string> injectedScripts = new List<string>();
        /// <summary>
        /// Filled by OpenFile from the PDF; it stays 0 until Initialize opens the document, so
        /// TurnPage rejects every page before then.
        /// </summary>
        public int PageCount { get; set; }
        public ImageViews.Photo.PhotoView CurrentPage { get; protected set; }
        /// <summary>
        /// Index of the page held in NewPage, or -1 once AnimationComplete has consumed it.
        /// </summary>
        public int newPage { get; protected set; }
        float currentScale { get; set; } = 1f;
        float defaultScale { get; set; } = 1f;
        bool isPreview { get; set; } = false;

        Animation.SiloAnimationType Animation = AnimationType.Turn;
        uint AnimationDuration { get; }
        /// <summary>
        /// Index of the page in CurrentPage, changed only when AnimationComplete swaps pages.
        /// </summary>
        public int pageNo { get; set; }

        public SiloPDFJS(BookReader page, string id, ViewPager wrapper, string highlightedText, bool preview = false, Animation.SiloAnimationType animation = AnimationType.Fade)
        {
            // Turns are refused until Initialize has run and set Ready.
            State = State.Initializing;
            package = id;
            placeholder = wrapper;
            context = page;
            Animation = animation;
            gestureDetector = new GestureDetector(context, this);

            AnimationDuration = 5000;
            HandleEvents();
        }

        private void HandleEvents()
        {
            // Every page load therefore ends in Silo_PageContentLoaded, which starts the
            // animation.
            OnContentLoaded += Silo_PageContentLoaded;
        }

        private async void Silo_PageContentLoaded()
        {
            // On the first page there is nothing to animate from, so the new page is swapped in
            // directly.
            if (CurrentPage == null || NewPage == null)
            {
                AnimationComplete();
                return;
            }

            // Fade and SwipeUp map to their own animators; every other type, including Turn, uses
            // the page-turn animator.
            Animation.ISiloAnimator a = Animation switch
            {
                AnimationType.Fade => new Animation.SiloFade(),
                AnimationType.SwipeUp => new Animation.SiloSwipeUp(),
                _ => new Animation.SiloPageTurn(),
            };

            a.AnimationComplete += () => { AnimationComplete(); };
            // The last argument gives the direction: going from page 3 to 4 passes true, and going
            // from 4 to 3 passes false.
            a.Animate(context, CurrentPage, NewPage, newPage > pageNo);
        }

        public void AnimationComplete()
        {
            // The outgoing view is removed and disposed before the reference is replaced, so one
            // page view stays in the pager after a turn.
            if (CurrentPage != null)
            {
                placeholder?.RemoveView(CurrentPage);
                CurrentPage?.Dispose();
            }

            if (NewPage != null)
            {
                CurrentPage = NewPage;
                pageNo = newPage;
            }

            NewPage = null;
            // -1 marks that no page is pending.
            newPage = -1;

            // Listeners get the final page index before State returns to Ready, which is what lets
            // the next turn through.
            OnPageTurned?.Invoke(pageNo);
            State = State.Ready;
        }

        /// <summary>
        /// Reached from the background task in Initialize, so Show and Finish are posted to the UI
        /// thread; pressing Ok closes the reader activity.
        /// </summary>
        private void OnBookError()
        {
            try
            {
                AlertDialog.Builder alert = new(context);
                alert.SetTitle("Book Data Invalid");
                alert.SetMessage("There was an error loading book data. If this problem persists, please contact support.");
                alert.SetPositiveButton("Ok", (senderAlert, args) =>
                {
                    context.RunOnUiThread(() =>
                    {
                        context.Finish();
                    });
                });

                context.RunOnUiThread(() =>
                {
                    alert.Show();
                });
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// State must be Ready before TurnPage is called, because TurnPage returns at once in any
        /// other state.
        /// </summary>
        private void Odyssey_OnConfigurationLoaded()
        {
            State = State.Ready;
            OnConfigurationLoaded?.Invoke();
            // Runs on the thread-pool thread of Initialize; TurnPage posts the actual load to the
            // UI thread.
            TurnPage(JumpPage, false);
        }

        public void TurnPage(int page, bool fastSeek = false)
        {
            // Valid pages are 0 to PageCount - 1; with 10 pages, both 10 and -1 are ignored.
            if (page >= PageCount || page < 0) return;
            // A turn asked for while loading or animating is dropped, not queued.
            if (State != State.Ready) return;

            // Raised with the old and new index before any loading starts.
            BeforePageTurned?.Invoke(pageNo, page);

            try
            {
                if (cancellationTokenSource != null)
                    cancellationTokenSource.Cancel();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            try
            {
                cancellationTokenSource = new CancellationTokenSource();

                // LoadContent creates views and the pager is changed here, so both happen on the
                // UI thread.
                context.RunOnUiThread(() =>
                {
                    try
                    {
                        LoadContent(page);

                        if (NewPage != null)
                        {
                            // Inserted at child index 0, ahead of the current page in the pager's
                            // child list.
                            placeholder?.AddView(NewPage, 0);
                            OnContentLoaded?.Invoke();
                        }
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                        // On failure the PDF is closed and State is reset to Ready so later turns
                        // are not blocked; pageNo and CurrentPage stay unchanged.
                        CloseFile();
                        State = State.Ready;
                    }
                });
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Builds NewPage for the given page and leaves State at ContentLoaded; the caller adds the
        /// view to the pager.
        /// </summary>
        public void LoadContent(int page)
        {
            State = State.ContentLoading;

            // The white background makes transparent areas of the page show as paper rather than
            // whatever lies behind the view.
            NewPage = new ImageViews.Photo.PhotoView(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Zoomable = true,
                Background = new ColorDrawable(Color.Rgb(255, 255, 255))
            };

            NewPage.SetScaleType(ImageView.ScaleType.FitCenter);

            // The full-size page cache sits at "<package>/<package>-<page>.png". The file only
            // appears at that path once it has been written completely.
            string cacheFileName = FileManager.GetFullPath(System.IO.Path.Combine(package, string.Format("{0}-{1}.png", package, page)));
            Java.IO.File cacheFile = new Java.IO.File(cacheFileName);
            // A cached page is loaded from disk; otherwise the PDF is opened for this one page and
            // closed again right after rendering.
            if (FileManager.Exists(cacheFileName))
            {
                NewPage.SetImageURI(Android.Net.Uri.FromFile(cacheFile));
            }
            else
            {
                OpenFile();

                PdfRenderer.Page pdfPage = Document.OpenPage(page);
                // Renders at four times the page's point size for sharp zooming. A 612x792 page
                // becomes 2448x3168 pixels, about 31 MB at 4 bytes per pixel.
                Bitmap bitmap = Bitmap.CreateBitmap(pdfPage.Width * 4, pdfPage.Height * 4, Bitmap.Config.Argb8888);
                pdfPage.Render(bitmap, null, null, PdfRenderMode.ForPrint);
                pdfPage.Close();
                CloseFile();

                // The PNG is written in the background while the same bitmap is shown at once.
                // It goes to a temporary file that is renamed into place when complete.
                Task.Run(() =>
                {
                    string tempFileName = cacheFileName + ".tmp";
                    using (Stream stream = FileManager.Write(tempFileName))
                    {
                        // PNG is lossless, so the 85 does not lower image quality.
                        bitmap.Compress(Bitmap.CompressFormat.Png, 85, stream);
                    }
                    new Java.IO.File(tempFileName).RenameTo(cacheFile);
                });

                // Shown straight from memory while the PNG is still being written.
                NewPage.SetImageBitmap(bitmap);
            }

            // Flings caught by the zoomable view are routed to OnFling so swipes still turn pages.
            NewPage.SingleFling += NewPage_SingleFling;

            // Set only after the view is ready, so newPage and NewPage refer to the same page when
            // OnContentLoaded fires.
            newPage = page;
            State = State.ContentLoaded;
        }

        private void NewPage_SingleFling(object sender, ImageViews.Photo.SingleFlingEventArgs e)
        {
            // Handled tells the view whether the fling turned the page.
            bool handled = OnFling(e.Event1, e.Event2, e.VelocityX, e.VelocityY);
            e.Handled = handled;
        }

        /// <summary>
        /// Returns to the caller at its await while the thumbnail pass and the first page turn
        /// continue on a thread-pool thread.
        /// </summary>
        public async void Initialize()
        {
            await Task.Run(() =>
            {
                try
                {
                    OpenFile();

                    // Generate thumbnails for navbar.
                    for (int i = 0; i < Document.PageCount; i++)
                    {
                        // Thumbnails go in a thumbnails subfolder with the same
                        // <package>-<page>.png naming as full pages.
                        string thumbPath = FileManager.GetFullPath(System.IO.Path.Combine(package, "thumbnails", string.Format("{0}-{1}.png", package, i)));
                        // Existing thumbnails are kept, so a second open of the same book renders
                        // nothing new.
                        if (!FileManager.Exists(thumbPath))
                        {
                            PdfRenderer.Page page = Document.OpenPage(i);
                            // Uses a quarter of the page's point size, so a 612x792 page gives a
                            // 153x198 thumbnail.
                            using (Bitmap bitmap = Bitmap.CreateBitmap(page.Width / 4, page.Height / 4, Bitmap.Config.Argb8888))
                            {
                                page.Render(bitmap, null, null, PdfRenderMode.ForDisplay);
                                using (Stream stream = FileManager.Write(thumbPath))
                                {
                                    try
                                    {
                                        bitmap.Compress(Bitmap.CompressFormat.Png, 50, stream);
                                    }
                                    catch (Exception e)
                                    {
                                        // A failed compress is logged with the book and page, and
                                        // the loop moves on to the next page.
                                        Crashes.TrackError(e, new Dictionary<string, string>()
                                        {
                                            { "BookId",     package     },
                                            { "Page",       i.ToString() }
                                        });
                                    }
                                }
                            }
                            page.Close();
                        }
                    }

                    CloseFile();

                    Odyssey_OnConfigurationLoaded();
                }
                catch (Exception e)
                {
                    // Any other failure, such as a missing or unreadable PDF, stops setup and
                    // shows the error dialog, leaving State at Initializing.
                    Crashes.TrackError(e);
                    OnBookError();
                }
            });
        }

        /// <summary>
        /// Clearing placeholder turns later RemoveView and AddView calls into no-ops through their
        /// null checks.
        /// </summary>
        public void DeInitialize()
        {
            Dispose();
            placeholder = null;
        }

        private void OpenFile()
        {
            // The PDF sits inside the book's own folder and is named after the book identifier.
            Java.IO.File file = new Java.IO.File(FileManager.GetFullPath(System.IO.Path.Combine(package, package + ".pdf")));
            Document = new PdfRenderer(ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly));
            // PageCount is refreshed on every open.
            PageCount = Document.PageCount;
        }

        /// <summary>
        /// Close errors are ignored so cleanup paths such as Dispose and the TurnPage error handler
        /// keep going.
        /// </summary>
        private void CloseFile()
        {
            try
            {
                Document?.Close();
                Document = null;
            }
            catch
            {
                /* whatever, let's just get on with it */
            }
        }

        public void NextPage()
        {
            // With 10 pages, pageNo 9 has no next page and the call does nothing.
            if (State == State.Ready && pageNo < PageCount - 1)
                TurnPage(pageNo + 1);
        }

        public void PreviousPage()
        {
            // Page 0 has no previous page, so the call does nothing there.
            if (State == State.Ready && pageNo >= 1)
                TurnPage(pageNo - 1);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Passes raw touches to the GestureDetector, which calls back into the listener
            // methods of this class.
            return gestureDetector.OnTouchEvent(e);
        }

        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (CurrentPage == null) return false;

            // Turns pages only at the default scale; a ratio other than 1 means the page is
            // zoomed, and the swipe is left for panning.
            float sf = currentScale / defaultScale;
            if (sf != 1) return false;
            
            // The swipe axis follows the animation: vertical for SwipeUp and horizontal for every
            // other type.
            if (Animation == AnimationType.SwipeUp)
            {
                if (Java.Lang.Math.Abs(e1.RawY - e2.RawY) > Java.Lang.Math.Abs(e1.RawX - e2.RawX) )//Handle up to down movement
                {
                    // 200 is the minimum fling speed along that axis, in pixels per second.
                    if (Java.Lang.Math.Abs(velocityY) > 200)
                    {
                        // A finger moving up (start Y 800, end Y 300) goes forward, and moving
                        // down goes back; true is returned even if the page cannot move.
                        if (e1.RawY > e2.RawY)
                        {
                            NextPage();
                            return true;
                        }
                        else
                        {
                            PreviousPage();
                            return true;
                        }
                    }
                }
            }
            else
            {
                if (Java.Lang.Math.Abs(e1.RawX - e2.RawX) > Java.Lang.Math.Abs(e1.RawY - e2.RawY)) //Handle left to right movement
                {
                    if (Java.Lang.Math.Abs(velocityX) > 200)
                    {
                        // Right-to-left (start X 900, end X 200) goes forward, and left-to-right
                        // goes back.
                        if (e1.RawX > e2.RawX)
                        {
                            NextPage();
                            return true;
                        }
                        else
                        {
                            PreviousPage();
                            return true;
                        }
                    }
                }

            }

            return false;
        }

        public void OnLongPress(MotionEvent e)
        {
            // Do nothing.
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {
            // Do nothing.
        }
        /// <summary>
        /// Reports every double tap as handled without acting on it.
        /// </summary>
        public bool OnDoubleTap(MotionEvent e)
        {
            return true;
        }

        public bool OnDoubleTapEvent(MotionEvent e)
        {
            return false;
        }

        public bool OnSingleTapConfirmed(MotionEvent e)
        {
            return false;
        }

        public void Pause()
        {
            // Do nothing.
        }

        public void Resume()
        {
            // Do nothing.
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Releases both page views and the PDF; any error is logged instead of thrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                NewPage?.Dispose();
                CurrentPage?.Dispose();
                CloseFile();
                base.Dispose();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// PDF books expose no chapter list here, so callers always get an empty list.
        /// </summary>
        public List<Chapter> GetChapters()
        {
            return new List<Chapter>();
        }

        /// <summary>
        /// Reads only the PNGs that Initialize wrote; a missing thumbnail leaves the view
        /// unchanged.
        /// </summary>
        public void SetThumbnail(View view, int pageNo)
        {
            try
            {
                // If view is not an ImageView, img is null and the call below throws, which the
                // catch logs.
                ImageView img = view as ImageView;

                string thumbPath = FileManager.GetFullPath(System.IO.Path.Combine(package, "thumbnails", string.Format("{0}-{1}.png", package, pageNo)));
                Java.IO.File file = new Java.IO.File(thumbPath);

                if (FileManager.Exists(thumbPath))
                {
                    img.SetImageURI(Android.Net.Uri.FromFile(file));
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Needs no action after a seek, because each turn already loads its page in full.
        /// </summary>
        public void SeekDone()
        {
            // Do nothing.
        }
    }
}
