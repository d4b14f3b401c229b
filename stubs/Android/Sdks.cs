// Stands in for the SDKs NuGet does not serve: Microsoft.AppCenter (+Analytics, +Crashes), Xamarin.Facebook
// (AppEvents), Firebase (Analytics, Messaging), Plugin.GoogleAnalytics, BranchXamarinSDK, Glide, ShowCaseViewLib
// and ImageViews.Photo (PhotoView). The analytics, crash, messaging and link SDKs record their calls in
// AndroidHost.SdkCalls; Branch answers a session with the link the launching intent carried; a showcase guide is
// recorded in AndroidHost.Guides until dismissed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>
        /// The secret is ignored and nothing is started or sent; unlike the SDK, which starts the
        /// given services, the call is only recorded with the services' type names.
        /// </summary>
        public static void Start(string appSecret, params Type[] services) =>
            AndroidHost.Record("AppCenter.Start: " + string.Join(", ", services.Select(s => s.Name)));
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            AndroidHost.Record("Analytics.TrackEvent: " + name + Format(properties));

        internal static string Format(IDictionary<string, string> properties) =>
            properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class ErrorAttachmentLog { }

    public static class Crashes
    {
        /// <summary>
        /// This call is only recorded; the real one stores the enabled state, while here nothing
        /// changes and the returned task is already complete.
        /// </summary>
        public static Task SetEnabledAsync(bool enabled)
        {
            AndroidHost.Record("Crashes.SetEnabledAsync: " + enabled);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Attachments are dropped; only the exception's type, message and properties are recorded.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments) =>
            AndroidHost.Record("Crashes.TrackError: " + exception?.GetType().Name + ": " + exception?.Message + Microsoft.AppCenter.Analytics.Analytics.Format(properties));
    }
}

namespace Xamarin.Facebook { public static class NamespaceMarker { } }

namespace Xamarin.Facebook.AppEvents
{
    public class AppEventsLogger : Java.Lang.Object
    {
        private AppEventsLogger() { }
        public static AppEventsLogger NewLogger(Context context) => new AppEventsLogger();
        public void LogEvent(string eventName, Bundle parameters) => AndroidHost.Record("AppEventsLogger.LogEvent: " + eventName + " " + parameters);
        public void LogPurchase(Java.Math.BigDecimal purchaseAmount, Java.Util.Currency currency, Bundle parameters) =>
            AndroidHost.Record("AppEventsLogger.LogPurchase: " + purchaseAmount + " " + currency + " " + parameters);
    }
}

namespace Firebase.Analytics
{
    public class FirebaseAnalytics : Java.Lang.Object
    {
        private FirebaseAnalytics() { }
        /// <summary>
        /// This returns a new instance on each call and ignores the context, where the real
        /// GetInstance hands back one shared instance.
        /// </summary>
        public static FirebaseAnalytics GetInstance(Context context) => new FirebaseAnalytics();
        public void LogEvent(string name, Bundle @params) => AndroidHost.Record("FirebaseAnalytics.LogEvent: " + name + " " + @params);

        public static class Param
        {
            public const string ItemId = "item_id";
            public const string ContentType = "content_type";
            public const string Value = "value";
            public const string ItemCategory = "item_category";
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        private FirebaseMessaging() { }
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();
        public void SubscribeToTopic(string topic) => AndroidHost.Record("FirebaseMessaging.SubscribeToTopic: " + topic);
    }
}

namespace Plugin.GoogleAnalytics.Abstractions
{
    public interface ITrackerConfig
    {
        string TrackingId { get; set; }
        string AppId { get; set; }
        string AppName { get; set; }
        string AppVersion { get; set; }
    }

    public interface ITracker
    {
        void SendEvent(string category, string action, string label);
    }
}

namespace Plugin.GoogleAnalytics
{
    using Plugin.GoogleAnalytics.Abstractions;

    public class GoogleAnalytics
    {
        private GoogleAnalytics() { }
        public static GoogleAnalytics Current { get; } = new GoogleAnalytics();
        public ITrackerConfig Config { get; } = new TrackerConfig();
        public ITracker Tracker { get; } = new EventTracker();
        public void InitTracker() => AndroidHost.Record("GoogleAnalytics.InitTracker: " + Config.TrackingId + " " + Config.AppName + " " + Config.AppVersion);

        private sealed class TrackerConfig : ITrackerConfig
        {
            public string TrackingId { get; set; }
            public string AppId { get; set; }
            public string AppName { get; set; }
            public string AppVersion { get; set; }
        }

        private sealed class EventTracker : ITracker
        {
            public void SendEvent(string category, string action, string label) => AndroidHost.Record("GoogleAnalytics.SendEvent: " + category + " " + action + " " + label);
        }
    }
}

namespace BranchXamarinSDK
{
    public class BranchError
    {
        public BranchError(string message) { ErrorMessage = message; }
        public string ErrorMessage { get; }
    }

