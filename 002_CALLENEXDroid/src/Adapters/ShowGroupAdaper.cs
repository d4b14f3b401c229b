/*
 * Shows Group rows with a title, a thumbnail and an Open button, and opens the ShowAllBooks
 * activity when that button is tapped. GetView builds each row, stores the row's position in the
 * button's Tag, and stores the row in the shared view field that AddNecessoryFont then styles.
 * ShowKnowMore reads the Tag back and checks the network. It then loads the group's products, from
 * the book-pack call or the plain group call as IsBookPackGroup decides. Last, it serialises them
 * to JSON and starts the activity for a result.
 */
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;
using Java.Lang;
using CALLENEX.DataLib.Models;
using Android.Content;
using CALLENEX.Droid.Activities;
using Newtonsoft.Json;
using CALLENEX.Droid.SupportingClasses;
using Android.Provider;
using Android.Content.PM;
using Android.Net;
using System;
using Android.Graphics;
using CALLENEX.Droid.Helpers;
using Android.OS;
using Android.Util;
using Android.Views.Animations;

using Android.Graphics.Drawables;
using Xamarin.Facebook;
using Com.Bumptech.Glide;
using CALLENEX.Droid.Analytics;
using Android.Support.V7.Widget;


namespace CALLENEX.Droid.Adapters
{
    public class ShowGroupAdaper : ArrayAdapter<Group>
    {

        protected Activity context;
        /// <summary>
        /// Holds the row being built by the latest GetView call; AddNecessoryFont reads it, so that
        /// method is only meaningful while GetView is running.
        /// </summary>
        private View view;
        string listType;
        private string mainGroupTitle;
        protected string productCategory = "";
        /// <summary>
        /// Decides which data call ShowKnowMore uses and how the product list is taken from its
        /// result.
        /// </summary>
        bool IsBookPackGroup;
        public ShowGroupAdaper(Activity context, int textViewResourceId, List<Group> objects, string productCategory, string listType, string mainGroup, bool IsBookPackGroup) : base(context, textViewResourceId, objects)
        {
            this.productCategory = productCategory;
            this.context = context;
            this.listType = listType;
            this.mainGroupTitle = mainGroup;
            this.IsBookPackGroup = IsBookPackGroup;

        }


        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {

            view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.ShowGroupListItem, parent, false);


            // StrictMode's permit-all thread policy is applied on every call for API level 10 and
            // above, so disk and network work on this thread raise no StrictMode penalties.
            if ((int)Build.VERSION.SdkInt > 9)
            {
                StrictMode.SetThreadPolicy(new StrictMode.ThreadPolicy.Builder().PermitAll().Build());
            }
            // The button text and enabled state are reset on every bind, so a recycled row never
            // keeps the disabled state left by a tap on another position.
            Button banBookBtn = view.FindViewById<Button>(Resource.Id.btn_open);
            banBookBtn.Text = "Open";
            banBookBtn.Enabled = true;
            var item = this.GetItem(position);

            // For a missing item the row keeps the title, image, Tag and handler it had before;
            // only the button has been reset.
            if (item == null)
            {
                return view;
            }
            // Fonts are set only on freshly inflated rows; a recycled row keeps the typefaces
            // applied when it was first created.
            if (convertView == null)
                AddNecessoryFont();


            view.FindViewById<TextView>(Resource.Id.itemName).Text = FontHelper.GetFontForPromotions(item.Title);
            view.FindViewById<ImageView>(Resource.Id.tv_wishlist).Visibility = ViewStates.Gone;
            ImageHelper.SetImage(view.FindViewById<ImageView>(Resource.Id.imageView1), item.Thumbnail, item.ID.ToString(), context, "");


            // Removing before adding leaves exactly one handler on a recycled button; without it,
            // each reuse would add another and one tap would load and open the group several
            // times.
            banBookBtn.Click -= ShowKnowMore;
            banBookBtn.Click += ShowKnowMore;
            // The position travels in the Tag because the shared Click handler has no other way to
            // know which row was tapped.
            banBookBtn.Tag = position;
            return view;
        }

