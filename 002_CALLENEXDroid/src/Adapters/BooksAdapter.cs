using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Newtonsoft.Json;

using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using Android.Graphics;

namespace CALLENEX.Droid.Adapters
{
    /// <summary>
    /// Builds one row per promotion, and each row hosts a horizontal RecyclerView of book or group
    /// thumbnails. The row view is stored in a field, so the helper methods act on whichever row
    /// GetView handled last.
    /// </summary>
    public class BooksAdapter : BaseAdapter<Promotions>
    {
        /// <summary>
        /// The context
        /// </summary>
        protected Activity context;
        /// <summary>
        /// The data source
        /// </summary>
        protected IEnumerable<Promotions> DataSource;
        /// <summary>
        /// The layout manager, promotional recycler view, view
        /// </summary>
        private LinearLayoutManager LayoutManager;
        private RecyclerView PromotionalRecyclerView;
        private View view;
        /// <summary>
        /// The show launch tutorial
        /// </summary>
        private static bool showLaunchTutorial = true;
        /// <summary>
        /// Books the adapter
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="items">The items</param>
        public BooksAdapter(Activity context, IEnumerable<Promotions> items)
        {
            this.context = context;
            this.DataSource = items;
        }
        /// <summary>
        /// Gets the Counts data source
        /// </summary>
        public override int Count => DataSource.Count();
        /// <summary>
        /// Gets the utem data source
        /// </summary>
        public override Promotions this[int position] => DataSource.ElementAtOrDefault(position);
        /// <summary>
        /// Gets the view using position, convertView and parent
        /// </summary>
        /// <param name="position">The position</param>
        /// <param name="convertView">The convertView</param>
        /// <param name="parent">The parent</param>
        /// <returns>The View</returns>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            //Get the current Promotion Data Source
            view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.PromotionalThumbRow, parent, false);
            // ElementAtOrDefault returns null for a position out of range, and the row is then
            // returned without being filled.
            var item = DataSource.ElementAtOrDefault(position);

            if (item == null)
                return view;
            //call the AddNecessaryFont function
            if (convertView == null)
                AddNecessoryFont();
            //set the localized text of the show all button
            AddLanguageChange();
            var txtPromotionName = view.FindViewById<TextView>(Resource.Id.txtPromotionName);
            // The title is passed through the font helper first, so the checks for free, new and
            // bestsellers below compare the converted text, not the raw package_title.
            txtPromotionName.Text = FontHelper.GetFontForPromotions(item.package_title);
            //assign the text to the BookPageThumbAdapter font property
            var font = FontHelper.GetFontForPromotions(item.package_title);
            //translate the known promotion titles and assign the font accordingly
            if (txtPromotionName.Text.ToLower().Equals("free"))
            {
                // This key is what the thumbnail adapter receives as its font argument. It must be
                // set before the title text is swapped for the localized string.
                font = "Free";
                txtPromotionName.Text = context.Resources.GetString(Resource.String.Free);
            }
            // This is a separate if rather than else-if. It still works because the localized text
            // set above is checked again and is not expected to lower-case to "new".
            if (txtPromotionName.Text.ToLower().Equals("new"))
            {
                font = "New";
                txtPromotionName.Text = context.Resources.GetString(Resource.String.New);
                
                if (showLaunchTutorial)
                {
                    // The row is appended to shared lists that are handed to the tutorial, so the
                    // order of the added views matches the order of the content strings.
                    OverallHelperClass.views.Add(view);
                    OverallHelperClass.content.Add(context.Resources.GetString(Resource.String.PieButton));
                    // This flag is cleared before CreateTutorial runs, so a rebind caused by the
                    // tutorial cannot queue the row a second time.
                    showLaunchTutorial = false;
                    Tutorial.CreateTutorial(context, OverallHelperClass.views, OverallHelperClass.content, "AppLaunchTutorial");
                }
            }
            if (txtPromotionName.Text.ToLower().Equals("bestsellers"))
            {
                font = "BestSellers";
                txtPromotionName.Text = context.Resources.GetString(Resource.String.BestSellers);
            }

