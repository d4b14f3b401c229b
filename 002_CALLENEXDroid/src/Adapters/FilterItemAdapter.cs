/*
 * Backs a checklist of filter options for ShowAllPromotionalBooks, one row per string, keeping
 * chosen values in the static ShowAllPromotionalBooks.filterDictionary under this adapter's
 * filterType key. GetView draws each row, maps its label to the stored value, and ticks the row
 * when that value is listed. For price, sort and package filters, GetView also trims the list to
 * its last entry so those filters act as single select. A tap goes to GetSelectedItems, which
 * reads the row's tick image to learn its state, flips it, and adds or removes the mapped value in
 * the stored list. Both methods must map labels identically for ticks to match stored values.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Fragments;
using CALLENEX.Droid.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALLENEX.Droid.Adapters
{
    class FilterItemAdapter : BaseAdapter<string>
    {
        #region class propertiess
        Activity context;
        IEnumerable<String> DataSource;
        bool itemChecked;
        ShowAllPromotionalBooks fragment;
        string filterType;
        /// <summary>
        /// Working list of chosen values. After a tap on an unticked row whose filter already has
        /// an entry, it is that dictionary list itself. GetView replaces it with a new empty list
        /// after a single-select trim.
        /// </summary>
        public List<string> selectedItems = new List<string>();
        #endregion
        #region Class Constructor

        /// <summary>
        /// filterType is the dictionary key this list reads and writes; items are the labels shown,
        /// in order.
        /// </summary>
        public FilterItemAdapter(Activity context, IEnumerable<String> items, string filterType, ShowAllPromotionalBooks fragment) : base()
        {
            this.context = context;
            DataSource = items;
            this.filterType = filterType;
            this.fragment = fragment;
        }
        #endregion
        #region Class Event methods
        /// <summary>
        /// Both the indexer and Count go through LINQ over the enumerable, so a source that is not
        /// a collection is walked again on each call; a position past the end gives null.
        /// </summary>
        public override string this[int position] => DataSource.ElementAtOrDefault(position);

        public override int Count => DataSource.Count();
        public override long GetItemId(int position)
        {
            return position;
        }
        #endregion
        #region supportive methods
        /// <summary>
        /// The row is held in a local, so calls share only selectedItems. A reused convertView
        /// keeps its old tick until the dictionary check resets it, which happens only when
        /// filterType has an entry.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            //initialize the custom layout for the filer spinner
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.FilterItem, parent, false);
            //get it's data from Source for particular position
            var item = DataSource.ElementAtOrDefault(position);

            // A position with no label returns the bare row, with no text, font or click handler
            // set.
            if (item == null)
                return view;
            //get the text view textTitle and assing the source data to this
            TextView txtTitle = view.FindViewById(Resource.Id.itemName) as TextView;
            if (txtTitle != null)
                txtTitle.Text = item;
            //add Font To Text
            AddFontToText(view);

            LinearLayout llayout = view.FindViewById(Resource.Id.itemGroup) as LinearLayout;

            ImageView imgView = view.FindViewById(Resource.Id.itemImage) as ImageView;

            if (ShowAllPromotionalBooks.filterDictionary.ContainsKey(filterType))
            {
                // selectedText turns the shown label into the stored value. English and Burmese
                // become "en" and "my". Price labels lose "KS" and spaces, so "< 50KS" becomes
                // "<50" and "50KS - 100KS" becomes "50-100". "1000KS & Above" is stored as
                // "1000>". Any other label is kept as shown.
                string selectedText = "";
                if (txtTitle.Text.Equals(context.Resources.GetString(Resource.String.English)))
                {
                    selectedText = "en";
                }
                else if (txtTitle.Text.Equals(context.Resources.GetString(Resource.String.Burmese)))
                {
                    selectedText = "my";
                }
                else if (txtTitle.Text.Equals("< 50KS"))
                {
                    selectedText = txtTitle.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (txtTitle.Text.Equals("50KS - 100KS"))
                {
                    selectedText = txtTitle.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (txtTitle.Text.Equals("100KS - 500KS"))
                {
                    selectedText = txtTitle.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (txtTitle.Text.Equals("500KS - 1000KS"))
                {
                    selectedText = txtTitle.Text.Replace("KS", "").Replace(" ", "");
                }
                else if (txtTitle.Text.Equals("1000KS & Above"))
                {
                    selectedText = "1000>";
                }
                else
                {
                    selectedText = txtTitle.Text;
                }
                // The last entry of the filter's list is the most recent pick and is the one kept
                // by the single-select trims below.
                int count = ShowAllPromotionalBooks.filterDictionary[filterType].Count;
                if(count > 0)
                {
                    string previousKeyValue = ShowAllPromotionalBooks.filterDictionary[filterType]?[count-1];
                    //just add the single select behavior for sort and filter By Price Range
                    if(ShowAllPromotionalBooks.filterNamePrice && ShowAllPromotionalBooks.filterDictionary[filterType].Count > 1)
                    {
                        // For a price filter holding more than one value, the entry keyed by the
                        // localized filterBy string is replaced by a list of only the last value.
                        // Dictionary.Add throws if filterType is still a key after that Remove, so
                        // this expects filterType to equal that string.
                        ShowAllPromotionalBooks.filterDictionary.Remove(context.Resources.GetString(Resource.String.filterBy));
                        selectedItems = new List<string>();
                        selectedItems.Add(previousKeyValue);
                        ShowAllPromotionalBooks.filterDictionary.Add(filterType, selectedItems);
                        // Resetting selectedItems detaches it from the list just stored, so a
                        // later tick through the unticked path reads the stored list again instead
                        // of this one.
                        selectedItems = new List<string>();
                    }
                    if (ShowAllPromotionalBooks.filterNameSort && ShowAllPromotionalBooks.filterDictionary[filterType].Count > 1)
                    {
                        // Same trim for the sort filter, removing the key given by the localized
                        // sort string.
                        ShowAllPromotionalBooks.filterDictionary.Remove(context.Resources.GetString(Resource.String.sort));
                        selectedItems = new List<string>();
                        selectedItems.Add(previousKeyValue);
                        ShowAllPromotionalBooks.filterDictionary.Add(filterType, selectedItems);
                        selectedItems = new List<string>();
                    }
                    if (ShowAllPromotionalBooks.filterNamePackage && ShowAllPromotionalBooks.filterDictionary[filterType].Count > 1)
                    {
                        // Same trim for the package filter, removing the key given by the
                        // localized packgae resource string.
                        ShowAllPromotionalBooks.filterDictionary.Remove(context.Resources.GetString(Resource.String.packgae));
                        selectedItems = new List<string>();
                        selectedItems.Add(previousKeyValue);
                        ShowAllPromotionalBooks.filterDictionary.Add(filterType, selectedItems);
                        selectedItems = new List<string>();
                    }
                }
                // The check compares the mapped value, so "1000KS & Above" shows ticked only when
                // "1000>" is stored.
                if (ShowAllPromotionalBooks.filterDictionary[filterType].Contains(selectedText))
                {
                    imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.checkedLink));
                }
                else
                {
                    imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.UnCheckedLink));
                }
            }
            // Removing the handler before adding it stops a recycled row from gaining an extra
            // handler every time it is rebound.
            llayout.Click -= GetSelectedItems;
            llayout.Click += GetSelectedItems;
            return view;
        }

        /// <summary>
        /// Adds the font to text using view
        /// </summary>
        /// <param name="view">The view</param>
        private void AddFontToText(View view)
        {
            // English labels get the regular face and Burmese ones the Zawgyi regular face; any
            // other selectedLanguage leaves the font as it is.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var views = new List<TextView>();
                views.Add(view.FindViewById<TextView>(Resource.Id.itemName));
                var englishViews = views;
                FontHelper.ChangeFontToRegular(context, englishViews);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var views = new List<TextView>();
                views.Add(view.FindViewById<TextView>(Resource.Id.itemName));
                var burmeseViews = views;
                FontHelper.ChangeFontToZawgyiRegular(context, burmeseViews);
            }
        }
        /// <summary>
        /// Gets the selected items using sender and e
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The e</param>
        private void GetSelectedItems(object sender, EventArgs e)
        {
            LinearLayout itemGroup = sender as LinearLayout;

            // The tapped row's first child is read as the tick image and its second as the label;
            // another child order makes these casts give null.
            ImageView imgView = (itemGroup.GetChildAt(0)) as ImageView;
            TextView itemName = (itemGroup.GetChildAt(1)) as TextView;

            // The row's state is read from its image: SameAs compares its bitmap with those of the
            // checked and unchecked drawables, and an image matching neither makes the tap do
            // nothing.
            var imgSrc = ((BitmapDrawable)imgView.Drawable).Bitmap;
            var imgCheckSrc = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.checkedLink)).Bitmap;
            var imgUnCheckSrc = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.UnCheckedLink)).Bitmap;
            
            // Guards the public list against null before any value is added to it.
            if(selectedItems == null)
            {
                selectedItems = new List<string>();
            }
            if (imgSrc.SameAs(imgUnCheckSrc))
            {
                // Unticked row: when the filter already has a list, the new pick is appended to
                // that same list object, so earlier picks stay. Otherwise it goes into
                // selectedItems as it stands.
                if (ShowAllPromotionalBooks.filterDictionary.ContainsKey(filterType))
                {
                    selectedItems = ShowAllPromotionalBooks.filterDictionary[filterType];
                }
                imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.checkedLink));
                if (itemName.Text.Equals(context.Resources.GetString(Resource.String.English)))
                {
                    selectedItems.Add("en");
                }
                else if (itemName.Text.Equals(context.Resources.GetString(Resource.String.Burmese)))
                {
                    selectedItems.Add("my");
                }
                else if (itemName.Text.Equals("< 50KS"))
                {
                    selectedItems.Add(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (itemName.Text.Equals("50KS - 100KS"))
                {
                    selectedItems.Add(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (itemName.Text.Equals("100KS - 500KS"))
                {
                    selectedItems.Add(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (itemName.Text.Equals("500KS - 1000KS"))
                {
                    selectedItems.Add(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (itemName.Text.Equals("1000KS & Above"))
                {
                    // Stored as "1000>" so it matches the value GetView looks for.
                    selectedItems.Add("1000>");
                }
                else
                {
                    selectedItems.Add(itemName.Text);
                }
        
                // Remove then Add stores the list under filterType whether or not the key existed;
                // when selectedItems is already the stored list, the same object is put back.
                ShowAllPromotionalBooks.filterDictionary.Remove(filterType);
                ShowAllPromotionalBooks.filterDictionary.Add(filterType, selectedItems);

                // For price, sort or package, redrawing runs GetView again, which trims the list
                // to the value just added, so only the tapped row stays ticked.
                if (ShowAllPromotionalBooks.filterNamePrice)
                {
                    NotifyDataSetChanged();
                }
                if (ShowAllPromotionalBooks.filterNameSort)
                {
                    NotifyDataSetChanged();
                }
                if (ShowAllPromotionalBooks.filterNamePackage)
                {
                    NotifyDataSetChanged();
                    return;
                }
            }
            else if(imgSrc.SameAs(imgCheckSrc))
            {
                // Ticked row: edit the stored list itself, untick the row and remove its mapped
                // value. The key must exist here, or the lookup throws.
                selectedItems = ShowAllPromotionalBooks.filterDictionary[filterType];
                imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.UnCheckedLink));

                if (itemName.Text.Equals(context.Resources.GetString(Resource.String.English)))
                {
                    selectedItems.Remove("en");
                }
                else if (itemName.Text.Equals(context.Resources.GetString(Resource.String.Burmese)))
                {
                    selectedItems.Remove("my");
                }
                else if (itemName.Text.Equals("< 50KS"))
                {
                    selectedItems.Remove(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (itemName.Text.Equals("50KS - 100KS"))
                {
                    selectedItems.Remove(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (itemName.Text.Equals("100KS - 500KS"))
                {
                    selectedItems.Remove(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (itemName.Text.Equals("500KS - 1000KS"))
                {
                    selectedItems.Remove(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else if (itemName.Text.Equals("1000KS & Above"))
                {
                    selectedItems.Remove("1000>");
                }
                else
                {
                    selectedItems.Remove(itemName.Text);
                }
                // Storing the list again keeps the key present even when the list is now empty.
                ShowAllPromotionalBooks.filterDictionary.Remove(filterType);
                ShowAllPromotionalBooks.filterDictionary.Add(filterType, selectedItems);
            }
        }
        #endregion
    }
}
