/*
 * Feeds a book's table of contents into a ListView. Each chapter row can hold its own nested list
 * of sub-chapters. Because a nested ListView does not size itself to its content inside a list
 * row, each nested list is measured item by item. Its height is then fixed so that every
 * sub-chapter shows without inner scrolling.
 */
namespace CALLENEX.Droid.Adapters
{
    using Android.App;
    using Android.Content;
    using Android.Support.V4.Widget;
    using Android.Views;
    using Android.Widget;
    using CALLENEX.Droid.Activities;
    using CALLENEX.Droid.Helpers;
    using CALLENEX.Droid.Silo;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Android.Support.V7.Widget;
    using Android.Print;
    using System.Timers;

    public class TOCItemAdapter : BaseAdapter<string>
    {
        Activity context;
        private List<AndroidChapter> DataSource;

        public TOCItemAdapter(BookReader bookReader, TOC toc)
        {
            context = bookReader;
            DataSource = toc.AndroidChapter;
        }

        /// <summary>
        /// Returns the chapter title, or null for a position outside the list.
        /// </summary>
        public override string this[int position] => DataSource.ElementAtOrDefault(position)?.AndroidChapterTitle;

        public override int Count => DataSource.Count();

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.TocItem, parent, false);

            var selectedChapter = DataSource.ElementAtOrDefault(position);
            if (selectedChapter == null)
            {
                return view;
            }

            var subChapterList = view.FindViewById<ListView>(Resource.Id.tocSubchapterItemsListView);

            // A nested adapter is created for every bound row that has sub-chapters. It must be
            // set before LoadSubChapters, which reads the adapter back from the list.
            if (selectedChapter.AndroidChapterChilds.Count > 0)
            {
                subChapterList.Visibility = ViewStates.Visible;
                subChapterList.Adapter = new TOCSubchapterAdapter(context, selectedChapter.AndroidChapterChilds);
                LoadSubChapters(subChapterList, selectedChapter);
            }
            else
            {
                // Recycled rows that previously showed sub-chapters get their nested list hidden
                // here.
                subChapterList.Visibility = ViewStates.Gone;
            }

             var chapterTitle = view.FindViewById(Resource.Id.tocChapterTextView) as TextView;
            if (chapterTitle != null)
            {
                chapterTitle.Text = selectedChapter?.AndroidChapterTitle;
            }

            return view;
        }

        /// <summary>
        /// Each item is built with a null convertView and measured with unspecified constraints,
        /// then the heights are summed. One divider height is added per item. Example: 3 items of
        /// 40 px with 2 px dividers give 3×40 + 2×3 = 126 px.
        /// </summary>
        public void LoadSubChapters(ListView subChapterList, AndroidChapter item)
        {
            //Create ViewGroup to hold the list view(getView method needs it)
            ViewGroup viewGroup = subChapterList;
            var listAdapter = subChapterList.Adapter;
            int totalHeight = 0;

            //Add height of each item in list to total height
            for (int i = 0; i < listAdapter.Count; i++)
            {
                var mView = listAdapter.GetView(i, null, viewGroup);
                mView.Measure(0, 0);
                totalHeight += mView.MeasuredHeight;
            }
            //Change total height to include the height of the dividers
            ViewGroup.LayoutParams par = subChapterList.LayoutParameters;
            par.Height = totalHeight + (subChapterList.DividerHeight * (listAdapter.Count));
            subChapterList.LayoutParameters = par;
            subChapterList.RequestLayout();
           
        }
    }
}
