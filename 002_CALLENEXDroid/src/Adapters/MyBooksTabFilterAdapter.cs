/*
 * Binds filter option labels for one filter type to radio-style rows, keeping selections in
 * MyBooksSection.filterDictionary, a static dictionary from filter type to a list of chosen values
 * that MyBooksSection.filterNameSort also influences. Each bind fills the label, applies a
 * language font and shows a filled icon when the row's value is in the stored list; each tap on
 * the row flips the icon and adds or removes that value. Labels matching the English and Zawgyi
 * name-sort strings are stored as "en" and "my", any other label as its text, and GetView and
 * GetSelectedItems apply the same mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Fragments;
using CALLENEX.Droid.Helpers;

namespace CALLENEX.Droid.Adapters
{
    public class MyBooksTabFilterAdapter : BaseAdapter<string>
    {
        private Activity context;
        /// <summary>
        /// Enumerated again by Count, the indexer and GetView, so a lazy sequence is re-run each
        /// time.
        /// </summary>
        IEnumerable<string> DataSource;
        bool itemChecked;
        private String filterType;

        public List<string> selectedItems = new List<string>();

        public MyBooksTabFilterAdapter(Activity context, IEnumerable<string> items, string filterType)
        {
            this.context = context;
            this.DataSource = items;
            this.filterType = filterType;
        }

        public override string this[int position]
        {
            get
            {
                return DataSource.ElementAtOrDefault(position);
            }
        }

        public override int Count
        {
            get {
                return DataSource.Count();
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reused rows keep the previous position's label and icon until reset below.
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.FilterListItem, parent, false);

            string item = DataSource.ElementAtOrDefault(position);

            // ElementAtOrDefault gives null past the end of DataSource, and such a row is returned
            // as is.
            if (item == null)
            {
                return view;
            }

            var textView = view.FindViewById<TextView>(Resource.Id.txt_books_tags) as TextView;

            if (textView is TextView)
            {
                textView.Text = item;
            }

            AddFontToText(view);

            var viewImg = view.FindViewById<LinearLayout>(Resource.Id.linlayout_fav) as LinearLayout as View;

            var currentImg = view.FindViewById<ImageView>(Resource.Id.sortImage) as ImageView;

            if (MyBooksSection.filterDictionary.ContainsKey(filterType))
            {
                var optionValue = "";

                // Converts the row label to the stored form, e.g. the English name-sort label
                // becomes "en", before the membership test.
                if (textView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_en_lbl)))
                    optionValue = "en";
                else if(textView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_zg_lbl)))
                    optionValue = "my";
                else
                    optionValue = textView.Text;

                var indexValue = MyBooksSection.filterDictionary[filterType].Count;

                if (indexValue > 0)
                {
                    string val = MyBooksSection.filterDictionary[filterType]?[indexValue - 1];

                    // Name-sort trimming: if filterNameSort is set and two or more values are
                    // stored, e.g. ["my","en"], the sort-by-name label's entry is dropped and
                    // filterType is added with only the last value, ["en"].
                    if (MyBooksSection.filterNameSort && MyBooksSection.filterDictionary[filterType].Count > 1)
                    {
                        MyBooksSection.filterDictionary.Remove(context.Resources.GetString(Resource.String.Sort_by_name_lbl));
                        selectedItems = new List<string>();
                        selectedItems.Add(val);

                        MyBooksSection.filterDictionary.Add(filterType, selectedItems);

                        selectedItems = new List<string>();
                    }
                }

                if (MyBooksSection.filterDictionary[filterType].Contains(optionValue))
                    currentImg.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.ic_fill_radio_blue));
                else
                    currentImg.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.ic_radio));
            }

            // Detach then attach so a recycled row carries exactly one click handler.
            viewImg.Click -= GetSelectedItems;
            viewImg.Click += GetSelectedItems;

            return view;
        }

        /// <summary>
        /// Picks the regular font for "English" and the Zawgyi font for "Burmese"; other values
        /// change nothing.
        /// </summary>
        private void AddFontToText(View view)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var textView = view.FindViewById<TextView>(Resource.Id.txt_books_tags);
                var viewList = new List<TextView>() { textView };
                FontHelper.ChangeFontToRegular(context, viewList);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var textView = view.FindViewById<TextView>(Resource.Id.txt_books_tags);
                var viewList = new List<TextView>() { textView };
                FontHelper.ChangeFontToZawgyiRegular(context, viewList);
            }
        }

        private void GetSelectedItems(object sender, EventArgs e)
        {
            // The sender must be the row's LinearLayout whose first child is the radio image and
            // second the label.
            LinearLayout view = sender as LinearLayout as LinearLayout;

            ImageView imgView = ((ViewGroup)view).GetChildAt(0) as ImageView as ImageView;
            TextView txtView = ((ViewGroup)view).GetChildAt(1) as TextView as TextView;

            // Whether the row is checked is decided by comparing the current icon's bitmap with
            // both radio drawables via SameAs, a pixel comparison.
            Bitmap Bitmap1 = ((Android.Graphics.Drawables.BitmapDrawable)imgView.Drawable).Bitmap as Bitmap;

            var fillRadio = ((Android.Graphics.Drawables.BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.ic_fill_radio_blue)).Bitmap as Bitmap;

            var radio = ((Android.Graphics.Drawables.BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.ic_radio)).Bitmap as Bitmap;

            if (selectedItems == null)
                selectedItems = new List<string>();

            // Empty icon: fills it, adds the mapped value to the stored list (or the adapter's
            // list when filterType has no entry yet) and re-stores it under filterType.
            if (Bitmap1.SameAs(radio))
            {
                if (MyBooksSection.filterDictionary.ContainsKey(filterType))
                    selectedItems = MyBooksSection.filterDictionary[filterType];

                imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.ic_fill_radio_blue));
                if (txtView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_en_lbl)))
                    selectedItems.Add("en");
                else if (txtView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_zg_lbl)))
                    selectedItems.Add("my");
                else
                    selectedItems.Add(txtView.Text);

                MyBooksSection.filterDictionary.Remove(filterType);
                MyBooksSection.filterDictionary.Add(filterType, selectedItems);

                // Only under name sorting is the list rebound, so GetView can reduce the stored
                // values to the newest one.
                if (MyBooksSection.filterNameSort)
                    NotifyDataSetChanged();
            }
            else if (Bitmap1.SameAs(fillRadio))
            {
                // Filled icon: filterType must already be a key here; the mapped value is removed
                // and the list written back.
                selectedItems = MyBooksSection.filterDictionary[filterType];

                imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.ic_radio));
                if (txtView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_en_lbl)))
                    selectedItems.Remove("en");
                else if (txtView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_zg_lbl)))
                    selectedItems.Remove("my");
                else
                    selectedItems.Remove(txtView.Text);

                MyBooksSection.filterDictionary.Remove(filterType);
                MyBooksSection.filterDictionary.Add(filterType, selectedItems);
            }
        }
    }
}
