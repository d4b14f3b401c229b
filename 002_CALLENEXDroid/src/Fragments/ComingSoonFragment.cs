/*
 * Shows a placeholder "coming soon" screen whose message depends on a section name. The name is
 * kept in a field and also in the fragment arguments, so OnCreate can read it back when the
 * framework re-creates the fragment. The context falls back to the host activity. On each resume
 * the name picks a localized string, and the selected language picks the typeface. Both are
 * applied to the ComingSoon text view, which is found through the activity rather than through the
 * fragment's own view.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using CALLENEX.Droid.Helpers;
using SQLite.Net;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using Newtonsoft.Json;
using Android.Support.V7.App;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Activities;
using Android.Views.InputMethods;

namespace CALLENEX.Droid.Fragments
{
    public class ComingSoonFragment : Android.App.Fragment
    {
        string fragmentName;
        Context context;

        /// <summary>
        /// The framework calls this parameterless constructor when it re-instantiates the fragment.
        /// </summary>
        public ComingSoonFragment()
        {

        }

        /// <summary>
        /// When built through the empty constructor, both fields are restored in OnCreate from the
        /// arguments and the host activity.
        /// </summary>
        public ComingSoonFragment(string fragmentName, Context context)
        {
            this.fragmentName = fragmentName;
            this.context = context;
            Bundle args = new Bundle();
            args.PutString("fragmentName", fragmentName);
            Arguments = args;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The argument is read only while the field is still null, so a name given to the
            // constructor takes precedence over the bundle.
            if (fragmentName == null && Arguments != null)
            {
                fragmentName = Arguments.GetString("fragmentName");
            }
            if (context == null)
            {
                context = Activity;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.MyBooksComingSoon, container, false);
            return view;
        }
        
        public override void OnResume()
        {
            string name = "";
            // Only these three names set a message; any other name, e.g. "Books", leaves the text
            // empty.
            if (fragmentName.Equals("Magazine"))
            {
                name = Activity.Resources.GetString(Resource.String.coming_soon_Magazine);
            }
            else if (fragmentName.Equals("Journal"))
            {
                name = Activity.Resources.GetString(Resource.String.coming_soon_Journal);
            }
            else if (fragmentName.Equals("Newspapers"))
            {
                name = Activity.Resources.GetString(Resource.String.coming_soon_Newspapers);
            }
            TextView textView = Activity.FindViewById<TextView>(Resource.Id.ComingSoon);
            // Burmese gets its own font asset, and every other language gets the same default
            // font.
            if(FontHelper.selectedLanguage.Equals("Burmese"))
            {
                Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                textView.Typeface = tf;
                
            }
            else
            {
                Typeface tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
                textView.Typeface = tf;
            }
            textView.Text = name;
            // The activity title is cleared while this screen is shown.
            Activity.Title = "";

            base.OnResume();
        }
    }
}
