/*
 * Shows the user's rented products in a list, opens a product's detail screen when a row is
 * tapped, and acts on a pending product id held in StaticProperties. The product list travels
 * through the saved-instance Bundle as a JSON string so it survives recreation. Each resume
 * rebuilds the adapter with LoadData and then restores the scroll position that OnPause captured.
 * When a pending id is present, StartDownloadIdBranching opens the book reader if the book is
 * downloaded, starts a download if a URL exists, or shows an alert otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using Newtonsoft.Json;
using SQLite.Net;
using CALLENEX.DataLib.Helpers;
using Microsoft.AppCenter.Crashes;
using Android.Support.V7.App;

namespace CALLENEX.Droid.Fragments
{
    public class RentProducts : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Starts empty so a fragment built with the parameterless constructor and no saved state
        /// falls into the no-products branch of LoadData.
        /// </summary>
        List<MyProduct> onRent = new List<MyProduct>();
        Context context;
        /// <summary>
        /// ListView scroll state captured in OnPause and reapplied on the next resume; null when
        /// the list was not found.
        /// </summary>
        IParcelable state;
        public RentProducts()
        {
        }
        public RentProducts(List<MyProduct> onRent, Context context)
        {
            this.context = context;
            this.onRent = onRent;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When the system recreates the fragment through the parameterless constructor, no
            // context is passed in, so the host Activity is used instead.
            if (context == null)
                context = Activity;
            // On first creation savedInstanceState is null, so the list passed to the constructor
            // is kept.
            string savedOnRent = savedInstanceState?.GetString("onRent");
            if (savedOnRent != null)
                onRent = JsonConvert.DeserializeObject<List<MyProduct>>(savedOnRent);
        }
        public override void OnSaveInstanceState(Bundle outState)
        {
            // Written under the same "onRent" key that OnCreate reads back.
            outState.PutString("onRent", JsonConvert.SerializeObject(onRent));
            base.OnSaveInstanceState(outState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.purchases_item_list, container, false);
        }
        public override void OnResume()
        {
            LoadData();
            // Runs after LoadData so the saved scroll position is applied once the list has its
            // adapter.
            LoadStateAndData();
            base.OnResume();
        }
        public override void OnPause()
        {
            ListView listView = this.View.FindViewById<ListView>(Resource.Id.lvmyitems_onrent);
            if (listView != null)
                state = listView.OnSaveInstanceState();
            else state = null;

            base.OnPause();
        }
        async void LoadStateAndData()
        {
            if (state != null)
            {
                this.View.FindViewById<ListView>(Resource.Id.lvmyitems_onrent).OnRestoreInstanceState(state);
            }
        }
        async void LoadData()
        {
            var listView = this.View.FindViewById<ListView>(Resource.Id.lvmyitems_onrent);
            var onRentInner = onRent;
            if (onRentInner.Count > 0)
            {
                listView.Adapter = new RentItemAdapter(Activity, 0, onRentInner);
                // OnResume runs on every resume, so the handler is removed before it is added to
                // keep exactly one subscription.
                listView.ItemClick-= OpenPerticularItemPDP;  
              listView.ItemClick += OpenPerticularItemPDP;
                    // Row height is the image dimension plus two dividers; for example 100px and a
                    // 2px divider give 104px per row, so 5 items make the list 520px tall and fit
                    // all rows.
                    int newrowHeight = (int)context.Resources.GetDimension(Resource.Dimension.MyItemsOnRentimageheight) + (2 * listView.DividerHeight);
                ViewGroup.LayoutParams newparams = listView.LayoutParameters;
                newparams.Height = newrowHeight * listView.Adapter.Count;
                listView.LayoutParameters = newparams;
                listView.RequestLayout();

                // A non-empty ProductId marks a pending product to open or download.
                if (!string.IsNullOrEmpty(StaticProperties.ProductId))
                {
                    StartDownloadIdBranching();
                 
                }
            }
            else
            {
                // With no products, the list is hidden and the empty-state layout is shown.
                this.View.FindViewById<ListView>(Resource.Id.lvmyitems_onrent).Visibility = ViewStates.Gone;
                this.View.FindViewById<LinearLayout>(Resource.Id.llnoproducts).Visibility = ViewStates.Visible;
            }
        }
        async void OpenPerticularItemPDP(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The click position indexes onRent directly because the same list backs the adapter.
            var productId = onRent[e.Position].productID;

            var productObj = await App.DataManager.GetPDPDataForBannerItem(productId.ToString());
            var serializedData = JsonConvert.SerializeObject(productObj);

            if (productObj != null)
            {
                // Category "152" opens the individual product screen and any other category opens
                // the pack screen; both receive the product as JSON under "OBJECT" with request
                // code 1.
                if (productObj.Category.Equals("152"))
                {
                    var intent = new Intent(context, typeof(IndivialProductPDP));
                    intent.PutExtra("OBJECT", serializedData);
                    (context as MainActivity).StartActivityForResult(intent, 1);
                }
                else
                {
                    var intent = new Intent(context, typeof(PackProductPDP));
                    intent.PutExtra("OBJECT", serializedData);
                    (context as MainActivity).StartActivityForResult(intent, 1);
                }
            }
        }
        public async void StartDownloadIdBranching()
        {
            // Only purchase type "2" is handled here; for other types ProductId stays set.
            if (!StaticProperties.PurchaseType.Equals("2"))
            {
                return;
            }
            bool isDownloaded = App.DataManager.IsBookDownloaded(StaticProperties.ProductId);
            MyProduct bookObject = await App.DataManager.GetBookDownloadObject(StaticProperties.ProductId);

            // No usable book record means nothing to open or download, and ProductId is left as it
            // is.
            if (bookObject == null || bookObject.productID == 0)
            {
                return;
            }

            if (isDownloaded == true)
            {
             
                // The extension is filled only when the network is available, so offline the
                // reader receives an empty BookType.
                string extension = "";
                if (App.NetworkHelper.IsNetworkAvailable())
                {
                    await App.DataManager.UpdateHighlights(StaticProperties.ProductId);
                    extension = bookObject.Extension;
                }
                MyBooksSection.currentSectionWhenJumpedToReader = 1;
                var next = new Intent(context, typeof(BookReader));
                next.PutExtra("BookId", bookObject.Product_Pack_ID);
                next.PutExtra("BookName", bookObject.Product_Pack_Title);
                next.PutExtra("BookType", extension?.ToUpper());
                next.PutExtra("BookCategory", bookObject.Product_Pack_Category);
                context.StartActivity(next);
            }
            else if (!string.IsNullOrEmpty(bookObject.Downloadurl))
            {
                var listView = this.View.FindViewById<ListView>(Resource.Id.lvmyitems_onrent);
                // If no product matches, FirstOrDefault yields null and IndexOf returns -1.
                int position = onRent.IndexOf(onRent.FirstOrDefault(x => x.productID.ToString() == StaticProperties.ProductId));

                // Walks a fixed child path through the row layout (child 1, child 1, child 2,
                // child 3) to reach the row's button, so it depends on the row layout's structure.
                var view = ((((GetViewByPosition(position, listView) as RelativeLayout).GetChildAt(1) as RelativeLayout).GetChildAt(1)
                             as RelativeLayout).GetChildAt(2) as LinearLayout).GetChildAt(3);
                (view as Button).Text = context.Resources.GetString(Resource.String.dowloading_text);

                try
                {

                    App.DataManager.DownloadBook(bookObject);
                    // Four Parent steps climb from the button back up to the row view to update
                    // its access state.
                    RentItemAdapter.SetProductAccessState((view?.Parent?.Parent?.Parent?.Parent as ViewGroup), Int32.Parse(StaticProperties.ProductId), false);

                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
            else
            {
                // With no download URL the user gets an alert, and the early return leaves
                // ProductId set.
                Android.Support.V7.App.AlertDialog.Builder dialog = new Android.Support.V7.App.AlertDialog.Builder(context);
                dialog.SetCancelable(false);
                dialog.SetTitle("Error!!");
                dialog.SetMessage("Product is not available.");
                dialog.SetPositiveButton("Ok", (senderAlert, args) => { });
                dialog.Show();
                return;
            }

            // Reached only after the reader was started or a download began, which clears the
            // pending id.
            StaticProperties.ProductId = "";
        }


        /// <summary>
        /// Visible positions return the attached child view. Off-screen positions get a new view
        /// from the adapter that is not part of the list. Example: first visible 3 with 4 children
        /// gives last 6, so pos 5 maps to child index 2.
        /// </summary>
        public View GetViewByPosition(int pos, ListView listView)
        {
            int firstListItemPosition = listView.FirstVisiblePosition;
            int lastListItemPosition = firstListItemPosition + listView.ChildCount - 1;

            if (pos < firstListItemPosition || pos > lastListItemPosition)
            {
                return listView.Adapter.GetView(pos, null, listView);
            }
            else
            {
                int childIndex = pos - firstListItemPosition;
                return listView.GetChildAt(childIndex);
            }
        }


    }
}
