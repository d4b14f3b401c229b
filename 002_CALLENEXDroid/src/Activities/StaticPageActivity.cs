/*
 * Shows one static page fetched from the server. The "StaticType" extra picks the page, and any
 * other or missing value gives About. A progress dialog covers the request, and the first entry
 * returned fills the title and description views.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.API;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Helpers;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// One of the server's static pages, chosen by the extra "StaticType": About, Tutorial (help), Privacy or Terms.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "StaticPageActivity", ScreenOrientation = ScreenOrientation.SensorPortrait)]
    public class StaticPageActivity : AppCompatActivity
    {
        /// <summary>
        /// OnCreate hands control back to the framework at the await, so the screen appears under
        /// the dialog while the page is fetched, and the remaining lines run when the request
        /// completes.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.tutorial);

            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.SetNavigationIcon(Resource.Mipmap.icon_arrow_left);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            CALLENEX.DataLib.API.Type type;
            switch (Intent.GetStringExtra("StaticType"))
            {
                case "Tutorial":
                    type = CALLENEX.DataLib.API.Type.Tutorial;
                    break;
                case "Privacy":
                    type = CALLENEX.DataLib.API.Type.Privacy;
                    break;
                case "Terms":
                    type = CALLENEX.DataLib.API.Type.Terms;
                    break;
                default:
                    type = CALLENEX.DataLib.API.Type.About;
                    break;
            }

            ProgressDialog progressDialog = new ProgressDialog(this, Resource.Style.AppCompatDialogStyle);
            progressDialog.SetMessage("Loading...");
            // Not cancelable, so back does not close the dialog while the request runs.
            progressDialog.SetCancelable(false);
            progressDialog.Show();

            // A null response and an empty list both give null here; the dialog is dismissed
            // either way, and the text views then keep the layout's own text.
            var page = (await Request.Get<List<StaticContent>>(type))?.FirstOrDefault();
            progressDialog.Dismiss();
            if (page != null)
            {
                FindViewById<TextView>(Resource.Id.txtTitle).Text = FontHelper.GetLocaleString(page.Title);
                FindViewById<TextView>(Resource.Id.txtDescription).Text = FontHelper.GetLocaleString(page.Content);
            }
        }

        /// <summary>
        /// Every menu item, not only the up arrow, closes the page with Result.Ok and no data.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            SetResult(Result.Ok, null);
            Finish();
            return true;
        }
    }
}
