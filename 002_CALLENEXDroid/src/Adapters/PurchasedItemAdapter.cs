/*
 * Binds a list of MyProduct entries to list rows, deciding which of each row's download, read,
 * delete, expired and new-version buttons are visible from payment status, content access, end
 * date and whether the book is stored locally. GetView inflates or reuses a row, tags it with the
 * product ID and calls SetProductAccessState. The click handlers later get that ID back by walking
 * four parents up from the tapped button to the tagged row. The constructor subscribes to the data
 * manager's download-progress event, and DataManagerOnDownloadProgress looks for the matching
 * tagged row among the children of the last parent seen in GetView, then writes the percentage
 * into its download button. Reading, downloading and deleting all go through DataManager, and
 * download and delete show a no-internet dialog when offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using CALLENEX.DataLib.Models;
using Microsoft.AppCenter.Crashes;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Fragments;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.Droid.SupportingClasses;

namespace CALLENEX.Droid.Adapters
{
    /// <summary>
    /// Rows are read straight from the items list handed to the constructor rather than through the
    /// base adapter's accessors, so changes to that list show after NotifyDataSetChanged.
    /// </summary>
    public class PurchasedItemAdapter : ArrayAdapter<MyProduct>
    {
        /// <summary>
        /// Activity used to build dialogs, load font assets and start the reader. The progress
        /// handler also checks it and unsubscribes once the activity is finishing or destroyed.
        /// </summary>
        protected Activity context;
        protected List<MyProduct> items;
        /// <summary>
        /// Overwritten on every GetView call with the list container. Until the first row is bound
        /// it stays null, and progress events are ignored.
        /// </summary>
        private ViewGroup parentView;

        public PurchasedItemAdapter(Activity context, int textViewResourceId, List<MyProduct> objects)
            : base(context, textViewResourceId, objects)
        {
            items = objects;
            this.context = context;
            // Removing before adding does nothing the first time and leaves exactly one
            // subscription for this instance. The subscription lasts until
            // DataManagerOnDownloadProgress detaches itself.
            DataLib.DataManager.OnDownloadProgressChanged -= DataManagerOnDownloadProgress;
            DataLib.DataManager.OnDownloadProgressChanged += DataManagerOnDownloadProgress;
        }

        /// <summary>
        /// The row position doubles as the item ID, so an ID follows the position, not the product,
        /// when the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            parentView = parent;
            View view = convertView;
            // Reuses a recycled row when one is given, so every visibility and text set below must
            // be set explicitly or it keeps the previous product's state.
            if (convertView == null)
            {
                view = (Context as Activity)?.LayoutInflater.Inflate(Resource.Layout.ProductPackSingleListItem,
                    parent, false);
            }

            var v = view;
            // ElementAtOrDefault yields null for a position past the end, and the row is then
            // returned without binding.
            var product = items.ElementAtOrDefault(position);
            if (product == null)
                return v;

            // A payment status of "2" shows only the new-version download button and hides
            // download, expired, read and delete.
            if (product.PaymentStatus == "2")
            {
                v.FindViewById<Button>(Resource.Id.btnDownloadProductPackNewVersion).Visibility = ViewStates.Visible;
                v.FindViewById<Button>(Resource.Id.btnDownloadBook).Visibility = ViewStates.Gone;
                v.FindViewById<Button>(Resource.Id.btnExpiredProductPackNewVersion).Visibility = ViewStates.Gone;
                v.FindViewById<Button>(Resource.Id.btnReadBook).Visibility = ViewStates.Gone;
                v.FindViewById<ImageView>(Resource.Id.btnDelete).Visibility = ViewStates.Gone;
            }
            else
            {
                // For other statuses, a product with Content_Access "1" whose end date is still in
                // the future shows the download button; otherwise it shows the expired button. An
                // end date that parses to midnight today counts as expired, because DateTime.Today
                // is also midnight and the comparison is strict.
                if (product?.EndDate != null)
                {
                    DateTime expiryDate = DateTime.Parse(product?.EndDate);
                    if (v?.FindViewById<Button>(Resource.Id.btnDownloadBook) != null)
                    {
                        if (product.Content_Access.Equals("1") && DateTime.Today < expiryDate)
                        {
                            v.FindViewById<Button>(Resource.Id.btnDownloadBook).Visibility =
                                ViewStates.Visible;
                            v.FindViewById<Button>(Resource.Id.btnExpiredProductPackNewVersion).Visibility =
                                ViewStates.Gone;
                            v.FindViewById<Button>(Resource.Id.btnReadBook).Visibility = ViewStates.Gone;
                            v.FindViewById<Button>(Resource.Id.btnDownloadProductPackNewVersion).Visibility =
                                ViewStates.Gone;
                        }
                        else
                        {
                            v.FindViewById<Button>(Resource.Id.btnDownloadBook).Visibility = ViewStates.Gone;
                            v.FindViewById<Button>(Resource.Id.btnExpiredProductPackNewVersion).Visibility =
                                ViewStates.Visible;
                            v.FindViewById<Button>(Resource.Id.btnReadBook).Visibility = ViewStates.Gone;
                            v.FindViewById<ImageView>(Resource.Id.btnDelete).Visibility = ViewStates.Gone;
                            v.FindViewById<Button>(Resource.Id.btnDownloadProductPackNewVersion).Visibility =
                                ViewStates.Gone;
                        }
                    }
                }
            }

            // An empty title is cleared explicitly so a recycled row does not keep the previous
            // product's title.
            if (string.IsNullOrEmpty(product.Product_Pack_Title))
            {
                v.FindViewById<TextView>(Resource.Id.bookTitle).Text = "";
            }
            else
            {
                v.FindViewById<TextView>(Resource.Id.bookTitle).Text =
                    FontHelper.GetLocaleString(product?.Product_Pack_Title);
            }

            AddNecessoryFonts(v);

            if (product.StartDate != null)
            {
                if (v?.FindViewById<TextView>(Resource.Id.purchaseDate) != null)
                {
                    // The start date is shown as day-month-year with a leading ": ", which follows
                    // a separate label for the purchase date.
                    v.FindViewById<TextView>(Resource.Id.purchaseDate).Text = ": " +
                                                                              DateTime.Parse(product?.StartDate)
                                                                                  .ToString("dd-MM-yyyy");
                }
            }

            // The tag holds productID as a boxed int. ReadBook, DownloadProduct, DeleteProduct and
            // the progress handler all cast it back with (int), so it must stay an int.
            v.Tag = product.productID;
            // forceReset makes a row whose book is already downloading show the pending text
            // instead of whatever text the recycled button had.
            SetProductAccessState(v, product.productID, true);

            // Applied after SetProductAccessState because that method can turn read and delete
            // back on for a downloaded book. For status "2" with Content_Access "0", this puts the
            // row back to showing only the new-version button.
            if (product.PaymentStatus == "2" && product.Content_Access == "0")
            {
                v.FindViewById<Button>(Resource.Id.btnDownloadBook).Visibility = ViewStates.Gone;
                v.FindViewById<Button>(Resource.Id.btnExpiredProductPackNewVersion).Visibility = ViewStates.Gone;
                v.FindViewById<Button>(Resource.Id.btnReadBook).Visibility = ViewStates.Gone;
                v.FindViewById<ImageView>(Resource.Id.btnDelete).Visibility = ViewStates.Gone;
                v.FindViewById<Button>(Resource.Id.btnDownloadProductPackNewVersion).Visibility = ViewStates.Visible;
            }

            // Each handler is removed before it is added so recycled rows never collect duplicate
            // handlers; one tap runs each handler once.
            v.FindViewById<Button>(Resource.Id.btnDownloadBook).Click -= DownloadProduct;
            v.FindViewById<Button>(Resource.Id.btnDownloadBook).Click += DownloadProduct;
            v.FindViewById<Button>(Resource.Id.btnReadBook).Click -= ReadBook;
            v.FindViewById<Button>(Resource.Id.btnReadBook).Click += ReadBook;
            v.FindViewById<ImageView>(Resource.Id.btnDelete).Click -= DeleteProduct;
            v.FindViewById<ImageView>(Resource.Id.btnDelete).Click += DeleteProduct;
            if (v.FindViewById<ImageView>(Resource.Id.bookImg) != null)
            {
                ImageHelper.SetImage(v.FindViewById<ImageView>(Resource.Id.bookImg), product.Thumbnail,
                    product.Product_Pack_ID, Context as Activity, "");
            }

            // The last-read label can appear only on the first row, and only when its read button
            // is visible and LastRead is non-empty. Invisible keeps the label's space in the
            // layout, unlike Gone.
            if (position == 0 && v.FindViewById<Button>(Resource.Id.btnReadBook).Visibility == ViewStates.Visible)
            {
                if (!string.IsNullOrEmpty(product.LastRead))
                {
                    v.FindViewById<TextView>(Resource.Id.txtLastRead).Visibility = ViewStates.Visible;
                }
                else
                {
                    v.FindViewById<TextView>(Resource.Id.txtLastRead).Visibility = ViewStates.Invisible;
                }
            }
            else
            {
                v.FindViewById<TextView>(Resource.Id.txtLastRead).Visibility = ViewStates.Invisible;
            }

            return v;
        }

        /// <summary>
        /// When online, it fetches a fresh download object, records analytics and the recently-read
        /// post, and takes the extension from that object. When offline, it falls back to the
        /// cached list item and asks DataManager for the stored extension.
        /// </summary>
        private async void ReadBook(object sender, EventArgs e)
        {
            var btnView = sender as Button;
            // The button sits four levels below the row that carries the product tag, so a layout
            // change that alters this nesting breaks the cast.
            int productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;

            MyProduct bookDownloadObject = new MyProduct();
            string bookExtension = "";

            if (NetworkHelper.IsNetworkAvailable())
            {
                bookDownloadObject = await DataManager.GetBookDownloadObject(productId.ToString());
                if (bookDownloadObject == null)
                    return;
                AnalyticsHelper.TappedOnReadFromMyBooks(bookDownloadObject?.Product_Pack_Title,
                    "Clicked from My books page");
                DataManager.PostRecentlyReadBook(bookDownloadObject.Product_Pack_ID,
                    bookDownloadObject.Product_Pack_Category);
                bookExtension = bookDownloadObject.Extension;
            }
            else
            {
                bookDownloadObject = items.FirstOrDefault(x => x.productID == productId);
                bookExtension = await DataManager.GetBookExtension(bookDownloadObject.Product_Pack_ID);
            }


            // Online a missing object already returned above; offline a missing list item
            // already fails in the GetBookExtension call above.
            if (bookDownloadObject == null)
                return;

            // The shared section index is set to zero before the reader opens.
            MyBooksSection.currentSectionWhenJumpedToReader = 0;

            var intent = new Intent(context, typeof(BookReader));

            intent.PutExtra("BookId", bookDownloadObject.Product_Pack_ID);
            intent.PutExtra("BookName", bookDownloadObject.Product_Pack_Title);
            // The extension is uppercased for the reader; a null extension passes a null extra.
            intent.PutExtra("BookType", bookExtension?.ToUpper());
            intent.PutExtra("BookCategory", bookDownloadObject.Product_Pack_Category);

            context.StartActivity(intent);
        }

        /// <summary>
        /// Shared by GetView, the download and delete handlers and the progress handler. A
        /// downloaded book shows read and delete. A book in progress whose download button is
        /// visible gets a disabled button, with the pending text set only when forceReset is true.
        /// Otherwise a visible download button is re-enabled with its label. If the book is not
        /// downloaded and the download button is hidden, as on expired or new-version rows, nothing
        /// changes.
        /// </summary>
        public static void SetProductAccessState(View view, int id, bool forceReset = false)
        {
            if (view == null)
                return;

            var isBookDownloaded = DataManager.IsBookDownloaded(id.ToString());
            bool isDownloading;
            // The book counts as downloading whenever DataManager holds any progress entry for it.
            isDownloading = DataManager.GetBookDownloadProgress(id.ToString()) != null;
            if (isBookDownloaded)
            {
                view.FindViewById<Button>(Resource.Id.btnDownloadBook).Visibility = ViewStates.Gone;
                view.FindViewById<ImageView>(Resource.Id.btnDelete).Visibility = ViewStates.Visible;
                view.FindViewById<Button>(Resource.Id.btnReadBook).Visibility = ViewStates.Visible;
            }
            else if (isDownloading && view.FindViewById<Button>(Resource.Id.btnDownloadBook).Visibility ==
                     ViewStates.Visible)
            {
                view.FindViewById<Button>(Resource.Id.btnDownloadBook).Visibility = ViewStates.Visible;
                view.FindViewById<ImageView>(Resource.Id.btnDelete).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnReadBook).Visibility = ViewStates.Gone;

                view.FindViewById<Button>(Resource.Id.btnDownloadBook).Enabled = false;
                if (forceReset)
                {
                    ((TextView) view.FindViewById<Button>(Resource.Id.btnDownloadBook)).Text =
                        Application.Context.Resources.GetString(Resource.String.pendingText);
                }
            }
            else if (view.FindViewById<Button>(Resource.Id.btnDownloadBook).Visibility == ViewStates.Visible)
            {
                // If it hasn't been downloading yet, show the default state
                view.FindViewById<Button>(Resource.Id.btnDownloadBook).Visibility = ViewStates.Visible;
                view.FindViewById<ImageView>(Resource.Id.btnDelete).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btnReadBook).Visibility = ViewStates.Gone;

                view.FindViewById<Button>(Resource.Id.btnDownloadBook).Enabled = true;
                // Any language other than English gets the second, non-English label.
                if (FontHelper.selectedLanguage == "English")
                {
                    ((TextView) view.FindViewById<Button>(Resource.Id.btnDownloadBook)).Text = "DOWNLOAD";
                }
                else
                {
                    ((TextView) view.FindViewById<Button>(Resource.Id.btnDownloadBook)).Text = "ဒေါင်းလုပ်ရယူသည်။";
                }
            }
        }

        /// <summary>
        /// When offline, it shows a no-internet dialog and stops. When online, it fetches the
        /// download object, logs the event and analytics, sets the button to pending, starts the
        /// download and refreshes the row.
        /// </summary>
        private async void DownloadProduct(object sender, EventArgs e)
        {
            if (!NetworkHelper.IsNetworkAvailable())
            {
                // The typeface stays null when the selected language is neither English nor
                // Burmese.
                Typeface tf = null;
                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");

                }
                else if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                }
                var alert = new AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.noInternetTitle)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.noInternetMsg)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okayText)), (senderAlert, args) => { });
                context.RunOnUiThread(() => { alert.Show(); });
                return;
            }

            var btnView = sender as Button;
            int productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;
            // A null download object ends the tap without any message.
            var item = await DataManager.GetBookDownloadObject(productId.ToString());
            if (item == null)
                return;
            DataManager.LogEvent("14", null, item.Product_Pack_Category, null, productId.ToString(), "3", null);

            AnalyticsHelper.TappedOnDownloadFromMyBooks(item?.Product_Pack_Title);
            ((TextView)btnView).Text = context.Resources.GetString(Resource.String.pendingText);
            try
            {
                // Exceptions thrown by these calls are reported through Crashes.TrackError instead
                // of reaching the click event.
                DataManager.DownloadBook(item);
                // The row is refreshed straight away; if the download is already registered as in
                // progress, this disables the button.
                SetProductAccessState(btnView?.Parent?.Parent?.Parent?.Parent as ViewGroup, productId);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Checks the network first, then asks for confirmation. The confirming button updates the
        /// row, deletes the local book and rebinds the list.
        /// </summary>
        void DeleteProduct(object sender, EventArgs e)
        {
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            var alert = new AlertDialog.Builder(context);
            alert.SetCancelable(false);

            if (!NetworkHelper.IsNetworkAvailable())
            {
                alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.noInternetTitle)));
                alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.noInternetMsg)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okayText)), (senderAlert, args) => { });

                context.RunOnUiThread(() => { alert.Show(); });
                return;
            }
            var btnView = sender as ImageView;
            int productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;
            // The analytics title is looked up by matching Product_Pack_ID against the tagged ID,
            // whereas ReadBook matches on productID.
            AnalyticsHelper.TappedOnDeleteFromMyBooks(FontHelper.GetLocaleString(items.FirstOrDefault(x => x.Product_Pack_ID.Equals(productId.ToString()))?.Product_Pack_Title));

            alert.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.sureToDelete)));
            alert.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.deleteTitle)));

            alert.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.okayText)), async (senderAlert, arguments) =>
            {
                // This runs while the book is still stored, so the row state is computed before
                // deletion. NotifyDataSetChanged then rebinds the rows through GetView, which
                // recomputes the state after DeleteBook.
                SetProductAccessState(btnView?.Parent?.Parent?.Parent?.Parent as ViewGroup, productId);
                DataManager.DeleteBook(productId.ToString());
                NotifyDataSetChanged();
            });
            alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), (sendAlert, arguments) => { });
            context.RunOnUiThread(() => { alert.Show(); });
        }

        /// <summary>
        /// Applies either the regular fonts or the Zawgyi fonts to the same four text views and
        /// four buttons, depending on the selected language. Any other language leaves the inflated
        /// fonts unchanged.
        /// </summary>
        private void AddNecessoryFonts(View view)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var regularTextViews = new List<TextView>
                {
                    view.FindViewById<TextView>(Resource.Id.bookTitle),
                    view.FindViewById<TextView>(Resource.Id.purchaseDateTitle),
                    view.FindViewById<TextView>(Resource.Id.purchaseDate),
                    view.FindViewById<TextView>(Resource.Id.txtLastRead)
                };
                FontHelper.ChangeFontToRegular(Context as Activity, regularTextViews);

                var regularBoldButtons = new List<Button>
                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadBook),
                    view.FindViewById<Button>(Resource.Id.btnReadBook),
                    view.FindViewById<Button>(Resource.Id.btnExpiredProductPackNewVersion),
                    view.FindViewById<Button>(Resource.Id.btnDownloadProductPackNewVersion)
                };
                FontHelper.ChangeButtonFontToRegularBold(Context as Activity, regularBoldButtons);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var zawgyiRegularTextViews = new List<TextView>
                {
                    view.FindViewById<TextView>(Resource.Id.bookTitle),
                    view.FindViewById<TextView>(Resource.Id.purchaseDateTitle),
                    view.FindViewById<TextView>(Resource.Id.purchaseDate),
                    view.FindViewById<TextView>(Resource.Id.txtLastRead)
                };
                FontHelper.ChangeFontToZawgyiRegular(Context as Activity, zawgyiRegularTextViews);

                var zawgyiRegularBoldButtons = new List<Button>
                {
                    view.FindViewById<Button>(Resource.Id.btnDownloadBook),
                    view.FindViewById<Button>(Resource.Id.btnReadBook),
                    view.FindViewById<Button>(Resource.Id.btnExpiredProductPackNewVersion),
                    view.FindViewById<Button>(Resource.Id.btnDownloadProductPackNewVersion)
                };
                FontHelper.ChangeButtonFontToZawgyiRegularBold(Context as Activity, zawgyiRegularBoldButtons);
            }
        }

        /// <summary>
        /// Receives progress for any book and updates only the matching row currently attached
        /// under parentView.
        /// </summary>
        private void DataManagerOnDownloadProgress(int bookId, float progress)
        {
            // Once the activity is finishing or destroyed, the handler unsubscribes itself so
            // later events stop reaching this adapter.
            if (context == null || context.IsFinishing || context.IsDestroyed)
            {
                DataLib.DataManager.OnDownloadProgressChanged -= DataManagerOnDownloadProgress;
                return;
            }

            // If it doesn't exist, just don't care
            if (items?.All(x => x.productID != bookId) ?? false)
                return;

            // We need to find out which view we're dealing with
            if (parentView == null)
                return;

            // We could do things by storing the
            // view in a dict(or similar) keyed
            // by the ID, but the simple way is just
            // to find the view in the current one
            View targetView = null;
            // Scans only the rows currently attached to the list. A book whose row is scrolled
            // off-screen gets no update until GetView binds it again.
            for (int i = 0; i < parentView.ChildCount; i++)
            {
                targetView = parentView.GetChildAt(i);
                if (targetView == null)
                    continue;

                if ((int) targetView.Tag == bookId)
                    break;
            }

            if (targetView == null)
                return;

            // When no child matches, the loop leaves targetView as the last child, so the tag is
            // checked again here before any update.
            if ((int) targetView.Tag != bookId)
                return;

            var btnDownload = targetView.FindViewById<Button>(Resource.Id.btnDownloadBook);
            if (btnDownload != null)
            {
                (Context as Activity)?.RunOnUiThread(() =>
                {
                    ((TextView) btnDownload).Text = $"{progress}%";
                    // No forceReset is passed, so the percentage text stays while downloading.
                    // Once the book counts as downloaded, the row switches to read and delete.
                    SetProductAccessState(targetView, bookId);
                });
            }
        }
    }
}
