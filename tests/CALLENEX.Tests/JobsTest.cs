using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Host;
using Android.Views;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using CALLENEX.Server;
using Xunit;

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

        public async Task DisposeAsync()
        {
            await Device.StopServerAsync(server);
        }

        /// <summary>Signs in through the app's DataManager, as setup.</summary>
        protected async Task SignIn()
        {
            await App.DataManager.LoginCall(Mobile, "device-1");
            await App.DataManager.LoginOTPCall(Mobile, server.Store.PendingOtp(Mobile), "device-1", "reg-1");
        }

        /// <summary>Starts the app from its launcher and waits for the main screen.</summary>
        protected static MainActivity StartApp()
        {
            AndroidHost.StartMainLauncher(typeof(MainActivity).Assembly);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is MainActivity, 20000));
            AndroidHost.RunUntilIdle(5000);
            return (MainActivity)AndroidHost.CurrentActivity;
        }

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
