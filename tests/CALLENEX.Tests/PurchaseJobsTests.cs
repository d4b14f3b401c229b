using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using CALLENEX.Server;
using Newtonsoft.Json;
using Xunit;
using R = CALLENEX.Droid.Resource;

namespace CALLENEX.Tests
{
    /// <summary>
    /// The jobs that buy, rent, preview and subscribe, and those on subscribed packs, run from the UI.
    /// </summary>
    public class PurchaseJobsTests : JobsTest
    {
        /// <summary>A paid subscription to a pack, monthly ("m") unless told daily ("d"), made before the app starts.</summary>
        private Task Subscribe(string packId, string price, string frequency = "m") =>
            Order("lang_product=en&product_id=" + packId + "&price=" + price + "&purchase_type=3&subscription_type=magazine&product_thumbnail=&frequency=" + frequency);

        /// <summary>
        /// Walks every view under root depth first and matches a TextView only on exact text and
        /// its own Visible state; the visibility of its parents is not checked.
        /// </summary>
        private static bool Shows(View root, string text) => Views(root).OfType<TextView>().Any(t => t.Visibility == ViewStates.Visible && t.Text == text);

        /// <summary>Types the payment code into the code dialog, and closes the success message.</summary>
        private void PayWithCode(int codeField)
        {
            // Dialog is the newest showing AlertDialog, so the code dialog must be on top. The
            // code is looked up by mobile number, unlike Order, which has the transaction id from
            // SendOTPForPayment.
            Dialog.FindViewById<EditText>(codeField).Text = server.Store.PendingPaymentOtpOf(Mobile);
            Answer(DialogButtonType.Positive);
            // After the code is confirmed, Dialog is read again and must now be the success
            // message; the second Answer closes it with its positive button.
            Assert.Equal("Transaction Successful.", Dialog.Message);
            Answer(DialogButtonType.Positive);
        }

        /// <summary>Opens the first book on Home that is in no pack: its own product page.</summary>
        private static IndivialProductPDP OpenBook(MainActivity main)
        {
            // Takes the first view whose direct parent is a RecyclerView, which is a carousel
            // item, and whose part-of-pack badge is Gone. Every such item met before the match
            // must contain imgPartOfPack for the lookup to succeed.
            Tap(Views(main.FindViewById(R.Id.booksListview)).First(v => v.Parent is Android.Support.V7.Widget.RecyclerView && v.FindViewById(R.Id.imgPartOfPack).Visibility == ViewStates.Gone));
            return Assert.IsType<IndivialProductPDP>(AndroidHost.CurrentActivity);
        }

        /// <summary>
        /// Product pages get their product as JSON in the "OBJECT" extra, so assertions compare
        /// against the same data the page was opened with.
        /// </summary>
        private static ProductBook ProductOf(Activity page) => JsonConvert.DeserializeObject<ProductBook>(page.Intent.GetStringExtra("OBJECT"));

        private static void OpenMyBooksTab(MainActivity main, string tab)
        {
            Tap(main.FindViewById(R.Id.my_books_layout));
            TapTab(main, tab);
        }

        /// <summary>
        /// Finds a tab by its label and clicks the label's parent, so the label's direct parent
        /// must be the clickable tab view; First throws if no label matches.
        /// </summary>
        private static void TapTab(MainActivity main, string tab) => Tap((View)Views(main.FindViewById(R.Id.tabs)).OfType<TextView>().First(t => t.Text == tab).Parent);

