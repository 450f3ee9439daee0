#pragma warning disable 1591

namespace ArrangeV3.Droid {
    
    
    public partial class Resource {
        
        public partial class Id {
            
            // aapt resource value: 0x7f0a004b
            public const int ALT = 2131361867;
            
            // aapt resource value: 0x7f0a004c
            public const int CTRL = 2131361868;
            
            // aapt resource value: 0x7f0a004d
            public const int FUNCTION = 2131361869;
            
            // aapt resource value: 0x7f0a004e
            public const int META = 2131361870;
            
            // aapt resource value: 0x7f0a0108
            public const int MyButton = 2131362056;
            
            // aapt resource value: 0x7f0a0153
            public const int OkButton = 2131362131;
            
            // aapt resource value: 0x7f0a004f
            public const int SHIFT = 2131361871;
            
            // aapt resource value: 0x7f0a0050
            public const int SYM = 2131361872;
            
            // aapt resource value: 0x7f0a0109
            public const int SignInButton = 2131362057;
            
            // aapt resource value: 0x7f0a0152
            public const int acceptPrivacyCheckBox = 2131362130;
            
            // aapt resource value: 0x7f0a010c
            public const int accountTitleTextView = 2131362060;
            
            // aapt resource value: 0x7f0a013d
            public const int action0 = 2131362109;
            
            // aapt resource value: 0x7f0a0095
            public const int action_bar = 2131361941;
            
            // aapt resource value: 0x7f0a0001
            public const int action_bar_activity_content = 2131361793;
            
            // aapt resource value: 0x7f0a0094
            public const int action_bar_container = 2131361940;
            
            // aapt resource value: 0x7f0a0090
            public const int action_bar_root = 2131361936;
            
            // aapt resource value: 0x7f0a0002
            public const int action_bar_spinner = 2131361794;
            
            // aapt resource value: 0x7f0a0074
            public const int action_bar_subtitle = 2131361908;
            
            // aapt resource value: 0x7f0a0073
            public const int action_bar_title = 2131361907;
            
            // aapt resource value: 0x7f0a013a
            public const int action_container = 2131362106;
            
            // aapt resource value: 0x7f0a0096
            public const int action_context_bar = 2131361942;
            
            // aapt resource value: 0x7f0a0141
            public const int action_divider = 2131362113;
            
            // aapt resource value: 0x7f0a013b
            public const int action_image = 2131362107;
            
            // aapt resource value: 0x7f0a0003
            public const int action_menu_divider = 2131361795;
            
            // aapt resource value: 0x7f0a0004
            public const int action_menu_presenter = 2131361796;
            
            // aapt resource value: 0x7f0a0092
            public const int action_mode_bar = 2131361938;
            
            // aapt resource value: 0x7f0a0091
            public const int action_mode_bar_stub = 2131361937;
            
            // aapt resource value: 0x7f0a0075
            public const int action_mode_close_button = 2131361909;
            
            // aapt resource value: 0x7f0a013c
            public const int action_text = 2131362108;
            
            // aapt resource value: 0x7f0a014a
            public const int actions = 2131362122;
            
            // aapt resource value: 0x7f0a0076
            public const int activity_chooser_view_content = 2131361910;
            
            // aapt resource value: 0x7f0a0040
            public const int @add = 2131361856;
            
            // aapt resource value: 0x7f0a015d
            public const int agentWebView = 2131362141;
            
            // aapt resource value: 0x7f0a00f6
            public const int alarmDateRow = 2131362038;
            
            // aapt resource value: 0x7f0a00f8
            public const int alarmDateTextView = 2131362040;
            
            // aapt resource value: 0x7f0a00f7
            public const int alarmDateTitleTextView = 2131362039;
            
            // aapt resource value: 0x7f0a0133
            public const int alarmImageView = 2131362099;
            
            // aapt resource value: 0x7f0a00f4
            public const int alarmTextView = 2131362036;
            
            // aapt resource value: 0x7f0a00fa
            public const int alarmTimeRow = 2131362042;
            
            // aapt resource value: 0x7f0a00fc
            public const int alarmTimeTextView = 2131362044;
            
            // aapt resource value: 0x7f0a00fb
            public const int alarmTimeTitleTextView = 2131362043;
            
            // aapt resource value: 0x7f0a0089
            public const int alertTitle = 2131361929;
            
            // aapt resource value: 0x7f0a006b
            public const int all = 2131361899;
            
            // aapt resource value: 0x7f0a0051
            public const int always = 2131361873;
            
            // aapt resource value: 0x7f0a00cc
            public const int android_support_v7_widget_CardView1 = 2131361996;
            
            // aapt resource value: 0x7f0a00ce
            public const int android_support_v7_widget_CardView2 = 2131361998;
            
            // aapt resource value: 0x7f0a006f
            public const int @async = 2131361903;
            
            // aapt resource value: 0x7f0a005d
            public const int auto = 2131361885;
            
            // aapt resource value: 0x7f0a0048
            public const int beginning = 2131361864;
            
            // aapt resource value: 0x7f0a0070
            public const int blocking = 2131361904;
            
            // aapt resource value: 0x7f0a0056
            public const int bottom = 2131361878;
            
            // aapt resource value: 0x7f0a001e
            public const int btnDownload = 2131361822;
            
            // aapt resource value: 0x7f0a001f
            public const int btnGetCategories = 2131361823;
            
            // aapt resource value: 0x7f0a001d
            public const int btnInitDB = 2131361821;
            
            // aapt resource value: 0x7f0a010a
            public const int btnShowList = 2131362058;
            
            // aapt resource value: 0x7f0a010b
            public const int btnSignIn2 = 2131362059;
            
            // aapt resource value: 0x7f0a0020
            public const int btnTestStatusService = 2131361824;
            
            // aapt resource value: 0x7f0a007c
            public const int buttonPanel = 2131361916;
            
            // aapt resource value: 0x7f0a015b
            public const int cancelButton = 2131362139;
            
            // aapt resource value: 0x7f0a013e
            public const int cancel_action = 2131362110;
            
            // aapt resource value: 0x7f0a00ff
            public const int captionTextView = 2131362047;
            
            // aapt resource value: 0x7f0a00af
            public const int categoryEditText = 2131361967;
            
