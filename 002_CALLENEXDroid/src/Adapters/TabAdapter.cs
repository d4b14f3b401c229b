/*
 * Supplies the four tabs of a product pager. It splits one product list by Purchasetype: "1" for
 * purchased, "2" for rent, "3" for subscribed and "4" for free. Each tab gets a fragment holding
 * its own filtered list. Products with any other type appear in no tab. A null product list
 * produces empty fragments for all four tabs rather than an error. SortListByPurchasedAndLastRead
 * puts downloaded products ahead of the rest, each group ordered its own way.
 */
namespace CALLENEX.Droid.Adapters
{
    using CALLENEX.DataLib.Models;
    using CALLENEX.Droid.Fragments;
    using CALLENEX.Droid.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Android.Runtime;
    using Android.Support.V4.App;
    using Java.Lang;
    using Android.Content;

    class TabAdapter : FragmentStatePagerAdapter
    {
        Context context;
        List<MyProduct> allMyProducts = new List<MyProduct>();

        /// <summary>
        /// Constructor used when the Android runtime recreates the adapter from a Java handle. It
        /// sets neither the products nor the context.
        /// </summary>
        public TabAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public TabAdapter(FragmentManager fm, List<MyProduct> result, Context context) : base(fm)
        {
            allMyProducts = result;
            this.context = context;
        }

        /// <summary>
        /// Fixed at four. GetItem and GetPageTitleFormatted handle positions 0 to 3 and return null
        /// for anything else.
        /// </summary>
        public override int Count => 4;

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            switch (position)
            {
                // A new filtered list and fragment are built each time the pager asks for this
                // position.
                case 0:
                    {
                        var purchased = new List<MyProduct>();
                        if (allMyProducts == null)
                        {
                            return new PurchasedProducts(purchased, context);
                        }
                        foreach (var product in allMyProducts)
                        {
                            if (product.Purchasetype.Equals("1"))
                            {
                                purchased.Add(product);
                            }
                        }
                        return new PurchasedProducts(purchased, context);
                    }

                case 1:
                    {
                        var rent = new List<MyProduct>();
                        if (allMyProducts == null)
                        {
                            return new RentProducts(rent, context);
                        }
                        foreach (var product in allMyProducts)
                        {
                            if (product.Purchasetype.Equals("2"))
                            {
                                rent.Add(product);
                            }
                        }
                        return new RentProducts(rent, context);
                    }

                case 2:
                    {
                        var subscribed = new List<MyProduct>();
                        if (allMyProducts == null)
                        {
                            return new SubscribedProducts(subscribed);
                        }
                        foreach (var product in allMyProducts)
                        {
                            if (product.Purchasetype.Equals("3"))
                            {
                                subscribed.Add(product);
                            }
                        }
                        // Only the subscribed tab is sorted, through DataManager.GetSortedList.
                        // The other tabs keep the input order.
                        return new SubscribedProducts(App.DataManager.GetSortedList(subscribed));
                    }

                case 3:
                    {
                        var free = new List<MyProduct>();
                        if (allMyProducts == null)
                        {
                            return new FreeProducts(free, context);
                        }
                        foreach (var product in allMyProducts)
                        {
                            if (product.Purchasetype.Equals("4"))
                            {
                                free.Add(product);
                            }
                        }
                        return new FreeProducts(free, context);
                    }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Tab titles come from string resources, so they follow the device locale.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position)
        {
            switch (position)
            {
                case 0:
                    return new Java.Lang.String(context.Resources.GetString(Resource.String.Purchased));

                case 1:
                    return new Java.Lang.String(context.Resources.GetString(Resource.String.Rent));

                case 2:
                    return new Java.Lang.String(context.Resources.GetString(Resource.String.Subscribed));

                case 3:
                    return new Java.Lang.String(context.Resources.GetString(Resource.String.Free));

                default:
                    return null;
            }
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            return base.GetItemPosition(@object);
        }
        /// <summary>
        /// Downloaded products come first, in the order given by DataManager.GetSortedList.
        /// Non-downloaded products follow, newest StartDate first. Every non-downloaded product's
        /// StartDate must parse as a date, or DateTime.Parse throws.
        /// </summary>
        public List<MyProduct> SortListByPurchasedAndLastRead(List<MyProduct> products)
        {
            List<MyProduct> downloaded = new List<MyProduct>();
            List<MyProduct> nonDownloaded = new List<MyProduct>();

            foreach (var product in products)
            {
                if (App.DataManager.IsBookDownloaded(product.productID.ToString()))
                {
                    downloaded.Add(product);
                }
                else
                {
                    nonDownloaded.Add(product);
                }
            }

            var downloadedSorted = App.DataManager.GetSortedList(downloaded);
            var nonDownloadedSorted = nonDownloaded?.OrderByDescending(x => DateTime.Parse(x.StartDate))?.ToList();

            var sortedList = new List<MyProduct>();
            sortedList.AddRange(downloadedSorted);
            sortedList.AddRange(nonDownloadedSorted);

            return sortedList;
        }
    }
}
