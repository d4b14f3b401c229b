/*
 * Runs a product search across every category and lists the results with lazy paging. OnCreate
 * resets the static state and wires the controls, and OnResume calls LoadData, which fetches from
 * offset 0 and replaces the adapter. The Scroll handler TrackLazyLoad appends later pages to that
 * same adapter, using the bookRequest and sortOrder that LoadData used. Filter choices are written
 * into the static filterDictionary by HomePageFilterAdapter. ApplyFilter turns them into a new
 * bookRequest and sortOrder and reloads, while a new search or cancel clears them. ShowBookAdaper
 * writes currentItem, which lets the next LoadData bring the user back to the row they left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// Results of the home page search (extra SearchValue) over every category, in pages of 10 that
    /// are appended as the list scrolls. The user can search again and filter by sort order, price and
    /// package.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "ShowHomeSearchResult", ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class ShowHomeSearchResult : AppCompatActivity
    {
        /// <summary>
        /// Shared with HomePageFilterAdapter: the options picked under each filter label
        /// (sortByTitle, priceRangeTitle, packageRangeTitle), and which of those tabs is open.
        /// </summary>
        public static Dictionary<string, List<string>> filterDictionary = new Dictionary<string, List<string>>();
        public static bool filterNamePrice = false;
        public static bool filterNameSort = false;
        public static bool filterNamePackage = false;
        /// <summary>
        /// Position of the product last opened, set by ShowBookAdaper. The next load fetches enough
        /// pages to show it again and then resets it.
        /// </summary>
        public static int currentItem;

        /// <summary>
        /// Holds the search text and the applied price and package filters. It is replaced, not
        /// edited, by each search, apply or cancel, and it is read by both LoadData and
        /// TrackLazyLoad.
        /// </summary>
        PostProducts bookRequest;
        /// <summary>
        /// "a" or "d"; "d" is the default, and ApplyFilter picks "a" only for Ascending.
        /// </summary>
        string sortOrder = "d";
        /// <summary>
        /// Kept so that TrackLazyLoad can append pages to the list LoadData created and read its
        /// row count.
        /// </summary>
        ShowBookAdaper adapter;
        /// <summary>
        /// isLazyLoading stops a second page request while one is awaited. isDataLoadingFinished
        /// stops paging after an empty page.
        /// </summary>
        bool isLazyLoading;
        bool isDataLoadingFinished;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.productsWithSearch);
            // Static fields outlive the instance, so they are cleared here so that picks and a
            // remembered position from an earlier search are not carried over.
            filterDictionary = new Dictionary<string, List<string>>();
            currentItem = 0;

            // bookRequest is built here, but the first fetch happens in OnResume, which runs after
            // OnCreate.
            string searchValue = Intent.GetStringExtra("SearchValue");
            bookRequest = new PostProducts { Search = searchValue };

            var searchBox = FindViewById<AutoCompleteTextView>(Resource.Id.txtAutoCompleteSearch);
            searchBox.Text = searchValue;
            searchBox.Hint = Resources.GetString(Resource.String.search_hint);
            // Suggestions are passed through FontHelper.GetLocaleString before they reach the
            // drop-down.
            searchBox.Adapter = new SuggestionListAdapter(this, 0, DataManager.GetSuggestionForSearch().Select(x => FontHelper.GetLocaleString(x)).ToList());
            searchBox.EditorAction += (s, e) =>
            {
                // Unspecified is included along with Done and Next, so a plain Enter key also
                // starts the search.
                if (e.ActionId == ImeAction.Unspecified || e.ActionId == ImeAction.Done || e.ActionId == ImeAction.Next)
                    SearchInProducts();
            };
            FindViewById<ImageView>(Resource.Id.imgSearch).Click += (s, e) => SearchInProducts();
            // Clearing only empties the box; the current results stay until a new search.
            FindViewById<ImageView>(Resource.Id.btnClearSearch).Click += (s, e) => searchBox.Text = "";

            FindViewById<TextView>(Resource.Id.txtSearchHeader).Text = Resources.GetString(Resource.String.search);
            FindViewById<TextView>(Resource.Id.txtNoDataMsg).Text = Resources.GetString(Resource.String.no_data);
            FindViewById<Button>(Resource.Id.btnSortBy).Text = Resources.GetString(Resource.String.sortByTitle);
            FindViewById<Button>(Resource.Id.btnPrice).Text = Resources.GetString(Resource.String.priceRangeTitle);
            FindViewById<Button>(Resource.Id.btnPackage).Text = Resources.GetString(Resource.String.packageRangeTitle);
            FindViewById<Button>(Resource.Id.btnApplyFilter).Text = Resources.GetString(Resource.String.apply);
            FindViewById<Button>(Resource.Id.btnClearFilter).Text = Resources.GetString(Resource.String.cancel);
            var labels = new List<TextView> { FindViewById<TextView>(Resource.Id.txtSearchHeader), FindViewById<TextView>(Resource.Id.txtSearchCount), searchBox };
            if (FontHelper.selectedLanguage.Equals("Burmese"))
                FontHelper.ChangeFontToZawgyiRegular(this, labels);
            else
                FontHelper.ChangeFontToRegular(this, labels);

            FindViewById<LinearLayout>(Resource.Id.btnFilter).Click += ShowSortOptions;
            FindViewById<Button>(Resource.Id.btnSortBy).Click += ShowSortOptions;
            FindViewById<Button>(Resource.Id.btnPrice).Click += ShowPriceOptions;
            FindViewById<Button>(Resource.Id.btnPackage).Click += ShowPackageOptions;
            FindViewById<Button>(Resource.Id.btnApplyFilter).Click += ApplyFilter;
            FindViewById<Button>(Resource.Id.btnClearFilter).Click += CloseFilter;
            FindViewById<ImageView>(Resource.Id.imgCloseFilter).Click += CloseFilter;
            // Scroll events fire repeatedly while the list moves, so TrackLazyLoad decides on each
            // call whether a page is due.
            FindViewById<ListView>(Resource.Id.searchListView).Scroll += TrackLazyLoad;
        }

        /// <summary>
        /// Runs again after a product page, with the same search and filters.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // Because the load runs on every resume, returning from a product page refetches with
            // the same request, sort and remembered position.
            LoadData();
        }

        /// <summary>
        /// A purchase made on a product page opened from here ends this screen too, so the screen
        /// that opened it can go on to My Books.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.FirstUser)
            {
                SetResult(Result.FirstUser);
                Finish();
            }
        }

        /// <summary>
        /// Always fetches from offset 0 and replaces the adapter, so rows appended by paging are
        /// dropped. Clearing isDataLoadingFinished lets paging start again.
        /// </summary>
        async void LoadData()
        {
            isDataLoadingFinished = false;
            // Example: currentItem 23 fetches (2 + 1) * 10 = 30 items, so that row is there again.
            int take = currentItem > 0 ? (currentItem / 10 + 1) * 10 : 10;
            var result = await DataManager.FetchOnlineProducts(0, take, sortOrder, bookRequest);
            // A null result, an empty result or null Products all give an empty list, which shows
            // the no-data layout.
            var books = result?.FirstOrDefault()?.Products ?? new List<ProductBook>();

            var listView = FindViewById<ListView>(Resource.Id.searchListView);
            adapter = new ShowBookAdaper(Resources.GetString(Resource.String.search), this, 0, books, "books", "homesearch");
            listView.Adapter = adapter;
            if (currentItem > 0)
            {
                // Runs only when a position was remembered. The reset below means a later LoadData
                // starts again at the top with 10 items.
                listView.SmoothScrollToPosition(currentItem);
            }
            currentItem = 0;

            // When books is not empty, result has a first element, so result[0] is present. The
            // count shows the server's total_records, not the number of rows loaded.
            FindViewById<TextView>(Resource.Id.txtSearchCount).Text = (books.Count > 0 ? result[0].total_records : "0") + " " + Resources.GetString(Resource.String.results);
            listView.Visibility = books.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.noDataLayout).Visibility = books.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Fetches the next page when the first row of the last full page of 10 comes into view. A
        /// short or empty page ends the paging until the next LoadData.
        /// </summary>
        async void TrackLazyLoad(object sender, AbsListView.ScrollEventArgs e)
        {
            // A count that is not a multiple of 10 means the last page was short, so no more pages
            // are requested.
            int count = adapter?.Count ?? 0;
            // Example: with 20 rows, 20 / 10 - 1 = 1, so only a first visible row of 10 to 19
            // passes, and of those only row 10 passes the % 10 check. That fetches 10 items from
            // offset 20.
            if (isLazyLoading || isDataLoadingFinished || count == 0 || count % 10 != 0 || e.FirstVisibleItem / 10 < count / 10 - 1 || e.FirstVisibleItem % 10 != 0)
            {
                return;
            }
            // Set before the await, so scroll events that arrive while the request runs return
            // early.
            isLazyLoading = true;
            FindViewById<LinearLayout>(Resource.Id.layoutLoader).Visibility = ViewStates.Visible;
            var result = await DataManager.FetchOnlineProducts(count, 10, sortOrder, bookRequest);
            var books = result?.FirstOrDefault()?.Products;
            // A short, non-empty page is still appended. The count then stops being a multiple of
            // 10, which also ends paging.
            isDataLoadingFinished = books == null || books.Count == 0;
            if (!isDataLoadingFinished)
            {
                adapter.AddAll(books);
            }
            FindViewById<LinearLayout>(Resource.Id.layoutLoader).Visibility = ViewStates.Gone;
            isLazyLoading = false;
        }

        /// <summary>
        /// A new search drops the filters. It is logged before the network check, so searches made
        /// offline are recorded too.
        /// </summary>
        void SearchInProducts()
        {
            string searchTerm = FindViewById<AutoCompleteTextView>(Resource.Id.txtAutoCompleteSearch).Text;
            // Logged before the network check, with the raw text from the box.
            DataManager.LogEvent("9", "Searched for " + searchTerm + " on home page.", "0", "0", "0", "3");
            if (!NetworkHelper.IsNetworkAvailable())
            {
                var alert = new Android.Support.V7.App.AlertDialog.Builder(this);
                alert.SetCancelable(false);
                alert.SetTitle(Resources.GetString(Resource.String.NO_CONNECTION_ALERT_TITLE));
                alert.SetMessage(Resources.GetString(Resource.String.NO_CONNECTION_ALERT_BODY_TEXT));
                // Offline, the OK button only closes the alert, and the request and results are
                // left as they were.
                alert.SetPositiveButton(Resources.GetString(Resource.String.Ok), (s, e) => { });
                alert.Show();
                return;
            }
            filterDictionary = new Dictionary<string, List<string>>();
            // Only the search text is kept, so the price and package filters and the sort order go
            // back to their defaults.
            bookRequest = new PostProducts { Search = searchTerm };
            sortOrder = "d";
            LoadData();
        }

        void ShowSortOptions(object sender, EventArgs e)
        {
            ShowOptions(Resource.Id.btnSortBy, Resource.String.sortByTitle,
                new List<string> { Resources.GetString(Resource.String.Ascending), Resources.GetString(Resource.String.Descending) });
        }

        async void ShowPriceOptions(object sender, EventArgs e)
        {
            // Price options come from the master data for the current language. Missing master
            // data gives an empty list, so the box opens with no rows.
            var master = await DataManager.GetMasterData(FontHelper.selectedLanguage);
            ShowOptions(Resource.Id.btnPrice, Resource.String.priceRangeTitle, master?.Price ?? new List<string>());
        }

        void ShowPackageOptions(object sender, EventArgs e)
        {
            ShowOptions(Resource.Id.btnPackage, Resource.String.packageRangeTitle, new List<string> { Resources.GetString(Resource.String.book_package_title),
                Resources.GetString(Resource.String.magazinePack), Resources.GetString(Resource.String.journalPack) });
        }

        /// <summary>
        /// Opens the filter box on one tab. The filter type is the tab's title, the key
        /// HomePageFilterAdapter uses to keep a single choice for sort, price and package.
        /// </summary>
        void ShowOptions(int tabId, int filterType, List<string> options)
        {
            // Exactly one of the three flags is true after this, which tells HomePageFilterAdapter
            // which tab is open.
            filterNameSort = tabId == Resource.Id.btnSortBy;
            filterNamePrice = tabId == Resource.Id.btnPrice;
            filterNamePackage = tabId == Resource.Id.btnPackage;
            FindViewById<LinearLayout>(Resource.Id.actualFilterLayout).Visibility = ViewStates.Visible;
            // The result list is disabled while the box is open; HideFilterBox enables it again.
            FindViewById<ListView>(Resource.Id.searchListView).Enabled = false;
            foreach (int id in new[] { Resource.Id.btnSortBy, Resource.Id.btnPrice, Resource.Id.btnPackage })
            {
                // The open tab gets the highlight colours and the other two get the grey ones.
                FindViewById<Button>(id).SetTextColor(Resources.GetColor(id == tabId ? Resource.Color.filter_font_color : Resource.Color.font_gray_color));
                FindViewById<Button>(id).SetBackgroundColor(Resources.GetColor(id == tabId ? Resource.Color.filter_click_color : Resource.Color.filtermenuItem_gray));
            }
            // An entry, even empty, makes the adapter draw every row's tick box.
            if (!filterDictionary.ContainsKey(Resources.GetString(filterType)))
                filterDictionary.Add(Resources.GetString(filterType), new List<string>());
            // A new adapter for each tab, reading and writing filterDictionary under the tab's
            // title.
            FindViewById<ListView>(Resource.Id.filterList).Adapter = new HomePageFilterAdapter(this, options, Resources.GetString(filterType));
        }

        /// <summary>
        /// Returns the first pick under that title, or null when there is no entry or the entry is
        /// empty.
        /// </summary>
        string Picked(int filterType)
        {
            string key = Resources.GetString(filterType);
            return filterDictionary.ContainsKey(key) && filterDictionary[key].Count > 0 ? filterDictionary[key][0] : null;
        }

        /// <summary>
        /// Builds a whole new request from the current picks, so a tab with no pick clears that
        /// filter.
        /// </summary>
        void ApplyFilter(object sender, EventArgs e)
        {
            string package = Picked(Resource.String.packageRangeTitle);
            // Anything other than Ascending, including no pick, gives "d".
            sortOrder = Picked(Resource.String.sortByTitle) == Resources.GetString(Resource.String.Ascending) ? "a" : "d";
            // Price is sent as the picked option's text. A package pick maps to "b" or "m", and
            // any other non-null pick maps to "j".
            bookRequest = new PostProducts
            {
                Search = bookRequest.Search,
                Price = Picked(Resource.String.priceRangeTitle),
                package = package == null ? null
                    : package == Resources.GetString(Resource.String.book_package_title) ? "b"
                    : package == Resources.GetString(Resource.String.magazinePack) ? "m" : "j"
            };
            // The box closes before the reload starts; LoadData then refetches from offset 0 with
            // the new request.
            HideFilterBox();
            LoadData();
        }

        /// <summary>
        /// Cancelling clears every pick and filter but keeps the search text, then reloads.
        /// </summary>
        void CloseFilter(object sender, EventArgs e)
        {
            filterDictionary = new Dictionary<string, List<string>>();
            bookRequest = new PostProducts { Search = bookRequest.Search };
            sortOrder = "d";
            HideFilterBox();
            LoadData();
        }

        /// <summary>
        /// Undoes what ShowOptions did to the list, so rows can be tapped again.
        /// </summary>
        void HideFilterBox()
        {
            FindViewById<LinearLayout>(Resource.Id.actualFilterLayout).Visibility = ViewStates.Gone;
            FindViewById<ListView>(Resource.Id.searchListView).Enabled = true;
        }
    }
}