        void AddNecessoryFont()
        {
            // Only "English" and "Burmese" are handled; any other language leaves the row's
            // default fonts.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var listChangeFont = new List<TextView>();
                listChangeFont.Add(view.FindViewById<TextView>(Resource.Id.itemName));
                listChangeFont.Add(view.FindViewById<TextView>(Resource.Id.tv_buyNow));

                FontHelper.ChangeFontToRegularBold(context, listChangeFont);
                var btnList = new List<Button>();
                btnList.Add(view.FindViewById<Button>(Resource.Id.btn_open));
                FontHelper.ChangeButtonFontToRegularBold(context, btnList);

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var listChangeFont = new List<TextView>();
                listChangeFont.Add(view.FindViewById<TextView>(Resource.Id.itemName));
                listChangeFont.Add(view.FindViewById<TextView>(Resource.Id.tv_buyNow));

                FontHelper.ChangeFontToZawgyiBold(context, listChangeFont);
                var btnList = new List<Button>();
                btnList.Add(view.FindViewById<Button>(Resource.Id.btn_open));
                FontHelper.ChangeButtonFontToZawgyiRegularBold(context, btnList);
            }
        }
        /// <summary>
        /// Runs on an Open tap: it checks connectivity, then loads the group's products and starts
        /// ShowAllBooks with the group id, title and products as extras.
        /// </summary>
        async void ShowKnowMore(object sender, EventArgs e)
        {
            // Remains null when the language is neither English nor Burmese, and is passed as null
            // to TypefaceMethod.
            Typeface typeface = null;
            if (CALLENEX.Droid.Helpers.FontHelper.selectedLanguage.Equals("English"))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (CALLENEX.Droid.Helpers.FontHelper.selectedLanguage.Equals("Burmese"))
            {
                typeface = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            // Without a network, only a non-cancelable alert with a no-op OK button is shown; the
            // method returns before the button is disabled, so nothing is loaded.
            if (!Helpers.App.NetworkHelper.IsNetworkAvailable())
            {
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.no_internet_conn_title)));
                alert.SetMessage(FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.msg_no_network)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(typeface, context.Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                {

                });
                this.context.RunOnUiThread(() => {
                    alert.Show();
                });

                return;
            }

            var btn = sender as Button;

            if (btn == null)
                return;
            // Disabled before the awaits so a second tap cannot start another load; it is enabled
            // again once the activity has been started.
            btn.Enabled = false;
            // Tag holds a boxed int set in GetView, so Convert.ToInt32 unboxes it to the original
            // row position.
            var position = Convert.ToInt32(btn.Tag);
            Group product = this.GetItem((int)position);
            var intent = new Intent(this.context, typeof(ShowAllBooks));
            intent.PutExtra("PromotionId", product.ID.ToString());
            intent.PutExtra("PromotionName", product.Title);

            string allProducts;

            // A book-pack group's result is an object whose Products list is serialised; otherwise
            // the returned product collection is serialised as it is, and either way the activity
            // receives a JSON string.
            if (IsBookPackGroup)
            {
                allProducts = JsonConvert.SerializeObject((await Helpers.App.DataManager.GetGroupsOfMasterGroupInBookPack(product.ID)).Products);
            }
            else
            {
                allProducts = JsonConvert.SerializeObject(await Helpers.App.DataManager.GetProductsOfGroup(product.ID));
            }
            AnalyticsHelper.OpenGroupFromPromotion(product.Title, mainGroupTitle);
            intent.PutExtra("AllProducts", allProducts);
            // Request code 1 is passed so the activity's result can be told apart when it returns
            // to the hosting activity.
            this.context.StartActivityForResult(intent, 1);
            btn.Enabled = true;

        }
    }
}
