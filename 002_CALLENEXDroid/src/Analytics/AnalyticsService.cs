/*
 * Sends analytics events to several SDKs. LogEvent sends one three-string event to both Google
 * Analytics and App Center. The LogFireBaseEvent overloads log to Firebase through the application
 * context. Two static methods build Firebase purchase and subscription bundles from a product type
 * code.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Firebase.Analytics;
using CALLENEX.Droid.Interfaces;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.GoogleAnalytics;
using Xamarin.Facebook;
using Xamarin.Facebook.AppEvents;

namespace CALLENEX.Droid.Analytics
{
    public class AnalyticsService : IAnalyticsService
    {
        public AnalyticsService()
        {
        }

        /// <summary>
        /// The three strings go to the Google Analytics tracker in order. App Center gets eventId
        /// as the event name and a one-entry property map from paramName to value.
        /// </summary>
        public void LogEvent(string eventId, string paramName, string value)
        {
            GoogleAnalytics.Current.Tracker.SendEvent(eventId,paramName,value);
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(eventId, new System.Collections.Generic.Dictionary<string, string>
            {
                { paramName, value },
            });
        }

        /// <summary>
        /// Wraps a single parameter in a bundle that is disposed right after logging.
        /// </summary>
        public void LogFireBaseEvent(string eventId, string paramName, string value)
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString(paramName, value);
                FirebaseAnalytics.GetInstance(Android.App.Application.Context).LogEvent(eventId, bundle);
            }
        }

        /// <summary>
        /// Product types 152, 117 and 119 map to Book, Magazine and Journal; any other code is sent
        /// unchanged as the content type. amount stays a string in the Value parameter.
        /// </summary>
        public static void LogFireBasePurchaseEvent(string id,string productType, string amount,bool isRented)
        {
            string contentType = "";
            if(productType == "152")
            {
                contentType = "Book";
            }
            else if(productType == "117")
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
            // isRented picks the item category: On Rent when true, Buy otherwise.
            if(isRented)
            {
                itemCategory = "On Rent";
            }
            else
            {
                itemCategory = "Buy";
            }
            using (Bundle paymentBundle = new Bundle())
            {
                paymentBundle.PutString(FirebaseAnalytics.Param.ItemId, id);
                paymentBundle.PutString(FirebaseAnalytics.Param.ContentType, contentType);
                paymentBundle.PutString(FirebaseAnalytics.Param.Value, amount);
                paymentBundle.PutString(FirebaseAnalytics.Param.ItemCategory, itemCategory);
                FirebaseAnalytics.GetInstance(Android.App.Application.Context).LogEvent("Purchase", paymentBundle);
            }
        }

        /// <summary>
        /// Only 119 maps to Journal Subscription; every other type, null included, is labelled Book
        /// Package Subscription. duration must not be null, since ToString is called on it.
        /// </summary>
        public static void LogFireBaseSubscriptionEvent(string id, string productType, string amount,string duration)
        {
            string contentType = "";
            if (productType == "119")
            {
                contentType = "Journal Subscription";
            }
            else
            {
                contentType = "Book Package Subscription";
            }
            using (Bundle paymentBundle = new Bundle())
            {
                paymentBundle.PutString(FirebaseAnalytics.Param.ItemId, id);
                paymentBundle.PutString(FirebaseAnalytics.Param.ContentType, contentType);
                paymentBundle.PutString(FirebaseAnalytics.Param.Value, amount);
                paymentBundle.PutString(FirebaseAnalytics.Param.ItemCategory, duration.ToString());
                FirebaseAnalytics.GetInstance(Android.App.Application.Context).LogEvent("Subscription", paymentBundle);
            }
        }

        /// <summary>
        /// The caller owns the bundle; AnalyticsHelper creates it and disposes it around this call.
        /// </summary>
        public void LogFireBaseEvent(string eventId, Bundle bundle)
        {
            FirebaseAnalytics.GetInstance(Android.App.Application.Context).LogEvent(eventId, bundle);
        }
    }
}
