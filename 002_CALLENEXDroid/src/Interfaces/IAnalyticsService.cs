namespace CALLENEX.Droid.Interfaces
{
    /// <summary>
    /// Sends events to the analytics SDKs; its callers call AnalyticsService directly.
    /// </summary>
    public interface IAnalyticsService
    {
    }
}
