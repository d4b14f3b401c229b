using Android.Views;
using CALLENEX.DataLib.Odyssey;

namespace CALLENEX.Droid.Silo
{
    /// <summary>
    /// A book renderer as the reader drives it: set up and torn down, paged, and asked for
    /// thumbnails.
    /// </summary>
    public interface ISiloRenderer
    {
        int JumpPage { get; set; }

        int PageCount { get; }

        event Odyssey.OdysseyParameterHandler OnPageTurned;

        event Odyssey.OdysseyHandler OnConfigurationLoaded;

        void Initialize();

        void DeInitialize();

        void Resume();

        void Pause();

        void TurnPage(int page, bool fastSeek = false);

        void SeekDone();

        void SetThumbnail(View view, int pageNo);
    }
}
