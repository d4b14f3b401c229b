 /*
  * Shows the option labels for one filter type as radio rows and records the chosen options in
  * PackageContentLayout.filterDictionary, a static map from filter type to a list of selected
  * values. GetView sets each row's label, font and icon, checking the icon when the row's value is
  * in that list, and wires the row's click to GetSelectedItems, which toggles the icon and adds or
  * removes the value. Both methods store the two name-sort labels as "en" and "my" and every other
  * label as its displayed text, so the two mappings must stay in step.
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
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;

namespace CALLENEX.Droid.Adapters
{
    public class MyBooksFilterAdapter : BaseAdapter<string>
    {
        private Activity context;
        IEnumerable<string> DataSource;
        bool itemChecked;
        private String filterType;

        /// <summary>
        /// After a click this refers to the same list object held in filterDictionary, so changes
        /// through either are shared.
        /// </summary>
        public List<string> selectedItems = new List<string>();

        public MyBooksFilterAdapter(Activity context, IEnumerable<string> items, string filterType)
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
            // A recycled row arrives with the previous position's text and icon; out-of-range
            // positions get null from ElementAtOrDefault and the row is returned untouched.
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.FilterListItem, parent, false);

            string item = DataSource.ElementAtOrDefault(position);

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

            // Without an entry for filterType the icon is left as it was.
            if (PackageContentLayout.filterDictionary.ContainsKey(filterType))
            {
                var optionValue = "";

                if (textView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_en_lbl)))
                    optionValue = "en";
                else if(textView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_zg_lbl)))
                    optionValue = "my";
                else
                    optionValue = textView.Text;

                // With filterNameSort on and, say, ["en","my"] stored, val is "my": the entry
                // under the sort-by-name label is removed and filterType re-added with just
                // ["my"], so only the latest pick stays checked.
                var indexValue = PackageContentLayout.filterDictionary[filterType].Count;

                if (indexValue > 0)
                {
                    string val = PackageContentLayout.filterDictionary[filterType]?[indexValue - 1];

                    if (PackageContentLayout.filterNameSort && PackageContentLayout.filterDictionary[filterType].Count > 1)
                    {
                        PackageContentLayout.filterDictionary.Remove(context.Resources.GetString(Resource.String.Sort_by_name_lbl));
                        selectedItems = new List<string>();
                        selectedItems.Add(val);

                        PackageContentLayout.filterDictionary.Add(filterType, selectedItems);

                        // A fresh list is assigned afterwards so the adapter no longer holds the
                        // list just stored.
                        selectedItems = new List<string>();
                    }
                }

                if (PackageContentLayout.filterDictionary[filterType].Contains(optionValue))
                    currentImg.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.ic_fill_radio_blue));
                else
                    currentImg.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.ic_radio));
            }

            // Removing first keeps a recycled row from gaining one more handler per bind, which
            // would toggle the option several times per tap.
            viewImg.Click -= GetSelectedItems;
            viewImg.Click += GetSelectedItems;

            return view;
        }

        /// <summary>
        /// Any selectedLanguage other than "English" or "Burmese" leaves the font unchanged.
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

        /// <summary>
        /// Expects child 0 of the clicked container to be the radio ImageView and child 1 the label
        /// TextView.
        /// </summary>
        private void GetSelectedItems(object sender, EventArgs e)
        {
            LinearLayout view = sender as LinearLayout as LinearLayout;

            ImageView imgView = ((ViewGroup)view).GetChildAt(0) as ImageView as ImageView;
            TextView txtView = ((ViewGroup)view).GetChildAt(1) as TextView as TextView;

            // The checked state is read from the icon itself by comparing its bitmap pixel by
            // pixel (SameAs) with the empty and filled radio bitmaps.
            Bitmap Bitmap1 = ((Android.Graphics.Drawables.BitmapDrawable)imgView.Drawable).Bitmap as Bitmap;

            var fillRadio = ((Android.Graphics.Drawables.BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.ic_fill_radio_blue)).Bitmap as Bitmap;

            var radio = ((Android.Graphics.Drawables.BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.ic_radio)).Bitmap as Bitmap;

            if (selectedItems == null)
                selectedItems = new List<string>();

            // Unchecked: reuses the stored list if the key exists, otherwise the adapter's own
            // list, adds the mapped value and stores the list under filterType.
            if (Bitmap1.SameAs(radio))
            {
                if (PackageContentLayout.filterDictionary.ContainsKey(filterType))
                    selectedItems = PackageContentLayout.filterDictionary[filterType];

                imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.ic_fill_radio_blue));
                if (txtView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_en_lbl)))
                    selectedItems.Add("en");
                else if (txtView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_zg_lbl)))
                    selectedItems.Add("my");
                else
                    selectedItems.Add(txtView.Text);

                PackageContentLayout.filterDictionary.Remove(filterType);
                PackageContentLayout.filterDictionary.Add(filterType, selectedItems);

                // Rebinding lets GetView trim a name-sort list to the latest choice and refresh
                // the other rows' icons.
                if (PackageContentLayout.filterNameSort)
                    NotifyDataSetChanged();
            }
            else if (Bitmap1.SameAs(fillRadio))
            {
                // Checked: reads the entry without a key check, removes the mapped value and
                // stores the list back.
                selectedItems = PackageContentLayout.filterDictionary[filterType];

                imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.ic_radio));
                if (txtView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_en_lbl)))
                    selectedItems.Remove("en");
                else if (txtView.Text.Equals(context.Resources.GetString(Resource.String.Sort_by_name_zg_lbl)))
                    selectedItems.Remove("my");
                else
                    selectedItems.Remove(txtView.Text);

                PackageContentLayout.filterDictionary.Remove(filterType);
                PackageContentLayout.filterDictionary.Add(filterType, selectedItems);
            }
        }
    }
}
