#pragma warning disable 1591

namespace ArrangeV3.Droid {
    
    
    public partial class Resource {
        
        public partial class Color {
            
            // aapt resource value: 0x7f0c0000
            public const int accentColor = 2131492864;
            
            static Color() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
        
        public partial class Drawable {
            
            // aapt resource value: 0x7f020000
            public const int addIcon = 2130837504;
            
            // aapt resource value: 0x7f020001
            public const int appbar_add_large_x_filled = 2130837505;
            
            // aapt resource value: 0x7f020002
            public const int check = 2130837506;
            
            // aapt resource value: 0x7f020003
            public const int circle_tick = 2130837507;
            
            // aapt resource value: 0x7f020004
            public const int confirmIcon2 = 2130837508;
            
            // aapt resource value: 0x7f020005
            public const int editnote_16x16 = 2130837509;
            
            // aapt resource value: 0x7f020006
            public const int ic_blocked = 2130837510;
            
            // aapt resource value: 0x7f020007
            public const int ic_blog = 2130837511;
            
            // aapt resource value: 0x7f020008
            public const int ic_cancelled = 2130837512;
            
            // aapt resource value: 0x7f020009
            public const int ic_cloud = 2130837513;
            
            // aapt resource value: 0x7f02000a
            public const int ic_earth = 2130837514;
            
            // aapt resource value: 0x7f02000b
            public const int ic_exchange = 2130837515;
            
            // aapt resource value: 0x7f02000c
            public const int ic_finished = 2130837516;
            
            // aapt resource value: 0x7f02000d
            public const int ic_flag_red_25 = 2130837517;
            
            // aapt resource value: 0x7f02000e
            public const int ic_inprogress = 2130837518;
            
            // aapt resource value: 0x7f02000f
            public const int ic_new = 2130837519;
            
            // aapt resource value: 0x7f020010
            public const int ic_settings = 2130837520;
            
            // aapt resource value: 0x7f020011
            public const int ic_star = 2130837521;
            
            // aapt resource value: 0x7f020012
            public const int ic_star_24dp = 2130837522;
            
            // aapt resource value: 0x7f020013
            public const int ic_twitter = 2130837523;
            
            // aapt resource value: 0x7f020014
            public const int plus_round = 2130837524;
            
            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
        
        public partial class Id {
            
            // aapt resource value: 0x7f0a0179
            public const int ChecklistItemCheckbox = 2131362169;
            
            // aapt resource value: 0x7f0a017a
            public const int ChecklistItemDeleteButton = 2131362170;
            
            // aapt resource value: 0x7f0a017b
            public const int HomeButtonCaptionTextView = 2131362171;
            
            // aapt resource value: 0x7f0a017c
            public const int HomeButtonDescriptionTextView = 2131362172;
            
            // aapt resource value: 0x7f0a017d
            public const int HomeButtonHeaderTextView = 2131362173;
            
            // aapt resource value: 0x7f0a017e
            public const int HomeButtonIconImageView = 2131362174;
            
            // aapt resource value: 0x7f0a017f
            public const int HyperlinkContentLayout = 2131362175;
            
            // aapt resource value: 0x7f0a0180
            public const int HyperlinkDisplayTextView = 2131362176;
            
            // aapt resource value: 0x7f0a0181
            public const int HyperlinkMoreButton = 2131362177;
            
            // aapt resource value: 0x7f0a0182
            public const int HyperlinkUrlTextView = 2131362178;
            
            // aapt resource value: 0x7f0a0183
            public const int MENU_ADD_CATEGORY = 2131362179;
            
            // aapt resource value: 0x7f0a0184
            public const int NewTitle = 2131362180;
            
            // aapt resource value: 0x7f0a0185
            public const int Pager = 2131362181;
            
            // aapt resource value: 0x7f0a0186
            public const int SlidingTabs = 2131362182;
            
            // aapt resource value: 0x7f0a0187
            public const int action_save = 2131362183;
            
            // aapt resource value: 0x7f0a0188
            public const int alarmDateImageView = 2131362184;
            
