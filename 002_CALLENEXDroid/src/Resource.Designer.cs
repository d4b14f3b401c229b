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
            
            public const int BtnApply=2131559009;
            
            public const int BtnCancelFilter=2131559010;
            
            public const int Btn_Category=2131559011;
            
            public const int Btn_Currency=2131559012;
            
            public const int Btn_Genre=2131559013;
            
            public const int Btn_Language=2131559014;
            
            public const int Btn_Latest=2131559015;
            
            public const int Btn_Price=2131559016;
            
            public const int Button_Sort=2131559017;
            
            public const int ComingSoon=2131559018;
            
            public const int Description=2131559019;
            
            public const int EndDateValue=2131559020;
            
            public const int FifthRadioButton=2131559021;
            
            public const int FifthRadioButton_TextView=2131559022;
            
            public const int FirstRadioButton=2131559023;
            
            public const int FirstRadioButtonOuter=2131559024;
            
            public const int FirstRadioButton_Price=2131559025;
            
            public const int FirstRadioButton_TextView=2131559026;
            
            public const int FourthRadioButton=2131559027;
            
            public const int HtmlLayoutContainer=2131559028;
            
            public const int Img_Cancel=2131559029;
            
            public const int Img_SearchIcon=2131559030;
            
            public const int Img_clearSearch=2131559031;
            
            public const int ItemBody=2131559032;
            
            public const int Listview_Sub_FilterList=2131559033;
            
            public const int MainTitle=2131559034;
            
            public const int MyBooksComingSoonLayout=2131559035;
            
            public const int MybookViewPager=2131559036;
            
            public const int No_Content_View=2131559037;
            
            public const int PackDescription=2131559038;
            
            public const int Rly_layout_error=2131559039;
            
            public const int SecondRadioButton=2131559040;
            
            public const int SecondRadioButtonOuter=2131559041;
            
            public const int SecondRadioButton_DateRange=2131559042;
            
            public const int SecondRadioButton_Detail=2131559043;
            
            public const int SecondRadioButton_Price=2131559044;
            
            public const int SecondRadioButton_TextView=2131559045;
            
            public const int SecondRadioButton_Title=2131559046;
            
            public const int SecondRadioButton_pc=2131559047;
            
            public const int StartDateValue=2131559048;
            
            public const int ThirdRadioButton=2131559049;
            
            public const int ThirdRadioButtonOuter=2131559050;
            
            public const int ThirdRadioButton_Price=2131559051;
            
            public const int ThirdRadioButton_TextView=2131559052;
            
            public const int ThumbnailImage=2131559053;
            
            public const int TitleSubChapterText=2131559054;
            
            public const int Txt_ResultCount=2131559055;
            
            public const int Txt_search=2131559056;
            
            public const int ac_searchEdit=2131559057;
            
            public const int actionbar_title=2131559058;
            
            public const int addCommentImgView=2131559059;
            
            public const int addHighlightAndCommentLayout=2131559060;
            
            public const int addHighlightImgView=2131559061;
            
            public const int addNoteImgView=2131559062;
            
            public const int addTextImgView=2131559063;
            
            public const int animation1=2131559064;
            
            public const int app_discover=2131559065;
            
            public const int arrowBackImgView=2131559066;
            
            public const int bookCoverImage=2131559067;
            
            public const int bookImg=2131559068;
            
            public const int bookName=2131559069;
            
            public const int bookPackCover=2131559070;
            
            public const int bookTitle=2131559071;
            
            public const int bookView=2131559072;
            
            public const int bookViewForFixedOrEpub=2131559073;
            
            public const int bookViewLinearLayout=2131559074;
            
            public const int book_daily_package_layout=2131559075;
            
            public const int book_daily_radio_btn=2131559076;
            
            public const int book_monthly_package_layout=2131559077;
            
            public const int book_monthly_radio_btn=2131559078;
            
            public const int book_pack_daily=2131559079;
            
            public const int book_pack_desc=2131559080;
            
            public const int book_pack_monthly=2131559081;
            
            public const int book_pack_promotion_desc=2131559082;
            
            public const int bookmarkContentTextView=2131559083;
            
            public const int bookmarkImgView=2131559084;
            
            public const int bookmarkLabelTextView=2131559085;
            
            public const int bookmarkTitleTextView=2131559086;
            
            public const int bookmarksLayout=2131559087;
            
            public const int booksListview=2131559088;
            
            public const int btnAddMagazine=2131559089;
            
            public const int btnAddToWishlist=2131559090;
            
            public const int btnBack=2131559091;
            
            public const int btnBillingInformation=2131559092;
            
            public const int btnCancelFilter=2131559093;
            
            public const int btnCategoryShowAll=2131559094;
            
            public const int btnClearSearch=2131559095;
            
            public const int btnCloseFilter=2131559096;
            
            public const int btnDownloadBook=2131559097;
            
            public const int btnDownloadMyIBooks=2131559098;
            
            public const int btnDownloadProductPackNewVersion=2131559099;
            
            public const int btnDownloadStatus=2131559100;
            
            public const int btnEditorEmail=2131559101;
            
            public const int btnExpiredProductPackNewVersion=2131559102;
            
            public const int btnExplore=2131559103;
            
            public const int btnFilterCategory=2131559104;
            
            public const int btnFilterClose=2131559105;
            
            public const int btnFilterGenre=2131559106;
            
            public const int btnFilterLanguage=2131559107;
            
            public const int btnFilterPackage=2131559108;
            
            public const int btnFilterPrice=2131559109;
            
            public const int btnFilterSort=2131559110;
            
            public const int btnFilterX=2131559111;
            
            public const int btnFragBooks=2131559112;
            
            public const int btnFragEBookCombo=2131559113;
            
            public const int btnFragJournalPack=2131559114;
            
            public const int btnFragMagazinePack=2131559115;
            
            public const int btnFreeItemDelete=2131559116;
            
            public const int btnGenre=2131559117;
            
            public const int btnJournalSubscribe=2131559118;
            
            public const int btnOpenMyIBooks=2131559119;
            
            public const int btnPricePlan=2131559120;
            
            public const int btnPromotionalRow=2131559121;
            
            public const int btnReadBook=2131559122;
            
            public const int btnRentAgain=2131559123;
            
            public const int btnSampleMyIBooks=2131559124;
            
            public const int btnSaveNote=2131559125;
            
            public const int btnSearchBox=2131559126;
            
            public const int btnSend=2131559127;
            
            public const int btnShowAllBooksPack=2131559128;
            
            public const int btnShowFilter=2131559129;
            
            public const int btnSortOrder=2131559130;
            
            public const int btnSubscribePack=2131559131;
            
            public const int btnVeiwAll=2131559132;
            
            public const int btnWish=2131559133;
            
            public const int btn_bookdowload=2131559134;
            
            public const int btn_buyproduct=2131559135;
            
            public const int btn_cancel=2131559136;
            
            public const int btn_delete=2131559137;
            
            public const int btn_delete_product=2131559138;
            
            public const int btn_fragBooks=2131559139;
            
            public const int btn_open=2131559140;
            
            public const int btn_read=2131559141;
            
            public const int btn_save=2131559142;
            
            public const int buy_book_package_btn=2131559143;
            
            public const int buy_daily_package_montly=2131559144;
            
            public const int buy_daily_package_yearly=2131559145;
            
            public const int cancelSearchBtn=2131559146;
            
            public const int cancelSearchImgView=2131559147;
            
            public const int catIcon=2131559148;
            
            public const int catLabel=2131559149;
            
            public const int categoryBar=2131559150;
            
            public const int categoryImage=2131559151;
            
            public const int closeAddNotePopUp=2131559152;
            
            public const int closeButton=2131559153;
            
            public const int closeNotesNHighlightsButton=2131559154;
            
            public const int close_promotion=2131559155;
            
            public const int closesearch=2131559156;
            
            public const int connectivityContainer=2131559157;
            
            public const int containerNav=2131559158;
            
            public const int contentInPackDesc=2131559159;
            
            public const int contentList=2131559160;
            
            public const int content_detail=2131559161;
            
            public const int content_frame=2131559162;
            
            public const int copyright=2131559163;
            
            public const int cover=2131559164;
            
            public const int crossImageView=2131559165;
            
            public const int dailyPackPriceDaily=2131559166;
            
            public const int dailyPackPriceMonthly=2131559167;
            
            public const int dailyTxt=2131559168;
            
            public const int daily_monthly_button=2131559169;
            
            public const int daily_radioBtn=2131559170;
            
            public const int daily_radioBtn_section=2131559171;
            
            public const int dateTextView=2131559172;
            
            public const int deleteIcon=2131559173;
            
            public const int deleteImgView=2131559174;
            
            public const int delete_bookmark=2131559175;
            
            public const int descMagazine=2131559176;
            
            public const int discovery_button=2131559177;
            
            public const int drawer=2131559178;
            
            public const int drawer_wrapper=2131559179;
            
            public const int editTextPassword=2131559180;
            
            public const int editValue=2131559181;
            
            public const int enteredOtp=2131559182;
            
            public const int errorHideCartLayout=2131559183;
            
            public const int errorLoadingDataLayout=2131559184;
            
            public const int errorTextView=2131559185;
            
            public const int et_OTP=2131559186;
            
            public const int favouriteButton=2131559187;
            
            public const int filterApplyBtn=2131559188;
            
            public const int filterCancelBtn=2131559189;
            
            public const int filterCloseBtn=2131559190;
            
            public const int filterContainer=2131559191;
            
            public const int filterContainerLayout=2131559192;
            
            public const int filterOptionListView=2131559193;
            
            public const int firstLayout=2131559194;
            
            public const int fontSizeScrollView=2131559195;
            
            public const int freeProducts=2131559196;
            
            public const int fullPackPriceDaily=2131559197;
            
            public const int fullPackPriceMonthly=2131559198;
            
            public const int genreV=2131559199;
            
            public const int headerLayout=2131559200;
            
            public const int heading_data=2131559201;
            
            public const int highlight=2131559202;
            
            public const int home_button=2131559203;
            
            public const int home_icon=2131559204;
            
            public const int home_layout=2131559205;
            
            public const int imageRuler=2131559206;
            
            public const int imageView5=2131559207;
            
            public const int imageView_thumbnail=2131559208;
            
            public const int imageview_carousel_item_book_image=2131559209;
            
            public const int imgDeleteBookmark=2131559210;
            
            public const int imgFilter=2131559211;
            
            public const int imgViewExpandPageSlider=2131559212;
            
            public const int img_clearSearch=2131559213;
            
            public const int img_find=2131559214;
            
            public const int img_fragBooks=2131559215;
            
            public const int img_fragJournal=2131559216;
            
            public const int img_fragMagazine=2131559217;
            
            public const int img_fragMyBooks=2131559218;
            
            public const int img_thumbnail=2131559219;
            
            public const int imgvwSearch=2131559220;
            
            public const int isBookNum=2131559221;
            
            public const int itemGroup=2131559222;
            
            public const int itemImage=2131559223;
            
            public const int itemName=2131559224;
            
            public const int item_image=2131559225;
            
            public const int item_link=2131559226;
            
            public const int ivMagazine=2131559227;
            
            public const int ivPartOfPack=2131559228;
            
            public const int ivProductThumbnail=2131559229;
            
            public const int iv_cover_image=2131559230;
            
            public const int journalThumbnail=2131559231;
            
            public const int journalTitle=2131559232;
            
            public const int journal_title=2131559233;
            
            public const int knowMore=2131559234;
            
            public const int lablelsearch=2131559235;
            
            public const int lastReadText=2131559236;
            
            public const int layoutAddNote=2131559237;
            
            public const int layoutFilter=2131559238;
            
            public const int layoutLiftFilter=2131559239;
            
            public const int layoutNoResult=2131559240;
            
            public const int layoutOptions=2131559241;
            
            public const int layoutProgress=2131559242;
            
            public const int lblBookSearch=2131559243;
            
            public const int lblBookTitle=2131559244;
            
            public const int lblDescription=2131559245;
            
            public const int lblPackPdpProductDescription=2131559246;
            
            public const int lblRelatedBook=2131559247;
            
            public const int linlay_subscribe=2131559248;
            
            public const int linlayout_fav=2131559249;
            
            public const int list=2131559250;
            
            public const int listBookmark=2131559251;
            
            public const int listNotes=2131559252;
            
            public const int listViewPromotions=2131559253;
            
            public const int listViewShowAll=2131559254;
            
            public const int list_view_list_books=2131559255;
            
            public const int listview_books=2131559256;
            
            public const int ll1=2131559257;
            
            public const int llNoDataFoundSubCat=2131559258;
            
            public const int llSearchDetail=2131559259;
            
            public const int llnoproducts=2131559260;
            
            public const int lnly_buy=2131559261;
            
            public const int lnly_daily_subs=2131559262;
            
            public const int lnly_free_product=2131559263;
            
            public const int lnly_monthly_subs=2131559264;
            
            public const int lnly_rent=2131559265;
            
            public const int loadingItemsLayout=2131559266;
            
            public const int login_name=2131559267;
            
            public const int lvChapters=2131559268;
            
            public const int lvMagazineFilter=2131559269;
            
            public const int lvSearchResults=2131559270;
            
            public const int lvmyitems_onrent=2131559271;
            
            public const int lyConnectionBox=2131559272;
            
            public const int lyFilter=2131559273;
            
            public const int lyFilterArea=2131559274;
            
            public const int lyFilterBoxArea=2131559275;
            
            public const int lyLoading=2131559276;
            
            public const int lyNoResultFound=2131559277;
            
            public const int lyResultArea=2131559278;
            
            public const int lySearchArea=2131559279;
            
            public const int lySearchIcon=2131559280;
            
            public const int mainFragment=2131559281;
            
            public const int monthlyTxt=2131559282;
            
            public const int monthlyTxtCount=2131559283;
            
            public const int monthly_daily_buy_button=2131559284;
            
            public const int monthly_description=2131559285;
            
            public const int monthly_price=2131559286;
            
            public const int monthly_radioBtn=2131559287;
            
            public const int monthly_radioBtn_section=2131559288;
            
            public const int mtitle=2131559289;
            
            public const int myBookBtn=2131559290;
            
            public const int myBookTabTitle=2131559291;
            
            public const int myBooksTitle=2131559292;
            
            public const int my_book_button=2131559293;
            
            public const int my_books_icon=2131559294;
            
            public const int my_books_layout=2131559295;
            
            public const int mywishlist=2131559296;
            
            public const int noContentLayout=2131559297;
            
            public const int norecords=2131559298;
            
            public const int notesNhighlightsBtn=2131559299;
            
            public const int notesNhighlightsLayout=2131559300;
            
            public const int optionsImageView=2131559301;
            
            public const int optionsLV=2131559302;
            
            public const int optionsLayout=2131559303;
            
            public const int otpCode=2131559304;
            
            public const int otpText=2131559305;
            
            public const int overlaybkrdr=2131559306;
            
            public const int packDailyPrice=2131559307;
            
            public const int packImage=2131559308;
            
            public const int packIncludes=2131559309;
            
            public const int packMonthlyPrice=2131559310;
            
            public const int packTitle=2131559311;
            
            public const int packageContent=2131559312;
            
            public const int packageImage=2131559313;
            
            public const int packagePromotionList=2131559314;
            
            public const int packageText=2131559315;
            
            public const int package_amount=2131559316;
            
            public const int package_title=2131559317;
            
            public const int pageSliderContentLayout=2131559318;
            
            public const int pager_imagePager=2131559319;
            
            public const int parameterImgView=2131559320;
            
            public const int pgTxt=2131559321;
            
            public const int plusButton=2131559322;
            
            public const int privacy_text=2131559323;
            
            public const int productTitle=2131559324;
            
            public const int promoLogo=2131559325;
            
            public const int promotion_close_gradient=2131559326;
            
            public const int promotion_frame_layout=2131559327;
            
            public const int promotionalRecyclerView=2131559328;
            
            public const int purchaseDate=2131559329;
            
            public const int purchaseDateTitle=2131559330;
            
            public const int purchasedListView=2131559331;
            
            public const int rBWishlist=2131559332;
            
            public const int radioButton1=2131559333;
            
            public const int radioButton2=2131559334;
            
            public const int radio_buy=2131559335;
            
            public const int radio_daily=2131559336;
            
            public const int radio_free=2131559337;
            
            public const int radio_monthly=2131559338;
            
            public const int radio_rent=2131559339;
            
            public const int rbDay=2131559340;
            
            public const int rbMonth=2131559341;
            
            public const int recyclerView=2131559342;
            
            public const int relativeLayoutDaily=2131559343;
            
            public const int relativeLayoutMonthly=2131559344;
            
            public const int resubscribeBtn=2131559345;
            
            public const int resubscribeBtnRemoved=2131559346;
            
            public const int rlLayoutSort=2131559347;
            
            public const int rlLayoutSortandResultCount=2131559348;
            
            public const int rlday=2131559349;
            
            public const int rlmonth=2131559350;
            
            public const int rvPackPromotions=2131559351;
            
            public const int sb=2131559352;
            
            public const int searchBox=2131559353;
            
            public const int searchMyBooksButton=2131559354;
            
            public const int searchView=2131559355;
            
            public const int searchlayout=2131559356;
            
            public const int selectFavouritesButton=2131559357;
            
            public const int selectedPromotionBookLayout=2131559358;
            
            public const int settings_text=2131559359;
            
            public const int show_book_author_date=2131559360;
            
            public const int showdetailandcartlistayout=2131559361;
            
            public const int sizeLayout=2131559362;
            
            public const int sortImage=2131559363;
            
            public const int sortOptionButton=2131559364;
            
            public const int subItemOuterLayout=2131559365;
            
            public const int subscribeBtn=2131559366;
            
            public const int subscribedlist=2131559367;
            
            public const int suggestionTextView=2131559368;
            
            public const int tabs=2131559369;
            
            public const int terms=2131559370;
            
            public const int termsAndCondition=2131559371;
            
            public const int termsAndConditionsView=2131559372;
            
            public const int termsAndConditions_title=2131559373;
            
            public const int terms_and_conditions=2131559374;
            
            public const int terms_heading=2131559375;
            
            public const int terms_text=2131559376;
            
            public const int textSnippetTextView=2131559377;
            
            public const int textView10=2131559378;
            
            public const int textView14=2131559379;
            
            public const int textView15=2131559380;
            
            public const int textView2=2131559381;
            
            public const int textView3=2131559382;
            
            public const int textView5=2131559383;
            
            public const int textView9=2131559384;
            
            public const int textViewCurrentlyReading=2131559385;
            
            public const int textViewGenreTitle=2131559386;
            
            public const int textview_carousal_book_title=2131559387;
            
            public const int textview_carousel_item_issue=2131559388;
            
            public const int textview_carousel_item_month=2131559389;
            
            public const int textview_carousel_item_subtext=2131559390;
            
            public const int timeType=2131559391;
            
            public const int titleMagazine=2131559392;
            
            public const int titleTextView=2131559393;
            
            public const int title_fragment=2131559394;
            
            public const int tocChapterTextView=2131559395;
            
            public const int tocImgView=2131559396;
            
            public const int tocLayout=2131559397;
            
            public const int tocSubchapterItemsListView=2131559398;
            
            public const int toplayout=2131559399;
            
            public const int toplayoutnavi=2131559400;
            
            public const int tutorial=2131559401;
            
            public const int tvEndDate=2131559402;
            
            public const int tvEndDateValue=2131559403;
            
            public const int tvFreeItemName=2131559404;
            
            public const int tvGenre=2131559405;
            
            public const int tvName=2131559406;
            
            public const int tvStartDate=2131559407;
            
            public const int tvStartDateValue=2131559408;
            
            public const int tv_buyNow=2131559409;
            
            public const int tv_issue=2131559410;
            
            public const int tv_magazine_cat_heading=2131559411;
            
            public const int tv_magazine_date=2131559412;
            
            public const int tv_magazine_excerpt=2131559413;
            
            public const int tv_magazine_title=2131559414;
            
            public const int tv_vol=2131559415;
            
            public const int tv_wishlist=2131559416;
            
            public const int txtBookCount=2131559417;
            
            public const int txtBook_Description=2131559418;
            
            public const int txtBookmarkDetail=2131559419;
            
            public const int txtCollAuthor=2131559420;
            
            public const int txtFilterCategoryName=2131559421;
            
            public const int txtFilterOption=2131559422;
            
            public const int txtFilterTitle=2131559423;
            
            public const int txtFontSize10=2131559424;
            
            public const int txtFontSize11=2131559425;
            
            public const int txtFontSize12=2131559426;
            
            public const int txtFontSize13=2131559427;
            
            public const int txtFontSize14=2131559428;
            
            public const int txtFontSize8=2131559429;
            
            public const int txtFontSize9=2131559430;
            
            public const int txtHeader=2131559431;
            
            public const int txtHighlightTitle=2131559432;
            
            public const int txtLoading=2131559433;
            
            public const int txtNoteDetail=2131559434;
            
            public const int txtPackPdpProductAge=2131559435;
            
            public const int txtPackPdpProductDownload=2131559436;
            
            public const int txtPackPdpProductEditor=2131559437;
            
            public const int txtPackPdpProductIllustration=2131559438;
            
            public const int txtPackPdpProductLanguage=2131559439;
            
            public const int txtPackPdpProductPrice=2131559440;
            
            public const int txtPackPdpProductPublish=2131559441;
            
            public const int txtPackPdpProductTitle=2131559442;
            
            public const int txtPackTitle=2131559443;
            
            public const int txtPriceDaily=2131559444;
            
            public const int txtPriceMonthly=2131559445;
            
            public const int txtProductEdition=2131559446;
            
            public const int txtProductISBN=2131559447;
            
            public const int txtProductPublished=2131559448;
            
            public const int txtRelatedCat=2131559449;
            
            public const int txtResultCount=2131559450;
            
            public const int txtSearchBox=2131559451;
            
            public const int txt_OTP=2131559452;
            
            public const int txt_add_date=2131559453;
            
            public const int txt_add_date_title=2131559454;
            
            public const int txt_autorenewal=2131559455;
            
            public const int txt_bookpack_daily_price=2131559456;
            
            public const int txt_bookpack_itemcount=2131559457;
            
            public const int txt_bookpack_monthly_price=2131559458;
            
            public const int txt_books_tags=2131559459;
            
            public const int txt_buy_old_price=2131559460;
            
            public const int txt_buy_text1=2131559461;
            
            public const int txt_buy_title=2131559462;
            
            public const int txt_buy_todate=2131559463;
            
            public const int txt_category=2131559464;
            
            public const int txt_category_title=2131559465;
            
            public const int txt_daily_title=2131559466;
            
            public const int txt_free_title=2131559467;
            
            public const int txt_last_read=2131559468;
            
            public const int txt_monthly_title=2131559469;
            
            public const int txt_note=2131559470;
            
            public const int txt_note_title=2131559471;
            
            public const int txt_pdf_price_title=2131559472;
            
            public const int txt_price=2131559473;
            
            public const int txt_price_note=2131559474;
            
            public const int txt_rent_old_price=2131559475;
            
            public const int txt_rent_text1=2131559476;
            
            public const int txt_rent_title=2131559477;
            
            public const int txt_rent_todate=2131559478;
            
            public const int txt_terms=2131559479;
            
            public const int txt_title=2131559480;
            
            public const int txtsearch=2131559481;
            
            public const int unSubscribeBtn=2131559482;
            
            public const int viewPackBtn=2131559483;
            
            public const int webView=2131559484;
            
            public const int web_terms_and_conditions=2131559485;
            
            public const int weekly_description=2131559486;
            
            public const int weekly_package_title=2131559487;
            
            public const int yesNo=2131559488;
            
            public const int youLike=2131559489;
            
            public const int you_May_Like_Poster=2131559490;
            
            public const int zeroPackageDescription=2131559491;
            
            public const int backNumbersThumbRecycler=2131559492;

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
