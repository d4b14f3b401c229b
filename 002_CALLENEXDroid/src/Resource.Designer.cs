#pragma warning disable 1591

namespace CALLENEX.Droid {
    
    
    public partial class Resource {
        
        public class Id {
            
            public const int ALT=2131558467;
            
            public const int CTRL=2131558468;
            
            public const int FUNCTION=2131558469;
            
            public const int META=2131558470;
            
            public const int Notes=2131558553;
            
            public const int OTPLayout=2131558822;
            
            public const int PackageStatus=2131558972;
            
            public const int SHIFT=2131558471;
            
            public const int SYM=2131558472;
            
            public const int SearchLayout=2131558561;
            
            public const int SearchPopup=2131558724;
            
            public const int action0=2131558909;
            
            public const int action_bar=2131558536;
            
            public const int action_bar_activity_content=2131558401;
            
            public const int action_bar_container=2131558535;
            
            public const int action_bar_root=2131558531;
            
            public const int action_bar_spinner=2131558402;
            
            public const int action_bar_subtitle=2131558503;
            
            public const int action_bar_title=2131558502;
            
            public const int action_container=2131558906;
            
            public const int action_context_bar=2131558537;
            
            public const int action_divider=2131558913;
            
            public const int action_image=2131558907;
            
            public const int action_menu_divider=2131558403;
            
            public const int action_menu_presenter=2131558404;
            
            public const int action_mode_bar=2131558533;
            
            public const int action_mode_bar_stub=2131558532;
            
            public const int action_mode_close_button=2131558504;
            
            public const int action_text=2131558908;
            
            public const int actions=2131558922;
            
            public const int activityTitle=2131558628;
            
            public const int activity_chooser_view_content=2131558505;
            
            public const int actualFilterLayout=2131558893;
            
            public const int @add=2131558456;
            
            public const int addNote=2131558709;
            
            public const int addNoteLayoutStatic=2131558731;
            
            public const int addNotePopup=2131558730;
            
            public const int alertTitle=2131558524;
            
            public const int all=2131558494;
            
            public const int allPromotionList=2131558589;
            
            public const int always=2131558473;
            
            public const int @async=2131558498;
            
            public const int auto=2131558483;
            
            public const int automatic=2131558429;
            
            public const int beginning=2131558464;
            
            public const int blocking=2131558499;
            
            public const int bookPage=2131558757;
            
            public const int bookmarkHeaderLayout=2131558715;
            
            public const int bookmarkLayout=2131558714;
            
            public const int bookmrkListView=2131558718;
            
            public const int booksList=2131558765;
            
            public const int bottom=2131558441;
            
            public const int bottomBtnHome=2131558622;
            
            public const int bottomBtnMyBooks=2131558625;
            
            public const int bottomTabLayout=2131558621;
            
            public const int box_count=2131558438;
            
            public const int btnAddNote=2131558734;
            
            public const int btnAddWishlist=2131558666;
            
            public const int btnApplyFilter=2131558904;
            
            public const int btnBookLine=2131558571;
            
            public const int btnBookPack=2131558808;
            
            public const int btnBookPackLine=2131558809;
            
            public const int btnBookPage=2131558570;
            
            public const int btnBookmarks=2131558721;
            
            public const int btnBuy=2131558664;
            
            public const int btnCancel=2131558558;
            
            public const int btnCatagory=2131558944;
            
            public const int btnClearFilter=2131558901;
            
            public const int btnCloseLogin=2131558817;
            
            public const int btnClosePromotion=2131558845;
            
            public const int btnCloseTutorial=2131558949;
            
            public const int btnDelete=2131558814;
            
            public const int btnDeleteBookmark=2131558595;
            
            public const int btnDownload=2131558665;
            
            public const int btnEditProfile=2131558852;
            
            public const int btnFailed=2131558959;
            
            public const int btnFilter=2131558891;
            
            public const int btnFreeShowAll=2131558836;
            
            public const int btnGenres=2131558942;
            
            public const int btnGetOTP=2131558828;
            
            public const int btnHome=2131558624;
            
            public const int btnJournalLine=2131558575;
            
            public const int btnJournalPage=2131558574;
            
            public const int btnKnowMore=2131558583;
            
            public const int btnLanguage=2131558948;
            
            public const int btnLogin=2131558825;
            
            public const int btnMagLine=2131558573;
            
            public const int btnMagPage=2131558572;
            
