#pragma warning disable 1591

#region Designer generated code

using System;
using Android.Runtime;

namespace CALLENEX.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		
		public partial class Animation
		{
			
			// aapt resource value: 0x7f040000
			public const int basic_animation = 2130968576;
			
			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
		}
		
		public partial class Color
		{
			
			// aapt resource value: 0x7f070000
			public const int CALLENEXGray = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int CALLENEXRed = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int black = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int blueBtnColor = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int borderGreyColor = 2131165188;
			
			// aapt resource value: 0x7f070005
			public const int boxBg = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int btnSelector = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int button_selected_color = 2131165191;
			
			// aapt resource value: 0x7f070008
			public const int button_unselected_color = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int colorTextBlue = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public const int color_active_bluish = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public const int color_aluminium = 2131165195;
			
			// aapt resource value: 0x7f07000c
			public const int cornerRed = 2131165196;
			
			// aapt resource value: 0x7f07000d
			public const int darkgrayColor = 2131165197;
			
			// aapt resource value: 0x7f07000e
			public const int deselectedColor = 2131165198;
			
			// aapt resource value: 0x7f07000f
			public const int filter_click_color = 2131165199;
			
			// aapt resource value: 0x7f070010
			public const int filter_font_color = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int filtermenuItem_gray = 2131165201;
			
			// aapt resource value: 0x7f070012
			public const int font_gray_color = 2131165202;
			
			// aapt resource value: 0x7f070013
			public const int joker = 2131165203;
			
			// aapt resource value: 0x7f070014
			public const int magentaColor = 2131165204;
			
			// aapt resource value: 0x7f070015
			public const int normal_text_color = 2131165205;
			
			// aapt resource value: 0x7f070016
			public const int normal_text_color_1 = 2131165206;
			
			// aapt resource value: 0x7f070017
			public const int secondaryHighlightBgColor = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int secondaryHighlightTextColor = 2131165208;
			
			// aapt resource value: 0x7f070019
			public const int white = 2131165209;
			
			// aapt resource value: 0x7f07001a
			public const int white60 = 2131165210;
			
			// aapt resource value: 0x7f07001b
			public const int whitePrimary = 2131165211;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Dimension
		{
			
			// aapt resource value: 0x7f0a0000
			public const int BookPackagePromotionImageHeightAndWidth = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int BookPackagePromotionTextViewHeight = 2131361793;
			
			// aapt resource value: 0x7f0a0002
			public const int MyItemsOnRentimageheight = 2131361794;
			
			// aapt resource value: 0x7f0a0003
			public const int PromotionPackBookImageHeight = 2131361795;
			
			// aapt resource value: 0x7f0a0004
			public const int books_header_height = 2131361796;
			
			// aapt resource value: 0x7f0a0005
			public const int books_list_item_height = 2131361797;
			
			// aapt resource value: 0x7f0a0006
			public const int headingHeight = 2131361798;
			
			// aapt resource value: 0x7f0a0007
			public const int single_thumbnail_menu_height = 2131361799;
			
			// aapt resource value: 0x7f0a0008
			public const int thumbnailImageHeight = 2131361800;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int AddDotExb = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int AddTEXT = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int AddText = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int SelectedBookmark = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int UnCheckedLink = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int blue_container_border = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int btn_addNote_autogen = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int btn_addnote = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int btn_bookmark = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int btn_search_cancel = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int btn_settings = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int btntoc = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int btntoccancel = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int checkbox = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int checkboxactive = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int checkedLink = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int home_active = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int home_inactive = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int ic_fill_radio_blue = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int ic_radio = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int my_books_active = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int my_books_inactive = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int nocoverbook = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int pressed_settings = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int rent_container_border = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int selected = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int unchecked_box = 2130837530;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int abc_action_menu_item_layout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int abc_action_menu_layout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int abc_action_mode_bar = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int abc_action_mode_close_item_material = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int abc_activity_chooser_view = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view_list_item = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int abc_alert_dialog_button_bar_material = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int abc_alert_dialog_material = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int abc_alert_dialog_title_material = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int abc_dialog_title_material = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int abc_expanded_menu_layout = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int abc_list_menu_item_checkbox = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_icon = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int abc_list_menu_item_layout = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int abc_list_menu_item_radio = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int abc_popup_menu_header_item_layout = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int abc_popup_menu_item_layout = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int abc_screen_content_include = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int abc_screen_simple = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int abc_screen_simple_overlay_action_mode = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int abc_screen_toolbar = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int abc_search_dropdown_item_icons_2line = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int abc_search_view = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int abc_select_dialog_material = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int actionBar = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int addNote = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int allBooks = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int allBooksItem = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int allPromotionJournalLayout = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int bannerImageSlider = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int bookmarkItem = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int bookPack = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int bookPageThumbnailItem = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int bookPDP = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int bookReader = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int books = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int com_facebook_activity_layout = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int com_facebook_device_auth_dialog_fragment = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int com_facebook_login_fragment = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int com_facebook_smart_device_dialog_fragment = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int com_facebook_tooltip_bubble = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int comingSoon = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int customAlertBox = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int design_bottom_navigation_item = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int design_bottom_sheet_dialog = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int design_layout_snackbar = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int design_layout_snackbar_include = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int design_layout_tab_icon = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int design_layout_tab_text = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int design_menu_item_action_area = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int design_navigation_item = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int design_navigation_item_header = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int design_navigation_item_separator = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int design_navigation_item_subheader = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int design_navigation_menu = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int design_navigation_menu_item = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int design_text_input_password_icon = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int filterItem = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int genreItem = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int home = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int itemInSubscribedPackage = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int list_item = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int login = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int magazinePack = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int mainPageBooks = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int menu = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int menuItem = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int messenger_button_send_blue_large = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int messenger_button_send_blue_round = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int messenger_button_send_blue_small = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int messenger_button_send_white_large = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int messenger_button_send_white_round = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int messenger_button_send_white_small = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int mr_chooser_dialog = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int mr_chooser_list_item = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int mr_controller_material_dialog_b = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int mr_controller_volume_item = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int mr_playback_control = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int mr_volume_control = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int myBooksMainPage = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int noInternetConnection = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int notification_action = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int notification_action_tombstone = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int notification_media_action = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int notification_media_cancel_action = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int notification_template_big_media = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int notification_template_big_media_custom = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int notification_template_big_media_narrow = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int notification_template_big_media_narrow_custom = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int notification_template_custom_big = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int notification_template_icon_group = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int notification_template_lines_media = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int notification_template_media = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int notification_template_media_custom = 2130903135;
			
			// aapt resource value: 0x7f030060
			public const int notification_template_part_chronometer = 2130903136;
			
			// aapt resource value: 0x7f030061
			public const int notification_template_part_time = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int otpPopupLayout = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int pageThumbnailItem = 2130903139;
			
			// aapt resource value: 0x7f030064
			public const int paymentWebview = 2130903140;
			
			// aapt resource value: 0x7f030065
			public const int PDPClone = 2130903141;
			
			// aapt resource value: 0x7f030066
			public const int pdpSliderThumbnails = 2130903142;
			
			// aapt resource value: 0x7f030067
			public const int productsWithSearch = 2130903143;
			
			// aapt resource value: 0x7f030068
			public const int profile = 2130903144;
			
			// aapt resource value: 0x7f030069
			public const int purchasedProductItem = 2130903145;
			
			// aapt resource value: 0x7f03006a
			public const int rentListView = 2130903146;
			
			// aapt resource value: 0x7f03006b
			public const int rentProductsItem = 2130903147;
			
			// aapt resource value: 0x7f03006c
			public const int select_dialog_item_material = 2130903148;
			
			// aapt resource value: 0x7f03006d
			public const int select_dialog_multichoice_material = 2130903149;
			
			// aapt resource value: 0x7f03006e
			public const int select_dialog_singlechoice_material = 2130903150;
			
			// aapt resource value: 0x7f03006f
			public const int setting = 2130903151;
			
			// aapt resource value: 0x7f030070
			public const int spinnerItem = 2130903152;
			
			// aapt resource value: 0x7f030071
			public const int subscribedItem = 2130903153;
			
			// aapt resource value: 0x7f030072
			public const int subscribedListView = 2130903154;
			
			// aapt resource value: 0x7f030073
			public const int subscribeListHeader = 2130903155;
			
			// aapt resource value: 0x7f030074
			public const int support_simple_spinner_dropdown_item = 2130903156;
			
			// aapt resource value: 0x7f030075
			public const int tableOfContentItem = 2130903157;
			
			// aapt resource value: 0x7f030076
			public const int tocSubchapters = 2130903158;
			
			// aapt resource value: 0x7f030077
			public const int tooltip = 2130903159;
			
			// aapt resource value: 0x7f030078
			public const int tutorial = 2130903160;
			
			// aapt resource value: 0x7f030079
			public const int userLogin = 2130903161;
			
			// aapt resource value: 0x7f03007a
			public const int viewAllSubscribedPackageItems = 2130903162;
			
			// aapt resource value: 0x7f03007b
			public const int wishlist = 2130903163;
			
			// aapt resource value: 0x7f03007c
			public const int wishlistClone = 2130903164;
			
			// aapt resource value: 0x7f03007d
			public const int wishlistItem = 2130903165;
			
			// aapt resource value: 0x7f03007e
			public const int AlertLayout = 2130903166;
			
			// aapt resource value: 0x7f03007f
			public const int All_Books = 2130903167;
			
			// aapt resource value: 0x7f030080
			public const int BannerSingle = 2130903168;
			
			// aapt resource value: 0x7f030081
			public const int BookMarkItem = 2130903169;
			
			// aapt resource value: 0x7f030082
			public const int BookPackPromotion = 2130903170;
			
			// aapt resource value: 0x7f030083
			public const int BookReader = 2130903171;
			
			// aapt resource value: 0x7f030084
			public const int BooksItemView = 2130903172;
			
			// aapt resource value: 0x7f030085
			public const int DetailView = 2130903173;
			
			// aapt resource value: 0x7f030086
			public const int DialogMessageUI = 2130903174;
			
			// aapt resource value: 0x7f030087
			public const int DialogPaymentUI = 2130903175;
			
			// aapt resource value: 0x7f030088
			public const int FilterItem = 2130903176;
			
			// aapt resource value: 0x7f030089
			public const int FilterListItem = 2130903177;
			
			// aapt resource value: 0x7f03008a
			public const int FilterPopupItemRow = 2130903178;
			
			// aapt resource value: 0x7f03008b
			public const int FreeBookItem = 2130903179;
			
			// aapt resource value: 0x7f03008c
			public const int FreeProducts = 2130903180;
			
			// aapt resource value: 0x7f03008d
			public const int GroupedListItem = 2130903181;
			
			// aapt resource value: 0x7f03008e
			public const int HomePageGenrePromotionRow = 2130903182;
			
			// aapt resource value: 0x7f03008f
			public const int IndividualItem = 2130903183;
			
			// aapt resource value: 0x7f030090
			public const int JournalPackagePromotionIfExistsLayout = 2130903184;
			
			// aapt resource value: 0x7f030091
			public const int LayoutPDPSingleCellThumbnail = 2130903185;
			
			// aapt resource value: 0x7f030092
			public const int Layout_Package = 2130903186;
			
			// aapt resource value: 0x7f030093
			public const int MenuItemViewItem = 2130903187;
			
			// aapt resource value: 0x7f030094
			public const int MyBooksComingSoon = 2130903188;
			
			// aapt resource value: 0x7f030095
			public const int MyBooksPaymentInfo = 2130903189;
			
			// aapt resource value: 0x7f030096
			public const int MyBooksSection = 2130903190;
			
			// aapt resource value: 0x7f030097
			public const int NetworkNotAvailable = 2130903191;
			
			// aapt resource value: 0x7f030098
			public const int NoNeworkFragment = 2130903192;
			
			// aapt resource value: 0x7f030099
			public const int NotesComponent = 2130903193;
			
			// aapt resource value: 0x7f03009a
			public const int OTPDialog = 2130903194;
			
			// aapt resource value: 0x7f03009b
			public const int PackProductDetail = 2130903195;
			
			// aapt resource value: 0x7f03009c
			public const int PackageContentCarouselItem = 2130903196;
			
			// aapt resource value: 0x7f03009d
			public const int PageThumbnailItem = 2130903197;
			
			// aapt resource value: 0x7f03009e
			public const int PreviewPopup = 2130903198;
			
			// aapt resource value: 0x7f03009f
			public const int ProductPackSingleListItem = 2130903199;
			
			// aapt resource value: 0x7f0300a0
			public const int PromotionalThumbRow = 2130903200;
			
			// aapt resource value: 0x7f0300a1
			public const int PurchasedProducts = 2130903201;
			
			// aapt resource value: 0x7f0300a2
			public const int SearchDropDownItem = 2130903202;
			
			// aapt resource value: 0x7f0300a3
			public const int SearchLayoutCell = 2130903203;
			
			// aapt resource value: 0x7f0300a4
			public const int ShowBookEntry = 2130903204;
			
			// aapt resource value: 0x7f0300a5
			public const int ShowGroupListItem = 2130903205;
			
			// aapt resource value: 0x7f0300a6
			public const int SingleBookMyBooksItemLayout = 2130903206;
			
			// aapt resource value: 0x7f0300a7
			public const int SubscriptionTermsDialog = 2130903207;
			
			// aapt resource value: 0x7f0300a8
			public const int TOCTitleSubchapter = 2130903208;
			
			// aapt resource value: 0x7f0300a9
			public const int TocItem = 2130903209;
			
			// aapt resource value: 0x7f0300aa
			public const int VerifyOTP = 2130903210;
			
			// aapt resource value: 0x7f0300ab
			public const int WishlistCell = 2130903211;
			
			// aapt resource value: 0x7f0300ac
			public const int WishlistPage = 2130903212;
			
			// aapt resource value: 0x7f0300ad
			public const int bookpackage_view = 2130903213;
			
			// aapt resource value: 0x7f0300ae
			public const int dialog_otp_confirmation = 2130903214;
			
			// aapt resource value: 0x7f0300af
			public const int highlight_items = 2130903215;
			
			// aapt resource value: 0x7f0300b0
			public const int item = 2130903216;
			
			// aapt resource value: 0x7f0300b1
			public const int journal = 2130903217;
			
			// aapt resource value: 0x7f0300b2
			public const int layout_all_books_gridview = 2130903218;
			
			// aapt resource value: 0x7f0300b3
			public const int layout_nointernet_gridview = 2130903219;
			
			// aapt resource value: 0x7f0300b4
			public const int list_filter_view = 2130903220;
			
			// aapt resource value: 0x7f0300b5
			public const int magazine_detail_subscription_confirm_view = 2130903221;
			
			// aapt resource value: 0x7f0300b6
			public const int nointernetborder = 2130903222;
			
			// aapt resource value: 0x7f0300b7
			public const int otp = 2130903223;
			
			// aapt resource value: 0x7f0300b8
			public const int otpVerificationAlert = 2130903224;
			
			// aapt resource value: 0x7f0300b9
			public const int purchases_item_list = 2130903225;
			
			// aapt resource value: 0x7f0300ba
			public const int searchandshowjournlas = 2130903226;
			
			// aapt resource value: 0x7f0300bb
			public const int showAllBooks = 2130903227;
			
			// aapt resource value: 0x7f0300bc
			public const int subscribedtab = 2130903228;
			
			// aapt resource value: 0x7f0300bd
			public const int suggestion_list_item = 2130903229;
			
			// aapt resource value: 0x7f0300be
			public const int view_terms_and_conditions = 2130903230;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Mipmap
		{
			
			// aapt resource value: 0x7f050000
			public const int icon_arrow_left = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int icon_btn_p = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int packageItem_button_buy = 2131034114;
			
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap()
			{
			}
		}
		
		public partial class String
		{
			
			public const int ADD_TO_WISHLIST = 2131231046;
			
			public const int APPLY_FILTERS = 2131231056;
			
			public const int About_Us = 2131230946;
			
			public const int Action_Adventure_and_Horror = 2131231126;
			
			public const int Action_and_Adventure = 2131230835;
			
			public const int Added_to_wishlist = 2131231148;
			
			public const int Alert = 2131231182;
			
			public const int All_Books = 2131231043;
			
			public const int All_Rights_Reserved = 2131231105;
			
			public const int All_you_can_Read = 2131231199;
			
			public const int Already_have_account = 2131231175;
			
			public const int Anthology = 2131230837;
			
			public const int ApplicationName = 2131230814;
			
			public const int Apply_Coupon = 2131230937;
			
			public const int Are_you_sure_you_want_to_continue = 2131231088;
			
			public const int Are_you_sure_you_want_to_delete = 2131231069;
			
			public const int Are_you_sure_you_want_to_delete_this_bookmark = 2131231163;
			
			public const int Are_you_sure_you_want_to_logout = 2131231191;
			
			public const int Art = 2131230839;
			
			public const int Arts_and_Photography = 2131230868;
			
			public const int Arts_and_Satire = 2131231129;
			
			public const int Author = 2131231098;
			
			public const int Autobiographies = 2131230838;
			
			public const int Automotive = 2131230892;
			
			public const int BOOK_LANGUAGE = 2131230913;
			
			public const int Backnumbers = 2131231063;
			
			public const int BestSellers = 2131230918;
			
			public const int Biographies = 2131230840;
			
			public const int Biography_and_Autography = 2131230861;
			
			public const int BookPack = 2131231223;
			
			public const int BookPackage = 2131231222;
			
			public const int BookmarkTutorial = 2131231217;
			
			public const int Books = 2131230947;
			
			public const int Browse_Categories = 2131230823;
			
			public const int BtnBooksMessage = 2131231214;
			
			public const int Bundle_of = 2131230951;
			
			public const int Burmese = 2131231099;
			
			public const int Business_and_Economy = 2131230869;
			
			public const int Buy = 2131230925;
			
			public const int Buy_now = 2131230926;
			
			public const int By = 2131230932;
			
			public const int By_signing_up_you_agree_to_the = 2131230987;
			
			public const int CLEAR_ALL = 2131231055;
			
			public const int Call_106_for_Help = 2131231171;
			
			public const int Call_Center_number = 2131231120;
			
			public const int Cart = 2131230938;
			
			public const int Categories = 2131230908;
			
			public const int Category = 2131231001;
			
			public const int Childrens = 2131230841;
			
			public const int Childrens_Book = 2131230867;
			
			public const int Code = 2131231060;
			
			public const int Collection = 2131230948;
			
			public const int Comics = 2131230842;
			
			public const int Coming_Soon = 2131231161;
			
			public const int Contact_Us = 2131230921;
			
			public const int Cookbooks = 2131230843;
			
			public const int Cooking_and_Food = 2131230882;
			
			public const int Craft_and_Hobby = 2131230893;
			
			public const int Create_an_Account = 2131230943;
			
			public const int Crime = 2131230889;
			
			public const int Currently_Reading = 2131231065;
			
			public const int DAY_TRIAL = 2131231048;
			
			public const int Daily_Plan = 2131231200;
			
			public const int Data_Bonus = 2131230927;
			
			public const int Data_Size = 2131231002;
			
			public const int Date = 2131230998;
			
			public const int DateAscending = 2131231225;
			
			public const int DateDescending = 2131231226;
			
			public const int Date_Ascending = 2131231167;
			
			public const int Date_Descending = 2131231168;
			
			public const int Day = 2131230954;
			
			public const int Day_Trial = 2131231190;
			
			public const int Days = 2131231121;
			
			public const int Dear_Customer_your_OTP_for_CALLENEX_Books_is_xxx = 2131231125;
			
			public const int Delete = 2131231151;
			
			public const int Delete_Bookmarks = 2131231162;
			
			public const int Diaries = 2131230844;
			
			public const int Dictionaries = 2131230845;
			
			public const int Didnt_receive_verification_code = 2131231154;
			
			public const int Discount_valid_till = 2131231042;
			
			public const int Discounted = 2131230919;
			
			public const int Dont_have_an_account = 2131231153;
			
			public const int Download = 2131231064;
			
			public const int Economic = 2131230831;
			
			public const int Edit_Profile = 2131231050;
			
			public const int Education_Study_Aids_and_Testing = 2131230873;
			
			public const int Educational = 2131230894;
			
			public const int Encyclopedias = 2131230846;
			
			public const int Enter_your_code = 2131231073;
			
			public const int Enter_your_details = 2131231057;
			
			public const int Entertainment = 2131230888;
			
			public const int Error = 2131231181;
			
			public const int FAIL = 2131231149;
			
			public const int Failed = 2131231192;
			
			public const int Fantasy = 2131230847;
			
			public const int Fashion = 2131230959;
			
			public const int Fashion_and_Lifestyle = 2131230887;
			
			public const int Featured = 2131230900;
			
			public const int Fiction = 2131230956;
			
			public const int FilterCategory = 2131231210;
			
			public const int FilterGenre = 2131231209;
			
			public const int FilterLanguage = 2131231208;
			
			public const int FilterPackage = 2131231211;
			
			public const int Filter_By = 2131231143;
			
			public const int Filters = 2131230907;
			
			public const int Food_and_Drink = 2131230891;
			
			public const int For_easy_and_offline_reading_please_download_the_app = 2131231025;
			
			public const int Free = 2131230902;
			
			public const int Genre = 2131230834;
			
			public const int Global_Environment = 2131230958;
			
			public const int Go = 2131230915;
			
			public const int Go_to_BOOKS = 2131231097;
			
			public const int Go_to_JOURNALS = 2131231095;
			
			public const int Go_to_MAGAZINES = 2131231096;
			
			public const int Go_to_CALLENEX = 2131231023;
			
			public const int Got_It = 2131231216;
			
			public const int Guide = 2131230848;
			
			public const int HELP = 2131230819;
			
			public const int HOME = 2131230824;
			
			public const int Headlines = 2131230829;
			
			public const int Health = 2131230849;
			
			public const int Health_Fitness_Medical = 2131230874;
			
			public const int Hello = 2131230813;
			
			public const int Historical_Fiction = 2131230884;
			
			public const int History = 2131230950;
			
			public const int History_and_Geography = 2131230871;
			
			public const int Hobbies_and_Practical_Uses = 2131230875;
			
			public const int Horror = 2131230850;
			
			public const int Hours_For = 2131231202;
			
			public const int Humanities_and_Philosophy = 2131230876;
			
			public const int Humour_and_Entertainment = 2131230877;
			
			public const int IT_and_Science = 2131230870;
			
			public const int IT_and_Technology = 2131230890;
			
			public const int Illustrated_Collections = 2131230886;
			
			public const int In_Author = 2131231139;
			
			public const int IncludedInBookPack = 2131231231;
			
			public const int IncludedInJournalPack = 2131231232;
			
			public const int Invalid_OTP = 2131231134;
			
			public const int Invalid_mobile_number = 2131231140;
			
			public const int Issue = 2131231147;
			
			public const int JOURNAL_PACKAGE = 2131231206;
			
			public const int Journal = 2131231117;
			
			public const int JournalPack = 2131231224;
			
			public const int Journal_Pack = 2131231090;
			
			public const int Journal_Package = 2131231089;
			
			public const int Journals = 2131230851;
			
			public const int Journals_in = 2131231207;
			
			public const int Journals_pack = 2131230905;
			
			public const int KNOW_MORE = 2131231049;
			
			public const int KS_For = 2131231177;
			
			public const int Kyats_a_month = 2131231203;
			
			public const int LOGIN = 2131231072;
			
			public const int Language = 2131230931;
			
			public const int Language_Preference = 2131231075;
			
			public const int Last_Read = 2131231174;
			
			public const int Literature = 2131230957;
			
			public const int Literature_and_Criticism = 2131230878;
			
			public const int Login_by_another_Phone_Number = 2131231198;
			
			public const int Logo_with_Slogun_in_Burmese = 2131231017;
			
			public const int Logout = 2131231034;
			
			public const int MAGAZINE_FOR_JUST = 2131231094;
			
			public const int MB = 2131231093;
			
			public const int MOBILE_APP = 2131230826;
			
			public const int MSISDN = 2131231106;
			
			public const int MY_ACCOUNT = 2131231080;
			
			public const int Magazine = 2131231116;
			
			public const int Magazine_Pack = 2131231084;
			
			public const int Magazine_Package = 2131231083;
			
			public const int Magazines = 2131230903;
			
			public const int Magazines_in = 2131231068;
			
			public const int Magazines_pack = 2131230904;
			
			public const int Martial_Arts = 2131230883;
			
			public const int MathPoetry = 2131230852;
			
			public const int Mobile_Number = 2131230983;
			
			public const int Mobile_Number_already_exist_Please_login = 2131231141;
			
			public const int Mobile_Number_already_exists_Please_login = 2131231185;
			
			public const int Mobile_Number_does_not_exist_Please_Sign_up = 2131231131;
			
			public const int Moble_Number = 2131230945;
			
			public const int Month = 2131231123;
			
			public const int Monthly_Plan = 2131231201;
			
			public const int Months = 2131231122;
			
			public const int More = 2131230827;
			
			public const int MyEditionsTutorial = 2131231218;
			
			public const int My_Bookmarks = 2131231165;
			
			public const int My_Books = 2131230825;
			
			public const int My_Wishlist = 2131231081;
			
			public const int Mystery_Thriller_and_Crime = 2131230885;
			
			public const int Mystery_and_Suspense = 2131230862;
			
			public const int NO = 2131231071;
			
			public const int Name = 2131231051;
			
			public const int Name_Optional = 2131231059;
			
			public const int Need_Help = 2131230984;
			
			public const int NetworkIssue = 2131231176;
			
			public const int New = 2131230901;
			
			public const int New_Client = 2131230941;
			
			public const int New_Release = 2131230906;
			
			public const int New_books = 2131231227;
			
			public const int New_magazines = 2131231228;
			
			public const int Newspaper = 2131230833;
			
			public const int No_Bookmarks_Available = 2131231173;
			
			public const int No_product_found = 2131231027;
			
			public const int Nonfiction = 2131230865;
			
			public const int Novels = 2131230909;
			
			public const int Number = 2131231107;
			
			public const int OTP = 2131231021;
			
			public const int OTP_Sent_To_Mobile = 2131231184;
			
			public const int OTP_Still_Valid = 2131231194;
			
			public const int OTP_has_expired_Please_Try_again = 2131231135;
			
			public const int OTP_sent_successfully = 2131231130;
			
			public const int OTP_verification_failed_please_correct_OTP_OR_Resend_OTP = 2131231022;
			
			public const int On = 2131231035;
			
			public const int One_Time_Password_has_been_sent_to_your_Registerred_Mobile_Number = 2131230965;
			
			public const int One_Time_Payment = 2131230895;
			
			public const int Order_Placed_Successfully = 2131231012;
			
			public const int Other = 2131230914;
			
			public const int Others = 2131230866;
			
			public const int PRICE = 2131230832;
			
			public const int PRICING_PLAN = 2131230911;
			
			public const int PUBLISHERS = 2131230912;
			
			public const int Payment_Status_Pending = 2131231164;
			
			public const int Phone_Number = 2131231052;
			
			public const int Please_Confirm_your_Purchase = 2131231074;
			
			public const int Please_Enter_Your_Registred_Mobile_Number_Here = 2131230942;
			
			public const int Please_Sign_In_for_add_to_wishlist = 2131231018;
			
			public const int Please_check_the_status_by_visiting = 2131231111;
			
			public const int Please_check_your_internet_connection_and_try_again = 2131231152;
			
			public const int Please_enter_mobile_number = 2131231187;
			
			public const int Please_enter_the_OTP_to_verify_your_details_If_you_did_not_receive_the_OTP_then_please_ask_to_resend = 2131230966;
			
			public const int Please_fill_in_OTP = 2131231197;
			
			public const int Please_fill_out_this_field = 2131231020;
			
			public const int Please_make_all_purchases_by_logging_into_our_website = 2131231047;
			
			public const int Please_start_your_journey_to_CALLENEX = 2131231086;
			
			public const int Poem = 2131230881;
			
			public const int Politics_and_Social_Sciences = 2131230879;
			
			public const int Prayer_books = 2131230853;
			
			public const int Preview = 2131231061;
			
			public const int Preview_now = 2131230928;
			
			public const int Privacy_Policy = 2131230923;
			
			public const int Problem_in_sending_SMS = 2131231159;
			
			public const int Problem_in_sending_sms_please_try_again = 2131231193;
			
			public const int Proceed_to_checkout = 2131230940;
			
			public const int Product = 2131230933;
			
			public const int ProductAlreadyAdded = 2131231183;
			
			public const int Product_added_successfully_to_My_Books = 2131231166;
			
			public const int Product_added_to_wishlist = 2131231146;
			
			public const int ProfileUpdated = 2131231180;
			
			public const int PromotionMessage = 2131231215;
			
			public const int Purchase_Plans = 2131231082;
			
			public const int Purchased = 2131231066;
			
			public const int Purchased_Date = 2131231160;
			
			public const int Push_notifications = 2131231037;
			
			public const int Quantity = 2131230934;
			
			public const int Queued = 2131231196;
			
			public const int READ = 2131231024;
			
			public const int READ_20_MAGAZINE_FOR_JUST_1999_KYATS_A_MONTH = 2131230960;
			
			public const int READ_PACK = 2131231044;
			
			public const int RESEND_OTP = 2131230967;
			
			public const int Ranking = 2131230929;
			
			public const int Ranking_Journal = 2131231233;
			
			public const int Ranking_books = 2131231229;
			
			public const int Ranking_in = 2131231195;
			
			public const int Ranking_magazines = 2131231230;
			
			public const int ReaderTutorial = 2131231219;
			
			public const int Religion = 2131230854;
			
			public const int Rent_Again = 2131231087;
			
			public const int Rent_end_at = 2131231029;
			
			public const int Rent_start_at = 2131231028;
			
			public const int Rental = 2131230898;
			
			public const int Resend_code = 2131230981;
			
			public const int Reset = 2131230949;
			
			public const int Romance = 2131230855;
			
			public const int SAVE = 2131231053;
			
			public const int SF = 2131230864;
			
			public const int SIGN_UP = 2131230821;
			
			public const int START_7_DAYS_FREE_TRIAL = 2131231155;
			
			public const int START_XXX_DAYS_FREE_TRIAL = 2131231156;
			
			public const int SUBSCIRBE_NOW = 2131231045;
			
			public const int Satire = 2131230863;
			
			public const int Science = 2131230857;
			
			public const int Science_fiction = 2131230858;
			
			public const int Search = 2131230822;
			
			public const int Search_by_author = 2131231054;
			
			public const int Search_by_author_name = 2131231026;
			
			public const int SearchboxMessage = 2131231213;
			
			public const int Searched_In_All_Products = 2131231145;
			
			public const int Seasonal = 2131230899;
			
			public const int Seasonal_Books = 2131230920;
			
			public const int SeekbarTutorial = 2131231221;
			
			public const int Self_help = 2131230859;
			
			public const int Series = 2131230856;
			
			public const int Settings = 2131231033;
			
			public const int Show = 2131230994;
			
			public const int Show_All = 2131230916;
			
			public const int Show_More = 2131230917;
			
			public const int Show_less = 2131231062;
			
			public const int SignIn_done_successfully = 2131231138;
			
			public const int SignUp_done_successfully = 2131231137;
			
			public const int Sign_in = 2131230820;
			
			public const int Something_went_wrong = 2131231013;
			
			public const int Something_went_wrong_Please_try_again = 2131231136;
			
			public const int Something_went_wrong_with_sending_OTP_Please_Try_again = 2131231133;
			
			public const int Songbooks = 2131230872;
			
			public const int Sorry_Account_doesnt_exist = 2131231158;
			
			public const int Sort_by = 2131230995;
			
			public const int Sports = 2131230830;
			
			public const int Sports_and_Health = 2131231127;
			
			public const int Sports_and_Outdoors = 2131230880;
			
			public const int Start = 2131231092;
			
			public const int Start_your_7_day_free_trial_now = 2131230961;
			
			public const int Sub_total = 2131230939;
			
			public const int Subscribe_Pack = 2131231085;
			
			public const int Subscribe_to_notifications = 2131231019;
			
			public const int Subscribed = 2131231067;
			
			public const int Subscription_End_Date = 2131231101;
			
			public const int Subscription_Ends_on = 2131231119;
			
			public const int Subscription_Individual = 2131230897;
			
			public const int Subscription_Package = 2131230896;
			
			public const int Subscription_Start_Date = 2131231100;
			
			public const int Subscription_Starts_on = 2131231118;
			
			public const int Subscription_package = 2131230952;
			
			public const int Subscription_package_Dup = 2131231204;
			
			public const int Subtotal = 2131230936;
			
			public const int Success = 2131231179;
			
			public const int Summary = 2131230924;
			
			public const int Terms_and_Conditions = 2131230922;
			
			public const int Terms_of_Use = 2131231078;
			
			public const int Thank_You = 2131231157;
			
			public const int Thank_you_for_placing_your_order = 2131231109;
			
			public const int The_new_version_4_1_5_of_the_app_is_out = 2131231076;
			
			public const int The_new_version_is_out = 2131231142;
			
			public const int This_is_7_day_free_trial = 2131231189;
			
			public const int This_is_7_day_free_trial_All_susbcription_are_billed_automatically_at_the_end_of_the_trial_period = 2131230962;
			
			public const int This_is_not_a_free_product = 2131231188;
			
			public const int ThumbnailTutorial = 2131231220;
			
			public const int Today = 2131231172;
			
			public const int Token_Not_Found = 2131231186;
			
			public const int Top_Stories = 2131230828;
			
			public const int Total = 2131230935;
			
			public const int Transaction_Id = 2131231114;
			
			public const int Travel = 2131230860;
			
			public const int Travel_and_Cooking = 2131231128;
			
			public const int Trial = 2131230955;
			
			public const int Trilogy = 2131230836;
			
			public const int Tutorial = 2131231079;
			
			public const int Under_50KS = 2131230910;
			
			public const int Unsubscribed_Successfully = 2131231032;
			
			public const int UpdateMessage = 2131231212;
			
			public const int Upgrade_now = 2131231038;
			
			public const int User_Name = 2131230944;
			
			public const int Validate_OTP = 2131230968;
			
			public const int Volume = 2131231144;
			
			public const int WELCOME = 2131231077;
			
			public const int Wishlist = 2131231039;
			
			public const int Wishlist_Empty = 2131231040;
			
			public const int YES = 2131231070;
			
			public const int Year = 2131231124;
			
			public const int You_already_have_active_five_sessions_Please_call_our_call_center_106_to_assist_you_further = 2131231132;
			
			public const int You_already_have_this_product_in_My_Books = 2131231014;
			
			public const int You_have_already_Subscribed_to_this_package = 2131231015;
			
			public const int You_have_not_purchased_any_books = 2131231016;
			
			public const int You_have_unsubscribed_to_this_pack_on = 2131231102;
			
			public const int You_logged_out_successfully = 2131231178;
			
			public const int You_may_also_like = 2131230930;
			
			public const int You_need_to_login_before_you_want_to_purchase_please_enter_OTP_that_has_been_sent_to_you_on_your_registered_mobile_number_if_you_can_not_receive_the_OTP_then_please_ask_to_resend = 2131231041;
			
			public const int You_will_get_a_code_via_SMS = 2131231058;
			
			public const int Your_order = 2131231113;
			
			public const int Your_order_could_not_be_placed = 2131231150;
			
			public const int Your_order_is_under_processing = 2131231110;
			
			public const int abc_action_bar_home_description = 2131230774;
			
			public const int abc_action_bar_up_description = 2131230775;
			
			public const int abc_action_menu_overflow_description = 2131230776;
			
			public const int abc_action_mode_done = 2131230777;
			
			public const int abc_activity_chooser_view_see_all = 2131230778;
			
			public const int abc_activitychooserview_choose_application = 2131230779;
			
			public const int abc_capital_off = 2131230780;
			
			public const int abc_capital_on = 2131230781;
			
			public const int abc_font_family_body_1_material = 2131230792;
			
			public const int abc_font_family_body_2_material = 2131230793;
			
			public const int abc_font_family_button_material = 2131230794;
			
			public const int abc_font_family_caption_material = 2131230795;
			
			public const int abc_font_family_display_1_material = 2131230796;
			
			public const int abc_font_family_display_2_material = 2131230797;
			
			public const int abc_font_family_display_3_material = 2131230798;
			
			public const int abc_font_family_display_4_material = 2131230799;
			
			public const int abc_font_family_headline_material = 2131230800;
			
			public const int abc_font_family_menu_material = 2131230801;
			
			public const int abc_font_family_subhead_material = 2131230802;
			
			public const int abc_font_family_title_material = 2131230803;
			
			public const int abc_search_hint = 2131230782;
			
			public const int abc_searchview_description_clear = 2131230783;
			
			public const int abc_searchview_description_query = 2131230784;
			
			public const int abc_searchview_description_search = 2131230785;
			
			public const int abc_searchview_description_submit = 2131230786;
			
			public const int abc_searchview_description_voice = 2131230787;
			
			public const int abc_shareactionprovider_share_with = 2131230788;
			
			public const int abc_shareactionprovider_share_with_application = 2131230789;
			
			public const int abc_toolbar_collapse_description = 2131230790;
			
			public const int above = 2131230991;
			
			public const int app_name = 2131230815;
			
			public const int appbar_scrolling_view_behavior = 2131230804;
			
			public const int are_you_sure_you_want_this_product = 2131231005;
			
			public const int are_you_sure_you_want_to_buy_this_product = 2131230976;
			
			public const int are_you_sure_you_want_to_delete_this_product = 2131230975;
			
			public const int are_you_sure_you_want_to_rent_this_product = 2131230977;
			
			public const int are_you_sure_you_want_to_subscribe_this_product = 2131230978;
			
			public const int assending = 2131230999;
			
			public const int book = 2131231112;
			
			public const int book_added_on = 2131230972;
			
			public const int bottom_sheet_behavior = 2131230805;
			
			public const int branch_key = 2131230818;
			
			public const int call_centre_number = 2131231104;
			
			public const int cancel = 2131230964;
			
			public const int character_counter_pattern = 2131230806;
			
			public const int com_facebook_device_auth_instructions = 2131230730;
			
			public const int com_facebook_image_download_unknown_error = 2131230731;
			
			public const int com_facebook_internet_permission_error_message = 2131230732;
			
			public const int com_facebook_internet_permission_error_title = 2131230733;
			
			public const int com_facebook_like_button_liked = 2131230734;
			
			public const int com_facebook_like_button_not_liked = 2131230735;
			
			public const int com_facebook_loading = 2131230736;
			
			public const int com_facebook_loginview_cancel_action = 2131230737;
			
			public const int com_facebook_loginview_log_in_button = 2131230738;
			
			public const int com_facebook_loginview_log_in_button_continue = 2131230739;
			
			public const int com_facebook_loginview_log_in_button_long = 2131230740;
			
			public const int com_facebook_loginview_log_out_action = 2131230741;
			
			public const int com_facebook_loginview_log_out_button = 2131230742;
			
			public const int com_facebook_loginview_logged_in_as = 2131230743;
			
			public const int com_facebook_loginview_logged_in_using_facebook = 2131230744;
			
			public const int com_facebook_send_button_text = 2131230745;
			
			public const int com_facebook_share_button_text = 2131230746;
			
			public const int com_facebook_smart_device_instructions = 2131230747;
			
			public const int com_facebook_smart_device_instructions_or = 2131230748;
			
			public const int com_facebook_smart_login_confirmation_cancel = 2131230749;
			
			public const int com_facebook_smart_login_confirmation_continue_as = 2131230750;
			
			public const int com_facebook_smart_login_confirmation_title = 2131230751;
			
			public const int com_facebook_tooltip_default = 2131230752;
			
			public const int common_google_play_services_unknown_issue = 2131230727;
			
			public const int data_size = 2131231009;
			
			public const int day_free_trial = 2131231091;
			
			public const int decending = 2131231000;
			
			public const int default_sorting = 2131230997;
			
			public const int default_web_client_id = 2131230722;
			
			public const int details = 2131230970;
			
			public const int didnt_receive_the_verification_code = 2131230980;
			
			public const int english = 2131231103;
			
			public const int facebook_app_id = 2131230817;
			
			public const int fcm_fallback_notification_channel_label = 2131230728;
			
			public const int filter = 2131231007;
			
			public const int firebase_database_url = 2131230723;
			
			public const int for_hours = 2131231170;
			
			public const int gcm_defaultSenderId = 2131230720;
			
			public const int get_for_free = 2131231003;
			
			public const int google_api_key = 2131230724;
			
			public const int google_app_id = 2131230721;
			
			public const int google_crash_reporting_api_key = 2131230725;
			
			public const int google_storage_bucket = 2131230726;
			
			public const int hour = 2131231011;
			
			public const int hours = 2131231004;
			
			public const int is_under_processing = 2131231115;
			
			public const int items = 2131230969;
			
			public const int items_found = 2131230993;
			
			public const int library_name = 2131230816;
			
			public const int messenger_send_button_text = 2131230729;
			
			public const int mr_button_content_description = 2131230753;
			
			public const int mr_cast_button_connected = 2131230754;
			
			public const int mr_cast_button_connecting = 2131230755;
			
			public const int mr_cast_button_disconnected = 2131230756;
			
			public const int mr_chooser_searching = 2131230757;
			
			public const int mr_chooser_title = 2131230758;
			
			public const int mr_controller_album_art = 2131230759;
			
			public const int mr_controller_casting_screen = 2131230760;
			
			public const int mr_controller_close_description = 2131230761;
			
			public const int mr_controller_collapse_group = 2131230762;
			
			public const int mr_controller_disconnect = 2131230763;
			
			public const int mr_controller_expand_group = 2131230764;
			
			public const int mr_controller_no_info_available = 2131230765;
			
			public const int mr_controller_no_media_selected = 2131230766;
			
			public const int mr_controller_pause = 2131230767;
			
			public const int mr_controller_play = 2131230768;
			
			public const int mr_controller_stop = 2131230769;
			
			public const int mr_controller_stop_casting = 2131230770;
			
			public const int mr_controller_volume_slider = 2131230771;
			
			public const int mr_system_route_name = 2131230772;
			
			public const int mr_user_route_category_name = 2131230773;
			
			public const int myanmar = 2131230992;
			
			public const int next = 2131230985;
			
			public const int off = 2131231036;
			
			public const int ok = 2131230963;
			
			public const int otp_verification = 2131230982;
			
			public const int part_of_pack = 2131231010;
			
			public const int password_toggle_content_description = 2131230807;
			
			public const int path_password_eye = 2131230808;
			
			public const int path_password_eye_mask_strike_through = 2131230809;
			
			public const int path_password_eye_mask_visible = 2131230810;
			
			public const int path_password_strike_through = 2131230811;
			
			public const int per_page = 2131230996;
			
			public const int please_enter_the_OTP_sent_to_your_registered_mobile_number = 2131230979;
			
			public const int please_login_to_continue = 2131231006;
			
			public const int previous = 2131230986;
			
			public const int price_and_price_plan = 2131230971;
			
			public const int read_more = 2131230990;
			
			public const int rent = 2131230973;
			
			public const int search_menu_title = 2131230791;
			
			public const int start = 2131230953;
			
			public const int status_bar_notification_info_overflow = 2131230812;
			
			public const int subscribe = 2131230974;
			
			public const int subscribe_in_pack = 2131230988;
			
			public const int title = 2131231108;
			
			public const int under = 2131230989;
			
			public const int unsubscribe = 2131231030;
			
			public const int validate_OTP = 2131231008;
			
			public const int validate_OTP_DUP = 2131231205;
			
			public const int view = 2131231031;
			
			public const int xxx_items_found = 2131231169;
			
			public const int Apply = 2131231234;
			
			public const int Ascending = 2131231235;
			
			public const int Basic = 2131231236;
			
			public const int Cancel = 2131231237;
			
			public const int Close = 2131231238;
			
			public const int Currency = 2131231239;
			
			public const int DeleteWishlist = 2131231240;
			
			public const int Descending = 2131231241;
			
			public const int Download_alert_Title = 2131231242;
			
			public const int Downloading = 2131231243;
			
			public const int English = 2131231244;
			
			public const int JournalAllBooks = 2131231245;
			
			public const int Latin = 2131231246;
			
			public const int LogOut = 2131231247;
			
			public const int Login = 2131231248;
			
			public const int MonthlyPackageText = 2131231249;
			
			public const int MyBooksTabTitle = 2131231250;
			
			public const int MyBooks_Fragment_Text_By = 2131231251;
			
			public const int MyBooks_Fragment_Text_Issue = 2131231252;
			
			public const int MyBooks_Fragment_Text_Volume = 2131231253;
			
			public const int MyBooks_Search_Keyword = 2131231254;
			
			public const int Myanmar = 2131231255;
			
			public const int NO_CONNECTION_ALERT_BODY_TEXT = 2131231256;
			
			public const int NO_CONNECTION_ALERT_TITLE = 2131231257;
			
			public const int Network = 2131231258;
			
			public const int NetworkError = 2131231259;
			
			public const int Network_Error_Content = 2131231260;
			
			public const int Network_Error_Title = 2131231261;
			
			public const int No_Data_Label = 2131231262;
			
			public const int Notconnected = 2131231263;
			
			public const int OTPnote = 2131231264;
			
			public const int Ok = 2131231265;
			
			public const int Package = 2131231266;
			
			public const int Per_title = 2131231267;
			
			public const int PieButton = 2131231268;
			
			public const int Premium = 2131231269;
			
			public const int Price = 2131231270;
			
			public const int Rent = 2131231271;
			
			public const int ResendOtpBtn = 2131231272;
			
			public const int Resend_OTP = 2131231273;
			
			public const int Searchjournals = 2131231274;
			
			public const int Selectallthat = 2131231275;
			
			public const int Sort = 2131231276;
			
			public const int Sort_AtoZ = 2131231277;
			
			public const int Sort_Date = 2131231278;
			
			public const int Sort_Title = 2131231279;
			
			public const int Sort_ZtoA = 2131231280;
			
			public const int Sort_by_name_en_lbl = 2131231281;
			
			public const int Sort_by_name_lbl = 2131231282;
			
			public const int Sort_by_name_zg_lbl = 2131231283;
			
			public const int UnsubscribeWarning = 2131231284;
			
			public const int Vol = 2131231285;
			
			public const int add_wishlist = 2131231286;
			
			public const int added_date = 2131231287;
			
			public const int alert_dialog_negative = 2131231288;
			
			public const int alert_dialog_title_information = 2131231289;
			
			public const int alert_error_network = 2131231290;
			
			public const int alert_error_network_title = 2131231291;
			
			public const int alert_nointernet = 2131231292;
			
			public const int alert_noserver = 2131231293;
			
			public const int alert_otp = 2131231294;
			
			public const int alert_otp_success = 2131231295;
			
			public const int alert_post_wishlist_error = 2131231296;
			
			public const int alert_post_wishlist_success = 2131231297;
			
			public const int allBook = 2131231298;
			
			public const int all_promotional_books = 2131231299;
			
			public const int already_in_mybooks = 2131231300;
			
			public const int already_in_wishlist = 2131231301;
			
			public const int already_purchase = 2131231302;
			
			public const int already_purchased = 2131231303;
			
			public const int already_subscribed_book_package = 2131231304;
			
			public const int app_LblOk = 2131231305;
			
			public const int apply = 2131231306;
			
			public const int are_you_sure = 2131231307;
			
			public const int are_you_sure_continue = 2131231308;
			
			public const int are_you_sure_delete_book = 2131231309;
			
			public const int back = 2131231310;
			
			public const int book_package_title = 2131231311;
			
			public const int books = 2131231312;
			
			public const int bookshelf = 2131231313;
			
			public const int btnOk = 2131231314;
			
			public const int burmese = 2131231315;
			
			public const int buy = 2131231316;
			
			public const int buy_confirm_message = 2131231317;
			
			public const int cancelText = 2131231318;
			
			public const int cancel_btn = 2131231319;
			
			public const int cancel_n = 2131231320;
			
			public const int category = 2131231321;
			
			public const int check_internet = 2131231322;
			
			public const int clearAllBookmarks = 2131231323;
			
			public const int collections = 2131231324;
			
			public const int coming_soon_Journal = 2131231325;
			
			public const int coming_soon_Magazine = 2131231326;
			
			public const int coming_soon_Newspapers = 2131231327;
			
			public const int confirm_error_message = 2131231328;
			
			public const int confirmation_title = 2131231329;
			
			public const int daily = 2131231330;
			
			public const int dailyPackageText = 2131231331;
			
			public const int day = 2131231332;
			
			public const int days = 2131231333;
			
			public const int deleteTitle = 2131231334;
			
			public const int delete_bookmark = 2131231335;
			
			public const int delete_product_alert_message_no_connection = 2131231336;
			
			public const int delete_product_alert_msg = 2131231337;
			
			public const int delete_product_alert_title = 2131231338;
			
			public const int dialog_positive_ok = 2131231339;
			
			public const int discovery_header = 2131231340;
			
			public const int dowloading_text = 2131231341;
			
			public const int downloaded_percent = 2131231342;
			
			public const int downloading = 2131231343;
			
			public const int editionsText = 2131231344;
			
			public const int emptyConfirm = 2131231345;
			
			public const int engLanguage = 2131231346;
			
			public const int enter_otp = 2131231347;
			
			public const int errorTextTitle = 2131231348;
			
			public const int errorTitle = 2131231349;
			
			public const int error_button_d = 2131231350;
			
			public const int error_message = 2131231351;
			
			public const int error_occured = 2131231352;
			
			public const int error_title = 2131231353;
			
			public const int error_transaction = 2131231354;
			
			public const int fail = 2131231355;
			
			public const int filterBy = 2131231356;
			
			public const int filter_popup_package_or_not = 2131231357;
			
			public const int filter_popup_price = 2131231358;
			
			public const int filter_popup_sort_by = 2131231359;
			
			public const int free = 2131231360;
			
			public const int genre = 2131231361;
			
			public const int giftcode = 2131231362;
			
			public const int google_analytics_tracking_id = 2131231363;
			
			public const int guest_user = 2131231364;
			
			public const int high_to_low = 2131231365;
			
			public const int home = 2131231366;
			
			public const int inernetFailTryAgain = 2131231367;
			
			public const int internetCheck = 2131231368;
			
			public const int invalid_title = 2131231369;
			
			public const int issue = 2131231370;
			
			public const int joker = 2131231371;
			
			public const int journal = 2131231372;
			
			public const int journalPack = 2131231373;
			
			public const int jump_to_page = 2131231374;
			
			public const int just_a_moment = 2131231375;
			
			public const int kyat = 2131231376;
			
			public const int language = 2131231377;
			
			public const int launch_ebookstore = 2131231378;
			
			public const int launch_search = 2131231379;
			
			public const int logout_msg = 2131231380;
			
			public const int logout_success_msg = 2131231381;
			
			public const int low_to_high = 2131231382;
			
			public const int magazine = 2131231383;
			
			public const int magazinePack = 2131231384;
			
			public const int magazines = 2131231385;
			
			public const int menu_bar_EN = 2131231386;
			
			public const int menu_bar_MM = 2131231387;
			
			public const int menu_bar_about_us = 2131231388;
			
			public const int menu_bar_books = 2131231389;
			
			public const int menu_bar_home = 2131231390;
			
			public const int menu_bar_journals = 2131231391;
			
			public const int menu_bar_magazines = 2131231392;
			
			public const int menu_bar_my_wishlist = 2131231393;
			
			public const int menu_bar_mybook = 2131231394;
			
			public const int menu_bar_newspapers = 2131231395;
			
			public const int menu_bar_setting = 2131231396;
			
			public const int mmLanguage = 2131231397;
			
			public const int more_information = 2131231398;
			
			public const int msg_no_network = 2131231399;
			
			public const int multiple_day = 2131231400;
			
			public const int my_books = 2131231401;
			
			public const int my_wishlist_page_name = 2131231402;
			
			public const int networkError = 2131231403;
			
			public const int networkErrorRetryText = 2131231404;
			
			public const int network_error = 2131231405;
			
			public const int network_error_content = 2131231406;
			
			public const int new_books = 2131231407;
			
			public const int new_magazine = 2131231408;
			
			public const int noData = 2131231409;
			
			public const int noInternetMessage = 2131231410;
			
			public const int noInternetMsg = 2131231411;
			
			public const int noInternetTitle = 2131231412;
			
			public const int no_connecton = 2131231413;
			
			public const int no_data = 2131231414;
			
			public const int no_internet = 2131231415;
			
			public const int no_internet_conn_title = 2131231416;
			
			public const int no_internet_connection = 2131231417;
			
			public const int no_internet_message = 2131231418;
			
			public const int no_internet_msg = 2131231419;
			
			public const int no_network = 2131231420;
			
			public const int no_network_content = 2131231421;
			
			public const int no_network_exception_msg = 2131231422;
			
			public const int no_network_title = 2131231423;
			
			public const int notice = 2131231424;
			
			public const int okText = 2131231425;
			
			public const int ok_btn = 2131231426;
			
			public const int okayText = 2131231427;
			
			public const int open_book = 2131231428;
			
			public const int optText = 2131231429;
			
			public const int otpVerificationTitle = 2131231430;
			
			public const int otp_send_success = 2131231431;
			
			public const int packMonth = 2131231432;
			
			public const int package = 2131231433;
			
			public const int packageRangeTitle = 2131231434;
			
			public const int package_already_added = 2131231435;
			
			public const int package_description = 2131231436;
			
			public const int package_has_been_added = 2131231437;
			
			public const int package_is_already_purchased = 2131231438;
			
			public const int packgae = 2131231439;
			
			public const int pendingText = 2131231440;
			
			public const int pls_check_your_internet_connection = 2131231441;
			
			public const int popular_books = 2131231442;
			
			public const int popular_magazines = 2131231443;
			
			public const int price = 2131231444;
			
			public const int priceRangeTitle = 2131231445;
			
			public const int privacy = 2131231446;
			
			public const int product_pdp_btn_buy_now = 2131231447;
			
			public const int product_pdp_btn_subscribe_now = 2131231448;
			
			public const int product_pdp_buy_pack = 2131231449;
			
			public const int publishedmagazines = 2131231450;
			
			public const int purchase_type = 2131231451;
			
			public const int receive_OTP = 2131231452;
			
			public const int rent_again = 2131231453;
			
			public const int rent_confirm_message = 2131231454;
			
			public const int rentmyanmar = 2131231455;
			
			public const int resend = 2131231456;
			
			public const int resend_otp = 2131231457;
			
			public const int results = 2131231458;
			
			public const int save = 2131231459;
			
			public const int search = 2131231460;
			
			public const int search_hint = 2131231461;
			
			public const int secondary_head_text = 2131231462;
			
			public const int server_error = 2131231463;
			
			public const int settings = 2131231464;
			
			public const int showAllPromotion = 2131231465;
			
			public const int something_wrong = 2131231466;
			
			public const int sort = 2131231467;
			
			public const int sortByTitle = 2131231468;
			
			public const int sort_by = 2131231469;
			
			public const int sort_first = 2131231470;
			
			public const int sort_last = 2131231471;
			
			public const int sort_order = 2131231472;
			
			public const int str_apply = 2131231473;
			
			public const int subscribeWarning = 2131231474;
			
			public const int subscription_exist = 2131231475;
			
			public const int success = 2131231476;
			
			public const int successText = 2131231477;
			
			public const int successTextTitle = 2131231478;
			
			public const int successTitle = 2131231479;
			
			public const int success_give_access = 2131231480;
			
			public const int sucess_title = 2131231481;
			
			public const int sureToDelete = 2131231482;
			
			public const int terms = 2131231483;
			
			public const int text_delete_confirmation = 2131231484;
			
			public const int text_delete_product = 2131231485;
			
			public const int text_downloading = 2131231486;
			
			public const int text_need_available_connection = 2131231487;
			
			public const int text_no_internet = 2131231488;
			
			public const int title_books = 2131231489;
			
			public const int to = 2131231490;
			
			public const int to_select_from_3_each_day = 2131231491;
			
			public const int try_again = 2131231492;
			
			public const int txt_cancel = 2131231493;
			
			public const int txt_dialog_title = 2131231494;
			
			public const int txt_ok = 2131231495;
			
			public const int txt_package = 2131231496;
			
			public const int txt_resend = 2131231497;
			
			public const int unlimited = 2131231498;
			
			public const int update_now = 2131231499;
			
			public const int volume = 2131231500;
			
			public const int year = 2131231501;
		}
		
		public partial class Style
		{
			
			// aapt resource value: 0x7f0b0000
			public const int AppCompatDialogStyle = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int AppTheme_Dark_Dialog = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int CustomDialogTheme = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int MyAlertDialogStyle = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public const int MyAlertDialogTheme = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int MyDialogTheme = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int MyTheme = 2131427334;
			
			// aapt resource value: 0x7f0b0007
			public const int ProgressDialogCustom = 2131427335;
			
			// aapt resource value: 0x7f0b0008
			public const int SplashTheme = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public const int ThemeOverlay_AppCompat_Dialog_Alert = 2131427337;
			
			// aapt resource value: 0x7f0b000a
			public const int Theme_AppCompat_Dialog = 2131427338;
			
			// aapt resource value: 0x7f0b000b
			public const int Theme_CALLENEX_NoActionBar = 2131427339;
			
			// aapt resource value: 0x7f0b000c
			public const int Theme_Transparent_Dialog = 2131427340;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
	}
}

#endregion
#pragma warning restore 1591
