/*
 * Shows one book for reading, chosen by the BookId and BookType intent extras. PDF and
 * fixed-layout books are paged by an ISiloRenderer inside a ViewPager, and Silo_OnPageTurned keeps
 * the page label, seek bar and thumbnail strip in step with it. EPUB and reflowable books are
 * drawn by ApolloClone into a scroll view, one chapter at a time, from the NCX chapter list held
 * in tocList. OnCreate picks the renderer, OnResume attaches the handlers and starts the page
 * renderer's background initialization, and Engine_OnConfigurationLoaded finishes that setup.
 * Bookmarks, highlights and the last viewed page go through App.DataManager, and search scans each
 * chapter's HTML file on disk with XPath.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.View;
using Android.Text;
using Android.Views;
using Android.Widget;
using HtmlAgilityPack;
using Microsoft.AppCenter.Crashes;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.Silo;
using CALLENEX.Droid.Silo.Animation;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.DataLib.Models;
using CALLENEX.DataLib.Odyssey;
using System;
using System.Collections.Generic;
using Android.Support.V7.App;
using System.Linq;
using System.Threading.Tasks;
using Android.Support.V7.Widget;
using Exception = System.Exception;
using AlertDialog = Android.App.AlertDialog;
using SearchView = Android.Widget.SearchView;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// Declaring orientation, screen size and font scale as handled changes keeps the activity
    /// alive across them. The renderer, the chapter list and the panel flags therefore survive
    /// rotation and font scaling instead of being rebuilt by OnCreate. SensorPortrait limits
    /// rotation to the two portrait orientations. AdjustPan pans the window, rather than resizing
    /// it, when the keyboard opens for search, notes or the jump-to-page dialog.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar",
             WindowSoftInputMode = SoftInput.AdjustPan,
             ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.FontScale,
             ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class BookReader : AppCompatActivity, ViewTreeObserver.IOnScrollChangedListener
    {
        /// <summary>
        /// Taken from the BookId extra. It is parsed with int.Parse when bookmarks, highlights and
        /// the last viewed page are saved. It is also the folder name under which SearchText looks
        /// for the book's OPS files, so a non-numeric value makes those paths fail.
        /// </summary>
        private string bookId;
        private string bookName;
        /// <summary>
        /// Selects the rendering path in OnCreate: FIXED and PDF go to the page renderer,
        /// Reflowable and EPUB (any case) go to ApolloClone, and a blank value is treated as PDF.
        /// Most later branches test for EPUB alone, so a Reflowable book follows their page-number
        /// branch.
        /// </summary>
        private string bookType;
        private string bookCategory;
        /// <summary>
        /// Only checked for emptiness. A non-empty value makes back navigation simply finish this
        /// activity; null or empty sends the user to MainActivity's MyBooksSection.
        /// </summary>
        private string inPackage;

        public string data;

        /// <summary>
        /// Page renderer for PDF and fixed-layout books. It stays null for the other types, so
        /// OnResume, OnPause, OnDestroy and SeekbarSeekDone check it before use.
        /// </summary>
        private ISiloRenderer silo;
        private bool isPreview;
        /// <summary>
        /// Set once Engine_OnConfigurationLoaded has run. OnResume checks it so the load event is
        /// subscribed and LoadData is started only until the first configuration arrives; after
        /// that, a resume only calls silo.Resume.
        /// </summary>
        private bool isConfigurationLoaded;

        /// <summary>
        /// Each flag mirrors whether its toolbar panel is open. The matching Show handler reads it
        /// to choose between opening and closing, then flips it together with the panel's
        /// visibility and icon.
        /// </summary>
        bool isSearchOptionVisible = false;
        bool isBookmarkSelected = false;
        bool isFontSizeVisible = false;
        bool isHighlightNoteOptionsVisible = false;
        bool isReaderOptionVisible = false;
        bool isTOCVisible = false;

        /// <summary>
        /// Mirrors the visibility of the thumbnail strip. OnCreate sets it false and hides the
        /// strip, so imageSlideViewToggle, which only flips the current state, starts from a
        /// matching pair.
        /// </summary>
        private bool isPageSliderOpen;
        private LinearLayout pageThumbnailScrollView;
        private RecyclerView recyclerView;
        private LinearLayoutManager layoutManager;
        private PageThumbnailAdapter adapter;
        /// <summary>
        /// Non-cancellable dialog. ShowBookmarks shows it while bookmarks load, and it is hidden
        /// again by ShowBookmarks or when the page renderer reports its configuration.
        /// </summary>
        private ProgressDialog progressDialog;
        /// <summary>
        /// Chapter renderer for EPUB and reflowable books, null for PDF and fixed layout. Its
        /// options.pages and options.currentPage describe the chapter on screen and are read when
        /// bookmarks are built and matched.
        /// </summary>
        private ApolloClone apollo;
        /// <summary>
        /// Chapters from the book's NCX file, in reading order. A chapter's index in this list is
        /// the page number used by ApolloClone, SearchText, the notes list and bookmark matching.
        /// Its ContentPath is relative to the OPS folder.
        /// </summary>
        private List<AllChaptersWithFiles> tocList;

        /// <summary>
        /// Element id and text at the reading position, as last reported to ShowBookmarkOnPage.
        /// AddBookmark builds EPUB bookmark locations from them.
        /// </summary>
        private string currentHtmlElementId;
        private string currentHtmlElementText;
        /// <summary>
        /// Static, so it outlives this activity. The reader tutorial is built at most once per
        /// process run, on the first resume of any BookReader.
        /// </summary>
        private static bool showReaderTutorial = true;

        /// <summary>
        /// Reads the intent extras, picks a renderer by book type and hides the views the other
        /// type uses. The page renderer is only constructed here; its Initialize runs later from
        /// OnResume through LoadData. The EPUB renderer loads its first chapter at once. A missing
        /// BookId or an unsupported type ends the activity before any handler is attached.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.BookReader);

            // set as false
            this.isPreview = false;

            // Only a missing BookId stops the reader here. A missing BookType is replaced by PDF
            // below, and a missing InPackage only changes where back navigation leads.
            bookId = Intent.GetStringExtra("BookId");
            bookName = Intent.GetStringExtra("BookName");
            bookCategory = Intent.GetStringExtra("BookCategory");
            bookType = Intent.GetStringExtra("BookType");
            inPackage = Intent.GetStringExtra("InPackage");

            // Finish does not leave the method, so the return right after it keeps the rest of
            // OnCreate from running with a null id.
            if (bookId == null)
            {
                this.Finish();
                return;
            }

            isPageSliderOpen = false;
            // The thumbnail strip starts hidden, which matches isPageSliderOpen being false.
            FindViewById<LinearLayout>(Resource.Id.pageSliderContentLayout).Visibility = ViewStates.Gone;

            pageThumbnailScrollView = FindViewById<LinearLayout>(Resource.Id.pageSliderContentLayout);

            // A blank type defaults to PDF, so a book without type information is opened by the
            // page renderer.
            if (String.IsNullOrWhiteSpace(bookType))
            {
                bookType = "PDF";
            }

            if (bookType == "FIXED" || bookType == "PDF")
            {
                // One renderer class serves both paged formats, and only the BookType value
                // differs. It draws into the bookView pager and fades between pages.
                this.silo = new SiloMain(this, bookId.ToString(), FindViewById<ViewPager>(Resource.Id.bookView), bookType == "FIXED" ? BookType.ePubFixed : BookType.PDF, SiloAnimationType.Fade);

                // Search, font size, notes and the table of contents read an EPUB's chapters, so
                // PDF and fixed-layout reading hide those buttons.
                FindViewById<ImageView>(Resource.Id.optionsImageView).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.addTextImgView).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.addNoteImgView).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.tocImgView).Visibility = ViewStates.Gone;
                FindViewById<Button>(Resource.Id.notesNhighlightsBtn).Visibility = ViewStates.Gone;

                // Reopens the book at its last stored page. This expects bookId to be numeric.
                silo.JumpPage = App.DataManager.GetLastViewedPage(int.Parse(bookId));
            }
            else if (bookType == "Reflowable" || bookType.ToUpper() == "epub".ToUpper())
            {
                FindViewById<TextView>(Resource.Id.lblBookTitle).Text = FontHelper.GetLocaleString(bookName);

                // EPUB mode hides the page pager and the imageRuler layout and shows the scrolling
                // HTML container, bookViewLinearLayout, in their place.
                FindViewById<RelativeLayout>(Resource.Id.imageRuler).Visibility = ViewStates.Gone;
                FindViewById<ViewPager>(Resource.Id.bookView).Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.bookViewLinearLayout).Visibility = ViewStates.Visible;
                // A separate non-cancellable dialog is passed to ApolloClone for its own use; it
                // is not the progressDialog field.
                ProgressDialog epubProgressDialog = new ProgressDialog(this, Resource.Style.CustomDialogTheme);
                epubProgressDialog.SetCancelable(false);

                // tocList must be filled before ApolloClone is built, because the renderer
                // receives the same list and chapter indexes elsewhere in this class refer to it.
                tocList = ApolloClone.ReadNCXFileForSingleFile(bookId);
                apollo = new ApolloClone(this, tocList, bookId, FindViewById<LinearLayout>(Resource.Id.HtmlLayoutContainer), FindViewById<ScrollView>(Resource.Id.bookViewForFixedOrEpub), FindViewById<LinearLayout>(Resource.Id.bookViewLinearLayout), epubProgressDialog);
                // Opens chapter index 0. Unlike the page renderer, EPUB reading does not restore a
                // last viewed position here.
                apollo.LoadPage(0);
            }
            else
            {
                // Any other type is refused before renderers, dialogs or handlers are set up.
                Toast.MakeText(this, "Invalid book format.", ToastLength.Long).Show();
                this.Finish();
                return;
            }

            // Cleared for both paths. For EPUB no renderer event ever sets it, and OnResume
            // consults it only when silo exists.
            isConfigurationLoaded = false;

            // Shared progress dialog used by ShowBookmarks and hidden by
            // Engine_OnConfigurationLoaded; SetCancelable(false) keeps the user from dismissing
            // it.
            this.progressDialog = new ProgressDialog(this, Resource.Style.CustomDialogTheme);
            FindViewById<TextView>(Resource.Id.lblBookTitle).Text = FontHelper.GetLocaleString(bookName);
            this.progressDialog.SetCancelable(false);
            // Refreshes the bookmark icon for page 1 at startup. LoadBookmark is async void, so
            // OnCreate returns without waiting for the bookmark query.
            LoadBookmark(1);
        }

        /// <summary>
        /// Applies bold typefaces to the title, the search label and three toolbar buttons
        /// according to the selected language. English and Burmese each have their own font
        /// helpers, and any other language keeps the layout's fonts. It runs on every resume, so a
        /// language change takes effect when the reader returns to the foreground.
        /// </summary>
        private void AddNecessoryFont()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> textViews = new List<TextView>()
                {
                     FindViewById<TextView>(Resource.Id.lblBookTitle),
                     FindViewById<TextView>(Resource.Id.lblBookSearch)
                };

                FontHelper.ChangeFontToBold(this, textViews);

                List<Button> buttons = new List<Button>()
                {
                    FindViewById<Button>(Resource.Id.myBookBtn),
                    FindViewById<Button>(Resource.Id.cancelSearchBtn),
                    FindViewById<Button>(Resource.Id.notesNhighlightsBtn)
                };

                FontHelper.ChangeButtonFontToRegularBold(this, buttons);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> textViews = new List<TextView>()
                {
                     FindViewById<TextView>(Resource.Id.lblBookTitle),
                     FindViewById<TextView>(Resource.Id.lblBookSearch)
                };
                FontHelper.ChangeFontToZawgyiBold(this, textViews);

                List<Button> buttons = new List<Button>()
                {
                    FindViewById<Button>(Resource.Id.myBookBtn),
                    FindViewById<Button>(Resource.Id.cancelSearchBtn),
                    FindViewById<Button>(Resource.Id.notesNhighlightsBtn)
                };

                FontHelper.ChangeButtonFontToZawgyiRegularBold(this, buttons);
            }
        }

        /// <summary>
        /// Runs on every return to the foreground. Most subscriptions below remove the same handler
        /// before adding it, so repeated resumes leave one handler per event instead of stacking
        /// them; stacked handlers would make a single tap run several times.
        /// </summary>
        protected override void OnResume()
        {
            // The tutorial runs before the handlers are attached. It opens the settings panel and
            // the thumbnail strip through their toggle methods, so the views it points at are on
            // screen.
            OpenTutorial();

            AddNecessoryFont();

            base.OnResume();

            // Webview scrolled
            if ((int)Build.VERSION.SdkInt <= 22)
            {
                // The ScrollChange event on View needs API level 23. On API 22 and lower the
                // activity registers itself as a ViewTreeObserver scroll listener instead and
                // receives OnScrollChanged.
                FindViewById<ScrollView>(Resource.Id.bookViewForFixedOrEpub).ViewTreeObserver.AddOnScrollChangedListener(this);
                // Reports the current scroll position once right away, because the listener fires
                // only on later scroll changes.
                OnScrollChanged();
            }
            else
            {
                // From API 23 on, the view's own scroll event hands the new ScrollY directly to
                // WebviewScrolled.
                FindViewById<ScrollView>(Resource.Id.bookViewForFixedOrEpub).ScrollChange += WebviewScrolled;
            }

            FindViewById<ImageView>(Resource.Id.arrowBackImgView).Click -= BackPressed;
            FindViewById<ImageView>(Resource.Id.arrowBackImgView).Click += BackPressed;

            FindViewById<ImageView>(Resource.Id.tocImgView).Click -= ShowTOC;
            FindViewById<ImageView>(Resource.Id.tocImgView).Click += ShowTOC;

            FindViewById<ImageView>(Resource.Id.optionsImageView).Click -= SearchOption;
            FindViewById<ImageView>(Resource.Id.optionsImageView).Click += SearchOption;

            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Click -= AddBookmark;
            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Click += AddBookmark;

            FindViewById<ImageView>(Resource.Id.addTextImgView).Click -= ShowFontSizes;
            FindViewById<ImageView>(Resource.Id.addTextImgView).Click += ShowFontSizes;

            FindViewById<ImageView>(Resource.Id.addNoteImgView).Click -= ShowHighlightNoteOptions;
            FindViewById<ImageView>(Resource.Id.addNoteImgView).Click += ShowHighlightNoteOptions;

            FindViewById<ImageView>(Resource.Id.deleteImgView).Click -= DeleteHighlight;
            FindViewById<ImageView>(Resource.Id.deleteImgView).Click += DeleteHighlight;

            FindViewById<ImageView>(Resource.Id.addHighlightImgView).Click -= AddHighlight;
            FindViewById<ImageView>(Resource.Id.addHighlightImgView).Click += AddHighlight;

            FindViewById<ImageView>(Resource.Id.addCommentImgView).Click -= AddNote;
            FindViewById<ImageView>(Resource.Id.addCommentImgView).Click += AddNote;

            FindViewById<ImageView>(Resource.Id.closeAddNotePopUp).Click -= CloseAddNotePopup;
            FindViewById<ImageView>(Resource.Id.closeAddNotePopUp).Click += CloseAddNotePopup;

            FindViewById<Button>(Resource.Id.btnSaveNote).Click -= SubmitNote;
            FindViewById<Button>(Resource.Id.btnSaveNote).Click += SubmitNote;

            FindViewById<ImageView>(Resource.Id.parameterImgView).Click -= ShowReaderOptions;
            FindViewById<ImageView>(Resource.Id.parameterImgView).Click += ShowReaderOptions;

            FindViewById<Button>(Resource.Id.cancelSearchBtn).Click -= ShowBookmarks;
            FindViewById<Button>(Resource.Id.cancelSearchBtn).Click += ShowBookmarks;

            FindViewById<Button>(Resource.Id.notesNhighlightsBtn).Click -= ShowNotes;
            FindViewById<Button>(Resource.Id.notesNhighlightsBtn).Click += ShowNotes;

            FindViewById<Button>(Resource.Id.myBookBtn).Click -= NavigateToAuthorized;
            FindViewById<Button>(Resource.Id.myBookBtn).Click += NavigateToAuthorized;

            // Page-renderer setup. For EPUB books silo is null and the whole block is skipped.
            if (silo != null)
            {
                silo.OnPageTurned -= Silo_OnPageTurned;
                silo.OnPageTurned += Silo_OnPageTurned;

                // The load event is subscribed before LoadData starts the background
                // initialization, so the event cannot fire before a handler is attached.
                if (!isConfigurationLoaded)
                {
                    silo.OnConfigurationLoaded -= Engine_OnConfigurationLoaded;
                    silo.OnConfigurationLoaded += Engine_OnConfigurationLoaded;

                    LoadData();
                }

                // Resume runs on every return to the foreground and pairs with the Pause call in
                // OnPause.
                silo.Resume();
            }

            FindViewById<ImageView>(Resource.Id.closeButton).Click -= CloseBookmarks;
            FindViewById<ImageView>(Resource.Id.closeButton).Click += CloseBookmarks;

            FindViewById<ImageView>(Resource.Id.closeNotesNHighlightsButton).Click -= CloseNotesAndHighlights;
            FindViewById<ImageView>(Resource.Id.closeNotesNHighlightsButton).Click += CloseNotesAndHighlights;

            FindViewById<ImageView>(Resource.Id.imgViewExpandPageSlider).Click -= imageSlideViewToggle;
            FindViewById<ImageView>(Resource.Id.imgViewExpandPageSlider).Click += imageSlideViewToggle;

            // Dragging the seek bar turns pages while it moves, through SeekbarProgressChanged.
            // Releasing it calls the renderer's SeekDone through SeekbarSeekDone.
            FindViewById<SeekBar>(Resource.Id.sb).ProgressChanged -= SeekbarProgressChanged;
            FindViewById<SeekBar>(Resource.Id.sb).ProgressChanged += SeekbarProgressChanged;

            FindViewById<SeekBar>(Resource.Id.sb).StopTrackingTouch -= SeekbarSeekDone;
            FindViewById<SeekBar>(Resource.Id.sb).StopTrackingTouch += SeekbarSeekDone;

            FindViewById<TextView>(Resource.Id.lblPageNo).Click -= JumpToPage;
            FindViewById<TextView>(Resource.Id.lblPageNo).Click += JumpToPage;

            //To change text alignment
            FindViewById<Button>(Resource.Id.myBookBtn).TextAlignment = TextAlignment.TextStart;
            FindViewById<Button>(Resource.Id.cancelSearchBtn).TextAlignment = TextAlignment.TextStart;

            // All seven size labels share ResizeContent, which tells them apart by view id.
            FindViewById<TextView>(Resource.Id.txtFontSize8).Click -= ResizeContent;
            FindViewById<TextView>(Resource.Id.txtFontSize8).Click += ResizeContent;

            FindViewById<TextView>(Resource.Id.txtFontSize9).Click -= ResizeContent;
            FindViewById<TextView>(Resource.Id.txtFontSize9).Click += ResizeContent;

            FindViewById<TextView>(Resource.Id.txtFontSize10).Click -= ResizeContent;
            FindViewById<TextView>(Resource.Id.txtFontSize10).Click += ResizeContent;

            FindViewById<TextView>(Resource.Id.txtFontSize11).Click -= ResizeContent;
            FindViewById<TextView>(Resource.Id.txtFontSize11).Click += ResizeContent;

            FindViewById<TextView>(Resource.Id.txtFontSize12).Click -= ResizeContent;
            FindViewById<TextView>(Resource.Id.txtFontSize12).Click += ResizeContent;

            FindViewById<TextView>(Resource.Id.txtFontSize13).Click -= ResizeContent;
            FindViewById<TextView>(Resource.Id.txtFontSize13).Click += ResizeContent;

            FindViewById<TextView>(Resource.Id.txtFontSize14).Click -= ResizeContent;
            FindViewById<TextView>(Resource.Id.txtFontSize14).Click += ResizeContent;

            // Only a submitted query runs SearchText; typing alone does not search.
            var searchText = FindViewById<SearchView>(Resource.Id.searchView);
            searchText.QueryTextSubmit -= SearchText;
            searchText.QueryTextSubmit += SearchText;

            // The close button inside the platform SearchView has no id in this app's resources,
            // so it is looked up by the framework name search_close_btn.
            int id = searchText.Context.Resources.GetIdentifier("android:id/search_close_btn", null, null);
            ImageView clearButton = searchText.FindViewById<ImageView>(id);
            clearButton.Click += ClearedSearchView;

            FindViewById<ImageView>(Resource.Id.cancelSearchImgView).Click -= CloseSearchWindow;
            FindViewById<ImageView>(Resource.Id.cancelSearchImgView).Click += CloseSearchWindow;
        }

        /// <summary>
        /// Setting the query to empty with submit set to false clears the box without triggering
        /// SearchText. ApolloClone is then asked to remove the highlighting added for the last
        /// search.
        /// </summary>
        private void ClearedSearchView(object sender, EventArgs e)
        {
            FindViewById<SearchView>(Resource.Id.searchView).SetQuery("", false);
            this.apollo.RemoveSearchedKeyword();
        }

        /// <summary>
        /// Closes the search results and returns to the EPUB reading view. The search options bar
        /// reappears, and the results list and any bookmark, notes or contents layout are hidden.
        /// The toolbar buttons disabled while those layouts were open are enabled again.
        /// </summary>
        private void CloseSearchWindow(object sender, EventArgs e)
        {
            FindViewById<RelativeLayout>(Resource.Id.layoutOptions).Visibility = ViewStates.Visible;
            FindViewById<RelativeLayout>(Resource.Id.imageRuler).Visibility = ViewStates.Gone;
            FindViewById<ViewPager>(Resource.Id.bookView).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.bookViewLinearLayout).Visibility = ViewStates.Visible;
            FindViewById<LinearLayout>(Resource.Id.bookmarksLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.notesNhighlightsLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.tocLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.llSearchDetail).Visibility = ViewStates.Gone;

            FindViewById<ImageView>(Resource.Id.optionsImageView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.addTextImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.addNoteImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.tocImgView).Enabled = true;
        }

        /// <summary>
        /// Handler for API 23 and later; e.ScrollY is the scroll view's new vertical offset.
        /// </summary>
        private void WebviewScrolled(object sender, View.ScrollChangeEventArgs e)
        {
            // Used to track scroll on the web page for scroll to text.
            this.apollo.TrackScroll(e.ScrollY);
        }

        /// <summary>
        /// Lets the Tutorial helper handle a reader launch, then builds the reader walkthrough once
        /// per process while the static showReaderTutorial flag is still set.
        /// </summary>
        void OpenTutorial()
        {
            GC.Collect();

            Tutorial.ReaderLaunchesFirstTime(this);

            if(showReaderTutorial)
            {
                // On this first run both toggles open their panels, so the settings panel and the
                // thumbnail strip are visible for the tutorial. imageSlideViewToggle also flips
                // isPageSliderOpen to true.
                ShowReaderOptions(null, null);
                imageSlideViewToggle(null, null);

                // The two static lists are parallel: the text at each index is the caption for the
                // view at the same index. A new step must be added to both lists in the same
                // order, or the captions shift onto the wrong views.
                OverallHelperClass.views = new List<View>();
                OverallHelperClass.content = new List<string>();
                OverallHelperClass.views.Add(FindViewById<Button>(Resource.Id.cancelSearchBtn));
                OverallHelperClass.content.Add("စာမျက်နှာတိုင်းတွင် နှစ်သက်မှတ်သားလိုသည့် စာကြောင်းများကို ဟိုက်လိုက်လုပ်ကာ မှတ်သားထားနိုင်ပါသည်။");
                OverallHelperClass.views.Add(FindViewById<Button>(Resource.Id.myBookBtn));
                OverallHelperClass.content.Add("ကျွနု်ပ်၏စာအုပ်များ ကိုနှိပ်ကာ ဝယ်ယူငှားရမ်းထားသည့် စာမျက်နှာသို့ ပြန်လည်သွားရောက် နိုင်ပါသည်။");
                OverallHelperClass.views.Add(FindViewById<LinearLayout>(Resource.Id.bookViewLinearLayout));
                OverallHelperClass.content.Add("ဖတ်ရှုသူ၏ လက်နှစ်ချောင်းဖြင့် စာမျက်နှာ အချုံ့အချဲ့ကို လုပ်ဆောင်နိုင်ပါသည်။");
                OverallHelperClass.views.Add(FindViewById<ImageView>(Resource.Id.imgViewExpandPageSlider));
                OverallHelperClass.content.Add("ထိုအစက်လေးများကို နှိပ်ကာ မိမိရောက်ရှိနေသော စာမျက်နှာကို ကြည့်နိုင်ရုံသာမက စာမျက်နှာပုံစံဖြင့် နောက်စာမျက်နှာများသို့ သွားရောက်နိုင်ပါသည်။");
                OverallHelperClass.views.Add(FindViewById<SeekBar>(Resource.Id.sb));
                OverallHelperClass.content.Add("စာမျက်နှာအောက်ဆုံး၏ အပြာကြောင်းတွင် မိမိရောက်ရှိနေသော စာမျက်နှာကို သိရှိနိုင်ပြီး Slide Bar အားရွေ့အား အခြားစာမျက်နှာများသို့ ပြောင်းရွေ့နိုင်ပါသည်။");
                // The last argument is the key that the tutorial helper receives for this
                // walkthrough.
                Tutorial.CreateTutorialForReader(this, OverallHelperClass.views, OverallHelperClass.content, "ReaderLaunchTutorial");
                // Cleared only after the tutorial is created, so later resumes, and later
                // BookReader instances in the same process, skip it.
                showReaderTutorial = false;
            }
        }

        /// <summary>
        /// Called when the user lifts a finger from the seek bar. The null-conditional call does
        /// nothing for EPUB books, which have no page renderer.
        /// </summary>
        private void SeekbarSeekDone(object sender, SeekBar.StopTrackingTouchEventArgs e)
        {
            silo?.SeekDone();
        }

        /// <summary>
        /// Handle slide view option
        /// </summary>
        private void SeekbarProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
        {
            // Only drags by the user turn pages. Silo_OnPageTurned sets seekbar.Progress itself,
            // and without this check that update would raise this event and turn the page again.
            // Progress is 1-based (page 5 shows as 5), so 1 is subtracted to get the renderer's
            // 0-based index.
            if (e.FromUser)
            {
                silo.TurnPage(e.Progress - 1, true);
            }
        }

        /// <summary>
        /// To jump to page
        /// </summary>
        private void JumpToPage(object sender, EventArgs e)
        {
            // The dialog texts use a typeface chosen by the selected language. For any other
            // language, font stays null and is passed to TypefaceMethod as null.
            Android.Graphics.Typeface font = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                font = Android.Graphics.Typeface.CreateFromAsset(Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                font = Android.Graphics.Typeface.CreateFromAsset(Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            // ClassNumber opens a numeric keyboard for the page number.
            var input = new EditText(this) { InputType = InputTypes.ClassNumber };

            alert.SetTitle(FontHelper.TypefaceMethod(font, this.Resources.GetString(Resource.String.jump_to_page)));
            alert.SetView(input);
            // Not cancellable, so the dialog closes only through its two buttons.
            alert.SetCancelable(false);
            alert.SetPositiveButton(FontHelper.TypefaceMethod(font, this.Resources.GetString(Resource.String.save)), (senderAlert, args) =>
            {
                try // We need try catch on this 'parse' method because if user input some value different from number there will be format exception
                {
                    // The typed page is 1-based: entering 12 turns to index 11. Empty text, or a
                    // number too large for an int, also throws, and the empty catch leaves the
                    // page unchanged.
                    int page = int.Parse(input.Text);
                    silo.TurnPage(page - 1, false);
                }
                catch (Exception)
                {
                }
            });
            // Cancel has nothing to do; the dialog closes by itself when either button is pressed.
            alert.SetNegativeButton(FontHelper.TypefaceMethod(font, this.Resources.GetString(Resource.String.cancel)), (senderAlert, args) =>
            {
                
            });
            alert.Show();
        }

        private void SeekbarStoppedTrackingTouch(object sender, SeekBar.StopTrackingTouchEventArgs e)
        {
            // Progress 0 is clamped to page 0, and any other value n maps to page n - 1, so both 0
            // and 1 open the first page.
            silo.TurnPage(((SeekBar)sender).Progress == 0 ? 0 : ((SeekBar)sender).Progress - 1, false);
        }

        /// <summary>
        /// Toggles the thumbnail strip. The visibility is set from the old flag value and the flag
        /// is flipped afterward, so after each call the flag matches the strip's visibility. Both
        /// the strip and the imageRuler layout request a new layout pass, so the change is measured
        /// and drawn.
        /// </summary>
        public void imageSlideViewToggle(object sender, EventArgs e)
        {
            RelativeLayout imageRuler = FindViewById<RelativeLayout>(Resource.Id.imageRuler);

            if (isPageSliderOpen)
            {
                pageThumbnailScrollView.Visibility = ViewStates.Gone;
            }
            else
            {
                pageThumbnailScrollView.Visibility = ViewStates.Visible;
            }

            pageThumbnailScrollView.RequestLayout();
            imageRuler.RequestLayout();

            isPageSliderOpen = !isPageSliderOpen;
        }

        /// <summary>
        /// Hides the add-note popup, the same way CloseAddNotePopup does.
        /// </summary>
        private void SubmitNote(object sender, EventArgs e)
        {
            FindViewById<RelativeLayout>(Resource.Id.layoutAddNote).Visibility = ViewStates.Gone;
        }

        private void CloseAddNotePopup(object sender, EventArgs e)
        {
            FindViewById<RelativeLayout>(Resource.Id.layoutAddNote).Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Shows the note popup over the reader. SubmitNote and CloseAddNotePopup both hide it
        /// again.
        /// </summary>
        private void AddNote(object sender, EventArgs e)
        {
            FindViewById<RelativeLayout>(Resource.Id.layoutAddNote).Visibility = ViewStates.Visible;
        }

        private void AddHighlight(object sender, EventArgs e)
        {
        }

        private void DeleteHighlight(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Toggles the highlight and note tools behind the add-note icon. Opening them also hides
        /// the font-size list, the settings panel, the options layout and the note popup, and
        /// resets the font, settings and options icons to their closed images. Closing changes only
        /// this panel.
        /// </summary>
        private void ShowHighlightNoteOptions(object sender, EventArgs e)
        {
            if (!isHighlightNoteOptionsVisible) // show highlight and note options
            {
                FindViewById<ImageView>(Resource.Id.addNoteImgView).SetImageResource(Resource.Drawable.btn_addNote_autogen);
                FindViewById<LinearLayout>(Resource.Id.addHighlightAndCommentLayout).Visibility = ViewStates.Visible;
                isHighlightNoteOptionsVisible = true;

                // other setting
                FindViewById<ScrollView>(Resource.Id.fontSizeScrollView).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.addTextImgView).SetImageResource(Resource.Drawable.AddText);
                FindViewById<LinearLayout>(Resource.Id.sizeLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.parameterImgView).SetImageResource(Resource.Drawable.btn_settings);
                FindViewById<RelativeLayout>(Resource.Id.optionsLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.optionsImageView).SetImageResource(Resource.Drawable.AddDotExb);
                FindViewById<RelativeLayout>(Resource.Id.layoutAddNote).Visibility = ViewStates.Gone;
            }
            else if (isHighlightNoteOptionsVisible == true)
            {
                // Hide all highlight and note options
                FindViewById<ImageView>(Resource.Id.addNoteImgView).SetImageResource(Resource.Drawable.btn_addnote);
                FindViewById<LinearLayout>(Resource.Id.addHighlightAndCommentLayout).Visibility = ViewStates.Gone;
                isHighlightNoteOptionsVisible = false;
            }
        }

        /// <summary>
        /// Maps each size label to a font size for ApolloClone. The labels 8 to 14 step the size by
        /// 2 from 8, so txtFontSize8 gives 8, txtFontSize11 gives 14 and txtFontSize14 gives 20. A
        /// TextView sender with any other id sets no size but still closes the panel.
        /// </summary>
        private void ResizeContent(object sender, EventArgs e)
        {
            TextView clickedView = sender as TextView;

            if (clickedView.Id == Resource.Id.txtFontSize8)
            {
                apollo.SetFontSize(8);
            }
            else if (clickedView.Id == Resource.Id.txtFontSize9)
            {
                apollo.SetFontSize(10);
            }
            else if (clickedView.Id == Resource.Id.txtFontSize10)
            {
                apollo.SetFontSize(12);
            }
            else if (clickedView.Id == Resource.Id.txtFontSize11)
            {
                apollo.SetFontSize(14);
            }
            else if (clickedView.Id == Resource.Id.txtFontSize12)
            {
                apollo.SetFontSize(16);
            }
            else if (clickedView.Id == Resource.Id.txtFontSize13)
            {
                apollo.SetFontSize(18);
            }
            else if (clickedView.Id == Resource.Id.txtFontSize14)
            {
                apollo.SetFontSize(20);
            }

            // After a choice the panel closes and its flag is cleared, so the next tap on the font
            // icon opens it again.
            FindViewById<ImageView>(Resource.Id.addTextImgView).SetImageResource(Resource.Drawable.AddText);
            FindViewById<ScrollView>(Resource.Id.fontSizeScrollView).Visibility = ViewStates.Gone;
            isFontSizeVisible = false;
        }

        /// <summary>
        /// Toggles the font-size list. Opening it hides the settings panel, the options layout, the
        /// highlight tools and the note popup, and resets their icons. Closing hides only the list.
        /// </summary>
        private void ShowFontSizes(object sender, EventArgs e)
        {
            if (!isFontSizeVisible) // show font sizes
            {
                FindViewById<ImageView>(Resource.Id.addTextImgView).SetImageResource(Resource.Drawable.AddTEXT);
                FindViewById<ScrollView>(Resource.Id.fontSizeScrollView).Visibility = ViewStates.Visible;
                isFontSizeVisible = true;

                // other setting
                FindViewById<LinearLayout>(Resource.Id.sizeLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.parameterImgView).SetImageResource(Resource.Drawable.btn_settings);
                FindViewById<RelativeLayout>(Resource.Id.optionsLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.optionsImageView).SetImageResource(Resource.Drawable.AddDotExb);
                FindViewById<LinearLayout>(Resource.Id.addHighlightAndCommentLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.addNoteImgView).SetImageResource(Resource.Drawable.btn_addnote);
                FindViewById<RelativeLayout>(Resource.Id.layoutAddNote).Visibility = ViewStates.Gone;
            }
            else if (isFontSizeVisible)
            {
                FindViewById<ImageView>(Resource.Id.addTextImgView).SetImageResource(Resource.Drawable.AddText);
                FindViewById<ScrollView>(Resource.Id.fontSizeScrollView).Visibility = ViewStates.Gone;
                isFontSizeVisible = false;
            }
        }

        /// <summary>
        /// Adds or removes a bookmark for the current position. The choice comes from comparing the
        /// bookmark icon's bitmap pixel by pixel (Bitmap.SameAs) with the plain and the selected
        /// drawable, so the icon holds the bookmark state. Any other image skips both branches.
        /// </summary>
        private async void AddBookmark(object sender, EventArgs e)
        {
            List<Bookmark> bookmarksAdd = new List<Bookmark>();

            Android.Graphics.Typeface font = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                font = Android.Graphics.Typeface.CreateFromAsset(Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                font = Android.Graphics.Typeface.CreateFromAsset(Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetCancelable(false);
            alert.SetPositiveButton(FontHelper.TypefaceMethod(font, this.Resources.GetString(Resource.String.save)), (senderAlert, args) =>
            {
                return;
            });

            // These casts need the icon and both drawable resources to be BitmapDrawable
            // instances.
            Bitmap bmp = ((BitmapDrawable)FindViewById<ImageView>(Resource.Id.bookmarkImgView).Drawable).Bitmap;
            Bitmap bookmark = ((BitmapDrawable)Resources.GetDrawable(Resource.Drawable.btn_bookmark)).Bitmap;
            Bitmap bookmarkSelected = ((BitmapDrawable)Resources.GetDrawable(Resource.Drawable.SelectedBookmark)).Bitmap;

            // EPUB bookmarks point at an HTML element; the other types point at a page number.
            if (bookType.ToUpper() == "epub".ToUpper())
            {
                if (bmp.SameAs(bookmark)) // Select bookmark
                {
                    FindViewById<ImageView>(Resource.Id.bookmarkImgView).SetImageResource(Resource.Drawable.SelectedBookmark);
                    isBookmarkSelected = true;

                    // EPUB location format: OPS/ plus the chapter path, #, the element id, then a
                    // comma and the chapter title, for example OPS/Text/ch1.xhtml#p12,Chapter 1.
                    // ListBookmark_ItemClick and ShowBookmarkOnPage split it at the comma and at #
                    // to find the chapter and element again. Both timestamps are UTC in yyyy-MM-dd
                    // HH:mm:ss, and App.DataManager.UserId must parse as an int.
                    bookmarksAdd.Add(new Bookmark
                    {
                        custId = Int32.Parse(App.DataManager.UserId),
                        bookId = Int32.Parse(bookId),
                        date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                        Timestamp = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                        bookmark_text = currentHtmlElementText,
                        location = "OPS/" + apollo.options.pages[apollo.options.currentPage].ContentPath + "#" + currentHtmlElementId + "," + apollo.options.pages[apollo.options.currentPage].Title
                    });

                    await App.DataManager.AddBookmark(bookmarksAdd);
                }
                else if (bmp.SameAs(bookmarkSelected)) // Remove bookmark
                {
                    // Removal sends a record in the same location format as an addition, built
                    // from the element currently reported to ShowBookmarkOnPage.
                    FindViewById<ImageView>(Resource.Id.bookmarkImgView).SetImageResource(Resource.Drawable.btn_bookmark);
                    isBookmarkSelected = false;
                    bookmarksAdd.Add(
                    new Bookmark
                    {
                        custId = Int32.Parse(App.DataManager.UserId),
                        bookId = Int32.Parse(bookId),
                        Timestamp = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                        date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                        bookmark_text = currentHtmlElementText,
                        location = "OPS/" + apollo.options.pages[apollo.options.currentPage].ContentPath + "#" + currentHtmlElementId + "," + apollo.options.pages[apollo.options.currentPage].Title
                    });

                    await App.DataManager.RemoveBookmark(bookmarksAdd);
                }
            }
            else
            {
                // Takes the current page from the label text. "3 / 120" splits at '/' into "3 ",
                // and removing the spaces gives "3". The location is then "3,3.Html", and
                // LoadBookmark and ListBookmark_ItemClick compare or parse the part before its
                // comma.
                var pageNo = FindViewById<TextView>(Resource.Id.lblPageNo).Text?.Split('/')[0]?.Replace(" ", "");
                if (bmp.SameAs(bookmark)) // Select bookmark
                {

                    // The bookmark event is logged only when a network is available; the
                    // AddBookmark call is made either way.
                    if (App.NetworkHelper.IsNetworkAvailable())
                    {
                        App.DataManager.LogEvent("26", "For Page " + pageNo, this.bookCategory, null, this.bookId, "3");
                    }

                    FindViewById<ImageView>(Resource.Id.bookmarkImgView).SetImageResource(Resource.Drawable.SelectedBookmark);
                    isBookmarkSelected = true;
                    bookmarksAdd.Add(
                    new Bookmark
                    {
                        custId = Int32.Parse(App.DataManager.UserId),
                        bookId = Int32.Parse(bookId),
                        date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                        Timestamp = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                        location = pageNo + "," + pageNo + ".Html"
                    });

                    await App.DataManager.AddBookmark(bookmarksAdd);
                }
                else if (bmp.SameAs(bookmarkSelected)) // Remove bookmark
                {
                    FindViewById<ImageView>(Resource.Id.bookmarkImgView).SetImageResource(Resource.Drawable.btn_bookmark);
                    isBookmarkSelected = false;
                    bookmarksAdd.Add(
                    new Bookmark
                    {
                        custId = Int32.Parse(App.DataManager.UserId),
                        bookId = Int32.Parse(bookId),
                        Timestamp = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                        date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                        location = pageNo + "," + pageNo + ".Html"
                    });

                    await App.DataManager.RemoveBookmark(bookmarksAdd);
                }
            }
        }

        /// <summary>
        /// Returns from the notes list to the EPUB scroll view and re-enables the toolbar buttons
        /// that ShowNotes disabled.
        /// </summary>
        private void CloseNotesAndHighlights(object sender, EventArgs e)
        {
            FindViewById<LinearLayout>(Resource.Id.bookViewLinearLayout).Visibility = ViewStates.Visible;
            FindViewById<LinearLayout>(Resource.Id.bookmarksLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.notesNhighlightsLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.tocLayout).Visibility = ViewStates.Gone;
            FindViewById<ImageView>(Resource.Id.optionsImageView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.addTextImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.addNoteImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.tocImgView).Enabled = true;
        }

        /// <summary>
        /// Leaves the bookmark list. ShowBookmarks hid the bookmark icon and disabled the toolbar,
        /// so both are restored here as well as the reading view.
        /// </summary>
        private void CloseBookmarks(object sender, EventArgs e)
        {
            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Visibility = ViewStates.Visible;

            // PDF and fixed layout return to the page view and refresh the bookmark icon for the
            // page shown. Other formats return to the scroll view.
            if (bookType.ToUpper() == "pdf".ToUpper() || bookType == "FIXED")
            {
                FindViewById<RelativeLayout>(Resource.Id.imageRuler).Visibility = ViewStates.Visible;
                // The page number is read from the label in the same way as in AddBookmark;
                // Int32.Parse needs the label to start with a number.
                var pageNo = FindViewById<TextView>(Resource.Id.lblPageNo).Text?.Split('/')[0]?.Replace(" ", "");
                this.LoadBookmark(Int32.Parse(pageNo));
                FindViewById<ViewPager>(Resource.Id.bookView).Visibility = ViewStates.Visible;
                FindViewById<LinearLayout>(Resource.Id.bookViewLinearLayout).Visibility = ViewStates.Gone;
            }
            else
            {
                FindViewById<RelativeLayout>(Resource.Id.imageRuler).Visibility = ViewStates.Gone;
                FindViewById<ViewPager>(Resource.Id.bookView).Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.bookViewLinearLayout).Visibility = ViewStates.Visible;
            }

            FindViewById<LinearLayout>(Resource.Id.bookmarksLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.notesNhighlightsLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.tocLayout).Visibility = ViewStates.Gone;
            FindViewById<ImageView>(Resource.Id.optionsImageView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.addTextImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.addNoteImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.tocImgView).Enabled = true;
        }

        /// <summary>
        /// Toggles the table of contents. Opening it rebuilds the list from the NCX file each time
        /// and closes the other option panels. It disables every toolbar button except the contents
        /// icon, which stays enabled so the panel can be closed. Closing hides the bookmark, notes
        /// and contents layouts and re-enables the buttons.
        /// </summary>
        private void ShowTOC(object sender, EventArgs e)
        {
            if(isTOCVisible)
            {
                FindViewById<ImageView>(Resource.Id.tocImgView).SetImageResource(Resource.Drawable.btntoc);
                isTOCVisible = false;
                FindViewById<LinearLayout>(Resource.Id.bookmarksLayout).Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.notesNhighlightsLayout).Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.tocLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.optionsImageView).Enabled = true;
                FindViewById<ImageView>(Resource.Id.bookmarkImgView).Enabled = true;
                FindViewById<ImageView>(Resource.Id.addTextImgView).Enabled = true;
                FindViewById<ImageView>(Resource.Id.addNoteImgView).Enabled = true;
                FindViewById<ImageView>(Resource.Id.tocImgView).Enabled = true;
            }
            else if (!isTOCVisible) // show TOC
            {
                FindViewById<ImageView>(Resource.Id.tocImgView).SetImageResource(Resource.Drawable.btntoccancel);
                isTOCVisible = true;
                FindViewById<ViewPager>(Resource.Id.bookView).Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.bookmarksLayout).Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.notesNhighlightsLayout).Visibility = ViewStates.Gone;
                FindViewById<LinearLayout>(Resource.Id.tocLayout).Visibility = ViewStates.Visible;
                // The settings flag is cleared here because sizeLayout is hidden further down, so
                // the next tap on settings opens the panel rather than closing it.
                isReaderOptionVisible = false;
                var listToc = this.FindViewById(Resource.Id.tocListView) as ListView;
                // The rows come from the same ReadNCXFileForSingleFile call that filled tocList in
                // OnCreate, in the same order, so ListToc_ItemClick uses a row's position as a
                // chapter index.
                var tocDataSource = ApolloClone.ReadNCXFileForSingleFile(this.bookId);
                List<AndroidChapterChilds> tocListSrc = new List<AndroidChapterChilds>();
                foreach(var toc in tocDataSource)
                {
                    var newTOC = new AndroidChapterChilds();
                    newTOC.AndroidChildTitle = toc.Title;
                    newTOC.AndroidSubChapterContent = toc.ContentPath;
                    tocListSrc.Add(newTOC);
                }
                listToc.Adapter = new TOCSubchapterAdapter(this, tocListSrc); // Show all the tree items
                listToc.ItemClick += ListToc_ItemClick;

                // Disable buttons that open other layouts
                FindViewById<ImageView>(Resource.Id.optionsImageView).Enabled = false;
                FindViewById<ImageView>(Resource.Id.bookmarkImgView).Enabled = false;
                FindViewById<ImageView>(Resource.Id.addTextImgView).Enabled = false;
                FindViewById<ImageView>(Resource.Id.addNoteImgView).Enabled = false;
                FindViewById<ImageView>(Resource.Id.tocImgView).Enabled = true;

                FindViewById<ImageView>(Resource.Id.addNoteImgView).SetImageResource(Resource.Drawable.btn_addnote);
                FindViewById<LinearLayout>(Resource.Id.addHighlightAndCommentLayout).Visibility = ViewStates.Gone;
                FindViewById<ScrollView>(Resource.Id.fontSizeScrollView).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.addTextImgView).SetImageResource(Resource.Drawable.AddText);
                FindViewById<LinearLayout>(Resource.Id.sizeLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.parameterImgView).SetImageResource(Resource.Drawable.btn_settings);
                FindViewById<RelativeLayout>(Resource.Id.optionsLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.optionsImageView).SetImageResource(Resource.Drawable.AddDotExb);
                FindViewById<RelativeLayout>(Resource.Id.layoutAddNote).Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Closes the contents panel in the same way ShowTOC does on its second tap, then scrolls
        /// ApolloClone to the chapter whose index equals the tapped row.
        /// </summary>
        private void ListToc_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            FindViewById<ImageView>(Resource.Id.tocImgView).SetImageResource(Resource.Drawable.btntoc);
            isTOCVisible = false;
            FindViewById<LinearLayout>(Resource.Id.bookmarksLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.notesNhighlightsLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.tocLayout).Visibility = ViewStates.Gone;
            FindViewById<ImageView>(Resource.Id.optionsImageView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.addTextImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.addNoteImgView).Enabled = true;
            FindViewById<ImageView>(Resource.Id.tocImgView).Enabled = true;

            var position = e.Position;
            apollo.ScrollTo(position);
        }

        /// <summary>
        /// Opens the bookmark list in place of the reading view. The progress dialog stays up while
        /// GetBookmarks is awaited, and a null result is shown as an empty list. The bookmark icon
        /// is hidden and the toolbar disabled until CloseBookmarks restores them.
        /// </summary>
        private async void ShowBookmarks(object sender, EventArgs e)
        {
            this.progressDialog.Show();

            App.DataManager.LogEvent("27", "From reader", this.bookCategory, null, this.bookId, "3");

            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Visibility = ViewStates.Gone;
            FindViewById<RelativeLayout>(Resource.Id.imageRuler).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.bookViewLinearLayout).Visibility = ViewStates.Gone;
            FindViewById<ViewPager>(Resource.Id.bookView).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.notesNhighlightsLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.bookmarksLayout).Visibility = ViewStates.Visible;
            FindViewById<LinearLayout>(Resource.Id.tocLayout).Visibility = ViewStates.Gone;
            isReaderOptionVisible = false;
            FindViewById<LinearLayout>(Resource.Id.sizeLayout).Visibility = ViewStates.Gone;
            FindViewById<ImageView>(Resource.Id.optionsImageView).Enabled = false;
            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Enabled = false;
            FindViewById<ImageView>(Resource.Id.addTextImgView).Enabled = false;
            FindViewById<ImageView>(Resource.Id.addNoteImgView).Enabled = false;
            FindViewById<ImageView>(Resource.Id.tocImgView).Enabled = false;

            var listBookmark = this.FindViewById<ListView>(Resource.Id.listBookmark);
            List<Bookmark> bookmarks = await App.DataManager.GetBookmarks(this.bookId);
            if (bookmarks == null) bookmarks = new List<Bookmark>();
            listBookmark.Adapter = new BookmarkAdapter(this, bookmarks, this.bookType, this.tocList);
            // Removing the handler first keeps a single subscription when the list is opened
            // again.
            listBookmark.ItemClick -= this.ListBookmark_ItemClick;
            listBookmark.ItemClick += ListBookmark_ItemClick;

            this.progressDialog.Hide();
        }

        /// <summary>
        /// Jumps to the tapped bookmark, then closes the list through CloseBookmarks.
        /// </summary>
        private void ListBookmark_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var listView = sender as ListView;

            if (listView is null)
            {
                return;
            }

            var bookmark = listView.Adapter as BookmarkAdapter;

            var item = bookmark[e.Position];

            if (this.bookType.ToUpper() == "epub".ToUpper())
            {
                // For EPUB, a location such as OPS/Text/ch1.xhtml#p12,Chapter 1 becomes
                // OPS/Text/ch1.xhtml#p12 once the title is dropped. That splits into the chapter
                // file OPS/Text/ch1.xhtml and the element id p12. Without a #, both parts are the
                // whole location.
                var wholeLocation = item.location.Contains(',') ? item.location.Split(',')[0] : item.location;
                string locationName = wholeLocation.Contains('#') ? wholeLocation.Split('#')[0] : wholeLocation;
                string htmlElementText = wholeLocation.Contains('#') ? wholeLocation.Split('#')[1] : wholeLocation;
                // Remove(0, 4) strips the four-character OPS/ prefix so the name can be compared
                // with tocList paths. The result is the chapter index, or -1 when no chapter
                // matches, and the location name must be at least four characters long.
                var tocListPath = tocList.FindIndex(p => p.ContentPath.Equals(locationName.Remove(0, 4)));
                apollo.SetExtraOffsetToJumpForBm(tocListPath, htmlElementText);
                // The target position carries a bookmark, so the icon is shown as selected without
                // a new query.
                FindViewById<ImageView>(Resource.Id.bookmarkImgView).SetImageResource(Resource.Drawable.SelectedBookmark);
            }
            else
            {
                // Page-type locations are either a bare number or the number,number.Html form that
                // AddBookmark writes. "7" parses directly, and "3,3.Html" fails the first parse
                // and gives 3 from its first part. If both parses fail, page stays 0 and TurnPage
                // receives -1.
                int page;
                if (!int.TryParse(item.location, out page) && item.location.Contains(","))
                {
                    int.TryParse(item.location.Split(',')[0], out page);
                }

                // We work with 0 based indexes so we always need to subtract the displayed index
                silo.TurnPage(page - 1, false);
            }
            // For PDF and fixed-layout books, CloseBookmarks also refreshes the bookmark icon from
            // the page label.
            CloseBookmarks(null, null);
        }

        /// <summary>
        /// Shows every highlight and note of the book. GetHighlights returns groups keyed by
        /// chapter index (pageNo). Each entry is copied into a flat Highlight object carrying that
        /// index and the chapter title from tocList, so pageNo must be a valid index there. The
        /// adapter receives both the flat list and the original groups.
        /// </summary>
        private async void ShowNotes(object sender, EventArgs e)
        {
            FindViewById<LinearLayout>(Resource.Id.bookViewLinearLayout).Visibility = ViewStates.Gone;
            FindViewById<ViewPager>(Resource.Id.bookView).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.bookmarksLayout).Visibility = ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.notesNhighlightsLayout).Visibility = ViewStates.Visible;
            FindViewById<LinearLayout>(Resource.Id.tocLayout).Visibility = ViewStates.Gone;
            isReaderOptionVisible = false;
            FindViewById<LinearLayout>(Resource.Id.sizeLayout).Visibility = ViewStates.Gone;
            FindViewById<ImageView>(Resource.Id.optionsImageView).Enabled = false;
            FindViewById<ImageView>(Resource.Id.bookmarkImgView).Enabled = false;
            FindViewById<ImageView>(Resource.Id.addTextImgView).Enabled = false;
            FindViewById<ImageView>(Resource.Id.addNoteImgView).Enabled = false;
            FindViewById<ImageView>(Resource.Id.tocImgView).Enabled = false;

            var listNotes = this.FindViewById<ListView>(Resource.Id.listNotes);
            List<HighlightModel> highlights = await App.DataManager.GetHighlights(this.bookId);
            List<Highlight> newHighlights = new List<Highlight>();
            foreach (var highlight in highlights)
            {
                // Each group's bookId is set to this book's numeric id before the group reaches
                // the adapter.
                highlight.bookId = Int32.Parse(this.bookId);
                foreach (var h in highlight.highlights)
                {
                    Highlight highlightObj = new Highlight();
                    highlightObj.id = h.id;
                    highlightObj.commonAncestorContainer = h.commonAncestorContainer;
                    highlightObj.startContainer = h.startContainer;
                    highlightObj.startOffset = h.startOffset;
                    highlightObj.endContainer = h.endContainer;
                    highlightObj.endOffset = h.endOffset;
                    highlightObj.text = h.text;
                    highlightObj.note = h.note;
                    highlightObj.date = h.date;
                    highlightObj.ChapterName = this.tocList[highlight.pageNo].Title;
                    highlightObj.PageNo = highlight.pageNo;
                    newHighlights.Add(highlightObj);
                }
            }

            listNotes.Adapter = new HighlightAdapter(this, newHighlights, highlights);

            listNotes.ItemClick -= this.ListNotes_ItemClick;
            listNotes.ItemClick += ListNotes_ItemClick;
        }

        /// <summary>
        /// Opens the position of the tapped highlight. Only EPUB books jump; for other types the
        /// list just closes.
        /// </summary>
        private void ListNotes_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var listView = sender as ListView;

            if (listView is null)
            {
                return;
            }

            var highlight = listView.Adapter as HighlightAdapter;

            var item = highlight[e.Position];

            if (this.bookType.ToUpper() == "epub".ToUpper())
            {
                apollo.SetExtraOffsetToJump(item);
            }
            CloseNotesAndHighlights(null, null);
        }

        /// <summary>
        /// Finishes the reader, then runs this activity's OnBackPressed. Depending on inPackage,
        /// that either finishes again or opens MainActivity on the MyBooksSection fragment.
        /// </summary>
        private void NavigateToAuthorized(object sender, EventArgs e)
        {
            this.Finish();
            this.OnBackPressed();
        }

        /// <summary>
        /// Toggles the search options bar (layoutOptions) behind the options icon. Opening it hides
        /// the font list, the settings panel, the highlight tools and the note popup, and resets
        /// their icons. Closing hides only the bar.
        /// </summary>
        private void SearchOption(object sender, EventArgs e)
        {
            if (!isSearchOptionVisible) // show option search
            {
                FindViewById<ImageView>(Resource.Id.optionsImageView).SetImageResource(Resource.Drawable.btn_search_cancel);
                isSearchOptionVisible = true;
                FindViewById<RelativeLayout>(Resource.Id.layoutOptions).Visibility = ViewStates.Visible;

                // other setting
                FindViewById<ScrollView>(Resource.Id.fontSizeScrollView).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.addTextImgView).SetImageResource(Resource.Drawable.AddText);
                FindViewById<LinearLayout>(Resource.Id.sizeLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.addNoteImgView).SetImageResource(Resource.Drawable.btn_addnote);
                FindViewById<LinearLayout>(Resource.Id.addHighlightAndCommentLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.parameterImgView).SetImageResource(Resource.Drawable.btn_settings);
                FindViewById<RelativeLayout>(Resource.Id.layoutAddNote).Visibility = ViewStates.Gone;
            }
            else if (isSearchOptionVisible == true)
            {
                // Hide all options
                FindViewById<ImageView>(Resource.Id.optionsImageView).SetImageResource(Resource.Drawable.AddDotExb);
                isSearchOptionVisible = false;
                FindViewById<RelativeLayout>(Resource.Id.layoutOptions).Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Builds an XPath 1.0 string literal for value. XPath 1.0 literals have no escape
        /// sequences, so a value without apostrophes goes in single quotes and one without double
        /// quotes goes in double quotes. A value containing both is split at each apostrophe into a
        /// concat call: It's "x" becomes concat('It', "'", 's "x"'). value must not be null.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }

            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }

            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

        /// <summary>
        /// Searches every chapter for the submitted text. Each chapter's HTML file under the book's
        /// OPS folder is loaded with HtmlAgilityPack, and XPath finds the text nodes that contain
        /// the query. Each hit becomes a PageLocation with a text snippet. When anything is found
        /// the results list replaces the search options bar and ApolloClone highlights the query;
        /// with no hits the screen stays as it is.
        /// </summary>
        private void SearchText(object sender, SearchView.QueryTextSubmitEventArgs e)
        {

            // Starts at -1 because it is incremented at the top of each iteration, so the first
            // chapter is page 0, matching tocList indexes.
            int pageNumber = -1;
            List<PageLocation> searchedPageLocation = new List<PageLocation>();
            foreach (var toc in this.tocList)
            {
                pageNumber++;
                var doc = new HtmlDocument();
                string fileName = new FileManager().GetFullPath(this.bookId + "/OPS/") + toc.ContentPath;
                var isExisting = new FileManager().ExistsAbsolute(fileName);
                doc.Load(fileName);
                // translate lowercases only the letters A to Z in each text node, and the query is
                // lowercased before ToXPathLiteral quotes it. Latin letters therefore match in any
                // case, while other characters are compared as they appear in the node.
                string xpath = "//html//body//text()[contains(translate(., 'ABCDEFGHIJKLMNOPQRSTUVWXYZ', 'abcdefghijklmnopqrstuvwxyz'), " + ToXPathLiteral(e.Query.ToLower()) + ")]";
                // HtmlAgilityPack's SelectNodes returns null, not an empty collection, when
                // nothing matches, hence the null check below.
                var nodes = doc.DocumentNode.SelectNodes(xpath);
                // The document text is split into lines so that a node's 1-based source line
                // number (Line) can pick the line it came from. Carriage returns and the literal
                // &#160; entity are removed first.
                var allTextLines = doc.DocumentNode.InnerText?.Replace("\r", "").Replace("&#160;", "").Split('\n');
                var lastQueryText = string.Empty;
                int lastQueryIndex = 0;
                if (nodes != null)
                {
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        string query = string.Empty;
                        try
                        {
                            // Any exception while the snippet is built, such as a line index past
                            // the end of allTextLines, skips that node without adding a result.
                            var text = allTextLines[nodes[i].Line - 1];
                            // Lines shorter than 200 characters are shown whole; longer ones are
                            // cut to a snippet around the match.
                            if (text.Length < 200)
                            {
                                query = query + text;
                            }
                            else
                            {
                                var indexOfQueryText = 0;
                                // When several nodes share the same long line, the search resumes
                                // after the previous match (lastQueryIndex), so each hit gets its
                                // own snippet. The first search on a line ignores case, while the
                                // repeat search is case-sensitive (Ordinal).
                                if (!text.Equals(lastQueryText))
                                {
                                    indexOfQueryText = text.IndexOf(e.Query, StringComparison.OrdinalIgnoreCase);
                                    lastQueryIndex = e.Query.Length + indexOfQueryText;
                                }
                                else
                                {
                                    indexOfQueryText = text.IndexOf(e.Query, lastQueryIndex, text.Length - lastQueryIndex, StringComparison.Ordinal);
                                    lastQueryIndex = e.Query.Length + indexOfQueryText;
                                }
                                // A match at index 0, or no match (-1), leaves the snippet empty,
                                // but the result is still added below.
                                if (indexOfQueryText > 0)
                                {
                                    // Worked example: query "cat" found at index 100 in a
                                    // 300-character line. The start is 100 - 30 = 70, and the
                                    // length is min(3 + 53, 300 - 70) = 56, so the snippet covers
                                    // characters 70 to 125. A match before index 30 starts the
                                    // snippet at the match itself.
                                    var snippetStart = indexOfQueryText - 30 < 0 ? indexOfQueryText : indexOfQueryText - 30;
                                    var snippet = text.Substring(snippetStart, Math.Min(e.Query.Length + (text.Length > e.Query.Length + 50 ? e.Query.Length + 50 : 0), text.Length - snippetStart));
                                    query = query + "..." + snippet + "...";
                                }

                            }
                            lastQueryText = text;
                        }
                        catch (Exception)
                        {
                            continue; // Just ignore.
                        }

                        var pos = nodes[i].LinePosition;
                        // Ids count down within a chapter: with three hits the first gets
                        // Reality2, the next Reality1 and the last Reality0. JumpToSearch passes
                        // this id, with the page number, to ApolloClone as the scroll target.
                        searchedPageLocation.Add(new PageLocation
                        {
                            PageNumber = pageNumber,
                            Id = "Reality" + (nodes.Count - (i + 1)),
                            Title = toc.Title,
                            TextSnippet = query
                        });
                    }
                }
            }

            if (searchedPageLocation.Any())
            {
                FindViewById<LinearLayout>(Resource.Id.llSearchDetail).Visibility = ViewStates.Visible;
                FindViewById<RelativeLayout>(Resource.Id.layoutOptions).Visibility = ViewStates.Gone;
                // The options icon stays disabled while results are shown; CloseSearchWindow
                // enables it again.
                FindViewById<ImageView>(Resource.Id.optionsImageView).Enabled = false;
                this.FindViewById<ListView>(Resource.Id.lvSearchResults).Adapter =
                new SearchLayoutAdapter(this, searchedPageLocation);
                this.FindViewById<ListView>(Resource.Id.lvSearchResults).ItemClick -=
                    this.JumpToSearch;
                this.FindViewById<ListView>(Resource.Id.lvSearchResults).ItemClick +=
                   this.JumpToSearch;

                // Highlight all saerched words on the test.
                apollo.HighlightSearchedKyword(e.Query);
            }
        }

        /// <summary>
        /// Scrolls to the tapped search hit by chapter index and element id, then closes the
        /// results and returns to the reading view.
        /// </summary>
        private void JumpToSearch(object sender, AdapterView.ItemClickEventArgs e)
        {

            var listView = sender as ListView;

            if (listView is null)
            {
                return;
            }

            var item = listView.Adapter as SearchLayoutAdapter;

            var searchedItem = item[e.Position];

            this.apollo.SetExtraOffsetToJumpForBm(searchedItem.PageNumber, searchedItem.Id);
            this.CloseSearchWindow(null, null);
        }

        /// <summary>
        /// Toggles the settings panel (sizeLayout). It is public, and OpenTutorial also calls it
        /// with null arguments. Opening hides the search options, the font list, the highlight
        /// tools and the note popup and resets their icons; closing hides only this panel.
        /// </summary>
        public void ShowReaderOptions(object sender, EventArgs e)
        {
            if (!isReaderOptionVisible) // show options not visible
            {
                FindViewById<ImageView>(Resource.Id.parameterImgView).SetImageResource(Resource.Drawable.pressed_settings);
                isReaderOptionVisible = true;
                FindViewById<LinearLayout>(Resource.Id.sizeLayout).Visibility = ViewStates.Visible;

                // other setting
                FindViewById<RelativeLayout>(Resource.Id.layoutOptions).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.optionsImageView).SetImageResource(Resource.Drawable.AddDotExb);
                FindViewById<ScrollView>(Resource.Id.fontSizeScrollView).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.addTextImgView).SetImageResource(Resource.Drawable.AddText);
                FindViewById<LinearLayout>(Resource.Id.addHighlightAndCommentLayout).Visibility = ViewStates.Gone;
                FindViewById<ImageView>(Resource.Id.addNoteImgView).SetImageResource(Resource.Drawable.btn_addnote);
                FindViewById<RelativeLayout>(Resource.Id.layoutAddNote).Visibility = ViewStates.Gone;
            }
            else if (isReaderOptionVisible == true)
            {
                FindViewById<ImageView>(Resource.Id.parameterImgView).SetImageResource(Resource.Drawable.btn_settings);
                isReaderOptionVisible = false;
                FindViewById<LinearLayout>(Resource.Id.sizeLayout).Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Runs the page renderer's Initialize on a thread-pool thread so the UI thread is not
        /// blocked. Completion arrives through the OnConfigurationLoaded event, which
        /// Engine_OnConfigurationLoaded handles.
        /// </summary>
        private void LoadData()
        {
            Task.Run(() =>
            {
                silo.Initialize();
            });
        }

        /// <summary>
        /// Finishes page-renderer setup once the configuration is loaded. Initialize runs from
        /// Task.Run, so this event may arrive on a background thread, and every view change is
        /// therefore posted with RunOnUiThread. The two posted actions run in order.
        /// </summary>
        private void Engine_OnConfigurationLoaded()
        {
            this.RunOnUiThread(() =>
            {
                this.progressDialog.Hide();

                FindViewById<ImageView>(Resource.Id.bookmarkImgView).Clickable = true;
                FindViewById<ImageView>(Resource.Id.bookmarkImgView).Enabled = true;
            });

            this.RunOnUiThread(() =>
            {
                // The thumbnail strip is a horizontal RecyclerView whose adapter reads pages from
                // the renderer; taps go to AdapterOnItemClick.
                layoutManager = new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false);
                recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
                recyclerView.SetLayoutManager(layoutManager);
                adapter = new PageThumbnailAdapter(this, silo);
                adapter.ItemClick += AdapterOnItemClick;
                recyclerView.SetAdapter(adapter);
                recyclerView.RequestLayout();

                // From here on OnResume no longer subscribes the load event or starts LoadData.
                isConfigurationLoaded = true;

                var lblPageNo = FindViewById<TextView>(Resource.Id.lblPageNo);

                if (lblPageNo is null)
                {
                    return;
                }

                // JumpPage is the 0-based page restored in OnCreate, so a stored 4 in a 120-page
                // book reads "5 / 120".
                lblPageNo.Text = string.Format("{0} / {1}", silo.JumpPage + 1, silo?.PageCount ?? 0);
            });
        }

        /// <summary>
        /// Pauses the page renderer whenever the reader leaves the foreground; EPUB books have no
        /// renderer to pause.
        /// </summary>
        protected override async void OnPause()
        {
            base.OnPause();
            silo?.Pause();
        }

        private void BackPressed(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Releases the page renderer and clears both the local field and the shared App.Silo
        /// reference, then disposes the progress dialog.
        /// </summary>
        protected override void OnDestroy()
        {
            silo?.DeInitialize();
            App.Silo = silo = null;

            progressDialog?.Dispose();

            base.OnDestroy();
        }

        /// <summary>
        /// Chooses where back navigation leads. With InPackage set, finishing returns to whichever
        /// screen opened the reader. Otherwise MainActivity is started with fragmentToLoad set to
        /// MyBooksSection, and the reader finishes. base.OnBackPressed runs afterwards in both
        /// cases.
        /// </summary>
        public override void OnBackPressed()
        {
            if (!String.IsNullOrEmpty(this.inPackage))
            {
                this.Finish();
            }
            else
            {
                var intent = new Intent(this, typeof(MainActivity));
                intent.PutExtra("fragmentToLoad", "MyBooksSection");
                this.StartActivity(intent);

                this.Finish();
            }
            base.OnBackPressed();
        }

        /// <summary>
        /// A thumbnail tap passes the pair's int value to TurnPage unchanged, without the
        /// subtraction of 1 used by the seek bar and the jump dialog.
        /// </summary>
        private void AdapterOnItemClick(object sender, KeyValuePair<View, int> keyValuePair)
        {
            silo.TurnPage(Convert.ToInt32(keyValuePair.Value), false);
        }

        /// <summary>
        /// Keeps the page controls in step with the renderer. id is the 0-based page just shown,
        /// and the label, seek bar and bookmark lookup use id + 1. For id 4 in a 120-page book, the
        /// label reads "5 / 120", the seek bar gets Max 120 and Progress 5, and thumbnail 4 is
        /// selected and scrolled into view. The 0-based id is also stored as the last viewed page
        /// that OnCreate restores.
        /// </summary>
        public async void Silo_OnPageTurned(int id)
        {
            LoadBookmark(id + 1);

            var lblPageNo = FindViewById<TextView>(Resource.Id.lblPageNo);

            if (lblPageNo is null)
            {
                return;
            }

            var seekbar = FindViewById<SeekBar>(Resource.Id.sb);

            if (seekbar is null)
            {
                return;
            }

            // Any exception while the controls are updated or the page is saved is reported with
            // Crashes.TrackError instead of being thrown on.
            try
            {
                lblPageNo.Text = string.Format("{0} / {1}", id + 1, silo?.PageCount ?? 0);
                seekbar.Max = silo?.PageCount ?? 0;
                seekbar.Progress = id + 1;
                adapter.SelectedIndex = id;
                adapter.NotifyDataSetChanged();
                recyclerView.GetLayoutManager().ScrollToPosition(id);
                // Update last viewed page
                App.DataManager.SetLastViewedPage(Int32.Parse(this.bookId), id);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Sets the bookmark icon for a 1-based page. A null or empty bookmark list shows the plain
        /// icon. For page types, a bookmark matches when the part of its location before the first
        /// comma equals the page number, so "3,3.Html" matches page 3. For EPUB, pageNo is not
        /// used: a bookmark matches when its chapter path before # resolves to the chapter
        /// ApolloClone is showing.
        /// </summary>
        public async void LoadBookmark(int pageNo)
        {
            var bookmarkImgView = FindViewById<ImageView>(Resource.Id.bookmarkImgView);
            List<Bookmark> bookmarks = await App.DataManager.GetBookmarks(this.bookId);
            if (bookmarks == null) { bookmarkImgView.SetImageResource(Resource.Drawable.btn_bookmark); return; }

            if (bookmarks.Count == 0)
            {
                bookmarkImgView.SetImageResource(Resource.Drawable.btn_bookmark);
            }
            else
            {
                if (bookType.ToUpper() == "epub".ToUpper())
                {
                    if (bookmarks.Any(x => this.tocList.FindIndex(p => ("OPS/" + p.ContentPath).Equals(x.location.Split('#')[0])).Equals(this.apollo.options.currentPage)))
                    {
                        bookmarkImgView.SetImageResource(Resource.Drawable.SelectedBookmark);
                    }
                    else
                    {
                        bookmarkImgView.SetImageResource(Resource.Drawable.btn_bookmark);
                    }
                }
                else
                {
                    if (bookmarks.Any(x => x.location.Split(',')[0].Equals(pageNo.ToString())))
                    {
                        bookmarkImgView.SetImageResource(Resource.Drawable.SelectedBookmark);
                    }
                    else
                    {
                        bookmarkImgView.SetImageResource(Resource.Drawable.btn_bookmark);
                    }
                }
            }
        }

        public void EnableHighlighting()
        {
            this.apollo.EnableHighlighting();
        }

        public void DisableHighlighting()
        {
            this.apollo.DisableHighlighting();
        }

        /// <summary>
        /// Receives the element id and text now at the reading position, plus the chapter index. It
        /// stores both for AddBookmark, then selects the icon when a saved location, before its
        /// comma, equals OPS/ plus the chapter path, # and the element id. Icon changes are posted
        /// with RunOnUiThread, so they run on the UI thread whichever thread calls this. pageNo
        /// must be a valid index into tocList.
        /// </summary>
        public async Task ShowBookmarkOnPage(string currentElementId, string currentElementText, int pageNo)
        {
            var bookmarkImgView = FindViewById<ImageView>(Resource.Id.bookmarkImgView);

            this.currentHtmlElementId = currentElementId;
            this.currentHtmlElementText = currentElementText;

            var bookmarks = await App.DataManager.GetBookmarks(this.bookId);
            if (bookmarks == null) { bookmarks = new List<Bookmark>(); }

            if (bookmarks.Any(x => (x.location.Contains(',') ? x.location.Split(',')[0] : x.location).Equals("OPS/" + this.tocList[pageNo].ContentPath + "#" + currentElementId)))
            {
                this.RunOnUiThread(() =>
                {
                    bookmarkImgView.SetImageResource(Resource.Drawable.SelectedBookmark);
                });
            }
            else
            {
                this.RunOnUiThread(() =>
                {
                    bookmarkImgView.SetImageResource(Resource.Drawable.btn_bookmark);
                });
            }
        }

        /// <summary>
        /// Scroll listener used on API 22 and lower; OnResume also calls it once directly. The null
        /// check covers PDF and fixed-layout books, which have no ApolloClone, and a missing scroll
        /// view reports 0.
        /// </summary>
        public void OnScrollChanged()
        {
            if (this.apollo is null)
            {
                return;
            }

            this.apollo.TrackScroll(this.FindViewById<ScrollView>(Resource.Id.bookViewForFixedOrEpub)?.ScrollY ?? 0);
        }
    }
}