            public const int btnMyBooks=2131558576;
            
            public const int btnMyBooksLine=2131558577;
            
            public const int btnMyEditions=2131558723;
            
            public const int btnNext=2131558987;
            
            public const int btnNotes=2131558720;
            
            public const int btnPackage=2131558940;
            
            public const int btnPending=2131558960;
            
            public const int btnPreview=2131558630;
            
            public const int btnPrice=2131558946;
            
            public const int btnPrivacy=2131558831;
            
            public const int btnPrivacyPolicy=2131558856;
            
            public const int btnProfileSave=2131558954;
            
            public const int btnPromotion=2131558844;
            
            public const int btnRead=2131558667;
            
            public const int btnResendCode=2131558827;
            
            public const int btnSave=2131558557;
            
            public const int btnShowMoreLess=2131558677;
            
            public const int btnSortBy=2131558900;
            
            public const int btnSubscribe=2131558615;
            
            public const int btnTerms=2131558830;
            
            public const int btnTrial=2131558833;
            
            public const int btnUnSubscribe=2131558976;
            
            public const int btnUpgrade=2131558971;
            
            public const int button=2131558439;
            
            public const int buttonPanel=2131558511;
            
            public const int cancel_action=2131558910;
            
            public const int cancel_button=2131558770;
            
            public const int catagoryFrameLayout=2131558578;
            
            public const int center=2131558444;
            
            public const int center_horizontal=2131558484;
            
            public const int center_vertical=2131558485;
            
            public const int chapterId=2131558980;
            
            public const int chapterName=2131558981;
            
            public const int checkbox=2131558527;
            
            public const int chronometer=2131558918;
            
            public const int clip_horizontal=2131558490;
            
            public const int clip_vertical=2131558491;
            
            public const int collapseActionView=2131558474;
            
            public const int com_facebook_body_frame=2131558774;
            
            public const int com_facebook_button_xout=2131558776;
            
            public const int com_facebook_device_auth_instructions=2131558769;
            
            public const int com_facebook_fragment_container=2131558766;
            
            public const int com_facebook_login_fragment_progress_bar=2131558771;
            
            public const int com_facebook_smart_instructions_0=2131558772;
            
            public const int com_facebook_smart_instructions_or=2131558773;
            
            public const int com_facebook_tooltip_bubble_view_bottom_pointer=2131558778;
            
            public const int com_facebook_tooltip_bubble_view_text_body=2131558777;
            
            public const int com_facebook_tooltip_bubble_view_top_pointer=2131558775;
            
            public const int confirmation_code=2131558767;
            
            public const int container=2131558785;
            
            public const int contentPanel=2131558514;
            
            public const int contentWebView=2131558986;
            
            public const int coordinator=2131558786;
            
            public const int currentlyReading=2131558811;
            
            public const int custom=2131558521;
            
            public const int customPanel=2131558520;
            
            public const int databonusLayout=2131558668;
            
            public const int decor_content_parent=2131558534;
            
            public const int default_activity_button=2131558508;
            
            public const int design_bottom_sheet=2131558788;
            
            public const int design_menu_item_action_area=2131558795;
            
            public const int design_menu_item_action_area_stub=2131558794;
            
            public const int design_menu_item_text=2131558793;
            
            public const int design_navigation_view=2131558792;
            
            public const int disableHome=2131558449;
            
            public const int display_always=2131558430;
            
            public const int drawer_layout=2131558839;
            
            public const int edit_query=2131558538;
            
            public const int emptyStateMessage=2131558905;
            
            public const int end=2131558465;
            
            public const int endLayout=2131558855;
            
            public const int end_padder=2131558924;
            
            public const int enterAlways=2131558478;
            
            public const int enterAlwaysCollapsed=2131558479;
            
            public const int errorMsg=2131558925;
            
            public const int exitUntilCollapsed=2131558480;
            
            public const int expand_activities_button=2131558506;
            
            public const int expanded_menu=2131558526;
            
            public const int fill=2131558492;
            
            public const int fill_horizontal=2131558493;
            
            public const int fill_vertical=2131558486;
            
            public const int filterLayout=2131558890;
            
            public const int filterList=2131558903;
            
            public const int firstGrayLine=2131558853;
            
            public const int @fixed=2131558496;
            
            public const int flipbook=2131558705;
            
            public const int fontPopup=2131558737;
            
