/*
 * Binds a list of ProductBook items to rows of a grouped list, where each row shows a genre
 * heading, cover, title, excerpt, month/year and volume/issue. The genre heading is shown only on
 * the first row of each run of consecutive items with the same genre, so the list needs to be
 * ordered by genre to show one heading per genre. Fonts are chosen by the selected language and
 * applied once, when a row is first inflated. The shared view field holds the row being bound, and
 * AddNecessoryFont reads it, so that method only works when called from GetView after view is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Models;
using System.Text.RegularExpressions;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.SupportingClasses;

namespace CALLENEX.Droid.Adapters
{
    public class AddGenrewiseMagazines : BaseAdapter<ProductBook>
    {

        protected Activity context;
        protected List<ProductBook> items;
        /// <summary>
        /// Row currently being bound; every GetView call overwrites it, and AddNecessoryFont finds
        /// its TextViews through it.
        /// </summary>
        protected View view;

        /// <summary>
        /// The list is stored by reference, so later changes to the caller's list show up in Count
        /// and in the rows.
        /// </summary>
        public AddGenrewiseMagazines(Activity context, int textViewResourceId,
                                             List<ProductBook> objects)
        {
            this.items = objects;
            this.context = context;
        }


        public override long GetItemId(int position)
        {
            return position;
        }


        public override View GetView(int position, View convertView, ViewGroup parent)
        {


            // Reuses the recycled row when Android passes one; otherwise inflates a new row
            // without attaching it to the parent.
            view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.GroupedListItem, parent, false);


            // ElementAtOrDefault gives null for a position outside the list, and the row is then
            // returned without being filled.
            ProductBook item = items.ElementAtOrDefault(position);
            if (item == null) return view;

            // Only newly inflated rows get their fonts set; recycled rows keep the fonts they were
            // given when they were inflated.
            if (convertView == null) AddNecessoryFont();

            TextView heading = view.FindViewById<TextView>(Resource.Id.tv_magazine_cat_heading);
            // For position 0 the index is -1, so ElementAtOrDefault returns null and previousItem
            // is null.
            string previousItem = items.ElementAtOrDefault(position - 1)?.Genre;
            if (heading != null) heading.Text = FontHelper.GetLocaleString(item.Genre);

            // Genres A, A, B give a visible heading at 0, a hidden one at 1 and a visible one at
            // 2; the comparison is ordinal and case-sensitive.
            if (position > 0 && string.Equals(previousItem, item.Genre))
            {
                heading.Visibility = ViewStates.Gone;
            }
            else
            {
                heading.Visibility = ViewStates.Visible;
            }

            var imgCover = view.FindViewById<ImageView>(Resource.Id.you_May_Like_Poster);
            if (imgCover != null)
            {
                ImageHelper.SetImage(imgCover, item.Thumbnail, item.ID, context, "");
            }

            TextView txtTitle = view.FindViewById<TextView>(Resource.Id.tv_magazine_title);
            if (txtTitle != null) txtTitle.Text = FontHelper.GetLocaleString(item.Title);

            TextView txtDescription = view.FindViewById<TextView>(Resource.Id.tv_magazine_excerpt);
            if (txtDescription != null)
            {
                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    // For English, HTML tags are removed with a non-greedy pattern, so "<p>Hi</p>"
                    // becomes "Hi"; other languages show the excerpt unchanged.
                    txtDescription.Text = Regex.Replace(FontHelper.GetLocaleString(item.Excerpt), "<.*?>", string.Empty);
                }
                else
                {
                    txtDescription.Text = FontHelper.GetLocaleString(item.Excerpt);
                }
            }

            TextView txtPublishedDate = view.FindViewById<TextView>(Resource.Id.tv_magazine_date);
            if (txtPublishedDate != null) txtPublishedDate.Text = item.BKMonth + "/" + item.BKYear;

            // Volume and issue are written only when both are present; otherwise both are cleared so
            // a recycled row does not keep the text it had before.
            if (!string.IsNullOrEmpty(item.BKVolume) && !string.IsNullOrEmpty(item.BKIssue))
            {
                TextView txtVol = view.FindViewById<TextView>(Resource.Id.tv_vol);
                // The pipes on both sides let date, volume and issue read as one line, for example
                // " | <volume label>: 4 | " followed by "<issue label>: 2".
                if (txtVol != null) txtVol.Text = " | " + context.Resources.GetString(Resource.String.volume) + ": " + item.BKVolume + " | ";
                TextView txtIssue = view.FindViewById<TextView>(Resource.Id.tv_issue);
                if (txtIssue != null) txtIssue.Text = context.Resources.GetString(Resource.String.issue) + ": " + item.BKIssue;
            }
            else
            {
                TextView txtVol = view.FindViewById<TextView>(Resource.Id.tv_vol);
                if (txtVol != null) txtVol.Text = string.Empty;
                TextView txtIssue = view.FindViewById<TextView>(Resource.Id.tv_issue);
                if (txtIssue != null) txtIssue.Text = string.Empty;
            }

            return view;
        }

        public override int Count
        {
            get
            {
                // Goes through the LINQ Count extension, which on a List returns its Count
                // property.
                return items.Count();
            }
        }


        public override ProductBook this[int position]
        {
            get
            {
                // Returns null instead of throwing when the position is out of range.
                return items.ElementAtOrDefault(position);
            }
        }

        /// <summary>
        /// For add necessory fonts to the items
        /// </summary>
        private void AddNecessoryFont()
        {
            // Any language other than English or Burmese leaves the layout's default typefaces in
            // place.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> boldFonts = new List<TextView>();
                boldFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_magazine_cat_heading));
                boldFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_magazine_title));
                // Heading and title get the bold face; date, volume, issue and excerpt get the
                // regular face.
                FontHelper.ChangeFontToRegularBold(context, boldFonts);

                List<TextView> regularFonts = new List<TextView>();
                regularFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_magazine_date));
                regularFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_vol));
                regularFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_issue));
                regularFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_magazine_excerpt));
                FontHelper.ChangeFontToRegular(context, regularFonts);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> boldFonts = new List<TextView>();
                boldFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_magazine_cat_heading));
                boldFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_magazine_title));
                FontHelper.ChangeFontToZawgyiBold(context, boldFonts);

                List<TextView> regularFonts = new List<TextView>();
                regularFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_magazine_date));
                regularFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_vol));
                regularFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_issue));
                regularFonts.Add(view.FindViewById<TextView>(Resource.Id.tv_magazine_excerpt));
                FontHelper.ChangeFontToZawgyiRegular(context, regularFonts);
            }
        }
    }
}
