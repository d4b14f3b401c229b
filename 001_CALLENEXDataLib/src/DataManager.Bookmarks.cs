/*
 * Keeps a book's bookmarks in step between the remote API and the local SQLite table. Online,
 * RemoveBookmarks posts the removal and then calls UpdateBookmarks, which pulls the server list,
 * prunes the local rows and rewrites them. Offline, removals are only flagged with IsDeleted, and
 * UpdateBookmarks leaves flagged rows out of what it returns. Both methods catch every exception
 * and answer with false or an empty list.
 */
using CALLENEX.DataLib.API;
using CALLENEX.DataLib.Interfaces;
using CALLENEX.DataLib.Models;
using SQLite.Net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CALLENEX.DataLib
{
    public partial class DataManager
    {
        public delegate void CustomEventHandler(string message);
        public delegate void DownloadProgressHandler(int bookId, float progress);
        public delegate void EmptyEventHandler();

        /// <summary>
        /// Returns false only when something throws, for example the network call, or bookmarks[0]
        /// when the list is empty.
        /// </summary>
        internal async Task<bool> RemoveBookmarks(List<Bookmark> bookmarks)
        {
            try
            {
                if (NetworkHelper.IsNetworkAvailable())
                {
                    bool IsSuccess = await Request.PostReader<List<Bookmark>>(API.Type.RemoveBookmark, bookmarks);
                    // The book id comes from the first bookmark, so the list is expected to hold
                    // marks of one book; the refresh makes the local table match the server after
                    // the removal.
                    await UpdateBookmarks(bookmarks[0]?.bookId.ToString()); //update db
                    return true;
                }
                else
                {
                    // Offline, the rows stay in the table with IsDeleted set, which keeps them out
                    // of the offline results of UpdateBookmarks.
                    foreach(var bookmark in bookmarks)
                    {
                        bookmark.IsDeleted = true;
                        Database.Update(bookmark);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Offline, the stored marks of the book that are not flagged deleted are returned. Any
        /// failure online returns an empty list.
        /// </summary>
        internal async Task<List<Bookmark>> UpdateBookmarks(string bookId)
        {
            if (!NetworkHelper.IsNetworkAvailable())
            {
                return Database.Table<Bookmark>().Where(x => x.bookId.Equals(bookId) && x.IsDeleted != true).ToList();
            }

            try
            {
                var result = await Request.PostReader<List<Bookmark>>(API.Type.GetBookmarks, UserId, bookId);
                if (result != null)
                {
                    // Every local row of this book as it stood before the merge.
                    var db = Database.Table<Bookmark>().Where((Bookmark x) => x.bookId.Equals(bookId)).ToList();
                    // The local copy is rewritten from the server rows; local rows the server no
                    // longer holds are removed unless they still wait to be added.
                    foreach (var stale in db.Where(x => !x.IsAdded && !result.Any(r => r.Id.Equals(x.Id))).ToList())
                    {
                        Database.Delete(stale);
                    }
                    if (result.Count > 0)
                    {
                        for (int i = 0; i < result.Count; i++)
                        {
                            // Only Id, bookId, location, Timestamp and custId are copied, so date,
                            // bookmark_text and all four flags of a stored row go back to their
                            // defaults. Because of the unique BookLocation index, INSERT OR
                            // REPLACE also removes a local row that has the same book and location
                            // under another Id.
                            Database.InsertOrReplace(new Bookmark
                            {
                                Id = result[i].Id,
                                bookId = result[i].bookId,
                                location = result[i].location,
                                Timestamp = result[i].Timestamp,
                                custId = result[i].custId
                            });
                        }
                    }
                }
                // A null result reaches this line and throws, and the catch turns that into an
                // empty list.
                return result.ToList();
            }
            catch (Exception)
            { 
                return new List<Bookmark>();
            }
        }  
    }
}
