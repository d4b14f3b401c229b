/*
 * A fragment that offers one book subscription package, lets the reader choose a daily or monthly
 * plan, and takes the purchase through a confirmation dialog and an OTP payment check. Each
 * OnResume shows a progress dialog that a one-second timer closes, sets language-specific texts
 * and fonts, fills the screen from the package data, and wires the click handlers. Buying runs
 * from SubscribePackage (network and login checks) to SubscribePack (confirm dialog and OTP
 * request), then to the OTP dialog's verify and resend handlers. Those handlers share the transId,
 * viewInflated, otpDialog and currentBuyButton fields. Every exit path from the dialogs is meant
 * to enable the buy button again.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.Droid.SupportingClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;

namespace CALLENEX.Droid.Fragments
{
    /// <summary>
    /// Screen for one package whose id and prices come from StaticProperties.BookPackId,
    /// BookPackPrice and BookPackDailyPrice. The UI text and fonts follow
    /// FontHelper.selectedLanguage, which is checked for "English" and "Burmese". Any other value
    /// leaves the layout defaults in place.
    /// </summary>
    public class BookPackage : Fragment
    {
        #region Variables

        // Class Variables:
        private Context context;
        /// <summary>
        /// Package data from DataManager.GetBookpackData, set in LoadData. LoadUI and the analytics
        /// calls read its first pack_desc entry.
        /// </summary>
        private Bookpack package;
        /// <summary>
        /// The button that started the current purchase. It is disabled while a purchase is in
        /// progress, and the dialog handlers enable it again when the reader cancels, fails or
        /// finishes.
        /// </summary>
        private Button currentBuyButton;
        /// <summary>
        /// The OTP entry layout that is inflated for the current OTP dialog.
        /// HandleDialogPositiveButtonClick reads the code from it, so it must be set before that
        /// handler can run.
        /// </summary>
        private View viewInflated;
        /// <summary>
        /// The OTP dialog currently on screen. It is closed only from the success alert in
        /// HandleDialogPositiveButtonClick.
        /// </summary>
        private Android.Support.V7.App.AlertDialog otpDialog;
        /// <summary>
        /// The transaction id returned by the OTP send request. Both verify and resend need it to
        /// refer to the same payment.
        /// </summary>
        private string transId;
        /// <summary>
        /// Loading dialog that each OnResume creates again. The timer handler closes it.
        /// </summary>
        public ProgressDialog progressDialog;
        #endregion

        #region Constructors
        /// <summary>
        /// Parameterless constructor that Android uses when it recreates the fragment. In that case
        /// context stays null until OnCreate fills it in.
        /// </summary>
        public BookPackage()
        {
        }

        /// <summary>
        /// Lets the creator supply the context directly. OnCreate falls back to the host Activity
        /// only if none was given.
        /// </summary>
        public BookPackage(Context context)
        {
            this.context = context;
        }
        #endregion

        #region Activity Lifecycle
        /// <summary>
        /// Makes sure context is set before any later lifecycle method uses it for assets, dialogs
        /// or intents.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A fragment restored by the system comes through the empty constructor, so the host
            // Activity becomes the context.
            if (context == null)
            {
                context = Activity;
            }
        }

        /// <summary>
        /// This method will be called when first time layout loads.
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param> 
        /// <param name="savedInstanceState"></param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Return the fragment view/layout
            return inflater.Inflate(Resource.Layout.bookpackage_view, container, false);
        }

        /// <summary>
        /// This method will be called when the it's come back from the other Activity.
        /// </summary>
        /// 
        public override void OnResume()
        {
            // Modal loading dialog that the reader cannot cancel. It stays up until the timer
            // below closes it.
            progressDialog = new ProgressDialog(Activity, Resource.Style.MyAlertDialogTheme);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            // The timer's Elapsed event runs about 1000 ms after the timer is enabled.
            // OnProgressEvent then closes the loading dialog, whether or not the data has finished
            // loading.
            System.Timers.Timer aTimer = new System.Timers.Timer();
            aTimer.Elapsed += OnProgressEvent;
            aTimer.Interval = 1000;
            aTimer.Enabled = true;

            // Gets the data from DataManager and loads to UI
            Initialization();
            // LoadData is not awaited. It runs synchronously until its first pending await, and
            // then SetupEvents continues while the data loads.
            LoadData();
            SetupEvents();
            base.OnResume();
        }

        /// <summary>
        /// Runs on a thread-pool thread each time the timer fires. The IsShowing check means only
        /// the first run closes the dialog, and later runs find it already hidden.
        /// </summary>
        private void OnProgressEvent(object sender, ElapsedEventArgs e)
        {
           if (progressDialog.IsShowing)
            {
                progressDialog.Dismiss();
                progressDialog.Dispose();
            }
        }

        #endregion

        #region Class Helpers
        /// <summary>
        /// This method will change the title of ActionBar.
        /// </summary>
        private void Initialization()
        {
            // Clears the default Activity title, because the custom action bar TextView found
            // below shows the screen title instead.
            Activity.Title = string.Empty;
            var titleBarTitle = Activity.Resources.GetString(Resource.String.book_package_title);

            // This custom title view belongs to the host Activity's layout, not to this fragment's
            // view.
            var actionBarTitle = Activity.FindViewById<TextView>(Resource.Id.actionbar_title);

            // These three labels and the buy button get a bold font in the chosen language. Their
            // texts are set in the branch below.
            List<TextView> typefaceTextViews = new List<TextView>() { View.FindViewById<TextView>(Resource.Id.book_pack_desc), View.FindViewById<TextView>(Resource.Id.book_pack_daily), View.FindViewById<TextView>(Resource.Id.book_pack_monthly)  };

            List<Button> typeFaceButotns = new List<Button> { View.FindViewById<Button>(Resource.Id.buy_book_package_btn) };

            // Only the two languages checked here change the texts. For any other value the layout
            // texts and fonts stay unchanged.
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                View.FindViewById<TextView>(Resource.Id.book_pack_desc).Text = "လုံးဖတ်ရှုနိုင်ပါသည်။";
                View.FindViewById<TextView>(Resource.Id.book_pack_daily).Text = "နေ့စဉ်";
                View.FindViewById<TextView>(Resource.Id.book_pack_monthly).Text = "လစဉ်";
                View.FindViewById<Button>(Resource.Id.buy_book_package_btn).Text = "ဝန်ဆောင်မှုရယူသည်။";
                actionBarTitle.Text = "စာအုပ်ဝန်ဆောင်မှု";


                // The Burmese branch uses the Zawgyi bold helpers, and the English branch uses the
                // plain bold helpers. The action bar title gets a regular typeface from a bundled
                // font file.
                FontHelper.ChangeFontToZawgyiBold(Activity, typefaceTextViews);
                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, typeFaceButotns);

                // Loads the typeface from the app's assets every time this runs. The English
                // branch loads its own font file in the same way.
                Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                actionBarTitle.Typeface = tf;
            }
            else if (FontHelper.selectedLanguage.Equals("English"))
            {
                View.FindViewById<TextView>(Resource.Id.book_pack_desc).Text = "All you can read";
                View.FindViewById<TextView>(Resource.Id.book_pack_daily).Text = "Daily Plan";
                View.FindViewById<TextView>(Resource.Id.book_pack_monthly).Text = "Monthly Plan";
                View.FindViewById<Button>(Resource.Id.buy_book_package_btn).Text = "Subscribe";
                actionBarTitle.Text = "Book Package";

                FontHelper.ChangeFontToBold(Activity, typefaceTextViews);
                FontHelper.ChangeButtonFontToRegularBold(Activity, typeFaceButotns);

                Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                actionBarTitle.Typeface = tf;
            }
            // Runs after the texts are set, so a wider set of labels, including the price views
            // filled later in LoadUI, gets the same language font.
            AddNecessoryFonts();
        }
        /// <summary>
        /// Applies the bold font of the current language to the price, description and plan labels,
        /// and applies the regular-bold font to the buy buttons. The lookups use View?. so a
        /// missing view only puts a null into the list rather than failing here. What the font
        /// helpers do with a null entry is decided inside FontHelper.
        /// </summary>
        private void AddNecessoryFonts()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> typefaceTextVies = new List<TextView> { View?.FindViewById<TextView>(Resource.Id.fullPackPriceMonthly),
                View?.FindViewById<TextView>(Resource.Id.dailyPackPriceDaily), View?.FindViewById<TextView>(Resource.Id.dailyPackPriceMonthly),
                View?.FindViewById<TextView>(Resource.Id.book_pack_promotion_desc), View?.FindViewById<TextView>(Resource.Id.fullPackPriceDaily),
                View?.FindViewById<TextView>(Resource.Id.Description), View?.FindViewById<TextView>(Resource.Id.book_pack_daily), View?.FindViewById<TextView>(Resource.Id.book_pack_monthly),
                View?.FindViewById<TextView>(Resource.Id.book_pack_desc)};
                FontHelper.ChangeFontToBold(Activity, typefaceTextVies);

                List<Button> typefaceButtons = new List<Button> { View?.FindViewById<Button>(Resource.Id.buy_book_package_btn),
                 View?.FindViewById<Button>(Resource.Id.buy_daily_package_yearly), View?.FindViewById<Button>(Resource.Id.buy_book_package_btn), View?.FindViewById<Button>(Resource.Id.buy_daily_package_montly)};

                FontHelper.ChangeButtonFontToRegularBold(Activity, typefaceButtons);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> burmeseTypefaceTextVies = new List<TextView> { View?.FindViewById<TextView>(Resource.Id.fullPackPriceMonthly),
                View?.FindViewById<TextView>(Resource.Id.dailyPackPriceDaily), View?.FindViewById<TextView>(Resource.Id.dailyPackPriceMonthly),
                View?.FindViewById<TextView>(Resource.Id.book_pack_promotion_desc), View?.FindViewById<TextView>(Resource.Id.fullPackPriceDaily),
                View?.FindViewById<TextView>(Resource.Id.Description), View?.FindViewById<TextView>(Resource.Id.book_pack_daily), View?.FindViewById<TextView>(Resource.Id.book_pack_monthly),
                View?.FindViewById<TextView>(Resource.Id.book_pack_desc)};

                FontHelper.ChangeFontToZawgyiBold(Activity, burmeseTypefaceTextVies);

                List<Button> burmeseTypefaceButtons = new List<Button> {
                    View?.FindViewById<Button>(Resource.Id.buy_book_package_btn),
                 View?.FindViewById<Button>(Resource.Id.buy_daily_package_yearly), View?.FindViewById<Button>(Resource.Id.buy_book_package_btn), View?.FindViewById<Button>(Resource.Id.buy_daily_package_montly)};

                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, burmeseTypefaceButtons);
            }
        }
        /// <summary>
        /// Called on every OnResume. Removing each handler before adding it keeps exactly one
        /// handler per control, so a tap never runs twice after several resumes.
        /// </summary>
        private void SetupEvents()
        {
            View.FindViewById<RelativeLayout>(Resource.Id.book_daily_package_layout).Click -= ChangeSelectionToDaily;
            View.FindViewById<RelativeLayout>(Resource.Id.book_daily_package_layout).Click += ChangeSelectionToDaily;

            View.FindViewById<RelativeLayout>(Resource.Id.book_monthly_package_layout).Click -= ChangeSelectionToMonthly;
            View.FindViewById<RelativeLayout>(Resource.Id.book_monthly_package_layout).Click += ChangeSelectionToMonthly;

            View.FindViewById<Button>(Resource.Id.buy_book_package_btn).Click -= SubscribePackage;
            View.FindViewById<Button>(Resource.Id.buy_book_package_btn).Click += SubscribePackage;
        }

        /// <summary>
        /// Sets the buy button and plan selection from the login state and whether the pack is
        /// already among the reader's books. It then loads the package data and fills the UI, or
        /// shows the empty-state layout if no data comes back.
        /// </summary>
        private async Task LoadData()
        {
            if (DataManager.IsLoggedIn)
            {
                // A logged-in reader who does not own the pack sees the buy button. An owner gets
                // the plan they subscribed to selected.
                if (!await DataManager.IsProductPresentInMyBooks(StaticProperties.BookPackId))
                {
                    View.FindViewById<Button>(Resource.Id.buy_book_package_btn).Visibility = ViewStates.Visible;
                }
                else
                {
                    var subscribedPack = await DataManager.GetItemFromMyBooks(StaticProperties.BookPackId);
                    // A sub_frequency of 2 selects the daily plan. Every other value, including 0
                    // or an unknown value, selects the monthly plan.
                    if (subscribedPack.sub_frequency == 2)
                    {
                        // Passing nulls as sender and args is allowed, because the selection
                        // handlers ignore both.
                        ChangeSelectionToDaily(null, null);
                    }
                    else
                    {
                        ChangeSelectionToMonthly(null, null);
                    }
                }
            }
            else
            {
                // A reader who is not logged in always sees the buy button. Tapping it sends them
                // to login in SubscribePackage.
                View.FindViewById<Button>(Resource.Id.buy_book_package_btn).Visibility = ViewStates.Visible;
            }

            Bookpack packageData = await DataManager.GetBookpackData();
            package = packageData;

            // A null package hides the package content and the promotion list and shows the
            // no-content layout. LoadUI runs only when there is data.
            if (package != null)
            {
                LoadUI();
            }
            else
            {
                View.FindViewById<LinearLayout>(Resource.Id.packageContent).Visibility = ViewStates.Gone;
                View.FindViewById<ListView>(Resource.Id.contentList).Visibility = ViewStates.Gone;
                View.FindViewById<LinearLayout>(Resource.Id.noContentLayout).Visibility = ViewStates.Visible;
            }
        }
        #endregion

        #region View Methods
        /// <summary>
        /// Fills the price, title and count labels and the cover image from the first pack_desc
        /// entry. It then binds the promotion rows to the list, sizing the list to show every row.
        /// </summary>
        private void LoadUI()
        {
            // The null-conditional chain gives null if the package or its JSON is missing.
            // Indexing [0] still needs pack_desc to contain at least one entry.
            PackDetails packDetails = package?.package_data_json?.pack_desc[0]?.Pack_details;
            var packPromotionList = package?.package_data_json?.pack_rows;
            // A daily price that is empty or exactly "0" means there is no daily plan. The daily
            // row is hidden and monthly is selected and styled. For example, "0" hides the row,
            // while "0.0" does not.
            if (string.IsNullOrEmpty(packDetails.price_daily) || packDetails.price_daily == "0")
            {
                View.FindViewById<RadioButton>(Resource.Id.book_monthly_radio_btn).Checked = true;
                View.FindViewById<RelativeLayout>(Resource.Id.book_daily_package_layout).Visibility = ViewStates.Gone;
                ChangeSelectionToMonthlyWithStyle();
            }

            View.FindViewById<TextView>(Resource.Id.book_pack_desc).Text = context.Resources.GetString(Resource.String.package_description);
            View.FindViewById<TextView>(Resource.Id.fullPackPriceMonthly).Text = FontHelper.GetLocaleString(packDetails.package_title);
            // Builds the count label, for example packCount 120 gives "( 120 " followed by the
            // localized published-magazines string and " )".
            View.FindViewById<TextView>(Resource.Id.dailyPackPriceDaily).Text = "( " + packDetails.packCount + " " + Activity.Resources.GetString(Resource.String.publishedmagazines) + " )";
            // Daily price label, for example price_daily "100" gives "100 KS/ " followed by the
            // localized day word.
            View.FindViewById<TextView>(Resource.Id.dailyPackPriceMonthly).Text = packDetails.price_daily + " KS/ " + Activity.Resources.GetString(Resource.String.day);
            // Full-package label made of amount, period and the year word. For example, amount
            // "3000" and period "1" give "3000 KS/ 1 " followed by the localized year word.
            View.FindViewById<TextView>(Resource.Id.fullPackPriceDaily).Text = packDetails.package_amount + " KS/ " + packDetails.package_period + " " + Activity.Resources.GetString(Resource.String.year);
            // Set the package cover image
            ImageHelper.SetImage(View.FindViewById<ImageView>(Resource.Id.packageImage), packDetails.pack_cover, "bookPackCover", Activity, "");

            // Set the promotion content list
            ListView packagePromotionList = View.FindViewById<ListView>(Resource.Id.contentList);

            // The dimension values are pixel sizes. The cast to int drops any fraction.
            int packagePromotionImageHeight = (int)Resources.GetDimension(Resource.Dimension.BookPackagePromotionImageHeightAndWidth);
            int packagePromotionNameHeight = (int)Resources.GetDimension(Resource.Dimension.BookPackagePromotionTextViewHeight);
            // Fixed height for each row: image, name and two dividers. For example, image 120 px,
            // name 40 px and divider 2 px give 164 px per row.
            int listItemHeight = packagePromotionImageHeight + packagePromotionNameHeight + (2 * packagePromotionList.DividerHeight);

            // Changes the list's existing LayoutParams object in place, then sets it back so the
            // new height takes effect.
            ViewGroup.LayoutParams newParameters = packagePromotionList.LayoutParameters;
            // Set the adapter to packageList (ListView) and set appropriate height to the layout.
            Activity.RunOnUiThread(() =>
            {
                // Keeps only the promotion rows that have at least one item or group item. A row
                // whose lists are null or empty is dropped.
                packagePromotionList.Adapter = new BookPackagePromotionAdapter(Activity, packPromotionList.Where(p => p.items?.Count > 0 || p.group_items?.Count > 0).ToList());
                // The list is made tall enough for all rows, so it shows every row without
                // scrolling inside itself. For example, 3 rows of 164 px give 492 px.
                newParameters.Height = listItemHeight * (packagePromotionList.Adapter.Count);
                packagePromotionList.LayoutParameters = newParameters;
                packagePromotionList.RequestLayout();
            });
        }

         /// <summary>
         /// Click handler for the monthly row, also called directly with null arguments. It checks
         /// the monthly radio button, unchecks daily, then applies the monthly highlight.
         /// </summary>
         void ChangeSelectionToMonthly(object sender, EventArgs e)
        {
            View.FindViewById<RadioButton>(Resource.Id.book_monthly_radio_btn).Checked = true;
            View.FindViewById<RadioButton>(Resource.Id.book_daily_radio_btn).Checked = false;
            ChangeSelectionToMonthlyWithStyle();

        }

        /// <summary>
        /// Highlights the monthly plan with a bold font and the active colour, and dims the daily
        /// plan with a regular font and the aluminium colour. The font change depends on the
        /// language, while the colours are set in every case.
        /// </summary>
        private void ChangeSelectionToMonthlyWithStyle()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> englishMonthlyPlan = new List<TextView> { View.FindViewById<TextView>(Resource.Id.book_pack_monthly), View.FindViewById<TextView>(Resource.Id.fullPackPriceDaily ) };
                FontHelper.ChangeFontToBold(Activity, englishMonthlyPlan);

                List<TextView> englishDailyPlan = new List<TextView> { View.FindViewById<TextView>(Resource.Id.book_pack_daily), View.FindViewById<TextView>(Resource.Id.dailyPackPriceMonthly ) };
                FontHelper.ChangeFontToRegular(Activity, englishDailyPlan);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> burmeseMonthlyPlan = new List<TextView> { View.FindViewById<TextView>(Resource.Id.book_pack_monthly), View.FindViewById<TextView>(Resource.Id.fullPackPriceDaily ) };
                FontHelper.ChangeFontToZawgyiBold(Activity, burmeseMonthlyPlan);

                List<TextView> burmeseDailyPlan = new List<TextView> { View.FindViewById<TextView>(Resource.Id.book_pack_daily), View.FindViewById<TextView>(Resource.Id.dailyPackPriceMonthly ) };
                FontHelper.ChangeFontToZawgyiRegular(Activity, burmeseDailyPlan);
            }
            View.FindViewById<TextView>(Resource.Id.book_pack_monthly).SetTextColor(Resources.GetColor(Resource.Color.color_active_bluish));

            View.FindViewById<TextView>(Resource.Id.fullPackPriceDaily).SetTextColor(Resources.GetColor(Resource.Color.color_active_bluish));

            View.FindViewById<TextView>(Resource.Id.book_pack_daily).SetTextColor(Resources.GetColor(Resource.Color.color_aluminium));

            View.FindViewById<TextView>(Resource.Id.dailyPackPriceMonthly).SetTextColor(Resources.GetColor(Resource.Color.color_aluminium));
        }

         /// <summary>
         /// Click handler for the daily row, the mirror of ChangeSelectionToMonthly. Because both
         /// radio buttons are set by hand, exactly one of them ends up checked.
         /// </summary>
         void ChangeSelectionToDaily(object sender, EventArgs e)
        {
            View.FindViewById<RadioButton>(Resource.Id.book_monthly_radio_btn).Checked = false;
            View.FindViewById<RadioButton>(Resource.Id.book_daily_radio_btn).Checked = true;
            ChangeSelectionToDailyWithStyle();


        }

        /// <summary>
        /// Mirror of ChangeSelectionToMonthlyWithStyle: the daily labels become bold and active,
        /// and the monthly labels become regular and aluminium.
        /// </summary>
        private void ChangeSelectionToDailyWithStyle()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> englishDailyPlan = new List<TextView> { View.FindViewById<TextView>(Resource.Id.book_pack_daily), View.FindViewById<TextView>(Resource.Id.dailyPackPriceMonthly ) };
                FontHelper.ChangeFontToBold(Activity, englishDailyPlan);

                List<TextView> englishMonthlyPlan = new List<TextView> { View.FindViewById<TextView>(Resource.Id.book_pack_monthly), View.FindViewById<TextView>(Resource.Id.fullPackPriceDaily) };
                FontHelper.ChangeFontToRegular(Activity, englishMonthlyPlan);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> burmeseDailyPlan = new List<TextView> { View.FindViewById<TextView>(Resource.Id.book_pack_daily), View.FindViewById<TextView>(Resource.Id.dailyPackPriceMonthly ) };
                FontHelper.ChangeFontToZawgyiBold(Activity, burmeseDailyPlan);

                List<TextView> burmeseMonthlyPlan = new List<TextView> { View.FindViewById<TextView>(Resource.Id.book_pack_monthly), View.FindViewById<TextView>(Resource.Id.fullPackPriceDaily) };
                FontHelper.ChangeFontToZawgyiRegular(Activity, burmeseMonthlyPlan);
            }

            View.FindViewById<TextView>(Resource.Id.book_pack_daily).SetTextColor(Resources.GetColor(Resource.Color.color_active_bluish));

            View.FindViewById<TextView>(Resource.Id.dailyPackPriceMonthly).SetTextColor(Resources.GetColor(Resource.Color.color_active_bluish));

            View.FindViewById<TextView>(Resource.Id.book_pack_monthly).SetTextColor(Resources.GetColor(Resource.Color.color_aluminium));

            View.FindViewById<TextView>(Resource.Id.fullPackPriceDaily).SetTextColor(Resources.GetColor(Resource.Color.color_aluminium));

        }

        /// <summary>
        /// Starts a purchase from the buy button. Offline, it shows an alert. A reader who is not
        /// logged in goes to a login screen. Otherwise it logs the chosen plan to analytics,
        /// refreshes the reader's books and moves on to SubscribePack.
        /// </summary>
        private async void SubscribePackage(object sender, EventArgs e)
        {
            
            Button buyButton = sender as Button;
            // Disabled at once so repeated taps cannot start parallel purchases. Each later exit
            // path enables it again.
            buyButton.Enabled = false;
            currentBuyButton = buyButton;

            // Stays null when the language is neither English nor Burmese. It is then passed to
            // FontHelper.TypefaceMethod as null.
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            Android.App.AlertDialog.Builder otpConfirmAlert = new Android.App.AlertDialog.Builder(context);
            otpConfirmAlert.SetCancelable(false);
            // The OK button has an empty handler, so pressing it only closes the alert.
            otpConfirmAlert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
            {
            });
            // With no network, the no-internet alert is shown and the method returns without
            // enabling the buy button again.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                otpConfirmAlert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.no_internet_connection)));
                otpConfirmAlert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.no_internet_message)));
                otpConfirmAlert.Show();
                return;
            }

            // A reader who is not logged in is sent to a login screen and the subscription stops
            // here. The buy button is enabled again for the return from sign-in.
            if (!DataManager.IsLoggedIn)
            {
                buyButton.Enabled = true;
                #region Checking MSISDN
                var msisdnModel = await DataManager.GetMSISDN();

                // An MSISDN_found value of 1 means a mobile number was found, and it is passed to
                // the UserLogin screen under the "UserMobile" extra. Any other value opens the
                // regular Login screen.
                if (msisdnModel.MSISDN_found == 1)
                {
                    // Open User Login
                    var intent = new Intent(context, typeof(UserLogin));
                    intent.PutExtra("UserMobile", msisdnModel.MSISDN);
                    StartActivity(intent);
                }
                else
                {
                    // Open Normal Login
                    context.StartActivity(typeof(Login));
                }

                return;
                #endregion
            }

            // Analytics records the plan from whichever radio button is checked. If neither is
            // checked, nothing is logged, but the purchase still continues.
            if (View.FindViewById<RadioButton>(Resource.Id.book_daily_radio_btn).Checked)
            {
                AnalyticsHelper.Subscribe(package?.package_data_json?.pack_desc[0]?.Pack_details?.package_title, "BookPack", "Daily");
            }
            else if (View.FindViewById<RadioButton>(Resource.Id.book_monthly_radio_btn).Checked)
            {
                AnalyticsHelper.Subscribe(package?.package_data_json?.pack_desc[0]?.Pack_details?.package_title, "BookPack", "Monthly");
            }

            // The reader's books are fetched before SubscribePack, so its ownership check sees
            // up-to-date data.
            await DataManager.GetMyBooks();
            SubscribePack();
        }

        /// <summary>
        /// Shows either an already-subscribed alert or the confirm dialog with the terms page.
        /// Confirming sends the OTP request for the selected plan and, on success, opens the OTP
        /// entry dialog.
        /// </summary>
        private async void SubscribePack()
        {
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(Activity.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(Activity.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            Android.App.AlertDialog.Builder alertLayout = new Android.App.AlertDialog.Builder(context);
            alertLayout.SetCancelable(false);

            // A pack that is already owned gives only an alert. Its OK button enables the buy
            // button again and sets LoadFromAPI so later screens reload from the server.
            if (await DataManager.IsProductPresentInMyBooks(StaticProperties.BookPackId))
            {
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.already_subscribed_book_package)));
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                {
                    currentBuyButton.Enabled = true;
                    StaticProperties.LoadFromAPI = true;
                });
                alertLayout.Show();
            }
            else
            {
                // The dialog is built on the UI thread, because this async method may continue on
                // another thread after the await above.
                Activity.RunOnUiThread(() =>
                {
                    // Inflate the layout xml for confirm dialog
                    var alrtLayout = LayoutInflater.From(Activity).Inflate(Resource.Layout.magazine_detail_subscription_confirm_view, null);

                    // Set view for subscription dialog
                    alertLayout.SetView(alrtLayout);

                    // Init view for confirm dialog
                    WebView customTermsAndConditionsWebView = alrtLayout.FindViewById<WebView>(Resource.Id.web_terms_and_conditions);
                    // The lookups use alrtLayout?., so a missing heading view only puts a null
                    // into the font list.
                    var typefaceTextViewInSubscriptionView = new List<TextView> { alrtLayout?.FindViewById<TextView>(Resource.Id.heading_data), alrtLayout?.FindViewById<TextView>(Resource.Id.terms_heading) };

                    string cancel = "";
                    string ok = "";

                    // Uses == here instead of Equals, with the same result for strings. For other
                    // languages the button labels stay empty and no terms page is loaded.
                    if (FontHelper.selectedLanguage == "English")
                    {
                        cancel = "Cancel";
                        ok = "Ok";
                        alrtLayout.FindViewById<TextView>(Resource.Id.heading_data).Text = "Are you sure you want to subscribe this package?";
                        alrtLayout.FindViewById<TextView>(Resource.Id.terms_heading).Text = "Terms and Conditions";

                        FontHelper.ChangeFontToBold(Activity, typefaceTextViewInSubscriptionView);
                        customTermsAndConditionsWebView.LoadUrl("file:///android_asset/SubscriptionTermsEn.html");
                    }
                    else if (FontHelper.selectedLanguage == "Burmese")
                    {
                        cancel = "ပယ်ဖျက်သည်။";
                        ok = "အိုကေ။";
                        alrtLayout.FindViewById<TextView>(Resource.Id.heading_data).Text = "ဤဝန်ဆောင်မှုကိုယူမှာသေချာပါသလား။";
                        alrtLayout.FindViewById<TextView>(Resource.Id.terms_heading).Text = "လိုက်နာရန် စည်းမျဉ်းများနှင့် အခြေအနေများ";

                        FontHelper.ChangeFontToZawgyiBold(Activity, typefaceTextViewInSubscriptionView);
                        customTermsAndConditionsWebView.LoadUrl("file:///android_asset/SubscriptionTermsMy.html");
                    }

                    // Cancelling the confirm dialog only enables the buy button again. No request
                    // is sent.
                    alertLayout.SetNegativeButton(FontHelper.TypefaceMethod(tf, cancel), (senderAlert, args) =>
                    {
                        currentBuyButton.Enabled = true;
                    });

                    // Confirming builds a form-encoded body and asks the server to send an OTP for
                    // the payment. The server's reply decides whether the OTP dialog opens.
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, ok), async (senderAlert, args) =>
                    {
                        #region Send First OTPMessage

                        // The language code is "en" or "my". For any other language it stays
                        // empty, so the body carries "lang_product=" with no value.
                        string lang = "";
                        if (FontHelper.selectedLanguage.Equals("English"))
                        {
                            lang = "en";
                        }
                        else if (FontHelper.selectedLanguage.Equals("Burmese"))
                        {
                            lang = "my";
                        }


                        var amount = StaticProperties.BookPackPrice;
                        var dailyAmount = StaticProperties.BookPackDailyPrice;
                        string otpBody = "";
                        // When the daily radio button is not checked, the monthly price and
                        // frequency m are used. Otherwise the daily price and frequency d are
                        // used. For example, daily gives a body that ends in "&frequency=d".
                        if (!View.FindViewById<RadioButton>(Resource.Id.book_daily_radio_btn).Checked)
                        {
                            otpBody = "lang_product=" + lang;
                            otpBody += "&product_id=" + StaticProperties.BookPackId;
                            otpBody += "&price=" + StaticProperties.BookPackPrice;
                            otpBody += "&mobile_number=" + DataManager.MobileNumber;
                            // The two bodies differ only in price and frequency. The purchase
                            // type, subscription type and empty thumbnail are the same for both.
                            otpBody += "&purchase_type=" + 3;
                            otpBody += "&subscription_type=magazine";
                            otpBody += "&product_thumbnail=";
                            otpBody += "&frequency=m";

                        }
                        else
                        {
                            otpBody = "lang_product=" + lang;
                            otpBody += "&product_id=" + StaticProperties.BookPackId;
                            otpBody += "&price=" + StaticProperties.BookPackDailyPrice;
                            otpBody += "&mobile_number=" + DataManager.MobileNumber;
                            otpBody += "&purchase_type=" + 3;
                            otpBody += "&subscription_type=magazine";
                            otpBody += "&product_thumbnail=";
                            otpBody += "&frequency=d";
                        }

                        PaymentResponseModel paymentResponseModel = await DataManager.SendOTPForPayment(otpBody);
                         // A null reply shows an error alert and returns. That alert's OK button
                         // does not enable the buy button again.
                         if (paymentResponseModel == null)
                        {
                              Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(context);
                            builder.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.confirm_error_message)) + "!!!");
                            builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                            {
                            });
                            builder.Show(); return;
                        }
                        else
                        {
                            Android.App.AlertDialog.Builder alertDialogBuilder = new Android.App.AlertDialog.Builder(Activity);
                            alertDialogBuilder.SetCancelable(false);
                            alertDialogBuilder.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), async (s, o) =>
                            {
                            });

                            // An error_code of 0 means the OTP was sent. Any other code shows the
                            // server's errorDesc in an error alert and enables the buy button
                            // again.
                            if (paymentResponseModel.error_code == 0)
                            {
                                viewInflated = LayoutInflater.From(context).Inflate(Resource.Layout.dialog_otp_confirmation, null);
                                // The builder is disposed after Create, which is fine because the
                                // created dialog no longer needs it.
                                using (var otpDialogBuilder = new Android.Support.V7.App.AlertDialog.Builder(context))
                                {
                                    // The OK and Resend buttons get null handlers here and real
                                    // Click handlers after Show. A click then runs only those
                                    // handlers and does not close the dialog, so the reader can
                                    // retry or resend. Cancel keeps the default behaviour and
                                    // closes the dialog.
                                    otpDialog = otpDialogBuilder
                                        .SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.enter_otp)))
                                        .SetView(viewInflated)
                                        .SetCancelable(false)
                                        .SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (System.EventHandler<DialogClickEventArgs>)null)
                                        .SetNeutralButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.resend_otp)), (System.EventHandler<DialogClickEventArgs>)null)
                                        .SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), (object msender, DialogClickEventArgs o) =>
                                        {
                                            currentBuyButton.Enabled = true;
                                        })
                                        .Create();
                                }

                                // The dialog must be shown before GetButton, because AlertDialog
                                // creates its buttons only when it is shown.
                                otpDialog.Show();
                                var positiveButton = otpDialog.GetButton((int)DialogButtonType.Positive);
                                var resendButton = otpDialog.GetButton((int)DialogButtonType.Neutral);

                                // Saved before the handlers are attached, so verify and resend use
                                // the transaction from this OTP request.
                                transId = paymentResponseModel.transId;
                                // The -= before += keeps one handler per button, in the same way
                                // as SetupEvents.
                                positiveButton.Click -= HandleDialogPositiveButtonClick;
                                positiveButton.Click += HandleDialogPositiveButtonClick;
                                resendButton.Click -= HandleDialogResendButtonClick;
                                resendButton.Click += HandleDialogResendButtonClick;
                            }
                            else
                            {
                                alertDialogBuilder.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_message)));
                                alertDialogBuilder.SetMessage(FontHelper.TypefaceMethod(tf, paymentResponseModel.errorDesc));
                                currentBuyButton.Enabled = true;
                                alertDialogBuilder.Show();
                            }
                        }
                        #endregion
                    });
                    alertLayout.Show();
                });
            }
        }

        /// <summary>
        /// Sends the OTP the reader typed, together with transId. On success it logs the purchase
        /// to both analytics helpers and shows a success alert that opens the My Books section. On
        /// failure it shows the error, and the OTP dialog stays open.
        /// </summary>
        private async void HandleDialogPositiveButtonClick(object sender, EventArgs e)
        {
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            // Reads the field from viewInflated, the layout of the OTP dialog shown last.
            EditText et_Otp = (EditText)viewInflated.FindViewById(Resource.Id.et_OTP);

            // An empty code returns without a request or a message, and the OTP dialog stays open.
            if (string.IsNullOrEmpty(et_Otp.Text))
            {
                return;
            }

            // Success needs a non-null reply with an error_code of 0. The ?. in the condition is
            // not needed after the null check, but it does no harm.
            PaymentResponseModel paymentResponseModel = await DataManager.VerifyOTPForPayment(transId, et_Otp.Text);
            if (paymentResponseModel != null && paymentResponseModel?.error_code == 0)
            {

                // Logs the price of the plan whose radio button is checked: the daily price for
                // daily, the package price for monthly.
                if (View.FindViewById<RadioButton>(Resource.Id.book_daily_radio_btn).Checked)
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(StaticProperties.BookPackId, "Magazine", StaticProperties.BookPackDailyPrice, "Daily");
                    FacebookAnalytics.LogSubscriptionEvent(StaticProperties.BookPackId, "Magazine", StaticProperties.BookPackDailyPrice, "Daily");
                }
                else if (View.FindViewById<RadioButton>(Resource.Id.book_monthly_radio_btn).Checked)
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(StaticProperties.BookPackId, "Magazine", StaticProperties.BookPackPrice, "Monthly");
                    FacebookAnalytics.LogSubscriptionEvent(StaticProperties.BookPackId, "Magazine", StaticProperties.BookPackPrice, "Monthly");
                }
               
                Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(context);
                builder.SetCancelable(false);
                builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (sndr, arg) =>
                {
                    // Only this success path closes the OTP dialog. It then sets LoadFromAPI and
                    // starts MainActivity with fragmentToLoad set to "MyBooksSection", so the new
                    // subscription appears there.
                    otpDialog.Dismiss();
                    currentBuyButton.Enabled = true;
                    StaticProperties.LoadFromAPI = true;
                    var myBooksIntent = new Intent(context, typeof(MainActivity));
                    myBooksIntent.PutExtra("fragmentToLoad", "MyBooksSection");
                    StartActivity(myBooksIntent);
                });
                builder.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.success)));
                builder.SetMessage(FontHelper.TypefaceMethod(tf, "Transaction Successful."));
                builder.Show();
            }
            else
            {
                Android.Support.V7.App.AlertDialog.Builder alertBuilder = new Android.Support.V7.App.AlertDialog.Builder(context);
                alertBuilder.SetCancelable(false);
                // Enables the buy button again. The OTP dialog stays open, so the reader can enter
                // a new code or resend.
                alertBuilder.SetPositiveButton(context.Resources.GetString(Resource.String.ok), async (sndr, arg) =>
                {
                    currentBuyButton.Enabled = true;
                });
                alertBuilder.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_message)));
                // Shows the server's errorDesc when there is one. For a null reply or a null
                // description, the generic confirm error string is shown instead.
                alertBuilder.SetMessage(FontHelper.TypefaceMethod(tf, paymentResponseModel?.errorDesc ?? context.Resources.GetString(Resource.String.confirm_error_message)));
                alertBuilder.Show();
            }
        }

        /// <summary>
        /// Asks the server to send the OTP again for the current transId and reports the result in
        /// an alert. The OTP dialog stays open in every case.
        /// </summary>
        private async void HandleDialogResendButtonClick(object sender, EventArgs e)
        {
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            PaymentResponseModel paymentResponseModel = await DataManager.ResendOTPForPayment(transId);

            // A null reply shows the generic error alert, which can be cancelled, and the buy
            // button stays as it is.
            if (paymentResponseModel == null)
            {
                Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(context);
                builder.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.confirm_error_message)));
                builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                {
                });
                builder.Show();
            }
            else if (paymentResponseModel.error_code == 0 || paymentResponseModel.error_code == 506)
            {
                Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(context);
                builder.SetCancelable(false);
                builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, o) =>
                {
                    currentBuyButton.Enabled = true;
                });
                builder.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.success)));
                builder.SetMessage("OTP sent successfully");
                builder.Show();
            }
            else
            {
                Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(context);
                builder.SetCancelable(false);
                builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, o) =>
                {
                    currentBuyButton.Enabled = true;
                });
                builder.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_message)));
                builder.SetMessage(FontHelper.TypefaceMethod(tf, paymentResponseModel.errorDesc));
                builder.Show();
            }
        }
        #endregion

    }
}