            // aapt resource value: 0x7f0a0189
            public const int alarmTimeImageView = 2131362185;
            
            // aapt resource value: 0x7f0a018a
            public const int categoryDefault = 2131362186;
            
            // aapt resource value: 0x7f0a018b
            public const int categoryName = 2131362187;
            
            // aapt resource value: 0x7f0a018c
            public const int categoryTaskCount = 2131362188;
            
            // aapt resource value: 0x7f0a018d
            public const int category_manage_list_loading_spinner = 2131362189;
            
            // aapt resource value: 0x7f0a018e
            public const int category_manage_list_swipe_refresh = 2131362190;
            
            // aapt resource value: 0x7f0a018f
            public const int category_manage_list_view = 2131362191;
            
            // aapt resource value: 0x7f0a0190
            public const int editTask_confirmEditingCategoryMenu = 2131362192;
            
            // aapt resource value: 0x7f0a0191
            public const int editTask_createTaskMenu = 2131362193;
            
            // aapt resource value: 0x7f0a0192
            public const int editaccountSignButton = 2131362194;
            
            // aapt resource value: 0x7f0a0193
            public const int editaccountUserNameTextView = 2131362195;
            
            // aapt resource value: 0x7f0a0194
            public const int featureSwitchDescription = 2131362196;
            
            // aapt resource value: 0x7f0a0195
            public const int featureSwitchName = 2131362197;
            
            // aapt resource value: 0x7f0a0196
            public const int featureSwitchViewId = 2131362198;
            
            // aapt resource value: 0x7f0a0197
            public const int go_to_eula_textview = 2131362199;
            
            // aapt resource value: 0x7f0a0198
            public const int goto_pp_textview = 2131362200;
            
            // aapt resource value: 0x7f0a0199
            public const int homeButtonListView = 2131362201;
            
            // aapt resource value: 0x7f0a019a
            public const int home_list_blog_layout = 2131362202;
            
            // aapt resource value: 0x7f0a019b
            public const int home_list_donation_layout = 2131362203;
            
            // aapt resource value: 0x7f0a019c
            public const int home_list_home_page_layout = 2131362204;
            
            // aapt resource value: 0x7f0a019d
            public const int home_list_known_issue_layout = 2131362205;
            
            // aapt resource value: 0x7f0a019e
            public const int home_list_matrix_layout = 2131362206;
            
            // aapt resource value: 0x7f0a019f
            public const int home_list_settings_layout = 2131362207;
            
            // aapt resource value: 0x7f0a01a0
            public const int home_list_sync_to_live_layout = 2131362208;
            
            // aapt resource value: 0x7f0a01a1
            public const int home_list_twittr_layout = 2131362209;
            
            // aapt resource value: 0x7f0a01a2
            public const int hyperlinkItemMenu_deleteMenu = 2131362210;
            
            // aapt resource value: 0x7f0a01a3
            public const int hyperlinkItemMenu_editMenu = 2131362211;
            
            // aapt resource value: 0x7f0a01a4
            public const int hyperlink_description = 2131362212;
            
            // aapt resource value: 0x7f0a01a5
            public const int hyperlink_url = 2131362213;
            
            // aapt resource value: 0x7f0a01a6
            public const int job_cancel_button = 2131362214;
            
            // aapt resource value: 0x7f0a01a7
            public const int listview_checklist = 2131362215;
            
            // aapt resource value: 0x7f0a01a8
            public const int manageCategoryMatrix = 2131362216;
            
            // aapt resource value: 0x7f0a01a9
            public const int manage_data_clear_data_icon_image_view = 2131362217;
            
            // aapt resource value: 0x7f0a01aa
            public const int manage_data_clear_data_image_view = 2131362218;
            
            // aapt resource value: 0x7f0a01ab
            public const int manage_data_clear_data_text_view = 2131362219;
            
            // aapt resource value: 0x7f0a01ac
            public const int manage_data_notification_notify_on_synced_switch = 2131362220;
            
