using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Analytics;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.SupportingClasses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALLENEX.Droid.Adapters
{
    class PDPThumbnailAdapter : RecyclerView.Adapter
    {
        //base context
        protected Activity context;

        protected IEnumerable<ProductBook> Products;
        string sourceProductTitle;
        string typeOfProducts;

        public PDPThumbnailAdapter(Activity context, IEnumerable<ProductBook> items, string sourceProductTitle, string typeOfProducts)
        {
            this.context = context;
            Products = items;
            this.sourceProductTitle = sourceProductTitle;
            this.typeOfProducts = typeOfProducts;
        }

        public override int ItemCount
        {
            get { return Products.Count(); }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var thumbnailViewHolder = holder as ThumbnailViewHolderPDP;

            if (thumbnailViewHolder == null) return;

            var product = Products?.ElementAt(position);

            // Change typeface here based on font
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                FontHelper.ChangeFontToRegularBold(context, new List<TextView> { thumbnailViewHolder.Title, thumbnailViewHolder.Author });
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                FontHelper.ChangeFontToZawgyiBold(context, new List<TextView> { thumbnailViewHolder.Title, thumbnailViewHolder.Author });
            }


            thumbnailViewHolder.Title.Text = FontHelper.GetLocaleString(product.Title);
            thumbnailViewHolder.Author.Visibility = ViewStates.Visible;

            if(product.Category.ToLower().Equals("books") || product.Category.Equals("152"))
            {
                if(!string.IsNullOrEmpty(product.Author))
                    thumbnailViewHolder.Author.Text = FontHelper.GetLocaleString(product.Author);
                else
                    thumbnailViewHolder.Author.Visibility = ViewStates.Invisible;
            }
            else
            {
                if (!string.IsNullOrEmpty(product.BKMonth) && !string.IsNullOrEmpty(product.BKYear) && !string.IsNullOrEmpty(product.BKIssue) && !string.IsNullOrEmpty(product.BKVolume))
                    thumbnailViewHolder.Author.Text = $"{product.BKMonth}/{product.BKYear} | {product.BKIssue} | {product.BKVolume}";
                else
                    thumbnailViewHolder.Author.Visibility = ViewStates.Invisible;
            }
            

            // check to see if this is a part of pack item
            if (product.InPackage == null || product.InPackage.Equals("0"))
            {
                thumbnailViewHolder.PartOfPack.Visibility = ViewStates.Gone;
            }
            else
            {
                thumbnailViewHolder.PartOfPack.Visibility = ViewStates.Visible;
            }

            thumbnailViewHolder.ItemView.Tag = "Page " + position;

            SupportingClasses.ImageHelper.SetImage(thumbnailViewHolder.ThumbnailImage, product.Thumbnail, product.ID, context, "");
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = context.LayoutInflater.Inflate(Resource.Layout.LayoutPDPSingleCellThumbnail, parent, false);

            if ((int)Build.VERSION.SdkInt > 9)
            {
                Android.OS.StrictMode.ThreadPolicy policy = new Android.OS.StrictMode.ThreadPolicy.Builder().PermitAll().Build();
                Android.OS.StrictMode.SetThreadPolicy(policy);
            }

            ThumbnailViewHolderPDP thumbnailViewHolderPDP = new ThumbnailViewHolderPDP(itemView, OnClick);
            return thumbnailViewHolderPDP;
        }

        void OnClick(View view, int position)
        {
            ProductBook item = Products.ElementAt(position);

            // analytics custom event method
            if (typeOfProducts.Equals("YouMayAlsoLike")) {
                AnalyticsHelper.YouMayAlsoLikeProductPDPTapped(sourceProductTitle, item.Title);
            } else if (typeOfProducts.Equals("Series")) {
                AnalyticsHelper.SeriesProductPDPTapped(sourceProductTitle, item.Title);
            } else if (typeOfProducts.Equals("BackNumbers")) {
                AnalyticsHelper.BackNumberProductPDPTapped(sourceProductTitle, item.Title);
            }

            // check if this item belongs to BOOKS, open product pdp
            if (item.Category.ToLower().Equals("books") || item.Category.Equals("152"))
            {
                // check to see if this is not part of pack or part of bundle items, only then open product pdp
                if (string.IsNullOrEmpty(item?.InPackage))
                {
                    // normal book, open product pdp
                    Intent intent = new Intent(context, typeof(IndivialProductPDP));
                    string productToSerializedJson = JsonConvert.SerializeObject(item);
                    intent.PutExtra("OBJECT", productToSerializedJson);
                    context.StartActivityForResult(intent, 1);
                    return;
                }
            }

            // means we are in a magazine part of pack, load magazine item page.
            Intent magazineItemIntent = new Intent(context, typeof(PackProductPDP));
            string magazineSerializedJsonProductString = JsonConvert.SerializeObject(item);
            magazineItemIntent.PutExtra("OBJECT", magazineSerializedJsonProductString);
            context.StartActivityForResult(magazineItemIntent, 1);
        }
    }

    public class ThumbnailViewHolderPDP : RecyclerView.ViewHolder
    {
        public ImageView ThumbnailImage { get; set; }
        public ImageView PartOfPack { get; set; }
        public TextView Title { get; set; }
        public TextView Author { get; set; }

        public ThumbnailViewHolderPDP(View itemView, Action<View, int> listener) : base(itemView)
        {
            // Locate and cache view references:
            ThumbnailImage = itemView.FindViewById<ImageView>(Resource.Id.ivProductThumbnail);
            Title = itemView.FindViewById<TextView>(Resource.Id.tvName);
            Author = itemView.FindViewById<TextView>(Resource.Id.tvGenre);
            PartOfPack = itemView.FindViewById<ImageView>(Resource.Id.ivPartOfPack);


            // Detect user clicks on the item view and report which item
            // was clicked (by layout position) to the listener:
            itemView.Click += (sender, e) => listener(itemView, base.Position);
        }
    }
}