            // aapt resource value: 0x7f0a0110
            public const int categoryListView = 2131362064;
            
            // aapt resource value: 0x7f0a010f
            public const int categoryLoadingSpinner = 2131362063;
            
            // aapt resource value: 0x7f0a0111
            public const int categoryNameTextView = 2131362065;
            
            // aapt resource value: 0x7f0a00ab
            public const int categoryTableRow = 2131361963;
            
            // aapt resource value: 0x7f0a005e
            public const int center = 2131361886;
            
            // aapt resource value: 0x7f0a005f
            public const int center_horizontal = 2131361887;
            
            // aapt resource value: 0x7f0a0060
            public const int center_vertical = 2131361888;
            
            // aapt resource value: 0x7f0a008c
            public const int checkbox = 2131361932;
            
            // aapt resource value: 0x7f0a00c6
            public const int checklistEditText = 2131361990;
            
            // aapt resource value: 0x7f0a00d6
            public const int checklistItemCheckBox = 2131362006;
            
            // aapt resource value: 0x7f0a00d3
            public const int checklistItemRow = 2131362003;
            
            // aapt resource value: 0x7f0a00c5
            public const int checklistTableRow = 2131361989;
            
            // aapt resource value: 0x7f0a00a4
            public const int checklistTextEditText = 2131361956;
            
            // aapt resource value: 0x7f0a00c4
            public const int checklistTitleTableRow = 2131361988;
            
            // aapt resource value: 0x7f0a00ae
            public const int chooseCategoryImageView = 2131361966;
            
            // aapt resource value: 0x7f0a0146
            public const int chronometer = 2131362118;
            
            // aapt resource value: 0x7f0a011b
            public const int clearDataIconImageView = 2131362075;
            
            // aapt resource value: 0x7f0a011c
            public const int clearDataImageView = 2131362076;
            
            // aapt resource value: 0x7f0a011a
            public const int clearDataRow = 2131362074;
            
            // aapt resource value: 0x7f0a011d
            public const int clearDataTextView = 2131362077;
            
            // aapt resource value: 0x7f0a0067
            public const int clip_horizontal = 2131361895;
            
            // aapt resource value: 0x7f0a0068
            public const int clip_vertical = 2131361896;
            
            // aapt resource value: 0x7f0a0156
            public const int cloudImageView = 2131362134;
            
            // aapt resource value: 0x7f0a0052
            public const int collapseActionView = 2131361874;
            
            // aapt resource value: 0x7f0a00d7
            public const int confirmSyncBeforeExitTextView = 2131362007;
            
            // aapt resource value: 0x7f0a00db
            public const int container = 2131362011;
            
            // aapt resource value: 0x7f0a007f
            public const int contentPanel = 2131361919;
            
            // aapt resource value: 0x7f0a00dc
            public const int coordinator = 2131362012;
            
            // aapt resource value: 0x7f0a0086
            public const int custom = 2131361926;
            
            // aapt resource value: 0x7f0a0085
            public const int customPanel = 2131361925;
            
            // aapt resource value: 0x7f0a0115
            public const int dataActions = 2131362069;
            
            // aapt resource value: 0x7f0a0093
            public const int decor_content_parent = 2131361939;
            
            // aapt resource value: 0x7f0a0079
            public const int default_activity_button = 2131361913;
            
            // aapt resource value: 0x7f0a0112
            public const int deleteCategoryImageView = 2131362066;
            
            // aapt resource value: 0x7f0a00d5
            public const int deleteImageButton = 2131362005;
            
            // aapt resource value: 0x7f0a00a6
            public const int descriptionEditText = 2131361958;
            
            // aapt resource value: 0x7f0a0102
            public const int descriptionTextView = 2131362050;
            
            // aapt resource value: 0x7f0a0100
            public const int descriptionsTextView = 2131362048;
            
            // aapt resource value: 0x7f0a00de
            public const int design_bottom_sheet = 2131362014;
            
            // aapt resource value: 0x7f0a00e5
            public const int design_menu_item_action_area = 2131362021;
            
            // aapt resource value: 0x7f0a00e4
            public const int design_menu_item_action_area_stub = 2131362020;
            
            // aapt resource value: 0x7f0a00e3
            public const int design_menu_item_text = 2131362019;
            
            // aapt resource value: 0x7f0a00e2
            public const int design_navigation_view = 2131362018;
            
            // aapt resource value: 0x7f0a00c9
            public const int detailsEditText = 2131361993;
            
            // aapt resource value: 0x7f0a00c8
            public const int detailsTableRow = 2131361992;
            
            // aapt resource value: 0x7f0a00c7
            public const int detailsTitleTableRow = 2131361991;
            
            // aapt resource value: 0x7f0a0039
            public const int disableHome = 2131361849;
            
            // aapt resource value: 0x7f0a0034
            public const int dueDateTextView = 2131361844;
            
            // aapt resource value: 0x7f0a0097
            public const int edit_query = 2131361943;
            
            // aapt resource value: 0x7f0a00f5
            public const int enableAlarmSwitch = 2131362037;
            
            // aapt resource value: 0x7f0a00f3
            public const int enableAlarmTableRow = 2131362035;
            
            // aapt resource value: 0x7f0a00bc
            public const int enableRecurrenceSwitch = 2131361980;
            
            // aapt resource value: 0x7f0a00bb
            public const int enableRecurrenceTableRow = 2131361979;
            
            // aapt resource value: 0x7f0a0049
            public const int end = 2131361865;
            
            // aapt resource value: 0x7f0a014c
            public const int end_padder = 2131362124;
            
            // aapt resource value: 0x7f0a0058
            public const int enterAlways = 2131361880;
            
            // aapt resource value: 0x7f0a0059
            public const int enterAlwaysCollapsed = 2131361881;
            
            // aapt resource value: 0x7f0a0139
            public const int entityIdTextView = 2131362105;
            
            // aapt resource value: 0x7f0a00b0
            public const int etaTableRow = 2131361968;
            
            // aapt resource value: 0x7f0a0151
            public const int eulaTextView = 2131362129;
            
            // aapt resource value: 0x7f0a005a
            public const int exitUntilCollapsed = 2131361882;
            