            // aapt resource value: 0x7f0a01ad
            public const int manage_data_notification_ring_on_synced_switch = 2131362221;
            
            // aapt resource value: 0x7f0a01ae
            public const int manage_data_notification_vibrate_on_synced_switch = 2131362222;
            
            // aapt resource value: 0x7f0a01af
            public const int manage_data_sync_to_onedrive_icon_image_view = 2131362223;
            
            // aapt resource value: 0x7f0a01b0
            public const int manage_data_sync_to_onedrive_image_view = 2131362224;
            
            // aapt resource value: 0x7f0a01b1
            public const int manage_data_sync_to_onedrive_text_view = 2131362225;
            
            // aapt resource value: 0x7f0a01b2
            public const int matrix_category_tabLayout = 2131362226;
            
            // aapt resource value: 0x7f0a01b3
            public const int matrix_category_viewPager = 2131362227;
            
            // aapt resource value: 0x7f0a01b4
            public const int menu_add_checklist = 2131362228;
            
            // aapt resource value: 0x7f0a01b5
            public const int menu_quick_add = 2131362229;
            
            // aapt resource value: 0x7f0a01b6
            public const int menu_show_tagspicker = 2131362230;
            
            // aapt resource value: 0x7f0a01b7
            public const int miBlue = 2131362231;
            
            // aapt resource value: 0x7f0a01b8
            public const int miCancelled = 2131362232;
            
            // aapt resource value: 0x7f0a01b9
            public const int miComplete = 2131362233;
            
            // aapt resource value: 0x7f0a01ba
            public const int miDelete = 2131362234;
            
            // aapt resource value: 0x7f0a01bb
            public const int miDuplicate = 2131362235;
            
            // aapt resource value: 0x7f0a01bc
            public const int miGreen = 2131362236;
            
            // aapt resource value: 0x7f0a01bd
            public const int miInProgress = 2131362237;
            
            // aapt resource value: 0x7f0a01be
            public const int miIsImportant = 2131362238;
            
            // aapt resource value: 0x7f0a01bf
            public const int miIsUrgent = 2131362239;
            
            // aapt resource value: 0x7f0a01c0
            public const int miNew = 2131362240;
            
            // aapt resource value: 0x7f0a01c1
            public const int miOrange = 2131362241;
            
            // aapt resource value: 0x7f0a01c2
            public const int miRed = 2131362242;
            
            // aapt resource value: 0x7f0a01c3
            public const int miUrgent = 2131362243;
            
            // aapt resource value: 0x7f0a01c4
            public const int miYellow = 2131362244;
            
            // aapt resource value: 0x7f0a01c5
            public const int newCategoryTextBox = 2131362245;
            
            // aapt resource value: 0x7f0a01c6
            public const int newChecklistTextBox = 2131362246;
            
            // aapt resource value: 0x7f0a01c7
            public const int optionalFormNotesEditText = 2131362247;
            
            // aapt resource value: 0x7f0a01c8
            public const int optionalFormTagTextView = 2131362248;
            
            // aapt resource value: 0x7f0a01c9
            public const int privateSettingsButton = 2131362249;
            
            // aapt resource value: 0x7f0a01ca
            public const int refresh_checklist = 2131362250;
            
            // aapt resource value: 0x7f0a01cb
            public const int remind_to_sync_cb = 2131362251;
            
            // aapt resource value: 0x7f0a01cc
            public const int removeCategory = 2131362252;
            
            // aapt resource value: 0x7f0a01cd
            public const int seekbarTaskProgress = 2131362253;
            
            // aapt resource value: 0x7f0a01ce
            public const int setFinishTaskFilter = 2131362254;
            
            // aapt resource value: 0x7f0a01cf
            public const int settings_entry_sync_on_exit_options_always_sync_radio_button = 2131362255;
            
            // aapt resource value: 0x7f0a01d0
            public const int settings_entry_sync_on_exit_options_never_sync_radio_button = 2131362256;
            
            // aapt resource value: 0x7f0a01d1
            public const int settings_entry_sync_on_exit_options_prompt_sync_radio_button = 2131362257;
            
