/*
 * Shows up to ten group thumbnails in a RecyclerView and, on a tap, loads the group's products and
 * opens a screen that lists them. The constructor keeps a lazy Take(10) over the groups, so
 * ItemCount and each bind enumerate the source again. Each view holder receives OnClick, which
 * needs a connection and disables the tapped view while the products load. Product lists of more
 * than 50 items are passed through a static property instead of a JSON intent extra, and a flag
 * extra records which route was used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using CALLENEX.DataLib.Models;
using CALLENEX.DataLib.Helpers;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.Droid.SupportingClasses;
using Newtonsoft.Json;
using CALLENEX.Droid.Analytics;

namespace CALLENEX.Droid.Adapters
{
    public class GroupItemsThumbnailAdapter : RecyclerView.Adapter
    {
        protected Activity context;
        protected IEnumerable<Group> Groups;
        string currentPromotionName;

        public GroupItemsThumbnailAdapter(Activity context, IEnumerable<Group> groups, string currentPromotionName)
        {
            this.context = context;
            // Take is deferred, so Count and ElementAt re-run it over the current contents of
            // groups on each call and see changes to the source without a new adapter.
            Groups = groups.Take(10);
            this.currentPromotionName = currentPromotionName;
        }

        public override int ItemCount
        {
            get { return Groups.Count(); }
        }

        /// <summary>
        /// The position doubles as the item ID.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as ThumbnailViewHolder;
            if (vh == null)
            {
                return;
            }
            var GroupData = Groups.ElementAt(position);
            // The Tag holds a label of the form "Page 3" for position 3.
            holder.ItemView.Tag = "Page " + position;

            ImageHelper.SetImage(vh.ThumbnailImage, GroupData.Thumbnail, GroupData.ID.ToString(), context, "");

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = context.LayoutInflater.Inflate(Resource.Layout.BooksItemView, parent, false);

            // Lifts all StrictMode thread restrictions for the current thread each time a view
            // holder is created on an SDK version above 9.
            if ((int)Build.VERSION.SdkInt > 9)
            {
                StrictMode.SetThreadPolicy(new StrictMode.ThreadPolicy.Builder().PermitAll().Build());
            }
            return new ThumbnailViewHolder(itemView, OnClick);
        }

        async void OnClick(View view, int position)
        {
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            if (!NetworkHelper.IsNetworkAvailable())
            {
                var alert = new Android.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.text_no_internet)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.text_need_available_connection)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                {

                });
                context.RunOnUiThread(() => { alert.Show(); });
            }
            else
            {
                //To prevent multiple clicks when datamanager is occupied
                view.Enabled = false;
                var product = Groups.ElementAt(position);

                AnalyticsHelper.ProductFromGroupPromotion(currentPromotionName, product.Title, false);

                // The tapped view stays disabled while this await runs, so repeated taps cannot
                // start parallel loads.
                var Products = await DataManager.GetProductsOfGroup(product.ID);

                if (Products != null)
                {
                    var intent = new Intent(context, typeof(ShowAllBooks));
                    intent.PutExtra("PromotionId", product.ID.ToString());
                    intent.PutExtra("PromotionName", product.Title);

                    AnalyticsHelper.ShowAllPromotion(product.Title, false);

                    // Example: 51 products go through StaticProperties.DataOfPromotion with
                    // "DataFromStaic" set to "True", while 50 or fewer are serialized into
                    // "AllProducts" with the flag set to "False".
                    if (Products.Count > 50)
                    {
                        StaticProperties.DataOfPromotion = Products;
                        intent.PutExtra("DataFromStaic", "True");
                    }
                    else
                    {
                        var allProducts = JsonConvert.SerializeObject(Products);
                        intent.PutExtra("DataFromStaic", "False");
                        intent.PutExtra("AllProducts", allProducts);
                    }

                    context.StartActivity(intent);
                }
                // The view is re-enabled whether or not products came back; a null result opens
                // nothing.
                view.Enabled = true;

            }
        }
    }
}
