/*
 * Feeds a menu list from PageType and label pairs. GetView turns each label into a localized
 * heading from string resources and sets the font by FontHelper.selectedLanguage. For the Login
 * entry it shows the log-out or login text depending on App.DataManager.IsLoggedIn. The item ID is
 * the PageType value itself, not the position.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Views;
using Android.Widget;

using static CALLENEX.DataLib.Menu;
using CALLENEX.Droid.Helpers;

namespace CALLENEX.Droid.Adapters
{
    class MenuItemAdapter : BaseAdapter<KeyValuePair<PageType, string>>
    {
        protected IEnumerable<KeyValuePair<PageType, string>> DataSource;
        protected Activity context;

        public MenuItemAdapter(Activity context, IEnumerable<KeyValuePair<PageType, string>> items)
        {
            this.context = context;
            this.DataSource = items;
        }

        public override int Count
        {
            // Count() walks DataSource each time it is read.
            get { return DataSource.Count(); }
        }

        public override KeyValuePair<PageType, string> this[int position]
        {
            // Past the end, this returns a default pair whose Value is null.
            get { return DataSource.ElementAtOrDefault(position); }
        }

        public override long GetItemId(int position)
        {
            // Casting the enum key keeps a page's ID the same even if the order of entries
            // changes. ElementAt throws for a position past the end.
            int id = (int)DataSource.ElementAt(position).Key;
            return id;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Inflating with a null root means attributes on the XML root element are not turned
            // into parent-based layout parameters at inflation time.
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.MenuItemViewItem, null);
            var item = this[position];

            string Header = item.Value;
            string PageHeading = "";

            // Each label is compared exactly and case-sensitively; a label that matches none of
            // these leaves the heading empty.
            if (Header.Equals("Home"))
            {
                PageHeading = context.Resources.GetString(Resource.String.menu_bar_home);
            }
            if (Header.Equals("Books"))
            {
                PageHeading = context.Resources.GetString(Resource.String.menu_bar_books);
            }
            if (Header.Equals("Magazines"))
            {
                PageHeading = context.Resources.GetString(Resource.String.menu_bar_magazines);
            }
            if (Header.Equals("Journals"))
            {
                PageHeading = context.Resources.GetString(Resource.String.menu_bar_journals);
            }
            if (Header.Equals("Newspapers"))
            {
                PageHeading = context.Resources.GetString(Resource.String.menu_bar_newspapers);
            }
            if (Header.Equals("My Books"))
            {
                PageHeading = context.Resources.GetString(Resource.String.menu_bar_mybook);
            }
            if (Header.Equals("My Wishlist"))
            {
                PageHeading = context.Resources.GetString(Resource.String.menu_bar_my_wishlist);
            }
            if (Header.Equals("Settings"))
            {
                PageHeading = context.Resources.GetString(Resource.String.menu_bar_setting);
            }
            if (Header.Equals("About us"))
            {
                PageHeading = context.Resources.GetString(Resource.String.menu_bar_about_us);
            }
            // The Login entry is resolved on every bind, so a rebind after logging in or out shows
            // the other text.
            if (Header.Equals("Login"))
            {
                if (App.DataManager.IsLoggedIn)
                {
                    PageHeading = context.Resources.GetString(Resource.String.LogOut);
                }
                else
                {
                    PageHeading = context.Resources.GetString(Resource.String.Login);
                }
            }

            view.FindViewById<TextView>(Resource.Id.ItemBody).Text = PageHeading;

            // English and Burmese each get their own bold font; other languages keep the layout's
            // font.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var customFontType = new List<TextView>();
                customFontType.Add(view.FindViewById<TextView>(Resource.Id.ItemBody));
                FontHelper.ChangeFontToRegularBold(context, customFontType);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var customFontType = new List<TextView>();
                customFontType.Add(view.FindViewById<TextView>(Resource.Id.ItemBody));
                FontHelper.ChangeFontToZawgyiBold(context, customFontType);
            }
            return view;
        }
    }
}