            // aapt resource value: 0x7f0a01d2
            public const int settings_entry_sync_on_exit_options_radio_group = 2131362258;
            
            // aapt resource value: 0x7f0a01d3
            public const int switch4Alarm = 2131362259;
            
            // aapt resource value: 0x7f0a01d4
            public const int switch4Recurrence = 2131362260;
            
            // aapt resource value: 0x7f0a01d5
            public const int syncToOneDrive = 2131362261;
            
            // aapt resource value: 0x7f0a01d6
            public const int synchronize_progress = 2131362262;
            
            // aapt resource value: 0x7f0a01d7
            public const int tablayout = 2131362263;
            
            // aapt resource value: 0x7f0a01d8
            public const int taskList = 2131362264;
            
            // aapt resource value: 0x7f0a01d9
            public const int taskListSwipeRefreshLayout = 2131362265;
            
            // aapt resource value: 0x7f0a01da
            public const int text_synchronize = 2131362266;
            
            // aapt resource value: 0x7f0a01db
            public const int textviewTaskProgress = 2131362267;
            
            // aapt resource value: 0x7f0a01dc
            public const int tool_bar = 2131362268;
            
            // aapt resource value: 0x7f0a01dd
            public const int tv_no_checklist_item = 2131362269;
            
            // aapt resource value: 0x7f0a01de
            public const int widgetEditHyperlink_indicatorTextView = 2131362270;
            
            // aapt resource value: 0x7f0a01df
            public const int widgetEditHyperlink_listView = 2131362271;
            
            // aapt resource value: 0x7f0a01e0
            public const int widgetEditHyperlink_swipeRefreshLayout = 2131362272;
            
            // aapt resource value: 0x7f0a01e1
            public const int widgetEditTask_categoryEditText = 2131362273;
            
            // aapt resource value: 0x7f0a01e2
            public const int widgetEditTask_categoryImageView = 2131362274;
            
            // aapt resource value: 0x7f0a01e3
            public const int widgetEditTask_dateTextView = 2131362275;
            
            // aapt resource value: 0x7f0a01e4
            public const int widgetEditTask_importantSwitch = 2131362276;
            
            // aapt resource value: 0x7f0a01e5
            public const int widgetEditTask_pickETAImageView = 2131362277;
            
            // aapt resource value: 0x7f0a01e6
            public const int widgetEditTask_statusArrowImageView = 2131362278;
            
            // aapt resource value: 0x7f0a01e7
            public const int widgetEditTask_statusTextView = 2131362279;
            
            // aapt resource value: 0x7f0a01e8
            public const int widgetEditTask_stautsImageView = 2131362280;
            
            // aapt resource value: 0x7f0a01e9
            public const int widgetEditTask_titleEditText = 2131362281;
            
            // aapt resource value: 0x7f0a01ea
            public const int widgetEditTask_urgentSwitch = 2131362282;
        }
        
        public partial class Layout {
            
            // aapt resource value: 0x7f040063
            public const int ChecklistItemRow = 2130968675;
            
            // aapt resource value: 0x7f040064
            public const int ListViewRowManageCategories = 2130968676;
            
            // aapt resource value: 0x7f040065
            public const int ListViewRowOption = 2130968677;
            
            // aapt resource value: 0x7f040066
            public const int QuickAddContentView = 2130968678;
            
            // aapt resource value: 0x7f040067
            public const int RequestReviewContentView = 2130968679;
            
            // aapt resource value: 0x7f040068
            public const int TaskItemStatusListRow = 2130968680;
            
            // aapt resource value: 0x7f040069
            public const int activity_home = 2130968681;
            
            // aapt resource value: 0x7f04006a
            public const int activity_privacy_settings = 2130968682;
            
            // aapt resource value: 0x7f04006b
            public const int activity_settings = 2130968683;
            
            // aapt resource value: 0x7f04006c
            public const int activity_sync_to_onedrive = 2130968684;
            
            // aapt resource value: 0x7f04006d
            public const int category_edit = 2130968685;
            
