/*
 * Supplies banner images to a ViewPager, inflating one page per banner, and turns a tap on a
 * banner into navigation. Each page's tag holds its position, which the click handler uses to look
 * up the banner's link. The link is sorted by substring tests in a fixed order: one exact URL,
 * then links without '#' holding category, product_feature, promo or package-page keywords, and
 * finally links with '#' followed by a book id. Each case opens a fragment, an activity, or an
 * intent for the URL. Values are cut out by splitting on '=' and '&', so they depend on where the
 * parameters sit in the link, and the context must be the MainActivity for the fragment and
 * product-page branches.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using HtmlAgilityPack;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Fragments;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.Droid.Interfaces;
using CALLENEX.Droid.SupportingClasses;
using Newtonsoft.Json;

namespace CALLENEX.Droid.Adapters
{
    public class BannerImageAdapter : PagerAdapter
    {
        LayoutInflater inflater;
        Context context;
        /// <summary>
        /// Replaced by the list passed to the constructor; Count and the click handler read it by
        /// position.
        /// </summary>
        List<Banners> images = new List<Banners>();
        /// <summary>
        /// Set by OpenBannerLink and dismissed by StopLoadingEvent when the timer fires.
        /// </summary>
        ProgressDialog progressDialog;
        public BannerImageAdapter(Context context, List<Banners> images)
        {
            this.context = context;
            this.images = images;
            inflater = LayoutInflater.From(context);
        }

        public override int Count
        {
            get { return images.Count; }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            // InstantiateItem returns the page view itself as the key object, so the view is
            // compared with that key.
            return view.Equals(obj);
        }


        public override Java.Lang.Object InstantiateItem(Android.Views.ViewGroup container, int position)
        {
           
            View myImageLayout = inflater.Inflate(Resource.Layout.BannerSingle, container, false);
            // On SDK levels above 9, the thread policy is replaced with one that permits every
            // operation on the calling thread.
            if ((int)Android.OS.Build.VERSION.SdkInt > 9)
            {
                StrictMode.ThreadPolicy policy = new StrictMode.ThreadPolicy.Builder().PermitAll().Build();

                StrictMode.SetThreadPolicy(policy);
            }


            // Removing before adding keeps a single OpenBannerLink subscription on the page.
            myImageLayout.Click -= OpenBannerLink;
            myImageLayout.Click += OpenBannerLink;
            // The position is stored boxed in Tag and read back with Convert.ToInt32 in the click
            // handler.
            myImageLayout.Tag = position;
            ImageHelper.SetImage(myImageLayout.FindViewById<ImageView>(Resource.Id.animation1), images[position].Image, images[position].Id.ToString(), context as Activity, "Banner");



            ((Activity)context).RunOnUiThread(() =>
            {

                // The page is inserted at child index 0 of the container, posted to the UI thread.
                container.AddView(myImageLayout, 0);

            });


           
                return myImageLayout;

           
        }

        private async void OpenBannerLink(object sender, EventArgs e)
        {
            // The typeface used for the offline alert text; for any other language it stays null.
            Typeface face = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                face = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");
            }else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                face = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");
            }

            // When offline, a non-cancelable alert whose OK does nothing is shown, and the link is
            // not read.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                Android.Support.V7.App.AlertDialog.Builder alertNoNetwork = new Android.Support.V7.App.AlertDialog.Builder(context);
                alertNoNetwork.SetCancelable(false);
                alertNoNetwork.SetTitle(FontHelper.TypefaceMethod(face, context.Resources.GetString(Resource.String.no_internet)));
                alertNoNetwork.SetMessage(FontHelper.TypefaceMethod(face, context.Resources.GetString(Resource.String.no_internet_msg)));
                alertNoNetwork.SetPositiveButton(FontHelper.TypefaceMethod(face, context.Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                {
                });
                alertNoNetwork.Show();
                return;
            }

            int position = Convert.ToInt32((sender as Android.Views.View).Tag);
            AnalyticsHelper.LogBannerEvent(position);

            string link = images[position].Link;
            var url = "";
            // Links containing "bit.ly" go through ConnectURL; a null connection, after a
            // malformed URL or an IO error, ends the handling.
            if (link.Contains("bit.ly"))
            {
                var getFinalURL = ConnectURL(link);
                if (getFinalURL == null)
                {
                    return;
                }

                var finalURL = getFinalURL.GetHeaderField(1);
                // The URL used from here on is the one the connection reports, not the original
                // link.
                url = getFinalURL.URL.ToString();
            }
            else
            {
                url = link;
            }

            // For this one exact URL a loading dialog is shown, and a one-shot 2000 ms timer
            // (AutoReset false) dismisses it.
            if (url.Equals("https://books.example/?lang=en"))
            {
                progressDialog = new ProgressDialog(context, Resource.Style.AppTheme_Dark_Dialog);
                progressDialog.SetMessage("Loading...");
                progressDialog.SetCancelable(false);
                progressDialog.Show();
                System.Timers.Timer t = new System.Timers.Timer();
                t.Elapsed -= new System.Timers.ElapsedEventHandler(StopLoadingEvent);
                t.Elapsed += new System.Timers.ElapsedEventHandler(StopLoadingEvent);
                t.Interval = 2000;
                t.AutoReset = false;
                t.Enabled = true;
                t.Start();
            }
            else if (!url.Contains("#"))
            {
                if (url.Contains("category"))
                {
                    // For "…?category=117" this is "117", the text between the first and second
                    // '='; ids other than the three below open nothing.
                    string catId = url.Contains('=') ? url.Split('=')[1] : "";
                   
                    if (catId.Equals("152"))
                    {
                        var fragment = new ShowAllPromotionalBooks((MainActivity)context);
                        ((FragmentChangeListener)context).ReplaceFragment(fragment);

                    }else if (catId.Equals("119"))
                    {
                        var fragment = new ShowAllJournals((MainActivity)context);
                        ((FragmentChangeListener)context).ReplaceFragment(fragment);
                    }
                    else if (catId.Equals("117"))
                    {
                        var fragment = new ShowAllMagazines((MainActivity)context);
                        ((FragmentChangeListener)context).ReplaceFragment(fragment);
                    }
                }
                else if (url.Contains("product_feature"))
                {
                    // The value after the first '=' picks the list, compared case-insensitively;
                    // any other value leaves products as a new Promotions.
                    var str = url.Split('=')[1];
                    Promotions products = new Promotions();
                    var newIntent = new Intent(context, typeof(ShowAllBooks));
                    if (str.ToLower().Equals("new"))
                    {

                         products = await DataManager.GetLatestUploadedProducts();
                        newIntent.PutExtra("PromotionId", "0");
                        newIntent.PutExtra("PromotionName", "New");
                    }
                    else if (str.ToLower().Equals("bestsellers"))
                    {
                        products = await DataManager.GetTopSellingProducts();
                        newIntent.PutExtra("PromotionId", "1");
                        newIntent.PutExtra("PromotionName", "Bestsellers");
                    }


                    // The loaded products go to ShowAllBooks as JSON, along with the promotion id
                    // and name set above.
                    string productList = JsonConvert.SerializeObject(products.Products);
                    newIntent.PutExtra("AllProducts", productList);

                    context.StartActivity(newIntent);
                }
                else
                {
                    // "all_gp" is tested before "gp" because every link containing "all_gp" also
                    // contains "gp".
                    if (url.Contains("promo") && url.Contains("all_gp"))
                    {
                        var mainPromoId = url.Split('=')[1];
                        // For "…?promo=12&all_gp=1" the first split gives "12&all_gp" and this
                        // split gives "12".
                        string promoId = mainPromoId.Split('&')[0];

                        Promotions promos = await DataManager.GetAllGroupsForPromotion(promoId);

                        string groupList = JsonConvert.SerializeObject(promos?.Groups);

                        Intent i = new Intent(context, typeof(ShowAllBooks));
                        i.PutExtra("AllGroups", groupList);
                        i.PutExtra("PromotionId", promoId);
                        i.PutExtra("PromotionName", promos?.Title);
                        context.StartActivity(i);
                    }
                    else if (url.Contains("promo") && url.Contains("gp"))
                    {
                        // For "…?promo=12&gp=5" the text after the first '&' is "gp=5", giving
                        // group id "5", while the promotion id comes out as "12".
                        var groupid = url.Split('&')[1].Split('=')[1];
                        var mainPromoId = url.Split('=')[1];
                        string promoId = mainPromoId.Split('&')[0];
                        GroupPackage group = await DataManager.GetGroup(int.Parse(groupid));

                        string productList = JsonConvert.SerializeObject(group?.Products);

                        Intent i = new Intent(context, typeof(ShowAllBooks));
                        i.PutExtra("AllProducts", productList);
                        i.PutExtra("PromotionId", promoId);
                        i.PutExtra("PromotionName", group?.Group_title);
                        context.StartActivity(i);
                    }
                    else if (url.Contains("promo"))
                    {
                        // A promo link without '=' has no id to read and is opened as a URL
                        // instead.
                        if (url.Contains('='))
                        {
                            var mainPromoId = url.Split('=')[1];
                            string promoId = mainPromoId.Split('&')[0];

                            Intent i = new Intent(context, typeof(ShowAllBooks));
                            i.PutExtra("PromotionId", promoId);
                            context.StartActivity(i);
                        }
                        else
                        {
                            if (!url.Contains("://"))
                            {
                                url = "http://" + url;
                            }
                            Intent i = Intent.ParseUri(url, IntentUriType.Scheme);
                            context.StartActivity(i);
                        }
                    }
                    else if (url.Contains("journal-package-page") || url.Contains("package-page"))
                    {

                        // After "&lang=en" is removed, the value after the first '=' picks the
                        // home fragment, e.g. "…package-page?type=magazine&lang=en" gives
                        // "magazine", which opens Home with "BookPackage".
                        string cate = (url.Replace("&lang=en","").Split('=')?[1]);
                        if (cate.ToLower().Equals("journal"))
                        {
                            ((MainActivity)context).ShowHomeFragment(new Fragments.Home((MainActivity)context, "Journal"));
                        }else if (cate.ToLower().Equals("magazine"))
                        {
                            ((MainActivity)context).ShowHomeFragment(new Fragments.Home((MainActivity)context, "BookPackage"));
                        }
                    }else
                    {
                        if (!url.Contains("://"))
                        {
                            url = "http://" + url;
                        }
                        Intent i = Intent.ParseUri(url, IntentUriType.Scheme);
                        context.StartActivity(i);
                    }
                }

            }
            else
            {
                // The text after the first '#' is used as the book id, e.g. "…#345" gives "345".
                var getBookId = url.Split('#')?[1];

                ProductBook product = await DataManager.GetPDPDataForBannerItem(getBookId);

                // The product is serialized before the null check, but it is passed on only when
                // non-null.
                string objectString = JsonConvert.SerializeObject(product);

                if (product != null)
                {
                    // Category "152" with an empty InPackage opens the individual product page;
                    // everything else opens the pack page, both with request code 1 on
                    // MainActivity.
                    if (product.Category.Equals("152") && string.IsNullOrEmpty(product?.InPackage))
                    {
                        Intent i = new Intent(context, typeof(IndivialProductPDP));
                        i.PutExtra("OBJECT", objectString);
                        (context as MainActivity).StartActivityForResult(i, 1);
                    }
                    else
                    {
                        Intent i = new Intent(context, typeof(PackProductPDP));
                        i.PutExtra("OBJECT", objectString);
                        (context as MainActivity).StartActivityForResult(i, 1);
                    }
                }
            }
           
        }

        private void StopLoadingEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Closes the loading dialog that the exact-URL branch opened.
            progressDialog.Dismiss();
        }

        /// <summary>
        /// OpenConnection only creates the connection object; it returns null after a malformed URL
        /// or an IO failure, which is only written to the console.
        /// </summary>
        private Java.Net.URLConnection ConnectURL(string link)
        {
            Java.Net.URLConnection request = null;
            try
            {
                //We create a URL from the string
                var myUrl = new Java.Net.URL(link);

                //Open a URL connection returning a URLConnection
                request = myUrl.OpenConnection();
            }
            catch (Java.Net.MalformedURLException)
            {
                System.Console.WriteLine("Please input a valid URL");
            }
            catch (System.IO.IOException)
            {
                System.Console.WriteLine("Can not connect to the URL");
            }
            catch (Java.IO.IOException)
            {
                System.Console.WriteLine("Can not connect to the URL");
            }
            return request;
        }

        /// <summary>
        /// Removes the page view from the container once it scrolls away.
        /// </summary>
        public override void DestroyItem(Android.Views.ViewGroup container, int position, Java.Lang.Object obj)
        {
            container.RemoveView((View)obj);
        }

    }
}
