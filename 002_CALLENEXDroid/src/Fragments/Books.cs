/*
 * Loads promotional book packages and shows them in a fixed-height list. On resume it styles the
 * title, shows a non-cancelable progress dialog and starts a background load. That load fetches
 * three data sets in parallel, drops expired books and puts two built-in packages first. It then
 * raises DataPopulated, whose handler binds the list on the UI thread and dismisses the dialog.
 * listPromotions and progressDialog are shared between the background task and the UI thread.
 */
namespace CALLENEX.Droid.Fragments
{
    using Adapters;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using Helpers;
    using CALLENEX.DataLib.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public class Books : Fragment
    {
        /// <summary>
        /// Raised from LoadData's background task, with true, once the latest-uploaded data is
        /// non-null; the handler added in OnResume reacts to it.
        /// </summary>
        public event EventHandler<bool> DataPopulated;

        private List<Promotions> promotionItems = new List<Promotions>();

        /// <summary>
        /// Replaced wholesale in LoadData and then passed to BooksAdapter; after loading, positions
        /// 0 and 1 hold the built-in "New" and "BestSellers" packages.
        /// </summary>
        private List<Promotions> listPromotions = new List<Promotions>();

        private Promotions getLatestUploadedPromotions = null;

        private Promotions getTopSellingPromotions = null;

        public ProgressDialog progressDialog;

        public ListView booksListview;

        private Context context;

        public Books()
        {

        }

        public Books(Context context)
        {

            this.context = context;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.books, container, false);
        }

        public override void OnResume()
        {
            Activity.Title = "";

            string titleText = Activity.Resources.GetString(Resource.String.title_books);

            TextView tvTitle = Activity.FindViewById<TextView>(Resource.Id.title_fragment);

            // Burmese picks a separate font asset for the title; every other language shares one
            // default font.
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                Android.Graphics.Typeface typeface = Android.Graphics.Typeface.CreateFromAsset(Activity.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

                tvTitle.Typeface = typeface;
            }
            else
            {
                Android.Graphics.Typeface typeface = Android.Graphics.Typeface.CreateFromAsset(Activity.Assets, "fonts/DINRg.ttf");

                tvTitle.Typeface = typeface;
            }

            tvTitle.Text = titleText;

            Activity.Title = "";


            EventManagement();

            DataPopulated += async (object sender, bool e) =>
            {

                // The dialog is dismissed only after UpdateUI finishes; the error path dismisses it
                // itself, as it is not cancelable.
                UpdateUI().ContinueWith((a) =>
                {
                    // ContinueWith runs on a thread-pool thread, so the dismissal is sent back to
                    // the UI thread.
                    Activity.RunOnUiThread(async () =>
                    {
                        progressDialog.Dismiss();
                    });
                });
            };

            LoadData();

            base.OnResume();
        }

        private async Task UpdateUI()
        {
            booksListview = View.FindViewById<ListView>(Resource.Id.booksListview);

            // Each row is sized as header plus item plus two dividers, e.g. 40 + 60 + 2×1 = 102
            // px, so five packages give a 510 px list that shows every row at once.
            int books_header_height = (int)Resources.GetDimension(Resource.Dimension.books_header_height);
            int books_list_item_height = (int)Resources.GetDimension(Resource.Dimension.books_list_item_height);
            int listItemHeight = books_header_height + books_list_item_height + (2 * booksListview.DividerHeight);

            var newParameters = booksListview.LayoutParameters;

            // Setting the adapter and layout touches views, so it runs on the UI thread even when
            // UpdateUI is reached from a background continuation.
            Activity.RunOnUiThread(() =>
            {
                booksListview.Adapter = new BooksAdapter(Activity, listPromotions);

                newParameters.Height = listItemHeight * booksListview.Adapter.Count;

                booksListview.LayoutParameters = newParameters;

                booksListview.RequestLayout();
            });
        }

        private void EventManagement()
        {
            // Dismisses any dialog left from an earlier resume before making a new one, so only
            // one is shown.
            progressDialog?.Dismiss();
            progressDialog = new ProgressDialog(Activity, Resource.Animation.basic_animation);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
        }

        private void LoadData()
        {
            // Runs off the UI thread; the three fetches start together, so the wait lasts as long
            // as the slowest one.
            Task.Run(() =>
           {
                #region Getting promotion data

                var getPromotionsData = App.DataManager.GetLatestUploadedProducts();
               var getTopSellingData = App.DataManager.GetTopSellingProducts();
               var getPromotionsListing = App.DataManager.GetPromotionalData();

               // If any fetch fails, WaitAll throws and the rest of the body is skipped; the
               // continuation below then dismisses the dialog.
               Task.WaitAll(getPromotionsData, getTopSellingData, getPromotionsListing);

               getLatestUploadedPromotions = getPromotionsData.Result;
               getTopSellingPromotions = getTopSellingData.Result;

               listPromotions = getPromotionsListing.Result;

               // Removes books whose Todate falls before today's date: a book ending yesterday is
               // dropped, one ending today is kept.
               foreach (var item in listPromotions)
               {
                   List<ProductBook> removableItems = new List<ProductBook>();

                   foreach (var book in item?.Products)
                   {
                       if (DateTime.Parse(book?.Todate) < DateTime.Now.Date)
                       {
                           removableItems.Add(book);
                       }
                   }

                   if (removableItems.Count != 0)
                   {
                       foreach (var rItem in removableItems)
                       {
                           var outList = item?.Products?.ToList();
                           outList?.Remove(rItem);
                           item.Products = outList;
                       }
                   }
               }

               // These two packages are inserted after pruning, so their books are not
               // date-filtered; a missing result becomes an empty list.
               listPromotions.Insert(0, new Promotions() { Id = "0", package_title = "New", Products = getLatestUploadedPromotions?.Products ?? new List<ProductBook>() });
               listPromotions.Insert(1, new Promotions() { Id = "1", package_title = "BestSellers", Products = getTopSellingPromotions?.Products ?? new List<ProductBook>() });

               // promotionItems is never reassigned in this class, so success depends on the
               // latest-uploaded result being non-null.
               if (getLatestUploadedPromotions != null && promotionItems != null)
               {
                   DataPopulated?.Invoke(Activity, true);
               }
               else
               {
                   // The failure path dismisses the dialog itself, because DataPopulated is not
                   // raised and its handler will not do it.
                   Activity.RunOnUiThread(() => { progressDialog?.Dismiss(); Toast.MakeText(Context, "Unable to retrieve correct data from the server. Contact tech support.", ToastLength.Long).Show(); });
               }

                #endregion
            }).ContinueWith(t =>
            {
                // Only faulted tasks are handled here; a normal finish leaves the dialog to the
                // paths above.
                if (t.Exception != null)
                {
                    Activity?.RunOnUiThread(() => progressDialog?.Dismiss());
                }
            });
        }
    }
}
