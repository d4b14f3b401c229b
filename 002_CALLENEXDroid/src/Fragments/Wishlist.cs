/*
 * Shows the user's wishlist, newest first, or a no-records panel when it is empty. OnCreateView
 * picks an offline layout when the network is unavailable. OnResume sets the title font and text
 * in the host activity, then loads the wishlist only when the online layout is the one shown.
 * ShowNoProductUI switches the online layout to its empty state from outside.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;
using System;
using System.Linq;

namespace CALLENEX.Droid.Fragments
{
	public class Wishlist : Fragment
    {
        Context context;
        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, so this one is
        /// kept alongside the context overload.
        /// </summary>
        public Wishlist()
        {
        }
        public Wishlist(Context context)
        {
            this.context = context;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The offline layout lacks the wishlist views, which is why OnResume checks for them
            // before loading.
            if (!App.NetworkHelper.IsNetworkAvailable())
            {
                var offlineview = inflater.Inflate(Resource.Layout.NetworkNotAvailable, container, false);
                return offlineview;
            }

            View view = inflater.Inflate(Resource.Layout.WishlistPage, container, false);

            return view;
        }

        public override void OnResume()
        {
            string pageName = Resources.GetString(Resource.String.my_wishlist_page_name);
            var mtitle = Activity.FindViewById<TextView>(Resource.Id.mtitle);
            // Burmese text gets the Pyidaungsu font from assets; every other language gets DIN.
            if ((FontHelper.selectedLanguage.Equals("Burmese")))
            {
                var cf = Typeface.CreateFromAsset(Activity.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                mtitle.Typeface = cf;
            }
            else
            {
                var cf = Typeface.CreateFromAsset(Activity.Assets, "fonts/DINRg.ttf");
                mtitle.Typeface = cf;
            }
            mtitle.Text = pageName;
            Activity.Title = "";
            // LoadData looks up the wishlist views, which exist only in the online layout, so it
            // runs only when the network is available and that layout is shown.
            if (App.NetworkHelper.IsNetworkAvailable() && View?.FindViewById(Resource.Id.mywishlist) != null)
            {
                LoadData();
            }
            base.OnResume();
        }

        async void LoadData()
        {
            var wishlist = await App.DataManager.GetWishlist("2");
            // The await can finish after the fragment's view is gone, so the view is checked again
            // before any lookups.
            if (View == null)
                return;

            if (wishlist != null && wishlist.Count != 0)
            {
                View.FindViewById(Resource.Id.norecords).Visibility = ViewStates.Gone;
                View.FindViewById(Resource.Id.mywishlist).Visibility = ViewStates.Visible;
                var ListView = View.FindViewById(Resource.Id.mywishlist) as ListView;
                if (ListView != null && wishlist != null)
                {
                    // The fragment itself goes to the adapter together with the items sorted by
                    // WishlistAddedDate descending.
                    ListView.Adapter = new WishlistAdapter(Activity, 0, wishlist.OrderByDescending(x => x.WishlistAddedDate).ToList(), this);
                }
            }
            else
            {
                View.FindViewById(Resource.Id.norecords).Visibility = ViewStates.Visible;
                View.FindViewById(Resource.Id.mywishlist).Visibility = ViewStates.Gone;
            }

        }

        /// <summary>
        /// Does the same view swap as LoadData's empty branch, and relies on the online layout
        /// being present.
        /// </summary>
        public void ShowNoProductUI()
        {
            View.FindViewById(Resource.Id.norecords).Visibility = ViewStates.Visible;
            View.FindViewById(Resource.Id.mywishlist).Visibility = ViewStates.Gone;

        }
    }
}