            public const int forever=2131558500;
            
            public const int fragmentContainer=2131558840;
            
            public const int freeLayout=2131558835;
            
            public const int freeThumbRecycler=2131558838;
            
            public const int freeThumbScroll=2131558688;
            
            public const int genreName=2131558800;
            
            public const int ghost_view=2131558410;
            
            public const int grayImgLayout=2131558832;
            
            public const int grayLine=2131558603;
            
            public const int grayLine1=2131559001;
            
            public const int grayLine2=2131558644;
            
            public const int grey_line=2131558969;
            
            public const int highlightOptions=2131558706;
            
            public const int highlightPopup=2131558746;
            
            public const int home=2131558405;
            
            public const int homeAsUp=2131558450;
            
            public const int horizontalScrollView1=2131558697;
            
            public const int icon=2131558510;
            
            public const int icon_group=2131558923;
            
            public const int ifRoom=2131558475;
            
            public const int image=2131558507;
            
            public const int imageItem=2131558590;
            
            public const int imageLayout=2131558618;
            
            public const int imageView1=2131558672;
            
            public const int imageView2=2131558690;
            
            public const int imageViewTest=2131558779;
            
            public const int imgAddHighlight=2131558748;
            
            public const int imgAddNote=2131558749;
            
            public const int imgBack=2131558695;
            
            public const int imgBannerPager=2131558568;
            
            public const int imgBook=2131558579;
            
            public const int imgBookmark=2131558698;
            
            public const int imgBookmarkBack=2131558716;
            
            public const int imgCheckbox=2131558798;
            
            public const int imgCloseFilter=2131558895;
            
            public const int imgCloseNotePopup=2131558733;
            
            public const int imgCross=2131558565;
            
            public const int imgDeleteHighlight=2131558747;
            
            public const int imgDown=2131558729;
            
            public const int imgFont=2131558699;
            
            public const int imgGrayLine=2131558979;
            
            public const int imgGreyLine=2131558805;
            
            public const int imgHighlight=2131558700;
            
            public const int imgHome=2131558623;
            
            public const int imgMyBooks=2131558626;
            
            public const int imgNotesBack=2131558711;
            
            public const int imgOptions=2131558701;
            
            public const int imgPartOfPack=2131558934;
            
            public const int imgPartPack=2131558584;
            
            public const int imgPromotion=2131558843;
            
            public const int imgRefresh=2131558989;
            
            public const int imgSearch=2131558566;
            
            public const int imgSearchLayoutBack=2131558762;
            
            public const int imgTOC=2131558696;
            
            public const int imgThumbnailToggle=2131558752;
            
            public const int imgTutorial=2131558850;
            
            public const int imgUp=2131558728;
            
            public const int info=2131558919;
            
            public const int inline=2131558442;
            
            public const int innerPromotionLayout=2131558842;
            
            public const int italic=2131558501;
            
            public const int item_touch_helper_previous_elevation=2131558400;
            
            public const int large=2131558432;
            
            public const int largeLabel=2131558784;
            
            public const int layoutBanner=2131558567;
            
            public const int layoutBasicDesc=2131558802;
            
            public const int layoutCatagory=2131558943;
            
            public const int layoutGenres=2131558941;
            
            public const int layoutLanguage=2131558947;
            
            public const int layoutLoader=2131558936;
            
            public const int layoutPackage=2131558939;
            
            public const int layoutPart1=2131558560;
            
            public const int layoutPart2=2131558886;
            
            public const int layoutPrice=2131558945;
            
            public const int layoutProductImage=2131558931;
            
            public const int layoutProfile=2131558847;
            
            public const int layoutReaderOptions=2131558719;
            
            public const int layoutSortBy=2131558899;
            
            public const int layoutTypeSearchChapter=2131558725;
            
            public const int lblPageNo=2131558754;
            
            public const int left=2131558445;
            
            public const int leftDrawerWrapper=2131558846;
            
            public const int left_drawer=2131558854;
            
            public const int line1=2131558423;
            
            public const int line3=2131558424;
            
            public const int linearBonus=2131559004;
            
            public const int linearBookAdded=2131558998;
            
            public const int linearButtons=2131558663;
            
            public const int linearCategory=2131558995;
            
            public const int linearDate=2131558977;
            
            public const int linearEndDate=2131558963;
            
            public const int linearFilter=2131558797;
            
            public const int linearLay=2131558887;
            
