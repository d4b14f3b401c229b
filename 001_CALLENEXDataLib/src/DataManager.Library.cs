/*
 * Keeps the app's local SQLite store in step with server calls for sign-out, product downloads,
 * reading history, wishlist, profile, payment OTP and bookmarks. Many methods call a Request
 * helper, take the first item of the reply's Result list or returned list, and then insert, update
 * or delete rows through the shared Database connection. Configuration rows act as a key/value
 * store for the token, language, user name and the last page of each book. MyProduct, ProductBook,
 * ProductDownloadData, DownloadBook and Bookmark rows hold library and reader data. Methods also
 * read the class's UserId, MobileNumber, SelectedLanguage and Cookie members, so these must be set
 * before the server calls.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using CALLENEX.DataLib.API;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using SQLite.Net;
using System.Linq;
using CALLENEX.DataLib.Models;
using Newtonsoft.Json.Linq;
using CALLENEX.DataLib.Interfaces;
using Type = CALLENEX.DataLib.API.Type;

namespace CALLENEX.DataLib
{
    public partial class DataManager
    {
        #region General utility functions

        /// <summary>
        /// Looks up the Configuration row whose key is "page-nav-" followed by the book id, so book
        /// 42 reads key "page-nav-42". A missing row yields "0", so a book never opened returns
        /// page 0. A stored value that is not an integer makes int.Parse throw.
        /// </summary>
        public int GetLastViewedPage(int bookId)
        {
            var lastSeenKey = Database.Table<Configuration>().FirstOrDefault(x => x.Key == "page-nav-" + bookId);
            var output = lastSeenKey?.Value ?? "0";
            return int.Parse(output);
        }

        #endregion

        #region User Management

        /// <summary>
        /// Both outcomes below clear every Configuration and MyProduct row, drop the cookie and write back only
        /// the language. The "Token Not found." message gets the same local sign-out, so the device
        /// still ends up signed out when the server no longer knows the token.
        /// </summary>
        public async Task<ResponseModel> Logout()
        {
            var response = await Request.GetMyData<ResponseModel>(Type.Logout, "");

            // The first Result entry decides the outcome. An error value of 1 is treated as
            // success here, and any other value falls through to the message check.
            var responseModel = response.Result.FirstOrDefault();

            if (responseModel.error == 1)
            {
                // Read before the table wipe below so that the value survives it.
                var previouslySelectedLanguage = SelectedLanguage;

                var recordToDelete = Database.Table<Configuration>().FirstOrDefault(x => x.Key == "Token");

                Database.DeleteAll<Configuration>();
                Database.DeleteAll<MyProduct>();
                if (recordToDelete != null)
                {
                    var rowDeleted = Database.Delete(recordToDelete);
                }

                // Cookie is set to null so the in-memory state agrees with the emptied tables.
                Cookie = null;


                Database.InsertOrReplace(new Configuration { Key = "UserSelectedLanguage", Value = previouslySelectedLanguage });
            }
            else if (responseModel.msg.Contains("Token Not found."))
            {
                var previouslySelectedLanguage = SelectedLanguage;

                var recordToDelete = Database.Table<Configuration>().FirstOrDefault(x => x.Key == "Token");


                Database.DeleteAll<Configuration>();
                Database.DeleteAll<MyProduct>();
                if (recordToDelete != null)
                {
                    var rowDeleted = Database.Delete(recordToDelete);
                }

                Cookie = null;


                Database.InsertOrReplace(new Configuration { Key = "UserSelectedLanguage", Value = previouslySelectedLanguage });
            }


            // The server response is returned unchanged in every case, so callers see the error
            // code and message whether or not local data was cleared.
            return response;
        }
        #endregion

        #region Products and Books
        /// <summary>
        /// Takes the download URL of the package whose PackageId equals packId, sets product.id
        /// from productId and saves product as a ProductBook row. It returns null without saving
        /// when that URL is null or "NotOwned". The method awaits nothing, so it runs synchronously
        /// on the caller's thread.
        /// </summary>
        public async Task<ProductBook> GetBookDownloadObjectForPackage(string productId, string packId = "", ProductBook product = null)
        {
            var downloadUrl = "";
            string extension = "";
            double filesize = 0;


            #region Packed Product Enter Here
            // Without a PackageList no URL or extension is set. The empty URL then passes the
            // check below, so the product is still saved.
            if (product.PackageList!=null)
            {

                //Download url of the package is used here
                downloadUrl = product.PackageList.FindAll(x => x.PackageId.Equals(packId))[0].Downloadurl;
                extension = "zip";

            }
            // A non-numeric productId gives product.id the value 0 here, and int.Parse further
            // down then throws.
            _ = int.TryParse(productId, out var output);
            product.id = output;
            #endregion
            if (downloadUrl == null || downloadUrl.Equals("NotOwned"))
            {
                return null;
            }

            var detData = new ProductDownloadData();
            detData.Id = int.Parse(productId);
            detData.DownloadUrl = downloadUrl;
            detData.Extension = extension;

            //check if already in database

            var itemSaved = Database.Table<ProductBook>().Any(x => x.productID == product.productID
                                                                   && x.PackId == product.PackId);
            // Database.Update matches on the object's primary key, not on the productID/PackId
            // pair tested above.
            if (itemSaved)
            {
                Database.Update(product);
            }
            else
            {
                Database.Insert(product);
            }

            return product;
        }


        /// <summary>
        /// Asks the server for download details of productId for the current UserId. When error
        /// equals 1, it copies file_url, extension and filesize onto the matching MyProduct row, if
        /// one exists, and upserts a ProductDownloadData row keyed by the numeric id. It returns
        /// that MyProduct row, null when none matches, or an empty new MyProduct when the server
        /// reports any other error code.
        /// </summary>
        public async Task<MyProduct> GetBookDownloadObject(string productId)
        {
            var data =
                (await Request.Get<ResponseModel>(Type.DownloadUrl, UserId, productId)).Result.FirstOrDefault();

            var isSavedInMyBooks = new MyProduct();

            if (data.error == 1)
            {
                isSavedInMyBooks = Database.Table<MyProduct>().FirstOrDefault(x => x.Product_Pack_ID.Equals(productId));

                if (isSavedInMyBooks != null)
                {
                    isSavedInMyBooks.Product_Pack_ID = isSavedInMyBooks.Product_Pack_ID;
                    isSavedInMyBooks.Product_Pack_Title = isSavedInMyBooks.Product_Pack_Title;
                    isSavedInMyBooks.Product_Pack_Category = isSavedInMyBooks.Product_Pack_Category;
                    isSavedInMyBooks.Author = isSavedInMyBooks.Author;
                    isSavedInMyBooks.Purchasetype = isSavedInMyBooks.Purchasetype;
                    isSavedInMyBooks.Thumbnail = isSavedInMyBooks.Thumbnail;
                    isSavedInMyBooks.StartDate = isSavedInMyBooks.StartDate;
                    isSavedInMyBooks.EndDate = isSavedInMyBooks.EndDate;
                    isSavedInMyBooks.LastRead = isSavedInMyBooks.LastRead;
                    isSavedInMyBooks.Content_Access = isSavedInMyBooks.Content_Access;
                    isSavedInMyBooks.Product_Availability = isSavedInMyBooks.Product_Availability;
                    isSavedInMyBooks.sub_frequency = isSavedInMyBooks.sub_frequency;
                    // Only the download fields change, so the row keeps all its other stored
                    // values.
                    var fileUrl = data?.file_url;
                    isSavedInMyBooks.Downloadurl = fileUrl;
                    isSavedInMyBooks.Extension = data.extension;
                    isSavedInMyBooks.filesize = data?.filesize;
                    Database.Update(isSavedInMyBooks);
                }

                // This row is written even when no MyProduct row matched. int.Parse throws on a
                // non-numeric productId.
                var downloadObject = new ProductDownloadData();
                downloadObject.Id = int.Parse(productId);
                downloadObject.DownloadUrl = data?.file_url;
                downloadObject.Extension = data.extension;

                // Testing by Id first makes a repeated request update the existing row instead of
                // inserting a second one for the same product.
                if (Database.Table<ProductDownloadData>().Any(x => x.Id == downloadObject.Id))
                {
                    Database.Update(downloadObject);
                }
                else
                {
                    Database.Insert(downloadObject);
                }
            }

            return isSavedInMyBooks;
        }
        #endregion


        #region Book Details 
        /// <summary>
        /// Removes what is stored locally for a book: the rows matching bookId in the Item,
        /// ProductDownloadData, BookContent, ChapterModel, ParaContent, BookImageUrl and Bookmark
        /// tables, and then the book's folder. The MyProduct row is left in place, so the book
        /// stays listed.
        /// </summary>
        public async Task DeleteBook(string bookId)
        {
            try
            {
                var isSavedInMyBooks = Database.Table<MyProduct>().FirstOrDefault(x => x.Product_Pack_ID.Equals(x));
            }
            catch (Exception ex)
            {
                //do nothing just catch to delete data
            }

            // The ? placeholders bind bookId as a parameter. The key column name differs by table
            // (productID, Id, BookId, bookId), so keep each statement's column when editing.
            Database.Execute("Delete from Item where productID = ?", bookId);
            Database.Execute("Delete from ProductDownloadData where Id = ?", bookId);
            Database.Execute("Delete from BookContent where BookId = ?", bookId);
            Database.Execute("Delete from ChapterModel where BookId = ?", bookId);
            Database.Execute("Delete from ParaContent where BookId = ?", bookId);
            Database.Execute("Delete from BookImageUrl where BookId = ?", bookId);

            Database.Execute("Delete from Bookmark where bookId = ?", bookId);

            try
            {
                // The folder path is the FileManager root plus the book id. For example, book 42
                // maps to root/42, and the zip inside it is root/42/temp.zip.
                var rootFolder = System.IO.Path.Combine(FileManager.GetFullPath(""), bookId);
                var tempZipFolder = System.IO.Path.Combine(rootFolder, "temp.zip");
                if (File.Exists(tempZipFolder))
                {
                    File.Delete(tempZipFolder); //Done to solve issue of file being used by another process
                }
                if (Directory.Exists(rootFolder))
                {
                    // The recursive flag removes the extracted files and subfolders along with the
                    // folder.
                    Directory.Delete(rootFolder, true);
                }

                // The folder is recreated empty, so later writes for this book find it already in
                // place. Any failure in this block is ignored, so the rows above stay deleted even
                // if the files remain.
                Directory.CreateDirectory(rootFolder);
            }
            catch (Exception ex)
            {
                //Do nothing just catches the exception throw when directory is being used by another process.
            }
        }
        #endregion

        #region Recently viewed
        /// <summary>
        /// Logs event 13 with source "3" for the product, then stamps LastRead on its MyProduct
        /// row. It is async void and awaits nothing, so callers cannot wait on it, and every
        /// exception inside the try block is absorbed.
        /// </summary>
        public async void PostRecentlyReadBook(string productId, string category)
        {
            Request.PostEvents(Type.LogEvent, "13", "From reader", MobileNumber, category, null, productId, "3");
            try
            {
                // The update runs only when the MyProduct table has at least one row. A productId
                // with no row makes the property access below throw, which the empty catch
                // absorbs, so nothing changes.
                var checkAll = Database.Table<MyProduct>().ToList().Any();
                var dbs = Database.Table<MyProduct>().ToList();
                if (checkAll)
                {
                    var itemSaved = Database.Table<MyProduct>().FirstOrDefault(x => x.Product_Pack_ID.Equals(productId));

                    itemSaved.Product_Pack_ID = itemSaved.Product_Pack_ID;
                    itemSaved.Product_Pack_Title = itemSaved.Product_Pack_Title;
                    itemSaved.Product_Pack_Category = itemSaved.Product_Pack_Category;
                    itemSaved.Author = itemSaved.Author;
                    itemSaved.Purchasetype = itemSaved.Purchasetype;
                    itemSaved.Thumbnail = itemSaved.Thumbnail;
                    itemSaved.StartDate = itemSaved.StartDate;
                    itemSaved.EndDate = itemSaved.EndDate;
                    // LastRead is stored as a culture-formatted string. GetSortedList and
                    // GetPackageSortedList parse it back with DateTime.Parse to order books by
                    // recency.
                    itemSaved.LastRead = DateTime.Now.ToString();
                    itemSaved.Content_Access = itemSaved.Content_Access;
                    itemSaved.Product_Availability = itemSaved.Product_Availability;
                    itemSaved.Downloadurl = itemSaved.Downloadurl;
                    itemSaved.Extension = itemSaved.Extension;
                    itemSaved.sub_frequency = itemSaved.sub_frequency;


                    Database.Update(itemSaved);
                    //no need to check anything just mark it as recently read.
                }
            }
            catch (Exception ex)
            {
            }
        }



        public async Task PostRecentlyReadPackagedProduct(string productId, string category, string packId)
        {
        }

        public async Task PostRecentlyDownloadedPackagedProduct(string productId, string packId)
        {
        }

        #endregion

        #region Register
        /// <summary>
        /// Returns the first Result entry of the server reply for UserId and productId. No local
        /// rows change.
        /// </summary>
        public async Task<ResponseFormatModel> BuyFreeProduct(string productId)
        {
            var result = (await Request.GetSignUpDataWithWholeUrl<ResponseModel>(Type.BuyFreeProduct, UserId, productId)).Result.FirstOrDefault();
            return result;
        }
        #endregion


        #region MyBooks
        public async Task<bool> IsProductPresentInMyBooks(string productId)
        {
            //decide based on the Product_Pack_ID
            var isProductSaved = Database.Table<MyProduct>().Any(x => x.Product_Pack_ID.Equals(productId));
            //also needs to be checked as Package ID was missed in previous version
            if (isProductSaved)
            {
                return true;
            }

            var isPackagePresent = Database.Table<ProductPackage1>().Any(x => x.ProductId == productId);

            if (isPackagePresent == true)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region ProfilePage
        public async Task<ResponseFormatModel> UpdateUserName(string updatedname)
        {
            // Returns null without contacting the server when either the new name or the stored
            // MobileNumber is null, empty or whitespace.
            if (string.IsNullOrWhiteSpace(updatedname) || string.IsNullOrWhiteSpace(MobileNumber))
            {
                return null;
            }
            else
            {
                var response = (await Request.Get<ResponseModel>(Type.EditProfile, MobileNumber, updatedname)).Result.FirstOrDefault();
                // The name is saved under the user_name key only on error 1, so the local value
                // changes only after the server accepts it. The response is returned either way.
                if (response.error == 1)
                {
                    Database.InsertOrReplace(new Configuration { Key = "user_name", Value = updatedname });
                    return (response);
                }
                else
                {
                    return (response);
                }
            }
        }
        #endregion


        // Wishlist Api Calls
        public async Task<List<ProductBook>> GetWishlist(string callType)
        {
            var wholeModel = new List<ProductBook>();

            try
            {
                // Any exception from the request becomes a null result, so callers must treat null
                // as failure rather than as an empty wishlist.
                return await Request.WishlistManger<List<ProductBook>>(callType, UserId, "0");
            }
            catch (Exception ex)
            {
                return null;
            }
        }



        public async Task<ResponseModel> WishlistPostDeleteFunction(string callType, string productId)
        {
            var wholeModel = new ResponseModel();

            // Unlike GetWishlist, this call lets exceptions reach the caller. callType is passed
            // through unchanged to WishlistManger along with UserId.
            return await Request.WishlistManger<ResponseModel>(callType, UserId, productId);
        }

        /// <summary>
        /// Orders books by LastRead, newest first. A null or empty LastRead sorts as
        /// DateTime.MinValue, so those books go last. For example, times of yesterday, empty and
        /// today come out as today, yesterday, empty. A non-empty string that DateTime.Parse cannot
        /// read throws.
        /// </summary>
        public List<MyProduct> GetSortedList(List<MyProduct> currentList)
        {
            return
                currentList.OrderByDescending(
                    x => !string.IsNullOrEmpty(x.LastRead) ? DateTime.Parse(x.LastRead) : DateTime.MinValue).ToList();
        }

        /// <summary>
        /// Uses the same ordering and the same parse rule as GetSortedList, applied to ProductBook
        /// items.
        /// </summary>
        public List<ProductBook> GetPackageSortedList(List<ProductBook> finaltList)
        {
            return
                 finaltList.OrderByDescending(
                    x => !string.IsNullOrEmpty(x.LastRead) ? DateTime.Parse(x.LastRead) : DateTime.MinValue).ToList();
        }

        public async Task<ProductBook> GetPDPDataForBannerItem(string productId)
        {
            var productData = await Request.GetData<List<ProductBook>>(Type.GetProductDetail, productId);
            // The null-conditional returns null when the request yields null or an empty list.
            return productData?.FirstOrDefault();

        }

        public async Task<RankResponse> GetProductRank(string categoryId, string genreId, string productId)
        {
            var result = await GetRankData(categoryId, genreId, productId);
            return (result);
        }

        /// <summary>
        /// Uses the stored MobileNumber when it has text. It falls back to fallbackMobile only when
        /// the stored number is null or empty, and the fallback may itself be null.
        /// </summary>
        public void LogEvent(string eventId, string description = null,
            string eventCategory = null, string seriesId = null,
            string productId = null, string event_source = null, string fallbackMobile=null)
        {
            string mobile = "";
            if (string.IsNullOrEmpty(MobileNumber))
            {
                mobile = fallbackMobile;
            }
            else
            {
                mobile = MobileNumber;
            }

            Request.PostEvents(Type.LogEvent, eventId, description, mobile, eventCategory, seriesId, productId, event_source);
        }



        /// <summary>
        /// Sending an OTP posts the payment string, while verify and resend below use GetForPayment
        /// with a transaction id.
        /// </summary>
        public async Task<PaymentResponseModel> SendOTPForPayment(string payment)
        {
            return await Request.PostPayment<PaymentResponseModel>(Type.OTPCallForPayment, payment);
        }

        public async Task<PaymentResponseModel> VerifyOTPForPayment(string transId, string otp)
        {
            return await Request.GetForPayment<PaymentResponseModel>(Type.VerifyPaymentOTP, transId, otp);
        }
        public async Task<PaymentResponseModel> ResendOTPForPayment(string transId)
        {
            return await Request.GetForPayment<PaymentResponseModel>(Type.ResendPaymentOTP, transId);
        }

        /// <summary>
        /// The six values go into the list in this fixed order, so the request layer receives
        /// productId first and frequency last.
        /// </summary>
        public async Task<PaymentResponseModel> UnsubscribePack(string productId, string price, string mobile, string transId, string subscriptionType, string frequency)
        {
            return await Request.Get<PaymentResponseModel>(Type.UnsubscribePack, new List<string> { productId, price, mobile, transId, subscriptionType, frequency });
        }

        /// <summary>
        /// Fits a width×height image into a bound box and returns the scaled width. scale is the
        /// height the image would have at full bound width. If it is below boundHeight, the width
        /// fills the box. Otherwise height is the limit and the width shrinks to match. Example:
        /// 200×400 into 100×100 gives scale 200, so the result is 100/400*200 = 50. The cast
        /// truncates, so 66.67 becomes 66.
        /// </summary>
        public static int GetScaledImageWidth(int width, int height, int boundWidth, int boundHeight)
        {
            float scale = ((float)boundWidth / (float)width) * height;
            return scale < boundHeight
                ? boundWidth
                : (int)((((float)boundHeight / (float)height) * width));
        }

        /// <summary>
        /// Returns the height counterpart of GetScaledImageWidth. scale is the width at full bound
        /// height. Example: 400×200 into 100×100 gives scale 200, which is at least 100, so the
        /// height is 100/400*200 = 50. Paired with the width method, this gives 100×50.
        /// </summary>
        public static int GetScaledImageHeight(int width, int height, int boundWidth, int boundHeight)
        {
            float scale = ((float)boundHeight / (float)height) * width;
            return scale < boundWidth
                ? boundHeight
                : (int)(((float)boundWidth / (float)width) * height);
        }

        public async Task<ReadAccessResponse> GetReadAccessForProduct(string productId)
        {
            var data = await Request.GetSignUpDataWithWholeUrl<ReadAccessResponseWrapper>(Type.GetReadAccess, UserId, productId);
            // The result is null when the reply or its Result is null or empty.
            return data?.Result?.FirstOrDefault();
        }
        #region Book Downloading

        public async Task<MyProduct> GetItemFromMyBooks(string productId)
        {
            // Unlike the Product_Pack_ID lookups elsewhere, this lookup matches on productID
            // compared as text.
            var myBook = Database.Table<MyProduct>().FirstOrDefault(x => x.productID.ToString().Equals(productId));
            return myBook;
        }
        /// <summary>
        /// Returns the DownloadBook row for the book, or null when there is none.
        /// </summary>
        public DownloadBook GetDownloadedObjectData(string productId)
        {
            var data = Database.Table<DownloadBook>().FirstOrDefault(x => x.BookId.Equals(productId));
            return data;
        }

        /// <summary>
        /// A book is reported as downloading whenever a DownloadBook row exists for it, so the
        /// result depends on when those rows are removed.
        /// </summary>
        public bool IsBookDownloading(string productId)
        {
            var data = Database.Table<DownloadBook>().Any(x => x.BookId.Equals(productId));
            return data;
        }
        #endregion

        public async Task<LoginResponse> GetMSISDN()
        {
            return await GetMsisnd();
        }


        public async void SavePending()
        {
        }
        #region Bookmarks

        public async Task<List<Bookmark>> GetBookmarks(string bookId)
        {
            var bookmarks = Database.Table<Bookmark>().Where(x => x.bookId.Equals(bookId)).ToList();

            // The returned list is whatever UpdateBookmarks yields for this book.
            return await UpdateBookmarks(bookId);
        }

        /// <summary>
        /// Posts the whole list to the server, then stores only bookmarks[0] locally, and does so
        /// only if the post did not throw. An empty list still reaches the server, then fails at
        /// the index and returns false.
        /// </summary>
        public async Task<bool> AddBookmark(List<Bookmark> bookmarks)
        {
            try
            {
                var postResponse = await Request.PostReader<List<Bookmark>>(Type.AddBookmark, bookmarks);

                Database.Insert(bookmarks[0]);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// The server is asked first. The stored mark at bookmarks[0]'s location (the reader's
        /// mark carries no row key) is deleted locally only if that call does not throw.
        /// bookmarks[0] is read into a local first: the query cannot translate a list index.
        /// </summary>
        public async Task<bool> RemoveBookmark(List<Bookmark> bookmarks)
        {
            try
            {
                var postResponse = await Request.PostReader<List<Bookmark>>(Type.RemoveBookmark, bookmarks);

                var bookmark = bookmarks[0];
                // Only the location is compared, so two marks at the same spot in one book cannot
                // be told apart here, and one of them is deleted.
                var allBookMarkingInOrder = Database.Table<Bookmark>().Where(x => x.bookId.Equals(bookmark.bookId)).OrderByDescending(x => x.location).ToList();

                Database.Delete(allBookMarkingInOrder.FirstOrDefault(x => x.location == bookmark.location) ?? bookmark);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion Bookmarks


        public async Task<List<ProductBook>> GetProductsOfGroup(int groupId)
        {
            // Returns the Products of the first group in the reply, or null when the reply is null
            // or empty.
            var groupData = await Request.GetData<List<GroupPackage>>(Type.GetProductsOfGroup, groupId.ToString());
            return (groupData?.FirstOrDefault())?.Products;
        }

        public async Task<Promotions> GetAllGroupsForPromotion(string promoId)
        {
            var groupData = await Request.GetData<List<Promotions>>(Type.GetAllGroupsForPromotion, promoId.ToString());
            return groupData?.FirstOrDefault();
        }
        /// <summary>
        /// Sends the same request as GetProductsOfGroup but returns the whole group rather than
        /// only its products.
        /// </summary>
        public async Task<GroupPackage> GetGroup(int groupId)
        {
            var groupData = await Request.GetData<List<GroupPackage>>(Type.GetProductsOfGroup, groupId.ToString());
            return groupData?.FirstOrDefault();
        }

        #region iOS specific bookmarks

        public async Task<List<Bookmark>> GetAllSavedBookmarks(string bookId)
        {
            // Returns all Bookmark rows in the table, including those flagged PendingAdded or
            // PendingDeleted by the offline branches below.
            return Database.Table<Bookmark>().ToList();
        }
        /// <summary>
        /// With a network, this behaves like AddBookmark. Offline, nothing is sent and bookmarks[0]
        /// is stored with the pending flags below. It returns false only when something throws.
        /// </summary>
        public async Task<bool> AddBookmarkiOS(List<Bookmark> bookmarks)
        {
            try
            {
                if (NetworkHelper.IsNetworkAvailable())
                {
                    var postResponse = await Request.PostReader<List<Bookmark>>(Type.AddBookmark, bookmarks);
                    Database.Insert(bookmarks[0]);
                }
                else
                {
                    // Setting PendingAdded and clearing PendingDeleted lets the stored row be told
                    // apart from marks that went through the online branch.
                    bookmarks[0].PendingAdded = true;
                    bookmarks[0].PendingDeleted = false;
                    Database.Insert(bookmarks[0]);
                    var allBookMarkingInOrder = Database.Table<Bookmark>().ToList();
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Online, it first fetches the server's bookmarks for the book using UserId and
        /// bookmarks[0].bookId. It then picks one matching server entry per requested mark, posts
        /// that set for removal and deletes each entry locally. Offline, the mark stays in the
        /// table flagged PendingDeleted instead of being removed.
        /// </summary>
        public async Task<bool> RemoveBookmarkiOS(List<Bookmark> bookmarks)
        {
            try
            {
                if (NetworkHelper.IsNetworkAvailable())
                {
                    var postResponse =
                        await Request.PostReader<List<Bookmark>>(Type.RemoveBookmark, UserId, bookmarks[0].bookId.ToString());
                    // A null reply skips both the removal post and the local delete, but the
                    // method still returns true.
                    if (postResponse != null)
                    {
                        var currList = new List<Bookmark>();
                        for (int i = 0; i < bookmarks.Count; i++)
                        {
                            // The || lets a server entry flagged PendingDeleted be chosen even at
                            // a different location. First throws when no entry matches, which
                            // makes the method return false.
                            currList.Add(postResponse.First(x => x.location == bookmarks[i].location || x.PendingDeleted == true));
                        }

                        if (currList != null)
                        {
                            await Request.PostReader<List<Bookmark>>(Type.RemoveBookmark, currList);
                            foreach (var innerBookmar in currList)
                            {
                                Database.Delete(innerBookmar);
                            }
                        }
                    }
                }
                else
                {
                    // The Delete before InsertOrIgnore replaces any stored row with the same
                    // primary key by this flagged copy. InsertOrIgnore alone would leave an
                    // existing row unchanged.
                    bookmarks[0].PendingDeleted = true;
                    Database.Delete(bookmarks[0]);
                    Database.InsertOrIgnore(bookmarks[0]);
                    var allBookMarkingInOrder = Database.Table<Bookmark>().ToList();
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #endregion

    }
}
