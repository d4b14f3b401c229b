/*
 * Broadcast receiver that runs when a download finishes. It launches the system installer for an
 * APK in external storage named after the app's package, records the installed version code, then
 * unregisters itself.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Support.V4.Content;
using Microsoft.AppCenter.Crashes;

namespace CALLENEX.Droid.Helpers {
	public class DownloadService : BroadcastReceiver {

		public override void OnReceive(Context context, Intent intent) {
			if(intent.Action == "android.intent.action.DOWNLOAD_COMPLETE") {
				var storageDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
				Android.Net.Uri uri = null;
				var downloadFile = System.IO.Path.Combine(storageDir, Application.Context.PackageName + ".apk");
				var file = new Java.IO.File(downloadFile);
				var info = Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0);

                uri = Android.Net.Uri.Parse("file://" + downloadFile);
				if ((int)Android.OS.Build.VERSION.SdkInt >= 24)
				{
					uri = FileProvider.GetUriForFile(Application.Context, info.PackageName + ".provider", file);
				}
				var intent2 = new Intent(Intent.ActionView);
				intent2.SetFlags((int) Android.OS.Build.VERSION.SdkInt >= 24 ? ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask : ActivityFlags.NewTask);
				intent2.SetDataAndType(uri, "application/vnd.android.package-archive");
                try
                {
				    Application.Context.StartActivity(intent2);
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e);
                }

                // VersionCode comes from package info read before the installer runs, so it is the
                // version installed at that moment.
                App.DataManager.UpdateVersionNumber(info.VersionCode);
				Application.Context.UnregisterReceiver(this);
			}
		}
	}
}
