namespace CALLENEX.Droid.SupportingClasses
{
    /// <summary>
    /// Request codes for screens started for a result.
    /// </summary>
    public enum ActivityRequest
    {
        DETAIL = 2
    }
}
