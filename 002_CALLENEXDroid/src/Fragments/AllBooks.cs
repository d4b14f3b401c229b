/*
 * Builds a book store's home screen: a search box with suggestions, a rotating banner pager, and a
 * row of tab buttons whose content is swapped into the mainFragment container. On every OnResume
 * it rewires the handlers, picks the tab to show from currentFragment or the static
 * fragmentToLaunch, reloads the banners and restarts their timer. OnPause stops that timer, and
 * OnDestroyView drops the tab fragments. The magazine and journal handlers first show an offline
 * dialog when there is no network. Most tab handlers move an indicator image and replace the
 * fragment in mainFragment. My Books goes to a sign-in flow when no user is logged in, and is
 * otherwise shown through the activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Telephony;
using CALLENEX.Droid.Helpers;
using CALLENEX.Droid.Adapters;
using CALLENEX.DataLib.Models;
using Android.Support.V4.View;
using System.Timers;
using Android.Support.V7.App;
using CALLENEX.Droid.Activities;
using Android.Graphics;
using Microsoft.AppCenter.Crashes;
using CALLENEX.Droid.Analytics;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace CALLENEX.Droid.Fragments
{
	public class Home : Android.App.Fragment
	{
		/// <summary>
		/// Static and shared with OnTimedEvent, which turns its page from a timer thread;
		/// SetupBanners assigns it again from the current view on each resume.
		/// </summary>
		private static ViewPager imagePager;
		private MainActivity context;

		/// <summary>
		/// Single-shot banner timer (AutoReset is false); ImagePager_PageSelected restarts it, so
		/// it keeps firing only while pages keep changing.
		/// </summary>
		private Timer timer;
		/// <summary>
		/// Tab fragment last chosen; ShowFragment sets it on each tab switch and SetSubFragments
		/// reads its ToString text to recover the tab name. It is null on a freshly built Home.
		/// </summary>
		public Android.App.Fragment currentFragment;

		/// <summary>
		/// Static, so the chosen tab outlives this fragment instance and is reused when a new
		/// Home is built and resumed.
		/// </summary>
		private static string fragmentToLaunch;

		/// <summary>
		/// Banner list of the latest SetupBanners call; OnTimedEvent uses its Count as the
		/// wrap-around for page numbers.
		/// </summary>
		private static List<Banners> banners;

		/// <summary>
		/// Cleared after the first OnResume registers its tutorial entries, so they are added once
		/// per process and not on every resume.
		/// </summary>
		private static bool showLaunchTutorial = true;

		/// <summary>
		/// Overwrites the static fragmentToLaunch on every construction; a null, empty or blank
		/// name falls back to Books.
		/// </summary>
		public Home(MainActivity context, string fragmentToLoad)
		{
			if (String.IsNullOrWhiteSpace(fragmentToLoad))
			{
				fragmentToLaunch = "Books";

			}
			else
			{
				fragmentToLaunch = fragmentToLoad;

			}
			this.context = context;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.All_Books, container, false);

			return view;
		}

		/// <summary>
		/// Set when My Books is shown through the activity; SetSubFragments reads and clears it to
		/// decide whether a pack tab must be put back into mainFragment.
		/// </summary>
		public static bool currentWindowIsMyBooks = false;

		public override void OnResume()
		{
			base.OnResume();

			// The My Books button (btn_fragBooks) is left disabled by OpenMyBooksPage; coming back
			// here enables it again.
			if (View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled == false)
				View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled = true;

			// Handlers and labels come first, then the tab content, then the banners. SetupBanners
			// awaits its data, so it may finish after OnResume has returned.
			SetupEvents();

			SetSubFragments();

			SetupBanners();

			// views and content are filled as parallel lists: each view is added right before its
			// text, so entry i of one matches entry i of the other.
			if (showLaunchTutorial)
			{
				OverallHelperClass.views.Add(View.FindViewById(Resource.Id.ac_searchEdit));
				OverallHelperClass.content.Add(context.Resources.GetString(Resource.String.launch_search));
				OverallHelperClass.views.Add(View.FindViewById(Resource.Id.btnFragEBookCombo));
				OverallHelperClass.content.Add(context.Resources.GetString(Resource.String.launch_ebookstore));
				OverallHelperClass.views.Add(View.FindViewById(Resource.Id.btnFragMagazinePack));
				OverallHelperClass.content.Add("မဂၢဇင္းမ်ားကို ၇ရက္အခမဲ့ႏွင့္အတူ ေန႕စဥ္ေပး၊ လစဥ္ေပးစနစ္မ်ားၿဖင့္ စိတ္ၾကိဳက္ ဖတ္ရႈႏိုင္ပါသည္။");
				OverallHelperClass.views.Add(View.FindViewById(Resource.Id.btnFragJournalPack));
				OverallHelperClass.content.Add("ဂ်ာနယ္မ်ားကို ၇ရက္အခမဲ့ႏွင့္အတူ ေန႕စဥ္ေပး၊ လစဥ္ေပးစနစ္မ်ားၿဖင့္ စိတ္ၾကိဳက္ ဖတ္ရႈႏိုင္ပါသည္။");
				OverallHelperClass.views.Add(View.FindViewById(Resource.Id.btn_fragBooks));
				OverallHelperClass.content.Add("မိမိဝယ္ယူ၊ငွားရမ္းထားေသာ စာအုပ္မ်ားကို ေဒါင္းလုတ္လုပ္၍ ဖတ္ႏိုင္ပါသည္။");
				showLaunchTutorial = false;
			}
			// Each suggestion from the data manager is passed through FontHelper.GetLocaleString
			// before it reaches the adapter; the adapter is rebuilt on each resume.
			List<string> dataList1 = new List<string>();

			foreach (string data in App.DataManager.GetSuggestionForSearch())
			{
				dataList1.Add(FontHelper.GetLocaleString(data));
			}

			SuggestionListAdapter adapater = new SuggestionListAdapter(context, Resource.Layout.suggestion_list_item, dataList1);

			View.FindViewById<AutoCompleteTextView>(Resource.Id.ac_searchEdit).Adapter = adapater;
		}

		/// <summary>
		/// The banner timer stops while Home is not shown; OnResume starts a new one through SetupBanners.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();
			timer?.Stop();
		}

		/// <summary>
		/// The tab fragments sit in this fragment's mainFragment but are added to the activity's fragment manager, so
		/// they are removed with this view; left there they would be resumed later with no views to show in.
		/// </summary>
		public override void OnDestroyView()
		{
			base.OnDestroyView();
			FragmentTransaction ftx = this.FragmentManager.BeginTransaction();
			foreach (Android.App.Fragment tab in this.FragmentManager.Fragments.Where(f => f.Id == Resource.Id.mainFragment))
			{
				ftx.Remove(tab);
			}
			ftx.Commit();
		}

		/// <summary>
		/// Example: with 3 banners and page 2 showing, (2 + 1) % 3 gives 0, so the pager wraps to
		/// the first banner. Elapsed fires off the UI thread, hence RunOnUiThread. With one banner,
		/// (0 + 1) % 1 is 0, the same page.
		/// </summary>
		void OnTimedEvent(object sender, ElapsedEventArgs e)
		{
			Activity.RunOnUiThread(() =>
			{
				imagePager.SetCurrentItem((imagePager.CurrentItem + 1) % banners.Count, true);
			});
		}

		/// <summary>
		/// Each handler is detached before it is attached, so repeated OnResume calls on the same
		/// view leave exactly one subscription per event. btnFragBooks opens the all-books tab,
		/// while btn_fragBooks opens My Books.
		/// </summary>
		private void SetupEvents()
		{
			AddLanguageChange();

			View.FindViewById<Button>(Resource.Id.btnFragBooks).Click -= OpenBookPage;
			View.FindViewById<Button>(Resource.Id.btnFragBooks).Click += OpenBookPage;

			View.FindViewById<Button>(Resource.Id.btnFragEBookCombo).Click -= OpenBookPackPage;
			View.FindViewById<Button>(Resource.Id.btnFragEBookCombo).Click += OpenBookPackPage;

			View.FindViewById<Button>(Resource.Id.btnFragMagazinePack).Click -= OpenMagazinePackPage;
			View.FindViewById<Button>(Resource.Id.btnFragMagazinePack).Click += OpenMagazinePackPage;

			View.FindViewById<Button>(Resource.Id.btnFragJournalPack).Click -= OpenJournalPackPage;
			View.FindViewById<Button>(Resource.Id.btnFragJournalPack).Click += OpenJournalPackPage;
			
			View.FindViewById<Button>(Resource.Id.btn_fragBooks).Click -= OpenMyBooksPage;
			View.FindViewById<Button>(Resource.Id.btn_fragBooks).Click += OpenMyBooksPage;
			

			View.FindViewById<ImageView>(Resource.Id.img_find).Click -= ShowSearchResult;
			View.FindViewById<ImageView>(Resource.Id.img_find).Click += ShowSearchResult;

			View.FindViewById<ImageView>(Resource.Id.img_clearSearch).Click -= ClearSearchBox;
			View.FindViewById<ImageView>(Resource.Id.img_clearSearch).Click += ClearSearchBox;
			
			View.FindViewById<TextView>(Resource.Id.ac_searchEdit).EditorAction -= SearchFunctionality;
			View.FindViewById<TextView>(Resource.Id.ac_searchEdit).EditorAction += SearchFunctionality;

			AddNecessoryFonts();
		}

		/// <summary>
		/// Enter from a hardware keyboard arrives as ImeNull, and Done and Next cover the soft
		/// keyboard's action key; any other action is ignored.
		/// </summary>
		private void SearchFunctionality(object sender, TextView.EditorActionEventArgs args)
		{
			if (args.ActionId == Android.Views.InputMethods.ImeAction.ImeNull || args.ActionId == Android.Views.InputMethods.ImeAction.Done || args.ActionId == Android.Views.InputMethods.ImeAction.Next)
			{
				SearchInProducts();
			}
		}

		/// <summary>
		/// tf stays null for any language other than English or Burmese, and is then passed to
		/// FontHelper.TypefaceMethod as null.
		/// </summary>
		private void SearchInProducts()
		{
			Typeface tf = null;
			if (FontHelper.selectedLanguage.Equals("English"))
			{
				tf = Typeface.CreateFromAsset((context as MainActivity).Assets, "fonts/DINRg.ttf");
			}
			else if (FontHelper.selectedLanguage.Equals("Burmese"))
			{
				tf = Typeface.CreateFromAsset((context as MainActivity).Assets, "fonts/Pyidaungsu-252_Regular.ttf");
			}



			// Offline, only a non-cancelable dialog is shown: the search text stays in the box and
			// no activity starts.
			if (!App.NetworkHelper.IsNetworkAvailable())
			{
				AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
				alert.SetCancelable(false);
				alert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.networkError)));
				alert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.noInternetMessage)));
				alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
				{
					return;
				});
				Activity.RunOnUiThread(() =>
				{
					alert.Show();
				});
			}
			else
			{
				// The search text is read here and twice more below, all before the box is
				// cleared; clearing it first would send an empty SearchValue.
				App.DataManager.LogEvent("9", "Searched for " + View.FindViewById<AutoCompleteTextView>(Resource.Id.ac_searchEdit)?.Text + " on home page.", "0", "0", "0", "3");
				AnalyticsHelper.TappedOnSearchFromAllBooks(View.FindViewById<AutoCompleteTextView>(Resource.Id.ac_searchEdit)?.Text);

				//hide Keyboard
				try
				{
					// A failure here, such as no focused view, is reported to App Center and the
					// search goes on.
					var im = (InputMethodManager)(Activity as MainActivity).GetSystemService(Context.InputMethodService);
					im.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
				}
				catch (Exception ex)
				{
					Crashes.TrackError(ex);
				}

				Intent intent = new Intent(Activity, typeof(ShowHomeSearchResult));
				intent.PutExtra("SearchValue", View.FindViewById<AutoCompleteTextView>(Resource.Id.ac_searchEdit)?.Text);
				View.FindViewById<TextView>(Resource.Id.ac_searchEdit).Text = "";
				// The box was cleared just before, so the search field is empty when the user
				// comes back from the result screen.
				StartActivityForResult(intent, 1);
			}
		}

		/// <summary>
		/// Labels are reloaded from resources each time Home resumes.
		/// </summary>
		private void AddLanguageChange()
		{
			View.FindViewById<TextView>(Resource.Id.ac_searchEdit).Hint = Activity.Resources.GetString(Resource.String.search_hint);
			View.FindViewById<TextView>(Resource.Id.btnFragBooks).Text = Activity.Resources.GetString(Resource.String.allBook);
			View.FindViewById<TextView>(Resource.Id.btnFragMagazinePack).Text = Activity.Resources.GetString(Resource.String.magazinePack);
			View.FindViewById<TextView>(Resource.Id.btnFragJournalPack).Text = Activity.Resources.GetString(Resource.String.journalPack);
			View.FindViewById<TextView>(Resource.Id.btn_fragBooks).Text = Activity.Resources.GetString(Resource.String.My_Books);
		}

		/// <summary>
		/// Only English and Burmese get fonts here; any other selectedLanguage leaves the four
		/// buttons and the search box as inflated.
		/// </summary>
		private void AddNecessoryFonts()
		{
			if (FontHelper.selectedLanguage.Equals("English"))
			{
				List<Button> buttonToChnageFont = new List<Button>()
				{
					View.FindViewById<Button>(Resource.Id.btnFragBooks),
					View.FindViewById<Button>(Resource.Id.btnFragMagazinePack),
					View.FindViewById<Button>(Resource.Id.btnFragJournalPack),
			  		View.FindViewById<Button>(Resource.Id.btn_fragBooks)

				};

				FontHelper.ChangeButtonFontToRegularBold(Activity, buttonToChnageFont);

				List<TextView> textToChnageFont = new List<TextView>()
				{
					View.FindViewById<TextView>(Resource.Id.ac_searchEdit)
				};

				FontHelper.ChangeFontToRegular(Activity, textToChnageFont);

			}
			else if (FontHelper.selectedLanguage.Equals("Burmese"))
			{
				List<Button> buttonToChnageFont = new List<Button>()
				{
					View.FindViewById<Button>(Resource.Id.btnFragBooks),
					View.FindViewById<Button>(Resource.Id.btnFragMagazinePack),
					View.FindViewById<Button>(Resource.Id.btnFragJournalPack),
			  		View.FindViewById<Button>(Resource.Id.btn_fragBooks)

				};

				FontHelper.ChangeButtonFontToZawgyiRegularBold(Activity, buttonToChnageFont);
				List<TextView> textToChnageFont = new List<TextView>()
				{
					View.FindViewById<TextView>(Resource.Id.ac_searchEdit)
				};

				FontHelper.ChangeFontToZawgyiRegular(Activity, textToChnageFont);
			}
		}



		/// <summary>
		/// Image-button route to the same search as the keyboard action.
		/// </summary>
		void ShowSearchResult(object sender, EventArgs e)
		{
			SearchInProducts();
		}

		/// <summary>
		/// The text is cleared even when hiding the keyboard throws; the error is only reported.
		/// </summary>
		void ClearSearchBox(object sender, EventArgs e)
		{
			try
			{
				var im = (InputMethodManager)(Activity as MainActivity).GetSystemService(Context.InputMethodService);
				im.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}

			View.FindViewById<TextView>(Resource.Id.ac_searchEdit).Text = "";
		}

		/// <summary>
		/// All four tab buttons are disabled at once, and one second later the timer enables all
		/// but btnFragBooks, so the all-books tab cannot be tapped again while it shows. This tab
		/// makes no network check.
		/// </summary>
		void OpenBookPage(object sender, EventArgs e)
		{
			View.FindViewById<Button>(Resource.Id.btnFragBooks).Enabled = false;
			View.FindViewById<Button>(Resource.Id.btnFragMagazinePack).Enabled = false;
			View.FindViewById<Button>(Resource.Id.btnFragJournalPack).Enabled = false;
			View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled = false;

			// The timer is local and not kept; EnablingButtonsExceptBooks stops it after its first
			// tick.
			Timer t = new Timer();
			//set the interval time
			t.Elapsed += EnablingButtonsExceptBooks;
			t.Interval = 1000;
			t.Enabled = true;

			AnalyticsHelper.AllBooksFromHomeTapped();

			View.FindViewById<ImageView>(Resource.Id.img_fragBooks).Visibility = ViewStates.Visible;
			View.FindViewById<ImageView>(Resource.Id.img_fragMagazine).Visibility = ViewStates.Invisible;
			View.FindViewById<ImageView>(Resource.Id.img_fragJournal).Visibility = ViewStates.Invisible;
			View.FindViewById<ImageView>(Resource.Id.img_fragMyBooks).Visibility = ViewStates.Invisible;

			fragmentToLaunch = "Books";

			ShowFragment(new Books(context), "Books");

		}

		/// <summary>
		/// The book pack tab disables no buttons and starts no timer, and it hides all four
		/// indicator images.
		/// </summary>
		void OpenBookPackPage(object sender, EventArgs e)
		{
			View.FindViewById<ImageView>(Resource.Id.img_fragBooks).Visibility = ViewStates.Invisible;
			View.FindViewById<ImageView>(Resource.Id.img_fragMagazine).Visibility = ViewStates.Invisible;
			View.FindViewById<ImageView>(Resource.Id.img_fragJournal).Visibility = ViewStates.Invisible;
			View.FindViewById<ImageView>(Resource.Id.img_fragMyBooks).Visibility = ViewStates.Invisible;

			fragmentToLaunch = "BookPackage";
			ShowFragment(new BookPackage(context), "Book Pack");
		}

		/// <summary>
		/// Runs on a timer pool thread, not the UI thread: it stops its own timer so it fires only
		/// once, and the buttons are enabled from inside RunOnUiThread.
		/// </summary>
		void EnablingButtonsExceptBooks(object sender, ElapsedEventArgs e)
		{
			(sender as Timer).Stop();
			Activity.RunOnUiThread(() =>
			{
				View.FindViewById<Button>(Resource.Id.btnFragMagazinePack).Enabled = true;
				View.FindViewById<Button>(Resource.Id.btnFragJournalPack).Enabled = true;
				View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled = true;
			});
		}

		/// <summary>
		/// Same pattern as the Books variant: btnFragMagazinePack stays disabled until another
		/// tab's handler enables it.
		/// </summary>
		void EnablingButtonsExceptMagazine(object sender, ElapsedEventArgs e)
		{
			(sender as Timer).Stop();
			Activity.RunOnUiThread(() =>
			{
				View.FindViewById<Button>(Resource.Id.btnFragBooks).Enabled = true;
				View.FindViewById<Button>(Resource.Id.btnFragJournalPack).Enabled = true;
				View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled = true;
			});
		}

		void EnablingButtonsExceptJournal(object sender, ElapsedEventArgs e)
		{
			(sender as Timer).Stop();
			Activity.RunOnUiThread(() =>
			{
				View.FindViewById<Button>(Resource.Id.btnFragBooks).Enabled = true;
				View.FindViewById<Button>(Resource.Id.btnFragMagazinePack).Enabled = true;
				View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled = true;
			});
		}

		/// <summary>
		/// Also called from SetSubFragments with null sender and args. Offline, only the dialog
		/// appears: buttons, indicators and fragmentToLaunch stay as they were. Online, the buttons
		/// stay disabled for two seconds rather than one.
		/// </summary>
		void OpenMagazinePackPage(object sender, EventArgs e)
		{

			Typeface tf = null;
			if (FontHelper.selectedLanguage.Equals("English"))
			{
				tf = Typeface.CreateFromAsset((context as MainActivity).Assets, "fonts/DINRg.ttf");
			}
			else if (FontHelper.selectedLanguage.Equals("Burmese"))
			{
				tf = Typeface.CreateFromAsset((context as MainActivity).Assets, "fonts/Pyidaungsu-252_Regular.ttf");
			}



			if (!App.NetworkHelper.IsNetworkAvailable())
			{
				AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
				alert.SetCancelable(false);
				alert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.networkError)));
				alert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.noInternetMessage)));
				alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
				{
					return;
				});
				Activity.RunOnUiThread(() =>
				{
					alert.Show();
				});
			}
			else
			{

				View.FindViewById<Button>(Resource.Id.btnFragBooks).Enabled = false;
				View.FindViewById<Button>(Resource.Id.btnFragMagazinePack).Enabled = false;
				View.FindViewById<Button>(Resource.Id.btnFragJournalPack).Enabled = false;
				View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled = false;

				Timer t = new Timer();
				//set the interval time
				t.Elapsed += EnablingButtonsExceptMagazine;
				t.Interval = 2000;
				t.Enabled = true;


				AnalyticsHelper.MagazinePackFromHomeTapped();

				View.FindViewById<ImageView>(Resource.Id.img_fragBooks).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragMagazine).Visibility = ViewStates.Visible;
				View.FindViewById<ImageView>(Resource.Id.img_fragJournal).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragMyBooks).Visibility = ViewStates.Invisible;

				fragmentToLaunch = "Magazine";
				ShowFragment(new Magazine(context), "Magazine Pack");
			}
		}

		/// <summary>
		/// Mirrors OpenMagazinePackPage for journals, with EnablingButtonsExceptJournal after two
		/// seconds.
		/// </summary>
		void OpenJournalPackPage(object sender, EventArgs e)
		{

			Typeface tf = null;
			if (FontHelper.selectedLanguage.Equals("English"))
			{
				tf = Typeface.CreateFromAsset((context as MainActivity).Assets, "fonts/DINRg.ttf");
			}
			else if (FontHelper.selectedLanguage.Equals("Burmese"))
			{
				tf = Typeface.CreateFromAsset((context as MainActivity).Assets, "fonts/Pyidaungsu-252_Regular.ttf");
			}



			if (!App.NetworkHelper.IsNetworkAvailable())
			{
				AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
				alert.SetCancelable(false);
				alert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.networkError)));
				alert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.noInternetMessage)));
				alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
				{
					return;
				});
				Activity.RunOnUiThread(() =>
				{
					alert.Show();
				});
			}
			else
			{
				View.FindViewById<Button>(Resource.Id.btnFragBooks).Enabled = false;
				View.FindViewById<Button>(Resource.Id.btnFragMagazinePack).Enabled = false;
				View.FindViewById<Button>(Resource.Id.btnFragJournalPack).Enabled = false;
				View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled = false;

				Timer t = new Timer();
				//set the interval time
				t.Elapsed += EnablingButtonsExceptJournal;
				t.Interval = 2000;
				t.Enabled = true;


				AnalyticsHelper.JournalPackFromHomeTapped();

				View.FindViewById<ImageView>(Resource.Id.img_fragBooks).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragMagazine).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragJournal).Visibility = ViewStates.Visible;
				View.FindViewById<ImageView>(Resource.Id.img_fragMyBooks).Visibility = ViewStates.Invisible;

				fragmentToLaunch = "Journal";
				ShowFragment(new JournalPackage(context), "Journal Pack");
			}
		}

		/// <summary>
		/// The jump-back section of MyBooksSection is reset to 0 before anything else, even when
		/// sign-in follows.
		/// </summary>
		async void OpenMyBooksPage(object sender, EventArgs e)
		{
			//reset all pages
			MyBooksSection.currentSectionWhenJumpedToReader = 0;

			View.FindViewById<Button>(Resource.Id.btnFragBooks).Enabled = true;
			View.FindViewById<Button>(Resource.Id.btnFragMagazinePack).Enabled = true;
			View.FindViewById<Button>(Resource.Id.btnFragJournalPack).Enabled = true;
			// My Books stays disabled and is re-enabled in OnResume when the user comes back, for
			// example from sign-in, or by the OK of the offline dialog below.
			View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled = false;

			App.DataManager.LogEvent("5", null, "0", "0", "0", "3");
			AnalyticsHelper.MyBooksFromHomeTapped();

			// Not logged in: the My Books tab is not shown. Offline, the dialog's OK enables the
			// button again; online, a sign-in screen opens.
			if (!App.DataManager.IsLoggedIn)
			{
				//if not loggined and network is not available show dialog
				Typeface tf = null;
				if (FontHelper.selectedLanguage.Equals("English"))
				{
					tf = Typeface.CreateFromAsset((context as MainActivity).Assets, "fonts/DINRg.ttf");
				}
				else if (FontHelper.selectedLanguage.Equals("Burmese"))
				{
					tf = Typeface.CreateFromAsset((context as MainActivity).Assets, "fonts/Pyidaungsu-252_Regular.ttf");
				}

				if (!App.NetworkHelper.IsNetworkAvailable())
				{
					AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
					alert.SetCancelable(false);

					alert.SetTitle(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.networkError)));
					alert.SetMessage(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.noInternetMessage)));
					alert.SetPositiveButton(FontHelper.TypefaceMethod(tf, Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
					{
						View.FindViewById<Button>(Resource.Id.btn_fragBooks).Enabled = true;
					});

					Activity.RunOnUiThread(() =>
					{
						alert.Show();
					});


				}
				else
				{
					// A found MSISDN (flag 1) opens UserLogin with the number in UserMobile; any
					// other value opens Login.
					var response = await App.DataManager.GetMSISDN();

					if (response.MSISDN_found == 1)
					{
						Intent intent = new Intent(context, typeof(UserLogin));
						intent.PutExtra("UserMobile", response.MSISDN);
						StartActivity(intent);
					}
					else
					{
						Activity.StartActivity(typeof(Login));
					}
				}
			}
			else
			{
				// Saving the name lets a later resume reopen My Books through SetSubFragments.
				fragmentToLaunch = "MyBooksSection";

				View.FindViewById<ImageView>(Resource.Id.img_fragBooks).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragMagazine).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragJournal).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragMyBooks).Visibility = ViewStates.Visible;
				ShowMyBooksInFragment();
			}
		}

		/// <summary>
		/// Shown through MainActivity.ShowFragment, not through this fragment's mainFragment
		/// transaction; the flag tells SetSubFragments to put a pack tab back later.
		/// </summary>
		public void ShowMyBooksInFragment()
		{
			currentWindowIsMyBooks = true;
			MyBooksSection myBook = new MyBooksSection(context, "false");

			context.ShowFragment(myBook);
		}

		/// <summary>
		/// A device whose PhoneType is None gets the Tablet banner set; a phone, or a null
		/// TelephonyManager after a failed lookup, gets the Mobile set.
		/// </summary>
		private async void SetupBanners()
		{
			TelephonyManager tm = null;

			try
			{
				tm = context.GetSystemService(Context.TelephonyService) as TelephonyManager;
			}
			catch (Exception crashException)
			{
				Crashes.TrackError(crashException);

			}
			if (tm != null && tm.PhoneType == PhoneType.None)
			{
				banners = await App.DataManager.GetBannerData("Tablet");
			}
			else
			{
				banners = await App.DataManager.GetBannerData("Mobile");
			}
			// The pager is looked up in the current view each time, since a re-created view holds
			// a new ViewPager.
			imagePager = View.FindViewById<ViewPager>(Resource.Id.pager_imagePager);


			imagePager.PageSelected += ImagePager_PageSelected;


			// With no banners (null or empty), no adapter is set and no timer starts here, so
			// nothing rotates.
			if (banners != null && banners?.Count != 0)
			{
				Activity.RunOnUiThread(() =>
				{
					imagePager.Adapter = new BannerImageAdapter(context, banners);
					imagePager.RequestLayout();
				});
				// The timer of an earlier resume is stopped, so only this one turns the pages.
				timer?.Stop();
				timer = new Timer();
				timer.Elapsed -= OnTimedEvent;
				timer.Elapsed += OnTimedEvent;
				// 6000 ms single shot; rotation continues only because each page change restarts
				// it in ImagePager_PageSelected.
				timer.Interval = 6000;
				timer.AutoReset = false;
				timer.Enabled = true;
				timer.Start();

			}
		}

		/// <summary>
		/// Stop then Start resets the countdown, so any page change, swiped or timed, gets a full
		/// six seconds before the next automatic turn.
		/// </summary>
		private void ImagePager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
		{
			if (timer != null)
			{
				timer.Stop();
				timer.Start();
			}
		}

		/// <summary>
		/// Resolves the tab in three steps: the name comes from currentFragment when there is one;
		/// a fresh Home with a pack tab opens it through its click handler; then a fresh fragment
		/// is built for the name and placed.
		/// </summary>
		public void SetSubFragments()
		{
			if (currentFragment != null)
			{
				// Checks run in order on the fragment's ToString text, so text containing Books
				// wins over the later checks; a fragment that matches none leaves fragmentToLaunch
				// unchanged.
				if (currentFragment.ToString().Contains("Books"))
				{
					fragmentToLaunch = "Books";
				}
				else if (currentFragment.ToString().Contains("Magazine"))
				{
					fragmentToLaunch = "Magazine";
				}
				else if (currentFragment.ToString().Contains("Journal"))
				{
					fragmentToLaunch = "Journal";
				}
				else if (currentFragment.ToString().Contains("BookPackage"))
				{
					fragmentToLaunch = "BookPackage";
				}
			}
			// Only a Home with no currentFragment reaches this; the handlers are called with null
			// sender and args, which they don't read, and they do the network check, indicator and
			// fragment swap. Books and MyBooksSection are handled further down.
			if (currentFragment == null)
			{

				if (fragmentToLaunch == "Magazine")
				{
					currentFragment = new Magazine(context);
					OpenMagazinePackPage(null, null);
				}
				else if (fragmentToLaunch == "Journal")
				{
					currentFragment = new JournalPackage(context);
					OpenJournalPackPage(null, null);
				}
				else if (fragmentToLaunch == "BookPackage")
				{
					currentFragment = new BookPackage(context);
					OpenBookPackPage(null, null);
				}
			}

			// Builds a new fragment for the four tab names, replacing whatever the block above
			// set; MyBooksSection and unknown names leave currentFragment alone here.
			switch (fragmentToLaunch)
			{
				case "Books":
					currentFragment = new Books(context);
					break;
				case "Magazine":
					currentFragment = new Magazine(context);
					break;
				case "Journal":
					currentFragment = new JournalPackage(context);
					break;
				case "BookPackage":
					currentFragment = new BookPackage(context);
					break;
			}

			// For My Books, the indicator is set and the section is shown through the activity;
			// currentFragment gets its own new instance, which is not placed in mainFragment.
			if (fragmentToLaunch.Equals("MyBooksSection"))
			{
				currentFragment = new MyBooksSection(context, "false");
				View.FindViewById<ImageView>(Resource.Id.img_fragBooks).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragMagazine).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragJournal).Visibility = ViewStates.Invisible;
				View.FindViewById<ImageView>(Resource.Id.img_fragMyBooks).Visibility = ViewStates.Visible;


				ShowMyBooksInFragment();

			}
			else
			{
				if (fragmentToLaunch == "Books")
				{
					// A Books fragment that mainFragment already holds is kept, and its own OnResume
					// reloads it; else the fresh one replaces what mainFragment holds, under the tag "Library".
					if (this.FragmentManager.FindFragmentById(Resource.Id.mainFragment) is Books)
						return;
					FragmentTransaction ftx = this.FragmentManager.BeginTransaction();
					ftx.Replace(Resource.Id.mainFragment, currentFragment, "Library");
					ftx.Commit();
				}
				else
				{
					// Pack tabs are placed again only on the way back from My Books; otherwise the
					// pack already in mainFragment is left as it is. The book pack case moves no
					// indicator here.
					if (currentWindowIsMyBooks)
					{
						currentWindowIsMyBooks = false;

						View.FindViewById<ImageView>(Resource.Id.img_fragBooks).Visibility = ViewStates.Invisible;
						View.FindViewById<ImageView>(Resource.Id.img_fragMyBooks).Visibility = ViewStates.Invisible;
						if (fragmentToLaunch == "Magazine")
						{
							View.FindViewById<ImageView>(Resource.Id.img_fragMagazine).Visibility = ViewStates.Visible;
							View.FindViewById<ImageView>(Resource.Id.img_fragJournal).Visibility = ViewStates.Invisible;
						}
						else if (fragmentToLaunch == "Journal")
						{
							View.FindViewById<ImageView>(Resource.Id.img_fragMagazine).Visibility = ViewStates.Invisible;
							View.FindViewById<ImageView>(Resource.Id.img_fragJournal).Visibility = ViewStates.Visible;
						}

						FragmentTransaction ftx = this.FragmentManager.BeginTransaction();
						ftx.Replace(Resource.Id.mainFragment, currentFragment, "Package");
						ftx.Commit();
					}
				}
			}
		}


		/// <summary>
		/// Any exception from the transaction is reported to App Center instead of being thrown;
		/// currentFragment is set first, so it changes even if the commit fails.
		/// </summary>
		private void ShowFragment(Fragment fragment, string tag)
		{
			try
			{
				currentFragment = fragment;
				FragmentTransaction ftx = this.FragmentManager.BeginTransaction();
				ftx.Replace(Resource.Id.mainFragment, fragment, tag);
				ftx.Commit();
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}

		}

	}
}
