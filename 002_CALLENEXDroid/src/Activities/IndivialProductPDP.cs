/*
 * Shows one book's product page. It builds the book from the ProductBook JSON in the intent, fills
 * in the texts, image and buy/rent price choices, and wires up the action buttons. On every
 * resume, ShowAccess asks DataManager whether the user owns and has downloaded the book, which
 * decides whether Read, Download or Buy is shown. Buying either adds a free book directly or goes
 * through PaymentOTP. Download and Read both fetch the My Books entry first. LoadRankAndSliders is
 * static so that other item pages can fill the same rank and slider views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.SupportingClasses;
using static CALLENEX.Droid.Helpers.App;
using Newtonsoft.Json;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// Product page of a single book, started for a result with "OBJECT" (ProductBook JSON). The up arrow ends it with
    /// Result.Ok, Back with Result.Canceled, a paid purchase with Result.FirstUser (the caller opens My Books).
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "IndivialProductPDP", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.FontScale, ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class IndivialProductPDP : AppCompatActivity
    {
        /// <summary>
        /// Set once in OnCreate and read by every handler and price property.
        /// </summary>
        private ProductBook product;
        /// <summary>
        /// Bound to this activity; it shows the alert dialogs and runs the paid purchase.
        /// </summary>
        private PaymentOTP payment;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.bookPDP);

            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.SetNavigationIcon(Resource.Mipmap.icon_arrow_left);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            Title = "";

            product = JsonConvert.DeserializeObject<ProductBook>(Intent.GetStringExtra("OBJECT"));
            payment = new PaymentOTP(this);

            // The order matters: index 0 is the title, 1 the author and 2 the description, and the
            // assignments below rely on it.
            var texts = new List<TextView> { FindViewById<TextView>(Resource.Id.activityTitle), FindViewById<TextView>(Resource.Id.txtAuhtername), FindViewById<TextView>(Resource.Id.txtDescription) };
            // For any language other than English or Burmese, the layout's own fonts are kept.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                FontHelper.ChangeFontToRegular(this, texts);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                FontHelper.ChangeFontToZawgyiRegular(this, texts);
            }
            texts[0].Text = FontHelper.GetLocaleString(product.Title);
            texts[1].Text = FontHelper.GetLocaleString(product.Author);
            texts[2].Text = FontHelper.GetLocaleString(product.Excerpt);
            ImageHelper.SetImage(FindViewById<ImageView>(Resource.Id.pdp_thumbnail), product.Thumbnail, product.ID, this, "");

            // Buy is chosen unless the book is only for rent.
            FindViewById<RadioButton>(Resource.Id.radioBuy).Text = Resources.GetString(Resource.String.buy) + " " + product.ActuaLSalePrice?.Split('.')[0] + " KS";
            // The rent label uses RentPrice. For example, ListPriceRent "500.00" with no campaign
            // shows "500 KS", while a campaign price "300" shows "300 KS".
            FindViewById<RadioButton>(Resource.Id.radioRent).Text = Resources.GetString(Resource.String.rent) + " " + RentPrice() + " KS";
            FindViewById<RadioButton>(string.IsNullOrEmpty(product.ActuaLSalePrice) ? Resource.Id.radioRent : Resource.Id.radioBuy).Checked = true;
            // Each click clears the other button, so that when Buy reads radioRent at most one of
            // the two choices is checked.
            FindViewById<RadioButton>(Resource.Id.radioBuy).Click += (s, e) => FindViewById<RadioButton>(Resource.Id.radioRent).Checked = false;
            FindViewById<RadioButton>(Resource.Id.radioRent).Click += (s, e) => FindViewById<RadioButton>(Resource.Id.radioBuy).Checked = false;

            FindViewById<Button>(Resource.Id.btnPreview).Click += Preview;
            FindViewById<Button>(Resource.Id.btnAddWishlist).Click += AddToWishlist;
            FindViewById<Button>(Resource.Id.btnBuy).Click += Buy;
            FindViewById<Button>(Resource.Id.btnDownload).Click += Download;
            FindViewById<Button>(Resource.Id.btnRead).Click += Read;
            // LoadRankAndSliders is async void, so OnCreate returns before the rank and sliders
            // have arrived.
            LoadRankAndSliders(this, product);
        }

        /// <summary>
        /// Access is looked up again on every resume, so a sign-in or a download made meanwhile shows.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            await ShowAccess();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Any selected item ends the page with Result.Ok. The toolbar's home-as-up arrow is
            // what reaches here.
            SetResult(Result.Ok, null);
            Finish();
            return true;
        }

        /// <summary>
        /// A purchase made on a product page opened from the sliders is passed on, so My Books opens.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The request code is not checked, so any page started from here that returns
            // FirstUser is passed on to this page's caller.
            if (resultCode == Result.FirstUser)
            {
                SetResult(Result.FirstUser);
                Finish();
            }
        }

        /// <summary>
        /// "0.00" splits to "0" and counts as free. A null sale price gives null, which does not
        /// count as free.
        /// </summary>
        private bool IsFree => product.ActuaLSalePrice?.Split('.')[0] == "0";

        /// <summary>
        /// "250.00" is rentable, while "0.00", "" or null are not.
        /// </summary>
        private bool IsRentable => !string.IsNullOrEmpty(product.ListPriceRent) && product.ListPriceRent.Split('.')[0] != "0";

        /// <summary>
        /// The campaign price unchanged while a campaign runs, else the whole part of the rent price.
        /// </summary>
        private string RentPrice()
        {
            // A campaign price is returned without splitting, so it shows exactly as the server
            // sent it; a campaign price of "0" falls back to the list price.
            if (!string.IsNullOrEmpty(product.RentCampaignPrice) && product.RentCampaignPrice != "0")
            {
                return product.RentCampaignPrice;
            }
            return product.ListPriceRent?.Split('.')[0];
        }

        /// <summary>
        /// An owned book offers Read once downloaded, else Download; any other book offers the buy button, labelled free
        /// for a free book, with the buy and rent choices that apply.
        /// </summary>
        private async Task ShowAccess()
        {
            bool owned = await DataManager.CheckUserOwnProduct(product.ID);
            // The folder check runs only for an owned book, so an unowned book never shows Read.
            bool downloaded = owned && DataManager.IsBookDownloaded(product.ID);
            FindViewById<Button>(Resource.Id.btnRead).Visibility = downloaded ? ViewStates.Visible : ViewStates.Gone;
            FindViewById<Button>(Resource.Id.btnDownload).Visibility = owned && !downloaded ? ViewStates.Visible : ViewStates.Gone;
            FindViewById<Button>(Resource.Id.btnBuy).Visibility = owned ? ViewStates.Gone : ViewStates.Visible;
            FindViewById<Button>(Resource.Id.btnBuy).Text = Resources.GetString(IsFree ? Resource.String.free : Resource.String.buy);
            // The buy choice needs an unowned, non-free book that has a sale price. For example,
            // an owned book hides both choices, and a free one hides both as well, leaving only
            // the Free button.
            FindViewById<RadioButton>(Resource.Id.radioBuy).Visibility = !owned && !IsFree && !string.IsNullOrEmpty(product.ActuaLSalePrice) ? ViewStates.Visible : ViewStates.Gone;
            FindViewById<RadioButton>(Resource.Id.radioRent).Visibility = !owned && !IsFree && IsRentable ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The rank and the sliders of a product page, shared by the book and the periodical item pages.
        /// </summary>
        internal static async void LoadRankAndSliders(Activity page, ProductBook product)
        {
            // The page must contain txtRank and the three slider RecyclerViews, whichever activity
            // it is.
            TextView txtRank = page.FindViewById<TextView>(Resource.Id.txtRank);
            // The rank is asked for only when the product names its genre.
            RankResponse rank = product.GenreID == null ? null : await CALLENEX.DataLib.DataManager.GetRankData(product.Category, product.GenreID, product.ID);
            // Only an Error of 0 fills the text. A null rank, whether because there is no genre or
            // no response, hides it the same way as an error does. Rank 3 shows as "3" plus its
            // suffix from GetSuffixForRank, then the genre name.
            if (rank?.Error == 0)
            {
                txtRank.Text = rank.Rank + OverallHelperClass.GetSuffixForRank(rank.Rank) + " " + (FontHelper.selectedLanguage.Equals("Burmese") ? rank.genre_my : rank.genre_en);
            }
            else
            {
                txtRank.Visibility = ViewStates.Gone;
            }

            // Only the first element is used. When it is missing, each slider below still gets an
            // adapter, just with an empty list.
            PDPSliders sliders = (await DataManager.GetBackNumbers(product.ID))?.FirstOrDefault();
            // The product's title and a slider label are passed to the adapter along with the
            // related books.
            ShowSlider(page, Resource.Id.youMayLikeThumbRecycler, new PDPThumbnailAdapter(page, sliders?.Related ?? new List<ProductBook>(), product.Title, "YouMayAlsoLike"));
            ShowSlider(page, Resource.Id.seriesThumbRecycler, new PDPThumbnailAdapter(page, sliders?.Series ?? new List<ProductBook>(), product.Title, "Series"));
            ShowSlider(page, Resource.Id.backNumbersThumbRecycler, new PDPSliderForBackNumbers(page, sliders?.BackNumbers ?? new List<BackNumbers>(), product.Title));
        }

        private static void ShowSlider(Activity page, int recyclerId, RecyclerView.Adapter adapter)
        {
            RecyclerView recycler = page.FindViewById<RecyclerView>(recyclerId);
            // Each slider scrolls horizontally, left to right.
            recycler.SetLayoutManager(new LinearLayoutManager(page, LinearLayoutManager.Horizontal, false));
            recycler.SetAdapter(adapter);
        }

        private void Preview(object sender, EventArgs e)
        {
            AnalyticsHelper.TappedOnPreview(FontHelper.GetLocaleString(product.Title));
            Intent intent = new Intent(this, typeof(PreviewActivity));
            intent.PutExtra("productTitle", product.Title);
            intent.PutExtra("productId", product.ID);
            StartActivity(intent);
        }

        private async void AddToWishlist(object sender, EventArgs e)
        {
            // When SignedIn returns false, nothing is posted.
            if (!await PaymentOTP.SignedIn(this))
            {
                return;
            }
            AnalyticsHelper.ButtonFromPDPTapped("Add to Wishlist", FontHelper.GetLocaleString(product.Title));
            // An error value of 1 means the item was not added.
            ResponseFormatModel response = (await DataManager.WishlistPostDeleteFunction("0", product.ID)).Result.FirstOrDefault();
            payment.Alert(null, Resources.GetString(response.error == 1 ? Resource.String.alert_post_wishlist_error : Resource.String.alert_post_wishlist_success), null);
        }

        /// <summary>
        /// A free book is added to My Books at once; a paid one is bought or rented, as the radio buttons choose, through
        /// the payment code dialog.
        /// </summary>
        private async void Buy(object sender, EventArgs e)
        {
            // The localized title is used only for the analytics events.
            string title = FontHelper.GetLocaleString(product.Title);
            if (IsFree)
            {
                // Only the free path checks sign-in here; the paid path goes straight to
                // payment.Pay.
                if (!await PaymentOTP.SignedIn(this))
                {
                    return;
                }
                AnalyticsHelper.ButtonFromPDPTapped("Free", title);
                ResponseFormatModel response = await DataManager.BuyFreeProduct(product.ID);
                // My products are refreshed before ShowAccess re-reads ownership, so the two
                // happen in that order.
                await DataManager.UpdateMyProducts();
                // An error of 1 shows the noData text; otherwise the server's own message is
                // shown.
                payment.Alert(null, response.error == 1 ? Resources.GetString(Resource.String.noData) : response.msg, null);
                await ShowAccess();
                return;
            }

            bool rent = FindViewById<RadioButton>(Resource.Id.radioRent).Checked;
            // Renting charges RentPrice with type code 2, and buying charges the whole part of the
            // sale price with code 1. For example, "1500.00" is sent as "1500".
            string price = rent ? RentPrice() : product.ActuaLSalePrice?.Split('.')[0];
            AnalyticsHelper.ButtonFromPDPTapped(rent ? "Rent" : "Buy", title);
            // The callback passed to Pay logs the purchase to Firebase and Facebook, then ends the
            // page with Result.FirstUser so the caller opens My Books.
            await payment.Pay(product.ID, price, rent ? 2 : 1, Resources.GetString(rent ? Resource.String.rent_confirm_message : Resource.String.buy_confirm_message), () =>
            {
                AnalyticsService.LogFireBasePurchaseEvent(product.ID, product.Category, price, rent);
                FacebookAnalytics.LogPurchaseEvent(product.ID, product.Category, price, rent);
                SetResult(Result.FirstUser);
                Finish();
            });
        }

        private async void Download(object sender, EventArgs e)
        {
            Button btnDownload = sender as Button;
            // The label is saved so it can be restored after the "downloading" text.
            string label = btnDownload.Text;
            // The button is disabled for the whole download. DataManager.DownloadBook also ignores
            // a book that already has a pending row.
            btnDownload.Enabled = false;
            btnDownload.Text = Resources.GetString(Resource.String.text_downloading);
            AnalyticsHelper.ButtonFromPDPTapped("Download", FontHelper.GetLocaleString(product.Title));
            MyProduct myProduct = await DataManager.GetItemFromMyBooks(product.ID);
            // DownloadBook finishes only after the download and extraction are done, or after it
            // has dropped the book.
            await DataManager.DownloadBook(myProduct);
            btnDownload.Text = label;
            btnDownload.Enabled = true;
            // If the book's folder now exists, ShowAccess swaps Download for Read.
            await ShowAccess();
        }

        /// <summary>
        /// Opens the downloaded book in the reader with the extras the My Books adapters pass.
        /// </summary>
        private async void Read(object sender, EventArgs e)
        {
            // The reader is opened with the My Books entry's pack id and title rather than this
            // page's product fields.
            MyProduct item = await DataManager.GetItemFromMyBooks(product.ID);
            Intent intent = new Intent(this, typeof(BookReader));
            intent.PutExtra("BookId", item.Product_Pack_ID);
            intent.PutExtra("BookName", item.Product_Pack_Title);
            // The stored extension is upper-cased; if no extension is found, the extra is null.
            intent.PutExtra("BookType", (await DataManager.GetBookExtension(item.Product_Pack_ID))?.ToUpper());
            intent.PutExtra("BookCategory", item.Product_Pack_Category);
            StartActivity(intent);
        }
    }
}
