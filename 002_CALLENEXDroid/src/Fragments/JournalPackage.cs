/*
 * Shows a subscription page for one journal pack and runs its purchase flow. On each resume it
 * shows a loading dialog that a one-shot timer closes, sets texts and fonts for the chosen
 * language, wires the click handlers, and starts an unawaited load of ownership state and pack
 * data. The daily/monthly radio pair drives both the styling and which price and frequency the
 * later steps send. Subscribing runs a network check, a sign-in detour or ownership check, a terms
 * dialog, an OTP send, and an OTP dialog. That dialog's verify and resend handlers share the
 * transId, viewInflated, otpDialog and currentBuyButton fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using static Android.Support.V4.View.ViewPager;
using Android.Graphics;
using Android.Graphics.Drawables;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.DataLib.Models;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.DataLib.Helpers;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.Helpers;
using Android.Webkit;
using CALLENEX.Droid.Analytics;
using Android.Support.V7.App;
using Android.Text;

namespace CALLENEX.Droid.Fragments
{
    /// <summary>
    /// A platform Fragment whose layout comes from Layout_Package. Most methods look views up again
    /// through View.FindViewById each time rather than caching them, so they need the view to
    /// exist, from OnCreateView onward.
    /// </summary>
    public class JournalPackage : Android.App.Fragment
    {

        /// <summary>
        /// Supplied through the constructor. It is used for font assets, resources and every dialog
        /// builder except the one built inside the terms dialog's OK handler, which uses Activity.
        /// </summary>
        Context context;
        /// <summary>
        /// Set by LoadData from GetNewJournalPackData and read by LoadUI and by the analytics
        /// calls. It stays null until that load finishes, so the analytics calls go through
        /// null-conditional access.
        /// </summary>
        Bookpack package;
        /// <summary>
        /// The button that started the current purchase. Later dialog handlers re-enable the button
        /// through this field once their step ends.
        /// </summary>
        Button currentBuyButton;

        /// <summary>
        /// The OTP layout inflated when a send succeeds. HandleDialogPositiveButtonClick reads the
        /// typed code from its otpText field.
        /// </summary>
        View viewInflated;
        /// <summary>
        /// The OTP entry dialog. It is replaced on each successful send and dismissed from the
        /// success alert's OK handler.
        /// </summary>
        Android.Support.V7.App.AlertDialog otpDialog;
        /// <summary>
        /// The transaction id from a successful OTP send. Both the verify and the resend calls pass
        /// it back to DataManager.
        /// </summary>
        string transId;
        /// <summary>
        /// A new dialog is created on every resume. OnProgressEvent dismisses the instance that
        /// existed when the timer fired.
        /// </summary>
        public ProgressDialog progressDialog;

        /// <summary>
        /// The stored context serves as the Android context for assets, resources and dialogs
        /// across the fragment.
        /// </summary>
        public JournalPackage(Context context)
        {
            this.context = context;
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The final false inflates against container for layout parameters without attaching,
            // because the framework attaches the returned view itself.
            return inflater.Inflate(Resource.Layout.Layout_Package, container, false);
        }

        public override void OnResume()
        {
            // The dialog cannot be cancelled, so it stays up until the timer callback dismisses
            // it, about one second later.
            progressDialog = new ProgressDialog(Activity, Resource.Style.MyDialogTheme);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            // The timer fires once, so OnProgressEvent runs a single time per resume.
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Elapsed += OnProgressEvent;
            timer.Interval = 1000;
            timer.AutoReset = false;
            timer.Enabled = true;

            // Initialization sets static texts first. LoadData then runs without being awaited: it
            // returns to OnResume at its first await, so EventManagement and base.OnResume run
            // before the data arrives, and LoadUI's texts overwrite some Initialization texts
            // later.
            Initialization();
            LoadData();
            // Handlers are wired on every resume. EventManagement removes each one before adding
            // it, so a handler is never attached twice.
            EventManagement();
            base.OnResume();
        }

        /// <summary>
        /// Gets its result in two parts. It first decides the radio state from the user's ownership
        /// of the pack, then fetches the pack and fills the page or hides the sections that need
        /// data.
        /// </summary>
        async Task LoadData()
        {
            // A guest user skips the ownership lookups, and only the subscribe button is made
            // visible.
            if (DataManager.IsLoggedIn == true)
            {
                bool userExist = await DataManager.IsProductPresentInMyBooks(StaticProperties.JournalPackId);
                // When the pack is not yet owned, only the subscribe button is shown, and the
                // radio pair keeps its layout default.
                if (userExist == false)
                {
                    View.FindViewById<Button>(Resource.Id.daily_monthly_button).Visibility = ViewStates.Visible;

                }
                else
                {
                    // An owned pack restores the saved plan. A sub_frequency of 2 selects daily,
                    // and any other value, such as 1, selects monthly. The handlers are called
                    // with null because they ignore sender and e.
                    var checkMyBook = await DataManager.GetItemFromMyBooks(StaticProperties.JournalPackId);

                    if (checkMyBook.sub_frequency == 2)
                    {
                        ChangeSelectionToDaily(null, null);
                    }
                    else
                    {
                        ChangeSelectionToMonthly(null, null);
                    }
                }
            }
            else // not logged in
            {
                View.FindViewById<Button>(Resource.Id.daily_monthly_button).Visibility = ViewStates.Visible;
            }

            // A null result takes the branch below, which hides the promotion sections and shows
            // only the buy-button container.
            var journalPackJson = await DataManager.GetNewJournalPackData();
            package = journalPackJson;
            if (package == null)
            {
                //no internet connection
                View.FindViewById<LinearLayout>(Resource.Id.youLike).Visibility = ViewStates.Gone;
                View.FindViewById<ListView>(Resource.Id.packagePromotionList).Visibility = ViewStates.Gone;
                View.FindViewById<LinearLayout>(Resource.Id.monthly_daily_buy_button).Visibility = ViewStates.Visible;
            }
            else
            {
                // LoadUI runs only with a non-null package, though it still reads pack_desc[0] and
                // pack_rows from inside it.
                LoadUI();
            }
        }

        void EventManagement()
        {
            // Removing before adding keeps one subscription per handler across repeated resumes.
            // Without it, each resume would add another SevenDayTrialRequsted call per tap.
            View.FindViewById<Button>(Resource.Id.daily_monthly_button).Click -= SevenDayTrialRequsted;
            View.FindViewById<Button>(Resource.Id.daily_monthly_button).Click += SevenDayTrialRequsted;

            // Tapping anywhere in a plan's section, not just its radio button, switches the
            // selection.
            View.FindViewById<RelativeLayout>(Resource.Id.daily_radioBtn_section).Click -= ChangeSelectionToDaily;
            View.FindViewById<RelativeLayout>(Resource.Id.daily_radioBtn_section).Click += ChangeSelectionToDaily;

            View.FindViewById<RelativeLayout>(Resource.Id.monthly_radioBtn_section).Click -= ChangeSelectionToMonthly;
            View.FindViewById<RelativeLayout>(Resource.Id.monthly_radioBtn_section).Click += ChangeSelectionToMonthly;

        }

        /// <summary>
        /// Sets language-specific static texts and fonts. Burmese gets its own strings and Zawgyi
        /// fonts, and every other language falls through to the English strings.
        /// </summary>
        void Initialization()
        {

            var toolbarTitle = Activity.Resources.GetString(Resource.String.package);
            // packageText is looked up on the Activity, not on this fragment's view, so it belongs
            // to the hosting activity's layout.
            TextView packageText = Activity.FindViewById<TextView>(Resource.Id.packageText);
            List<TextView> textViewsList = new List<TextView>()
            {
               View.FindViewById<TextView>(Resource.Id.weekly_package_title),View.FindViewById<TextView>(Resource.Id.weekly_description),View.FindViewById<TextView>(Resource.Id.monthly_description)
            };

            List<Button> packageButtonList = new List<Button>()
            {
                View.FindViewById<Button>(Resource.Id.daily_monthly_button)
            };

            // The Burmese strings and fonts are applied only for an exact match on "Burmese".
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                View.FindViewById<TextView>(Resource.Id.weekly_package_title).Text = "ဂ်ာနယ္အစုံ - လုံးဖတ်ရှုနိုင်ပါသည်။";
                View.FindViewById<TextView>(Resource.Id.weekly_description).Text = "နေ့စဉ်";
                View.FindViewById<TextView>(Resource.Id.monthly_description).Text = "လစဉ်";
                View.FindViewById<Button>(Resource.Id.daily_monthly_button).Text = "ဝန်ဆောင်မှုရယူသည်။";
                packageText.Text = "ဂျာနယ်ဝန်ဆောင်မှု";

                FontHelper.ChangeFontToZawgyiBold(Activity, textViewsList);
                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, packageButtonList);

                Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                packageText.Typeface = tf;

            }
            else
            {
                View.FindViewById<TextView>(Resource.Id.weekly_package_title).Text = "Journals Pack - All you can read";
                View.FindViewById<TextView>(Resource.Id.weekly_description).Text = "Daily Plan";
                View.FindViewById<TextView>(Resource.Id.monthly_description).Text = "Monthly Plan";
                View.FindViewById<Button>(Resource.Id.daily_monthly_button).Text = "Subscribe";
                packageText.Text = "Journal Package";

                FontHelper.ChangeFontToBold(Activity, textViewsList);
                FontHelper.ChangeButtonFontToRegularBold(Activity, packageButtonList);

                Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                packageText.Typeface = tf;
            }

            // The activity title is blanked, and the title text is set on packageText above
            // instead.
            Activity.Title = "";

            // Applies fonts again to a wider set of views that includes those styled above. For
            // the same language these calls run later, so they decide the final font.
            AddNecessoryFonts();
        }

        /// <summary>
        /// The timer raises Elapsed on a thread-pool thread, not the UI thread, so the dialog is
        /// dismissed on the UI thread.
        /// </summary>
        void OnProgressEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            (sender as System.Timers.Timer)?.Dispose();
            // The field is copied to a local. If a later resume replaces progressDialog before the
            // UI-thread action runs, this still dismisses the dialog that the firing timer was
            // meant for.
            var dialog = progressDialog;
            // If the fragment is detached by the time the timer fires, Activity is null and
            // nothing is dismissed.
            Activity?.RunOnUiThread(() =>
            {
                if (dialog.IsShowing)
                {
                    dialog.Dismiss();
                    dialog.Dispose();
                }
            });
        }

        /// <summary>
        /// Sets fonts for text and buttons only when the language is exactly "English" or
        /// "Burmese". Any other value leaves fonts as they are. View is read null-conditionally, so
        /// missing views add null entries to the lists.
        /// </summary>
        void AddNecessoryFonts()
        {
            // The English branch and the Burmese branch differ only in calling the regular helpers
            // or the Zawgyi helpers.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> textViewsList = new List<TextView>();
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.package_title));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.package_amount));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.monthly_price));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.contentInPackDesc));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.zeroPackageDescription));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.journal_title));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.weekly_description));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.monthly_description));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.weekly_package_title));
                FontHelper.ChangeFontToBold(Activity, textViewsList);

                List<Button> buttonsList = new List<Button>();
                buttonsList.Add(View?.FindViewById<Button>(Resource.Id.daily_monthly_button));
                buttonsList.Add(View?.FindViewById<Button>(Resource.Id.selectFavouritesButton));
                buttonsList.Add(View?.FindViewById<Button>(Resource.Id.daily_monthly_button));
                buttonsList.Add(View?.FindViewById<Button>(Resource.Id.favouriteButton));

                FontHelper.ChangeButtonFontToRegularBold(Activity, buttonsList);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> textViewsList = new List<TextView>();
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.package_title));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.package_amount));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.monthly_price));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.contentInPackDesc));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.zeroPackageDescription));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.journal_title));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.weekly_description));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.monthly_description));
                textViewsList.Add(View?.FindViewById<TextView>(Resource.Id.weekly_package_title));
                FontHelper.ChangeFontToZawgyiBold(Activity, textViewsList);

                List<Button> buttonsList = new List<Button>();
                buttonsList.Add(View?.FindViewById<Button>(Resource.Id.daily_monthly_button));
                buttonsList.Add(View?.FindViewById<Button>(Resource.Id.selectFavouritesButton));
                buttonsList.Add(View?.FindViewById<Button>(Resource.Id.daily_monthly_button));
                buttonsList.Add(View?.FindViewById<Button>(Resource.Id.favouriteButton));

                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, buttonsList);
            }
        }

        /// <summary>
        /// Fills the pack details and sizes the promotion list from the loaded package. LoadData
        /// calls it only once package is non-null.
        /// </summary>
        void LoadUI()
        {
            // Only the first pack_desc entry is used. The result can still be null through the
            // null-conditional chain, and the lines below dereference it.
            PackDetails package_details = package?.package_data_json?.pack_desc[0]?.Pack_details;
            List<PackRow> packPromotionList = package?.package_data_json?.pack_rows;

            // A missing or zero daily price leaves monthly as the only option. Its radio button is
            // checked, the daily section is hidden, and the monthly styling is applied regardless
            // of what LoadData picked.
            if (string.IsNullOrEmpty(package_details.price_daily) || package_details.price_daily == "0")
            {
                View.FindViewById<RadioButton>(Resource.Id.monthly_radioBtn).Checked = true;
                View.FindViewById<RelativeLayout>(Resource.Id.daily_radioBtn_section).Visibility = ViewStates.Gone;
                ChangeSelectionToMonthlyWithStyle();
            }

            // This replaces the weekly_package_title text set in Initialization. The later call
            // wins because LoadUI runs after the awaits in LoadData.
            View.FindViewById<TextView>(Resource.Id.weekly_package_title).Text = context.Resources.GetString(Resource.String.to_select_from_3_each_day);
            View.FindViewById<TextView>(Resource.Id.package_title).Text = FontHelper.GetLocaleString(package_details.package_title);
            // For a packCount of 5 this gives "( 5 " plus the collections string plus " )".
            View.FindViewById<TextView>(Resource.Id.zeroPackageDescription).Text = "( " + package_details.packCount.ToString() + " " + Activity.Resources.GetString(Resource.String.collections) + " )";
            // For a price_daily of "100" this shows "100 KS/ " followed by the daily string.
            View.FindViewById<TextView>(Resource.Id.monthly_price).Text = package_details.price_daily + " KS/ " + Activity.Resources.GetString(Resource.String.daily);
            // For an amount of "3000" and a period of "1" this shows "3000 KS/ 1 " followed by the
            // packMonth string.
            View.FindViewById<TextView>(Resource.Id.package_amount).Text = package_details.package_amount + " KS/ " + package_details.package_period + " " + Activity.Resources.GetString(Resource.String.packMonth);

            ImageHelper.SetImage(
                View.FindViewById<ImageView>(Resource.Id.bookPackCover),
                package_details.pack_cover,
                "bookPackCover",
                Activity,
                ""
           );

            var packagePromotionList = View.FindViewById<ListView>(Resource.Id.packagePromotionList);
            // GetDimension returns pixels as a float, and the cast truncates any fraction.
            var menuHeight = (int)Resources.GetDimension(Resource.Dimension.single_thumbnail_menu_height);
            var thumbnailHeight = (int)Resources.GetDimension(Resource.Dimension.thumbnailImageHeight);

            var newParameters = packagePromotionList.LayoutParameters;
            // sum counts the genre_title_row entries across all pack rows. Rows with 2 and 3
            // entries give 5.
            int sum = 0;
            foreach (PackRow p in packPromotionList)
            {
                sum = sum + p.genre_title_row.Count;
            }

            // The adapter is set and the list resized inside RunOnUiThread, because view changes
            // must happen on the UI thread.
            Activity.RunOnUiThread(() =>
            {
                packagePromotionList.Adapter = new JournalPackageAllPromotionAdapter(Activity, packPromotionList);
                // Sets an explicit pixel height from the counts instead of letting the list size
                // itself. With sum 5 and 2 rows, thumbnailHeight 100, menuHeight 40 and a divider
                // of 1, the height is 500 + 200 + 80 + (1 × 12) = 792.
                newParameters.Height = (thumbnailHeight * sum) + (menuHeight * sum) + (menuHeight * packPromotionList.Count) + (packagePromotionList.DividerHeight * ((sum) + 7));
                packagePromotionList.LayoutParameters = newParameters;
                // RequestLayout makes the new height take effect on the next layout pass.
                packagePromotionList.RequestLayout();
            });
        }

        /// <summary>
        /// Both radio states are written here, so the pair stays exclusive whichever section was
        /// tapped. Later steps read daily_radioBtn.Checked to pick the price and the frequency.
        /// </summary>
        void ChangeSelectionToMonthly(object sender, EventArgs e)
        {
            View.FindViewById<RadioButton>(Resource.Id.monthly_radioBtn).Checked = true;
            View.FindViewById<RadioButton>(Resource.Id.daily_radioBtn).Checked = false;
            ChangeSelectionToMonthlyWithStyle();
        }

        /// <summary>
        /// Marks monthly as selected by making its description and amount bold and cornerRed, and
        /// makes the daily pair regular and deselectedColor. Fonts change only for English or
        /// Burmese, while the colours change for any language.
        /// </summary>
        void ChangeSelectionToMonthlyWithStyle()
        {

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> monthlyPackageRequiredControlsBoldList = new List<TextView>() {
                    View.FindViewById<TextView>(Resource.Id.monthly_description),
                    View.FindViewById<TextView>(Resource.Id.package_amount)
                };
                FontHelper.ChangeFontToBold(Activity, monthlyPackageRequiredControlsBoldList);

                List<TextView> dailyPackageRequiredControlsBoldList = new List<TextView>() {
                    View.FindViewById<TextView>(Resource.Id.weekly_description),
                    View.FindViewById<TextView>(Resource.Id.monthly_price)
                };
                FontHelper.ChangeFontToRegular(Activity, dailyPackageRequiredControlsBoldList);

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> monthlyPackageRequiredControlsBoldList = new List<TextView>() {
                    View.FindViewById<TextView>(Resource.Id.monthly_description),
                    View.FindViewById<TextView>(Resource.Id.package_amount)
                };
                FontHelper.ChangeFontToZawgyiBold(Activity, monthlyPackageRequiredControlsBoldList);

                List<TextView> dailyPackageRequiredControlsBoldList = new List<TextView>() {
                    View.FindViewById<TextView>(Resource.Id.weekly_description),
                    View.FindViewById<TextView>(Resource.Id.monthly_price)
                };
                FontHelper.ChangeFontToZawgyiRegular(Activity, dailyPackageRequiredControlsBoldList);

            }

            View.FindViewById<TextView>(Resource.Id.monthly_description).SetTextColor(Resources.GetColor(Resource.Color.cornerRed));
            View.FindViewById<TextView>(Resource.Id.package_amount).SetTextColor(Resources.GetColor(Resource.Color.cornerRed));
            View.FindViewById<TextView>(Resource.Id.weekly_description).SetTextColor(Resources.GetColor(Resource.Color.deselectedColor));
            View.FindViewById<TextView>(Resource.Id.monthly_price).SetTextColor(Resources.GetColor(Resource.Color.deselectedColor));
        }

        /// <summary>
        /// This mirrors ChangeSelectionToMonthly. The radio state set here is what
        /// SevenDayTrialRequsted, SubscribePack and HandleDialogPositiveButtonClick read later.
        /// </summary>
        void ChangeSelectionToDaily(object sender, EventArgs e)
        {
            View.FindViewById<RadioButton>(Resource.Id.monthly_radioBtn).Checked = false;
            View.FindViewById<RadioButton>(Resource.Id.daily_radioBtn).Checked = true;
            ChangeSelectionToDailyWithStyle();
        }

        /// <summary>
        /// The reverse of ChangeSelectionToMonthlyWithStyle: the daily pair is made bold and
        /// cornerRed, and the monthly pair regular and deselectedColor.
        /// </summary>
        void ChangeSelectionToDailyWithStyle()
        {

            if (FontHelper.selectedLanguage.Equals("English"))
            {

                List<TextView> dailyPackageRequiredControlsBoldList = new List<TextView>() {
                    View.FindViewById<TextView>(Resource.Id.weekly_description),
                    View.FindViewById<TextView>(Resource.Id.monthly_price)
                };
                FontHelper.ChangeFontToBold(Activity, dailyPackageRequiredControlsBoldList);

                List<TextView> monthlyPackageRequiredControlsBoldList = new List<TextView>() {
                    View.FindViewById<TextView>(Resource.Id.monthly_description),
                    View.FindViewById<TextView>(Resource.Id.package_amount)
                };
                FontHelper.ChangeFontToRegular(Activity, monthlyPackageRequiredControlsBoldList);

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {

                List<TextView> dailyPackageRequiredControlsBoldList = new List<TextView>() {
                    View.FindViewById<TextView>(Resource.Id.weekly_description),
                    View.FindViewById<TextView>(Resource.Id.monthly_price)
                };
                FontHelper.ChangeFontToZawgyiBold(Activity, dailyPackageRequiredControlsBoldList);

                List<TextView> monthlyPackageRequiredControlsBoldList = new List<TextView>() {
                    View.FindViewById<TextView>(Resource.Id.monthly_description),
                    View.FindViewById<TextView>(Resource.Id.package_amount)
                };
                FontHelper.ChangeFontToZawgyiRegular(Activity, monthlyPackageRequiredControlsBoldList);

            }

            View.FindViewById<TextView>(Resource.Id.weekly_description).SetTextColor(Resources.GetColor(Resource.Color.cornerRed));
            View.FindViewById<TextView>(Resource.Id.monthly_price).SetTextColor(Resources.GetColor(Resource.Color.cornerRed));
            View.FindViewById<TextView>(Resource.Id.monthly_description).SetTextColor(Resources.GetColor(Resource.Color.deselectedColor));
            View.FindViewById<TextView>(Resource.Id.package_amount).SetTextColor(Resources.GetColor(Resource.Color.deselectedColor));
        }

        /// <summary>
        /// Verifies the OTP typed in the dialog. The dialog's buttons got their handlers through
        /// Click after Show, which replaces the dialog's own click handling, so tapping OK does not
        /// close the OTP dialog and the user can retry after an error.
        /// </summary>
        async void HandleDialogPositiveButtonClick(object sender, EventArgs e)
        {
            // tf stays null when the language is neither English nor Burmese, and it is passed to
            // TypefaceMethod as it is.
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            var tpvString = viewInflated.FindViewById(Resource.Id.otpText) as EditText;

            // An empty code returns silently. The OTP dialog stays open and the buy button stays
            // disabled.
            if (string.IsNullOrEmpty(tpvString.Text))
            {
                return;
            }
            else
            {
                // transId was stored by SubscribePack before this handler was attached, so it
                // belongs to the most recent successful send.
                var responseModel = await DataManager.VerifyOTPForPayment(transId, tpvString.Text);
                if (responseModel.error_code == 0)
                {
                    // The analytics price follows the current radio selection:
                    // JournalPackDailyPrice for daily and JournalPackPrice for monthly.
                    if (View.FindViewById<RadioButton>(Resource.Id.daily_radioBtn).Checked == true)
                    {
                        AnalyticsService.LogFireBaseSubscriptionEvent(StaticProperties.JournalPackId, "Journal", StaticProperties.JournalPackDailyPrice, "Daily");
                        FacebookAnalytics.LogSubscriptionEvent(StaticProperties.JournalPackId, "Journal", StaticProperties.JournalPackDailyPrice, "Daily");

                    }
                    else if (View.FindViewById<RadioButton>(Resource.Id.monthly_radioBtn).Checked == true)
                    {
                        AnalyticsService.LogFireBaseSubscriptionEvent(StaticProperties.JournalPackId, "Journal", StaticProperties.JournalPackPrice, "Monthly");
                        FacebookAnalytics.LogSubscriptionEvent(StaticProperties.JournalPackId, "Journal", StaticProperties.JournalPackPrice, "Monthly");
                    }

                    var alertLayout = new Android.Support.V7.App.AlertDialog.Builder(context);
                    alertLayout.SetCancelable(false);
                    // Only this OK closes the OTP dialog after a successful verify. It also
                    // re-enables the buy button, sets LoadFromAPI, and opens MainActivity with the
                    // MyBooksSection extra.
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (sndr, arg) =>
                    {
                        otpDialog.Dismiss();
                        currentBuyButton.Enabled = true;
                        StaticProperties.LoadFromAPI = true;
                        Intent intent = new Intent(context, typeof(MainActivity));
                        intent.PutExtra("fragmentToLoad", "MyBooksSection");
                        StartActivity(intent);
                        return;
                    });
                    alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.successTitle)));
                    alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, "Transaction Successful."));
                    alertLayout.Show();
                }
                else
                {
                    // On a failed verify the OTP dialog stays open behind this alert. Its OK only
                    // re-enables the buy button.
                    var alertLayout = new Android.Support.V7.App.AlertDialog.Builder(context);
                    alertLayout.SetCancelable(false);
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (sndr, arg) =>
                    {
                        currentBuyButton.Enabled = true;
                        return;
                    });
                    alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.errorTitle)));
                    alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, responseModel.errorDesc));
                    alertLayout.Show();
                }
            }
        }

        /// <summary>
        /// Asks for a new OTP for the same transId. Like the verify handler, it leaves the OTP
        /// dialog open whatever the result.
        /// </summary>
        async void HandleDialogResendButtonClick(object sender, EventArgs e)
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
            var responseModel = await DataManager.ResendOTPForPayment(transId);
            // A null response shows the server_error message and returns before error_code is
            // read.
            if (responseModel == null)
            {
                Android.Support.V7.App.AlertDialog.Builder alertLayout = new Android.Support.V7.App.AlertDialog.Builder(context);
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.server_error)));
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                {
                    return;
                });
                alertLayout.Show();
                return;
            }

            // Error code 0 and error code 506 both take the success path and show "OTP sent
            // successfully".
            if (responseModel.error_code == 0 || responseModel.error_code == 506)
            {
                var alertLayout = new Android.Support.V7.App.AlertDialog.Builder(context);
                alertLayout.SetCancelable(false);
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, o) =>
                {
                    currentBuyButton.Enabled = true;
                    return;
                });
                alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.successTitle)));
                alertLayout.SetMessage("OTP sent successfully");
                alertLayout.Show();
            }
            else
            {
                var alertLayout = new Android.Support.V7.App.AlertDialog.Builder(context);
                alertLayout.SetCancelable(false);
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, o) =>
                {
                    currentBuyButton.Enabled = true;
                    return;
                });
                alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.errorTitle)));
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, responseModel.errorDesc));
                alertLayout.Show();
            }
        }

        /// <summary>
        /// Adds the pack to the wishlist after a network check, or sends a guest user to sign-in
        /// first.
        /// </summary>
        async void AddItemToWishlist(object sender, EventArgs e)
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
            Android.App.AlertDialog.Builder networkAlert = new Android.App.AlertDialog.Builder(context);
            networkAlert.SetCancelable(false);
            // One OK handler is set up front and shared by the no-network alert below.
            networkAlert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
            {
                return;
            });

            if (NetworkHelper.IsNetworkAvailable() == false)
            {
                // no internet connection

                networkAlert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.noInternetTitle)));
                networkAlert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.no_internet_message)));
                networkAlert.Show();
                return;
            }

            if (DataManager.IsLoggedIn == false) // not logged in
            {
                // When GetMSISDN reports MSISDN_found of 1, the number is passed to UserLogin as
                // UserMobile. Any other value opens Login without a number.
                LoginResponse response = await DataManager.GetMSISDN();

                if (response.MSISDN_found == 1)
                {
                    Intent intent = new Intent(context, typeof(UserLogin));
                    intent.PutExtra("UserMobile", response.MSISDN);
                    StartActivity(intent);
                }
                else
                {
                    context.StartActivity(typeof(Login));
                }
            }
            else
            {
                // package may still be null here, so the title is read through null-conditional
                // access.
                AnalyticsHelper.ButtonFromPDPTapped("Add to Wishlist", FontHelper.GetLocaleString(package?.package_data_json?.pack_desc[0]?.Pack_details?.package_title));
                Android.App.AlertDialog.Builder alertLayout = new Android.App.AlertDialog.Builder(context);

                // The post and the alert run inside RunOnUiThread, so the alert's Show happens on
                // the UI thread.
                Activity.RunOnUiThread(async () =>
                {
                    // The first argument "0" is sent with the pack id. The outcome comes from the
                    // first item of the response's Result.
                    var response = await DataManager.WishlistPostDeleteFunction("0", StaticProperties.JournalPackId);
                    ResponseFormatModel itemResult = response.Result.FirstOrDefault();

                    // An error of 1 shows the already-added message, and any other value shows the
                    // added message.
                    if (itemResult.error == 1)
                    {
                        alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.package_already_added)));
                        alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                        {
                            return;
                        });
                        alertLayout.Show();
                    }
                    else
                    {
                        alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.package_has_been_added)));
                        alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                        {
                            return;
                        });
                        alertLayout.Show();
                    }
                });
            }
        }

        /// <summary>
        /// Entry point for the subscribe button. It checks the network, sends guests to sign-in,
        /// and hands signed-in users to SubscribePack with the button still disabled.
        /// </summary>
        async void SevenDayTrialRequsted(object sender, EventArgs e)
        {
            var buttonClicked = sender as Button;
            // The button stays disabled for the whole flow. Each end path, such as cancel, error
            // or OK, re-enables it through currentBuyButton, as does the sign-in detour; the early
            // return for no network leaves it disabled.
            buttonClicked.Enabled = false;
            currentBuyButton = buttonClicked;

            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            // This builder is used only for the no-network alert. Its OK does nothing, so the
            // button stays disabled on that path.
            Android.App.AlertDialog.Builder alertLayout = new Android.App.AlertDialog.Builder(context);
            alertLayout.SetCancelable(false);
            alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
            {
                return;
            });

            if (!NetworkHelper.IsNetworkAvailable())
            {
                alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.noInternetTitle)));
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.no_internet_message)));
                alertLayout.Show();
                return;
            }

            if (DataManager.IsLoggedIn == false)
            {
                // The button is re-enabled before the sign-in detour, because this flow ends here
                // and SubscribePack is not reached.
                buttonClicked.Enabled = true;
                LoginResponse response = await DataManager.GetMSISDN();

                // The sign-in routing matches AddItemToWishlist. A found MSISDN goes to UserLogin
                // with UserMobile, and otherwise Login opens, here started through Activity.
                if (response.MSISDN_found == 1)
                {
                    Intent intent = new Intent(context, typeof(UserLogin));
                    intent.PutExtra("UserMobile", response.MSISDN);
                    StartActivity(intent);
                }
                else
                {
                    Activity.StartActivity(typeof(Login));
                }
                return;
            }
            else
            {
                // GetMyBooks is awaited before SubscribePack, which then asks
                // IsProductPresentInMyBooks about the pack.
                await DataManager.GetMyBooks();

                // The analytics event records the current plan. If neither radio button is
                // checked, no event is logged but SubscribePack still runs.
                if (View.FindViewById<RadioButton>(Resource.Id.daily_radioBtn).Checked == true)
                {
                    AnalyticsHelper.Subscribe(package?.package_data_json?.pack_desc[0]?.Pack_details?.package_title, "Journal", "Daily");
                }
                else if (View.FindViewById<RadioButton>(Resource.Id.monthly_radioBtn).Checked == true)
                {
                    AnalyticsHelper.Subscribe(package?.package_data_json?.pack_desc[0]?.Pack_details?.package_title, "Journal", "Monthly");
                }

                // SubscribePack is async void and is not awaited, so this handler returns while
                // that flow continues.
                SubscribePack();
            }
        }

        /// <summary>
        /// Runs the subscription steps. It checks ownership, shows the terms dialog, sends the OTP
        /// request on confirmation, and opens the OTP dialog whose buttons
        /// HandleDialogPositiveButtonClick and HandleDialogResendButtonClick serve.
        /// </summary>
        async void SubscribePack()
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

            // One builder serves both branches: the already-purchased message, or the terms dialog
            // built on the UI thread.
            Android.App.AlertDialog.Builder alertLayout = new Android.App.AlertDialog.Builder(context);
            alertLayout.SetCancelable(false);

            bool userExist = await DataManager.IsProductPresentInMyBooks(StaticProperties.JournalPackId);
            // An owned pack ends the flow with a message. Its OK re-enables the buy button and
            // sets LoadFromAPI.
            if (userExist)
            {
                // already purchased
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.package_is_already_purchased)));
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                {
                    currentBuyButton.Enabled = true;
                    StaticProperties.LoadFromAPI = true;
                });

                alertLayout.Show();
            }
            else
            {
                Activity.RunOnUiThread(async () =>
                {
                    // The terms view is inflated fresh on each run and given to the builder before
                    // the texts and WebView are filled.
                    View alertView = LayoutInflater.From(Activity).Inflate(Resource.Layout.view_terms_and_conditions, null);
                    alertLayout.SetView(alertView);

                    WebView wv = (WebView)alertView.FindViewById(Resource.Id.termsAndConditionsView);

                    List<TextView> bottomTextView = new List<TextView>();
                    bottomTextView.Add(alertView?.FindViewById<TextView>(Resource.Id.termsAndConditions_title));
                    bottomTextView.Add(alertView?.FindViewById<TextView>(Resource.Id.terms_and_conditions));


                    // Both button texts stay empty strings when the language is neither English
                    // nor Burmese.
                    var negativeButtonText = "";
                    var positiveButtonText = "";
                    if (FontHelper.selectedLanguage == "English")
                    {
                        negativeButtonText = "Cancel";
                        positiveButtonText = "Ok";

                        alertView.FindViewById<TextView>(Resource.Id.termsAndConditions_title).Text = "Are you sure you want to subscribe this package?";
                        alertView.FindViewById<TextView>(Resource.Id.terms_and_conditions).Text = "Terms and Conditions";

                        //Set font for terms and conditions layout
                        FontHelper.ChangeFontToBold(Activity, bottomTextView);

                        // The English terms page loads from the app's assets folder. The Burmese
                        // branch loads a separate asset.
                        wv.LoadUrl("file:///android_asset/SubscriptionTermsEn.html");
                    }
                    else if (FontHelper.selectedLanguage == "Burmese")
                    {
                        negativeButtonText = "ပယ်ဖျက်သည်။";
                        positiveButtonText = "အိုကေ။";

                        alertView.FindViewById<TextView>(Resource.Id.termsAndConditions_title).Text = "သင်ဤလပေးအစီအစဉ်ကို\u00A0စာရင်းသွင်းဖို့\u00A0သေချာပြီလား?";
                        alertView.FindViewById<TextView>(Resource.Id.terms_and_conditions).Text = "လိုက်နာရန် စည်းမျဉ်းများနှင့် အခြေအနေများ";

                        //Set font for terms and conditions layout
                        FontHelper.ChangeFontToZawgyiBold(Activity, bottomTextView);

                        wv.LoadUrl("file:///android_asset/SubscriptionTermsMy.html");

                    }

                    // Cancel re-enables the buy button, and the terms dialog closes through the
                    // builder's default handling.
                    alertLayout.SetNegativeButton(FontHelper.TypefaceMethod(tf, negativeButtonText), (senderAlert, args) =>
                    {
                        currentBuyButton.Enabled = true;
                    });

                    // Builds the OTP request when the user confirms. Daily or monthly is taken
                    // from daily_radioBtn at this moment, so a change made while the terms dialog
                    // is open still counts.
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, positiveButtonText), async (senderAlert, args) =>
                    {
                        // lang stays empty for other languages, which sends "lang_product=" with
                        // no value.
                        string lang = "";
                        if (FontHelper.selectedLanguage.Equals("English"))
                        {
                            lang = "en";
                        }
                        else if (FontHelper.selectedLanguage.Equals("Burmese"))
                        {
                            lang = "my";
                        }

                        var paymentResponseModel = new PaymentResponseModel();

                        string responseQueryString = "";
                        string price = "";
                        string dailyprice = "";

                        // Both prices are read when OK is tapped. The price the branch below uses
                        // is the one sent.
                        price = StaticProperties.JournalPackPrice;
                        dailyprice = StaticProperties.JournalPackDailyPrice;

                        // Unchecked daily means monthly. Example: English and monthly give
                        // lang_product=en&product_id=<id>&price=<JournalPackPrice>&mobile_number=<number>&purchase_type=3&subscription_type=journal&product_thumbnail=&frequency=m.
                        if (View.FindViewById<RadioButton>(Resource.Id.daily_radioBtn).Checked == false)
                        {
                            responseQueryString = "lang_product=" + lang;

                            responseQueryString += "&product_id=" + StaticProperties.JournalPackId;

                            responseQueryString += "&price=" + price;

                            responseQueryString += "&mobile_number=" + DataManager.MobileNumber;

                            responseQueryString += "&purchase_type=" + "3";

                            responseQueryString += "&subscription_type=" + "journal";

                            responseQueryString += "&product_thumbnail=";

                            responseQueryString += "&frequency=" + "m";                   // monthly or daily

                        }
                        else
                        {
                            // The daily branch differs only in price=<JournalPackDailyPrice> and
                            // frequency=d.
                            responseQueryString = "lang_product=" + lang;

                            responseQueryString += "&product_id=" + StaticProperties.JournalPackId;

                            responseQueryString += "&price=" + dailyprice;

                            responseQueryString += "&mobile_number=" + DataManager.MobileNumber;

                            responseQueryString += "&purchase_type=" + "3";

                            responseQueryString += "&subscription_type=" + "journal";

                            responseQueryString += "&product_thumbnail=";

                            responseQueryString += "&frequency=" + "d";                   // monthly or daily
                        }

                        // The whole query string is handed to DataManager. A null result takes the
                        // server-error branch.
                        paymentResponseModel = await DataManager.SendOTPForPayment(responseQueryString);

                        if (paymentResponseModel == null)
                        {
                            Android.Support.V7.App.AlertDialog.Builder builder1 = new Android.Support.V7.App.AlertDialog.Builder(context);
                            // The "!!!" is appended to the result of TypefaceMethod rather than
                            // placed inside it.
                            builder1.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.server_error)) + "!!!");
                            builder1.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                            {
                                return;
                            });
                            builder1.Show();
                        }
                        else
                        {

                            // This alert is shown only on the error branch below. On success the
                            // OTP dialog appears instead.
                            var alert = new Android.App.AlertDialog.Builder(Activity);

                            alert.SetCancelable(false);
                            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), async (s, o) =>
                            {
                                return;
                            });

                            if (paymentResponseModel.error_code == 0)
                            {
                                // viewInflated is replaced before the dialog is built, so the
                                // verify handler reads the code from this dialog's view.
                                viewInflated = LayoutInflater.From(context).Inflate(Resource.Layout.otp, null);
                                // OK and Resend are given null listeners so the buttons exist.
                                // Their real handlers are attached after Show. The builder is
                                // disposed once Create has produced otpDialog.
                                using (Android.Support.V7.App.AlertDialog.Builder OtpVerificationAbb = new Android.Support.V7.App.AlertDialog.Builder(context))
                                {
                                    OtpVerificationAbb
                                       .SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.otpVerificationTitle)))
                                       .SetView(viewInflated)
                                       .SetCancelable(false)
                                       .SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (EventHandler<DialogClickEventArgs>)null)
                                       .SetNeutralButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.resend)), (EventHandler<DialogClickEventArgs>)null)
                                       .SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), (s, o) =>
                                       {
                                           currentBuyButton.Enabled = true;
                                       });

                                    otpDialog = OtpVerificationAbb.Create();
                                }
                                // Show must come before GetButton, because the dialog's buttons
                                // exist only once it has been shown.
                                otpDialog.Show();

                                Android.Widget.Button okButton = otpDialog.GetButton((int)DialogButtonType.Positive);
                                Android.Widget.Button resendButton = otpDialog.GetButton((int)DialogButtonType.Neutral);

                                // transId is stored before the handlers are attached, so the first
                                // tap on OK or Resend already has it.
                                transId = paymentResponseModel.transId;


                                // Handlers are removed before being added, which keeps at most one
                                // subscription per handler on each button.
                                okButton.Click -= HandleDialogPositiveButtonClick;
                                okButton.Click += HandleDialogPositiveButtonClick;

                                resendButton.Click -= HandleDialogResendButtonClick;
                                resendButton.Click += HandleDialogResendButtonClick;

                            }
                            else
                            {
                                // A failed send shows errorDesc and re-enables the buy button, so
                                // the user can start again.
                                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.errorTitle)));
                                alert.SetMessage(FontHelper.TypefaceMethod(tf, paymentResponseModel.errorDesc));
                                currentBuyButton.Enabled = true;
                                alert.Show();
                            }
                        }

                    });

                    // Shows the terms dialog after all its buttons and views are set. The OTP
                    // steps above run only from its OK.
                    alertLayout.Show();
                });
            }
        }
    }
}
