/*
 * Shows the detail page of an item that can sit in a pack, and lets the user either subscribe
 * daily to that pack or buy the item alone. OnCreate builds the screen once, sets up the toolbar
 * and hooks the row radio buttons and both action buttons. Each OnResume reads the product again
 * from the intent's JSON, sets the title, draws the rows through LoadUI and fills in the row
 * prices. Whether the first row is checked is the shared state: SelectRow and LoadUI set it and
 * restyle the rows through the two ChangeSelection methods, and BuyOrSubscribe reads it to choose
 * between paying for the pack and buying or claiming the item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using BranchXamarinSDK;
using Java.Lang;
using CALLENEX.Droid.Activities;
using CALLENEX.Droid.Helpers;
using CALLENEX.DataLib;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Analytics;
using CALLENEX.Droid.Fragments;
using Newtonsoft.Json;
using Xamarin.Facebook.AppEvents;

namespace CALLENEX.Droid.Activities
{
    /// <summary>
    /// The listed configuration changes are handled by the activity itself, so a rotation or
    /// font-scale change keeps this instance and does not run OnCreate again.
    /// </summary>
    [Activity(Theme = "@style/Theme.CALLENEX.NoActionBar", Label = "PackProductPDP", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.FontScale, ScreenOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class PackProductPDP : AppCompatActivity
    {

        /// <summary>
        /// Holds the inflated root view; being static, it is shared by every instance of this
        /// activity and is replaced by each OnCreate.
        /// </summary>
        private static Android.Views.View layout;
        int PackageItemCount;
        private ProductBook product;
        /// <summary>
        /// Created again on every OnResume, so it always refers to the latest dialog.
        /// </summary>
        public ProgressDialog progressDialog;
        /// <summary>
        /// Built in OnCreate with this activity, before any button click can reach BuyOrSubscribe.
        /// </summary>
        private PaymentOTP payment;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

           
            // Inflated with no parent and then set as the content view, so FindViewById below
            // searches this tree.
            layout = this.LayoutInflater.Inflate(Resource.Layout.PackProductDetail, null);
            SetContentView(layout);

            SetupActionBar();

            // Created before the handlers are attached, because BuyOrSubscribe uses it on every
            // tap.
            payment = new PaymentOTP(this);
            // Only the first three rows get click handlers. Each loop pass has its own radioId, so
            // each lambda passes its own row id, for example SecondRadioButton, to SelectRow.
            foreach (int radioId in new[] { Resource.Id.FirstRadioButton, Resource.Id.SecondRadioButton, Resource.Id.ThirdRadioButton })
            {
                FindViewById<RadioButton>(radioId).Click += (s, e) => SelectRow(radioId);
            }
            // Both buttons share one handler, which looks at the checked row rather than at which
            // button was tapped.
            FindViewById<Button>(Resource.Id.btnSubscribe).Click += BuyOrSubscribe;
            FindViewById<Button>(Resource.Id.btnBuy).Click += BuyOrSubscribe;
        }

        private void SetupActionBar()
        {
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            // Moves the page back to the top whenever the toolbar is set up.
            var scrollView = FindViewById<ScrollView>(Resource.Id.scroll);
            scrollView.SmoothScrollTo(0, 0);

            toolbar.SetNavigationIcon(Resource.Mipmap.icon_arrow_left);

            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        /// <summary>
        /// Every menu item, including the toolbar's back arrow, closes the page with Result.Ok,
        /// which the caller can tell apart from the Result.FirstUser sent after a payment.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            SetResult(Result.Ok, null);
            Finish();
            return true;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Extras are read on each resume, so returning to the page draws everything again from
            // the same intent.
            PackageItemCount = Intent.GetIntExtra("PackageItemCount", 0);
            string myObject = Intent.GetStringExtra("OBJECT");
            // The caller must put the product JSON under "OBJECT"; the code below uses product
            // without checking it for null.
            product = JsonConvert.DeserializeObject<ProductBook>(myObject);


            Title = "";

            // The Burmese setting gets the Pyidaungsu font and any other language gets DIN,
            // whatever the text itself contains.
            string productTitle = FontHelper.GetLocaleString(product.Title);
            TextView txtProductTitle = FindViewById<TextView>(Resource.Id.productTitle);
            if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                Typeface myFont = Typeface.CreateFromAsset(Assets, "fonts/Pyidaungsu-252_Regular.ttf");
                txtProductTitle.Typeface = myFont;
            }
            else
            {
                Typeface myFont = Typeface.CreateFromAsset(Assets, "fonts/DINRg.ttf");
                txtProductTitle.Typeface = myFont;
            }

            txtProductTitle.Text = productTitle;
            // Rank and sliders are filled by IndivialProductPDP's static method using this
            // activity and the product.
            IndivialProductPDP.LoadRankAndSliders(this, product);

            // The dialog cannot be cancelled; it is dismissed once LoadUI has drawn the screen.
            progressDialog = new ProgressDialog(this, Resource.Style.AppCompatDialogStyle);
            // The dialog cannot be cancelled, so the user cannot act on the page while it is
            // shown.
            progressDialog.SetMessage("Loading...");
            progressDialog.SetCancelable(false);
            progressDialog.Show();
            LoadUI();
            // Index 1 of Pack() is the daily price of the pack, shown against the subscription
            // row.
            FindViewById<TextView>(Resource.Id.FirstRadioButton_Price).Text = Pack()[1] + " KS";
            // Keeps the part before the first dot, so "1500.00" shows as "1500 KS". A null price
            // stays null through the ?. chain and shows as " KS".
            FindViewById<TextView>(Resource.Id.ThirdRadioButton_Price).Text = product.ActuaLSalePrice?.Split('.')[0] + " KS";
            progressDialog.Dismiss();
        }

        /// <summary>
        /// The pack an item belongs to: the journal pack, the magazine pack, else the book pack. Gives its id, daily
        /// price and subscription type; book packs are sent as "magazine", as the pack pages do.
        /// </summary>
        private string[] Pack()
        {
            // A null category becomes "", which matches neither test and falls through to the book
            // pack.
            string category = product.Category?.ToLower() ?? "";
            // Journal is tested first, so a category such as "journal magazine" gets the journal
            // pack. The numeric forms are matched as substrings.
            if (category.Contains("journal") || category.Contains("119"))
            {
                return new[] { StaticProperties.JournalPackId, StaticProperties.JournalPackDailyPrice, "journal" };
            }
            if (category.Contains("magazine") || category.Contains("117"))
            {
                return new[] { StaticProperties.MagazinePackId, StaticProperties.MagazinePackDailyPrice, "magazine" };
            }
            // Category "Novels", for example, lowercases to "novels" and matches neither test, so
            // the book pack id and price are returned.
            return new[] { StaticProperties.BookPackId, StaticProperties.BookPackDailyPrice, "magazine" };
        }

        /// <summary>
        /// A tap on a row checks it alone: the first row chooses the daily subscription of the pack, the others buying
        /// the item.
        /// </summary>
        private void SelectRow(int selectedId)
        {
            // All five rows are set, so exactly the tapped one stays checked, including rows that
            // have no click handler of their own.
            foreach (int radioId in new[] { Resource.Id.FirstRadioButton, Resource.Id.SecondRadioButton, Resource.Id.ThirdRadioButton, Resource.Id.FourthRadioButton, Resource.Id.FifthRadioButton })
            {
                FindViewById<RadioButton>(radioId).Checked = radioId == selectedId;
            }
            // Only the first row means subscribe; any other row restyles the page for buying.
            if (selectedId == Resource.Id.FirstRadioButton)
            {
                ChangeSelectionToDailySubscribe();
            }
            else
            {
                ChangeSelectionToBuy();
            }
        }

        /// <summary>
        /// Subscribes to the pack (purchase_type 3, daily) while the first row is checked, else buys the item, through
        /// the payment code dialog; a verified payment ends the screen with Result.FirstUser, so My Books opens.
        /// </summary>
        private async void BuyOrSubscribe(object sender, EventArgs e)
        {
            string title = FontHelper.GetLocaleString(product.Title);
            // The checked first row is the one thing that picks the branch; LoadUI checks it by
            // default only when the item is in a pack.
            if (FindViewById<RadioButton>(Resource.Id.FirstRadioButton).Checked)
            {
                // pack[0] is the pack id, pack[1] the daily price and pack[2] the subscription
                // type passed on to Pay.
                string[] pack = Pack();
                AnalyticsHelper.ButtonFromPDPTapped("Subscribe", title);
                // Purchase type 3 and "d" go with the pack id and daily price. The callback logs
                // the subscription to Firebase and Facebook and closes the page.
                await payment.Pay(pack[0], pack[1], 3, Resources.GetString(Resource.String.subscribeWarning), () =>
                {
                    AnalyticsService.LogFireBaseSubscriptionEvent(pack[0], product.Category, pack[1], "Daily");
                    FacebookAnalytics.LogSubscriptionEvent(pack[0], product.Category, pack[1], "Daily");
                    SetResult(Result.FirstUser);
                    Finish();
                }, pack[2], "d");
            }
            else
            {
                // Same cut as the displayed price: "0.00" becomes "0", and that is the only value
                // that counts as free.
                string price = product.ActuaLSalePrice?.Split('.')[0];
                // A free issue is added to My Books at once, as on the book page.
                if (price == "0")
                {
                    // If the user is not signed in, the free claim stops here and nothing is
                    // logged.
                    if (!await PaymentOTP.SignedIn(this))
                    {
                        return;
                    }
                    AnalyticsHelper.ButtonFromPDPTapped("Free", title);
                    // The free item is claimed on the server and My Books is refreshed before the
                    // alert, so the new item is already in the list.
                    ResponseFormatModel response = await App.DataManager.BuyFreeProduct(product.ID);
                    await App.DataManager.UpdateMyProducts();
                    // An error code of 1 shows the generic no-data string; any other response
                    // shows the server's message.
                    payment.Alert(null, response.error == 1 ? Resources.GetString(Resource.String.noData) : response.msg, null);
                    return;
                }
                AnalyticsHelper.ButtonFromPDPTapped("Buy", title);
                // Purchase type 1 buys the single item at its cut price; the callback logs the
                // purchase before closing.
                await payment.Pay(product.ID, price, 1, Resources.GetString(Resource.String.buy_confirm_message), () =>
                {
                    AnalyticsService.LogFireBasePurchaseEvent(product.ID, product.Category, price, false);
                    FacebookAnalytics.LogPurchaseEvent(product.ID, product.Category, price, false);
                    SetResult(Result.FirstUser);
                    Finish();
                });
            }
        }

        /// <summary>
        /// Sets the rows and the action button to their default state for this product, then
        /// applies the language fonts. It runs in each OnResume, so a row the user picked earlier
        /// is reset.
        /// </summary>
        private void LoadUI()
        {
            // Rows two and three are always visible; only row one depends on the item being in a
            // pack.
            FindViewById<RelativeLayout>(Resource.Id.SecondRadioButtonOuter).Visibility = ViewStates.Visible;
            FindViewById<RelativeLayout>(Resource.Id.ThirdRadioButtonOuter).Visibility = ViewStates.Visible;
            FindViewById<TextView>(Resource.Id.txtPackPdpProductPrice).Text = this.Resources.GetString(Resource.String.product_pdp_buy_pack);

            // InPackage is a numeric string. A count that is missing, not above 0 or not a number
            // takes the buy branch below.
            if (int.TryParse(product.InPackage, out int packageCount) && packageCount > 0)
            {
                FindViewById<RelativeLayout>(Resource.Id.FirstRadioButtonOuter).Visibility = ViewStates.Visible;
                FindViewById<RadioButton>(Resource.Id.FirstRadioButton).Checked = true;
                FindViewById<RadioButton>(Resource.Id.SecondRadioButton).Checked = false;
                FindViewById<RadioButton>(Resource.Id.FourthRadioButton).Checked = false;
                FindViewById<RadioButton>(Resource.Id.ThirdRadioButton).Checked = false;
                FindViewById<RadioButton>(Resource.Id.FifthRadioButton).Checked = false;
                ChangeSelectionToDailySubscribe();
                // In both branches only btnSubscribe is shown and btnBuy stays hidden; its label
                // changes, and its action is chosen from the checked row.
                FindViewById<Button>(Resource.Id.btnSubscribe).Visibility = ViewStates.Visible;
                FindViewById<Button>(Resource.Id.btnBuy).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.btnSubscribe).Text = this.Resources.GetString(Resource.String.product_pdp_btn_subscribe_now);
            }
            else
            {
                // Hiding row one and checking row three makes BuyOrSubscribe take the buy path.
                FindViewById<RelativeLayout>(Resource.Id.FirstRadioButtonOuter).Visibility = ViewStates.Gone;
                FindViewById<RadioButton>(Resource.Id.SecondRadioButton).Checked = false;
                FindViewById<RadioButton>(Resource.Id.ThirdRadioButton).Checked = true;
                FindViewById<RadioButton>(Resource.Id.FourthRadioButton).Checked = false;
                ChangeSelectionToBuy();
                FindViewById<Button>(Resource.Id.btnSubscribe).Visibility = ViewStates.Visible;
                FindViewById<Button>(Resource.Id.btnBuy).Visibility = ViewStates.Gone;
                FindViewById<TextView>(Resource.Id.btnSubscribe).Text = this.Resources.GetString(Resource.String.product_pdp_btn_buy_now);
            }


            // Tests the raw string, not the parsed count, so a value like "-1" takes the buy
            // default above yet still shows the category image.
            if (product.InPackage == null || product.InPackage.Equals("0"))
            {
                FindViewById<ImageView>(Resource.Id.categoryImage).Visibility = ViewStates.Gone;
            }
            else
            {
                FindViewById<ImageView>(Resource.Id.categoryImage).Visibility = ViewStates.Visible;
            }
            // Fonts are applied last, after the ChangeSelection calls have set the row fonts.
            AddNecessoryFont();
        }

        /// <summary>
        /// Styles the page for the pack subscription: the labels of rows one and three become bold
        /// and red, and the other row texts regular and gray. The button gets the subscribe text
        /// and background.
        /// </summary>
        private void ChangeSelectionToDailySubscribe()
        {
            // Only "English" and "Burmese" change fonts; any other language value skips both
            // blocks but still gets the colours and button below.
            if (FontHelper.selectedLanguage.Equals("English"))
            {
                List<TextView> tv_day_box_fixed = new List<TextView>();
                tv_day_box_fixed.Add(FindViewById<TextView>(Resource.Id.FirstRadioButton_TextView));
                tv_day_box_fixed.Add(FindViewById<TextView>(Resource.Id.ThirdRadioButton_TextView));
                FontHelper.ChangeFontToBold(this, tv_day_box_fixed);

                List<TextView> tv_day_box = new List<TextView>();
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_TextView));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_pc));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_Title));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_DateRange));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.FirstRadioButton_Price));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.ThirdRadioButton_Price));
                FontHelper.ChangeFontToRegular(this, tv_day_box);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                List<TextView> tv_day_box_fixed = new List<TextView>();
                tv_day_box_fixed.Add(FindViewById<TextView>(Resource.Id.FirstRadioButton_TextView));
                tv_day_box_fixed.Add(FindViewById<TextView>(Resource.Id.ThirdRadioButton_TextView));
                FontHelper.ChangeFontToZawgyiBold(this, tv_day_box_fixed);

                List<TextView> tv_day_box = new List<TextView>();
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_TextView));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_pc));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_Title));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_DateRange));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.FirstRadioButton_Price));
                tv_day_box.Add(FindViewById<TextView>(Resource.Id.ThirdRadioButton_Price));
                FontHelper.ChangeFontToZawgyiRegular(this, tv_day_box);
            }


            // Colours are set after the fonts and do not depend on the language.
            FindViewById<TextView>(Resource.Id.SecondRadioButton_TextView).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.SecondRadioButton_pc).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.SecondRadioButton_Title).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.SecondRadioButton_DateRange).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.FifthRadioButton_TextView).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.FirstRadioButton_Price).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.ThirdRadioButton_Price).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));

            FindViewById<TextView>(Resource.Id.FirstRadioButton_TextView).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXRed));
            FindViewById<TextView>(Resource.Id.ThirdRadioButton_TextView).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXRed));
            FindViewById<TextView>(Resource.Id.SecondRadioButton_Price).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXRed));

            // btnSubscribe is the one visible action button, so its text and background show which
            // action a tap will run.
            FindViewById<TextView>(Resource.Id.btnSubscribe).Text = this.Resources.GetString(Resource.String.product_pdp_btn_subscribe_now);
            FindViewById<Button>(Resource.Id.btnSubscribe).SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Mipmap.icon_btn_p));

        }

        /// <summary>
        /// The reverse of ChangeSelectionToDailySubscribe: the second row's label and pc text
        /// become bold and red, and the labels and prices of rows one and three become regular and
        /// gray.
        /// </summary>
        private void ChangeSelectionToBuy()
        {
            if (FontHelper.selectedLanguage.Equals("English"))
            {

                List<TextView> tv_day_box_fixed_second = new List<TextView>();
                tv_day_box_fixed_second.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_TextView));
                tv_day_box_fixed_second.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_pc));
                FontHelper.ChangeFontToBold(this, tv_day_box_fixed_second);

                List<TextView> tv_day_box_second = new List<TextView>();
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_Title));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_DateRange));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.FirstRadioButton_Price));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.ThirdRadioButton_Price));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.FirstRadioButton_TextView));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.ThirdRadioButton_TextView));
                FontHelper.ChangeFontToRegular(this, tv_day_box_second);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {

                List<TextView> tv_day_box_fixed_second = new List<TextView>();
                tv_day_box_fixed_second.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_TextView));
                tv_day_box_fixed_second.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_pc));
                FontHelper.ChangeFontToZawgyiBold(this, tv_day_box_fixed_second);

                List<TextView> tv_day_box_second = new List<TextView>();
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_Title));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.SecondRadioButton_DateRange));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.FirstRadioButton_Price));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.ThirdRadioButton_Price));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.FirstRadioButton_TextView));
                tv_day_box_second.Add(FindViewById<TextView>(Resource.Id.ThirdRadioButton_TextView));
                FontHelper.ChangeFontToZawgyiRegular(this, tv_day_box_second);
            }


            // The second row's title and date range stay gray here, unlike its label and pc text.
            FindViewById<TextView>(Resource.Id.SecondRadioButton_TextView).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXRed));
            FindViewById<TextView>(Resource.Id.SecondRadioButton_pc).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXRed));

            FindViewById<TextView>(Resource.Id.FirstRadioButton_Price).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.ThirdRadioButton_Price).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.FirstRadioButton_TextView).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.ThirdRadioButton_TextView).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.SecondRadioButton_Title).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));
            FindViewById<TextView>(Resource.Id.SecondRadioButton_DateRange).SetTextColor(this.Resources.GetColor(Resource.Color.CALLENEXGray));

            // Gives the same button the buy background and text, so the page reads as a purchase.
            FindViewById<TextView>(Resource.Id.btnSubscribe).SetBackgroundDrawable(this.Resources.GetDrawable(Resource.Mipmap.packageItem_button_buy));
            FindViewById<TextView>(Resource.Id.btnSubscribe).Text = this.Resources.GetString(Resource.String.product_pdp_btn_buy_now);
        }

        /// <summary>
        /// Sets fonts on fixed labels, descriptions, the footer and the bottom buttons: bold,
        /// regular, italic and button styles, each group through its FontHelper call.
        /// </summary>
        private void AddNecessoryFont()
        {
            // Only English and Burmese are handled; for other language values the layout's own
            // fonts stay.
            if (FontHelper.selectedLanguage.Equals("English"))
            {

                List<TextView> bold_fixed_row = new List<TextView>
                {
                FindViewById<TextView>(Resource.Id.textView5),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductTitle),
                FindViewById<TextView>(Resource.Id.lblPackPdpProductDescription),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductDownload),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductAge),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductPrice),
                FindViewById<TextView>(Resource.Id.PackDescription),
                };

                FontHelper.ChangeFontToBold(this, bold_fixed_row);

                List<TextView> regular_fixed_row = new List<TextView>
                {
                FindViewById<TextView>(Resource.Id.txtBook_Description),
                FindViewById<TextView>(Resource.Id.lblDescription),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductPublish),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductLanguage),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductEditor),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductIllustration),
                FindViewById<TextView>(Resource.Id.lblRelatedBook),
                FindViewById<TextView>(Resource.Id.SecondRadioButton_TextView),
                FindViewById<TextView>(Resource.Id.SecondRadioButton_Detail),
                FindViewById<TextView>(Resource.Id.SecondRadioButton_Title),
                FindViewById<TextView>(Resource.Id.FirstRadioButton_Price),
                FindViewById<TextView>(Resource.Id.SecondRadioButton_Price),
                FindViewById<TextView>(Resource.Id.SecondRadioButton_Price),
                FindViewById<TextView>(Resource.Id.isBookNum),
                };

                FontHelper.ChangeFontToRegular(this, regular_fixed_row);

                List<TextView> italic_fixed_row = new List<TextView>
                {
                FindViewById<TextView>(Resource.Id.copyright),
                FindViewById<TextView>(Resource.Id.txtRelatedCat),
                };

                FontHelper.ChangeFontToItalic(this, italic_fixed_row);

                // Buttons are collected as Button for the separate button font method;
                // btnSubscribe and btnBuy are both included, whichever one is visible.
                List<Button> bottomButton_fixed_row = new List<Button>
                {
                FindViewById<Button>(Resource.Id.btnWish),
                FindViewById<Button>(Resource.Id.btnSubscribe),
                FindViewById<Button>(Resource.Id.btnSend),
                FindViewById<Button>(Resource.Id.btnEditorEmail),
                FindViewById<Button>(Resource.Id.btnCategoryShowAll),
                FindViewById<Button>(Resource.Id.btnRead),
                FindViewById<Button>(Resource.Id.btnBuy),
                FindViewById<Button>(Resource.Id.btnExplore),
                FindViewById<Button>(Resource.Id.plusButton),
                };

                FontHelper.ChangeButtonFontToRegularBold(this, bottomButton_fixed_row);
            }
            else if (FontHelper.selectedLanguage.Equals("Burmese"))
            {
                // The same views as the English branch, set through the Zawgyi versions of the
                // font methods.
                List<TextView> bold_fixed_row = new List<TextView>
                {
                FindViewById<TextView>(Resource.Id.textView5),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductTitle),
                FindViewById<TextView>(Resource.Id.lblPackPdpProductDescription),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductDownload),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductAge),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductPrice),
                FindViewById<TextView>(Resource.Id.PackDescription),
                };
                FontHelper.ChangeFontToZawgyiBold(this, bold_fixed_row);

                List<TextView> regular_fixed_row = new List<TextView>
                {
                FindViewById<TextView>(Resource.Id.txtBook_Description),
                FindViewById<TextView>(Resource.Id.lblDescription),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductPublish),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductLanguage),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductEditor),
                FindViewById<TextView>(Resource.Id.txtPackPdpProductIllustration),
                FindViewById<TextView>(Resource.Id.lblRelatedBook),
                FindViewById<TextView>(Resource.Id.SecondRadioButton_TextView),
                FindViewById<TextView>(Resource.Id.SecondRadioButton_Detail),
                FindViewById<TextView>(Resource.Id.SecondRadioButton_Title),
                FindViewById<TextView>(Resource.Id.FirstRadioButton_Price),
                FindViewById<TextView>(Resource.Id.SecondRadioButton_Price),
                FindViewById<TextView>(Resource.Id.isBookNum),
                };

                FontHelper.ChangeFontToZawgyiRegular(this, regular_fixed_row);

                List<TextView> italic_fixed_row = new List<TextView>
                {
                FindViewById<TextView>(Resource.Id.copyright),
                FindViewById<TextView>(Resource.Id.txtRelatedCat),
                };

                FontHelper.ChangeFontToZawgyiItalic(this, italic_fixed_row);

                List<Button> bottomButton_fixed_row = new List<Button>
                {
                FindViewById<Button>(Resource.Id.btnWish),
                FindViewById<Button>(Resource.Id.btnSubscribe),
                FindViewById<Button>(Resource.Id.btnSend),
                FindViewById<Button>(Resource.Id.btnEditorEmail),
                FindViewById<Button>(Resource.Id.btnCategoryShowAll),
                FindViewById<Button>(Resource.Id.btnRead),
                FindViewById<Button>(Resource.Id.btnBuy),
                FindViewById<Button>(Resource.Id.btnExplore),
                FindViewById<Button>(Resource.Id.plusButton),
                };

                FontHelper.ChangeButtonFontToZawgyiRegularBold(this, bottomButton_fixed_row);
            }


        }
    }
}
