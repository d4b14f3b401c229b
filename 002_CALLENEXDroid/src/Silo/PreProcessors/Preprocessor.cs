/*
 * Turns a downloaded PDF book into cached PNG page images. ProcessBook opens
 * <package>/<package>.pdf through App.FileManager and works only on pages whose thumbnail file is
 * missing. For each such page it renders a thumbnail at one-eighth of the size DataManager scales
 * the page to for the screen, plus a 1.5× full image for the first five pages only. A page with an
 * existing thumbnail is skipped entirely, including its full image. Progress goes out through
 * OnProgressChanged as a fraction from 0 up to just under 1, and only the "pdf" type, in any
 * letter case, does anything.
 */
using System;
using System.IO;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using Java.IO;
using Microsoft.AppCenter.Crashes;
using CALLENEX.DataLib;
using static CALLENEX.Droid.Helpers.App;
using DataManager = CALLENEX.DataLib.DataManager;
using Path = System.IO.Path;

namespace CALLENEX.Droid.Silo.PreProcessors
{
    public class Preprocessor : DataLib.Interfaces.ISiloPreprocessor, IDisposable
    {
        /// <summary>
        /// At int.MaxValue the page &lt; limit test is always true, so every rendered page gets a
        /// thumbnail.
        /// </summary>
        private const int CacheThumbnailLimit = 2147483647; //number of pages to cache thumbnails
        /// <summary>
        /// Only pages 0 to 4 get a full-size image.
        /// </summary>
        private const int CachePageLimit = 5;

        public event DataManager.DownloadProgressHandler OnProgressChanged;

        public void ProcessBook(string package, string type)
        {
            if (type.ToLower() == "pdf")
            {
                int progress = 0;
                // package must parse as an integer. It serves as the book id in progress events
                // and as the folder and file-name prefix.
                int bookId = Convert.ToInt32(package);
                int page;
                Bitmap bitmap = null;
                Bitmap bitmap2 = null;
                int pageHeight = 0;
                int pageWidth = 0;

                int screenWidth;
                int screenHeight;

                using (var displayMetrics = new Android.Util.DisplayMetrics())
                {
                    screenWidth = Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels;
                    screenHeight = Android.App.Application.Context.Resources.DisplayMetrics.HeightPixels;
                }

                using (var renderer = GetRenderer(package))
                {
                    for (page = 0; page < renderer.PageCount; page++)
                    {
                        // Images are saved as "<package>-<page>.png" under the package folder,
                        // with thumbnails in its "thumbnails" subfolder.
                        var thumbnailPath = FileManager.GetFullPath(Path.Combine(package, "thumbnails", $"{package}-{page}.png"));
                        var path = FileManager.GetFullPath(Path.Combine(package, $"{package}-{page}.png"));

                        if (FileManager.Exists(thumbnailPath))
                        {
                            // A skipped page reports progress every time, without the
                            // whole-percent filter used below.
                            OnProgressChanged?.Invoke(bookId, (float)((float)page / renderer.PageCount));
                        }
                        else
                        {
                            var pdfPage = renderer.OpenPage(page);

                            if (page < CacheThumbnailLimit)
                            {
                                // Example: if the page scales to 1080 by 1528 for the screen, the
                                // thumbnail is 135 by 191 and a full image would be 1620 by 2292.
                                pageWidth = (int)(DataManager.GetScaledImageWidth(pdfPage.Width, pdfPage.Height, screenWidth, screenHeight) / 8f);
                                pageHeight = (int)(DataManager.GetScaledImageHeight(pdfPage.Width, pdfPage.Height, screenWidth, screenHeight) / 8f);
                                // The bitmap is disposed after writing, so its pixels are freed
                                // before the next page. A failed compress is reported with the
                                // book id and page, and the loop carries on.
                                using (var image = bitmap = Bitmap.CreateBitmap(pageWidth, pageHeight, Bitmap.Config.Argb8888))
                                {
                                    pdfPage.Render(bitmap, null, null, PdfRenderMode.ForDisplay);
                                    using (Stream stream = FileManager.Write(thumbnailPath))
                                    {try {
                                        bitmap.Compress(Bitmap.CompressFormat.Png, 50,
							                            stream);
                                    }
                                    catch (Exception e)
                                    {
                                        Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>{
                                            { "BookId", package },
                                            { "Page", page.ToString() }
                                        });
                                    }
                                    }
                                }
                            }

                            if (page < CachePageLimit)
                            {
                                pageWidth = (int)(DataManager.GetScaledImageWidth(pdfPage.Width, pdfPage.Height, screenWidth, screenHeight) * 1.5f);
                                pageHeight = (int)(DataManager.GetScaledImageHeight(pdfPage.Width, pdfPage.Height, screenWidth, screenHeight) * 1.5f);
                                using (var image = bitmap2 = Bitmap.CreateBitmap(pageWidth, pageHeight, Bitmap.Config.Argb8888))
                                {
                                    pdfPage.Render(bitmap2, null, null, PdfRenderMode.ForDisplay);
                                    using (Stream stream = FileManager.Write(path))
                                    {try {
                                        bitmap2.Compress(Bitmap.CompressFormat.Png, 85,
                                                            stream);
                                    }
                                    catch (Exception e)
                                    {
                                        Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>{
                                            { "BookId", package },
                                            { "Page", page.ToString() }
                                        });
                                    }
                                    }
                                }
                            }

                            // PdfRenderer allows only one open page at a time, so this page must
                            // be closed before the next OpenPage.
                            pdfPage.Close();

                            // Progress is raised only when the whole percentage changes. With 200
                            // pages, page 1 is 0.5% and truncates to 0, so nothing is raised; page
                            // 2 raises 0.01.
                            if (progress != (int)((float)page / (float)renderer.PageCount * 100))
                            {
                                progress = (int)((float)page / (float)renderer.PageCount * 100);
                                OnProgressChanged?.Invoke(bookId, (float)page / (float)renderer.PageCount);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the PDF cannot be opened.
        /// </summary>
        private static PdfRenderer GetRenderer(string package)
        {
            try
            {
                return new PdfRenderer(ParcelFileDescriptor.Open(
                           new Java.IO.File(FileManager.GetFullPath(Path.Combine(package, package + ".pdf"))), ParcelFileMode.ReadOnly));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Only calls GC.SuppressFinalize.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