            // aapt resource value: 0x7f04006e
            public const int checklist_item_add = 2130968686;
            
            // aapt resource value: 0x7f04006f
            public const int fragment_edit_optional = 2130968687;
            
            // aapt resource value: 0x7f040070
            public const int fragment_editaccount = 2130968688;
            
            // aapt resource value: 0x7f040071
            public const int fragment_edittask_checklist = 2130968689;
            
            // aapt resource value: 0x7f040072
            public const int fragment_featureswitch = 2130968690;
            
            // aapt resource value: 0x7f040073
            public const int fragment_matrix_repository = 2130968691;
            
            // aapt resource value: 0x7f040074
            public const int hyperlink_edit = 2130968692;
            
            // aapt resource value: 0x7f040075
            public const int list_view_item_home_button = 2130968693;
            
            // aapt resource value: 0x7f040076
            public const int list_view_item_home_button_header = 2130968694;
            
            // aapt resource value: 0x7f040077
            public const int list_view_item_task_hyperlink = 2130968695;
            
            // aapt resource value: 0x7f040078
            public const int manage_category_fragment = 2130968696;
            
            // aapt resource value: 0x7f040079
            public const int manage_data_fragment = 2130968697;
            
            // aapt resource value: 0x7f04007a
            public const int matrix_area_fragment = 2130968698;
            
            // aapt resource value: 0x7f04007b
            public const int widgetEditHyperlink = 2130968699;
            
            // aapt resource value: 0x7f04007c
            public const int widgetEditTask = 2130968700;
            
            // aapt resource value: 0x7f04007d
            public const int yes_no_dialog_content = 2130968701;
        }
        
        public partial class Menu {
            
            // aapt resource value: 0x7f100005
            public const int edit_menu = 2131755013;
            
            // aapt resource value: 0x7f100006
            public const int hyperlinkItemMenu = 2131755014;
            
            // aapt resource value: 0x7f100007
            public const int menu_matrix_category = 2131755015;
        }
        
        public partial class Raw {
            
            // aapt resource value: 0x7f080003
            public const int applause = 2131230723;
            
            // aapt resource value: 0x7f080004
            public const int notification = 2131230724;
            
            // aapt resource value: 0x7f080005
            public const int pkol = 2131230725;
            
            // aapt resource value: 0x7f080006
            public const int preich = 2131230726;
        }
        
        public partial class String {
            
            // aapt resource value: 0x7f0d00ca
            public const int B_Cancel = 2131558602;
            
            // aapt resource value: 0x7f0d00cb
            public const int B_OK = 2131558603;
            
            // aapt resource value: 0x7f0d00cc
            public const int Cancel = 2131558604;
            
            // aapt resource value: 0x7f0d00cd
            public const int ChooseCategoryDialogTitle = 2131558605;
            
            // aapt resource value: 0x7f0d00ce
            public const int ChooseStatusDialogTitle = 2131558606;
            
            // aapt resource value: 0x7f0d00cf
            public const int Create = 2131558607;
            
            // aapt resource value: 0x7f0d00d0
            public const int CreateNewItemAreaTitle = 2131558608;
            
            // aapt resource value: 0x7f0d00d1
            public const int EditTaskPageChecklistTitle = 2131558609;
            
            // aapt resource value: 0x7f0d00d2
            public const int EditTaskPageEssentialsTitle = 2131558610;
            
            // aapt resource value: 0x7f0d00d3
            public const int EditTaskPageHyperlinkTitle = 2131558611;
            
            // aapt resource value: 0x7f0d00d4
            public const int EditTaskPageOptionalFieldsTitle = 2131558612;
            
            // aapt resource value: 0x7f0d00d5
            public const int FinishedTaskFilterPickerTitle = 2131558613;
            
            // aapt resource value: 0x7f0d00d6
            public const int Later = 2131558614;
            
            // aapt resource value: 0x7f0d00d7
            public const int Ok = 2131558615;
            
            // aapt resource value: 0x7f0d00d8
            public const int RecurrencePatternDaily = 2131558616;
            
