/*
 * Shows a preview of a product in an embedded web reader, titled with the product name from the
 * intent. OnCreate sets the layout and the toolbar once. Each OnResume sets the title font and
 * text, then checks the network: without it, a dialog that cannot be cancelled reports the problem
 * and nothing is loaded; with it, the WebView loads the reader for the intent's product id and the
 * current language.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Graphics;
using Android.Support.V7.App;
using BranchXamarinSDK;
using CALLENEX.Droid.Helpers;
using CALLENEX.DataLib;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Fragments;
using Newtonsoft.Json;
using Xamarin.Facebook.AppEvents;

namespace CALLENEX.Droid.Activities
{
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "Preview",ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.FontScale, ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class PreviewActivity : AppCompatActivity
    {
     
        /// <summary>
        /// Like the detail page, the listed configuration changes do not recreate the activity, so
        /// OnCreate runs once per instance.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.PreviewPopup);
            SetupActionBar();
        }

        private void SetupActionBar()
        {
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            toolbar.SetNavigationIcon(Resource.Mipmap.icon_arrow_left);

            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        /// <summary>
        /// Runs on every resume, so the network check and the page load repeat each time the user
        /// comes back.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();        

            Title = "";

            // "productTitle" is read raw from the intent and passed through
            // FontHelper.GetLocaleString before it is shown.
            string productTitle = FontHelper.GetLocaleString(this.Intent.GetStringExtra("productTitle"));

            TextView txtProductTitle = FindViewById<TextView>(Resource.Id.productTitle);
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                Typeface myFont = Typeface.CreateFromAsset(Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                txtProductTitle.Typeface = myFont;
            }
            else
            {
                Typeface myFont = Typeface.CreateFromAsset(Assets, "fonts/DINRg.ttf");
                txtProductTitle.Typeface = myFont;
            }
            txtProductTitle.Text = productTitle;


            if (!Helpers.App.NetworkHelper.IsNetworkAvailable())
            {
                // Stays null when the language is neither English nor Burmese, and is then passed
                // to TypefaceMethod as null.
                Typeface myTypeFace = null;

                if (FontHelper.selectedLanguage.Equals("English"))
                {
                    myTypeFace = Typeface.CreateFromAsset(this.Assets, "fonts/DINRg.ttf");
                }
                else if (FontHelper.selectedLanguage.Equals("Burmese"))
                {
                    myTypeFace = Typeface.CreateFromAsset(this.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                }

                var alert = new Android.App.AlertDialog.Builder(this);
                alert.SetCancelable(false);
                alert.SetTitle(FontHelper.TypefaceMethod(myTypeFace, this.Resources.GetString(Resource.String.no_network_title)));
                alert.SetMessage(FontHelper.TypefaceMethod(myTypeFace, this.Resources.GetString(Resource.String.no_network_content)));
                // The OK handler does nothing more; the page stays open with no preview until the
                // user goes back or resumes with a network.
                alert.SetPositiveButton(FontHelper.TypefaceMethod(myTypeFace, this.Resources.GetString(Resource.String.app_LblOk)), (senderAlert, args) => { return; });
                // OnResume already runs on the UI thread, where RunOnUiThread runs the action at
                // once.
                RunOnUiThread(() => { alert.Show(); });
                return;
            }
            else
            {
                var productId = this.Intent.GetStringExtra("productId");
                WebView web = FindViewById<WebView>(Resource.Id.webView);
                // The reader page needs JavaScript and DOM storage, which are both turned on
                // before the page is loaded.
                web.SetWebChromeClient(new WebChromeClient());
                web.Settings.DomStorageEnabled = true;
                web.Settings.JavaScriptEnabled = true;

                // Builds the reader address from the product id, a language code ("en" only for
                // the exact value "English", otherwise "my") and an embedded flag, then hands it
                // to Config.OnServer before loading it.
                var basePath = "http://books.example/ereader/?bookId=" + productId + "&lang=" + (FontHelper.selectedLanguage == "English" ? "en" : "my") + "&embedded=true";
                web.LoadUrl(CALLENEX.DataLib.API.Config.OnServer(basePath));
            }
        }

        /// <summary>
        /// Every menu item, including the back arrow, closes the preview without setting a result.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            this.Finish();
            return true;
        }
    }
}
