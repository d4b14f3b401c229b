using System;
using System.Linq;
using System.Threading.Tasks;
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
    /// HE sign-in: the number the carrier reported ("UserMobile") is shown and signed in with one tap.
    /// When the HE sign-in is refused, the same number signs in with an OTP on this page.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "UserLogin", ScreenOrientation = ScreenOrientation.SensorPortrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class UserLogin : AppCompatActivity
    {
        private string mobile;

        private string DeviceId => Android.Provider.Settings.Secure.GetString(ContentResolver, Android.Provider.Settings.Secure.AndroidId);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.userLogin);

            mobile = Intent.GetStringExtra("UserMobile");
            FindViewById<TextView>(Resource.Id.txtMobile).Text = mobile;

            FindViewById<Button>(Resource.Id.btnCloseLogin).Click += (sender, e) => Continue();
            FindViewById<Button>(Resource.Id.btnLogin).Click += SignIn;
            FindViewById<Button>(Resource.Id.btnResendCode).Click += async (sender, e) =>
            {
                AnalyticsHelper.ResendOTPFromSignInLog();
                await SendOTP();
            };
            FindViewById<TextView>(Resource.Id.txtLoginByAnotherNumber).Click += (sender, e) =>
            {
                AnalyticsHelper.SignUpButtonClickedLog();
                StartActivity(typeof(Login));
                Finish();
            };
        }

        /// <summary>
        /// Signs in by HE until an OTP has been sent; from then on the button submits the OTP.
        /// </summary>
        private async void SignIn(object sender, EventArgs e)
        {
            if (FindViewById(Resource.Id.OTPLayout).Visibility == ViewStates.Visible)
            {
                SubmitOTP();
                return;
            }

            var response = (await App.DataManager.HELoginCall(mobile, DeviceId, ""))?.Result?.FirstOrDefault();
            if (response?.error == 1)
            {
                await AnalyticsHelper.SignInLog();
                Continue();
                return;
            }

            AnalyticsHelper.SignInOTPLog();
            await SendOTP();
        }

        private async Task SendOTP()
        {
            var response = (await App.DataManager.NoHECallForOTP(mobile, DeviceId))?.Result?.FirstOrDefault();
            if (response?.error == 1)
            {
                FindViewById(Resource.Id.OTPLayout).Visibility = ViewStates.Visible;
                Toast.MakeText(this, Resources.GetString(Resource.String.OTP_sent_successfully), ToastLength.Short).Show();
            }
            else
            {
                Toast.MakeText(this, response?.msg ?? Resources.GetString(Resource.String.something_wrong), ToastLength.Short).Show();
            }
        }

        private async void SubmitOTP()
        {
            var otp = FindViewById<EditText>(Resource.Id.txtOTP).Text.Trim();
            if (string.IsNullOrEmpty(otp))
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.Please_fill_in_OTP), ToastLength.Short).Show();
                return;
            }

            AnalyticsHelper.SubmitOTPForSignInLog();
            var response = (await App.DataManager.LoginOTPCall(mobile, otp, DeviceId, ""))?.Result?.FirstOrDefault();
            if (response?.error == 1)
            {
                AnalyticsHelper.SignUpLog();
                Continue();
            }
            else
            {
                Toast.MakeText(this, response?.msg ?? Resources.GetString(Resource.String.something_wrong), ToastLength.Short).Show();
            }
        }

        public override void OnBackPressed()
        {
            Continue();
        }

        /// <summary>
        /// Started from Launcher, which has finished, this screen is the task's root and goes on to
        /// the main screen; started from the main screen it only closes.
        /// </summary>
        private void Continue()
        {
            if (IsTaskRoot)
            {
                StartActivity(typeof(MainActivity));
            }
            Finish();
        }
    }
}