            public const int linearLayout1=2131558582;
            
            public const int linearLayout2=2131558585;
            
            public const int linearLayout3=2131558586;
            
            public const int linearMetaData=2131558955;
            
            public const int linearRadio=2131559002;
            
            public const int linearStartDate=2131558956;
            
            public const int linearTextDescription=2131558994;
            
            public const int listMagGenre=2131558834;
            
            public const int listMode=2131558447;
            
            public const int listOfBookPackage=2131558616;
            
            public const int listOfSubscribed=2131558961;
            
            public const int list_item=2131558509;
            
            public const int llayout=2131558738;
            
            public const int loader=2131558937;
            
            public const int magImageView=2131558600;
            
            public const int mainLayout=2131558993;
            
            public const int masked=2131559008;
            
            public const int media_actions=2131558912;
            
            public const int menuLayout=2131558694;
            
            public const int message=2131558985;
            
            public const int messenger_send_button=2131558859;
            
            public const int middle=2131558466;
            
            public const int middleLayerForTutorial=2131558759;
            
            public const int mini=2131558495;
            
            public const int mr_art=2131558872;
            
            public const int mr_chooser_list=2131558861;
            
            public const int mr_chooser_route_desc=2131558864;
            
            public const int mr_chooser_route_icon=2131558862;
            
            public const int mr_chooser_route_name=2131558863;
            
            public const int mr_chooser_title=2131558860;
            
            public const int mr_close=2131558869;
            
            public const int mr_control_divider=2131558875;
            
            public const int mr_control_playback_ctrl=2131558881;
            
            public const int mr_control_subtitle=2131558884;
            
            public const int mr_control_title=2131558883;
            
            public const int mr_control_title_container=2131558882;
            
            public const int mr_custom_control=2131558870;
            
            public const int mr_default_control=2131558871;
            
            public const int mr_dialog_area=2131558866;
            
            public const int mr_expandable_area=2131558865;
            
            public const int mr_group_expand_collapse=2131558885;
            
            public const int mr_media_main_control=2131558873;
            
            public const int mr_name=2131558868;
            
            public const int mr_playback_control=2131558874;
            
            public const int mr_title_bar=2131558867;
            
            public const int mr_volume_control=2131558876;
            
            public const int mr_volume_group_list=2131558877;
            
            public const int mr_volume_item_icon=2131558879;
            
            public const int mr_volume_slider=2131558880;
            
            public const int multiply=2131558457;
            
            public const int navigation_header_container=2131558791;
            
            public const int never=2131558476;
            
            public const int never_display=2131558431;
            
            public const int noDataLayout=2131558596;
            
            public const int none=2131558451;
            
            public const int normal=2131558433;
            
            public const int noteError=2131558554;
            
            public const int notesHeaderLayout=2131558710;
            
            public const int notesLayout=2131558552;
            
            public const int notesListView=2131558713;
            
            public const int notification_background=2131558921;
            
            public const int notification_main_column=2131558915;
            
            public const int notification_main_column_container=2131558914;
            
            public const int open_graph=2131558435;
            
            public const int outerLayout=2131558704;
            
            public const int page=2131558436;
            
            public const int pageNavigation=2131558751;
            
            public const int pageThumbnailRecyclerView=2131558756;
            
            public const int pageThumbnailScrollView=2131558755;
            
            public const int pageThumbnailView=2131558619;
            
            public const int pageno=2131558758;
            
            public const int pager=2131558892;
            
            public const int parallax=2131558488;
            
            public const int parentPanel=2131558513;
            
            public const int parent_matrix=2131558411;
            
            public const int pdp_thumbnail=2131558629;
            
            public const int pin=2131558489;
            
            public const int productList=2131558938;
            
            public const int profile_image=2131558848;
            
            public const int progress=2131558671;
            
            public const int progress_bar=2131558768;
            
            public const int progress_circular=2131558406;
            
            public const int progress_horizontal=2131558407;
            
            public const int promotionLayout=2131558841;
            
            public const int radio=2131558529;
            
            public const int radioBuy=2131558647;
            
            public const int radioDaily=2131558608;
            
            public const int radioDailySubscribe=2131558637;
            
            public const int radioFree=2131558659;
            
            public const int radioMonthly=2131558612;
            
            public const int radioMonthlySubscribe=2131558641;
            
            public const int radioRent=2131558654;
            
