/*
 * Acts as the app's splash entry point and deep-link target: it starts Branch, App Center and the
 * app core, then shows a loading dialog while it sets analytics, applies the chosen language and
 * syncs data when online. Branch later calls back with the session data. InitSessionComplete reads
 * a product id from the referring link and sends the user to purchase or login, or opens
 * MainActivity. The activity shares purchase details with MainActivity through StaticProperties
 * and finishes itself after each hand-off.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using CALLENEX.Droid.Helpers;
using System;
using BranchXamarinSDK;
using System.Collections.Generic;
using CALLENEX.Droid.Activities;
using System.Linq;
using Android.Widget;
using Plugin.GoogleAnalytics;
using Android.Content.Res;
using Java.Util;
using CALLENEX.DataLib.Models;
using CALLENEX.DataLib.Helpers;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace CALLENEX.Droid
{
    /// <summary>
    /// These filters let VIEW intents for the custom scheme and the two https link hosts open this
    /// activity. Browsers can start it because of CategoryBrowsable.
    /// </summary>
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
    Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
    DataScheme = "mptbooks",
    DataHost = "open")]


    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
        DataScheme = "https",
        DataHost = "links.example")
    ]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
        DataScheme = "https",
        DataHost = "links-alternate.example")
    ]
    [Activity(Theme = "@style/SplashTheme", MainLauncher = true, NoHistory = true)]
    public class Launcher : Activity, IBranchSessionInterface
    {
        #region Fields
        // Created and shown in Redirect. It is dismissed after the online sync, or in OnDestroy if
        // offline.
        ProgressDialog progressDialog;
        #endregion

        #region Methods
        // Branch.Init registers this activity as the session callback, so InitSessionComplete or
        // SessionRequestError will follow. App.Instance is assigned before App.Initialize runs.
        // Redirect is async void and is not awaited, so OnCreate returns while loading continues.
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            BranchAndroid.Init(this, Resources.GetString(Resource.String.google_analytics_tracking_id), this); 

            AppCenter.Start("YOUR_APPCENTER_APP_SECRET", typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Crashes));
            Crashes.SetEnabledAsync(true);
         

            App.Instance = this;
            App.Initialize();
          
            Redirect();
        }

        // Replacing Intent makes later reads of this.Intent see the newest link rather than the
        // launch intent.
        protected override void OnNewIntent(Intent intent)
        {
            //this is needed to get new intents from BranchURL in app
            //if not called getIntent() only returns Branch app launch

            this.Intent = intent;
        }

        // If the Branch session fails, the user still reaches MainActivity, and the launcher
        // closes.
        public void SessionRequestError(BranchError error)
        {
            StartActivity(typeof(MainActivity));
            Finish();
        }

        // Steps run in order: dialog, analytics config, language, optional network sync, tutorial.
        // The three sync calls are awaited one after another.
        async void Redirect()
        {
            progressDialog = new ProgressDialog(this, Resource.Style.Theme_AppCompat_Dialog);
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            
            // update the current version of app
            PackageInfo info = PackageManager.GetPackageInfo(this.PackageName, 0);


            // Analytics settings must be filled in before InitTracker below reads them.
            GoogleAnalytics.Current.Config.TrackingId = "UA-XXXXXXXXX-X";
            GoogleAnalytics.Current.Config.AppId = "CALLENEX";
            GoogleAnalytics.Current.Config.AppName = "CALLENEX Books";
            try
            {
                info = PackageManager.GetPackageInfo(PackageName, 0);
                GoogleAnalytics.Current.Config.AppVersion = info.VersionName;
            }
            catch (PackageManager.NameNotFoundException ex)
            {
                // A missing package only loses AppVersion; the tracker is still initialised.
                Crashes.TrackError(ex);
            }
            GoogleAnalytics.Current.InitTracker();

            //Set the Default Language as Burmese

            string lang = App.DataManager.SelectedLanguage;

            // A null, empty or whitespace setting falls back to Burmese.
            if (string.IsNullOrWhiteSpace(lang))
            {
                lang = "Burmese";
            }
            Configuration configuration = new Configuration();

            // The comparison is exact and case-sensitive. A value that matches neither branch
            // leaves FontHelper's static markers unchanged and sets no locale on configuration.
            if (lang.Equals("English"))
            {
                FontHelper.langStartsWith = "[:en]";
                FontHelper.langEndsWith = "[:]";
                FontHelper.selectedLanguage = "English";

                configuration.Locale = new Locale("en");
            }

            if (lang.Equals("Burmese"))
            {
                FontHelper.langStartsWith = "[:my]";
                FontHelper.langEndsWith = "[:en]";
                FontHelper.selectedLanguage = "Burmese";

                configuration.Locale = new Locale("my");
            }
            // Pushes the chosen locale into the base context's resources so later resource lookups
            // use that language.
            BaseContext.Resources.UpdateConfiguration(configuration, BaseContext.Resources.DisplayMetrics);

            // When offline, no sync is done and the dialog stays open until OnDestroy.
            if (App.NetworkHelper.IsNetworkAvailable())
            {
                progressDialog.SetMessage("Loading Settings...");
                // Run this if network is available
                await App.DataManager.SyncEssentials();
                await App.DataManager.GetAllSuggestionsData();

                await App.DataManager.GetPromotionDialogueData();
                progressDialog.Dismiss();

            }
            // Runs whether or not the network sync happened.
            Tutorial.AppLaunchesFirstTime(this);
        }

        public void InitSessionComplete(Dictionary<string, dynamic> data)
        {
            // Access any custom key/values paid within link. key defined via Branch.io.

            var is_first_session = data.GetValueOrDefault("+is_first_session");

            // The referring link drives all routing below; its absence goes to the else branch.
            dynamic referring_identity = data.GetValueOrDefault("~referring_link");

            if (referring_identity != null)
            {
                referring_identity = System.Uri.UnescapeDataString(referring_identity.ToString());

                // Takes the text after the first '=' and before any second one, split on '/'. For
                // "…?p=/123/book&x=1" the part is "/123/book&x", split into "", "123" and
                // "book&x". That makes PurchaseType "book&x".
                var PurchaseType = referring_identity.ToString().Split("=")[1]
                    ?.Split("/")[2];

                // Anything after '&' is dropped, so "book&x" becomes type "book".
                var type = PurchaseType.Contains('&') ? PurchaseType.Split("&")[0] : PurchaseType;

                // From the same split, productId is "123".
                var productId = referring_identity.ToString().Split("=")[1]
                    ?.Split("/")[1];

                if (productId != null)
                {
                    // Logged-in users go straight to MainActivity, which picks up the product from
                    // StaticProperties. The "isBranch" extra marks this route.
                    if (App.DataManager.IsLoggedIn)
                    {
                        //MainActivity is observing StaticProperties to initiate payment
                        //as we cannot start activities from non-acitvity context
                        StaticProperties.ProductId = productId;
                        StaticProperties.PurchaseType = type;

                        Intent intent = new Intent(this, typeof(MainActivity));
                        intent.PutExtra("isBranch", "true");
                        StartActivity(intent);

                        Finish();
                        return;
                    }

                    // This response is freshly constructed here, so the branch taken depends on
                    // its default MSISDN_found value. A value of 1 opens UserLogin with the number
                    // prefilled; anything else opens Login.
                    LoginResponse MSISDNResponse = new LoginResponse();

                    RunOnUiThread(async () =>
                    {
                        if (MSISDNResponse.MSISDN_found == 1)
                        {
                            Intent intent = new Intent(this, typeof(UserLogin));
                            intent.PutExtra("UserMobile", MSISDNResponse.MSISDN);
                            StartActivity(intent);
                        }
                        else
                        {
                            StartActivity(typeof(Login));
                        }
                    });

                    // Finish is called right after posting the UI work, without waiting for it.
                    Finish();
                    return;
                }

            }
            //If the current running activity is still the Launcher
            else if ((GetSystemService(ActivityService) as ActivityManager).GetRunningTasks(1).FirstOrDefault().TopActivity.ToString().Contains("Launcher"))
            {
                StartActivity(typeof(MainActivity));
                Finish();
            }
        }

        // Dismisses the loading dialog before the activity is torn down.
        protected override void OnDestroy()
        {
            progressDialog.Dismiss();
            base.OnDestroy();
        }
        #endregion
    }
}
