/*
 * Drives a ViewPager that shows a book's pages, choosing a PDFNative adapter for PDF books and the
 * Odyssey renderer otherwise. Initialize must be called first. It sets the adapter and initializes
 * it on a background task, then on the UI thread marks the state Ready, raises
 * OnConfigurationLoaded and turns to JumpPage. Page turns raise BeforePageTurned before the pager
 * moves, and the pager's page selection is forwarded as OnPageTurned. DeInitialize disposes the
 * pager and drops it, after which the object cannot be used.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Webkit;
using Android.Widget;
using Android.App;
using Android.Util;
using Android.Views;
using System;
using Android.Content.Res;
using Android.Views.Animations;
using Android.Support.V4.Content;
using Android.Content.PM;
using Android.Support.V4.Graphics;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Silo.Animation;
using CALLENEX.Droid.Silo.Renderers;
using Microsoft.AppCenter.Analytics;
using CALLENEX.DataLib.Odyssey;
using System.Threading;
using System.Threading.Tasks;
using CALLENEX.Droid.Helpers;
using CALLENEX.DataLib;
using CALLENEX.DataLib.Models;
using Newtonsoft.Json;
using CALLENEX.DataLib.Interfaces;
using Android.Runtime;
using Java.IO;
using Path = System.IO.Path;

namespace CALLENEX.Droid.Silo
{
    public class SiloMain : Java.Lang.Object, ISiloRenderer, CALLENEX.DataLib.Interfaces.ISilo
    {
        /// <summary>
        /// Book id, used to build the renderer and the thumbnail paths.
        /// </summary>
        private readonly string package;
        private readonly Activity context;
        private CancellationTokenSource cancellationTokenSource;

        public SiloMain(BookReader page, string id, ViewPager wrapper, BookType bookType, SiloAnimationType animation = SiloAnimationType.Fade)
        {
            // Becomes Ready only after the adapter's initialization succeeds.
            State = State.Initializing;
            package = id;
            placeholder = wrapper;
            context = page;
            Animation = animation;
            AnimationDuration = 5000;
            this.bookType = bookType;
            HandleEvents();
        }

        #region Public Properties
        private State State { get; set; }
        private ViewPager placeholder { get; set; }
        private SiloAnimationType Animation = SiloAnimationType.Turn;
        public int JumpPage { get; set; }
        private BookType bookType { get; set; }

        #endregion
        #region Events

        public event Silo.SiloHandler OnContentLoaded;
        public event Silo.SiloDualHandler BeforePageTurned;
        public event CALLENEX.DataLib.Odyssey.Odyssey.OdysseyParameterHandler OnPageTurned;
        public event CALLENEX.DataLib.Odyssey.Odyssey.OdysseyHandler OnConfigurationLoaded;

        #endregion
        /// <summary>
        /// Requires Initialize to have set the adapter.
        /// </summary>
        public int PageCount => placeholder.Adapter.Count;
        bool isPreview { get; set; }
        uint AnimationDuration { get; }
        /// <summary>
        /// The current page as tracked by the caller; this class never assigns it, so NextPage and
        /// PreviousPage are only right while it is kept in step with OnPageTurned.
        /// </summary>
        public int pageNo {get;set;}

        #region Helpers

        void HandleEvents()
        {
            placeholder.PageSelected -= Placeholder_PageSelected;
            placeholder.PageSelected += Placeholder_PageSelected;
        }

        /// <summary>
        /// Called from the background task in Initialize, so showing the dialog is posted to the UI
        /// thread; pressing Ok finishes the activity.
        /// </summary>
        private void OnBookError()
        {
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(context);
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
            catch (Exception x)
            {
                Crashes.TrackError(x);
            }
        }

        #endregion

        #region Odyssey Callbacks
        /// <summary>
        /// Runs on the UI thread after the adapter initializes, and jumps to whatever JumpPage
        /// holds at that moment.
        /// </summary>
        void Odyssey_OnConfigurationLoaded()
        {
            State = State.Ready;
            OnConfigurationLoaded?.Invoke();
            this.TurnPage(this.JumpPage);
        }

        #endregion

        #region ISiloRenderer
        public void TurnPage(int page, bool fastSeek = false)
        {
            // Raised before the move with the last known page and the target; the target is not
            // range-checked here.
            this.BeforePageTurned?.Invoke(this.pageNo, page);

            if (this.bookType == BookType.PDF)
            {
                var pdfRenderer = placeholder.Adapter as PDFNative;

                if (pdfRenderer != null)
                {
                    // FastSeek stays set until the next turn; SeekDone completes a fast seek by
                    // telling the adapter which page the pager settled on.
                    pdfRenderer.FastSeek = fastSeek;
                }
            }

            context.RunOnUiThread(() =>
            {
                    placeholder.SetCurrentItem(page, true);
            });

        }
        public async void Initialize()
        {
            // The adapter is created on the calling thread using the pager's current size.
            placeholder.Adapter = this.bookType != BookType.PDF ? (PagerAdapter)(new Renderers.Odyssey(context, package, placeholder.Width, placeholder.Height)) : new PDFNative(context, package);

            await Task.Run(() =>
            {
                try
                {
                    (placeholder.Adapter as IPageRenderer)?.Initialize();
                    context.RunOnUiThread(() =>
                    {
                        this.placeholder.RequestLayout();
                        Odyssey_OnConfigurationLoaded();
                    });
                }
                catch (Exception x)
                {
                    // On failure State stays Initializing, OnConfigurationLoaded is not raised,
                    // and the error dialog closes the activity.
                    Crashes.TrackError(x);
                    OnBookError();
                }
            });
        }

        void Placeholder_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // Forwards the pager's selected position, whether it came from TurnPage or a swipe.
            OnPageTurned?.Invoke(e.Position);
        }
        public void DeInitialize()
        {
            // Afterwards members that use placeholder fail, so this must be the last call.
            Dispose();
            placeholder = null;
        }

        public void NextPage()
        {
            TurnPage(this.pageNo + 1);
        }

        public void PreviousPage()
        {
            TurnPage(this.pageNo - 1);
        }
        #endregion

        public void Dispose()
        {
            try
            {
                placeholder?.RemoveAllViews();
                placeholder?.Dispose();
                // Releases this object's Java peer after the pager is cleared.
                base.Dispose();
            }
            catch (Exception x)
            {
                Crashes.TrackError(x);
            }
        }

        public List<Chapter> GetChapters()
        {
            // Returns a new empty list on each call.
            return new List<Chapter>();
        }

        public void SetThumbnail(View view, int pageNo)
        {
            try
            {
                var thumbnail = view as ImageView;
                // For example package 42 and page 7 give 42/thumbnails/42-7.png, resolved through
                // FileManager; if the file is missing, the view is left unchanged.
                var location = App.FileManager.GetFullPath(Path.Combine(this.package, "thumbnails", $"{this.package}-{pageNo}.png"));
                var file = new Java.IO.File(location);
                if (App.FileManager.Exists(location))
                {
                    thumbnail.SetImageURI(Android.Net.Uri.FromFile(file));
                }
            }
            catch (Exception x)
            {
                Crashes.TrackError(x);
            }
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public void SeekDone()
        {
            if (this.bookType == BookType.PDF)
            {
                var pdfRenderer = placeholder.Adapter as PDFNative;

                if (pdfRenderer != null)
                {
                    pdfRenderer.SeekDone(placeholder.CurrentItem);
                }
            }
        }
    }
}
