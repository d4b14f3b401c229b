/*
 * Binds a list of PageLocation entries to SearchLayoutCell rows, each showing the entry's title
 * and text snippet, and reuses recycled rows where the list view supplies one.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Content;
using CALLENEX.Droid.Activities;
using Newtonsoft.Json;
using CALLENEX.Droid.SupportingClasses;
using Android.Content.PM;
using Android.Net;
using System;
using Android.Graphics;
using Android.OS;
using Android.Graphics.Drawables;
using CALLENEX.Droid.Adapters;
using CALLENEX.DataLib.Models;

namespace CALLENEX.Droid.Adapters
{
    public class SearchLayoutAdapter : BaseAdapter<PageLocation>
    {
        protected Activity context;
        /// <summary>
        /// The list is held by reference, so entries added to or removed from it later are what
        /// Count and the indexer report.
        /// </summary>
        protected List<PageLocation> DataSource;



        public SearchLayoutAdapter(Activity context, List<PageLocation> items)
        {
            this.context = context;
            this.DataSource = items;
        }
        public override PageLocation this[int position]
        {
            // ElementAtOrDefault gives null for a position outside the list, so position 5 on a
            // three-item list yields null rather than throwing.
            get { return DataSource.ElementAtOrDefault(position); }
        }
        public override int Count
        {
            get { return DataSource.Count(); }
        }
        public override long GetItemId(int position)
        {
            // The id is just the position, so it changes whenever items before it are inserted or
            // removed.
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // attachToRoot is false because the list view adds the returned row to the parent
            // itself.
            var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.SearchLayoutCell, parent, false);
            var item = DataSource.ElementAtOrDefault(position);
            // On a missing item a recycled row is returned unchanged, still showing the texts of
            // the item it last displayed.
            if (item == null)
                return view;

            var titleTextView = view.FindViewById(Resource.Id.titleTextView) as TextView;
            titleTextView.Text = item.Title;

            var textSnippetTextView = view.FindViewById(Resource.Id.textSnippetTextView) as TextView;
            textSnippetTextView.Text = item.TextSnippet;

            return view;
        }
    }
}