            // aapt resource value: 0x7f0d00d9
            public const int RecurrencePatternHabit = 2131558617;
            
            // aapt resource value: 0x7f0d00da
            public const int RecurrencePatternMonthly = 2131558618;
            
            // aapt resource value: 0x7f0d00db
            public const int RecurrencePatternNone = 2131558619;
            
            // aapt resource value: 0x7f0d00dc
            public const int RecurrencePatternPickerTitle = 2131558620;
            
            // aapt resource value: 0x7f0d00dd
            public const int RecurrencePatternWeekly = 2131558621;
            
            // aapt resource value: 0x7f0d00de
            public const int RecurrencePatternYearly = 2131558622;
            
            // aapt resource value: 0x7f0d00df
            public const int RequestReviewTitle = 2131558623;
            
            // aapt resource value: 0x7f0d00e0
            public const int app_name = 2131558624;
            
            // aapt resource value: 0x7f0d00e1
            public const int btn_add = 2131558625;
            
            // aapt resource value: 0x7f0d00e2
            public const int btn_no = 2131558626;
            
            // aapt resource value: 0x7f0d00e3
            public const int btn_yes_create_new = 2131558627;
            
            // aapt resource value: 0x7f0d00e4
            public const int category_delete_popup_propmt = 2131558628;
            
            // aapt resource value: 0x7f0d00e5
            public const int category_delete_popup_title = 2131558629;
            
            // aapt resource value: 0x7f0d00e6
            public const int category_deleted_popup_prompt = 2131558630;
            
            // aapt resource value: 0x7f0d00e7
            public const int category_setting_prompt = 2131558631;
            
            // aapt resource value: 0x7f0d00e8
            public const int check_internet_connection = 2131558632;
            
            // aapt resource value: 0x7f0d00e9
            public const int clear_all_data_succeeded_prompt = 2131558633;
            
            // aapt resource value: 0x7f0d00ea
            public const int connected_via_data_network_notice = 2131558634;
            
            // aapt resource value: 0x7f0d00eb
            public const int create = 2131558635;
            
            // aapt resource value: 0x7f0d00ec
            public const int data_network_issue_notice = 2131558636;
            
            // aapt resource value: 0x7f0d00ed
            public const int editaccount_notloggedin = 2131558637;
            
            // aapt resource value: 0x7f0d00ee
            public const int editaccount_sign_in = 2131558638;
            
            // aapt resource value: 0x7f0d00ef
            public const int editaccount_sign_out = 2131558639;
            
            // aapt resource value: 0x7f0d00f0
            public const int edittask_menu_showtagspicker_desc = 2131558640;
            
            // aapt resource value: 0x7f0d00f1
            public const int featureswitch_onedrivedescription = 2131558641;
            
            // aapt resource value: 0x7f0d00f2
            public const int featureswitch_onedrivename = 2131558642;
            
            // aapt resource value: 0x7f0d00f3
            public const int health_kpi_happy = 2131558643;
            
            // aapt resource value: 0x7f0d00f4
            public const int health_kpi_hardout = 2131558644;
            
            // aapt resource value: 0x7f0d00f5
            public const int health_kpi_meditation = 2131558645;
            
            // aapt resource value: 0x7f0d00f6
            public const int health_kpi_monotone = 2131558646;
            
            // aapt resource value: 0x7f0d00f7
            public const int health_kpi_okay = 2131558647;
            
            // aapt resource value: 0x7f0d00f8
            public const int hint_url = 2131558648;
            
            // aapt resource value: 0x7f0d00f9
            public const int home_button_act_blog_rmk = 2131558649;
            
            // aapt resource value: 0x7f0d00fa
            public const int home_button_act_blog_txt = 2131558650;
            
            // aapt resource value: 0x7f0d00fb
            public const int home_button_act_donation_rmk = 2131558651;
            
            // aapt resource value: 0x7f0d00fc
            public const int home_button_act_donation_txt = 2131558652;
            
            // aapt resource value: 0x7f0d00fd
            public const int home_button_act_home_page_rmk = 2131558653;
            
