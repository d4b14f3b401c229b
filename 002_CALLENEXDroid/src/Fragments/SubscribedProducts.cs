/*
 * Shows the subscriptions handed to the constructor in a list that is sized to fit all of its
 * rows, or a no-records panel when nothing qualifies. OnResume fills the list through LoadData and
 * then reapplies the scroll state that OnPause saved in the state field. When a product id is held
 * in StaticProperties, LoadData also starts StartDownloadOfBranchedProduct, which finds the
 * package holding that product and opens PackageContentLayout for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Adapters;
using CALLENEX.Droid.Helpers;

namespace CALLENEX.Droid.Fragments
{
	public class SubscribedProducts : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// List view state captured in OnPause and reapplied on the next OnResume; it stays null
		/// until the first pause.
		/// </summary>
		Android.OS.IParcelable state;
		List<MyProduct> subscribed = new List<MyProduct>();

		/// <summary>
		/// The list given here is the only data source; it is read both by LoadData and by the
		/// package lookup.
		/// </summary>
		public SubscribedProducts(List<MyProduct> subscribed)
		{
			this.subscribed = subscribed;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.subscribedtab, container, false);

			return view;
		}

		public override void OnResume()
		{
			// The adapter is set first, so the saved state is restored onto a list that already
			// has its rows.
			LoadData();
			LoadStateAndData();
			base.OnResume();
		}

		public override void OnPause()
		{
			var itemslist = this.View.FindViewById<ListView>(Resource.Id.subscribedlist);
			// The null-conditional leaves state null when the list view is not found.
			state = itemslist?.OnSaveInstanceState();
			base.OnPause();
		}

		async void LoadStateAndData()
		{
			if (state != null)
			{
				this.View.FindViewById<ListView>(Resource.Id.subscribedlist).OnRestoreInstanceState(state);
			}
		}

		async void LoadData()
		{
			var itemslist = this.View.FindViewById<ListView>(Resource.Id.subscribedlist);
			var items = subscribed;
			if (items.Count != 0)
			{
				// Picks the first item whose status is "2", or whose status is "3" and whose end
				// date has passed but falls on today, e.g. an end date of today 09:00 checked at
				// 15:00.
				var expiredProductToShow = items.FirstOrDefault(x => (DateTime.Parse(x.EndDate) < DateTime.Now && DateTime.Now.TimeOfDay < DateTime.MaxValue.TimeOfDay && DateTime.Parse(x.EndDate).Date == DateTime.Today.Date && x.Subscribe_Status == "3") || x.Subscribe_Status == "2");
				// Each test looks across the whole list, not at one item, so one item with access
				// "0" and another with payment status "2" together pass.
				if ((items.Any(x => x.Content_Access == "1")) ||
					(items.Any(x => x.PaymentStatus == "2") && (items.Any(x => x.Content_Access == "0"))) ||
					(items.Any(x => x.Subscribe_Status == "6") && (items.Any(x => x.Content_Access == "0"))) ||
					(expiredProductToShow != null))
				{
					// Drops status "3" items unless their end date is later than today's midnight,
					// so an end date of today 18:00 is kept and one of yesterday is not.
					var m = items.Where(x => x.Subscribe_Status != "3" || ((x.Subscribe_Status == "3") && DateTime.Parse(x.EndDate) > DateTime.Today)).ToList();

					// Add the expiredProductToShow(even though that expired today) to the list
					if (expiredProductToShow != null && !m.Any(x => x.Product_Pack_ID.Equals(expiredProductToShow.Product_Pack_ID)))
					{
						m.Add(expiredProductToShow);
					}

					itemslist.Adapter = new SubscribedItemsAdapter(this.Activity, 0, m);

					// The filter can leave nothing even though the checks above passed, so the
					// empty state is handled here too.
					if (itemslist.Adapter.Count == 0)
					{
						this.View.FindViewById<ListView>(Resource.Id.subscribedlist).Visibility = ViewStates.Gone;
						this.View.FindViewById<LinearLayout>(Resource.Id.norecords).Visibility = ViewStates.Visible;
					}
					else
					{
						ViewGroup viewGroup = itemslist;
						int totalHeight = 0;
						// Adds up the measured row heights plus one divider between each pair,
						// e.g. three 100 px rows with 2 px dividers give 304 px, so the list is
						// tall enough for every row.
						for (int i = 0; i < itemslist.Adapter.Count; i++)
						{
							View listItem = itemslist.Adapter.GetView(i, null, viewGroup);
							// Zero passes an unspecified measure spec, so each row reports its
							// natural height.
							listItem.Measure(0, 0);
							totalHeight += listItem.MeasuredHeight;
						}
						ViewGroup.LayoutParams param = itemslist.LayoutParameters;
						param.Height = totalHeight + (itemslist.DividerHeight * (itemslist.Adapter.Count - 1));
						itemslist.LayoutParameters = param;
						itemslist.RequestLayout();
					}
					// Needs both a pending product id and at least one subscription, because the
					// lookup reads the first item.
					if (!string.IsNullOrEmpty(DataLib.Helpers.StaticProperties.ProductId) && subscribed.Count > 0)
					{
						StartDownloadOfBranchedProduct();
					}
				}
				else
				{
					this.View.FindViewById<ListView>(Resource.Id.subscribedlist).Visibility = ViewStates.Gone;
					this.View.FindViewById<LinearLayout>(Resource.Id.norecords).Visibility = ViewStates.Visible;
				}
			}
			else
			{
				this.View.FindViewById<ListView>(Resource.Id.subscribedlist).Visibility = ViewStates.Gone;
				this.View.FindViewById<LinearLayout>(Resource.Id.norecords).Visibility = ViewStates.Visible;
			}
		}

		async void StartDownloadOfBranchedProduct()
		{
			// Cleared first so that a package id left over from an earlier lookup cannot select
			// the package below.
			DataLib.Helpers.StaticProperties.PackageId = null;
			await App.DataManager.UpdatePackageContentOfUser(subscribed.FirstOrDefault()?.Product_Pack_ID);
			// Only the first two subscribed packages are searched for the linked product;
			// PackageId stays empty when neither holds it.
			bool hasData = (await App.DataManager.GetPackageContentOfUser(subscribed.FirstOrDefault()?.Product_Pack_ID)).Any(x => x.ID == DataLib.Helpers.StaticProperties.ProductId);
			if (hasData)
			{
				DataLib.Helpers.StaticProperties.PackageId = subscribed.FirstOrDefault().Product_Pack_ID;
			}
			else if (subscribed.Count > 1)
			{
				await App.DataManager.UpdatePackageContentOfUser(subscribed[1]?.Product_Pack_ID);
				if ((await App.DataManager.GetPackageContentOfUser(subscribed[1]?.Product_Pack_ID)).Any(x => x.ID == DataLib.Helpers.StaticProperties.ProductId))
				{
					DataLib.Helpers.StaticProperties.PackageId = subscribed[1].Product_Pack_ID;
				}
			}

			// This placeholder is replaced by the lookup result or never used, because the else
			// branch returns.
			MyProduct package = new MyProduct();
			if (!string.IsNullOrEmpty(DataLib.Helpers.StaticProperties.PackageId))
			{
				package = subscribed.FirstOrDefault(x => x.Product_Pack_ID == DataLib.Helpers.StaticProperties.PackageId);
			}
			else
			{
				return;
			}
			// The lookup gives null when no subscription has the chosen package id.
			if (package == null)
			{
				return;
			}
			var product = package.Product_Pack_ID;
			var category = package.Product_Pack_Category;
			var title = package.Product_Pack_Title;
			Intent i = new Intent(Activity, typeof(PackageContentLayout));
			// Without a category no extras are added, and the activity still starts.
			if (category != null)
			{
				i.PutExtra("Category", category);
				i.PutExtra("PackageTitle", title);
				i.PutExtra("PackageId", product);
			}
			// Started through the hosting activity with request code 1.
			Activity.StartActivityForResult(i, 1);
		}
	}
}
