using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Fragments;
using CALLENEX.Droid.Helpers;
using CALLENEX.Server;
using Xunit;
using R = CALLENEX.Droid.Resource;

namespace CALLENEX.Tests
{
    /// <summary>
    /// The account jobs run from the UI: sign-in, sign-out, wishlist, settings, profile and the static pages.
    /// </summary>
    public class AccountJobsTests : JobsTest
    {
        private static void Tap(Activity activity, int id) => Tap(activity.FindViewById(id));

        private static string Shown(Activity activity, int id) => activity.FindViewById<TextView>(id).Text;

        // A guest taps My Books, the carrier finds no number, so the number and the OTP are typed.
        // Offline, Home's My Books tab only says so, and can be tapped again once that is answered.
        [Fact]
        public void GuestSignsInWithOtpFromMyBooksTab()
        {
            var main = StartApp();
            AndroidHost.NetworkUp = false;
            Tap(main, R.Id.btn_fragBooks);
            Answer(DialogButtonType.Positive);
            Assert.True(main.FindViewById(R.Id.btn_fragBooks).Enabled);
            AndroidHost.NetworkUp = true;
            Tap(main, R.Id.my_books_layout);

            var login = Assert.IsType<Login>(AndroidHost.CurrentActivity);
            login.FindViewById<EditText>(R.Id.txtMobile).Text = Mobile;
            Tap(login, R.Id.btnNext);
            login.FindViewById<EditText>(R.Id.txtOTP).Text = server.Store.PendingOtp(Mobile);
            Tap(login, R.Id.btnLogin);

            Assert.Same(main, AndroidHost.CurrentActivity);
            Assert.True(App.DataManager.IsLoggedIn);
            Assert.Equal(Mobile, Shown(main, R.Id.login_name));
        }

        // The HE page: the carrier's number is shown; the HE sign-in is refused, so the same number gets an OTP.
        [Fact]
        public void CarrierNumberSignsInWithOtpWhenHeIsRefused()
        {
            var main = StartApp();
            var intent = new Intent(main, typeof(UserLogin));
            intent.PutExtra("UserMobile", Mobile);
            AndroidHost.RunOnMain(() => main.StartActivity(intent));
            AndroidHost.RunUntilIdle(5000);

            var login = Assert.IsType<UserLogin>(AndroidHost.CurrentActivity);
            Assert.Equal(Mobile, Shown(login, R.Id.txtMobile));
            Tap(login, R.Id.btnLogin);
            Assert.Equal(ViewStates.Visible, login.FindViewById(R.Id.OTPLayout).Visibility);
            login.FindViewById<EditText>(R.Id.txtOTP).Text = server.Store.PendingOtp(Mobile);
            Tap(login, R.Id.btnLogin);

            Assert.Same(main, AndroidHost.CurrentActivity);
            Assert.Equal(Mobile, Shown(main, R.Id.login_name));
        }

        // The drawer's Login entry of a signed-in user asks, logs out and goes Home as a guest, who owns none of the user's books.
        [Fact]
        public async Task SignedInUserLogsOutFromDrawer()
        {
            await SignIn();
            await App.DataManager.BuyFreeProduct("1002");
            await App.DataManager.UpdateMyProducts();
            var main = StartApp();
            Drawer(main, "Login");
            Answer(DialogButtonType.Negative);
            Answer(DialogButtonType.Positive);

            Assert.False(App.DataManager.IsLoggedIn);
            Assert.Equal(main.Resources.GetString(R.String.guest_user), Shown(main, R.Id.login_name));
            Assert.IsType<Home>(main.FragmentManager.FindFragmentById(R.Id.content_frame));
            Assert.False(await App.DataManager.CheckUserOwnProduct("1002"));
        }

