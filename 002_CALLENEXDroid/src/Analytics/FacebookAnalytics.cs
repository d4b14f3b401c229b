/*
 * Reports purchases and subscriptions to the Facebook app events logger. It maps product type
 * codes to content type labels and puts the content type, purchase kind and id into a bundle
 * before logging.
 */
using Android.OS;
using Java.Math;
using Xamarin.Facebook;
using Xamarin.Facebook.AppEvents;

namespace CALLENEX.Droid.Analytics
{
    public static class FacebookAnalytics
    {
        /// <summary>
        /// Created by the static initializer when the class is first used, so Helpers.App.Instance
        /// must already be set by then; both methods share this logger.
        /// </summary>
        static AppEventsLogger logger = AppEventsLogger.NewLogger(CALLENEX.Droid.Helpers.App.Instance);

        public static void LogPurchaseEvent(string id, string productType, string amount, bool isRented)
        {
            string contentType = "";
            // Codes 152, 117 and 119 map to Book, Magazine and Journal; any other code is sent as
            // it is.
            if (productType == "152")
            {
                contentType = "Book";
            }
            else if (productType == "117")
            {
                contentType = "Magazine";
            }
            else if (productType == "119")
            {
                contentType = "Journal";
            }
            else
            {
                contentType = productType;
            }

            string itemCategory = "";
            if (isRented)
            {
                itemCategory = "On Rent";
            }
            else
            {
                itemCategory = "Buy";
            }
            using (Bundle paymentBundle = new Bundle())
            {
                paymentBundle.PutString(AppEventsConstants.EVENT_PARAM_CONTENT_TYPE, contentType);
                paymentBundle.PutString(AppEventsConstants.EVENT_NAME_PURCHASE_TYPE, itemCategory);
                paymentBundle.PutString(AppEventsConstants.EVENT_PARAM_CONTENT_ID, id);

                // amount must be a plain decimal string such as 1500 or 1500.50, because the Java
                // BigDecimal string constructor throws on anything else. The total is always
                // reported in currency code MMK.
                BigDecimal total = new BigDecimal(amount);

                logger.LogPurchase(total, Java.Util.Currency.GetInstance("MMK"), paymentBundle);
            }
        }

        /// <summary>
        /// Only 119 gives Journal Subscription and all others give Magazine Subscription. The
        /// bundle is logged under the custom event name Subscription, and duration must not be
        /// null.
        /// </summary>
        public static void LogSubscriptionEvent(string id, string productType, string amount,string duration)
        {
            string contentType = "";
            if (productType == "119")
            {
                contentType = "Journal Subscription";
            }
            else
            {
                contentType = "Magazine Subscription";
            }
            using (Bundle paymentBundle = new Bundle())
            {
                paymentBundle.PutString(AppEventsConstants.EVENT_PARAM_CONTENT_TYPE, contentType);
                paymentBundle.PutString(AppEventsConstants.EVENT_NAME_PURCHASE_TYPE, duration.ToString());
                paymentBundle.PutString(AppEventsConstants.EVENT_PARAM_CONTENT_ID, id);
				BigDecimal total = new BigDecimal(amount);
				logger.LogEvent("Subscription", paymentBundle);
            }
        }
    }
}
