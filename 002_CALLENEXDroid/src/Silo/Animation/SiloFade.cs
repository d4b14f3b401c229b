/*
 * Page-transition animator that fades the current page to transparent over AnimationDuration
 * milliseconds (200 by default). AnimationComplete is raised when the fade ends.
 */
using System;
using Android.Animation;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Java.Lang;
using Exception = System.Exception;
using ImageViews.Photo;

namespace CALLENEX.Droid.Silo.Animation
{
	public class SiloFade : ISiloAnimator
	{
		public long AnimationDuration { get; set; } = 200;

		public event Silo.SiloHandler AnimationComplete;

		public void Animate(Context context, View currentPage, View newPage, bool direction)
		{
			// A PhotoView page is not faded, and completion is raised at once.
			if (currentPage.GetType() == typeof(PhotoView))
			{
				AnimationComplete.Invoke();
			}
			else
			{
				var animation = currentPage.Animate();
				animation.SetDuration(AnimationDuration);
				animation.WithEndAction(new Runnable(() =>
		        {
			        AnimationComplete.Invoke();
		        }));
				animation.Alpha(0);
				animation.Start();
			}
		}
	}
}
