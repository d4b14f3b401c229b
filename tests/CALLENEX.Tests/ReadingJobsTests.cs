/*
 * Drives the reading jobs end to end. Each test first signs in and gets its books through
 * App.DataManager, then opens My Books from the launcher. It finds a row on the Free or Purchased
 * tab and works the reader screen through taps, dialogs and direct calls on the page's
 * SiloJSInterface object. The helpers find rows by their exact title text and select tabs by their
 * position in the TabLayout's strip. They also take a chapter's WebView from the reader's
 * HtmlLayoutContainer, so a test can check the scripts the reader sent to that chapter. After each
 * UI step the main loop runs until idle, so assertions see views that have settled.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.Silo;
using CALLENEX.Server;
using Xunit;
using R = CALLENEX.Droid.Resource;

namespace CALLENEX.Tests
{
    /// <summary>
    /// The reading jobs, from My Books to the reader, run through the app's screens over the Android stand-in.
    /// </summary>
    public class ReadingJobsTests : JobsTest
    {

        /// <summary>Signs in and takes the free books, as setup through the app's DataManager.</summary>
        private async Task SignInWith(params string[] freeBooks)
        {
            // Sign-in comes first so the free products are taken for this test's account. The ids
            // are awaited one at a time, so an empty list only signs in, as in the fixed-layout
            // test.
            await SignIn();
            foreach (var id in freeBooks) await App.DataManager.BuyFreeProduct(id);
        }

        /// <summary>Buys a book as setup.</summary>
        private async Task Buy(string id)
        {
            // The order form carries the server's own sale price for the book, so that price is
            // read first. Order then completes the payment with the OTP the server holds for the
            // order.
            var price = (await App.DataManager.GetPDPDataForBannerItem(id)).SalePrice;
            await Order($"lang_product=en&product_id={id}&price={price}&purchase_type=1&subscription_type=&product_thumbnail=");
        }

        /// <summary>Downloads an owned book as setup (the download from the row is a job of its own).</summary>
        private static async Task Download(string id)
        {
            // Single fails the test if the refreshed owned list holds the id zero times or more
            // than once, so the book must already be owned, free or bought, before this runs.
            var book = (await App.DataManager.UpdateMyProducts()).Single(p => p.Product_Pack_ID == id);
            // The download is awaited here, not started from a row, and the check confirms the
            // book is on disk before any screen opens.
            await App.DataManager.DownloadBook(book);
            Assert.True(App.DataManager.IsBookDownloaded(id));
        }

        /// <summary>Starts the app from the launcher and taps the My Books tab.</summary>
        private static MainActivity OpenMyBooks()
        {
            var main = StartApp();
            // StartApp has already waited for the main screen. The My Books pager gets its adapter
            // only once the tab has loaded, so the wait is on Adapter rather than on the view.
            Tap(main.FindViewById(R.Id.my_books_layout));
            Assert.True(AndroidHost.RunUntil(() => main.FindViewById<ViewPager>(R.Id.MybookViewPager)?.Adapter != null));
            AndroidHost.RunUntilIdle();
            return main;
        }

        /// <summary>Taps Read on a downloaded book's row of the Free tab and waits for the reader.</summary>
        private static BookReader Read(MainActivity main, string title)
        {
            // Position 3 of the tab strip is the Free tab, where the row is found by its exact
            // title. The reader is a separate activity, so the test waits until it is on top.
            SelectTab(main, 3);
            Tap(Row(main, title).FindViewById(R.Id.btnOpenMyIBooks));
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is BookReader));
            AndroidHost.RunUntilIdle();
            return (BookReader)AndroidHost.CurrentActivity;
        }

        /// <summary>Taps Read on the purchased fixed-layout book's row and waits for the reader.</summary>
        private static BookReader ReadPurchased(MainActivity main)
        {
            // Single fails if the Kings of Bagan row is absent or repeated. Unlike Read, no idle
            // wait follows here, so callers wait on the page label themselves.
            var row = Children(main.FindViewById<ListView>(R.Id.purchasedListView)).Single(v => v.FindViewById<TextView>(R.Id.bookTitle).Text == "Kings of Bagan");
            Tap(row.FindViewById(R.Id.btnReadBook));
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is BookReader));
            return (BookReader)AndroidHost.CurrentActivity;
        }

        private static void SelectTab(MainActivity main, int position)
        {
            // The TabLayout's first child is its strip of tab views, so the strip's child at the
            // position is the tab itself. Clicking it on the main thread selects that page as a
            // user's tap would.
            AndroidHost.RunOnMain(() => ((ViewGroup)main.FindViewById<TabLayout>(R.Id.tabs).GetChildAt(0)).GetChildAt(position).PerformClick());
            AndroidHost.RunUntilIdle();
        }

        /// <summary>
        /// Returns the titles in their laid-out order, so the sort checks compare the exact
        /// sequence on screen.
        /// </summary>
        private static string[] Titles(MainActivity main) =>
            Children(main.FindViewById<ListView>(R.Id.freeProducts)).Select(v => v.FindViewById<TextView>(R.Id.tvFreeItemName).Text).ToArray();

        /// <summary>
        /// Single fails the test if no row, or more than one row, has that title.
        /// </summary>
        private static View Row(MainActivity main, string title) =>
            Children(main.FindViewById<ListView>(R.Id.freeProducts)).Single(v => v.FindViewById<TextView>(R.Id.tvFreeItemName).Text == title);

        /// <summary>
        /// Compares the image's bitmap pixel for pixel with the drawable resource, so the bookmark
        /// icon's state is judged by what it shows. Both must be BitmapDrawable or the cast throws.
        /// </summary>
        private static bool Shows(ImageView view, int drawable) =>
            ((Android.Graphics.Drawables.BitmapDrawable)view.Drawable).Bitmap.SameAs(((Android.Graphics.Drawables.BitmapDrawable)view.Context.Resources.GetDrawable(drawable)).Bitmap);

        private static SiloJSInterface Page(BookReader reader, int chapter, out Android.Webkit.WebView view)
        {
            // Each chapter is a container in HtmlLayoutContainer whose first child is that
            // chapter's WebView. The index is zero-based, so chapter 1 here is the book's second
            // chapter.
            view = (Android.Webkit.WebView)((ViewGroup)reader.FindViewById<LinearLayout>(R.Id.HtmlLayoutContainer).GetChildAt(chapter)).GetChildAt(0);
            // This is the object the reader registered under SiloJSInterface. Calling its methods
            // lets a test act as the page script would.
            return (SiloJSInterface)view.JavascriptInterfaces["SiloJSInterface"];
        }

        /// <summary>What the page script sends when the reader selects a sentence of chapter 1: its id, text, paths and offsets.</summary>
        private static string Selection(int id) => "{\"id\":" + id + ",\"text\":\"Thiri held the rail\",\"startContainer\":[2],\"startOffset\":0,\"endContainer\":[2],\"endOffset\":19,\"commonAncestorContainer\":[2]}";

        /// <summary>The user scrolls the EPUB to y; the page script of the chapter at the reading point is asked where it is.</summary>
        private static SiloJSInterface ScrollTo(BookReader reader, int y, int chapter)
        {
            // Scrolling makes the reader ask the chapter at the reading point where it is. The
            // last script on that WebView must be the GetBookmarkPosition call, so the chapter
            // argument must match y. In the bookmark test, y 1100 falls in chapter index 1 and y 0
            // in chapter index 0.
            AndroidHost.RunOnMain(() => reader.FindViewById<ScrollView>(R.Id.bookViewForFixedOrEpub).ScrollTo(0, y));
            AndroidHost.RunUntilIdle();
            var page = Page(reader, chapter, out var view);
            Assert.StartsWith("GetBookmarkPosition(", view.Scripts.Last());
            return page;
        }

        /// <summary>What the page script answers: the element at the reading point.</summary>
        private static void Reports(SiloJSInterface page, string elementId)
        {
            // Answers with the element id and a text built from it, so later checks can expect
            // "text of upriver-2" in the bookmark list.
            AndroidHost.RunOnMain(() => page.GetCurrentBookmarkId(elementId, "text of " + elementId));
            AndroidHost.RunUntilIdle();
        }

        private static void SortBy(MainActivity main, string option)
        {
            // Opens the filter panel, taps the option row whose tag text matches exactly (Single
            // fails otherwise), then applies it. Titles reads the list again afterwards.
            Tap(main.FindViewById(R.Id.filterContainerLayout));
            var options = main.FindViewById<ListView>(R.Id.filterOptionListView);
            Tap(Children(options).Single(v => v.FindViewById<TextView>(R.Id.txt_books_tags).Text == option).FindViewById(R.Id.linlayout_fav));
            Tap(main.FindViewById(R.Id.filterApplyBtn));
        }

        [Fact]
        public async Task MyBooksListsTheFreeBooksAndSortsAndSearchesThem()
        {
            // Three free books are taken. The first check sorts the titles itself, so it holds
            // whatever order the tab starts in.
            await SignInWith("1002", "1005", "3011");
            var main = OpenMyBooks();
            SelectTab(main, 3);
            Assert.Equal(new[] { "Engineering Review - Spring 2024", "Monsoon Letters", "The Little Elephant" }, Titles(main).OrderBy(t => t));

            // Sort: each title option orders the tab by title, Z to A descending and A to Z ascending.
            SortBy(main, "Title Z to A");
            Assert.Equal(new[] { "The Little Elephant", "Monsoon Letters", "Engineering Review - Spring 2024" }, Titles(main));
            SortBy(main, "Title A to Z");
            Assert.Equal(new[] { "Engineering Review - Spring 2024", "Monsoon Letters", "The Little Elephant" }, Titles(main));

            // The lower-case query "elephant" must still match The Little Elephant, and the other
            // two titles drop out.
            main.FindViewById<EditText>(R.Id.searchBox).Text = "elephant";
            Tap(main.FindViewById(R.Id.searchMyBooksButton));
            Assert.Equal(new[] { "The Little Elephant" }, Titles(main));

            // The cross clears the search and brings back all three rows.
            Tap(main.FindViewById(R.Id.crossImageView));
            Assert.Equal(3, Titles(main).Length);
        }

        [Fact]
        public async Task DownloadFromAMyBooksRowTurnsTheRowToRead()
        {
            await SignInWith("1005");
            var main = OpenMyBooks();
            SelectTab(main, 3);
            var download = Row(main, "The Little Elephant").FindViewById<Button>(R.Id.btnDownloadMyIBooks);
            // Before the download, the row offers Download and hides Read.
            Assert.Equal(ViewStates.Gone, Row(main, "The Little Elephant").FindViewById(R.Id.btnOpenMyIBooks).Visibility);

            // A second tap before the server answers starts no second download.
            AndroidHost.RunOnMain(() => { download.PerformClick(); download.PerformClick(); });
            // Waits up to 20 seconds for the book to be on disk. The idle run after it lets the
            // row redraw before it is read again.
            Assert.True(AndroidHost.RunUntil(() => App.DataManager.IsBookDownloaded("1005"), 20000));
            AndroidHost.RunUntilIdle();

            // The row is looked up again rather than reused, because the list can lay out fresh
            // row views once the state changes.
            var row = Row(main, "The Little Elephant");
            Assert.Equal(ViewStates.Visible, row.FindViewById(R.Id.btnOpenMyIBooks).Visibility);
            Assert.Equal(ViewStates.Gone, row.FindViewById(R.Id.btnDownloadMyIBooks).Visibility);
            Assert.Equal(ViewStates.Visible, row.FindViewById(R.Id.btnFreeItemDelete).Visibility);
            // The first page's thumbnail at 1005/thumbnails/1005-0.png shows the downloaded files
            // themselves are on disk, not just a flag.
            Assert.True(System.IO.File.Exists(CALLENEX.DataLib.DataManager.FileManager.GetFullPath("1005/thumbnails/1005-0.png")));

            // Removing the download (the dialog's OK is its negative button) turns the row back to Download.
            Tap(row.FindViewById(R.Id.btnFreeItemDelete));
            Answer(Android.Content.DialogButtonType.Negative);
            row = Row(main, "The Little Elephant");
            Assert.Equal(ViewStates.Visible, row.FindViewById(R.Id.btnDownloadMyIBooks).Visibility);
            Assert.Equal(ViewStates.Gone, row.FindViewById(R.Id.btnOpenMyIBooks).Visibility);
            // The same thumbnail is gone after removal, so removal deletes the files and not just
            // the row state.
            Assert.False(System.IO.File.Exists(CALLENEX.DataLib.DataManager.FileManager.GetFullPath("1005/thumbnails/1005-0.png")));
        }

        [Fact]
        public async Task AFailedDownloadLeavesTheBookToBeDownloadedAgain()
        {
            await SignInWith("1005");
            var main = OpenMyBooks();
            SelectTab(main, 3);
            // The file cannot be written where the download puts it, after the book's folder is made.
            System.IO.Directory.CreateDirectory(CALLENEX.DataLib.DataManager.FileManager.GetFullPath("1005/temp.zip"));

            // The download then fails when it writes temp.zip, because a directory already holds
            // that path.
            Tap(Row(main, "The Little Elephant").FindViewById(R.Id.btnDownloadMyIBooks));
            // Waits until the book is no longer downloading rather than until it is downloaded,
            // because a failed download never becomes downloaded.
            Assert.True(AndroidHost.RunUntil(() => !App.DataManager.IsBookDownloading("1005"), 20000));
            AndroidHost.RunUntilIdle();
            Assert.False(App.DataManager.IsBookDownloaded("1005"));
            var download = Row(main, "The Little Elephant").FindViewById<Button>(R.Id.btnDownloadMyIBooks);
            Assert.Equal(ViewStates.Visible, download.Visibility);
            // The button must be visible and enabled again, so the user can retry.
            Assert.True(download.Enabled);
        }

        [Fact]
        public async Task PdfOpensFromMyBooksAndReopensAtTheLastViewedPage()
        {
            await SignInWith("1005");
            await Download("1005");
            var reader = Read(OpenMyBooks(), "The Little Elephant");
            var pageNo = reader.FindViewById<TextView>(R.Id.lblPageNo);
            // The PDF reader labels pages as current / total. The Little Elephant has two pages,
            // which matches the pager adapter's count.
            Assert.True(AndroidHost.RunUntil(() => pageNo.Text == "1 / 2"), pageNo.Text);
            Assert.Equal(2, reader.FindViewById<ViewPager>(R.Id.bookView).Adapter.Count);

            // Tapping the page label opens a jump dialog whose view is an EditText. Entering 2 and
            // tapping OK moves to the last page.
            Tap(pageNo);
            var jump = Dialog;
            ((EditText)jump.View).Text = "2";
            Tap(jump.GetButton((int)Android.Content.DialogButtonType.Positive));
            Assert.Equal("2 / 2", pageNo.Text);

            // Back returns to the main screen on the Free tab (index 3) the book was read from.
            // Going Home and back to My Books resets the pager to index 0, so Read selects tab 3
            // again itself.
            AndroidHost.Back();
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is MainActivity));
            var myBooks = (MainActivity)AndroidHost.CurrentActivity;
            Assert.True(AndroidHost.RunUntil(() => myBooks.FindViewById<ViewPager>(R.Id.MybookViewPager)?.CurrentItem == 3), "My Books opens on the Free tab the book was read from");
            Tap(myBooks.FindViewById(R.Id.home_layout));
            Tap(myBooks.FindViewById(R.Id.my_books_layout));
            Assert.True(AndroidHost.RunUntil(() => myBooks.FindViewById<ViewPager>(R.Id.MybookViewPager)?.Adapter != null));
            AndroidHost.RunUntilIdle();
            Assert.Equal(0, myBooks.FindViewById<ViewPager>(R.Id.MybookViewPager).CurrentItem);
            reader = Read(myBooks, "The Little Elephant");
            pageNo = reader.FindViewById<TextView>(R.Id.lblPageNo);
            // The reader reopens on 2 / 2, the last page viewed.
            Assert.True(AndroidHost.RunUntil(() => pageNo.Text == "2 / 2"), pageNo.Text);
        }

        [Fact]
        public async Task EpubOpensEveryChapterInTheReadersScrollView()
        {
            await SignInWith("1002");
            await Download("1002");
            var reader = Read(OpenMyBooks(), "Monsoon Letters");

            Assert.Equal("Monsoon Letters", reader.FindViewById<TextView>(R.Id.lblBookTitle).Text);
            var chapters = reader.FindViewById<LinearLayout>(R.Id.HtmlLayoutContainer);
            // Each chapter's WebView is taken from its container. The URL text after /OPS/ is the
            // chapter file, giving chapter1.xhtml to chapter3.xhtml in container order.
            var pages = Enumerable.Range(0, chapters.ChildCount).Select(i => (Android.Webkit.WebView)((ViewGroup)chapters.GetChildAt(i)).GetChildAt(0)).ToList();
            Assert.Equal(new[] { "chapter1.xhtml", "chapter2.xhtml", "chapter3.xhtml" }, pages.Select(w => w.Url.Substring(w.Url.IndexOf("/OPS/") + 5)));
            // Every chapter has the bridge object, and no dialog is showing after the book opens.
            Assert.All(pages, w => Assert.IsType<SiloJSInterface>(w.JavascriptInterfaces["SiloJSInterface"]));
            Assert.Empty(AndroidHost.ShowingDialogs);
        }

        [Fact]
        public async Task FixedLayoutBookOpensFromPurchasedOnePageViewPerPage()
        {
            // With no ids this only signs in. Book 1003 is then bought at its sale price and
            // downloaded, so it appears under Purchased.
            await SignInWith();
            await Buy("1003");
            await Download("1003");
            var reader = ReadPurchased(OpenMyBooks());
            // The table-of-contents and options buttons are hidden for this book.
            Assert.Equal(ViewStates.Gone, reader.FindViewById(R.Id.tocImgView).Visibility);
            Assert.Equal(ViewStates.Gone, reader.FindViewById(R.Id.optionsImageView).Visibility);

            var pageNo = reader.FindViewById<TextView>(R.Id.lblPageNo);
            // The book has four pages and one page view per page. The adapter is Odyssey, and page
            // n loads pages/page n.html.
            Assert.True(AndroidHost.RunUntil(() => pageNo.Text == "1 / 4"), pageNo.Text);
            var pager = reader.FindViewById<ViewPager>(R.Id.bookView);
            Assert.IsType<CALLENEX.Droid.Silo.Renderers.Odyssey>(pager.Adapter);
            Assert.EndsWith("/1003/pages/page1.html", ((Android.Webkit.WebView)pager.CurrentView).Url);

            // SetCurrentItem(2) is the third page, so the label reads 3 / 4 and page3.html is
            // shown.
            AndroidHost.RunOnMain(() => pager.SetCurrentItem(2, true));
            AndroidHost.RunUntilIdle();
            Assert.Equal("3 / 4", pageNo.Text);
            Assert.EndsWith("/1003/pages/page3.html", ((Android.Webkit.WebView)pager.CurrentView).Url);

            // cancelSearchBtn opens the bookmarks panel, as the bookmark test shows. After
            // closeButton, the page pager must be visible again.
            Tap(reader.FindViewById(R.Id.cancelSearchBtn));
            Tap(reader.FindViewById(R.Id.closeButton));
            Assert.Equal(ViewStates.Visible, pager.Visibility);

            // Reopening the book from Purchased must land on 3 / 4, the page that was left.
            AndroidHost.Back();
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is MainActivity));
            AndroidHost.RunUntilIdle();
            pageNo = ReadPurchased((MainActivity)AndroidHost.CurrentActivity).FindViewById<TextView>(R.Id.lblPageNo);
            Assert.True(AndroidHost.RunUntil(() => pageNo.Text == "3 / 4"), pageNo.Text);
        }

        [Fact]
        public async Task TableOfContentsJumpsToTheChosenChapter()
        {
            await SignInWith("1002");
            await Download("1002");
            var reader = Read(OpenMyBooks(), "Monsoon Letters");

            // Picking index 2 (Chapter 3: Home) hides the table and the page pager. It also sets
            // the scroll view's ScrollY exactly to that chapter container's Y.
            Tap(reader.FindViewById(R.Id.tocImgView));
            var toc = reader.FindViewById<ListView>(R.Id.tocListView);
            Assert.Equal(new[] { "Chapter 1: The Ferry", "Chapter 2: Upriver", "Chapter 3: Home" },
                Children(toc).Select(v => v.FindViewById<TextView>(R.Id.TitleSubChapterText).Text));
            AndroidHost.RunOnMain(() => toc.PerformItemClick(2));
            AndroidHost.RunUntilIdle();

            Assert.Equal(ViewStates.Gone, reader.FindViewById(R.Id.tocLayout).Visibility);
            Assert.Equal(ViewStates.Gone, reader.FindViewById(R.Id.bookView).Visibility);
            var chapters = reader.FindViewById<LinearLayout>(R.Id.HtmlLayoutContainer);
            Assert.Equal(chapters.GetChildAt(2).GetY(), reader.FindViewById<ScrollView>(R.Id.bookViewForFixedOrEpub).ScrollY);
        }

        [Fact]
        public async Task BookmarkIsAddedAndRemovedInTheEpubReader()
        {
            await SignInWith("1002");
            await Download("1002");
            var reader = Read(OpenMyBooks(), "Monsoon Letters");
            var icon = reader.FindViewById<ImageView>(R.Id.bookmarkImgView);

            // At y 1100 the reading point is in chapter index 1 (Chapter 2: Upriver), whose page
            // reports element upriver-2. Tapping the icon then bookmarks it, and the icon shows
            // the selected drawable.
            Reports(ScrollTo(reader, 1100, 1), "upriver-2");
            Tap(icon);
            Assert.True(Shows(icon, R.Drawable.SelectedBookmark));
            // Scrolling to chapter 0 turns the icon plain, and returning shows it selected again,
            // so the icon follows the reading point.
            ScrollTo(reader, 0, 0);
            Assert.True(Shows(icon, R.Drawable.btn_bookmark));
            ScrollTo(reader, 1100, 1);
            Assert.True(Shows(icon, R.Drawable.SelectedBookmark));

            // cancelSearchBtn opens the bookmarks list. Its first row shows the chapter title and
            // the text the page reported.
            Tap(reader.FindViewById(R.Id.cancelSearchBtn));
            var list = reader.FindViewById<ListView>(R.Id.listBookmark);
            Assert.Equal("Chapter 2: Upriver", list.GetChildAt(0).FindViewById<TextView>(R.Id.bookmarkTitleTextView).Text);
            Assert.Equal("text of upriver-2", list.GetChildAt(0).FindViewById<TextView>(R.Id.bookmarkContentTextView).Text);
            Tap(list.GetChildAt(0).FindViewById(R.Id.delete_bookmark));
            var delete = Dialog;
            Assert.Equal("Delete", delete.TitleText);
            // Negative on this Delete dialog leaves the bookmark in place, so GetBookmarks still
            // returns exactly one.
            Tap(delete.GetButton((int)Android.Content.DialogButtonType.Negative));
            Assert.Single(await App.DataManager.GetBookmarks("1002"));
            // Tapping the row jumps to the bookmark and closes the bookmarks panel.
            AndroidHost.RunOnMain(() => list.PerformItemClick(0));
            AndroidHost.RunUntilIdle();
            Assert.Equal(ViewStates.Gone, reader.FindViewById(R.Id.bookmarksLayout).Visibility);

            // Tapping the selected icon removes the bookmark. GetBookmarks then returns none with
            // the network up, and again with it down.
            Tap(icon);
            Assert.True(Shows(icon, R.Drawable.btn_bookmark));
            Assert.Empty(await App.DataManager.GetBookmarks("1002"));
            AndroidHost.NetworkUp = false;
            Assert.Empty(await App.DataManager.GetBookmarks("1002"));
        }

        [Fact]
        public async Task HighlightIsMadeListedAndShownAgainOnTheNextReading()
        {
            await SignInWith("1002");
            await Download("1002");
            var reader = Read(OpenMyBooks(), "Monsoon Letters");

            var page = Page(reader, 0, out var view);
            // The page's scripts, from the app's assets, are added to the chapter.
            foreach (var asset in new[] { "JQueryLib.js", "SiloJSInterface.js" })
            {
                Assert.Contains(view.Scripts, js => js.Contains("script.src = \"file:///android_asset/" + asset + "\""));
                // Opening each asset confirms that the file the script tag points to exists in the
                // app's assets, since Open throws if it does not.
                reader.Assets.Open(asset).Dispose();
            }
            // Selection(1) acts as the page script reporting a selected sentence, which shows the
            // highlight options. Highlight then sends HighlightNodes to the page and hides the
            // options.
            AndroidHost.RunOnMain(() => page.OnSelectionChanged(Selection(1)));
            AndroidHost.RunUntilIdle();
            Assert.Equal(ViewStates.Visible, reader.FindViewById(R.Id.highlightOptions).Visibility);
            Tap(reader.FindViewById(R.Id.highlight));
            Assert.StartsWith("HighlightNodes(false,ParseHighlight(", view.Scripts.Last());
            Assert.Equal(ViewStates.Gone, reader.FindViewById(R.Id.highlightOptions).Visibility);

            // The notes and highlights list shows the highlight under its chapter title, with the
            // selected text.
            Tap(reader.FindViewById(R.Id.notesNhighlightsBtn));
            var row = reader.FindViewById<ListView>(R.Id.listNotes).GetChildAt(0);
            Assert.Equal("Chapter 1: The Ferry", row.FindViewById<TextView>(R.Id.txtHighlightTitle).Text);
            Assert.Equal("Thiri held the rail", row.FindViewById<TextView>(R.Id.txtBookmarkDetail).Text);

            // After leaving and reopening, LoadHighlightsFromCS acts as the page asking for stored
            // highlights. The reader must answer with a LoadHighlight script carrying the saved
            // text.
            AndroidHost.Back();
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is MainActivity));
            reader = Read((MainActivity)AndroidHost.CurrentActivity, "Monsoon Letters");
            page = Page(reader, 0, out view);
            AndroidHost.RunOnMain(() => page.LoadHighlightsFromCS());
            AndroidHost.RunUntilIdle();
            Assert.Contains(view.Scripts, js => js.StartsWith("LoadHighlight(") && js.Contains("Thiri held the rail"));

            Tap(reader.FindViewById(R.Id.notesNhighlightsBtn));
            Tap(reader.FindViewById<ListView>(R.Id.listNotes).GetChildAt(0).FindViewById(R.Id.imgDeleteBookmark));
            var delete = Dialog;
            Assert.Equal("Delete", delete.TitleText);
            // Positive on this Delete dialog removes the highlight and empties the list.
            Tap(delete.GetButton((int)Android.Content.DialogButtonType.Positive));
            Assert.Equal(0, reader.FindViewById<ListView>(R.Id.listNotes).ChildCount);
        }

        [Fact]
        public async Task NoteOnASelectionIsWrittenInAddNotesAndListedInTheReader()
        {
            await SignInWith("1002");
            await Download("1002");
            var reader = Read(OpenMyBooks(), "Monsoon Letters");

            // Two highlights, then a note, on one chapter.
            var page = Page(reader, 1, out var view);
            // C# gives a foreach variable a fresh copy on each pass, so each lambda sends its own
            // id: 1, then 2.
            foreach (var id in new[] { 1, 2 })
            {
                AndroidHost.RunOnMain(() => page.OnSelectionChanged(Selection(id)));
                Tap(reader.FindViewById(R.Id.highlight));
            }
            // Selection 3 goes to Add Note instead, which opens the AddNotes activity. Saving and
            // answering Positive must return to the same reader instance.
            AndroidHost.RunOnMain(() => page.OnSelectionChanged(Selection(3)));
            Tap(reader.FindViewById(R.Id.addNote));
            var notes = Assert.IsType<CALLENEX.Droid.Adapters.AddNotes>(AndroidHost.CurrentActivity);
            notes.FindViewById<EditText>(R.Id.txt_note).Text = "the ferry at dawn";
            Tap(notes.FindViewById(R.Id.btn_save));
            Answer(Android.Content.DialogButtonType.Positive);
            Assert.Same(reader, AndroidHost.CurrentActivity);

            Tap(reader.FindViewById(R.Id.notesNhighlightsBtn));
            var list = reader.FindViewById<ListView>(R.Id.listNotes);
            // There are three rows: the two highlights, then the note at index 2, titled with
            // chapter index 1's title, Chapter 2: Upriver.
            Assert.Equal(3, list.ChildCount);
            var row = list.GetChildAt(2);
            Assert.Equal("Chapter 2: Upriver", row.FindViewById<TextView>(R.Id.txtHighlightTitle).Text);
            Assert.Equal("the ferry at dawn", row.FindViewById<TextView>(R.Id.txtNoteDetail).Text);
            // Each keeps the id the page gave it: tapping the second asks the page for its mark.
            AndroidHost.RunOnMain(() => list.PerformItemClick(1));
            AndroidHost.RunUntilIdle();
            // The script carries the id as a quoted string and the chapter index, so row 1, with
            // id 2 in chapter index 1, gives TestFunction('2',1).
            Assert.Equal("TestFunction('2',1)", view.Scripts.Last());
            Tap(reader.FindViewById(R.Id.closeNotesNHighlightsButton));
            // After the panel closes, the page pager stays hidden and the EPUB remains in the
            // scroll view.
            Assert.Equal(ViewStates.Gone, reader.FindViewById(R.Id.bookView).Visibility);
        }

        [Fact]
        public async Task SearchInsideTheBookListsHitsAndJumpsToOne()
        {
            await SignInWith("1002");
            await Download("1002");
            var reader = Read(OpenMyBooks(), "Monsoon Letters");

            // The options button opens the search view. Submitting "hills" gives one hit in
            // chapter index 1 with its snippet. The last chapter's page (index 2) is also sent the
            // highlight-all call for "hills".
            Tap(reader.FindViewById(R.Id.optionsImageView));
            var search = reader.FindViewById<SearchView>(R.Id.searchView);
            AndroidHost.RunOnMain(() => search.SetQuery("hills", true));
            AndroidHost.RunUntilIdle();
            var hits = reader.FindViewById<ListView>(R.Id.lvSearchResults);
            var hit = Assert.Single(Children(hits));
            Assert.Equal("Chapter 2: Upriver", hit.FindViewById<TextView>(R.Id.titleTextView).Text);
            Assert.Contains("the hills came closer", hit.FindViewById<TextView>(R.Id.textSnippetTextView).Text);
            Page(reader, 2, out var lastPage);
            Assert.Contains("HighlightAllOccurencesOfString(\"hills\")", lastPage.Scripts);

            // Picking the hit sends TestFunction('Reality0',1) to chapter index 1. Its page then
            // answers ScrollToOffset(40, 2, 1).
            AndroidHost.RunOnMain(() => hits.PerformItemClick(0));
            AndroidHost.RunUntilIdle();
            var page = Page(reader, 1, out var view);
            Assert.StartsWith("TestFunction('Reality0',1)", view.Scripts.Last());
            AndroidHost.RunOnMain(() => page.ScrollToOffset(40, 2, 1));
            AndroidHost.RunUntilIdle();
            // The chapter's top plus the element's offset in device pixels.
            Assert.Equal(reader.FindViewById<LinearLayout>(R.Id.HtmlLayoutContainer).GetChildAt(1).GetY() + 40 * 2, reader.FindViewById<ScrollView>(R.Id.bookViewForFixedOrEpub).ScrollY);
            // The search detail panel closes after the jump.
            Assert.Equal(ViewStates.Gone, reader.FindViewById(R.Id.llSearchDetail).Visibility);

            // The close button belongs to the platform's SearchView and is found by the resource
            // name android:id/search_close_btn. It empties the query and sends
            // RemoveAllHighlights, which the test checks on the last chapter.
            Tap(search.FindViewById(search.Context.Resources.GetIdentifier("android:id/search_close_btn", null, null)));
            Assert.Equal("", search.Query);
            Assert.Equal("RemoveAllHighlights()", lastPage.Scripts.Last());
        }
    }
}
