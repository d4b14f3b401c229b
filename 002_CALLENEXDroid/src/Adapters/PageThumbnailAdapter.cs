/*
 * Feeds a RecyclerView with one thumbnail item per page of an ISiloRenderer, using the page
 * indexes 0 to PageCount - 1 as its data. Binding labels each item with a 1-based page number,
 * colours it by whether its position equals SelectedIndex, and asks the renderer to draw the
 * thumbnail into its image view. Item clicks go from PageThumbnailViewHolder through OnClick to
 * the ItemClick event with the item view and position. A new SelectedIndex only shows once the
 * affected items are bound again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.SupportingClasses;
using ActionBar = Android.Support.V7.App.ActionBar;
using Object = Java.Lang.Object;
using CALLENEX.Droid.Silo;

namespace CALLENEX.Droid.Adapters
{
    class PageThumbnailAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        protected List<int> DataSource;
        protected Activity context;

        /// <summary>
        /// Background of the item at SelectedIndex; every other item gets NormalColor (white).
        /// </summary>
        private Color SelectedColor = new Color(255,175,0);
        private Color NormalColor = new Color(255, 255, 255);

        protected string packageName;
        public int SelectedIndex = 0;
        ISiloRenderer renderer;

        public event EventHandler<KeyValuePair<global::Android.Views.View, int>> ItemClick;

        public PageThumbnailAdapter(Activity context, ISiloRenderer renderer)
        {
            this.context = context;
            this.DataSource = new List<int>();

            // PageCount is read once here, so later changes to the renderer's page count do not
            // change the list.
            for (int x = 0; x < renderer.PageCount; x++)
                DataSource.Add(x);

            this.renderer = renderer;

        
        }

        public override int ItemCount => DataSource.Count();

        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var itemHolder = holder as PageThumbnailViewHolder;
            if (itemHolder != null)
            {
                // The label is 1-based while the tag below is 0-based: position 0 shows "Page 1"
                // and is tagged "Page 0".
                itemHolder.PageNo.Text = "Page " + (position + 1);

                if(SelectedIndex != position)
                    itemHolder.ItemView.SetBackgroundColor(NormalColor);
                else
                    itemHolder.ItemView.SetBackgroundColor(SelectedColor);

                itemHolder.ItemView.Tag = "Page " + position;

                renderer.SetThumbnail(itemHolder.ThumbnailImage, position);
            }
        }

        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {

            return new PageThumbnailViewHolder(
                context.LayoutInflater.Inflate(Resource.Layout.PageThumbnailItem, parent, false), OnClick);
        }

        void OnClick(View view, int position)
        {
            ItemClick?.Invoke(this, new KeyValuePair<View, int>(view, position));
        }
    }

    public class PageThumbnailViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
    {
        public ImageView ThumbnailImage { get; set; }

        public TextView PageNo { get; set; }

        public PageThumbnailViewHolder(View itemView, Action<View, int> listener)
            : base(itemView)
        {

            ThumbnailImage = itemView.FindViewById<ImageView>(Resource.Id.imageView_thumbnail);
            PageNo = itemView.FindViewById<TextView>(Resource.Id.pgTxt);
            // Position is read when the click happens, so it belongs to the page the recycled
            // holder is showing then, not the one it was created for.
            itemView.Click += (sender, e) => listener(itemView, base.Position);
        }

    }
}
