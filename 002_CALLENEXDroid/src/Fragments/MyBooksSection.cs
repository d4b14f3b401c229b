/*
 * Shows the user's books in a tabbed pager with search, a sort panel and an optional jump to a tab
 * chosen by purchase type. Each resume wires the handlers and shows a progress dialog. Then,
 * either at once or after a four-second timer, it loads the book list on the UI thread, builds the
 * tab adapter and styles the tabs. The loaded list lives in result. Search gathers products to
 * hide into searchedProducts, the sort panel builds alreadyReadProduct, and SetupActionBar puts
 * whichever applies into the pager. The flags isSearchCleared and isFilterCleared decide on each
 * pass whether data is reloaded and which adapter is built.
 */
using System;
using Android.App;
using Android.Runtime;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using System.Collections.Generic;
using Android.Content;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.DataLib.Models;
using Android.Content.Res;
using System.Threading.Tasks;
using System.Linq;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.DataLib.Helpers;
using Android.Database.Sqlite;
using static Android.Widget.TextView;
using Android.Locations;
using Android.Views.InputMethods;
using CALLENEX.Droid.Helpers;
using System.Timers;
using CALLENEX.Droid.Analytics;

namespace CALLENEX.Droid.Fragments
{
    /// <summary>
    /// Needs the MainActivity passed to the two-argument constructor, because asset, resource and
    /// fragment-manager calls throughout go through context.
    /// </summary>
    public class MyBooksSection : Android.App.Fragment
    {
        /// <summary>
        /// Both are looked up again on each SetupActionBar call, so SearchInProducts and
        /// ApplyFilter depend on SetupActionBar having run first.
        /// </summary>
        private TabLayout tabLayout;
        private ViewPager viewPager;

        MainActivity context;
        /// <summary>
        /// Book list from DataManager.GetMyBooks. SetupActionBar's search step removes items from
        /// this same list instance.
        /// </summary>
        List<MyProduct> result;
        /// <summary>
        /// Products to hide, not matches. Entries build up across searches until ClearSearchBox
        /// replaces the list.
        /// </summary>
        List<MyProduct> searchedProducts = new List<MyProduct>();
        /// <summary>
        /// Ordered list built by ApplyFilter and shown once by the filter step of SetupActionBar.
        /// </summary>
        List<MyProduct> alreadyReadProduct = new List<MyProduct>();

        public bool isSearchCleared = false;
        public static bool filterNameSort = false;
        public bool isFilterCleared = true;
        EditText txtSearch;
        /// <summary>
        /// Static sort state keyed by the localized Sort_Title string. The first value in the list
        /// is read as the chosen sort option.
        /// </summary>
        public static Dictionary<string, List<string>> filterDictionary = new Dictionary<string, List<string>>();
        public ProgressDialog progressDialog;
        /// <summary>
        /// Tab views disabled while the sort panel is open. CloseFilter and ApplyFilter re-enable
        /// them from this list.
        /// </summary>
        List<View> touchableList = new List<View>();

        /// <summary>
        /// Tab index to reopen after returning from the reader. SetupActionBar uses it once and
        /// then resets it to 0.
        /// </summary>
        public static int currentSectionWhenJumpedToReader = 0;
        /// <summary>
        /// Compared as the strings "true" and "false" rather than as a bool.
        /// </summary>
        string isBranch;

        /// <summary>
        /// With this constructor context and isBranch stay null. The methods that use them would
        /// then fail or take the non-branch path.
        /// </summary>
        public MyBooksSection()
        {

        }

        public MyBooksSection(MainActivity context, string isBranch = "false")
        {
            this.context = context;
            this.isBranch = isBranch;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false leaves attaching the inflated layout to the container, which is
            // required for fragment views.
            return inflater.Inflate(Resource.Layout.MyBooksSection, container, false);
        }