            public const int rankLayout=2131558674;
            
            public const int recentlyReadItemLayout=2131558810;
            
            public const int recentlyReadItemNewLayout=2131558812;
            
            public const int relative=2131558604;
            
            public const int relativeBuy=2131558645;
            
            public const int relativeDaily=2131558607;
            
            public const int relativeDailySubscribe=2131558636;
            
            public const int relativeFirst=2131558930;
            
            public const int relativeFree=2131558658;
            
            public const int relativeInnerBuy=2131558646;
            
            public const int relativeLayout1=2131558598;
            
            public const int relativeLayout2=2131558894;
            
            public const int relativeLayout3=2131558898;
            
            public const int relativeLayout4=2131558902;
            
            public const int relativeLayout5=2131558897;
            
            public const int relativeMain=2131558929;
            
            public const int relativeMonthly=2131558611;
            
            public const int relativeMonthlySubscribe=2131558640;
            
            public const int relativePriceBuy=2131558648;
            
            public const int relativePriceDailySubscribe=2131558638;
            
            public const int relativePriceFree=2131558660;
            
            public const int relativePriceRent=2131558655;
            
            public const int relativePriceSubscribe=2131558642;
            
            public const int relativeRent=2131558653;
            
            public const int relativeSubscribe=2131558633;
            
            public const int restLayout=2131558580;
            
            public const int right=2131558446;
            
            public const int right_icon=2131558920;
            
            public const int right_side=2131558916;
            
            public const int save_image_matrix=2131558412;
            
            public const int save_non_transition_alpha=2131558413;
            
            public const int save_scale_type=2131558414;
            
            public const int screen=2131558458;
            
            public const int scroll=2131558481;
            
            public const int scrollIndicatorDown=2131558519;
            
            public const int scrollIndicatorUp=2131558515;
            
            public const int scrollView=2131558516;
            
            public const int scrollView1=2131558559;
            
            public const int scrollable=2131558497;
            
            public const int searchHalfLayout=2131558563;
            
            public const int searchHeaderLayout=2131558761;
            
            public const int searchLayout=2131558760;
            
            public const int searchListView=2131558764;
            
            public const int search_badge=2131558540;
            
            public const int search_bar=2131558539;
            
            public const int search_button=2131558541;
            
            public const int search_close_btn=2131558546;
            
            public const int search_edit_frame=2131558542;
            
            public const int search_go_btn=2131558548;
            
            public const int search_mag_icon=2131558543;
            
            public const int search_plate=2131558544;
            
            public const int search_src_text=2131558545;
            
            public const int search_voice_btn=2131558549;
            
            public const int searhChapter=2131558726;
            
            public const int secondGrayLine=2131558857;
            
            public const int seekBar=2131558753;
            
            public const int select_dialog_listview=2131558550;
            
            public const int seriesLayout=2131558686;
            
            public const int seriesThumbRecycler=2131558689;
            
            public const int shortcut=2131558528;
            
            public const int showCustom=2131558452;
            
            public const int showHome=2131558453;
            
            public const int showTitle=2131558454;
            
            public const int side1=2131558599;
            
            public const int side2=2131558601;
            
            public const int siloPlaceholder=2131558703;
            
            public const int simpleHighlight=2131558707;
            
            public const int size10=2131558740;
            
            public const int size12=2131558741;
            
            public const int size14=2131558742;
            
            public const int size16=2131558743;
            
            public const int size18=2131558744;
            
            public const int size20=2131558745;
            
            public const int size8=2131558739;
            
            public const int sliderWrapper=2131558750;
            
            public const int small=2131558434;
            
            public const int smallLabel=2131558783;
            
            public const int snackbar_action=2131558790;
            
            public const int snackbar_text=2131558789;
            
            public const int snap=2131558482;
            
            public const int space=2131558708;
            
            public const int space1=2131558555;
            
            public const int space2=2131558722;
            
            public const int space4=2131558953;
            
            public const int spacer=2131558512;
            
            public const int split_action_bar=2131558408;
            
            public const int src_atop=2131558459;
            
            public const int src_in=2131558460;
            
            public const int src_over=2131558461;
            
            public const int standard=2131558440;
            
            public const int start=2131558487;
            
            public const int staticDatalayout=2131558673;
            
            public const int status_bar_latest_event_content=2131558911;
            
            public const int subChapterName=2131558984;
            
            public const int subLinearLayout=2131558983;
            
