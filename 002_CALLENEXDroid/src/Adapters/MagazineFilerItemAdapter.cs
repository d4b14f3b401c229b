/*
 * Lists the values of one filter category in a popup, each with a checkbox icon, and keeps the
 * chosen values in the static ShowAllMagazines.filterDictionary under the filterType key. GetView
 * and the click handler both map a displayed label to a stored filter value, so the two mappings
 * must stay identical. GetView draws the checkbox from whether that value is stored. While one of
 * the ShowAllMagazines price, sort or package flags is set, it also cuts a multi-value entry down
 * to its last value. GetSelectedItems reads the current icon bitmap to decide between adding and
 * removing, writes the list back, and requests a rebind under those flags so the trimming runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.Fragments;

namespace CALLENEX.Droid.Adapters
{
    class MagazineFilerItemAdapter : BaseAdapter<string>
    {
        Activity context;
        IEnumerable<string> DataSource;

        bool itemChecked;
        ShowAllMagazines fragment;
        private string filterType;
        /// <summary>
        /// Holds the list being edited. It is reassigned to the stored list or to fresh lists, so
        /// it is not a stable record of the selection.
        /// </summary>
        public List<string> selectedItems= new List<string>();

        public MagazineFilerItemAdapter(Activity context, IEnumerable<string> items, string filterType, ShowAllMagazines fragment)
        {
            this.context = context;
            this.DataSource = items;
            this.filterType = filterType;
            this.fragment = fragment;
        }

        public override string this[int position]
        {
            get { return DataSource.ElementAtOrDefault(position); }
        }

        public override int Count
        {
            get { return DataSource.Count(); }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        private void AddFontToText(View view)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var customFontType = new List<TextView>();
                customFontType.Add(view.FindViewById<TextView>(Resource.Id.catLabel));
                
                FontHelper.ChangeFontToRegular(context, customFontType);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var customFontType = new List<TextView>();
                customFontType.Add(view.FindViewById<TextView>(Resource.Id.catLabel));

                FontHelper.ChangeFontToZawgyiRegular(context, customFontType);
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Rows are inflated from FilterPopupItemRow unless a recycled view is given.
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.FilterPopupItemRow, parent, false);
            var item = DataSource.ElementAtOrDefault(position);
            if (item == null)
            {
                return view;
            }

            var catText = view.FindViewById(Resource.Id.catLabel) as TextView;
            if (catText != null)
            {
                catText.Text = item;
            }

            AddFontToText(view);

            var subItemLayout = view.FindViewById(Resource.Id.subItemOuterLayout) as LinearLayout;
            var catIcon = view.FindViewById(Resource.Id.catIcon) as ImageView;

            // Icons are set only when the category already has an entry; otherwise a recycled row
            // keeps whatever icon it last showed.
            if(ShowAllMagazines.filterDictionary.ContainsKey(filterType))
            {
                string filterText = "";
                // Labels map to stored values as follows: the two language labels become "en" and
                // "my", price ranges lose "KS" and spaces, and any other label is stored as shown.
                if (catText.Text.Equals(context.Resources.GetString(Resource.String.menu_bar_EN)))
                {
                    filterText = "en";
                }
                else if (catText.Text.Equals(context.Resources.GetString(Resource.String.menu_bar_MM)))
                {
                    filterText = "my";
                }
                else if(catText.Text.Equals("< 50KS"))
                {
                    // For example, "< 50KS" becomes "< 50" and then "<50".
                    filterText = catText.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (catText.Text.Equals("50KS - 100KS"))
                {
                    // "50KS - 100KS" becomes "50 - 100" and then "50-100".
                    filterText = catText.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (catText.Text.Equals("100KS - 500KS"))
                {
                    filterText = catText.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (catText.Text.Equals("500KS - 1000KS"))
                {
                    filterText = catText.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (catText.Text.Equals("1000KS & Above"))
                {
                    // Stripping would leave "1000&Above", so this range is stored as "1000>"
                    // instead.
                    filterText = "1000>";
                }
                else
                {
                    filterText = catText.Text;
                }
                // The last value in the list is taken as the newest selection, because
                // GetSelectedItems appends new values at the end.
                int priceItemCount = ShowAllMagazines.filterDictionary[filterType].Count;
                if (priceItemCount > 0)
                {
                    string lastSelectedSortingItem = ShowAllMagazines.filterDictionary[filterType]?[priceItemCount - 1];
                    // When the price flag is set and more than one value is stored, the price
                    // entry is removed and filterType is added again with only the last value. For
                    // example, ["<50", "50-100"] becomes ["50-100"].
                    if (ShowAllMagazines.filterNamePrice && ShowAllMagazines.filterDictionary[filterType].Count > 1)
                        {
                            ShowAllMagazines.filterDictionary.Remove(context.Resources.GetString(Resource.String.filter_popup_price));
                            selectedItems = new List<string>();
                            selectedItems.Add(lastSelectedSortingItem);
                            ShowAllMagazines.filterDictionary.Add(filterType, selectedItems);
                            // selectedItems is pointed at a fresh list after the store, so later
                            // edits do not touch the stored one.
                            selectedItems = new List<string>();
                        }

                    // Sort-by uses the same trimming as price.
                    if (ShowAllMagazines.filterNameSort && ShowAllMagazines.filterDictionary[filterType].Count > 1 )
                    {
                        ShowAllMagazines.filterDictionary.Remove(context.Resources.GetString(Resource.String.filter_popup_sort_by));
                        selectedItems = new List<string>();
                        selectedItems.Add(lastSelectedSortingItem);
                        ShowAllMagazines.filterDictionary.Add(filterType, selectedItems);
                        selectedItems = new List<string>();
                    }

                    // So does the package filter.
                    if (ShowAllMagazines.filterNamePackage && ShowAllMagazines.filterDictionary[filterType].Count > 1)
                    {
                        ShowAllMagazines.filterDictionary.Remove(context.Resources.GetString(Resource.String.filter_popup_package_or_not));
                        selectedItems = new List<string>();
                        selectedItems.Add(lastSelectedSortingItem);
                        ShowAllMagazines.filterDictionary.Add(filterType, selectedItems);
                        selectedItems = new List<string>();
                    }
                }
                // The check compares the mapped value, not the label, against the stored list.
                if (ShowAllMagazines.filterDictionary[filterType].Contains(filterText))
                {
                    catIcon.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.checkboxactive));
                }
                else
                {
                    catIcon.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.checkbox));
                }
            }
            // Detaching first keeps one handler per recycled row.
            subItemLayout.Click -= GetSelectedItems;
            subItemLayout.Click += GetSelectedItems;

            return view;
        }

        void GetSelectedItems(object sender, EventArgs e)
        {
            var view = sender as LinearLayout;
            // The row layout must have the icon as child 0 and the label as child 1 of
            // subItemOuterLayout.
            var icon = view.GetChildAt(0) as ImageView;
            var textView = view.GetChildAt(1) as TextView;

            // Checked state is read from pixels: the current icon bitmap is compared with the two
            // checkbox drawables using Bitmap.SameAs.
            Bitmap currImage = ((BitmapDrawable)icon.Drawable).Bitmap;
            Bitmap activeImage = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.checkboxactive)).Bitmap;
            Bitmap inactiveImage = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.checkbox)).Bitmap;

            // An unchecked row becomes checked, and its mapped value is appended to the category's
            // list.
            if ( currImage.SameAs(inactiveImage) )
            {
                if(ShowAllMagazines.filterDictionary.ContainsKey(filterType))
                {
                    // Taking the stored list itself means the Add calls below change the
                    // dictionary entry directly. With no entry, the field's current list is used.
                    selectedItems = ShowAllMagazines.filterDictionary[filterType];
                }
                icon.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.checkboxactive));

                if(textView.Text.Equals(context.Resources.GetString(Resource.String.menu_bar_EN)))
                {
                    selectedItems.Add("en");
                }
                else if(textView.Text.Equals(context.Resources.GetString(Resource.String.menu_bar_MM)))
                {
                    selectedItems.Add("my");
                }
                else if (textView.Text.Equals("< 50KS"))
                {
                    selectedItems.Add(textView.Text.Replace("KS", "").Replace(" ",""));
                }
                else if (textView.Text.Equals("50KS - 100KS"))
                {
                    selectedItems.Add(textView.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (textView.Text.Equals("100KS - 500KS"))
                {
                    selectedItems.Add(textView.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (textView.Text.Equals("500KS - 1000KS"))
                {
                    selectedItems.Add(textView.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (textView.Text.Equals("1000KS & Above"))
                {
                    selectedItems.Add("1000>");
                }
                else
                {
                    selectedItems.Add(textView.Text);
                }
                // Removing and then adding stores the list under filterType whether or not the key
                // existed, which avoids the exception Dictionary.Add throws on a duplicate key.
                ShowAllMagazines.filterDictionary.Remove(filterType);
                ShowAllMagazines.filterDictionary.Add(filterType, selectedItems);
                // Under any single-value flag the list is rebound, so GetView trims it to the
                // newest value and redraws the other checkboxes.
                if (ShowAllMagazines.filterNamePrice)
                {
                    NotifyDataSetChanged();
                }
                if (ShowAllMagazines.filterNameSort)
                {
                    NotifyDataSetChanged();
                }
                if (ShowAllMagazines.filterNamePackage)
                {
                    NotifyDataSetChanged();
                }
            }
            else if (currImage.SameAs(activeImage))
            {
                // A checked row becomes unchecked and its mapped value is removed. List.Remove
                // drops only the first match and does nothing when the value is absent.
                selectedItems = ShowAllMagazines.filterDictionary[filterType];
                icon.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.checkbox));
                if (textView.Text.Equals(context.Resources.GetString(Resource.String.menu_bar_EN)))
                {
                    selectedItems.Remove("en");
                }
                else if (textView.Text.Equals(context.Resources.GetString(Resource.String.menu_bar_MM)))
                {
                    selectedItems.Remove("my");
                }
                else if (textView.Text.Equals("< 50KS"))
                {
                    selectedItems.Remove(textView.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (textView.Text.Equals("50KS - 100KS"))
                {
                    selectedItems.Remove(textView.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (textView.Text.Equals("100KS - 500KS"))
                {
                    selectedItems.Remove(textView.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (textView.Text.Equals("500KS - 1000KS"))
                {
                    selectedItems.Remove(textView.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (textView.Text.Equals("1000KS & Above"))
                {
                    selectedItems.Remove("1000>");
                }
                else
                {
                    selectedItems.Remove(textView.Text);
                }
                // The edited list is stored back the same way as when adding.
                ShowAllMagazines.filterDictionary.Remove(filterType);
                ShowAllMagazines.filterDictionary.Add(filterType, selectedItems);
            }
        }
    }
}
