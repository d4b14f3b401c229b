/*
 * Shows the magazine catalogue as a list that grows ten items at a time, driven by a PostProducts
 * request sent through DataManager.FetchOnlineProducts. OnResume wires the view's handlers through
 * Initialization, then LoadStateAndData builds or reuses bookRequest and awaits LoadData for the
 * first page. Scrolling then runs TrackLazyLoad, which appends further pages using the same stored
 * request and sort code. The search box, the clear button and the filter panel each replace
 * bookRequest and call LoadData again. ShowFilterBox must run before LoadFilterOptions or
 * ApplyFilter, because it loads the master data they read.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Microsoft.AppCenter.Crashes;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CALLENEX.Droid.Fragments
{
    /// <summary>
    /// Fragment holding the current query (bookRequest, sortSelected), the paging flags and the
    /// filter panel state. Its handlers find their views through View, so they only work while the
    /// fragment has a view.
    /// </summary>
    public class ShowAllMagazines : Fragment
    {
        /// <summary>
        /// Shared loading dialog. Each load path creates a new one and stores it here, and
        /// LoadData, TrackLazyLoad or SearchInProducts dismiss whichever instance is current at
        /// that moment.
        /// </summary>
        public ProgressDialog progressDialog;
        /// <summary>
        /// Result count label, looked up in OnResume. Its absence there is taken as the sign that
        /// the list layout was not inflated.
        /// </summary>
        private TextView txtResultCount;
        /// <summary>
        /// List scroll position, saved in OnPause and restored in LoadStateAndData once the data
        /// has been reloaded.
        /// </summary>
        private IParcelable state;
        /// <summary>
        /// Host activity, used for assets and resources. It is set by a constructor or, failing
        /// that, by OnCreate.
        /// </summary>
        private MainActivity context;
        /// <summary>
        /// True while TrackLazyLoad is fetching a page. Scroll events that arrive meanwhile return
        /// at once, so a second fetch cannot start on top of the first.
        /// </summary>
        private bool isLazyLoading;
        /// <summary>
        /// Selected filter values, keyed by localized category name: the sort_order, package,
        /// purchase_type, language and genre strings. In this class it is only read in ApplyFilter,
        /// or replaced with an empty dictionary when filters reset. Because it is public static,
        /// its contents outlive any single instance.
        /// </summary>
        public static Dictionary<string, List<string>> filterDictionary = new Dictionary<string, List<string>>();
        /// <summary>
        /// Adapter of the main list. TrackLazyLoad appends pages to it, so it has to be the
        /// instance LoadData set last.
        /// </summary>
        private ShowBookAdaper Adapter;
        /// <summary>
        /// Current query, null only before the first load. LoadStateAndData reuses a non-null
        /// value, so search text and filters survive a pause and resume.
        /// </summary>
        private PostProducts bookRequest;
        /// <summary>
        /// Sort code sent to the server once LoadData has mapped it, normally "a" or "d".
        /// </summary>
        private string sortSelected;
        /// <summary>
        /// English master data, loaded only when the UI is Burmese. ApplyFilter reads its genre
        /// list by position to turn Burmese genre names back into English ones.
        /// </summary>
        private MasterData masterEnglishAccToBurmese;
        /// <summary>
        /// Genre options, taken by reference from masterResult in ShowFilterBox and shown when the
        /// genre category is picked.
        /// </summary>
        private List<string> allGenres = new List<string>();
        /// <summary>
        /// Price options, taken by reference from masterResult in ShowFilterBox and shown for the
        /// purchase-type category.
        /// </summary>
        private List<string> allPricePlans = new List<string>();
        /// <summary>
        /// Options currently listed in the filter panel; each category switch replaces it.
        /// </summary>
        private List<string> filterOptions = new List<string>();
        /// <summary>
        /// Master data in the UI language, fetched each time ShowFilterBox runs while a network is
        /// available.
        /// </summary>
        private MasterData masterResult;
        /// <summary>
        /// Static guard that lets the detach/attach reload in OnResume happen at most once. It is
        /// set to 1 there and never reset in this class, and being static it holds across every
        /// instance.
        /// </summary>
        private static int i = 0;

        /// <summary>
        /// Index of an item to bring back into view, public static so it can be set from elsewhere.
        /// LoadData uses it to size the first fetch and then resets it to 0.
        /// </summary>
        public static int currentItem;

        /// <summary>
        /// Set by LoadData when a pending position needed a larger first fetch. A qualifying
        /// TrackLazyLoad run then fetches a page even if the scroll position alone would not
        /// trigger one.
        /// </summary>
        private bool ForceLazyLoading;
        /// <summary>
        /// Set when a lazy fetch returns no products, which stops TrackLazyLoad from asking for
        /// more. LoadData clears it for every new query.
        /// </summary>
        private bool isDataLoadingFinished;
        /// <summary>
        /// Genre passed in from a promotion. It is applied only when LoadStateAndData builds the
        /// very first request.
        /// </summary>
        private string genreFromPromotion;
        /// <summary>
        /// Public static flags marking the open filter category: price, sort order or package. Each
        /// category switch sets at most one of them true, and language, genre and back set all
        /// three false.
        /// </summary>
        public static bool filterNamePrice = false;
        public static bool filterNameSort = false;
        public static bool filterNamePackage = false;

        /// <summary>
        /// Parameterless constructor that Android uses when it re-creates the fragment. In that
        /// case context is filled in by OnCreate.
        /// </summary>
        public ShowAllMagazines()
        {
        }

        public ShowAllMagazines(MainActivity context)
        {
            this.context = context;
        }

        /// <summary>
        /// Opens the list pre-filtered to a promotion genre. The genre is localized with
        /// FontHelper.GetLocaleString when the first request is built.
        /// </summary>
        public ShowAllMagazines(MainActivity context, string genreFromPromotion)
        {
            this.context = context;
            this.genreFromPromotion = genreFromPromotion;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Keeps a context given to a constructor, otherwise falls back to the host activity.
            // The "as" cast yields null if that activity is not a MainActivity.
            context = context ?? Activity as MainActivity;
        }

        /// <summary>
        /// Chooses the layout each time the view is created: the offline layout when no network is
        /// available, otherwise the list layout. The detach/attach reload in OnResume runs this
        /// again.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (!NetworkHelper.IsNetworkAvailable())
            {
                return inflater.Inflate(Resource.Layout.layout_nointernet_gridview, container, false);
            }
            else
            {
                return inflater.Inflate(Resource.Layout.layout_all_books_gridview, container, false);
            }
        }

        /// <summary>
        /// Runs on every resume and refreshes the localized header. When the list layout is present
        /// and the network is up, it shows the loading dialog, wires the handlers and starts
        /// loading. base.OnResume is called last.
        /// </summary>
        public override void OnResume()
        {
            // Load the localization header & category name
            if (View.FindViewById<LinearLayout>(Resource.Id.lySearchArea) != null)
            {
                // The search area starts hidden. Its suggestion list is filled from DataManager,
                // with each entry localized.
                View.FindViewById<LinearLayout>(Resource.Id.lySearchArea).Visibility = ViewStates.Gone;
                var listItems = new List<string>();
                foreach (var item in DataManager.GetSuggestionForSearch())
                {
                    listItems.Add(FontHelper.GetLocaleString(item));
                }
                var adappter = new SuggestionListAdapter(context, 0, listItems);
                View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox).Adapter = adappter;
            }

            // Header text comes from resources. Its font follows FontHelper.selectedLanguage: the
            // Burmese font for Burmese, the DIN font for anything else.
            var txtMenuValue = Activity.Resources.GetString(Resource.String.magazine);
            var txtCategoryValue = this.Activity.FindViewById<TextView>(Resource.Id.txtCategory);
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                Typeface mmFont = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                txtCategoryValue.Typeface = mmFont;
            }
            else
            {
                Typeface enfont = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                txtCategoryValue.Typeface = enfont;
            }
            txtCategoryValue.Text = txtMenuValue;
            Activity.Title = "";

            // Load the search results count
            txtResultCount = View.FindViewById<TextView>(Resource.Id.txtResultCount);
            // Reload the fragment once if the result view is missing
            if (txtResultCount == null)
            {
                // A missing txtResultCount means the offline layout was inflated. Detaching and
                // attaching the fragment makes Android rebuild its view, so OnCreateView can pick
                // the list layout if the network is back. The static i limits this to one attempt.
                if (i == 0)
                {
                    FragmentTransaction trans = FragmentManager.BeginTransaction();
                    trans.Detach(this);
                    trans.Attach(this);
                    trans.AddToBackStack(null);
                    trans.Commit();
                    i = 1;
                }
            }
            else
            {
                // The dialog is shown before Initialization and LoadStateAndData because the
                // loading code dismisses it when loading ends. With no network, nothing is loaded
                // and no dialog appears.
                if (NetworkHelper.IsNetworkAvailable())
                {
                    progressDialog = new ProgressDialog(this.Activity, Resource.Style.ProgressDialogCustom);
                    progressDialog.SetMessage("Loading...");
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();

                    // Initialization comes first so texts, fonts and handlers are in place before
                    // the first page arrives.
                    Initialization();
                    LoadStateAndData();
                }
            }

            base.OnResume();
        }

        /// <summary>
        /// Declared async void, so OnResume does not wait for it. The saved list state is restored
        /// only after the first load completes, when the adapter holds items to scroll to.
        /// </summary>
        private async void LoadStateAndData()
        {
            // First load: clear the filter selections and request the magazines category, adding
            // the promotion genre when one was given. Later resumes reuse bookRequest unchanged.
            // However, LoadData then resets sortSelected to "d", because no sort argument is
            // passed.
            if (bookRequest == null)
            {
                filterDictionary = new Dictionary<string, List<string>>();
                if (!string.IsNullOrEmpty(genreFromPromotion))
                {
                    bookRequest = new PostProducts() { Categories = new List<string>() { "magazines" }, Genres = new List<string>() { FontHelper.GetLocaleString(genreFromPromotion) } };
                }
                else
                {
                    bookRequest = new PostProducts() { Categories = new List<string>() { "magazines" } };
                }

                await LoadData(bookRequest);
            }
            else
            {
                await LoadData(bookRequest);
            }

            // state is non-null only after an OnPause. Restoring it returns the list to its saved
            // scroll position.
            if (state != null)
            {
                View.FindViewById<ListView>(Resource.Id.listViewShowAll).OnRestoreInstanceState(state);
            }
        }

        /// <summary>
        /// Timer elapsed callbacks run off the UI thread, so the dismissal is posted to the UI
        /// thread through RunOnUiThread.
        /// </summary>
        private void OnProgressEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            Activity.RunOnUiThread(() => { progressDialog.Dismiss(); });
        }

        /// <summary>
        /// Localizes texts and fonts, hides the connection box, then wires every handler. Each
        /// handler is removed before it is added, so repeated OnResume calls leave exactly one
        /// subscription rather than a growing pile of duplicates.
        /// </summary>
        private void Initialization()
        {
            AddLanguageChange();
            AddNecessoryFonts();
            View.FindViewById(Resource.Id.lyConnectionBox).Visibility = ViewStates.Gone;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox).EditorAction -= SearchFunctionality;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox).EditorAction += SearchFunctionality;
            View.FindViewById<ImageView>(Resource.Id.btnSearchBox).Click -= ShowSearchResult;
            View.FindViewById<ImageView>(Resource.Id.btnSearchBox).Click += ShowSearchResult;
            View.FindViewById<ImageView>(Resource.Id.btnClearSearch).Click -= ClearSearchBox;
            View.FindViewById<ImageView>(Resource.Id.btnClearSearch).Click += ClearSearchBox;
            View.FindViewById<LinearLayout>(Resource.Id.lyFilter).Click -= ShowFilterBox;
            View.FindViewById<LinearLayout>(Resource.Id.lyFilter).Click += ShowFilterBox;
            View.FindViewById<ImageView>(Resource.Id.btnFilterX).Click -= CloseFilter;
            View.FindViewById<ImageView>(Resource.Id.btnFilterX).Click += CloseFilter;

            // Every category button, back included, shares LoadFilterOptions, which tells them
            // apart by their current text.
            View.FindViewById<Button>(Resource.Id.btnSortOrder).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnSortOrder).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.btnPricePlan).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnPricePlan).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.btnPackage).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnPackage).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.btnLanguage).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnLanguage).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.btnGenre).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnGenre).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.btnBack).Click -= LoadFilterOptions;
            View.FindViewById<Button>(Resource.Id.btnBack).Click += LoadFilterOptions;

            View.FindViewById<Button>(Resource.Id.btnApplyFilter).Click -= ApplyFilter;
            View.FindViewById<Button>(Resource.Id.btnApplyFilter).Click += ApplyFilter;

            View.FindViewById<Button>(Resource.Id.btnCancelFilter).Click -= CloseFilter;
            View.FindViewById<Button>(Resource.Id.btnCancelFilter).Click += CloseFilter;
        }

        /// <summary>
        /// Sets the button and label texts from resources. LoadFilterOptions compares button text
        /// against these same strings, so the two must stay identical.
        /// </summary>
        private void AddLanguageChange()
        {
            View.FindViewById<TextView>(Resource.Id.btnSortOrder).Text = base.Resources.GetString(Resource.String.sort_order);
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox).Hint = base.Resources.GetString(Resource.String.search_hint);
            View.FindViewById<TextView>(Resource.Id.txtFilterCategoryName).Text = base.Resources.GetString(Resource.String.filter);
            View.FindViewById<Button>(Resource.Id.btnPackage).Text = base.Resources.GetString(Resource.String.package);
            View.FindViewById<Button>(Resource.Id.btnLanguage).Text = base.Resources.GetString(Resource.String.language);
            View.FindViewById<Button>(Resource.Id.btnGenre).Text = base.Resources.GetString(Resource.String.genre);
            View.FindViewById<Button>(Resource.Id.btnBack).Text = base.Resources.GetString(Resource.String.back);
            View.FindViewById<Button>(Resource.Id.btnPricePlan).Text = base.Resources.GetString(Resource.String.purchase_type);
            View.FindViewById<Button>(Resource.Id.btnCancelFilter).Text = base.Resources.GetString(Resource.String.cancel);
            View.FindViewById<Button>(Resource.Id.btnApplyFilter).Text = base.Resources.GetString(Resource.String.str_apply);
            // If the filter panel was open, it is hidden and then reopened through ShowFilterBox.
            // ShowFilterBox only builds the panel when it is hidden, so this rebuilds the options
            // in the current language.
            if (View.FindViewById<LinearLayout>(Resource.Id.lyFilterBoxArea).Visibility == ViewStates.Visible)
            {
                View.FindViewById<LinearLayout>(Resource.Id.lyFilterBoxArea).Visibility = ViewStates.Gone;
                ShowFilterBox(null, null);
            }
        }

        /// <summary>
        /// Cancels filtering. It shows the loading dialog, resets the request to all magazines and
        /// closes the panel. It then re-enables the search and list controls that ShowFilterBox
        /// disabled, clears the selections and reloads.
        /// </summary>
        private void CloseFilter(object sender, EventArgs e)
        {
            progressDialog = new ProgressDialog(this.Activity, Resource.Style.ProgressDialogCustom);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            // A fresh request drops any search text as well as the filters.
            bookRequest = new PostProducts() { Categories = new List<string>() { "magazines" } };

            View.FindViewById<LinearLayout>(Resource.Id.lyFilterBoxArea).Visibility = ViewStates.Gone;
            View.FindViewById<LinearLayout>(Resource.Id.lySearchIcon).Clickable = true;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox).Enabled = true; ;
            View.FindViewById<ListView>(Resource.Id.listViewShowAll).Enabled = true;
            View.FindViewById<LinearLayout>(Resource.Id.lySearchIcon).Alpha = 1f;
            View.FindViewById<RelativeLayout>(Resource.Id.lyFilterArea).Alpha = 1f;
            View.FindViewById<LinearLayout>(Resource.Id.lySearchIcon).Enabled = true;
            View.FindViewById<RelativeLayout>(Resource.Id.lyFilterArea).Enabled = true;

            filterDictionary = new Dictionary<string, List<string>>();
            // Not awaited, so the panel is already closed while the data loads.
            LoadData(bookRequest);
        }

        /// <summary>
        /// Opens the filter panel. Without a network it shows an alert. Otherwise it fetches master
        /// data in the UI language, plus the English set for Burmese, then builds the panel with
        /// sort order preselected, but only when the panel is hidden.
        /// </summary>
        private async void ShowFilterBox(object sender, EventArgs e)
        {
            // Typeface for the alert text: DIN for English, the Burmese font for Burmese, and null
            // for any other language.
            Typeface taw = null;

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                taw = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                taw = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            if (!NetworkHelper.IsNetworkAvailable())
            {
                var builder = new Android.Support.V7.App.AlertDialog.Builder(Activity).
                     SetCancelable(false).
                     SetTitle(FontHelper.TypefaceMethod(taw, Resources.GetString(Resource.String.network_error))).
                     SetMessage(FontHelper.TypefaceMethod(taw, Resources.GetString(Resource.String.network_error_content))).
                     SetPositiveButton(FontHelper.TypefaceMethod(taw, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                     {
                     });
                builder.Show();
            }
            else
            {
                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    // English loads one master set. Burmese loads both, so ApplyFilter can
                    // translate genres. Any other language leaves masterResult as it was.
                    masterResult = await DataManager.GetMasterData("English");
                }
                else if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    masterResult = await DataManager.GetMasterData("Burmese");
                    masterEnglishAccToBurmese = await DataManager.GetMasterData("English");
                }

                // Genre options are the magazine genres from master data, and price options are
                // the master price list.
                allGenres = masterResult.Genre.Magazines;
                allPricePlans = masterResult.Price;

                // Disables and dims search and the filter area and disables the list while the
                // panel is open. CloseFilter and ApplyFilter undo exactly these settings.
                if (View.FindViewById<LinearLayout>(Resource.Id.lyFilterBoxArea).Visibility == ViewStates.Gone)
                {
                    View.FindViewById<LinearLayout>(Resource.Id.lySearchIcon).Enabled = false;
                    View.FindViewById<RelativeLayout>(Resource.Id.lyFilterArea).Enabled = false;
                    View.FindViewById<LinearLayout>(Resource.Id.lySearchIcon).Alpha = .3f;
                    View.FindViewById<RelativeLayout>(Resource.Id.lyFilterArea).Alpha = .3f;
                    View.FindViewById<RelativeLayout>(Resource.Id.lyFilterArea).Enabled = false;
                    View.FindViewById<LinearLayout>(Resource.Id.lyFilterBoxArea).Visibility = ViewStates.Visible;
                    View.FindViewById<LinearLayout>(Resource.Id.lySearchIcon).Clickable = false;
                    View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox).Enabled = false; ;
                    View.FindViewById<ListView>(Resource.Id.listViewShowAll).Enabled = false;

                    // 0 filter options category
                    var firstCategory = base.Resources.GetString(Resource.String.sort_order);

                    // 1 button background set color to default
                    View.FindViewById<Button>(Resource.Id.btnSortOrder).SetTextColor(base.Resources.GetColor(Resource.Color.black));
                    View.FindViewById<Button>(Resource.Id.btnSortOrder).SetBackgroundColor(base.Resources.GetColor(Resource.Color.btnSelector));
                    View.FindViewById<Button>(Resource.Id.btnGenre).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                    View.FindViewById<Button>(Resource.Id.btnPackage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                    View.FindViewById<Button>(Resource.Id.btnPricePlan).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                    View.FindViewById<Button>(Resource.Id.btnLanguage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                    View.FindViewById<Button>(Resource.Id.btnBack).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                    View.FindViewById<Button>(Resource.Id.btnGenre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                    View.FindViewById<Button>(Resource.Id.btnPackage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                    View.FindViewById<Button>(Resource.Id.btnPricePlan).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                    View.FindViewById<Button>(Resource.Id.btnLanguage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                    View.FindViewById<Button>(Resource.Id.btnBack).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));

                    // 2 default value for filter option
                    filterOptions = new List<string>() { Resources.GetString(Resource.String.sort_first), Resources.GetString(Resource.String.sort_last) };
                    filterNamePrice = false;
                    filterNameSort = true;
                    filterNamePackage = false;

                    // The default sort category lists the sort_first and sort_last strings, which
                    // LoadData later maps to "a" and "d". The adapter receives these options
                    // together with the category name and this fragment.
                    ListView magazineListView = View.FindViewById(Resource.Id.lvMagazineFilter) as ListView;
                    if (magazineListView != null)
                        magazineListView.Adapter = new MagazineFilerItemAdapter(Activity, filterOptions, firstCategory, this);
                }
            }
        }

        /// <summary>
        /// Switches the filter panel to the clicked button's category. It highlights that button,
        /// resets the other five, sets the static category flags and rebuilds the option list. If
        /// the button text matches no resource string, the category name stays empty and the
        /// previous options are shown again.
        /// </summary>
        private void LoadFilterOptions(object sender, EventArgs e)
        {
            // The sort and package tests stand alone, while language, genre, back and purchase
            // type form one else-if chain. With distinct resource strings, only one branch matches
            // a given button.
            var magazineListView = View.FindViewById(Resource.Id.lvMagazineFilter) as ListView;
            var button = sender as Button;
            var filterCategoryName = "";

            // Reset on click button
            if (button.Text == Resources.GetString(Resource.String.sort_order))
            {
                filterCategoryName = Resources.GetString(Resource.String.sort_order);
                button.SetTextColor(base.Resources.GetColor(Resource.Color.black));
                button.SetBackgroundColor(base.Resources.GetColor(Resource.Color.btnSelector));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnBack).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnBack).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                filterNamePrice = false;
                filterNameSort = true;
                filterNamePackage = false;
                filterOptions = new List<string>() { Resources.GetString(Resource.String.sort_first), Resources.GetString(Resource.String.sort_last) };
            }
            if (button.Text == Activity.Resources.GetString(Resource.String.package))
            {
                filterCategoryName = Activity.Resources.GetString(Resource.String.package);
                button.SetTextColor(base.Resources.GetColor(Resource.Color.black));
                button.SetBackgroundColor(base.Resources.GetColor(Resource.Color.btnSelector));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnBack).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnBack).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                filterNamePrice = false;
                filterNameSort = false;
                filterNamePackage = true;
                // Package options are the unlimited and bookshelf strings. ApplyFilter maps
                // unlimited to "b" and any other choice to "j".
                filterOptions = new List<string>() { Resources.GetString(Resource.String.unlimited), Resources.GetString(Resource.String.bookshelf) };
            }

            if (button.Text == Resources.GetString(Resource.String.language))
            {
                filterCategoryName = Resources.GetString(Resource.String.language);
                button.SetTextColor(base.Resources.GetColor(Resource.Color.black));
                button.SetBackgroundColor(base.Resources.GetColor(Resource.Color.btnSelector));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnBack).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnBack).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                filterNamePrice = false;
                filterNameSort = false;
                filterNamePackage = false;
                // Language options are the localized names for Burmese and English.
                filterOptions = new List<string>() { Resources.GetString(Resource.String.burmese), Resources.GetString(Resource.String.english) };
            }
            else if (button.Text == Resources.GetString(Resource.String.genre))
            {
                filterCategoryName = Resources.GetString(Resource.String.genre);
                button.SetTextColor(base.Resources.GetColor(Resource.Color.black));
                button.SetBackgroundColor(base.Resources.GetColor(Resource.Color.btnSelector));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnBack).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnBack).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                filterNamePrice = false;
                filterNameSort = false;
                filterNamePackage = false;
                filterOptions = new List<string>();
                // filterOptions ends up referring to the same list object as allGenres, which only
                // ShowFilterBox fills.
                filterOptions = allGenres;
            }
            else if (button.Text == Resources.GetString(Resource.String.back))
            {
                filterCategoryName = Resources.GetString(Resource.String.back);
                button.SetTextColor(base.Resources.GetColor(Resource.Color.black));
                button.SetBackgroundColor(base.Resources.GetColor(Resource.Color.btnSelector));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnPricePlan).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                filterNamePrice = false;
                filterNameSort = false;
                filterNamePackage = false;
                // Back offers a single option, the magazine category name.
                filterOptions = new List<string>() { Resources.GetString(Resource.String.magazine) };
            }
            else if (button.Text == Resources.GetString(Resource.String.purchase_type))
            {
                filterCategoryName = Resources.GetString(Resource.String.purchase_type);
                button.SetTextColor(base.Resources.GetColor(Resource.Color.black));
                button.SetBackgroundColor(base.Resources.GetColor(Resource.Color.btnSelector));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnBack).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetTextColor(base.Resources.GetColor(Resource.Color.joker));
                View.FindViewById<Button>(Resource.Id.btnSortOrder).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnLanguage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnPackage).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnBack).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                View.FindViewById<Button>(Resource.Id.btnGenre).SetBackgroundColor(base.Resources.GetColor(Resource.Color.boxBg));
                filterNamePrice = true;
                filterNameSort = false;
                filterNamePackage = false;
                filterOptions = new List<string>();
                // Price options are the master price list. In ApplyFilter, the first selected
                // price becomes the request's Price.
                filterOptions = allPricePlans;
            }

            // The option list is looked up by id and may be absent, hence the null check. A new
            // adapter is built on every switch.
            if (magazineListView != null)
                magazineListView.Adapter = new MagazineFilerItemAdapter(Activity, filterOptions, filterCategoryName, this);
        }

        /// <summary>
        /// Saves the list's scroll position before the fragment pauses. The null-conditional leaves
        /// state null when the list view is absent.
        /// </summary>
        public override void OnPause()
        {
            var listView = View.FindViewById<ListView>(Resource.Id.listViewShowAll);
            state = listView?.OnSaveInstanceState();
            base.OnPause();
        }

        /// <summary>
        /// Builds a new request from filterDictionary, closes the panel, restores the controls and
        /// reloads with the chosen sort. Single-choice categories use their first selected value,
        /// while language and genre pass the whole selected list.
        /// </summary>
        private void ApplyFilter(object sender, EventArgs e)
        {
            progressDialog = new ProgressDialog(this.Activity, Resource.Style.ProgressDialogCustom);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            // Example: with {sort_order: [sort_first text]}, sortSelected becomes that text, which
            // LoadData turns into "a". With no entry or an empty list it is null, and LoadData
            // uses "d".
            sortSelected = filterDictionary.ContainsKey(Resources.GetString(Resource.String.sort_order)) && filterDictionary[Resources.GetString(Resource.String.sort_order)].Count > 0 ? filterDictionary[Resources.GetString(Resource.String.sort_order)][0] : null;
            var package = filterDictionary.ContainsKey(Resources.GetString(Resource.String.package)) && filterDictionary[Resources.GetString(Resource.String.package)].Count > 0 ? filterDictionary[Resources.GetString(Resource.String.package)][0] : null;
            // Price falls back to an empty string, and language, genre and package fall back to
            // null, when nothing is chosen. The category stays magazines in every case.
            bookRequest = new PostProducts()
            {
                Price = filterDictionary.ContainsKey(Resources.GetString(Resource.String.purchase_type)) && filterDictionary[Resources.GetString(Resource.String.purchase_type)].Count > 0 ? filterDictionary[Resources.GetString(Resource.String.purchase_type)][0] : "",
                Language = filterDictionary.ContainsKey(base.Resources.GetString(Resource.String.language)) ? filterDictionary[base.Resources.GetString(Resource.String.language)] : null,
                Genres = filterDictionary.ContainsKey(base.Resources.GetString(Resource.String.genre)) ? filterDictionary[base.Resources.GetString(Resource.String.genre)] : null,
                package = !string.IsNullOrEmpty(package) ? package.Equals(context.Resources.GetString(Resource.String.unlimited)) ? "b" : "j" : null,
                Categories = new List<string>() { "magazines" }
            };
           
            // In Burmese mode the selected genres are Burmese names. Each is found by position in
            // the Burmese master list and replaced with the English genre at the same position.
            // Example: the third Burmese genre becomes the third English one, so the request
            // carries English genre names.
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                if (bookRequest.Genres != null && bookRequest.Genres.Count > 0)
                {
                    var list = new List<string>();
                    foreach (var eachGenre in bookRequest.Genres)
                    {
                        var index = masterResult.Genre.Magazines.IndexOf(eachGenre);
                        list.Add(masterEnglishAccToBurmese.Genre.Magazines.ElementAt(index));
                    }

                    bookRequest.Genres = list;
                }
            }

            View.FindViewById<LinearLayout>(Resource.Id.lyFilterBoxArea).Visibility = ViewStates.Gone;
            View.FindViewById<LinearLayout>(Resource.Id.lySearchIcon).Clickable = true;
            View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox).Enabled = true; ;
            View.FindViewById<ListView>(Resource.Id.listViewShowAll).Enabled = true;
            View.FindViewById<LinearLayout>(Resource.Id.lySearchIcon).Alpha = 1f;
            View.FindViewById<RelativeLayout>(Resource.Id.lyFilterArea).Alpha = 1f;
            View.FindViewById<LinearLayout>(Resource.Id.lySearchIcon).Enabled = true;
            View.FindViewById<RelativeLayout>(Resource.Id.lyFilterArea).Enabled = true;

            // LoadData stores this request and sort as the current query, which lazy loading then
            // reuses.
            LoadData(bookRequest, sortSelected);
        }

        /// <summary>
        /// Applies the regular and bold fonts for English, or the Burmese font helpers for Burmese,
        /// to a fixed set of labels and filter buttons. Any other language leaves the fonts as they
        /// are.
        /// </summary>
        private void AddNecessoryFonts()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var fonts = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.txtResultCount),
                    View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox),
                    View.FindViewById<TextView>(Resource.Id.txtLoading),
                    View.FindViewById<TextView>(Resource.Id.btnSortOrder),
                    View.FindViewById<TextView>(Resource.Id.txtFilterCategoryName)
                };

                FontHelper.ChangeFontToRegular(Activity, fonts);
                var btns = new List<Button>
                {
                    View.FindViewById<Button>(Resource.Id.btnLanguage),
                    View.FindViewById<Button>(Resource.Id.btnPackage),
                    View.FindViewById<Button>(Resource.Id.btnPricePlan),
                    View.FindViewById<Button>(Resource.Id.btnBack),
                    View.FindViewById<Button>(Resource.Id.btnCancelFilter),
                    View.FindViewById<Button>(Resource.Id.btnApplyFilter),
                    View.FindViewById<Button>(Resource.Id.btnGenre)
                };
                FontHelper.ChangeButtonFontToRegularBold(Activity, btns);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var fonts = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.txtResultCount),
                    View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox),
                    View.FindViewById<TextView>(Resource.Id.txtLoading),
                    View.FindViewById<TextView>(Resource.Id.btnSortOrder),
                    View.FindViewById<TextView>(Resource.Id.txtFilterCategoryName)
                };
                FontHelper.ChangeFontToZawgyiRegular(Activity, fonts);

                var btns = new List<Button> {
                    View.FindViewById<Button>(Resource.Id.btnLanguage),
                    View.FindViewById<Button>(Resource.Id.btnPackage),
                    View.FindViewById<Button>(Resource.Id.btnPricePlan),
                    View.FindViewById<Button>(Resource.Id.btnBack),
                    View.FindViewById<Button>(Resource.Id.btnCancelFilter),
                    View.FindViewById<Button>(Resource.Id.btnApplyFilter),
                    View.FindViewById<Button>(Resource.Id.btnGenre),
                };
                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, btns);
            }
        }

        /// <summary>
        /// Replaces the list contents with the first page of results for bookObject. The sort
        /// argument is null or a sort option's text: null or sort_last gives "d", sort_first gives
        /// "a", and any other value passes through unchanged. bookRequest and sortSelected are
        /// updated so later lazy loads use the same query.
        /// </summary>
        private async Task LoadData(PostProducts bookObject, string selectedSortOrder = null)
        {
            // Clearing this lets TrackLazyLoad fetch again for the new query, even if an earlier
            // query ran out of results.
            isDataLoadingFinished = false;
            if (selectedSortOrder == null)
            {
                selectedSortOrder = "d";
            }
            else if (selectedSortOrder == context.Resources.GetString(Resource.String.sort_first))
            {
                selectedSortOrder = "a";
            }
            else if (selectedSortOrder == context.Resources.GetString(Resource.String.sort_last))
            {
                selectedSortOrder = "d";
            }

            bookRequest = bookObject;
            sortSelected = selectedSortOrder;
            // When an item position is pending, the first fetch covers it, rounded up to the next
            // multiple of ten. Example: currentItem 23 gives (23 / 10 + 1) * 10 = 30, so items 0
            // to 29 come in one request. currentItem 0 gives 0, and the normal page of 10 is
            // fetched.
            int getProducts = currentItem > 0 ? ((currentItem / 10) + 1) * 10 : 0;
            var productBookHolder = new List<ProductBookHolder>();
            var productBook = new List<ProductBook>();
            if (getProducts > 0)
            {
                productBookHolder = await DataManager.FetchOnlineProducts(0, getProducts, selectedSortOrder, bookObject);
            }
            else
            {
                productBookHolder = await DataManager.FetchOnlineProducts(0, 10, selectedSortOrder, bookObject);
            }

            // Only the first holder is used: its Products fill the list and its total_records
            // feeds the count label.
            if (productBookHolder != null && productBookHolder?.Count > 0)
            {
                productBook = productBookHolder.Count > 0 ? productBookHolder[0]?.Products : null;
            }
            // A pending position sets ForceLazyLoading, so a later qualifying TrackLazyLoad run
            // fetches regardless of scroll position. currentItem is then cleared so this happens
            // once per position.
            if (currentItem > 0)
            {
                ForceLazyLoading = true;
                TrackLazyLoad(null, null);
            }

            currentItem = 0;
            if (productBook != null && productBook.Count != 0)
            {
                View.FindViewById<ListView>(Resource.Id.listViewShowAll).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.lyNoResultFound).Visibility = ViewStates.Gone;
                View.FindViewById<RelativeLayout>(Resource.Id.lyFilterArea).Visibility = ViewStates.Visible;

                // When the request's plans include the joker string, only products whose
                // ActuaLSalePrice is exactly "0.00" are kept. The loop walks a ToList copy,
                // because removing from the list being enumerated would throw.
                if (bookObject.Plans != null)
                {
                    foreach (var p in productBook.ToList())
                    {
                        var isContain = bookObject.Plans?.Contains(Activity.Resources.GetString(Resource.String.joker));
                        if (isContain.Value && (!p.ActuaLSalePrice.Equals("0.00")))
                        {
                            productBook.Remove(p);
                        }
                    }
                }
                // The label shows the server's total_records, not the number of items loaded so
                // far; for example 42 followed by the secondary header text.
                txtResultCount.Text = productBookHolder[0]?.total_records + " " + base.Resources.GetString(Resource.String.secondary_head_text);
                ListView list = View.FindViewById(Resource.Id.listViewShowAll) as ListView;

                if (list != null && productBook != null)
                {
                    // Each load replaces the adapter, and TrackLazyLoad appends to this new
                    // instance. The scroll handler is removed before it is added, so repeated
                    // loads keep a single subscription.
                    Adapter = new ShowBookAdaper("Magazine", Activity, 0, productBook, "magazines", "magazine");
                    list.Adapter = Adapter;
                    list.SmoothScrollToPosition(currentItem);
                    list.Scroll -= TrackLazyLoad;
                    list.Scroll += TrackLazyLoad;
                }
            }
            else
            {
                // No results: show the empty message, hide the list and the loading row, dismiss
                // the dialog and show a count of 0.
                View.FindViewById<LinearLayout>(Resource.Id.lyNoResultFound).Visibility = ViewStates.Visible;
                View.FindViewById<ListView>(Resource.Id.listViewShowAll).Visibility = ViewStates.Gone;
                View.FindViewById<RelativeLayout>(Resource.Id.lyResultArea).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.lyLoading).Visibility = ViewStates.Gone;
                progressDialog.Dismiss();
                txtResultCount.Text = "0" + " " + base.Resources.GetString(Resource.String.secondary_head_text);
            }

            // A page shorter than ten items makes TrackLazyLoad return before its own dismissal,
            // so the dialog is dismissed here. A null product list compares as false and skips
            // this.
            if (productBook?.Count < 10)
            {
                progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Scroll handler that appends the next ten products. It proceeds only when the sender is a
        /// ListView, no fetch is running and the loaded count is a whole number of pages. Then
        /// either the first visible item must start the last loaded page, or ForceLazyLoading must
        /// be set. Example: with 20 items, partAmount is 2; first visible item 10 gives 1 &gt;= 1
        /// and 10 % 10 = 0, so offset 20 is requested.
        /// </summary>
        private async void TrackLazyLoad(object sender, AbsListView.ScrollEventArgs e)
        {
            var list = sender as ListView;
            if (list == null)
                return;
            if (isLazyLoading)
            {
                return;
            }
            int partAmount = (list.Adapter.Count) / 10;
            // A count that is not a multiple of ten means the last page came back short, so no
            // further page is requested.
            if (list.Adapter.Count % 10 != 0)
            {
                return;
            }
            if ((((e.FirstVisibleItem / 10) >= partAmount - 1) && (e.FirstVisibleItem % 10 == 0)) || ForceLazyLoading)
            {
                // Once a fetch has returned nothing, further scrolls skip fetching until LoadData
                // starts a new query.
                if (!isDataLoadingFinished)
                {
                    ForceLazyLoading = false;
                    View.FindViewById<LinearLayout>(Resource.Id.lyLoading).Visibility = ViewStates.Visible;
                    isLazyLoading = true;
                    int itemCount = list.Adapter.Count;
                    // Same mapping as in LoadData. Normally sortSelected already holds "a" or "d"
                    // and passes through unchanged.
                    if (sortSelected == null)
                    {
                        sortSelected = "d";
                    }
                    else if (sortSelected == context.Resources.GetString(Resource.String.sort_first))
                    {
                        sortSelected = "a";
                    }
                    else if (sortSelected == context.Resources.GetString(Resource.String.sort_last))
                    {
                        sortSelected = "d";
                    }
                    // The offset is the number of items already in the adapter, and the page size
                    // is 10. The stored request and sort code are reused.
                    var dataHolder = await DataManager.FetchOnlineProducts(itemCount, 10, sortSelected, bookRequest);
                    List<ProductBook> result = new List<ProductBook>();
                    if (dataHolder != null && dataHolder?.Count > 0)
                    {
                        result = dataHolder[0]?.Products;
                    }
                    if (result.Count == 0)
                    {
                        isDataLoadingFinished = true;
                    }
                    View.FindViewById<LinearLayout>(Resource.Id.lyLoading).Visibility = ViewStates.Gone;

                    if (result.Count != 0 && result != null)
                    {
                        if (bookRequest.Plans != null)
                        {
                            foreach (var p in result.ToList())
                            {
                                var isContain = bookRequest.Plans?.Contains(Activity.Resources.GetString(Resource.String.joker));
                                if (isContain.Value && (!p.ActuaLSalePrice.Equals("0.00")))
                                {
                                    result.Remove(p);
                                }
                            }
                        }
                        if (result != null)
                        {
                            // The append and NotifyDataSetChanged are posted to the UI thread, and
                            // any exception raised there is discarded.
                            Activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    Adapter.AddAll(result);
                                    Adapter.NotifyDataSetChanged();
                                }
                                catch (System.Exception)
                                {
                                }
                            });
                        }
                    }

                    // Cleared after the fetch finishes, so the next scroll event can start another
                    // one.
                    isLazyLoading = false;
                }
            }
            // Reached whenever none of the early returns above was taken, whether or not a page
            // was fetched.
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Search button handler; it follows the same path as the keyboard action.
        /// </summary>
        private void ShowSearchResult(object sender, EventArgs e)
        {
            SearchInProducts();
        }

        /// <summary>
        /// Clears the search. Without a network it only shows the alert and leaves the text in
        /// place. Otherwise it hides the keyboard, empties the box and reloads all magazines with
        /// no filters and no search.
        /// </summary>
        private void ClearSearchBox(object sender, EventArgs e)
        {
            Typeface taw = null;

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                taw = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                taw = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            if (!NetworkHelper.IsNetworkAvailable())
            {
                var builder = new Android.Support.V7.App.AlertDialog.Builder(Activity).
                     SetCancelable(false).
                     SetTitle(FontHelper.TypefaceMethod(taw, Resources.GetString(Resource.String.network_error))).
                     SetMessage(FontHelper.TypefaceMethod(taw, Resources.GetString(Resource.String.network_error_content))).
                     SetPositiveButton(FontHelper.TypefaceMethod(taw, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                     {
                     });
                builder.Show();
            }
            else
            {
                // CurrentFocus can be null when no view has focus, and reading WindowToken then
                // throws. The error is reported to App Center instead of stopping the clear.
                try
                {
                    InputMethodManager imm = (InputMethodManager)base.Activity.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(base.Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                catch (System.Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                progressDialog = new ProgressDialog(this.Activity, Resource.Style.ProgressDialogCustom);
                progressDialog.SetMessage("Loading...");
                progressDialog.SetCancelable(false);
                progressDialog.Show();

                View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox).Text = "";
                bookRequest = new PostProducts() { Categories = new List<string>() { "magazines" } };
                LoadData(bookRequest);
            }
        }

        /// <summary>
        /// The keyboard actions Unspecified, Done and Next start a search. Other actions, such as
        /// Search or Go, are ignored.
        /// </summary>
        private void SearchFunctionality(object sender, TextView.EditorActionEventArgs args)
        {
            if (args.ActionId == ImeAction.Unspecified || args.ActionId == ImeAction.Done || args.ActionId == ImeAction.Next)
            {
                SearchInProducts();
            }
        }

        /// <summary>
        /// Logs the search text through DataManager. Without a network it then shows an alert.
        /// Otherwise it hides the keyboard and reloads with a request built from the search text
        /// and the magazines category.
        /// </summary>
        public void SearchInProducts()
        {
            var search = View.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchBox).Text;
            DataManager.LogEvent("9", "Searched for " + search + " in category magazines.", "0", "0", "0", "3", null);
            Typeface taw = null;

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                taw = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                taw = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            if (!NetworkHelper.IsNetworkAvailable())
            {
                var builder = new Android.Support.V7.App.AlertDialog.Builder(Activity).
                     SetCancelable(false).
                     SetTitle(FontHelper.TypefaceMethod(taw, Resources.GetString(Resource.String.network_error))).
                     SetMessage(FontHelper.TypefaceMethod(taw, Resources.GetString(Resource.String.network_error_content))).
                     SetPositiveButton(FontHelper.TypefaceMethod(taw, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                     {
                     });
                builder.Show();
            }
            else
            {
                try
                {
                    InputMethodManager imm = (InputMethodManager)base.Activity.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(base.Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                catch (System.Exception ex)
                {
                    Crashes.TrackError(ex);
                }
                progressDialog = new ProgressDialog(this.Activity, Resource.Style.ProgressDialogCustom);
                progressDialog.SetMessage("Loading...");
                progressDialog.SetCancelable(false);
                progressDialog.Show();

                // The request keeps only the raw search text and the category, so filter panel
                // selections are not combined with a search.
                bookRequest = new PostProducts() { Search = search, Categories = new List<string>() { "magazines" } };
                LoadData(bookRequest);

                progressDialog.Dismiss();
            }
        }
    }
}
