/*
 * Shows the purchased-products tab as a list fragment. It can also act on a pending product id
 * held in StaticProperties, either by opening that book in the reader or by starting its download
 * from the matching row. OnResume binds the list and then restores the scroll state that OnPause
 * saved, in that order. A tapped row loads the product's detail data and opens one of two detail
 * screens. StartDownloadIdBranching runs only after the adapter is set, because it reads the row
 * views back out of the ListView.
 */
namespace CALLENEX.Droid.Adapters
{
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using Android.Support.V4.App;
    using CALLENEX.Droid.Activities;
    using CALLENEX.Droid.Helpers;
    using System.Linq;
    using CALLENEX.Droid.Silo;
    using CALLENEX.DataLib.Models;
    using Android.App;
    using Android.Content;
    using Microsoft.AppCenter.Crashes;
    using CALLENEX.DataLib.Helpers;
    using CALLENEX.Droid.Fragments;

    public class PurchasedProducts : Android.Support.V4.App.Fragment
    {
        private Android.Content.Context context;
        private IParcelable state;
        /// <summary>
        /// Products passed in by the creator; row positions in the ListView index straight into
        /// this list.
        /// </summary>
        private List<MyProduct> purchased = new List<MyProduct>();

        /// <summary>
        /// The list and context are kept as given. Click and download handling later casts or uses
        /// this context as the hosting activity.
        /// </summary>
        public PurchasedProducts(List<MyProduct> purchased, Android.Content.Context context)
        {
            this.purchased = purchased;
            this.context = context;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.PurchasedProducts, container, false);
            return view;
        }

        /// <summary>
        /// The list is bound first so the adapter exists before the saved scroll position is
        /// restored onto it.
        /// </summary>
        public override void OnResume()
        {
            LoadData();
            LoadStateAndData();
            base.OnResume();
        }

        /// <summary>
        /// Saves the list's scroll state so the next OnResume can put it back. It stays null if the
        /// list view is not found.
        /// </summary>
        public override void OnPause()
        {
            var listView = View.FindViewById<ListView>(Resource.Id.purchasedListView);
            state = listView?.OnSaveInstanceState();
            base.OnPause();
        }

        /// <summary>
        /// Does nothing on the first resume, because state is only filled in by OnPause.
        /// </summary>
        private async void LoadStateAndData()
        {
            if (state != null)
            {
                View.FindViewById<ListView>(Resource.Id.purchasedListView).OnRestoreInstanceState(state);
            }
        }

        /// <summary>
        /// Runs on every resume, so the adapter is rebuilt each time from the purchased list.
        /// </summary>
        private async void LoadData()
        {
            var allMyBookList = View.FindViewById<ListView>(Resource.Id.purchasedListView);
            if (allMyBookList != null)
            {
                // The handler is removed before it is added so that repeated resumes leave exactly
                // one click handler attached.
                allMyBookList.ItemClick -= OpenPerticularItemPDP;
                allMyBookList.ItemClick += OpenPerticularItemPDP;
            }
            var latestList = purchased;
            if (latestList.Count > 0)
            {
                allMyBookList.Adapter = new PurchasedItemAdapter(Activity, 0, latestList);

                // A non-empty pending ProductId means some other screen asked for a product to be
                // opened or downloaded. That work runs only once the rows are bound.
                if (!string.IsNullOrEmpty(StaticProperties.ProductId))
                {
                    StartDownloadIdBranching();
                }
            }
            else
            {
                View.FindViewById<ListView>(Resource.Id.purchasedListView).Visibility = ViewStates.Gone;
                View.FindViewById<LinearLayout>(Resource.Id.No_Content_View).Visibility = ViewStates.Visible;
            }
        }


        /// <summary>
        /// The row position maps directly into purchased. The full product record is then fetched
        /// by its id and passed to the detail screen as JSON under "OBJECT".
        /// </summary>
        private async void OpenPerticularItemPDP(object sender, AdapterView.ItemClickEventArgs e)
        {
            int index = e.Position;
            int chosenProductId = purchased[index].productID;

            var product = await App.DataManager.GetPDPDataForBannerItem(chosenProductId.ToString());
            string json = JsonConvert.SerializeObject(product);

            if (product != null)
            {
                // Category "152" goes to the individual-product detail screen. Every other
                // category goes to the pack detail screen. Both are started with request code 1.
                if (product.Category.Equals("152"))
                {
                    //indivial product page
                    Intent intent = new Intent(context, typeof(IndivialProductPDP));
                    intent.PutExtra("OBJECT", json);
                    (context as MainActivity).StartActivityForResult(intent, 1);
                }
                else
                {
                    //magazine or journal product page
                    Intent intent = new Intent(context, typeof(PackProductPDP));
                    intent.PutExtra("OBJECT", json);

                    (context as MainActivity).StartActivityForResult(intent, 1);
                }
            }

        }

