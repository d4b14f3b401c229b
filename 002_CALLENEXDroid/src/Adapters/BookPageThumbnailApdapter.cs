/*
 * Shows up to ten products as thumbnails in a horizontal RecyclerView and opens a product detail
 * screen when one is tapped. Binding sets a part-of-pack badge and a details line whose visibility
 * depends on the itemOfPackage flag given to the constructor. A tap disables the cover, logs it to
 * analytics when online and a promotion name exists, and serializes the product into the "OBJECT"
 * extra. Books and category "152" not in a package open IndivialProductPDP; every other product
 * opens PackProductPDP. The products are fixed at construction, and counting, binding and clicks
 * index them by position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Views;
using System.Linq;
using Newtonsoft.Json;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.Analytics;
using CALLENEX.DataLib.Models;

namespace CALLENEX.Droid.Adapters
{
    class BookPageThumbnailApdapter : RecyclerView.Adapter
    {
        protected Activity context;

        /// <summary>
        /// Products
        /// </summary>
        protected IEnumerable<ProductBook> Products;

        private string currentPromotionName;

        /// <summary>
        /// Promotion Thumbnail Adapter
        /// </summary>
        /// <param name="context"></param>
        /// <param name="items"></param>
        /// <param name="currentPromotionName"></param>
        /// <param name="itemOfPackage"></param>
        public BookPageThumbnailApdapter(Activity context, IEnumerable<ProductBook> items, string currentPromotionName, bool itemOfPackage = false)
        {
            this.context = context;

            // Null items become an empty list, so ItemCount returns 0 instead of throwing.
            if (items != null)
            {
                // Take is deferred, so later Count() and ElementAt() calls enumerate the source
                // again up to ten items.
                this.Products = items != null ? items.Take(10) : null;
            }
            else
            {
                this.Products = new List<ProductBook>();
            }

            this.currentPromotionName = currentPromotionName;
            this.itemOfPackage = itemOfPackage;
        }
        /// <summary>
        /// True when the list shows a pack's contents, as BookPackagePromotionAdapter sets it; it
        /// defaults to false.
        /// </summary>
        bool itemOfPackage;

        /// <summary>
        /// get product count
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return this.Products.Count();
            }
        }

        /// <summary>
        /// Get current ID
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// On bind view holder
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="position"></param>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var thumbnailViewHolder = holder as ThumbnailViewHolder;
            if (thumbnailViewHolder == null)
            {
                return;
            }

            ProductBook product = Products.ElementAt(position);

            // The badge shows only outside package mode for a product with a non-empty InPackage;
            // the same product in package mode hides it.
            if (!string.IsNullOrEmpty(product.InPackage) && !itemOfPackage)
            {
                thumbnailViewHolder.PartOfPackImage.Visibility = ViewStates.Visible;

            }
            else
            {
                thumbnailViewHolder.PartOfPackImage.Visibility = ViewStates.Gone;

            }
            // The details line appears only in package mode for category "119"; it reads
            // "Month/Year | Volume | Issue", or "Month/Year" when volume or issue is empty.
            if (product.Category == "119" && itemOfPackage)
            {
                thumbnailViewHolder.txtThumbDetails.Visibility = ViewStates.Visible;
                if (!string.IsNullOrEmpty(product.BKVolume) && !string.IsNullOrEmpty(product.BKIssue))
                {
                    thumbnailViewHolder.txtThumbDetails.Text = product.BKMonth + "/" + product.BKYear + " | " + product.BKVolume + " | " + product.BKIssue;

                }
                else
                {
                    thumbnailViewHolder.txtThumbDetails.Text = product.BKMonth + "/" + product.BKYear;

                }
            }
            else
            {
                thumbnailViewHolder.txtThumbDetails.Visibility = ViewStates.Gone;

            }
            thumbnailViewHolder.ItemView.Tag = "Page " + position;
            // OnClick disables the item view and does not enable it again, so a rebind is what
            // makes a tapped cover clickable.
            thumbnailViewHolder.ItemView.Enabled = true;


            // The product ID is passed with the thumbnail so ImageHelper can load the cover into
            // the holder's image.
            ImageHelper.SetImage(thumbnailViewHolder.ThumbnailImage, product.Thumbnail, product.ID, context);
        }

        /// <summary>
        /// Create a view holder when attach to window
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
            var vh = new ThumbnailViewHolder(view, OnClick);
            return vh;
        }

        /// <summary>
        /// Go for product PDP
        /// </summary>
        /// <param name="view"></param>
        /// <param name="position"></param>
        private void OnClick(View view, int position)
        {

            // Disabling the view blocks repeat taps while the detail screen starts.
            view.Enabled = false;

            ProductBook product = Products.ElementAt(position);


            //Google analytics
            if (App.NetworkHelper.IsNetworkAvailable() && this.currentPromotionName != null)
            {
                AnalyticsHelper.ProductFromPromotion(this.currentPromotionName, product.Title);
            }

            Intent intent;
            string jsonProduct;

            // The category test is case-insensitive for "books" but exact for "152".
            if (product.Category.ToLower().Equals("books") || product.Category.Equals("152"))
            {
                // A book with an empty or null InPackage opens the single-product screen; a book
                // that names a package opens the pack screen.
                if(string.IsNullOrEmpty(product?.InPackage))
                { 
                intent = new Intent(context, typeof(IndivialProductPDP));
                jsonProduct = JsonConvert.SerializeObject(product);
                intent.PutExtra("OBJECT", jsonProduct);
                context.StartActivityForResult(intent, (int)ActivityRequest.DETAIL);
            }
            else
            {
                    intent = new Intent(context, typeof(PackProductPDP));
                    jsonProduct = JsonConvert.SerializeObject(product);
                    intent.PutExtra("OBJECT", jsonProduct);
                    context.StartActivityForResult(intent, (int)ActivityRequest.DETAIL);
                }

            }
            else
            {
                // All categories other than books and "152" open the pack product screen
                // regardless of InPackage.
                intent = new Intent(context, typeof(PackProductPDP));
                jsonProduct = JsonConvert.SerializeObject(product);
                intent.PutExtra("OBJECT", jsonProduct);
                context.StartActivityForResult(intent, (int)ActivityRequest.DETAIL);
            }
        }
    }
}