            public const int subchapterList=2131558982;
            
            public const int submenuarrow=2131558530;
            
            public const int submit_area=2131558547;
            
            public const int tabLayout=2131558569;
            
            public const int tabMode=2131558448;
            
            public const int tableOfContentLayout=2131558735;
            
            public const int tag_transition_group=2131558425;
            
            public const int test=2131558562;
            
            public const int text=2131558426;
            
            public const int text2=2131558427;
            
            public const int textBonus=2131559005;
            
            public const int textBookAdded=2131558999;
            
            public const int textCategory=2131558996;
            
            public const int textDataBonus=2131558669;
            
            public const int textMobile=2131558952;
            
            public const int textName=2131558950;
            
            public const int textSpacerNoButtons=2131558518;
            
            public const int textSpacerNoTitle=2131558517;
            
            public const int textView1=2131558732;
            
            public const int text_input_password_toggle=2131558796;
            
            public const int textinput_counter=2131558420;
            
            public const int textinput_error=2131558421;
            
            public const int thumbnailWrapper=2131558617;
            
            public const int time=2131558917;
            
            public const int title=2131558428;
            
            public const int titleDaily=2131558609;
            
            public const int titleDividerNoCustom=2131558525;
            
            public const int titleMonthly=2131558613;
            
            public const int title_template=2131558523;
            
            public const int tocListView=2131558736;
            
            public const int toggleLanguage=2131558966;
            
            public const int toggleNotification=2131558968;
            
            public const int toolbar=2131558627;
            
            public const int top=2131558443;
            
            public const int topBar=2131558935;
            
            public const int topPanel=2131558522;
            
            public const int topRelativeLayout=2131558816;
            
            public const int touch_outside=2131558787;
            
            public const int transition_current_scene=2131558415;
            
            public const int transition_layout_save=2131558416;
            
            public const int transition_position=2131558417;
            
            public const int transition_scene_layoutid_cache=2131558418;
            
            public const int transition_transform=2131558419;
            
            public const int txtAPIMessage=2131558973;
            
            public const int txtAddedNote=2131558593;
            
            public const int txtAllYouCanRead=2131558605;
            
            public const int txtAuhtername=2131558631;
            
            public const int txtAuthor=2131558933;
            
            public const int txtAuthorname=2131558587;
            
            public const int txtAutoCompleteSearch=2131558807;
            
            public const int txtBonusValue=2131559006;
            
            public const int txtBookAddedDate=2131559000;
            
            public const int txtBookDescription=2131558806;
            
            public const int txtBookTitle=2131558801;
            
            public const int txtBookmark=2131558592;
            
            public const int txtBookname=2131558702;
            
            public const int txtBoookmarkHeader=2131558717;
            
            public const int txtBuy=2131558649;
            
            public const int txtBuyPrice=2131558651;
            
            public const int txtCatName=2131558997;
            
            public const int txtCategory=2131558679;
            
            public const int txtCategoryTitle=2131558678;
            
            public const int txtChapterName=2131558591;
            
            public const int txtCountryCode=2131558820;
            
            public const int txtDailyPrice=2131558610;
            
            public const int txtDataBonus=2131558670;
            
            public const int txtDataSize=2131558685;
            
            public const int txtDataSizeTitle=2131558684;
            
            public const int txtDate=2131558594;
            
            public const int txtDescription=2131558676;
            
            public const int txtDiscountMessage=2131558652;
            
            public const int txtEndDate=2131558965;
            
            public const int txtEndDateText=2131558975;
            
            public const int txtEnterDetails=2131558818;
            
            public const int txtErrorMsg=2131558826;
            
            public const int txtFilterBy=2131558896;
            
            public const int txtFilterName=2131558799;
            
            public const int txtFree=2131558661;
            
            public const int txtFreePrice=2131558662;
            
            public const int txtGenre=2131558681;
            
            public const int txtGenreName=2131558588;
            
            public const int txtGenreTitle=2131558680;
            
            public const int txtIncludedInPackage=2131558632;
            
            public const int txtIssue=2131558804;
            
            public const int txtLanguage=2131558683;
            
            public const int txtLanguageTitle=2131558682;
            
            public const int txtLastRead=2131558978;
            
            public const int txtListname=2131558889;
            
            public const int txtLoginByAnotherNumber=2131558988;
            
            public const int txtMagCount=2131558635;
            