            // aapt resource value: 0x7f0a0077
            public const int expand_activities_button = 2131361911;
            
            // aapt resource value: 0x7f0a008b
            public const int expanded_menu = 2131361931;
            
            // aapt resource value: 0x7f0a014f
            public const int featureListFragment = 2131362127;
            
            // aapt resource value: 0x7f0a0069
            public const int fill = 2131361897;
            
            // aapt resource value: 0x7f0a006a
            public const int fill_horizontal = 2131361898;
            
            // aapt resource value: 0x7f0a0061
            public const int fill_vertical = 2131361889;
            
            // aapt resource value: 0x7f0a006d
            public const int @fixed = 2131361901;
            
            // aapt resource value: 0x7f0a0071
            public const int forever = 2131361905;
            
            // aapt resource value: 0x7f0a000a
            public const int ghost_view = 2131361802;
            
            // aapt resource value: 0x7f0a0138
            public const int healthkpiStringTextView = 2131362104;
            
            // aapt resource value: 0x7f0a012c
            public const int hintLayout = 2131362092;
            
            // aapt resource value: 0x7f0a0005
            public const int home = 2131361797;
            
            // aapt resource value: 0x7f0a003a
            public const int homeAsUp = 2131361850;
            
            // aapt resource value: 0x7f0a002f
            public const int homeButtonsListView = 2131361839;
            
            // aapt resource value: 0x7f0a0106
            public const int hyperlinkDescriptionTextView = 2131362054;
            
            // aapt resource value: 0x7f0a0107
            public const int hyperlinkUrlTextView = 2131362055;
            
            // aapt resource value: 0x7f0a007b
            public const int icon = 2131361915;
            
            // aapt resource value: 0x7f0a015f
            public const int iconImageView = 2131362143;
            
            // aapt resource value: 0x7f0a014b
            public const int icon_group = 2131362123;
            
            // aapt resource value: 0x7f0a0053
            public const int ifRoom = 2131361875;
            
            // aapt resource value: 0x7f0a0078
            public const int image = 2131361912;
            
            // aapt resource value: 0x7f0a0101
            public const int imageView = 2131362049;
            
            // aapt resource value: 0x7f0a0023
            public const int imgMatrix = 2131361827;
            
            // aapt resource value: 0x7f0a0024
            public const int imgSettings = 2131361828;
            
            // aapt resource value: 0x7f0a0022
            public const int imgStatus = 2131361826;
            
            // aapt resource value: 0x7f0a00b5
            public const int importantSwitch = 2131361973;
            
            // aapt resource value: 0x7f0a00b3
            public const int importantTableRow = 2131361971;
            
            // aapt resource value: 0x7f0a00cd
            public const int include1 = 2131361997;
            
            // aapt resource value: 0x7f0a00cf
            public const int include2 = 2131361999;
            
            // aapt resource value: 0x7f0a0131
            public const int indicators = 2131362097;
            
            // aapt resource value: 0x7f0a0147
            public const int info = 2131362119;
            
            // aapt resource value: 0x7f0a00fe
            public const int isEnabledSwitch = 2131362046;
            
            // aapt resource value: 0x7f0a0124
            public const int isNotificationOnSyncedSwitch = 2131362084;
            
            // aapt resource value: 0x7f0a0125
            public const int isNotificationOnSyncedText = 2131362085;
            
            // aapt resource value: 0x7f0a0126
            public const int isRingOnSyncedSwitch = 2131362086;
            
            // aapt resource value: 0x7f0a0127
            public const int isRingOnSyncedText = 2131362087;
            
            // aapt resource value: 0x7f0a0128
            public const int isVibrateOnSyncedSwitch = 2131362088;
            
            // aapt resource value: 0x7f0a0129
            public const int isVibrateOnSyncedText = 2131362089;
            
            // aapt resource value: 0x7f0a0072
            public const int italic = 2131361906;
            
            // aapt resource value: 0x7f0a0000
            public const int item_touch_helper_previous_elevation = 2131361792;
            
            // aapt resource value: 0x7f0a00da
            public const int largeLabel = 2131362010;
            
            // aapt resource value: 0x7f0a00e7
            public const int layout = 2131362023;
            
            // aapt resource value: 0x7f0a0062
            public const int left = 2131361890;
            
            // aapt resource value: 0x7f0a0017
            public const int line1 = 2131361815;
            
            // aapt resource value: 0x7f0a0018
            public const int line3 = 2131361816;
            
            // aapt resource value: 0x7f0a00ea
            public const int linearLayout1 = 2131362026;
            
            // aapt resource value: 0x7f0a0134
            public const int linearLayout2 = 2131362100;
            
            // aapt resource value: 0x7f0a0036
            public const int listMode = 2131361846;
            
            // aapt resource value: 0x7f0a00d2
            public const int listView = 2131362002;
            
            // aapt resource value: 0x7f0a007a
            public const int list_item = 2131361914;
            
            // aapt resource value: 0x7f0a0021
            public const int llSecurityLayout = 2131361825;
            
            // aapt resource value: 0x7f0a0162
            public const int masked = 2131362146;
            
            // aapt resource value: 0x7f0a0140
            public const int media_actions = 2131362112;
            
            // aapt resource value: 0x7f0a0163
            public const int menu_item_save = 2131362147;
            
            // aapt resource value: 0x7f0a015c
            public const int message = 2131362140;
            
            // aapt resource value: 0x7f0a0166
            public const int mi_add = 2131362150;
            
            // aapt resource value: 0x7f0a0170
            public const int mi_blocked = 2131362160;
            
            // aapt resource value: 0x7f0a0172
            public const int mi_cancelled = 2131362162;
            
            // aapt resource value: 0x7f0a0035
            public const int mi_debug_alarm = 2131361845;
            
            // aapt resource value: 0x7f0a0169
            public const int mi_delete = 2131362153;
            
            // aapt resource value: 0x7f0a016a
            public const int mi_duplicate = 2131362154;
            
            // aapt resource value: 0x7f0a0168
            public const int mi_edit = 2131362152;
            
            // aapt resource value: 0x7f0a0171
            public const int mi_finished = 2131362161;
            
            // aapt resource value: 0x7f0a0176
            public const int mi_healthkpi_atrisk = 2131362166;
            
