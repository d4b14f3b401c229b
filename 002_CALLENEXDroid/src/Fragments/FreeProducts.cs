/*
 * Lists the free products the user has taken, with the list sized to show every row, and opens a
 * product detail screen when a row is tapped. OnPause saves the list's scroll state in a field,
 * and OnResume restores it after the list is rebuilt. If a product id is pending in
 * StaticProperties once the list has rows, StartDownloadIdBranching does one of three things. It
 * opens the reader for a book that is already downloaded, starts the download and relabels that
 * row's button, or shows an error dialog. GetViewByPosition supplies the row view for the pending
 * product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Microsoft.AppCenter.Crashes;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using Newtonsoft.Json;
using SQLite.Net;

namespace CALLENEX.Droid.Fragments
{
    public class FreeProducts : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Set only by the two-argument constructor; it is used to start activities and to read
        /// resources.
        /// </summary>
        Context context;

        /// <summary>
        /// List state saved in OnPause and reapplied on the next resume; it stays null until the
        /// first pause.
        /// </summary>
        private IParcelable state;

        /// <summary>
        /// Starts empty, so a fragment built with the empty constructor hides the list and shows
        /// the coming-soon layout.
        /// </summary>
        List<MyProduct> takenFreeProducts = new List<MyProduct>();
        public FreeProducts()
        {
        }

        public FreeProducts(List<MyProduct> takenFreeProducts, Context context)
        {
            this.takenFreeProducts = takenFreeProducts;

            this.context = context;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FreeProducts, container, false);
            return view;
        }

        public override void OnResume()
        {
            // The adapter is rebuilt first, and the saved scroll state is then applied to the list
            // holding it.
            LoadData();
            LoadStateAndData();
            base.OnResume();
        }

        public override void OnPause()
        {
            ListView listView = View.FindViewById<ListView>(Resource.Id.freeProducts);
            state = listView?.OnSaveInstanceState();
            base.OnPause();
        }

        private async void LoadStateAndData()
        {
            if (state != null)
            {
                ListView listView = View.FindViewById<ListView>(Resource.Id.freeProducts);
                listView.OnRestoreInstanceState(state);
            }
        }
        private async void LoadData()
        {
            
            ListView freeProductsListView = View.FindViewById<ListView>(Resource.Id.freeProducts);
            // LoadData runs on every resume. Removing the handler before adding it keeps exactly
            // one subscription, so one tap opens one screen.
            freeProductsListView.ItemClick -= OpenPerticularItemPDP;
            freeProductsListView.ItemClick += OpenPerticularItemPDP;
            
            if (takenFreeProducts.Count != 0)
            {
                freeProductsListView.Adapter = new FreeItemAdapter(Activity, 0, takenFreeProducts);

                ViewGroup viewGroup = freeProductsListView;

                // Each row is measured with unspecified size (0, 0), and the heights are summed so
                // the list can be given its full height.
                int totalHeight = 0;

                for (int i = 0; i < freeProductsListView.Adapter.Count; i++)
                {
                    
                    View item = freeProductsListView.Adapter.GetView(i, null, viewGroup);
                    item.Measure(0, 0);
                    totalHeight += item.MeasuredHeight;
                }
                
                ViewGroup.LayoutParams layoutParams = freeProductsListView.LayoutParameters;
                    
                // Dividers sit only between rows. For example, three rows of 100 px with a 2 px
                // divider give 300 + 2 × 2 = 304 px.
                layoutParams.Height = totalHeight + (freeProductsListView.DividerHeight * (freeProductsListView.Adapter.Count - 1));
                    
                freeProductsListView.LayoutParameters = layoutParams;
                freeProductsListView.RequestLayout();

                // The pending-product path runs only here, after the adapter has rows, because it
                // has to find that product's row view.
                if (!string.IsNullOrEmpty(StaticProperties.ProductId))
                {
                    StartDownloadIdBranching();
                }
            }
            else
            {
                freeProductsListView.Visibility = ViewStates.Gone;
                View.FindViewById<LinearLayout>(Resource.Id.MyBooksComingSoonLayout).Visibility = ViewStates.Visible;
            }
            
        }
        private async void OpenPerticularItemPDP(Object sender, AdapterView.ItemClickEventArgs e)
        {
            // The position indexes takenFreeProducts directly, which matches the adapter built
            // from the same list.
            int position = (int)e.Position;

            var id = takenFreeProducts[position].productID;

            // The detail fetched by id is passed to the detail activity as JSON in the OBJECT
            // extra; a null result opens nothing.
            ProductBook productItem = await App.DataManager.GetPDPDataForBannerItem(id.ToString());

            string selectedItem = JsonConvert.SerializeObject(productItem);

            if (productItem != null)
            {
                // Category "152" goes to IndivialProductPDP, and every other category goes to
                // PackProductPDP.
                if (productItem.Category.Equals("152"))
                {
                    Intent magazinePDP = new Intent(context, typeof(IndivialProductPDP));
                    magazinePDP.PutExtra("OBJECT", selectedItem);
                    (context as MainActivity).StartActivityForResult(magazinePDP, 1);
                }
                else
                {
                    Intent indivialPDP = new Intent(context, typeof(PackProductPDP));
                    indivialPDP.PutExtra("OBJECT", selectedItem);
                    (context as MainActivity).StartActivityForResult(indivialPDP, 1);
                }

            }

        }

        public async void StartDownloadIdBranching()

        {

            // Any purchase type other than "4" returns at once and leaves the pending id set.
            if (!StaticProperties.PurchaseType.Equals("4"))

            {

                return;

            }

            bool isDownloaded = App.DataManager.IsBookDownloaded(StaticProperties.ProductId);



            MyProduct item = await App.DataManager.GetBookDownloadObject(StaticProperties.ProductId);

            // A missing record, or one with product id 0, also returns without clearing the
            // pending id.
            if (item == null || item.productID == 0)

            {

                return;

            }



            if (isDownloaded)

            {

                //Update highlights

                string bookType = item.Extension;

                // Highlights are refreshed only when the network is available; offline, the reader
                // opens without the refresh.
                if (App.NetworkHelper.IsNetworkAvailable())

                {

                    await App.DataManager.UpdateHighlights(StaticProperties.ProductId);

                }



                MyBooksSection.currentSectionWhenJumpedToReader = (int)ReadSectionType.HighlightsSection;



                Intent intent = new Intent(context, typeof(BookReader));

                intent.PutExtra("BookId", item.Product_Pack_ID);

                intent.PutExtra("BookName", item.Product_Pack_Title);

                // The extension is upper-cased, and a null extension passes null.
                intent.PutExtra("BookType", bookType?.ToUpper());

                intent.PutExtra("BookCategory", item.Product_Pack_Category);

                context.StartActivity(intent);

            }

            else if (!string.IsNullOrEmpty(item.Downloadurl))

            {
                ListView freeProductsListView = View.FindViewById<ListView>(Resource.Id.freeProducts);

                // Finds the row of the pending product by comparing each productID, as a string,
                // with the pending id.
                int positionOfScrollDownward = takenFreeProducts.IndexOf(takenFreeProducts.FirstOrDefault(x =>
                {
                    return x.productID.ToString() == StaticProperties.ProductId;
                }));
                View targetView;
                // Walks fixed child indexes through the row's nested layouts down to the fourth
                // child of a LinearLayout, which is the row's button. This depends on the exact
                // nesting of the adapter's row layout.
                targetView = ((View)GetViewByPosition(positionOfScrollDownward, freeProductsListView) as RelativeLayout).GetChildAt(1);

                targetView = (targetView as RelativeLayout).GetChildAt(1) as RelativeLayout;

                targetView = (targetView as RelativeLayout).GetChildAt(2) as LinearLayout;

                View convertView = (targetView as LinearLayout).GetChildAt(3);

                (convertView as Button).Text = context.Resources.GetString(Resource.String.downloading);

                try

                {

                    // DownloadBook is not awaited. The row's access state is then updated through
                    // the button's fourth ancestor, passing the product id and false.
                    App.DataManager.DownloadBook(item);
                 
                    FreeItemAdapter.SetProductAccessState(convertView?.Parent?.Parent?.Parent?.Parent as ViewGroup, int.Parse(StaticProperties.ProductId), false);
                }

                catch (Exception ex)

                {

                    // Exceptions from starting the download are reported to App Center Crashes and
                    // otherwise swallowed, so the pending id is still cleared below.
                    Crashes.TrackError(ex);

                }

            }

            else

            {
                // With no download URL, a non-cancelable dialog reports the product as
                // unavailable, and the return keeps the pending id set.
                Android.Support.V7.App.AlertDialog.Builder builder = new Android.Support.V7.App.AlertDialog.Builder(context);
                builder.SetCancelable(false);
                builder.SetTitle("Error!!");
                builder.SetMessage("Product is not available.");
                builder.SetPositiveButton("Ok", (senderAlert, args) => { return; });
                builder.Show();

                return;
            }

            // Reached only after opening the reader or starting a download. Clearing the id stops
            // LoadData from running this path again on the next resume.
            StaticProperties.ProductId = "";

        }
        public View GetViewByPosition(int pos, ListView listView)
        {
            int firstListItemPosition = listView.FirstVisiblePosition;
            // On-screen rows run from FirstVisiblePosition to FirstVisiblePosition + ChildCount −
            // 1; for example, a first position of 5 with 4 children covers positions 5 to 8.
            int lastListItemPosition = firstListItemPosition + listView.ChildCount - 1;

            if (pos < firstListItemPosition || pos > lastListItemPosition)
            {
                // An off-screen position gets a newly built view from the adapter, and that view
                // is not attached to the list.
                return listView.Adapter.GetView(pos, null, listView);
            }
            else
            {
                // For example, position 7 with first visible position 5 maps to child index 2.
                int childIndex = pos - firstListItemPosition;
                return listView.GetChildAt(childIndex);
            }
        }
    }
}
