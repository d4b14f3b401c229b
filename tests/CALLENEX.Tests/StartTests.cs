using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using CALLENEX.Droid.Activities;
using CALLENEX.Server;
using Xunit;

namespace CALLENEX.Tests
{
    public class StartTests : IAsyncLifetime
    {
        private RunningServer server;

        public async Task InitializeAsync()
        {
            Device.Start();
            server = await Device.StartServerAsync();
        }

        public async Task DisposeAsync()
        {
            await Device.StopServerAsync(server);
        }

        [Fact]
        public void AppStartsOnHome()
        {
            AndroidHost.StartMainLauncher(typeof(MainActivity).Assembly);
            Assert.True(AndroidHost.RunUntil(() => AndroidHost.CurrentActivity is MainActivity, 20000), string.Join(",", AndroidHost.Activities.Select(a => a.GetType().Name)) + " " + string.Join(";", AndroidHost.Toasts));
            AndroidHost.RunUntilIdle(5000);
        }
    }
}
