using Android.OS;

namespace CALLENEX.Droid.Interfaces
{
    /// <summary>
    /// Sends events to the analytics SDKs.
    /// </summary>
    public interface IAnalyticsService
    {
        void LogEvent(string eventId, string paramName, string value);

        void LogFireBaseEvent(string eventId, string paramName, string value);

        void LogFireBaseEvent(string eventId, Bundle bundle);
    }
}