            // aapt resource value: 0x7f0a0178
            public const int mi_healthkpi_failed = 2131362168;
            
            // aapt resource value: 0x7f0a0177
            public const int mi_healthkpi_failing = 2131362167;
            
            // aapt resource value: 0x7f0a0175
            public const int mi_healthkpi_needstweak = 2131362165;
            
            // aapt resource value: 0x7f0a0174
            public const int mi_healthkpi_ontrack = 2131362164;
            
            // aapt resource value: 0x7f0a016b
            public const int mi_important = 2131362155;
            
            // aapt resource value: 0x7f0a016f
            public const int mi_in_progress = 2131362159;
            
            // aapt resource value: 0x7f0a0167
            public const int mi_manage_category = 2131362151;
            
            // aapt resource value: 0x7f0a016e
            public const int mi_new = 2131362158;
            
            // aapt resource value: 0x7f0a0164
            public const int mi_set_filter = 2131362148;
            
            // aapt resource value: 0x7f0a0173
            public const int mi_set_healthKPI = 2131362163;
            
            // aapt resource value: 0x7f0a016d
            public const int mi_set_status = 2131362157;
            
            // aapt resource value: 0x7f0a0165
            public const int mi_sync_to_onedrive = 2131362149;
            
            // aapt resource value: 0x7f0a016c
            public const int mi_urgent = 2131362156;
            
            // aapt resource value: 0x7f0a004a
            public const int middle = 2131361866;
            
            // aapt resource value: 0x7f0a006c
            public const int mini = 2131361900;
            
            // aapt resource value: 0x7f0a0104
            public const int moreImageButton = 2131362052;
            
            // aapt resource value: 0x7f0a0041
            public const int multiply = 2131361857;
            
            // aapt resource value: 0x7f0a00e1
            public const int navigation_header_container = 2131362017;
            
            // aapt resource value: 0x7f0a0054
            public const int never = 2131361876;
            
            // aapt resource value: 0x7f0a00d1
            public const int noChecklistTextView = 2131362001;
            
            // aapt resource value: 0x7f0a00ee
            public const int noHyperlinkTextView = 2131362030;
            
            // aapt resource value: 0x7f0a0121
            public const int noSyncRadioButton = 2131362081;
            
            // aapt resource value: 0x7f0a003b
            public const int none = 2131361851;
            
            // aapt resource value: 0x7f0a0037
            public const int normal = 2131361847;
            
            // aapt resource value: 0x7f0a0149
            public const int notification_background = 2131362121;
            
            // aapt resource value: 0x7f0a0143
            public const int notification_main_column = 2131362115;
            
            // aapt resource value: 0x7f0a0142
            public const int notification_main_column_container = 2131362114;
            
            // aapt resource value: 0x7f0a0065
            public const int parallax = 2131361893;
            
            // aapt resource value: 0x7f0a007e
            public const int parentPanel = 2131361918;
            
            // aapt resource value: 0x7f0a000b
            public const int parent_matrix = 2131361803;
            
            // aapt resource value: 0x7f0a00f9
            public const int pickAlarmStartDateImageView = 2131362041;
            
            // aapt resource value: 0x7f0a00fd
            public const int pickAlarmTimeImageView = 2131362045;
            
            // aapt resource value: 0x7f0a00b2
            public const int pickDateImageView = 2131361970;
            
            // aapt resource value: 0x7f0a00c3
            public const int pickRecurrencePatternImageView = 2131361987;
            
            // aapt resource value: 0x7f0a00c0
            public const int pickRecurrenceStartDateImageView = 2131361984;
            
            // aapt resource value: 0x7f0a00ed
            public const int pickStatusImageView = 2131362029;
            
            // aapt resource value: 0x7f0a00f2
            public const int pickTagsImageView = 2131362034;
            
            // aapt resource value: 0x7f0a0066
            public const int pin = 2131361894;
            
            // aapt resource value: 0x7f0a0150
            public const int privacyAgreementTextView = 2131362128;
            
            // aapt resource value: 0x7f0a00f1
            public const int progressSeekBar = 2131362033;
            
            // aapt resource value: 0x7f0a00ef
            public const int progressTableRow1 = 2131362031;
            
            // aapt resource value: 0x7f0a00f0
            public const int progressTextView = 2131362032;
            
            // aapt resource value: 0x7f0a0135
            public const int progressView = 2131362101;
            
            // aapt resource value: 0x7f0a0006
            public const int progress_circular = 2131361798;
            
            // aapt resource value: 0x7f0a0007
            public const int progress_horizontal = 2131361799;
            
            // aapt resource value: 0x7f0a0122
            public const int promptRadioButton = 2131362082;
            
            // aapt resource value: 0x7f0a008e
            public const int radio = 2131361934;
            
            // aapt resource value: 0x7f0a00c1
            public const int recurrencePatternRow = 2131361985;
            
            // aapt resource value: 0x7f0a00c2
            public const int recurrencePatternTextView = 2131361986;
            
            // aapt resource value: 0x7f0a00bd
            public const int recurrenceStartDateRow = 2131361981;
            
            // aapt resource value: 0x7f0a00bf
            public const int recurrenceStartDateTextView = 2131361983;
            
            // aapt resource value: 0x7f0a00ad
            public const int relativeLayout1 = 2131361965;
            
            // aapt resource value: 0x7f0a00d8
            public const int rememberSettingsCheckbox = 2131362008;
            
            // aapt resource value: 0x7f0a0132
            public const int repeatImageView = 2131362098;
            
            // aapt resource value: 0x7f0a0063
            public const int right = 2131361891;
            
            // aapt resource value: 0x7f0a0148
            public const int right_icon = 2131362120;
            
            // aapt resource value: 0x7f0a0144
            public const int right_side = 2131362116;
            
            // aapt resource value: 0x7f0a012f
            public const int rootLayout = 2131362095;
            
            // aapt resource value: 0x7f0a0031
            public const int rowBlog = 2131361841;
            
            // aapt resource value: 0x7f0a002a
            public const int rowHomeToMatrix = 2131361834;
            
            // aapt resource value: 0x7f0a0029
            public const int rowHomepage = 2131361833;
            
