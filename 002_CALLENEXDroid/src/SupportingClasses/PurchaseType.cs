namespace CALLENEX.Droid.SupportingClasses
{
    /// <summary>
    /// The purchase_type sent with a payment request.
    /// </summary>
    public enum PurchaseType
    {
        Pack = 3
    }
}
