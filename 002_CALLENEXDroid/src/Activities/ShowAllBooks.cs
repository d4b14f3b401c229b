using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using Newtonsoft.Json;
using static CALLENEX.Droid.Helpers.App;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// "See all" list of one promotion or group. The books come from the AllProducts extra, from
    /// StaticProperties.DataOfPromotion when DataFromStaic is "True", or from the server when only
    /// PromotionId is given; groups come from AllGroups. The filter box sorts the books by price and
    /// keeps the free or the paid ones.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "ShowAllBooks", ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait)]
    public class ShowAllBooks : AppCompatActivity
    {
        /// <summary>
        /// Shared with FilterForPerticularPromotion: the options picked under each filter label, and
        /// which label (price or sort) is open.
        /// </summary>
        public static Dictionary<string, List<string>> filterDictionary = new Dictionary<string, List<string>>();
        public static bool filterNamePrice = false;
        public static bool filterNameSort = false;

        List<ProductBook> products = new List<ProductBook>();
        List<Group> groups;
        string promotionName;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.showAllBooks);
            filterDictionary = new Dictionary<string, List<string>>();

            // This screen has no search and only the sort and price filters.
            foreach (int id in new[] { Resource.Id.categoryBar, Resource.Id.Txt_search, Resource.Id.Img_SearchIcon, Resource.Id.Img_clearSearch, Resource.Id.Rly_layout_error,
                Resource.Id.layoutProgress, Resource.Id.layoutFilter, Resource.Id.Btn_Currency, Resource.Id.Btn_Genre, Resource.Id.Btn_Category, Resource.Id.Btn_Language })
            {
                FindViewById(id).Visibility = ViewStates.Gone;
            }
            FindViewById<TextView>(Resource.Id.Button_Sort).Text = Resources.GetString(Resource.String.filter);
            FindViewById<Button>(Resource.Id.Btn_Latest).Text = Resources.GetString(Resource.String.sort);
            FindViewById<Button>(Resource.Id.Btn_Price).Text = Resources.GetString(Resource.String.filterBy);
            FindViewById<Button>(Resource.Id.BtnApply).Text = Resources.GetString(Resource.String.apply);
            FindViewById<Button>(Resource.Id.BtnCancelFilter).Text = Resources.GetString(Resource.String.cancel);
            FindViewById<LinearLayout>(Resource.Id.filterLayout).Click += ShowSortOptions;
            FindViewById<Button>(Resource.Id.Btn_Latest).Click += ShowSortOptions;
            FindViewById<Button>(Resource.Id.Btn_Price).Click += ShowPriceOptions;
            FindViewById<Button>(Resource.Id.BtnApply).Click += ApplyFilter;
            FindViewById<Button>(Resource.Id.BtnCancelFilter).Click += CloseFilter;
            FindViewById<ImageView>(Resource.Id.Img_Cancel).Click += CloseFilter;

            promotionName = Intent.GetStringExtra("PromotionName");
            var title = FindViewById<TextView>(Resource.Id.activityTitle);
            title.Text = FontHelper.GetFontForPromotions(promotionName);
            if (FontHelper.selectedLanguage.Equals("Burmese"))
                FontHelper.ChangeFontToZawgyiRegular(this, new List<TextView> { title });
            else
                FontHelper.ChangeFontToRegular(this, new List<TextView> { title });

            string allProducts = Intent.GetStringExtra("AllProducts");
            string allGroups = Intent.GetStringExtra("AllGroups");
            if (allGroups != null)
            {
                groups = JsonConvert.DeserializeObject<List<Group>>(allGroups);
            }
            // Lists over 50 products are handed over in a static field instead of the intent.
            if (Intent.GetStringExtra("DataFromStaic") == "True")
            {
                products = StaticProperties.DataOfPromotion;
            }
            else if (allProducts != null)
            {
                products = JsonConvert.DeserializeObject<List<ProductBook>>(allProducts);
            }
            else if (allGroups == null)
            {
                // Only the promotion id was given (a "promo=<id>" link), so its books are fetched.
                var progressDialog = new ProgressDialog(this, Resource.Style.MyAlertDialogStyle);
                progressDialog.SetMessage("Loading...");
                progressDialog.SetCancelable(false);
                progressDialog.Show();
                products = await DataManager.GetPromotionSpecificProducts(Intent.GetStringExtra("PromotionId"));
                progressDialog.Dismiss();
            }
            products = products ?? new List<ProductBook>();

            if (groups != null && groups.Count > 0)
            {
                // Groups are opened one by one (ShowGroupAdaper starts this screen again), so the
                // book filters do not apply to them.
                FindViewById<LinearLayout>(Resource.Id.filterLayout).Visibility = ViewStates.Gone;
                FindViewById<ListView>(Resource.Id.list_view_list_books).Adapter = new ShowGroupAdaper(this, 0, groups, "books", "promotion", promotionName, Intent.GetBooleanExtra("IsBookPackGroup", false));
                ShowCount(groups.Count);
            }
            else
            {
                ShowBooks(products);
            }
        }

        /// <summary>
        /// A purchase made on a product page opened from here ends this screen too, so the screen
        /// that opened it can go on to My Books.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Rebinding the rows enables again the button that the tap on a row disabled.
            (FindViewById<ListView>(Resource.Id.list_view_list_books).Adapter as BaseAdapter)?.NotifyDataSetChanged();
            if (resultCode == Result.FirstUser)
            {
                SetResult(Result.FirstUser);
                Finish();
            }
        }

        void ShowBooks(List<ProductBook> books)
        {
            // listType "promotion" leaves the catalogue screens' remembered positions alone.
            FindViewById<ListView>(Resource.Id.list_view_list_books).Adapter = new ShowBookAdaper(promotionName, this, 0, books, "books", "promotion");
            ShowCount(books.Count);
        }

        void ShowCount(int count)
        {
            FindViewById<TextView>(Resource.Id.Txt_ResultCount).Text = count + " " + Resources.GetString(Resource.String.results);
            FindViewById<ListView>(Resource.Id.list_view_list_books).Visibility = count > 0 ? ViewStates.Visible : ViewStates.Gone;
            FindViewById<LinearLayout>(Resource.Id.layoutNoResult).Visibility = count > 0 ? ViewStates.Gone : ViewStates.Visible;
        }

        void ShowSortOptions(object sender, EventArgs e)
        {
            filterNamePrice = false;
            filterNameSort = true;
            ShowOptions(FindViewById<Button>(Resource.Id.Btn_Latest), FindViewById<Button>(Resource.Id.Btn_Price), Resource.String.sort,
                new List<string> { Resources.GetString(Resource.String.low_to_high), Resources.GetString(Resource.String.high_to_low) });
        }

        void ShowPriceOptions(object sender, EventArgs e)
        {
            filterNamePrice = true;
            filterNameSort = false;
            ShowOptions(FindViewById<Button>(Resource.Id.Btn_Price), FindViewById<Button>(Resource.Id.Btn_Latest), Resource.String.filterBy,
                new List<string> { Resources.GetString(Resource.String.Free), Resources.GetString(Resource.String.buy) });
        }

        /// <summary>
        /// Opens the filter box on one tab. The filter type is the tab's label (sort or filterBy),
        /// the key FilterForPerticularPromotion also uses to keep a single choice.
        /// </summary>
        void ShowOptions(Button selected, Button other, int filterType, List<string> options)
        {
            FindViewById<LinearLayout>(Resource.Id.layoutFilter).Visibility = ViewStates.Visible;
            FindViewById<ListView>(Resource.Id.list_view_list_books).Enabled = false;
            selected.SetTextColor(Resources.GetColor(Resource.Color.normal_text_color_1));
            selected.SetBackgroundColor(Resources.GetColor(Resource.Color.button_selected_color));
            other.SetTextColor(Resources.GetColor(Resource.Color.normal_text_color));
            other.SetBackgroundColor(Resources.GetColor(Resource.Color.button_unselected_color));
            // An entry, even empty, makes the adapter draw every row's check box.
            if (!filterDictionary.ContainsKey(Resources.GetString(filterType)))
                filterDictionary.Add(Resources.GetString(filterType), new List<string>());
            FindViewById<ListView>(Resource.Id.Listview_Sub_FilterList).Adapter = new FilterForPerticularPromotion(this, options, Resources.GetString(filterType));
        }

        string Picked(int filterType)
        {
            string key = Resources.GetString(filterType);
            return filterDictionary.ContainsKey(key) && filterDictionary[key].Count > 0 ? filterDictionary[key][0] : null;
        }

        static decimal PriceOf(ProductBook book)
        {
            return decimal.TryParse(book.ActuaLSalePrice, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal price) ? price : 0;
        }

        void ApplyFilter(object sender, EventArgs e)
        {
            string price = Picked(Resource.String.filterBy);
            string sort = Picked(Resource.String.sort);
            IEnumerable<ProductBook> books = products;
            if (price == Resources.GetString(Resource.String.Free))
                books = books.Where(x => PriceOf(x) == 0);
            else if (price == Resources.GetString(Resource.String.buy))
                books = books.Where(x => PriceOf(x) > 0);
            if (sort == Resources.GetString(Resource.String.low_to_high))
                books = books.OrderBy(PriceOf);
            else if (sort == Resources.GetString(Resource.String.high_to_low))
                books = books.OrderByDescending(PriceOf);

            HideFilterBox();
            ShowBooks(books.ToList());
        }

        void CloseFilter(object sender, EventArgs e)
        {
            filterDictionary = new Dictionary<string, List<string>>();
            HideFilterBox();
            ShowBooks(products);
        }

        void HideFilterBox()
        {
            FindViewById<LinearLayout>(Resource.Id.layoutFilter).Visibility = ViewStates.Gone;
            FindViewById<ListView>(Resource.Id.list_view_list_books).Enabled = true;
        }
    }
}
