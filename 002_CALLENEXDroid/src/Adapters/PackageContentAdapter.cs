/*
 * Backs a list of one package's product books with rows that show a title, thumbnail, author or
 * issue details, and download, read and delete buttons. GetView fills each row and tags its root
 * view with the parsed product ID, and every click handler gets that ID back by walking four
 * parents up from the clicked button, so the row layout's nesting depth must not change.
 * SetProductAccessState picks the visible buttons from DataManager's downloaded and in-progress
 * state, and GetView, DownloadProduct and the download-progress callback all use it. The
 * constructor subscribes to DataManager.OnDownloadProgressChanged, and the callback finds the
 * matching row among the current children of parentView by tag to show its percentage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.Activities;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.Droid.Fragments;
using Android.Support.Design.Widget;
using Microsoft.AppCenter.Crashes;

namespace CALLENEX.Droid.Adapters
{
    public class PackageContentAdapter : BaseAdapter<ProductBook>
    {
        protected Activity context;
        protected List<ProductBook> DataSource;
        /// <summary>
        /// These three button fields are overwritten on every GetView call, so they only ever refer
        /// to the row bound most recently; the click handlers work from their sender instead.
        /// </summary>
        private Button btnDownload;
        private Button btnRead;
        private ImageView btnDelete;
        /// <summary>
        /// The parent passed to the latest GetView call; the progress callback searches its
        /// children for the row to update and does nothing until GetView has run once.
        /// </summary>
        private ViewGroup parentView;
        /// <summary>
        /// The row currently being bound; AddNecessoryFonts reads this field, so it must be
        /// assigned before that call in GetView.
        /// </summary>
        private View view;
        /// <summary>
        /// When true, the first row may show the currently-reading label (see GetView).
        /// </summary>
        private bool showCurrentlyReading;
        /// <summary>
        /// Package ID passed along to DataManager when downloading, reading and logging time for
        /// products of this adapter.
        /// </summary>
        private string packId;
        public override int Count => DataSource.Count();

        /// <summary>
        /// ElementAtOrDefault makes an out-of-range position return null instead of throwing.
        /// </summary>
        public override ProductBook this[int position] => DataSource.ElementAtOrDefault(position);

        public PackageContentAdapter(Activity context, int textViewResourceId,
                         List<ProductBook> objects, bool showCurrentlyReading, string packId) 
        {
            DataSource = objects;
            this.context = context;
            // Removing before adding keeps a handler of this instance from being attached twice;
            // the subscription keeps the adapter reachable until the callback unsubscribes once
            // the activity is finishing or destroyed.
            CALLENEX.DataLib.DataManager.OnDownloadProgressChanged -= DataManagerOnDownloadProgress;
            CALLENEX.DataLib.DataManager.OnDownloadProgressChanged += DataManagerOnDownloadProgress;
            this.showCurrentlyReading = showCurrentlyReading;
            this.packId = packId;

            NotifyDataSetChanged();
        }

        public override long GetItemId(int position)
        {
            // The ID is just the position, so it shifts for later rows after a delete and does not
            // identify a product.
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            parentView = parent;
            // A recycled convertView keeps the state of the row it last showed, which is why every
            // branch below sets visibility and text explicitly rather than relying on layout
            // defaults.
            view = convertView ??
                           context.LayoutInflater.Inflate(Resource.Layout.PackageContentCarouselItem, parent, false);
            ProductBook item = DataSource.ElementAtOrDefault(position);
            // A position past the end returns the view untouched, which may still hold a recycled
            // row's content.
            if (item == null)
                return view;

            view.FindViewById<TextView>(Resource.Id.textview_carousal_book_title).Text = FontHelper.GetLocaleString(item?.Title);

            //Set download status
            SetProductAccessState(view, int.Parse(item.ID), true);

            ImageHelper.SetImage(view.FindViewById<ImageView>(Resource.Id.imageview_carousel_item_book_image), item.Thumbnail,
                item.ID,context, "");

            // CALLENEX-613 getting currently reading for first position
            if (position == 0 && view.FindViewById<Button>(Resource.Id.btn_read).Visibility == ViewStates.Visible && showCurrentlyReading && item.last_read !=null)
            {
                view.FindViewById<TextView>(Resource.Id.textViewCurrentlyReading).Visibility = Android.Views.ViewStates.Visible;
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.textViewCurrentlyReading).Visibility = Android.Views.ViewStates.Gone;
            }

            AddNecessoryFonts();

            TextView txtBKSubInfo = view.FindViewById<TextView>(Resource.Id.textview_carousel_item_subtext);
            // Books are matched by category name "books" in any case or by category code "152";
            // they show "By" plus the author and hide the month and issue views, while every other
            // category shows date, volume and issue.
            if (item.Category.ToLower().Equals("books") || item.Category.Equals("152"))
            {
                txtBKSubInfo.Text = context.Resources.GetString(Resource.String.MyBooks_Fragment_Text_By) + " " + FontHelper.GetLocaleString(item?.Author);
                var txtBKMonth2 = view.FindViewById<TextView>(Resource.Id.textview_carousel_item_month);
                txtBKMonth2.Visibility = ViewStates.Gone;
                var txtBKIssue2 = view.FindViewById<TextView>(Resource.Id.textview_carousel_item_issue);
                txtBKIssue2.Visibility = ViewStates.Gone;
            }
            else
            {
                // When month or year is "0", the subtext is cleared.
                if (item.BKMonth != "0" && item.BKYear != "0")
                {
                    txtBKSubInfo.Text = item.BKMonth + "/" + item.BKYear;
                }
                else
                {
                    txtBKSubInfo.Text = "";
                }

                // Volume and issue are shown only when both are present; for example volume "3"
                // and issue "12" give " | " + volume label + ": 3 | " and issue label + ": 12",
                // and if either is empty both views are hidden.
                if (!string.IsNullOrEmpty(item.BKVolume) && !string.IsNullOrEmpty(item.BKIssue))
                {
                    var txtBKMonth2 = view.FindViewById<TextView>(Resource.Id.textview_carousel_item_month);
                    txtBKMonth2.Visibility = ViewStates.Visible;
                    txtBKMonth2.Text = " | " + context.Resources.GetString(Resource.String.MyBooks_Fragment_Text_Volume) + ": " + item.BKVolume + " | ";

                    var txtBKIssue2 = view.FindViewById<TextView>(Resource.Id.textview_carousel_item_issue);
                    txtBKIssue2.Visibility = ViewStates.Visible;
                    txtBKIssue2.Text = context.Resources.GetString(Resource.String.MyBooks_Fragment_Text_Issue) + ": " + item.BKIssue;
                }
                else
                {
                    view.FindViewById<TextView>(Resource.Id.textview_carousel_item_month).Visibility = ViewStates.Gone;
                    view.FindViewById<TextView>(Resource.Id.textview_carousel_item_issue).Visibility = ViewStates.Gone;
                }
            }


            // The tag is a boxed int; ReadBook, DeleteProduct, DownloadProduct and the progress
            // callback all cast it back with (int).
            view.Tag = int.Parse(item.ID);

            btnDelete = view.FindViewById<ImageView>(Resource.Id.btn_delete_product);
            // Removing before adding stops a recycled row from piling up handlers, which would
            // otherwise fire once per bind; the same pattern is used for the download and read
            // buttons.
            btnDelete.Click -= DeleteProduct;
            btnDelete.Click += DeleteProduct;

            btnDownload = view.FindViewById<Button>(Resource.Id.btn_bookdowload);
            btnDownload.Click -= DownloadProduct;
            btnDownload.Click += DownloadProduct;

            btnRead = view.FindViewById<Button>(Resource.Id.btn_read);
            btnRead.Click -= ReadBook;
            btnRead.Click += ReadBook;

            return view;

        }

        /// <summary>
        /// Online, it asks DataManager.DownloadProduct for the product, logs the tap, stamps
        /// last_read on the matching entry of PackageContentLayout.allProducts, records time spent
        /// and takes the extension from the result; offline, it uses the local DataSource item and
        /// the stored extension. Either way it then opens BookReader with the book's ID, title,
        /// type, category and package flag as extras.
        /// </summary>
        private async void ReadBook(object sender, EventArgs e)
        {
            Button btnView = sender as Button;
            // Four Parent steps lead from the button to the row root whose Tag GetView set to the
            // product ID.
            int productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;
            ProductBook book = new ProductBook();
            string Extension = "";

            if (NetworkHelper.IsNetworkAvailable())
            {
                book = await DataManager.DownloadProduct(packId, productId.ToString(), DataSource.FirstOrDefault(x => x.ID == productId.ToString()));
                AnalyticsHelper.TappedOnReadFromMyBooks(book?.Title, "Clicked from My books page");
                PackageContentLayout.allProducts.FirstOrDefault(x => x.ID == productId.ToString()).last_read = DateTime.Now.ToString();
                DataManager.UpdateTimeSpentOnProduct(packId, book.ID, book.Category);
                Extension = book.extension;
            } else {
                book = DataSource.FirstOrDefault(x => x.ID == productId.ToString());
                Extension = await DataManager.GetBookExtension(book.ID);
            }

            if (book == null)
                return;

            MyBooksSection.currentSectionWhenJumpedToReader = 2;
            Intent intent = new Intent(context, typeof(BookReader));
            intent.PutExtra("BookId", book.ID);
            intent.PutExtra("BookName", book.Title);
            // The extension is passed in upper case, and a null extension stays null through the
            // ?. operator.
            intent.PutExtra("BookType", Extension?.ToUpper());
            intent.PutExtra("BookCategory", book.Category);
            intent.PutExtra("InPackage", book.InPackage);
            context.StartActivity(intent);
        }

        /// <summary>
        /// Sets a row's buttons for one of three states: downloaded (read shown, download hidden,
        /// delete enabled), in progress (download shown but disabled, read hidden, delete
        /// disabled), or not started (download shown and enabled with a language-specific label).
        /// Null views are ignored.
        /// </summary>
        public static void SetProductAccessState(View view, int id, bool forceReset = false)
        {
            if (view == null)
                return;
            
            // The downloaded check comes first, so a book that is both downloaded and has a
            // progress entry is treated as downloaded.
            bool success = DataManager.IsBookDownloaded(id.ToString());
            bool reading = DataManager.GetBookDownloadProgress(id.ToString()) != null;

            //Downloaded
            if (success)
            {
                view.FindViewById<Button>(Resource.Id.btn_bookdowload).Visibility = ViewStates.Gone;
                view.FindViewById<ImageView>(Resource.Id.btn_delete_product).Enabled = true;
                view.FindViewById<Button>(Resource.Id.btn_read).Visibility = ViewStates.Visible;
                return;
            }

            if (reading)
            {
                //In process
                if (forceReset || view.FindViewById<Button>(Resource.Id.btn_bookdowload).Visibility == ViewStates.Visible)
                {
                    view.FindViewById<Button>(Resource.Id.btn_bookdowload).Visibility = ViewStates.Visible;
                    view.FindViewById<ImageView>(Resource.Id.btn_delete_product).Enabled = false;
                    view.FindViewById<Button>(Resource.Id.btn_read).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.btn_bookdowload).Enabled = false;

                    // Only a forced reset writes the downloaded_percent text; the progress
                    // callback passes false so its own "NN%" text, set just before this call, is
                    // kept.
                    if (forceReset)
                        ((TextView) view.FindViewById<Button>(Resource.Id.btn_bookdowload)).Text = Android.App.Application.Context.Resources.GetString(Resource.String.downloaded_percent);
                }
            }
            else
            {
                //Not downloaded or in process
                view.FindViewById<Button>(Resource.Id.btn_bookdowload).Visibility = ViewStates.Visible;
                view.FindViewById<ImageView>(Resource.Id.btn_delete_product).Enabled = true;
                view.FindViewById<Button>(Resource.Id.btn_read).Visibility = ViewStates.Gone;
                view.FindViewById<Button>(Resource.Id.btn_bookdowload).Enabled = true;

                // "English" gets the literal DOWNLOAD label; any other selected language gets the
                // fixed alternative string below.
                if (FontHelper.selectedLanguage == "English")
                {
                    ((TextView) view.FindViewById<Button>(Resource.Id.btn_bookdowload)).Text = "DOWNLOAD";
                }
                else
                {
                    ((TextView) view.FindViewById<Button>(Resource.Id.btn_bookdowload)).Text = "ဒေါင်းလုပ်ရယူသည်။";
                }
            }
        }

        /// <summary>
        /// Chooses a dialog typeface by language (null for any other language), shows an
        /// information dialog and stops when there is no network, and otherwise asks for
        /// confirmation before removing the product on the server and locally.
        /// </summary>
        private void DeleteProduct(object sender, EventArgs e)
        {
            Typeface font = null;

            if (FontHelper.selectedLanguage.Equals("English"))
            {
                font = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                font = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            AlertDialog.Builder alert = new AlertDialog.Builder(context);
            alert.SetCancelable(false);

            if (!NetworkHelper.IsNetworkAvailable())
            {
                alert.SetTitle(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.alert_dialog_title_information)));
                alert.SetMessage(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.delete_product_alert_message_no_connection)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.dialog_positive_ok)), (senderAlert, args) =>
                {
                });
                // The dialog is shown through RunOnUiThread, as in the other handlers of this
                // adapter.
                context.RunOnUiThread(() => { alert.Show(); });

                return;
            }

            var senderButton = sender as ImageView;
            int productId = (int)((View)senderButton?.Parent?.Parent?.Parent?.Parent).Tag;
            // The row's item is found by its ID string, so the later RemoveAt works on the same
            // object the user tapped.
            var currentItem = DataSource.FirstOrDefault(x => x.ID.Equals(productId.ToString()));

            AnalyticsHelper.TappedOnDeleteFromMyBooks(FontHelper.GetLocaleString(currentItem?.Title));

            alert.SetTitle(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.delete_product_alert_title)));
            alert.SetMessage(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.delete_product_alert_msg)));
            // The delete action is wired to the negative button, which is labelled with the OK
            // string; the positive button, labelled with the alert_dialog_negative string, only
            // closes the dialog.
            alert.SetNegativeButton(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.dialog_positive_ok)), async (senderAlert, arguments) =>
            {

                ProgressDialog progressDialog = new ProgressDialog(context, Resource.Style.MyTheme);
                progressDialog.SetMessage("Deleting...");
                progressDialog.SetCancelable(false);
                progressDialog.Show();

                var newResponse = await DataManager.RemoveProduct(productId.ToString());

                // Only a first result with code 1 removes the item from DataSource and refreshes
                // the list, while the flag and the local DeleteBook call below run whatever the
                // server returned.
                if(newResponse?.Result[0]?.code == 1)
                {
                    DataSource.RemoveAt(DataSource.IndexOf(currentItem));
                    NotifyDataSetChanged();
                }

                PackageContentLayout.backFromPDP = true;
                DataManager.DeleteBook(productId.ToString());

                progressDialog.Dismiss();
            });
            alert.SetPositiveButton(FontHelper.TypefaceMethod(font, context.Resources.GetString(Resource.String.alert_dialog_negative)), (sendAlert, arguments) => { });
            context.RunOnUiThread(() => { alert.Show(); });
        }

        /// <summary>
        /// Offline, it shows the same no-connection dialog as DeleteProduct and returns. Online, it
        /// fetches the product and, if it has a download URL, logs the tap and an event, requests
        /// the book content, stamps last_download_read, switches the button text and starts the
        /// download; without a URL it shows a "Product is not available" dialog.
        /// </summary>
        async void DownloadProduct(object sender, EventArgs e)
        {
            if (!NetworkHelper.IsNetworkAvailable())
            {
                Android.Graphics.Typeface font = null;
                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    font = Typeface.CreateFromAsset(context.Assets,
                        "fonts/DINRg.ttf");
                }
                else if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    font = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                }

                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(font,
                    context.Resources.GetString(Resource.String.alert_dialog_title_information)));
                alert.SetMessage(FontHelper.TypefaceMethod(font,
                    context.Resources.GetString(Resource.String.delete_product_alert_message_no_connection)));
                alert.SetPositiveButton(FontHelper.TypefaceMethod(font,
                    context.Resources.GetString(Resource.String.dialog_positive_ok)), (senderAlert, args) =>
                {
                });
                context.RunOnUiThread(() => { alert.Show(); });

                return;
            }
            ProductBook book;
            var btnView = sender as Button;
            int productId = (int)((View)btnView?.Parent?.Parent?.Parent?.Parent).Tag;
            book = await DataManager.DownloadProduct(packId, productId.ToString(), DataSource.FirstOrDefault(x => x.ID == productId.ToString()));
            

            if (!string.IsNullOrEmpty(book.Downloadurl))
            {

                AnalyticsHelper.TappedOnDownloadFromMyBooks(book?.Title);
                DataManager.LogEvent("14", null,
                    book?.Category,
                    null, productId.ToString(), "3");
                DataManager.GetBookContentUsingProductCode(packId, book.ID);
                PackageContentLayout.allProducts.FirstOrDefault(x => x.ID == productId.ToString()).last_download_read =
                    DateTime.Now.ToString();

                // The button text changes before the download starts so the row shows the
                // percentage label at once.
                context.RunOnUiThread(() => { ((TextView) btnView).Text = context.Resources.GetString(Resource.String.downloaded_percent); });

                try
                {
                    // Exceptions thrown by this call are sent to App Center Crashes and not
                    // rethrown, so the row refresh below is skipped in that case.
                    DataManager.DownloadBookForPackage(book);

                    context.RunOnUiThread(() =>
                    {
                        // No forced reset here, so the percentage text set just above is left in
                        // place.
                        SetProductAccessState(
                            (btnView?.Parent?.Parent?.Parent?.Parent) as ViewGroup,
                            productId);
                    });
                }
                catch (Exception exception)
                {
                    Crashes.TrackError(exception);
                }
            }
            else
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(context);
                alert.SetCancelable(false);
                alert.SetTitle("Error!!");
                alert.SetMessage("Product is not available.");
                alert.SetPositiveButton("Ok", (senderAlert, args) =>
                {
                });
                context.RunOnUiThread(() => { alert.Show(); });
            }            
        }

        /// <summary>
        /// Applies regular fonts to the row's five text views and bold fonts to its two buttons,
        /// with one font family for English and another for Burmese; any other language leaves the
        /// fonts as they are.
        /// </summary>
        private void AddNecessoryFonts()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var allTitleText = new List<TextView>();
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textview_carousal_book_title));
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textViewCurrentlyReading));
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textview_carousel_item_subtext));
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textview_carousel_item_month));
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textview_carousel_item_issue));
                FontHelper.ChangeFontToRegular(context, allTitleText);

                var allButtons = new List<Button>();
                allButtons.Add(view.FindViewById<Button>(Resource.Id.btn_bookdowload));
                allButtons.Add(view.FindViewById<Button>(Resource.Id.btn_read));
                FontHelper.ChangeButtonFontToRegularBold(context, allButtons);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var allTitleText = new List<TextView>();
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textview_carousal_book_title));
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textViewCurrentlyReading));
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textview_carousel_item_subtext));
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textview_carousel_item_month));
                allTitleText.Add(view.FindViewById<TextView>(Resource.Id.textview_carousel_item_issue));
                FontHelper.ChangeFontToZawgyiRegular(context, allTitleText);

                var allButtons = new List<Button>();
                allButtons.Add(view.FindViewById<Button>(Resource.Id.btn_bookdowload));
                allButtons.Add(view.FindViewById<Button>(Resource.Id.btn_read));
                FontHelper.ChangeButtonFontToZawgyiRegularBold(context, allButtons);
            }
        }

        /// <summary>
        /// Called for every progress event of DataManager. It unsubscribes once the activity is
        /// gone, ignores books this adapter does not list, finds the on-screen row whose tag equals
        /// bookId and, on the UI thread, writes the percentage and refreshes the row state; for
        /// progress 42.5 the button reads "42.5%".
        /// </summary>
        private void DataManagerOnDownloadProgress(int bookId, float progress)
        {
            if (context == null || context.IsFinishing || context.IsDestroyed)
            {
                CALLENEX.DataLib.DataManager.OnDownloadProgressChanged -= DataManagerOnDownloadProgress;
                return;
            }

            // With a null DataSource, Any gives null, ?? turns it into true and the handler goes
            // on; it only returns when a non-null list lacks the book.
            if (!(DataSource?.Any(x => x.ID.Equals(bookId.ToString())) ?? true))
                return;

            if (parentView == null)
                return;

            View targetView = null;
            // Only the views currently attached to parentView are searched, so a book whose row is
            // scrolled off screen gets no update until GetView binds it again.
            for (int i = 0; i < parentView.ChildCount; i++)
            {
                targetView = parentView.GetChildAt(i);

                if (targetView != null && (int)targetView.Tag == bookId)
                {
                    break;
                }
            }

            if (targetView == null)
                return;


            // If no child matched, the loop leaves targetView at the last child, so the tag is
            // checked again before anything is changed.
            if((int)targetView.Tag != bookId)
                return;

            Button btnDownload = targetView.FindViewById<Button>(Resource.Id.btn_bookdowload);
            if (btnDownload != null)
                context?.RunOnUiThread(() =>
                {
                    btnDownload.Text = progress + "%";
                    SetProductAccessState(targetView, bookId);
                });

        }
    }
}