        [Fact]
        public async Task BookIsAddedToMyBooksOnlyOnceItsPaymentIsVerified()
        {
            await SignIn();
            var main = StartHome();
            var page = OpenBook(main);
            var title = page.FindViewById<TextView>(R.Id.activityTitle).Text;

            // With payments failing, which is the default here, confirming the buy dialog ends on
            // the fail dialog, and the server still lists no product for the user.
            Tap(page.FindViewById(R.Id.btnBuy));
            Answer(DialogButtonType.Positive);
            Assert.Equal(page.Resources.GetString(R.String.fail), Dialog.TitleText);
            Assert.Empty(await App.DataManager.UpdateMyProducts());
            Answer(DialogButtonType.Positive);

            // The second attempt on the same page succeeds once payments are allowed, and only
            // then does the book reach My Books.
            server.Options.PaymentsSucceed = true;
            Tap(page.FindViewById(R.Id.btnBuy));
            Answer(DialogButtonType.Positive);
            PayWithCode(R.Id.txtOTP);

            // A bought book returns the user to the same MainActivity instance. This differs from
            // the pack theory, where a new MainActivity is expected.
            Assert.Same(main, AndroidHost.CurrentActivity);
            Assert.True(AndroidHost.RunUntil(() => Shows(main.FindViewById(R.Id.purchasedListView), title), 10000));
        }

        [Fact]
        public async Task MagazineIssueIsBoughtOnItsPageFromThePack()
        {
            await SignIn();
            server.Options.PaymentsSucceed = true;
            var main = StartHome();
            Tap(main.FindViewById(R.Id.btnFragMagazinePack));
            // Waits for more than one chapter row so that position 1 exists before it is clicked.
            Assert.True(AndroidHost.RunUntil(() => main.FindViewById<ListView>(R.Id.lvChapters)?.ChildCount > 1, 10000));
            Assert.True(main.FindViewById<ListView>(R.Id.lvChapters).PerformItemClick(1));
            AndroidHost.RunUntilIdle(5000);

            var page = Assert.IsType<PackProductPDP>(AndroidHost.CurrentActivity);
            Tap(page.FindViewById(R.Id.ThirdRadioButton));
            Tap(page.FindViewById(R.Id.btnSubscribe));
            Answer(DialogButtonType.Positive);
            PayWithCode(R.Id.txtOTP);

            Assert.Same(main, AndroidHost.CurrentActivity);
            // The expected title is read from the page's intent after the app has returned to the
            // main screen.
            Assert.True(AndroidHost.RunUntil(() => Shows(main.FindViewById(R.Id.purchasedListView), ProductOf(page).Title), 10000));
        }

        [Fact]
        public async Task FreeMagazineIssueIsTakenOnItsPageWithoutBilling()
        {
            await SignIn();
            var main = StartHome();
            main.FindViewById<AutoCompleteTextView>(R.Id.ac_searchEdit).Text = "Tech Today - Issue 21";
            Tap(main.FindViewById(R.Id.img_find));
            // The search text is an exact issue title and the test expects exactly one result row,
            // whose know-more button opens the issue page.
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity.FindViewById<ListView>(R.Id.searchListView)?.ChildCount == 1, 10000));
            Tap(AndroidHost.CurrentActivity.FindViewById<ListView>(R.Id.searchListView).GetChildAt(0).FindViewById(R.Id.knowMore));

            var page = Assert.IsType<PackProductPDP>(AndroidHost.CurrentActivity);
            Tap(page.FindViewById(R.Id.ThirdRadioButton));
            // No dialog is answered after Subscribe, so the free issue must be taken without any
            // billing code.
            Tap(page.FindViewById(R.Id.btnSubscribe));

            // Checks on the server rather than on screen that pack id "2011" now appears among the
            // user's products.
            Assert.Contains("2011", (await App.DataManager.UpdateMyProducts()).Select(p => p.Product_Pack_ID));

