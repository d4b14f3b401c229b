/*
 * Shows the options of one journal filter category as a tickable list and records the choices in
 * ShowAllJournals.filterDictionary, a static map from category name to a list of selected values.
 * Row labels are turned into stored values before they are compared or saved: language labels
 * become "en" or "my", the KS price labels lose "KS" and spaces, "1000KS & Above" becomes "1000>",
 * and any other label is kept as its text. GetView reads the map to tick rows, and the row click
 * handler adds or removes the tapped value. When the price, sort or package flag is on, clicks
 * trigger a redraw in which GetView keeps only the newest value, so the category behaves as
 * single-choice.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Activities;
using System.Linq;
using CALLENEX.Droid.Fragments;
using Android.Graphics.Drawables;
using CALLENEX.Droid.Helpers;

namespace CALLENEX.Droid.Adapters
{
    class JournalFilerItemAdapter : BaseAdapter<string>
    {
        Activity context;
        IEnumerable<string> DataSource;
        bool itemChecked;
        ShowAllJournals fragment;
        string filterType;
        /// <summary>
        /// During a click this list is set to the one stored in the map, so adding to it or
        /// removing from it edits the map's entry in place.
        /// </summary>
        public List<string> selectedItems = new List<string>();

        /// <summary>
        /// filterType names the map entry that this list reads and writes.
        /// </summary>
        public JournalFilerItemAdapter(Activity context,IEnumerable<string> items,string filterType, ShowAllJournals fragment)
        {
            this.context = context;
            this.DataSource = items;
            this.filterType = filterType;
            this.fragment = fragment;
        }

        /// <summary>
        /// ElementAtOrDefault returns null for a position past the end of the list, and GetView
        /// then returns the row unfilled.
        /// </summary>
        public override string this[int position] => DataSource.ElementAtOrDefault(position);

        public override int Count => DataSource.Count();

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Sets the row title to the regular font for English or to the Zawgyi regular font for
        /// Burmese. Any other language leaves the font as it is.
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

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled convertView may still carry the image and click handler from the position
            // it showed before.
            var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.list_filter_view, parent, false);
            var item = DataSource.ElementAtOrDefault(position);

            if (item == null)
            {
                return view;
            }

            AddFontToText(view);

            var linearLiftFilter = view.FindViewById(Resource.Id.layoutLiftFilter) as LinearLayout;

            var txtTitle = view.FindViewById(Resource.Id.txtFilterTitle) as TextView;
            if (txtTitle != null)
            {
                txtTitle.Text = item;
            }

            var imgFilter = view.FindViewById(Resource.Id.imgFilter) as ImageView;
            // The tick image is updated only when the category has an entry in the map. Without
            // one, the row keeps the image it was inflated or recycled with.
            if (ShowAllJournals.filterDictionary.ContainsKey(filterType))
            {
                // For example, "100KS - 500KS" becomes "100 - 500" once "KS" is dropped, and then
                // "100-500" once the spaces are removed. This is the same form GetSelectedItems
                // stores.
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
                    filterTitle = txtTitle.Text.Replace("KS", "").Replace(" ", "");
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


                // This is the number of values currently stored for this category.
                var priceFilterCount = ShowAllJournals.filterDictionary[filterType].Count;

                if (priceFilterCount > 0)
                {
                    // Because clicks append values, the last element is the newest choice.
                    var filterNumber = ShowAllJournals.filterDictionary[filterType][priceFilterCount - 1];
                    // In single-choice mode, a category with more than one value is cut back to a
                    // new list holding only the newest one, e.g. ["100-500","<50"] becomes
                    // ["<50"]. Dictionary.Add throws when the key already exists, so this depends
                    // on the removed title string being the same as filterType.
                    if (ShowAllJournals.filterNamePrice)
                    {
                        if (ShowAllJournals.filterDictionary[filterType].Count > 1)
                        {
                            ShowAllJournals.filterDictionary.Remove(context.Resources.GetString(Resource.String.priceRangeTitle));
                            selectedItems = new List<string>();
                            selectedItems.Add(filterNumber);

                            ShowAllJournals.filterDictionary.Add(filterType, selectedItems);
                            // After storing, the field is given a fresh list so it stops referring
                            // to the stored one.
                            selectedItems = new List<string>();
                        }
                    }
                    // The count is checked again here, so after an earlier block has cut the entry
                    // down to one value this block is skipped.
                    if (ShowAllJournals.filterNameSort)
                    {
                        if (ShowAllJournals.filterDictionary[filterType].Count > 1)
                        {
                            ShowAllJournals.filterDictionary.Remove(context.Resources.GetString(Resource.String.sortByTitle));
                            selectedItems = new List<string>();
                            selectedItems.Add(filterNumber);

                            ShowAllJournals.filterDictionary.Add(filterType, selectedItems);
                            selectedItems = new List<string>();
                        }
                    }
                    if (ShowAllJournals.filterNamePackage)
                    {
                        if (ShowAllJournals.filterDictionary[filterType].Count > 1)
                        {
                            ShowAllJournals.filterDictionary.Remove(context.Resources.GetString(Resource.String.packageRangeTitle));
                            selectedItems = new List<string>();
                            selectedItems.Add(filterNumber);

                            ShowAllJournals.filterDictionary.Add(filterType, selectedItems);
                            selectedItems = new List<string>();
                        }
                    }
                }


                // A row is ticked only when its mapped value is present in the stored list.
                if (ShowAllJournals.filterDictionary[filterType].Contains(filterTitle))
                {
                    imgFilter.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.selected));
                }
                else
                {
                    imgFilter.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.unchecked_box));
                }

            }

            // Detaching the handler first keeps a single handler on recycled rows, so a tap
            // toggles once.
            linearLiftFilter.Click -= GetSelectedItems;

            linearLiftFilter.Click += GetSelectedItems;

            return view;
        }

        /// <summary>
        /// Flips the tapped row between chosen and not chosen. The row's current state comes from
        /// its image, whose bitmap is matched pixel for pixel against the unchecked and selected
        /// drawables with Bitmap.SameAs. The row layout must hold the image at child 0 and the
        /// title at child 1, and both drawables must be bitmap drawables for the casts to work. If
        /// the image matches neither drawable, the click has no effect.
        /// </summary>
        void GetSelectedItems(object sender, System.EventArgs e)
        {
            var linearLiftFilter = sender as LinearLayout;

            var imgFilter = (linearLiftFilter.GetChildAt(0) as ImageView);
            var txtFilterTitle = (linearLiftFilter.GetChildAt(1) as TextView);

            var imgFilterSource = ((BitmapDrawable)imgFilter.Drawable).Bitmap;
            var imgSelectedSource = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.selected)).Bitmap;
            var imgUnselectedSource = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.unchecked_box)).Bitmap;


            bool result = imgFilterSource.SameAs(imgUnselectedSource);

            if (result == true)
            {

                // If the category has no entry yet, whatever list the field holds is filled and
                // stored as the new entry.
                if (ShowAllJournals.filterDictionary.ContainsKey(filterType))
                {
                    selectedItems = ShowAllJournals.filterDictionary[filterType];
                }


                imgFilter.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.selected));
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

                // The list is stored back under its key through Remove and Add. If the list came
                // from the map, it is the same object that is stored again.
                ShowAllJournals.filterDictionary.Remove(filterType);
                ShowAllJournals.filterDictionary.Add(filterType, selectedItems);


                // Only single-choice mode asks for a redraw, so that GetView can trim the list to
                // the new value and untick the row that was chosen before.
                if (ShowAllJournals.filterNamePrice == true)
                {
                    NotifyDataSetChanged();
                }
                if (ShowAllJournals.filterNameSort == true)
                {

                    NotifyDataSetChanged();
                }
                if (ShowAllJournals.filterNamePackage == true)
                {

                    NotifyDataSetChanged();
                }
                return;
            }
            else if (imgFilterSource.SameAs(imgSelectedSource))
            {

                // Reading the entry through the indexer throws KeyNotFoundException when
                // filterType is not in the map.
                selectedItems = ShowAllJournals.filterDictionary[filterType];

                imgFilter.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.unchecked_box));

                if (txtFilterTitle.Text.Equals(context.Resources.GetString(Resource.String.engLanguage)))
                {
                    // List.Remove drops the first equal value only and leaves the list unchanged
                    // when the value is not present.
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

                // The edited list goes back under the same key. Removing the last value leaves an
                // empty list, so the key remains in the map.
                ShowAllJournals.filterDictionary.Remove(filterType);
                ShowAllJournals.filterDictionary.Add(filterType, selectedItems);
            }
        }
    }
}