    public interface IBranchSessionInterface
    {
        void InitSessionComplete(Dictionary<string, dynamic> data);
        void SessionRequestError(BranchError error);
    }

    public static class BranchAndroid
    {
        /// <summary>
        /// Opens a link session: on the main thread the callback hears InitSessionComplete, with "~referring_link"
        /// set to the launching intent's link when the activity was opened from one.
        /// </summary>
        public static void Init(Activity activity, string branchKey, IBranchSessionInterface callback)
        {
            AndroidHost.Record("BranchAndroid.Init: " + activity);
            var link = activity.Intent?.DataString;
            // The branch key is ignored and no server is asked, so +is_first_session is always
            // false and SessionRequestError is never called; the real SDK reports a first session
            // after install and calls SessionRequestError when the request fails.
            var data = new Dictionary<string, dynamic> { ["+is_first_session"] = false, ["+clicked_branch_link"] = link != null };
            if (link != null) data["~referring_link"] = link;
            AndroidHost.Loop.Post(_ => callback.InitSessionComplete(data), null);
        }
    }
}

namespace Com.Bumptech.Glide { public static class NamespaceMarker { } }

namespace SmartDevelop.Ir.Eram.ShowCaseViewLib.Configs
{
    public enum DismissType { Outside, Anywhere, TargetView }
    public enum Gravity { Auto, Center }
}

namespace SmartDevelop.Ir.Eram.ShowCaseViewLib
{
    using SmartDevelop.Ir.Eram.ShowCaseViewLib.Configs;

    /// <summary>A showcase overlay over a target view; recorded in AndroidHost.Guides while shown.</summary>
    public class GuideView : Java.Lang.Object
    {
        private GuideView() { }

        public string ContentText { get; private set; }
        public View TargetView { get; private set; }
        public DismissType DismissType { get; private set; }
        private Action<View> listener;

        /// <summary>
        /// Showing is only recorded; the library adds an overlay to the activity's window, which
        /// never happens here.
        /// </summary>
        public void Show() { lock (AndroidHost.Guides) AndroidHost.Guides.Add(this); }

        /// <summary>A tap that dismisses the guide: it goes away and the app's listener runs with the target view.</summary>
        public void Dismiss()
        {
            lock (AndroidHost.Guides) if (!AndroidHost.Guides.Remove(this)) return;
            AndroidHost.RunOnMain(() => listener?.Invoke(TargetView));
        }

        public class Builder : Java.Lang.Object
        {
            private readonly GuideView guide = new GuideView();
            public Builder(Context context) { }
            public Builder SetContentText(string text) { guide.ContentText = text; return this; }
            /// <summary>
            /// Gravity, text sizes and typeface are ignored here, unlike the library, which applies
            /// them to the overlay.
            /// </summary>
            public Builder SetGravity(Gravity gravity) => this;
            public Builder SetDismissType(DismissType type) { guide.DismissType = type; return this; }
            public Builder SetTargetView(View view) { guide.TargetView = view; return this; }
            public Builder SetContentTextSize(int size) => this;
            public Builder SetTitleTextSize(int size) => this;
            public Builder SetContentTypeFace(Typeface typeface) => this;
            public Builder SetGuideListener(Action<View> listener) { guide.listener = listener; return this; }
            public GuideView Build() => guide;
        }
    }
}

namespace ImageViews.Photo
{
    public class SingleFlingEventArgs : EventArgs
    {
        public SingleFlingEventArgs(bool handled, MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            Handled = handled; Event1 = e1; Event2 = e2; VelocityX = velocityX; VelocityY = velocityY;
        }
        public bool Handled { get; set; }
        public MotionEvent Event1 { get; }
        public MotionEvent Event2 { get; }
        public float VelocityX { get; }
        public float VelocityY { get; }
    }

    /// <summary>A zoomable image view; a swipe over it raises SingleFling.</summary>
    public class PhotoView : Android.Widget.ImageView
    {
        public PhotoView(Context context) : base(context) { }
        public PhotoView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public bool Zoomable { get; set; } = true;
        public event EventHandler<SingleFlingEventArgs> SingleFling;

        /// <summary>A swipe from one point to another at the given speed; returns whether the app handled it.</summary>
        public bool PerformFling(float fromX, float fromY, float toX, float toY, float velocityX, float velocityY)
        {
            var args = new SingleFlingEventArgs(false, MotionEvent.Obtain(0, 0, MotionEventActions.Down, fromX, fromY, 0), MotionEvent.Obtain(0, 100, MotionEventActions.Up, toX, toY, 0), velocityX, velocityY);
            if (SingleFling == null) return false;
            AndroidHost.RunOnMain(() => SingleFling(this, args));
            return args.Handled;
        }
    }
}
