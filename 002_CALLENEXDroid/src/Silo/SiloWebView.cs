/*
 * A web view whose two StartActionMode overloads both return a do-nothing ActionMode. The callback
 * passed in is never invoked, so the text-selection menu it would build does not appear. The stub
 * returns null for its menu, views and titles, and it ignores every setter and call.
 */
using Android.OS;
using Android.Content;
using Android.Webkit;
using Android.Views;

namespace CALLENEX.Droid.Silo
{
    public class SiloWebView: WebView
    {
		public SiloWebView(Context context) : base(context) {}

		public override ActionMode StartActionMode(ActionMode.ICallback callback)
		{
			return new NinjaActionMode ();
		}

		public override ActionMode StartActionMode(ActionMode.ICallback callback, [Android.Runtime.GeneratedEnum] ActionModeType type)
		{
			return new NinjaActionMode ();
		}
	}

	class NinjaActionMode: ActionMode
	{
		public override View CustomView
		{
			get { return null; }
			set { }
		}

		public override IMenu Menu
		{
			get { return null; }
		}

		public override MenuInflater MenuInflater
		{
			get { return null; }
		}

		public override Java.Lang.ICharSequence SubtitleFormatted
		{
			get { return null; }
			set { }
		}

		public override Java.Lang.ICharSequence TitleFormatted
		{
			get { return null; }
			set { }
		}

		public override void Finish ()
		{ }

		public override void Invalidate ()
		{ }

		public override void SetSubtitle (int resId)
		{ }

		public override void SetTitle (int resId)
		{ }
	}
}
