/*
 * Lets the user switch the app between English and Burmese, and offers an update when the fetched
 * version code is newer than the installed one. OnCreate logs the visit, builds the views with
 * LoadUI and then starts the asynchronous update check, which finds the controls that LoadUI
 * inflated. ToggleLanguage stores the new choice, changes the locale and rebuilds the views with
 * LoadUI, carrying the update controls' visibility across the rebuild. Upgrade asks for
 * write-storage permission first, and OnRequestPermissionsResult starts the same
 * UpdateService.Update call once it is granted.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Java.Util;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Helpers;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// The app's language, and the app update that the update dialog leaves for later.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "Settings", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class Settings : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            AnalyticsHelper.Settings();
            // LoadUI must come first, because CheckForUpdates looks up views in the layout it
            // inflates.
            LoadUI();
            CheckForUpdates();
        }

        /// <summary>
        /// Inflated again after a language change, so the layout's texts come in the new locale.
        /// </summary>
        private void LoadUI()
        {
            // Each call creates new views, so the click handlers below are attached to the new
            // buttons, and any visibility set earlier is lost.
            SetContentView(Resource.Layout.setting);

            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.SetNavigationIcon(Resource.Mipmap.icon_arrow_left);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Only the exact value "English" counts as English; any other value shows the Burmese
            // texts.
            var english = FontHelper.selectedLanguage.Equals("English");
            FindViewById<TextView>(Resource.Id.txtLanguage).Text = Resources.GetString(english ? Resource.String.engLanguage : Resource.String.mmLanguage);
            // The label names the current language and the button names the one a tap switches to.
            FindViewById<Button>(Resource.Id.toggleLanguage).Text = Resources.GetString(english ? Resource.String.mmLanguage : Resource.String.engLanguage);
            FindViewById<Button>(Resource.Id.toggleLanguage).Click += ToggleLanguage;
            FindViewById<Button>(Resource.Id.btnUpgrade).Click += Upgrade;
        }

        /// <summary>
        /// Any menu item, including the up arrow, ends the screen with Result.Ok.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            SetResult(Result.Ok, null);
            Finish();
            return true;
        }

        /// <summary>
        /// Stores the other language and sets the FontHelper markers and the locale as Launcher does at start.
        /// </summary>
        private async void ToggleLanguage(object sender, EventArgs e)
        {
            // Flips the choice: "English" becomes "Burmese", and any other value becomes
            // "English".
            string lang = FontHelper.selectedLanguage.Equals("English") ? "Burmese" : "English";
            // The choice is stored before the markers and locale change, and the awaited call
            // finishes before the UI is rebuilt.
            await App.DataManager.SetSelectedLanguage(lang);

            Configuration configuration = new Configuration();
            if (lang.Equals("English"))
            {
                FontHelper.langStartsWith = "[:en]";
                FontHelper.langEndsWith = "[:]";
                FontHelper.selectedLanguage = "English";

                configuration.Locale = new Locale("en");
            }
            else
            {
                FontHelper.langStartsWith = "[:my]";
                FontHelper.langEndsWith = "[:en]";
                FontHelper.selectedLanguage = "Burmese";

                configuration.Locale = new Locale("my");
            }
            // The locale is updated on the base context before LoadUI runs, so the strings that
            // LoadUI reads come out in the new language.
            BaseContext.Resources.UpdateConfiguration(configuration, BaseContext.Resources.DisplayMetrics);

            // Re-inflating resets both update controls to their layout defaults. The button's
            // state is read first and applied to both controls, which CheckForUpdates always makes
            // visible together.
            var updateShown = FindViewById(Resource.Id.btnUpgrade).Visibility;
            LoadUI();
            FindViewById(Resource.Id.txtNewUpdateMessage).Visibility = updateShown;
            FindViewById(Resource.Id.btnUpgrade).Visibility = updateShown;
        }

        /// <summary>
        /// Offers the update only when the installed version code is lower than the latest one.
        /// </summary>
        private async void CheckForUpdates()
        {
            var packageInformation = PackageManager.GetPackageInfo(PackageName, 0);
            var appVersionInformaton = await App.DataManager.FetchAppUpdateData();
            // Example: installed code 5 and fetched value 6 show the message and button. A fetched
            // value of 5 or lower leaves them as the layout has them.
            if (packageInformation != null && packageInformation.VersionCode < appVersionInformaton.Value)
            {
                FindViewById(Resource.Id.txtNewUpdateMessage).Visibility = ViewStates.Visible;
                FindViewById(Resource.Id.btnUpgrade).Visibility = ViewStates.Visible;
            }
        }

        private void Upgrade(object sender, EventArgs e)
        {
            // Without the permission, only the request is made. The update starts later in
            // OnRequestPermissionsResult.
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) != (int)Permission.Granted)
            {
                Android.Support.V4.App.ActivityCompat.RequestPermissions(this, new[] { Android.Manifest.Permission.WriteExternalStorage }, 12);
            }
            else
            {
                UpdateService.Update("https://downloads.example/books-app.apk");
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // requestCode is not checked: any result whose first entry is Granted starts the
            // update. A denial does nothing further.
            if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                UpdateService.Update("https://downloads.example/books-app.apk");
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
