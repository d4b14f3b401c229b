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

        int pageNo { get; set; }

        event Odyssey.OdysseyParameterHandler OnPageTurned;

        event Odyssey.OdysseyHandler OnConfigurationLoaded;

        event Silo.SiloHandler OnContentLoaded;

        event Silo.SiloDualHandler BeforePageTurned;

        void Initialize();

        void DeInitialize();

        void Resume();

        void Pause();

        void TurnPage(int page, bool fastSeek = false);

        void NextPage();

        void PreviousPage();

        void SeekDone();

        void SetThumbnail(View view, int pageNo);
    }
}