            // aapt resource value: 0x7f0d00fe
            public const int home_button_act_home_page_txt = 2131558654;
            
            // aapt resource value: 0x7f0d00ff
            public const int home_button_act_known_issue_rmk = 2131558655;
            
            // aapt resource value: 0x7f0d0100
            public const int home_button_act_known_issue_txt = 2131558656;
            
            // aapt resource value: 0x7f0d0101
            public const int home_button_act_navigate_to_matrix_rmk = 2131558657;
            
            // aapt resource value: 0x7f0d0102
            public const int home_button_act_navigate_to_matrix_txt = 2131558658;
            
            // aapt resource value: 0x7f0d0103
            public const int home_button_act_settings_rmk = 2131558659;
            
            // aapt resource value: 0x7f0d0104
            public const int home_button_act_settings_txt = 2131558660;
            
            // aapt resource value: 0x7f0d0105
            public const int home_button_act_sync_to_live_rmk = 2131558661;
            
            // aapt resource value: 0x7f0d0106
            public const int home_button_act_sync_to_live_txt = 2131558662;
            
            // aapt resource value: 0x7f0d0107
            public const int home_button_act_twittr_rmk = 2131558663;
            
            // aapt resource value: 0x7f0d0108
            public const int home_button_act_twittr_txt = 2131558664;
            
            // aapt resource value: 0x7f0d0109
            public const int home_list_action_group_txt = 2131558665;
            
            // aapt resource value: 0x7f0d010a
            public const int home_list_extra_setting_header_txt = 2131558666;
            
            // aapt resource value: 0x7f0d010b
            public const int home_list_useful_links_txt = 2131558667;
            
            // aapt resource value: 0x7f0d010c
            public const int label_no = 2131558668;
            
            // aapt resource value: 0x7f0d010d
            public const int label_yes = 2131558669;
            
            // aapt resource value: 0x7f0d010e
            public const int main_menu_actions_add_category = 2131558670;
            
            // aapt resource value: 0x7f0d010f
            public const int manage_data_clear_data_yesno_messagebox_content = 2131558671;
            
            // aapt resource value: 0x7f0d0110
            public const int manage_data_clear_data_yesno_messagebox_title = 2131558672;
            
            // aapt resource value: 0x7f0d0111
            public const int matrix_title_1 = 2131558673;
            
            // aapt resource value: 0x7f0d0112
            public const int matrix_title_2 = 2131558674;
            
            // aapt resource value: 0x7f0d0113
            public const int matrix_title_3 = 2131558675;
            
            // aapt resource value: 0x7f0d0114
            public const int matrix_title_4 = 2131558676;
            
            // aapt resource value: 0x7f0d0115
            public const int message_create_duplicate = 2131558677;
            
            // aapt resource value: 0x7f0d0116
            public const int message_delete_task_template = 2131558678;
            
            // aapt resource value: 0x7f0d0117
            public const int message_sync_failed = 2131558679;
            
            // aapt resource value: 0x7f0d0118
            public const int message_sync_failed_check_internet = 2131558680;
            
            // aapt resource value: 0x7f0d0119
            public const int message_sync_succeeded = 2131558681;
            
            // aapt resource value: 0x7f0d011a
            public const int msg_alarm_date_overlap = 2131558682;
            
            // aapt resource value: 0x7f0d011b
            public const int msg_error = 2131558683;
            
            // aapt resource value: 0x7f0d011c
            public const int msg_recurrence_message = 2131558684;
            
            // aapt resource value: 0x7f0d011d
            public const int msg_title_recurrence = 2131558685;
            
            // aapt resource value: 0x7f0d011e
            public const int recurrence_pattern_daily = 2131558686;
            
            // aapt resource value: 0x7f0d011f
            public const int recurrence_pattern_monthly = 2131558687;
            
            // aapt resource value: 0x7f0d0120
            public const int recurrence_pattern_weekdays = 2131558688;
            
            // aapt resource value: 0x7f0d0121
            public const int recurrence_pattern_weekends = 2131558689;
            
