using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using CALLENEX.Server;
using Xunit;
using R = CALLENEX.Droid.Resource;

namespace CALLENEX.Tests
{
    /// <summary>
    /// The user jobs, run through the app's screens over the Android stand-in: a fresh device and
    /// the server replacement for each test.
    /// </summary>
    public abstract class JobsTest : IAsyncLifetime
    {
        protected const string Mobile = "959420000009";
        protected RunningServer server;

        public async Task InitializeAsync()
        {
            Device.Start();
            server = await Device.StartServerAsync();
        }

        /// <summary>
        /// Leaves the app, as a device's Home key does: its screen pauses, so that its timers do not run on into the
        /// next test (the host has no public call for that key).
        /// </summary>
        public async Task DisposeAsync()
        {
            var top = AndroidHost.CurrentActivity;
            if (top != null)
                AndroidHost.RunOnMain(() => typeof(Activity).GetMethod("PerformPause", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(top, null));
            await Device.StopServerAsync(server);
        }

        /// <summary>Signs in through the app's DataManager, as setup.</summary>
        protected async Task SignIn()
        {
            await App.DataManager.LoginCall(Mobile, "device-1");
            await App.DataManager.LoginOTPCall(Mobile, server.Store.PendingOtp(Mobile), "device-1", "reg-1");
        }

        /// <summary>A paid order (the form of SendOTPForPayment, less the number) made as setup: the test lets the carrier's payment succeed for it.</summary>
        protected async Task Order(string form)
        {
            server.Options.PaymentsSucceed = true;
            var order = await App.DataManager.SendOTPForPayment(form + "&mobile_number=" + Mobile);
            Assert.Equal(0, (await App.DataManager.VerifyOTPForPayment(order.transId, server.Store.PendingPaymentOtp(order.transId))).error_code);
            server.Options.PaymentsSucceed = false;
        }

        /// <summary>Starts the app from its launcher and waits for the main screen.</summary>
        protected static MainActivity StartApp()
        {
            AndroidHost.StartMainLauncher(typeof(MainActivity).Assembly);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is MainActivity, 20000));
            AndroidHost.RunUntilIdle(5000);
            return (MainActivity)AndroidHost.CurrentActivity;
        }

        /// <summary>Starts the app from the launcher and waits for Home's promotion rows.</summary>
        protected static MainActivity StartHome()
        {
            var main = StartApp();
            Assert.True(AndroidHost.RunUntil(() => Children(main.FindViewById<ListView>(R.Id.booksListview)).Count == 5, 15000));
            AndroidHost.RunUntilIdle(5000);
            return main;
        }

        /// <summary>Taps the drawer's entry of that label.</summary>
        protected static void Drawer(MainActivity main, string label)
        {
            var position = CALLENEX.DataLib.Menu.MenuItems.ToList().FindIndex(x => x.Value == label);
            Assert.True(main.FindViewById<ListView>(R.Id.drawer).PerformItemClick(position));
            AndroidHost.RunUntilIdle(5000);
        }

        protected static AlertDialog Dialog => AndroidHost.ShowingDialogs.OfType<AlertDialog>().Last();

        /// <summary>Waits for a dialog and taps its button.</summary>
        protected static void Answer(DialogButtonType button)
        {
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.ShowingDialogs.OfType<AlertDialog>().Any()));
            Tap(Dialog.GetButton((int)button));
        }

        /// <summary>A list's rows as laid out.</summary>
        protected static List<View> Children(ViewGroup group) =>
            group == null ? new List<View>() : Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).ToList();

        protected static void Tap(View view)
        {
            AndroidHost.RunOnMain(() => view.PerformClick());
            AndroidHost.RunUntilIdle(5000);
        }

        protected static IEnumerable<View> Views(View root)
        {
            yield return root;
            for (int i = 0; root is ViewGroup group && i < group.ChildCount; i++)
                foreach (var view in Views(group.GetChildAt(i)))
                    yield return view;
        }
    }
}
