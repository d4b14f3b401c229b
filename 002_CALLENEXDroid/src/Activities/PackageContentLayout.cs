using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// The titles of one subscribed pack (extras PackageId and PackageTitle; none when the pack has no
    /// category), to download, read or delete. They are listed most recently read first, or by name
    /// in English or Myanmar when that sort is picked.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "PackageContentLayout", ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait)]
    public class PackageContentLayout : AppCompatActivity
    {
        /// <summary>
        /// The pack's titles as last fetched. PackageContentAdapter marks the read and downloaded
        /// times on its entries, which stay while the screen is shown again without a fetch.
        /// </summary>
        public static List<ProductBook> allProducts;
        /// <summary>
        /// Set by PackageContentAdapter after a delete, so the next resume fetches the pack again.
        /// </summary>
        public static bool backFromPDP;
        /// <summary>
        /// Shared with MyBooksFilterAdapter: the name sort picked ("en" or "my") under the
        /// Sort_by_name_lbl label.
        /// </summary>
        public static Dictionary<string, List<string>> filterDictionary = new Dictionary<string, List<string>>();
        public static bool filterNameSort = false;

        string packId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.viewAllSubscribedPackageItems);
            packId = Intent.GetStringExtra("PackageId");
            allProducts = null;
            backFromPDP = false;
            filterDictionary = new Dictionary<string, List<string>>();

            var title = FindViewById<TextView>(Resource.Id.txtPackagename);
            title.Text = FontHelper.GetLocaleString(Intent.GetStringExtra("PackageTitle"));
            if (FontHelper.selectedLanguage.Equals("Burmese"))
                FontHelper.ChangeFontToZawgyiRegular(this, new List<TextView> { title });
            else
                FontHelper.ChangeFontToRegular(this, new List<TextView> { title });
            FindViewById<TextView>(Resource.Id.emptyStateMessage).Text = Resources.GetString(Resource.String.No_Data_Label);
            FindViewById<Button>(Resource.Id.btnSortBy).Text = Resources.GetString(Resource.String.Sort_by_name_lbl);
            FindViewById<Button>(Resource.Id.btnApplyFilter).Text = Resources.GetString(Resource.String.apply);
            FindViewById<Button>(Resource.Id.btnClearFilter).Text = Resources.GetString(Resource.String.cancel);

            FindViewById<ImageView>(Resource.Id.imgBack).Click += (s, e) => OnBackPressed();
            FindViewById<Button>(Resource.Id.btnSortBy).Click += ShowSortBox;
            FindViewById<Button>(Resource.Id.btnApplyFilter).Click += (s, e) => CloseSortBox();
            FindViewById<Button>(Resource.Id.btnClearFilter).Click += (s, e) =>
            {
                filterDictionary = new Dictionary<string, List<string>>();
                CloseSortBox();
            };
        }

        protected override async void OnResume()
        {
            base.OnResume();
            if (allProducts == null || backFromPDP)
            {
                backFromPDP = false;
                allProducts = string.IsNullOrEmpty(packId) ? null : await DataManager.GetPackageContentOfUser(packId);
                allProducts = allProducts ?? new List<ProductBook>();
            }
            ShowProducts();
        }

        /// <summary>
        /// Back ends with Result.Ok, so MainActivity stays on My Books; a plain Canceled would send
        /// it to Home.
        /// </summary>
        public override void OnBackPressed()
        {
            SetResult(Result.Ok);
            base.OnBackPressed();
        }

        void ShowProducts()
        {
            string key = Resources.GetString(Resource.String.Sort_by_name_lbl);
            string sortBy = filterDictionary.ContainsKey(key) && filterDictionary[key].Count > 0 ? filterDictionary[key][0] : null;
            List<ProductBook> shown = sortBy == null ? DataManager.GetPackageSortedList(allProducts)
                : allProducts.OrderBy(x => TitleIn(x.Title, sortBy)).ToList();

            var listView = FindViewById<ListView>(Resource.Id.listOfBookPackage);
            // "Currently reading" is marked only in the most-recently-read order.
            listView.Adapter = new PackageContentAdapter(this, 0, shown, sortBy == null, packId);
            listView.Visibility = shown.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            FindViewById<TextView>(Resource.Id.emptyStateMessage).Visibility = shown.Count > 0 ? ViewStates.Gone : ViewStates.Visible;

            // A title opened from a link (see SubscribedProducts) is scrolled to, and the link is
            // then spent so that My Books does not open this pack again.
            int linked = shown.FindIndex(x => x.ID == StaticProperties.ProductId);
            if (linked >= 0)
            {
                listView.SmoothScrollToPosition(linked);
                StaticProperties.ProductId = "";
            }
        }

        /// <summary>
        /// The part of a "[:en]...[:my]...[:]" title in one language. A title without that part
        /// sorts by its whole text.
        /// </summary>
        static string TitleIn(string title, string language)
        {
            string marker = "[:" + language + "]";
            int start = title?.IndexOf(marker) ?? -1;
            if (start < 0)
                return title ?? "";
            string rest = title.Substring(start + marker.Length);
            int end = rest.IndexOf("[:");
            return end < 0 ? rest : rest.Substring(0, end);
        }

        void ShowSortBox(object sender, EventArgs e)
        {
            filterNameSort = true;
            string key = Resources.GetString(Resource.String.Sort_by_name_lbl);
            // An entry, even empty, makes the adapter draw every row's radio button.
            if (!filterDictionary.ContainsKey(key))
                filterDictionary.Add(key, new List<string>());
            FindViewById<LinearLayout>(Resource.Id.layoutSortBy).Visibility = ViewStates.Visible;
            FindViewById<ListView>(Resource.Id.listOfBookPackage).Enabled = false;
            FindViewById<ListView>(Resource.Id.filterList).Adapter = new MyBooksFilterAdapter(this,
                new List<string> { Resources.GetString(Resource.String.Sort_by_name_en_lbl), Resources.GetString(Resource.String.Sort_by_name_zg_lbl) }, key);
        }

        void CloseSortBox()
        {
            FindViewById<LinearLayout>(Resource.Id.layoutSortBy).Visibility = ViewStates.Gone;
            FindViewById<ListView>(Resource.Id.listOfBookPackage).Enabled = true;
            ShowProducts();
        }
    }
}
