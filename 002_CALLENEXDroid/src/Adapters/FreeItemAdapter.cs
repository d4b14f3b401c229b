/*
 * Binds a list of free products to rows that show a title, a cover, a last-read label and
 * download, open and delete controls, and keeps those controls in step with each book's download
 * state. GetView inflates or reuses a row, stores the product ID in the row's Tag and wires the
 * three click handlers. Each handler climbs four parents from the clicked control to that row to
 * read the ID back. SetProductAccessState picks which controls show from the data layer's
 * downloaded and in-progress checks, and it runs on binding, after a download starts, after a
 * delete and on each progress event. Progress arrives through a static event, so the handler finds
 * the visible row by Tag under the last parent seen in GetView, and it unsubscribes itself once
 * the activity is finishing or destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.Res;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.SupportingClasses;
using Newtonsoft.Json;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Fragments;
using Microsoft.AppCenter.Crashes;

namespace CALLENEX.Droid.Adapters
{
    public class FreeItemAdapter : ArrayAdapter<MyProduct>
    {
        /// <summary>
        /// Activity used to start the reader, load font assets and build dialogs; the progress
        /// handler also checks it for finishing or destroyed state.
        /// </summary>
        protected Activity context;
        /// <summary>
        /// Same list handed to the base adapter; GetView, ReadBook's offline path and
        /// DeleteProduct's analytics lookup read products from it by position or ID.
        /// </summary>
        protected List<MyProduct> items;
        /// <summary>
        /// Last parent passed to GetView, kept so progress events can search its visible children
        /// for the row whose Tag matches a book ID; it stays null until the first row is bound.
        /// </summary>
        protected ViewGroup viewParent;

        public FreeItemAdapter(Activity context, int textViewResourceId, List<MyProduct> objects) : base(context, textViewResourceId, objects)
        {
            items = objects;
            this.context = context;
            // Removing before adding keeps this instance from being subscribed twice to the static
            // progress event; the handler removes the subscription itself when the activity ends.
            CALLENEX.DataLib.DataManager.OnDownloadProgressChanged -= DataManagerOnDownloadProgress;
            CALLENEX.DataLib.DataManager.OnDownloadProgressChanged += DataManagerOnDownloadProgress;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var row = convertView;
            // convertView is null when there is no recycled row to reuse, so a fresh row is
            // inflated; otherwise the old row and its controls are rebound.
            if (convertView == null)
            {
                row = (Context as Activity)?.LayoutInflater.Inflate(Resource.Layout.FreeBookItem, parent, false);
            }
            viewParent = parent;

            // ElementAtOrDefault yields null for a position outside the list, and in that case the
            // row is returned without rebinding.
            var item = items.ElementAtOrDefault(position);
            if (item == null) { return row; }
            row.FindViewById<TextView>(Resource.Id.tvFreeItemName).Text = FontHelper.GetLocaleString(item.Product_Pack_Title);
            // Font and hidden-field setup runs only on a fresh row, because a recycled row keeps
            // what was applied when it was first inflated.
            if (convertView == null)
            {
                AddNecessoryFonts(row);
            }

            // forceReset true rewrites the download button text while a download is running, so a
            // recycled row that showed another book's percentage starts again from the downloading
            // label.
            SetProductAccessState(row, item.productID, true);
            // The click handlers and the progress search read the product ID back from this Tag as
            // an int, so it must be set before any click can happen.
            row.Tag = item.productID;
            // Detaching before attaching keeps one subscription per handler on a recycled row;
            // attaching alone would add another on each rebind and fire the handler several times
            // per tap.
            row.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Click -= DownloadProduct;
            row.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Click += DownloadProduct;
            row.FindViewById<Button>(Resource.Id.btnOpenMyIBooks).Click -= ReadBook;
            row.FindViewById<Button>(Resource.Id.btnOpenMyIBooks).Click += ReadBook;
            row.FindViewById<ImageView>(Resource.Id.btnFreeItemDelete).Click -= DeleteProduct;
            row.FindViewById<ImageView>(Resource.Id.btnFreeItemDelete).Click += DeleteProduct;

            if (row.FindViewById<ImageView>(Resource.Id.iv_cover_image) != null)
                ImageHelper.SetImage(row.FindViewById<ImageView>(Resource.Id.iv_cover_image),
                    item.Thumbnail,
                    item.productID.ToString(),
                    Context as Activity, "");

            // Only the first row can show the last-read label, and only when the open button is
            // visible (the book is downloaded, as set just above) and a last-read value exists;
            // Invisible rather than Gone keeps the row's layout fixed.
            if (position == 0 && row.FindViewById<Button>(Resource.Id.btnOpenMyIBooks).Visibility == ViewStates.Visible && !string.IsNullOrEmpty(item.LastRead))
            {
                row.FindViewById<TextView>(Resource.Id.txt_last_read).Visibility = ViewStates.Visible;
            }
            else
            {
                row.FindViewById<TextView>(Resource.Id.txt_last_read).Visibility = ViewStates.Invisible;
            }

            return row;
        }

        /// <summary>
        /// Opens the reader for the tapped row's book, using fresh data from the data layer when
        /// online and the adapter's list plus the stored extension when offline.
        /// </summary>
        private async void ReadBook(object sender, EventArgs e)
        {
            var button = sender as Button;
            // The row view that holds the ID in its Tag sits four parents above the open button in
            // the row layout.
            var productId = (int)((View)button?.Parent?.Parent?.Parent?.Parent).Tag;

            var item = new MyProduct();
            string extension = "";

            if (NetworkHelper.IsNetworkAvailable())
            {
                // Online, a null download object ends the tap with nothing opened; otherwise
                // highlights are refreshed and the read is recorded before the reader starts.
                item = await DataManager.GetBookDownloadObject(productId.ToString());
                if (item == null)
                    return;
                await DataManager.UpdateHighlights(productId.ToString());
                AnalyticsHelper.TappedOnReadFromMyBooks(item?.Product_Pack_Title, "Clicked from My books page");
                DataManager.PostRecentlyReadBook(item.Product_Pack_ID, item.Product_Pack_Category);
                extension = item.Extension;
            }
            else
            {
                // Offline, the product comes from the adapter's list by productID and the file
                // extension comes from local storage.
                item = items.FirstOrDefault(x => x.productID == productId);
                extension = await DataManager.GetBookExtension(item.Product_Pack_ID);
            }

            // Marks section 3 as the section to return to from the reader.
            MyBooksSection.currentSectionWhenJumpedToReader = 3;

            var intent = new Intent(context, typeof(BookReader));

            intent.PutExtra("BookId", item.Product_Pack_ID);
            intent.PutExtra("BookName", item.Product_Pack_Title);
            // The extension is passed upper-cased; a null extension stays null.
            intent.PutExtra("BookType", extension?.ToUpper());
            intent.PutExtra("BookCategory", item.Product_Pack_Category);

            context.StartActivity(intent);
        }

        /// <summary>
        /// Sets the visibility of the download, open and delete controls for a row from the book's
        /// stored state. A downloaded book shows open and delete; a book with a progress entry
        /// shows a disabled download button; any other book shows an enabled download button with a
        /// language-dependent label. Downloaded wins if both checks hold. Example: book 12
        /// mid-download with forceReset false keeps whatever percentage text its button already
        /// shows.
        /// </summary>
        public static void SetProductAccessState(View view, int id, bool forceReset = false)
        {
            // Null views are ignored, since callers pass the result of an "as ViewGroup" cast or
            // of a search that can fail.
            if (view == null)
                return;

            var isDownloaded = DataManager.IsBookDownloaded(id.ToString());
            // A non-null progress value means a download for this ID is in progress.
            var isCurrentlyDownloading = DataManager.GetBookDownloadProgress(id.ToString()) != null;

            if (isDownloaded)
            {
                view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Visibility = ViewStates.Gone;
                view.FindViewById<ImageView>(Resource.Id.btnFreeItemDelete).Visibility = ViewStates.Visible;
                view.FindViewById<Button>(Resource.Id.btnOpenMyIBooks).Visibility = ViewStates.Visible;
            }
            else if (isCurrentlyDownloading)
            {
                view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Visibility = ViewStates.Visible;
                view.FindViewById<ImageView>(Resource.Id.btnFreeItemDelete).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnOpenMyIBooks).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Enabled = false;
                // Only a forced reset writes the downloading label; progress updates pass false so
                // their percentage text is not overwritten.
                if (forceReset)
                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Text = Application.Context.Resources.GetString(Resource.String.text_downloading);
                }
            }
            else
            {
                view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Visibility = ViewStates.Visible;
                view.FindViewById<ImageView>(Resource.Id.btnFreeItemDelete).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnOpenMyIBooks).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Enabled = true;
                // Any language other than English gets the fixed non-English label.
                if (FontHelper.selectedLanguage == "English")
                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Text = "DOWNLOAD";
                }
                else
                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks).Text = "ဒေါင်းလုပ်ရယူသည်။";
                }
            }
        }
        /// <summary>
        /// Hides the author, edition, ISBN and publication fields when the layout has them, then
        /// applies the selected language's regular and bold fonts to the title, the last-read label
        /// and the three buttons; any other language leaves the fonts as inflated.
        /// </summary>
        private void AddNecessoryFonts(View view)
        {
            TextView txtCollAuthor = view.FindViewById<TextView>(Resource.Id.txtCollAuthor);
            if (txtCollAuthor != null)
            {
                txtCollAuthor.Visibility = ViewStates.Gone;
            }

            TextView txtProductEdition = view.FindViewById<TextView>(Resource.Id.txtProductEdition);
            if (txtProductEdition != null)
            {
                txtProductEdition.Visibility = ViewStates.Gone;
            }

            TextView txtProductISBN = view.FindViewById<TextView>(Resource.Id.txtProductISBN);
            if (txtProductISBN != null)
            {
                txtProductISBN.Visibility = ViewStates.Gone;
            }

            TextView txtProductPublished = view.FindViewById<TextView>(Resource.Id.txtProductPublished);
            if (txtProductPublished != null)
            {
                txtProductPublished.Visibility = ViewStates.Gone;
            }

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> txts = new List<TextView>();
                txts.Add(view.FindViewById<TextView>(Resource.Id.tvFreeItemName));
                txts.Add(view.FindViewById<TextView>(Resource.Id.txt_last_read));
                FontHelper.ChangeFontToRegular(Context as Activity, txts);

                List<Button> buttons = new List<Button>();
                buttons.Add(view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks));
                buttons.Add(view.FindViewById<Button>(Resource.Id.btnOpenMyIBooks));
                buttons.Add(view.FindViewById<Button>(Resource.Id.btnSampleMyIBooks));
                FontHelper.ChangeButtonFontToRegularBold(Context as Activity, buttons);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> txts = new List<TextView>();
                txts.Add(view.FindViewById<TextView>(Resource.Id.tvFreeItemName));
                txts.Add(view.FindViewById<TextView>(Resource.Id.txt_last_read));
                FontHelper.ChangeFontToZawgyiRegular(Context as Activity, txts);

                List<Button> buttons = new List<Button>();
                buttons.Add(view.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks));
                buttons.Add(view.FindViewById<Button>(Resource.Id.btnOpenMyIBooks));
                buttons.Add(view.FindViewById<Button>(Resource.Id.btnSampleMyIBooks));
                FontHelper.ChangeButtonFontToZawgyiRegularBold(Context as Activity, buttons);
            }
        }

        /// <summary>
        /// Starts a download for the tapped row's book, showing a no-connection dialog when offline
        /// and an error dialog when the product has no download URL.
        /// </summary>
        private async void DownloadProduct(object sender, EventArgs e)
        {
            //For No Network Alert
            if (!NetworkHelper.IsNetworkAvailable())
            {
                // tf stays null for any language other than English or Burmese, and TypefaceMethod
                // then receives that null.
                Typeface tf = null;
                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                }
                else if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                }
                var alert = new Android.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.text_no_internet)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.text_need_available_connection)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                {

                });
                context.RunOnUiThread(() => { alert.Show(); });
            }
            else
            {
                var btnView = sender as Button;
                var productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;
                MyProduct product;
                // The download object is fetched from the data layer rather than taken from the
                // adapter's list; a null result ends the tap with no message.
                product = await DataManager.GetBookDownloadObject(productId.ToString());
                if (product == null)
                    return;

                if (!string.IsNullOrEmpty(product.Downloadurl))
                {
                    AnalyticsHelper.TappedOnDownloadFromMyBooks(product?.Product_Pack_Title);
                    DataManager.LogEvent("14", null, product.Product_Pack_Category, null, productId.ToString(), "3", null);
                    //download the product here
                    btnView.Text = context.Resources.GetString(Resource.String.text_downloading);
                    // The label is set to downloading before the call so the tap gives feedback at
                    // once.
                    try
                    {
                        // DownloadBook is not awaited, so the state refresh that follows sees the
                        // book as in progress rather than finished, and later changes arrive
                        // through progress events; exceptions raised while starting the download
                        // go to crash tracking instead of ending the app.
                        DataManager.DownloadBook(product);
                        //check if download is completed aswell
                        SetProductAccessState(btnView?.Parent?.Parent?.Parent?.Parent as ViewGroup, productId);
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                }
                else
                {
                    var alert = new Android.App.AlertDialog.Builder(context);
                    alert.SetCancelable(false);
                    alert.SetTitle("Error!!");
                    alert.SetMessage("Product is not available.");
                    alert.SetPositiveButton("Ok", (senderAlert, args) =>
                    {

                    });
                    context.RunOnUiThread(() => { alert.Show(); });
                }
            }
        }

        /// <summary>
        /// Asks for confirmation and then deletes the tapped row's downloaded book; deleting is
        /// offered only when a network connection is available.
        /// </summary>
        private void DeleteProduct(object sender, EventArgs e)
        {
            //delete the download here
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }
            // One builder serves both the no-connection dialog and the confirmation dialog, and
            // each branch sets its own title, message and buttons.
            var alert = new Android.App.AlertDialog.Builder(Context);
            alert.SetCancelable(false);
            if (!NetworkHelper.IsNetworkAvailable())
            {
                alert.SetTitle(FontHelper.TypefaceMethod(tf, Context.Resources.GetString(Resource.String.text_no_internet)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, Context.Resources.GetString(Resource.String.text_need_available_connection)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Context.Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                {

                });
                (Context as Activity)?.RunOnUiThread(() => { alert.Show(); });
            }
            else
            {
                var btnView = sender as ImageView;
                var productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;

                // The analytics lookup compares Product_Pack_ID with the ID as a string; when no
                // product matches, GetLocaleString receives null.
                AnalyticsHelper.TappedOnDeleteFromMyBooks(FontHelper.GetLocaleString(items.FirstOrDefault(x => x.Product_Pack_ID.Equals(productId.ToString()))?.Product_Pack_Title));

                alert.SetTitle(FontHelper.TypefaceMethod(tf, Context.Resources.GetString(Resource.String.text_delete_product)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, Context.Resources.GetString(Resource.String.text_delete_confirmation)));
                // The negative button carries the OK label and performs the delete, while the
                // positive button carries the Cancel label and does nothing.
                alert.SetNegativeButton(FontHelper.TypefaceMethod(tf, Context.Resources.GetString(Resource.String.ok)), async (senderAlert, arguments) =>
                {
                    DataManager.DeleteBook(productId.ToString());
                    SetProductAccessState((btnView?.Parent?.Parent?.Parent?.Parent as ViewGroup), productId);
                    // After the delete and the reset of this row's controls, the list is rebound
                    // so the other rows reflect the change.
                    NotifyDataSetChanged();
                });
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Context.Resources.GetString(Resource.String.cancel)), (sendAlert, arguments) => { });

                (Context as Activity)?.RunOnUiThread(() => { alert.Show(); });
            }
        }

        /// <summary>
        /// Handles progress events for any book ID. It stops listening once the activity is gone,
        /// ignores IDs not in this list, finds the visible row whose Tag matches and updates that
        /// row's button on the UI thread.
        /// </summary>
        private void DataManagerOnDownloadProgress(int bookId, float progress)
        {
            if (context == null || context.IsFinishing || context.IsDestroyed)
            {
                CALLENEX.DataLib.DataManager.OnDownloadProgressChanged -= DataManagerOnDownloadProgress;
                return;
            }

            // Rows are searched only among the children of the last parent seen in GetView, so
            // with no row bound yet there is nothing to update.
            if (items?.All(x => x.productID != bookId) == true || viewParent == null)
            {
                return;
            }

            View targetView = null;

            // Only visible children are searched; a book scrolled out of view gets no update here
            // and is refreshed by GetView when its row is bound again.
            for (int i = 0; i < viewParent.ChildCount; i++)
            {
                targetView = viewParent.GetChildAt(i);
                if (targetView != null && (int)targetView.Tag == bookId)
                {
                    break;
                }
            }

            if (targetView == null)
            {
                return;
            }

            // When no child matches, the loop leaves targetView on the last child, so the Tag is
            // checked again. Example: children tagged 5, 7 and 9 with bookId 4 end on the row
            // tagged 9, and because 9 != 4 the method returns here.
            if ((int)targetView.Tag !=  bookId)
            {
                return;
            }

            var btnDownload = targetView.FindViewById<Button>(Resource.Id.btnDownloadMyIBooks);
            if (btnDownload != null)
            {
                (Context as Activity)?.RunOnUiThread(() =>
                {      
                    // Shows the raw progress value with a percent sign, so 42.5 becomes "42.5%";
                    // the state refresh that follows hides the button once the book counts as
                    // downloaded.
                    btnDownload.Text = string.Format("{0}%", progress);
                
                    SetProductAccessState(targetView, bookId, false);
                });
            }
        }
    }
}