        /// <summary>
        /// Only purchase type "1" passes the guard. Download state is checked before the product's
        /// download object is fetched. A null object, or one with productID 0, ends the method and
        /// leaves ProductId set.
        /// </summary>
        public async void StartDownloadIdBranching()
        {
            // Only Purchased Subscription Type Should Do Flow Download and open
            if (!StaticProperties.PurchaseType.Equals("1"))
            {
                return;
            }
            bool isDownloaded = App.DataManager.IsBookDownloaded(StaticProperties.ProductId);
            MyProduct myProduct = await App.DataManager.GetBookDownloadObject(StaticProperties.ProductId);
            if (myProduct == null || myProduct.productID == 0)
            {
                return;
            }

            if (isDownloaded)
            {

                // Stays empty when offline, so the reader then gets an empty BookType and
                // highlights are not refreshed.
                string bookExt = "";
                if (App.NetworkHelper.IsNetworkAvailable())
                {
                    await App.DataManager.UpdateHighlights(StaticProperties.ProductId);
                    bookExt = myProduct.Extension;
                }


                // Resets the reader's remembered section so the reader opens from section 0.
                MyBooksSection.currentSectionWhenJumpedToReader = 0;
                Intent intent = new Intent(context, typeof(BookReader));
                intent.PutExtra("BookId", myProduct.Product_Pack_ID);
                intent.PutExtra("BookName", myProduct.Product_Pack_Title);
                intent.PutExtra("BookType", bookExt?.ToUpper());
                intent.PutExtra("BookCategory", myProduct.Product_Pack_Category);

                context.StartActivity(intent);
            }
            else if (!string.IsNullOrEmpty(myProduct.Downloadurl))
            {
                var allMyBookList = View.FindViewById<ListView>(Resource.Id.purchasedListView);
                // Finds the row for the pending product by comparing each productID with ProductId
                // as text.
                int branchingObjectIndex = (purchased.IndexOf(purchased.FirstOrDefault(x => x.productID.ToString() == StaticProperties.ProductId)));
                var child = GetViewByPosition(branchingObjectIndex, allMyBookList);

                // Walks a fixed child-index path through the row layout to reach the download
                // button: child 1, then child 1, then child 2 as a LinearLayout, then its child 3.
                // Any change to the row layout must keep this path in step.
                var parentView = (child as RelativeLayout).GetChildAt(1) as RelativeLayout;
                var parentInParentView = (parentView.GetChildAt(1)) as RelativeLayout;
                var secondInnerParentView = (parentInParentView.GetChildAt(2) as LinearLayout).GetChildAt(3);
                (secondInnerParentView as Button).Text = context.Resources.GetString(Resource.String.Downloading);

                try
                {
                    App.DataManager.DownloadBook(myProduct);
                    // Four Parent steps up from the button lead back to the row root found above.
                    // The access-state update is applied to that row root.
                    var parentViewGroup = (secondInnerParentView?.Parent?.Parent?.Parent?.Parent) as ViewGroup;
                    PurchasedItemAdapter.SetProductAccessState(parentViewGroup, int.Parse(StaticProperties.ProductId), false);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }

            }
            else
            {
                Android.Support.V7.App.AlertDialog.Builder builder1 = new Android.Support.V7.App.AlertDialog.Builder(context);
                builder1.SetCancelable(false);
                builder1.SetTitle("Error!!");
                builder1.SetMessage("Product is not available.");
                builder1.SetPositiveButton("Ok", delegate (object senderAlert, DialogClickEventArgs args) { });
                builder1.Show();
                return;
            }
            // ProductId is cleared only after the reader or download path, so a pending id is not
            // acted on twice.
            StaticProperties.ProductId = "";
        }

        /// <summary>
        /// Returns the live child view when the position is on screen. Otherwise it asks the
        /// adapter for a new, detached view. Example: with FirstVisiblePosition 5 and ChildCount 4,
        /// the visible range is 5 to 8. Position 7 returns child 2, while position 10 calls
        /// Adapter.GetView.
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
