/*
 * Downloads book archives into per-book folders, tracking each one in a DownloadBook row. That row
 * marks the book as in progress, holds its progress, and is deleted when the book finishes or
 * fails, so any rows left after a restart are resumed by StartBackgroundDownload. Each archive is
 * streamed to temp.zip, unzipped in place, and handed to the preprocessor, and progress goes out
 * through the static OnDownloadProgressChanged. The same partial class also stores the server's
 * promotion pop-ups and keeps track locally of which ones have been shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CALLENEX.DataLib.API;
using CALLENEX.DataLib.Interfaces;
using CALLENEX.DataLib.Models;
using ICSharpCode.SharpZipLib.Zip;

namespace CALLENEX.DataLib
{
    public partial class DataManager
    {
        private readonly ISiloPreprocessor preprocessor;

        /// <summary>
        /// Asks the server for the book's file, then downloads and unpacks it into the book's folder.
        /// </summary>
        public async Task DownloadBook(MyProduct product)
        {
            // The id is kept as text for the rows and file paths, and converted back with
            // int.Parse for the progress event.
            var bookId = product.productID.ToString();
            // The download is recorded before the server is asked, so a second tap finds it in progress.
            if (IsBookDownloading(bookId)) return;
            var pending = new DownloadBook { BookId = bookId, filesize = product.filesize };
            Database.Insert(pending);
            try
            {
                // If this request throws, the pending row is removed before rethrowing, so
                // IsBookDownloading stops reporting the book and a later tap can retry.
                await GetBookDownloadObject(bookId);
            }
            catch (Exception)
            {
                Database.Delete<DownloadBook>(pending.Id);
                throw;
            }
            var data = Database.Table<ProductDownloadData>().FirstOrDefault(x => x.Id == product.productID);
            // Without a URL the pending row is dropped with no event or message, and the book is
            // left as not downloaded.
            if (data?.DownloadUrl == null)
            {
                Database.Delete<DownloadBook>(pending.Id);
                return;
            }
            pending.DownloadUrl = data.DownloadUrl;
            pending.eBookType = data.Extension;
            // The URL and type are saved on the row so that a restart's StartBackgroundDownload
            // can resume the book.
            Database.Update(pending);
            await DownloadAndExtract(pending);
        }

        /// <summary>
        /// Downloads a pack item whose download URL DownloadProduct has filled in.
        /// </summary>
        public async Task DownloadBookForPackage(ProductBook product)
        {
            // Returns quietly when the pack item has no URL yet or is already pending.
            if (product?.Downloadurl == null || IsBookDownloading(product.ID)) return;
            var pending = new DownloadBook { BookId = product.ID, DownloadUrl = product.Downloadurl, eBookType = product.extension, filesize = product.filesize };
            Database.Insert(pending);
            await DownloadAndExtract(pending);
        }

        /// <summary>
        /// Resumes the downloads whose DownloadBook rows were left by an earlier run.
        /// </summary>
        public async Task StartBackgroundDownload()
        {
            // ToList takes a snapshot first, because DownloadAndExtract deletes rows while the
            // loop runs. The downloads then run one after another.
            foreach (var pending in Database.Table<DownloadBook>().ToList())
            {
                await DownloadAndExtract(pending);
            }
        }

        public bool IsBookDownloaded(string bookId)
        {
            // While a row is pending, the book's folder may already exist holding only the partial
            // temp.zip, so an existing folder alone does not count as downloaded.
            return !IsBookDownloading(bookId) && FileManager.Exists(bookId);
        }

        public int? GetBookDownloadProgress(string bookId)
        {
            // Null when no row is pending, either because the book finished or failed or because
            // it was never started.
            return GetDownloadedObjectData(bookId)?.Progress;
        }

        private async Task DownloadAndExtract(DownloadBook pending)
        {
            var bookId = pending.BookId;
            try
            {
                // The archive is written inside the book's own folder, which is also where it is
                // extracted.
                var zipPath = FileManager.GetFullPath(Path.Combine(bookId, "temp.zip"));
                Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
                using (var source = await Request.Download(pending.DownloadUrl))
                using (var target = FileManager.WriteAbsolute(zipPath))
                {
                    var buffer = new byte[81920];
                    // filesize comes as text. If it cannot be parsed, size stays 0 and no progress
                    // is reported until the final 100.
                    long size = long.TryParse(pending.filesize, out var total) ? total : 0, done = 0;
                    int read;
                    while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await target.WriteAsync(buffer, 0, read);
                        done += read;
                        // Progress is capped at 99 so that only a finished extraction reports 100.
                        // For example, filesize "2000000" with 1500000 bytes written gives
                        // 1500000*100/2000000 = 75.
                        if (size > 0) UpdateProgress(pending, (int)Math.Min(99, done * 100 / size));
                    }
                }
                // A null filter makes FastZip extract every entry into the book's folder.
                new FastZip().ExtractZip(zipPath, FileManager.GetFullPath(bookId), null);
                File.Delete(zipPath);
                // The row is deleted before 100 is raised, so a listener that checks
                // IsBookDownloaded at that point finds the book done.
                Database.Delete<DownloadBook>(pending.Id);
                OnDownloadProgressChanged?.Invoke(int.Parse(bookId), 100);
                preprocessor?.ProcessBook(bookId, pending.eBookType);
            }
            catch (Exception ex)
            {
                // This also catches failures from the extraction and from ProcessBook, so a book
                // that downloaded fully but fails preprocessing is removed too.
                Database.Delete<DownloadBook>(pending.Id);
                // What was written of the book goes too, and its rows hear of it: it is left to be downloaded again.
                FileManager.DeleteFile(bookId);
                OnDownloadProgressChanged?.Invoke(int.Parse(bookId), 0);
                FailureMessage?.Invoke(ex.Message);
            }
        }

        private void UpdateProgress(DownloadBook pending, int progress)
        {
            pending.Progress = progress;
            // The progress is saved on the row so that GetBookDownloadProgress can report it to
            // screens opened later.
            Database.Update(pending);
            OnDownloadProgressChanged?.Invoke(int.Parse(pending.BookId), progress);
        }

        #region Promotion Dialogue

        /// <summary>
        /// Stores the server's pop-up promotions, keeping the local isAlreadyShown flag of rows
        /// already stored, and returns those not yet shown.
        /// </summary>
        public async Task<List<PromotionDialogueProducts>> GetPromotionDialogueData()
        {
            var dialogue = await Request.Get<PromotionDialogue>(API.Type.PromotionDialogue);
            if (dialogue?.Products == null) return new List<PromotionDialogueProducts>();
            foreach (var product in dialogue.Products)
            {
                // The server's isAlreadyShown is replaced by the stored row's value, or by false
                // for a promotion not seen before.
                product.isAlreadyShown = Database.Table<PromotionDialogueProducts>().FirstOrDefault(x => x.ID == product.ID)?.isAlreadyShown ?? false;
                Database.InsertOrReplace(product);
            }
            // Only unseen entries whose Status is 1 (BookStatusType.Promotion) are returned. An
            // entry with Status 2, for example, is stored but not shown.
            return dialogue.Products.Where(x => x.isAlreadyShown == false && x.Status == (int)BookStatusType.Promotion).ToList();
        }

        public async Task MarkPromotionAsSeen(PromotionDialogueProducts promotion)
        {
            // Once this flag is stored, the next GetPromotionDialogueData copies it onto the fresh
            // server entry and leaves that promotion out.
            promotion.isAlreadyShown = true;
            Database.InsertOrReplace(promotion);
        }

        #endregion
    }
}
