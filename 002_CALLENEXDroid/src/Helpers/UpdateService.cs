/*
 * Downloads an update APK through the system DownloadManager to a fixed file on external storage
 * and registers a DownloadService receiver for the completion broadcast. Any exception is reported
 * to App Center Crashes and shown as a toast.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Microsoft.AppCenter.Crashes;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;

namespace CALLENEX.Droid.Helpers
{
    public static class UpdateService
    {
        public static void Update(string apkurl)
        {
            try
            {
                // The target is the external storage root plus the package name and ".apk", so
                // every call uses the same path; a file already at that path is deleted first.
                string dir = System.IO.Path.Combine(Environment.ExternalStorageDirectory.AbsolutePath, Application.Context.PackageName + ".apk");

                var uri = Uri.Parse("file://" + dir);

                var dele = new Java.IO.File(dir);
                if (dele.Exists())
                {
                    dele.Delete();
                }

                var appname = Application.Context.GetString(Resource.String.app_name);

                // The given path is passed through Config.OnServer to form the request URL. The
                // notification stays visible during and after the download.
                var request = new DownloadManager.Request(Uri.Parse(CALLENEX.DataLib.API.Config.OnServer(apkurl)));
                request.SetDestinationUri(uri);
                request.SetTitle("Downloading CALLENEX Update");
                request.AllowScanningByMediaScanner();
                request.SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);

                var manager = (DownloadManager)Application.Context.GetSystemService(Context.DownloadService);
                manager.Enqueue(request);
                // Each call registers a new receiver instance on the application context for
                // ActionDownloadComplete.
                var receiver = new DownloadService();
                Application.Context.RegisterReceiver(receiver, new IntentFilter(DownloadManager.ActionDownloadComplete));

            }
            catch (System.Exception ex)
            {
                Crashes.TrackError(ex);
                Toast.MakeText(Application.Context, "Update error!", ToastLength.Long).Show();
            }
        }
    }
}
