/*
 * Lists one book's bookmarks in a ListView, each row showing a title, the bookmarked text, a date
 * and a delete icon. For "epub" books the title is the table-of-contents entry whose ContentPath
 * matches the trimmed bookmark location; for others it is a page number parsed from the location.
 * The delete icon's Tag carries the location or page number. After confirmation, DeleteBookmark
 * uses that tag to find the bookmark in DataSource, removes it locally and through the data
 * manager, and refreshes the list. DataSource is the caller's own list, so deletions show up in
 * that list too.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Helpers;
using System.Linq;
using CALLENEX.Droid.Silo;

namespace CALLENEX.Droid.Adapters
{
    public class BookmarkAdapter : BaseAdapter<Bookmark>
    {
        protected Activity context;
      
        /// <summary>
        /// Data Source
        /// </summary>
        protected List<Bookmark> DataSource = new List<Bookmark>();


        /// <summary>
        /// Compared with "epub" case-insensitively to choose the location format used for titles,
        /// tags and lookups.
        /// </summary>
        private string bookType;

        /// <summary>
        /// The table of contents used to turn an epub bookmark location into a chapter title.
        /// </summary>
        private List<AllChaptersWithFiles> tocList;


        public BookmarkAdapter(
            Activity context,
            List<Bookmark> items,
            string bookType,
            List<AllChaptersWithFiles> tocList)
        {
            this.context = context;
            this.DataSource = items;
            this.bookType = bookType;
            this.tocList = tocList;
        }

        public override int Count
        {
            get
            {
                return this.DataSource.Count();
            }
        }

        public override Bookmark this[int position]
        {
            get
            {
                return this.DataSource.ElementAtOrDefault(position);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Recycled row views are reused; inflation happens only when convertView is null.
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.BookMarkItem, parent, false);
             

            Bookmark bookmark = this.DataSource.ElementAtOrDefault(position);


            // A missing bookmark returns the view without rebinding.
            if (bookmark == null)
            {
                return view;
            }

            ((view.FindViewById(Resource.Id.bookmarkLabelTextView) as TextView)).Visibility = ViewStates.Gone;
            var bookmarkTitleTextView = view.FindViewById(Resource.Id.bookmarkTitleTextView) as TextView;


            // Example location "abcd/ch1.html#s2,7": the comma split gives "abcd/ch1.html#s2", the
            // hash split gives "abcd/ch1.html", and dropping the first four characters gives
            // "/ch1.html".
            if (bookType.ToUpper() == "epub".ToUpper())
            {
                    var  newliocations =  bookmark.location.Contains(',') ? bookmark.location.Split(',')[0] : bookmark.location;
                    var location = newliocations.Contains('#') ? newliocations.Split('#')[0] : newliocations;

                    // The title is null when no entry's ContentPath matches exactly.
                    bookmarkTitleTextView.Text = tocList.FirstOrDefault(p => p.ContentPath.Equals((location).Remove(0, 4)))?.Title;
                
               
            }
            else
            {

                // The part before the first comma must be an integer; "12,12.Html" shows "Page :
                // 12".
                bookmarkTitleTextView.Text = "Page : " + int.Parse(bookmark.location.Contains(",") ? bookmark.location.Split(',')[0] : bookmark.location);
            }

            (view.FindViewById(Resource.Id.bookmarkContentTextView) as TextView).Text = bookmark.bookmark_text;


            // Date adapter
            var dateTextView =
                view.FindViewById(Resource.Id.dateTextView) as TextView;

            // Dates are compared as day-month-year strings, so any time on today's date shows
            // "Today".
            string date = DateTime.Parse(bookmark?.date).ToString("dd-MM-yyyy");


            if (date == DateTime.Today.ToString("dd-MM-yyyy"))
            {
                dateTextView.Text = "Today";

            }
            else
            {

                dateTextView.Text = date;

            }

            var imageView = view.FindViewById(Resource.Id.delete_bookmark) as ImageView;
            // Removing before adding keeps a recycled icon at one handler, so one tap opens one
            // dialog.
            imageView.Click -= DeleteBookmark;
            imageView.Click += DeleteBookmark;
           
            if (bookType.ToUpper() == "epub".ToUpper())
            {
                // Epub rows tag the full location string; others tag the parsed page number as an
                // int.
                imageView.Tag = bookmark.location;
            }
            else
            {
                imageView.Tag = int.Parse(bookmark.location.Contains(",") ? bookmark.location.Split(',')[0] : bookmark.location);
            }


            AddNecessoryFonts(view);
            return view;
        }

        /// <summary>
        /// Regular fonts are applied to the three text views for English or Burmese; other
        /// languages keep the layout's fonts.
        /// </summary>
        void AddNecessoryFonts(View view)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> txties = new List<TextView>();
                txties.Add(view.FindViewById<TextView>(Resource.Id.bookmarkTitleTextView));
                txties.Add(view.FindViewById<TextView>(Resource.Id.bookmarkContentTextView));
                txties.Add(view.FindViewById<TextView>(Resource.Id.dateTextView));
                FontHelper.ChangeFontToRegular(context, txties);
              
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> txties = new List<TextView>();
                txties.Add(view.FindViewById<TextView>(Resource.Id.bookmarkTitleTextView));
                txties.Add(view.FindViewById<TextView>(Resource.Id.bookmarkContentTextView));
                txties.Add(view.FindViewById<TextView>(Resource.Id.dateTextView));
                FontHelper.ChangeFontToZawgyiRegular(context, txties);
            }
        }

        /// <summary>
        /// Delete bookmark
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteBookmark(object sender, EventArgs e)
        {
            ImageView currentView = sender as ImageView;
            Typeface typeface = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            // The dialog is not cancelable, so only Cancel or OK closes it; Cancel does nothing.
            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetCancelable(false);
            alert.SetTitle(FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.delete_product_alert_title)));
            alert.SetMessage(FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.delete_bookmark)));
            alert.SetNegativeButton(FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.cancel)),
                (senderAlert, args) =>
                {

                });

            alert.SetPositiveButton(
        FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.ok)), async delegate
        {
            try
            {
                var location = currentView.Tag;
                Bookmark bookmark = new Bookmark();
                if (bookType.ToUpper() == "epub".ToUpper())
                {

                    // Epub bookmarks are matched on the full location string taken from the tag.
                    bookmark = this.DataSource.FirstOrDefault(x => x.location.Equals(location.ToString()));

                }
                else
                {
                    // Other bookmarks are matched by rebuilding the location from the page number,
                    // so tag 12 finds only a location stored exactly as "12,12.Html".
                    bookmark = this.DataSource.FirstOrDefault(x => x.location.Equals(location + "," + location + ".Html"));
                }
                // If nothing matched, IndexOf gives -1 and RemoveAt throws; the empty catch then
                // leaves the list and the store as they were.
                DataSource.RemoveAt(DataSource.IndexOf(bookmark));
                var results = (new List<Bookmark>()); results.Add(bookmark);
                await App.DataManager.RemoveBookmark(results);

                // The list is refreshed only after the store removal completes without throwing.
                this.NotifyDataSetChanged();
            }
            catch
            {

            }

        });

            
                // Show is posted to the UI thread.
                context.RunOnUiThread(() =>
                {
                    alert.Show();
                });
           
           
        }

        /// <summary>
        /// Get item id return 0 every time
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override long GetItemId(int position)
        {
            return 0;
        }

    }
}