            var Books = item.Products;
            // A new manager is needed on every bind, because a LayoutManager cannot be attached to
            // two RecyclerViews and recycled rows bring their own list.
            LayoutManager = new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false);
            PromotionalRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.promotionalRecyclerView);
            context.RunOnUiThread(() => PromotionalRecyclerView.SetLayoutManager(LayoutManager));

            //set the cache size for caching the views
            PromotionalRecyclerView.SetItemViewCacheSize(20);
            PromotionalRecyclerView.DrawingCacheEnabled = true;
            PromotionalRecyclerView.DrawingCacheQuality = DrawingCacheQuality.Auto;
            //create the BookPageThumbnailAdapter with the context and data Source filtered by promotion id
            //Assign the adapter to the PromotionalRecyclerView
            BookPageThumbnailApdapter thumbnailAdapter = null;
            GroupItemsThumbnailAdapter GITA = null;
            // Group promotions show item.Groups, and all other promotions show item.Products. Only
            // one of the two adapters is ever created for a row.
            if (item.IsGroup == 1)
            {
                GITA = new GroupItemsThumbnailAdapter(context, item.Groups, font);
                PromotionalRecyclerView.SetAdapter(GITA);
            }
            else
            {
                thumbnailAdapter = new BookPageThumbnailApdapter(context, Books, font, false);
                PromotionalRecyclerView.SetAdapter(thumbnailAdapter);
            }
            //apply the request layout to resize the grid size and make the promotion row with books scrollable horizontally
            PromotionalRecyclerView.RequestLayout();
            //get the button and do the click event to show Alllbooks Activity
            var btnPromotionalRow = view.FindViewById<Button>(Resource.Id.btnPromotionalRow);
            // Detaching before attaching keeps a recycled button from holding several handlers,
            // which would open several screens per tap.
            btnPromotionalRow.Click -= ShowBooksOfPromotion;
            btnPromotionalRow.Click += ShowBooksOfPromotion;
            // The tag holds the row position, not the promotion id. ShowBooksOfPromotion turns it
            // back into the promotion.
            btnPromotionalRow.Tag = position;
            return view;
        }
        /// <summary>
        /// Shows the books of promotion using sender and e
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e</param>
        private void ShowBooksOfPromotion(object sender, EventArgs e)
        {
            //disable the button of current Promotion
            (sender as Button).Enabled = false;
            // The tag is a list index into DataSource. ElementAt throws if the source has shrunk
            // since the bind.
            var promotionId = Convert.ToInt32((sender as Button).Tag);
            //initialize the intent where to navigate and the value to go together
            Intent intent = new Intent(context, typeof(ShowAllBooks));
            //put extra the promotionId and promotionNmae
            intent.PutExtra("PromotionId", DataSource.ElementAt(promotionId).Id);
            // The products and groups travel as JSON strings in extras, so a large promotion adds
            // to the intent size.
            intent.PutExtra("PromotionName", DataSource.ElementAt(promotionId).package_title);
            Analytics.AnalyticsHelper.ShowAllPromotion(DataSource.ElementAt(promotionId).package_title, false);
            //take all books of current promotion and change to json format
            string jsonOfProducts = JsonConvert.SerializeObject(DataSource.ElementAt(promotionId).Products);
            string jsonOfGroups = JsonConvert.SerializeObject(DataSource.ElementAt(promotionId).Groups);
            //put extras with the books
            intent.PutExtra("AllProducts", jsonOfProducts);
            intent.PutExtra("AllGroups", jsonOfGroups);
            //start the activity
            context.StartActivityForResult(intent, 1);
        }
        /// <summary>
        /// Adds the language change
        /// </summary>
        public void AddLanguageChange()
        {
            ((TextView)view.FindViewById<Button>(Resource.Id.btnPromotionalRow)).Text =
                context.Resources.GetString(Resource.String.showAllPromotion);
        }
        /// <summary>
        /// Gets the item id using position
        /// </summary>
        /// <param name="position">The position</param>
        /// <returns>The long</returns>
        public override long GetItemId(int position)
        {
            // The id is just the position, so ids are not stable across data changes.
            return position;
        }
        /// <summary>
        /// Adds the necessory font
        /// </summary>
        private void AddNecessoryFont()
        {
            // Fonts are applied only when a view is first inflated. Languages other than English
            // and Burmese keep the layout's fonts.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                #region English
                var views = new List<TextView>();
                views.Add(view.FindViewById<TextView>(Resource.Id.txtPromotionName));
                FontHelper.ChangeFontToRegularBold(context, views);

                var buttons = new List<Button>();
                buttons.Add(view.FindViewById<Button>(Resource.Id.btnPromotionalRow));
                FontHelper.ChangeButtonFontToRegularBold(context, buttons);
                #endregion
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                #region Burmese
                var views = new List<TextView>();
                views.Add(view.FindViewById<TextView>(Resource.Id.txtPromotionName));
                FontHelper.ChangeFontToZawgyiBold(context, views);

                var buttons = new List<Button>();
                buttons.Add(view.FindViewById<Button>(Resource.Id.btnPromotionalRow));
                FontHelper.ChangeButtonFontToZawgyiRegularBold(context, buttons);
                #endregion
            }
        }
    }
}
