/*
 * Binds wishlist products to list rows and runs the actions on each row: choosing buy, rent, free
 * or a daily or monthly pack subscription, deleting an entry, and paying through a
 * one-time-password dialog. GetView inflates or reuses a row and stores it and its ListView in
 * shared fields. It fills in prices and labels and tags each clickable part with the product's
 * numeric ID. Click handlers map that ID back to an item and to its visible row. A
 * ChangeSelectionTo method then recolours the options and sets the action button's caption.
 * BuyProduct reads that caption to choose the request, and the OTP handlers share transId,
 * currentProduct and currentBuyButton with it.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.Animations;
using Android.Webkit;
using Android.Widget;
using Java.IO;
using Microsoft.AppCenter.Crashes;
using CALLENEX.Droid.Activities;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Fragments;
using CALLENEX.Droid.Helpers;
using static CALLENEX.Droid.Helpers.App;
using CALLENEX.Droid.SupportingClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using AlertDialog = Android.Support.V7.App.AlertDialog;


namespace CALLENEX.Droid.Adapters
{
    /// <summary>
    /// Several members work on adapter fields rather than parameters. The view and parent fields
    /// always hold the row and list from the latest GetView call. Purchase state also lives in
    /// fields between the confirm, OTP and result dialogs, so only one purchase flow at a time can
    /// be tracked.
    /// </summary>
    public class WishlistAdapter : BaseAdapter<ProductBook>
    {
        /// <summary>
        /// Host activity. It supplies the inflater, resources, font assets and UI thread for every
        /// row and dialog, and it is the target of the StartActivity calls that open login and main
        /// screens.
        /// </summary>
        protected Activity context;
        /// <summary>
        /// Backing list. Deletions replace it with a new List copy instead of editing it in place.
        /// After a delete, the list handed to the constructor no longer matches what the adapter
        /// shows.
        /// </summary>
        protected List<ProductBook> items;
        /// <summary>
        /// Row view from the most recent GetView call. LoadUI, AddLanguageChange, AddNecessoryFont,
        /// DeleteProduct and the OTP confirm handler all read this field. What it refers to changes
        /// each time the ListView asks for another row.
        /// </summary>
        View view;
        /// <summary>
        /// ListView passed to GetView. Handlers cast it to ListView and use FirstVisiblePosition to
        /// turn an item index into an on-screen child.
        /// </summary>
        ViewGroup parent;
        /// <summary>
        /// Transaction id from the last SendOTPForPayment reply that counted as sent.
        /// VerifyOTPForPayment and ResendOTPForPayment both send it.
        /// </summary>
        string transId;
        /// <summary>
        /// Content view of the OTP dialog. HandleDialogPositiveButtonClick reads the typed code
        /// from its txt_OTP field.
        /// </summary>
        View viewInflated;
        /// <summary>
        /// Buy button that started the current payment. BuyProduct disables it, and the OTP result
        /// and resend dialogs enable it again through this field, because their handlers receive a
        /// different sender.
        /// </summary>
        Button currentBuyButton;
        /// <summary>
        /// OTP dialog built in BuyProduct. It stays open across wrong codes and resends and is
        /// dismissed from the success dialog's OK button.
        /// </summary>
        AlertDialog testDialog;
        /// <summary>
        /// Product being paid for. It is set when an OTP is sent and cleared on cancel, on a send
        /// failure, or after a verify result. The verify handler reads its ID, category and prices
        /// for analytics.
        /// </summary>
        ProductBook currentProduct;
        /// <summary>
        /// Owning screen. It is asked to show its empty state when a server delete leaves no items.
        /// </summary>
        Wishlist wishlist;

        /// <summary>
        /// Uses LINQ Count() on the list, so the row count follows whichever list the field
        /// currently points to.
        /// </summary>
        public override int Count
        {
            get
            {
                return items.Count();
            }
        }

        /// <summary>
        /// ElementAtOrDefault returns null for a position outside 0 to Count-1 instead of throwing.
        /// For example, position 5 in a 3-item list gives null.
        /// </summary>
        public override ProductBook this[int position]
        {
            get
            {
                return items.ElementAtOrDefault(position);
            }
        }

        /// <summary>
        /// Stores the given list reference itself and keeps it until the first delete replaces it
        /// with a copy.
        /// </summary>
        public WishlistAdapter(Activity context, int textViewResourceId, List<ProductBook> objects, Wishlist wishlist)
        {
            items = objects;
            this.context = context;
            this.wishlist = wishlist;
        }

        /// <summary>
        /// The row id is just the position, so it shifts when items are removed. Product identity
        /// travels in view tags instead.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }


        /// <summary>
        /// Builds one row, and the order matters. view and parent are stored first because LoadUI
        /// and its helpers read the view field. LoadUI then sets the default selection and labels.
        /// The pricing blocks after it override visibility, texts and captions. Last, every
        /// clickable part gets its handler and the product ID tag.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            this.parent = parent;
            view = convertView;
            // Inflating with attachToRoot false lets the ListView attach the row itself. A
            // non-null convertView is a recycled row that still carries the previous product's
            // texts, visibilities and strike-through flags, so the branches below set those
            // explicitly.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.WishlistCell, parent, false);
            }

            // On API levels above 9, the thread policy is replaced with one that permits
            // everything, so disk or network work on this thread is not flagged by StrictMode. The
            // policy applies to the whole calling thread, not just this row.
            if ((int)Build.VERSION.SdkInt > 9)
            {
                StrictMode.ThreadPolicy policy = new StrictMode.ThreadPolicy.Builder().PermitAll().Build();
                StrictMode.SetThreadPolicy(policy);
            }

            ProductBook product = items.ElementAtOrDefault(position);
            // A position with no item returns the row as it is. A recycled view may still show
            // whatever it last held.
            if (product == null)
            {
                return view;
            }

            // Title and raw category pass through FontHelper.GetLocaleString before display.
            view.FindViewById<TextView>(Resource.Id.txt_title).Text = FontHelper.GetLocaleString(product.Title);
            TextView textViewCategory = view.FindViewById<TextView>(Resource.Id.txt_category);
            // The raw category text is set first. It is replaced only when the mapped key is one
            // of the three labels below.
            textViewCategory.Text = FontHelper.GetLocaleString(product.Category);
            // The category code is mapped to an English key used only to choose the localised
            // label. GetValueOrDefault gives null for an unknown code, which is treated as an
            // empty key that matches none of the labels below.
            var cat = FontHelper.categories.GetValueOrDefault(product.Category) ?? "";

            // Matching is exact and case-sensitive. A key such as "books" keeps the raw category
            // text set above.
            if (cat.Equals("Books"))
            {
                textViewCategory.Text = ": " + context.Resources.GetString(Resource.String.books);

            }
            else if (cat.Equals("Journals"))
            {
                textViewCategory.Text = ": " + context.Resources.GetString(Resource.String.journal);

            }
            else if (cat.Equals("Magazine"))
            {
                textViewCategory.Text = ": " + context.Resources.GetString(Resource.String.magazine);

            }

            // DateTime.Parse uses the current culture and throws on null or unparsable input, so
            // WishlistAddedDate must be a parsable date string. The result is shown as
            // day-month-year with dashes after ": ".
            view.FindViewById<TextView>(Resource.Id.txt_add_date).Text = ": " + DateTime.Parse(product?.WishlistAddedDate).ToString("dd-MM-yyyy");
            // The placeholder cover is set before ImageHelper.SetImage is asked for the thumbnail,
            // so a recycled row shows this drawable rather than the previous product's image
            // unless that call replaces it.
            view.FindViewById<ImageView>(Resource.Id.img_thumbnail).SetImageResource(Resource.Drawable.nocoverbook);

            ImageHelper.SetImage(view.FindViewById<ImageView>(Resource.Id.img_thumbnail), product.Thumbnail, product.ID, context, "");

            // LoadUI runs before the pricing blocks. The defaults it sets (buy and rent panels
            // visible, default radio choice, button caption, "to" labels) are overwritten below
            // wherever a branch writes the same view.
            LoadUI(product);

            // Two nearly identical branches follow: products outside a package (InPackage empty or
            // "0") and package products. They differ only when the sale price is "0.00", where a
            // package product can get a subscribe caption instead of free.
            if (string.IsNullOrEmpty(product.InPackage) || product.InPackage == "0")
            {
                view.FindViewById<RelativeLayout>(Resource.Id.lnly_free_product).Visibility = ViewStates.Gone;
                // A null sale price means rent only: the buy panel is hidden, the caption becomes
                // rent and radio_rent is unchecked. The rent texts for this case come from the
                // block after this one, because the else part here is skipped.
                if (product.ActuaLSalePrice == null)
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.lnly_buy).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.rent);
                    view.FindViewById<RadioButton>(Resource.Id.radio_rent).Checked = false;

                }
                else
                {
                    // The rent panel becomes invisible but keeps its space when there is no list
                    // rent price, or when the sale price is zero written as "0.00" or "0.0". Zero
                    // spelled any other way, such as "0", takes the visible path.
                    if (string.IsNullOrEmpty(product?.ListPriceRent) || product.ActuaLSalePrice.Equals("0.00") || product.ActuaLSalePrice.Equals("0.0"))
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent).Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent).Visibility = ViewStates.Visible;
                        // A rent campaign is active when RentCampaignPrice is set and not "0". The
                        // end date is shown, the list price is struck through as the old price,
                        // and the campaign price becomes the main text. RentCampaignEndDate must
                        // then be parsable, or DateTime.Parse throws.
                        if (!string.IsNullOrEmpty(product.RentCampaignPrice) && product.RentCampaignPrice != "0")
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_todate).Visibility = ViewStates.Visible;
                            view.FindViewById<TextView>(Resource.Id.txt_rent_todate).Text = context.Resources.GetString(Resource.String.to) + " " + DateTime.Parse(product.RentCampaignEndDate).ToString("dd MMM, yyyy");
                            // The strike-through flag is OR-ed into PaintFlags and not cleared
                            // anywhere in this method.
                            view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).PaintFlags |= PaintFlags.StrikeThruText;
                            // Word order depends on language. With campaign "500.00", list
                            // "800.00" and duration "7" in English, the text is "500 <kyat> 7
                            // <days>" over a struck-through "800 <kyat> 7 <days>". Other languages
                            // give "7 <rentmyanmar> 500 KS". Split('.')[0] drops the decimal part.
                            if (FontHelper.selectedLanguage.Equals("English"))
                            {
                                view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentCampaignPrice.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);
                                view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).Text = product.ListPriceRent.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);

                            }
                            else
                            {
                                view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.RentCampaignPrice.Split('.')?[0] + " KS";
                                view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.ListPriceRent.Split('.')?[0] + " KS";
                            }
                        }
                        else
                        {
                            // Without a campaign, only the main rent text is set, from
                            // ListPriceRent. For example, "800.00" is shown as "800" with the same
                            // language-dependent word order.
                            if (FontHelper.selectedLanguage.Equals("English"))
                            {
                                view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.ListPriceRent.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);

                            }
                            else
                            {
                                view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.ListPriceRent.Split('.')?[0] + " KS";
                            }
                        }
                    }
                }

                // For a null or empty sale price, the rent panel is forced visible again and its
                // texts rebuilt, which undoes the invisible state set above when ListPriceRent was
                // empty. ListPriceRent is split without a null check here, so rent-only products
                // must carry it.
                if (string.IsNullOrEmpty(product?.ActuaLSalePrice))
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent).Visibility = ViewStates.Visible;
                    if (!string.IsNullOrEmpty(product.RentCampaignPrice) && product.RentCampaignPrice != "0")
                    {
                        view.FindViewById<TextView>(Resource.Id.txt_rent_todate).Visibility = ViewStates.Visible;
                        view.FindViewById<TextView>(Resource.Id.txt_rent_todate).Text = context.Resources.GetString(Resource.String.to) + " " + DateTime.Parse(product?.RentCampaignEndDate).ToString("dd MMM, yyyy");
                        view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).PaintFlags |= PaintFlags.StrikeThruText;
                        if (FontHelper.selectedLanguage.Equals("English"))
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentCampaignPrice.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);
                            view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).Text = product.ListPriceRent.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);

                        }
                        else
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.RentCampaignPrice.Split('.')?[0] + " " + "KS";
                            view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.ListPriceRent.Split('.')?[0] + " " + "KS";
                        }
                    }
                    else
                    {
                        if (FontHelper.selectedLanguage.Equals("English"))
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.ListPriceRent.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);

                        }
                        else
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.ListPriceRent.Split('.')?[0] + " " + "KS";
                        }
                    }
                }
                else
                {
                    // A sale price of exactly "0.00" marks a free product. Only the free panel
                    // stays, the buy and rent panels are removed from layout, and the caption is
                    // free, which BuyProduct handles as a direct claim.
                    if (product.ActuaLSalePrice.Equals("0.00"))
                    {
                        ChangeSelectionToFree(view);
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_free_product).Visibility = ViewStates.Visible;
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_buy).Visibility = ViewStates.Gone;
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent).Visibility = ViewStates.Gone;
                        // Because this runs after LoadUI, the free caption replaces the buy
                        // caption LoadUI set.
                        view.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.free);

                    }
                    else
                    {
                        // Paid product: the buy panel shows the regular price as the old price,
                        // the sale price as the main text, and a "to" date from Todate.
                        TextView txtBuyOldPrice = view.FindViewById(Resource.Id.txt_buy_old_price) as TextView;
                        TextView txtBuyText1 = view.FindViewById(Resource.Id.txt_buy_text1) as TextView;
                        if (txtBuyOldPrice != null)
                        {
                            if (product.ActuaLSalePrice != null)
                            {
                                if (!product.ActuaLSalePrice.Equals("0.00"))
                                {
                                    // With a regular price, for example regular "1500.00" and sale
                                    // "1000.00", the row shows "1500 KS" struck through above
                                    // "1000 KS" with the to-date line. Without one, the old-price
                                    // view shows just " KS" and the main text is hidden.
                                    if (!string.IsNullOrEmpty(product.RegularPrice))
                                    {
                                        txtBuyOldPrice.Text = product.RegularPrice?.Split('.')?[0] + " KS";

                                        // Exceptions here, such as a missing txt_buy_todate view,
                                        // are reported through Crashes.TrackError, and the rest of
                                        // GetView carries on.
                                        try
                                        {
                                            txtBuyOldPrice.Visibility = ViewStates.Visible;
                                            txtBuyText1.Visibility = ViewStates.Visible;
                                            txtBuyOldPrice.PaintFlags |= PaintFlags.StrikeThruText;
                                            TextView txtBuyTodate = view.FindViewById(Resource.Id.txt_buy_todate) as TextView;
                                            txtBuyTodate.Visibility = ViewStates.Visible;
                                            // Todate is appended through ToString as given,
                                            // without parsing or reformatting.
                                            txtBuyTodate.Text = context.Resources.GetString(Resource.String.to) + " " + product.Todate?.ToString();
                                            txtBuyText1.Text = product.ActuaLSalePrice?.Split('.')?[0] + " KS";
                                        }
                                        catch (Exception e)
                                        {
                                            Crashes.TrackError(e);
                                        }

                                    }
                                    else
                                    {
                                        txtBuyOldPrice.Text = product.RegularPrice?.Split('.')?[0] + " KS";
                                        txtBuyText1.Visibility = ViewStates.Gone;
                                    }

                                }
                            }
                        }

                        // When the sale and regular prices are the same string, there is no
                        // discount, so the struck-through old price and the to-date line are
                        // hidden. The comparison is textual: "1000.00" and "1000.0" count as
                        // different.
                        if (product.ActuaLSalePrice.Equals(product.RegularPrice))
                        {
                            (view.FindViewById(Resource.Id.txt_buy_old_price) as TextView).Visibility = ViewStates.Gone;
                            (view.FindViewById(Resource.Id.txt_buy_todate) as TextView).Visibility = ViewStates.Gone;
                        }


                    }
                }


            }
            else
            {
                // Package products follow the same pricing steps as the branch above. The free
                // case below is where they differ.
                view.FindViewById<RelativeLayout>(Resource.Id.lnly_free_product).Visibility = ViewStates.Gone;
                if (product.ActuaLSalePrice == null)
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.lnly_buy).Visibility = ViewStates.Gone;
                    view.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.rent);
                    view.FindViewById<RadioButton>(Resource.Id.radio_rent).Checked = false;

                }
                else
                {
                    if (string.IsNullOrEmpty(product?.ListPriceRent) || product.ActuaLSalePrice.Equals("0.00") || product.ActuaLSalePrice.Equals("0.0"))
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent).Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent).Visibility = ViewStates.Visible;
                        if (!string.IsNullOrEmpty(product.RentCampaignPrice) && product.RentCampaignPrice != "0")
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_todate).Visibility = ViewStates.Visible;
                            view.FindViewById<TextView>(Resource.Id.txt_rent_todate).Text = context.Resources.GetString(Resource.String.to) + " " + DateTime.Parse(product?.RentCampaignEndDate).ToString("dd MMM, yyyy");
                            view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).PaintFlags |= PaintFlags.StrikeThruText;
                            if (FontHelper.selectedLanguage.Equals("English"))
                            {
                                view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentCampaignPrice.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);
                                view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).Text = product.ListPriceRent.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);

                            }
                            else
                            {
                                view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.RentCampaignPrice.Split('.')?[0] + " KS";
                                view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.ListPriceRent.Split('.')?[0] + " KS";
                            }
                        }
                        else
                        {
                            if (FontHelper.selectedLanguage.Equals("English"))
                            {
                                view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.ListPriceRent.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);

                            }
                            else
                            {
                                view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.ListPriceRent.Split('.')?[0] + " KS";
                            }
                        }
                    }
                }

                // Rent-only fallback for package products, identical to the one in the non-package
                // branch.
                if (string.IsNullOrEmpty(product?.ActuaLSalePrice))
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent).Visibility = ViewStates.Visible;
                    if (!string.IsNullOrEmpty(product.RentCampaignPrice) && product.RentCampaignPrice != "0")
                    {
                        view.FindViewById<TextView>(Resource.Id.txt_rent_todate).Visibility = ViewStates.Visible;
                        view.FindViewById<TextView>(Resource.Id.txt_rent_todate).Text = context.Resources.GetString(Resource.String.to) + " " + DateTime.Parse(product?.RentCampaignEndDate).ToString("dd MMM, yyyy");
                        view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).PaintFlags |= PaintFlags.StrikeThruText;
                        if (FontHelper.selectedLanguage.Equals("English"))
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentCampaignPrice.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);
                            view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).Text = product.ListPriceRent.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);

                        }
                        else
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.RentCampaignPrice.Split('.')?[0] + " " + "KS";
                            view.FindViewById<TextView>(Resource.Id.txt_rent_old_price).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.ListPriceRent.Split('.')?[0] + " " + "KS";
                        }
                    }
                    else
                    {
                        if (FontHelper.selectedLanguage.Equals("English"))
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.ListPriceRent.Split('.')?[0] + " " + context.Resources.GetString(Resource.String.kyat) + " " + product.RentDuration + " " + context.Resources.GetString(Resource.String.days);

                        }
                        else
                        {
                            view.FindViewById<TextView>(Resource.Id.txt_rent_text1).Text = product.RentDuration + " " + context.Resources.GetString(Resource.String.rentmyanmar) + " " + product.ListPriceRent.Split('.')?[0] + " " + "KS";
                        }
                    }
                }
                else
                {
                    // Free package product: the same panel layout as a free single item, with the
                    // caption chosen below.
                    if (product.ActuaLSalePrice.Equals("0.00"))
                    {
                        ChangeSelectionToFree(view);
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_free_product).Visibility = ViewStates.Visible;
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_buy).Visibility = ViewStates.Gone;
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent).Visibility = ViewStates.Gone;
                        // The caption reads subscribe when InPackage parses to a positive number,
                        // otherwise free. int.Parse throws on a non-numeric InPackage. With
                        // subscribe, BuyProduct takes the subscription path rather than a free
                        // claim.
                        if (product.InPackage != null && int.Parse(product.InPackage) > 0)
                        {
                            view.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.subscribe);
                        }
                        else
                        {
                            view.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.free);
                        }


                    }
                    else
                    {
                        // Same buy-panel texts as the non-package branch, including the textual
                        // sale-equals-regular check below.
                        TextView txtBuyOldPrice = view.FindViewById(Resource.Id.txt_buy_old_price) as TextView;
                        TextView txtBuyText1 = view.FindViewById(Resource.Id.txt_buy_text1) as TextView;
                        if (txtBuyOldPrice != null)
                        {
                            if (product.ActuaLSalePrice != null)
                            {
                                if (!product.ActuaLSalePrice.Equals("0.00"))
                                {
                                    if (!string.IsNullOrEmpty(product.RegularPrice))
                                    {
                                        txtBuyOldPrice.Text = product.RegularPrice.Split('.')?[0].ToString() + " KS";

                                        try
                                        {
                                            txtBuyOldPrice.Visibility = ViewStates.Visible;
                                            txtBuyText1.Visibility = ViewStates.Visible;
                                            txtBuyOldPrice.PaintFlags |= PaintFlags.StrikeThruText;
                                            TextView txtBuyTodate = view.FindViewById(Resource.Id.txt_buy_todate) as TextView;
                                            txtBuyTodate.Visibility = ViewStates.Visible;
                                            txtBuyTodate.Text = context.Resources.GetString(Resource.String.to) + " " + product.Todate?.ToString();
                                            txtBuyText1.Text = product.ActuaLSalePrice.Split('.')?[0] + " KS";
                                        }
                                        catch (Exception e)
                                        {
                                            Crashes.TrackError(e);
                                        }
                                    }
                                    else
                                    {
                                        txtBuyOldPrice.Text = product.RegularPrice.Split('.')?[0] + " KS";
                                        txtBuyText1.Visibility = ViewStates.Gone;
                                    }

                                }
                            }
                        }

                        if (product.ActuaLSalePrice.Equals(product.RegularPrice))
                        {
                            (view.FindViewById(Resource.Id.txt_buy_old_price) as TextView).Visibility = ViewStates.Gone;
                            (view.FindViewById(Resource.Id.txt_buy_todate) as TextView).Visibility = ViewStates.Gone;
                        }


                    }
                }


            }

            // DataBonusBuy is shown after the gift code title when its text is non-empty.
            // Otherwise both the title and the value are hidden.
            if (!string.IsNullOrEmpty(product?.DataBonusBuy?.ToString()))
            {
                view.FindViewById<TextView>(Resource.Id.txt_price).Text = ": " + product.DataBonusBuy;
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.txt_pdf_price_title).Visibility = ViewStates.Gone;
                view.FindViewById<TextView>(Resource.Id.txt_price).Visibility = ViewStates.Gone;
            }

            // The tag carries the numeric product ID, not the row position. int.Parse throws on a
            // non-numeric ID. The ChangeTo handlers find items by comparing ID with the tag number
            // as text, so an ID like "042" (tag 42, text "42") would not be found again.
            int bookIdPosition = int.Parse(product?.ID);

            var btnBuy = view.FindViewById<Button>(Resource.Id.btn_buyproduct);
            // Removing before adding keeps exactly one BuyProduct subscription on a recycled
            // button. Without it, each reuse would add another handler and one tap would start
            // several purchase flows.
            btnBuy.Click -= BuyProduct;
            btnBuy.Click += BuyProduct;
            btnBuy.Tag = bookIdPosition;

            // The same remove-then-add pattern and the ID tag are applied to each option panel and
            // to the delete button below.
            var lnly_buy = view.FindViewById<RelativeLayout>(Resource.Id.lnly_buy);
            lnly_buy.Click -= ChangeToBuy;
            lnly_buy.Click += ChangeToBuy;
            lnly_buy.Tag = bookIdPosition;

            var lnly_rent = view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent);
            lnly_rent.Click -= ChangeToRent;
            lnly_rent.Click += ChangeToRent;
            lnly_rent.Tag = bookIdPosition;

            // Tapping the monthly and daily panels changes the radio that BuyProduct reads to
            // choose the subscription frequency.
            var lnly_monthly_subs = view.FindViewById<RelativeLayout>(Resource.Id.lnly_monthly_subs);
            lnly_monthly_subs.Click -= ChangeToMonthlySubscribe;
            lnly_monthly_subs.Click += ChangeToMonthlySubscribe;
            lnly_monthly_subs.Tag = bookIdPosition;

            var lnly_daily_subs = view.FindViewById<RelativeLayout>(Resource.Id.lnly_daily_subs);
            lnly_daily_subs.Click -= ChangeToDailySubscribe;
            lnly_daily_subs.Click += ChangeToDailySubscribe;
            lnly_daily_subs.Tag = bookIdPosition;

            // The delete button's tag is read back in DeleteProductFromWishlist to find the item
            // to remove.
            var btnDelete = view.FindViewById<Button>(Resource.Id.btn_delete);
            btnDelete.Click -= DeleteProductFromWishlist;
            btnDelete.Click += DeleteProductFromWishlist;
            btnDelete.Tag = bookIdPosition;

            var lnlyFree = view.FindViewById<RelativeLayout>(Resource.Id.lnly_free_product);
            lnlyFree.Click -= ChangeToFree;
            lnlyFree.Click += ChangeToFree;
            lnlyFree.Tag = bookIdPosition;


            // The returned view is also left in the view field for the helpers and handlers that
            // read it later.
            return view;
        }

        /// <summary>
        /// Finds the tapped item by its ID tag, then its on-screen row as child (index −
        /// FirstVisiblePosition) of the ListView. For example, item index 7 with first visible
        /// position 5 is child 2. The row must be on screen, since GetChildAt covers only visible
        /// children.
        /// </summary>
        void ChangeToFree(object sender, EventArgs e)
        {
            View clickedView = sender as View;
            int bookIdPosition = (int)clickedView.Tag;
            var currentItem = items.FirstOrDefault(x => x.ID.Equals(bookIdPosition.ToString()));
            int currentItemIndex = items.IndexOf(currentItem);
            View currView = parent.GetChildAt(currentItemIndex - (parent as ListView).FirstVisiblePosition);

            // Clicks arrive on the UI thread, so RunOnUiThread runs this block at once.
            context.RunOnUiThread(() =>
            {
                // Free is checked and daily and monthly are cleared. Buy and rent radios keep
                // their state.
                currView.FindViewById<RadioButton>(Resource.Id.radio_daily).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_monthly).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_free).Checked = true;

                ChangeSelectionToFree(currView);
            });
        }

        /// <summary>
        /// Uses the same lookup as ChangeToFree. It clears every other option radio, checks
        /// monthly, and lets ChangeSelectionToMonthlySubscribe set the colours and the subscribe
        /// caption that BuyProduct later reads.
        /// </summary>
        void ChangeToMonthlySubscribe(object sender, EventArgs e)
        {
            View clickedView = sender as View;
            int bookIdPosition = (int)clickedView.Tag;
            var currentItem = items.FirstOrDefault(x => x.ID.Equals(bookIdPosition.ToString()));
            int currentItemIndex = items.IndexOf(currentItem);
            View currView = parent.GetChildAt(currentItemIndex - (parent as ListView).FirstVisiblePosition);

            context.RunOnUiThread(() =>
            {
                currView.FindViewById<RadioButton>(Resource.Id.radio_rent).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_buy).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_free).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_daily).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_monthly).Checked = true;

                ChangeSelectionToMonthlySubscribe(currView);
            });
        }

        /// <summary>
        /// Mirror of the monthly handler for the daily option. In BuyProduct, a checked daily radio
        /// selects the daily pack price and frequency "d".
        /// </summary>
        void ChangeToDailySubscribe(object sender, EventArgs e)
        {
            View clickedView = sender as View;
            int bookIdPosition = (int)clickedView.Tag;
            var currentItem = items.FirstOrDefault(x => x.ID.Equals(bookIdPosition.ToString()));
            int currentItemIndex = items.IndexOf(currentItem);
            View currView = parent.GetChildAt(currentItemIndex - (parent as ListView).FirstVisiblePosition);

            context.RunOnUiThread(() =>
            {
                currView.FindViewById<RadioButton>(Resource.Id.radio_rent).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_buy).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_free).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_monthly).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_daily).Checked = true;

                ChangeSelectionToDailySubscribe(currView);
            });
        }

        /// <summary>
        /// Deletes one wishlist entry after confirmation. Offline, it only shows a notice. Online,
        /// it logs analytics and event "16", asks for confirmation, and on OK awaits
        /// WishlistPostDeleteFunction. A first result with error equal to 1 removes the item
        /// locally; anything else shows a failure message.
        /// </summary>
        async void DeleteProductFromWishlist(object sender, EventArgs e)
        {
            Button btnDelete = sender as Button;
            if (btnDelete == null)
            {
                return;
            }

            // The item is matched by comparing its ID with the button's tag read as a string.
            var item = items.FirstOrDefault(x => x.ID == (string)btnDelete.Tag);

            // The typeface follows the selected language. For any language other than English or
            // Burmese it stays null and is passed to TypefaceMethod as is.
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

            }
            var alertLayout = new Android.App.AlertDialog.Builder(context);
            alertLayout.SetCancelable(false);
            // Non-cancelable with an OK that does nothing, so the notice closes only through that
            // button.
            alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
            {


            });

            // Without a network, nothing is logged and no request is made.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.notice)));
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.no_internet)));
                alertLayout.Show();
            }
            else
            {
                // Analytics and the event log run before confirmation, so they record the tap even
                // if the user then cancels.
                AnalyticsHelper.DeleteWishlistTapped(item.Title);
                DataManager.LogEvent("16", null, item.Category, null, item?.ID?.ToString(), "3", null);
                // A fresh builder replaces the offline one, dropping its OK handler.
                alertLayout = new Android.App.AlertDialog.Builder(context);
                alertLayout.SetCancelable(false);
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.DeleteWishlist)));
                alertLayout.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), (s, arg) =>
                {
                });

                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                {
                    // Runs only after the user confirms. The request sends "1" together with the
                    // product ID.
                    ResponseModel responsewishlist = await DataManager.WishlistPostDeleteFunction("1", item.ID);

                    // The ?. chain gives null for a null response, an empty result or a null first
                    // entry. None of these equals 1, so all of them go to the failure branch.
                    if (responsewishlist?.Result?.FirstOrDefault()?.error == 1)
                    {
                        int bookIdPosition = (int)(sender as Button).Tag;
                        var selectedWish = items.FirstOrDefault(x => x.ID.Equals(item.ID.ToString()));


                        if (responsewishlist != null)
                        {

                            // Removal works on a copy: ToList, RemoveAt at the item's index, then
                            // the field is reassigned to the copy.
                            var listitem = items.ToList();
                            var currentItemIndex = listitem.IndexOf(selectedWish);
                            listitem.RemoveAt(currentItemIndex);
                            items = listitem;
                          

                            // An empty list triggers the screen's empty state before
                            // NotifyDataSetChanged redraws the rows.
                            if (items.Count <= 0)
                            {
                                wishlist.ShowNoProductUI();
                            }
                            NotifyDataSetChanged();
                        }
                        else
                        {
                            if (bookIdPosition == 0 && items.Count <= 0)
                            {
                                context.RunOnUiThread(() =>
                                {
                                    view.FindViewById<RelativeLayout>(Resource.Id.content_detail).Visibility = ViewStates.Gone;
                                });
                            }
                        }
                    }
                    else
                    {
                        // The confirm builder is reused with a failure message and a plain OK. The
                        // cancel button set earlier stays on it.
                        alertLayout.SetMessage(context.Resources.GetString(Resource.String.fail));
                        alertLayout.SetPositiveButton(context.Resources.GetString(Resource.String.ok), (o, ent) =>
                        {

                        });
                        alertLayout.Show();
                    }
                });
                alertLayout.Show();
            }

        }

        /// <summary>
        /// Public removal without a server call. currentItem must be in the list: otherwise IndexOf
        /// gives -1 and RemoveAt(-1) throws ArgumentOutOfRangeException. After the refresh, if the
        /// list is empty and bookIdPosition is 0, content_detail in the view field's row is hidden
        /// on the UI thread.
        /// </summary>
        public void DeleteProduct(int bookIdPosition, ProductBook currentItem)
        {
            var listitem = items.ToList();

            var currentItemIndex = listitem.IndexOf(currentItem);
            listitem.RemoveAt(currentItemIndex);
            items = listitem;
            NotifyDataSetChanged();

            if (bookIdPosition == 0 && items.Count <= 0)
            {
                context.RunOnUiThread(() =>
                {
                    view.FindViewById<RelativeLayout>(Resource.Id.content_detail).Visibility = ViewStates.Gone;
                });
            }
        }

        /// <summary>
        /// Same row lookup as the other option handlers. Checks buy, clears rent, daily and
        /// monthly, and switches the caption to buy.
        /// </summary>
        void ChangeToBuy(object sender, EventArgs e)
        {
            View clickedView = sender as View;
            int bookIdPosition = (int)clickedView.Tag;
            var currentItem = items.FirstOrDefault(x => x.ID.Equals(bookIdPosition.ToString()));
            int currentItemIndex = items.IndexOf(currentItem);
            View currView = parent.GetChildAt(currentItemIndex - (parent as ListView).FirstVisiblePosition);

            context.RunOnUiThread(() =>
            {
                currView.FindViewById<RadioButton>(Resource.Id.radio_rent).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_daily).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_monthly).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_buy).Checked = true;

                ChangeSelectionToBuy(currView);
            });
        }

        /// <summary>
        /// Same row lookup. Checks rent, clears buy, daily and monthly, and switches the caption to
        /// rent, which BuyProduct uses to build a purchase_type 2 request.
        /// </summary>
        void ChangeToRent(object sender, EventArgs e)
        {
            View clickedView = sender as View;
            int bookIdPosition = (int)clickedView.Tag;
            var currentItem = items.FirstOrDefault(x => x.ID.Equals(bookIdPosition.ToString()));
            int currentItemIndex = items.IndexOf(currentItem);
            View currView = parent.GetChildAt(currentItemIndex - (parent as ListView).FirstVisiblePosition);

            context.RunOnUiThread(() =>
            {
                currView.FindViewById<RadioButton>(Resource.Id.radio_buy).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_daily).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_monthly).Checked = false;
                currView.FindViewById<RadioButton>(Resource.Id.radio_rent).Checked = true;

                ChangeSelectionToRent(currView);
            });
        }

        /// <summary>
        /// Sets a row's default option from InPackage and the shared pack prices in
        /// StaticProperties, then localises labels and fonts. It works on the view field, so
        /// GetView must store the row before calling it.
        /// </summary>
        void LoadUI(ProductBook product)
        {
            view.FindViewById<RelativeLayout>(Resource.Id.lnly_buy).Visibility = ViewStates.Visible;
            view.FindViewById<RelativeLayout>(Resource.Id.lnly_rent).Visibility = ViewStates.Visible;

            // int.Parse throws on a non-numeric InPackage. A positive value shows the subscription
            // block with daily chosen by default.
            if (product.InPackage != null && int.Parse(product.InPackage) > 0)
            {
                view.FindViewById<RelativeLayout>(Resource.Id.linlay_subscribe).Visibility = ViewStates.Visible;
                view.FindViewById<RadioButton>(Resource.Id.radio_daily).Checked = true;
                view.FindViewById<RadioButton>(Resource.Id.radio_monthly).Checked = false;
                view.FindViewById<RadioButton>(Resource.Id.radio_rent).Checked = false;
                view.FindViewById<RadioButton>(Resource.Id.radio_buy).Checked = false;
                view.FindViewById<RadioButton>(Resource.Id.radio_free).Checked = false;

                ChangeSelectionToDailySubscribe(view);


                view.FindViewById<Button>(Resource.Id.btn_buyproduct).Visibility = ViewStates.Visible;
                // Journals are recognised by a lower-cased category of "journals" or the code
                // "119". Category must be non-null here because ToLower is called on it.
                if (product.Category.ToLower().Equals("journals") || product.Category.Equals("119"))
                {
                    // With no daily journal price (empty or "0"), monthly is checked, the daily
                    // option is removed from layout, and the monthly styling is applied.
                    if (string.IsNullOrEmpty(StaticProperties.JournalPackDailyPrice) || StaticProperties.JournalPackDailyPrice == "0")
                    {
                        view.FindViewById<RadioButton>(Resource.Id.radio_monthly).Checked = true;
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_daily_subs).Visibility = ViewStates.Gone;
                        ChangeSelectionToMonthlySubscribe(view);
                    }
                    view.FindViewById<TextView>(Resource.Id.txt_bookpack_itemcount).Text = "(" + StaticProperties.JournalPackItemCount.ToString() + " " + context.Resources.GetString(Resource.String.journal) + ")";
                    // For example, a pack price of "3000" and a duration of 30 give "3000 KS/ 30
                    // <multiple_day>". The daily text is "price KS/ <day>".
                    view.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price).Text = StaticProperties.JournalPackPrice + " KS/ " + StaticProperties.JournalPackDuration?.ToString() + " " + context.Resources.GetString(Resource.String.multiple_day);
                    view.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price).Text = StaticProperties.JournalPackDailyPrice + " KS/ " + context.Resources.GetString(Resource.String.day);
                }
                else
                {
                    // Same daily-price fallback for the book pack, using its own StaticProperties
                    // values.
                    if (string.IsNullOrEmpty(StaticProperties.BookPackDailyPrice) || StaticProperties.BookPackDailyPrice == "0")
                    {
                        view.FindViewById<RelativeLayout>(Resource.Id.lnly_daily_subs).Visibility = ViewStates.Gone;
                        view.FindViewById<RadioButton>(Resource.Id.radio_monthly).Checked = true;
                        ChangeSelectionToMonthlySubscribe(view);
                    }
                    view.FindViewById<TextView>(Resource.Id.txt_bookpack_itemcount).Text = "(" + StaticProperties.BookPackItemCount + " " + context.Resources.GetString(Resource.String.books) + ")";
                    view.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price).Text = StaticProperties.BookPackPrice + " KS/ " + StaticProperties.BookPackDuration?.ToString() + " " + context.Resources.GetString(Resource.String.multiple_day);
                    view.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price).Text = StaticProperties.BookPackDailyPrice + " KS/ " + context.Resources.GetString(Resource.String.day);
                }
                // The subscribe caption is what BuyProduct matches to take the subscription path.
                view.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.subscribe);
            }
            else
            {
                // Products outside a package start with buy selected and a buy caption. GetView
                // may change both afterwards for rent-only or free products.
                view.FindViewById<RelativeLayout>(Resource.Id.linlay_subscribe).Visibility = ViewStates.Gone;
                view.FindViewById<RadioButton>(Resource.Id.radio_monthly).Checked = false;
                view.FindViewById<RadioButton>(Resource.Id.radio_buy).Checked = true;
                view.FindViewById<RadioButton>(Resource.Id.radio_rent).Checked = false;


                ChangeSelectionToBuy(view);
                view.FindViewById<Button>(Resource.Id.btn_buyproduct).Visibility = ViewStates.Visible;
                view.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.buy);

            }

            // Labels and fonts come last, after the selection styling, so AddNecessoryFont's fonts
            // apply wherever both touch the same view.
            AddLanguageChange();
            AddNecessoryFont();

        }

        /// <summary>
        /// Starts a buy, rent, free claim or subscription based on the row's caption. It refreshes
        /// owned books and disables the button for the flow. It then sends users without a session
        /// to a login screen, refuses products already owned, claims free items directly, and
        /// otherwise confirms and requests a one-time password. The dialogs that end the flow
        /// re-enable the button from their button handlers.
        /// </summary>
        async void BuyProduct(object sender, EventArgs e)
        {
            var btnBuy = sender as Button;
            if (btnBuy == null)
            {
                return;
            }

            await DataManager.GetMyBooks();
            // The button stays disabled until a closing dialog re-enables it. currentBuyButton
            // keeps it reachable from the OTP handlers.
            btnBuy.Enabled = false;
            currentBuyButton = btnBuy;

            int bookIdPosition = (int)btnBuy.Tag;

            // The item is matched with the tag read as a string. currView is its visible row, used
            // later to read which subscription radio is checked.
            var item = items.FirstOrDefault(x => x.ID == (string)btnBuy.Tag);
            var currentItemIndex = items.IndexOf(item);
            View currView = parent.GetChildAt(currentItemIndex - (parent as ListView).FirstVisiblePosition);

            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

            }
            var alertLayout = new Android.App.AlertDialog.Builder(context);
            alertLayout.SetCancelable(false);
            // This OK handler re-enables the button only for the offline notice. The logged-in
            // path below builds a new builder.
            alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
            {
                btnBuy.Enabled = true;
            });

            // Offline: only the notice is shown, and the button comes back through its OK.
            if (!NetworkHelper.IsNetworkAvailable())
            {
                alertLayout.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.notice)));
                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.no_internet)));
                alertLayout.Show();
            }
            else
            {
                alertLayout = new Android.App.AlertDialog.Builder(context);
                alertLayout.SetCancelable(false);

                // Without a session, GetMSISDN decides the login screen. MSISDN_found of 1 opens
                // UserLogin with the number as the UserMobile extra; anything else opens Login.
                // The tap ends here with the button enabled again.
                if (!DataManager.IsLoggedIn)
                {

                    LoginResponse loginResponse = await DataManager.GetMSISDN();
                    if (loginResponse.MSISDN_found == 1)
                    {
                        var intent = new Intent(context, typeof(UserLogin));
                        intent.PutExtra("UserMobile", loginResponse.MSISDN);
                        context.StartActivity(intent);
                    }
                    else
                    {
                        context.StartActivity(typeof(Login));
                    }
                    btnBuy.Enabled = true;

                    return;
                }
                else
                {
                    // The caption set by the ChangeSelectionTo methods or by GetView picks the
                    // action. Analytics and event codes "30", "31" or "32" are logged per action
                    // before ownership is checked.
                    if (btnBuy.Text == context.Resources.GetString(Resource.String.buy))
                    {
                        AnalyticsHelper.ButtonFromWishlistTapped("Click_on_Buy", FontHelper.GetLocaleString(item?.Title));
                        if (DataManager.IsLoggedIn)
                        {
                            DataManager.LogEvent("30", "From Wishlist", item.Category, null, item?.ID?.ToString(), "3", null);
                        }

                    }
                    else if (btnBuy.Text == context.Resources.GetString(Resource.String.rent))
                    {
                        AnalyticsHelper.ButtonFromWishlistTapped("Click_on_Rent", FontHelper.GetLocaleString(item?.Title));
                        if (DataManager.IsLoggedIn)
                        {
                            DataManager.LogEvent("31", "From Wishlist", item.Category, null, item?.ID?.ToString(), "3", null);
                        }

                    }
                    else if (btnBuy.Text == context.Resources.GetString(Resource.String.subscribe))
                    {
                        // Daily and monthly subscriptions are logged under separate analytics
                        // names, read from the tapped row's radios.
                        RadioButton radioDaily = currView.FindViewById(Resource.Id.radio_daily) as RadioButton;
                        if (radioDaily.Checked)
                        {
                            AnalyticsHelper.ButtonFromWishlistTapped("Click_on_Subscribe_for_daily", FontHelper.GetLocaleString(item?.Title));
                        }

                        RadioButton radioMonthly = currView.FindViewById(Resource.Id.radio_monthly) as RadioButton;
                        if (radioMonthly.Checked)
                        {
                            AnalyticsHelper.ButtonFromWishlistTapped("Click_on_Subscribe_for_monthly", FontHelper.GetLocaleString(item?.Title));
                        }
                        if (DataManager.IsLoggedIn)
                        {
                            DataManager.LogEvent("32", "From Wishlist", item.Category, null, item?.ID?.ToString(), "3", null);
                        }

                    }

                    // Ownership is checked against a pack ID for package products. A category
                    // containing "journal", or containing "119", with InPackage "2" checks
                    // JournalPackId. InPackage "2" in another category checks BookPackId.
                    // InPackage "0" or null checks the item's own ID.
                    string newProductId = "";
                    if ((item.Category.ToLower().Contains("journal") || item.Category.Contains("119")) && item.InPackage != null && !item.InPackage.Equals("0"))
                    {
                        newProductId = StaticProperties.JournalPackId;
                    }
                    else if (item.InPackage != null && !item.InPackage.Equals("0"))
                    {
                        newProductId = StaticProperties.BookPackId;
                    }
                    else
                    {
                        newProductId = item.ID;
                    }

                    // Already owned: only a notice is shown, with OK re-enabling the button.
                    if (await DataManager.IsProductPresentInMyBooks(newProductId))
                    {
                        alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.already_purchase)));
                        alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                        {
                            btnBuy.Enabled = true;
                        });
                        alertLayout.Show();
                    }
                    else
                    {
                        // A free claim skips the OTP flow. UpdateMyProducts is awaited before the
                        // result appears. A reply with error 1 shows the noData message; otherwise
                        // the server's msg is shown.
                        if (btnBuy.Text == context.Resources.GetString(Resource.String.free))
                        {
                            ResponseFormatModel responsemodel = await DataManager.BuyFreeProduct(item.ID);
                            await DataManager.UpdateMyProducts();
                            if (responsemodel.error == 1)
                            {
                                alertLayout.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.noData)));
                            }
                            else
                            {
                                alertLayout.SetMessage(responsemodel.msg);
                            }
                            alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (senderAlert, args) =>
                            {
                                btnBuy.Enabled = true;
                            });
                            alertLayout.Show();
                        }
                        else
                        {
                            // The confirmation dialog is built on the UI thread. Buy and rent show
                            // a plain confirmation text. Subscribe shows a layout with terms in a
                            // WebView loaded from a bundled HTML asset chosen by language.
                            context.RunOnUiThread(() =>
                            {
                                if (btnBuy.Text == context.Resources.GetString(Resource.String.buy))
                                {
                                    alertLayout.SetMessage(context.Resources.GetString(Resource.String.buy_confirm_message));
                                }
                                else if (btnBuy.Text == context.Resources.GetString(Resource.String.rent))
                                {
                                    alertLayout.SetMessage(context.Resources.GetString(Resource.String.rent_confirm_message));
                                }
                                else if (btnBuy.Text == context.Resources.GetString(Resource.String.subscribe))
                                {
                                    // This local view shadows the view field only inside this
                                    // lambda.
                                    var view = LayoutInflater.From(context).Inflate(Resource.Layout.DialogMessageUI, null);
                                    alertLayout.SetView(view);
                                    WebView webview = view.FindViewById<WebView>(Resource.Id.webview);
                                    var list = new List<TextView>();
                                    list.Add(view?.FindViewById<TextView>(Resource.Id.txt_terms));
                                    list.Add(view?.FindViewById<TextView>(Resource.Id.txt_autorenewal));

                                    var textViews = list;
                                    // For languages other than English and Burmese, the terms
                                    // WebView loads nothing and the fonts are left unchanged.
                                    if (FontHelper.selectedLanguage == "English")
                                    {
                                        FontHelper.ChangeFontToBold(context, textViews);
                                        webview.LoadUrl("file:///android_asset/SubscriptionTermsEn.html");
                                    }
                                    else if (FontHelper.selectedLanguage == "Burmese")
                                    {
                                        FontHelper.ChangeFontToZawgyiBold(context, textViews);
                                        webview.LoadUrl("file:///android_asset/SubscriptionTermsMy.html");
                                    }
                                }
                                // Cancel re-enables the button. The dialog stays non-cancelable,
                                // so one of the two buttons must be used.
                                alertLayout.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), (senderAlert, args) =>
                                {
                                    btnBuy.Enabled = true;
                                });
                                // OK builds the query string for SendOTPForPayment. The language
                                // code is "en" or "my", and empty for any other language.
                                alertLayout.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (senderAlert, args) =>
                                {
                                    string lang = "";
                                    if (FontHelper.selectedLanguage.Equals("English"))
                                    {
                                        lang = "en";
                                    }
                                    else if (FontHelper.selectedLanguage.Equals("Burmese"))
                                    {
                                        lang = "my";
                                    }

                                    string sendParam = "";
                                    // Buy sends purchase_type 1 with the sale price cut at the
                                    // dot. For ID "42", sale "1000.00" and English, the string is
                                    // "lang_product=en&product_id=42&price=1000&mobile_number=<number>&purchase_type=1&subscription_type=&product_thumbnail=".
                                    if (btnBuy.Text == context.Resources.GetString(Resource.String.buy))
                                    {
                                        sendParam = "lang_product=" + lang;
                                        sendParam = sendParam + "&product_id=" + item?.ID;
                                        sendParam = sendParam + "&price=" + item?.ActuaLSalePrice?.Split('.')?[0];
                                        sendParam = sendParam + "&mobile_number=" + DataManager.MobileNumber;
                                        sendParam = sendParam + "&purchase_type=" + "1";
                                        sendParam = sendParam + "&subscription_type=";
                                        sendParam = sendParam + "&product_thumbnail=";
                                    }
                                    else if (btnBuy.Text == context.Resources.GetString(Resource.String.rent))
                                    {
                                        // Rent sends purchase_type 2. A campaign price is sent as
                                        // stored, so "500.00" stays "500.00". The list rent price
                                        // is cut at the dot, so "800.00" becomes "800".
                                        if (!string.IsNullOrEmpty(item.RentCampaignPrice) && item.RentCampaignPrice != "0")
                                        {
                                            sendParam = "lang_product=" + lang;
                                            sendParam = sendParam + "&product_id=" + item?.ID;
                                            sendParam = sendParam + "&price=" + item?.RentCampaignPrice;
                                            sendParam = sendParam + "&mobile_number=" + DataManager.MobileNumber;
                                            sendParam = sendParam + "&purchase_type=" + "2";
                                            sendParam = sendParam + "&subscription_type=";
                                            sendParam = sendParam + "&product_thumbnail=";
                                        }
                                        else
                                        {
                                            sendParam = "lang_product=" + lang;
                                            sendParam = sendParam + "&product_id=" + item?.ID;
                                            sendParam = sendParam + "&price=" + item?.ListPriceRent?.Split('.')?[0];
                                            sendParam = sendParam + "&mobile_number=" + DataManager.MobileNumber;
                                            sendParam = sendParam + "&purchase_type=" + "2";
                                            sendParam = sendParam + "&subscription_type=";
                                            sendParam = sendParam + "&product_thumbnail=";
                                        }
                                    }
                                    else if (btnBuy.Text == context.Resources.GetString(Resource.String.subscribe))
                                    {
                                        // Subscribe sends purchase_type 3 with the pack ID, a
                                        // subscription_type and a frequency. An unchecked daily
                                        // radio means monthly, with the pack price and frequency
                                        // "m"; a checked one means the daily price and "d". If the
                                        // caption matches none of the three actions, sendParam
                                        // stays empty.
                                        string amount = "";
                                        if ((item.Category.ToLower().Contains("journal") || item.Category.Contains("119")))
                                        {
                                            RadioButton radioDaily = currView.FindViewById(Resource.Id.radio_daily) as RadioButton;
                                            if (!radioDaily.Checked)
                                            {
                                                amount = StaticProperties.JournalPackPrice;
                                                sendParam = "lang_product=" + lang;
                                                sendParam = sendParam + "&product_id=" + StaticProperties.JournalPackId;
                                                sendParam = sendParam + "&price=" + amount;
                                                sendParam = sendParam + "&mobile_number=" + DataManager.MobileNumber;
                                                sendParam = sendParam + "&purchase_type=" + "3";
                                                sendParam = sendParam + "&subscription_type=" + "journal";
                                                sendParam = sendParam + "&product_thumbnail=";
                                                sendParam = sendParam + "&frequency=" + "m";
                                            }
                                            else
                                            {
                                                amount = StaticProperties.JournalPackDailyPrice;
                                                sendParam = "lang_product=" + lang;
                                                sendParam = sendParam + "&product_id=" + StaticProperties.JournalPackId;
                                                sendParam = sendParam + "&price=" + amount;
                                                sendParam = sendParam + "&mobile_number=" + DataManager.MobileNumber;
                                                sendParam = sendParam + "&purchase_type=" + "3";
                                                sendParam = sendParam + "&subscription_type=" + "journal";
                                                sendParam = sendParam + "&product_thumbnail=";
                                                sendParam = sendParam + "&frequency=" + "d";
                                            }
                                        }
                                        else
                                        {
                                            // Packs that are not journals send BookPackId with
                                            // subscription_type "magazine" and the book-pack
                                            // prices.
                                            RadioButton radioDaily = currView.FindViewById(Resource.Id.radio_daily) as RadioButton;
                                            if (!radioDaily.Checked)
                                            {
                                                amount = StaticProperties.BookPackPrice;
                                                sendParam = "lang_product=" + lang;
                                                sendParam = sendParam + "&product_id=" + StaticProperties.BookPackId;
                                                sendParam = sendParam + "&price=" + amount;
                                                sendParam = sendParam + "&mobile_number=" + DataManager.MobileNumber;
                                                sendParam = sendParam + "&purchase_type=" + "3";
                                                sendParam = sendParam + "&subscription_type=" + "magazine";
                                                sendParam = sendParam + "&product_thumbnail=";
                                                sendParam = sendParam + "&frequency=" + "m";
                                            }
                                            else
                                            {
                                                amount = StaticProperties.BookPackDailyPrice;
                                                sendParam = "lang_product=" + lang;
                                                sendParam = sendParam + "&product_id=" + StaticProperties.BookPackId;
                                                sendParam = sendParam + "&price=" + amount;
                                                sendParam = sendParam + "&mobile_number=" + DataManager.MobileNumber;
                                                sendParam = sendParam + "&purchase_type=" + "3";
                                                sendParam = sendParam + "&subscription_type=" + "magazine";
                                                sendParam = sendParam + "&product_thumbnail=";
                                                sendParam = sendParam + "&frequency=" + "d";
                                            }
                                        }
                                    }

                                    // A null response shows a "something wrong" dialog, and its OK
                                    // button enables the buy button again.
                                    PaymentResponseModel responseOTP = await DataManager.SendOTPForPayment(sendParam);
                                    if (responseOTP == null)
                                    {
                                        AlertDialog.Builder builder = new AlertDialog.Builder(context);
                                        builder.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.something_wrong)));
                                        builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                                        {
                                            btnBuy.Enabled = true;
                                        });
                                        builder.Show();
                                    }
                                    else
                                    {
                                        // Non-cancelable builder whose OK re-enables the button.
                                        // It is shown only in the failure branch below.
                                        Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(context);
                                        builder.SetCancelable(false);
                                        builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                                        {
                                            btnBuy.Enabled = true;
                                        });

                                        // error_code 0 and 506 both count as an OTP sent. The
                                        // product is kept in currentProduct and the OTP layout in
                                        // viewInflated for the verify handler.
                                        if (responseOTP.error_code == 0 || responseOTP.error_code == 506)
                                        {
                                            currentProduct = item;
                                            viewInflated = LayoutInflater.From(context).Inflate(Resource.Layout.DialogPaymentUI, null);

                                            // The builder is disposed once the dialog is created.
                                            // testDialog holds the created dialog.
                                            using (var builderOTP = new AlertDialog.Builder(context))
                                            {
                                                builderOTP.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.receive_OTP)));
                                                builderOTP.SetView(viewInflated);
                                                builderOTP.SetCancelable(false);
                                                // OK and Resend get null listeners here and real
                                                // handlers after Show. Android dismisses an
                                                // AlertDialog when a builder-registered button is
                                                // tapped. Attaching Click to the buttons themselves
                                                // replaces that behaviour, so the dialog stays open
                                                // for a wrong code or a resend.
                                                builderOTP.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), (EventHandler<DialogClickEventArgs>)null);
                                                builderOTP.SetNeutralButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.Resend_OTP)), (EventHandler<DialogClickEventArgs>)null);
                                                // Cancel clears currentProduct and re-enables the
                                                // button. Because it is a builder listener, it also
                                                // closes the dialog.
                                                builderOTP.SetNegativeButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.cancel)), (s, o) =>
                                                {
                                                    currentProduct = null;
                                                    btnBuy.Enabled = true;
                                                });
                                                testDialog = builderOTP.Create();
                                            }
                                            // GetButton returns the buttons only after Show, so
                                            // the handlers are attached after it.
                                            testDialog.Show();
                                            var positiveButton = (Button)testDialog.GetButton((int)DialogButtonType.Positive);
                                            var neutralButton = testDialog.GetButton((int)DialogButtonType.Neutral);

                                            // transId is stored before the handlers can run, since
                                            // both of them send it.
                                            transId = responseOTP.transId;

                                            // Remove-then-add keeps a single subscription for each
                                            // handler on the dialog buttons.
                                            positiveButton.Click -= HandleDialogPositiveButtonClick;
                                            positiveButton.Click += HandleDialogPositiveButtonClick;

                                            neutralButton.Click -= HandleDialogResendButtonClick;
                                            neutralButton.Click += HandleDialogResendButtonClick;
                                        }
                                        else
                                        {
                                            // Any other code ends the flow: currentProduct is
                                            // cleared and errorDesc is shown with an OK that
                                            // re-enables the button.
                                            currentProduct = null;
                                            builder.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.fail)));
                                            builder.SetMessage(FontHelper.TypefaceMethod(tf, responseOTP.errorDesc));
                                            builder.Show();
                                        }
                                    }
                                });
                                alertLayout.Show();
                            });

                        }

                    }
                }
            }
        }

        /// <summary>
        /// Verifies the typed code against transId. A code of 0 means success: a purchase or
        /// subscription event is logged, currentProduct is cleared, and a success dialog appears.
        /// Its OK closes the OTP dialog, sets StaticProperties.LoadFromAPI and opens MainActivity
        /// on the MyBooksSection fragment. Any other code clears currentProduct and shows
        /// errorDesc, leaving the OTP dialog open.
        /// </summary>
        async void HandleDialogPositiveButtonClick(object sender, EventArgs e)
        {
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

            }

            EditText textOTP = (EditText)viewInflated.FindViewById(Resource.Id.txt_OTP);
            // An empty code returns without a request. The dialog stays open because the button's
            // own Click handler is in use, not a builder listener.
            if (string.IsNullOrEmpty(textOTP.Text))
            {
                return;
            }

            PaymentResponseModel responseOTP = await DataManager.VerifyOTPForPayment(transId, textOTP.Text);
            if (responseOTP.error_code == 0)
            {
                // The selected option is read from the view field, which holds the row most
                // recently built by GetView. Buy logs ActuaLSalePrice. Rent logs ListPriceRent
                // with the rental flag true.
                if ((view.FindViewById(Resource.Id.radio_buy) as RadioButton).Checked)
                {
                    AnalyticsService.LogFireBasePurchaseEvent(currentProduct?.ID, currentProduct?.Category, currentProduct?.ActuaLSalePrice, false);
                    FacebookAnalytics.LogPurchaseEvent(currentProduct?.ID, currentProduct?.Category, currentProduct?.ActuaLSalePrice, false);
                }
                else if ((view.FindViewById(Resource.Id.radio_rent) as RadioButton).Checked)
                {
                    AnalyticsService.LogFireBasePurchaseEvent(currentProduct?.ID, currentProduct?.Category, currentProduct?.ListPriceRent, true);
                    FacebookAnalytics.LogPurchaseEvent(currentProduct?.ID, currentProduct?.Category, currentProduct?.ListPriceRent, true);
                }
                else if ((view.FindViewById(Resource.Id.radio_daily) as RadioButton).Checked && (currentProduct.Category.Equals("magazine") || currentProduct.Category.Equals("117")))
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(currentProduct?.ID, currentProduct?.Category, StaticProperties.BookPackDailyPrice, "Daily");
                    FacebookAnalytics.LogSubscriptionEvent(currentProduct?.ID, currentProduct?.Category, StaticProperties.BookPackDailyPrice, "Daily");
                }
                else if ((view.FindViewById(Resource.Id.radio_daily) as RadioButton).Checked && (currentProduct.Category.Equals("journal") || currentProduct.Category.Equals("119")))
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(currentProduct?.ID, currentProduct?.Category, StaticProperties.JournalPackDailyPrice, "Daily");
                    FacebookAnalytics.LogSubscriptionEvent(currentProduct?.ID, currentProduct?.Category, StaticProperties.JournalPackDailyPrice, "Daily");
                }
                else if ((view.FindViewById(Resource.Id.radio_monthly) as RadioButton).Checked && (currentProduct.Category.Equals("magazine") || currentProduct.Category.Equals("117")))
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(currentProduct?.ID, currentProduct?.Category, StaticProperties.BookPackPrice, "Monthly");
                    FacebookAnalytics.LogSubscriptionEvent(currentProduct?.ID, currentProduct?.Category, StaticProperties.BookPackPrice, "Monthly");
                }
                else if ((view.FindViewById(Resource.Id.radio_monthly) as RadioButton).Checked && (currentProduct.Category.Equals("journal") || currentProduct.Category.Equals("119")))
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(currentProduct?.ID, currentProduct?.Category, StaticProperties.JournalPackPrice, "Monthly");
                    FacebookAnalytics.LogSubscriptionEvent(currentProduct?.ID, currentProduct?.Category, StaticProperties.JournalPackPrice, "Monthly");
                }

                currentProduct = null;

                var builderTaxNumberOne = new AlertDialog.Builder(context);
                builderTaxNumberOne.SetCancelable(false);
                // The success dialog is non-cancelable, so the OTP dialog closes and navigation
                // happens only through this OK.
                builderTaxNumberOne.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (sndr, arg) =>
                {
                    if (testDialog != null)
                    {
                        testDialog.Dismiss();
                    }

                    StaticProperties.LoadFromAPI = true;
                    currentBuyButton.Enabled = true;
                    Intent intent = new Intent(context, typeof(MainActivity));
                    // The fragmentToLoad extra tells MainActivity which section to open.
                    intent.PutExtra("fragmentToLoad", "MyBooksSection");
                    context.StartActivity(intent);
                });
                builderTaxNumberOne.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.success)));
                builderTaxNumberOne.SetMessage(FontHelper.TypefaceMethod(tf, "Transaction Successful."));
                builderTaxNumberOne.Show();
            }
            else
            {
                currentProduct = null;

                // After a failed verify, the OTP dialog stays up for another try or a resend,
                // while OK here re-enables the buy button.
                var builderUnsuccessful = new AlertDialog.Builder(context);
                builderUnsuccessful.SetCancelable(false);
                builderUnsuccessful.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (sndr, arg) =>
                {
                    currentBuyButton.Enabled = true;
                });
                builderUnsuccessful.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.fail)));
                builderUnsuccessful.SetMessage(FontHelper.TypefaceMethod(tf, responseOTP.errorDesc));
                builderUnsuccessful.Show();
            }
        }

        /// <summary>
        /// Asks for a new code under the same transId. Codes 0 and 506 report success; anything
        /// else shows errorDesc. Both of those dialogs re-enable currentBuyButton on OK, and the
        /// OTP dialog itself stays open.
        /// </summary>
        async void HandleDialogResendButtonClick(object sender, EventArgs e)
        {
            Typeface tf = null;
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/DINRg.ttf");

            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                tf = Typeface.CreateFromAsset(context.Assets, "fonts/Pyidaungsu-252_Regular.ttf");

            }

            PaymentResponseModel responseOTP = await DataManager.ResendOTPForPayment(transId);

            if (responseOTP == null)
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(context);
                builder.SetMessage(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.something_wrong)));
                builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                {
                });
            }
            else
            {
                if (responseOTP.error_code == 0 || responseOTP.error_code == 506)
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(context);
                    builder.SetCancelable(false);
                    builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                    {
                        currentBuyButton.Enabled = true;
                    });
                    builder.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.success)));
                    builder.SetMessage("OTP sent successfully");
                    builder.Show();
                }
                else
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(context);
                    builder.SetCancelable(false);
                    builder.SetPositiveButton(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.ok)), async (s, arg) =>
                    {
                        currentBuyButton.Enabled = true;
                    });
                    builder.SetTitle(FontHelper.TypefaceMethod(tf, context.Resources.GetString(Resource.String.fail)));
                    builder.SetMessage(FontHelper.TypefaceMethod(tf, responseOTP.errorDesc));
                    builder.Show();
                }
            }
        }

        /// <summary>
        /// Sets the fixed captions of the row in the view field from the current resources. It runs
        /// inside LoadUI, before GetView writes the to-date texts, so those later texts replace the
        /// plain "to" set here when a sale or campaign date applies.
        /// </summary>
        void AddLanguageChange()
        {
            view.FindViewById<TextView>(Resource.Id.txt_category_title).Text = context.Resources.GetString(Resource.String.category);
            view.FindViewById<TextView>(Resource.Id.txt_add_date_title).Text = context.Resources.GetString(Resource.String.added_date);
            // The gift code caption is the title that GetView hides together with txt_price when
            // DataBonusBuy is empty.
            view.FindViewById<TextView>(Resource.Id.txt_pdf_price_title).Text = context.Resources.GetString(Resource.String.giftcode);
            view.FindViewById<TextView>(Resource.Id.txt_buy_todate).Text = context.Resources.GetString(Resource.String.to);
            view.FindViewById<TextView>(Resource.Id.txt_rent_todate).Text = context.Resources.GetString(Resource.String.to);
            view.FindViewById<TextView>(Resource.Id.txt_buy_title).Text = context.Resources.GetString(Resource.String.buy);
            view.FindViewById<TextView>(Resource.Id.txt_rent_title).Text = context.Resources.GetString(Resource.String.rent);
        }

        /// <summary>
        /// Applies fonts by language to the row in the view field. The title, category, date and
        /// gift code value get bold, the secondary labels get regular, and the two buttons get a
        /// regular-bold face. Languages other than English and Burmese leave fonts unchanged.
        /// </summary>
        void AddNecessoryFont()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_title));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_category));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_add_date));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_category_title));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_add_date_title));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_price));

                FontHelper.ChangeFontToBold(context, textViewsBold);


                var textViewRegular = new List<TextView>();
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_pdf_price_title));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_buy_todate));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_bookpack_itemcount));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_price_note));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_rent_todate));

                FontHelper.ChangeFontToRegular(context, textViewRegular);


                var buttonRegularBold = new List<Button>();
                buttonRegularBold.Add(view.FindViewById<Button>(Resource.Id.btn_buyproduct));
                buttonRegularBold.Add(view.FindViewById<Button>(Resource.Id.btn_delete));

                // The buy and delete buttons share one button font for the whole row.
                FontHelper.ChangeButtonFontToRegularBold(context, buttonRegularBold);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_title));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_category));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_add_date));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_price));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_category_title));
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_add_date_title));
                // Burmese uses the Zawgyi variants of the same bold, regular and button groupings.
                FontHelper.ChangeFontToZawgyiBold(context, textViewsBold);

                var textViewRegular = new List<TextView>();
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_pdf_price_title));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_buy_todate));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_bookpack_itemcount));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_price_note));
                textViewRegular.Add(view.FindViewById<TextView>(Resource.Id.txt_rent_todate));
                FontHelper.ChangeFontToZawgyiRegular(context, textViewRegular);


                var buttonRegularBold = new List<Button>();
                buttonRegularBold.Add(view.FindViewById<Button>(Resource.Id.btn_buyproduct));
                buttonRegularBold.Add(view.FindViewById<Button>(Resource.Id.btn_delete));
                FontHelper.ChangeButtonFontToZawgyiRegularBold(context, buttonRegularBold);
            }
        }

        /// <summary>
        /// Highlights buy. Its title and price become bold and blue; the rent and subscription
        /// texts become regular and grey; the action button gets the blue border and the buy
        /// caption. BuyProduct compares the caption with resource strings, so the caption is what
        /// selects the purchase type.
        /// </summary>
        void ChangeSelectionToBuy(View currView)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_title));
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_text1));

                FontHelper.ChangeFontToBold(context, textViewsBold);


                var textViewRegular = new List<TextView>();
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_monthly_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_daily_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_text1));

                FontHelper.ChangeFontToRegular(context, textViewRegular);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_title));
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_text1));
                FontHelper.ChangeFontToZawgyiBold(context, textViewsBold);


                var textViewRegular = new List<TextView>();
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_monthly_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_daily_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_text1));
                FontHelper.ChangeFontToZawgyiRegular(context, textViewRegular);
            }

            // Colours are set for every language, while fonts change only for English and Burmese.
            currView.FindViewById<TextView>(Resource.Id.txt_buy_title).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));
            currView.FindViewById<TextView>(Resource.Id.txt_buy_text1).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));
            currView.FindViewById<TextView>(Resource.Id.txt_rent_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_rent_text1).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_monthly_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_daily_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_itemcount).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));

            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.blue_container_border));
            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.buy);
        }

        /// <summary>
        /// Mirror of ChangeSelectionToBuy for rent. The rent texts are emphasised, the other
        /// options greyed, and the button gets the rent border drawable and the rent caption.
        /// </summary>
        void ChangeSelectionToRent(View currView)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_text1));

                FontHelper.ChangeFontToBold(context, textViewsBold);


                var textViewRegular = new List<TextView>();
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_monthly_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_daily_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price));

                FontHelper.ChangeFontToRegular(context, textViewRegular);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_text1));
                FontHelper.ChangeFontToZawgyiBold(context, textViewsBold);


                var textViewRegular = new List<TextView>();
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_monthly_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_daily_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price));
                FontHelper.ChangeFontToZawgyiRegular(context, textViewRegular);
            }

            currView.FindViewById<TextView>(Resource.Id.txt_buy_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_buy_text1).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_monthly_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_daily_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_itemcount).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_rent_title).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));
            currView.FindViewById<TextView>(Resource.Id.txt_rent_text1).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));

            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.rent_container_border));
            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.rent);
        }

        /// <summary>
        /// Highlights the daily subscription, including the pack item count. The caption becomes
        /// subscribe, the same as for monthly, so BuyProduct tells daily from monthly by the radio
        /// state, not the caption.
        /// </summary>
        void ChangeSelectionToDailySubscribe(View currView)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_daily_title));
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price));

                FontHelper.ChangeFontToBold(context, textViewsBold);


                var textViewRegular = new List<TextView>();
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_monthly_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price));

                FontHelper.ChangeFontToRegular(context, textViewRegular);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_daily_title));
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price));
                FontHelper.ChangeFontToZawgyiBold(context, textViewsBold);


                var textViewRegular = new List<TextView>();
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_monthly_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price));
                FontHelper.ChangeFontToZawgyiRegular(context, textViewRegular);
            }

            currView.FindViewById<TextView>(Resource.Id.txt_buy_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_buy_text1).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_rent_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_rent_text1).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_monthly_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));

            currView.FindViewById<TextView>(Resource.Id.txt_daily_title).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));
            // The item count line takes the highlight colour together with whichever subscription
            // option is selected.
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_itemcount).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));

            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.subscribe);
            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.blue_container_border));
        }

        /// <summary>
        /// Highlights the monthly subscription and the item count and greys the buy, rent and daily
        /// texts. The caption becomes subscribe with the blue border.
        /// </summary>
        void ChangeSelectionToMonthlySubscribe(View currView)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_monthly_title));
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price));

                FontHelper.ChangeFontToBold(context, textViewsBold);


                var textViewRegular = new List<TextView>();
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_daily_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price));

                FontHelper.ChangeFontToRegular(context, textViewRegular);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_monthly_title));
                textViewsBold.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price));
                FontHelper.ChangeFontToZawgyiBold(context, textViewsBold);


                var textViewRegular = new List<TextView>();
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_buy_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_rent_text1));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_daily_title));
                textViewRegular.Add(currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price));
                FontHelper.ChangeFontToZawgyiRegular(context, textViewRegular);
            }

            currView.FindViewById<TextView>(Resource.Id.txt_buy_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_buy_text1).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_rent_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_rent_text1).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_daily_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));

            currView.FindViewById<TextView>(Resource.Id.txt_monthly_title).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_itemcount).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));

            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.subscribe);
            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.blue_container_border));

        }

        /// <summary>
        /// Highlights the free option and greys the subscription texts and item count. The buy and
        /// rent texts are not recoloured here. The caption becomes free, which BuyProduct handles
        /// as a direct claim without an OTP.
        /// </summary>
        void ChangeSelectionToFree(View currView)
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_free_title));

                FontHelper.ChangeFontToBold(context, textViewsBold);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                var textViewsBold = new List<TextView>();
                textViewsBold.Add(view.FindViewById<TextView>(Resource.Id.txt_free_title));
                FontHelper.ChangeFontToZawgyiBold(context, textViewsBold);
            }

            currView.FindViewById<TextView>(Resource.Id.txt_free_title).SetTextColor(context.Resources.GetColor(Resource.Color.blueBtnColor));
            currView.FindViewById<TextView>(Resource.Id.txt_monthly_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_monthly_price).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_daily_title).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_daily_price).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));
            currView.FindViewById<TextView>(Resource.Id.txt_bookpack_itemcount).SetTextColor(context.Resources.GetColor(Resource.Color.borderGreyColor));

            // The blue border is shared with buy and the subscriptions; only rent uses its own
            // drawable.
            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).Text = context.Resources.GetString(Resource.String.free);
            currView.FindViewById<Button>(Resource.Id.btn_buyproduct).SetBackgroundDrawable(context.Resources.GetDrawable(Resource.Drawable.blue_container_border));
        }
    }
}
