/*
 * Binds a list of PackRow entries to rows that each show a section title and a nested ListView of
 * promotions. For each row, GetView takes the title from the pack_section of the first
 * genre_title_row and passes the whole genre_title_row collection to
 * JournalPackagePromotionAdapter. It then sizes the nested list so that it fits every one of its
 * rows. The title font is applied last and depends on FontHelper.selectedLanguage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Helpers;
using Newtonsoft.Json;
using Plugin.GoogleAnalytics;
using HtmlAgilityPack;

namespace CALLENEX.Droid.Adapters
{
    public class JournalPackageAllPromotionAdapter : BaseAdapter<PackRow>
    {
        protected Activity context;
        protected IEnumerable<PackRow> DataSource;

        LinearLayoutManager LayoutManager;
        RecyclerView PromotionalRecyclerView;
        public override PackRow this[int position]
        {
            // Positions past the end give null instead of throwing, and GetView relies on this.
            get { return DataSource.ElementAtOrDefault(position); }
        }

        public override int Count
        {
            // Count() enumerates DataSource each time it is read, so its cost depends on the
            // collection passed to the constructor.
            get { return DataSource.Count(); }
        }

        public JournalPackageAllPromotionAdapter(Activity context, IEnumerable<PackRow> items)
        {
            this.context = context;
            this.DataSource = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView( int position, View convertView, ViewGroup parent )
        {
            View view = convertView ?? context.LayoutInflater.Inflate( Resource.Layout.HomePageGenrePromotionRow, parent, false );
            var item = DataSource.ElementAtOrDefault(position);
            // A null entry returns the inflated or recycled view without binding anything to it.
            if( item == null )
            {
                return view;
            }

            TextView HeaderView = view.FindViewById<TextView>( Resource.Id.textViewGenreTitle );
            // Only the first genre_title_row decides the title. When that row or its pack_section
            // is missing, the literal "test genre" is shown.
            HeaderView.Text = !string.IsNullOrEmpty(item.genre_title_row?
                                                        .FirstOrDefault()?
                                                        .pack_section)
                                                        ? FontHelper.GetLocaleString(item.genre_title_row?.FirstOrDefault()?.pack_section)
                                                        : "test genre";

            //hide text
            if( item.genre_title_row?.FirstOrDefault()?.pack_section?.Equals("ranking_journal") == true )
            {
                view.FindViewById<TextView>( Resource.Id.textViewGenreTitle ).Text = "";
            }

            var packageBookLayout = view.FindViewById<ListView>(Resource.Id.listViewPromotions);
            // With no genre_title_row the nested list gets no adapter, so the height computed
            // below is zero.
            packageBookLayout.Adapter = item.genre_title_row == null ? null : new JournalPackagePromotionAdapter(context, item.genre_title_row);

            int ImgHeight = (int)context.Resources.GetDimension(Resource.Dimension.PromotionPackBookImageHeight);
            int TitleHeight = (int)context.Resources.GetDimension(Resource.Dimension.headingHeight);
            // Each nested row counts as image height plus heading height plus two dividers, for
            // example 150 + 40 + 2 × 2 = 194 pixels.
            int rowHeight = ImgHeight + TitleHeight + (2 * packageBookLayout.DividerHeight);

            ViewGroup.LayoutParams packageBookLayoutParams = packageBookLayout.LayoutParameters;
            // The nested ListView is given the full height of all its rows, so every promotion is
            // laid out at once. For example, 3 rows of 194 give 582.
            packageBookLayoutParams.Height = rowHeight * (packageBookLayout.Adapter?.Count ?? 0);

            packageBookLayout.LayoutParameters = packageBookLayoutParams;
            packageBookLayout.RequestLayout();

            AddNecessoryFont(view);

            return view;
        }

        private void AddNecessoryFont(View view)
        {
            // Only English and Burmese change the title font; any other language keeps the
            // layout's font.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var customFontType = new List<TextView>();
                customFontType.Add(view.FindViewById<TextView>(Resource.Id.textViewGenreTitle));

                FontHelper.ChangeFontToRegularBold(context, customFontType);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var customFontType = new List<TextView>();
                customFontType.Add(view.FindViewById<TextView>(Resource.Id.textViewGenreTitle));

                FontHelper.ChangeFontToZawgyiBold(context, customFontType);
            }
        }

    }
}
