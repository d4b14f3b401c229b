/*
 * Backs a checklist of filter options opened from ShowAllBooks, one row per string, and keeps the
 * user's choices in the shared static ShowAllBooks.filterDictionary under this adapter's
 * filterType key. GetView draws each row, turns its label into the value that gets stored, and
 * ticks the row when that value is in the dictionary list. For price or sort filters, GetView also
 * trims the list to its last entry so those filters act as single select. A tap on a row goes to
 * GetSelectedItems, which reads the row's tick image to learn its state, flips it, and adds or
 * removes the mapped value before storing the list back. Both methods must map labels the same
 * way, or ticks drawn later will not match what was stored.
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
using CALLENEX.Droid.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALLENEX.Droid.Adapters
{
    class FilterForPerticularPromotion:BaseAdapter<string>
    {
        #region class propertiess
        /// <summary>
        /// view and txtTitle hold whichever row GetView handled last and are overwritten on every
        /// call, so they are not tied to any one position.
        /// </summary>
        View view;
        TextView txtTitle;
        ShowAllBooks context;
        IEnumerable<String> DataSource;
        bool itemChecked;
        string filterType;
        /// <summary>
        /// Values picked through this adapter. After a tap on an unticked row this list becomes the
        /// dictionary entry for filterType. GetView swaps it for a new empty list after a
        /// single-select trim, so the next tick starts from nothing.
        /// </summary>
        public List<string> selectedItems = new List<string>();
        #endregion
        #region Class Constructor

        /// <summary>
        /// filterType is the dictionary key that this list reads and writes; items are the labels
        /// shown, in order.
        /// </summary>
        public FilterForPerticularPromotion(ShowAllBooks context, IEnumerable<String> items, string filterType) : base()
        {
            this.context = context;
            DataSource = items;
            this.filterType = filterType;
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
        #region Necessery methods
        /// <summary>
        /// A recycled convertView keeps its previous tick image until the dictionary check below
        /// resets it, and that reset only happens when filterType already has an entry.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            //initialize the custom layout for the filer spinner
            view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.FilterItem, parent, false);
            //get it's data from Source for particular position
            var item = DataSource.ElementAtOrDefault(position);

            // A position with no label returns the bare row, with no text, font or click handler
            // set.
            if (item == null)
                return view;
            //get the text view textTitle and assing the source data to this
            LinearLayout llayout = view.FindViewById(Resource.Id.itemGroup) as LinearLayout;
            txtTitle = view.FindViewById(Resource.Id.itemName) as TextView;
            if (txtTitle != null)
                txtTitle.Text = item;
            //add Font To Text
            AddFontToText(view);

            ImageView imgView = view.FindViewById(Resource.Id.itemImage) as ImageView;

            if (ShowAllBooks.filterDictionary.ContainsKey(filterType))
            {
                // selectedText turns the shown label into the stored value. The localized English
                // and Burmese names become "en" and "my". A price label loses "KS" and spaces, so
                // "100KS - 500KS" becomes "100-500" and "1000KS & Above" becomes "1000&Above". Any
                // other label is stored as shown.
                string selectedText = "";
                if (txtTitle.Text.Equals(context.Resources.GetString(Resource.String.English)))
                {
                    selectedText = "en";
                }
                else if (txtTitle.Text.Equals(context.Resources.GetString(Resource.String.Burmese)))
                {
                    selectedText = "my";
                }
                else if (txtTitle.Text.Equals("1KS - 50KS"))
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
                    selectedText = txtTitle.Text.Replace("KS", "").Replace(" ", "");
                }
                else
                {
                    selectedText = txtTitle.Text;
                }
                // The last entry of the filter's list is the most recent pick; it is what survives
                // the single-select trim below.
                int count = ShowAllBooks.filterDictionary[filterType].Count;
                if (count > 0)
                {
                    string previousKeyValue = ShowAllBooks.filterDictionary[filterType]?[count - 1];
                    //just add the single select behavior for sort and filter By Price Range
                    if (ShowAllBooks.filterNamePrice && ShowAllBooks.filterDictionary[filterType].Count > 1)
                    {
                        // For a price filter holding more than one value, the entry keyed by the
                        // localized filterBy string is replaced by a list holding only the last
                        // value. Dictionary.Add throws if filterType is still a key after that
                        // Remove, so this expects filterType to be that same string.
                        ShowAllBooks.filterDictionary.Remove(context.Resources.GetString(Resource.String.filterBy));
                        selectedItems = new List<string>();
                        selectedItems.Add(previousKeyValue);
                        ShowAllBooks.filterDictionary.Add(filterType, selectedItems);
                        // Resetting selectedItems detaches it from the list just stored, so a
                        // later tick here builds a new list rather than growing this one.
                        selectedItems = new List<string>();
                    }
                    if (ShowAllBooks.filterNameSort && ShowAllBooks.filterDictionary[filterType].Count > 1)
                    {
                        // Same trim for the sort filter, using the localized sort string as the
                        // removed key.
                        ShowAllBooks.filterDictionary.Remove(context.Resources.GetString(Resource.String.sort));
                        selectedItems = new List<string>();
                        selectedItems.Add(previousKeyValue);
                        ShowAllBooks.filterDictionary.Add(filterType, selectedItems);
                        selectedItems = new List<string>();
                    }
                }
                // Contains compares against the mapped value, not the label, so "1KS - 50KS" is
                // ticked only when "1-50" is stored.
                if (ShowAllBooks.filterDictionary[filterType].Contains(selectedText))
                {
                    imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.checkedLink));
                }
                else
                {
                    imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.UnCheckedLink));
                }
            }
            // Removing the handler before adding it stops a recycled row from gaining one more
            // handler each time it is rebound.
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
            // The tapped row's first child is read as the tick image and its second as the label;
            // a different child order makes these casts give null.
            LinearLayout itemGroup = sender as LinearLayout;

            ImageView imgView = (itemGroup.GetChildAt(0)) as ImageView;
            TextView itemName = (itemGroup.GetChildAt(1)) as TextView;
            // The row's state is read from its image: SameAs compares its bitmap with those of the
            // checked and unchecked drawables. An image matching neither leaves the tap with no
            // effect, and each drawable must be a BitmapDrawable for the casts to succeed.
            var imgSrc = ((BitmapDrawable)imgView.Drawable).Bitmap;
            var imgCheckSrc = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.checkedLink)).Bitmap;
            var imgUnCheckSrc = ((BitmapDrawable)context.Resources.GetDrawable(Resource.Drawable.UnCheckedLink)).Bitmap;
            
            // Unticked row: tick it and add its value, mapped as in GetView, to selectedItems
            // rather than to the stored list.
            if (imgSrc.SameAs(imgUnCheckSrc))
            {
                imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.checkedLink));
                if (itemName.Text.Equals(context.Resources.GetString(Resource.String.English)))
                {
                    selectedItems.Add("en");
                }
                else if (itemName.Text.Equals(context.Resources.GetString(Resource.String.Burmese)))
                {
                    selectedItems.Add("my");
                }
                else if (itemName.Text.Equals("1KS - 50KS"))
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
                    selectedItems.Add(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else
                {
                    selectedItems.Add(itemName.Text);
                }

                // Remove then Add stores selectedItems as the filter's list whether or not the key
                // existed before.
                ShowAllBooks.filterDictionary.Remove(filterType);
                ShowAllBooks.filterDictionary.Add(filterType, selectedItems);

                // For price and sort, redrawing runs GetView again, which trims the list to the
                // value just added, so only this row stays ticked.
                if (ShowAllBooks.filterNamePrice)
                {
                    NotifyDataSetChanged();
                }
                if (ShowAllBooks.filterNameSort)
                {
                    NotifyDataSetChanged();
                    return;
                }
            }
            else if(imgSrc.SameAs(imgCheckSrc))
            {
                // Ticked row: work on the stored list itself, untick the row and remove its mapped
                // value. The key must exist here, or the lookup throws.
                selectedItems = ShowAllBooks.filterDictionary[filterType];
                imgView.SetImageDrawable(context.Resources.GetDrawable(Resource.Drawable.UnCheckedLink));

                if (itemName.Text.Equals(context.Resources.GetString(Resource.String.English)))
                {
                    selectedItems.Remove("en");
                }
                else if (itemName.Text.Equals(context.Resources.GetString(Resource.String.Burmese)))
                {
                    selectedItems.Remove("my");
                }
                else if (itemName.Text.Equals("1KS - 50KS"))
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
                    selectedItems.Remove(itemName.Text.Replace("KS", "").Replace(" ", ""));
                }
                else
                {
                    selectedItems.Remove(itemName.Text);
                }
                // Storing the list again keeps the key present even when the list is now empty.
                ShowAllBooks.filterDictionary.Remove(filterType);
                ShowAllBooks.filterDictionary.Add(filterType, selectedItems);
            }
        }
        #endregion
    }
}
