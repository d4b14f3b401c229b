using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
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
    public class UserLogin : Login
    {
        protected override int Layout => Resource.Layout.userLogin;

        protected override void SetUpViews()
        {
            mobile = Intent.GetStringExtra("UserMobile");
            FindViewById<TextView>(Resource.Id.txtMobile).Text = mobile;

            FindViewById<Button>(Resource.Id.btnLogin).Click += SignIn;
            FindViewById<Button>(Resource.Id.btnResendCode).Click += async (sender, e) =>
            {
                AnalyticsHelper.ResendOTPFromSignInLog();
                await SendOTP(mobile);
            };
            FindViewById<TextView>(Resource.Id.txtLoginByAnotherNumber).Click += (sender, e) =>
            {
                AnalyticsHelper.SignUpButtonClickedLog();
                StartActivity(typeof(Login));
                Finish();
            };
        }

        protected override void SubmitOTPLog() => AnalyticsHelper.SubmitOTPForSignInLog();

        /// <summary>
        /// Signs in by HE until an OTP has been sent; from then on the button submits the OTP.
        /// </summary>
        private async void SignIn(object sender, EventArgs e)
        {
            if (FindViewById(Resource.Id.OTPLayout).Visibility == ViewStates.Visible)
            {
                SubmitOTP(sender, e);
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
            await SendOTP(mobile);
        }
    }
}
