namespace CALLENEX.Droid.Interfaces
{
    /// <summary>
    /// A screen that swaps the fragment in its content frame; adapters reach it through their
    /// context to open a catalogue list.
    /// </summary>
    public interface FragmentChangeListener
    {
        void ReplaceFragment(Android.App.Fragment fragment);
    }
}
