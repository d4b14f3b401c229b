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
    /// Non-HE sign-in: the user types the mobile number, gets an OTP and signs in with it.
    /// UserLogin derives from this page and keeps its OTP, back and close steps.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "Login", ScreenOrientation = ScreenOrientation.SensorPortrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class Login : AppCompatActivity
    {
        // The number the last OTP went to, so a later edit of the field does not change whose OTP is checked.
        protected string mobile;

        protected string DeviceId => Android.Provider.Settings.Secure.GetString(ContentResolver, Android.Provider.Settings.Secure.AndroidId);

        protected virtual int Layout => Resource.Layout.login;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Layout);

            FindViewById<Button>(Resource.Id.btnCloseLogin).Click += (sender, e) => Continue();
            SetUpViews();
        }

        /// <summary>
        /// Wires the page's own buttons; the close button is wired for both pages in OnCreate.
        /// </summary>
        protected virtual void SetUpViews()
        {
            FindViewById<Button>(Resource.Id.btnNext).Click += async (sender, e) =>
            {
                AnalyticsHelper.SignUpOTPLog();
                await SendOTP();
            };
            FindViewById<Button>(Resource.Id.btnResendCode).Click += async (sender, e) =>
            {
                AnalyticsHelper.ResendOTPFromSignUpLog();
                await SendOTP();
            };
            FindViewById<Button>(Resource.Id.btnLogin).Click += SubmitOTP;
        }

        private async Task SendOTP()
        {
            var number = FindViewById<EditText>(Resource.Id.txtMobile).Text.Trim();
            if (string.IsNullOrEmpty(number))
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.Please_enter_mobile_number), ToastLength.Short).Show();
                return;
            }

            await SendOTP(number);
        }

        protected async Task SendOTP(string number)
        {
            var response = (await App.DataManager.NoHECallForOTP(number, DeviceId))?.Result?.FirstOrDefault();
            if (response?.error == 1)
            {
                mobile = number;
                FindViewById(Resource.Id.OTPLayout).Visibility = ViewStates.Visible;
                Toast.MakeText(this, Resources.GetString(Resource.String.OTP_sent_successfully), ToastLength.Short).Show();
            }
            else
            {
                Toast.MakeText(this, response?.msg ?? Resources.GetString(Resource.String.something_wrong), ToastLength.Short).Show();
            }
        }

        protected virtual void SubmitOTPLog() => AnalyticsHelper.SubmitOTPForSignUpLog();

        protected async void SubmitOTP(object sender, EventArgs e)
        {
            var otp = FindViewById<EditText>(Resource.Id.txtOTP).Text.Trim();
            if (string.IsNullOrEmpty(otp))
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.Please_fill_in_OTP), ToastLength.Short).Show();
                return;
            }

            SubmitOTPLog();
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
        protected void Continue()
        {
            if (IsTaskRoot)
            {
                StartActivity(typeof(MainActivity));
            }
            Finish();
        }
    }
}
