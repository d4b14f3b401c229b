/*
 * Holds the thumbnail image, part-of-pack badge and details text of one item view, each found by
 * ID once so binding does not search again. The constructor hooks the item's click to the
 * adapter's listener.
 */
using System;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.Views;

namespace CALLENEX.Droid.Adapters
{
    public class ThumbnailViewHolder : RecyclerView.ViewHolder
    {
        public ImageView ThumbnailImage
        {
            get;
            set;
        }

        public ImageView PartOfPackImage
        {
            get;
            set;
        }

        public TextView txtThumbDetails
        {
            get;
            set;
        }

        public ThumbnailViewHolder(View itemView, Action<View, int> listener) : base(itemView)
        {
            this.ThumbnailImage = itemView.FindViewById<ImageView>(Resource.Id.ThumbnailImage);
            this.PartOfPackImage = itemView.FindViewById<ImageView>(Resource.Id.imgPartOfPack);
            this.txtThumbDetails = itemView.FindViewById<TextView>(Resource.Id.txtThumbDetails);
            // Position is read when the tap happens, not when the holder is made, so a recycled
            // holder reports its current slot.
            itemView.Click += (sender, e) => listener(itemView, base.Position);
        }
    }
}
