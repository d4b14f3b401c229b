/*
 * Shows string suggestions in a dropdown, one row per item, and styles each row's text with a font
 * chosen by the global FontHelper.selectedLanguage. Recycled rows are reused; new rows are
 * inflated through the adapter's Context, which is treated as an Activity.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Widget;
using Android.Views;
using CALLENEX.Droid.Helpers;
using HtmlAgilityPack;

namespace CALLENEX.Droid.Adapters
{
    public class SuggestionListAdapter : ArrayAdapter<string>
    {
        private Context context;
        private List<string> suggestions;

        /// <summary>
        /// The same list goes to the base ArrayAdapter and into suggestions, and context is kept
        /// for the font helpers.
        /// </summary>
        public SuggestionListAdapter(Context context, int textViewResourceId, List<string> objects) : base(context, textViewResourceId, objects)
        {
            this.context = context;
            this.suggestions = objects;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A row is inflated only when Android supplies no recycled one; otherwise the recycled
            // row's text and font are overwritten below.
            var view = convertView ?? (Context as Android.App.Activity)?.LayoutInflater.Inflate(Resource.Layout.SearchDropDownItem, parent, false);
            var suggestion = this.GetItem(position);

            // A null item returns the row as it is, so a recycled row keeps whatever text it
            // showed before.
            if (suggestion == null)
            {
                return view;
            }
            view.FindViewById<TextView>(Resource.Id.suggestionTextView).Text = suggestion;
            // Only the exact strings "English" and "Burmese" change the font; any other language
            // leaves the row's current typeface untouched.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> views = new List<TextView>
                {
                    view.FindViewById<TextView>(Resource.Id.suggestionTextView)
                };
                FontHelper.ChangeFontToRegular(context as Android.App.Activity, views);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> views = new List<TextView>
                {
                    view.FindViewById<TextView>(Resource.Id.suggestionTextView)
                };
                FontHelper.ChangeFontToZawgyiRegular(context as Android.App.Activity, views);
            }

            return view;
        }
    }
}