            // An issue whose package count is 0 opens on the buy row, as one with no count does.
            var product = ProductOf(page);
            product.InPackage = "0";
            var intent = new Intent(page, typeof(PackProductPDP));
            intent.PutExtra("OBJECT", JsonConvert.SerializeObject(product));
            AndroidHost.RunOnMain(() => page.StartActivity(intent));
            AndroidHost.RunUntilIdle(5000);
            var outOfPack = Assert.IsType<PackProductPDP>(AndroidHost.CurrentActivity);
            Assert.NotSame(page, outOfPack);
            Assert.True(outOfPack.FindViewById<RadioButton>(R.Id.ThirdRadioButton).Checked);
            Assert.Equal(ViewStates.Gone, outOfPack.FindViewById(R.Id.FirstRadioButtonOuter).Visibility);
        }

        /// <summary>
        /// Runs without signing in. Beyond the URL's prefix, it fetches the URL over real HTTP to
        /// check that the server returns a non-empty body for it.
        /// </summary>
        [Fact]
        public async Task PreviewOpensTheBookInTheWebReader()
        {
            var page = OpenBook(StartHome());
            var product = ProductOf(page);

            Tap(page.FindViewById(R.Id.btnPreview));

            var preview = Assert.IsType<PreviewActivity>(AndroidHost.CurrentActivity);
            Assert.Equal(product.Title, preview.FindViewById<TextView>(R.Id.productTitle).Text);
            var url = preview.FindViewById<WebView>(R.Id.webView).Url;
            Assert.StartsWith(server.BaseAddress + "ereader/?bookId=" + product.ID + "&", url);
            using (var client = new System.Net.Http.HttpClient())
                Assert.NotEmpty(await client.GetByteArrayAsync(url));
        }

        /// <summary>
        /// Each row names the Home tab, its subscribe button, the code field of its payment dialog,
        /// and the pack name expected on screen and in My Books.
        /// </summary>
        [Theory]
        [InlineData(R.Id.btnFragMagazinePack, R.Id.btnSubscribePack, R.Id.editValue, "Magazine Pack")]
        [InlineData(R.Id.btnFragJournalPack, R.Id.daily_monthly_button, R.Id.otpText, "Journal Pack")]
        [InlineData(R.Id.btnFragEBookCombo, R.Id.buy_book_package_btn, R.Id.et_OTP, "Book Pack")]
        public async Task PackIsSubscribedFromItsHomeTab(int tab, int subscribe, int codeField, string pack)
        {
            var main = StartHome();
            Tap(main.FindViewById(tab));
            // Waits until both the subscribe button is visible and the pack name is shown in the
            // main fragment, because the tab fills in after the tap.
            Assert.True(AndroidHost.RunUntil(() => main.FindViewById(subscribe)?.Visibility == ViewStates.Visible && Shows(main.FindViewById(R.Id.mainFragment), pack), 10000));
            Tap(main.FindViewById(subscribe));
            // While signed out, subscribing opens Login instead of billing; Back returns to Home,
            // and the button must be enabled again for the retry.
            Assert.IsType<Login>(AndroidHost.CurrentActivity);
            AndroidHost.Back();
            AndroidHost.RunUntilIdle(5000);
            Assert.True(main.FindViewById(subscribe).Enabled);
            await SignIn();
            server.Options.PaymentsSucceed = true;

            Tap(main.FindViewById(subscribe));
            Answer(DialogButtonType.Positive);
            PayWithCode(codeField);

            var myBooks = Assert.IsType<MainActivity>(AndroidHost.CurrentActivity);
            // A subscribed pack opens My Books in a new MainActivity, not the one Home ran in.
            Assert.NotSame(main, myBooks);
            Assert.True(AndroidHost.RunUntil(() => Shows(myBooks.FindViewById(R.Id.tabs), "Subscribed"), 10000));
            TapTab(myBooks, "Subscribed");
            Assert.True(Shows(myBooks.FindViewById(R.Id.subscribedlist), pack));
        }

        [Fact]
        public async Task SubscribedPackItemIsDownloadedReadAndRemovedInThePack()
        {
            await SignIn();
            await Subscribe("503", "2000");
            var main = StartHome();
            OpenMyBooksTab(main, "Subscribed");
            // The setup subscription must show in the Subscribed tab: the no-records view is
            // hidden.
            Assert.Equal(ViewStates.Gone, main.FindViewById(R.Id.norecords).Visibility);
            Tap(main.FindViewById(R.Id.viewPackBtn));

            var pack = Assert.IsType<PackageContentLayout>(AndroidHost.CurrentActivity);
            var row = pack.FindViewById<ListView>(R.Id.listOfBookPackage).GetChildAt(0);
            var title = row.FindViewById<TextView>(R.Id.textview_carousal_book_title).Text;
            Tap(row.FindViewById(R.Id.btn_bookdowload));
            // Read appears only after the download finishes, so the test waits for it before
            // tapping.
            Assert.True(AndroidHost.RunUntil(() => row.FindViewById(R.Id.btn_read).Visibility == ViewStates.Visible, 10000));
            Tap(row.FindViewById(R.Id.btn_read));

            var reader = Assert.IsType<BookReader>(AndroidHost.CurrentActivity);
            Assert.Equal(title, reader.Intent.GetStringExtra("BookName"));
            Assert.False(string.IsNullOrEmpty(reader.Intent.GetStringExtra("InPackage")));
            Assert.True(App.DataManager.IsBookDownloaded(reader.Intent.GetStringExtra("BookId")));

            AndroidHost.Back();
            AndroidHost.RunUntilIdle();
            Tap(pack.FindViewById<ListView>(R.Id.listOfBookPackage).GetChildAt(0).FindViewById(R.Id.btn_delete_product));
            // The removal prompt is answered with its negative button; the row must then leave the
            // open pack list.
            Answer(DialogButtonType.Negative);
            Assert.True(AndroidHost.RunUntil(() => !AndroidHost.ShowingDialogs.Any()));
            Assert.False(Shows(pack.FindViewById(R.Id.listOfBookPackage), title));
            AndroidHost.Back();
            AndroidHost.RunUntilIdle();
            Tap(main.FindViewById(R.Id.viewPackBtn));
            // On reopening, the pack lists the removed item again exactly once, with download
            // shown and read hidden. Removing deletes the download, not the item from the pack.
            row = Children(AndroidHost.CurrentActivity.FindViewById<ListView>(R.Id.listOfBookPackage)).Single(r => Shows(r, title));
            Assert.Equal((ViewStates.Visible, ViewStates.Gone), (row.FindViewById(R.Id.btn_bookdowload).Visibility, row.FindViewById(R.Id.btn_read).Visibility));
        }

        [Fact]
        public async Task RunningPackIsUnsubscribedFromMyBooks()
        {
            await SignIn();
            await Subscribe("503", "2000");
            var main = StartHome();
            OpenMyBooksTab(main, "Subscribed");

            Tap(main.FindViewById(R.Id.unSubscribeBtn));
            Answer(DialogButtonType.Positive);

            // After unsubscribing, the server's only product for the user has Subscribe_Status
            // "3". The unsubscribe button is hidden, and the success message is left showing.
            Assert.Equal("3", (await App.DataManager.UpdateMyProducts()).Single().Subscribe_Status);
            Assert.Equal(ViewStates.Gone, main.FindViewById(R.Id.unSubscribeBtn).Visibility);
            Assert.Equal(main.Resources.GetString(R.String.successText), Dialog.Message);
        }

        [Fact]
        public async Task SuspendedPackIsRenewedFromMyBooks()
        {
            await SignIn();
            await Subscribe("502", "200", "d");
            // Makes the server fail the daily charge for pack 502, so My Books shows the renew
            // button instead of unsubscribe.
            Assert.True(server.Store.FailDailyCharge(Mobile, "502"));
            var main = StartHome();
            OpenMyBooksTab(main, "Subscribed");

            var renew = main.FindViewById(R.Id.subscribeBtn);
            Assert.Equal(ViewStates.Visible, renew.Visibility);
            Tap(renew);
            // Declining the renew prompt, and a renewal whose payment fails, must each leave the
            // button enabled for another try.
            Answer(DialogButtonType.Negative);
            Assert.True(renew.Enabled);
            Tap(renew);
            Answer(DialogButtonType.Positive);
            Assert.StartsWith("Not paid", Dialog.Message);
            Answer(DialogButtonType.Positive);
            Assert.True(renew.Enabled);

            server.Options.PaymentsSucceed = true;
            Tap(renew);
            Answer(DialogButtonType.Positive);
            PayWithCode(R.Id.enteredOtp);
            var pack = (await App.DataManager.UpdateMyProducts()).Single();
            // After a paid renewal, the daily pack's server record must read exactly these values,
            // sub_frequency included.
            Assert.Equal(("502", "1", "1", 2), (pack.Product_Pack_ID, pack.Content_Access, pack.Subscribe_Status, pack.sub_frequency));
        }
    }
}
