/*
 * Shows a magazine subscription pack: localized labels, daily and monthly prices, a genre-sorted
 * list of the magazines it includes, and buttons to subscribe or add the pack to the wishlist.
 * OnResume drives the screen. It sets static text, shows a loading dialog and wires handlers, then
 * either renders a package it already holds or starts LoadData. LoadData fetches or reuses a
 * cached package off the UI thread and raises DataPopulated, whose handler writes the prices and
 * runs LoadUI on the UI thread. Subscribing runs SevenDayTrialRequsted, then SubscribePack, then
 * an OTP dialog handled by the verify and resend handlers. These share transId, viewInflated,
 * testDialog and currentBuyButton.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.SupportingClasses;
using static Android.Views.ViewTreeObserver;

namespace CALLENEX.Droid.Fragments
{
    /// <summary>
    /// The fragment shows one package at a time, held in both package and validPackage, and renders
    /// only English or Burmese. When FontHelper.selectedLanguage is any other value, every language
    /// branch is skipped, so labels keep their layout text and the typefaces passed to dialogs stay
    /// null.
    /// </summary>
    public class Magazine : Fragment
    {
        private Button btnSubscribe;
        private Button btnAddToWishlist;
        private Button btnRead;

        /// <summary>
        /// Created anew by each EventManagement call. It is dismissed by the timer, by the
        /// DataPopulated handler after LoadUI finishes, or by the no-data branch of LoadData,
        /// whichever runs first.
        /// </summary>
        public ProgressDialog progressDialog;
        /// <summary>
        /// The pack being displayed. LoadUI, the price labels, the analytics calls and the wishlist
        /// request all read it, so it must be non-null before any of them runs.
        /// </summary>
        private MagazinePackageHolder package;

        private Context context;

        /// <summary>
        /// LoadData raises this event with true from inside Task.Run, so subscribers run off the UI
        /// thread. The handler added in OnResume therefore marshals its view work through
        /// RunOnUiThread.
        /// </summary>
        public event EventHandler<bool> DataPopulated;

        /// <summary>
        /// Transaction id returned by SendOTPForPayment. The OTP verify and resend handlers both
        /// pass it back, so it must be set before the OTP dialog's buttons can be used.
        /// </summary>
        string transId;
        /// <summary>
        /// Holds the inflated OTP dialog layout. HandleDialogPositiveButtonClick reads the typed
        /// code from its editValue field. The terms dialog in SubscribePack uses a local variable
        /// with the same name, which does not touch this field.
        /// </summary>
        View viewInflated;
        /// <summary>
        /// The subscribe button that was tapped. SevenDayTrialRequsted disables it to block repeat
        /// taps, and the dialog outcomes set Enabled back to true through this reference.
        /// </summary>
        Button currentBuyButton;

        /// <summary>
        /// The OTP dialog created in SubscribePack. It is kept so its buttons can be rewired after
        /// Show and so the success handler can dismiss it.
        /// </summary>
        Android.Support.V7.App.AlertDialog testDialog;
        /// <summary>
        /// Stays null until LoadData assigns it. OnResume uses null here to decide between fetching
        /// and restoring list state, and ShowBook reads its products.
        /// </summary>
        MagazinePackageHolder validPackage;

        /// <summary>
        /// List scroll state captured in OnPause and reapplied by LoadStateAndData when the
        /// fragment resumes with data already loaded.
        /// </summary>
        IParcelable state;
        /// <summary>
        /// The stored context is used for font assets, dialog builders and starting activities,
        /// including from callbacks that run after the fragment has been created.
        /// </summary>
        public Magazine(Context context)
        {
            this.context = context;
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view to the
            // container itself.
            return inflater.Inflate(Resource.Layout.DetailView, container, false);
        }

        public override void OnPause()
        {
            // The null-conditional lets OnPause run when the layout has no chapter list; state
            // then stays null and nothing is restored.
            ListView listView = View.FindViewById<ListView>(Resource.Id.lvChapters);
            state = listView?.OnSaveInstanceState(); // save listview state @ onPause
            base.OnPause();
        }

        async void LoadStateAndData()
        {
            // Restores only when OnPause saved something. The ListView is looked up again because
            // the view may have been recreated since the state was saved.
            if (state != null)
            {
                ListView listView = View.FindViewById<ListView>(Resource.Id.lvChapters);
                listView.OnRestoreInstanceState(state); // restore the saved state
            }
        }
        public override void OnResume()
        {
            // Resolved from resources but then overwritten below: txtTitle receives a hard-coded
            // title per language and Activity.Title is cleared.
            var title = Resource.String.magazines;
            var titleName = Activity.Resources.GetString(title);

            TextView txtTitle = Activity.FindViewById<TextView>(Resource.Id.txtHeader);
            var smallTexts = new List<TextView>
            {
                View.FindViewById<TextView>(Resource.Id.descMagazine),
                View.FindViewById<TextView>(Resource.Id.dailyTxt),
                View.FindViewById<TextView>(Resource.Id.monthlyTxt)
            };

            var buttonsList = new List<Button> {
                View.FindViewById<Button>(Resource.Id.btnSubscribePack)
            };


            // Both branches set the same four labels and the header, then apply the matching bold
            // fonts and a regular typeface to the header from the app's font assets. Only the text
            // and font family differ.
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                View.FindViewById<TextView>(Resource.Id.descMagazine).Text = "မဂၢဇင္း လေပးအစီအစဥ္ - လုံးဖတ္ရႈႏုိင္ပါသည္။";
                View.FindViewById<TextView>(Resource.Id.dailyTxt).Text = "ေန႔စဥ္";
                View.FindViewById<TextView>(Resource.Id.monthlyTxt).Text = "လစဥ္";
                View.FindViewById<Button>(Resource.Id.btnSubscribePack).Text = "လေပးယူသည္။";
                txtTitle.Text = "မဂၢဇင္း လေပးအစီအစဥ္";
                FontHelper.ChangeFontToZawgyiBold(Activity, smallTexts);
                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, buttonsList);
                Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                txtTitle.Typeface = tf;
            }
            else if (FontHelper.selectedLanguage.Equals("English"))
            {
                View.FindViewById<TextView>(Resource.Id.descMagazine).Text = "Magazines pack - All you can read";
                View.FindViewById<TextView>(Resource.Id.dailyTxt).Text = "Daily Plan";
                View.FindViewById<TextView>(Resource.Id.monthlyTxt).Text = "Monthly Plan";
                View.FindViewById<Button>(Resource.Id.btnSubscribePack).Text = "Subscribe";
                txtTitle.Text = "Magazine Package";
                FontHelper.ChangeFontToBold(Activity, smallTexts);
                FontHelper.ChangeButtonFontToRegularBold(Activity, buttonsList);
                Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                txtTitle.Typeface = tf;
            }
            Activity.Title = "";
            // Must run after the view exists. It shows the loading dialog before any data is
            // requested and wires the subscribe, wishlist and plan-row handlers.
            EventManagement();

            // Fills the pack count and prices once data arrives. For example, packCount 12,
            // price_daily "100", package_amount "2500" and package_period 1 give "( 12 Magazines
            // )", "100 KS/ Day" and "2500 KS/ 1 Month" in English. It then awaits LoadUI before
            // dismissing the loading dialog.
            DataPopulated += (sender, e) =>
            {
                Activity.RunOnUiThread(async () =>
                {
                    var priceTexts = new List<TextView>
                    {
                        View.FindViewById<TextView>(Resource.Id.packIncludes),
                        View.FindViewById<TextView>(Resource.Id.packDailyPrice),
                        View.FindViewById<TextView>(Resource.Id.packMonthlyPrice)

                    };

                    if (FontHelper.selectedLanguage.Equals("Burmese"))
                    {

                        View.FindViewById<TextView>(Resource.Id.packIncludes).Text = "( " + package.packCount.ToString() + " မဂၢဇင္းမ်ား )";
                        View.FindViewById<TextView>(Resource.Id.packDailyPrice).Text = package.price_daily + " KS/ ရက္";
                        View.FindViewById<TextView>(Resource.Id.packMonthlyPrice).Text = package.package_amount + " KS/ " + package.package_period.ToString() + " လ";
                        FontHelper.ChangeFontToZawgyiBold(Activity, priceTexts);

                    }
                    else if (FontHelper.selectedLanguage.Equals("English"))
                    {
                        View.FindViewById<TextView>(Resource.Id.packIncludes).Text = "( " + package.packCount.ToString() + " Magazines )";
                        View.FindViewById<TextView>(Resource.Id.packDailyPrice).Text = package.price_daily + " KS/ Day";
                        View.FindViewById<TextView>(Resource.Id.packMonthlyPrice).Text = package.package_amount + " KS/ " + package.package_period.ToString() + " Month";
                        FontHelper.ChangeFontToBold(Activity, priceTexts);
                    }

                    await LoadUI();
                    progressDialog.Dismiss();
                });
            };
            // Covers returning to a fragment that already holds a package: the list and price
            // labels are rendered straight away from memory, without waiting for DataPopulated.
            if (package != null)
            {
                LoadUI();

                var packTexts = new List<TextView>
                    {
                    View.FindViewById<TextView>(Resource.Id.packIncludes),
                    View.FindViewById<TextView>(Resource.Id.packDailyPrice),
                    View.FindViewById<TextView>(Resource.Id.packMonthlyPrice)

                    };

                if (FontHelper.selectedLanguage.Equals("Burmese"))
                {

                    View.FindViewById<TextView>(Resource.Id.packIncludes).Text = "( " + package.packCount.ToString() + " မဂၢဇင္းမ်ား )";
                    View.FindViewById<TextView>(Resource.Id.packDailyPrice).Text = package.price_daily + " KS/ ရက္";
                    View.FindViewById<TextView>(Resource.Id.packMonthlyPrice).Text = package.package_amount + " KS/ " + package.package_period.ToString() + " လ";
                    FontHelper.ChangeFontToZawgyiBold(Activity, packTexts);
                }
                else if (FontHelper.selectedLanguage.Equals("English"))
                {
                    View.FindViewById<TextView>(Resource.Id.packIncludes).Text = "( " + package.packCount.ToString() + " Magazines )";
                    View.FindViewById<TextView>(Resource.Id.packDailyPrice).Text = package.price_daily + " KS/ Day";
                    View.FindViewById<TextView>(Resource.Id.packMonthlyPrice).Text = package.package_amount + " KS/ " + package.package_period.ToString() + " Month";
                    FontHelper.ChangeFontToBold(Activity, packTexts);
                }
            }

            // A null validPackage means nothing has been loaded into this instance yet. Otherwise
            // the data is already present and only the saved list position needs restoring.
            if (validPackage == null)
            {
                LoadData();
            }
            else
            {
                LoadStateAndData();
            }
            base.OnResume();
        }

        private async Task LoadUI()
        {
            AddNecessoryFont();
            // A pack with no daily price is treated as monthly-only. If price_daily is "" or "0",
            // the month radio is checked, the daily row is hidden and the monthly styling is
            // applied. A value such as "100" leaves both plans visible.
            if (string.IsNullOrEmpty(package.price_daily) || package.price_daily == "0")
            {
                View.FindViewById<RadioButton>(Resource.Id.rbMonth).Checked = true;
                View.FindViewById<RelativeLayout>(Resource.Id.rlday).Visibility = ViewStates.Gone;
                ChangeSelectionToMonthlyWithStyle();
            }
            ListView listView = View.FindViewById<ListView>(Resource.Id.lvChapters);
            if (listView != null)
            {
                // Removing before adding keeps exactly one ItemClick handler even though LoadUI
                // can run on every resume and on every DataPopulated event.
                listView.ItemClick -= ListItemClick;
                listView.ItemClick += ListItemClick;
            }

            View.FindViewById<TextView>(Resource.Id.titleMagazine).Text = FontHelper.GetLocaleString(package.package_title);
            // Products are sorted by the English part of their genre. ShowBook repeats the same
            // ordering to turn a clicked row back into a product, so the two sorts must stay
            // identical.
            List<ProductBook> formattedItems = package.Products.ToList().OrderBy(x => FontHelper.GetOnlyEnglishText(x.Genre)).ToList();
            listView.Adapter = new AddGenrewiseMagazines(Activity, 0, formattedItems.ToList());

            ImageView tb = View.FindViewById<ImageView>(Resource.Id.ivMagazine);
            // The pack image is taken from the first product's thumbnail; null-conditionals give
            // nulls rather than exceptions when there are no products.
            ImageHelper.SetImage(tb, formattedItems?.FirstOrDefault()?.Thumbnail, package?.Products?.FirstOrDefault()?.ID, Activity, "");

            // The list sits inside a scrolling layout, so its height is set to the sum of its
            // rows. Each row is built and measured with unspecified constraints (Measure(0, 0)).
            // For example, three rows of 120 px with a 2 px divider give 360 + 2 × 2 = 364 px.
            ViewGroup myGroup = listView;
            int totalHeight = 0;
            IListAdapter listAdapter = listView.Adapter;
            var itemsHeight = listAdapter.Count;

            for (int i = 0; i < listAdapter.Count; i++)
            {
                View listItem = listAdapter.GetView(i, null, myGroup);
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;

            }
            ViewGroup.LayoutParams params1 = listView.LayoutParameters;
            // There are Count − 1 dividers because they appear only between rows; RequestLayout
            // applies the new height.
            params1.Height = totalHeight + (listView.DividerHeight * (listAdapter.Count - 1));
            listView.LayoutParameters = params1;
            listView.RequestLayout();
        }

        /// <summary>
        /// Applies the language's bold font to the title, price, count, genre, header and plan
        /// labels, and a regular-bold font to one button. The null-conditional lookups put nulls in
        /// the lists if the fragment has no view.
        /// </summary>
        private void AddNecessoryFont()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var smallTexts = new List<TextView>
                        {
               View?.FindViewById<TextView>(Resource.Id.titleMagazine),
               View?.FindViewById<TextView>(Resource.Id.packMonthlyPrice),
               View?.FindViewById<TextView>(Resource.Id.packDailyPrice),
               View?.FindViewById<TextView>(Resource.Id.monthlyTxtCount),
               View?.FindViewById<TextView>(Resource.Id.genreV),
               View?.FindViewById<TextView>(Resource.Id.txtHeader),
               View?.FindViewById<TextView>(Resource.Id.dailyTxt),
               View?.FindViewById<TextView>(Resource.Id.monthlyTxt),
               View?.FindViewById<TextView>(Resource.Id.descMagazine),
                        };
                FontHelper.ChangeFontToBold(Activity, smallTexts);
                var buttonsList = new List<Button> {
                   View?.FindViewById<Button>(Resource.Id.btnAddMagazine),
                            };
                FontHelper.ChangeButtonFontToRegularBold(Activity, buttonsList);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var smallTexts = new List<TextView>
                        {
               View?.FindViewById<TextView>(Resource.Id.titleMagazine),
               View?.FindViewById<TextView>(Resource.Id.packMonthlyPrice),
               View?.FindViewById<TextView>(Resource.Id.packDailyPrice),
               View?.FindViewById<TextView>(Resource.Id.monthlyTxtCount),
               View?.FindViewById<TextView>(Resource.Id.genreV),
               View?.FindViewById<TextView>(Resource.Id.txtHeader),
               View?.FindViewById<TextView>(Resource.Id.dailyTxt),
               View?.FindViewById<TextView>(Resource.Id.monthlyTxt),
               View?.FindViewById<TextView>(Resource.Id.descMagazine),
                        };
                FontHelper.ChangeFontToZawgyiBold(Activity, smallTexts);
                var buttonsList = new List<Button> {
                   View?.FindViewById<Button>(Resource.Id.btnAddToWishlist),
                            };
                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, buttonsList);
            }

        }

        private void EventManagement()
        {
            // Not cancelable, so the user cannot dismiss it while the package loads; the timer
            // below or the data callbacks close it.
            progressDialog = new ProgressDialog(Activity, Resource.Style.Theme_Transparent_Dialog);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            // The timer closes the loading dialog after 3 seconds even if data has not arrived; it
            // is enabled here and fires only once.
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.AutoReset = false;

            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
            // OnProgressEvent has to switch to the UI thread before touching the dialog.
            timer.Elapsed += new System.Timers.ElapsedEventHandler(OnProgressEvent);
            timer.Interval = 3000;
            timer.Enabled = true;
            // Every handler here is removed before it is added because EventManagement runs on
            // each OnResume, and a second subscription would fire the subscribe flow twice per
            // tap.
            View.FindViewById<Button>(Resource.Id.btnSubscribePack).Click -= SevenDayTrialRequsted;
            View.FindViewById<Button>(Resource.Id.btnSubscribePack).Click += SevenDayTrialRequsted;

            btnAddToWishlist = View.FindViewById<Button>(Resource.Id.btnAddToWishlist);
            btnAddToWishlist.Click -= AddItemToWishlist;
            btnAddToWishlist.Click += AddItemToWishlist;

            // The whole daily and monthly rows act as plan selectors, so tapping anywhere on a row
            // sets its radio button and restyles both rows.
            View.FindViewById<RelativeLayout>(Resource.Id.rlday).Click -= ChangeSelectionToDaily;
            View.FindViewById<RelativeLayout>(Resource.Id.rlday).Click += ChangeSelectionToDaily;
            View.FindViewById<RelativeLayout>(Resource.Id.rlmonth).Click -= ChangeSelectionToMonthly;
            View.FindViewById<RelativeLayout>(Resource.Id.rlmonth).Click += ChangeSelectionToMonthly;

        }

        /// <summary>
        /// Sets the two radio buttons explicitly, so exactly one plan is checked no matter which
        /// was checked before.
        /// </summary>
        private void ChangeSelectionToMonthly(object sender, EventArgs e)
        {
            View.FindViewById<RadioButton>(Resource.Id.rbMonth).Checked = true;
            View.FindViewById<RadioButton>(Resource.Id.rbDay).Checked = false;
            ChangeSelectionToMonthlyWithStyle();
        }

        /// <summary>
        /// The chosen plan's label and price become bold and white, the other plan's become regular
        /// and colorTextBlue. Colors are set after the font branches, so they apply in any
        /// language.
        /// </summary>
        private void ChangeSelectionToMonthlyWithStyle()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var liST = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.monthlyTxt),
                    View.FindViewById<TextView>(Resource.Id.packMonthlyPrice)
                };

                FontHelper.ChangeFontToBold(Activity, liST);

                var smallList = new List<TextView>
                {
                     View.FindViewById<TextView>(Resource.Id.dailyTxt),
                     View.FindViewById<TextView>(Resource.Id.packDailyPrice)

                };

                FontHelper.ChangeFontToRegular(Activity, smallList);
            }

            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {


                var liST = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.monthlyTxt),
                    View.FindViewById<TextView>(Resource.Id.packMonthlyPrice)
                };

                FontHelper.ChangeFontToZawgyiBold(Activity, liST);

                var smallList = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.dailyTxt),
                    View.FindViewById<TextView>(Resource.Id.packDailyPrice)

                };

                FontHelper.ChangeFontToZawgyiRegular(Activity, smallList);

            }
            View.FindViewById<TextView>(Resource.Id.monthlyTxt).SetTextColor(Resources.GetColor(Resource.Color.white));
            View.FindViewById<TextView>(Resource.Id.packMonthlyPrice).SetTextColor(Resources.GetColor(Resource.Color.white));
            View.FindViewById<TextView>(Resource.Id.dailyTxt).SetTextColor(Resources.GetColor(Resource.Color.colorTextBlue));
            View.FindViewById<TextView>(Resource.Id.packDailyPrice).SetTextColor(Resources.GetColor(Resource.Color.colorTextBlue));
        }
        /// <summary>
        /// Mirror of ChangeSelectionToMonthly. The rbDay state set here is what SubscribePack and
        /// the analytics calls read to choose the daily price and frequency.
        /// </summary>
        private void ChangeSelectionToDaily(object sender, EventArgs e)
        {
            View.FindViewById<RadioButton>(Resource.Id.rbMonth).Checked = false;
            View.FindViewById<RadioButton>(Resource.Id.rbDay).Checked = true;
            ChangeSelectionToDailyWithStyle();
        }


        private void ChangeSelectionToDailyWithStyle()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var liST = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.dailyTxt),
                    View.FindViewById<TextView>(Resource.Id.packDailyPrice)
                };

                FontHelper.ChangeFontToBold(Activity, liST);

                var smallList = new List<TextView>
                {
                     View.FindViewById<TextView>(Resource.Id.monthlyTxt),
                     View.FindViewById<TextView>(Resource.Id.packMonthlyPrice)

                };

                FontHelper.ChangeFontToRegular(Activity, smallList);
            }

            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var liST = new List<TextView>
                {
                   View.FindViewById<TextView>(Resource.Id.dailyTxt),
                    View.FindViewById<TextView>(Resource.Id.packDailyPrice)
                };

                FontHelper.ChangeFontToZawgyiBold(Activity, liST);

                var smallList = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.monthlyTxt),
                    View.FindViewById<TextView>(Resource.Id.packMonthlyPrice)

                };
                FontHelper.ChangeFontToZawgyiRegular(Activity, smallList);
            }
            View.FindViewById<TextView>(Resource.Id.dailyTxt).SetTextColor(Resources.GetColor(Resource.Color.white));
            View.FindViewById<TextView>(Resource.Id.packDailyPrice).SetTextColor(Resources.GetColor(Resource.Color.white));
            View.FindViewById<TextView>(Resource.Id.monthlyTxt).SetTextColor(Resources.GetColor(Resource.Color.colorTextBlue));
            View.FindViewById<TextView>(Resource.Id.packMonthlyPrice).SetTextColor(Resources.GetColor(Resource.Color.colorTextBlue));
        }


        /// <summary>
        /// Activity is null once the fragment is detached, so the null-conditional skips the
        /// dismissal instead of throwing when the timer fires late.
        /// </summary>
        private void OnProgressEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            Activity?.RunOnUiThread(() =>
            {
                progressDialog.Dismiss();
            });
        }

        /// <summary>
        /// Called only by SevenDayTrialRequsted for a logged-in user with network access. It first
        /// stops if the pack is already in My Books, then shows the terms dialog, whose OK button
        /// requests a payment OTP.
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

            // Logs the subscribe attempt with the pack's category and id; the numeric codes are
            // passed through unchanged.
            DataManager.LogEvent("32", "From Mgazine Pack Page", package.Category, null, package?.Id?.ToString(), "3", null);

            // To display dialog for Confirmation
            AlertDialog.Builder alertLayout = new AlertDialog.Builder(context);
            alertLayout.SetCancelable(false);

            // To display dialog if this package already exist in MyBook
            if (await DataManager.IsProductPresentInMyBooks(StaticProperties.MagazinePackId))
            {
                // Already subscribed: the only button re-enables the subscribe button and sets
                // StaticProperties.LoadFromAPI before returning, so no payment is requested.
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.subscription_exist)));
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.error_button_d)), (senderAlert, args) =>
                {
                    currentBuyButton.Enabled = true;
                    StaticProperties.LoadFromAPI = true;
                });
                alertLayout.Show();
                return;
            }

            // The terms dialog is built on the UI thread because this method resumes after an
            // await.
            Activity.RunOnUiThread(() =>
            {
                // A local view, not the viewInflated field; it holds the terms text and a WebView
                // that loads a bundled HTML terms page for the current language.
                View viewInflated = LayoutInflater.From(Activity).Inflate(Resource.Layout.SubscriptionTermsDialog, null);
                alertLayout.SetView(viewInflated);

                WebView wv = viewInflated.FindViewById<WebView>(Resource.Id.webview);

                var smallTexts = new List<TextView>
               {

                   viewInflated?.FindViewById<TextView>(Resource.Id.yesNo),
                    viewInflated?.FindViewById<TextView>(Resource.Id.terms),
                };

                // Both start empty, so in an unsupported language the dialog buttons show no text.
                string negative_text = "";
                string positive_text = "";

                if (FontHelper.selectedLanguage == "English")
                {
                    negative_text = "Cancel";
                    positive_text = "Ok";
                    viewInflated.FindViewById<TextView>(Resource.Id.yesNo).Text = "Are you sure you want to subscribe this package?";
                    viewInflated.FindViewById<TextView>(Resource.Id.terms).Text = "Terms and Conditions";
                    FontHelper.ChangeFontToBold(Activity, smallTexts);
                    wv.LoadUrl("file:///android_asset/SubscriptionTermsEn.html");
                }
                else if (FontHelper.selectedLanguage == "Burmese")
                {
                    negative_text = "ပယ္ဖ်က္သည္။";
                    positive_text = "အုိေက။";
                    viewInflated.FindViewById<TextView>(Resource.Id.yesNo).Text = "သင္ဤလေပးအစီအစဥ္ကို\u00A0စာရင္းသြင္းဖို႕\u00A0ေသခ်ာၿပီလား?";
                    viewInflated.FindViewById<TextView>(Resource.Id.terms).Text = "လိုက္နာရန္ စည္းမ်ဥ္းမ်ားႏွင့္ အေျခအေနမ်ား";
                    FontHelper.ChangeFontToZawgyiBold(Activity, smallTexts);
                    wv.LoadUrl("file:///android_asset/SubscriptionTermsMy.html");
                }

                // On click negative
                alertLayout.SetNegativeButton(FontHelper.TypefaceMethod(tf, negative_text), (senderAlert, args) =>
                {
                    currentBuyButton.Enabled = true;
                });

                // Builds a form-style query string from the stored pack id, prices and mobile
                // number. A monthly example is
                // "lang_product=en&product_id=…&price=…&mobile_number=…&purchase_type=…&subscription_type=magazine&product_thumbnail=&frequency=m".
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, positive_text), async (senderAlert, args) =>
                {
                    string frequency = "";
                    string uri = "";
                    string field_app_master_price = "";
                    string field_app_per_day_price = "";
                    string locale_product = "";

                    if (FontHelper.selectedLanguage.Equals("English"))
                    {
                        locale_product = "en";
                    }
                    else if (FontHelper.selectedLanguage.Equals("Burmese"))
                    {
                        locale_product = "my";
                    }

                    field_app_master_price = StaticProperties.MagazinePackPrice;
                    field_app_per_day_price = StaticProperties.MagazinePackDailyPrice;

                    // Monthly is the default: any state other than rbDay checked sends the pack
                    // price with frequency m; the daily branch differs only in price and frequency
                    // d.
                    if (!View.FindViewById<RadioButton>(Resource.Id.rbDay).Checked)
                    {

                        /// price - for package
                        uri = "lang_product=" + locale_product;

                        uri += "&product_id=" + StaticProperties.MagazinePackId;
                        uri += "&price=" + field_app_master_price;
                        uri += "&mobile_number=" + DataManager.MobileNumber;
                        uri += "&purchase_type=" + (int)PurchaseType.Pack;
                        uri += "&subscription_type=magazine";
                        uri += "&product_thumbnail=";
                        uri += "&frequency=m";
                    }
                    else
                    {
                        uri = "lang_product=" + locale_product;
                        uri += "&product_id=" + StaticProperties.MagazinePackId;
                        uri += "&price=" + field_app_per_day_price;
                        uri += "&mobile_number=" + DataManager.MobileNumber;
                        uri += "&purchase_type=" + (int)PurchaseType.Pack;
                        uri += "&subscription_type=magazine";
                        uri += "&product_thumbnail=";
                        uri += "&frequency=d";
                    }
                    // A null response is treated as the OTP service being unreachable. The note
                    // dialog's OK button re-enables the subscribe button and the flow stops.
                    var response = await DataManager.SendOTPForPayment(uri);
                    if (response == null)
                    {
                        var a = new Android.Support.V7.App.AlertDialog.Builder(context);
                        a.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.OTPnote)) + "!!!");
                        a.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_button_d)), async (s, arg) =>
                        {
                            currentBuyButton.Enabled = true;
                        });
                        a.Show();
                        return;
                    }

                    // Prepared for every response but shown only in the else branch below,
                    // carrying the server's errorDesc.
                    AlertDialog.Builder errorAlert = new AlertDialog.Builder(Activity);
                    errorAlert.SetCancelable(false);
                    errorAlert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.error_button_d)), (s, o) =>
                    {
                    });

                    // error_code 0 means an OTP was sent, so the code entry dialog opens; any
                    // other code shows the error and re-enables the subscribe button.
                    if (response.error_code == 0)
                    {
                        // Stored in the field rather than a local so
                        // HandleDialogPositiveButtonClick can later read the entered code from
                        // this layout.
                        this.viewInflated = LayoutInflater.From(context).Inflate(Resource.Layout.OTPDialog, null);
                        using (Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(context))
                        {
                            alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_dialog_title)));
                            alert.SetView(this.viewInflated);
                            alert.SetCancelable(false);
                            // The OK and Resend buttons get null listeners here and are wired
                            // below, after the dialog has been shown.
                            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_button_d)), (System.EventHandler<DialogClickEventArgs>)null);
                            alert.SetNeutralButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.resend)), (System.EventHandler<DialogClickEventArgs>)null);
                            alert.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel_n)), (object s, DialogClickEventArgs o) =>
                            {
                                currentBuyButton.Enabled = true;
                            });
                            testDialog = alert.Create();
                            testDialog.Show();
                        };
                        // GetButton returns the buttons only after Show. Click handlers attached
                        // directly to the buttons replace the dialog's default listener, so the
                        // dialog stays open after a wrong code or a resend.
                        Button d = testDialog.GetButton((int)DialogButtonType.Positive);
                        Button n = testDialog.GetButton((int)DialogButtonType.Neutral);
                        // Saved before the handlers are wired, because both verify and resend send
                        // this id back.
                        transId = response.transId;
                        d.Click -= HandleDialogPositiveButtonClick;
                        d.Click += HandleDialogPositiveButtonClick;
                        n.Click -= HandleDialogResendButtonClick;
                        n.Click += HandleDialogResendButtonClick;
                    }
                    else
                    {
                        errorAlert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_title)));
                        errorAlert.SetMessage(FontHelper.TypefaceMethod(tf, response.errorDesc));
                        currentBuyButton.Enabled = true;
                        errorAlert.Show();
                    }

                });
                alertLayout.Show();

            });
        }

        /// <summary>
        /// Requires network access and a login. A logged-out user is sent to a sign-in screen,
        /// using UserLogin with the known mobile number when one is found, otherwise Login, and the
        /// wishlist is not changed.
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

            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetCancelable(false);
            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.error_button_d)), (senderAlert, args) =>
            {

            });
            if (NetworkHelper.IsNetworkAvailable())
            {
                if (!DataManager.IsLoggedIn)
                {
                    // IF user is not logged in, check if we already have his/her msisdn
                    LoginResponse response = await DataManager.GetMSISDN();
                    if (response.MSISDN_found == 1)
                    {
                        // User can just input OTP and logged IN

                        Intent intent = new Intent(context, typeof(UserLogin));
                        intent.PutExtra("UserMobile", response.MSISDN);
                        StartActivity(intent);
                    }
                    else
                    {
                        // User has to input msisdn to receive OTP
                        context.StartActivity(typeof(Login));
                    }
                    // Ends the handler after starting sign-in, so the wishlist request is never
                    // sent for a user who was not logged in.
                    return;
                }


                DataManager.LogEvent("15", "From Mgazine Pack Page", package.Category, null, package?.Id?.ToString(), "3", null);
                AnalyticsHelper.ButtonFromPDPTapped("Add to Wishlist", FontHelper.GetLocaleString(package?.package_title));

                AlertDialog.Builder alertLayout = new AlertDialog.Builder(context);

                Activity.RunOnUiThread(async () =>
                {
                    // Sends "0" and the pack id, then reads the first result. An error value of 1
                    // shows the failure message; any other value counts as success.
                    ResponseFormatModel response = (await DataManager.WishlistPostDeleteFunction("0", package.Id)).Result.FirstOrDefault();
                    if (response.error == 1)
                    {
                        alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.alert_post_wishlist_error)));
                        alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.error_button_d)), (senderAlert, args) =>
                        {

                        });
                        alertLayout.Show();
                    }
                    else
                    {
                        alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.alert_post_wishlist_success)));
                        alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.error_button_d)), (senderAlert, args) =>
                        {

                        });
                        // currentBuyButton is null until a subscribe tap has happened, hence the
                        // check before re-enabling it.
                        if (currentBuyButton != null)
                        {
                            currentBuyButton.Enabled = true;
                        }
                        alertLayout.Show();
                    }
                });
            }
            else
            {
                alert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.alert_error_network_title)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.alert_error_network)));
                alert.Show();
            }


        }

        /// <summary>
        /// Handles OK in the OTP dialog. It verifies the entered code against transId and, on
        /// success, logs the plan analytics and offers a path to My Books.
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

            EditText editValue = (EditText)viewInflated.FindViewById(Resource.Id.editValue);
            // An empty code returns silently; the dialog stays open because its default dismiss
            // listener was replaced.
            if (string.IsNullOrEmpty(editValue.Text)) return;
            PaymentResponseModel response = await DataManager.VerifyOTPForPayment(transId, editValue.Text);
            if (response.error_code == 0)
            {

                // The analytics calls pair the checked plan with its matching price and label:
                // daily with MagazinePackDailyPrice, monthly with MagazinePackPrice.
                if (View.FindViewById<RadioButton>(Resource.Id.rbDay).Checked)
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(package?.Id,
                    "Magazine", StaticProperties.MagazinePackDailyPrice, "Daily");
                    FacebookAnalytics.LogSubscriptionEvent(package?.Id, "Magazine",
                StaticProperties.MagazinePackDailyPrice, "Daily");
                }
                else if (View.FindViewById<RadioButton>(Resource.Id.rbMonth).Checked)
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(package?.Id,
               "Magazine", StaticProperties.MagazinePackPrice, "Monthly");

                    FacebookAnalytics.LogSubscriptionEvent(package?.Id, "Magazine",
                StaticProperties.MagazinePackPrice, "Monthly");
                }

                Android.Support.V7.App.AlertDialog.Builder alert = new Android.Support.V7.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_button_d)), async (sndr, arg) =>
                {
                    // Closes the OTP dialog, sets LoadFromAPI, and opens MainActivity with the
                    // fragmentToLoad extra set to MyBooksSection.
                    testDialog.Dismiss();
                    currentBuyButton.Enabled = true;
                    StaticProperties.LoadFromAPI = true;
                    Intent i = new Intent(context, typeof(MainActivity));
                    i.PutExtra("fragmentToLoad", "MyBooksSection");
                    StartActivity(i);
                });
                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.success)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, "Transaction Successful."));
                alert.Show();
            }
            else
            {

                // On a failed verification the OTP dialog stays open behind this alert, so the
                // user can retype or resend the code.
                var alert = new Android.Support.V7.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetPositiveButton(context.Resources.GetString(Resource.String.error_button_d), async (sndr, arg) =>
                {
                    currentBuyButton.Enabled = true;
                });
                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_title)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, response.errorDesc));
                alert.Show();

            }
        }

        /// <summary>
        /// Handles Resend in the OTP dialog. It asks for a new code under the same transId and
        /// shows the outcome without closing the OTP dialog.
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
            // OTP servrer down handling message
            PaymentResponseModel response = await DataManager.ResendOTPForPayment(transId);
            if (response == null)
            {
                var a = new Android.Support.V7.App.AlertDialog.Builder(context);
                a.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.OTPnote)));
                a.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_button_d)), async (s, arg) =>
                {
                });
                a.Show();
                return;
            }

            // Both 0 and 506 are reported to the user as a successful send; any other code shows
            // the server's errorDesc.
            if (response.error_code == 0 || response.error_code == 506)
            {
                var alert2 = new Android.Support.V7.App.AlertDialog.Builder(context);
                alert2.SetCancelable(false);
                alert2.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_button_d)), async (s, o) =>
                {
                    currentBuyButton.Enabled = true;
                });
                alert2.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.success)));
                alert2.SetMessage("OTP sent successfully");
                alert2.Show();
            }
            else
            {
                var alert = new Android.Support.V7.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_button_d)), async (s, o) =>
                {
                    currentBuyButton.Enabled = true;
                });
                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_title)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, response.errorDesc));
                alert.Show();
            }

        }

        /// <summary>
        /// Tap handler for the subscribe button. It disables the button and records it in
        /// currentBuyButton, then sends the user to sign-in, shows a network error, or logs the
        /// chosen plan and starts SubscribePack.
        /// </summary>
        async void SevenDayTrialRequsted(object sender, EventArgs e)
        {
            Typeface tf = null;
            Button btn = sender as Button;
            // sender is cast with as and used without a null check, so this handler relies on
            // being attached only to Button click events.
            btn.Enabled = false;
            currentBuyButton = btn;


            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetCancelable(false);
            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.error_button_d)), (senderAlert, args) =>
            {

            });
            if (NetworkHelper.IsNetworkAvailable())
            {
                if (!DataManager.IsLoggedIn)
                {
                    // The button is enabled again for the return from sign-in.
                    btn.Enabled = true;
                    // IF user is not logged in, check if we already have his/her msisdn
                    LoginResponse response = await DataManager.GetMSISDN();
                    if (response.MSISDN_found == 1)
                    {
                        // User can just input OTP and logged IN

                        Intent intent = new Intent(context, typeof(UserLogin));
                        intent.PutExtra("UserMobile", response.MSISDN);
                        StartActivity(intent);
                    }
                    else
                    {
                        // User has to input msisdn to receive OTP
                        context.StartActivity(typeof(Login));
                    }
                }
                else
                {
                    if (View.FindViewById<RadioButton>(Resource.Id.rbDay).Checked)
                    {
                        AnalyticsHelper.Subscribe(package?.package_title, "Magazine", "Daily");
                    }
                    else if (View.FindViewById<RadioButton>(Resource.Id.rbMonth).Checked)
                    {
                        AnalyticsHelper.Subscribe(package?.package_title, "Magazine", "Monthly");
                    }
                  // Awaited before SubscribePack, whose first step asks DataManager whether the
                  // pack is already in My Books.
                  await  DataManager.GetMyBooks();
                    SubscribePack();
                }
            }
            else
            {
                // No network: the button is re-enabled and a network error alert is shown; nothing
                // is requested.
                btn.Enabled = true;
                alert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.alert_error_network_title)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.alert_error_network)));
                alert.Show();
            }
        }

        /// <summary>
        /// Runs the load inside Task.Run, so the assignments and the DataPopulated event happen off
        /// the UI thread. Only the no-data branch touches views, through RunOnUiThread.
        /// </summary>
        private async void LoadData()
        {
            await Task.Run(async () =>
            {
                // Fetches when no magazine package is cached or when the cached journal package
                // has no Id. Otherwise it reuses the cached magazine package without a network
                // call.
                if (StaticProperties.ValidMagazinePackage == null || StaticProperties.ValidJournalPackage?.Id == null)
                {
                    validPackage = await DataManager.GetMagazinePackData();
                    StaticProperties.ValidMagazinePackage = validPackage;
                    package = validPackage;
                    // A package with a null Id is handled like a missing one, so DataPopulated
                    // fires only for a usable package.
                    if (package != null && package?.Id != null)
                    {
                        DataPopulated?.Invoke(Activity, true);
                    }
                    else
                    {
                        // No usable package: the pack header and list are hidden, the no-data
                        // layout is shown, and the loading dialog is dismissed right away instead
                        // of waiting for the timer.
                        Activity.RunOnUiThread(() =>
                        {
                            View.FindViewById<LinearLayout>(Resource.Id.ll1).Visibility = ViewStates.Gone;
                            View.FindViewById<ListView>(Resource.Id.lvChapters).Visibility = ViewStates.Gone;
                            View.FindViewById<LinearLayout>(Resource.Id.llNoDataFoundSubCat).Visibility = ViewStates.Visible;
                            progressDialog.Dismiss();
                        });
                    }
                }
                else
                {
                    validPackage = StaticProperties.ValidMagazinePackage;
                    package = StaticProperties.ValidMagazinePackage;
                    DataPopulated?.Invoke(Activity, true);
                }

            });
        }

        private void ListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The item id is used as the position in the sorted product list; see ShowBook.
            ShowBook(e.Id);
        }

        private void ShowBook(long id)
        {
            // Re-sorts the products with the same key as LoadUI, so the id indexes the product the
            // user tapped. An id outside the list would throw.
            List<ProductBook> formattedBookList = validPackage.Products.ToList()
                .OrderBy(x => FontHelper.GetOnlyEnglishText(x.Genre)).ToList();
            ProductBook detailBook = formattedBookList.ToList()[(int)id];

            Intent intent = new Intent(Activity, typeof(PackProductPDP));

            if (NetworkHelper.IsNetworkAvailable())
            {
                // The click is logged only when the network is available; opening the detail
                // screen does not depend on it.
                AnalyticsHelper.ProductClickedFromMagazinePack("Click_on_thumbnail_of_magazine",
                 FontHelper.GetLocaleString(detailBook?.Title), "Clicked from magazine pack page ( All books page)");
            }

            // The product is passed to PackProductPDP as a JSON string under the OBJECT extra,
            // along with the pack's item count.
            string MyJson = Newtonsoft.Json.JsonConvert.SerializeObject(detailBook);
            intent.PutExtra("OBJECT", MyJson);

            int packageCount = validPackage.packCount;
            intent.PutExtra("PackageItemCount", packageCount);
            // Started through the activity with request code 1, so any result goes to the
            // activity's OnActivityResult.
            Activity.StartActivityForResult(intent, 1);

        }
    }
}
