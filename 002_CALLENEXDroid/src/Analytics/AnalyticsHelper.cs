/*
 * Turns UI taps and sign-in steps into analytics calls, and holds no state besides one shared
 * AnalyticsService. Most tap methods first build a Firebase event, usually as a Bundle of named
 * strings. They then send a matching three-string event through the same service, which passes it
 * on to Google Analytics and App Center. Free-text names such as titles, promotion names and
 * search keywords go through the same two steps first: spaces become underscores when the text
 * holds an ASCII letter, and a leading digit gets an underscore prefix.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.OS;
using CALLENEX.Droid.Interfaces;

namespace CALLENEX.Droid.Analytics
{
    public static class AnalyticsHelper
    {

        /// <summary>
        /// Created once, when the class is first used, and shared by every method; AnalyticsService
        /// has no fields, so this one instance serves all calls.
        /// </summary>
        static AnalyticsService Service { get; set; } = new AnalyticsService();

        /// <summary>
        /// Sends the banner index in two shapes. For index 3, Firebase gets select_content with
        /// parameter Banner_3_Clicked set to Clicked_from_Home_Page, while the three-string event
        /// puts Banner_3_Clicked last, as the value.
        /// </summary>
        public static void LogBannerEvent(int bannerIndex)
        {
            Service.LogFireBaseEvent("select_content", string.Format("Banner_{0}_Clicked", bannerIndex), "Clicked_from_Home_Page");
            Service.LogEvent("Banner_Ad", "Clicked_from_Home_Page", string.Format("Banner_{0}_Clicked", bannerIndex));
        }

        public static void AllBooksFromHomeTapped()
        {
            // The bundle is disposed when the using block ends, so it is valid only for the
            // LogFireBaseEvent call inside it; the same pattern repeats in each bundle-building
            // method below.
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "All Books");
                bundle.PutString("location", "Home");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            // The three-string event is sent after the Firebase one and does not depend on it; its
            // second argument becomes the App Center property key.
            Service.LogEvent("Click_on_AllBooks_Tab", "Clicked_from_Home_Page", "AllBooks_Tab_From_Home");
        }

        public static void MagazinePackFromHomeTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "Book Pack");
                bundle.PutString("location", "Home");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            Service.LogEvent("Click_on_Book_Pack_Tab", "Clicked_from_Home_Page", "Book_Pack_Tab_From_Home");
        }

        public static void JournalPackFromHomeTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "Journals");
                bundle.PutString("location", "Home");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            Service.LogEvent("Click_on_Journal_Pack_Tab", "Clicked_from_Home_Page", "Journal_Pack_Tab_From_Home");
        }

        public static void MyBooksFromHomeTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "My Books");
                bundle.PutString("location", "Home");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            Service.LogEvent("Click_on_MyBooks_Tab", "Clicked_from_Home_Page", "MyBooks_Tab_From_Home");
        }

        /// <summary>
        /// Only this method checks the name with IsNullOrEmpty, so a null or empty promotionName
        /// skips normalisation and reaches the bundle and LogEvent unchanged.
        /// </summary>
        public static void ShowAllPromotion(string promotionName, bool isBookPack = false)
        {
            if (!string.IsNullOrEmpty(promotionName))
            {
                // Spaces are replaced only when the text holds at least one ASCII letter. Summer
                // Deals becomes Summer_Deals, but a name written wholly in a non-Latin script or
                // in digits keeps its spaces.
                if (Regex.Matches(promotionName, "[a-zA-Z]").Count > 0)
                {
                    promotionName = promotionName.Replace(' ', '_');
                }
                // Char.IsDigit accepts any Unicode decimal digit, not only 0-9. 3 Day Sale becomes
                // 3_Day_Sale in the previous step and then _3_Day_Sale here, so the name never
                // starts with a digit.
                if (promotionName?.Length > 0 && Char.IsDigit(promotionName.ToCharArray()[0]))
                {
                    promotionName = "_" + promotionName;
                }
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "Promotions");
                // item_location_id carries the normalised promotion name, while location is fixed
                // to All Books even though the tap comes from a promotion.
                bundle.PutString("item_location_id", promotionName);
                bundle.PutString("location", "All Books");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            
            if (isBookPack)
            {
                Service.LogEvent("Show_All", "Clicked_from_Book_Package", promotionName);
            }
			Service.LogEvent("Show_All", "Clicked_from_Home_Page", promotionName);
        }

        /// <summary>
        /// Applies the same two normalisation steps as ShowAllPromotion but without the empty
        /// check. MainGroupName is appended raw, so its spaces reach the action string unchanged.
        /// </summary>
        public static void OpenGroupFromPromotion(string promotionName, string MainGroupName)
        {
            if (Regex.Matches(promotionName, "[a-zA-Z]").Count > 0)
            {
                promotionName = promotionName.Replace(' ', '_');
            }
            if (promotionName?.Length > 0 && Char.IsDigit(promotionName.ToCharArray()[0]))
            {
                promotionName = "_" + promotionName;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "Promotions");
                bundle.PutString("item_location_id", promotionName);
                bundle.PutString("location", "All Books");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            Service.LogEvent("Click_On_Open", "Clicked_from_Promotional_Group_" + MainGroupName, promotionName);
        }

        /// <summary>
        /// Normalises the promotion name and the book title separately, then reports the title as
        /// item_name under view_item rather than view_item_list.
        /// </summary>
        public static void ProductFromPromotion(string promotionName, string bookTitle)
        {
            if (Regex.Matches(promotionName, "[a-zA-Z]").Count > 0)
            {
                promotionName = promotionName.Replace(' ', '_');
            }
            if (promotionName?.Length > 0 && Char.IsDigit(promotionName.ToCharArray()[0]))
            {
                promotionName = "_" + promotionName;
            }
			if (Regex.Matches(bookTitle, "[a-zA-Z]").Count > 0)
			{
				bookTitle = bookTitle.Replace(' ', '_');
			}
			if (bookTitle?.Length > 0 && Char.IsDigit(bookTitle.ToCharArray()[0]))
			{
				bookTitle = "_" + bookTitle;
			}
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", bookTitle);
                bundle.PutString("item_location_id", promotionName);
                bundle.PutString("location", "All Books");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            // The normalised promotion name is embedded in the action text, so promotion New
            // Arrivals gives Clicked_from_Home_Promotion_name_New_Arrivals_slider.
            Service.LogEvent("Click_on_Thumbnail_of_book", "Clicked_from_Home_Promotion_name_" + promotionName + "_slider", bookTitle);
        }

        /// <summary>
        /// Sends the same Firebase payload as ProductFromPromotion; the three-string event id
        /// differs, and when isBookPack is true an extra Book_Pack variant is sent as well.
        /// </summary>
        public static void ProductFromGroupPromotion(string promotionName, string bookTitle, bool isBookPack = false)
        {
            if (Regex.Matches(promotionName, "[a-zA-Z]").Count > 0)
            {
                promotionName = promotionName.Replace(' ', '_');
            }
            if (promotionName?.Length > 0 && Char.IsDigit(promotionName.ToCharArray()[0]))
            {
                promotionName = "_" + promotionName;
            }
			if (Regex.Matches(bookTitle, "[a-zA-Z]").Count > 0)
			{
				bookTitle = bookTitle.Replace(' ', '_');
			}
			if (bookTitle?.Length > 0 && Char.IsDigit(bookTitle.ToCharArray()[0]))
			{
				bookTitle = "_" + bookTitle;
			}
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", bookTitle);
                bundle.PutString("item_location_id", promotionName);
                bundle.PutString("location", "All Books");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            if (isBookPack)
            {
                Service.LogEvent("Click_on_Thumbnail_of_group", "Clicked_from_Book_Pack_Promotion_name_" + promotionName + "_slider", bookTitle);
            }
            Service.LogEvent("Click_on_Thumbnail_of_group", "Clicked_from_Home_Promotion_name_" + promotionName + "_slider", bookTitle);
        }

        /// <summary>
        /// Menu entries report view_item_list with location Menu. They differ from the Home-page
        /// tab methods above only in location and in the three-string texts.
        /// </summary>
        public static void HamburgerMenuBookTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "All Books");
                bundle.PutString("location", "Menu");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            Service.LogEvent("Access_of_Books", "Clicked_from_HB_menu", "HM_Menu(Books)");
        }

        public static void HamburgerMenuMagazineTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "Magazines");
                bundle.PutString("location", "Menu");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            Service.LogEvent("Access_of_Magazines", "Clicked_from_HB_menu", "HM_Menu_Magazines");
        }

        public static void HamburgerMenuJournalTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "Journals");
                bundle.PutString("location", "Menu");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            Service.LogEvent("Access_of_Journals", "Clicked_from_HB_menu", "HM_Menu_Journals");
        }

        public static void HamburgerMenuMyBooksTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "My Books");
                bundle.PutString("location", "Menu");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            Service.LogEvent("Access_of_MyBooks", "Clicked_from_HB_menu", "HM_Menu_MyBooks");
        }

        public static void HamburgerMenuWishlistTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_list", "Wishlist");
                bundle.PutString("location", "Menu");
                Service.LogFireBaseEvent("view_item_list", bundle);
            }
            Service.LogEvent("Access_of_Wishlist", "Clicked_from_HB_menu", "HM_Menu_Wishlist");
        }

        /// <summary>
        /// Settings, Login and About Us put their label under content instead of item_list. Login
        /// also uses the login event name where the other two use select_content.
        /// </summary>
        public static void HamburgerMenuSettingsTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("content", "Settings");
                bundle.PutString("location", "Menu");
                Service.LogFireBaseEvent("select_content", bundle);
            }
            Service.LogEvent("Access_of_Settings", "Clicked_from_HB_menu", "HM_Menu_Settings");
        }

        public static void HamburgerMenuLoginTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("content", "Login");
                bundle.PutString("location", "Menu");
                Service.LogFireBaseEvent("login", bundle);
            }
            Service.LogEvent("Login", "Clicked_from_HB_menu", "Login_from_HB");
        }

        public static void HamburgerMenuAboutusTapped()
        {
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("content", "About Us");
                bundle.PutString("location", "Menu");
                Service.LogFireBaseEvent("select_content", bundle);
            }

            Service.LogEvent("Access to About us", "Clicked from HB menu", "HM Menu (About us)");
        }

        /// <summary>
        /// bookType is used raw, both as item_category and inside the action, so Magazine gives
        /// Clicked_from_Magazine_page; only bookName is normalised.
        /// </summary>
        public static void KnowMoreFromTapped(string bookType, string bookName)
        {
            if (Regex.Matches(bookName, "[a-zA-Z]").Count > 0)
            {
                bookName = bookName.Replace(' ', '_');
            }
            if (bookName?.Length > 0 && Char.IsDigit(bookName.ToCharArray()[0]))
            {
                bookName = "_" + bookName;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", bookName);
                bundle.PutString("item_category", bookType);
                Service.LogFireBaseEvent("view_item", bundle);
            }
            Service.LogEvent("Click_on_Know_more", "Clicked_from_" + bookType + "_page", bookName);
        }

        /// <summary>
        /// buttonName gets only the space replacement, not the digit prefix, and becomes the event
        /// id of the three-string event; title gets both steps.
        /// </summary>
        public static void ButtonFromPDPTapped(string buttonName, string title)
        {
            if (Regex.Matches(buttonName, "[a-zA-Z]").Count > 0)
            {
                buttonName = buttonName.Replace(' ', '_');
            }
            if (Regex.Matches(title, "[a-zA-Z]").Count > 0)
            {
                title = title.Replace(' ', '_');
            }
            if (title?.Length > 0 && Char.IsDigit(title.ToCharArray()[0]))
            {
                title = "_" + title;
            }
            // Uses the single-parameter overload, so Firebase gets one content parameter holding
            // PDP- followed by the normalised title, for example PDP-Night_Sky.
            Service.LogFireBaseEvent("select_content", "content", "PDP-" + title);
            Service.LogEvent(buttonName, "Clicked_from_PDP_page", title);
        }

        /// <summary>
        /// Both book names are normalised on their own. The switched-to book becomes item_name and
        /// the source book becomes item_location_id.
        /// </summary>
        public static void YouMayAlsoLikeProductPDPTapped(string sourceBookName, string switchToBookName)
        {
            if (Regex.Matches(sourceBookName, "[a-zA-Z]").Count > 0)
            {
                sourceBookName = sourceBookName.Replace(' ', '_');
            }
            if (sourceBookName?.Length > 0 && Char.IsDigit(sourceBookName.ToCharArray()[0]))
            {
                sourceBookName = "_" + sourceBookName;
            }
            if (Regex.Matches(switchToBookName, "[a-zA-Z]").Count > 0)
            {
                switchToBookName = switchToBookName.Replace(' ', '_');
            }
            if (switchToBookName?.Length > 0 && Char.IsDigit(switchToBookName.ToCharArray()[0]))
            {
                switchToBookName = "_" + switchToBookName;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", switchToBookName);
                bundle.PutString("item_location_id", sourceBookName);
                bundle.PutString("location", "You May Also Like");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            // The source book is embedded in the event id, so each source title gives a different
            // id, such as Click_from_PDP _of_Night_Sky, and the value is the target prefixed with
            // Click_on_.
            Service.LogEvent("Click_from_PDP _of_" + sourceBookName, "Click under You may also like slider", "Click_on_" + switchToBookName);
        }

        /// <summary>
        /// Has the same shape as YouMayAlsoLikeProductPDPTapped, with location Series and the
        /// normalised target name as the value, without the Click_on_ prefix.
        /// </summary>
        public static void SeriesProductPDPTapped(string sourceBookName, string switchToBookName)
        {
            if (Regex.Matches(sourceBookName, "[a-zA-Z]").Count > 0)
            {
                sourceBookName = sourceBookName.Replace(' ', '_');
            }
            if (sourceBookName?.Length > 0 && Char.IsDigit(sourceBookName.ToCharArray()[0]))
            {
                sourceBookName = "_" + sourceBookName;
            }
            if (Regex.Matches(switchToBookName, "[a-zA-Z]").Count > 0)
            {
                switchToBookName = switchToBookName.Replace(' ', '_');
            }
            if (switchToBookName?.Length > 0 && Char.IsDigit(switchToBookName.ToCharArray()[0]))
            {
                switchToBookName = "_" + switchToBookName;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", switchToBookName);
                bundle.PutString("item_location_id", sourceBookName);
                bundle.PutString("location", "Series");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            Service.LogEvent("Click_from_PDP _of_" + sourceBookName, "Click under Series", switchToBookName);
        }

        /// <summary>
        /// Has the same shape as SeriesProductPDPTapped, with location Backnumber and its own
        /// action text.
        /// </summary>
        public static void BackNumberProductPDPTapped(string sourceBookName, string switchToBookName)
        {
            if (Regex.Matches(sourceBookName, "[a-zA-Z]").Count > 0)
            {
                sourceBookName = sourceBookName.Replace(' ', '_');
            }
            if (sourceBookName?.Length > 0 && Char.IsDigit(sourceBookName.ToCharArray()[0]))
            {
                sourceBookName = "_" + sourceBookName;
            }
            if (Regex.Matches(switchToBookName, "[a-zA-Z]").Count > 0)
            {
                switchToBookName = switchToBookName.Replace(' ', '_');
            }
            if (switchToBookName?.Length > 0 && Char.IsDigit(switchToBookName.ToCharArray()[0]))
            {
                switchToBookName = "_" + switchToBookName;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", switchToBookName);
                bundle.PutString("item_location_id", sourceBookName);
                bundle.PutString("location", "Backnumber");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            Service.LogEvent("Click_from_PDP _of_" + sourceBookName, "Click under Backnumber", switchToBookName);
        }

        /// <summary>
        /// Normalises bookName and reports it as item_name; the three-string event is fixed to
        /// Click_on_Delete from the wishlist page, with the normalised name as the value.
        /// </summary>
        public static void DeleteWishlistTapped(string bookName)
        {
            if (Regex.Matches(bookName, "[a-zA-Z]").Count > 0)
            {
                bookName = bookName.Replace(' ', '_');
            }
            if (bookName?.Length > 0 && Char.IsDigit(bookName.ToCharArray()[0]))
            {
                bookName = "_" + bookName;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", bookName);
                Service.LogFireBaseEvent("add_to_wishlist", bundle);
            }
            Service.LogEvent("Click_on_Delete", "Clicked_from_MY_wishlist_page", bookName);
        }

        /// <summary>
        /// As in ButtonFromPDPTapped, buttonName is only space-replaced and becomes the event id.
        /// The title goes into a content and location bundle with location Wishlist.
        /// </summary>
        public static void ButtonFromWishlistTapped(string buttonName, string title)
        {
            if (Regex.Matches(buttonName, "[a-zA-Z]").Count > 0)
            {
                buttonName = buttonName.Replace(' ', '_');
            }
            if (Regex.Matches(title, "[a-zA-Z]").Count > 0)
            {
                title = title.Replace(' ', '_');
            }
            if (title?.Length > 0 && Char.IsDigit(title.ToCharArray()[0]))
            {
                title = "_" + title;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("content", title);
                bundle.PutString("location", "Wishlist");
                Service.LogFireBaseEvent("select_content", bundle);
            }
            Service.LogEvent(buttonName, "Clicked_from_MY_wishlist_page", title);
        }

        /// <summary>
        /// The normalised keyword is sent as search_term and, prefixed with Keyword_, as the value.
        /// The keyword 5 min recipes becomes 5_min_recipes, then _5_min_recipes, then
        /// Keyword__5_min_recipes.
        /// </summary>
        public static void TappedOnSearchFromAllBooks(string keyword)
        {
            if (Regex.Matches(keyword, "[a-zA-Z]").Count > 0)
            {
                keyword = keyword.Replace(' ', '_');
            }
            if (keyword?.Length > 0 && Char.IsDigit(keyword.ToCharArray()[0]))
            {
                keyword = "_" + keyword;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("search_term", keyword);
                bundle.PutString("location", "All Books");
                Service.LogFireBaseEvent("search", bundle);
            }
            Service.LogEvent("Keyword_search", "Typed_in_search_box_of_Home_page", "Keyword_" + keyword);
        }

        /// <summary>
        /// Matches TappedOnSearchFromAllBooks except for location My Books and the action text.
        /// </summary>
        public static void TappedOnSearchFromMyBooks(string keyword)
        {
            if (Regex.Matches(keyword, "[a-zA-Z]").Count > 0)
            {
                keyword = keyword.Replace(' ', '_');
            }
            if (keyword?.Length > 0 && Char.IsDigit(keyword.ToCharArray()[0]))
            {
                keyword = "_" + keyword;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("search_term", keyword);
                bundle.PutString("location", "My Books");
                Service.LogFireBaseEvent("search", bundle);
            }
            Service.LogEvent("Keyword_search", "Typed in search box of My books page", "Keyword_" + keyword);
        }

        /// <summary>
        /// Preview, Read, Download, Delete and Rent Again share one view_item bundle shape and
        /// differ only in the level parameter and the location: PDP here, My Books in the others.
        /// </summary>
        public static void TappedOnPreview(string title)
        {
            if (Regex.Matches(title, "[a-zA-Z]").Count > 0)
            {
                title = title.Replace(' ', '_');
            }
            if (title?.Length > 0 && Char.IsDigit(title.ToCharArray()[0]))
            {
                title = "_" + title;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", title);
                bundle.PutString("level", "Preview");
                bundle.PutString("location", "PDP");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            Service.LogEvent("Click_on_Preview", "Clicked from PDP page", title);
        }

        /// <summary>
        /// clickedFromPage is passed through untouched as the second argument, so the caller
        /// chooses the App Center property key.
        /// </summary>
        public static void TappedOnReadFromMyBooks(string title, string clickedFromPage)
        {
            if (Regex.Matches(title, "[a-zA-Z]").Count > 0)
            {
                title = title.Replace(' ', '_');
            }
            if (title?.Length > 0 && Char.IsDigit(title.ToCharArray()[0]))
            {
                title = "_" + title;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", title);
                bundle.PutString("level", "Read");
                bundle.PutString("location", "My Books");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            Service.LogEvent("Click_on_Read", clickedFromPage, title);
        }

        public static void TappedOnDownloadFromMyBooks(string title)
        {
            if (Regex.Matches(title, "[a-zA-Z]").Count > 0)
            {
                title = title.Replace(' ', '_');
            }
            if (title?.Length > 0 && Char.IsDigit(title.ToCharArray()[0]))
            {
                title = "_" + title;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", title);
                bundle.PutString("level", "Download");
                bundle.PutString("location", "My Books");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            Service.LogEvent("Click_on_Download", title, "Clicked from My books page");
        }

        public static void TappedOnDeleteFromMyBooks(string title)
        {
            if (Regex.Matches(title, "[a-zA-Z]").Count > 0)
            {
                title = title.Replace(' ', '_');
            }
            if (title?.Length > 0 && Char.IsDigit(title.ToCharArray()[0]))
            {
                title = "_" + title;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", title);
                bundle.PutString("level", "Delete");
                bundle.PutString("location", "My Books");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            Service.LogEvent("Click_on_Delete", title, "Clicked_from_My_books_page");
        }

        public static void TappedOnRentAgainFromMyBooks(string title)
        {
            if (Regex.Matches(title, "[a-zA-Z]").Count > 0)
            {
                title = title.Replace(' ', '_');
            }
            if (title?.Length > 0 && Char.IsDigit(title.ToCharArray()[0]))
            {
                title = "_" + title;
            }
            using (Bundle bundle = new Bundle())
            {
                bundle.PutString("item_name", title);
                bundle.PutString("level", "Rent Again");
                bundle.PutString("location", "My Books");
                Service.LogFireBaseEvent("view_item", bundle);
            }
            Service.LogEvent("Click_on_Rent_Again", "Clicked from My books page", title);
        }

        /// <summary>
        /// This and the sign-in and sign-up methods after it send fixed three-string events only,
        /// with no Firebase call.
        /// </summary>
        public static void SignInOTPLog()
        {
            Service.LogEvent("Request_for_OTP ", "From_Login_page", "NEXT_Button");
        }

        public static void SubmitOTPForSignInLog()
        {
            Service.LogEvent("Submit_OTP ", "SIGN_IN_BUTTON", "From_Sign_in_page");
        }

        public static void SignUpButtonClickedLog()
        {
            Service.LogEvent("Click_on_Create_Account", "From_Sign_in_page", "SIGN_UP_click");
        }

        public static void SignUpOTPLog()
        {
            Service.LogEvent("Request_for_OTP ", "From_Non_HE_page", "NEXT_Button");
        }

        public static void SubmitOTPForSignUpLog()
        {
            Service.LogEvent("Submit_OTP ", "SIGN_IN_BUTTON", "From_Sign_up_page");
        }

        public static void ResendOTPFromSignInLog()
        {
            Service.LogEvent("RESEND_OTP", "From_Sign_in_page", "Click_on_Resend_OTP_from_SIGN_IN");
        }

        public static void ResendOTPFromSignUpLog()
        {
            Service.LogEvent("RESEND_OTP", "From_Login_page", "Click_on_Resend_OTP_from_Login");
        }

        public static void SignUpLog()
        {
            Service.LogEvent("Non HE Login", "Login", "User_login_from_application_with_Non_HE.");
        }

        /// <summary>
        /// Declared async but awaits nothing, so the event is sent synchronously and the returned
        /// task is already complete.
        /// </summary>
        public static async Task SignInLog()
        {
            Service.LogEvent("HE Login", "Login", "User_login_from_application_with_HE_Page.");
        }

        public static async Task Logout()
        {
        }

        public static async Task EditProfile()
        {
        }
        
        public static async Task MyBooks()
        {
        }

        public static async Task MyWishlist()
        {
        }

        public static async Task Settings()
        {
        }

        public static async Task Search()
        {
        }

        public static async Task Buy(string productTitle, string productType)
        {

        }

        public static async Task Rent(string productTitle, string productType)
        {

        }

        /// <summary>
        /// type is compared with ordinal, case-sensitive equality. BookPack is labelled Magazine
        /// Pack, Journal is labelled Journal Pack, and any other type sends nothing. For Monthly
        /// and Journal the event id is Click on Subscribe for Monthly ( Journal Pack).
        /// </summary>
        public static async Task Subscribe(string packTitle,string type,string subscriptionType)
        {
            if (type.Equals("BookPack"))
            {
                Service.LogEvent("Click on Subscribe for " + subscriptionType + " ( Magazine Pack)", "Clicked_from_Home_Page", packTitle);
            }
            else if (type.Equals("Journal"))
            {
                Service.LogEvent("Click on Subscribe for " + subscriptionType + " ( Journal Pack)", "Clicked_from_Home_Page", packTitle);
            }
        }

        /// <summary>
        /// Sends a fixed event with packTitle as the value; packTitle is not normalised.
        /// </summary>
        public static async Task UnSubscribe(string packTitle)
        {

            Service.LogEvent("Click_on_Unsubscribe", "Clicked from My books page", packTitle);
        }

        /// <summary>
        /// Reorders its arguments: eventAction becomes the second argument, which is the App Center
        /// property key, and packTitle becomes the value.
        /// </summary>
        public static async Task ProductClickedFromMagazinePack(string eventCategory, string packTitle,string eventAction)
        {
            Service.LogEvent(eventCategory, eventAction, packTitle);
        }

        public static async Task Read(string productTitle, string productType)
        {

        }

        public static async Task Download(string productTitle, string productType)
        {

        }

        public static async Task AddToWishlist(string productTitle, string productType)
        {

        }

        public static async Task DeleteFromWishlist(string productTitle, string productType)
        {

        }

        /// <summary>
        /// title sits in the second position, which makes it the App Center property key, while the
        /// fixed page text is the value.
        /// </summary>
        public static async Task SubscribePack(string title)
        {
            Service.LogEvent("Click_on_Subscribe", title, "Clicked from MY wishlist page");
        }

        public static async Task CancelPackSubscription()
        {

        }

        public static async Task CancelSubscription()
        {

        }

        public static async Task RenewSubscription()
        {

        }

        public static async Task RenewPackSubscription()
        {

        }

        public static async Task StartFreeTrial()
        {

        }

        public static async Task Free(string productTitle, string productType)
        {

        }
    }

}
