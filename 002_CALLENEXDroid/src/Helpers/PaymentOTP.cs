/*
 * Takes one purchase through a chain of dialogs. Pay checks sign-in and ownership and asks for
 * confirmation, then Send posts the order and opens a code dialog whose OK and Resend buttons lead
 * to the verify and resend handlers. The instance fields carry state between these steps: onPaid
 * is stored by Pay, transId comes from Send's response, and viewInflated and testDialog belong to
 * the open code dialog. Alert shows every message in the typeface picked by the constructor.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using static CALLENEX.Droid.Helpers.App;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace CALLENEX.Droid.Helpers
{
    /// <summary>
    /// The purchase steps of the product pages, as WishlistAdapter and RentItemAdapter run them for a row: a guest is sent
    /// to sign in, a product already in My Books is refused, then after a confirmation the order is sent (purchase_type 1
    /// buy, 2 rent, 3 pack), and the code sent to the phone is asked for, verified or resent. onPaid runs once the payment
    /// is verified and the success dialog is closed.
    /// </summary>
    public class PaymentOTP
    {
        Activity context;
        /// <summary>
        /// Left null when the selected language is neither English nor Burmese.
        /// </summary>
        Typeface tf;
        View viewInflated;
        AlertDialog testDialog;
        /// <summary>
        /// Set from the order response in Send and passed to both verification and resend, so those
        /// two handlers only work after Send has succeeded.
        /// </summary>
        string transId;
        /// <summary>
        /// Stored only after the ownership check passes, and run from the OK of the success dialog.
        /// </summary>
        Action onPaid;

        public PaymentOTP(Activity context)
        {
            this.context = context;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
        }

        /// <summary>
        /// False for a guest, who is sent to the sign-in with the number the carrier reports, or else to enter one.
        /// </summary>
        public static async Task<bool> SignedIn(Activity context)
        {
            if (DataManager.IsLoggedIn)
            {
                return true;
            }
            // A guest triggers a server lookup of the carrier-reported number; when MSISDN_found
            // is 1, that number prefills UserLogin.
            LoginResponse response = await DataManager.GetMSISDN();
            if (response.MSISDN_found == 1)
            {
                Intent intent = new Intent(context, typeof(UserLogin));
                intent.PutExtra("UserMobile", response.MSISDN);
                context.StartActivity(intent);
            }
            else
            {
                context.StartActivity(typeof(Login));
            }
            // Returns false even after opening a sign-in screen, so Pay stops and the purchase
            // does not resume after signing in.
            return false;
        }

        /// <summary>
        /// The price is sent as given; frequency ("m" or "d") only for a pack.
        /// </summary>
        public async Task Pay(string productId, string price, int purchaseType, string confirmMessage, Action onPaid, string subscriptionType = "", string frequency = null)
        {
            if (!await SignedIn(context))
            {
                return;
            }
            // Checked before any dialog, so an owned product never reaches the confirmation.
            if (await DataManager.IsProductPresentInMyBooks(productId))
            {
                Alert(null, context.Resources.GetString(Resource.String.already_purchase), null);
                return;
            }
            this.onPaid = onPaid;

            var confirm = new AlertDialog.Builder(context);
            confirm.SetCancelable(false);
            confirm.SetMessage(FontHelper.TypefaceMethod(tf, confirmMessage));
            // The empty handler lets the builder's default dismiss close the confirmation without
            // sending anything.
            confirm.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), (s, a) => { });
            confirm.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, a) =>
            {
                // Any other language sends an empty lang_product.
                string lang = FontHelper.selectedLanguage.Equals("English") ? "en" : FontHelper.selectedLanguage.Equals("Burmese") ? "my" : "";
                // Builds a query string; for example, English, product 42, price 1000, buy gives
                // "lang_product=en&product_id=42&price=1000&mobile_number=…&purchase_type=1&subscription_type=&product_thumbnail=".
                string sendParam = "lang_product=" + lang;
                sendParam = sendParam + "&product_id=" + productId;
                sendParam = sendParam + "&price=" + price;
                sendParam = sendParam + "&mobile_number=" + DataManager.MobileNumber;
                sendParam = sendParam + "&purchase_type=" + purchaseType;
                sendParam = sendParam + "&subscription_type=" + subscriptionType;
                sendParam = sendParam + "&product_thumbnail=";
                // subscription_type is always sent, even when empty, but frequency is left out
                // completely when null, which is the default for buy and rent.
                if (frequency != null)
                {
                    sendParam = sendParam + "&frequency=" + frequency;
                }
                await Send(sendParam);
            });
            confirm.Show();
        }

        /// <summary>
        /// Error codes 0 and 506 both open the code dialog. Its OK and Resend buttons get their Click handlers after
        /// Show, so a wrong code or a resend leaves the dialog open.
        /// </summary>
        async Task Send(string sendParam)
        {
            PaymentResponseModel responseOTP = await DataManager.SendOTPForPayment(sendParam);
            // A null response is treated as the server being unreachable.
            if (responseOTP == null)
            {
                Alert(null, context.Resources.GetString(Resource.String.alert_noserver), null);
                return;
            }
            if (responseOTP.error_code == 0 || responseOTP.error_code == 506)
            {
                // Kept in a field so the OK handler can read txtOTP from the same view.
                viewInflated = LayoutInflater.From(context).Inflate(Resource.Layout.otpPopupLayout, null);
                using (var builderOTP = new AlertDialog.Builder(context))
                {
                    builderOTP.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.receive_OTP)));
                    builderOTP.SetView(viewInflated);
                    builderOTP.SetCancelable(false);
                    builderOTP.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (EventHandler<DialogClickEventArgs>)null);
                    builderOTP.SetNeutralButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.Resend_OTP)), (EventHandler<DialogClickEventArgs>)null);
                    builderOTP.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), (s, o) => { });
                    // The builder is disposed by the using block, but the dialog has already been
                    // created from it.
                    testDialog = builderOTP.Create();
                }
                testDialog.Show();
                // Assigned before any button handler is attached, so a tap always sees the current
                // transaction.
                transId = responseOTP.transId;
                // GetButton returns null before Show, so the handlers can only be attached after
                // the dialog is shown.
                testDialog.GetButton((int)DialogButtonType.Positive).Click += HandleDialogPositiveButtonClick;
                testDialog.GetButton((int)DialogButtonType.Neutral).Click += HandleDialogResendButtonClick;
            }
            else
            {
                // "still_valid" means the product is still owned.
                Alert(context.Resources.GetString(Resource.String.fail), responseOTP.errorDesc.Contains("still_valid") ? context.Resources.GetString(Resource.String.already_purchased) : responseOTP.errorDesc, null);
            }
        }

        async void HandleDialogPositiveButtonClick(object sender, EventArgs e)
        {
            EditText textOTP = viewInflated.FindViewById<EditText>(Resource.Id.txtOTP);
            // An empty code is ignored without a message and the dialog stays open.
            if (string.IsNullOrEmpty(textOTP.Text))
            {
                return;
            }
            PaymentResponseModel responseOTP = await DataManager.VerifyOTPForPayment(transId, textOTP.Text);
            // A null response makes error_code null, which is not 0, so it falls to the failure
            // alert.
            if (responseOTP?.error_code == 0)
            {
                // My Books is reloaded from the server when it opens next.
                Alert(context.Resources.GetString(Resource.String.success), "Transaction Successful.", () =>
                {
                    // The code dialog closes only when the success alert's OK is tapped, and the
                    // reload flag is set before onPaid runs.
                    testDialog.Dismiss();
                    StaticProperties.LoadFromAPI = true;
                    onPaid();
                });
            }
            else
            {
                // Shows the server's error text, or the no-server text when there is no response;
                // the code dialog stays open so another code can be entered.
                Alert(context.Resources.GetString(Resource.String.fail), responseOTP?.errorDesc ?? context.Resources.GetString(Resource.String.alert_noserver), null);
            }
        }

        async void HandleDialogResendButtonClick(object sender, EventArgs e)
        {
            PaymentResponseModel responseOTP = await DataManager.ResendOTPForPayment(transId);
            // Accepts the same two codes, 0 and 506, that Send treats as a sent code.
            if (responseOTP?.error_code == 0 || responseOTP?.error_code == 506)
            {
                Alert(context.Resources.GetString(Resource.String.otp_send_success), context.Resources.GetString(Resource.String.alert_otp_success), null);
            }
            else
            {
                Alert(context.Resources.GetString(Resource.String.fail), responseOTP?.errorDesc ?? context.Resources.GetString(Resource.String.alert_noserver), null);
            }
        }

        /// <summary>
        /// Each message appears in its own non-cancelable dialog, so onOk runs only through OK; a
        /// null title shows no title, and a null onOk just closes the dialog.
        /// </summary>
        public void Alert(string title, string message, Action onOk)
        {
            var builder = new AlertDialog.Builder(context);
            builder.SetCancelable(false);
            if (title != null)
            {
                builder.SetTitle(FontHelper.TypefaceMethod(tf, title));
            }
            builder.SetMessage(FontHelper.TypefaceMethod(tf, message));
            builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (s, a) => onOk?.Invoke());
            builder.Show();
        }
    }
}
