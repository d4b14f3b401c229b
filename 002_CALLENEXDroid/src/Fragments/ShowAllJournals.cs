/*
 * Shows a paged, filterable list of journal products inside a fragment hosted by MainActivity,
 * fetched through DataManager.FetchOnlineProducts. OnResume wires up the view, then
 * LoadStateAndData builds or reuses a PostProducts request and hands it to LoadData, which fetches
 * the first page and binds a ShowBookAdaper. TrackLazyLoad then appends pages of 10 as the
 * ListView scrolls. Applying or closing the filter panel, and searching or clearing the search
 * box, each build a new request and call LoadData again. The bookRequest and sortSelected fields
 * carry the current query between these calls, and the static filterDictionary holds the chosen
 * filter values keyed by localized option name.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using Plugin.GoogleAnalytics.Abstractions;
using Plugin.GoogleAnalytics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace CALLENEX.Droid.Fragments
{
    /// <summary>
    /// Most handlers look their views up by id on View each time instead of caching them, so they
    /// rely on the searchandshowjournlas layout being the inflated view.
    /// </summary>
    public class ShowAllJournals : Fragment
    {
        /// <summary>
        /// Chosen filter values keyed by the localized option name, for example the Sort or Genre
        /// string, each holding a list of selected options. Because it is static it outlives the
        /// fragment instance; this class reads it only in ApplyFilter and replaces it with an empty
        /// dictionary on the first load and in CloseFilter.
        /// </summary>
        public static Dictionary<string, List<string>> filterDictionary = new Dictionary<string, List<string>>();

        /// <summary>
        /// Static guard for the one-time detach/attach rebuild in OnResume; it goes from 0 to 1
        /// there and this class never sets it back, so the rebuild runs at most once while the
        /// process lives.
        /// </summary>
        private static int i = 0;
        public ProgressDialog progressDialog;
        private TextView txtResultCount;
        private string sortSelected;
        /// <summary>
        /// List scroll position captured in OnPause and reapplied by LoadStateAndData after the
        /// data is reloaded; null when the list view was missing at pause time.
        /// </summary>
        private IParcelable state;
        private ShowBookAdaper Adapter;
        private MainActivity context;
        /// <summary>
        /// True while TrackLazyLoad is fetching a page, so scroll events that arrive during the
        /// await return early instead of requesting the same offset again.
        /// </summary>
        private bool isLazyLoading;
        /// <summary>
        /// Current query. It is null only until the first LoadStateAndData, which uses that to
        /// decide whether to build a fresh request; after that every LoadData call stores its
        /// request here so TrackLazyLoad pages through the same query.
        /// </summary>
        private PostProducts bookRequest = null;
        /// <summary>
        /// English master data loaded alongside the Burmese set in ShowFilterBox, so ApplyFilter
        /// can turn a Burmese genre into the English genre at the same list index.
        /// </summary>
        private MasterData masterEnglishAccToBurmese = null;
        /// <summary>
        /// These three static flags record which filter tab is showing: Price, Sort or Package.
        /// ShowFilterBox and LoadFilterOptions set at most one of them true, and the Language,
        /// Genre and Category tabs clear all three.
        /// </summary>
        public static bool filterNamePrice = false;
        public static bool filterNameSort = false;
        public static bool filterNamePackage = false;
        /// <summary>
        /// Master data in the current UI language, loaded each time ShowFilterBox runs with a
        /// network; its journal genres and price list feed the Genre and Price tabs.
        /// </summary>
        private MasterData masterResult = null;
        List<string> allGenres = new List<string>();
        List<string> allPricePlans = new List<string>();
        /// <summary>
        /// Public static count that LoadData uses to enlarge the first request past this many
        /// items; LoadData resets it to 0 once it has been used.
        /// </summary>
        public static int currentItem;
        /// <summary>
        /// Set by LoadData after currentItem asked for an enlarged first page, so the next
        /// TrackLazyLoad call fetches regardless of scroll position; TrackLazyLoad clears it when
        /// it starts a fetch.
        /// </summary>
        private bool ForceLazyLoading;
        /// <summary>
        /// Becomes true when a lazy-load fetch returns nothing, which stops further page requests;
        /// LoadData resets it because a new query may have more pages.
        /// </summary>
        private bool isDataLoadingFinished;
        private List<string> filterOptions = new List<string>();
        /// <summary>
        /// Genre passed in by the promotion constructor; when non-empty, the first load narrows the
        /// journals to this genre.
        /// </summary>
        private String genreFromPromotion;

        /// <summary>
        /// Leaves context null; OnResume falls back to the hosting Activity cast to MainActivity.
        /// </summary>
        public ShowAllJournals() { }

        public ShowAllJournals(MainActivity context)
        {
            this.context = context;
        }

        public ShowAllJournals(MainActivity context, String genreFromPromotion)
        {
            this.context = context;
            this.genreFromPromotion = genreFromPromotion;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnPause()
        {
            // Saves the list's scroll state before the fragment leaves the foreground; a missing
            // ListView stores null, so no restore is attempted later.
            ListView listView = View.FindViewById<ListView>(Resource.Id.listview_books);
            state = listView != null ? listView.OnSaveInstanceState() : null;
            base.OnPause();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // When offline at creation time a different layout is inflated; if that layout has no
            // txtResultCount view, OnResume takes its rebuild path, which runs this method again
            // and rechecks the network.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                return inflater.Inflate(Resource.Layout.nointernetborder, container, false);
            }
            return inflater.Inflate(Resource.Layout.searchandshowjournlas, container, false);
        }
        public override void OnResume()
        {
            base.OnResume();
            // Needed when the fragment was made through the parameterless constructor, since the
            // font code below reads context.Assets.
            if (context == null)
                context = Activity as MainActivity;

            // When the navigation row exists, it is hidden and the search box gets an autocomplete
            // adapter of suggestions, each passed through FontHelper.GetLocaleString for the
            // current language.
            if (View.FindViewById<LinearLayout>(Resource.Id.toplayoutnavi) != null)
            {
                View.FindViewById<LinearLayout>(Resource.Id.toplayoutnavi).Visibility = ViewStates.Gone;
                List<string> dataToBind = new List<string>();
                foreach (string suggitem in DataManager.GetSuggestionForSearch())
                {
                    dataToBind.Add(FontHelper.GetLocaleString(suggitem));
                }
                var t = new SuggestionListAdapter(context, 0, dataToBind);
                View.FindViewById<AutoCompleteTextView>(Resource.Id.txtsearch).Adapter = t;
            }

            string toolbarTitle = Resources.GetString(Resource.String.Journals);
            TextView textView = Activity.FindViewById<TextView>(Resource.Id.MainTitle);


            // Only Burmese gets the Burmese font; any other language value falls through to the
            // English font for the toolbar title.
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                Typeface burmeseFontType = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                textView.Typeface = burmeseFontType;
            }
            else
            {
                Typeface englishFontType = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                textView.Typeface = englishFontType;
            }

            textView.Text = toolbarTitle;

            // Blanks the activity title; the heading is shown through the MainTitle TextView set
            // above.
            Activity.Title = "";

            txtResultCount = View.FindViewById<TextView>(Resource.Id.txtResultCount);
            // A missing result counter means the main layout is not the one inflated. Detaching
            // and reattaching the fragment makes OnCreateView run again, which rechecks the
            // network; the static i limits this to the first occurrence, and the method returns
            // before any view wiring either way.
            if (txtResultCount == null)
            {
                if (i == 0)
                {
                    FragmentTransaction fragTransaction = FragmentManager.BeginTransaction();
                    fragTransaction.Detach(this);
                    fragTransaction.Attach(this);
                    fragTransaction.AddToBackStack(null);
                    fragTransaction.Commit();
                    i = 1;
                }
                return;
            }
            // Everything below needs a network; the progress dialog opened here is closed later by
            // LoadData or TrackLazyLoad, not by this method.
            if (NetworkHelper.IsNetworkAvailable())
            {
                progressDialog = new ProgressDialog(Activity, Resource.Style.MyAlertDialogStyle);
                progressDialog.SetMessage("Loading...");
                progressDialog.SetCancelable(false);
                progressDialog.Show();

                // Initialization sets up texts, fonts and handlers first; LoadStateAndData is
                // async void, so OnResume returns as soon as the first fetch is awaited.
                Initialization();

                LoadStateAndData();
            }

        }


        /// <summary>
        /// Chooses the request for this resume and reloads. On the first run bookRequest is null,
        /// so filters are cleared and a journals-only request is built, narrowed to
        /// genreFromPromotion when one was given; later resumes reuse the stored request, keeping
        /// any filter or search. Sort is passed as null, so LoadData falls back to its default
        /// order code. The saved scroll state is applied only after the await, once the adapter
        /// holds data.
        /// </summary>
        async void LoadStateAndData()
        {

            if (bookRequest == null)
            {
                // Because filterDictionary is static, selections left by an earlier instance are
                // cleared here, on the first load only.
                filterDictionary = new Dictionary<string, List<string>>();
                if (!String.IsNullOrEmpty(genreFromPromotion))
                {
                    // The promotion genre is converted with FontHelper.GetLocaleString before it
                    // is sent.
                    bookRequest = new PostProducts()
                    {
                        Categories = new List<string>() { "journals" },
                        Genres = new List<string>() { FontHelper.GetLocaleString(genreFromPromotion) }
                    };
                }
                else
                {
                    bookRequest = new PostProducts()
                    {
                        Categories = new List<string>() { "journals" }
                    };
                }


                await LoadData(bookRequest, null);
            }
            else
            {
                await LoadData(bookRequest, null);
            }

            if (state != null)
            {
                var list = View.FindViewById<ListView>(Resource.Id.listview_books);
                if (list != null)
                {
                    list.OnRestoreInstanceState(state);
                }

            }
        }
        /// <summary>
        /// Elapsed handlers from System.Timers run off the UI thread, so the dismissal is posted
        /// back through RunOnUiThread.
        /// </summary>
        private void OnProgressEvent(object sender, ElapsedEventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                progressDialog.Dismiss(); // hide progress dialog after some ime
            });
        }

        /// <summary>
        /// Hooks up all search and filter controls. Each handler is removed before it is added, so
        /// running this on every OnResume leaves exactly one subscription per control instead of
        /// stacking duplicates that would each start a reload.
        /// </summary>
        private void Initialization()
        {

            AddLanguageChange();

            AddNecessoryFonts();
            View.FindViewById(Resource.Id.overlaybkrdr).Visibility = ViewStates.Gone;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtsearch).EditorAction -= SearchFunctionality;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtsearch).EditorAction += SearchFunctionality;
            View.FindViewById<ImageView>(Resource.Id.imgvwSearch).Click -= ShowSearchResult;
            View.FindViewById<ImageView>(Resource.Id.imgvwSearch).Click += ShowSearchResult;

            View.FindViewById<ImageView>(Resource.Id.closesearch).Click -= ClearSearchBox;
            View.FindViewById<ImageView>(Resource.Id.closesearch).Click += ClearSearchBox;

            //============== for filter ==================================
            View.FindViewById<LinearLayout>(Resource.Id.btnShowFilter).Click -= ShowFilterBox;
            View.FindViewById<LinearLayout>(Resource.Id.btnShowFilter).Click += ShowFilterBox;
            View.FindViewById<ImageView>(Resource.Id.btnFilterClose).Click -= CloseFilter;
            View.FindViewById<ImageView>(Resource.Id.btnFilterClose).Click += CloseFilter;

            // All six filter tab buttons share LoadFilterOptions, which tells them apart by their
            // current Text.
            View.FindViewById<Button>(Resource.Id.btnFilterSort).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterSort).Click += LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterLanguage).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterLanguage).Click += LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterGenre).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterGenre).Click += LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterPrice).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterPrice).Click += LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterPackage).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterPackage).Click += LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterCategory).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnFilterCategory).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.btnApplyFilter).Click -= ApplyFilter;
            View.FindViewById<Button>(Resource.Id.btnApplyFilter).Click += ApplyFilter;

            View.FindViewById<Button>(Resource.Id.btnCloseFilter).Click -= CloseFilter;
            View.FindViewById<Button>(Resource.Id.btnCloseFilter).Click += CloseFilter;


        }

        /// <summary>
        /// Sets the button and hint texts from the current language's resources; LoadFilterOptions
        /// later identifies the tabs by comparing against these same strings, so both must come
        /// from the same resources.
        /// </summary>
        private void AddLanguageChange()
        {

            (View.FindViewById(Resource.Id.btnFilterSort) as Button).Text = Resources.GetString(Resource.String.Sort);
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtsearch).Hint = Resources.GetString(Resource.String.Searchjournals);
            (View.FindViewById(Resource.Id.txtFilterOption) as TextView).Text = Resources.GetString(Resource.String.Selectallthat);
            (View.FindViewById(Resource.Id.btnFilterLanguage) as Button).Text = Resources.GetString(Resource.String.Language);
            (View.FindViewById(Resource.Id.btnFilterPrice) as Button).Text = Resources.GetString(Resource.String.Price);
            (View.FindViewById(Resource.Id.btnFilterGenre) as Button).Text = Resources.GetString(Resource.String.Genre);
            (View.FindViewById(Resource.Id.btnFilterCategory) as Button).Text = Resources.GetString(Resource.String.Category);
            (View.FindViewById(Resource.Id.btnFilterPackage) as Button).Text = Resources.GetString(Resource.String.Package);
            (View.FindViewById(Resource.Id.btnCloseFilter) as Button).Text = Resources.GetString(Resource.String.Close);
            (View.FindViewById(Resource.Id.btnApplyFilter) as Button).Text = Resources.GetString(Resource.String.Apply);
            // If the filter panel was left open, it is hidden and reopened through ShowFilterBox,
            // which only rebuilds the panel when it finds it hidden; this refreshes its options
            // and master data for the current language.
            if (View.FindViewById<LinearLayout>(Resource.Id.toplayout).Visibility == ViewStates.Visible)
            {
                View.FindViewById<LinearLayout>(Resource.Id.toplayout).Visibility = ViewStates.Gone;
                ShowFilterBox(null, null);
            }
        }

        /// <summary>
        /// Opens the filter panel with the Sort tab selected. With no network it shows an alert and
        /// stops. Otherwise it reloads master data for the language, and for Burmese also the
        /// English set used for genre mapping. It keeps the journal genres and price plans for the
        /// Genre and Price tabs and, only when the panel is hidden, dims and disables the search
        /// area and list and fills the options list with the ascending and descending choices.
        /// </summary>
        private async void ShowFilterBox(object sender, EventArgs e)
        {
            Typeface typeFont = null;
            // typeFont stays null for a language other than English or Burmese.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                typeFont = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                typeFont = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            if (!NetworkHelper.IsNetworkAvailable())
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(Activity);

                // Alert texts go through FontHelper.TypefaceMethod with the language font chosen
                // above.
                alert.SetTitle(FontHelper.TypefaceMethod(typeFont, Resources.GetString(Resource.String.Network)));
                alert.SetMessage(FontHelper.TypefaceMethod(typeFont, Resources.GetString(Resource.String.Notconnected)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(typeFont, Resources.GetString(Resource.String.btnOk)), (senderAlert, args) =>
                {

                });
                alert.Show();
                return;
            }

            // masterResult is replaced only for English or Burmese; any other language value keeps
            // the master data from the previous call.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                masterResult = await DataManager.GetMasterData("English");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                masterResult = await DataManager.GetMasterData("Burmese");
                masterEnglishAccToBurmese = await DataManager.GetMasterData("English");
            }


            allGenres = masterResult.Genre.Journals;
            allPricePlans = masterResult.Price;

            // The panel is built only from the hidden state, so a second tap while it is open
            // reloads master data but leaves the current tab and selections in place.
            if (View.FindViewById<LinearLayout>(Resource.Id.toplayout).Visibility == ViewStates.Gone)
            {
                // Dimming to 0.3 alpha and disabling the search area and list keeps taps from
                // reaching them while the panel is open; CloseFilter and ApplyFilter restore alpha
                // 1 and enable them again.
                View.FindViewById<LinearLayout>(Resource.Id.searchlayout).Enabled = false;
                View.FindViewById<RelativeLayout>(Resource.Id.showdetailandcartlistayout).Enabled = false;
                View.FindViewById<LinearLayout>(Resource.Id.searchlayout).Alpha = 0.3f;
                View.FindViewById<RelativeLayout>(Resource.Id.showdetailandcartlistayout).Alpha = 0.3f;
                View.FindViewById<RelativeLayout>(Resource.Id.showdetailandcartlistayout).Enabled = false;
                View.FindViewById<LinearLayout>(Resource.Id.toplayout).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.searchlayout).Clickable = false;


                View.FindViewById<AutoCompleteTextView>(Resource.Id.txtsearch).Enabled = false;
                View.FindViewById<ListView>(Resource.Id.listview_books).Enabled = false;

                // default show sort 
                String optionname = Resources.GetString(Resource.String.Sort);
                (View.FindViewById(Resource.Id.btnFilterSort) as Button).SetTextColor(Resources.GetColor(Resource.Color.filter_font_color));
                View.FindViewById<Button>(Resource.Id.btnFilterSort).SetBackgroundColor(Resources.GetColor(Resource.Color.filter_click_color));
                (View.FindViewById(Resource.Id.btnFilterLanguage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPrice) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterGenre) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPackage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterCategory) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                View.FindViewById<Button>(Resource.Id.btnFilterLanguage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPrice).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterGenre).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPackage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterCategory).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));

                filterOptions = new List<string>()
                                {
                                                                        Context.Resources.GetString(Resource.String.Ascending),
                                                                        Context.Resources.GetString(Resource.String.Descending),

                                };
                filterNamePrice = false;
                filterNameSort = true;
                filterNamePackage = false;

                // The adapter gets this fragment and the Sort option name; the options list is
                // left as it is if the view is missing.
                ListView optionsLV = View.FindViewById(Resource.Id.optionsLV) as ListView;
                if (optionsLV != null)
                    optionsLV.Adapter = new JournalFilerItemAdapter(Activity, filterOptions, optionname, this);
            }
        }

        /// <summary>
        /// Discards all filters: a plain journals request replaces bookRequest, filterDictionary is
        /// emptied, and the panel is hidden while the dimmed search area and list are re-enabled
        /// before reloading. LoadData is not awaited, so the handler returns while the fetch is in
        /// flight, and the progress dialog is closed by LoadData or TrackLazyLoad.
        /// </summary>
        void CloseFilter(object sender, EventArgs e)
        {
            progressDialog = new ProgressDialog(Activity, Resource.Style.MyAlertDialogStyle);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            bookRequest = new PostProducts()
            {
                Categories = new List<string>() { "journals" }
            };

            View.FindViewById<LinearLayout>(Resource.Id.toplayout).Visibility = ViewStates.Gone;
            View.FindViewById<LinearLayout>(Resource.Id.searchlayout).Clickable = true;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtsearch).Enabled = true;
            View.FindViewById<ListView>(Resource.Id.listview_books).Enabled = true;
            View.FindViewById<LinearLayout>(Resource.Id.searchlayout).Alpha = 1f;
            View.FindViewById<RelativeLayout>(Resource.Id.showdetailandcartlistayout).Alpha = 1f;
            View.FindViewById<LinearLayout>(Resource.Id.searchlayout).Enabled = true;
            View.FindViewById<RelativeLayout>(Resource.Id.showdetailandcartlistayout).Enabled = true;
            filterDictionary = new Dictionary<string, List<string>>();

            LoadData(bookRequest, null);
        }

        /// <summary>
        /// Switches the filter panel to the tapped tab. The button is identified by comparing its
        /// Text with each localized tab name, which works because AddLanguageChange set those texts
        /// from the same resources. The matched tab is highlighted, the other five are greyed,
        /// filterOptions gets that tab's choices and the three static tab flags are updated, then a
        /// new JournalFilerItemAdapter is bound. A text that matches no tab leaves optionname empty
        /// and rebinds the previous filterOptions.
        /// </summary>
        void LoadFilterOptions(object sender, EventArgs e)
        {
            Button selectedButton = sender as Button;

            string optionname = "";

            ListView optionsLV = View.FindViewById(Resource.Id.optionsLV) as ListView;
            if (selectedButton.Text == Resources.GetString(Resource.String.Sort))
            {
                optionname = Resources.GetString(Resource.String.Sort);
                selectedButton.SetTextColor(Resources.GetColor(Resource.Color.filter_font_color));
                selectedButton.SetBackgroundColor(Resources.GetColor(Resource.Color.filter_click_color));
                (View.FindViewById(Resource.Id.btnFilterPackage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPrice) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterGenre) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterLanguage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterCategory) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                View.FindViewById<Button>(Resource.Id.btnFilterLanguage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPrice).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterGenre).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPackage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterCategory).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));

                filterOptions = new List<string>()
                                {
                                                                        Context.Resources.GetString(Resource.String.Ascending),
                                                                        Context.Resources.GetString(Resource.String.Descending),

                                };
                filterNamePrice = false;
                filterNameSort = true;
                filterNamePackage = false;
            }
            if (selectedButton.Text == Context.Resources.GetString(Resource.String.Language))
            {
                optionname = Context.Resources.GetString(Resource.String.Language);
                selectedButton.SetTextColor(Resources.GetColor(Resource.Color.filter_font_color));
                selectedButton.SetBackgroundColor(Resources.GetColor(Resource.Color.filter_click_color));
                (View.FindViewById(Resource.Id.btnFilterSort) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPackage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPrice) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterGenre) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterCategory) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                View.FindViewById<Button>(Resource.Id.btnFilterSort).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterGenre).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPrice).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPackage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterCategory).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));

                filterOptions = new List<string>()
                                {
                                                                        Context.Resources.GetString(Resource.String.Myanmar),
                                                                        Context.Resources.GetString(Resource.String.English),

                                };
                filterNamePrice = false;
                filterNameSort = false;
                filterNamePackage = false;
            }
            // Package offers two choices, Basic and Journal; ApplyFilter later sends Basic as b
            // and any other selection as j.
            if (selectedButton.Text == Resources.GetString(Resource.String.Package))
            {
                optionname = Context.Resources.GetString(Resource.String.Package);
                selectedButton.SetTextColor(Resources.GetColor(Resource.Color.filter_font_color));
                selectedButton.SetBackgroundColor(Resources.GetColor(Resource.Color.filter_click_color));
                (View.FindViewById(Resource.Id.btnFilterLanguage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPrice) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterSort) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterGenre) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterCategory) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                View.FindViewById<Button>(Resource.Id.btnFilterLanguage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterSort).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterGenre).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPrice).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterCategory).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                filterOptions = new List<string>()
                                {
                                                                        Context.Resources.GetString(Resource.String.Basic),
                                                                        Context.Resources.GetString(Resource.String.Journal),

                                };
                filterNamePrice = false;
                filterNameSort = false;
                filterNamePackage = true;
            }

            if (selectedButton.Text == Resources.GetString(Resource.String.Price))
            {
                optionname = Resources.GetString(Resource.String.Price);
                selectedButton.SetTextColor(Resources.GetColor(Resource.Color.filter_font_color));
                selectedButton.SetBackgroundColor(Resources.GetColor(Resource.Color.filter_click_color));
                (View.FindViewById(Resource.Id.btnFilterLanguage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterSort) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterGenre) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPackage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterCategory) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                View.FindViewById<Button>(Resource.Id.btnFilterLanguage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterSort).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterGenre).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPackage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterCategory).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                // Price and Genre reuse the master-data lists loaded by ShowFilterBox; the list
                // object itself is shared, not copied.
                filterOptions = allPricePlans;
                filterNamePrice = true;
                filterNameSort = false;
                filterNamePackage = false;
            }

            if (selectedButton.Text == Resources.GetString(Resource.String.Genre))
            {
                optionname = Resources.GetString(Resource.String.Genre);

                selectedButton.SetTextColor(Resources.GetColor(Resource.Color.filter_font_color));
                selectedButton.SetBackgroundColor(Resources.GetColor(Resource.Color.filter_click_color));
                (View.FindViewById(Resource.Id.btnFilterLanguage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterSort) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPrice) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPackage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterCategory) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                View.FindViewById<Button>(Resource.Id.btnFilterLanguage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterSort).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPrice).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPackage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterCategory).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));

                filterOptions = new List<string>();

                filterOptions = allGenres;
                filterNamePrice = false;
                filterNameSort = false;
                filterNamePackage = false;
            }

            if (selectedButton.Text == Resources.GetString(Resource.String.Category))
            {
                optionname = Resources.GetString(Resource.String.Category);

                selectedButton.SetTextColor(Resources.GetColor(Resource.Color.filter_font_color));
                selectedButton.SetBackgroundColor(Resources.GetColor(Resource.Color.filter_click_color));
                (View.FindViewById(Resource.Id.btnFilterPackage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterSort) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterLanguage) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterGenre) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                (View.FindViewById(Resource.Id.btnFilterPrice) as Button).SetTextColor(Resources.GetColor(Resource.Color.font_gray_color));
                View.FindViewById<Button>(Resource.Id.btnFilterPackage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterSort).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterLanguage).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterGenre).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));
                View.FindViewById<Button>(Resource.Id.btnFilterPrice).SetBackgroundColor(Resources.GetColor(Resource.Color.filtermenuItem_gray));

                filterNamePrice = false;
                filterNameSort = false;
                filterNamePackage = false;
                // Category offers only the journals entry; ApplyFilter does not read this tab and
                // always sends the journals category.
                filterOptions = new List<string>()
                                {
                                                                        Context.Resources.GetString(Resource.String.Journals),
                                };
            }
            if (optionsLV != null)
                optionsLV.Adapter = new JournalFilerItemAdapter(Activity, filterOptions, optionname, this);
        }

        // apply 
        void ApplyFilter(object sender, EventArgs e)
        {
            // Turns the panel selections into a request and reloads. Sort, Price and Package take
            // only the first value of their list, while Language and Genre send the whole list,
            // and an absent key becomes null. Example: Sort=[Descending], Genre=[g1,g2],
            // Package=[Basic] give Genres [g1,g2], package b and sortSelected set to the localized
            // Descending text, which LoadData then maps to d.
            progressDialog = new ProgressDialog(Activity, Resource.Style.MyAlertDialogStyle);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            sortSelected = filterDictionary.ContainsKey(Activity.Resources.GetString(Resource.String.Sort)) && filterDictionary[Context.Resources.GetString(Resource.String.Sort)].Count > 0 ?
                filterDictionary[Context.Resources.GetString(Resource.String.Sort)][0] : null;

            string selectedPackage = filterDictionary.ContainsKey(Context.Resources.GetString(Resource.String.Package)) && filterDictionary[Context.Resources.GetString(Resource.String.Package)].Count > 0 ?
                filterDictionary[Context.Resources.GetString(Resource.String.Package)][0] : null;

            bookRequest = new PostProducts()
            {
                Categories = new List<string>() { "journals" },
                Language = filterDictionary.ContainsKey(Resources.GetString(Resource.String.Language)) ?
               filterDictionary[Resources.GetString(Resource.String.Language)] : null,
                Genres = filterDictionary.ContainsKey(Resources.GetString(Resource.String.Genre)) ?
               filterDictionary[Resources.GetString(Resource.String.Genre)] : null,
                Price = filterDictionary.ContainsKey(Context.Resources.GetString(Resource.String.Price)) && filterDictionary[Context.Resources.GetString(Resource.String.Price)].Count > 0 ?
                filterDictionary[Context.Resources.GetString(Resource.String.Price)][0] : null,
                package = !String.IsNullOrEmpty(selectedPackage)
                            ? selectedPackage.Equals(Context.Resources.GetString(Resource.String.Basic)) ? "b" : "j"
                            : null
            };


            // In Burmese the genre names are Burmese, so each is swapped for the English genre at
            // the same index in the English master list before sending. This relies on both master
            // lists keeping genres in the same order; for example, the second Burmese genre
            // becomes the second English genre.
            if (FontHelper.selectedLanguage.Equals("Burmese") && bookRequest.Genres != null && bookRequest.Genres.Count > 0)
            {
                List<string> englishgenrelist = new List<string>();
                foreach (String genre in bookRequest.Genres)
                {
                    int index = masterResult.Genre.Journals.IndexOf(genre);
                    englishgenrelist.Add(masterEnglishAccToBurmese.Genre.Journals.ElementAt(index));
                }
                bookRequest.Genres = englishgenrelist;
            }

            // Closes the panel and re-enables the search area and list, as CloseFilter does, but
            // keeps the filters.
            View.FindViewById<LinearLayout>(Resource.Id.toplayout).Visibility = ViewStates.Gone;
            View.FindViewById<LinearLayout>(Resource.Id.searchlayout).Clickable = true;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtsearch).Enabled = true;
            View.FindViewById<ListView>(Resource.Id.listview_books).Enabled = true;
            View.FindViewById<LinearLayout>(Resource.Id.searchlayout).Alpha = 1f;
            View.FindViewById<RelativeLayout>(Resource.Id.showdetailandcartlistayout).Alpha = 1f;
            View.FindViewById<LinearLayout>(Resource.Id.searchlayout).Enabled = true;
            View.FindViewById<RelativeLayout>(Resource.Id.showdetailandcartlistayout).Enabled = true;

            LoadData(bookRequest, sortSelected);
        }

        /// <summary>
        /// Applies fonts to the search and filter widgets through FontHelper's English or Burmese
        /// helpers, one for labels and one for buttons; any other language leaves the widgets'
        /// fonts untouched.
        /// </summary>
        private void AddNecessoryFonts()
        {
            //===============English Font==============
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> AllLabels = new List<TextView>()
                {
                    View.FindViewById<TextView>(Resource.Id.txtResultCount),
                    View.FindViewById<TextView>(Resource.Id.txtsearch),
                    View.FindViewById<TextView>(Resource.Id.lablelsearch),
                    View.FindViewById<TextView>(Resource.Id.btnFilterSort),
                    View.FindViewById<TextView>(Resource.Id.txtFilterOption)
                };
                FontHelper.ChangeFontToRegular(Activity, AllLabels);
                // button font
                List<Button> AllButton = new List<Button>()
                {
                    View.FindViewById<Button>(Resource.Id.btnFilterLanguage),
                    View.FindViewById<Button>(Resource.Id.btnFilterGenre),
                    View.FindViewById<Button>(Resource.Id.btnFilterCategory),
                    View.FindViewById<Button>(Resource.Id.btnFilterPrice),
                    View.FindViewById<Button>(Resource.Id.btnCloseFilter),
                    View.FindViewById<Button>(Resource.Id.btnApplyFilter),
                    View.FindViewById<Button>(Resource.Id.btnFilterPackage)
                };
                FontHelper.ChangeButtonFontToRegularBold(Activity, AllButton);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {

                List<TextView> AllLabels = new List<TextView>()
                {
                    View.FindViewById<TextView>(Resource.Id.txtResultCount),
                    View.FindViewById<TextView>(Resource.Id.txtsearch),
                    View.FindViewById<TextView>(Resource.Id.lablelsearch),
                    View.FindViewById<TextView>(Resource.Id.btnFilterSort),
                    View.FindViewById<TextView>(Resource.Id.txtFilterOption)
                };
                FontHelper.ChangeFontToZawgyiRegular(Activity, AllLabels);
                // button font
                List<Button> AllButton = new List<Button>()
                {
                    View.FindViewById<Button>(Resource.Id.btnFilterLanguage),
                    View.FindViewById<Button>(Resource.Id.btnFilterGenre),
                    View.FindViewById<Button>(Resource.Id.btnFilterCategory),
                    View.FindViewById<Button>(Resource.Id.btnFilterPrice),
                    View.FindViewById<Button>(Resource.Id.btnCloseFilter),
                    View.FindViewById<Button>(Resource.Id.btnApplyFilter),
                    View.FindViewById<Button>(Resource.Id.btnFilterPackage)
                 };
                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, AllButton);
            }
        }

        /// <summary>
        /// Fetches the first page for a request and rebinds the list. The sort text is mapped to a
        /// one-letter code, stored in sortSelected and reused by TrackLazyLoad, and bookObject
        /// becomes the new bookRequest. Results come from the first holder's Products, the counter
        /// shows that holder's total_records, and a fresh ShowBookAdaper replaces the old one, so
        /// pages appended earlier are dropped. isDataLoadingFinished is cleared so paging can
        /// resume for the new query.
        /// </summary>
        async Task LoadData(PostProducts bookObject, string selectedSortOrder)
        {
            isDataLoadingFinished = false;

            // A value that is neither null nor one of the localized sort strings, such as an
            // already mapped a or d, passes through unchanged.
            if (selectedSortOrder == null)
            {
                selectedSortOrder = "d";  // on default, everything is sorted by date
            }
            else
            if (selectedSortOrder == Context.Resources.GetString(Resource.String.Ascending))
            {
                selectedSortOrder = "a";  // a = ascending
            }
            else if (selectedSortOrder == Context.Resources.GetString(Resource.String.Descending))
            {
                selectedSortOrder = "d";  // d = descending
            }
            sortSelected = selectedSortOrder;

            bookRequest = bookObject;
            // Normally the first page is 10 items. When currentItem is positive the request asks
            // for the next multiple of 10 above it: take = (currentItem / 10 + 1) * 10 with
            // integer division, so 23 gives (2 + 1) * 10 = 30 and 10 gives 20.
            var take = currentItem > 0 ? (currentItem / 10 + 1) * 10 : 0;
            List<ProductBookHolder> productBookHolder;
            if (take > 0)
            {
                productBookHolder = await DataManager.FetchOnlineProducts(0, take, selectedSortOrder, bookObject);
            }
            else
            {
                productBookHolder = await DataManager.FetchOnlineProducts(0, 10, selectedSortOrder, bookObject);

            }

            List<ProductBook> result = new List<ProductBook>();
            // A null or empty holder list leaves result as an empty list, which takes the
            // no-results branch below.
            if (productBookHolder != null && productBookHolder?.Count > 0)
            {
                result = productBookHolder.Count > 0 ? productBookHolder[0]?.Products : null;
            }

            // After an enlarged first page, ForceLazyLoading makes the next scroll-driven
            // TrackLazyLoad fetch the following page whatever the scroll position.
            if (currentItem > 0)
            {
                ForceLazyLoading = true;
                TrackLazyLoad(null, null);
            }

            currentItem = 0;
            if (result != null && result.Count != 0)
            {
                View.FindViewById<ListView>(Resource.Id.listview_books).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.errorLoadingDataLayout).Visibility = ViewStates.Gone;
                View.FindViewById<RelativeLayout>(Resource.Id.showdetailandcartlistayout).Visibility = ViewStates.Visible;
                // When the request's plans include the localized Premium name, every product whose
                // ActuaLSalePrice text is not exactly 0.00 is removed. The loop walks a ToList
                // copy, so removing from result does not break the enumeration.
                if (bookObject.Plans != null)
                {
                    foreach (var d in result.ToList())
                    {
                        var isPremium = bookObject.Plans?.Contains(Resources.GetString(Resource.String.Premium));
                        if (isPremium.Value && !d.ActuaLSalePrice.Equals("0.00"))
                        {
                            result.Remove(d);
                        }
                    }
                }

                // The counter shows the server's total_records, not the number of items bound, so
                // it can be larger than the list.
                txtResultCount.Text = productBookHolder[0]?.total_records?.ToString() + " " + Resources.GetString(Resource.String.Journals);

                var ListView = View.FindViewById(Resource.Id.listview_books) as ListView;
                // Unsubscribing before subscribing keeps a single Scroll handler across repeated
                // loads.
                ListView.Scroll -= TrackLazyLoad;
                ListView.Scroll += TrackLazyLoad;

                Adapter = new ShowBookAdaper("Journal", Activity, 0, result, "journals", "journal");
                if (ListView != null && result != null)
                    ListView.Adapter = Adapter;
            }
            else
            {
                // No results: the empty-state layout replaces the list, the page loader is hidden,
                // the dialog is closed and the counter shows 0.
                View.FindViewById<LinearLayout>(Resource.Id.errorLoadingDataLayout).Visibility = ViewStates.Visible;
                View.FindViewById<ListView>(Resource.Id.listview_books).Visibility = ViewStates.Gone;
                View.FindViewById<RelativeLayout>(Resource.Id.errorHideCartLayout).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.loadingItemsLayout).Visibility = ViewStates.Gone;
                progressDialog.Dismiss();
                txtResultCount.Text = 0 + " " + Resources.GetString(Resource.String.Journals);
            }

            // A short first page means there is nothing more to page, so the dialog is closed
            // here; with 10 or more items it stays up until TrackLazyLoad, run from the ListView's
            // Scroll event, closes it.
            if (result?.Count < 10)
            {
                progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Appends the next page of 10 as the user scrolls. It ignores calls without a ListView
        /// sender and calls made while a fetch is running. A loaded count that is not a multiple of
        /// 10 means the last page was short, so it only closes the dialog. Otherwise it fetches
        /// from offset Count with the stored bookRequest and sortSelected, filters premium results
        /// as LoadData does, and appends them to the adapter on the UI thread.
        /// </summary>
        private async void TrackLazyLoad(object sender, AbsListView.ScrollEventArgs e)
        {
            ListView listview = sender as ListView;

            if (listview == null)
            {
                return;
            }

            if (isLazyLoading)
            {
                return;
            }

            // total is the number of full pages of 10 already loaded.
            var total = listview.Adapter.Count / 10;

            if (listview.Adapter.Count % 10 != 0)
            {
                progressDialog.Dismiss();
                return;
            }

            // By C# precedence this reads as (near the end and at a page boundary) or forced.
            // Example: with 20 items total is 2, so a fetch starts when the first visible item is
            // 10, since 10 / 10 = 1 is at least 1 and 10 % 10 = 0; a first visible item of 12 does
            // not start one.
            if ((((e.FirstVisibleItem / 10) >= (total - 1)))
                && (e.FirstVisibleItem % 10 == 0) || ForceLazyLoading)
            {
                // Once a fetch has returned nothing, isDataLoadingFinished stays true until the
                // next LoadData, so no further pages are requested.
                if (!isDataLoadingFinished)
                {
                    ForceLazyLoading = false;

                    View.FindViewById<LinearLayout>(Resource.Id.loadingItemsLayout).Visibility = ViewStates.Visible;

                    // Set before the await so scroll events arriving during the fetch return at
                    // the isLazyLoading check; it is cleared after the results are handled.
                    isLazyLoading = true;

                    // The current item count is the offset of the next page: with 20 items the
                    // request asks for 10 items starting at offset 20.
                    var count = listview.Adapter.Count;

                    // sortSelected normally already holds a or d from LoadData, which none of
                    // these branches match, so it is sent unchanged.
                    if (sortSelected == null)
                    {
                        sortSelected = "d";  // default, everything is sorted by date
                    }
                    else if (sortSelected == Context.Resources.GetString(Resource.String.Ascending))
                    {
                        sortSelected = "a";  // a = ascending
                    }
                    else if (sortSelected == Context.Resources.GetString(Resource.String.Descending))
                    {
                        sortSelected = "d";  // d = descending
                    }


                    var result = new List<ProductBook>();
                    var productBookHolder = await DataManager.FetchOnlineProducts(count, 10, sortSelected, bookRequest);
                    if (productBookHolder != null && productBookHolder.Count > 0)
                    {
                        // Only the first holder's Products are used, as in LoadData.
                        result = productBookHolder[0]?.Products;
                    }
                    // An empty or missing page marks the end of the data.
                    if (result == null || result.Count == 0)
                    {
                        isDataLoadingFinished = true;
                    }
                    View.FindViewById<LinearLayout>(Resource.Id.loadingItemsLayout).Visibility = ViewStates.Gone;
                    if (result != null && result.Count != 0)
                    {
                        if (bookRequest.Plans != null)
                        {
                            foreach (var d in result.ToList())
                            {
                                var isPremium = bookRequest.Plans?.Contains(Resources.GetString(Resource.String.Premium));
                                if (isPremium.Value && !d.ActuaLSalePrice.Equals("0.00"))
                                {
                                    result.Remove(d);
                                }
                            }
                        }
                        var ListView = View.FindViewById(Resource.Id.listview_books) as ListView;
                        if (result != null)
                        {
                            // The adapter changes are posted to the UI thread, and the list is
                            // told to redraw with the added items.
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    Adapter.AddAll(result);
                                    Adapter.NotifyDataSetChanged();
                                }
                                catch (Exception exc)
                                {
                                }


                            });
                        }
                    }
                    isLazyLoading = false;
                }

            }
            // Reached on every path past the early returns, including when no fetch was started,
            // so the dialog opened by LoadData or a filter action closes on the first scroll event
            // that gets this far.
            progressDialog.Dismiss();
        }
        private void ShowSearchResult(object sender, EventArgs e)
        {
            SearchInProducts();
        }

        /// <summary>
        /// The search runs for the keyboard action ids ImeNull, Done or Next; other editor actions
        /// are ignored.
        /// </summary>
        private void SearchFunctionality(object sender, TextView.EditorActionEventArgs args)
        {
            if (args.ActionId == ImeAction.ImeNull || args.ActionId == ImeAction.Done || args.ActionId == ImeAction.Next)
            {
                SearchInProducts();
            }
        }
        /// <summary>
        /// Logs the search, then, when online, hides the keyboard and reloads with a journals
        /// request that carries only the search text, so any filters and sort chosen in the panel
        /// are dropped.
        /// </summary>
        void SearchInProducts()
        {
            string textToSearch = View.FindViewById<AutoCompleteTextView>(Resource.Id.txtsearch).Text;
            DataManager.LogEvent("9", "Searched for " + textToSearch + " in category journals.", "0", "0", "0", "3");//type 3 is for journal screen

            Typeface typeFont = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                typeFont = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                typeFont = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            // An offline search shows an alert that can only be closed through its OK button, and
            // nothing is reloaded.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(typeFont, Resources.GetString(Resource.String.Network)));
                alert.SetMessage(FontHelper.TypefaceMethod(typeFont, Resources.GetString(Resource.String.Notconnected)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(typeFont, Resources.GetString(Resource.String.btnOk)), (senderAlert, args) =>
                {
                });
                alert.Show();
                return;
            }

            // Hide the keyboard
            try
            {
                // Hiding the keyboard is best effort: a failure, such as having no focused view,
                // is reported through Crashes.TrackError and the search goes on.
                InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            progressDialog = new ProgressDialog(Activity, Resource.Style.MyAlertDialogStyle);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            // This local request shadows the bookRequest field; LoadData copies it into the field,
            // so later lazy loads page through the search results.
            var bookRequest = new PostProducts()
            {
                Categories = new List<string>() { "journals" },
                Search = textToSearch
            };
            LoadData(bookRequest, null);

            progressDialog.Dismiss();
        }
        /// <summary>
        /// Empties the search box and reloads all journals with a plain journals request and the
        /// default sort. Offline it shows the same non-cancelable alert and leaves the box text as
        /// it is.
        /// </summary>
        private void ClearSearchBox(object sender, EventArgs e)
        {
            Typeface typeFont = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                typeFont = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                typeFont = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            if (!NetworkHelper.IsNetworkAvailable())
            {

                AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(typeFont, Resources.GetString(Resource.String.Network)));
                alert.SetMessage(FontHelper.TypefaceMethod(typeFont, Resources.GetString(Resource.String.Notconnected)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(typeFont, Resources.GetString(Resource.String.btnOk)), (senderAlert, args) =>
                {

                });
                alert.Show();
                return;
            }

            // Hide the keyboard
            try
            {
                InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            progressDialog = new ProgressDialog(Activity, Resource.Style.MyAlertDialogStyle);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            // The box is cleared only after the network check has passed.
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtsearch).Text = "";

            // As in SearchInProducts, this local request becomes the stored bookRequest inside
            // LoadData.
            var bookRequest = new PostProducts()
            {
                Categories = new List<string>() { "journals" }
            };

            LoadData(bookRequest, null);
        }
    }
}
