using Android.App;
using Android.Content;
using Android.Net;
using CALLENEX.DataLib.Interfaces;

namespace CALLENEX.Droid.SupportingClasses.Connectivity
{
    /// <summary>
    /// Asks the system's connectivity service whether a network is connected. It stands in a
    /// namespace of its own, so that files reading App.NetworkHelper through "using static" and
    /// importing SupportingClasses do not see two NetworkHelpers.
    /// </summary>
    public class NetworkHelper : INetworkHelper
    {
        private ConnectivityManager connectivityManager;

        public bool IsNetworkAvailable()
        {
            var manager = connectivityManager ?? (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            return manager?.ActiveNetworkInfo?.IsConnected == true;
        }

        /// <summary>
        /// Takes hold of the connectivity service once, so each later check asks it for the
        /// current state.
        /// </summary>
        public void NetworkCallback()
        {
            connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
        }
    }
}
