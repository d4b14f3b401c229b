using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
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
    public class PDPSliderForBackNumbers : RecyclerView.Adapter
    {
        //base context
        protected Activity context;

        protected IEnumerable<BackNumbers> Products;
        string sourceProductTitle;

        public PDPSliderForBackNumbers(Activity context, IEnumerable<BackNumbers> items, string sourceProductTitle)
        {
            this.context = context;
            Products = items;
            this.sourceProductTitle = sourceProductTitle;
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
            var thumbnailViewHolder = holder as ThumbnailViewHolderPDPForBackNumbers;

            if (thumbnailViewHolder == null) return;

            var product = Products?.ElementAt(position).Magazine;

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

            // hide "part of pack" logo
            if (product.Category.ToLower().Equals("books") || product.Category.Equals("152"))
            {
                thumbnailViewHolder.PartOfPack.Visibility = ViewStates.Gone;

                if (!string.IsNullOrEmpty(product.Author))
                    thumbnailViewHolder.Author.Text = FontHelper.GetLocaleString(product.Author);
                else
                    thumbnailViewHolder.Author.Visibility = ViewStates.Invisible;
            }
            else
            {
                // check to see if this is a part of pack item
                if (product.InPackage == null || product.InPackage.Equals("0"))
                {
                    thumbnailViewHolder.PartOfPack.Visibility = ViewStates.Gone;
                }
                else
                {
                    thumbnailViewHolder.PartOfPack.Visibility = ViewStates.Visible;
                }

                if (!string.IsNullOrEmpty(product.BKMonth) && !string.IsNullOrEmpty(product.BKYear) && !string.IsNullOrEmpty(product.BKIssue) && !string.IsNullOrEmpty(product.BKVolume))
                    thumbnailViewHolder.Author.Text = $"{product.BKMonth}/{product.BKYear} | {product.BKIssue} | {product.BKVolume}";
                else
                    thumbnailViewHolder.Author.Visibility = ViewStates.Invisible;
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

            ThumbnailViewHolderPDPForBackNumbers thumbnailViewHolderPDPForBackNumbers = new ThumbnailViewHolderPDPForBackNumbers(itemView, OnClick);
            return thumbnailViewHolderPDPForBackNumbers;
        }

        void OnClick(View view, int position)
        {
            var product = Products?.ElementAt(position)?.Magazine;

            // analytics custom event method
            Analytics.AnalyticsHelper.BackNumberProductPDPTapped(sourceProductTitle, product.Title);

            if (product.Category.ToLower().Equals("books") || product.Category.Equals("152"))
            {
                if (string.IsNullOrEmpty(product?.InPackage))
                {
                    // we are in a book, open product pdp
                    Intent intent = new Intent(context, typeof(IndivialProductPDP));
                    string productToSerializedJson = JsonConvert.SerializeObject(product);
                    intent.PutExtra("OBJECT", productToSerializedJson);
                    context.StartActivityForResult(intent, 1);
                    return;
                }
            }

            // means we are in a magazine part of pack, load magazine item page.
            Intent magazineItemIntent = new Intent(context, typeof(PackProductPDP));
            string magazineSerializedJsonProductString = JsonConvert.SerializeObject(product);
            magazineItemIntent.PutExtra("OBJECT", magazineSerializedJsonProductString);
            context.StartActivityForResult(magazineItemIntent, 1);
        }
    }

    public class ThumbnailViewHolderPDPForBackNumbers : RecyclerView.ViewHolder
    {
        public ImageView ThumbnailImage { get; set; }
        public ImageView PartOfPack { get; set; }
        public TextView Title { get; set; }
        public TextView Author { get; set; }

        public ThumbnailViewHolderPDPForBackNumbers(View itemView, Action<View, int> listener) : base(itemView)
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
