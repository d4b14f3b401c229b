/*
 * Shows saved highlights in a list, one row per highlight with its chapter name, highlighted text,
 * note, date and a delete icon. Each icon's tag carries the highlight id. Tapping the icon opens a
 * confirmation dialog. Its OK action removes the highlight from the displayed list and from the
 * matching page entry in the full per-page collection, saves that collection through
 * App.DataManager and refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Fragments;
using Android.Graphics;

namespace CALLENEX.Droid.Adapters
{
    public class HighlightAdapter : BaseAdapter<Highlight>
    {
        protected Android.App.Activity context;
        protected List<Highlight> DataSource;
        List<HighlightModel> allHighlights;
        /// <summary>
        /// items is the list that is shown and edited. allHighlights is the per-page collection
        /// that gets saved. A delete finds the highlight by id in items and then finds its page by
        /// page number in allHighlights.
        /// </summary>
        public HighlightAdapter(Android.App.Activity context, List<Highlight> items,List<HighlightModel> allHighlights)
        {
            this.context = context;
            DataSource = items;
            this.allHighlights = allHighlights;
        }
        public override int Count => DataSource.Count();

        public override Highlight this[int position] => DataSource.ElementAtOrDefault(position);

        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.highlight_items, parent, false);
            var item = DataSource.ElementAtOrDefault(position);
            // ElementAtOrDefault yields null past the end of the list, so an out-of-range position
            // returns the row without filling it.
            if (item == null)
            {
                return view;
            }

            (view.FindViewById(Resource.Id.txtHighlightTitle) as TextView).Text = item.ChapterName;
            (view.FindViewById(Resource.Id.txtBookmarkDetail) as TextView).Text = item.text;
            (view.FindViewById(Resource.Id.txtNoteDetail) as TextView).Text = item.note.details;
            (view.FindViewById(Resource.Id.txtDate) as TextView).Text = item.date.ToString();

            var imgDelete = view.FindViewById(Resource.Id.imgDeleteBookmark) as ImageView;
            // Recycled rows arrive with the handler already attached. Removing it first keeps a
            // single handler per icon, so one tap opens one dialog.
            imgDelete.Click -= DeleteBookmark;
            imgDelete.Click += DeleteBookmark;
            // The shared DeleteBookmark handler reads this tag to learn which highlight the tapped
            // icon belongs to.
            imgDelete.Tag = item.id;
            return view;
        }

        private void DeleteBookmark(object sender, EventArgs e)
        {
            var view = sender as ImageView;

            Typeface font = null;
            // A font is chosen only for English or Burmese; for any other language font stays
            // null.
            if (FontHelper.selectedLanguage.Equals("English"))
                font = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
                font = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

            var alert = new Android.App.AlertDialog.Builder(context);
            alert.SetCancelable(false);
            alert.SetTitle(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.delete_product_alert_title)));
            alert.SetMessage(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.deleteTitle)));
            alert.SetNegativeButton(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.cancel_btn)), (senderAlert, args) => { });
            alert.SetPositiveButton(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.ok_btn)), async (senderAlert, args) =>
            {
                try {
                    int id = (int)view.Tag;
                    Highlight hl = DataSource.FirstOrDefault(x => x.id == id);
                    DataSource.Remove(DataSource.FirstOrDefault(x => x.id == id));
                    // The page entry is found by the deleted highlight's page number, and the
                    // highlight is then removed from that page's list by id. If a lookup throws,
                    // the empty catch ends the action before the save and the refresh run.
                    List<Highlight> data = allHighlights.FirstOrDefault(x => x.pageNo == hl.PageNo).highlights;
                    data.Remove(data.FirstOrDefault(x => x.id == hl.id));
                    // The whole per-page collection is saved, not only the displayed list.
                    App.DataManager.SaveHighlights(allHighlights);
                    NotifyDataSetChanged();
                }
                catch
                { }
            });
        
            // The dialog is shown through RunOnUiThread so that it opens on the UI thread.
            context.RunOnUiThread(() =>
            {
                alert.Show();
            });
        }

        /// <summary>
        /// The row id is the position, not the highlight id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
    }
}
