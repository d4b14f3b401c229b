/*
 * Shows one journal subscription package and lets the user subscribe to it with a one-time code or
 * add it to a wishlist. On each resume it builds a loading dialog and wires the buttons, then
 * loads the package on a background task, either from StaticProperties.ValidJournalPackage or from
 * App.DataManager.GetJournalPackData. It raises DataPopulated when the package is ready, and that
 * handler fills the price labels and product list on the UI thread. Subscribing runs in order: the
 * network and login checks, a confirmation dialog with terms, SendOTPForPayment, and then an OTP
 * dialog whose OK and Resend buttons use the stored transId. The fields package, validPackage,
 * transId, viewInflated, testDialog and currentBuyButton carry state between these steps, and
 * FontHelper.selectedLanguage chooses the English or Burmese texts and fonts.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.DataLib.Helpers;
using Android.Graphics;
using CALLENEX.Droid.Helpers;
using System.Timers;
using System.Text;
using Java.Security;
using Javax.Crypto.Spec;
using Javax.Crypto;
using System.Security.Cryptography;
using Android.Support.V7.App;
using Android.Content;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.SupportingClasses;
using Newtonsoft.Json;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace CALLENEX.Droid.Fragments
{
    public class Journal : Fragment
    {
        Button btnSubscribe;
        /// <summary>
        /// Assigned in EventManagement from the wishlist button and hooked to AddItemToWishlist.
        /// </summary>
        Button btnAddToWishlist;
        Button btnRead;
        /// <summary>
        /// Created again and shown by EventManagement on every resume. It is dismissed by the
        /// 3-second timer, by the DataPopulated handler once LoadUI finishes, or by the failure
        /// branch of LoadData, whichever runs.
        /// </summary>
        public ProgressDialog progressDialog;
        /// <summary>
        /// The package being shown. It is set only inside LoadData on a background thread and read
        /// by LoadUI, the price labels, the analytics calls and SubscribePack, so those need
        /// LoadData to have set it first.
        /// </summary>
        MagazinePackageHolder package;
        Context context;
        public Journal()
        {

        }
        /// <summary>
        /// context is used for assets, dialogs and intents throughout. It is assigned by this
        /// constructor, or from the Activity in OnCreate when the parameterless constructor was used.
        /// </summary>
        public Journal(Context context)
        {
            this.context = context;
        }
        #region Overriden activity lifecycle

        /// <summary>
        /// Transaction id returned by SendOTPForPayment when error_code is 0. Both the OTP verify
        /// handler and the resend handler send it back, so it has to be set before they can run.
        /// </summary>
        string transId;

        /// <summary>
        /// The inflated VerifyOTP layout inside the OTP dialog. HandleDialogPositiveButtonClick
        /// reads the otpCode field from it.
        /// </summary>
        View viewInflated;
        /// <summary>
        /// The OTP dialog. Only the OK button of the success dialog dismisses it; its Cancel button
        /// closes it through the builder's negative handler.
        /// </summary>
        AlertDialog testDialog;
        /// <summary>
        /// The button that started the subscribe flow. It stays disabled while dialogs are open,
        /// and each dialog handler that ends or abandons the flow enables it again through this
        /// field.
        /// </summary>
        Button currentBuyButton;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When the parameterless constructor is used, context is still null here, so the
            // hosting Activity takes its place before any asset or dialog code runs.
            if (context == null)
                context = Activity;

        }

        /// <summary>
        /// Raised by LoadData from a background thread, with the Activity as sender and true as the
        /// value, once a package with a non-null Id is available. The handler added in OnResume
        /// moves the UI work to the main thread.
        /// </summary>
        public event EventHandler<bool> DataPopulated;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.journal, container, false);

            return view;
        }
        /// <summary>
        /// Scroll and selection state of the product list. OnPause saves it and LoadStateAndData
        /// applies it again on the next resume.
        /// </summary>
        IParcelable state;
        /// <summary>
        /// Non-null once a package has been loaded. OnResume skips LoadData when it is set, and
        /// ShowBook reads the products from it.
        /// </summary>
        MagazinePackageHolder validPackage;
        public override void OnPause()
        {



            // The null-conditional call leaves state null when the list is missing, and in that
            // case LoadStateAndData skips the restore.
            var list = this.View.FindViewById<ListView>(Resource.Id.list);
            state = list?.OnSaveInstanceState();
            base.OnPause();

        }   /// <summary>
            /// Always gets last state after coming back to screen
            /// </summary>
        async void LoadStateAndData()
        {
            //if state has been stored, load and apply it
            if (state != null)
            {
                var list = View.FindViewById<ListView>(Resource.Id.list);
                // This runs after LoadData has only been started, so it is the list's current
                // adapter that receives the saved position.
                list.OnRestoreInstanceState(state);
            }
        }
        /// <summary>
        /// Sets the textView5 label from the txt_package string resource.
        /// </summary>
        void AddLanguageChange()
        {
            View.FindViewById<TextView>(Resource.Id.textView5).Text
                = Activity.Resources.GetString(Resource.String.txt_package);
        }

        public override void OnResume()
        {
            var noData = Activity.Resources.GetString(Resource.String.no_data);
            var myBooksTitle = Activity.FindViewById<TextView>(Resource.Id.myBooksTitle);
            // The three header labels and the read button are collected so that FontHelper can
            // apply the bold font for the language in one call.
            List<TextView> textsToChange = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.textView1),
                    View.FindViewById<TextView>(Resource.Id.textView2),
                    View.FindViewById<TextView>(Resource.Id.textView3)
                };
            List<Button> buttonsToChange = new List<Button>
                {
                    View.FindViewById<Button>(Resource.Id.btnRead)
                };
            // Any language value other than "Burmese" gets the English header texts. The price
            // labels further down, however, are filled only for the exact values "Burmese" and
            // "English".
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                View.FindViewById<TextView>(Resource.Id.textView1).Text = "ဂ်ာနယ္အစုံ - လုံးဖတ္ရႈႏုိင္ပါသည္။";
                View.FindViewById<TextView>(Resource.Id.textView2).Text = @"ေန႔စဥ္";
                View.FindViewById<TextView>(Resource.Id.textView3).Text = @"လစဥ္";
                View.FindViewById<Button>(Resource.Id.btnRead).Text = "လေပးယူသည္။";
                myBooksTitle.Text = @"ဂ်ာနယ္ လေပးအစီအစဥ္";

                FontHelper.ChangeFontToZawgyiBold(Activity, textsToChange);
                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, buttonsToChange);

                // context is the Context from the second constructor or the Activity, and is used
                // here for font assets.
                var font = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                myBooksTitle.Typeface = font;
            }
            else
            {
                View.FindViewById<TextView>(Resource.Id.textView1).Text = "Journals Pack - All you can read";
                View.FindViewById<TextView>(Resource.Id.textView2).Text = "Daily Plan";
                View.FindViewById<TextView>(Resource.Id.textView3).Text = "Monthly Plan";
                View.FindViewById<Button>(Resource.Id.btnRead).Text = "Subscribe";
                myBooksTitle.Text = "Journal Package";

                FontHelper.ChangeFontToBold(Activity, textsToChange);
                FontHelper.ChangeButtonFontToRegularBold(Activity, buttonsToChange);

                var font = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                myBooksTitle.Typeface = font;
            }
           
            // Clears the activity title, because the journalTitle label in the layout shows the
            // package name instead.
            Activity.Title = "";

            // Must run before LoadData, because it creates progressDialog, which the DataPopulated
            // handler and the failure path of LoadData both dismiss.
            EventManagement();

            // package is already set when the user comes back to a fragment that has loaded once,
            // so the UI is drawn straight away without waiting for LoadData.
            if (package != null)
            {
                // Not awaited. LoadUI runs synchronously up to its first await, the login check,
                // so the list and the daily/monthly layout are set up before the labels below are
                // written.
                LoadUI();

                List<TextView> textsToChange2 = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.txtBookCount),
                    View.FindViewById<TextView>(Resource.Id.txtPriceDaily),
                    View.FindViewById<TextView>(Resource.Id.txtPriceMonthly)
                };

                if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    // Example: packCount 12, price_daily "100", package_amount "3000" and
                    // package_period "1" give "( 12 Journals )", "100 KS/ Day" and "3000 KS/ 1
                    // Month" in English. The Burmese branch puts the same numbers into Burmese
                    // text.
                    View.FindViewById<TextView>(Resource.Id.txtBookCount).Text = "( " + package.packCount + " " + "ဂ်ာနယ္မ်ား )";
                    View.FindViewById<TextView>(Resource.Id.txtPriceDaily).Text = package.price_daily + " " + "KS/ ရက္";
                    View.FindViewById<TextView>(Resource.Id.txtPriceMonthly).Text = package.package_amount + " " + "KS/" + " " + package.package_period + " လ";

                    FontHelper.ChangeFontToZawgyiBold(Activity, textsToChange2);
                }
                else if (FontHelper.selectedLanguage.Equals("English"))
                {
                    View.FindViewById<TextView>(Resource.Id.txtBookCount).Text = "( " + package.packCount + " " + "Journals )";
                    View.FindViewById<TextView>(Resource.Id.txtPriceDaily).Text = package.price_daily + " " + "KS/ Day";
                    View.FindViewById<TextView>(Resource.Id.txtPriceMonthly).Text = package.package_amount + " " + "KS/ " + package.package_period + " Month";

                    FontHelper.ChangeFontToBold(Activity, textsToChange2);
                }
            }

            // This handler runs whenever LoadData raises DataPopulated. It posts to the UI thread
            // because the event is raised inside Task.Run.
            DataPopulated += (s, e) =>
            {
              
                Activity.RunOnUiThread(async () =>
                {
                    // The labels are looked up again inside the UI-thread callback. The same
                    // fill-in as the package branch above is repeated here for the first load.
                    List<TextView> textsToChange2 = new List<TextView>
                {
                    View.FindViewById<TextView>(Resource.Id.txtBookCount),
                    View.FindViewById<TextView>(Resource.Id.txtPriceDaily),
                    View.FindViewById<TextView>(Resource.Id.txtPriceMonthly)
                };

                    if (FontHelper.selectedLanguage.Equals("Burmese"))
                    {

                        View.FindViewById<TextView>(Resource.Id.txtBookCount).Text = "( " + package.packCount + " " + "ဂ်ာနယ္မ်ား )";
                        View.FindViewById<TextView>(Resource.Id.txtPriceDaily).Text = package.price_daily + " " + "KS/ ရက္";
                        View.FindViewById<TextView>(Resource.Id.txtPriceMonthly).Text = package.package_amount + " " + "KS/" + " " + package.package_period + " လ";

                        FontHelper.ChangeFontToZawgyiBold(Activity, textsToChange2);
                    }
                    else if (FontHelper.selectedLanguage.Equals("English"))
                    {
                        View.FindViewById<TextView>(Resource.Id.txtBookCount).Text = "( " + package.packCount + " " + "Journals )";
                        View.FindViewById<TextView>(Resource.Id.txtPriceDaily).Text = package.price_daily + " " + "KS/ Day";
                        View.FindViewById<TextView>(Resource.Id.txtPriceMonthly).Text = package.package_amount + " " + "KS/ " + package.package_period + " Month";

                        FontHelper.ChangeFontToBold(Activity, textsToChange2);
                    }
                    // Awaited so that the loading dialog closes only after the list is built and
                    // the my-books check has finished.
                    await LoadUI();
                    progressDialog.Dismiss();
                });

            };



            // LoadData runs only until a package has been loaded. Later resumes use the package
            // branch above instead.
            if (validPackage == null)
            {

                LoadData();
                

            }

            // Runs after LoadData has only been started, so any saved list state is applied
            // straight away.
            LoadStateAndData();



            base.OnResume();
        }
#endregion
        /// <summary>
        /// Needs package to be non-null, because it reads package.price_daily and package.Products
        /// directly. When price_daily is empty or "0", the daily option is hidden and the monthly
        /// option is selected and styled, so only the monthly plan can be chosen.
        /// </summary>
        async Task LoadUI()
        {
            AddNecessoryFont();
            if (string.IsNullOrEmpty(package.price_daily) || package.price_daily == "0")
            {
                View.FindViewById<RadioButton>(Resource.Id.radioButton2).Checked = true;
                View.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutDaily).Visibility = ViewStates.Gone;
                ChangeSelectionToMonthlyWithStyle();
            }
            var list = View.FindViewById<ListView>(Resource.Id.list);
            if (list != null)
            {
                // Removing the handler before adding it keeps exactly one ItemClick handler,
                // however often LoadUI runs.
                list.ItemClick -= this.ListItemClick;
                list.ItemClick += this.ListItemClick;
            }
            View.FindViewById<TextView>(Resource.Id.journalTitle).Text = package.package_title.GetLocaleString();
            // Products are sorted by the English text of their genre. ShowBook sorts with the same
            // key, so a row's index points to the same product in both places.
            var books = package.Products.ToList().OrderBy(x=>x.Genre.GetOnlyEnglishText());
            list.Adapter = new AddGenrewiseMagazines(Activity, 0,  books.ToList());

            var imageView = View.FindViewById<ImageView>(Resource.Id.journalThumbnail);
            // The thumbnail comes from the first product in sorted order, while the id comes from
            // the first product in the package's own order.
            string  postName = books?.FirstOrDefault()?.Thumbnail;
            string id = package?.Products?.FirstOrDefault()?.ID;
            ImageHelper.SetImage(imageView, postName,id, Activity,"");


            // Each row is measured with an unspecified size (0, 0) and the heights are added up,
            // together with the dividers between rows. Example: 3 rows of 200 px with 2 px
            // dividers give 600 + 2 × 2 = 604 px, so every row is shown at full length inside the
            // page.
            ViewGroup viewGroup = list;
            int totalHeight = 0;
            for (int i = 0; i < (list.Adapter).Count; i++)
            {
                View listItem = list.Adapter.GetView(i, null, viewGroup);
                listItem.Measure(0, 0);
                totalHeight += listItem.MeasuredHeight;
            }

            var _params = list.LayoutParameters;
            _params.Height = totalHeight + (list.DividerHeight * (list.Adapter.Count - 1));
            list.LayoutParameters = _params;
            list.RequestLayout();

            // For a logged-in user, the book list is refreshed first, and the subscribe button is
            // hidden if the journal pack is already among the user's books.
            if (App.DataManager.IsLoggedIn)
            {
                await App.DataManager.GetMyBooks();

                if (await App.DataManager.IsProductPresentInMyBooks(StaticProperties.JournalPackId))
                    View.FindViewById<Button>(Resource.Id.btnJournalSubscribe).Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Shows a loading dialog that cannot be cancelled, with a 3-second fallback timer, and
        /// hooks the buttons and the daily/monthly rows. Each handler is removed before it is
        /// added, so repeated resumes never attach it twice.
        /// </summary>
        private void EventManagement()
        {
            // Progress Dialog
            progressDialog = new ProgressDialog(Activity, Resource.Style.ThemeOverlay_AppCompat_Dialog_Alert);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
            // OnProgressEvent posts the dismiss to the UI thread. Because AutoReset is false, it
            // fires only once.
            Timer timer = new Timer();
            //Assign Elapsed Event
            timer.Elapsed += new
            ElapsedEventHandler(this.OnProgressEvent);
            //define Interval
            timer.Interval = 3000;
            timer.AutoReset = false;
            //allow the timer to raise event
            timer.Enabled = true;

            // The read button starts the subscribe flow in SevenDayTrialRequsted.
            View.FindViewById<Button>(Resource.Id.btnRead).Click -= SevenDayTrialRequsted;
            View.FindViewById<Button>(Resource.Id.btnRead).Click += SevenDayTrialRequsted;


            btnAddToWishlist = View.FindViewById<Button>(Resource.Id.rBWishlist);
            btnAddToWishlist.Click -= AddItemToWishlist;
            btnAddToWishlist.Click += AddItemToWishlist;

            // Tapping anywhere in a plan's row selects that plan, not only on its radio button.
            View.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutDaily).Click -= ChangeSelectionToDaily;
            View.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutDaily).Click += ChangeSelectionToDaily;

            View.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutMonthly).Click -= ChangeSelectionToMonthly;
            View.FindViewById<RelativeLayout>(Resource.Id.relativeLayoutMonthly).Click += ChangeSelectionToMonthly;



        }
        /// <summary>
        /// Selects the monthly radio button, clears the daily one, then applies the highlight
        /// style.
        /// </summary>
        void ChangeSelectionToMonthly(object sender, EventArgs e)
        {
            View.FindViewById<RadioButton>(Resource.Id.radioButton2).Checked = true;
            View.FindViewById<RadioButton>(Resource.Id.radioButton1).Checked = false;
            ChangeSelectionToMonthlyWithStyle();
        }
        /// <summary>
        /// Gives the monthly label and price the bold font and the magenta color, and sets the
        /// daily pair to the regular font and dark gray. For a language other than English or
        /// Burmese, only the colors change.
        /// </summary>
        void ChangeSelectionToMonthlyWithStyle()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> textsToChange = new List<TextView>
                    {
                        View.FindViewById<TextView>(Resource.Id.textView3),
                        View.FindViewById<TextView>(Resource.Id.txtPriceMonthly)
                    };
                FontHelper.ChangeFontToBold(Activity, textsToChange);
                List<TextView> textsToChange2 = new List<TextView>
                    {
                        View.FindViewById<TextView>(Resource.Id.textView2),
                        View.FindViewById<TextView>(Resource.Id.txtPriceDaily)
                    };
                FontHelper.ChangeFontToRegular(Activity, textsToChange2);

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> textsToChange = new List<TextView>
                    {
                        View.FindViewById<TextView>(Resource.Id.textView3),
                        View.FindViewById<TextView>(Resource.Id.txtPriceMonthly)
                    };
                FontHelper.ChangeFontToZawgyiBold(Activity, textsToChange);
                List<TextView> textsToChange2 = new List<TextView>
                    {
                        View.FindViewById<TextView>(Resource.Id.textView2),
                        View.FindViewById<TextView>(Resource.Id.txtPriceDaily)
                    };
                FontHelper.ChangeFontToZawgyiRegular(Activity, textsToChange2);
            }

            // The colors are set for every language, outside the font branches.
            View.FindViewById<TextView>(Resource.Id.textView3).SetTextColor(Resources.GetColor(Resource.Color.magentaColor));
            View.FindViewById<TextView>(Resource.Id.txtPriceMonthly).SetTextColor(Resources.GetColor(Resource.Color.magentaColor));
            View.FindViewById<TextView>(Resource.Id.textView2).SetTextColor(Resources.GetColor(Resource.Color.darkgrayColor));
            View.FindViewById<TextView>(Resource.Id.txtPriceDaily).SetTextColor(Resources.GetColor(Resource.Color.darkgrayColor));
        }
        /// <summary>
        /// Mirror of the monthly selection: the daily label and price become bold and magenta, and
        /// the monthly pair becomes regular and dark gray.
        /// </summary>
        void ChangeSelectionToDaily(object sender, EventArgs e)
        {
            View.FindViewById<RadioButton>(Resource.Id.radioButton2).Checked = false;
            View.FindViewById<RadioButton>(Resource.Id.radioButton1).Checked = true;

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> textsToChange = new List<TextView>
                    {
                        View.FindViewById<TextView>(Resource.Id.textView2),
                        View.FindViewById<TextView>(Resource.Id.txtPriceDaily)
                    };

                FontHelper.ChangeFontToBold(Activity, textsToChange);

                List<TextView> textsToChange2 = new List<TextView>
                    {
                        View.FindViewById<TextView>(Resource.Id.textView3),
                        View.FindViewById<TextView>(Resource.Id.txtPriceMonthly)
                    };

                FontHelper.ChangeFontToRegular(Activity, textsToChange2);
            }

            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> textsToChange = new List<TextView>
                    {
                        View.FindViewById<TextView>(Resource.Id.textView2),
                        View.FindViewById<TextView>(Resource.Id.txtPriceDaily)
                    };

                FontHelper.ChangeFontToZawgyiBold(Activity, textsToChange);

                List<TextView> textsToChange2 = new List<TextView>
                    {
                        View.FindViewById<TextView>(Resource.Id.textView3),
                        View.FindViewById<TextView>(Resource.Id.txtPriceMonthly)
                    };

                FontHelper.ChangeFontToZawgyiRegular(Activity, textsToChange2);
            }

            View.FindViewById<TextView>(Resource.Id.textView2).SetTextColor(Resources.GetColor(Resource.Color.magentaColor));
            View.FindViewById<TextView>(Resource.Id.txtPriceDaily).SetTextColor(Resources.GetColor(Resource.Color.magentaColor));
            View.FindViewById<TextView>(Resource.Id.textView3).SetTextColor(Resources.GetColor(Resource.Color.darkgrayColor));
            View.FindViewById<TextView>(Resource.Id.txtPriceMonthly).SetTextColor(Resources.GetColor(Resource.Color.darkgrayColor));
        }
        /// <summary>
        /// Activity is null once the fragment is detached. In that case the null-conditional call
        /// skips the dismiss instead of throwing.
        /// </summary>
        private void OnProgressEvent(object sender, ElapsedEventArgs e)
        {
            Activity?.RunOnUiThread(() =>
            {
                progressDialog.Dismiss();
            });
        }
        /// <summary>
        /// Attached directly to the OTP dialog's OK button after the dialog is shown. This replaces
        /// the builder's click handling, so the dialog stays open on failure and on an empty code,
        /// and the user can type again.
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
            var otpCodeField = (EditText)viewInflated.FindViewById(Resource.Id.otpCode);

            // An empty code returns without any message, and the OTP dialog stays open.
            if (string.IsNullOrEmpty(otpCodeField.Text))
            {
                return;
            }
            var responseModel = await App.DataManager.VerifyOTPForPayment(transId, otpCodeField.Text);

            // error_code 0 means the code was accepted. The analytics event carries the daily or
            // the monthly price according to which radio button is checked.
            if (responseModel.error_code == 0)
            {
                if (View.FindViewById<RadioButton>(Resource.Id.radioButton1).Checked)
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(package?.Id, "Journal", StaticProperties.JournalPackDailyPrice, "Daily");
                    Analytics.FacebookAnalytics.LogSubscriptionEvent(package?.Id, "Journal", StaticProperties.JournalPackDailyPrice, "Daily");
                }
                    
                else if (View.FindViewById<RadioButton>(Resource.Id.radioButton2).Checked)
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(package?.Id, "Journal", StaticProperties.JournalPackPrice, "Monthly");
                    Analytics.FacebookAnalytics.LogSubscriptionEvent(package?.Id, "Journal", StaticProperties.JournalPackPrice, "Monthly");
                }

                // The success dialog's OK closes the OTP dialog, enables the buy button again and
                // sets LoadFromAPI. It then opens MainActivity with fragmentToLoad set to
                // "MyBooksSection".
                var successDialog = new AlertDialog.Builder(context);
                successDialog.SetCancelable(false);
                successDialog.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_ok)), async (sndr, arg) =>
                {
                    testDialog.Dismiss();
                    currentBuyButton.Enabled = true;
                    DataLib.Helpers.StaticProperties.LoadFromAPI = true;
                    
                    var i = new Intent(context, typeof(MainActivity));
                    i.PutExtra("fragmentToLoad", "MyBooksSection");
                    StartActivity(i);
                });
                successDialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.sucess_title)));
                successDialog.SetMessage(FontHelper.TypefaceMethod(tf, "Transaction Successful."));
                successDialog.Show();
            }
            else
            {
                // On a rejected code, the server's errorDesc is shown and the OTP dialog stays
                // open for another attempt.
                var failDialog = new AlertDialog.Builder(context);
                failDialog.SetCancelable(false);
                failDialog.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_ok)), async (sndr, arg) =>
                {
                    currentBuyButton.Enabled = true;
                });
                failDialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.invalid_title)));
                failDialog.SetMessage(FontHelper.TypefaceMethod(tf, responseModel.errorDesc));
                failDialog.Show();
            }
        }
        /// <summary>
        /// Attached to the OTP dialog's neutral button in the same way as the OK handler, so
        /// sending again does not close the OTP dialog.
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
            var responseModel = await App.DataManager.ResendOTPForPayment(transId);
            // A null response shows a generic try-again message and ends here.
            if (responseModel == null)
            {
                var failDialog = new AlertDialog.Builder(context);
                failDialog.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.try_again)));
                failDialog.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_ok)), async (s, arg) =>
                {

                });
                failDialog.Show();
                return;
            }
            // Both error_code 0 and error_code 506 count as a successful resend. Any other code
            // shows errorDesc.
            if (responseModel.error_code == 0 || responseModel.error_code == 506)
            {
                var successDialog = new AlertDialog.Builder(context);
                successDialog.SetCancelable(false);
                successDialog.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_ok)), async (s, o) =>
                {
                    currentBuyButton.Enabled = true;
                });
                successDialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.sucess_title)));
                successDialog.SetMessage("OTP sent successfully");
                successDialog.Show();
            }
            else
            {
                var failDialog = new AlertDialog.Builder(context);
                failDialog.SetCancelable(false);
                failDialog.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_ok)), async (s, o) =>
                {
                    currentBuyButton.Enabled = true;
                });
                failDialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.invalid_title)));
                failDialog.SetMessage(FontHelper.TypefaceMethod(tf, responseModel.errorDesc));
                failDialog.Show();
            }
        }
        /// <summary>
        /// Checks the network and then the login state, and finally posts the package to the
        /// wishlist. Without a network it shows a message and returns. Without a login it opens
        /// UserLogin with the detected mobile number when MSISDN_found is 1, or Login otherwise,
        /// and returns.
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

            var alert = new Android.App.AlertDialog.Builder(context);
            alert.SetCancelable(false);
            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.txt_ok)), (senderAlert, args) =>
            {

            });
            if (!App.NetworkHelper.IsNetworkAvailable())
            {
                alert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.no_network)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.no_network_exception_msg)));
                alert.Show();
                return;
            }

            if (!App.DataManager.IsLoggedIn)
            {
                var response = await App.DataManager.GetMSISDN();
                if (response.MSISDN_found == 1)
                {
                    var i = new Intent(context, typeof(UserLogin));
                    i.PutExtra("UserMobile", response.MSISDN);
                    this.StartActivity(i);
                }
                else
                {
                    context.StartActivity(typeof(Login));
                }
                return;
            }

            // Logs event "15" for the package before the wishlist request is sent.
            App.DataManager.LogEvent("15", "From Journal Pack Page", package.Category, null, package?.Id?.ToString(), "3", null);
            AnalyticsHelper.ButtonFromPDPTapped("Add to Wishlist", package?.package_title.GetLocaleString());
            Android.App.AlertDialog.Builder alertLayout = new Android.App.AlertDialog.Builder(context);
            this.Activity.RunOnUiThread(async () =>
            {
                var result = await App.DataManager.WishlistPostDeleteFunction("0", package.Id);
                // Only the first result's error field is checked. A value of 1 shows the
                // already-in-wishlist message, and any other value shows the added message.
                if (result.Result.FirstOrDefault().error == 1)
                {
                    alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.already_in_wishlist)));
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.txt_ok)), (senderAlert, args) =>
                    {
                    });
                    alertLayout.Show();
                }
                else
                {
                    alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.add_wishlist)));
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.txt_ok)), (senderAlert, args) =>
                    {
                    });
                    alertLayout.Show();
                }
            });
        }
        /// <summary>
        /// Entry point of the subscribe flow for the read button. It checks the network and the
        /// login state, records which plan was chosen, and hands off to SubscribePack.
        /// </summary>
        async void SevenDayTrialRequsted(object sender, EventArgs e)
        {
            var btn = sender as Button;


            // The buy button is disabled when the tap arrives. The dialog buttons enable it again
            // through currentBuyButton. The early returns for no network and not logged in enable
            // it themselves.
            btn.Enabled = false;
            // Stored so that handlers created later in SubscribePack and the OTP dialogs can
            // enable this same button again.
            currentBuyButton = btn;

            Typeface tf = null;

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            var alert = new Android.App.AlertDialog.Builder(context);
            alert.SetCancelable(false);
            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.txt_ok)), (senderAlert, args) =>
            {

            });
            // Without a network, the button is enabled again and the flow stops.
            if (!App.NetworkHelper.IsNetworkAvailable())
            {
                alert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.no_network)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.no_network_exception_msg)));
                alert.Show();
                btn.Enabled = true;
                return;
            }

            // A user who is not logged in is sent to UserLogin (with the detected number when
            // MSISDN_found is 1) or to Login, and the button is enabled again.
            if (!App.DataManager.IsLoggedIn)
            {
                var response = await App.DataManager.GetMSISDN();
                if (response.MSISDN_found == 1)
                {
                    var i = new Intent(context, typeof(UserLogin));
                    i.PutExtra("UserMobile", response.MSISDN);
                    this.StartActivity(i);
                }
                else
                {
                    this.Activity.StartActivity(typeof(Login));
                }
                btn.Enabled = true;
                return;
            }

            var myBooks = await App.DataManager.GetMyBooks();
           
            // With radio button 1 checked, the analytics call records "Daily"; with radio button 2
            // checked, it records "Monthly". If neither is checked, nothing is recorded here.
            if (View.FindViewById<RadioButton>(Resource.Id.radioButton1).Checked)
            {
                AnalyticsHelper.Subscribe(package?.package_title,"Journal","Daily");
            }
            else if (View.FindViewById<RadioButton>(Resource.Id.radioButton2).Checked)
            {
                AnalyticsHelper.Subscribe(package?.package_title, "Journal", "Monthly");
            }
            SubscribePack();
        }
        /// <summary>
        /// If the journal pack is already in the user's books, shows that message. Otherwise opens
        /// a confirmation dialog with localized terms, and on OK requests a payment OTP and then
        /// opens the OTP dialog.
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

            var alertLayout = new Android.App.AlertDialog.Builder(context);
            alertLayout.SetCancelable(false);
            // Logs event "32" for the package before the ownership check.
            App.DataManager.LogEvent("32", "From Journal Pack Page", package.Category, null, package?.Id?.ToString(), "3", null);
            if (await App.DataManager.IsProductPresentInMyBooks(StaticProperties.JournalPackId))
            {
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.already_in_mybooks)));
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.txt_ok)), (senderAlert, args) =>
                {
                    // The OK button of the already-owned message enables the buy button again and
                    // sets LoadFromAPI.
                    currentBuyButton.Enabled = true;
                    StaticProperties.LoadFromAPI = true;
                });
                alertLayout.Show();
            }

            else
            {

                this.Activity.RunOnUiThread(async () =>
                {

                    // The payment-info layout holds the confirmation text and a WebView that loads
                    // the terms page from the app's assets for the chosen language.
                    var myBooksView = LayoutInflater.From(Activity).Inflate(Resource.Layout.MyBooksPaymentInfo, null);

                    alertLayout.SetView(myBooksView);

                    WebView myWebView = myBooksView.FindViewById<WebView>(Resource.Id.termsAndCondition);
                    List<TextView> textsFontToChange = new List<TextView>
                        {
                            myBooksView?.FindViewById<TextView>(Resource.Id.textView14),
                            myBooksView?.FindViewById<TextView>(Resource.Id.textView15)
                        };

                    // These stay empty if the language is neither English nor Burmese, so the
                    // dialog buttons then have no text.
                    var cancelButtonText = "";
                    var okButtonText = "";

                    if (FontHelper.selectedLanguage == "English")
                    {
                        cancelButtonText = "Cancel";
                        okButtonText = "Ok";

                        myBooksView.FindViewById<TextView>(Resource.Id.textView14).Text = "Are you sure you want to subscribe this package?";
                        myBooksView.FindViewById<TextView>(Resource.Id.textView15).Text = "Terms and Conditions";

                        FontHelper.ChangeFontToBold(Activity, textsFontToChange);
                        myWebView.LoadUrl("file:///android_asset/SubscriptionTermsEn.html");
                    }
                    else if (FontHelper.selectedLanguage == "Burmese")
                    {
                        cancelButtonText = "ပယ္ဖ်က္သည္။";
                        okButtonText = "အုိေက။";

                        myBooksView.FindViewById<TextView>(Resource.Id.textView14).Text = "သင္ဤလေပးအစီအစဥ္ကို\u00A0စာရင္းသြင္းဖို႕\u00A0ေသခ်ာၿပီလား?";
                        myBooksView.FindViewById<TextView>(Resource.Id.textView15).Text = "လိုက္နာရန္ စည္းမ်ဥ္းမ်ားႏွင့္ အေျခအေနမ်ား";

                        FontHelper.ChangeFontToZawgyiBold(Activity, textsFontToChange);
                        myWebView.LoadUrl("file:///android_asset/SubscriptionTermsMy.html");
                    }

                    // Cancel leaves the flow and enables the buy button again.
                    alertLayout.SetNegativeButton(FontHelper.TypefaceMethod(tf, cancelButtonText), (senderAlert, args) =>
                    {
                        currentBuyButton.Enabled = true;
                    });
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, okButtonText), async (senderAlert, args) =>
                    {
                        string languageCode = "";

                        if (FontHelper.selectedLanguage.Equals("English"))
                        {
                            languageCode = "en";
                        }
                        else if (FontHelper.selectedLanguage.Equals("Burmese"))
                        {
                            languageCode = "my";
                        }
                        var queryString = "";
                        var packPrice = "";
                        var packPriceDaily = "";

                        packPrice = StaticProperties.JournalPackPrice;
                        packPriceDaily = StaticProperties.JournalPackDailyPrice;
                        // Any state other than the daily radio button being checked sends the
                        // monthly price with frequency=m. Example for English daily:
                        // "lang_product=en&product_id=…&price=<daily
                        // price>&mobile_number=…&purchase_type=3&subscription_type=journal&product_thumbnail=&frequency=d".
                        if (!View.FindViewById<RadioButton>(Resource.Id.radioButton1).Checked)
                        {
                            queryString = "lang_product=" + languageCode;
                            queryString += "&product_id=" + StaticProperties.JournalPackId;
                            queryString += "&price=" + packPrice;
                            queryString += "&mobile_number=" + App.DataManager.MobileNumber;
                            queryString += "&purchase_type=" + 3;
                            queryString += "&subscription_type=journal";
                            queryString += "&product_thumbnail=";
                            queryString += "&frequency=m";

                        }
                        else
                        {
                            queryString = "lang_product=" + languageCode;
                            queryString += "&product_id=" + StaticProperties.JournalPackId;
                            queryString += "&price=" + packPriceDaily;
                            queryString += "&mobile_number=" + App.DataManager.MobileNumber;
                            queryString += "&purchase_type=" + 3;
                            queryString += "&subscription_type=journal";
                            queryString += "&product_thumbnail=";
                            queryString += "&frequency=d";
                        }
                       
                        // Sends the query string to request a payment OTP. A null response shows a
                        // try-again message and returns before the OTP dialog is built.
                        var responseModel = await App.DataManager.SendOTPForPayment(queryString);

                        if (responseModel == null)
                        {
                            var failDialog = new AlertDialog.Builder(context);
                            failDialog.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.try_again)) + "!!!");
                            failDialog.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_ok)), async (s, arg) =>
                            {

                            });
                            failDialog.Show();
                            return;
                        }

                        var alert = new Android.App.AlertDialog.Builder(Activity);
                        alert.SetCancelable(false);
                        alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.txt_ok)), async (s, o) =>
                        {

                        });

                        // error_code 0 opens the OTP dialog. Any other code shows errorDesc and
                        // enables the buy button again.
                        if (responseModel.error_code == 0)
                        {
                            viewInflated = LayoutInflater.From(context).Inflate(Resource.Layout.VerifyOTP, null);

                            using (var builderToInflate = new AlertDialog.Builder(context))
                            {
                                builderToInflate.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.confirmation_title)));
                                builderToInflate.SetView(viewInflated);
                                builderToInflate.SetCancelable(false);
                                // The OK and Resend buttons get null listeners here. Their real
                                // handlers are attached after Show, because AlertDialog.GetButton
                                // only returns the buttons once the dialog has been shown.
                                builderToInflate.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_ok)), (EventHandler<DialogClickEventArgs>)null);
                                builderToInflate.SetNeutralButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_resend)), (EventHandler<DialogClickEventArgs>)null);
                                builderToInflate.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.txt_cancel)), (s, o) =>
                                {
                                    currentBuyButton.Enabled = true;
                                });

                                testDialog = builderToInflate.Create();
                            }
                            testDialog.Show();



                            var okButton = testDialog.GetButton((int)DialogButtonType.Positive);
                            var resendButton = testDialog.GetButton((int)DialogButtonType.Neutral);

                            // Saved before the handlers are attached, since both of them send
                            // transId to the server.
                            transId = responseModel.transId;

                            okButton.Click -= HandleDialogPositiveButtonClick;
                            okButton.Click += HandleDialogPositiveButtonClick;
                            resendButton.Click -= HandleDialogResendButtonClick;
                            resendButton.Click += HandleDialogResendButtonClick;
                        }
                        else
                        {
                            alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.invalid_title)));
                            alert.SetMessage(FontHelper.TypefaceMethod(tf, responseModel.errorDesc));

                            currentBuyButton.Enabled = true;
                            alert.Show();
                        }

                    });
                    alertLayout.Show();

                });
            }
        }
        /// <summary>
        /// Runs on a background task. When the static cache is empty or its Id is null, it fetches
        /// the package and stores it in the cache, in validPackage and in package. A package with a
        /// non-null Id raises DataPopulated. A cached package raises DataPopulated at once.
        /// </summary>
        async void LoadData()
        {
            await Task.Run(async () =>
            {
                if (StaticProperties.ValidJournalPackage == null || StaticProperties.ValidJournalPackage?.Id == null)
                {
                    validPackage = await App.DataManager.GetJournalPackData();
                    StaticProperties.ValidJournalPackage = validPackage;
                    package = validPackage;
                    if (package != null)
                    {
                        if (package?.Id != null)
                        {
                            // The event is raised on the worker thread. The subscriber in OnResume
                            // moves to the UI thread itself.
                            DataPopulated?.Invoke(Activity, true);
                            return;
                        }
                    }
                }
                else
                {
                    validPackage = StaticProperties.ValidJournalPackage;
                    package = StaticProperties.ValidJournalPackage;
                    DataPopulated?.Invoke(Activity, true);
                    return;
                }
                // Reached only when the fetch returns null or a package without an Id. It hides
                // the package layout and the list, shows the header layout and dismisses the
                // loading dialog, all on the UI thread.
                Activity.RunOnUiThread(() =>
                {
                    View.FindViewById<LinearLayout>(Resource.Id.firstLayout).Visibility = ViewStates.Gone;
                    View.FindViewById<ListView>(Resource.Id.list).Visibility = ViewStates.Gone;
                    View.FindViewById<LinearLayout>(Resource.Id.headerLayout).Visibility = ViewStates.Visible;
                    progressDialog.Dismiss();
                });
            });
        }
        private void ListItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            // The row id from the click event is passed on and used as an index into the sorted
            // product list.
            ShowBook(e.Id);
        }
        private void ShowBook(long id)
        {
            // Sorts with the same genre key as LoadUI, so the index from the clicked row selects
            // the product shown in that row.
            var modifiedSampleMagazines = validPackage.Products.ToList().OrderBy(x => x.Genre.GetOnlyEnglishText()).ToList();
            var product = modifiedSampleMagazines[(int)id];
            var magazinePDPIntent = new Intent(this.Activity, typeof(PackProductPDP));
            if (App.NetworkHelper.IsNetworkAvailable())
            {
                AnalyticsHelper.ProductClickedFromMagazinePack("Click_on_thumbnail_of_Journal", product?.Title.GetLocaleString()
                        , "Clicked from Journal  pack page ( All books page)");
            }
            // The product is passed to PackProductPDP as JSON under "OBJECT", together with the
            // package's item count, and the activity is started with request code 1.
            magazinePDPIntent.PutExtra("PackageItemCount", validPackage.packCount);
            var modifiedProductString = JsonConvert.SerializeObject(product);
            magazinePDPIntent.PutExtra("OBJECT", modifiedProductString);
            StartActivityForResult(magazinePDPIntent, 1);
        }

        /// <summary>
        /// Applies the bold text and button fonts for the current language to the package labels
        /// and buttons. View?. returns null for an element when the fragment has no view, and the
        /// list then carries that null entry.
        /// </summary>
        void AddNecessoryFont()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> textsToChange = new List<TextView>
                {
                    View?.FindViewById<TextView>(Resource.Id.journalTitle),
                    View?.FindViewById<TextView>(Resource.Id.txtPriceMonthly),
                    View?.FindViewById<TextView>(Resource.Id.txtPriceDaily),
                    View?.FindViewById<TextView>(Resource.Id.textView5),
                    View?.FindViewById<TextView>(Resource.Id.txtBookCount),
                    View?.FindViewById<TextView>(Resource.Id.textView2),
                    View?.FindViewById<TextView>(Resource.Id.textView3),
                    View?.FindViewById<TextView>(Resource.Id.textView1),
                    View?.FindViewById<TextView>(Resource.Id.textView14),
                    View?.FindViewById<TextView>(Resource.Id.textView15)
                    
                };
                FontHelper.ChangeFontToBold(Activity, textsToChange);


                List<Button> buttonsToChange = new List<Button>
                {
                     View?.FindViewById<Button>(Resource.Id.btnRead),
                    View?.FindViewById<Button>(Resource.Id.btnSubscribe),
                    View?.FindViewById<Button>(Resource.Id.btnJournalSubscribe),
                    View?.FindViewById<Button>(Resource.Id.rBWishlist)
                };

                FontHelper.ChangeButtonFontToRegularBold(Activity, buttonsToChange);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> textsToChange = new List<TextView>
                {
                    View?.FindViewById<TextView>(Resource.Id.journalTitle),
                    View?.FindViewById<TextView>(Resource.Id.txtPriceMonthly),
                    View?.FindViewById<TextView>(Resource.Id.txtPriceDaily),
                    View?.FindViewById<TextView>(Resource.Id.textView5),
                    View?.FindViewById<TextView>(Resource.Id.txtBookCount),
                    View?.FindViewById<TextView>(Resource.Id.textView2),
                    View?.FindViewById<TextView>(Resource.Id.textView3),
                    View?.FindViewById<TextView>(Resource.Id.textView1),
                    View?.FindViewById<TextView>(Resource.Id.textView14),
                    View?.FindViewById<TextView>(Resource.Id.textView15),
                };

                FontHelper.ChangeFontToZawgyiBold(Activity, textsToChange);


                List<Button> buttonsToChange = new List<Button>
                {
                     View?.FindViewById<Button>(Resource.Id.btnRead),
                    View?.FindViewById<Button>(Resource.Id.btnSubscribe),
                    View?.FindViewById<Button>(Resource.Id.btnJournalSubscribe),
                    View?.FindViewById<Button>(Resource.Id.rBWishlist)
                };

                FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, buttonsToChange);
            }
        }
    }
}
