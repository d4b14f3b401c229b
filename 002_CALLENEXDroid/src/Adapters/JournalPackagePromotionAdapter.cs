/*
 * Binds GenreTitleRow entries to rows that each hold a title, a horizontal RecyclerView of book
 * thumbnails and a view-all button. When subrows exist, GetView takes the title and thumbnail
 * items from the first geners_subrow; when they don't, it uses the row's own items. It also stores
 * the row position in the button's Tag. ShowBooksOfPromotion reads that Tag back, picks the items
 * the same way, serializes them to JSON and starts ShowAllBooks with them as intent extras. The
 * LayoutManager and PromotionalRecyclerView fields are overwritten on every bind, so they always
 * refer to the most recently bound row.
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
using Microsoft.AppCenter.Analytics;

namespace CALLENEX.Droid.Adapters
{
    public class JournalPackagePromotionAdapter : BaseAdapter<GenreTitleRow>
    {
        protected Activity context;
        protected IEnumerable<GenreTitleRow> DataSource;

        LinearLayoutManager LayoutManager;
        RecyclerView PromotionalRecyclerView;
        public override GenreTitleRow this[int position]
        {
            // Out-of-range positions give null rather than an exception.
            get { return DataSource.ElementAtOrDefault(position); }
        }

        public override int Count
        {
            get { return DataSource.Count(); }
        }

        public JournalPackagePromotionAdapter(Activity context, IEnumerable<GenreTitleRow> items)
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
            View view = (convertView ?? context.LayoutInflater.Inflate(Resource.Layout.JournalPackagePromotionIfExistsLayout, parent, false)) as View;
            var item = DataSource.ElementAtOrDefault(position);
            if( item == null )
            {
                return view;
            }

            var label = view.FindViewById<TextView>(Resource.Id.bookTitle);
            // Ranking rows show a fixed resource string instead of a subrow heading.
            if ( item?.pack_section?.Equals("ranking_journal") == true )
            {
                label.Text = context.Resources.GetString(Resource.String.JournalAllBooks);
            }
            else
            {
                // Only the first subrow is used for the title. If geners_subrows is null or empty,
                // the whole expression is null.
                label.Text = FontHelper.GetFontForPromotions(item.geners_subrows?.FirstOrDefault()?.title_heading);
            }

            // A new horizontal, non-reversed layout manager is created for each bind, because a
            // layout manager can be attached to only one RecyclerView.
            LayoutManager = new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false);
            PromotionalRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.selectedPromotionBookLayout);
            // RunOnUiThread runs the action at once when it is called on the UI thread and posts
            // it otherwise.
            context.RunOnUiThread(() =>
            {
                PromotionalRecyclerView.SetLayoutManager(LayoutManager);
            });
            // Up to 20 off-screen thumbnail views are kept bound for reuse before they go to the
            // recycled pool.
            PromotionalRecyclerView.SetItemViewCacheSize(20);
            PromotionalRecyclerView.DrawingCacheEnabled = true;
            PromotionalRecyclerView.DrawingCacheQuality = DrawingCacheQuality.Auto;
            BookPageThumbnailApdapter adapter = null;
            // When subrows are null, the thumbnails come from the row's own items and the heading
            // passed is null; otherwise both come from the first subrow.
            if (item.geners_subrows == null)
            {
                adapter = new BookPageThumbnailApdapter(context, item.items, item.geners_subrows?.FirstOrDefault().title_heading, true);
            }
            else
            {
                adapter = new BookPageThumbnailApdapter(context, item.geners_subrows?.FirstOrDefault()?.items, item.geners_subrows?.FirstOrDefault()?.title_heading, true);
            }
            PromotionalRecyclerView.SetAdapter(adapter);
            PromotionalRecyclerView.RequestLayout();

            AddNecessoryFont(view);

            var ShowPromotionListBtn = view.FindViewById<Button>(Resource.Id.btnVeiwAll);
            // Removing the handler before adding it keeps exactly one handler on a recycled
            // button, so one tap starts one activity.
            ShowPromotionListBtn.Click -= ShowBooksOfPromotion;
            ShowPromotionListBtn.Click += ShowBooksOfPromotion;
            // The Tag carries the position to ShowBooksOfPromotion, which uses it to index
            // DataSource.
            ShowPromotionListBtn.Tag = position;
            ShowPromotionListBtn.Enabled = true;

            return view;
        }

        private void ShowBooksOfPromotion(object sender, EventArgs e)
        {
            var ShowBtn = sender as Button;

            if( ShowBtn == null )
            {
                return;
            }

            // The button is disabled so repeated taps cannot start the activity twice. It is
            // enabled again when the row is bound again, as it is when the list reloads on resume.
            ShowBtn.Enabled = false;

            int pos = Convert.ToInt32(ShowBtn.Tag);

            var intent = new Intent(context, typeof(ShowAllBooks));
            // The title sent to analytics is the same first-subrow heading that is sent as
            // PromotionName below; it is null when there are no subrows.
            var showPromotionTitle = DataSource.ElementAt(pos).geners_subrows?.FirstOrDefault()?.title_heading;
            AnalyticsHelper.ShowAllPromotion(showPromotionTitle, true);

            if (DataSource.ElementAt(pos).geners_subrows?.FirstOrDefault()?.genre_id != null)
            {               
                // genre_id is passed as a string extra.
                intent.PutExtra( "PromotionId", DataSource.ElementAt(pos).geners_subrows?.FirstOrDefault()?.genre_id.ToString());
            }
            else
            {
                //Hack for sending Pack Promotion Page List to 'ShowAllBooks'
                intent.PutExtra("PromotionId", "22122");                
            }
            intent.PutExtra("PromotionName", DataSource.ElementAt(pos).geners_subrows?.FirstOrDefault()?.title_heading);
            // Items are chosen the same way as in GetView, so the next screen receives the
            // thumbnails this row showed, serialized to a JSON string.
            string AllItemsInPromotion = DataSource.ElementAt(pos).geners_subrows is null
                                                ? JsonConvert.SerializeObject(DataSource.ElementAt(pos).items)
                                                : JsonConvert.SerializeObject(DataSource.ElementAt(pos).geners_subrows?.FirstOrDefault()?.items);
            intent.PutExtra( "AllProducts", AllItemsInPromotion );
            intent.PutExtra( "IsBookPackGroup", true );
            // Request code 1 is the code the calling activity receives back in its result
            // callback.
            context.StartActivityForResult( intent, 1 );
        }

        private void AddNecessoryFont(View view)
        {
            // The label and the view-all button both get a language-specific bold font; other
            // languages keep the layout's fonts.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var customFontType = new List<TextView>();
                customFontType.Add(view.FindViewById<TextView>(Resource.Id.bookTitle));

                var customFontButtonType = new List<Button>();
                customFontButtonType.Add(view.FindViewById<Button>(Resource.Id.btnVeiwAll));

                FontHelper.ChangeFontToRegularBold(context, customFontType);
                FontHelper.ChangeButtonFontToRegularBold(context, customFontButtonType);

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var customFontType = new List<TextView>();
                customFontType.Add(view.FindViewById<TextView>(Resource.Id.bookTitle));

                var customFontButtonType = new List<Button>();
                customFontButtonType.Add(view.FindViewById<Button>(Resource.Id.btnVeiwAll));

                FontHelper.ChangeFontToZawgyiBold(context, customFontType);
                FontHelper.ChangeButtonFontToZawgyiRegularBold(context, customFontButtonType);

            }
        }

    }
}
