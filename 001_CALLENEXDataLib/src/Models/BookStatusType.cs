namespace CALLENEX.DataLib.Models
{
    /// <summary>
    /// Status of a promotional pop-up entry, as the server sends it.
    /// </summary>
    public enum BookStatusType
    {
        Promotion = 1
    }
}
