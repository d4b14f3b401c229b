/*
 * Binds ProductBook items to list rows for several list screens. Each row shows a title, a cover,
 * an author line or issue/date line, and a promo marker. The row's know-more button opens a
 * product detail screen. The listType passed in decides which list screen's static currentItem
 * records the tapped position. The category and InPackage fields decide which detail screen opens.
 */
namespace CALLENEX.Droid.Adapters
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using CALLENEX.Droid.Helpers;
    using CALLENEX.DataLib.Models;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using CALLENEX.Droid.SupportingClasses;
    using CALLENEX.Droid.Activities;
    using CALLENEX.Droid.Fragments;
    using CALLENEX.DataLib.Helpers;
    using CALLENEX.Droid.Analytics;
    using Microsoft.AppCenter.Crashes;

    /// <summary>
    /// Concrete Implementation of a ArrayAdaptor
    /// </summary>
    public class ShowBookAdaper : ArrayAdapter<ProductBook>
    {
        protected Activity context;
        /// <summary>
        /// The row being bound in the current GetView call. AddNecessoryFont reads this field, so
        /// it must be assigned before fonts are applied.
        /// </summary>
        private View view;
        /// <summary>
        /// Compared with "magazine", "journal", "books" and "homesearch" when a row is tapped. Any
        /// other value records no position.
        /// </summary>
        private string listType;
        private string ActivityTitle;
        protected string productCategory = "";

        /// <summary>
        /// passes dataSource of type List<productBook>
        /// </summary>
        /// <param name="ActivityTitle">Title of the activity class calling this function</param>
        /// <param name="context">Activity context</param>
        /// <param name="textViewResourceId">TextView<Id> of the textview showing the type of the list item e.g. books, magazine, journals etc.</param>
        /// <param name="objects">List of book objects</param>
        public ShowBookAdaper(string ActivityTitle, Activity context, int textViewResourceId, List<ProductBook> objects, string productCategory, string listType)
            : base(context, textViewResourceId, objects)
        {
            this.ActivityTitle = ActivityTitle;
            this.productCategory = productCategory;
            this.context = context;
            this.listType = listType;
        }

        /// <summary>
        /// Uses the position itself as the item id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.ShowBookEntry, parent, false);

            // Sets a permit-all StrictMode thread policy on the calling thread on SDK levels above
            // 9.
            if ((int)Build.VERSION.SdkInt > 9)
            {
                StrictMode.SetThreadPolicy(new StrictMode.ThreadPolicy.Builder().PermitAll().Build());
            }

            var book = GetItem(position);


			//BookTitle
			if (book == null)
            {
                return view;
            }
            // Fonts are applied only to freshly inflated rows. Recycled rows keep the typeface
            // they were given when first created.
            if (convertView == null)  //Load font only on first instance not on every instance
            {
                AddNecessoryFont();
            }
            var bookName = view.FindViewById<TextView>(Resource.Id.bookName);
            bookName.Text = FontHelper.GetLocaleString(book.Title);

            //BookAuthor
            var textAuthorOrDate = view.FindViewById<TextView>(Resource.Id.show_book_author_date);
            // The promo logo is shown whenever InPackage has any value.
            if (string.IsNullOrEmpty(book.InPackage))
            {
                view.FindViewById<ImageView>(Resource.Id.promoLogo).Visibility = ViewStates.Gone;
            }
            else
            {
                view.FindViewById<ImageView>(Resource.Id.promoLogo).Visibility = ViewStates.Visible;
            }
            // Books, identified by a category text of "books" in any case or by "152", show only
            // an author line. That line is hidden, not collapsed, when there is no author.
            if (book.Category.ToLower().Equals("books") || book.Category.Equals("152"))
            {
                if (string.IsNullOrEmpty(book.Author))
                {
                    textAuthorOrDate.Visibility = ViewStates.Invisible;
                }
                else
                {
                    textAuthorOrDate.Text = context.Resources.GetString(Resource.String.Author) + " " + FontHelper.GetLocaleString(book.Author);
                    textAuthorOrDate.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                textAuthorOrDate.Visibility = ViewStates.Visible;
                // For other categories, the first rule that matches sets the line. The order is
                // author, then full month/year/issue/volume, then month/year only, then
                // issue/volume only. If none match, the line is hidden. Example: month "5", year
                // "2020", issue empty and volume "3" fails the full rule but passes the month/year
                // rule, giving "5/2020".
                if (!string.IsNullOrEmpty(book?.Author))
                {
                    textAuthorOrDate.Text = context.Resources.GetString(Resource.String.Author) + " " + FontHelper.GetLocaleString(book?.Author);
                }
                else if (!string.IsNullOrEmpty(book?.BKMonth) && !string.IsNullOrEmpty(book?.BKYear) && !string.IsNullOrEmpty(book?.BKIssue) && !string.IsNullOrEmpty(book?.BKVolume))
                {
                    textAuthorOrDate.Text = $"{book?.BKMonth}/{ book?.BKYear} | {context.Resources.GetString(Resource.String.Issue)}{book?.BKIssue} | {context.Resources.GetString(Resource.String.Vol)}{book?.BKVolume}";
                }
                else if (!string.IsNullOrEmpty(book?.BKMonth) && !book.BKMonth.Equals("0") && !string.IsNullOrEmpty(book?.BKYear) && !book.BKYear.Equals("0") && (string.IsNullOrEmpty(book?.BKIssue) ||
                    string.IsNullOrEmpty(book?.BKVolume)))
                {
                    textAuthorOrDate.Text = $"{book?.BKMonth}/{ book?.BKYear}";
                }
                else if ((string.IsNullOrEmpty(book?.BKMonth) || string.IsNullOrEmpty(book?.BKYear)) && !string.IsNullOrEmpty(book?.BKIssue) && !string.IsNullOrEmpty(book?.BKVolume))
                {
                    textAuthorOrDate.Text = $"{context.Resources.GetString(Resource.String.Issue)}{book?.BKIssue} | {context.Resources.GetString(Resource.String.Vol)}{book?.BKVolume}";
                }
                else
                {
                    textAuthorOrDate.Visibility = ViewStates.Invisible;
                }


            }

            //BookCover

            ImageHelper.SetImage(view.FindViewById<ImageView>(Resource.Id.cover), book.Thumbnail, book.ID, context, "");

            var readMoreButton = (Button)view.FindViewById(Resource.Id.knowMore);
            // Recycled rows already carry the handler, so it is removed and re-added to keep
            // exactly one. The tag stores the current position, because a recycled button may now
            // belong to a different item.
            readMoreButton.Click -= ShowKnowMore;
            readMoreButton.Click += ShowKnowMore;
            readMoreButton.Tag = position;
            // Turns the button back on, since ShowKnowMore disables it on tap.
            readMoreButton.Enabled = true;
            return view;
        }

        /// <summary>
        /// Only the English and Burmese language settings change fonts. Any other value leaves the
        /// row's default fonts.
        /// </summary>
        private void AddNecessoryFont()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var bookTitle = view.FindViewById<TextView>(Resource.Id.bookName);
                var authorOrSummary = view.FindViewById<TextView>(Resource.Id.show_book_author_date);
                List<TextView> textViewList = new List<TextView>();
                textViewList.Add(bookTitle);
                textViewList.Add(authorOrSummary);
                FontHelper.ChangeFontToRegularBold(context, textViewList);

                List<Button> buttonList = new List<Button>();
                buttonList.Add(view.FindViewById<Button>(Resource.Id.knowMore));
                FontHelper.ChangeButtonFontToRegularBold(context, buttonList);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var bookTitle = view.FindViewById<TextView>(Resource.Id.bookName);
                var authorOrSummary = view.FindViewById<TextView>(Resource.Id.show_book_author_date);
                List<TextView> textViewList = new List<TextView>();
                textViewList.Add(bookTitle);
                textViewList.Add(authorOrSummary);
                FontHelper.ChangeFontToZawgyiBold(context, textViewList);

                List<Button> buttonList = new List<Button>();
                buttonList.Add(view.FindViewById<Button>(Resource.Id.knowMore));
                FontHelper.ChangeButtonFontToZawgyiRegularBold(context, buttonList);
            }
        }

        private void ShowKnowMore(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null)
            {
                return;
            }
            // Disables the button to block double taps; GetView enables it again when the row is bound.
            button.Enabled = false;
            try
            {
                // Reads back the position that GetView stored in the button tag.
                int itemPosition = Convert.ToInt32(button.Tag);
                var selectedItem = GetItem(itemPosition);
                var json = JsonConvert.SerializeObject(selectedItem);

                #region //Make item position constant
                if (listType.Equals("magazine"))
                {
                    ShowAllMagazines.currentItem = itemPosition;
                }
                else if (listType.Equals("journal"))
                {
                    ShowAllJournals.currentItem = itemPosition;
                }

                else if (listType.Equals("books"))
                {
                    ShowAllPromotionalBooks.currentItem = itemPosition;
                }
                else if (listType.Equals("homesearch"))
                {
                    ShowHomeSearchResult.currentItem = itemPosition;
                }
                #endregion

                // Unpackaged books, meaning a books category with empty InPackage, open the
                // individual detail screen and return. Everything else, including packaged books,
                // falls through to the pack detail screen.
                if (selectedItem.Category.ToLower().Equals("books") || selectedItem.Category.Equals("152"))
                {

                    if (string.IsNullOrEmpty(selectedItem?.InPackage))
                    {

                        // Analytics are only sent when the network is available. The screen still
                        // opens when offline.
                        if (App.NetworkHelper.IsNetworkAvailable())
                        {
                            AnalyticsHelper.KnowMoreFromTapped(ActivityTitle, selectedItem.Title);
                        }

                        Intent intent = new Intent(context, typeof(IndivialProductPDP));
                        intent.PutExtra("OBJECT", json);
                        (context as Activity).StartActivityForResult(intent, 1);
                        return;
                    }
                }
                if (App.NetworkHelper.IsNetworkAvailable())
                {
                    AnalyticsHelper.KnowMoreFromTapped(ActivityTitle, selectedItem.Title);
                }
                Intent intent1 = new Intent(context, typeof(PackProductPDP));
                intent1.PutExtra("OBJECT", json);
                context.StartActivityForResult(intent1, 1);
                
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
        
    }
}
