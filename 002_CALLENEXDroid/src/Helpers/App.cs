/*
 * Holds app-wide singletons for the Android client and connects the shared DataManager's events to
 * user feedback. NetworkHelper, FileManager, the PDF Preprocessor and DataManager are each created
 * lazily on first read. DataManager is built from a new SQLite connection plus those three
 * helpers, so reading it creates the others too. Initialize re-wires all three handlers, starts
 * the network callback and subscribes to two push-notification topics. Failure messages become
 * long toasts posted to the main thread, and crash messages go to App Center.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Firebase.Messaging;
using CALLENEX.DataLib;
using CALLENEX.DataLib.Interfaces;
using CALLENEX.Droid.Silo;
using CALLENEX.Droid.Silo.PreProcessors;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.SupportingClasses.Connectivity;
using Application = Android.App.Application;
using DataManager = CALLENEX.DataLib.DataManager;

namespace CALLENEX.Droid.Helpers
{
    public static class App
    {
        private static DataManager dataManager;
        public static Activity Instance { get; set; }

        internal static NetworkHelper NetworkHelper => networkHelper ?? (networkHelper = new NetworkHelper());
        internal static FileManager FileManager => fileManager ?? (fileManager = new FileManager());
        internal static Preprocessor BookPreprocessor => preProcessor ?? (preProcessor = new Preprocessor());

        private static NetworkHelper networkHelper;
        private static FileManager fileManager;
        private static Preprocessor preProcessor;

        public static ISiloRenderer Silo;
        public static DataManager DataManager
        {
            get
            {
                return dataManager ?? (dataManager = new DataManager(
                        new SupportingClasses.SQLite().GetConnection(),
                        FileManager,
                        NetworkHelper,
                        BookPreprocessor));
            }
        }

        /// <summary>
        /// Runs on the first access to any App member, even Instance, so that access also creates
        /// DataManager and its SQLite connection.
        /// </summary>
        static App()
	    {
		    DataManager.OnNetworkFailure += DataManager_OnNetworkFailure;
	    }

        public static void Initialize()
        {
			// Each handler is removed before it is added, so calling Initialize again, or after
			// the static constructor has subscribed, still leaves one subscription and one toast
			// per event.
			DataManager.OnNetworkFailure -= DataManager_OnNetworkFailure;
			DataManager.OnNetworkFailure += DataManager_OnNetworkFailure;
			DataManager.FailureMessage -= DataManager_FailureMessage;
			DataManager.FailureMessage += DataManager_FailureMessage;
			DataManager.CrashMessage -= DataManager_CrashMessage;
			DataManager.CrashMessage += DataManager_CrashMessage;
            NetworkHelper?.NetworkCallback();

			FirebaseMessaging.Instance.SubscribeToTopic("MobileApp");
			FirebaseMessaging.Instance.SubscribeToTopic("Android");
        }

		/// <summary>
		/// Reports the message to App Center as an exception. If that report throws, the thrown
		/// exception is reported instead, with the message attached under "ToastError".
		/// </summary>
		private static void DataManager_CrashMessage(string message)
		{
            try
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception(message));
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>{
                                                { "ToastError", message }
                                            });
            }
		}

		private static void DataManager_FailureMessage(string message)
		{
            try
            {
				// Posting to a Handler on the main looper lets DataManager raise this event from
				// any thread, because the toast is then shown on the UI thread.
				using (var h = new Handler(Looper.MainLooper))
				{
					h.Post(() => {
						Toast.MakeText(Application.Context, message, ToastLength.Long).Show();
					});
				}
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new System.Collections.Generic.Dictionary<string, string>{
                                                { "ToastError", message }
                                            });
            }
		}

		private static void DataManager_OnNetworkFailure()
		{
            try
            {
				using (var h = new Handler(Looper.MainLooper))
				{
					h.Post(() =>
					{
						Toast.MakeText(Application.Context, "Error connecting to CALLENEX network", ToastLength.Long).Show();
					});
				}
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
		}
    }
}