            // aapt resource value: 0x7f0d0122
            public const int recurrence_pattern_weekly = 2131558690;
            
            // aapt resource value: 0x7f0d0123
            public const int recurrence_pattern_yearly = 2131558691;
            
            // aapt resource value: 0x7f0d0124
            public const int remind_sync_on_exit_msg = 2131558692;
            
            // aapt resource value: 0x7f0d0125
            public const int title_are_you_sure = 2131558693;
        }
        
        public partial class Styleable {
            
            public static int[] ActionBar;
            
            public static int[] ActionBarLayout;
            
            public static int[] ActionMenuItemView;
            
            public static int[] ActionMode;
            
            public static int[] ActivityChooserView;
            
            public static int[] AlertDialog;
            
            public static int[] AppBarLayout;
            
            public static int[] AppBarLayoutStates;
            
            public static int[] AppBarLayout_Layout;
            
            public static int[] AppCompatImageView;
            
            public static int[] AppCompatSeekBar;
            
            public static int[] AppCompatTextHelper;
            
            public static int[] AppCompatTextView;
            
            public static int[] AppCompatTheme;
            
            public static int[] ArcProgress;
            
            public static int[] BottomNavigationView;
            
            public static int[] BottomSheetBehavior_Layout;
            
            public static int[] ButtonBarLayout;
            
            public static int[] CardView;
            
            public static int[] CircleProgress;
            
            // aapt resource value: 0
            public const int CircleProgress_color_finished_stroke = 0;
            
            // aapt resource value: 1
            public const int CircleProgress_color_text = 1;
            
            // aapt resource value: 2
            public const int CircleProgress_color_unfinished_stroke = 2;
            
            // aapt resource value: 3
            public const int CircleProgress_progress = 3;
            
            // aapt resource value: 4
            public const int CircleProgress_progress_max = 4;
            
            // aapt resource value: 5
            public const int CircleProgress_progress_prefix = 5;
            
            // aapt resource value: 6
            public const int CircleProgress_progress_suffix = 6;
            
            // aapt resource value: 7
            public const int CircleProgress_progress_text_size = 7;
            
            public static int[] CollapsingToolbarLayout;
            
            public static int[] CollapsingToolbarLayout_Layout;
            
            public static int[] ColorStateListItem;
            
            public static int[] CompoundButton;
            
            public static int[] CoordinatorLayout;
            
            public static int[] CoordinatorLayout_Layout;
            
            public static int[] CustomFonts;
            
            public static int[] DesignTheme;
            
            public static int[] DonutProgress;
            
            public static int[] DrawerArrowToggle;
            
            public static int[] FloatingActionButton;
            
            public static int[] FloatingActionButton_Behavior_Layout;
            
            public static int[] FontFamily;
            
            public static int[] FontFamilyFont;
            
            public static int[] ForegroundLinearLayout;
            
            public static int[] LinearLayoutCompat;
            
            public static int[] LinearLayoutCompat_Layout;
            
            public static int[] ListPopupWindow;
            
            public static int[] MenuGroup;
            
            public static int[] MenuItem;
            
            public static int[] MenuView;
            
            public static int[] NavigationView;
            
            public static int[] PopupWindow;
            
            public static int[] PopupWindowBackgroundState;
            
            public static int[] RecycleListView;
            
            public static int[] RecyclerView;
            
            public static int[] ScrimInsetsFrameLayout;
            
            public static int[] ScrollingViewBehavior_Layout;
            
            public static int[] SearchView;
            
            public static int[] SnackbarLayout;
            
            public static int[] Spinner;
            
            public static int[] SwitchCompat;
            
            public static int[] TabItem;
            
            public static int[] TabLayout;
            
            public static int[] TextAppearance;
            
            public static int[] TextInputLayout;
            
            public static int[] Themes;
            
            public static int[] Toolbar;
            
            public static int[] View;
            
            public static int[] ViewBackgroundHelper;
            
            public static int[] ViewStubCompat;
        }
    }
}
#pragma warning restore 1591
