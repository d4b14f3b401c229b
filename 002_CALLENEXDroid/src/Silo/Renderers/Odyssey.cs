using Android.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using static CALLENEX.Droid.Helpers.App;

namespace CALLENEX.Droid.Silo.Renderers
{
    /// <summary>
    /// Pages of a fixed-layout book for the reader's ViewPager, one web view per page, sized to
    /// the book's aspect ratio inside the pager.
    /// </summary>
    public class Odyssey : PagerAdapter, IPageRenderer, global::CALLENEX.DataLib.Interfaces.ISilo
    {
        private readonly Activity context;
        private readonly string package;
        private readonly int width;
        private readonly int height;
        private readonly global::CALLENEX.DataLib.Odyssey.Odyssey engine;
        private int pageCount;

        public event global::CALLENEX.DataLib.Odyssey.Odyssey.OdysseyParameterHandler OnPageTurned;

        public Odyssey(Activity context, string package, int width, int height)
        {
            this.context = context;
            this.package = package;
            this.width = width;
            this.height = height;
            engine = new global::CALLENEX.DataLib.Odyssey.Odyssey(this);
        }

        public override int Count => pageCount;

        /// <summary>
        /// Loads the book's configuration on the calling thread; the pager hears of the page count
        /// on the UI thread. Without a configuration the page count throws.
        /// </summary>
        public void Initialize()
        {
            engine.Initialize(package);
            int count = engine.GetPageCount();

            context.RunOnUiThread(() =>
            {
                pageCount = count;
                NotifyDataSetChanged();
            });
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var dim = engine.CalculateDimensions(width, height);
            var page = new SiloWebView(context)
            {
                LayoutParameters = new AbsoluteLayout.LayoutParams((int)dim["Width"], (int)dim["Height"], (width - (int)dim["Width"]) / 2, (height - (int)dim["Height"]) / 2),
            };
            page.Settings.BuiltInZoomControls = true;
            page.Settings.DisplayZoomControls = false;
            page.Settings.JavaScriptEnabled = true;
            page.Settings.AllowUniversalAccessFromFileURLs = false;
            page.Settings.DomStorageEnabled = true;
            // The page's own viewport is fitted to the view.
            page.Settings.UseWideViewPort = true;
            page.Settings.LoadWithOverviewMode = true;
            page.LoadUrl("file://" + FileManager.GetFullPath(package + "/" + engine.GetPageSource(position)));

            container.AddView(page);
            return page;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            container.RemoveView(@object as View);
            (@object as SiloWebView)?.Destroy();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;
        }
    }
}
