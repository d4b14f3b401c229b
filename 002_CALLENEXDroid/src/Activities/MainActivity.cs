/*
 * Hosts the app's main screen: a navigation drawer, a bottom bar with Home and My Books buttons, a
 * content frame that swaps fragments, and a promotion overlay shown over the home screen. OnCreate
 * builds the drawer and adds the first fragment. Each OnResume checks for a newer app version,
 * reloads promotions and localized texts, rebinds click handlers and recolors the bottom bar.
 * Drawer items, bottom-bar buttons and promotion links either start other activities or route
 * through ShowFragment, ReplaceFragment or ShowHomeFragment, which keep currentFragment in step
 * with the frame. promotionData and currentPromotion are shared by the overlay handlers and move
 * forward as each promotion is closed or followed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Media;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Telephony;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Util;
using Microsoft.AppCenter.Crashes;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Fragments;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.Droid.Interfaces;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.DataLib.Models;
using Xamarin.Facebook;
using HtmlAgilityPack;
using Plugin.GoogleAnalytics.Abstractions;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// ConfigurationChanges keeps the activity alive through screen-size and orientation changes,
    /// so OnConfigurationChanged runs instead of a restart. AdjustPan pans the window rather than
    /// resizing it when the keyboard opens.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", ConfigurationChanges = (ConfigChanges.ScreenSize | ConfigChanges.Orientation), ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class MainActivity : AppCompatActivity, FragmentChangeListener
    {

        private DrawerLayout drawerLayout;
        /// <summary>
        /// Built from the same MenuItems collection that feeds the drawer adapter; DrawerItemClick
        /// indexes it by the clicked position to get the label it switches on.
        /// </summary>
        private List<string> menuItemList;
        /// <summary>
        /// Starts empty so the count checks in AddLanguageChange hold before any fetch. It is
        /// replaced wholesale by each fetch in LoadData and ShowPromotionDialogue.
        /// </summary>
        List<PromotionDialogueProducts> promotionData = new List<PromotionDialogueProducts>();
        private RelativeLayout drawerWrapper;
        /// <summary>
        /// The fragment this activity last put into content_frame. ShowFragment and ReplaceFragment
        /// compare its type to skip reloading the same kind of screen, and OnBackPressed reads its
        /// type name.
        /// </summary>
        public Fragment currentFragment;
        private ActionBarDrawerToggle drawerToggle;
        private Android.Support.V7.Widget.Toolbar toolbar;
        private ListView drawer;
        /// <summary>
        /// Tag under which the first fragment is added in SetupActionBar.
        /// </summary>
        private string tag;
        /// <summary>
        /// Read from the launching intent's fragmentToLoad extra and passed to Home. OpenHomePage
        /// sets it to "Books", and the drawer's Home item clears it to null.
        /// </summary>
        private string fragmentToLaunch;
        private MenuItemAdapter drawerAdapter;
        /// <summary>
        /// The isBranch intent extra kept as text; only the exact string "true" opens
        /// MyBooksSection first.
        /// </summary>
        private string isBranch;
        /// <summary>
        /// Index into promotionData of the promotion on screen. It is reset to 0 when promotions
        /// load and advanced by ClosePromotion and ShowPromotionDetails.
        /// </summary>
        private int currentPromotion = 0;

        /// <summary>
        /// Returns the telephony device id when READ_PHONE_STATE is granted. Otherwise it asks for
        /// that permission with request code 12 and returns an empty string, so a caller gets "" on
        /// the first attempt and must call again after the grant. On any exception it reports the
        /// error to App Center, shows a non-cancelable dialog whose OK closes the activity, and
        /// also returns "".
        /// </summary>
        private string GetDeviceId()
        {
            try
            {
                var service = (TelephonyManager)GetSystemService(TelephonyService);
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.ReadPhoneState) != (int)Permission.Granted)
                {
                    Android.Support.V4.App.ActivityCompat.RequestPermissions(this, new[] { Android.Manifest.Permission.ReadPhoneState }, 12);
                }
                else
                {
                    return service.DeviceId;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                // The dialog button font follows the selected language; any language other than
                // English or Burmese leaves tf null.
                Typeface tf = null;
                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    tf = Typeface.CreateFromAsset(Assets, "fonts/DINRg.ttf");

                }
                else if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    tf = Typeface.CreateFromAsset(Assets, "fonts/Pyidaungsu-252_Regular.ttf");

                }
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetCancelable(false).SetTitle("Error").SetMessage("Unable to get device id. Please make sure that you've given the requested permissions.").SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.Ok)), (senderAlert, args) =>
                {
                    Finish();

                });
                // Shown through RunOnUiThread so the dialog reaches the UI thread whichever thread
                // this method runs on.
                RunOnUiThread(() =>
                {
                    alert.Show();
                });
            }
            return "";
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Read before SetupActionBar runs, because SetupActionBar passes fragmentToLaunch to
            // the first Home fragment.
            this.fragmentToLaunch = Intent.GetStringExtra("fragmentToLoad");
            SetContentView(Resource.Layout.home);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            // The secure Android id, not the telephony id that GetDeviceId reads, is the one
            // handed to DataManager.
            string androidId = Android.Provider.Settings.Secure.GetString(ContentResolver, Android.Provider.Settings.Secure.AndroidId);

            DataManager.UpdateDeviceId(androidId);

            // Registers the bottom-bar My Books layout in one shared list on OverallHelperClass
            // and a fixed text in another. Both are reached through the class itself, so every run
            // of OnCreate appends one more entry to each list.
            OverallHelperClass.views.Add(FindViewById(Resource.Id.my_books_layout));
            OverallHelperClass.content.Add("မိမိဝယ်ယူ၊ငှားရမ်းထားသော စာအုပ်များကို ဒေါင်းလုတ်လုပ်၍ ဖတ်နိုင်ပါသည်။");
            SetupActionBar();
            // drawerToggle is created inside SetupActionBar, so this call must stay after it or it
            // would hit a null toggle.
            drawerToggle.SyncState();
             
        }


        /// <summary>
        /// Builds the drawer and adds the first fragment: MyBooksSection when the launching intent
        /// carries isBranch "true", otherwise Home with the fragmentToLoad value. The first
        /// fragment is added rather than replaced and gets no back-stack entry, so there is nothing
        /// on the stack beneath it.
        /// </summary>
        private void SetupActionBar()
        {
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            menuItemList = new List<string>(CALLENEX.DataLib.Menu.MenuItems.Select((x) => { return x.Value; }));

            drawerWrapper = FindViewById<RelativeLayout>(Resource.Id.drawer_wrapper);

            var fragmentTransaction = FragmentManager.BeginTransaction();
            isBranch = Intent.GetStringExtra("isBranch");
            if (isBranch == "true")
            {
                currentFragment = new MyBooksSection(this, isBranch);
            }
            else
            {
                currentFragment = new Home(this, fragmentToLaunch);
            }
            tag = "All Books";
            drawer = FindViewById<ListView>(Resource.Id.drawer);
            var discoveryButton = FindViewById<TextView>(Resource.Id.discovery_button);
            fragmentTransaction.Add(Resource.Id.content_frame, currentFragment, tag);
            fragmentTransaction.Commit();
            drawerAdapter = new MenuItemAdapter(this, CALLENEX.DataLib.Menu.MenuItems);
            drawer.SetAdapter(drawerAdapter);
            drawer.ItemClick += DrawerItemClick;

            // Each handler is removed before it is added, which keeps one subscription per view
            // even if this setup runs more than once.
            FindViewById<ImageView>(Resource.Id.tutorial).Click -= OpenTutorial;
            FindViewById<ImageView>(Resource.Id.tutorial).Click += OpenTutorial;

            FindViewById<TextView>(Resource.Id.privacy_text).Click -= OpenPrivacy;
            FindViewById<TextView>(Resource.Id.privacy_text).Click += OpenPrivacy;

            FindViewById<TextView>(Resource.Id.terms_text).Click -= OpenTerms;
            FindViewById<TextView>(Resource.Id.terms_text).Click += OpenTerms;

            FindViewById<TextView>(Resource.Id.settings_text).Click -= OpenEditProfilePage;
            FindViewById<TextView>(Resource.Id.settings_text).Click += OpenEditProfilePage;


            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // Zero is passed for both description resources. SyncState then draws the toggle
            // indicator to match the drawer's current state.
            drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, 0, 0);
            drawerLayout.SetDrawerListener(drawerToggle);
            drawerToggle.SyncState();
        }

        /// <summary>
        /// Runs on every return to this activity. CheckForUpdates starts without being awaited,
        /// LoadData posts its work to the UI thread, and the calls after it run before that posted
        /// work. SetCurrentFragment(null) colors the bottom bar from the fragment actually in
        /// content_frame rather than from currentFragment.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            this.CheckForUpdates();
            LoadData();
            this.SetupEvents();
            AddLanguageChange();
            SetCurrentFragment(null);
        }

        /// <summary>
        /// Colors the bottom bar by matching the fragment's string form. Text containing
        /// "MyBooksSection" lights My Books, otherwise text containing "Home" lights Home, and
        /// anything else dims both. MyBooksSection is tested first, so it wins if both names
        /// appear. With a null argument it inspects the fragment currently in content_frame.
        /// </summary>
        public void SetCurrentFragment(Fragment fragment)
        {
            Fragment fragmentToCompare;
            if (fragment == null)
            {
                fragmentToCompare = this.FragmentManager.FindFragmentById(Resource.Id.content_frame);
            }
            else
            {
                fragmentToCompare = fragment;
            }
            if (fragmentToCompare.ToString().Contains("MyBooksSection"))
            {
                FindViewById<ImageView>(Resource.Id.home_icon).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.home_inactive));
                FindViewById<TextView>(Resource.Id.home_button).SetTextColor(Resources.GetColor(Resource.Color.white60));
                FindViewById<ImageView>(Resource.Id.my_books_icon).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.my_books_active));
                FindViewById<TextView>(Resource.Id.my_book_button).SetTextColor(Resources.GetColor(Resource.Color.whitePrimary));
            }
            else if (fragmentToCompare.ToString().Contains("Home"))
            {
                FindViewById<ImageView>(Resource.Id.my_books_icon).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.my_books_inactive));
                FindViewById<TextView>(Resource.Id.my_book_button).SetTextColor(Resources.GetColor(Resource.Color.white60));
                FindViewById<ImageView>(Resource.Id.home_icon).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.home_active));
                FindViewById<TextView>(Resource.Id.home_button).SetTextColor(Resources.GetColor(Resource.Color.whitePrimary));

            }
            else
            {
                FindViewById<ImageView>(Resource.Id.home_icon).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.home_inactive));
                FindViewById<TextView>(Resource.Id.home_button).SetTextColor(Resources.GetColor(Resource.Color.white60));
                FindViewById<ImageView>(Resource.Id.my_books_icon).SetImageDrawable(Resources.GetDrawable(Resource.Drawable.my_books_inactive));
                FindViewById<TextView>(Resource.Id.my_book_button).SetTextColor(Resources.GetColor(Resource.Color.white60));
            }
        }

        /// <summary>
        /// Reapplies the localized labels and fonts to the bottom-bar buttons and the promotion
        /// button after the locale may have changed.
        /// </summary>
        private void AddLanguageChange()
        {
            FindViewById<Button>(Resource.Id.my_book_button).Text = this.Resources.GetString(Resource.String.my_books);
            FindViewById<Button>(Resource.Id.home_button).Text = this.Resources.GetString(Resource.String.home);
            // Taken together, the two tests mean currentPromotion < promotionData.Count. For 3
            // promotions, index 2 passes, while index 3 skips the relabeling, so an index past the
            // end is not read here.
            if (!(promotionData.Count <= currentPromotion) && !(promotionData.Count == currentPromotion))
            {
                // A promotion with no AppLink gets an OK label, which ShowPromotionDetails treats
                // as a close. One with a link gets a more-information label, which follows the
                // link.
                if (string.IsNullOrEmpty(promotionData[currentPromotion]?.AppLink))
                {
                    FindViewById<Button>(Resource.Id.item_link).Text = this.Resources.GetString(Resource.String.Ok);
                }
                else
                {
                    FindViewById<Button>(Resource.Id.item_link).Text = this.Resources.GetString(Resource.String.more_information);
                }
            }


            // Any selected language other than English or Burmese leaves the button fonts as they
            // are.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                FontHelper.ChangeButtonFontToRegularBold(this, new List<Button> { FindViewById<Button>(Resource.Id.home_button), FindViewById<Button>(Resource.Id.my_book_button), FindViewById<Button>(Resource.Id.item_link) });
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                FontHelper.ChangeButtonFontToZawgyiRegularBold(this, new List<Button> { FindViewById<Button>(Resource.Id.home_button), FindViewById<Button>(Resource.Id.my_book_button), FindViewById<Button>(Resource.Id.item_link) });
            }
        }

        /// <summary>
        /// Wires the three views of each bottom-bar item (layout, icon and label) to the same
        /// handler, so a tap anywhere on the item behaves the same way. This runs on every
        /// OnResume. Without the removal before each addition, a button would fire its handler once
        /// for every resume.
        /// </summary>
        private void SetupEvents()
        {
            FindViewById<LinearLayout>(Resource.Id.home_layout).Click -= OpenHomePage;
            FindViewById<LinearLayout>(Resource.Id.home_layout).Click += OpenHomePage;
            FindViewById<ImageView>(Resource.Id.home_icon).Click -= OpenHomePage;
            FindViewById<ImageView>(Resource.Id.home_icon).Click += OpenHomePage;
            FindViewById<Button>(Resource.Id.home_button).Click -= OpenHomePage;
            FindViewById<Button>(Resource.Id.home_button).Click += OpenHomePage;

            FindViewById<LinearLayout>(Resource.Id.my_books_layout).Click -= OpenMyBooks;
            FindViewById<LinearLayout>(Resource.Id.my_books_layout).Click += OpenMyBooks;
            FindViewById<ImageView>(Resource.Id.my_books_icon).Click -= OpenMyBooks;
            FindViewById<ImageView>(Resource.Id.my_books_icon).Click += OpenMyBooks;
            FindViewById<Button>(Resource.Id.my_book_button).Click -= OpenMyBooks;
            FindViewById<Button>(Resource.Id.my_book_button).Click += OpenMyBooks;
            FindViewById<Button>(Resource.Id.item_link).Click -= ShowPromotionDetails;
            FindViewById<Button>(Resource.Id.item_link).Click += ShowPromotionDetails;

            FindViewById<ImageView>(Resource.Id.close_promotion).Click -= ClosePromotion;
            FindViewById<ImageView>(Resource.Id.close_promotion).Click += ClosePromotion;
        }

        /// <summary>
        /// Decides what a My Books tap does. If My Books is already in the frame, only the
        /// analytics call runs. A logged-out user offline gets the network dialog and returns
        /// early. A logged-out user online is sent to a login screen. A logged-in user gets a new
        /// MyBooksSection with "false" as its branch flag.
        /// </summary>
        private void OpenMyBooks(object sender, EventArgs e)
        {
            Home.currentWindowIsMyBooks = true;
            var fragmentToCompare = this.FragmentManager.FindFragmentById(Resource.Id.content_frame);
            // currentFragment is refreshed from the frame so the check below sees what is on
            // screen after any back navigation.
            currentFragment = fragmentToCompare;

            if (!currentFragment.ToString().Contains("MyBooksSection"))
            {
                if (!DataManager.IsLoggedIn)
                {
                    if (!NetworkHelper.IsNetworkAvailable())
                    {
                        ShowNetworkError();
                        return;
                    }

                    LoginResponse MSISDNResponse = new LoginResponse();

                    // GetMSISDN decides which login screen opens. A found number (MSISDN_found ==
                    // 1) opens UserLogin with that number in the UserMobile extra; anything else
                    // opens the plain Login activity. The drawer is closed right away, before this
                    // lookup completes.
                    RunOnUiThread(async () =>
                    {
                        MSISDNResponse = await DataManager.GetMSISDN();
                        if (MSISDNResponse.MSISDN_found == 1)
                        {
                            Intent i = new Intent(this, typeof(UserLogin));
                            i.PutExtra("UserMobile", MSISDNResponse.MSISDN);
                            this.StartActivity(i);
                        }
                        else
                        {
                            this.StartActivity(typeof(Login));
                        }
                    });

                    drawerLayout.CloseDrawer(drawerWrapper);
                }
                else
                {
                    // The drawer's My Books item makes the same event call with "5" as its first
                    // argument.
                    DataManager.LogEvent("5", null, "0", "0", "0", "3", null);
                    this.ShowFragment(new MyBooksSection(this, "false"));
                }
            }
            // Reached by every tap that did not return early, including when My Books was already
            // on screen; taps made offline record nothing.
            if(NetworkHelper.IsNetworkAvailable())
                AnalyticsHelper.MyBooksFromHomeTapped();
            
        }

        /// <summary>
        /// Shows Home opened on "Books", then fetches promotions. ShowFragment skips the switch
        /// when a Home is already current, but the promotion fetch still runs.
        /// ShowPromotionDialogue is started without being awaited, so this method returns before
        /// the overlay appears.
        /// </summary>
        public void OpenHomePage(object sender, EventArgs e)
        {
            fragmentToLaunch = "Books";
            this.ShowFragment(new Home(this, fragmentToLaunch));
            ShowPromotionDialogue();
        }


        /// <summary>
        /// Any result whose first entry is granted starts the update download. requestCode is not
        /// checked here, and both permission requests in this class use code 12.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                UpdateService.Update("https://downloads.example/books-app.apk");
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Compares the installed VersionCode with the server's latest (appVersionInformaton.Value)
        /// and shows a non-cancelable dialog when the server's is higher; for example, installed 41
        /// against server 42 shows it, and 42 against 42 does not. appVersionInformaton.Key marks a
        /// mandatory update: the text then says so and only the update-now button is offered.
        /// Otherwise a cancel button that only dismisses the dialog is added. Errors from the fetch
        /// or the dialog land in the catch, which shows nothing.
        /// </summary>
        private async void CheckForUpdates()
        {
            bool updatesAvailable = false;
            try
            {
                var packageInformation = this.PackageManager.GetPackageInfo(this.PackageName, 0);
                var appVersionInformaton = await DataManager.FetchAppUpdateData();
                if (packageInformation != null && packageInformation.VersionCode < appVersionInformaton.Value)
                {
                    updatesAvailable = true;
                }
                if (updatesAvailable)
                {
                    Typeface tf = null;
                    if (FontHelper.selectedLanguage.Equals("English"))
                    {
                        tf = Typeface.CreateFromAsset(this.Assets, "fonts/DINRg.ttf");

                    }
                    else if (FontHelper.selectedLanguage.Equals("Burmese"))
                    {
                        tf = Typeface.CreateFromAsset(this.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

                    }
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    alert.SetCancelable(false);
                    alert.SetTitle("Update Available");
                    // The message names the new version number and adds one of two follow-up
                    // texts, chosen by Key.
                    alert.SetMessage(FontHelper.TypefaceMethod(tf, string.Format("A new version ({0}) is available.", appVersionInformaton.Value) + (appVersionInformaton.Key ? "\r\n\r\nThis is a mandatory update." +
                        "The update will download and be installed automatically in the background." : "\r\n\r\nYou can choose to upgrade in the background now or can download later from the settings tab.")));

                    alert.SetNegativeButton(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.update_now)), (senderAlert, args) =>
                    {
                        // Saving the download needs the external storage permission. Without it,
                        // the permission is requested here, and the update starts from
                        // OnRequestPermissionsResult once the permission is granted.
                        if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) != (int)Permission.Granted)
                        {
                            Android.Support.V4.App.ActivityCompat.RequestPermissions(this, new[] { Android.Manifest.Permission.WriteExternalStorage }, 12);
                        }
                        else
                        {
                            UpdateService.Update("https://downloads.example/books-app.apk");

                        }

                    });
                    if (!appVersionInformaton.Key)
                    {
                        alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.cancel)), (senderAlert, args) =>
                        {

                        });
                    }

                    alert.Show();
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Marks the shown promotion as seen, then either hides the overlay or moves to the next
        /// promotion. With 3 promotions, closing index 0 or 1 loads index 1 or 2 into the same
        /// overlay. Closing index 2 (which is &gt;= 3 - 1) hides the gradient and the frame.
        /// </summary>
        private async void  ClosePromotion(object sender, EventArgs e)
        {
            if (currentPromotion >= (promotionData?.Count - 1))
            {
                await  DataManager.MarkPromotionAsSeen(promotionData[currentPromotion]);
                this.FindViewById<LinearLayout>(Resource.Id.promotion_close_gradient).Visibility = ViewStates.Gone;
                this.FindViewById<RelativeLayout>(Resource.Id.promotion_frame_layout).Visibility = ViewStates.Gone;
            }
            else
            {
                await  DataManager.MarkPromotionAsSeen(promotionData[currentPromotion]);
                currentPromotion = currentPromotion + 1;
                // The image and the button label are both refreshed for the new index; the label
                // follows the same link-or-OK rule as AddLanguageChange.
                ImageHelper.SetImage(this.FindViewById<ImageView>(Resource.Id.item_image), promotionData[currentPromotion].ImageLink, (promotionData[currentPromotion]).ID, this); ;
                if (string.IsNullOrEmpty(promotionData[currentPromotion]?.AppLink))
                {
                    this.FindViewById<Button>(Resource.Id.item_link).Text = this.Resources.GetString(Resource.String.Ok);
                }
                else
                {
                    this.FindViewById<Button>(Resource.Id.item_link).Text = this.Resources.GetString(Resource.String.more_information);
                }
            }
        }

        /// <summary>
        /// Handles the overlay button. When its text is the localized OK string, it acts exactly
        /// like the close button. Otherwise it marks the promotion seen, hides the whole overlay,
        /// advances currentPromotion and routes by the text of its AppLink. The route is chosen by
        /// substring tests whose order matters. An exception while routing, such as a missing part
        /// after a Split or a failed parse, ends the method with nothing opened.
        /// </summary>
        private async void ShowPromotionDetails(object sender, EventArgs e)
        {


            // This text comparison works because every place that labels the button uses the same
            // Ok resource string.
            if (((sender as Button).Text == this.Resources.GetString(Resource.String.Ok)))
            {
                ClosePromotion(null, null);
                return;
            }
            await DataManager.MarkPromotionAsSeen(promotionData[currentPromotion]);
            this.FindViewById<LinearLayout>(Resource.Id.promotion_close_gradient).Visibility = ViewStates.Gone;
            this.FindViewById<RelativeLayout>(Resource.Id.promotion_frame_layout).Visibility = ViewStates.Gone;
            // The link is read before the index moves on, because currentPromotion is advanced
            // right after.
            var link = promotionData[currentPromotion].AppLink;
            currentPromotion = currentPromotion + 1;
            try
            {
                // A "#" marks a product link, handled in the last branch; any other link is
                // matched against the keyword branches below.
                if (!link.Contains("#"))
                {
                    if (link.Contains("pack_feature"))
                    {
                        // Pack rows are fetched fresh. featureId is the value of the second
                        // &-separated part: "x?pack_feature&id=new_books" gives "id=new_books" and
                        // then "new_books".
                        List<PackRow> packRows = (await DataManager.GetBookpackData())?.package_data_json?.pack_rows;

                        string featureId = link.Split('&')[1].Split('=')[1];
                        PackRow pack;
                        if (featureId != null)
                        {
                            // Four fixed feature ids pick a pack by its section name. Otherwise a
                            // link containing "master_group" matches master_gp_id, and any other
                            // link matches group_id, both after parsing featureId as an integer.
                            if (featureId == "new_books")
                            {
                                pack = packRows.FirstOrDefault((x) => { return x.pack_section == "new_books"; });
                            }
                            else if (featureId == "new_magazine")
                            {
                                pack = packRows.FirstOrDefault((x) => { return x.pack_section == "new_magazine"; });
                            }
                            else if (featureId == "ranking_book")
                            {
                                pack = packRows.FirstOrDefault((x) => { return x.pack_section == "ranking_book"; });

                            }
                            else if (featureId == "ranking_magazine")
                            {
                                pack = packRows.FirstOrDefault((x) => { return x.pack_section == "ranking_magazine"; });

                            }
                            else if (link.Contains("master_group"))
                            {
                                pack = packRows.FirstOrDefault((x) => { return x.master_gp_id.Equals(int.Parse(featureId)); });

                            }
                            else
                            {
                                pack = packRows.FirstOrDefault((x) => { return x.group_id == int.Parse(featureId); });

                            }

                            var intent = new Intent(this, typeof(ShowAllBooks));
                            // A pack whose group_id is 0 is sent with a fixed promotion id instead
                            // of its own.
                            if (pack.group_id == 0)
                                intent.PutExtra("PromotionId", "22122");
                            else
                                intent.PutExtra("PromotionId", pack.group_id + "");

                            intent.PutExtra("PromotionName", pack.pack_section);
                            // The pack's items and groups are passed to ShowAllBooks as JSON
                            // strings in the extras, together with the IsBookPackGroup flag.
                            var Products = Newtonsoft.Json.JsonConvert.SerializeObject(pack.items);
                            var groups = Newtonsoft.Json.JsonConvert.SerializeObject(pack.group_items);
                            intent.PutExtra("AllProducts", Products);
                            intent.PutExtra("AllGroups", groups);
                            intent.PutExtra("IsBookPackGroup", true);
                            StartActivityForResult(intent, 1);
                        }
                    }
                    else if (link.Contains("category"))
                    {
                        // The category code is the text after the first "=", so "category=117"
                        // gives "117". Codes other than the three below open nothing.
                        var cat = link.Split('=')?[1];
                        if (cat.Equals("152"))//Books
                        {
                            ReplaceFragment(new ShowAllPromotionalBooks(this));
                        }
                        else if (cat.Equals("119"))//Journals
                        {
                            ReplaceFragment(new ShowAllJournals(this));
                        }
                        else if (cat.Equals("117"))//Magazines
                        {
                            ReplaceFragment(new ShowAllMagazines(this));
                        }
                    }
                    else if (link.Contains("product_feature"))
                    {
                        // Only "new" and "bestsellers", in any case, fetch products and set the id
                        // and name. Any other type starts ShowAllBooks with the Products of an
                        // empty Promotions object.
                        var type = link.Split('=')[1];
                        var data = new Promotions();

                        var intent = new Intent(this, typeof(ShowAllBooks));
                        if (type.ToLower().Equals("new"))
                        {
                            data = await DataManager.GetLatestUploadedProducts();
                            intent.PutExtra("PromotionId", "0");
                            intent.PutExtra("PromotionName", "New");
                        }
                        else if (type.ToLower().Equals("bestsellers"))
                        {
                            data = await DataManager.GetTopSellingProducts();

                            intent.PutExtra("PromotionId", "1");
                            intent.PutExtra("PromotionName", "Bestsellers");
                        }
                        var Products = Newtonsoft.Json.JsonConvert.SerializeObject(data.Products);
                        intent.PutExtra("AllProducts", Products);
                        StartActivity(intent);
                    }
                    else if (link.Contains("promo") && link.Contains("all_gp"))
                    {
                        // This branch is tested before the plain "gp" branch because "all_gp" also
                        // contains "gp". The id is the text between the first "=" and the next
                        // "&", so "promo=12&all_gp" gives "12".
                        var promotionId = link.Split('=')[1].Split('&')[0];
                        var data = await DataManager.GetAllGroupsForPromotion(promotionId);
                        var groups = Newtonsoft.Json.JsonConvert.SerializeObject(data?.Groups);


                        var intent = new Intent(this, typeof(ShowAllBooks));
                        intent.PutExtra("AllGroups", groups);
                        intent.PutExtra("PromotionId", promotionId);
                        intent.PutExtra("PromotionName", data?.Title);
                        StartActivity(intent);
                    }
                    else if (link.Contains("promo") && link.Contains("gp"))
                    {
                        // For "promo=12&gp=34", groupId is "34" (the value of the second &-part)
                        // and promotionId is "12" (the first value, up to "&"). The group is then
                        // loaded by the integer id.
                        var groupId = link.Split('&')[1].Split('=')[1];

                        var gpId = link.Split('=')[1];
                        var promotionId = gpId.Split('&')[0];
                        var group = await DataManager.GetGroup(int.Parse(groupId));
                        var products = Newtonsoft.Json.JsonConvert.SerializeObject(group?.Products);

                        var intent = new Intent(this, typeof(ShowAllBooks));
                        intent.PutExtra("AllProducts", products);
                        intent.PutExtra("PromotionId", promotionId);
                        intent.PutExtra("PromotionName", group?.Group_title);
                        StartActivity(intent);
                    }
                    else if (link.Contains("promo"))
                    {
                        // A bare promo link containing "=" opens ShowAllBooks by its id. Without
                        // "=", the link is treated as a web address.
                        if (link.Contains('='))
                        {
                            var promotionId = link.Split('=')[1].Split('&')[0];
                            var intent = new Intent(this, typeof(ShowAllBooks));
                            intent.PutExtra("PromotionId", promotionId);
                            StartActivity(intent);
                        }
                        else
                        {
                            if (!link.Contains("://"))
                            {
                                link = "http://" + link;
                            }
                            var PAIntent = ParseBrowsableIntent(link);
                            StartActivity(PAIntent);
                        }
                    }
                    else if (link.Contains("journal-package-page") || link.Contains("package-page"))
                    {
                        // The "&lang=en" suffix is removed first so the value after "=" is just
                        // the genre; "package-page=magazine&lang=en" gives "magazine".
                        // ShowHomeFragment is used here because a Home fragment may already be
                        // current, and ShowFragment skips a fragment of the same type.
                        var genre = link.Replace("&lang=en", "").Split('=')?[1];
                        if (genre.ToLower().Equals("journal"))
                        {
                            ShowHomeFragment(new Home(this, "Journal"));
                        }
                        else if (genre.ToLower().Equals("magazine"))
                        {
                            ShowHomeFragment(new Home(this, "BookPackage"));
                        }

                    }
                    else if (link.Contains("About_us"))
                    {
                        // The named static pages use the same StaticPageActivity and handlers as
                        // the drawer and its footer links.
                        var staticIntent = new Intent(this, typeof(StaticPageActivity));
                        staticIntent.PutExtra("StaticType", "About");
                        StartActivityForResult(staticIntent, 1);
                    }
                    else if (link.Contains("Privacy_policy"))
                    {
                        OpenPrivacy(null, null);
                    }
                    else if (link.Contains("Terms"))
                    {
                        OpenTerms(null, null);
                    }
                    else if (link.Contains("HELP"))
                    {
                        OpenTutorial(null, null);
                    }
                    else if (link.Contains("Genre"))
                    {
                        var tempLink = System.Uri.UnescapeDataString(link);

                        // The value after the first "=" is handed to the list fragment. Which list
                        // opens depends on whether the link also names journals, magazines or
                        // books, checked in that order.
                        var data = link.Split('=')[1];
                        if (link.Contains("journals"))
                        {
                            Fragment fragment = new ShowAllJournals(this, data);
                            ReplaceFragment(fragment);

                        }
                        else if (link.Contains("magazines"))
                        {
                            var fragment = new ShowAllMagazines(this, data);
                            ReplaceFragment(fragment);

                        }
                        else if (link.Contains("books"))
                        {
                            var fragment = new ShowAllPromotionalBooks(this, data);
                            ReplaceFragment(fragment);
                        }
                    }
                    else
                    {
                        // Any link that matches no keyword is opened outside the app as a
                        // browsable web intent.
                        if (!link.Contains("://"))
                        {
                            link = "http://" + link;
                        }
                        var PAIntent = ParseBrowsableIntent(link);
                        StartActivity(PAIntent);
                    }
                }
                else
                {
                    // The product id is the text after the first "#". Its detail data is fetched
                    // and passed on as JSON. Category "152" with no InPackage value opens the
                    // single-product page; every other case, including other categories, opens the
                    // pack page. A null result opens nothing.
                    var id = link.Split('#')?[1];
                    var data = await DataManager.GetPDPDataForBannerItem(id);
                    var Object = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                    if (data != null)
                    {
                        if (data.Category.Equals("152") && string.IsNullOrEmpty(data?.InPackage))
                        {
                            var intent = new Intent(this, typeof(IndivialProductPDP));

                            intent.PutExtra("OBJECT", Object);
                            StartActivityForResult(intent, 1);
                        }
                        else
                        {
                            var intent = new Intent(this, typeof(PackProductPDP));
                            intent.PutExtra("OBJECT", Object);
                            StartActivityForResult(intent, 1);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
         
        /// <summary>
        /// Turns a link into an intent that only a browsable activity can handle. The component and
        /// selector are cleared so the link cannot name a specific target, and the URI grant flags
        /// are removed so opening it hands no read or write access to content URIs.
        /// </summary>
        private Intent ParseBrowsableIntent(string link)
        {
            var intent = Intent.ParseUri(link, 0);
            intent.AddCategory(Intent.CategoryBrowsable);
            intent.SetComponent(null);
            intent.SetSelector(null);
            intent.RemoveFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission | ActivityFlags.GrantPersistableUriPermission | ActivityFlags.GrantPrefixUriPermission);
            return intent;
        }

        /// <summary>
        /// Fetches promotions and shows the overlay only when DataManager.isAppLauchedFirstTime is
        /// the string "true" and the list is not empty. promotionData is replaced even when the
        /// overlay stays hidden. IndexOf of the first element resolves to 0, so the overlay starts
        /// at the first promotion, with the link-or-OK label and that promotion's image.
        /// </summary>
        async Task ShowPromotionDialogue()
        {
            promotionData = await DataManager.GetPromotionDialogueProducts();
            if (DataManager.isAppLauchedFirstTime.Equals("true"))
            {
                if (promotionData.Count > 0)
                {
                    currentPromotion = promotionData.IndexOf(promotionData[0]);
                    if (string.IsNullOrEmpty(promotionData[currentPromotion].AppLink))
                    {
                        this.FindViewById<Button>(Resource.Id.item_link).Text = this.Resources.GetString(Resource.String.Ok);
                    }
                    else
                    {
                        this.FindViewById<Button>(Resource.Id.item_link).Text = this.Resources.GetString(Resource.String.more_information);
                    }

                    this.FindViewById<LinearLayout>(Resource.Id.promotion_close_gradient).Visibility = ViewStates.Visible;
                    this.FindViewById<RelativeLayout>(Resource.Id.promotion_frame_layout).Visibility = ViewStates.Visible;

                    ImageHelper.SetImage(this.FindViewById<ImageView>(Resource.Id.item_image), promotionData[currentPromotion].ImageLink, promotionData[currentPromotion].ID, this);
                }
            }
        }

        /// <summary>
        /// Posts to the UI thread from a pool thread, so every step below runs on the UI thread
        /// after OnResume has returned. It shows the promotion overlay when Home is in
        /// content_frame, then refreshes the drawer header, locale, texts and fonts.
        /// </summary>
        private void LoadData()
        {
            Task.Run(() =>
            {
                RunOnUiThread(async () =>
                {
                    var fragmentToCompare = this.FragmentManager.FindFragmentById(Resource.Id.content_frame);

                    // Promotions are fetched here only when Home is in the frame; the steps below
                    // repeat ShowPromotionDialogue's logic for the resume path.
                    if (fragmentToCompare.ToString().Contains("Home"))
                    {
                        promotionData = await DataManager.GetPromotionDialogueProducts();
                        if (DataManager.isAppLauchedFirstTime.Equals("true") && promotionData.Count > 0)
                        {
                            currentPromotion = promotionData.IndexOf(promotionData[0]);
                            if (string.IsNullOrEmpty(promotionData[currentPromotion].AppLink))
                            {
                                this.FindViewById<Button>(Resource.Id.item_link).Text = this.Resources.GetString(Resource.String.Ok);
                            }
                            else
                            {
                                this.FindViewById<Button>(Resource.Id.item_link).Text = this.Resources.GetString(Resource.String.more_information);
                            }

                            this.FindViewById<LinearLayout>(Resource.Id.promotion_close_gradient).Visibility = ViewStates.Visible;
                            this.FindViewById<RelativeLayout>(Resource.Id.promotion_frame_layout).Visibility = ViewStates.Visible;

                            ImageHelper.SetImage(this.FindViewById<ImageView>(Resource.Id.item_image), promotionData[currentPromotion].ImageLink, promotionData[currentPromotion].ID, this);
                        }
                    }

                    // The stored user name is shown first; for a logged-out user the label is
                    // replaced with the guest text further down.
                    var LoginName = DataManager.UserName;
                    var NameView = this.FindViewById<TextView>(Resource.Id.login_name);

                    if (NameView != null)
                    {
                        NameView.Text = LoginName;
                    }

                    // The locale starts as "my" and switches to "en" only for English. The
                    // configuration is updated before the texts below are read, so the GetString
                    // calls return strings for that locale.
                    if ((int)Android.OS.Build.VERSION.SdkInt > 7)
                    {
                        Java.Util.Locale locale = new Java.Util.Locale("my");
                        if (FontHelper.selectedLanguage.Equals("Burmese"))
                        {
                            locale = new Java.Util.Locale("my");
                        }
                        else if (FontHelper.selectedLanguage.Equals("English"))
                        {
                            locale = new Java.Util.Locale("en");
                        }
                        Android.Content.Res.Configuration config = new Android.Content.Res.Configuration
                        {
                            Locale = locale
                        };
                        this.Resources.UpdateConfiguration(config, this.Resources.DisplayMetrics);
                    }
                    // Tells the drawer adapter to redraw its rows so their labels follow the new
                    // locale.
                    drawerAdapter.NotifyDataSetChanged();

                    this.FindViewById<TextView>(Resource.Id.app_discover).Text = Resources.GetString(Resource.String.discovery_header);
                    if (!DataManager.IsLoggedIn)
                    {
                        this.FindViewById<TextView>(Resource.Id.login_name).Text = this.Resources.GetString(Resource.String.guest_user);
                    }
                    this.FindViewById<TextView>(Resource.Id.privacy_text).Text = this.Resources.GetString(Resource.String.privacy);
                    this.FindViewById<TextView>(Resource.Id.terms_text).Text = this.Resources.GetString(Resource.String.terms);
                    this.FindViewById<Button>(Resource.Id.settings_text).Text = this.Resources.GetString(Resource.String.settings);
                    // Any selected language other than English or Burmese keeps the current fonts.
                    if (FontHelper.selectedLanguage.Equals("English"))
                    {
                        FontHelper.ChangeFontToRegularBold(this, new List<TextView> { this.FindViewById<TextView>(Resource.Id.app_discover), this.FindViewById<TextView>(Resource.Id.login_name), this.FindViewById<TextView>(Resource.Id.privacy_text), this.FindViewById<TextView>(Resource.Id.terms_text) });
                        FontHelper.ChangeButtonFontToRegularBold(this, new List<Button> { this.FindViewById<Button>(Resource.Id.settings_text) });
                    }
                    else if (FontHelper.selectedLanguage.Equals("Burmese"))
                    {
                        FontHelper.ChangeFontToZawgyiBold(this, new List<TextView> { this.FindViewById<TextView>(Resource.Id.app_discover), this.FindViewById<TextView>(Resource.Id.login_name), this.FindViewById<TextView>(Resource.Id.privacy_text), this.FindViewById<TextView>(Resource.Id.terms_text) });
                        FontHelper.ChangeButtonFontToZawgyiRegularBold(this, new List<Button> { this.FindViewById<Button>(Resource.Id.settings_text) });
                    }





                });

            });

        }

        /// <summary>
        /// Opens the profile screen for any user and logs the event only when the user is logged
        /// in. The result comes back through OnActivityResult with request code 1.
        /// </summary>
        private void OpenEditProfilePage(object sender, EventArgs e)
        {
            if (DataManager.IsLoggedIn)
            {
                DataManager.LogEvent("3", null, "0", "0", "0", "3", null);
            }
            this.StartActivityForResult(typeof(Profile), 1);

            drawerLayout.CloseDrawer(drawerWrapper);
        }

        /// <summary>
        /// The static pages all use StaticPageActivity, which is told which page to show through
        /// the StaticType extra. A Canceled result on return sends the user to Home via
        /// OnActivityResult.
        /// </summary>
        private void OpenTutorial(object sender, EventArgs e)
        {

            var staticIntent = new Intent(this, typeof(StaticPageActivity));
            staticIntent.PutExtra("StaticType", "Tutorial");
            StartActivityForResult(staticIntent, 1);
            drawerLayout.CloseDrawer(drawerWrapper);
        }

        private void OpenPrivacy(object sender, EventArgs e)
        {
            var staticIntent = new Intent(this, typeof(StaticPageActivity));
            staticIntent.PutExtra("StaticType", "Privacy");
            StartActivityForResult(staticIntent, 1);
            drawerLayout?.CloseDrawer(drawerWrapper);
        }

        private void OpenTerms(object sender, EventArgs e)
        {
            var staticIntent = new Intent(this, typeof(StaticPageActivity));
            staticIntent.PutExtra("StaticType", "Terms");
            StartActivityForResult(staticIntent, 1);
            drawerLayout.CloseDrawer(drawerWrapper);

        }

        /// <summary>
        /// Dispatches on the label at the clicked position. The alert built first is only shown by
        /// the offline branches of the items that need a login. My Books, My Wishlist and Login
        /// send logged-out users through the same GetMSISDN lookup as OpenMyBooks. Logged-in users
        /// get the matching screen, or for Login a logout confirmation.
        /// </summary>
        private void DrawerItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(this.Assets, "fonts/DINRg.ttf");

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(this.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

            }
            AlertDialog.Builder alert = new AlertDialog.Builder(this);
            alert.SetCancelable(false);

            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.Ok)), (senderAlert, args) =>
            {

            });
            // A label not listed here runs no code, so the drawer stays open.
            switch (menuItemList[e.Position])
            {
                case "Home":
                    // Home opens with no launch target, and promotions are fetched again without
                    // waiting for them.
                    fragmentToLaunch = null;
                    this.ShowFragment(new Home(this, fragmentToLaunch));
                    ShowPromotionDialogue();
                    break;
                case "Books":
                    AnalyticsHelper.HamburgerMenuBookTapped();
                    this.ShowFragment(new ShowAllPromotionalBooks(this));
                    break;
                case "Magazines":
                    AnalyticsHelper.HamburgerMenuMagazineTapped();
                    this.ShowFragment(new ShowAllMagazines(this));
                    break;
                case "Journals":
                    AnalyticsHelper.HamburgerMenuJournalTapped();
                    this.ShowFragment(new ShowAllJournals(this));
                    break;
                case "Newspapers":
                    this.ShowFragment(new ComingSoonFragment("Newspapers", this));
                    break;
                case "My Books":
                    AnalyticsHelper.HamburgerMenuMyBooksTapped();
                    if (!DataManager.IsLoggedIn)
                    {

                        if (!NetworkHelper.IsNetworkAvailable())
                        {
                            alert.SetTitle(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.pls_check_your_internet_connection)));
                            alert.SetMessage(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.check_internet)));
                            alert.Show();
                            return;
                        }

                        LoginResponse MSISDNResponse = new LoginResponse();

                        RunOnUiThread(async () =>
                        {
                            MSISDNResponse = await DataManager.GetMSISDN();
                            if (MSISDNResponse.MSISDN_found == 1)
                            {
                                Intent i = new Intent(this, typeof(UserLogin));
                                i.PutExtra("UserMobile", MSISDNResponse.MSISDN);
                                this.StartActivity(i);
                            }
                            else
                            {
                                this.StartActivity(typeof(Login));
                            }
                        });

                        drawerLayout.CloseDrawer(drawerWrapper);
                    }
                    else
                    {
                        DataManager.LogEvent("5", null, "0", "0", "0", "3", null);
                        this.ShowFragment(new MyBooksSection(this, "false"));
                    }
                    break;
                case "My Wishlist":
                    AnalyticsHelper.HamburgerMenuWishlistTapped();
                    if (!DataManager.IsLoggedIn)
                    {
                        if (!NetworkHelper.IsNetworkAvailable())
                        {
                            alert.SetTitle(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.pls_check_your_internet_connection)));
                            alert.SetMessage(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.check_internet)));
                            alert.Show();
                            return;
                        }
                        LoginResponse MSISDNResponse = new LoginResponse();

                        RunOnUiThread(async () =>
                        {
                            MSISDNResponse = await DataManager.GetMSISDN();
                            if (MSISDNResponse.MSISDN_found == 1)
                            {
                                Intent i = new Intent(this, typeof(UserLogin));
                                i.PutExtra("UserMobile", MSISDNResponse.MSISDN);
                                this.StartActivity(i);
                            }
                            else
                            {
                                this.StartActivity(typeof(Login));
                            }
                        });

                        drawerLayout.CloseDrawer(drawerWrapper);
                    }
                    else
                    {
                        DataManager.LogEvent("6", null, "0", "0", "0", "3", null);
                        this.ShowFragment(new Wishlist(this));
                    }
                    break;
                case "Settings":
                    // Settings is logged without a login check, unlike the profile page opened
                    // from the footer.
                    DataManager.LogEvent("7", null, "0", "0", "0", "3", null);
                    AnalyticsHelper.HamburgerMenuSettingsTapped();

                    this.StartActivityForResult(typeof(Settings), 1);

                    drawerLayout.CloseDrawer(drawerWrapper);
                    break;
                case "About us":
                    AnalyticsHelper.HamburgerMenuAboutusTapped();
                    var staticIntent = new Intent(this, typeof(StaticPageActivity));
                    staticIntent.PutExtra("StaticType", "About");
                    StartActivityForResult(staticIntent, 1);
                    drawerLayout.CloseDrawer(drawerWrapper);
                    break;

                case "Login":
                    AnalyticsHelper.HamburgerMenuLoginTapped();
                    if (!DataManager.IsLoggedIn)
                    {
                        if (!NetworkHelper.IsNetworkAvailable())
                        {
                            alert.SetTitle(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.pls_check_your_internet_connection)));
                            alert.SetMessage(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.check_internet)));
                            alert.Show();
                            return;
                        }

                        LoginResponse MSISDNResponse = new LoginResponse();

                        RunOnUiThread(async () =>
                        {
                            MSISDNResponse = await DataManager.GetMSISDN();
                            if (MSISDNResponse.MSISDN_found == 1)
                            {
                                Intent i = new Intent(this, typeof(UserLogin));
                                i.PutExtra("UserMobile", MSISDNResponse.MSISDN);
                                this.StartActivity(i);
                            }
                            else
                            {
                                this.StartActivity(typeof(Login));
                            }
                        });




                        drawerLayout.CloseDrawer(drawerWrapper);

                    }
                    else
                    {
                        // Logging out needs a connection; offline users get the network dialog
                        // instead.
                        if (!NetworkHelper.IsNetworkAvailable())
                        {
                            ShowNetworkError();
                            return;
                        }
                        DataManager.LogEvent("8", null, "0", "0", "0", "3", null);
                        AlertDialog.Builder builder = new AlertDialog.Builder(this);
                        builder.SetCancelable(false);
                        builder.SetMessage(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.logout_msg)));
                        // Cancel sits on the positive button and OK on the negative button, so the
                        // OK button is the one that runs the logout.
                        builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.cancel)), async (senderAlert, args) =>
                        {

                        });
                        builder.SetNegativeButton(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.Ok)), async (senderAlert, args) =>
                        {
                            // Only the first response entry is read. An error value of 1 is
                            // treated as a completed logout: the name resets to guest and Home is
                            // shown. Any other error value shows the same success text only when
                            // the message contains "Token Not found.", and otherwise shows
                            // nothing.
                            ResponseFormatModel response = (await DataManager.Logout()).Result.FirstOrDefault();
                            if (response.error != 1)
                            {
                                if (response.msg.Contains("Token Not found."))
                                {
                                    AlertDialog.Builder resultAlert = new AlertDialog.Builder(this);
                                    resultAlert.SetCancelable(false);
                                    resultAlert.SetTitle(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.just_a_moment)));
                                    resultAlert.SetMessage(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.logout_success_msg)));
                                    resultAlert.SetPositiveButton(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.Ok)), (s, arg) =>
                                    {
                                        // In this branch only the drawer is refreshed; the header
                                        // name and the screen stay as they were.
                                        drawerAdapter.NotifyDataSetChanged();

                                    });
                                    resultAlert.Show();
                                }
                            }
                            else
                            {
                                AlertDialog.Builder resultAlert = new AlertDialog.Builder(this);
                                resultAlert.SetCancelable(false);
                                resultAlert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.just_a_moment)));
                                resultAlert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.logout_success_msg)));
                                resultAlert.SetPositiveButton(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.Ok)), (s, arg) =>
                                {
                                    drawerAdapter.NotifyDataSetChanged();
                                    var login = FindViewById<TextView>(Resource.Id.login_name);
                                    if (login != null)
                                    {
                                        login.Text = Resources.GetString(Resource.String.guest_user);
                                    }
                                    // ShowFragment skips this switch when a Home is already the
                                    // current type.
                                    ShowFragment(new Home(this, fragmentToLaunch));
                                });
                                resultAlert.Show();
                            }
                        });
                        builder.Show();
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks the network again itself, so calling it while online does nothing. The dialog has
        /// only an OK button and cannot be dismissed with back or an outside tap.
        /// </summary>
        private void ShowNetworkError()
        {
            if (!NetworkHelper.IsNetworkAvailable())
            {
                Typeface tf = null;
                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    tf = Typeface.CreateFromAsset(this.Assets, "fonts/DINRg.ttf");

                }
                else if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    tf = Typeface.CreateFromAsset(this.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

                }
                AlertDialog.Builder alert = new AlertDialog.Builder(this);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.pls_check_your_internet_connection)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.check_internet)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, this.Resources.GetString(Resource.String.Ok)), (senderAlert, args) =>
                {

                });
                RunOnUiThread(() =>
                {
                    alert.Show();
                });
            }
        }

        /// <summary>
        /// Replaces content_frame with the fragment and records the change on the back stack, but
        /// only when the fragment's type differs from currentFragment's. A second Home, or a second
        /// list of the same kind, is ignored even if it was built with other arguments. The bottom
        /// bar is recolored for the new fragment, and the drawer is closed either way.
        /// </summary>
        public void ShowFragment(Fragment fragment)
        {
            if (this.currentFragment.GetType() != fragment.GetType())
            {
                var fragmentTransaction = FragmentManager.BeginTransaction();
                currentFragment = fragment;
                fragmentTransaction.Replace(Resource.Id.content_frame, fragment);
                fragmentTransaction.AddToBackStack(null);
                fragmentTransaction.Commit();
                SetCurrentFragment(currentFragment);

            }
            drawerLayout.CloseDrawer(drawerWrapper);
        }

        /// <summary>
        /// Runs the same transaction as ShowFragment without the type check, so it can swap one
        /// Home for another Home opened on a different section. It does not recolor the bottom bar.
        /// </summary>
        public void ShowHomeFragment(Fragment fragment)
        {
            var fragmentTransaction = FragmentManager.BeginTransaction();
            currentFragment = fragment;
            fragmentTransaction.Replace(Resource.Id.content_frame, fragment);
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.Commit();

            drawerLayout.CloseDrawer(drawerWrapper);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)

        {
            // The drawer toggle handles the home/up button first, which opens or closes the
            // drawer.
            if (drawerToggle.OnOptionsItemSelected(item))

                return true;

            return base.OnOptionsItemSelected(item);

        }

        protected override void OnPostCreate(Bundle savedInstanceState)

        {
            base.OnPostCreate(savedInstanceState);

        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)

        {

            base.OnConfigurationChanged(newConfig);

            // Because the activity is not recreated on these changes, the toggle is told about
            // them here so its indicator stays in step.
            drawerToggle.OnConfigurationChanged(newConfig);

        }

        /// <summary>
        /// Same type check, back-stack entry, recolor and drawer close as ShowFragment, except that
        /// currentFragment is set before the transaction is built. The category and genre promotion
        /// links use this method.
        /// </summary>
        public void ReplaceFragment(Fragment fragment)
        {
            if (this.currentFragment.GetType() != fragment.GetType())
            {
                this.currentFragment = fragment;
                var fragmentTransaction = FragmentManager.BeginTransaction();
                fragmentTransaction.Replace(Resource.Id.content_frame, fragment);
                fragmentTransaction.AddToBackStack(null);
                fragmentTransaction.Commit();
                SetCurrentFragment(currentFragment);
            }
            drawerLayout.CloseDrawer(drawerWrapper);
        }

        /// <summary>
        /// Routes on the result code alone, whatever the request code. Canceled returns to Home,
        /// which also fetches promotions; FirstUser opens My Books; Ok leaves the screen as it is.
        /// Every StartActivityForResult call in this class uses request code 1.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            switch (resultCode)
            {
                case Result.Ok:
                    break;
                case Result.Canceled:
                    OpenHomePage(null, null);
                    break;
                case Result.FirstUser:
                    OpenMyBooks(null, null);
                    break;
            }
        }


        public override void OnBackPressed()
        {
            // Back is passed on only for a logged-in user whose current fragment's type name does
            // not contain "Home"; otherwise the press is consumed and nothing happens.
            // currentFragment is not updated when the back stack pops, so the check reads the last
            // fragment this activity switched to.
            if (DataManager.IsLoggedIn && !currentFragment.GetType().ToString().Contains("Home"))
            {
                base.OnBackPressed();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

        }

    }
}