            // aapt resource value: 0x7f0a002b
            public const int rowKnownIssue = 2131361835;
            
            // aapt resource value: 0x7f0a0030
            public const int rowReview = 2131361840;
            
            // aapt resource value: 0x7f0a002c
            public const int rowSettings = 2131361836;
            
            // aapt resource value: 0x7f0a002d
            public const int rowSyncToOneDrive = 2131361837;
            
            // aapt resource value: 0x7f0a002e
            public const int rowTwitter = 2131361838;
            
            // aapt resource value: 0x7f0a000c
            public const int save_image_matrix = 2131361804;
            
            // aapt resource value: 0x7f0a000d
            public const int save_non_transition_alpha = 2131361805;
            
            // aapt resource value: 0x7f0a000e
            public const int save_scale_type = 2131361806;
            
            // aapt resource value: 0x7f0a0042
            public const int screen = 2131361858;
            
            // aapt resource value: 0x7f0a005b
            public const int scroll = 2131361883;
            
            // aapt resource value: 0x7f0a0084
            public const int scrollIndicatorDown = 2131361924;
            
            // aapt resource value: 0x7f0a0080
            public const int scrollIndicatorUp = 2131361920;
            
            // aapt resource value: 0x7f0a0081
            public const int scrollView = 2131361921;
            
            // aapt resource value: 0x7f0a00cb
            public const int scrollView1 = 2131361995;
            
            // aapt resource value: 0x7f0a006e
            public const int scrollable = 2131361902;
            
            // aapt resource value: 0x7f0a0099
            public const int search_badge = 2131361945;
            
            // aapt resource value: 0x7f0a0098
            public const int search_bar = 2131361944;
            
            // aapt resource value: 0x7f0a009a
            public const int search_button = 2131361946;
            
            // aapt resource value: 0x7f0a009f
            public const int search_close_btn = 2131361951;
            
            // aapt resource value: 0x7f0a009b
            public const int search_edit_frame = 2131361947;
            
            // aapt resource value: 0x7f0a00a1
            public const int search_go_btn = 2131361953;
            
            // aapt resource value: 0x7f0a009c
            public const int search_mag_icon = 2131361948;
            
            // aapt resource value: 0x7f0a009d
            public const int search_plate = 2131361949;
            
            // aapt resource value: 0x7f0a009e
            public const int search_src_text = 2131361950;
            
            // aapt resource value: 0x7f0a00a2
            public const int search_voice_btn = 2131361954;
            
            // aapt resource value: 0x7f0a00a3
            public const int select_dialog_listview = 2131361955;
            
            // aapt resource value: 0x7f0a00b1
            public const int selectedDateTextView = 2131361969;
            
            // aapt resource value: 0x7f0a0113
            public const int setDefaultImageView = 2131362067;
            
            // aapt resource value: 0x7f0a008d
            public const int shortcut = 2131361933;
            
            // aapt resource value: 0x7f0a003c
            public const int showCustom = 2131361852;
            
            // aapt resource value: 0x7f0a003d
            public const int showHome = 2131361853;
            
            // aapt resource value: 0x7f0a003e
            public const int showTitle = 2131361854;
            
            // aapt resource value: 0x7f0a010e
            public const int signButton = 2131362062;
            
            // aapt resource value: 0x7f0a012a
            public const int sliding_tabs = 2131362090;
            
            // aapt resource value: 0x7f0a00d9
            public const int smallLabel = 2131362009;
            
            // aapt resource value: 0x7f0a00e0
            public const int snackbar_action = 2131362016;
            
            // aapt resource value: 0x7f0a00df
            public const int snackbar_text = 2131362015;
            
            // aapt resource value: 0x7f0a005c
            public const int snap = 2131361884;
            
            // aapt resource value: 0x7f0a007d
            public const int spacer = 2131361917;
            
            // aapt resource value: 0x7f0a0008
            public const int split_action_bar = 2131361800;
            
            // aapt resource value: 0x7f0a0043
            public const int src_atop = 2131361859;
            
            // aapt resource value: 0x7f0a0044
            public const int src_in = 2131361860;
            
            // aapt resource value: 0x7f0a0045
            public const int src_over = 2131361861;
            
            // aapt resource value: 0x7f0a015a
            public const int stageTextView = 2131362138;
            
            // aapt resource value: 0x7f0a0064
            public const int start = 2131361892;
            
            // aapt resource value: 0x7f0a00eb
            public const int statusImageView = 2131362027;
            
            // aapt resource value: 0x7f0a00e8
            public const int statusTableRow = 2131362024;
            
            // aapt resource value: 0x7f0a00ec
            public const int statusTextView = 2131362028;
            
            // aapt resource value: 0x7f0a00e9
            public const int statusTitleTextView = 2131362025;
            
            // aapt resource value: 0x7f0a013f
            public const int status_bar_latest_event_content = 2131362111;
            
            // aapt resource value: 0x7f0a008f
            public const int submenuarrow = 2131361935;
            
            // aapt resource value: 0x7f0a00a0
            public const int submit_area = 2131361952;
            
            // aapt resource value: 0x7f0a0160
            public const int summaryTextView = 2131362144;
            
            // aapt resource value: 0x7f0a012d
            public const int swipeDownTextView = 2131362093;
            
            // aapt resource value: 0x7f0a012e
            public const int swipedownTextView = 2131362094;
            
            // aapt resource value: 0x7f0a00d0
            public const int swiperefresh = 2131362000;
            
            // aapt resource value: 0x7f0a00d4
            public const int switchHandleImageView = 2131362004;
            
            // aapt resource value: 0x7f0a011e
            public const int syncOnExitOption = 2131362078;
            
            // aapt resource value: 0x7f0a011f
            public const int syncOnExitRadioButtonGroup = 2131362079;
            
            // aapt resource value: 0x7f0a0158
            public const int syncProgressBar = 2131362136;
            
            // aapt resource value: 0x7f0a0120
            public const int syncRadioButton = 2131362080;
            
            // aapt resource value: 0x7f0a0117
            public const int syncToOneDriveIconImageView = 2131362071;
            
            // aapt resource value: 0x7f0a0118
            public const int syncToOneDriveImageView = 2131362072;
            
