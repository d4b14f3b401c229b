using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Pdf;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using static CALLENEX.Droid.Helpers.App;

namespace CALLENEX.Droid.Silo.Renderers
{
    /// <summary>
    /// Pages of a downloaded PDF book for the reader's ViewPager, one zoomable image per page,
    /// read from the page cache or rendered from the PDF.
    /// </summary>
    public class PDFNative : PagerAdapter, IPageRenderer
    {
        private readonly Activity context;
        private readonly string package;
        private readonly Dictionary<int, ImageViews.Photo.PhotoView> pages = new Dictionary<int, ImageViews.Photo.PhotoView>();
        // Pages shown from their thumbnail while seeking.
        private readonly HashSet<int> seekPages = new HashSet<int>();
        private int pageCount;

        public PDFNative(Activity context, string package)
        {
            this.context = context;
            this.package = package;
        }

        /// <summary>
        /// While set, pages passed by the seek bar show their thumbnail instead of the full page.
        /// </summary>
        public bool FastSeek { private get; set; }

        public override int Count => pageCount;

        /// <summary>
        /// Reads the page count on the calling thread; the pager hears of it on the UI thread.
        /// </summary>
        public void Initialize()
        {
            PdfRenderer document = OpenFile();
            int count = document.PageCount;
            document.Close();

            context.RunOnUiThread(() =>
            {
                pageCount = count;
                NotifyDataSetChanged();
            });
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var page = new ImageViews.Photo.PhotoView(context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                Zoomable = true,
                Background = new ColorDrawable(Color.Rgb(255, 255, 255))
            };
            page.SetScaleType(ImageView.ScaleType.FitCenter);

            pages[position] = page;
            LoadPage(page, position);
            container.AddView(page);
            return page;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            pages.Remove(position);
            seekPages.Remove(position);
            container.RemoveView(@object as View);
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            return view == @object;
        }

        /// <summary>
        /// Replaces the thumbnails shown while seeking by full pages, the page the bar stopped on
        /// first.
        /// </summary>
        public void SeekDone(int currentItem)
        {
            FastSeek = false;

            foreach (int position in seekPages.OrderBy(p => Math.Abs(p - currentItem)).ToList())
            {
                LoadPage(pages[position], position);
            }
        }

        private void LoadPage(ImageView page, int position)
        {
            string thumbPath = FileManager.GetFullPath(System.IO.Path.Combine(package, "thumbnails", string.Format("{0}-{1}.png", package, position)));
            seekPages.Remove(position);
            if (FastSeek && FileManager.Exists(thumbPath))
            {
                page.SetImageURI(Android.Net.Uri.FromFile(new Java.IO.File(thumbPath)));
                seekPages.Add(position);
                return;
            }

            // The full-size page cache sits at "<package>/<package>-<page>.png".
            string cacheFileName = FileManager.GetFullPath(System.IO.Path.Combine(package, string.Format("{0}-{1}.png", package, position)));
            if (FileManager.Exists(cacheFileName))
            {
                page.SetImageURI(Android.Net.Uri.FromFile(new Java.IO.File(cacheFileName)));
                return;
            }

            PdfRenderer document = OpenFile();
            PdfRenderer.Page pdfPage = document.OpenPage(position);
            // Four times the page's point size, so the image stays sharp when zoomed.
            Bitmap bitmap = Bitmap.CreateBitmap(pdfPage.Width * 4, pdfPage.Height * 4, Bitmap.Config.Argb8888);
            pdfPage.Render(bitmap, null, null, PdfRenderMode.ForPrint);
            pdfPage.Close();
            document.Close();

            Task.Run(() =>
            {
                using (Stream stream = FileManager.Write(cacheFileName))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 85, stream);
                }
            });

            page.SetImageBitmap(bitmap);
        }

        private PdfRenderer OpenFile()
        {
            // The book file is expected at "<package>/<package>.pdf".
            Java.IO.File file = new Java.IO.File(FileManager.GetFullPath(System.IO.Path.Combine(package, package + ".pdf")));
            return new PdfRenderer(ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly));
        }
    }
}