        // The wishlist shows what was added; a row is removed; a free item goes to My Books.
        [Fact]
        public async Task WishlistRemovesAnItemAndTakesAFreeOne()
        {
            await SignIn();
            await App.DataManager.WishlistPostDeleteFunction("0", "1001");
            await App.DataManager.WishlistPostDeleteFunction("0", "1002");
            var main = StartApp();
            Drawer(main, "My Wishlist");

            var list = main.FindViewById<ListView>(R.Id.mywishlist);
            Assert.Equal(2, list.ChildCount);
            var paid = Row(list, "The River Road");
            Tap(paid.FindViewById(R.Id.btn_buyproduct));
            Answer(DialogButtonType.Positive);
            Answer(DialogButtonType.Positive);
            Assert.True(paid.FindViewById(R.Id.btn_buyproduct).Enabled);
            Tap(paid.FindViewById(R.Id.btn_delete));
            Answer(DialogButtonType.Positive);
            Assert.Equal(1, list.ChildCount);
            Assert.Equal(new[] { "1002" }, (await App.DataManager.GetWishlist("2")).Select(p => p.ID));

            var free = Row(list, "Monsoon Letters");
            Assert.Equal(main.Resources.GetString(R.String.free), ((Button)free.FindViewById(R.Id.btn_buyproduct)).Text);
            Tap(free.FindViewById(R.Id.btn_buyproduct));
            Answer(DialogButtonType.Positive);
            Assert.True(await App.DataManager.IsProductPresentInMyBooks("1002"));
        }

        private static View Row(ListView list, string title)
        {
            return Children(list).Single(v => ((TextView)v.FindViewById(R.Id.txt_title)).Text == title);
        }

        // A guest's My Wishlist goes to sign-in.
        [Fact]
        public void GuestWishlistGoesToSignIn()
        {
            var main = StartApp();
            Drawer(main, "My Wishlist");
            Assert.IsType<Login>(AndroidHost.CurrentActivity);
        }

        // Settings switches the language (Burmese at first start) to English, stored and marked.
        [Fact]
        public void SettingsSwitchesTheLanguage()
        {
            var main = StartApp();
            Assert.Equal("Burmese", FontHelper.selectedLanguage);
            Drawer(main, "Settings");

            var settings = Assert.IsType<Settings>(AndroidHost.CurrentActivity);
            Tap(settings, R.Id.toggleLanguage);
            Assert.Equal("English", App.DataManager.SelectedLanguage);
            Assert.Equal("[:en]", FontHelper.langStartsWith);
            Assert.Equal(settings.Resources.GetString(R.String.mmLanguage), Shown(settings, R.Id.toggleLanguage));
            Assert.True(AndroidHost.SelectOptionsItem(Android.Resource.Id.Home));
            AndroidHost.RunUntilIdle(5000);
            Assert.Same(main, AndroidHost.CurrentActivity);
        }

        // The drawer footer opens the profile; the new name is saved and shown in the drawer.
        [Fact]
        public async Task ProfileRenamesTheUser()
        {
            await SignIn();
            var main = StartApp();
            Tap(main, R.Id.settings_text);

            var profile = Assert.IsType<Profile>(AndroidHost.CurrentActivity);
            Assert.Equal(Mobile, Shown(profile, R.Id.txtMobile));
            profile.FindViewById<EditText>(R.Id.txtUsername).Text = "Aung Aung";
            Tap(profile, R.Id.btnProfileSave);

            Assert.Same(main, AndroidHost.CurrentActivity);
            Assert.Equal("Aung Aung", Shown(main, R.Id.login_name));
            Assert.Equal("Aung Aung", App.DataManager.UserName);
        }

        // About from the drawer, help, privacy and terms from the footer, each the server's page.
        [Fact]
        public void StaticPagesShowTheServersText()
        {
            var main = StartApp();
            Drawer(main, "About us");
            Assert.Equal("About", Shown(AndroidHost.CurrentActivity, R.Id.txtTitle));
            AndroidHost.SelectOptionsItem(Android.Resource.Id.Home);

            foreach (var (id, title) in new[] { (R.Id.tutorial, "Help"), (R.Id.privacy_text, "Privacy"), (R.Id.terms_text, "Terms") })
            {
                Tap(main, id);
                var page = Assert.IsType<StaticPageActivity>(AndroidHost.CurrentActivity);
                Assert.Equal(title, Shown(page, R.Id.txtTitle));
                AndroidHost.SelectOptionsItem(Android.Resource.Id.Home);
                AndroidHost.RunUntilIdle(5000);
                Assert.Same(main, AndroidHost.CurrentActivity);
            }
        }
    }
}