            // aapt resource value: 0x7f0a0116
            public const int syncToOneDriveRow = 2131362070;
            
            // aapt resource value: 0x7f0a0119
            public const int syncToOneDriveTextView = 2131362073;
            
            // aapt resource value: 0x7f0a0123
            public const int syncedNotificationTitle = 2131362083;
            
            // aapt resource value: 0x7f0a0038
            public const int tabMode = 2131361848;
            
            // aapt resource value: 0x7f0a00a8
            public const int tableLayout1 = 2131361960;
            
            // aapt resource value: 0x7f0a0136
            public const int tagImageView = 2131362102;
            
            // aapt resource value: 0x7f0a0137
            public const int tagStringTextView = 2131362103;
            
            // aapt resource value: 0x7f0a0019
            public const int tag_transition_group = 2131361817;
            
            // aapt resource value: 0x7f0a00ba
            public const int tagsEditText = 2131361978;
            
            // aapt resource value: 0x7f0a00b9
            public const int tagsTableRow = 2131361977;
            
            // aapt resource value: 0x7f0a0114
            public const int taskCountTextView = 2131362068;
            
            // aapt resource value: 0x7f0a0033
            public const int taskListView = 2131361843;
            
            // aapt resource value: 0x7f0a001a
            public const int text = 2131361818;
            
            // aapt resource value: 0x7f0a0155
            public const int text1 = 2131362133;
            
            // aapt resource value: 0x7f0a001b
            public const int text2 = 2131361819;
            
            // aapt resource value: 0x7f0a0105
            public const int textLinearLayout = 2131362053;
            
            // aapt resource value: 0x7f0a0083
            public const int textSpacerNoButtons = 2131361923;
            
            // aapt resource value: 0x7f0a0082
            public const int textSpacerNoTitle = 2131361922;
            
            // aapt resource value: 0x7f0a0103
            public const int textView = 2131362051;
            
            // aapt resource value: 0x7f0a014d
            public const int textView1 = 2131362125;
            
            // aapt resource value: 0x7f0a00a7
            public const int textView10 = 2131361959;
            
            // aapt resource value: 0x7f0a00ac
            public const int textView11 = 2131361964;
            
            // aapt resource value: 0x7f0a00b4
            public const int textView12 = 2131361972;
            
            // aapt resource value: 0x7f0a00b7
            public const int textView13 = 2131361975;
            
            // aapt resource value: 0x7f0a00be
            public const int textView19 = 2131361982;
            
            // aapt resource value: 0x7f0a014e
            public const int textView2 = 2131362126;
            
            // aapt resource value: 0x7f0a0159
            public const int textView3 = 2131362137;
            
            // aapt resource value: 0x7f0a0157
            public const int textView4 = 2131362135;
            
            // aapt resource value: 0x7f0a00e6
            public const int text_input_password_toggle = 2131362022;
            
            // aapt resource value: 0x7f0a0014
            public const int textinput_counter = 2131361812;
            
            // aapt resource value: 0x7f0a0015
            public const int textinput_error = 2131361813;
            
            // aapt resource value: 0x7f0a0145
            public const int time = 2131362117;
            
            // aapt resource value: 0x7f0a001c
            public const int title = 2131361820;
            
            // aapt resource value: 0x7f0a008a
            public const int titleDividerNoCustom = 2131361930;
            
            // aapt resource value: 0x7f0a00aa
            public const int titleEditText = 2131361962;
            
            // aapt resource value: 0x7f0a00a9
            public const int titleTableRow = 2131361961;
            
            // aapt resource value: 0x7f0a0088
            public const int title_template = 2131361928;
            
            // aapt resource value: 0x7f0a00ca
            public const int toolbar = 2131361994;
            
            // aapt resource value: 0x7f0a0057
            public const int top = 2131361879;
            
            // aapt resource value: 0x7f0a0087
            public const int topPanel = 2131361927;
            
            // aapt resource value: 0x7f0a00dd
            public const int touch_outside = 2131362013;
            
            // aapt resource value: 0x7f0a000f
            public const int transition_current_scene = 2131361807;
            
            // aapt resource value: 0x7f0a0010
            public const int transition_layout_save = 2131361808;
            
            // aapt resource value: 0x7f0a0011
            public const int transition_position = 2131361809;
            
            // aapt resource value: 0x7f0a0012
            public const int transition_scene_layoutid_cache = 2131361810;
            
            // aapt resource value: 0x7f0a0013
            public const int transition_transform = 2131361811;
            
            // aapt resource value: 0x7f0a0032
            public const int txtCurrentCategory = 2131361842;
            
            // aapt resource value: 0x7f0a0025
            public const int txtMatrix = 2131361829;
            
            // aapt resource value: 0x7f0a0026
            public const int txtMatrixDescription = 2131361830;
            
            // aapt resource value: 0x7f0a0027
            public const int txtSettings = 2131361831;
            
            // aapt resource value: 0x7f0a0028
            public const int txtSettingsDescription = 2131361832;
            
            // aapt resource value: 0x7f0a0046
            public const int uniform = 2131361862;
            
            // aapt resource value: 0x7f0a0009
            public const int up = 2131361801;
            
            // aapt resource value: 0x7f0a00b8
            public const int urgentSwitch = 2131361976;
            
            // aapt resource value: 0x7f0a00b6
            public const int urgentTableRow = 2131361974;
            
            // aapt resource value: 0x7f0a00a5
            public const int urlEditText = 2131361957;
            
            // aapt resource value: 0x7f0a003f
            public const int useLogo = 2131361855;
            
            // aapt resource value: 0x7f0a010d
            public const int userNameTextView = 2131362061;
            
            // aapt resource value: 0x7f0a0130
            public const int vertMoreImageView = 2131362096;
            
            // aapt resource value: 0x7f0a0016
            public const int view_offset_helper = 2131361814;
            
            // aapt resource value: 0x7f0a012b
            public const int viewpager = 2131362091;
            
            // aapt resource value: 0x7f0a0161
            public const int visible = 2131362145;
            
            // aapt resource value: 0x7f0a0154
            public const int webViewSignin = 2131362132;
            
            // aapt resource value: 0x7f0a015e
            public const int widgetLayout = 2131362142;
            
