using System;
using System.IO;
using Android.Host;

namespace CALLENEX.Tests
{
    /// <summary>
    /// Points the Android stand-in at the app's resources and gives each test a fresh device state.
    /// </summary>
    internal static class Device
    {
        public static readonly string RepositoryRoot = FindRoot();

        public static void Start()
        {
            AndroidHost.Reset();
            AndroidHost.UseApp(typeof(CALLENEX.Droid.Resource), Path.Combine(RepositoryRoot, "002_CALLENEXDroid"));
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
