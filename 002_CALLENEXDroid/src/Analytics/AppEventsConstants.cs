/*
 * Collects, as public static string fields, the names of analytics events and the keys of their
 * parameters, so every caller reads the same text for each one.
 */
namespace CALLENEX.Droid.Analytics
{
    public class AppEventsConstants
    {
        public static string EVENT_PARAM_CURRENCY = "currency";
        public static string EVENT_PARAM_CONTENT_TYPE = "content_type";
        public static string EVENT_PARAM_CONTENT_ID = "content_id";
        public static string EVENT_NAME_PURCHASED = "purchased";
        public static string EVENT_NAME_PURCHASE_TYPE = "purchase_type";
        public static string EVENT_NAME_SUBSCRIPTION_dURATION = "subscription_type";
    }
}