        public override void OnResume()
        {
            Activity.Title = "";
            string myBookTitle = Context.Resources.GetString(Resource.String.MyBooksTabTitle);

            TextView tabTitle = (TextView)Activity.FindViewById(Resource.Id.myBookTabTitle);
            // Any language other than Burmese gets the regular DIN font for the title.
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                Typeface typeface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                tabTitle.Typeface = typeface;
            }
            else
            {
                Typeface typeface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                tabTitle.Typeface = typeface;
            }

            tabTitle.Text = myBookTitle;

            // Setting LoadFromAPI makes Initialization wait four seconds before loading.
            if (isBranch == "true")
            {
                StaticProperties.LoadFromAPI = true;
            }

            // Runs on every resume, so handlers, dialog and data load are redone each time the
            // fragment returns.
            Initialization();
            base.OnResume();
        }

        /// <summary>
        /// Maps purchase type "1" to "4" onto tab indexes 0 to 3. Any other value leaves the
        /// current tab. Any isBranch other than "false" counts as a branch.
        /// </summary>
        async void CheckIfBranchedProduct()
        {
            if (isBranch == "false")
            {
                return;
            }

            if (StaticProperties.PurchaseType == "3")
            {
                // Type "3" opens tab 2 and type "4" opens tab 3, so the mapping is not a plain
                // offset by one for every case.
                viewPager.SetCurrentItem(2, true);
            }
            else if (StaticProperties.PurchaseType == "1")
            {
                viewPager.SetCurrentItem(0, true);
            }
            else if (StaticProperties.PurchaseType == "2")
            {
                viewPager.SetCurrentItem(1, true);
            }
            else if (StaticProperties.PurchaseType == "4")
            {
                viewPager.SetCurrentItem(3, true);
            }
        }

        void Initialization()
        {
            txtSearch = View.FindViewById<EditText>(Resource.Id.searchBox);

            //search button
            ImageView searchButton = View.FindViewById<ImageView>(Resource.Id.searchMyBooksButton);
            // Removing before adding keeps one subscription per handler even though each resume
            // repeats this setup.
            searchButton.Click -= ShowSearchResult;
            searchButton.Click += ShowSearchResult;

            //Keyboard Enter
            EditText searchBox = View.FindViewById<EditText>(Resource.Id.searchBox);
            searchBox.EditorAction -= SearchFunctionality;
            searchBox.EditorAction += SearchFunctionality;

            //cross button
            ImageView clearButton = View.FindViewById<ImageView>(Resource.Id.crossImageView);
            clearButton.Click -= ClearSearchBox;
            clearButton.Click += ClearSearchBox;

            //Filter button
            LinearLayout filterContainerLayout = View.FindViewById<LinearLayout>(Resource.Id.filterContainerLayout);
            filterContainerLayout.Click -= ShowFilterBox;
            filterContainerLayout.Click += ShowFilterBox;

            //Close filter
            ImageView filterCrossButton = View.FindViewById<ImageView>(Resource.Id.filterCloseBtn);
            filterCrossButton.Click -= CloseFilter;
            filterCrossButton.Click += CloseFilter;

            //Apply btn
            Button applyFilterButton = View.FindViewById<Button>(Resource.Id.filterApplyBtn);
            applyFilterButton.Click -= ApplyFilter;
            applyFilterButton.Click += ApplyFilter;

            //Cancel filter
            Button cancelFilterButton = View.FindViewById<Button>(Resource.Id.filterCancelBtn);
            cancelFilterButton.Click -= CloseFilter;
            cancelFilterButton.Click += CloseFilter;

            progressDialog = new ProgressDialog(Activity, Resource.Style.MyDialogTheme);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            // SetupActionBar dismisses this dialog once the adapter is in place.
            progressDialog.Show();

            if (StaticProperties.LoadFromAPI)
            {
                // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
                // OnTimedEvent switches to the UI thread.
                Timer aTimer = new Timer();
                aTimer.Elapsed -= OnTimedEvent;
                aTimer.Elapsed += OnTimedEvent;
                aTimer.Interval = 4000;
                // AutoReset false fires the event only once, 4000 ms after Start.
                aTimer.AutoReset = false;
                aTimer.Enabled = true;
                aTimer.Start();
            }
            else
            {
                // Without an API load the same steps run at once. Null arguments are fine because
                // the handler ignores them.
                OnTimedEvent(null, null);
            }


        }

