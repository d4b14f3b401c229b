/*
 * Shows the stored user name in an editable box next to the read-only mobile number, and sends a
 * trimmed, non-empty new name to DataManager.UpdateUserName when Save is tapped. On success it
 * ends with Result.Ok, and on failure it stays open and shows a toast.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Helpers;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// The signed-in user's name, which can be changed, and mobile number.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "Profile", ScreenOrientation = ScreenOrientation.SensorPortrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class Profile : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.profile);

            // The toolbar becomes the support action bar, so taps on its up arrow reach
            // OnOptionsItemSelected.
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.SetNavigationIcon(Resource.Mipmap.icon_arrow_left);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            FindViewById<EditText>(Resource.Id.txtUsername).Text = App.DataManager.UserName;
            FindViewById<TextView>(Resource.Id.txtMobile).Text = App.DataManager.MobileNumber;
            FindViewById<Button>(Resource.Id.btnProfileSave).Click += Save;
        }

        /// <summary>
        /// No item id is checked, so any menu item, including the up arrow, closes the screen with
        /// Result.Ok.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            SetResult(Result.Ok, null);
            Finish();
            return true;
        }

        private async void Save(object sender, EventArgs e)
        {
            // Trimming means a name of only spaces counts as empty, and the method returns without
            // a request or a message.
            var name = FindViewById<EditText>(Resource.Id.txtUsername).Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            AnalyticsHelper.EditProfile();
            var response = await App.DataManager.UpdateUserName(name);
            // A response whose error field is 1 is the case treated as saved. A null response
            // falls through to the else branch.
            if (response?.error == 1)
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.ProfileUpdated), ToastLength.Short).Show();
                SetResult(Result.Ok, null);
                Finish();
            }
            else
            {
                // The message from the response is shown when there is one; otherwise the generic
                // something_wrong string is used.
                Toast.MakeText(this, response?.msg ?? Resources.GetString(Resource.String.something_wrong), ToastLength.Short).Show();
            }
        }
    }
}
