/*
 * Builds each row of a list of book-pack sections: a section title, a horizontal RecyclerView of
 * thumbnails and a show-all button. The title comes from the row's pack_section, mapped to a
 * localized string for four known keys or passed through the font helper otherwise. Rows with
 * group_items get BookPackageGroupThumbnailAdapter; others get BookPageThumbnailApdapter in
 * package mode. The button keeps its row position in Tag, which ShowBooksOfPromotion reads back to
 * open ShowAllBooks with the row's items and groups as JSON.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.Activities;
using System.Linq;
using Android.Support.V7.Widget;
using Newtonsoft.Json;
using CALLENEX.Droid.Analytics;
using CALLENEX.DataLib.Models;

namespace CALLENEX.Droid.Adapters
{
    public class BookPackagePromotionAdapter : BaseAdapter<PackRow>
    {
        protected Activity context;
        protected IEnumerable<PackRow> DataSource;
        /// <summary>
        /// This field and the next are reassigned in every GetView, so between calls they hold the
        /// most recently bound row's manager and list.
        /// </summary>
        private LinearLayoutManager LayoutManager;
        private RecyclerView PromotionalRecyclerView;

        public override PackRow this[int position]
        {
            // ElementAtOrDefault returns null for an out-of-range position instead of throwing.
            get { return this.DataSource.ElementAtOrDefault(position); }
        }

        public override int Count
        {
            get { return this.DataSource.Count(); }
        }

        public BookPackagePromotionAdapter(Activity context, IEnumerable<PackRow> items)
        {
            this.context = context;
            this.DataSource = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row view is reused as is; a new one is inflated only when convertView is
            // null.
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.BookPackPromotion, parent, false);

            PackRow group = this.DataSource.ElementAtOrDefault(position);
            // A missing row returns the view without rebinding, so a recycled view keeps its
            // previous content.
            if (group == null)
            {
                return view;
            }

            TextView txtSectionName = view.FindViewById<TextView>(Resource.Id.txtPackTitle);

            // The four known section keys map to localized titles; for example "ranking_book"
            // shows the popular_books string.
            if (group.pack_section.Equals("new_books"))
            {
                txtSectionName.Text = context.Resources.GetString(Resource.String.new_books);
            }

            else if (group.pack_section.Equals("new_magazine"))
            {
                txtSectionName.Text = context.Resources.GetString(Resource.String.new_magazine);
            }

            else if (group.pack_section.Equals("ranking_book"))
            {
                txtSectionName.Text = context.Resources.GetString(Resource.String.popular_books);
            }

            else if (group.pack_section.Equals("ranking_magazine"))
            {
                txtSectionName.Text = context.Resources.GetString(Resource.String.popular_magazines);
            }

            else
            {
                // Any other key is shown through FontHelper.GetFontForPromotions.
                txtSectionName.Text = FontHelper.GetFontForPromotions(group.pack_section);
            }

            // A fresh horizontal manager is made for every bind, including for recycled row views.
            LayoutManager = new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false);
            PromotionalRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.rvPackPromotions);
            context.RunOnUiThread(() =>
            {
                PromotionalRecyclerView.SetLayoutManager(LayoutManager);
            });
            // Each inner adapter shows at most ten items, so a cache of 20 holders exceeds any
            // single inner list.
            PromotionalRecyclerView.SetItemViewCacheSize(20);
            PromotionalRecyclerView.DrawingCacheEnabled = true;
            PromotionalRecyclerView.DrawingCacheQuality = Android.Views.DrawingCacheQuality.Auto;
            BookPageThumbnailApdapter thumbnailAdapter = null;
            BookPackageGroupThumbnailAdapter thumbnailAdapterForGroups = null;

            // Non-null group_items selects the group adapter even when that list is empty; only
            // null group_items falls back to the product adapter.
            if (group.group_items != null)
            {
                thumbnailAdapterForGroups = new BookPackageGroupThumbnailAdapter(this.context, group.group_items, group.pack_section);
                PromotionalRecyclerView.SetAdapter(thumbnailAdapterForGroups);
            }
            else
            {
                // Passing true puts the product adapter in package mode, which hides the
                // part-of-pack badge and may show the details line.
                thumbnailAdapter = new BookPageThumbnailApdapter(this.context, group.items, group.pack_section, true);
                PromotionalRecyclerView.SetAdapter(thumbnailAdapter);

            }
           
             PromotionalRecyclerView.RequestLayout();

            AddNecessoryFont(view);

            var btnShowAllBooksPack = view.FindViewById<Button>(Resource.Id.btnShowAllBooksPack);
            // Removing the handler before adding it keeps a recycled button at exactly one
            // subscription, so one tap starts one screen.
            btnShowAllBooksPack.Click -= ShowBooksOfPromotion;
            btnShowAllBooksPack.Click += ShowBooksOfPromotion;
            // Tag holds the row position as a boxed int, read back with Convert.ToInt32 in the
            // click handler.
            btnShowAllBooksPack.Tag = position;
            // The click handler disables the button, and this rebind is what enables it again.
            btnShowAllBooksPack.Enabled = true;

            return view;
        }

        private void ShowBooksOfPromotion(object sender, EventArgs e)
        {
            // Go For Show All Books

            Button btnSeeAll = sender as Button;
            if (btnSeeAll == null)
            {
                return;
            }
            // The button stays disabled until GetView binds this row again.
            btnSeeAll.Enabled = false;
            var position = Convert.ToInt32(btnSeeAll.Tag);

            var intent = new Intent(context, typeof(ShowAllBooks));
            
            // Every lookup uses ElementAt, which throws if the position no longer exists in
            // DataSource.
            AnalyticsHelper.ShowAllPromotion(DataSource.ElementAt(position).pack_section, true);

            // A group_id of 0 sends a fixed ID string instead of "0".
            if (DataSource.ElementAt(position).group_id == 0)
            {
                intent.PutExtra("PromotionId", "22122");
            }
            else
            {
                intent.PutExtra("PromotionId", DataSource.ElementAt(position).group_id.ToString());
            }

            intent.PutExtra("PromotionName", DataSource.ElementAt(position).pack_section);

            // Both lists are serialized whatever the row type, so one of the two extras may be the
            // JSON text "null".
            string jsonFeaturedProducts = Newtonsoft.Json.JsonConvert.SerializeObject(DataSource.ElementAt(position).items);
            string jsonGrouppingProducts = Newtonsoft.Json.JsonConvert.SerializeObject(DataSource.ElementAt(position).group_items);
            intent.PutExtra("AllProducts", jsonFeaturedProducts);
            intent.PutExtra("AllGroups", jsonGrouppingProducts);
            // The flag is always true from this screen, whichever adapter the row uses.
            intent.PutExtra("IsBookPackGroup", true);

            context.StartActivityForResult(intent, (int)ActivityRequest.DETAIL);
        }
        /// <summary>
        /// Bold fonts are applied to the title and button for English or Burmese; any other
        /// language leaves the layout's fonts unchanged.
        /// </summary>
        void AddNecessoryFont(View view)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> txties = new List<TextView>();
                txties.Add(view.FindViewById<TextView>(Resource.Id.txtPackTitle));
                FontHelper.ChangeFontToRegularBold(context,txties);
                List<Button> btns = new List<Button>();
                btns.Add(view.FindViewById<Button>(Resource.Id.btnShowAllBooksPack));

                FontHelper.ChangeButtonFontToRegularBold(context, btns);

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> txties = new List<TextView>();
                txties.Add(view.FindViewById<TextView>(Resource.Id.txtPackTitle));

                FontHelper.ChangeFontToZawgyiBold(context, txties);
                List<Button> btns = new List<Button>();
                btns.Add(view.FindViewById<Button>(Resource.Id.btnShowAllBooksPack));

                FontHelper.ChangeButtonFontToZawgyiRegularBold(context, btns);
            }
        }
    }
}