        private void OnTimedEvent(Object sender, ElapsedEventArgs e)
        {
            // Order matters. SetupActionBar creates tabLayout and viewPager, which SetFontToTabs
            // and CheckIfBranchedProduct then read, and it needs result from LoadData first.
            Activity.RunOnUiThread((async () =>
            {
                await LoadData();
                SetupActionBar();
                SetFontToTabs();
                CheckIfBranchedProduct();
                progressDialog.Hide();
            }));
        }

        private void SearchFunctionality(object sender, TextView.EditorActionEventArgs args)
        {
            // Treats Unspecified, Done and Next as submit, so the keyboard's enter key runs the
            // search.
            if (args.ActionId == ImeAction.Unspecified || args.ActionId == ImeAction.Done ||
                args.ActionId == ImeAction.Next)
            {
                SearchInProducts();
            }
        }

        private void SearchInProducts()
        {
            // Resetting the flag lets SetupActionBar's search step run rather than rebuilding the
            // default adapter.
            isSearchCleared = false;
            string searchText = txtSearch.Text;
            if (NetworkHelper.IsNetworkAvailable())
            {

                AnalyticsHelper.TappedOnSearchFromMyBooks(searchText);
                
            }

            // The tab selected when the search runs decides which branch collects products.
            int selectedPos = tabLayout.SelectedTabPosition;

            if (result != null && result.Count > 0)
            {
                // On tabs 0, 1 and 3, every product whose title does not contain the text,
                // ignoring case, is collected. Untitled products are collected too. For example,
                // with "bio", a book titled "Algebra" is collected and later hidden, while
                // "Biology" stays.
                if (selectedPos == 0)
                {
                    foreach (MyProduct product in result)
                    {
                        if (product.Product_Pack_Title != null)
                        {
                            if (!(product.Product_Pack_Title.ToLower().Contains(searchText.ToLower())))
                            {
                                searchedProducts.Add(product);
                            }
                        } else {
                            searchedProducts.Add(product);
                        }
                        
                    }
                }

                if (selectedPos == 1)
                {
                    foreach (MyProduct product in result)
                    {
                        if (product.Product_Pack_Title != null)
                        {
                            if (!(product.Product_Pack_Title.ToLower().Contains(searchText.ToLower())))
                            {
                                searchedProducts.Add(product);
                            }
                        } else {
                            searchedProducts.Add(product);
                        }
                        
                    }
                }
                //for myBranch
                else if (selectedPos == 2)
                {
                    foreach (MyProduct product in result)
                    {
                        if (product.Purchasetype.Equals("3") && (product.Product_Pack_Title.Contains(searchText)))
                        {
                            searchedProducts.Add(product);
                        }
                    }
                }
                if (selectedPos == 3)
                {
                    foreach (MyProduct product in result)
                    {
                        if (product.Product_Pack_Title != null)
                        {
                            if (!(product.Product_Pack_Title.ToLower().Contains(searchText.ToLower())))
                            {
                                searchedProducts.Add(product);
                            }
                        } else {
                            searchedProducts.Add(product);
                        }
                    }
                }
            }
            // Applies the collected products through the search step of SetupActionBar.
            SetupActionBar();
        }

        private void ShowSearchResult(object sender, EventArgs e)
        {
            SearchInProducts();
        }

        private async Task LoadData()
        {
            AddLanguageChange();
            AddNecessoryFonts();

            // Reloads when nothing is loaded yet, after a cleared search, when isFilterCleared is
            // true, or for a branch.
            if (result == null || result.Count == 0 || isSearchCleared == true || isFilterCleared == true || isBranch == "true")
            {
                result = await DataManager.GetMyBooks();
            }
        }

