using System;
using System.IO;
using System.Net.Http;
using Android.App;
using Android.Widget;
using Microsoft.AppCenter.Crashes;

namespace CALLENEX.Droid.SupportingClasses
{
    /// <summary>
    /// Shows a remote image (a cover, a banner) in an image view. Each image is kept in the files
    /// folder under its id and suffix, and is fetched only when it is not kept yet.
    /// </summary>
    public static class ImageHelper
    {
        private static readonly HttpClient client = new HttpClient();

        public static async void SetImage(ImageView view, string url, string id, Activity context, string suffix = "")
        {
            try
            {
                var cachePath = Path.Combine(Application.Context.FilesDir.AbsolutePath, "images", id + suffix);
                if (!File.Exists(cachePath))
                {
                    if (string.IsNullOrWhiteSpace(url) || !Helpers.App.NetworkHelper.IsNetworkAvailable())
                    {
                        return;
                    }
                    var bytes = await client.GetByteArrayAsync(url);
                    Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
                    File.WriteAllBytes(cachePath, bytes);
                }
                context.RunOnUiThread(() => view.SetImageURI(Android.Net.Uri.FromFile(new Java.IO.File(cachePath))));
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }
    }
}
