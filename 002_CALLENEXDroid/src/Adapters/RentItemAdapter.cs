/*
 * Binds rented products to list rows, filling in the title, the cover and a day-month-year date
 * range. It then picks which of the download, status, rent-again and billing controls to show,
 * based on access, availability, payment status, end date and local download state. Row handlers
 * find their product by casting the Tag of the view four parents up, which GetView sets to
 * productID. Rent-again runs a confirmation, an OTP request and an OTP dialog whose verify and
 * resend handlers share transId, viewInflated, testDialog, currentProduct and btnRentAgain. A
 * static download-progress event, subscribed in the constructor, updates the matching on-screen
 * row until the activity is finishing or destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using Microsoft.AppCenter.Crashes;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.Analytics;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.Fragments;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace CALLENEX.Droid.Adapters
{
    internal class RentItemAdapter : ArrayAdapter<MyProduct>
    {
        #region Properties

        /// <summary>
        /// Activity passed in. It is used to inflate rows, read resources, build dialogs and start
        /// activities. The progress handler also checks it to detect a finishing or destroyed
        /// screen.
        /// </summary>
        protected Android.App.Activity context;
        /// <summary>
        /// Same list instance that is handed to the base adapter, so positions here match the base
        /// adapter's positions.
        /// </summary>
        protected List<MyProduct> items;
        /// <summary>
        /// Last parent handed to GetView. The progress handler scans its children for the row of a
        /// downloading book and does nothing while this is still null.
        /// </summary>
        private ViewGroup parentView;
        /// <summary>
        /// Content view of the current OTP dialog. HandleDialogPositiveButtonClick reads the
        /// entered code from its editTextPassword field, so RentAgain must have set it first.
        /// </summary>
        private View viewInflated;
        /// <summary>
        /// Current OTP dialog, kept so the success dialog's button can dismiss it after
        /// verification.
        /// </summary>
        private AlertDialog testDialog;
        /// <summary>
        /// Transaction id returned when the OTP is sent; resend and verify both pass it back to the
        /// data manager.
        /// </summary>
        private string transId;
        /// <summary>
        /// Button that started the latest rent-again flow. It is disabled while the flow runs and
        /// re-enabled by the various dialog buttons; each new tap replaces it.
        /// </summary>
        private Button btnRentAgain;
        /// <summary>
        /// Product being rented, used only for event logging and analytics during verification. It
        /// is cleared when the OTP dialog's ok-labelled button is pressed or after a code is
        /// verified.
        /// </summary>
        private MyProduct currentProduct;

        #endregion

        #region Constructor

        public RentItemAdapter(Android.App.Activity context, int textViewResourceId, List<MyProduct> objects)
            : base(context, textViewResourceId, objects)
        {
            items = objects;

            this.context = context;
            // Detaching before attaching keeps this instance subscribed at most once. Because the
            // event is static, the subscription keeps the adapter reachable until the progress
            // handler detaches it.
            CALLENEX.DataLib.DataManager.OnDownloadProgressChanged -= DataManagerOnDownloadProgress;
            CALLENEX.DataLib.DataManager.OnDownloadProgressChanged += DataManagerOnDownloadProgress;
        }
        #endregion

        /// <summary>
        /// Returns the position, not the product id; rows are matched to products through view.Tag
        /// instead.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Builds or reuses a row in a fixed order: text and fonts, dates, Tag, download state,
        /// cover, access-rule buttons, billing override, click handlers, then the last-read label.
        /// The order matters because later steps overwrite visibility set by earlier ones, and the
        /// handler choice reads the status button text those steps leave behind.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Remembered so the progress handler, which only knows a book id, can search the
            // visible rows.
            parentView = parent;
            View view = convertView ?? context.LayoutInflater.Inflate(
                    Resource.Layout.SingleBookMyBooksItemLayout, parent, false);

            // A position past the end gives null, and the row comes back without binding.
            var item = items.ElementAtOrDefault(position);
            if (null == item)
                return view;

           // Title and fonts are only applied to freshly inflated rows.
           if (null == convertView)
            {
                view.FindViewById<TextView>(Resource.Id.productTitle).Text = FontHelper.GetLocaleString(item.Product_Pack_Title);
                AddNecessoryFonts(view);
            }

            // DateTime.Parse uses the current culture and throws on a null or unparseable value,
            // so StartDate and EndDate must hold parseable date text.
            DateTime startDate = DateTime.Parse(item?.StartDate);
            DateTime endDate = DateTime.Parse(item?.EndDate);
            // Each date is shown as a colon prefix followed by the dd-MM-yyyy form, with dashes.
            view.FindViewById<TextView>(Resource.Id.tvStartDateValue).Text =
                ": " + DateTime.Parse(item?.StartDate).ToString("dd-MM-yyyy");
            view.FindViewById<TextView>(Resource.Id.tvEndDateValue).Text =
                ": " + DateTime.Parse(item?.EndDate).ToString("dd-MM-yyyy");
            // The boxed int productID is what every click handler and the progress handler cast
            // back to identify the row's product.
            view.Tag = item.productID;
            // Runs with forceReset so a recycled row is first reset to the current download state;
            // the access rules below may then override its visibility.
            SetProductAccessState(view, item.productID, true);

            ImageHelper.SetImage(view.FindViewById<ImageView>(Resource.Id.bookCoverImage),
                item.Thumbnail, item.Product_Pack_ID, context);

            // The first matching rule wins. Granted access with today's midnight before the end
            // hides the rent-again button. The inner test compares Now rather than Today, so it
            // holds only when the end falls earlier today than the current time, e.g. end 10:00
            // and now 15:00; the status button then reads rent again.
            if (item.Content_Access.Equals("1") && DateTime.Today < endDate)

            {

                view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Gone;

                if (item.Product_Availability.Equals("1") && DateTime.Now > endDate)

                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Visible;
                    view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;

                    view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Text = context.Resources.GetString(Resource.String.rent_again);

                }
                else if (item.Product_Availability.Equals("0"))

                {
                    // Unavailable product with granted access: both the download and status
                    // buttons are hidden.
                    view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;
                }
            }
            else if (item.Content_Access.Equals("0") && item.Product_Availability.Equals("1") && DateTime.Now > endDate && !item.PaymentStatus.Equals("0"))
            {
                // Access revoked, product available, end passed and payment status not "0": only
                // the status button shows, labelled rent again.
                view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Gone;

                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Visible;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Text = context.Resources.GetString(Resource.String.rent_again);

            }
            else if (item.Content_Access.Equals("0") && item.PaymentStatus.Equals("0"))

            {
                // Access revoked and payment status "0": only the separate rent-again button
                // shows.
                view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;

                view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Visible;
            }

            else if (item.Content_Access.Equals("0") && item.Product_Availability.Equals("1"))

            {
                // Remaining revoked and available case, where the end has not passed and payment
                // status is not "0": again only the rent-again button shows. When no rule matches,
                // the state set by SetProductAccessState stays.
                view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Visible;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;
            }

            // Payment status "2" with revoked access overrides everything above: all action
            // buttons and the delete icon hide, and only the billing button shows.
            if (item.PaymentStatus == "2" && item.Content_Access == "0")
            {
                view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;
                view.FindViewById<ImageView>(Resource.Id.deleteIcon).Visibility = ViewStates.Gone;

                view.FindViewById<Button>(Resource.Id.btnBillingInformation).Visibility = ViewStates.Visible;
            }

            // Rows are recycled, so each handler is removed before it is added; this keeps one tap
            // from firing it several times.
            view.FindViewById<Button>(Resource.Id.btnDownload).Click -= DownloadProduct;
            view.FindViewById<Button>(Resource.Id.btnDownload).Click += DownloadProduct;

            // The status button gets ReadBook unless its text is the rent-again string, in which
            // case RentAgain is attached. The text is whatever the steps above left, for instance
            // open book from SetProductAccessState.
            if (!view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Text.Equals(context.Resources.GetString(Resource.String.rent_again)))
            {
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Click -= ReadBook;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Click += ReadBook;
            }

            if (view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Text.Equals(context.Resources.GetString(Resource.String.rent_again)))
            {
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Click -= RentAgain;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Click += RentAgain;
            }

            // The delete handler is attached whatever the icon's visibility; SetProductAccessState
            // shows the icon only for downloaded books.
            view.FindViewById<ImageView>(Resource.Id.deleteIcon).Click -= DeleteProduct;
            view.FindViewById<ImageView>(Resource.Id.deleteIcon).Click += DeleteProduct;

            if (view.FindViewById<ImageView>(Resource.Id.bookCoverImage) != null)
            {
                ImageHelper.SetImage(view.FindViewById<ImageView>(Resource.Id.bookCoverImage),
                    item.Thumbnail, item.Product_Pack_ID, Context as Activity);
            }

            // The last-read label appears only on the first row, and only when that row offers
            // open book and the product has a LastRead value. Invisible keeps the label's space,
            // so the row layout does not shift.
            if (position == 0 && view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility == ViewStates.Visible && view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Text == context.Resources.GetString(Resource.String.open_book) && !string.IsNullOrEmpty(item.LastRead))
            {
                view.FindViewById<TextView>(Resource.Id.lastReadText).Visibility = ViewStates.Visible;
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.lastReadText).Visibility = ViewStates.Invisible;

            }

            return view;
        }

        /// <summary>
        /// Handles taps on a status button that was bound as rent again. It re-checks the text at
        /// tap time because the progress handler can turn the same button into open book after
        /// binding; in that case the tap is forwarded to ReadBook.
        /// </summary>
        private async void RentAgain(object sender, EventArgs e)
        {
            btnRentAgain = sender as Button;
            if (btnRentAgain.Text.Equals(context.Resources.GetString(Resource.String.rent_again)))
            {
                // Walks four parents up to the row view, which depends on the nesting of the row
                // layout. A missing Tag makes the unboxing cast throw.
                int productId = (int)((View)btnRentAgain?.Parent?.Parent?.Parent?.Parent).Tag;
                var parent = btnRentAgain?.Parent?.Parent?.Parent?.Parent;
                // Looks the product up in items. The result can be null, which is why later uses
                // go through the ?. operator.
                MyProduct item = items.FirstOrDefault(x => x.productID == productId);

                // Disabled so repeated taps cannot start parallel requests; the dialog buttons
                // below re-enable it.
                btnRentAgain.Enabled = false;

                // Typeface for dialog text: one font for English, another for Burmese, and null
                // for any other language.
                Typeface tf = null;

                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                }
                else if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

                }

                // Dialog with a single do-nothing button labelled with the cancel string; here it
                // is only shown when there is no network.
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)),
                    (senderAlert, args) => { });

                if (!NetworkHelper.IsNetworkAvailable())
                {
                    alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.no_connecton)));
                    alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.alert_nointernet)));
                    alert.Show();
                }
                else
                {
                    // Confirmation step. The negative button, labelled with the ok string, only
                    // re-enables the row button. The positive button, labelled with the cancel
                    // string, sends the OTP request.
                    AlertDialog.Builder alertLayout = new AlertDialog.Builder(context);
                    alertLayout.SetCancelable(false);
                    alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.are_you_sure_continue)));
                    alertLayout.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (senderAlert, args) => {
                        btnRentAgain.Enabled = true;
                    });
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), async(senderAlert, args) =>
                    {
                        AnalyticsHelper.TappedOnRentAgainFromMyBooks(item?.Product_Pack_Title);

                        // Maps the UI language to the request code en or my; any other language
                        // sends an empty value.
                        string lang_product = "";

                        if (FontHelper.selectedLanguage.Equals("English"))
                        {
                            lang_product = "en";
                        }
                        else if (FontHelper.selectedLanguage.Equals("Burmese"))
                        {
                            lang_product = "my";
                        }

                        // Builds a query-style body by plain concatenation. For product 42 priced
                        // 1000 in English it starts lang_product=en&product_id=42&price=1000, then
                        // adds the mobile number, purchase_type=2 and empty subscription_type and
                        // product_thumbnail fields.
                        string reqData = "";
                        reqData = "lang_product=" + lang_product;
                        reqData = reqData + "&product_id=" + item?.productID;
                        reqData = reqData + "&price=" + item?.price;
                        reqData = reqData + "&mobile_number=" + Helpers.App.DataManager.MobileNumber;
                        reqData = reqData + "&purchase_type=" + 2;
                        reqData = reqData + "&subscription_type=";
                        reqData = reqData + "&product_thumbnail=";

                        PaymentResponseModel paymentResponse = await DataManager.SendOTPForPayment(reqData);

                        // With no response, the same confirmation builder gets the no-server
                        // message and a do-nothing positive button and is shown again. Its
                        // negative button still re-enables the row button.
                        if (paymentResponse == null)
                        {
                            alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.alert_noserver)));
                            alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), async (s, arg) => {

                            });
                            alertLayout.Show();
                            return;
                        }

                        // Error codes 0 and 506 both count as an OTP having been sent.
                        if (paymentResponse.error_code == 0 || paymentResponse.error_code == 506)
                        {
                            // Stored for the event logging and analytics done by the verify
                            // handler.
                            currentProduct = item;

                            // Kept in a field so the verify handler can read the code typed into
                            // this layout.
                            viewInflated = LayoutInflater.From(context).Inflate(Resource.Layout.AlertLayout, null);
                            // The builder is disposed once the dialog is created; the dialog
                            // itself lives on in testDialog.
                            using (AlertDialog.Builder dialog = new AlertDialog.Builder(context))
                            {
                                dialog.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.alert_otp)));
                                dialog.SetView(viewInflated);
                                dialog.SetCancelable(false);
                                // The positive and neutral buttons get null handlers here and
                                // receive their real Click handlers after Show.
                                dialog.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), (EventHandler<DialogClickEventArgs>)null);
                                dialog.SetNeutralButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.resend)), (EventHandler<DialogClickEventArgs>)null);
                                // The ok-labelled negative button abandons the rental: it clears
                                // currentProduct, re-enables the row button and lets the dialog
                                // close.
                                dialog.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (s, o) => {
                                    currentProduct = null;
                                    btnRentAgain.Enabled = true;
                                });
                                testDialog = dialog.Create();

                            }
                            testDialog.Show();

                            // transId must be set before either button handler runs, because both
                            // send it.
                            transId = paymentResponse.transId;
                            // GetButton only returns the buttons once the dialog is shown.
                            // Attaching Click directly replaces the dialog's own listener, so
                            // verify and resend taps leave the dialog open for another attempt.
                            Button buttonPositive = (Button)testDialog.GetButton((int)DialogButtonType.Positive);
                            Button buttonNeutral = testDialog.GetButton((int)DialogButtonType.Neutral);
                            buttonPositive.Click -= HandleDialogPositiveButtonClick;
                            buttonPositive.Click += HandleDialogPositiveButtonClick;
                            buttonNeutral.Click -= HandleDialogResendButtonClick;
                            buttonNeutral.Click += HandleDialogResendButtonClick;
                        }
                        else
                        {
                            // Any other error code gets an error dialog whose button re-enables
                            // the row button.
                            AlertDialog.Builder alertLayout1 = new AlertDialog.Builder(context);
                            alertLayout1.SetCancelable(false);
                            alertLayout1.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), async (s, o) =>
                            {
                                btnRentAgain.Enabled = true;
                            });
                            alertLayout1.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_occured)));

                            string transMessage = "";

                            // An errorDesc containing still_valid is replaced by the localized
                            // already-purchased text; other descriptions are shown as received.
                            // errorDesc must be non-null at this point.
                            if (paymentResponse.errorDesc.Contains("still_valid"))
                            {
                                transMessage = context.Resources.GetString(Resource.String.already_purchased);
                            }
                            else
                            {
                                transMessage = paymentResponse.errorDesc;
                            }
                            alertLayout1.SetMessage(FontHelper.TypefaceMethod(tf, transMessage));
                            alertLayout1.Show();
                        }
                    });
                    alertLayout.Show();
                }

            }
            else if (btnRentAgain.Text.Equals(context.Resources.GetString(Resource.String.open_book)))
            {
                // Reached when the button text changed to open book after the row was bound.
                ReadBook(btnRentAgain, e);
            }
        }

        /// <summary>
        /// Resends the OTP for the stored transId and shows each result in its own dialog while the
        /// OTP dialog stays open underneath. As when sending, codes 0 and 506 count as success.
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

            // Relies on RentAgain having stored transId and btnRentAgain.
            PaymentResponseModel paymentResponse = await DataManager.ResendOTPForPayment(transId);

            // With no response, a no-server message with a do-nothing button is shown.
            if (paymentResponse == null)
            {
                AlertDialog.Builder alertLayout = new AlertDialog.Builder(context);
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.alert_noserver)));
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), async (s, arg) => {

                });
                alertLayout.Show();
                return;
            }

            if (paymentResponse.error_code == 0 || paymentResponse.error_code == 506)
            {
                AlertDialog.Builder alertLayout = new AlertDialog.Builder(context);
                alertLayout.SetCancelable(false);
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), async (s, o) => {
                    // Dismissing either result dialog re-enables the row button, even though the
                    // OTP dialog remains shown.
                    btnRentAgain.Enabled = true;
                });
                alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.otp_send_success)));
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.alert_otp_success)));
                alertLayout.Show();
            }
            else
            {
                AlertDialog.Builder alertLayout = new AlertDialog.Builder(context);
                alertLayout.SetCancelable(false);
                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), async (s, o) =>
                {
                    btnRentAgain.Enabled = true;
                });
                alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_occured)));
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, paymentResponse.errorDesc));
                alertLayout.Show();
            }
        }
        /// <summary>
        /// Verifies the typed OTP; an empty field does nothing and leaves the dialog open. Only
        /// error code 0 counts as success here, unlike sending, where 506 is also accepted.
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

            // Reads from viewInflated, so this handler only works after RentAgain has inflated the
            // OTP layout.
            var otpText = (EditText)viewInflated.FindViewById(Resource.Id.editTextPassword);
            if (!string.IsNullOrEmpty(otpText.Text))
            {
                PaymentResponseModel paymentResponse = await DataManager.VerifyOTPForPayment(transId, otpText.Text);

                // On success, logs event 16 with the product id, records a successful purchase in
                // both analytics calls and then shows a confirmation.
                if (paymentResponse.error_code == 0)
                {
                    Helpers.App.DataManager.LogEvent("16", "Transaction Success", null, null, null, null, currentProduct?.productID.ToString());

                    // log Firebase purchase event, id, content_type, price, success
                    AnalyticsService.LogFireBasePurchaseEvent(currentProduct?.productID.ToString(), currentProduct?.Product_Pack_Category, currentProduct?.price, true);

                    // log Facebook purchase event, id, content_type, price, success
                    FacebookAnalytics.LogPurchaseEvent(currentProduct?.productID.ToString(), currentProduct?.Product_Pack_Category, currentProduct?.price, true);

                    AlertDialog.Builder alertLayout = new AlertDialog.Builder(context);
                    alertLayout.SetCancelable(false);
                    // Closing the success dialog dismisses the OTP dialog, re-enables the row
                    // button, sets LoadFromAPI to true and starts MainActivity with fragmentToLoad
                    // set to MyBooksSection.
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), async (sndr, arg) =>
                    {
                        testDialog.Dismiss();
                        btnRentAgain.Enabled = true;
                        CALLENEX.DataLib.Helpers.StaticProperties.LoadFromAPI = true;
                        var intent = new Intent(this.context, typeof(MainActivity));
                        intent.PutExtra("fragmentToLoad", "MyBooksSection");
                        context.StartActivity(intent);
                    });

                    alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.success_give_access)));
                    alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, "Transaction Successful."));
                    alertLayout.Show();
                }
                else
                {
                    // log Firebase purchase event, id, content_type, price, failed
                    AnalyticsService.LogFireBasePurchaseEvent(currentProduct?.productID.ToString(), currentProduct?.Product_Pack_Category, currentProduct?.price, false);

                    // log Facebook purchase event, id, content_type, price, failed
                    FacebookAnalytics.LogPurchaseEvent(currentProduct?.productID.ToString(), currentProduct?.Product_Pack_Category, currentProduct?.price, false);

                    // On failure, the error description from the response is shown and the OTP
                    // dialog stays open, so another code can be typed.
                    AlertDialog.Builder alertLayout = new AlertDialog.Builder(context);
                    alertLayout.SetCancelable(false);
                    alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), async (sndr, arg) =>
                    {
                        btnRentAgain.Enabled = true;
                    });
                    alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.error_transaction)));
                    alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, paymentResponse.errorDesc));
                    alertLayout.Show();
                }
                // Cleared after any verified code, so a second attempt in the same dialog logs
                // analytics with null product values.
                currentProduct = null;
            }
        }

        /// <summary>
        /// Shows a plain dialog with a fixed English message and one do-nothing button labelled
        /// with the cancel string.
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
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
            alert.SetMessage(FontHelper.TypefaceMethod(tf, "Product added to my books."));
            alert.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)),
                (senderAlert, args) => { });
            alert.Show();
        }


        /// <summary>
        /// Opens the reader for the row's product. Online, it fetches the download object from the
        /// server, records analytics and a recently-read post, and takes the extension from that
        /// object; a null result stops silently. Offline, it uses the product from items and asks
        /// the data manager for the stored extension.
        /// </summary>
        private async void ReadBook(object sender, EventArgs e)
        {
            Button btnView = sender as Button;
            int productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;

            MyProduct product = new MyProduct();
            string bookExtension = "";

            if (Helpers.App.NetworkHelper.IsNetworkAvailable())
            {
                product = await Helpers.App.DataManager.GetBookDownloadObject(productId.ToString());
                if (product == null)
                    return;
                AnalyticsHelper.TappedOnReadFromMyBooks(product?.Product_Pack_Title, "Clicked from My books page");
                Helpers.App.DataManager.PostRecentlyReadBook(product.Product_Pack_ID, product.Product_Pack_Category);
                bookExtension = product.Extension;
            }
            else
            {
                // Offline lookup by productID. The product must be in items, because it is
                // dereferenced on the next line.
                product = items.FirstOrDefault(x => x.productID == productId);
                bookExtension = await Helpers.App.DataManager.GetBookExtension(product.Product_Pack_ID);
            }

            // Static value set on MyBooksSection before leaving for the reader.
            MyBooksSection.currentSectionWhenJumpedToReader = 1;
            // The reader receives the pack id, the title, the upper-cased extension and the
            // category as extras; the extension stays null if none was found.
            var intent = new Intent(this.context, typeof(BookReader));
            intent.PutExtra("BookId", product.Product_Pack_ID);
            intent.PutExtra("BookName", product.Product_Pack_Title);
            intent.PutExtra("BookType", bookExtension?.ToUpper());
            intent.PutExtra("BookCategory", product.Product_Pack_Category);
            context.StartActivity(intent);
        }

        /// <summary>
        /// Applies the same access rules as GetView, with three differences. It compares
        /// DateTime.Today instead of Now, and it first makes the download button visible. It also
        /// has an extra case for granted access before the end with availability other than "0",
        /// which shows only the download button.
        /// </summary>
        private void SetButtons(View view, MyProduct item)
        {
            DateTime endDate = DateTime.Parse(item?.EndDate);
            view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Visible;
            if (item.Content_Access.Equals("1") && DateTime.Today < endDate)

            {

                view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Gone;

                if (item.Product_Availability.Equals("1") && DateTime.Today > endDate)

                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Visible;
                    view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;

                    view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Text = context.Resources.GetString(Resource.String.rent_again);

                }
                else if (item.Product_Availability.Equals("0"))

                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;
                }
                else
                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Visible;
                }
            }
            else if (item.Content_Access.Equals("0") && item.Product_Availability.Equals("1") && DateTime.Today > endDate && !item.PaymentStatus.Equals("0"))
            {
                view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Gone;

                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Visible;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Text = context.Resources.GetString(Resource.String.rent_again);
            }
            else if (item.Content_Access.Equals("0") && item.PaymentStatus.Equals("0"))

            {
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;

                view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Visible;
            }

            else if (item.Content_Access.Equals("0") && item.Product_Availability.Equals("1"))

            {
                view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnRentAgain).Visibility = ViewStates.Visible;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// This is static so it can be called from the progress callback with only a row view. A
        /// downloaded book always wins. The downloading and not-downloaded states only change rows
        /// whose download button is currently visible, unless GetView forces a reset.
        /// </summary>
        public static void SetProductAccessState(View view, int id, bool forceReset = false)
        {
            if (null == view)
                return;

            // A book counts as downloading while the data manager reports a non-null progress
            // value for it.
            bool isDownloaded = DataManager.IsBookDownloaded(id.ToString());
            bool isDownloading = DataManager.GetBookDownloadProgress(id.ToString()) != null;


            if (isDownloaded)
            {
                // Downloaded state: the delete icon and an open-book status button are shown. The
                // text comes from Application.Context because this static method has no activity.
                view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Gone;
                view.FindViewById<ImageView>(Resource.Id.deleteIcon).Visibility = ViewStates.Visible;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Visible;
                view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Text = Application.Context.Resources.GetString(Resource.String.open_book);

                return;
            }
            else if (isDownloading)
            {
                // Without forceReset, only rows still showing the download button are switched;
                // rows showing rent again or billing controls are left as they are.
                if (forceReset || view.FindViewById<Button>(Resource.Id.btnDownload).Visibility == ViewStates.Visible)
                {
                    view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Visible;
                    view.FindViewById<ImageView>(Resource.Id.deleteIcon).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;

                    view.FindViewById<Button>(Resource.Id.btnDownload).Enabled = false;

                    // The downloading text is only set on reset. The progress handler writes the
                    // percentage just before calling here, and that text must stay.
                    if (forceReset)
                        view.FindViewById<Button>(Resource.Id.btnDownload).Text = Application.Context.Resources.GetString(Resource.String.downloading);
                }
            }
            else
            {
                if (forceReset || view.FindViewById<Button>(Resource.Id.btnDownload).Visibility == ViewStates.Visible)
                {
                    view.FindViewById<Button>(Resource.Id.btnDownload).Visibility = ViewStates.Visible;
                    view.FindViewById<ImageView>(Resource.Id.deleteIcon).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.btnDownloadStatus).Visibility = ViewStates.Gone;

                    view.FindViewById<Button>(Resource.Id.btnDownload).Enabled = true;

                    // Fixed text rather than a string resource: English gets DOWNLOAD, and any
                    // other language gets the Burmese text.
                    if (FontHelper.selectedLanguage == "English")
                    {
                        view.FindViewById<Button>(Resource.Id.btnDownload).Text = "DOWNLOAD";
                    }
                    else
                    {
                        view.FindViewById<Button>(Resource.Id.btnDownload).Text = "ဒေါင်းလုပ်ရယူသည်။";
                    }
                }
            }
        }

        /// <summary>
        /// Applies fonts to the row's text views and three action buttons: regular and regular-bold
        /// for English, the Zawgyi variants for Burmese. Other languages keep the layout's fonts,
        /// and GetView calls this only for newly inflated rows.
        /// </summary>
        private void AddNecessoryFonts(View view)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var llText = new List<TextView>();
                llText.Add(view.FindViewById<TextView>(Resource.Id.productTitle));
                llText.Add(view.FindViewById<TextView>(Resource.Id.tvStartDate));
                llText.Add(view.FindViewById<TextView>(Resource.Id.tvStartDateValue));
                llText.Add(view.FindViewById<TextView>(Resource.Id.tvEndDate));
                llText.Add(view.FindViewById<TextView>(Resource.Id.tvEndDateValue));
                llText.Add(view.FindViewById<TextView>(Resource.Id.lastReadText));
                FontHelper.ChangeFontToRegular(context, llText);

                var llButtons = new List<Button>();
                llButtons.Add(view.FindViewById<Button>(Resource.Id.btnDownload));
                llButtons.Add(view.FindViewById<Button>(Resource.Id.btnDownloadStatus));
                llButtons.Add(view.FindViewById<Button>(Resource.Id.btnRentAgain));
                FontHelper.ChangeButtonFontToRegularBold(context, llButtons);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var llText = new List<TextView>();
                llText.Add(view.FindViewById<TextView>(Resource.Id.productTitle));
                llText.Add(view.FindViewById<TextView>(Resource.Id.tvStartDate));
                llText.Add(view.FindViewById<TextView>(Resource.Id.tvStartDateValue));
                llText.Add(view.FindViewById<TextView>(Resource.Id.tvEndDate));
                llText.Add(view.FindViewById<TextView>(Resource.Id.tvEndDateValue));
                llText.Add(view.FindViewById<TextView>(Resource.Id.lastReadText));
                FontHelper.ChangeFontToZawgyiRegular(context, llText);

                var llButtons = new List<Button>();
                llButtons.Add(view.FindViewById<Button>(Resource.Id.btnDownload));
                llButtons.Add(view.FindViewById<Button>(Resource.Id.btnDownloadStatus));
                llButtons.Add(view.FindViewById<Button>(Resource.Id.btnRentAgain));
                FontHelper.ChangeButtonFontToZawgyiRegularBold(context, llButtons);
            }
        }

        /// <summary>
        /// Starts a download for the row's product. Offline, a no-connection alert is posted to the
        /// UI thread and nothing else happens.
        /// </summary>
        private async void DownloadProduct(object sender, EventArgs e)
        {
            if (!Helpers.App.NetworkHelper.IsNetworkAvailable())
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

                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.no_connecton)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.alert_nointernet)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)),
                    (senderAlert, args) => { });
                context.RunOnUiThread(() => { alert.Show(); });
                return;
            }
            Button btnView = sender as Button;
            int productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;
            MyProduct product = new MyProduct();
            // The download object comes from the server; a null result stops without any feedback.
            product = await Helpers.App.DataManager.GetBookDownloadObject(productId.ToString());
            if (product == null)
                return;
            AnalyticsHelper.TappedOnDownloadFromMyBooks(product?.Product_Pack_Title);
            // Logs event 14 with the category, the product id and the value 3 before downloading.
            Helpers.App.DataManager.LogEvent("14", null, product.Product_Pack_Category, null, productId.ToString(), "3", null);
            try
            {
                // DownloadBook is called without awaiting, and the row is then updated without
                // reset. If the data manager already reports progress, the still-visible download
                // button is disabled; otherwise it stays enabled with its download text.
                Helpers.App.DataManager.DownloadBook(product);
                SetProductAccessState(btnView?.Parent?.Parent?.Parent?.Parent as ViewGroup, productId);
            }
            catch (Exception ex)
            {
                // Exceptions from starting the download or updating the row are reported to App
                // Center and not rethrown.
                Crashes.TrackError(ex);
            }

            
        }

        /// <summary>
        /// Asks for confirmation before deleting the row's downloaded book; offline, only a
        /// no-connection alert is shown.
        /// </summary>
        private void DeleteProduct(object sender, EventArgs e)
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

            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
            alert.SetCancelable(false);
            if (!Helpers.App.NetworkHelper.IsNetworkAvailable())
            {
                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.no_connecton)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.alert_nointernet)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)),
                    (senderAlert, args) => { });
                context.RunOnUiThread(() => { alert.Show(); });
                return;
            }
            ImageView btnView = sender as ImageView;
            int productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;
            // The analytics title lookup compares Product_Pack_ID with the tag id as text. With no
            // match, a null title is passed to GetLocaleString.
            AnalyticsHelper.TappedOnDeleteFromMyBooks(FontHelper.GetLocaleString(items.FirstOrDefault(x => x.Product_Pack_ID.Equals(productId.ToString()))?.Product_Pack_Title));

            alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.are_you_sure)));
            alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.are_you_sure_delete_book)));
            // The negative button, labelled with the cancel string, calls DeleteBook and then
            // refreshes. The unforced state call leaves a row with a hidden download button as it
            // is, so the NotifyDataSetChanged rebind with GetView's forced reset is what shows the
            // download button again. The ok-labelled positive button does nothing.
            alert.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)),
            async(senderAlert, arguments) => {
                DataManager.DeleteBook(productId.ToString());
                SetProductAccessState(btnView?.Parent?.Parent?.Parent?.Parent as ViewGroup, productId);
                NotifyDataSetChanged();
                });

            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (sendAlert, arguments) => { });
            // Shown through RunOnUiThread, like the offline alert above.
            context.RunOnUiThread(() => { alert.Show(); });
        }

        /// <summary>
        /// Receives progress for any book from the static data-manager event and updates that
        /// book's row if the row is on screen.
        /// </summary>
        private void DataManagerOnDownloadProgress(int bookId, float progress)
        {
            // Once the activity is finishing or destroyed, the adapter unsubscribes itself; this
            // is the only place the subscription is removed.
            if (context == null || context.IsFinishing || context.IsDestroyed)
            {
                CALLENEX.DataLib.DataManager.OnDownloadProgressChanged -= DataManagerOnDownloadProgress;
                return;
            }

            // Ignores books that are not in this list. A null items list does not stop here,
            // because the null result is not equal to true.
            if (items?.All(x => x.productID != bookId) == true)
                return;

            if (null == parentView)
                return;

            View targetView = null;
            // Searches only the visible child rows. If nothing matches, targetView is left at the
            // last child, so the id is checked again below: with tags 5, 7 and 9 and book 8, the
            // loop ends on 9 and the method returns.
            for (var i = 0; i < parentView.ChildCount; i++)
            {
                targetView = parentView.GetChildAt(i);
                if (null != targetView && (int)targetView.Tag == bookId)
                    break;
            }

            // With zero children, targetView stays null.
            if (null == targetView)
                return;

            if ((int)targetView.Tag != bookId)
                return;

            var btnDownload = targetView.FindViewById<Button>(Resource.Id.btnDownload);
            // Row changes are posted to the UI thread through the adapter's activity; nothing
            // happens if the row has no download button.
            if (btnDownload != null)
            {
                (Context as Android.App.Activity)?.RunOnUiThread(() =>
                {
                    // Shows the progress as a number plus a percent sign using the current
                    // culture, e.g. 42.5 gives 42.5%. The unforced state update that follows keeps
                    // this text while downloading and switches the row to open book once the book
                    // is downloaded.
                    btnDownload.Text = $"{progress}%";
                    SetProductAccessState(targetView, bookId);
                });
            }
        }
    }
}
