/*
 * Shows the child entries of a table-of-contents chapter as a list of titles. The indexer and
 * GetView both look up DataSource by position and read AndroidChildTitle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Silo;

namespace CALLENEX.Droid.Adapters
{
    public class TOCSubchapterAdapter : BaseAdapter<string>
    {
        private Activity context;
        private List<AndroidChapterChilds> DataSource;

        public TOCSubchapterAdapter(Activity context, List<AndroidChapterChilds> childs)
        {
            this.context = context;
            this.DataSource = childs;
        }

        /// <summary>
        /// ElementAtOrDefault returns null for a position outside the list, so the indexer yields
        /// null rather than throwing.
        /// </summary>
        public override string this[int position] => DataSource.ElementAtOrDefault(position)?.AndroidChildTitle;

        public override int Count => DataSource.Count();

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new row is inflated on every call and convertView is never reused.
            var view = context.LayoutInflater.Inflate(Resource.Layout.TOCTitleSubchapter, parent, false);
            var child = DataSource.ElementAtOrDefault(position);

            if (child == null)
            {
                return view;
            }
            // The title is set only when the id resolves to a TextView; otherwise the row stays
            // blank.
            if (view.FindViewById(Resource.Id.TitleSubChapterText) is TextView _title)
            {
                _title.Text = child?.AndroidChildTitle;
            }

            return view;
        }
    }
}
