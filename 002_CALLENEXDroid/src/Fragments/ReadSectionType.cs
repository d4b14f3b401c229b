namespace CALLENEX.Droid.Fragments
{
    /// <summary>
    /// The My Books tab to reopen after the reader (tabs: 0 Purchased, 1 Rent, 2 Subscribed, 3 Free).
    /// </summary>
    public enum ReadSectionType
    {
        HighlightsSection = 3
    }
}
