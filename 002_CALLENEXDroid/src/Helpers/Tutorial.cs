/*
 * Shows a chain of showcase hints, one per target view, and records in the default shared
 * preferences when a chain has finished. Each hint's dismiss listener removes the first view and
 * text from the caller's lists and calls the same method again, so the lists shrink until one pair
 * remains and a completion flag is stored. The reader chain checks a static flag that
 * ReaderLaunchesFirstTime loads from preferences, so that method must run first; the app chain
 * checks App.DataManager.isAppLauchedFirstTime instead.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Views;
using Java.Lang;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using SmartDevelop.Ir.Eram.ShowCaseViewLib;
using SmartDevelop.Ir.Eram.ShowCaseViewLib.Configs;
using static Android.Views.View;
using AppCompat = Android.Support.V7.App.AppCompatActivity;
using Gravity = SmartDevelop.Ir.Eram.ShowCaseViewLib.Configs.Gravity;
using View = Android.Views.View;

namespace CALLENEX.Droid.Helpers
{
    public class Tutorial
    {
        /// <summary>
        /// In-memory copies of the preference flags, loaded by the two methods below; they are
        /// false until loaded.
        /// </summary>
        private static bool appLauchesForFirstTime;
        private static bool readerLauchesForFirstTime;
        /// <summary>
        /// Incremented once for each advanced hint in either chain and never reset here.
        /// </summary>
        public static int currentType;

        public static void AppLaunchesFirstTime(Activity context)
        {
            appLauchesForFirstTime = PreferenceManager.GetDefaultSharedPreferences(context).GetBoolean("appLauchesForFirstTime", false);
        }

        public static void ReaderLaunchesFirstTime(Activity context)
        {
            readerLauchesForFirstTime = PreferenceManager.GetDefaultSharedPreferences(context).GetBoolean("readerLauchesForFirstTime", false);
        }

        /// <summary>
        /// views and content are paired by index and must be non-empty, since index 0 is read at
        /// once. Both lists are consumed in place, so the caller's lists end up holding a single
        /// entry.
        /// </summary>
        public static void CreateTutorial(Activity context, List<View> views, List<string> content, string tutorialType)
        {
            // Runs only while the data manager's first-launch value is exactly the string "false";
            // any other value shows nothing.
            if (App.DataManager.isAppLauchedFirstTime.Equals("false"))
            {
                GuideView.Builder dd = new GuideView.Builder(context);
                dd.SetContentText(content[0]);
                dd.SetGravity(Gravity.Auto);
                dd.SetDismissType(DismissType.Anywhere);
                dd.SetTargetView(views[0]);
                dd.SetContentTextSize(12);
                dd.SetTitleTextSize(14);
                dd.SetContentTypeFace(Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf"));
                
                dd.SetGuideListener(view =>
                {
                    if (views.Count > 1)
                    {
                        // The view and its text are removed together so the two lists stay aligned
                        // for the recursive call.
                        views.RemoveAt(0);
                        content.RemoveAt(0);
                        currentType++;
                        CreateTutorial(context, views, content, tutorialType);
                    }
                    else
                    {
                        // The last hint has been dismissed, so the preference is written, the
                        // static flag is set and the data manager is updated; the preference
                        // change is saved only when Commit runs.
                        ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(context).Edit();
                        editor.PutBoolean("appLauchesForFirstTime", true);
                        appLauchesForFirstTime = true;
                        App.DataManager.UpdateFirstLaunch();
                        editor.Commit();
                    }
                });
                dd.Build().Show();
            }
        }

        /// <summary>
        /// context must be a BookReader, because both the completion branch and the skip branch
        /// cast it and call its reader-option and image-slide methods. Hints appear only for the
        /// "ReaderLaunchTutorial" type while the loaded flag is false; otherwise the reader options
        /// open straight away.
        /// </summary>
        public static void CreateTutorialForReader(Activity context, List<View> views, List<string> content, string tutorialType)
        {
            if (!readerLauchesForFirstTime && tutorialType.Equals("ReaderLaunchTutorial"))
            {
                GuideView.Builder dd = new GuideView.Builder(context);
                dd.SetContentText(content[0]);
                dd.SetGravity(Gravity.Auto);
                dd.SetDismissType(DismissType.Anywhere);
                dd.SetTargetView(views[0]);
                dd.SetContentTextSize(12);
                dd.SetTitleTextSize(14);
                dd.SetContentTypeFace(Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf"));

                dd.SetGuideListener(view =>
                {
                    if (views.Count > 1)
                    {
                        views.RemoveAt(0);
                        content.RemoveAt(0);
                        currentType++;
                        CreateTutorialForReader(context, views, content, tutorialType);
                    }
                    else
                    {
                        ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(context).Edit();
                        editor.PutBoolean("readerLauchesForFirstTime", true);
                        readerLauchesForFirstTime = true;
                        ReaderLaunchesFirstTime(context);
                        editor.Commit();
                        (context as BookReader).ShowReaderOptions(null, null);
                        (context as BookReader).imageSlideViewToggle(null, null);
                    }
                });
                dd.Build().Show();
            }
            else
            {
                (context as BookReader).ShowReaderOptions(null, null);
                (context as BookReader).imageSlideViewToggle(null, null);
            }
        }
    }
}
