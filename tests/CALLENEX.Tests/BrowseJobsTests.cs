/*
 * Drives the browse jobs end to end through the app's own screens: each test starts Home, taps
 * views, and then waits on the host's message loop with RunUntil or WaitFor before reading rows
 * back out of lists. The private helpers at the end find list rows by their visible text, gather
 * titles from each row's bookName field and walk view trees, so every assertion is about what a
 * screen shows. PublishAppVersion swaps the shared server field and the CALLENEX_SERVER variable.
 * It therefore has to run before the app starts for the new catalogue to be served.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Fragments;
using CALLENEX.Droid.Helpers;
using CALLENEX.Server;
using Xunit;
using R = CALLENEX.Droid.Resource;

namespace CALLENEX.Tests
{
    /// <summary>
    /// The start and browsing jobs, from the launcher through Home, the catalogue lists and search, run
    /// through the app's screens over the Android stand-in against the server replacement.
    /// </summary>
    public class BrowseJobsTests : JobsTest
    {
        [Fact]
        public async Task AppStartsOnHomeInTheStoredLanguage()
        {
            // The language is stored before StartHome so that the start-up path reads it and sets
            // the English locale and font checked below.
            await App.DataManager.SetSelectedLanguage("English");

            var main = StartHome();

            // Exactly one activity must remain on the stack. Any leftover screen from the start-up
            // path would make this list longer than the single MainActivity.
            Assert.Equal(new[] { "MainActivity" }, AndroidHost.Activities.Select(a => a.GetType().Name));
            Assert.IsType<Home>(main.FragmentManager.FindFragmentById(R.Id.content_frame));
            Assert.Equal("en", main.Resources.Configuration.Locale.Language);
            Assert.Equal("fonts/DINRg.ttf", main.FindViewById<TextView>(R.Id.title_fragment).Typeface.AssetPath);
            // A clean start shows no dialog at all, so no prompt may open at launch with the stock
            // catalogue.
            Assert.DoesNotContain(AndroidHost.Dialogs, d => d.IsShowing);
        }

        [Fact]
        public void HomeShowsPromotionsAndABannerOpensItsBooks()
        {
            var main = StartHome();

            // The promotion rows must appear in exactly this order. Adding, dropping or reordering
            // a promotion breaks this line.
            Assert.Equal(new[] { "New", "Best Sellers", "Editor's Picks", "Collections", "Free to Read" }, Rows(main).Select(r => Text(r, R.Id.txtPromotionName)));
            Assert.Equal(4, Row(main, "Editor's Picks").FindViewById<ViewGroup>(R.Id.promotionalRecyclerView).ChildCount);
            var pager = main.FindViewById<ViewPager>(R.Id.pager_imagePager);
            Assert.Equal(3, pager.Adapter.Count);

            // Banners are found by their Tag string rather than by their position. The view tagged
            // "1" is the one expected to open the Bagan Series list.
            Tap(Descendants(pager).First(v => v.Tag?.ToString() == "1"));
            var list = WaitFor<ShowAllBooks>();
            Assert.Equal("The Bagan Series", Text(list, R.Id.activityTitle));
            Assert.Equal(new[] { "Kings of Bagan", "Kings of Bagan II" }, Titles(list, R.Id.list_view_list_books));
            // Home's banners stand still while another screen is over it.
            var banner = pager.CurrentItem;
            // RunUntil returns false if its condition never holds within the 7000 ms limit. Here
            // false proves the pager did not advance while the list screen covered Home.
            Assert.False(AndroidHost.RunUntil(() => pager.CurrentItem != banner, 7000));

            AndroidHost.Back();
            AndroidHost.RunUntilIdle();
            // After returning, Home must still hold exactly one promotions list. A second copy
            // here would mean Home's content was added again on resume.
            Assert.Single(Views(main.FindViewById(R.Id.mainFragment)), v => v.Id == R.Id.booksListview);
            Assert.Empty(AndroidHost.ShowingDialogs);
        }

        [Fact]
        public async Task PromotionPopUpShowsOnceTheTourIsDoneAndOpensItsProduct()
        {
            // Marking the first launch as done skips the tour. Without this call the guides run
            // first, as the tour test below shows.
            App.DataManager.UpdateFirstLaunch();

            var main = StartHome();
            Assert.True(AndroidHost.RunUntil(() => main.FindViewById(R.Id.promotion_frame_layout).Visibility == ViewStates.Visible));
            var link = main.FindViewById<Button>(R.Id.item_link);
            Assert.Equal("More Information", link.Text);

            Tap(link);
            var page = WaitFor<IndivialProductPDP>();
            Assert.Equal("Monsoon Letters", Text(page, R.Id.activityTitle));
            Assert.Equal(ViewStates.Gone, main.FindViewById(R.Id.promotion_frame_layout).Visibility);
            // Following the pop-up's link empties the pop-up product list. That is what keeps the
            // pop-up from showing a second time.
            Assert.Empty(await App.DataManager.GetPromotionDialogueProducts());
        }

        [Fact]
        public void SeeAllOpensAPromotionsGroupsAndAGroupsBooks()
        {
            var main = StartHome();

            Tap(Row(main, "Collections").FindViewById(R.Id.btnPromotionalRow));
            var groups = WaitFor<ShowAllBooks>();
            Assert.Equal("Collections", Text(groups, R.Id.activityTitle));
            var rows = Children(groups.FindViewById<ListView>(R.Id.list_view_list_books));
            Assert.Equal(new[] { "The Bagan Series", "For Young Readers" }, rows.Select(r => Text(r, R.Id.itemName)));

            // Index 1 is the "For Young Readers" group, the second name asserted just above.
            Tap(rows[1].FindViewById(R.Id.btn_open));
            // The groups screen and the books screen are both ShowAllBooks. This wait stops
            // WaitFor from returning the old screen at once.
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity != groups));
            var books = WaitFor<ShowAllBooks>();
            Assert.Equal("For Young Readers", Text(books, R.Id.activityTitle));
            Assert.Equal(new[] { "The Little Elephant", "Counting with Cats" }, Titles(books, R.Id.list_view_list_books));

            // Row 1 is "Counting with Cats", whose product page is then checked.
            Tap(Children(books.FindViewById<ListView>(R.Id.list_view_list_books))[1].FindViewById(R.Id.knowMore));
            Assert.Equal("Counting with Cats", Text(WaitFor<IndivialProductPDP>(), R.Id.activityTitle));
            AndroidHost.Back();
            AndroidHost.RunUntilIdle();
            // After Back, the row's Know More button must be enabled again so that it can be
            // tapped a second time.
            Assert.True(Children(books.FindViewById<ListView>(R.Id.list_view_list_books))[1].FindViewById(R.Id.knowMore).Enabled);
        }

        [Fact]
        public void DrawerOpensTheBookCatalogueAndAGenreFilterNarrowsIt()
        {
            var main = StartHome();

            Drawer(main, "Books");
            // The catalogue loads asynchronously, so the count text and the rows are each polled
            // until they settle at 12.
            Assert.True(AndroidHost.RunUntil(() => Text(main, R.Id.Txt_ResultCount) == "12 results"));
            Assert.True(AndroidHost.RunUntil(() => Titles(main, R.Id.list_view_list_books).Count == 12));
            Assert.Empty(AndroidHost.ShowingDialogs);

            // The filter panel stays hidden until filterLayout is tapped, and its opening is also
            // waited for.
            Assert.Equal(ViewStates.Gone, main.FindViewById(R.Id.layoutFilter).Visibility);
            Tap(main.FindViewById(R.Id.filterLayout));
            Assert.True(AndroidHost.RunUntil(() => main.FindViewById(R.Id.layoutFilter).Visibility == ViewStates.Visible));
            Tap(main.FindViewById(R.Id.Btn_Latest));
            Tap(Children(main.FindViewById<ListView>(R.Id.Listview_Sub_FilterList)).Single(r => Text(r, R.Id.itemName) == "Price: low to high").FindViewById(R.Id.itemGroup));
            Tap(main.FindViewById(R.Id.BtnApply));
            // Waiting on the first title shows that the re-sorted list has arrived. Only then are
            // the first five rows compared.
            Assert.True(AndroidHost.RunUntil(() => Titles(main, R.Id.list_view_list_books).FirstOrDefault() == "The Little Elephant"));
            Assert.Equal(new[] { "The Little Elephant", "Kings of Bagan II", "Monsoon Letters", "Counting with Cats", "Old Roads of Shan State" }, Titles(main, R.Id.list_view_list_books).Take(5));

            Tap(main.FindViewById(R.Id.filterLayout));
            Tap(main.FindViewById(R.Id.Btn_Genre));
            // The genre row is matched by its exact label text and tapped on its itemGroup layout,
            // where the selection is handled.
            Tap(Children(main.FindViewById<ListView>(R.Id.Listview_Sub_FilterList)).Single(r => Text(r, R.Id.itemName) == "သမိုင်း").FindViewById(R.Id.itemGroup));
            Tap(main.FindViewById(R.Id.BtnApply));
            // The genre filter cuts the 12 results down to the 4 listed next.
            Assert.True(AndroidHost.RunUntil(() => Text(main, R.Id.Txt_ResultCount) == "4 results"));
            Assert.Equal(new[] { "Kings of Bagan II", "Old Roads of Shan State", "A Short History of Rice", "Kings of Bagan" }, Titles(main, R.Id.list_view_list_books));
        }

        [Fact]
        public void DrawerOpensMagazinesAndJournalsAndTheirFirstTickedGenreFiltersThem()
        {
            var main = StartHome();

            Drawer(main, "Magazines");
            // The magazine list is polled until its eight rows are loaded, before any filter is
            // touched.
            Assert.True(AndroidHost.RunUntil(() => Children(main.FindViewById<ListView>(R.Id.listViewShowAll)).Count == 8));
            Assert.Equal(ViewStates.Gone, main.FindViewById(R.Id.lyFilterBoxArea).Visibility);
            Tap(main.FindViewById(R.Id.lyFilter));
            Assert.True(AndroidHost.RunUntil(() => main.FindViewById(R.Id.lyFilterBoxArea).Visibility == ViewStates.Visible));
            Tap(main.FindViewById(R.Id.btnGenre));
            Tap(Children(main.FindViewById<ListView>(R.Id.lvMagazineFilter)).Single(r => Text(r, R.Id.catLabel) == "နည်းပညာ").FindViewById(R.Id.subItemOuterLayout));
            Tap(main.FindViewById(R.Id.btnApplyFilter));
            // Both parts of the condition are needed: a partly reloaded list could briefly have
            // only matching titles but the wrong count.
            Assert.True(AndroidHost.RunUntil(() => Titles(main, R.Id.listViewShowAll).All(t => t.StartsWith("Tech Today")) && Titles(main, R.Id.listViewShowAll).Count == 4));
            Tap(main.FindViewById(R.Id.lyFilter));
            Tap(main.FindViewById(R.Id.btnSortOrder));
            Tap(Children(main.FindViewById<ListView>(R.Id.lvMagazineFilter)).Single(r => Text(r, R.Id.catLabel) == "Oldest first").FindViewById(R.Id.subItemOuterLayout));
            Tap(main.FindViewById(R.Id.btnApplyFilter));
            // "Oldest first" puts issues 21 to 24 in ascending order, so row 3 below is Issue 24.
            Assert.True(AndroidHost.RunUntil(() => Titles(main, R.Id.listViewShowAll).SequenceEqual(new[] { "Tech Today - Issue 21", "Tech Today - Issue 22", "Tech Today - Issue 23", "Tech Today - Issue 24" })));

            Tap(Children(main.FindViewById<ListView>(R.Id.listViewShowAll))[3].FindViewById(R.Id.knowMore));
            var page = WaitFor<PackProductPDP>();
            Assert.Equal("80 KS", Text(page, R.Id.FirstRadioButton_Price));
            // The back-numbers strip loads after the page opens. Its three rows are the other
            // issues, newest first.
            Assert.True(AndroidHost.RunUntil(() => page.FindViewById<ViewGroup>(R.Id.backNumbersThumbRecycler).ChildCount == 3));
            Assert.Equal("2nd နည်းပညာ", Text(page, R.Id.txtRank));
            Assert.Equal(new[] { "Tech Today - Issue 23", "Tech Today - Issue 22", "Tech Today - Issue 21" }, Children(page.FindViewById<ViewGroup>(R.Id.backNumbersThumbRecycler)).Select(r => Text(r, R.Id.tvName)));
            AndroidHost.Back();
            AndroidHost.RunUntilIdle();

            Drawer(main, "Journals");
            // Journals use their own list, toggle and option ids, separate from those of
            // magazines.
            Assert.True(AndroidHost.RunUntil(() => Children(main.FindViewById<ListView>(R.Id.listview_books)).Count == 6));
            Assert.Equal("6 Journals", Text(main, R.Id.txtResultCount));
            Assert.Equal(ViewStates.Gone, main.FindViewById(R.Id.toplayout).Visibility);
            Tap(main.FindViewById(R.Id.btnShowFilter));
            Assert.True(AndroidHost.RunUntil(() => main.FindViewById(R.Id.toplayout).Visibility == ViewStates.Visible));
            Tap(main.FindViewById(R.Id.btnFilterGenre));
            // The local function searches the list again on every call, because the options fill
            // in only after the genre button is tapped.
            View Option() => Children(main.FindViewById<ListView>(R.Id.optionsLV)).SingleOrDefault(r => Text(r, R.Id.txtFilterTitle) == "အင်ဂျင်နီယာ");
            Assert.True(AndroidHost.RunUntil(() => Option() != null));
            Tap(Option().FindViewById(R.Id.layoutLiftFilter));
            Tap(main.FindViewById(R.Id.btnApplyFilter));
            Assert.True(AndroidHost.RunUntil(() => Titles(main, R.Id.listview_books).All(t => t.StartsWith("Engineering Review")) && Titles(main, R.Id.listview_books).Count == 3));
        }

        [Fact]
        public void HomeSearchShowsTheMatchingProductsAndFiltersThemByPrice()
        {
            var main = StartHome();

            main.FindViewById<AutoCompleteTextView>(R.Id.ac_searchEdit).Text = "Tech Today";
            Tap(main.FindViewById(R.Id.img_find));

            var results = WaitFor<ShowHomeSearchResult>();
            // Submitting a search clears Home's search box while the results screen opens.
            Assert.Equal("", main.FindViewById<AutoCompleteTextView>(R.Id.ac_searchEdit).Text);
            Assert.True(AndroidHost.RunUntil(() => Text(results, R.Id.txtSearchCount) == "4 results"));
            // Results come newest issue first, the reverse of the "Oldest first" order above.
            Assert.Equal(new[] { "Tech Today - Issue 24", "Tech Today - Issue 23", "Tech Today - Issue 22", "Tech Today - Issue 21" }, Titles(results, R.Id.searchListView));

            Tap(results.FindViewById(R.Id.btnFilter));
            Tap(results.FindViewById(R.Id.btnPrice));
            View Option(string text) => Children(results.FindViewById<ListView>(R.Id.filterList)).SingleOrDefault(r => Text(r, R.Id.txtFilterTitle) == text);
            Assert.True(AndroidHost.RunUntil(() => Option("အခမဲ့") != null));
            Tap(Option("အခမဲ့").FindViewById(R.Id.layoutLiftFilter));
            Tap(results.FindViewById(R.Id.btnApplyFilter));
            // The count text is compared as the screen writes it, including "1 results" for a
            // single match.
            Assert.True(AndroidHost.RunUntil(() => Text(results, R.Id.txtSearchCount) == "1 results"));
            Assert.Equal(new[] { "Tech Today - Issue 21" }, Titles(results, R.Id.searchListView));
        }

        [Fact]
        public void FirstLaunchTourWalksItsTargetsAndThenLetsThePopUpShow()
        {
            var main = StartHome();
            // Without the first-launch call, the tour starts by itself and the pop-up stays hidden
            // while it runs.
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.Guides.Count > 0));
            Assert.Equal(ViewStates.Gone, main.FindViewById(R.Id.promotion_frame_layout).Visibility);

            var shown = 0;
            while (AndroidHost.Guides.Count > 0)
            {
                // Dismissing the newest guide and pumping the loop lets the next one appear. The
                // loop counts one guide per turn until none are left.
                AndroidHost.Guides.Last().Dismiss();
                AndroidHost.Pump();
                shown++;
            }

            // The tour has seven targets, so adding or removing a target changes this count.
            Assert.Equal(7, shown);
            // The first-launch flag is stored as the string "true" once the tour has finished.
            Assert.Equal("true", App.DataManager.isAppLauchedFirstTime);
            Tap(main.FindViewById(R.Id.home_button));
            Assert.True(AndroidHost.RunUntil(() => main.FindViewById(R.Id.promotion_frame_layout).Visibility == ViewStates.Visible));
        }

        [Fact]
        public async Task NewerPublishedVersionIsDownloadedAndHandedToTheInstaller()
        {
            // The version is published before the app starts, so the update check at launch sees
            // version 2.
            await PublishAppVersion("2");

            StartHome();
            // The update prompt is found by its title and cast to the support AlertDialog so that
            // its buttons can be reached.
            var update = (Android.Support.V7.App.AlertDialog)AndroidHost.ShowingDialogs.Single(d => d.TitleText == "Update Available");
            // The Negative button is the one that starts the download in this dialog.
            Tap(update.GetButton((int)DialogButtonType.Negative));
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.ExternalIntents.Any(), 10000));
            // Exactly one download must have run, and it must point at the apk path on the current
            // server.
            Assert.Equal(server.BaseAddress + "books-app.apk", AndroidHost.Downloads.Single().Uri.ToString());

            Assert.Equal("application/vnd.android.package-archive", AndroidHost.ExternalIntents.Single().Type);
            // The apk is saved in external storage under the package name plus ".apk".
            Assert.True(File.Exists(Path.Combine(AndroidHost.ExternalStorageDir, Application.Context.PackageName + ".apk")));
        }

        [Fact]
        public async Task LinkToAFreeBookOpensItInMyBooks()
        {
            // The user signs in and takes the free book first, so the link opens a book the user
            // already owns.
            await SignIn();
            await App.DataManager.BuyFreeProduct("1002");

            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("mptbooks://open?item=books/1002/4"));
            // The link goes in through the Launcher activity, as a real link would. The waits
            // below therefore allow up to 20 seconds.
            AndroidHost.StartActivity(typeof(CALLENEX.Droid.Launcher), intent);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is MainActivity, 20000));
            var main = (MainActivity)AndroidHost.CurrentActivity;

            Assert.IsType<MyBooksSection>(main.FragmentManager.FindFragmentById(R.Id.content_frame));
            // The My Books pager has to settle on page index 3. The pager can be absent at first,
            // so the check uses a null-conditional access.
            Assert.True(AndroidHost.RunUntil(() => main.FindViewById<ViewPager>(R.Id.MybookViewPager)?.CurrentItem == 3, 15000));
            Assert.True(AndroidHost.RunUntil(() => App.DataManager.IsBookDownloaded("1002"), 15000));
        }

        // ---- steps ----

        /// <summary>Restarts the server with its catalogue publishing another app version.</summary>
        private async Task PublishAppVersion(string version)
        {
            // The running server is stopped first. The new one then starts with a fresh data
            // folder.
            await Device.StopServerAsync(server);
            var data = Directory.CreateTempSubdirectory("callenex-data").FullName;
            // Only the exact text "device_version": "1" is replaced. With version "2" it becomes
            // "device_version": "2"; if the catalogue is formatted differently, Replace changes
            // nothing.
            var catalogue = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", "catalogue.json"));
            File.WriteAllText(Path.Combine(data, "catalogue.json"), catalogue.Replace("\"device_version\": \"1\"", "\"device_version\": \"" + version + "\""));
            // Reassigning the shared server field means the cleanup and later steps in this test
            // act on the new server.
            server = await ReaderServer.StartAsync(options: new ServerOptions { DataFolder = data });
            System.Environment.SetEnvironmentVariable("CALLENEX_SERVER", server.BaseAddress.ToString());
        }

        private static T WaitFor<T>() where T : Activity
        {
            // If the wait fails, the message lists every open activity by type name, to show where
            // navigation ended.
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is T), string.Join(",", AndroidHost.Activities.Select(a => a.GetType().Name)));
            // Running until idle lets the new screen finish loading before the caller reads its
            // views.
            AndroidHost.RunUntilIdle();
            return (T)AndroidHost.CurrentActivity;
        }

        private static List<View> Rows(Activity main) => Children(main.FindViewById<ListView>(R.Id.booksListview));

        /// <summary>
        /// Single throws when a title is missing or appears twice, which fails the test.
        /// </summary>
        private static View Row(Activity main, string title) => Rows(main).Single(r => Text(r, R.Id.txtPromotionName) == title);

        private static List<string> Titles(Activity screen, int listId) => Children(screen.FindViewById<ListView>(listId)).Select(r => Text(r, R.Id.bookName)).ToList();

        /// <summary>
        /// Walks the tree depth first, yielding each child before that child's own descendants.
        /// </summary>
        private static IEnumerable<View> Descendants(ViewGroup group) =>
            Children(group).SelectMany(c => new[] { c }.Concat(c is ViewGroup g ? Descendants(g) : Enumerable.Empty<View>()));

        /// <summary>
        /// The null-conditional returns null while the view is absent. This lets RunUntil
        /// conditions poll before the screen has built it.
        /// </summary>
        private static string Text(Activity screen, int id) => screen.FindViewById<TextView>(id)?.Text;

        private static string Text(View row, int id) => row.FindViewById<TextView>(id)?.Text;
    }
}