            // aapt resource value: 0x7f0a0055
            public const int withText = 2131361877;
            
            // aapt resource value: 0x7f0a0047
            public const int wrap_content = 2131361863;
            
            static Id() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        public partial class Integer {
            
            // aapt resource value: 0x7f0f0000
            public const int abc_config_activityDefaultDur = 2131689472;
            
            // aapt resource value: 0x7f0f0001
            public const int abc_config_activityShortDur = 2131689473;
            
            // aapt resource value: 0x7f0f0002
            public const int cancel_button_image_alpha = 2131689474;
            
            // aapt resource value: 0x7f0f0003
            public const int config_tooltipAnimTime = 2131689475;
            
            // aapt resource value: 0x7f0f0004
            public const int design_snackbar_text_max_lines = 2131689476;
            
            // aapt resource value: 0x7f0f0005
            public const int app_bar_elevation_anim_duration = 2131689477;
            
            // aapt resource value: 0x7f0f0006
            public const int bottom_sheet_slide_duration = 2131689478;
            
            // aapt resource value: 0x7f0f0007
            public const int hide_password_duration = 2131689479;
            
            // aapt resource value: 0x7f0f0008
            public const int show_password_duration = 2131689480;
            
            // aapt resource value: 0x7f0f0009
            public const int status_bar_notification_info_maxnum = 2131689481;
            
            static Integer() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer() {
            }
        }
        
        public partial class Layout {
            
            // aapt resource value: 0x7f040000
            public const int abc_action_bar_title_item = 2130968576;
            
            // aapt resource value: 0x7f040001
            public const int abc_action_bar_up_container = 2130968577;
            
            // aapt resource value: 0x7f040002
            public const int abc_action_menu_item_layout = 2130968578;
            
            // aapt resource value: 0x7f040003
            public const int abc_action_menu_layout = 2130968579;
            
            // aapt resource value: 0x7f040004
            public const int abc_action_mode_bar = 2130968580;
            
            // aapt resource value: 0x7f040005
            public const int abc_action_mode_close_item_material = 2130968581;
            
            // aapt resource value: 0x7f040006
            public const int abc_activity_chooser_view = 2130968582;
            
            // aapt resource value: 0x7f040007
            public const int abc_activity_chooser_view_list_item = 2130968583;
            
            // aapt resource value: 0x7f040008
            public const int abc_alert_dialog_button_bar_material = 2130968584;
            
            // aapt resource value: 0x7f040009
            public const int abc_alert_dialog_material = 2130968585;
            
            // aapt resource value: 0x7f04000a
            public const int abc_alert_dialog_title_material = 2130968586;
            
            // aapt resource value: 0x7f04000b
            public const int abc_dialog_title_material = 2130968587;
            
            // aapt resource value: 0x7f04000c
            public const int abc_expanded_menu_layout = 2130968588;
            
            // aapt resource value: 0x7f04000d
            public const int abc_list_menu_item_checkbox = 2130968589;
            
            // aapt resource value: 0x7f04000e
            public const int abc_list_menu_item_icon = 2130968590;
            
            // aapt resource value: 0x7f04000f
            public const int abc_list_menu_item_layout = 2130968591;
            
            // aapt resource value: 0x7f040010
            public const int abc_list_menu_item_radio = 2130968592;
            
            // aapt resource value: 0x7f040011
            public const int abc_popup_menu_header_item_layout = 2130968593;
            
            // aapt resource value: 0x7f040012
            public const int abc_popup_menu_item_layout = 2130968594;
            
            // aapt resource value: 0x7f040013
            public const int abc_screen_content_include = 2130968595;
            
            // aapt resource value: 0x7f040014
            public const int abc_screen_simple = 2130968596;
            
            // aapt resource value: 0x7f040015
            public const int abc_screen_simple_overlay_action_mode = 2130968597;
            
            // aapt resource value: 0x7f040016
            public const int abc_screen_toolbar = 2130968598;
            
            // aapt resource value: 0x7f040017
            public const int abc_search_dropdown_item_icons_2line = 2130968599;
            
            // aapt resource value: 0x7f040018
            public const int abc_search_view = 2130968600;
            
            // aapt resource value: 0x7f040019
            public const int abc_select_dialog_material = 2130968601;
            
            // aapt resource value: 0x7f04001a
            public const int add_checklist_item = 2130968602;
            
            // aapt resource value: 0x7f04001b
            public const int add_hyperlink = 2130968603;
            
            // aapt resource value: 0x7f04001c
            public const int add_task_essentails_content = 2130968604;
            
            // aapt resource value: 0x7f04001d
            public const int add_task_optional_content = 2130968605;
            
            // aapt resource value: 0x7f04001e
            public const int AddTask = 2130968606;
            
            // aapt resource value: 0x7f04001f
            public const int checklist = 2130968607;
            
            // aapt resource value: 0x7f040020
            public const int checklist_item = 2130968608;
            
            // aapt resource value: 0x7f040021
            public const int confirm_sync_exit_dialog = 2130968609;
            
            // aapt resource value: 0x7f040022
            public const int design_bottom_navigation_item = 2130968610;
            
            // aapt resource value: 0x7f040023
            public const int design_bottom_sheet_dialog = 2130968611;
            
            // aapt resource value: 0x7f040024
            public const int design_layout_snackbar = 2130968612;
            
            // aapt resource value: 0x7f040025
            public const int design_layout_snackbar_include = 2130968613;
            
            // aapt resource value: 0x7f040026
            public const int design_layout_tab_icon = 2130968614;
            
            // aapt resource value: 0x7f040027
            public const int design_layout_tab_text = 2130968615;
            
            // aapt resource value: 0x7f040028
            public const int design_menu_item_action_area = 2130968616;
            
            // aapt resource value: 0x7f040029
            public const int design_navigation_item = 2130968617;
            
            // aapt resource value: 0x7f04002a
            public const int design_navigation_item_header = 2130968618;
            
            // aapt resource value: 0x7f04002b
            public const int design_navigation_item_separator = 2130968619;
            
            // aapt resource value: 0x7f04002c
            public const int design_navigation_item_subheader = 2130968620;
            
            // aapt resource value: 0x7f04002d
            public const int design_navigation_menu = 2130968621;
            
