namespace CALLENEX.Droid.Silo
{
    /// <summary>
    /// Where a renderer is in its life: Initializing until set up, Ready between pages,
    /// ContentLoading and ContentLoaded while a page loads, TurnStarted during a page turn.
    /// </summary>
    public enum State
    {
        Initializing,
        Ready,
        ContentLoading,
        ContentLoaded,
        TurnStarted
    }
}
