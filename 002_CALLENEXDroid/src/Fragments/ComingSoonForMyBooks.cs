/*
 * Android support-library fragment that only inflates the MyBooksComingSoon layout and returns it,
 * with no arguments, data or state of its own.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

namespace CALLENEX.Droid.Fragments
{
    public class ComingSoonForMyBooks : Android.Support.V4.App.Fragment

    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            var view = inflater.Inflate(Resource.Layout.MyBooksComingSoon, container, false);
            return view;
        }
    }
}
