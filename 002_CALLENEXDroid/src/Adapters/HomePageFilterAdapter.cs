/*
 * Builds a checkbox-style list of options for one filter category and keeps the user's choices in
 * ShowHomeSearchResult.filterDictionary, a static map from category name to a list of selected
 * values. Each row label is turned into a stored value: the two language labels become "en" or
 * "my", the price labels lose "KS" and spaces, and any other label is stored as its text. GetView
 * draws each row's tick from the map, and the row click handler toggles the value in it. When the
 * price, sort or package flag is set, a click redraws the list and GetView trims the category to
 * its latest value, so only one option stays ticked.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using System.Linq;
using CALLENEX.Droid.Activities;
using Android.Content;
using Android.App;
using CALLENEX.Droid.Helpers;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace CALLENEX.Droid.Adapters
{
    public class HomePageFilterAdapter : BaseAdapter<string>
    {
        /// <summary>
        /// Every GetView call overwrites this field, so it holds the last row built.
        /// </summary>
        View view;
        TextView txtTitle;
        ShowHomeSearchResult context;
        IEnumerable<string> DataSource;
        string filterType;
        bool itemChecked;
        /// <summary>
        /// This is the working list for the category. During a click it is pointed at the list
        /// stored in filterDictionary, so changes to it change the map directly.
        /// </summary>
        public List<string> selectedItems = new List<string>();
       
        /// <summary>
        /// filterType is the key in filterDictionary under which this list's selections are stored.
        /// </summary>
        public HomePageFilterAdapter(ShowHomeSearchResult context, IEnumerable<string> items,string filterType)
        {
            this.context = context;
            this.DataSource = items;
            this.filterType = filterType;
        }

        public override string this[int position] => DataSource.ElementAtOrDefault(position);

        public override int Count => DataSource.Count();

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // convertView is a recycled row when one is available, so its image and handler may
            // still be left from an earlier position.
            view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.list_filter_view, parent, false);
            var item = DataSource.ElementAtOrDefault(position);
            if (item == null)
            {
                return view;
            }
            var linearLiftFilter = view.FindViewById(Resource.Id.layoutLiftFilter) as LinearLayout;

            txtTitle = view.FindViewById(Resource.Id.txtFilterTitle) as TextView;
            if (txtTitle != null)
            {
                txtTitle.Text = item;
            }
            AddFontToText(view);

            var imgFilter = view.FindViewById(Resource.Id.imgFilter) as ImageView;
            // Ticks are set only when the category already has an entry. Otherwise the row keeps
            // whatever image the layout or a recycled row had.
            if (ShowHomeSearchResult.filterDictionary.ContainsKey(filterType))
            {
                // The label is mapped to the same value the click handler stores. For example,
                // "50KS - 100KS" loses "KS" to give "50 - 100" and then its spaces to give
                // "50-100", and "< 50KS" gives "<50".
                string filterTitle = "";
                if (txtTitle.Text.Equals(context.Resources.GetString(Resource.String.engLanguage)))
                {
                    filterTitle = "en";
                }
                else if (txtTitle.Text.Equals(context.Resources.GetString(Resource.String.mmLanguage)))
                {
                    filterTitle = "my";
                }
                else if (txtTitle.Text.Equals("< 50KS"))
                {
                    filterTitle = txtTitle.Text.Replace("KS","").Replace(" ","");
                }
                else if (txtTitle.Text.Equals("50KS - 100KS"))
                {
                    filterTitle = txtTitle.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (txtTitle.Text.Equals("100KS - 500KS"))
                {
                    filterTitle = txtTitle.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (txtTitle.Text.Equals("500KS - 1000KS"))
                {
                    filterTitle = txtTitle.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (txtTitle.Text.Equals("1000KS & Above"))
                {
                    filterTitle = "1000>";
                }
                else
                {
                    filterTitle = txtTitle.Text;
                }


                // This is the number of values stored for this category, whichever category it is.
                var priceFilterCount = ShowHomeSearchResult.filterDictionary[filterType].Count;

                if (priceFilterCount > 0)
                {
                    // Clicks append values, so the last entry is the most recent selection.
                    var filterNumber = ShowHomeSearchResult.filterDictionary[filterType][priceFilterCount - 1];
                    // In single-choice mode, when two or more values are stored, the entry is
                    // replaced by a new list that holds only the last one, e.g. ["<50","50-100"]
                    // becomes ["50-100"]. Dictionary.Add throws if the key is still present, so
                    // this path depends on the removed title string being equal to filterType.
                    if (ShowHomeSearchResult.filterNamePrice)
                    {
                        if (ShowHomeSearchResult.filterDictionary[filterType].Count > 1)
                        {
                            ShowHomeSearchResult.filterDictionary.Remove(context.Resources.GetString(Resource.String.priceRangeTitle));
                            selectedItems = new List<string>();
                            selectedItems.Add(filterNumber);
                            ShowHomeSearchResult.filterDictionary.Add(filterType, selectedItems);
                            // A fresh list is assigned after storing, so this field no longer
                            // refers to the list kept in the map.
                            selectedItems = new List<string>();
                        }
                    }
                    // Each block re-reads the count. Once an earlier block has trimmed the entry
                    // to one value, the later blocks do nothing.
                    if (ShowHomeSearchResult.filterNameSort)
                    {
                        if (ShowHomeSearchResult.filterDictionary[filterType].Count > 1)
                        {
                            ShowHomeSearchResult.filterDictionary.Remove(context.Resources.GetString(Resource.String.sortByTitle));
                            selectedItems = new List<string>();
                            selectedItems.Add(filterNumber);
                            ShowHomeSearchResult.filterDictionary.Add(filterType, selectedItems);
                            selectedItems = new List<string>();
                        }
                    }
                    if (ShowHomeSearchResult.filterNamePackage)
                    {
                        if (ShowHomeSearchResult.filterDictionary[filterType].Count > 1)
                        {
                            ShowHomeSearchResult.filterDictionary.Remove(context.Resources.GetString(Resource.String.packageRangeTitle));
                            selectedItems = new List<string>();
                            selectedItems.Add(filterNumber);
                            ShowHomeSearchResult.filterDictionary.Add(filterType, selectedItems);
                            selectedItems = new List<string>();
                        }
                    }
                }


                // A row is ticked when its mapped value appears in the category's list.
                if (ShowHomeSearchResult.filterDictionary[filterType].Contains(filterTitle))
                {
                    imgFilter.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.selected));
                }
                else
                {
                   imgFilter.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.unchecked_box));
                }

            }

            // The handler is detached before it is attached again so that a recycled row does not
            // end up with two handlers, which would toggle twice per tap.
            linearLiftFilter.Click -= GetSelectedItems;

            linearLiftFilter.Click += GetSelectedItems;
           
            return view;
        }

        /// <summary>
        /// Applies the regular font for English or the Zawgyi regular font for Burmese to the row
        /// title. For any other language the title font is left unchanged.
        /// </summary>
        void AddFontToText(View view)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var textViewList = new List<TextView>();
               

                textViewList.Add(view.FindViewById<TextView>(Resource.Id.txtFilterTitle));


                FontHelper.ChangeFontToRegular(context, textViewList);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var textViewList = new List<TextView>();


                textViewList.Add(view.FindViewById<TextView>(Resource.Id.txtFilterTitle));


                FontHelper.ChangeFontToZawgyiRegular(context, textViewList);
            }
        }

        /// <summary>
        /// Toggles the choice for the tapped row. The current state is read from the image itself:
        /// its bitmap is compared pixel by pixel with the unchecked and selected drawables using
        /// Bitmap.SameAs. This needs the row layout to have the image as child 0 and the title as
        /// child 1, and both drawables must be bitmaps, because the casts to BitmapDrawable fail
        /// otherwise. If the image matches neither drawable, nothing happens.
        /// </summary>
        void GetSelectedItems(object sender, System.EventArgs e)
        {
            var linearLiftFilter = sender as LinearLayout;

            var imgFilter =  (linearLiftFilter.GetChildAt(0) as ImageView);
            var txtFilterTitle = (linearLiftFilter.GetChildAt(1) as TextView);

            var imgFilterSource = ((BitmapDrawable)imgFilter.Drawable).Bitmap;
            var imgSelectedSource = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.selected)).Bitmap;
            var imgUnselectedSource = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.unchecked_box)).Bitmap;


            bool result = imgFilterSource.SameAs(imgUnselectedSource);

            if (result == true)
            {

                // If the category has no entry yet, the field's current list is used and becomes
                // the new entry.
                if (ShowHomeSearchResult.filterDictionary.ContainsKey(filterType))
                {
                    selectedItems = ShowHomeSearchResult.filterDictionary[filterType];
                }

                imgFilter.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.selected));


                // The label is mapped to its stored value in the same way GetView does it, so the
                // value added here is the one GetView later looks for.
                if (txtFilterTitle.Text.Equals(context.Resources.GetString(Resource.String.engLanguage)))
                {
                    selectedItems.Add("en");
                }
                else if (txtFilterTitle.Text.Equals(context.Resources.GetString(Resource.String.mmLanguage)))
                {
                    selectedItems.Add("my");
                }
                else if (txtFilterTitle.Text.Equals("< 50KS"))
                {
                    selectedItems.Add(txtFilterTitle.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (txtFilterTitle.Text.Equals("50KS - 100KS"))
                {
                    selectedItems.Add(txtFilterTitle.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (txtFilterTitle.Text.Equals("100KS - 500KS"))
                {
                    selectedItems.Add(txtFilterTitle.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (txtFilterTitle.Text.Equals("500KS - 1000KS"))
                {
                    selectedItems.Add(txtFilterTitle.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (txtFilterTitle.Text.Equals("1000KS & Above"))
                {
                    selectedItems.Add("1000>");
                }
                else
                {
                    selectedItems.Add(txtFilterTitle.Text);
                }

                
                // Remove followed by Add puts the list back under its key. When the list came from
                // the map, this stores the same object again.
                ShowHomeSearchResult.filterDictionary.Remove(filterType);
                ShowHomeSearchResult.filterDictionary.Add(filterType, selectedItems);

                // In single-choice mode the redraw makes GetView drop every value but the newly
                // added one and refresh the ticks on the other rows. In multi-choice mode no
                // redraw happens, because only the tapped row's image changed.
                if (ShowHomeSearchResult.filterNamePrice == true)
                {
                    NotifyDataSetChanged();
                }
                if (ShowHomeSearchResult.filterNameSort == true)
                {

                    NotifyDataSetChanged();
                }
                if (ShowHomeSearchResult.filterNamePackage == true)
                {

                    NotifyDataSetChanged();
                }
                return;
            }
            else if (imgFilterSource.SameAs(imgSelectedSource))
            {

                // The indexer throws KeyNotFoundException if filterType has no entry in the map.
                selectedItems = ShowHomeSearchResult.filterDictionary[filterType];

                imgFilter.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.unchecked_box));
                if (txtFilterTitle.Text.Equals(context.Resources.GetString(Resource.String.engLanguage)))
                {
                    // List.Remove drops only the first matching value and does nothing if the
                    // value is absent.
                    selectedItems.Remove("en");
                }
                else if (txtFilterTitle.Text.Equals(context.Resources.GetString(Resource.String.mmLanguage)))
                {
                    selectedItems.Remove("my");
                }
                else if (txtFilterTitle.Text.Equals("< 50KS"))
                {
                    selectedItems.Remove(txtFilterTitle.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (txtFilterTitle.Text.Equals("50KS - 100KS"))
                {
                    selectedItems.Remove(txtFilterTitle.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (txtFilterTitle.Text.Equals("100KS - 500KS"))
                {
                    selectedItems.Remove(txtFilterTitle.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (txtFilterTitle.Text.Equals("500KS - 1000KS"))
                {
                    selectedItems.Remove(txtFilterTitle.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (txtFilterTitle.Text.Equals("1000KS & Above"))
                {
                    selectedItems.Remove("1000>");
                }
                else
                {
                    selectedItems.Remove(txtFilterTitle.Text);
                }

                // The edited list is stored back under the same key. When the last value has been
                // removed, an empty list remains, so the key stays present.
                ShowHomeSearchResult.filterDictionary.Remove(filterType);
                ShowHomeSearchResult.filterDictionary.Add(filterType, selectedItems);
            }
        }
    }
}
