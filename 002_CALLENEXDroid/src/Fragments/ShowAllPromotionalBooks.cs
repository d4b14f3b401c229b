/*
 * Shows a scrolling list of books fetched from an online product query, with a search box, a
 * filter panel and page-by-page lazy loading. OnResume wires the view through Initialization, then
 * LoadStateAndData builds or reuses a PostProducts request and awaits LoadData. LoadData fetches
 * the first rows, fills a new ShowBookAdaper and hooks TrackLazyLoad to list scrolling.
 * TrackLazyLoad then appends pages of ten, starting at the adapter's current count and reusing the
 * stored bookRequest and sortSelected. The filter panel fills FilterItemAdapter with option lists,
 * and ApplyFilter turns the static filterDictionary into a new request. Search, clear and close
 * each replace the request and reload from offset zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Microsoft.AppCenter.Crashes;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.DataLib.Models;

namespace CALLENEX.Droid.Fragments
{
    /// <summary>
    /// Android fragment whose controls are found by id in its own inflated view, except the title,
    /// which lives in the host activity's layout.
    /// </summary>
    public class ShowAllPromotionalBooks : Android.App.Fragment
    {
        /// <summary>
        /// Recreated by OnResume, ApplyFilter and CloseFilter before a load. LoadData and
        /// TrackLazyLoad dismiss it, so one must exist before either runs.
        /// </summary>
        public ProgressDialog progressDialog;
        TextView txtResultCount;
        /// <summary>
        /// List scroll state captured in OnPause and handed back to the list once LoadStateAndData
        /// has reloaded the rows.
        /// </summary>
        private IParcelable state;
        /// <summary>
        /// Options shown in the filter sub-list. Each filter header button replaces it, and
        /// ShowFilterBox resets it to the two sort choices.
        /// </summary>
        List<string> filterOptions = new List<string>();

        /// <summary>
        /// Static, so shared by every instance for the life of the process. It lets OnResume
        /// re-attach the fragment once, and nothing in this class sets it back to 0.
        /// </summary>
        private static int i = 0;

        /// <summary>
        /// These three public static flags mark which filter tab is active: price, sort or package.
        /// The language, genre and currency tabs leave all three false.
        /// </summary>
        public static bool filterNamePrice = false;
        public static bool filterNameSort = false;
        public static bool filterNamePackage = false;
        /// <summary>
        /// Set while a lazy page fetch is in flight, so further scroll events return early instead
        /// of starting overlapping fetches.
        /// </summary>
        bool isLazyLoading;
        /// <summary>
        /// Replaced by every LoadData that finds rows. TrackLazyLoad appends later pages to
        /// whichever instance is current.
        /// </summary>
        ShowBookAdaper Adapter;
        /// <summary>
        /// The query now shown. Lazy loading reuses it, so later pages match the filters, search
        /// and genre of the first page.
        /// </summary>
        PostProducts bookRequest;
        /// <summary>
        /// Filled from master data each time ShowFilterBox runs, and empty before that. The genre
        /// tab shows this same list instance rather than a copy.
        /// </summary>
        List<string> allGenres = new List<string>();
        List<string> allPricePlans = new List<string>();
        /// <summary>
        /// After LoadData this holds a sort code ("a" or "d"). ApplyFilter briefly stores the
        /// display text here before LoadData converts it.
        /// </summary>
        string sortSelected;

        /// <summary>
        /// Adapter count at the moment a lazy fetch starts, used as the number of rows to skip on
        /// the server.
        /// </summary>
        int targetOffset;
        private MainActivity context;
        /// <summary>
        /// Static map from a filter header's localised text (the sort_by, category, price, language
        /// and genre strings) to the values picked. ApplyFilter reads only the first value for
        /// sort, category and price, and the whole list for language and genre.
        /// </summary>
        public static Dictionary<string, List<string>> filterDictionary = new Dictionary<string, List<string>>();
        /// <summary>
        /// Zero-based page, of ten rows each, that holds the first visible list row.
        /// </summary>
        int currentPage;
        /// <summary>
        /// Static row position to bring back. When it is above zero, LoadData fetches enough rows
        /// to cover it and then sets it to 0.
        /// </summary>
        public static int currentItem;
        /// <summary>
        /// English master data, loaded only when the UI language is Burmese. ApplyFilter uses it to
        /// turn Burmese genre names into English ones by position.
        /// </summary>
        private MasterData masterEnglishAccToBurmese;
        /// <summary>
        /// Master data in the current UI language. It supplies the genre and price option lists and
        /// the positions used in the genre mapping.
        /// </summary>
        private MasterData masterResult;
        /// <summary>
        /// When true, the next TrackLazyLoad call that gets past its early checks fetches a page
        /// wherever the list is scrolled.
        /// </summary>
        bool ForceLazyLoading;
        /// <summary>
        /// Set once a lazy fetch returns an empty page, which stops further fetches. LoadData
        /// clears it for each new query.
        /// </summary>
        bool isDataLoadingFinished;
        
        /// <summary>
        /// Default constructor
        /// </summary>
      

        public ShowAllPromotionalBooks()
        {
        }

        /// <summary>
        /// Used when the host activity creates the fragment directly. The default constructor
        /// leaves context null, and OnCreate fills it in.
        /// </summary>
        public ShowAllPromotionalBooks(MainActivity context)
        {
            this.context = context;
        }

        /// <summary>
        /// Title view looked up in the host activity, not in this fragment's view. Its text is also
        /// passed to each new ShowBookAdaper.
        /// </summary>
        private TextView activityTitle;

        /// <summary>
        /// When non-empty, the first request LoadStateAndData builds is limited to this genre.
        /// Later searches, filters and closes drop it.
        /// </summary>
        string genreFromPromotion;

        public ShowAllPromotionalBooks(MainActivity context, string genreFromPromotion)
        {
            this.context = context;
            this.genreFromPromotion = genreFromPromotion;
        }

        /// <summary>
        /// Overridden method OnCreate
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            // Base lifecycle call first, as Android requires.
            base.OnCreate(savedInstanceState);
            // Covers creation through the parameterless constructor, for example when the system
            // recreates the fragment. The 'as' cast leaves context null if the host is not a
            // MainActivity.
            if (context == null)
            {
                context = Activity as MainActivity;
            }
        }

        /// <summary>
        /// Overridden method OnCreateView
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // With no network, a placeholder layout is inflated instead. OnResume tells which
            // layout it got by looking for categoryBar and Txt_ResultCount, which the list setup
            // needs.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                return inflater.Inflate(Resource.Layout.NoNeworkFragment, container, false);
            }

            return inflater.Inflate(Resource.Layout.showAllBooks, container, false);

        }

        /// <summary>
        /// Fragment on pause
        /// </summary>
        public override void OnPause()
        {
            // Runs before the base call so the list still exists. The null-conditional covers the
            // placeholder layout, which has no list, and leaves state null there.
            var listview = View.FindViewById<ListView>(Resource.Id.list_view_list_books);
            state = listview?.OnSaveInstanceState();
            base.OnPause();
        }

        /// <summary>
        /// Overidden method OnResume
        /// </summary>
        public override void OnResume()
        {
            // Base call first, as the fragment lifecycle requires, before touching the view.
            base.OnResume();

            // Only the list layout is expected to contain categoryBar, so the search suggestions
            // are set up only when that layout was inflated.
            if (View.FindViewById<LinearLayout>(Resource.Id.categoryBar) != null)
            {
                View.FindViewById<LinearLayout>(Resource.Id.categoryBar).Visibility = ViewStates.Gone;
                List<string> tempList2 = new List<string>();
                // Each suggestion from DataManager is passed through FontHelper.GetLocaleString
                // before reaching the autocomplete adapter, so the search box offers localised
                // text.
                foreach (var item in DataManager.GetSuggestionForSearch())
                {
                    tempList2.Add(FontHelper.GetLocaleString(item));
                }
                SuggestionListAdapter suggestionListAdapter = new SuggestionListAdapter(context, 0, tempList2);
                View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search).Adapter = suggestionListAdapter;
            }
                // Runs on both layouts. The title uses the Pyidaungsu font only when the language
                // is exactly "Burmese", and the DIN font for any other value.
                string title = Resources.GetString(Resource.String.all_promotional_books);
                activityTitle = base.Activity.FindViewById<TextView>(Resource.Id.activityTitle);
                
                if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    var tface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                    activityTitle.Typeface = tface;
                }
                else
                {
                    var tface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                    activityTitle.Typeface = tface;
                }
                
                activityTitle.Text = title;
                // Clears the activity's own title so only the custom title view shows text.
                base.Activity.Title = "";

                // A null result-count view means the no-network placeholder was inflated.
                txtResultCount = View.FindViewById<TextView>(Resource.Id.Txt_ResultCount);

                if (txtResultCount == null)
                {
                    // Only on the first such resume across all instances: detaching and
                    // re-attaching recreates the view, so OnCreateView checks the network again.
                    // The early return skips the rest of setup for this pass. Once i is 1, a
                    // placeholder layout just stays on screen.
                    if (i == 0)
                    {
                        var fragmentTransaction = this.FragmentManager.BeginTransaction();
                        fragmentTransaction.Detach(this);
                        fragmentTransaction.Attach(this);
                        fragmentTransaction.AddToBackStack(null);
                        fragmentTransaction.Commit();

                        i = 1;
                        return;
                    }
                }
                else if (NetworkHelper.IsNetworkAvailable())
                {
                    // Non-cancellable dialog that blocks input until LoadData or TrackLazyLoad
                    // dismisses it.
                    progressDialog = new ProgressDialog(base.Activity, Resource.Style.MyAlertDialogStyle);
                    progressDialog.SetMessage("Loading...");
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();

                    // Controls and handlers must be ready before LoadStateAndData fills the list.
                    Initialization();

                    LoadStateAndData();
                }
        }

        /// <summary>
        /// Load restore state if present
        /// </summary>
        async void LoadStateAndData()
        {

            // On the first resume there is no request yet, so one is built and the static filter
            // selections are cleared. Later resumes keep the earlier request, so a search or
            // filter survives a pause.
            if (bookRequest == null)
            {
                filterDictionary = new Dictionary<string, List<string>>();

                // The promotion genre is localised with FontHelper.GetLocaleString before it goes
                // into the request's genre list.
                if (!(string.IsNullOrEmpty(genreFromPromotion)))
                {
                    bookRequest = new PostProducts
                    {
                        Categories = new List<string> { "books" },
                        Genres = new List<string> { FontHelper.GetLocaleString(genreFromPromotion) }
                    };
                }
                else
                {
                    bookRequest = new PostProducts
                    {
                        Categories = new List<string> { "books" }
                    };
                }

                
                await LoadData(bookRequest, null);

            }
            else
            {
                // Reloads the stored request with the default sort, since null becomes "d" in
                // LoadData.
                await LoadData(bookRequest, null);
            }

            // The restore waits for LoadData so the list already has its adapter rows. A state
            // saved from the placeholder layout is null and skipped.
            if (state != null)
            {
                View.FindViewById<ListView>(Resource.Id.list_view_list_books).OnRestoreInstanceState(state);
            }
        }

        /// <summary>
        /// Its signature matches System.Timers.Timer.Elapsed, which is raised off the UI thread, so
        /// the dismiss is posted to the UI thread.
        /// </summary>
        private void OnProgressEvent(object sender, ElapsedEventArgs e)
        {
            base.Activity.RunOnUiThread(() =>
            {
                progressDialog.Dismiss();
            });
        }

        /// <summary>
        /// OnResume calls this on every resume, so each handler is removed before it is added. This
        /// keeps one subscription per event instead of stacking duplicates. All six header buttons
        /// share LoadFilterOptions, which tells them apart by their text.
        /// </summary>
        private void Initialization()
        {

            // Labels come first because LoadFilterOptions and ApplyFilter compare against these
            // same resource strings. AddLanguageChange may also reopen the filter box.
            AddLanguageChange();
            AddNecessoryFonts();

            View.FindViewById(Resource.Id.Rly_layout_error).Visibility = ViewStates.Gone;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search).EditorAction -= SearchFunctionality;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search).EditorAction += SearchFunctionality;
            View.FindViewById<ImageView>(Resource.Id.Img_SearchIcon).Click -= ShowSearchResult;
            View.FindViewById<ImageView>(Resource.Id.Img_SearchIcon).Click += ShowSearchResult;

            View.FindViewById<ImageView>(Resource.Id.Img_clearSearch).Click -= ClearSearchBox;
            View.FindViewById<ImageView>(Resource.Id.Img_clearSearch).Click += ClearSearchBox;

            View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Click -= ShowFilterBox;
            View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Click += ShowFilterBox;

            // Both the cancel image and the cancel button go to CloseFilter, which throws away the
            // selections and reloads.
            View.FindViewById<ImageView>(Resource.Id.Img_Cancel).Click -= CloseFilter;
            View.FindViewById<ImageView>(Resource.Id.Img_Cancel).Click += CloseFilter;

            View.FindViewById<Button>(Resource.Id.Btn_Currency).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.Btn_Currency).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.Btn_Latest).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.Btn_Latest).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.Btn_Genre).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.Btn_Genre).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.Btn_Category).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.Btn_Category).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.Btn_Language).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.Btn_Language).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.Btn_Price).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.Btn_Price).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.BtnApply).Click -= ApplyFilter;
            View.FindViewById<Button>(Resource.Id.BtnApply).Click += ApplyFilter;

            View.FindViewById<Button>(Resource.Id.BtnCancelFilter).Click -= CloseFilter;
            View.FindViewById<Button>(Resource.Id.BtnCancelFilter).Click += CloseFilter;

            var listview = View.FindViewById<ListView>(Resource.Id.list_view_list_books);
        }

        /// <summary>
        /// Hooked to the search box's keyboard action. Unspecified, Done and Next start a search,
        /// and any other action is ignored.
        /// </summary>
        void SearchFunctionality(object sender, TextView.EditorActionEventArgs args)
        {
            if (args.ActionId == ImeAction.Unspecified || args.ActionId == ImeAction.Done || args.ActionId == ImeAction.Next)
            {
                SearchInProducts();
            }
        }

        /// <summary>
        /// Sets every header label from resources in the current language. These texts are the keys
        /// LoadFilterOptions matches and ApplyFilter reads from filterDictionary. Btn_Latest is
        /// labelled with the sort_by string.
        /// </summary>
        private void AddLanguageChange()
        {
            View.FindViewById<TextView>(Resource.Id.Btn_Latest).Text = base.Resources.GetString(Resource.String.sort_by);
            View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search).Hint = base.Resources.GetString(Resource.String.search);
            View.FindViewById<TextView>(Resource.Id.Button_Sort).Text = Resources.GetString(Resource.String.filter);
            View.FindViewById<Button>(Resource.Id.Btn_Category).Text = base.Resources.GetString(Resource.String.category);
            View.FindViewById<Button>(Resource.Id.Btn_Language).Text = base.Resources.GetString(Resource.String.language);
            View.FindViewById<Button>(Resource.Id.Btn_Genre).Text = base.Resources.GetString(Resource.String.genre);
            View.FindViewById<Button>(Resource.Id.Btn_Currency).Text = base.Resources.GetString(Resource.String.Currency);
            View.FindViewById<Button>(Resource.Id.Btn_Price).Text = base.Resources.GetString(Resource.String.price);
            View.FindViewById<Button>(Resource.Id.BtnCancelFilter).Text = base.Resources.GetString(Resource.String.cancel);
            View.FindViewById<Button>(Resource.Id.BtnApply).Text = base.Resources.GetString(Resource.String.apply);

            // ShowFilterBox only builds the panel when it is Gone. An open panel is hidden first
            // so it is rebuilt in the new language, starting on the sort tab.
            if (View.FindViewById<LinearLayout>(Resource.Id.layoutFilter).Visibility == ViewStates.Visible)
            {
                View.FindViewById<LinearLayout>(Resource.Id.layoutFilter).Visibility = ViewStates.Gone;
                ShowFilterBox(null, null);
            }
        }

        /// <summary>
        /// Checks for Internet Connection.
        /// If connection present then sorts data then load data else raises error message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyFilter(object sender, System.EventArgs e)
        {
            // With no network, an alert is shown and nothing changes. The typeface stays null for
            // a language other than English or Burmese, and FontHelper.TypefaceMethod receives
            // that null.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                Typeface tface = null;

                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    tface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                }
                else if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    tface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                }

                Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(tface, context.Resources.GetString(Resource.String.NO_CONNECTION_ALERT_TITLE)));
                alert.SetMessage(FontHelper.TypefaceMethod(tface, context.Resources.GetString(Resource.String.NO_CONNECTION_ALERT_BODY_TEXT)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tface, context.Resources.GetString(Resource.String.Ok)), (senderAlert, args) =>
                {
                });
                context.RunOnUiThread(() =>
                {
                    alert.Show();
                });
                return;
            }

            // Shown before the request is built. LoadData or TrackLazyLoad dismisses it.
            progressDialog = new ProgressDialog(base.Activity, Resource.Style.MyAlertDialogStyle);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            // Takes the first value stored under the sort_by key, or null if there is none. The
            // value is still display text, and LoadData maps it: high_to_low becomes "d",
            // low_to_high becomes "a", and null becomes "d".
            sortSelected = filterDictionary.ContainsKey(base.Resources.GetString(Resource.String.sort_by)) && filterDictionary[base.Resources.GetString(Resource.String.sort_by)].Count > 0 ? filterDictionary[base.Resources.GetString(Resource.String.sort_by)][0] : null;
            // First value under the category key, used for the package code below.
            string package = filterDictionary.ContainsKey(base.Resources.GetString(Resource.String.category)) && filterDictionary[base.Resources.GetString(Resource.String.category)].Count > 0 ? filterDictionary[base.Resources.GetString(Resource.String.category)][0] : null;

            // Price gets the first price choice or an empty string. Language and Genres take the
            // dictionary's own list objects, or null when the key is missing. The package string
            // maps to "b", any other non-empty choice to "j", and no choice to null.
            bookRequest = new PostProducts()
            {
                Price = filterDictionary.ContainsKey(base.Resources.GetString(Resource.String.price)) && filterDictionary[base.Resources.GetString(Resource.String.price)].Count > 0 ? filterDictionary[base.Resources.GetString(Resource.String.price)][0] : "",
                Language = filterDictionary.ContainsKey(base.Resources.GetString(Resource.String.language)) ? filterDictionary[base.Resources.GetString(Resource.String.language)] : null,
                Genres = filterDictionary.ContainsKey(base.Resources.GetString(Resource.String.genre)) ? filterDictionary[base.Resources.GetString(Resource.String.genre)] : null,
                package = !string.IsNullOrEmpty(package) ? package.Equals(context.Resources.GetString(Resource.String.package))?"b":"j":null,
                Categories = new List<string> { "books" }
            };

            // Genre choices come from masterResult in Burmese, but the request gets the English
            // name at the same position. Each chosen genre must be in masterResult's list, because
            // its IndexOf result goes straight into ElementAt. Both lists also depend on
            // ShowFilterBox having loaded them.
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                if (bookRequest.Genres != null && bookRequest.Genres.Count > 0)
                {
                    List<string> listOfItems = new List<string>();
                    foreach (var item in bookRequest.Genres)
                    {
                        var index = masterResult.Genre.Books.IndexOf(item);
                        listOfItems.Add(masterEnglishAccToBurmese.Genre.Books.ElementAt(index));
                    }

                    bookRequest.Genres = listOfItems;
                }
            }


            // Reverses what ShowFilterBox did when it opened: the panel is hidden and the search
            // box, list and sort bar are enabled and fully opaque again.
            View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Clickable = true;
            View.FindViewById<LinearLayout>(Resource.Id.layoutFilter).Visibility = ViewStates.Gone;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search).Enabled = true;
            View.FindViewById<ListView>(Resource.Id.list_view_list_books).Enabled = true;
            View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Alpha = 1;
            View.FindViewById<RelativeLayout>(Resource.Id.rlLayoutSort).Alpha = 1;
            View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Enabled = true;
            View.FindViewById<RelativeLayout>(Resource.Id.rlLayoutSort).Enabled = true;

            // Not awaited, so ApplyFilter returns while the fetch is still running.
            LoadData(bookRequest, sortSelected);
        }

        /// <summary>
        /// Applies fonts to the same label and button groups for English or Burmese. Any other
        /// language leaves the fonts as the layout sets them.
        /// </summary>
        private void AddNecessoryFonts()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> labelTextView = new List<TextView>();
                labelTextView.Add(View.FindViewById<TextView>(Resource.Id.Txt_ResultCount));
                labelTextView.Add(View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search));
                labelTextView.Add(View.FindViewById<TextView>(Resource.Id.activityTitle));
                labelTextView.Add(View.FindViewById<TextView>(Resource.Id.Btn_Latest));
                labelTextView.Add(View.FindViewById<TextView>(Resource.Id.Button_Sort));

                FontHelper.ChangeFontToRegular(this.Activity, labelTextView);

                List<Button> labelButton = new List<Button>();
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Price));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Language));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Category));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Genre));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.BtnCancelFilter));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.BtnApply));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Currency));

                FontHelper.ChangeButtonFontToRegularBold(this.Activity, labelButton);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> labelTextView = new List<TextView>();
                labelTextView.Add(View.FindViewById<TextView>(Resource.Id.Txt_ResultCount));
                labelTextView.Add(View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search));
                labelTextView.Add(View.FindViewById<TextView>(Resource.Id.activityTitle));
                labelTextView.Add(View.FindViewById<TextView>(Resource.Id.Btn_Latest));
                labelTextView.Add(View.FindViewById<TextView>(Resource.Id.Button_Sort));

                FontHelper.ChangeFontToZawgyiRegular(this.Activity, labelTextView);

                List<Button> labelButton = new List<Button>();
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Price));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Language));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Category));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Genre));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.BtnCancelFilter));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.BtnApply));
                labelButton.Add(View.FindViewById<Button>(Resource.Id.Btn_Currency));

               FontHelper.ChangeButtonFontToZawgyiRegularBold(this.Activity, labelButton);
            }
        }

        /// <summary>
        /// Loads the data
        /// </summary>
        /// <param name="bookObject"></param>
        /// <param name="selectedSortOrder"></param>
        /// <returns></returns>
        async Task LoadData(PostProducts bookObject, string selectedSortOrder)
        {
            // A new query may have more pages, so lazy loading is allowed again.
            isDataLoadingFinished = false;
            // Turns sort display text into a request code: null becomes "d", low_to_high becomes
            // "a", and high_to_low becomes "d". Any other string, including a code already
            // converted, passes through unchanged.
            if (selectedSortOrder == null)
            {
                selectedSortOrder = "d";
            }
            else if (selectedSortOrder == context.Resources.GetString(Resource.String.low_to_high))
            {
                selectedSortOrder = "a";
            }
            else if (selectedSortOrder == context.Resources.GetString(Resource.String.high_to_low))
            {
                selectedSortOrder = "d";
            }
            // Stored so TrackLazyLoad asks for later pages with the same sort and filters.
            sortSelected = selectedSortOrder;
            bookRequest = bookObject;
            // Rounds currentItem up to the next multiple of ten past it. For example, 23 gives
            // (2+1)*10 = 30, and 20 gives 30 as well. When currentItem is 0, take is 0 and the
            // normal first page of 10 is fetched.
            int take = currentItem > 0 ? ((currentItem / 10) + 1) * 10 : 0;

            List<ProductBookHolder> result;

            if (take > 0)
            {
                result = await DataManager.FetchOnlineProducts(0, take, selectedSortOrder, bookObject);
            }
            else
            {
                result = await DataManager.FetchOnlineProducts(0, 10, selectedSortOrder, bookObject);
            }

            // Only the first holder in the result is used. If its Products is null, the
            // empty-result branch below runs.
            List<ProductBook> allPromoBooks = new List<ProductBook>();
            if (result != null && result?.Count > 0)
            {
                allPromoBooks = result.Count > 0 ? result[0]?.Products : null;
            }

            // TrackLazyLoad returns at once for a null sender, so this call does no fetch itself.
            // ForceLazyLoading stays true and takes effect on the next scroll event that passes
            // the page-size checks.
            if (currentItem > 0)
            {
                ForceLazyLoading = true;
                TrackLazyLoad(null, null);
            }
            // Cleared before the list is filled, so the SmoothScrollToPosition below always
            // targets row 0.
            currentItem = 0;
            if (allPromoBooks != null && allPromoBooks.Count != 0)
            {
                View.FindViewById<ListView>(Resource.Id.list_view_list_books).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.layoutNoResult).Visibility = ViewStates.Gone;
                View.FindViewById<RelativeLayout>(Resource.Id.rlLayoutSort).Visibility = ViewStates.Visible;
                // When the request's plans include the localised Free string, books whose sale
                // price text is not exactly "0.00" are dropped. The loop runs over a ToList copy
                // so Remove can change the original list.
                if (bookObject.Plans != null)
                {
                    foreach (var bc in allPromoBooks.ToList())
                    {
                        var freePlan = bookObject.Plans?.Contains(base.Resources.GetString(Resource.String.Free));
                        if (freePlan.Value == true && !bc.ActuaLSalePrice.Equals("0.00"))
                        {
                            allPromoBooks.Remove(bc);
                        }
                    }
                }

                // The count shown is the server's total_records, not the number of rows left after
                // the free-plan filter.
                txtResultCount.Text = result[0]?.total_records + " " + base.Resources.GetString(Resource.String.results);

                ListView listview = View.FindViewById(Resource.Id.list_view_list_books) as ListView;

                if (listview != null && allPromoBooks != null)
                {
                    listview.SmoothScrollToPosition(currentItem);

                    // Removed, then added, so repeated loads keep one scroll subscription.
                    listview.Scroll -= TrackLazyLoad;
                    listview.Scroll += TrackLazyLoad;

                    // A fresh adapter replaces all earlier rows. Lazy pages are added to this new
                    // instance afterwards.
                    Adapter = new ShowBookAdaper(activityTitle.Text, base.Activity, 0, allPromoBooks, "magazines", "books");

                    listview.Adapter = Adapter;

                }
            }
            else
            {
                // Nothing found: the no-result panel and sort bar show, the list is hidden, the
                // count reads 0, and the dialog closes.
                View.FindViewById<LinearLayout>(Resource.Id.layoutNoResult).Visibility = ViewStates.Visible;
                View.FindViewById<ListView>(Resource.Id.list_view_list_books).Visibility = ViewStates.Gone;
                View.FindViewById<RelativeLayout>(Resource.Id.rlLayoutSortandResultCount).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.layoutProgress).Visibility = ViewStates.Gone;
                this.progressDialog.Dismiss();
                txtResultCount.Text = 0 + " " + base.Resources.GetString(Resource.String.results);
            }

            // A short first page means no more rows, so the dialog closes here. A null list
            // compares false, but the empty branch above has already dismissed. With ten or more
            // rows the dialog stays until TrackLazyLoad reaches its end.
            if (allPromoBooks?.Count<10)
            {
                this.progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Executes on lazy load trigger event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        async void TrackLazyLoad(object sender, AbsListView.ScrollEventArgs e)
        {
            // Only scroll events from a ListView get past here, so the direct call from LoadData
            // returns at once.
            ListView listview = sender as ListView;
            if (listview == null)
            {
                return;
            }

            if (isLazyLoading)
            {
                return;
            }

            // More pages are asked for only while the adapter holds a whole number of pages. For
            // example, 30 rows gives itemCount 3, while 27 rows, from a short page or from the
            // free-plan filter, stops lazy loading.
            int itemCount = listview.Adapter.Count / 10;

            if (listview.Adapter.Count % 10 != 0)
            {
                return;
            }

            // For example, with the first visible row at 25, currentPage is 2.
            currentPage = e.FirstVisibleItem / 10;

            // Fewer than ten rows means there is no full page to follow.
            if (itemCount == 0)
            {
                return;
            }

            // Fetches when the first visible row starts the last loaded page, or when forced. For
            // example, with 30 rows, first visible 20 gives page 2 >= 3-1 and 20%10 == 0, so a
            // fetch starts. Rows 21 to 29 do not trigger one.
            if ((currentPage >= itemCount - 1 && e.FirstVisibleItem % 10 == 0) || ForceLazyLoading)
            {
                if (!isDataLoadingFinished)
                {
                    // The force flag is used up here. The progress row shows, overlapping fetches
                    // are blocked, and the offset is the current row count, so 30 rows fetches
                    // rows 30 to 39.
                    ForceLazyLoading = false;
                    View.FindViewById<LinearLayout>(Resource.Id.layoutProgress).Visibility = ViewStates.Visible;
                    isLazyLoading = true;
                    targetOffset = listview.Adapter.Count;

                    // Same sort mapping as LoadData. Since LoadData has already stored a code,
                    // this normally leaves sortSelected as it is.
                    if (sortSelected == null)
                    {
                        sortSelected = "d";
                    }
                    else if (sortSelected == context.Resources.GetString(Resource.String.low_to_high))
                    {
                        sortSelected = "a";
                    }
                    else if (sortSelected == context.Resources.GetString(Resource.String.high_to_low))
                    {
                        sortSelected = "d";
                    }

                    var result = await DataManager.FetchOnlineProducts(targetOffset, 10, sortSelected, bookRequest);

                    List<ProductBook> allPromoBooks = new List<ProductBook>();
                    if (result != null && result?.Count > 0)
                    {
                        allPromoBooks = result[0]?.Products;
                    }

                    // An empty page marks the end of the data. A null page leaves the flag
                    // unchanged, so a later scroll may try again.
                    if (allPromoBooks?.Count == 0)
                    {
                        isDataLoadingFinished = true;
                    }

                    View.FindViewById<LinearLayout>(Resource.Id.layoutProgress).Visibility = ViewStates.Gone;
                    if (allPromoBooks != null && allPromoBooks.Count != 0)
                    {
                        // Same free-plan filter as LoadData. Removed rows leave the adapter count
                        // off a multiple of ten, which stops further paging.
                        if (bookRequest.Plans != null)
                        {
                            foreach (var bc in allPromoBooks.ToList())
                            {
                                var freePlan = bookRequest.Plans?.Contains(base.Resources.GetString(Resource.String.Free));
                                if (freePlan.Value == true && !bc.ActuaLSalePrice.Equals("0.00"))
                                {
                                    allPromoBooks.Remove(bc);
                                }
                            }
                        }

                        View.FindViewById(Resource.Id.list_view_list_books);

                        if (allPromoBooks != null)
                        {
                            // Adapter changes and redraw requests are posted to the UI thread.
                            base.Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    this.Adapter.AddAll(allPromoBooks);
                                    this.Adapter.NotifyDataSetChanged();
                                    
                                }
                                catch (Exception)
                                {
                                }
                            });

                        }
                    }
                    // Cleared once the fetch has finished, so the next qualifying scroll can load
                    // another page.
                    isLazyLoading = false;
                }
            }
            // Reached on every path past the early returns, including when nothing was fetched.
            this.progressDialog.Dismiss();
        }

        /// <summary>
        /// Checks for Internet Connection.
        /// If connection present then search and load data else raises error message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowSearchResult(object sender, EventArgs e)
        {
            SearchInProducts();
        }

        /// <summary>
        /// Reads the search box text and logs the search with DataManager.LogEvent before it checks
        /// the network, so an offline attempt is still logged. It then hides the keyboard and loads
        /// a request that holds only the books category and the search term.
        /// </summary>
        public void SearchInProducts()
        {
            string searchTerm = View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search).Text;
            DataManager.LogEvent("9", "Searched for " + searchTerm + " in category books.", "0", "0", "0", "3");

            Typeface tface = null;

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }


            // With no network, an alert is shown and the current list stays unchanged.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this.Activity);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(tface, base.Resources.GetString(Resource.String.NO_CONNECTION_ALERT_TITLE)));
                alert.SetMessage(FontHelper.TypefaceMethod(tface, base.Resources.GetString(Resource.String.NO_CONNECTION_ALERT_BODY_TEXT)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tface, base.Resources.GetString(Resource.String.Ok)), (senderAlert, args) =>
                {
                });
                alert.Show();
                return;
            }
            try
            {
                // Hiding the keyboard needs a focused view. Any exception, such as a missing
                // CurrentFocus, is reported to App Center Crashes and the search continues.
                InputMethodManager inputManager = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(base.Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            // The new request keeps only the category and the search term, dropping any genre or
            // filter values, although filterDictionary keeps its entries.
            bookRequest = new PostProducts()
            {
                Categories = new List<string> { "books" },
                Search = searchTerm
            };

            // Not awaited. A null sort becomes "d" in LoadData.
            LoadData(bookRequest, null);
        }

        /// <summary>
        /// Clears the search box and reloads the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearSearchBox(object sender, EventArgs e)
        {
            // Font choice matches SearchInProducts: DIN for English, Pyidaungsu for Burmese, and
            // null otherwise.
            Typeface tface = null;

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            // With no network, an alert is shown and the search text is kept.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this.Activity);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(tface, base.Resources.GetString(Resource.String.NO_CONNECTION_ALERT_TITLE)));
                alert.SetMessage(FontHelper.TypefaceMethod(tface, base.Resources.GetString(Resource.String.NO_CONNECTION_ALERT_BODY_TEXT)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tface, base.Resources.GetString(Resource.String.Ok)), (senderAlert, args) =>
                {
                });
                alert.Show();
                return;
            }

            try
            {
                InputMethodManager inputManager = (InputMethodManager)this.Activity.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(base.Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            // Empties the box, then loads every book with no search term or filters, using the
            // default sort.
            View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search).Text = "";
            bookRequest = new PostProducts()
            {
                Categories = new List<string> { "books" }
            };

            LoadData(bookRequest,null);
        }

        /// <summary>
        /// Checks for Internet connection.
        /// If connection is present then shows and loads filter box else raises error message
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ShowFilterBox(object sender, EventArgs e)
        {
            // Typeface is only used for the offline alert below.
            Typeface tface = null;

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            if (!NetworkHelper.IsNetworkAvailable())
            {
                Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(this.Activity);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(tface, base.Resources.GetString(Resource.String.NO_CONNECTION_ALERT_TITLE)));
                alert.SetMessage(FontHelper.TypefaceMethod(tface, base.Resources.GetString(Resource.String.NO_CONNECTION_ALERT_BODY_TEXT)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tface, base.Resources.GetString(Resource.String.Ok)), (senderAlert, args) =>
                {
                });
                alert.Show();
                return;
            }
            // Master data is fetched on every open. Burmese also loads the English set, which
            // ApplyFilter needs for genre mapping. For any other language, masterResult keeps
            // whatever it held before.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                masterResult = await DataManager.GetMasterData("English");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                masterResult = await DataManager.GetMasterData("Burmese");
                masterEnglishAccToBurmese = await DataManager.GetMasterData("English");
            }
            // These lists back the genre and price tabs in LoadFilterOptions.
            allGenres = masterResult.Genre.Books;
            allPricePlans = masterResult.Price;
            // An open panel is left as it is, though the master data above is still refreshed.
            if (View.FindViewById<LinearLayout>(Resource.Id.layoutFilter).Visibility == ViewStates.Gone)
            {
                // Dims and disables the sort bar, search box and book list while the panel is
                // open. ApplyFilter and CloseFilter undo these changes.
                View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Enabled = false;
                View.FindViewById<RelativeLayout>(Resource.Id.rlLayoutSort).Enabled = false;
                View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Alpha = .3f;
                View.FindViewById<RelativeLayout>(Resource.Id.rlLayoutSort).Alpha = .30f;
                View.FindViewById<RelativeLayout>(Resource.Id.rlLayoutSort).Enabled = false;

                View.FindViewById<LinearLayout>(Resource.Id.layoutFilter).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Clickable = false;
                View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search).Enabled = false;
                View.FindViewById<ListView>(Resource.Id.list_view_list_books).Enabled = false;

                // The panel always opens on the sort tab, highlighted below, with the other tabs
                // reset to the unselected colours.
                string filterItemSelected = ((Activity)this.Activity).Resources.GetString(Resource.String.sort_by);

                View.FindViewById<Button>(Resource.Id.Btn_Latest).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color_1));
                View.FindViewById<Button>(Resource.Id.Btn_Latest).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_selected_color));
                View.FindViewById<Button>(Resource.Id.Btn_Currency).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                View.FindViewById<Button>(Resource.Id.Btn_Price).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                View.FindViewById<Button>(Resource.Id.Btn_Language).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                View.FindViewById<Button>(Resource.Id.Btn_Category).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                View.FindViewById<Button>(Resource.Id.Btn_Genre).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));

                View.FindViewById<Button>(Resource.Id.Btn_Price).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                View.FindViewById<Button>(Resource.Id.Btn_Currency).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                View.FindViewById<Button>(Resource.Id.Btn_Language).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                View.FindViewById<Button>(Resource.Id.Btn_Category).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                View.FindViewById<Button>(Resource.Id.Btn_Genre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));

                // The two sort choices, whose display texts LoadData later maps to "a" and "d".
                filterOptions = new List<string>() {context.Resources.GetString(Resource.String.low_to_high),//Ascending price
                context.Resources.GetString(Resource.String.high_to_low) //Descending price
                };

                filterNamePrice = false;
                filterNameSort = true;
                filterNamePackage = false;

                // The adapter receives this fragment along with the options and the active header
                // text.
                ListView listview = View.FindViewById(Resource.Id.Listview_Sub_FilterList) as ListView;
                if (listview != null)

                    listview.Adapter = new FilterItemAdapter(base.Activity, filterOptions, filterItemSelected, this);
            }
        }

        /// <summary>
        /// Loads content(filter options) of filter box,depending on header click. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadFilterOptions(object sender, EventArgs e)
        {
            // Finds which header was tapped by comparing its text with the resource strings
            // AddLanguageChange set. If nothing matches, filterItemSelected stays empty and the
            // previous options are shown again.
            ListView listview = View.FindViewById(Resource.Id.Listview_Sub_FilterList) as ListView;
            Button btn = sender as Button;
            string filterItemSelected = "";

                // Sort tab: it is highlighted, every other tab is reset, and the options become
                // the two price orders.
                if (btn.Text == ((Activity)this.Activity).Resources.GetString(Resource.String.sort_by))
                {
                    filterItemSelected = ((Activity)this.Activity).Resources.GetString(Resource.String.sort_by);
                    btn.SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color_1));
                    btn.SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_selected_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));

                    filterNamePrice = false;
                    filterNameSort = true;
                    filterNamePackage = false;
                    filterOptions = new List<string>() { context.Resources.GetString(Resource.String.low_to_high), //Ascending price
                    context.Resources.GetString(Resource.String.high_to_low) //Descending price
                };
                }
                // Category tab: its options are the package and per-title strings. ApplyFilter
                // sends "b" for package and "j" for the other choice.
                if (btn.Text == ((Activity)this.Activity).Resources.GetString(Resource.String.category))
                {
                    filterItemSelected = ((Activity)this.Activity).Resources.GetString(Resource.String.category);
                    btn.SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color_1));
                    btn.SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_selected_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));

                    filterNamePrice = false;
                    filterNameSort = false;
                    filterNamePackage = true;
                    filterOptions = new List<string>() { context.Resources.GetString(Resource.String.package),
                    context.Resources.GetString(Resource.String.Per_title)
                };
                }
                // Language tab, offering Latin and Myanmar. The genre, currency and price checks
                // after it are else-if branches of this test.
                if (btn.Text == ((Activity)this.Activity).Resources.GetString(Resource.String.language))
                {
                    filterItemSelected = ((Activity)this.Activity).Resources.GetString(Resource.String.language);
                    btn.SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color_1));
                    btn.SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_selected_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));

                    filterNamePrice = false;
                    filterNameSort = false;
                    filterNamePackage = false;
                    filterOptions = new List<string>() {
                    context.Resources.GetString(Resource.String.Latin), context.Resources.GetString(Resource.String.Myanmar)


                };
                }
                else if (btn.Text == ((Activity)this.Activity).Resources.GetString(Resource.String.genre))
                {
                    // Genre tab: it shows the allGenres list from ShowFilterBox, which is empty if
                    // the master data has not loaded.
                    filterItemSelected = ((Activity)this.Activity).Resources.GetString(Resource.String.genre);
                    btn.SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color_1));
                    btn.SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_selected_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));

                    filterNamePrice = false;
                    filterNameSort = false;
                    filterNamePackage = false;
                    filterOptions = new List<string>() { };
                    filterOptions = allGenres;
                }
                else if (btn.Text == ((Activity)this.Activity).Resources.GetString(Resource.String.Currency))
                {
                    // Currency tab: its single option is the all_promotional_books string.
                    // ApplyFilter does not read a currency key.
                    filterItemSelected = ((Activity)this.Activity).Resources.GetString(Resource.String.Currency);
                    btn.SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color_1));
                    btn.SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_selected_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Price).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));

                    filterNamePrice = false;
                    filterNameSort = false;
                    filterNamePackage = false;
                    filterOptions = new List<string>() { context.Resources.GetString(Resource.String.all_promotional_books) };
                }
                else if (btn.Text == ((Activity)this.Activity).Resources.GetString(Resource.String.price))
                {
                    // Price tab: it shows the price plans from master data and is the only tab
                    // that sets filterNamePrice.
                    filterItemSelected = ((Activity)this.Activity).Resources.GetString(Resource.String.price);
                    btn.SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color_1));
                    btn.SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_selected_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetTextColor(base.Resources.GetColor(Resource.Color.normal_text_color));

                    View.FindViewById<Button>(Resource.Id.Btn_Language).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Latest).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Category).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Genre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));
                    View.FindViewById<Button>(Resource.Id.Btn_Currency).SetBackgroundColor(base.Resources.GetColor(Resource.Color.button_unselected_color));

                    filterNamePrice = true;
                    filterNameSort = false;
                    filterNamePackage = false;
                    filterOptions = new List<string>() { };
                    filterOptions = allPricePlans;
                }
                

                // A new FilterItemAdapter is built for each tap, so earlier highlighting from the
                // old adapter is not kept.
                if (listview != null)

                    listview.Adapter = new FilterItemAdapter(base.Activity,

                        filterOptions,

                        filterItemSelected,

                        this);
        }

        /// <summary>
        /// Hides filter box and reset the values in list.(Indicates to cancel filter)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseFilter(object sender, EventArgs e)
        {
            // Drops every selection and shows all books again. The request loses any search term
            // and promotion genre, the panel closes, the controls are restored, and the static
            // filterDictionary is emptied before the default-sort reload. The search box text is
            // left as it is.
            progressDialog = new ProgressDialog(base.Activity, Resource.Style.MyAlertDialogStyle);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            this.bookRequest = new PostProducts()
            {
                Categories = new List<string> { "books" }
            };
            View.FindViewById<LinearLayout>(Resource.Id.layoutFilter).Visibility = ViewStates.Gone;
            View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Clickable = true;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.Txt_search).Enabled = true;
            View.FindViewById<ListView>(Resource.Id.list_view_list_books).Enabled = true;
            View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Alpha = 1;
            View.FindViewById<RelativeLayout>(Resource.Id.rlLayoutSort).Alpha = 1;
            View.FindViewById<LinearLayout>(Resource.Id.filterLayout).Enabled = true;
            View.FindViewById<RelativeLayout>(Resource.Id.rlLayoutSort).Enabled = true;
            filterDictionary = new Dictionary<string, List<string>>();
            LoadData(bookRequest, null);
        }

    }
}
