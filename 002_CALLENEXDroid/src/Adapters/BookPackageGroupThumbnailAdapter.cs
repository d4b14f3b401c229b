/*
 * Shows up to ten book-pack groups as thumbnails in a horizontal RecyclerView and opens a group's
 * full book list when one is tapped. Every holder is a ThumbnailViewHolder wired to OnClick, and
 * binding, counting and clicks all read the Groups sequence by position. A tap first checks the
 * network and shows a non-cancelable alert when offline. Otherwise it disables the tapped cover,
 * logs the tap to analytics and fetches the group's contents from the data manager. It then opens
 * ShowAllBooks with the fetched products serialized to JSON.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Views;
using System.Linq;
using Android.Content.PM;
using Newtonsoft.Json;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Analytics;
using CALLENEX.DataLib.Models;

namespace CALLENEX.Droid.Adapters
{
    public class BookPackageGroupThumbnailAdapter : RecyclerView.Adapter
    {
        protected Activity context;

        /// <summary>
        /// Products' groups
        /// </summary>
        protected IEnumerable<GroupItem> Groups;

        private string currentPromotionName;

        /// <summary>
        /// BookPack GroupItem thumbnail adapter
        /// </summary>
        /// <param name="context"></param>
        /// <param name="groups"></param>
        /// <param name="currentPromotionName"></param>
        public BookPackageGroupThumbnailAdapter(Activity context, IEnumerable<GroupItem> groups, string currentPromotionName)
        {
            this.context = context;
            // Take is deferred, so every Count() and ElementAt() walks the source again; with 25
            // groups ItemCount reports 10 and positions 0 to 9 map to the first ten groups.
            this.Groups = groups.Take(10); //for only 10 number of products we do this lines
            this.currentPromotionName = currentPromotionName;
        }

        /// <summary>
        /// Get product numbers
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return this.Groups.Count();
            }
        }

        /// <summary>
        /// Get current Id
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override long GetItemId(int position)
        {
            // IDs are just positions, so an ID follows the slot, not the group in it.
            return position;
        }

        /// <summary>
        /// On Bind View Holder
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="position"></param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // A holder of any other type is left unbound.
            var thumbnailViewHolder = holder as ThumbnailViewHolder;
            if (thumbnailViewHolder == null)
            {
                return;
            }
            
             GroupItem group = this.Groups.ElementAt(position);
            // The item view is tagged by position text, for example "Page 3" for position 3.
            thumbnailViewHolder.ItemView.Tag = "Page " + position;
            
            // The group ID is passed as text next to the thumbnail so ImageHelper can load the
            // cover into the holder's image.
            ImageHelper.SetImage(thumbnailViewHolder.ThumbnailImage, group.Thumbnail, group.ID.ToString(), context);
        }

        /// <summary>
        /// On create view holder
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = context.LayoutInflater.Inflate(Resource.Layout.IndividualItem, parent, false);
            if ((int)Build.VERSION.SdkInt > 9)
            {
                StrictMode.SetThreadPolicy(new StrictMode.ThreadPolicy.Builder().PermitAll().Build());
            }
            // OnClick is handed to the holder, which calls it with the item view and the holder's
            // position at tap time.
            var vh = new ThumbnailViewHolder(view, OnClick);
            return vh;
        }

        /// <summary>
        /// Go to show all books
        /// </summary>
        /// <param name="view"></param>
        /// <param name="position"></param>
        private async void OnClick(View view, int position)
        {
            // The alert's typeface follows the selected language; any language other than the two
            // checked leaves it null for TypefaceMethod.
            Typeface typeface = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            // The network check comes before the view is disabled, so an offline tap leaves the
            // cover clickable.
            if (!App.NetworkHelper.IsNetworkAvailable())
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.NetworkError)));
                alert.SetMessage(FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.inernetFailTryAgain)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.cancel)),
                    (senderAlert, args) =>
                    {
                    });

                // Show is posted to the UI thread because this handler is async and may be run
                // from other contexts.
                context.RunOnUiThread(() =>
                {
                    alert.Show();
                });
                return;
            }
            // The cover is disabled so repeated taps during the await cannot start more fetches;
            // it is enabled again once the fetch returns.
            view.Enabled = false;
            // Position is the one the holder reported when tapped, indexing the same capped
            // sequence that was bound.
            GroupItem product = Groups.ElementAt(position);

            //For Google Analytics
            AnalyticsHelper.ProductFromGroupPromotion(currentPromotionName, product.Title, true);

            // The view stays disabled for the duration of this fetch and is enabled again right
            // after it.
            GroupItem groupData = await App.DataManager.GetGroupsOfMasterGroupInBookPack(product.ID);
            view.Enabled = true;
            // A null result leaves the tap with no visible effect.
            if (groupData != null)
            {
                // PromotionId and PromotionName come from the tapped group, while AllProducts
                // comes from the fetched group's Products.
                var intent = new Intent(context, typeof(ShowAllBooks));
                intent.PutExtra("PromotionId", product.ID.ToString());
                intent.PutExtra("PromotionName", product.Title);
                AnalyticsHelper.ShowAllPromotion(product.Title, true);
                string jsonGrouppingProducts = Newtonsoft.Json.JsonConvert.SerializeObject(groupData.Products);
                intent.PutExtra("AllProducts", jsonGrouppingProducts);
                // The screen is started for a result under the DETAIL request code, so the
                // activity can react when it returns.
                context.StartActivityForResult(intent, (int)ActivityRequest.DETAIL);
            }
        }
    }

}
