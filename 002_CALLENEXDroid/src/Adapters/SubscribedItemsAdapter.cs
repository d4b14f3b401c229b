/*
 * Fills each row of a list of subscribed products and runs the subscription actions started from
 * its buttons. GetView reuses or inflates a row, writes the product's texts and image, tags the
 * row with the product id and wires the button handlers. SetItemVisibility then decides from the
 * product's status fields and end date which buttons and date labels show. Click handlers climb
 * four parents from the button to that tagged row to find the product. Subscribing runs a
 * confirmation, then an OTP request, then an OTP dialog whose buttons call the resend and verify
 * handlers; these share fields, so they depend on SubscribePack having succeeded first.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.DataLib.Models;
using Android.Graphics;
using CALLENEX.DataLib.Helpers;
using System.IO;
using CALLENEX.DataLib;
using CALLENEX.Droid.Activities;
using Android.Content;
using CALLENEX.Droid.Helpers;
using Android.Support.V7.App;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.Analytics;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace CALLENEX.Droid.Adapters
{
    /// <summary>
    /// Array adapter over MyProduct rows; GetView keeps the base adapter's row layout argument
    /// unused and inflates Resource.Layout.item itself.
    /// </summary>
    public class SubscribedItemsAdapter : ArrayAdapter<MyProduct>
    {
        /// <summary>
        /// Activity used for inflating, resources, fonts, dialogs and starting the pack content
        /// screen.
        /// </summary>
        protected Activity context;
        /// <summary>
        /// The same list handed to the base adapter; click handlers search it by productID, so
        /// products should have distinct ids.
        /// </summary>
        protected List<MyProduct> items;
        /// <summary>
        /// The row most recently returned by GetView; AddNecessoryFonts styles this row, so it must
        /// be set before that call.
        /// </summary>
        View view;
        /// <summary>
        /// Transaction id from a successful OTP request, sent by the resend and verify handlers.
        /// </summary>
        string transId;
        /// <summary>
        /// Inflated OTP layout of the open OTP dialog; the verify handler reads the entered code
        /// from it.
        /// </summary>
        View viewInflated;
        /// <summary>
        /// Buy button of the purchase in progress, re-enabled by the various dialog OK and Cancel
        /// handlers.
        /// </summary>
        Button currentBuyButton;
        /// <summary>
        /// The open OTP dialog, dismissed after a successful verification.
        /// </summary>
        AlertDialog testDialog;
        /// <summary>
        /// Product being bought, set once the OTP is sent and read for analytics after
        /// verification; cleared on cancel or failed verification.
        /// </summary>
        MyProduct currentProduct;
        /// <summary>
        /// Stores the list and activity in the adapter's own fields, because GetView and the click
        /// handlers read them directly.
        /// </summary>
        public SubscribedItemsAdapter(Activity context, int textViewResourceId, List<MyProduct> objects)
            : base(context, textViewResourceId, objects)
        {
            this.items = objects;
            this.context = context;
        }

        /// <summary>
        /// Uses the position itself as the id, so ids follow list order rather than product ids.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Builds one row: frequency label, title, dates and button visibility, image, message, row
        /// tag and click handlers, then fonts.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            view = convertView;
            // A null convertView means no row is available for reuse, so a new one is inflated
            // without attaching it to the parent.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.item, parent, false);
            }

            // ElementAtOrDefault yields null for a position outside the list, and then the row is
            // returned without being filled.
            MyProduct item = items.ElementAtOrDefault(position);
            if (item == null)
            {
                return view;
            }

            // sub_frequency 1 shows the monthly label, 2 the daily label, and any other value,
            // such as 0 or 3, the editions label.
            if (item.sub_frequency == 1)
            {
                view.FindViewById<TextView>(Resource.Id.timeType).Text = context.Resources.GetString(Resource.String.MonthlyPackageText);
            }
            else if (item.sub_frequency == 2)
            {
                view.FindViewById<TextView>(Resource.Id.timeType).Text = context.Resources.GetString(Resource.String.dailyPackageText);
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.timeType).Text = context.Resources.GetString(Resource.String.editionsText);
            }
            view.FindViewById<TextView>(Resource.Id.packTitle).Text = FontHelper.GetLocaleString(item.Product_Pack_Title);
            // Runs before the button lookups below; it decides every button's visibility from the
            // item's status fields.
            SetItemVisibility(view, item);
            ImageHelper.SetImage(view.FindViewById<ImageView>(Resource.Id.packImage), item.Thumbnail, item.Product_Pack_ID, context);

            var viewPackButton = view.FindViewById<Button>(Resource.Id.viewPackBtn);
            Button subscribeButton = view.FindViewById<Button>(Resource.Id.subscribeBtn);
            var unSubscribeButton = view.FindViewById<Button>(Resource.Id.unSubscribeBtn);
            var resubscribeButton = view.FindViewById<Button>(Resource.Id.resubscribeBtn);

            // An empty message hides the message view with Invisible rather than Gone, so the row
            // keeps its height.
            if (!String.IsNullOrEmpty(item.Message))
            {
                String msg = FontHelper.GetLocaleString(item.Message);
                view.FindViewById<TextView>(Resource.Id.message).Visibility = ViewStates.Visible;
                view.FindViewById<TextView>(Resource.Id.message).Text = msg;
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.message).Visibility = ViewStates.Invisible;
            }

            // The row root carries the product id; each click handler reaches this root by going
            // up four parents from the clicked button.
            view.Tag = item.productID;
            // Removing the handler before adding it keeps a reused row from firing the same
            // handler once per earlier GetView call.
            viewPackButton.Click -= ViewPackageItems;
            viewPackButton.Click += ViewPackageItems;
            // The position goes on the button's own tag, apart from the product id kept on the
            // row.
            viewPackButton.Tag = position;

            subscribeButton.Click -= SubscribePack;
            subscribeButton.Click += SubscribePack;

            unSubscribeButton.Click -= UnSubscribePack;
            unSubscribeButton.Click += UnSubscribePack;

            AddNecessoryFonts();

            return view;
        }

        /// <summary>
        /// Applies a fixed order of rules: show everything, pick one branch from Content_Access,
        /// PaymentStatus and Product_Availability, then let the later Subscribe_Status checks
        /// override that result. The unsubscribe handler calls it again on the row after a
        /// successful request.
        /// </summary>
        private async void SetItemVisibility(View view, MyProduct item)
        {
            // StartDate and EndDate must be date strings that DateTime.Parse accepts in the
            // current culture; a null or unparseable value throws here.
            DateTime startTime = DateTime.Parse(item?.StartDate);
            DateTime endTime = DateTime.Parse(item?.EndDate);

            // Shown as day-month-year after a colon, for example ": 05-03-2024".
            view.FindViewById<TextView>(Resource.Id.StartDateValue).Text = ": " + DateTime.Parse(item?.StartDate).ToString("dd-MM-yyyy");
            view.FindViewById<TextView>(Resource.Id.EndDateValue).Text = ": " + DateTime.Parse(item?.EndDate).ToString("dd-MM-yyyy");

            // The locals point to the ids named on their lines: subscribeButton holds viewPackBtn,
            // unSubscribeButton holds subscribeBtn, resubscribeButton holds unSubscribeBtn and
            // viewPackBtn holds resubscribeBtn. The comments below use the local names.
            Button subscribeButton = view.FindViewById<Button>(Resource.Id.viewPackBtn);
            var unSubscribeButton = view.FindViewById<Button>(Resource.Id.subscribeBtn);
            var resubscribeButton = view.FindViewById<Button>(Resource.Id.unSubscribeBtn);
            var viewPackBtn = view.FindViewById<Button>(Resource.Id.resubscribeBtn);

            var resubscribeBtnRemoved = view.FindViewById<Button>(Resource.Id.resubscribeBtnRemoved);

            // A reused row may carry another item's hidden views, so all four buttons, the icon
            // and the date labels are shown again and resubscribeBtnRemoved is hidden before the
            // rules run.
            subscribeButton.Visibility = ViewStates.Visible;
            unSubscribeButton.Visibility = ViewStates.Visible;
            resubscribeButton.Visibility = ViewStates.Visible;
            viewPackBtn.Visibility = ViewStates.Visible;
            resubscribeBtnRemoved.Visibility = ViewStates.Gone;
            view.FindViewById<ImageView>(Resource.Id.imageView5).Visibility = ViewStates.Visible;
            view.FindViewById<TextView>(Resource.Id.StartDateValue).Visibility = ViewStates.Visible;
            view.FindViewById<TextView>(Resource.Id.EndDateValue).Visibility = ViewStates.Visible;
            view.FindViewById<TextView>(Resource.Id.textView9).Visibility = ViewStates.Visible;
            view.FindViewById<TextView>(Resource.Id.textView10).Visibility = ViewStates.Visible;

            // Content_Access "1" takes precedence over every PaymentStatus value in this chain.
            if (item.Content_Access == "1")
            {
                unSubscribeButton.Visibility = ViewStates.Gone;
                viewPackBtn.Visibility = ViewStates.Gone;
            }
            else if (item.PaymentStatus == "0")
            {
                subscribeButton.Visibility = ViewStates.Gone;
                unSubscribeButton.Visibility = ViewStates.Gone;
                resubscribeButton.Visibility = ViewStates.Gone;
            }
            else if (item.PaymentStatus == "2")
            {
                subscribeButton.Visibility = ViewStates.Gone;
                unSubscribeButton.Visibility = ViewStates.Gone;
                resubscribeButton.Visibility = ViewStates.Gone;
                viewPackBtn.Visibility = ViewStates.Gone;
            }
            else
            {
                if (item.Product_Availability == "1")
                {
                    // While the end date is still ahead, only unSubscribeButton stays visible.
                    if (DateTime.Today.Date < endTime.Date)
                    {
                        subscribeButton.Visibility = ViewStates.Gone;
                        resubscribeButton.Visibility = ViewStates.Gone;
                        viewPackBtn.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // This branch runs only when today is on or after the end date, so the
                        // test holds only on the end day itself. With end 10 May and today 10 May,
                        // subscribeButton shows and the other two go; on 11 May the next branch
                        // applies.
                        if (DateTime.Today.Date <= endTime.Date)
                        {
                            subscribeButton.Visibility = ViewStates.Visible;
                            unSubscribeButton.Visibility = ViewStates.Gone;
                            viewPackBtn.Visibility = ViewStates.Gone;
                        }
                        else if(item.Subscribe_Status != "3")
                        {
                            subscribeButton.Visibility = ViewStates.Gone;
                            unSubscribeButton.Visibility = ViewStates.Gone;
                            viewPackBtn.Visibility = ViewStates.Gone;
                        }
                    }
                }
                else
                {
                    // Here an end date that is today or later gives the same result as the end day
                    // does for an available product.
                    if (DateTime.Today.Date <= endTime.Date)
                    {
                        subscribeButton.Visibility = ViewStates.Visible;
                        unSubscribeButton.Visibility = ViewStates.Gone;
                        viewPackBtn.Visibility = ViewStates.Gone;
                    }
                    else if(item.Subscribe_Status != "3")
                    {
                        subscribeButton.Visibility = ViewStates.Gone;
                        unSubscribeButton.Visibility = ViewStates.Gone;
                        viewPackBtn.Visibility = ViewStates.Gone;
                    }
                }
            }
            // Status "3" is the value the unsubscribe handler stores after success; it hides
            // resubscribeButton whatever the branches above decided.
            if(item.Subscribe_Status == "3")
            {
                resubscribeButton.Visibility = ViewStates.Gone;
            }
            // This case shows resubscribeBtnRemoved, the only place it becomes visible, and hides
            // the icon together with two of the buttons.
            if(item.PaymentStatus == "2" && item.Content_Access == "0")
            {
                viewPackBtn.Visibility = ViewStates.Gone;
                subscribeButton.Visibility = ViewStates.Gone;
                view.FindViewById<ImageView>(Resource.Id.imageView5).Visibility = ViewStates.Gone;

                resubscribeBtnRemoved.Visibility = ViewStates.Visible;
            }

            // Statuses "4", "5" and "6" bring resubscribeButton back even when an earlier rule hid
            // it, for example under PaymentStatus "2".
            if (item.Subscribe_Status == "4" || item.Subscribe_Status == "5" || item.Subscribe_Status == "6")
            {
                resubscribeButton.Visibility = ViewStates.Visible;
            }

            // For "5" and "6" the dates and their labels are hidden; "6" also hides
            // subscribeButton.
            if (item.Subscribe_Status == "6" || item.Subscribe_Status == "5")
            {
                if (item.Subscribe_Status == "6")
                {
                    subscribeButton.Visibility = ViewStates.Gone;
                }
                view.FindViewById<TextView>(Resource.Id.StartDateValue).Visibility = ViewStates.Gone;
                view.FindViewById<TextView>(Resource.Id.EndDateValue).Visibility = ViewStates.Gone;
                view.FindViewById<TextView>(Resource.Id.textView9).Visibility = ViewStates.Gone;
                view.FindViewById<TextView>(Resource.Id.textView10).Visibility = ViewStates.Gone;
            }
            if (item.Subscribe_Status == "2")
            {
                // DateTime.Today is already midnight, so this compares dates only; an end date of
                // today or later shows subscribeButton for status "2".
                if (DateTime.Today <= endTime.Date)
                {
                    subscribeButton.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Checks the network, asks for confirmation, then sends the unsubscribe request with a
        /// price, type and frequency derived from the product, and refreshes the row on success.
        /// </summary>
        private void UnSubscribePack(object sender, EventArgs e)
        {
            int position = Convert.ToInt32(view.Tag);
            var prntntntnt = sender as Button;
            // Goes up four parents to the row root tagged with productID in GetView; a change in
            // the row layout's nesting would break this lookup.
            var productId = (int)((View)prntntntnt?.Parent?.Parent?.Parent?.Parent).Tag;
            var item = items.FirstOrDefault(x => x.productID == productId);
            // The row root is captured at click time so the visibility rules can be run on it
            // again after the request completes.
            var topView = prntntntnt?.Parent?.Parent?.Parent?.Parent as View;
            // English and Burmese each get a bundled font; any other language leaves the typeface
            // null when passed to TypefaceMethod.
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            var noAlert = new AlertDialog.Builder(context);
            noAlert.SetCancelable(false);
            noAlert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), (senderAlert, args) => { });

            // With no network, only an information dialog appears and no request is sent.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                noAlert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.networkErrorRetryText)));
                noAlert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.internetCheck)));
                noAlert.Show();
                return;
            }

            var alert = new AlertDialog.Builder(context);
            alert.SetCancelable(false);
            alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.UnsubscribeWarning)));
            alert.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancelText)), (senderAlert, args) => { });
            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), async (senderAlert, args) =>
            {
                AnalyticsHelper.UnSubscribe(item?.Product_Pack_Title);
                string prc = "";
                string subType = "";
                string frequency = null;
                // A category of "journal" in any letter case, or "119", uses the journal prices;
                // every other category uses the book prices with type "magazine".
                if (item.Product_Pack_Category.ToLower().Equals("journal") || item.Product_Pack_Category.Equals("119"))
                {
                    // sub_frequency 1 maps to "m", 2 to "d"; any other value sends empty price and
                    // type and a null frequency.
                    if (item.sub_frequency == 1)
                    {
                        var s = productId.ToString();
                        prc = DataLib.Helpers.StaticProperties.JournalPackPrice;
                        subType = "journal";
                        frequency = "m";
                    }
                    else if (item.sub_frequency == 2)
                    {
                        var s = productId.ToString();
                        prc = DataLib.Helpers.StaticProperties.JournalPackDailyPrice;
                        subType = "journal";
                        frequency = "d";
                    }
                }
                else
                {
                    if (item.sub_frequency == 1)
                    {
                        var s = productId.ToString();
                        prc = DataLib.Helpers.StaticProperties.BookPackPrice;
                        subType = "magazine";
                        frequency = "m";
                    }
                    else if (item.sub_frequency == 2)
                    {
                        var s = productId.ToString();
                        prc = DataLib.Helpers.StaticProperties.BookPackDailyPrice;
                        subType = "magazine";
                        frequency = "d";
                    }
                }
                var result = await App.DataManager.UnsubscribePack(productId.ToString(), prc, App.DataManager.MobileNumber, item.ponid, subType, frequency);
                // Sets the load flag before calling GetMyBooks so the product list is refreshed
                // from the API after the change.
                StaticProperties.LoadFromAPI = true;
                App.DataManager.GetMyBooks();
                if (result.error_code == 0)
                {
                    // The status is changed locally to "3", so the re-run rules hide
                    // resubscribeButton on this row without waiting for reloaded data.
                    item.Subscribe_Status = "3";
                    SetItemVisibility(topView, item);
                }
                else
                {
                    var somethingWentWrongAlert = new AlertDialog.Builder(context);
                    somethingWentWrongAlert.SetMessage("Something went wrong. Please try again.");
                    somethingWentWrongAlert.SetCancelable(false);
                    somethingWentWrongAlert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), (s, arg) => { });
                    somethingWentWrongAlert.Show();
                }
                SuccessAlert();
            });
            alert.Show();
        }

        /// <summary>
        /// Shows a plain success dialog in the current language's font; its only button just closes
        /// it.
        /// </summary>
        private void SuccessAlert()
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
            var alert = new AlertDialog.Builder(context);
            alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.successText)));
            alert.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), (senderAlert, args) => { });
            alert.Show();
        }

        /// <summary>
        /// Starts a purchase: checks the network, confirms, requests an OTP for the product, then
        /// opens the OTP dialog whose buttons lead to the verify and resend handlers.
        /// </summary>
        private void SubscribePack(object sender, EventArgs e)
        {
            int position = Convert.ToInt32(view.Tag);
            Button button = sender as Button;
            // The button stays disabled until the confirmation's Cancel, one of the OTP dialogs' OK
            // or Cancel buttons, or the OK of a refused order, re-enables it.
            button.Enabled = false;
            // Kept in a field because the OTP dialog's handlers run later and must re-enable this
            // same button.
            currentBuyButton = button;
            var productId = (int)((View)button?.Parent?.Parent?.Parent?.Parent).Tag;

            var item = items.FirstOrDefault(x => x.productID == productId);

            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            var noAlert = new AlertDialog.Builder(context);
            noAlert.SetCancelable(false);
            noAlert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), (senderAlert, args) => { });

            if (!NetworkHelper.IsNetworkAvailable())
            {
                noAlert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.networkErrorRetryText)));
                noAlert.SetMessage((FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.internetCheck))));
                noAlert.Show();
                return;
            }

            var alert = new AlertDialog.Builder(context);
            // The confirmation dialog is built and shown on the UI thread.
            context.RunOnUiThread(() =>
            {
                alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.subscribeWarning)));
                alert.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancelText)), (senderAlert, args) => { button.Enabled = true; });
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), async (senderAlert, args) => {
                    string lang = "";
                    // Language code sent with the request: "en" for English, "my" for Burmese,
                    // empty otherwise.
                    if (FontHelper.selectedLanguage.Equals("English"))
                    {
                        lang = "en";
                    }
                    else if (FontHelper.selectedLanguage.Equals("Burmese"))
                    {
                        lang = "my";
                    }
                    string parameter = "";
                    string prc = "";
                    // The request orders the clicked row's pack at its price.
                    prc = item.price;
                    // Query string in the form
                    // "lang_product=en&product_id=...&price=...&mobile_number=...&purchase_type=3&subscription_type=magazine&product_thumbnail=",
                    // with purchase type, subscription type and an empty thumbnail fixed for every
                    // product.
                    parameter = "lang_product=" + lang;
                    parameter = parameter + "&product_id=" + item.Product_Pack_ID;
                    parameter = parameter + "&price=" + prc;
                    parameter = parameter + "&mobile_number=" + App.DataManager.MobileNumber;
                    parameter = parameter + "&purchase_type=" + 3;
                    parameter = parameter + "&subscription_type=magazine";
                    parameter = parameter + "&product_thumbnail=";
                    var result = await App.DataManager.SendOTPForPayment(parameter);
                    // Error dialog built in advance and shown only when the OTP request fails; its
                    // OK re-enables the buy button.
                    Android.Support.V7.App.AlertDialog.Builder printDialog = new Android.Support.V7.App.AlertDialog.Builder(
                            context);
                    printDialog.SetCancelable(false);
                    printDialog.SetPositiveButton(
                FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), (s, arg) => {
                    currentBuyButton.Enabled = true;
                });

                    if (result.error_code == 0)
                    {
                        // Stored for the verify handler, which logs the purchase from it.
                        currentProduct = item;
                        viewInflated = LayoutInflater.From(context).Inflate(Resource.Layout.otpVerificationAlert, null);
                        using (var builder = new AlertDialog.Builder(context))
                        {
                            builder.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.optText)));
                            builder.SetView(viewInflated);
                            builder.SetCancelable(false);
                            // The OK and Resend buttons get null listeners here and real handlers
                            // after Show, so clicking them does not close the dialog and a wrong
                            // code can be re-entered.
                            builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), (EventHandler<DialogClickEventArgs>)null);
                            builder.SetNeutralButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ResendOtpBtn)), (EventHandler<DialogClickEventArgs>)null);
                            builder.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancelText)), (EventHandler<DialogClickEventArgs>)delegate (object s, DialogClickEventArgs o) {
                                currentProduct = null;
                                currentBuyButton.Enabled = true;
                            });
                            testDialog = builder.Create();
                            // GetButton only returns the buttons once the dialog has been shown,
                            // so Show must come before these lookups.
                            testDialog.Show();

                            var testDialog2 = (View)testDialog.GetButton((int)DialogButtonType.Positive);
                            var neutral = testDialog.GetButton((int)DialogButtonType.Neutral);
                            // The transaction id must be stored before any OK or Resend click,
                            // since both handlers send it.
                            transId = result.transId;

                            // The handlers are attached directly to the button views, replacing
                            // the dialog's own click handling that would dismiss it.
                            testDialog2.Click -= HandleDialogPositiveButtonClick;
                            testDialog2.Click += HandleDialogPositiveButtonClick;
                            neutral.Click -= HandleDialogResendButtonClick;
                            neutral.Click += HandleDialogResendButtonClick;
                        }
                    }
                    else
                    {
                        printDialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.errorTextTitle)))
    .SetMessage(FontHelper.TypefaceMethod(tf, result.errorDesc));
                        printDialog.Show();
                    }
                });
                alert.Show();
            });
        }

        /// <summary>
        /// Asks the server to resend the OTP for the stored transaction and reports the outcome;
        /// the OTP dialog stays open either way.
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
            var result = await App.DataManager.ResendOTPForPayment(transId);
            // Error code 506 is handled the same as 0, so both show the OTP-sent message.
            if (result.error_code == 0 || result.error_code == 506)
            {
                var printDialog = new AlertDialog.Builder(context);
                printDialog.SetCancelable(false);
                // OK re-enables the buy button although the OTP dialog is still open.
                printDialog.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), async (s, o) => { currentBuyButton.Enabled = true; });
                printDialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.successTextTitle)));
                printDialog.SetMessage("OTP sent successfully");
                printDialog.Show();
            }
            else
            {
                var printDialog = new AlertDialog.Builder(context);
                printDialog.SetCancelable(false);
                printDialog.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okText)), async (s, o) => { currentBuyButton.Enabled = true; });
                printDialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.errorTextTitle)));
                printDialog.SetMessage(FontHelper.TypefaceMethod(tf, result.errorDesc));
                printDialog.Show();
            }


        }

        /// <summary>
        /// Verifies the entered OTP for the stored transaction; on success it logs the subscription
        /// and closes the OTP dialog when the result's OK is pressed.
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
            var editText = (EditText)viewInflated.FindViewById(Resource.Id.enteredOtp);
            // An empty code returns without a message, leaving the OTP dialog open for input.
            if (String.IsNullOrEmpty(editText.Text))
            {
                return;
            }
            var result = await App.DataManager.VerifyOTPForPayment(transId, editText.Text);
            if (result.error_code == 0)
            {
                // Any sub_frequency other than 1, including a cleared currentProduct, is logged as
                // "Daily".
                string frequency = currentProduct?.sub_frequency == 1 ? "Monthly" : "Daily";
                FacebookAnalytics.LogSubscriptionEvent(currentProduct?.productID.ToString(), currentProduct?.Product_Pack_Category, currentProduct?.price, frequency);
                AnalyticsService.LogFireBaseSubscriptionEvent(currentProduct?.productID.ToString(), currentProduct?.Product_Pack_Category, currentProduct?.price, frequency);
                var printDialog = new AlertDialog.Builder(context);
                printDialog.SetCancelable(false);
                printDialog.SetPositiveButton(context.Resources.GetString(Resource.String.okText), async (sndr, arg) =>
                {
                    // The OTP dialog is closed only here, after a successful verification has been
                    // acknowledged.
                    testDialog.Dismiss();
                    currentBuyButton.Enabled = true;
                });
                printDialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.successTextTitle)));
                printDialog.SetMessage(FontHelper.TypefaceMethod(tf, "Transaction Successful."));
                printDialog.Show();
            }
            else
            {

                // After a failed code the product is cleared while the OTP dialog stays open for
                // another attempt.
                currentProduct = null;
                var printDialog = new AlertDialog.Builder(context);
                printDialog.SetCancelable(false);
                printDialog.SetPositiveButton(context.Resources.GetString(Resource.String.okText), async (sndr, arg) =>
                {
                    currentBuyButton.Enabled = true;
                });
                printDialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.errorTextTitle)));
                printDialog.SetMessage(FontHelper.TypefaceMethod(tf, result.errorDesc));
                printDialog.Show();
            }
        }

        /// <summary>
        /// Opens the pack content screen for the clicked row's product, finding the product through
        /// the row root's productID tag.
        /// </summary>
        private void ViewPackageItems(object sender, EventArgs e)
        {
            var clickedView = sender as View;
            int position = Convert.ToInt32(clickedView.Tag);
            var productId = (int)((View)clickedView?.Parent?.Parent?.Parent?.Parent).Tag;
            var item = items.FirstOrDefault(x => x.productID == productId);
            string packId = item.Product_Pack_ID;
            string packCategory = item.Product_Pack_Category;
            string packTitle = item.Product_Pack_Title;
            Intent contentPackIntent = new Intent(context, typeof(PackageContentLayout));
            // Category, title and pack id are passed only when the category is non-null; otherwise
            // the screen starts with no extras.
            if (packCategory != null)
            {
                contentPackIntent.PutExtra("Category", packCategory);
                contentPackIntent.PutExtra("PackageTitle", packTitle);
                contentPackIntent.PutExtra("PackageId", packId);
            }
            // Request code 1 identifies this screen's result when the activity's result callback
            // receives it.
            context.StartActivityForResult(contentPackIntent, 1);

        }

        /// <summary>
        /// Applies the language's regular font to the row's texts and its bold font to four of its
        /// buttons; other languages leave fonts unchanged. It acts on the view field, so it styles
        /// whichever row GetView assigned last.
        /// </summary>
        private void AddNecessoryFonts()
        {

            if (FontHelper.selectedLanguage.Equals("English"))
            {

                List<TextView> textList = new List<TextView>();
                textList.Add(view.FindViewById<TextView>(Resource.Id.packTitle));
                textList.Add(view.FindViewById<TextView>(Resource.Id.textView9));
                textList.Add(view.FindViewById<TextView>(Resource.Id.StartDateValue));
                textList.Add(view.FindViewById<TextView>(Resource.Id.textView10));
                textList.Add(view.FindViewById<TextView>(Resource.Id.EndDateValue));
                textList.Add(view.FindViewById<TextView>(Resource.Id.message));
                textList.Add(view.FindViewById<TextView>(Resource.Id.timeType));
                FontHelper.ChangeFontToRegular(context, textList);

                // resubscribeBtnRemoved is not in this list, so it keeps its layout font.
                List<Button> buttonList = new List<Button>();
                buttonList.Add(view.FindViewById<Button>(Resource.Id.subscribeBtn));
                buttonList.Add(view.FindViewById<Button>(Resource.Id.unSubscribeBtn));
                buttonList.Add(view.FindViewById<Button>(Resource.Id.viewPackBtn));
                buttonList.Add(view.FindViewById<Button>(Resource.Id.resubscribeBtn));
                FontHelper.ChangeButtonFontToRegularBold(context, buttonList);

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> textList = new List<TextView>();
                textList.Add(view.FindViewById<TextView>(Resource.Id.packTitle));
                textList.Add(view.FindViewById<TextView>(Resource.Id.textView9));
                textList.Add(view.FindViewById<TextView>(Resource.Id.StartDateValue));
                textList.Add(view.FindViewById<TextView>(Resource.Id.textView10));
                textList.Add(view.FindViewById<TextView>(Resource.Id.EndDateValue));
                textList.Add(view.FindViewById<TextView>(Resource.Id.message));
                textList.Add(view.FindViewById<TextView>(Resource.Id.timeType));
                // Burmese texts use the Zawgyi font variants from FontHelper instead of the
                // regular ones.
                FontHelper.ChangeFontToZawgyiRegular(context, textList);

                List<Button> buttonList = new List<Button>();
                buttonList.Add(view.FindViewById<Button>(Resource.Id.subscribeBtn));
                buttonList.Add(view.FindViewById<Button>(Resource.Id.unSubscribeBtn));
                buttonList.Add(view.FindViewById<Button>(Resource.Id.viewPackBtn));
                buttonList.Add(view.FindViewById<Button>(Resource.Id.resubscribeBtn));
                FontHelper.ChangeButtonFontToZawgyiRegularBold(context, buttonList);
            }

        }
    }
}