            public const int txtMagName=2131558813;
            
            public const int txtMenuItem=2131558858;
            
            public const int txtMessage=2131558780;
            
            public const int txtMobile=2131558821;
            
            public const int txtMonthlyPrice=2131558614;
            
            public const int txtName=2131558951;
            
            public const int txtNewUpdateMessage=2131558970;
            
            public const int txtNoDataMsg=2131558597;
            
            public const int txtNote=2131558551;
            
            public const int txtNotesHeader=2131558712;
            
            public const int txtOTP=2131558824;
            
            public const int txtOriginalPrice=2131558650;
            
            public const int txtPackCount=2131558606;
            
            public const int txtPackagename=2131558990;
            
            public const int txtPkgName=2131558602;
            
            public const int txtPleasefillOTP=2131558823;
            
            public const int txtProductCount=2131558991;
            
            public const int txtProductName=2131558581;
            
            public const int txtPromotionName=2131558837;
            
            public const int txtPurchased=2131558958;
            
            public const int txtPushNotTitle=2131558967;
            
            public const int txtRank=2131558675;
            
            public const int txtRent=2131558656;
            
            public const int txtRentCampaignMessage=2131558928;
            
            public const int txtRentEndDate=2131558964;
            
            public const int txtRentOriginalPrice=2131558927;
            
            public const int txtRentPrice=2131558657;
            
            public const int txtRentStartDate=2131558957;
            
            public const int txtSMSInstruction=2131558819;
            
            public const int txtSearch=2131558564;
            
            public const int txtSearchCount=2131558727;
            
            public const int txtSearchHeader=2131558763;
            
            public const int txtSearchResult=2131558888;
            
            public const int txtSeries=2131558687;
            
            public const int txtStartDate=2131558962;
            
            public const int txtStartDateText=2131558974;
            
            public const int txtSubscribeDailyPrice=2131558639;
            
            public const int txtSubscribeMonthlyPrice=2131558643;
            
            public const int txtSubscriptionPack=2131559003;
            
            public const int txtSubscriptionPackage=2131558634;
            
            public const int txtSubscriptionTerms=2131558782;
            
            public const int txtSuggestionItem=2131558815;
            
            public const int txtTermsAcceptanceMsg=2131558829;
            
            public const int txtTermsTitle=2131558781;
            
            public const int txtThumbDetails=2131558620;
            
            public const int txtTitle=2131558932;
            
            public const int txtUsername=2131558851;
            
            public const int txtVolume=2131558803;
            
            public const int txtWelcome=2131558849;
            
            public const int txtYouMayLike=2131558692;
            
            public const int uniform=2131558462;
            
            public const int unknown=2131558437;
            
            public const int up=2131558409;
            
            public const int urlLink=2131558556;
            
            public const int useLogo=2131558455;
            
            public const int view_offset_helper=2131558422;
            
            public const int visible=2131559007;
            
            public const int volume_item_container=2131558878;
            
            public const int webview=2131558926;
            
            public const int wishListView=2131558992;
            
            public const int withText=2131558477;
            
            public const int wrap_content=2131558463;
            
            public const int youMayLikeLayout=2131558691;
            
            public const int youMayLikeThumbRecycler=2131558693;

            static Id() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        public class Integer {
            
            public const int abc_config_activityDefaultDur = 2131296260;
            
            public const int abc_config_activityShortDur = 2131296261;
            
            public const int app_bar_elevation_anim_duration = 2131296265;
            
            public const int bottom_sheet_slide_duration = 2131296266;
            
            public const int cancel_button_image_alpha = 2131296262;
            
            public const int config_tooltipAnimTime = 2131296263;
            
            public const int design_snackbar_text_max_lines = 2131296264;
            
            public const int google_play_services_version = 2131296256;
            
            public const int hide_password_duration = 2131296267;
            
            public const int mr_controller_volume_group_list_animation_duration_ms = 2131296257;
            
            public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131296258;
            
            public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131296259;
            
            public const int show_password_duration = 2131296268;
            
            public const int status_bar_notification_info_maxnum = 2131296269;
            
            static Integer() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer() {
            }
        }
        
        public class Interpolator {
            
            public const int mr_fast_out_slow_in = 2131099648;
            
            public const int mr_linear_out_slow_in = 2131099649;
            
            static Interpolator() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Interpolator() {
            }
        }
    }
}
#pragma warning restore 1591