        /// <summary>
        /// Only English and Burmese get fonts applied here. Other languages keep the layout's
        /// fonts.
        /// </summary>
        private void AddNecessoryFonts()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var textViews = new List<TextView>()
                {
                    Activity.FindViewById<TextView>(Resource.Id.searchBox),
                    Activity.FindViewById<TextView>(Resource.Id.errorTextView),
                };

                FontHelper.ChangeFontToRegular(Activity, textViews);

                var buttons = new List<Button>()
                {
                    Activity.FindViewById<Button>(Resource.Id.sortOptionButton),
                    Activity.FindViewById<Button>(Resource.Id.filterCancelBtn),
                    Activity.FindViewById<Button>(Resource.Id.filterApplyBtn)
                };

                FontHelper.ChangeButtonFontToRegularBold(Activity, buttons);

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var textViews = new List<TextView>()
                {
                     Activity.FindViewById<TextView>(Resource.Id.searchBox),
                    Activity.FindViewById<TextView>(Resource.Id.errorTextView),
                };

                FontHelper.ChangeFontToZawgyiRegular(Activity, textViews);

                var buttons = new List<Button>()
                {
                    Activity.FindViewById<Button>(Resource.Id.sortOptionButton),
                    Activity.FindViewById<Button>(Resource.Id.filterCancelBtn),
                    Activity.FindViewById<Button>(Resource.Id.filterApplyBtn)
                };

                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, buttons);

            }
        }

        void AddLanguageChange()
        {
            // Refreshes the visible texts from resources so they follow the current language.
            Activity.FindViewById<TextView>(Resource.Id.errorTextView).Text = context.Resources.GetString(Resource.String.No_Data_Label);
            Activity.FindViewById<TextView>(Resource.Id.searchBox).Hint = context.Resources.GetString(Resource.String.MyBooks_Search_Keyword);

            ((TextView)Activity.FindViewById<Button>(Resource.Id.sortOptionButton)).Text = context.Resources.GetString(Resource.String.Sort_Title);
            ((TextView)Activity.FindViewById<Button>(Resource.Id.filterCancelBtn)).Text = context.Resources.GetString(Resource.String.Cancel);
            ((TextView)Activity.FindViewById<Button>(Resource.Id.filterApplyBtn)).Text = context.Resources.GetString(Resource.String.Apply);
        }

        void SetupActionBar()
        {
            tabLayout = View.FindViewById<TabLayout>(Resource.Id.tabs);
            // GravityFill spreads the tabs over the full width.
            tabLayout.TabGravity = TabLayout.GravityFill;
            viewPager = View.FindViewById<ViewPager>(Resource.Id.MybookViewPager);
            int selectedPos = tabLayout.SelectedTabPosition;

            // Rebuilds the default adapter only on first load or after a cleared search, and only
            // when no filter result is pending.
            if (viewPager.Adapter == null || isSearchCleared == true)
            {
                if (isFilterCleared == true)
                {
                    // Puts back the default sort choice of A to Z under the Sort_Title key, in a
                    // fresh dictionary.
                    filterDictionary = new Dictionary<string, List<string>>();
                    filterDictionary.Add(Resources.GetString(Resource.String.Sort_Title), new List<string>() { Resources.GetString(Resource.String.Sort_AtoZ) });

                    //Tab Adapter
                    var sortedProducts = SortListByDownloadedAndLastRead(result);
                    TabAdapter adapter = new TabAdapter(((FragmentActivity)context).SupportFragmentManager, sortedProducts, Activity);
                    viewPager.Adapter = adapter;

                    // Tab 2 keeps its position directly. Otherwise, a cleared search restores the
                    // selected tab. Failing that, a section index above 0 that was saved before
                    // jumping to the reader is restored on the UI thread, once: a later My Books
                    // opens on its first tab.
                    if (selectedPos == 2)
                    { 
                        viewPager.SetCurrentItem(selectedPos, true);
                    }
                    else 
                        if (isSearchCleared == true)
                    { 
                        viewPager.SetCurrentItem(selectedPos, true);
                    }
                    else if (MyBooksSection.currentSectionWhenJumpedToReader > 0)
                    {
                        context.RunOnUiThread(() =>
                        {
                            viewPager.SetCurrentItem(MyBooksSection.currentSectionWhenJumpedToReader, true);
                            MyBooksSection.currentSectionWhenJumpedToReader = 0;
                        });
                    }
                }
            }

            //search
            if (searchedProducts.Count != 0 && searchedProducts != null && isSearchCleared == false)
            {
                // Remembers the tab so that setting a new adapter does not leave the pager on
                // another page.
                int currentTab = tabLayout.SelectedTabPosition;
                List<MyProduct> filteredResult = new List<MyProduct>();
                // This is the same list as result, not a copy, so each Remove below also takes the
                // product out of result.
                filteredResult = result;

                foreach (MyProduct product in searchedProducts)
                {
                    // A product is hidden only when its purchase type matches the current page:
                    // type "1" on page 0 through type "4" on page 3. Products of other types stay
                    // on their tabs.
                    if (viewPager.CurrentItem == 0 && product.Purchasetype == "1")
                    {
                        filteredResult.Remove(product);
                    }
                    if (viewPager.CurrentItem == 1 && product.Purchasetype == "2")
                    {
                        filteredResult.Remove(product);
                    }
                    if (viewPager.CurrentItem == 2 && product.Purchasetype == "3")
                    {
                        filteredResult.Remove(product);
                    }
                    if (viewPager.CurrentItem == 3 && product.Purchasetype == "4")
                    {
                        filteredResult.Remove(product);
                    }
                }

                TabAdapter filteredAdapter = new TabAdapter(((FragmentActivity)context).SupportFragmentManager, filteredResult, Activity);
                viewPager.Adapter = filteredAdapter;
                viewPager.SetCurrentItem(currentTab, true);
            }

            //filter
            if (isFilterCleared == false)
            {
                int selectedTab = tabLayout.SelectedTabPosition;
                TabAdapter sortTitleAdapter = new TabAdapter(((FragmentActivity)context).SupportFragmentManager, alreadyReadProduct, Activity);
                viewPager.Adapter = sortTitleAdapter;
                viewPager.SetCurrentItem(selectedTab, true);
                isFilterCleared = true;
            }
            // Links the tab strip to the pager's adapter pages, which SetFontToTabs then walks.
            tabLayout.SetupWithViewPager(viewPager);
            progressDialog.Dismiss();
        }

        /// <summary>
        /// Marks the search as cleared before anything else. When offline, only the alert is shown
        /// and the flag stays set.
        /// </summary>
        private async void ClearSearchBox(object sender, EventArgs e)
        {
            isSearchCleared = true;

            Typeface typeface = null;
            // Languages other than English and Burmese leave the typeface null for the alert
            // texts.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            if (!NetworkHelper.IsNetworkAvailable())
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(typeface, Resources.GetString(Resource.String.Network_Error_Title)));
                alert.SetMessage(FontHelper.TypefaceMethod(typeface, Resources.GetString(Resource.String.Network_Error_Content)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(typeface, Resources.GetString(Resource.String.Ok)), (senderAlert, args) =>
                {
                });
                alert.Show();
            }
            else
            {
                txtSearch.Text = "";
                // isSearchCleared is true here, so LoadData reloads the list and SetupActionBar
                // rebuilds the default adapter.
                await LoadData();
                // Emptied only after the reload, so the accumulated search exclusions stop
                // applying.
                searchedProducts = new List<MyProduct>();
                SetupActionBar();
            }
        }

        private void SetFontToTabs()
        {
            Typeface typeface = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                // English tabs use the bold font, while the title and search box use the regular
                // one.
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/DIN Bold.otf");

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            // The tab layout's first child holds one view per tab. Each tab's TextView children
            // get the typeface, and other children are skipped.
            var vg = (ViewGroup)tabLayout.GetChildAt(0);
            int tabsCount = vg.ChildCount;
            for (int j = 0; j < tabsCount; j++)
            {
                ViewGroup tab = (ViewGroup)vg.GetChildAt(j);
                int tabChildCount = tab.ChildCount;
                for (int i = 0; i < tabChildCount; i++)
                {
                    View tabViewChild = tab.GetChildAt(i);
                    if (tabViewChild is TextView)
                    {
                        ((TextView)tabViewChild).Typeface = typeface;
                    }
                }
            }
        }

        private async void ShowFilterBox(object sender, EventArgs e)
        {
            //if tabLayout is in myBranch, we dont want to show filer at all
            int currentPosition = View.FindViewById<TabLayout>(Resource.Id.tabs).SelectedTabPosition;
            // Tab 2 never opens the sort panel, so its tab views stay enabled.
            if (currentPosition == 2)
            {
                return;
            }

            // Tabs are disabled even when the panel is already open. In that case only this step
            // happens.
            touchableList = View.FindViewById<TabLayout>(Resource.Id.tabs)?.Touchables?.ToList();
            foreach (var view in touchableList)
            {
                view.Enabled = false;
            }

            // Opening dims and disables the navigation and connectivity areas and the search box
            // while the panel is visible.
            if (View.FindViewById<LinearLayout>(Resource.Id.filterContainer).Visibility == ViewStates.Gone)
            {
                View.FindViewById<LinearLayout>(Resource.Id.containerNav).Enabled = false;
                View.FindViewById<RelativeLayout>(Resource.Id.connectivityContainer).Enabled = false;

                View.FindViewById<LinearLayout>(Resource.Id.containerNav).Alpha = 0.3f;
                View.FindViewById<RelativeLayout>(Resource.Id.connectivityContainer).Alpha = 0.3f;

                View.FindViewById<RelativeLayout>(Resource.Id.connectivityContainer).Enabled = false;
                View.FindViewById<LinearLayout>(Resource.Id.filterContainer).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.containerNav).Clickable = false;
                View.FindViewById<TextView>(Resource.Id.searchBox).Enabled = false;

                string selectedFilterType = Resources.GetString(Resource.String.Sort_Title);
                View.FindViewById<Button>(Resource.Id.sortOptionButton).SetTextColor(Resources.GetColor(Resource.Color.secondaryHighlightTextColor));
                View.FindViewById<Button>(Resource.Id.sortOptionButton).SetBackgroundColor(Resources.GetColor(Resource.Color.secondaryHighlightBgColor));

                // The three choices offered are date, A to Z and Z to A, all as localized strings
                // that ApplyFilter compares against.
                List<string> filterTypeAvailable = new List<string> {
                    Resources.GetString(Resource.String.Sort_Date),
                    Resources.GetString(Resource.String.Sort_AtoZ),
                    Resources.GetString(Resource.String.Sort_ZtoA)
                };

                // Static flag set to true when the panel opens. Nothing in this class resets it.
                filterNameSort = true;

                if (View.FindViewById(Resource.Id.filterOptionListView) is ListView filterListView)
                {
                    filterListView.Adapter = new MyBooksTabFilterAdapter(context, filterTypeAvailable, selectedFilterType);
                }
            }
        }

        private void CloseFilter(object sender, EventArgs e)
        {
            foreach (var view in touchableList)
            {
                view.Enabled = true;
            }

            // A new dialog replaces the field, and the SetupActionBar call below dismisses it.
            progressDialog = new ProgressDialog(context, Resource.Style.MyDialogTheme);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            View.FindViewById<LinearLayout>(Resource.Id.filterContainer).Visibility = ViewStates.Gone;
            View.FindViewById<LinearLayout>(Resource.Id.containerNav).Clickable = true;
            View.FindViewById<TextView>(Resource.Id.searchBox).Enabled = true;

            View.FindViewById<LinearLayout>(Resource.Id.containerNav).Alpha = 1f;
            View.FindViewById<RelativeLayout>(Resource.Id.connectivityContainer).Alpha = 1f;
            View.FindViewById<LinearLayout>(Resource.Id.containerNav).Enabled = true;
            View.FindViewById<RelativeLayout>(Resource.Id.connectivityContainer).Enabled = true;

            // Clearing the sort state means the next ApplyFilter would fall back to the default
            // order unless an option is chosen again.
            filterDictionary = new Dictionary<string, List<string>>();
            isFilterCleared = true;
            // Usually the adapter is kept here, since it is rebuilt only when none exists or a
            // search was cleared. The call still dismisses the dialog.
            SetupActionBar();
        }

        private void ApplyFilter(object sender, EventArgs e)
        {
            foreach (var view in touchableList)
            {
                view.Enabled = true;
            }

            progressDialog = new ProgressDialog(context, Resource.Style.MyDialogTheme);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            
            // Takes the first stored option under Sort_Title, or null when the key is missing or
            // its list is empty.
            string sortByOption = filterDictionary.ContainsKey(Resources.GetString(Resource.String.Sort_Title)) &&
                filterDictionary[Resources.GetString(Resource.String.Sort_Title)].Count > 0 ?
                filterDictionary[Resources.GetString(Resource.String.Sort_Title)][0] : null;

            View.FindViewById<LinearLayout>(Resource.Id.containerNav).Clickable = true;
            View.FindViewById<LinearLayout>(Resource.Id.filterContainer).Visibility = ViewStates.Gone;
            View.FindViewById<TextView>(Resource.Id.searchBox).Enabled = true;

            View.FindViewById<LinearLayout>(Resource.Id.containerNav).Alpha = 1f;
            View.FindViewById<RelativeLayout>(Resource.Id.connectivityContainer).Alpha = 1f;
            View.FindViewById<LinearLayout>(Resource.Id.containerNav).Enabled = true;
            View.FindViewById<RelativeLayout>(Resource.Id.connectivityContainer).Enabled = true;

            int selectedTabPosition = tabLayout.SelectedTabPosition;

            alreadyReadProduct = new List<MyProduct>();

            // Tab positions 0 to 3 map to purchase types 1 to 4. Any other position, such as no
            // selected tab, keeps type 1.
            int currentPurchaseType = 1;

            if (selectedTabPosition == 0)
            {
                currentPurchaseType = 1;
            } else if (selectedTabPosition == 1)
            {
                currentPurchaseType = 2;
            } else if (selectedTabPosition == 2)
            {
                currentPurchaseType = 3;
            } else if (selectedTabPosition == 3)
            {
                currentPurchaseType = 4;
            }

            // A missing or empty option falls to the else branch. That branch resets the stored
            // option to A-to-Z and shows the default downloaded-then-last-read order rather than a
            // title order.
            if (!string.IsNullOrEmpty(sortByOption))
            {
                if (sortByOption.Equals(Resources.GetString(Resource.String.Sort_ZtoA)) || sortByOption.Equals(Resources.GetString(Resource.String.Sort_AtoZ)))
                {
                    // The title sort is ascending for A to Z and descending for Z to A. It applies
                    // only to products of the current tab's purchase type. Products of every other
                    // type are appended in the default downloaded-then-last-read order, so the
                    // other tabs keep their usual ordering.
                    List<MyProduct> listToBeAdded = result.Where((MyProduct x) => x.Purchasetype == currentPurchaseType.ToString()).OrderBy(x => x.Product_Pack_Title).ToList();
                    if (sortByOption.Equals(Resources.GetString(Resource.String.Sort_ZtoA)))
                        listToBeAdded.Reverse();
                    alreadyReadProduct.AddRange(listToBeAdded);
                    alreadyReadProduct.AddRange(SortListByDownloadedAndLastRead(result.Where((MyProduct x) => x.Purchasetype != currentPurchaseType.ToString()).ToList()));
                }
                else if (sortByOption.Equals(Resources.GetString(Resource.String.Sort_Date)))
                {
                    // Sort by date shows the current tab's books not yet downloaded first, then
                    // downloaded ones, each oldest first. For example, a book never read comes
                    // before one read last week.
                    List<MyProduct> listToBeAdded = SortListByDownloadedAndLastReadAscending(result.Where((MyProduct x) => x.Purchasetype == currentPurchaseType.ToString()).ToList());
                    alreadyReadProduct.AddRange(listToBeAdded);
                    alreadyReadProduct.AddRange(SortListByDownloadedAndLastRead(result.Where((MyProduct x) => x.Purchasetype != currentPurchaseType.ToString()).ToList()));
                }
            } else {
                // Resetting filters if no sorting option is chosen
                sortByOption = "";
                filterDictionary = new Dictionary<string, List<string>>();
                filterDictionary.Add(Resources.GetString(Resource.String.Sort_Title), new List<string>() { Resources.GetString(Resource.String.Sort_AtoZ) });
                // Uses the same order as the default adapter, but through the filter step of
                // SetupActionBar.
                alreadyReadProduct = SortListByDownloadedAndLastRead(result);
            }

            // An option that matches none of the three strings leaves alreadyReadProduct empty,
            // and that empty list is what gets shown.
            isFilterCleared = false;
            SetupActionBar();
        }

        /// <summary>
        /// Downloaded books come first, ordered by LastRead newest first. The others follow,
        /// ordered by StartDate newest first. Empty dates count as DateTime.MinValue and so fall to
        /// the end of their group. DateTime.Parse uses the current culture and throws on text it
        /// cannot parse.
        /// </summary>
        public List<MyProduct> SortListByDownloadedAndLastRead(List<MyProduct> products)
        {
            List<MyProduct> downloadedProducts = new List<MyProduct>();
            List<MyProduct> notDownloadedProducts = new List<MyProduct>();

            foreach (MyProduct product in products)
            {
                if (DataManager.IsBookDownloaded(product.productID.ToString()))
                    downloadedProducts.Add(product);
                else
                    notDownloadedProducts.Add(product);
            }

            // For example, a downloaded book read yesterday comes before one read last week, and a
            // downloaded book never read comes after both.
            List<MyProduct> sortedDownloadedProducts = downloadedProducts.OrderByDescending(x => !string.IsNullOrEmpty(x.LastRead) ? DateTime.Parse(x.LastRead) : DateTime.MinValue).ToList();
            List<MyProduct> sortedNotDownloadedProducts = notDownloadedProducts.OrderByDescending(x => !string.IsNullOrEmpty(x.StartDate) ? DateTime.Parse(x.StartDate) : DateTime.MinValue).ToList();

            List<MyProduct> sortedProductsList = new List<MyProduct>();
            sortedProductsList.AddRange(sortedDownloadedProducts);
            sortedProductsList.AddRange(sortedNotDownloadedProducts);
            return sortedProductsList;
        }

        /// <summary>
        /// Mirrors the method above with ascending order and the groups swapped. Books not
        /// downloaded, by StartDate oldest first, come before downloaded ones, by LastRead oldest
        /// first. Empty dates sort to the front of their group.
        /// </summary>
        public List<MyProduct> SortListByDownloadedAndLastReadAscending(List<MyProduct> products)
        {
            List<MyProduct> downloadedProducts = new List<MyProduct>();
            List<MyProduct> notDownloadedProducts = new List<MyProduct>();

            foreach (MyProduct product in products)
            {
                if (DataManager.IsBookDownloaded(product.productID.ToString()))
                    downloadedProducts.Add(product);
                else
                    notDownloadedProducts.Add(product);
            }

            List<MyProduct> sortedDownloadedProducts = downloadedProducts.OrderBy(x => !string.IsNullOrEmpty(x.LastRead) ? DateTime.Parse(x.LastRead) : DateTime.MinValue).ToList();
            List<MyProduct> sortedNotDownloadedProducts = notDownloadedProducts.OrderBy(x => !string.IsNullOrEmpty(x.StartDate) ? DateTime.Parse(x.StartDate) : DateTime.MinValue).ToList();

            List<MyProduct> sortedProductsList = new List<MyProduct>();
            sortedProductsList.AddRange(sortedNotDownloadedProducts);
            sortedProductsList.AddRange(sortedDownloadedProducts);
            return sortedProductsList;
        }
    }
}