            // aapt resource value: 0x7f04002e
            public const int design_navigation_menu_item = 2130968622;
            
            // aapt resource value: 0x7f04002f
            public const int design_text_input_password_icon = 2130968623;
            
            // aapt resource value: 0x7f040030
            public const int edit_task_essentails_content = 2130968624;
            
            // aapt resource value: 0x7f040031
            public const int edit_task_hyperlink = 2130968625;
            
            // aapt resource value: 0x7f040032
            public const int edit_task_optional_content = 2130968626;
            
            // aapt resource value: 0x7f040033
            public const int EditTask = 2130968627;
            
            // aapt resource value: 0x7f040034
            public const int feature_list = 2130968628;
            
            // aapt resource value: 0x7f040035
            public const int feature_list_item = 2130968629;
            
            // aapt resource value: 0x7f040036
            public const int Home = 2130968630;
            
            // aapt resource value: 0x7f040037
            public const int HomeButtonItem = 2130968631;
            
            // aapt resource value: 0x7f040038
            public const int HomeButtonSectionHeader = 2130968632;
            
            // aapt resource value: 0x7f040039
            public const int hyperlink_item = 2130968633;
            
            // aapt resource value: 0x7f04003a
            public const int Main = 2130968634;
            
            // aapt resource value: 0x7f04003b
            public const int manage_account = 2130968635;
            
            // aapt resource value: 0x7f04003c
            public const int manage_category = 2130968636;
            
            // aapt resource value: 0x7f04003d
            public const int manage_category_item = 2130968637;
            
            // aapt resource value: 0x7f04003e
            public const int manage_data = 2130968638;
            
            // aapt resource value: 0x7f04003f
            public const int Matrix = 2130968639;
            
            // aapt resource value: 0x7f040040
            public const int matrix_area_content = 2130968640;
            
            // aapt resource value: 0x7f040041
            public const int matrix_item = 2130968641;
            
            // aapt resource value: 0x7f040042
            public const int MatrixAreaFragment = 2130968642;
            
            // aapt resource value: 0x7f040043
            public const int MatrixTaskSectionHeader = 2130968643;
            
            // aapt resource value: 0x7f040044
            public const int notification_action = 2130968644;
            
            // aapt resource value: 0x7f040045
            public const int notification_action_tombstone = 2130968645;
            
            // aapt resource value: 0x7f040046
            public const int notification_media_action = 2130968646;
            
            // aapt resource value: 0x7f040047
            public const int notification_media_cancel_action = 2130968647;
            
            // aapt resource value: 0x7f040048
            public const int notification_template_big_media = 2130968648;
            
            // aapt resource value: 0x7f040049
            public const int notification_template_big_media_custom = 2130968649;
            
            // aapt resource value: 0x7f04004a
            public const int notification_template_big_media_narrow = 2130968650;
            
            // aapt resource value: 0x7f04004b
            public const int notification_template_big_media_narrow_custom = 2130968651;
            
            // aapt resource value: 0x7f04004c
            public const int notification_template_custom_big = 2130968652;
            
            // aapt resource value: 0x7f04004d
            public const int notification_template_icon_group = 2130968653;
            
            // aapt resource value: 0x7f04004e
            public const int notification_template_lines_media = 2130968654;
            
            // aapt resource value: 0x7f04004f
            public const int notification_template_media = 2130968655;
            
            // aapt resource value: 0x7f040050
            public const int notification_template_media_custom = 2130968656;
            
            // aapt resource value: 0x7f040051
            public const int notification_template_part_chronometer = 2130968657;
            
            // aapt resource value: 0x7f040052
            public const int notification_template_part_time = 2130968658;
            
            // aapt resource value: 0x7f040053
            public const int OneDriveList = 2130968659;
            
            // aapt resource value: 0x7f040054
            public const int PrivacySettings = 2130968660;
            
            // aapt resource value: 0x7f040055
            public const int quick_add_dialog = 2130968661;
            
            // aapt resource value: 0x7f040056
            public const int request_review_dialog_content = 2130968662;
            
            // aapt resource value: 0x7f040057
            public const int select_dialog_item_material = 2130968663;
            
            // aapt resource value: 0x7f040058
            public const int select_dialog_multichoice_material = 2130968664;
            
            // aapt resource value: 0x7f040059
            public const int select_dialog_singlechoice_material = 2130968665;
            
            // aapt resource value: 0x7f04005a
            public const int Settings = 2130968666;
            
            // aapt resource value: 0x7f04005b
            public const int SignIn = 2130968667;
            
            // aapt resource value: 0x7f04005c
            public const int status_item = 2130968668;
            
            // aapt resource value: 0x7f04005d
            public const int support_simple_spinner_dropdown_item = 2130968669;
            
            // aapt resource value: 0x7f04005e
            public const int SyncToOneDrive = 2130968670;
            
            // aapt resource value: 0x7f04005f
            public const int toolbar = 2130968671;
            
            // aapt resource value: 0x7f040060
            public const int tooltip = 2130968672;
            
            // aapt resource value: 0x7f040061
            public const int WebAuthenticationBroker = 2130968673;
            
            // aapt resource value: 0x7f040062
            public const int widget = 2130968674;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public partial class Menu {
            
            // aapt resource value: 0x7f100000
            public const int add_task = 2131755008;
            
            // aapt resource value: 0x7f100001
            public const int edit_task = 2131755009;
            
            // aapt resource value: 0x7f100002
            public const int matrix = 2131755010;
            
            // aapt resource value: 0x7f100003
            public const int popup_hyperlink = 2131755011;
            
            // aapt resource value: 0x7f100004
            public const int popup_taskitem = 2131755012;
            
            static Menu() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Menu() {
            }
        }
        
        public partial class Mipmap {
            
            // aapt resource value: 0x7f030000
            public const int ic_launcher = 2130903040;
            
            static Mipmap() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        
        public partial class Raw {
            
            // aapt resource value: 0x7f080000
            public const int chimes = 2131230720;
            
            // aapt resource value: 0x7f080001
            public const int sync_failed = 2131230721;
            
            // aapt resource value: 0x7f080002
            public const int synced = 2131230722;
            
            static Raw() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Raw() {
            }
        }
    }
}
#pragma warning restore 1591
