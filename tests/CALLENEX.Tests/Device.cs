using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Android.Host;
using CALLENEX.Droid.Helpers;
using CALLENEX.Server;

namespace CALLENEX.Tests
{
    /// <summary>
    /// A fresh device for each test: the Android stand-in pointed at the app's resources, an empty
    /// files folder, and the app's lazily made singletons, StaticProperties and first-launch tour state as
    /// a new process has them.
    /// </summary>
    internal static class Device
    {
        public static readonly string RepositoryRoot = FindRoot();

        public static void Start()
        {
            AndroidHost.Reset();
            AndroidHost.UseApp(typeof(CALLENEX.Droid.Resource), Path.Combine(RepositoryRoot, "002_CALLENEXDroid"));
            AndroidHost.FilesDir = Directory.CreateTempSubdirectory("callenex-device").FullName;
            foreach (var name in new[] { "dataManager", "networkHelper", "fileManager", "preProcessor" })
                typeof(App).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            foreach (var field in typeof(CALLENEX.DataLib.Helpers.StaticProperties).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            OverallHelperClass.views.Clear();
            CALLENEX.Droid.Fragments.MyBooksSection.currentSectionWhenJumpedToReader = 0;
            OverallHelperClass.content.Clear();
            foreach (var type in new[] { typeof(CALLENEX.Droid.Fragments.Home), typeof(CALLENEX.Droid.Adapters.BooksAdapter) })
                type.GetField("showLaunchTutorial", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        }

        /// <summary>
        /// Starts the server replacement on a free loopback port and points the app at it.
        /// </summary>
        public static async Task<RunningServer> StartServerAsync()
        {
            var server = await ReaderServer.StartAsync();
            Environment.SetEnvironmentVariable("CALLENEX_SERVER", server.BaseAddress.ToString());
            return server;
        }

        public static async Task StopServerAsync(RunningServer server)
        {
            await server.StopAsync();
            Environment.SetEnvironmentVariable("CALLENEX_SERVER", "http://127.0.0.1:9/");
        }

        private static string FindRoot()
        {
            var folder = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "CALLENEX.sln")))
                folder = folder.Parent;
            return folder.FullName;
        }
    }
}
