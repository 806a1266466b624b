#pragma warning disable 1591

namespace APP_WebServers
{
	/// <summary>
	///  Класс содержит ссылки на все ресурсы в проекте.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		static Resource()
		{
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues()
		{
			global::DSoft.UI.Resource.Drawable.checkmark = global::APP_WebServers.Resource.Drawable.checkmark;
			global::DSoft.UI.Resource.String.library_name = global::APP_WebServers.Resource.String.library_name;
		}
		
		public class Animation
		{
			public const int abc_fade_in = 2130968576;
			public const int abc_fade_out = 2130968577;
			public const int abc_grow_fade_in_from_bottom = 2130968578;
			public const int abc_popup_enter = 2130968579;
			public const int abc_popup_exit = 2130968580;
			public const int abc_shrink_fade_out_from_bottom = 2130968581;
			public const int abc_slide_in_bottom = 2130968582;
			public const int abc_slide_in_top = 2130968583;
			public const int abc_slide_out_bottom = 2130968584;
			public const int abc_slide_out_top = 2130968585;
			public const int tooltip_enter = 2130968586;
			public const int tooltip_exit = 2130968587;
			
			static Animation()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
		}
		
		public class Attribute
		{
			public const int actionBarDivider = 2130772041;
			public const int actionBarItemBackground = 2130772042;
			public const int actionBarPopupTheme = 2130772035;
			public const int actionBarSize = 2130772040;
			public const int actionBarSplitStyle = 2130772037;
			public const int actionBarStyle = 2130772036;
			public const int actionBarTabBarStyle = 2130772031;
			public const int actionBarTabStyle = 2130772030;
			public const int actionBarTabTextStyle = 2130772032;
			public const int actionBarTheme = 2130772038;
			public const int actionBarWidgetTheme = 2130772039;
			public const int actionButtonStyle = 2130772068;
			public const int actionDropDownStyle = 2130772064;
			public const int actionLayout = 2130772155;
			public const int actionMenuTextAppearance = 2130772043;
			public const int actionMenuTextColor = 2130772044;
			public const int actionModeBackground = 2130772047;
			public const int actionModeCloseButtonStyle = 2130772046;
			public const int actionModeCloseDrawable = 2130772049;
			public const int actionModeCopyDrawable = 2130772051;
			public const int actionModeCutDrawable = 2130772050;
			public const int actionModeFindDrawable = 2130772055;
			public const int actionModePasteDrawable = 2130772052;
			public const int actionModePopupWindowStyle = 2130772057;
			public const int actionModeSelectAllDrawable = 2130772053;
			public const int actionModeShareDrawable = 2130772054;
			public const int actionModeSplitBackground = 2130772048;
			public const int actionModeStyle = 2130772045;
			public const int actionModeWebSearchDrawable = 2130772056;
			public const int actionOverflowButtonStyle = 2130772033;
			public const int actionOverflowMenuStyle = 2130772034;
			public const int actionProviderClass = 2130772157;
			public const int actionViewClass = 2130772156;
			public const int activityChooserViewStyle = 2130772076;
			public const int alertDialogButtonGroupStyle = 2130772113;
			public const int alertDialogCenterButtons = 2130772114;
			public const int alertDialogStyle = 2130772112;
			public const int alertDialogTheme = 2130772115;
			public const int allowStacking = 2130772137;
			public const int alpha = 2130772138;
			public const int alphabeticModifiers = 2130772152;
			public const int arrowHeadLength = 2130772145;
			public const int arrowShaftLength = 2130772146;
			public const int autoCompleteTextViewStyle = 2130772120;
			public const int autoSizeMaxTextSize = 2130772018;
			public const int autoSizeMinTextSize = 2130772017;
			public const int autoSizePresetSizes = 2130772016;
			public const int autoSizeStepGranularity = 2130772015;
			public const int autoSizeTextType = 2130772014;
			public const int background = 2130771980;
			public const int backgroundSplit = 2130771982;
			public const int backgroundStacked = 2130771981;
			public const int backgroundTint = 2130772212;
			public const int backgroundTintMode = 2130772213;
			public const int barLength = 2130772147;
			public const int borderlessButtonStyle = 2130772073;
			public const int buttonBarButtonStyle = 2130772070;
			public const int buttonBarNegativeButtonStyle = 2130772118;
			public const int buttonBarNeutralButtonStyle = 2130772119;
			public const int buttonBarPositiveButtonStyle = 2130772117;
			public const int buttonBarStyle = 2130772069;
			public const int buttonGravity = 2130772201;
			public const int buttonPanelSideLayout = 2130772001;
			public const int buttonStyle = 2130772121;
			public const int buttonStyleSmall = 2130772122;
			public const int buttonTint = 2130772139;
			public const int buttonTintMode = 2130772140;
			public const int checkboxStyle = 2130772123;
			public const int checkedTextViewStyle = 2130772124;
			public const int closeIcon = 2130772172;
			public const int closeItemLayout = 2130771998;
			public const int collapseContentDescription = 2130772203;
			public const int collapseIcon = 2130772202;
			public const int color = 2130772141;
			public const int colorAccent = 2130772104;
			public const int colorBackgroundFloating = 2130772111;
			public const int colorButtonNormal = 2130772108;
			public const int colorControlActivated = 2130772106;
			public const int colorControlHighlight = 2130772107;
			public const int colorControlNormal = 2130772105;
			public const int colorError = 2130772136;
			public const int colorPrimary = 2130772102;
			public const int colorPrimaryDark = 2130772103;
			public const int colorSwitchThumbNormal = 2130772109;
			public const int commitIcon = 2130772177;
			public const int contentDescription = 2130772158;
			public const int contentInsetEnd = 2130771991;
			public const int contentInsetEndWithActions = 2130771995;
			public const int contentInsetLeft = 2130771992;
			public const int contentInsetRight = 2130771993;
			public const int contentInsetStart = 2130771990;
			public const int contentInsetStartWithNavigation = 2130771994;
			public const int controlBackground = 2130772110;
			public const int customNavigationLayout = 2130771983;
			public const int defaultQueryHint = 2130772171;
			public const int dialogPreferredPadding = 2130772062;
			public const int dialogTheme = 2130772061;
			public const int displayOptions = 2130771973;
			public const int divider = 2130771979;
			public const int dividerHorizontal = 2130772075;
			public const int dividerPadding = 2130772151;
			public const int dividerVertical = 2130772074;
			public const int drawableSize = 2130772143;
			public const int drawerArrowStyle = 2130771968;
			public const int dropDownListViewStyle = 2130772093;
			public const int dropdownListPreferredItemHeight = 2130772065;
			public const int editTextBackground = 2130772082;
			public const int editTextColor = 2130772081;
			public const int editTextStyle = 2130772125;
			public const int elevation = 2130771996;
			public const int expandActivityOverflowButtonDrawable = 2130772000;
			public const int font = 2130772221;
			public const int fontFamily = 2130772019;
			public const int fontProviderAuthority = 2130772214;
			public const int fontProviderCerts = 2130772217;
			public const int fontProviderFetchStrategy = 2130772218;
			public const int fontProviderFetchTimeout = 2130772219;
			public const int fontProviderPackage = 2130772215;
			public const int fontProviderQuery = 2130772216;
			public const int fontStyle = 2130772220;
			public const int fontWeight = 2130772222;
			public const int gapBetweenBars = 2130772144;
			public const int goIcon = 2130772173;
			public const int height = 2130771969;
			public const int hideOnContentScroll = 2130771989;
			public const int homeAsUpIndicator = 2130772067;
			public const int homeLayout = 2130771984;
			public const int icon = 2130771977;
			public const int iconTint = 2130772160;
			public const int iconTintMode = 2130772161;
			public const int iconifiedByDefault = 2130772169;
			public const int imageButtonStyle = 2130772083;
			public const int indeterminateProgressStyle = 2130771986;
			public const int initialActivityCount = 2130771999;
			public const int isLightTheme = 2130771970;
			public const int itemPadding = 2130771988;
			public const int layout = 2130772168;
			public const int listChoiceBackgroundIndicator = 2130772101;
			public const int listDividerAlertDialog = 2130772063;
			public const int listItemLayout = 2130772005;
			public const int listLayout = 2130772002;
			public const int listMenuViewStyle = 2130772133;
			public const int listPopupWindowStyle = 2130772094;
			public const int listPreferredItemHeight = 2130772088;
			public const int listPreferredItemHeightLarge = 2130772090;
			public const int listPreferredItemHeightSmall = 2130772089;
			public const int listPreferredItemPaddingLeft = 2130772091;
			public const int listPreferredItemPaddingRight = 2130772092;
			public const int logo = 2130771978;
			public const int logoDescription = 2130772206;
			public const int maxButtonHeight = 2130772200;
			public const int measureWithLargestChild = 2130772149;
			public const int multiChoiceItemLayout = 2130772003;
			public const int navigationContentDescription = 2130772205;
			public const int navigationIcon = 2130772204;
			public const int navigationMode = 2130771972;
			public const int numericModifiers = 2130772153;
			public const int overlapAnchor = 2130772164;
			public const int paddingBottomNoButtons = 2130772166;
			public const int paddingEnd = 2130772210;
			public const int paddingStart = 2130772209;
			public const int paddingTopNoTitle = 2130772167;
			public const int panelBackground = 2130772098;
			public const int panelMenuListTheme = 2130772100;
			public const int panelMenuListWidth = 2130772099;
			public const int popupMenuStyle = 2130772079;
			public const int popupTheme = 2130771997;
			public const int popupWindowStyle = 2130772080;
			public const int preserveIconSpacing = 2130772162;
			public const int progressBarPadding = 2130771987;
			public const int progressBarStyle = 2130771985;
			public const int queryBackground = 2130772179;
			public const int queryHint = 2130772170;
			public const int radioButtonStyle = 2130772126;
			public const int ratingBarStyle = 2130772127;
			public const int ratingBarStyleIndicator = 2130772128;
			public const int ratingBarStyleSmall = 2130772129;
			public const int searchHintIcon = 2130772175;
			public const int searchIcon = 2130772174;
			public const int searchViewStyle = 2130772087;
			public const int seekBarStyle = 2130772130;
			public const int selectableItemBackground = 2130772071;
			public const int selectableItemBackgroundBorderless = 2130772072;
			public const int showAsAction = 2130772154;
			public const int showDividers = 2130772150;
			public const int showText = 2130772191;
			public const int showTitle = 2130772006;
			public const int singleChoiceItemLayout = 2130772004;
			public const int spinBars = 2130772142;
			public const int spinnerDropDownItemStyle = 2130772066;
			public const int spinnerStyle = 2130772131;
			public const int splitTrack = 2130772190;
			public const int srcCompat = 2130772007;
			public const int state_above_anchor = 2130772165;
			public const int subMenuArrow = 2130772163;
			public const int submitBackground = 2130772180;
			public const int subtitle = 2130771974;
			public const int subtitleTextAppearance = 2130772193;
			public const int subtitleTextColor = 2130772208;
			public const int subtitleTextStyle = 2130771976;
			public const int suggestionRowLayout = 2130772178;
			public const int switchMinWidth = 2130772188;
			public const int switchPadding = 2130772189;
			public const int switchStyle = 2130772132;
			public const int switchTextAppearance = 2130772187;
			public const int textAllCaps = 2130772013;
			public const int textAppearanceLargePopupMenu = 2130772058;
			public const int textAppearanceListItem = 2130772095;
			public const int textAppearanceListItemSecondary = 2130772096;
			public const int textAppearanceListItemSmall = 2130772097;
			public const int textAppearancePopupMenuHeader = 2130772060;
			public const int textAppearanceSearchResultSubtitle = 2130772085;
			public const int textAppearanceSearchResultTitle = 2130772084;
			public const int textAppearanceSmallPopupMenu = 2130772059;
			public const int textColorAlertDialogListItem = 2130772116;
			public const int textColorSearchUrl = 2130772086;
			public const int theme = 2130772211;
			public const int thickness = 2130772148;
			public const int thumbTextPadding = 2130772186;
			public const int thumbTint = 2130772181;
			public const int thumbTintMode = 2130772182;
			public const int tickMark = 2130772010;
			public const int tickMarkTint = 2130772011;
			public const int tickMarkTintMode = 2130772012;
			public const int tint = 2130772008;
			public const int tintMode = 2130772009;
			public const int title = 2130771971;
			public const int titleMargin = 2130772194;
			public const int titleMarginBottom = 2130772198;
			public const int titleMarginEnd = 2130772196;
			public const int titleMarginStart = 2130772195;
			public const int titleMarginTop = 2130772197;
			public const int titleMargins = 2130772199;
			public const int titleTextAppearance = 2130772192;
			public const int titleTextColor = 2130772207;
			public const int titleTextStyle = 2130771975;
			public const int toolbarNavigationButtonStyle = 2130772078;
			public const int toolbarStyle = 2130772077;
			public const int tooltipForegroundColor = 2130772135;
			public const int tooltipFrameBackground = 2130772134;
			public const int tooltipText = 2130772159;
			public const int track = 2130772183;
			public const int trackTint = 2130772184;
			public const int trackTintMode = 2130772185;
			public const int voiceIcon = 2130772176;
			public const int windowActionBar = 2130772020;
			public const int windowActionBarOverlay = 2130772022;
			public const int windowActionModeOverlay = 2130772023;
			public const int windowFixedHeightMajor = 2130772027;
			public const int windowFixedHeightMinor = 2130772025;
			public const int windowFixedWidthMajor = 2130772024;
			public const int windowFixedWidthMinor = 2130772026;
			public const int windowMinWidthMajor = 2130772028;
			public const int windowMinWidthMinor = 2130772029;
			public const int windowNoTitle = 2130772021;
			
			static Attribute()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public class Boolean
		{
			public const int abc_action_bar_embed_tabs = 2131296256;
			public const int abc_allow_stacked_button_bar = 2131296257;
			public const int abc_config_actionMenuItemAllCaps = 2131296258;
			public const int abc_config_closeDialogWhenTouchOutside = 2131296259;
			public const int abc_config_showMenuShortcutsWhenKeyboardPresent = 2131296260;
			
			static Boolean()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean()
			{
			}
		}
		
		public class Color
		{
			public const int Button = 2131361864;
			public const int Red = 2131361859;
			public const int Red2 = 2131361860;
			public const int Red_10 = 2131361863;
			public const int Red_49 = 2131361861;
			public const int Red_Light = 2131361862;
			public const int White = 2131361858;
			public const int Yellow_250 = 2131361857;
			public const int abc_background_cache_hint_selector_material_dark = 2131361865;
			public const int abc_background_cache_hint_selector_material_light = 2131361866;
			public const int abc_btn_colored_borderless_text_material = 2131361867;
			public const int abc_btn_colored_text_material = 2131361868;
			public const int abc_color_highlight_material = 2131361869;
			public const int abc_hint_foreground_material_dark = 2131361870;
			public const int abc_hint_foreground_material_light = 2131361871;
			public const int abc_input_method_navigation_guard = 2131361792;
			public const int abc_primary_text_disable_only_material_dark = 2131361872;
			public const int abc_primary_text_disable_only_material_light = 2131361873;
			public const int abc_primary_text_material_dark = 2131361874;
			public const int abc_primary_text_material_light = 2131361875;
			public const int abc_search_url_text = 2131361876;
			public const int abc_search_url_text_normal = 2131361793;
			public const int abc_search_url_text_pressed = 2131361794;
			public const int abc_search_url_text_selected = 2131361795;
			public const int abc_secondary_text_material_dark = 2131361877;
			public const int abc_secondary_text_material_light = 2131361878;
			public const int abc_tint_btn_checkable = 2131361879;
			public const int abc_tint_default = 2131361880;
			public const int abc_tint_edittext = 2131361881;
			public const int abc_tint_seek_thumb = 2131361882;
			public const int abc_tint_spinner = 2131361883;
			public const int abc_tint_switch_track = 2131361884;
			public const int accent_material_dark = 2131361796;
			public const int accent_material_light = 2131361797;
			public const int background_floating_material_dark = 2131361798;
			public const int background_floating_material_light = 2131361799;
			public const int background_material_dark = 2131361800;
			public const int background_material_light = 2131361801;
			public const int bright_foreground_disabled_material_dark = 2131361802;
			public const int bright_foreground_disabled_material_light = 2131361803;
			public const int bright_foreground_inverse_material_dark = 2131361804;
			public const int bright_foreground_inverse_material_light = 2131361805;
			public const int bright_foreground_material_dark = 2131361806;
			public const int bright_foreground_material_light = 2131361807;
			public const int button_material_dark = 2131361808;
			public const int button_material_light = 2131361809;
			public const int colorAccent = 2131361856;
			public const int colorPrimary = 2131361854;
			public const int colorPrimaryDark = 2131361855;
			public const int dim_foreground_disabled_material_dark = 2131361810;
			public const int dim_foreground_disabled_material_light = 2131361811;
			public const int dim_foreground_material_dark = 2131361812;
			public const int dim_foreground_material_light = 2131361813;
			public const int error_color_material = 2131361814;
			public const int foreground_material_dark = 2131361815;
			public const int foreground_material_light = 2131361816;
			public const int highlighted_text_material_dark = 2131361817;
			public const int highlighted_text_material_light = 2131361818;
			public const int material_blue_grey_800 = 2131361819;
			public const int material_blue_grey_900 = 2131361820;
			public const int material_blue_grey_950 = 2131361821;
			public const int material_deep_teal_200 = 2131361822;
			public const int material_deep_teal_500 = 2131361823;
			public const int material_grey_100 = 2131361824;
			public const int material_grey_300 = 2131361825;
			public const int material_grey_50 = 2131361826;
			public const int material_grey_600 = 2131361827;
			public const int material_grey_800 = 2131361828;
			public const int material_grey_850 = 2131361829;
			public const int material_grey_900 = 2131361830;
			public const int notification_action_color_filter = 2131361852;
			public const int notification_icon_bg_color = 2131361853;
			public const int notification_material_background_media_default_color = 2131361851;
			public const int primary_dark_material_dark = 2131361831;
			public const int primary_dark_material_light = 2131361832;
			public const int primary_material_dark = 2131361833;
			public const int primary_material_light = 2131361834;
			public const int primary_text_default_material_dark = 2131361835;
			public const int primary_text_default_material_light = 2131361836;
			public const int primary_text_disabled_material_dark = 2131361837;
			public const int primary_text_disabled_material_light = 2131361838;
			public const int ripple_material_dark = 2131361839;
			public const int ripple_material_light = 2131361840;
			public const int secondary_text_default_material_dark = 2131361841;
			public const int secondary_text_default_material_light = 2131361842;
			public const int secondary_text_disabled_material_dark = 2131361843;
			public const int secondary_text_disabled_material_light = 2131361844;
			public const int switch_thumb_disabled_material_dark = 2131361845;
			public const int switch_thumb_disabled_material_light = 2131361846;
			public const int switch_thumb_material_dark = 2131361885;
			public const int switch_thumb_material_light = 2131361886;
			public const int switch_thumb_normal_material_dark = 2131361847;
			public const int switch_thumb_normal_material_light = 2131361848;
			public const int tooltip_background_dark = 2131361849;
			public const int tooltip_background_light = 2131361850;
			
			static Color()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public class Dimension
		{
			public const int Size_18 = 2131165295;
			public const int abc_action_bar_content_inset_material = 2131165196;
			public const int abc_action_bar_content_inset_with_nav = 2131165197;
			public const int abc_action_bar_default_height_material = 2131165185;
			public const int abc_action_bar_default_padding_end_material = 2131165198;
			public const int abc_action_bar_default_padding_start_material = 2131165199;
			public const int abc_action_bar_elevation_material = 2131165201;
			public const int abc_action_bar_icon_vertical_padding_material = 2131165202;
			public const int abc_action_bar_overflow_padding_end_material = 2131165203;
			public const int abc_action_bar_overflow_padding_start_material = 2131165204;
			public const int abc_action_bar_progress_bar_size = 2131165186;
			public const int abc_action_bar_stacked_max_height = 2131165205;
			public const int abc_action_bar_stacked_tab_max_width = 2131165206;
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131165207;
			public const int abc_action_bar_subtitle_top_margin_material = 2131165208;
			public const int abc_action_button_min_height_material = 2131165209;
			public const int abc_action_button_min_width_material = 2131165210;
			public const int abc_action_button_min_width_overflow_material = 2131165211;
			public const int abc_alert_dialog_button_bar_height = 2131165184;
			public const int abc_button_inset_horizontal_material = 2131165212;
			public const int abc_button_inset_vertical_material = 2131165213;
			public const int abc_button_padding_horizontal_material = 2131165214;
			public const int abc_button_padding_vertical_material = 2131165215;
			public const int abc_cascading_menus_min_smallest_width = 2131165216;
			public const int abc_config_prefDialogWidth = 2131165189;
			public const int abc_control_corner_material = 2131165217;
			public const int abc_control_inset_material = 2131165218;
			public const int abc_control_padding_material = 2131165219;
			public const int abc_dialog_fixed_height_major = 2131165190;
			public const int abc_dialog_fixed_height_minor = 2131165191;
			public const int abc_dialog_fixed_width_major = 2131165192;
			public const int abc_dialog_fixed_width_minor = 2131165193;
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131165220;
			public const int abc_dialog_list_padding_top_no_title = 2131165221;
			public const int abc_dialog_min_width_major = 2131165194;
			public const int abc_dialog_min_width_minor = 2131165195;
			public const int abc_dialog_padding_material = 2131165222;
			public const int abc_dialog_padding_top_material = 2131165223;
			public const int abc_dialog_title_divider_material = 2131165224;
			public const int abc_disabled_alpha_material_dark = 2131165225;
			public const int abc_disabled_alpha_material_light = 2131165226;
			public const int abc_dropdownitem_icon_width = 2131165227;
			public const int abc_dropdownitem_text_padding_left = 2131165228;
			public const int abc_dropdownitem_text_padding_right = 2131165229;
			public const int abc_edit_text_inset_bottom_material = 2131165230;
			public const int abc_edit_text_inset_horizontal_material = 2131165231;
			public const int abc_edit_text_inset_top_material = 2131165232;
			public const int abc_floating_window_z = 2131165233;
			public const int abc_list_item_padding_horizontal_material = 2131165234;
			public const int abc_panel_menu_list_width = 2131165235;
			public const int abc_progress_bar_height_material = 2131165236;
			public const int abc_search_view_preferred_height = 2131165237;
			public const int abc_search_view_preferred_width = 2131165238;
			public const int abc_seekbar_track_background_height_material = 2131165239;
			public const int abc_seekbar_track_progress_height_material = 2131165240;
			public const int abc_select_dialog_padding_start_material = 2131165241;
			public const int abc_switch_padding = 2131165200;
			public const int abc_text_size_body_1_material = 2131165242;
			public const int abc_text_size_body_2_material = 2131165243;
			public const int abc_text_size_button_material = 2131165244;
			public const int abc_text_size_caption_material = 2131165245;
			public const int abc_text_size_display_1_material = 2131165246;
			public const int abc_text_size_display_2_material = 2131165247;
			public const int abc_text_size_display_3_material = 2131165248;
			public const int abc_text_size_display_4_material = 2131165249;
			public const int abc_text_size_headline_material = 2131165250;
			public const int abc_text_size_large_material = 2131165251;
			public const int abc_text_size_medium_material = 2131165252;
			public const int abc_text_size_menu_header_material = 2131165253;
			public const int abc_text_size_menu_material = 2131165254;
			public const int abc_text_size_small_material = 2131165255;
			public const int abc_text_size_subhead_material = 2131165256;
			public const int abc_text_size_subtitle_material_toolbar = 2131165187;
			public const int abc_text_size_title_material = 2131165257;
			public const int abc_text_size_title_material_toolbar = 2131165188;
			public const int compat_button_inset_horizontal_material = 2131165279;
			public const int compat_button_inset_vertical_material = 2131165280;
			public const int compat_button_padding_horizontal_material = 2131165281;
			public const int compat_button_padding_vertical_material = 2131165282;
			public const int compat_control_corner_material = 2131165283;
			public const int disabled_alpha_material_dark = 2131165258;
			public const int disabled_alpha_material_light = 2131165259;
			public const int highlight_alpha_material_colored = 2131165260;
			public const int highlight_alpha_material_dark = 2131165261;
			public const int highlight_alpha_material_light = 2131165262;
			public const int hint_alpha_material_dark = 2131165263;
			public const int hint_alpha_material_light = 2131165264;
			public const int hint_pressed_alpha_material_dark = 2131165265;
			public const int hint_pressed_alpha_material_light = 2131165266;
			public const int notification_action_icon_size = 2131165284;
			public const int notification_action_text_size = 2131165285;
			public const int notification_big_circle_margin = 2131165286;
			public const int notification_content_margin_start = 2131165276;
			public const int notification_large_icon_height = 2131165287;
			public const int notification_large_icon_width = 2131165288;
			public const int notification_main_column_padding_top = 2131165277;
			public const int notification_media_narrow_margin = 2131165278;
			public const int notification_right_icon_size = 2131165289;
			public const int notification_right_side_padding_top = 2131165275;
			public const int notification_small_icon_background_padding = 2131165290;
			public const int notification_small_icon_size_as_large = 2131165291;
			public const int notification_subtext_size = 2131165292;
			public const int notification_top_pad = 2131165293;
			public const int notification_top_pad_large_text = 2131165294;
			public const int tooltip_corner_radius = 2131165267;
			public const int tooltip_horizontal_padding = 2131165268;
			public const int tooltip_margin = 2131165269;
			public const int tooltip_precise_anchor_extra_offset = 2131165270;
			public const int tooltip_precise_anchor_threshold = 2131165271;
			public const int tooltip_vertical_padding = 2131165272;
			public const int tooltip_y_offset_non_touch = 2131165273;
			public const int tooltip_y_offset_touch = 2131165274;
			
			static Dimension()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public class Drawable
		{
			public const int abc_ab_share_pack_mtrl_alpha = 2130837504;
			public const int abc_action_bar_item_background_material = 2130837505;
			public const int abc_btn_borderless_material = 2130837506;
			public const int abc_btn_check_material = 2130837507;
			public const int abc_btn_check_to_on_mtrl_000 = 2130837508;
			public const int abc_btn_check_to_on_mtrl_015 = 2130837509;
			public const int abc_btn_colored_material = 2130837510;
			public const int abc_btn_default_mtrl_shape = 2130837511;
			public const int abc_btn_radio_material = 2130837512;
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837515;
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837516;
			public const int abc_cab_background_internal_bg = 2130837517;
			public const int abc_cab_background_top_material = 2130837518;
			public const int abc_cab_background_top_mtrl_alpha = 2130837519;
			public const int abc_control_background_material = 2130837520;
			public const int abc_dialog_material_background = 2130837521;
			public const int abc_edit_text_material = 2130837522;
			public const int abc_ic_ab_back_material = 2130837523;
			public const int abc_ic_arrow_drop_right_black_24dp = 2130837524;
			public const int abc_ic_clear_material = 2130837525;
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837526;
			public const int abc_ic_go_search_api_material = 2130837527;
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837528;
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837529;
			public const int abc_ic_menu_overflow_material = 2130837530;
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837531;
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837532;
			public const int abc_ic_menu_share_mtrl_alpha = 2130837533;
			public const int abc_ic_search_api_material = 2130837534;
			public const int abc_ic_star_black_16dp = 2130837535;
			public const int abc_ic_star_black_36dp = 2130837536;
			public const int abc_ic_star_black_48dp = 2130837537;
			public const int abc_ic_star_half_black_16dp = 2130837538;
			public const int abc_ic_star_half_black_36dp = 2130837539;
			public const int abc_ic_star_half_black_48dp = 2130837540;
			public const int abc_ic_voice_search_api_material = 2130837541;
			public const int abc_item_background_holo_dark = 2130837542;
			public const int abc_item_background_holo_light = 2130837543;
			public const int abc_list_divider_mtrl_alpha = 2130837544;
			public const int abc_list_focused_holo = 2130837545;
			public const int abc_list_longpressed_holo = 2130837546;
			public const int abc_list_pressed_holo_dark = 2130837547;
			public const int abc_list_pressed_holo_light = 2130837548;
			public const int abc_list_selector_background_transition_holo_dark = 2130837549;
			public const int abc_list_selector_background_transition_holo_light = 2130837550;
			public const int abc_list_selector_disabled_holo_dark = 2130837551;
			public const int abc_list_selector_disabled_holo_light = 2130837552;
			public const int abc_list_selector_holo_dark = 2130837553;
			public const int abc_list_selector_holo_light = 2130837554;
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837555;
			public const int abc_popup_background_mtrl_mult = 2130837556;
			public const int abc_ratingbar_indicator_material = 2130837557;
			public const int abc_ratingbar_material = 2130837558;
			public const int abc_ratingbar_small_material = 2130837559;
			public const int abc_scrubber_control_off_mtrl_alpha = 2130837560;
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837561;
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837562;
			public const int abc_scrubber_primary_mtrl_alpha = 2130837563;
			public const int abc_scrubber_track_mtrl_alpha = 2130837564;
			public const int abc_seekbar_thumb_material = 2130837565;
			public const int abc_seekbar_tick_mark_material = 2130837566;
			public const int abc_seekbar_track_material = 2130837567;
			public const int abc_spinner_mtrl_am_alpha = 2130837568;
			public const int abc_spinner_textfield_background_material = 2130837569;
			public const int abc_switch_thumb_material = 2130837570;
			public const int abc_switch_track_mtrl_alpha = 2130837571;
			public const int abc_tab_indicator_material = 2130837572;
			public const int abc_tab_indicator_mtrl_alpha = 2130837573;
			public const int abc_text_cursor_material = 2130837574;
			public const int abc_text_select_handle_left_mtrl_dark = 2130837575;
			public const int abc_text_select_handle_left_mtrl_light = 2130837576;
			public const int abc_text_select_handle_middle_mtrl_dark = 2130837577;
			public const int abc_text_select_handle_middle_mtrl_light = 2130837578;
			public const int abc_text_select_handle_right_mtrl_dark = 2130837579;
			public const int abc_text_select_handle_right_mtrl_light = 2130837580;
			public const int abc_textfield_activated_mtrl_alpha = 2130837581;
			public const int abc_textfield_default_mtrl_alpha = 2130837582;
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837583;
			public const int abc_textfield_search_default_mtrl_alpha = 2130837584;
			public const int abc_textfield_search_material = 2130837585;
			public const int abc_vector_test = 2130837586;
			public const int background = 2130837587;
			public const int BackPass = 2130837588;
			public const int BackPass_No = 2130837589;
			public const int BackPass_Ok = 2130837590;
			public const int BackPass_Top = 2130837591;
			public const int Button_1 = 2130837592;
			public const int Button_2 = 2130837593;
			public const int Button_3 = 2130837594;
			public const int Cancel = 2130837595;
			public const int checkmark = 2130837596;
			public const int guide_button = 2130837597;
			public const int GuideFirst = 2130837598;
			public const int GuideSecond = 2130837599;
			public const int GuideThree = 2130837600;
			public const int logico = 2130837601;
			public const int Login = 2130837602;
			public const int Login_Error_Info_Button = 2130837603;
			public const int Login_Error_Info_Context = 2130837604;
			public const int Login_Error_Info_Top = 2130837605;
			public const int Login_Top = 2130837606;
			public const int M1 = 2130837607;
			public const int M10 = 2130837608;
			public const int M11 = 2130837609;
			public const int M12 = 2130837610;
			public const int M13 = 2130837611;
			public const int M14 = 2130837612;
			public const int M15 = 2130837613;
			public const int M16 = 2130837614;
			public const int M17 = 2130837615;
			public const int M18 = 2130837616;
			public const int M19 = 2130837617;
			public const int M2 = 2130837618;
			public const int M20 = 2130837619;
			public const int M21 = 2130837620;
			public const int M22 = 2130837621;
			public const int M23 = 2130837622;
			public const int M24 = 2130837623;
			public const int M25 = 2130837624;
			public const int M26 = 2130837625;
			public const int M27 = 2130837626;
			public const int M28 = 2130837627;
			public const int M29 = 2130837628;
			public const int M3 = 2130837629;
			public const int M30 = 2130837630;
			public const int M31 = 2130837631;
			public const int M32 = 2130837632;
			public const int M33 = 2130837633;
			public const int M34 = 2130837634;
			public const int M35 = 2130837635;
			public const int M36 = 2130837636;
			public const int M37 = 2130837637;
			public const int M4 = 2130837638;
			public const int M5 = 2130837639;
			public const int M6 = 2130837640;
			public const int M7 = 2130837641;
			public const int M8 = 2130837642;
			public const int M9 = 2130837643;
			public const int NoPhoto = 2130837644;
			public const int NoPress = 2130837645;
			public const int notification_action_background = 2130837646;
			public const int notification_bg = 2130837647;
			public const int notification_bg_low = 2130837648;
			public const int notification_bg_low_normal = 2130837649;
			public const int notification_bg_low_pressed = 2130837650;
			public const int notification_bg_normal = 2130837651;
			public const int notification_bg_normal_pressed = 2130837652;
			public const int notification_icon_background = 2130837653;
			public const int notification_template_icon_bg = 2130837670;
			public const int notification_template_icon_low_bg = 2130837671;
			public const int notification_tile_bg = 2130837654;
			public const int notify_panel_notification_icon_bg = 2130837655;
			public const int Press = 2130837656;
			public const int Progressbar = 2130837657;
			public const int QualityTypeMaintenance_1 = 2130837658;
			public const int QualityTypeMaintenance_2 = 2130837659;
			public const int QualityTypeMaintenance_3 = 2130837660;
			public const int QualityTypeMaintenance_No = 2130837661;
			public const int Ranking_Pic_1 = 2130837662;
			public const int Ranking_Pic_2 = 2130837663;
			public const int Ranking_Pic_3 = 2130837664;
			public const int Ranking_Pic_No = 2130837665;
			public const int Remind = 2130837666;
			public const int Search = 2130837667;
			public const int tooltip_frame_dark = 2130837668;
			public const int tooltip_frame_light = 2130837669;
			
			static Drawable()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public class Id
		{
			public const int ALT = 2131427364;
			public const int Absenteeism = 2131427855;
			public const int AuditingPerson = 2131427851;
			public const int AuditingStatusName = 2131427849;
			public const int Battery_optimization_white_list = 2131427707;
			public const int Building_StoriedBuilding_Name = 2131427874;
			public const int CTRL = 2131427365;
			public const int Call_permissions = 2131427715;
			public const int Categories = 2131427844;
			public const int Cause = 2131427860;
			public const int ClassesCheck_Query_DataTable = 2131427531;
			public const int Classes_Name = 2131427759;
			public const int Code = 2131427757;
			public const int ConductGrade = 2131427868;
			public const int ConstructionBank = 2131427810;
			public const int CreateDate = 2131427878;
			public const int CurrentStatusName = 2131427876;
			public const int CurrnetSectionID = 2131427856;
			public const int CurrnetSectionID_Actual_number = 2131427854;
			public const int DailyDuty_Add = 2131427560;
			public const int DailyDuty_List = 2131427579;
			public const int DateOfBirth = 2131427800;
			public const int Email = 2131427443;
			public const int Employment_unit = 2131427608;
			public const int FUNCTION = 2131427366;
			public const int FatherTel = 2131427780;
			public const int FullMarks = 2131427845;
			public const int Head = 2131427769;
			public const int HeadPortrait_Photo = 2131427813;
			public const int HeadTel = 2131427771;
			public const int HomeAddress = 2131427786;
			public const int ID_Number = 2131427809;
			public const int ID_Photo = 2131427772;
			public const int Idiosyncrasy = 2131427788;
			public const int IsIndustry_employment = 2131427605;
			public const int IsWork = 2131427606;
			public const int JobTitleName = 2131427837;
			public const int LL = 2131427556;
			public const int LL1 = 2131427828;
			public const int LL2 = 2131427829;
			public const int LLStudent_Back = 2131427460;
			public const int LastLocalPhoneTel = 2131427791;
			public const int Location_permissions = 2131427717;
			public const int LoginAppCounter = 2131427839;
			public const int LoginCounter = 2131427838;
			public const int Login_Photo = 2131427625;
			public const int META = 2131427367;
			public const int Main_TvUpdate = 2131427642;
			public const int Main_pbLoadWait = 2131427640;
			public const int Main_pbUpdate = 2131427643;
			public const int MakeDate = 2131427862;
			public const int Maker = 2131427861;
			public const int MotherTel = 2131427781;
			public const int MyEmail = 2131427596;
			public const int MyEmployment_unit = 2131427607;
			public const int MyIsIndustry_employment = 2131427604;
			public const int MyName = 2131427594;
			public const int MyOrganization_code = 2131427609;
			public const int MyTel = 2131427595;
			public const int MyUnit_contact = 2131427599;
			public const int MyUnit_seat = 2131427597;
			public const int MyUnit_tel = 2131427601;
			public const int Name = 2131427563;
			public const int Nationality = 2131427765;
			public const int Num = 2131427857;
			public const int Organization_code = 2131427610;
			public const int OriginalStudentID = 2131427802;
			public const int Password = 2131427811;
			public const int Person_Classes_SimpleName = 2131427875;
			public const int Person_Name = 2131427879;
			public const int Photo = 2131427572;
			public const int PhotoType = 2131427573;
			public const int PoliticalStatus = 2131427763;
			public const int Price = 2131427863;
			public const int ProblemDescription = 2131427882;
			public const int Professional_Name = 2131427761;
			public const int PsychologicalProblems = 2131427787;
			public const int QQ = 2131427783;
			public const int QualityTypeMaintenance_Name = 2131427847;
			public const int QualityTypeMaintenances_Levels = 2131427871;
			public const int RL1 = 2131427831;
			public const int Ranking = 2131427843;
			public const int Ranking_Pic = 2131427840;
			public const int RbCity = 2131427807;
			public const int RbRural = 2131427808;
			public const int RePassword = 2131427812;
			public const int ReligiousBeliefs = 2131427778;
			public const int Remarks = 2131427864;
			public const int RepairMethods_Name = 2131427880;
			public const int Resident_inform_permissions = 2131427713;
			public const int ResidentialAddress = 2131427767;
			public const int ResidentialAddressName = 2131427804;
			public const int Results = 2131427842;
			public const int Rl_Back = 2131427454;
			public const int SHIFT = 2131427368;
			public const int SYM = 2131427369;
			public const int Save = 2131427816;
			public const int Score = 2131427859;
			public const int SectionName = 2131427877;
			public const int Section_Name = 2131427865;
			public const int Section_Names = 2131427883;
			public const int SerialNumber = 2131427841;
			public const int Sex0 = 2131427799;
			public const int Sex1 = 2131427798;
			public const int Sort = 2131427869;
			public const int SpecialSkill = 2131427768;
			public const int State_Name = 2131427881;
			public const int StudentCheckOnWorkAttendance = 2131427866;
			public const int StudentCommonlyQualityEvaluation = 2131427867;
			public const int StudentID = 2131427858;
			public const int StudentName = 2131427850;
			public const int StudentsConductType_Name = 2131427870;
			public const int StudentsNum = 2131427853;
			public const int TechnicalSupport = 2131427439;
			public const int Tel = 2131427442;
			public const int TextView = 2131427621;
			public const int ToolbarMenu = 2131427682;
			public const int TotalScore = 2131427848;
			public const int TvEntertainingDiversions = 2131427683;
			public const int Tv_Title = 2131427455;
			public const int Unit_contact = 2131427600;
			public const int Unit_seat = 2131427598;
			public const int Unit_tel = 2131427602;
			public const int UserName = 2131427852;
			public const int Value = 2131427872;
			public const int Value1 = 2131427873;
			public const int VersionNumber = 2131427435;
			public const int WeiXin = 2131427441;
			public const int ZipCode = 2131427805;
			public const int action0 = 2131427690;
			public const int action_bar = 2131427415;
			public const int action_bar_activity_content = 2131427328;
			public const int action_bar_container = 2131427414;
			public const int action_bar_root = 2131427410;
			public const int action_bar_spinner = 2131427329;
			public const int action_bar_subtitle = 2131427382;
			public const int action_bar_title = 2131427381;
			public const int action_container = 2131427687;
			public const int action_context_bar = 2131427416;
			public const int action_divider = 2131427694;
			public const int action_image = 2131427688;
			public const int action_menu_divider = 2131427330;
			public const int action_menu_presenter = 2131427331;
			public const int action_mode_bar = 2131427412;
			public const int action_mode_bar_stub = 2131427411;
			public const int action_mode_close_button = 2131427383;
			public const int action_text = 2131427689;
			public const int actions = 2131427703;
			public const int activity_chooser_view_content = 2131427384;
			public const int @add = 2131427353;
			public const int alertTitle = 2131427403;
			public const int always = 2131427370;
			public const int @async = 2131427377;
			public const int background_permissions = 2131427711;
			public const int beginning = 2131427361;
			public const int blocking = 2131427378;
			public const int bottom = 2131427375;
			public const int btBackPass = 2131427465;
			public const int btBattery_optimization_white_list = 2131427708;
			public const int btCall_permissions = 2131427716;
			public const int btCamera = 2131427557;
			public const int btFeedback = 2131427614;
			public const int btLocalImage = 2131427558;
			public const int btLocation_permissions = 2131427718;
			public const int btResident_inform_permissions = 2131427714;
			public const int btSave = 2131427509;
			public const int btUpLoadFile = 2131427681;
			public const int btbackground_permissions = 2131427712;
			public const int btnBackPass = 2131427639;
			public const int btnCallTel = 2131427726;
			public const int btnChange = 2131427739;
			public const int btnConfirm_MorningStudy = 2131427775;
			public const int btnConfirm_NotInBed = 2131427776;
			public const int btnDown = 2131427585;
			public const int btnExtendedMaintenanceTime = 2131427741;
			public const int btnGetPosition = 2131427795;
			public const int btnInsert = 2131427738;
			public const int btnLogin = 2131427638;
			public const int btnLookPhoto = 2131427479;
			public const int btnMaintenanceCompleteConfirmation = 2131427742;
			public const int btnNameSearch = 2131427567;
			public const int btnPhoto = 2131427471;
			public const int btnPosition = 2131427796;
			public const int btnPositionReport = 2131427720;
			public const int btnRecord = 2131427536;
			public const int btnRefresh = 2131427751;
			public const int btnSave = 2131427472;
			public const int btnSearch = 2131427515;
			public const int btnSearchStudent_Name = 2131427592;
			public const int btnStudentCode = 2131427565;
			public const int btnUp = 2131427587;
			public const int btn_pick_photo = 2131427815;
			public const int btn_take_photo = 2131427814;
			public const int btnlessonDate = 2131427486;
			public const int btunlimited = 2131427710;
			public const int buttonPanel = 2131427390;
			public const int cancel_action = 2131427691;
			public const int cboxIsSavePass = 2131427637;
			public const int checkbox = 2131427406;
			public const int chronometer = 2131427699;
			public const int collapseActionView = 2131427371;
			public const int contentPanel = 2131427393;
			public const int custom = 2131427400;
			public const int customPanel = 2131427399;
			public const int decor_content_parent = 2131427413;
			public const int default_activity_button = 2131427387;
			public const int dialog_btn1 = 2131427748;
			public const int dialog_btn2 = 2131427747;
			public const int dialog_content = 2131427746;
			public const int dialog_title = 2131427745;
			public const int disableHome = 2131427346;
			public const int dtpCompletionReportDateEnd = 2131427544;
			public const int dtpCompletionReportDateStart = 2131427543;
			public const int dtpDate = 2131427513;
			public const int edit_query = 2131427417;
			public const int end = 2131427362;
			public const int end_padder = 2131427705;
			public const int etCause = 2131427490;
			public const int etCodes = 2131427508;
			public const int etConversationLocation = 2131427824;
			public const int etDormitory_Name = 2131427586;
			public const int etFree1 = 2131427651;
			public const int etFree10 = 2131427678;
			public const int etFree2 = 2131427654;
			public const int etFree3 = 2131427657;
			public const int etFree4 = 2131427660;
			public const int etFree5 = 2131427663;
			public const int etFree6 = 2131427666;
			public const int etFree7 = 2131427669;
			public const int etFree8 = 2131427672;
			public const int etFree9 = 2131427675;
			public const int etName = 2131427566;
			public const int etPrice = 2131427541;
			public const int etProblem = 2131427825;
			public const int etProblemDescription = 2131427731;
			public const int etRemark = 2131427734;
			public const int etRemarks = 2131427540;
			public const int etStudentCode = 2131427564;
			public const int etStudentName = 2131427591;
			public const int etWhy = 2131427826;
			public const int expand_activities_button = 2131427385;
			public const int expanded_menu = 2131427405;
			public const int forever = 2131427379;
			public const int gl_Menu = 2131427684;
			public const int guideText = 2131427618;
			public const int home = 2131427332;
			public const int homeAsUp = 2131427347;
			public const int ibClassesCheck_Query = 2131427530;
			public const int ibQuery = 2131427797;
			public const int icon = 2131427389;
			public const int icon_group = 2131427704;
			public const int ifRoom = 2131427372;
			public const int image = 2131427386;
			public const int imageView1 = 2131427447;
			public const int info = 2131427700;
			public const int italic = 2131427380;
			public const int ivBarcode = 2131427445;
			public const int ivCurriculumTable = 2131427559;
			public const int ivLogin_Error_Info_Button = 2131427624;
			public const int ivLogin_Error_Info_Top = 2131427622;
			public const int ivLogin_Top = 2131427626;
			public const int ivTopPic = 2131427433;
			public const int iv_logico = 2131427432;
			public const int lessonDate = 2131427846;
			public const int line1 = 2131427337;
			public const int line3 = 2131427338;
			public const int linearLayout1 = 2131427430;
			public const int linearLayout11 = 2131427512;
			public const int linearLayout12 = 2131427514;
			public const int linearLayout13 = 2131427494;
			public const int linearLayout14 = 2131427532;
			public const int linearLayout15 = 2131427491;
			public const int linearLayout150 = 2131427777;
			public const int linearLayout16 = 2131427561;
			public const int linearLayout17 = 2131427562;
			public const int linearLayout19 = 2131427501;
			public const int linearLayout2 = 2131427438;
			public const int linearLayout20 = 2131427496;
			public const int linearLayout21 = 2131427502;
			public const int linearLayout22 = 2131427503;
			public const int linearLayout23 = 2131427505;
			public const int linearLayout24 = 2131427506;
			public const int linearLayout25 = 2131427510;
			public const int linearLayout3 = 2131427431;
			public const int linearLayout31 = 2131427754;
			public const int linearLayout32 = 2131427755;
			public const int linearLayout33 = 2131427756;
			public const int linearLayout34 = 2131427758;
			public const int linearLayout35 = 2131427760;
			public const int linearLayout36 = 2131427762;
			public const int linearLayout37 = 2131427764;
			public const int linearLayout38 = 2131427774;
			public const int linearLayout4 = 2131427464;
			public const int linearLayout5 = 2131427456;
			public const int linearLayout6 = 2131427578;
			public const int linearLayout7 = 2131427737;
			public const int linearLayout8 = 2131427740;
			public const int linearLayout9 = 2131427736;
			public const int linearLayout_Top = 2131427706;
			public const int listMode = 2131427343;
			public const int listView1 = 2131427493;
			public const int listView2 = 2131427548;
			public const int listView3 = 2131427550;
			public const int listView4 = 2131427555;
			public const int list_item = 2131427388;
			public const int llAbsenteeism = 2131427518;
			public const int llAdd = 2131427481;
			public const int llAdd2 = 2131427752;
			public const int llAttendClassStatus = 2131427547;
			public const int llCheckOnWorkAttendanceDetailed = 2131427551;
			public const int llClasses = 2131427611;
			public const int llConductDetailed = 2131427549;
			public const int llCurrentStudentInfo = 2131427729;
			public const int llDetail = 2131427478;
			public const int llEmpty = 2131427679;
			public const int llFatherTel = 2131427779;
			public const int llFree1 = 2131427649;
			public const int llFree10 = 2131427676;
			public const int llFree2 = 2131427652;
			public const int llFree3 = 2131427655;
			public const int llFree4 = 2131427658;
			public const int llFree5 = 2131427661;
			public const int llFree6 = 2131427664;
			public const int llFree7 = 2131427667;
			public const int llFree8 = 2131427670;
			public const int llFree9 = 2131427673;
			public const int llHomeAddress = 2131427785;
			public const int llID = 2131427632;
			public const int llLastLocalPhoneTel = 2131427790;
			public const int llMasterInformation = 2131427724;
			public const int llOP = 2131427680;
			public const int llPass = 2131427635;
			public const int llPhoto = 2131427603;
			public const int llPosition = 2131427770;
			public const int llProject = 2131427644;
			public const int llQQAndEmail = 2131427782;
			public const int llQualityTypeMaintenance = 2131427552;
			public const int llQuery = 2131427492;
			public const int llQuery2 = 2131427753;
			public const int llRanking = 2131427474;
			public const int llRecord = 2131427467;
			public const int llScores = 2131427589;
			public const int llScrollView = 2131427648;
			public const int llSection = 2131427487;
			public const int llStudent = 2131427546;
			public const int llStudents = 2131427821;
			public const int llTel = 2131427766;
			public const int llWaitUpdate = 2131427641;
			public const int llWeiXin = 2131427784;
			public const int ll_Login = 2131427627;
			public const int llcDepCode = 2131427629;
			public const int lldetail = 2131427520;
			public const int llstatistical = 2131427516;
			public const int lvAbsenteeism = 2131427519;
			public const int lvAddressBook = 2131427453;
			public const int lvCameraGroup = 2131427834;
			public const int lvCameraList = 2131427835;
			public const int lvClassAddressBook = 2131427511;
			public const int lvClassroomDynamics = 2131427545;
			public const int lvDepartmentOfThePhone = 2131427580;
			public const int lvDetail = 2131427480;
			public const int lvDormitory_StudentName = 2131427593;
			public const int lvList = 2131427542;
			public const int lvNoClassList = 2131427500;
			public const int lvPriceList = 2131427744;
			public const int lvPropertyManagementService = 2131427727;
			public const int lvRanking = 2131427477;
			public const int lvRecord = 2131427473;
			public const int lvScores = 2131427590;
			public const int lvStudentApplicationReview = 2131427750;
			public const int lvStudents = 2131427822;
			public const int lvToCallNames = 2131427823;
			public const int lvdetail = 2131427521;
			public const int lvstatistical = 2131427517;
			public const int media_actions = 2131427693;
			public const int message = 2131427827;
			public const int middle = 2131427363;
			public const int multiply = 2131427354;
			public const int never = 2131427373;
			public const int none = 2131427348;
			public const int normal = 2131427344;
			public const int notification_background = 2131427702;
			public const int notification_main_column = 2131427696;
			public const int notification_main_column_container = 2131427695;
			public const int parentPanel = 2131427392;
			public const int pbLoadWait = 2131427794;
			public const int pbLoadWait_ProgressBar = 2131427833;
			public const int pbWait = 2131427721;
			public const int point = 2131427617;
			public const int progress_circular = 2131427333;
			public const int progress_horizontal = 2131427334;
			public const int radio = 2131427408;
			public const int radioGroup1 = 2131427524;
			public const int rbIncome = 2131427537;
			public const int rbMonth = 2131427525;
			public const int rbParents = 2131427820;
			public const int rbSchoolTerm = 2131427526;
			public const int rbSpending = 2131427538;
			public const int rbStudent = 2131427819;
			public const int rgAttendClassStatus = 2131427488;
			public const int rgStatus = 2131427818;
			public const int right_icon = 2131427701;
			public const int right_side = 2131427697;
			public const int screen = 2131427355;
			public const int scrollIndicatorDown = 2131427398;
			public const int scrollIndicatorUp = 2131427394;
			public const int scrollView = 2131427395;
			public const int scrollView1 = 2131427647;
			public const int search_badge = 2131427419;
			public const int search_bar = 2131427418;
			public const int search_button = 2131427420;
			public const int search_close_btn = 2131427425;
			public const int search_edit_frame = 2131427421;
			public const int search_go_btn = 2131427427;
			public const int search_mag_icon = 2131427422;
			public const int search_plate = 2131427423;
			public const int search_src_text = 2131427424;
			public const int search_voice_btn = 2131427428;
			public const int select_dialog_listview = 2131427429;
			public const int shortcut = 2131427407;
			public const int showCustom = 2131427349;
			public const int showHome = 2131427350;
			public const int showTitle = 2131427351;
			public const int spAttendClassStatus = 2131427575;
			public const int spCampus = 2131427582;
			public const int spCheck_Date = 2131427476;
			public const int spClasses = 2131427470;
			public const int spCollege_Dep = 2131427522;
			public const int spDataSetID = 2131427628;
			public const int spDataSetID_Back = 2131427458;
			public const int spGrade = 2131427450;
			public const int spGrade_Ranking = 2131427475;
			public const int spLevels = 2131427576;
			public const int spMonth = 2131427527;
			public const int spOffice = 2131427452;
			public const int spProject = 2131427539;
			public const int spQualityTypeMaintenance = 2131427554;
			public const int spRepairMethods = 2131427732;
			public const int spRepairMethodsList = 2131427723;
			public const int spRewardsAndPunishmentsType = 2131427574;
			public const int spRole = 2131427631;
			public const int spRole_Back = 2131427459;
			public const int spSchoolTerm = 2131427528;
			public const int spSection = 2131427495;
			public const int spStoriedBuilding = 2131427584;
			public const int spType = 2131427612;
			public const int spWeeks = 2131427529;
			public const int spYear = 2131427523;
			public const int spacer = 2131427391;
			public const int spcDepCode = 2131427630;
			public const int split_action_bar = 2131427335;
			public const int src_atop = 2131427356;
			public const int src_in = 2131427357;
			public const int src_over = 2131427358;
			public const int status_bar_latest_event_content = 2131427692;
			public const int submenuarrow = 2131427409;
			public const int submit_area = 2131427426;
			public const int tabHost_Select = 2131427466;
			public const int tabMode = 2131427345;
			public const int tag_transition_group = 2131427339;
			public const int tboxAccount_Back = 2131427462;
			public const int tboxID = 2131427634;
			public const int tboxInformation = 2131427613;
			public const int tboxPass = 2131427636;
			public const int tboxTel_Back = 2131427463;
			public const int text = 2131427340;
			public const int text1 = 2131427749;
			public const int text2 = 2131427341;
			public const int textSpacerNoButtons = 2131427397;
			public const int textSpacerNoTitle = 2131427396;
			public const int textView1 = 2131427457;
			public const int textView2 = 2131427446;
			public const int textView4 = 2131427504;
			public const int textView5 = 2131427507;
			public const int time = 2131427698;
			public const int title = 2131427342;
			public const int titleDividerNoCustom = 2131427404;
			public const int title_template = 2131427402;
			public const int top = 2131427376;
			public const int topPanel = 2131427401;
			public const int tv1 = 2131427449;
			public const int tv2 = 2131427451;
			public const int tvAbout = 2131427434;
			public const int tvAttendClassStatus = 2131427469;
			public const int tvCampus = 2131427581;
			public const int tvCause = 2131427489;
			public const int tvClassName = 2131427817;
			public const int tvClasses_Name = 2131427483;
			public const int tvContent = 2131427686;
			public const int tvCoordinateTime = 2131427793;
			public const int tvCoordinateTime_Title = 2131427792;
			public const int tvCurrentStudentInfo = 2131427730;
			public const int tvDate = 2131427719;
			public const int tvDormitory_Title = 2131427588;
			public const int tvFooterView = 2131427615;
			public const int tvFree1 = 2131427650;
			public const int tvFree10 = 2131427677;
			public const int tvFree2 = 2131427653;
			public const int tvFree3 = 2131427656;
			public const int tvFree4 = 2131427659;
			public const int tvFree5 = 2131427662;
			public const int tvFree6 = 2131427665;
			public const int tvFree7 = 2131427668;
			public const int tvFree8 = 2131427671;
			public const int tvFree9 = 2131427674;
			public const int tvGrouping = 2131427830;
			public const int tvHeaderView = 2131427619;
			public const int tvHouseholdRegister = 2131427806;
			public const int tvID_Photo = 2131427773;
			public const int tvIncome = 2131427533;
			public const int tvInstructions = 2131427722;
			public const int tvLabel = 2131427448;
			public const int tvLogin_Error_Info = 2131427623;
			public const int tvMaster = 2131427725;
			public const int tvName = 2131427482;
			public const int tvNoClassStudents = 2131427498;
			public const int tvNumberTheoryToClass = 2131427499;
			public const int tvOriginalStudentID = 2131427801;
			public const int tvPassword = 2131427789;
			public const int tvPriceList = 2131427743;
			public const int tvProfessional_Name = 2131427484;
			public const int tvProject = 2131427645;
			public const int tvProjectCause = 2131427646;
			public const int tvQQ = 2131427440;
			public const int tvQualityTypeMaintenance = 2131427553;
			public const int tvRepairDate = 2131427733;
			public const int tvRepairMethods = 2131427735;
			public const int tvRoleLogin = 2131427633;
			public const int tvRoleLogin_Back = 2131427461;
			public const int tvSection = 2131427468;
			public const int tvSpending = 2131427534;
			public const int tvStoriedBuilding = 2131427583;
			public const int tvStudentID = 2131427568;
			public const int tvStudentInfo = 2131427728;
			public const int tvStudents = 2131427497;
			public const int tvSurplus = 2131427535;
			public const int tvTel = 2131427569;
			public const int tvTitle = 2131427685;
			public const int tvTotalScore = 2131427577;
			public const int tvUri = 2131427444;
			public const int tvUserName = 2131427570;
			public const int tvUserName_Tel = 2131427571;
			public const int tvWeiXin = 2131427803;
			public const int tv_Tel1 = 2131427436;
			public const int tv_Tel2 = 2131427437;
			public const int tvcDepName = 2131427836;
			public const int tvlessonDate = 2131427485;
			public const int uniform = 2131427359;
			public const int unlimited = 2131427709;
			public const int up = 2131427336;
			public const int useLogo = 2131427352;
			public const int viewpage = 2131427616;
			public const int vvJianKong = 2131427832;
			public const int withText = 2131427374;
			public const int wrap_content = 2131427360;
			public const int wvBrowser = 2131427620;
			
			static Id()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public class Integer
		{
			public const int abc_config_activityDefaultDur = 2131492864;
			public const int abc_config_activityShortDur = 2131492865;
			public const int cancel_button_image_alpha = 2131492866;
			public const int config_tooltipAnimTime = 2131492867;
			public const int status_bar_notification_info_maxnum = 2131492868;
			
			static Integer()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
		}
		
		public class Layout
		{
			public const int abc_action_bar_title_item = 2130903040;
			public const int abc_action_bar_up_container = 2130903041;
			public const int abc_action_menu_item_layout = 2130903042;
			public const int abc_action_menu_layout = 2130903043;
			public const int abc_action_mode_bar = 2130903044;
			public const int abc_action_mode_close_item_material = 2130903045;
			public const int abc_activity_chooser_view = 2130903046;
			public const int abc_activity_chooser_view_list_item = 2130903047;
			public const int abc_alert_dialog_button_bar_material = 2130903048;
			public const int abc_alert_dialog_material = 2130903049;
			public const int abc_alert_dialog_title_material = 2130903050;
			public const int abc_dialog_title_material = 2130903051;
			public const int abc_expanded_menu_layout = 2130903052;
			public const int abc_list_menu_item_checkbox = 2130903053;
			public const int abc_list_menu_item_icon = 2130903054;
			public const int abc_list_menu_item_layout = 2130903055;
			public const int abc_list_menu_item_radio = 2130903056;
			public const int abc_popup_menu_header_item_layout = 2130903057;
			public const int abc_popup_menu_item_layout = 2130903058;
			public const int abc_screen_content_include = 2130903059;
			public const int abc_screen_simple = 2130903060;
			public const int abc_screen_simple_overlay_action_mode = 2130903061;
			public const int abc_screen_toolbar = 2130903062;
			public const int abc_search_dropdown_item_icons_2line = 2130903063;
			public const int abc_search_view = 2130903064;
			public const int abc_select_dialog_material = 2130903065;
			public const int About = 2130903066;
			public const int AddressBook = 2130903067;
			public const int BackPass = 2130903068;
			public const int BlackboardCheck = 2130903069;
			public const int CheckOnWorkAttendance_Maintenance = 2130903070;
			public const int CheckOnWorkAttendance_Record = 2130903071;
			public const int ClassAddressBook = 2130903072;
			public const int ClassAttendance_Query = 2130903073;
			public const int ClassesCheck_Query = 2130903074;
			public const int ClassExpense = 2130903075;
			public const int ClassExpenseRecord = 2130903076;
			public const int ClassExpenses = 2130903077;
			public const int ClassroomDynamics = 2130903078;
			public const int ClassroomHealthCheck = 2130903079;
			public const int ConductGradeStudents_Query = 2130903080;
			public const int CurriculumTable = 2130903081;
			public const int DailyDuty = 2130903082;
			public const int DepartmentOfThePhone = 2130903083;
			public const int DormitoryHealthCheck = 2130903084;
			public const int DormitoryInformationQuery = 2130903085;
			public const int EmploymentStatistics = 2130903086;
			public const int Feedback = 2130903087;
			public const int FooterView = 2130903088;
			public const int Guide = 2130903089;
			public const int HeaderView = 2130903090;
			public const int Internalbrowser = 2130903091;
			public const int LeagueClass = 2130903092;
			public const int ListView_ClassroomHealthCheck_adapter = 2130903093;
			public const int Login_Error_Info = 2130903094;
			public const int LookPhoto = 2130903095;
			public const int Main = 2130903096;
			public const int MaterialReport = 2130903097;
			public const int MenuMain = 2130903098;
			public const int Message = 2130903099;
			public const int notification_action = 2130903100;
			public const int notification_action_tombstone = 2130903101;
			public const int notification_media_action = 2130903102;
			public const int notification_media_cancel_action = 2130903103;
			public const int notification_template_big_media = 2130903104;
			public const int notification_template_big_media_custom = 2130903105;
			public const int notification_template_big_media_narrow = 2130903106;
			public const int notification_template_big_media_narrow_custom = 2130903107;
			public const int notification_template_custom_big = 2130903108;
			public const int notification_template_icon_group = 2130903109;
			public const int notification_template_lines_media = 2130903110;
			public const int notification_template_media = 2130903111;
			public const int notification_template_media_custom = 2130903112;
			public const int notification_template_part_chronometer = 2130903113;
			public const int notification_template_part_time = 2130903114;
			public const int Permissions_Setup = 2130903115;
			public const int PositionReport = 2130903116;
			public const int PropertyManagementService = 2130903117;
			public const int PsychologicalCourseCheck = 2130903118;
			public const int Remind = 2130903119;
			public const int select_dialog_item_material = 2130903120;
			public const int select_dialog_multichoice_material = 2130903121;
			public const int select_dialog_singlechoice_material = 2130903122;
			public const int Spinner = 2130903123;
			public const int Spinner_Dropdown = 2130903124;
			public const int StudentApplicationReview = 2130903125;
			public const int StudentCommonlyQualityEvaluation_Maintenance = 2130903126;
			public const int StudentConductRecords = 2130903127;
			public const int StudentInformation = 2130903128;
			public const int StudentInformation_Query = 2130903129;
			public const int StudentMaintenance = 2130903130;
			public const int support_simple_spinner_dropdown_item = 2130903131;
			public const int ToCallInfo = 2130903132;
			public const int tooltip = 2130903133;
			public const int VideoMonitoring = 2130903134;
			public const int WorkerMaintenance = 2130903135;
			
			static Layout()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public class Menu
		{
			public const int actionMenu = 2131558400;
			
			static Menu()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu()
			{
			}
		}
		
		public class String
		{
			public const int ApplicationName = 2131099684;
			public const int M1 = 2131099685;
			public const int M10 = 2131099694;
			public const int M11 = 2131099695;
			public const int M12 = 2131099696;
			public const int M13 = 2131099697;
			public const int M14 = 2131099698;
			public const int M15 = 2131099699;
			public const int M16 = 2131099700;
			public const int M17 = 2131099701;
			public const int M18 = 2131099702;
			public const int M19 = 2131099703;
			public const int M2 = 2131099686;
			public const int M20 = 2131099704;
			public const int M21 = 2131099705;
			public const int M22 = 2131099706;
			public const int M23 = 2131099707;
			public const int M24 = 2131099708;
			public const int M25 = 2131099709;
			public const int M26 = 2131099710;
			public const int M27 = 2131099711;
			public const int M28 = 2131099712;
			public const int M29 = 2131099713;
			public const int M3 = 2131099687;
			public const int M30 = 2131099714;
			public const int M31 = 2131099715;
			public const int M32 = 2131099716;
			public const int M33 = 2131099717;
			public const int M34 = 2131099718;
			public const int M35 = 2131099719;
			public const int M36 = 2131099720;
			public const int M37 = 2131099721;
			public const int M4 = 2131099688;
			public const int M5 = 2131099689;
			public const int M6 = 2131099690;
			public const int M7 = 2131099691;
			public const int M8 = 2131099692;
			public const int M9 = 2131099693;
			public const int abc_action_bar_home_description = 2131099648;
			public const int abc_action_bar_up_description = 2131099649;
			public const int abc_action_menu_overflow_description = 2131099650;
			public const int abc_action_mode_done = 2131099651;
			public const int abc_activity_chooser_view_see_all = 2131099652;
			public const int abc_activitychooserview_choose_application = 2131099653;
			public const int abc_capital_off = 2131099654;
			public const int abc_capital_on = 2131099655;
			public const int abc_font_family_body_1_material = 2131099666;
			public const int abc_font_family_body_2_material = 2131099667;
			public const int abc_font_family_button_material = 2131099668;
			public const int abc_font_family_caption_material = 2131099669;
			public const int abc_font_family_display_1_material = 2131099670;
			public const int abc_font_family_display_2_material = 2131099671;
			public const int abc_font_family_display_3_material = 2131099672;
			public const int abc_font_family_display_4_material = 2131099673;
			public const int abc_font_family_headline_material = 2131099674;
			public const int abc_font_family_menu_material = 2131099675;
			public const int abc_font_family_subhead_material = 2131099676;
			public const int abc_font_family_title_material = 2131099677;
			public const int abc_search_hint = 2131099656;
			public const int abc_searchview_description_clear = 2131099657;
			public const int abc_searchview_description_query = 2131099658;
			public const int abc_searchview_description_search = 2131099659;
			public const int abc_searchview_description_submit = 2131099660;
			public const int abc_searchview_description_voice = 2131099661;
			public const int abc_shareactionprovider_share_with = 2131099662;
			public const int abc_shareactionprovider_share_with_application = 2131099663;
			public const int abc_toolbar_collapse_description = 2131099664;
			public const int jg_channel_name_p_default = 2131099682;
			public const int jg_channel_name_p_high = 2131099683;
			public const int jg_channel_name_p_low = 2131099681;
			public const int jg_channel_name_p_min = 2131099680;
			public const int library_name = 2131099679;
			public const int menu_About = 2131099725;
			public const int menu_Feedback = 2131099724;
			public const int menu_Login = 2131099722;
			public const int menu_permissions = 2131099723;
			public const int status_bar_notification_info_overflow = 2131099678;
			public const int search_menu_title = 2131099665;
			
			static String()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public class Style
		{
			public const int AlertDialog = 2131231077;
			public const int AlertDialog_AppCompat = 2131230869;
			public const int AlertDialog_AppCompat_Light = 2131230870;
			public const int Animation_AppCompat_Dialog = 2131230871;
			public const int Animation_AppCompat_DropDownUp = 2131230872;
			public const int Animation_AppCompat_Tooltip = 2131230873;
			public const int AppTheme = 2131231075;
			public const int AppTheme_NoActionBar = 2131231076;
			public const int Base_AlertDialog_AppCompat = 2131230874;
			public const int Base_AlertDialog_AppCompat_Light = 2131230875;
			public const int Base_Animation_AppCompat_Dialog = 2131230876;
			public const int Base_Animation_AppCompat_DropDownUp = 2131230877;
			public const int Base_Animation_AppCompat_Tooltip = 2131230878;
			public const int Base_DialogWindowTitle_AppCompat = 2131230879;
			public const int Base_DialogWindowTitleBackground_AppCompat = 2131230880;
			public const int Base_TextAppearance_AppCompat = 2131230777;
			public const int Base_TextAppearance_AppCompat_Body1 = 2131230778;
			public const int Base_TextAppearance_AppCompat_Body2 = 2131230779;
			public const int Base_TextAppearance_AppCompat_Button = 2131230759;
			public const int Base_TextAppearance_AppCompat_Caption = 2131230780;
			public const int Base_TextAppearance_AppCompat_Display1 = 2131230781;
			public const int Base_TextAppearance_AppCompat_Display2 = 2131230782;
			public const int Base_TextAppearance_AppCompat_Display3 = 2131230783;
			public const int Base_TextAppearance_AppCompat_Display4 = 2131230784;
			public const int Base_TextAppearance_AppCompat_Headline = 2131230785;
			public const int Base_TextAppearance_AppCompat_Inverse = 2131230731;
			public const int Base_TextAppearance_AppCompat_Large = 2131230786;
			public const int Base_TextAppearance_AppCompat_Large_Inverse = 2131230732;
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131230787;
			public const int Base_TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131230788;
			public const int Base_TextAppearance_AppCompat_Medium = 2131230789;
			public const int Base_TextAppearance_AppCompat_Medium_Inverse = 2131230733;
			public const int Base_TextAppearance_AppCompat_Menu = 2131230790;
			public const int Base_TextAppearance_AppCompat_SearchResult = 2131230881;
			public const int Base_TextAppearance_AppCompat_SearchResult_Subtitle = 2131230791;
			public const int Base_TextAppearance_AppCompat_SearchResult_Title = 2131230792;
			public const int Base_TextAppearance_AppCompat_Small = 2131230793;
			public const int Base_TextAppearance_AppCompat_Small_Inverse = 2131230734;
			public const int Base_TextAppearance_AppCompat_Subhead = 2131230794;
			public const int Base_TextAppearance_AppCompat_Subhead_Inverse = 2131230735;
			public const int Base_TextAppearance_AppCompat_Title = 2131230795;
			public const int Base_TextAppearance_AppCompat_Title_Inverse = 2131230736;
			public const int Base_TextAppearance_AppCompat_Tooltip = 2131230882;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131230854;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131230796;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131230797;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title = 2131230798;
			public const int Base_TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131230799;
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131230800;
			public const int Base_TextAppearance_AppCompat_Widget_ActionMode_Title = 2131230801;
			public const int Base_TextAppearance_AppCompat_Widget_Button = 2131230802;
			public const int Base_TextAppearance_AppCompat_Widget_Button_Borderless_Colored = 2131230861;
			public const int Base_TextAppearance_AppCompat_Widget_Button_Colored = 2131230862;
			public const int Base_TextAppearance_AppCompat_Widget_Button_Inverse = 2131230855;
			public const int Base_TextAppearance_AppCompat_Widget_DropDownItem = 2131230883;
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Header = 2131230803;
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131230804;
			public const int Base_TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131230805;
			public const int Base_TextAppearance_AppCompat_Widget_Switch = 2131230806;
			public const int Base_TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131230807;
			public const int Base_TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131230884;
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131230808;
			public const int Base_TextAppearance_Widget_AppCompat_Toolbar_Title = 2131230809;
			public const int Base_Theme_AppCompat = 2131230810;
			public const int Base_Theme_AppCompat_CompactMenu = 2131230885;
			public const int Base_Theme_AppCompat_Dialog = 2131230737;
			public const int Base_Theme_AppCompat_Dialog_Alert = 2131230738;
			public const int Base_Theme_AppCompat_Dialog_FixedSize = 2131230886;
			public const int Base_Theme_AppCompat_Dialog_MinWidth = 2131230739;
			public const int Base_Theme_AppCompat_DialogWhenLarge = 2131230721;
			public const int Base_Theme_AppCompat_Light = 2131230811;
			public const int Base_Theme_AppCompat_Light_DarkActionBar = 2131230887;
			public const int Base_Theme_AppCompat_Light_Dialog = 2131230740;
			public const int Base_Theme_AppCompat_Light_Dialog_Alert = 2131230741;
			public const int Base_Theme_AppCompat_Light_Dialog_FixedSize = 2131230888;
			public const int Base_Theme_AppCompat_Light_Dialog_MinWidth = 2131230742;
			public const int Base_Theme_AppCompat_Light_DialogWhenLarge = 2131230722;
			public const int Base_ThemeOverlay_AppCompat = 2131230889;
			public const int Base_ThemeOverlay_AppCompat_ActionBar = 2131230890;
			public const int Base_ThemeOverlay_AppCompat_Dark = 2131230891;
			public const int Base_ThemeOverlay_AppCompat_Dark_ActionBar = 2131230892;
			public const int Base_ThemeOverlay_AppCompat_Dialog = 2131230743;
			public const int Base_ThemeOverlay_AppCompat_Dialog_Alert = 2131230744;
			public const int Base_ThemeOverlay_AppCompat_Light = 2131230893;
			public const int Base_V11_Theme_AppCompat_Dialog = 2131230745;
			public const int Base_V11_Theme_AppCompat_Light_Dialog = 2131230746;
			public const int Base_V11_ThemeOverlay_AppCompat_Dialog = 2131230747;
			public const int Base_V12_Widget_AppCompat_AutoCompleteTextView = 2131230755;
			public const int Base_V12_Widget_AppCompat_EditText = 2131230756;
			public const int Base_V21_Theme_AppCompat = 2131230812;
			public const int Base_V21_Theme_AppCompat_Dialog = 2131230813;
			public const int Base_V21_Theme_AppCompat_Light = 2131230814;
			public const int Base_V21_Theme_AppCompat_Light_Dialog = 2131230815;
			public const int Base_V21_ThemeOverlay_AppCompat_Dialog = 2131230816;
			public const int Base_V22_Theme_AppCompat = 2131230852;
			public const int Base_V22_Theme_AppCompat_Light = 2131230853;
			public const int Base_V23_Theme_AppCompat = 2131230856;
			public const int Base_V23_Theme_AppCompat_Light = 2131230857;
			public const int Base_V26_Theme_AppCompat = 2131230865;
			public const int Base_V26_Theme_AppCompat_Light = 2131230866;
			public const int Base_V26_Widget_AppCompat_Toolbar = 2131230867;
			public const int Base_V7_Theme_AppCompat = 2131230894;
			public const int Base_V7_Theme_AppCompat_Dialog = 2131230895;
			public const int Base_V7_Theme_AppCompat_Light = 2131230896;
			public const int Base_V7_Theme_AppCompat_Light_Dialog = 2131230897;
			public const int Base_V7_ThemeOverlay_AppCompat_Dialog = 2131230898;
			public const int Base_V7_Widget_AppCompat_AutoCompleteTextView = 2131230899;
			public const int Base_V7_Widget_AppCompat_EditText = 2131230900;
			public const int Base_V7_Widget_AppCompat_Toolbar = 2131230901;
			public const int Base_Widget_AppCompat_ActionBar = 2131230902;
			public const int Base_Widget_AppCompat_ActionBar_Solid = 2131230903;
			public const int Base_Widget_AppCompat_ActionBar_TabBar = 2131230904;
			public const int Base_Widget_AppCompat_ActionBar_TabText = 2131230817;
			public const int Base_Widget_AppCompat_ActionBar_TabView = 2131230818;
			public const int Base_Widget_AppCompat_ActionButton = 2131230819;
			public const int Base_Widget_AppCompat_ActionButton_CloseMode = 2131230820;
			public const int Base_Widget_AppCompat_ActionButton_Overflow = 2131230821;
			public const int Base_Widget_AppCompat_ActionMode = 2131230905;
			public const int Base_Widget_AppCompat_ActivityChooserView = 2131230906;
			public const int Base_Widget_AppCompat_AutoCompleteTextView = 2131230757;
			public const int Base_Widget_AppCompat_Button = 2131230822;
			public const int Base_Widget_AppCompat_Button_Borderless = 2131230823;
			public const int Base_Widget_AppCompat_Button_Borderless_Colored = 2131230824;
			public const int Base_Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131230907;
			public const int Base_Widget_AppCompat_Button_Colored = 2131230858;
			public const int Base_Widget_AppCompat_Button_Small = 2131230825;
			public const int Base_Widget_AppCompat_ButtonBar = 2131230826;
			public const int Base_Widget_AppCompat_ButtonBar_AlertDialog = 2131230908;
			public const int Base_Widget_AppCompat_CompoundButton_CheckBox = 2131230827;
			public const int Base_Widget_AppCompat_CompoundButton_RadioButton = 2131230828;
			public const int Base_Widget_AppCompat_CompoundButton_Switch = 2131230909;
			public const int Base_Widget_AppCompat_DrawerArrowToggle = 2131230720;
			public const int Base_Widget_AppCompat_DrawerArrowToggle_Common = 2131230910;
			public const int Base_Widget_AppCompat_DropDownItem_Spinner = 2131230829;
			public const int Base_Widget_AppCompat_EditText = 2131230758;
			public const int Base_Widget_AppCompat_ImageButton = 2131230830;
			public const int Base_Widget_AppCompat_Light_ActionBar = 2131230911;
			public const int Base_Widget_AppCompat_Light_ActionBar_Solid = 2131230912;
			public const int Base_Widget_AppCompat_Light_ActionBar_TabBar = 2131230913;
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText = 2131230831;
			public const int Base_Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131230832;
			public const int Base_Widget_AppCompat_Light_ActionBar_TabView = 2131230833;
			public const int Base_Widget_AppCompat_Light_PopupMenu = 2131230834;
			public const int Base_Widget_AppCompat_Light_PopupMenu_Overflow = 2131230835;
			public const int Base_Widget_AppCompat_ListMenuView = 2131230914;
			public const int Base_Widget_AppCompat_ListPopupWindow = 2131230836;
			public const int Base_Widget_AppCompat_ListView = 2131230837;
			public const int Base_Widget_AppCompat_ListView_DropDown = 2131230838;
			public const int Base_Widget_AppCompat_ListView_Menu = 2131230839;
			public const int Base_Widget_AppCompat_PopupMenu = 2131230840;
			public const int Base_Widget_AppCompat_PopupMenu_Overflow = 2131230841;
			public const int Base_Widget_AppCompat_PopupWindow = 2131230915;
			public const int Base_Widget_AppCompat_ProgressBar = 2131230748;
			public const int Base_Widget_AppCompat_ProgressBar_Horizontal = 2131230749;
			public const int Base_Widget_AppCompat_RatingBar = 2131230842;
			public const int Base_Widget_AppCompat_RatingBar_Indicator = 2131230859;
			public const int Base_Widget_AppCompat_RatingBar_Small = 2131230860;
			public const int Base_Widget_AppCompat_SearchView = 2131230916;
			public const int Base_Widget_AppCompat_SearchView_ActionBar = 2131230917;
			public const int Base_Widget_AppCompat_SeekBar = 2131230843;
			public const int Base_Widget_AppCompat_SeekBar_Discrete = 2131230918;
			public const int Base_Widget_AppCompat_Spinner = 2131230844;
			public const int Base_Widget_AppCompat_Spinner_Underlined = 2131230723;
			public const int Base_Widget_AppCompat_TextView_SpinnerItem = 2131230845;
			public const int Base_Widget_AppCompat_Toolbar = 2131230868;
			public const int Base_Widget_AppCompat_Toolbar_Button_Navigation = 2131230846;
			public const int MyDialogStyle = 2131231074;
			public const int Platform_AppCompat = 2131230750;
			public const int Platform_AppCompat_Light = 2131230751;
			public const int Platform_ThemeOverlay_AppCompat = 2131230847;
			public const int Platform_ThemeOverlay_AppCompat_Dark = 2131230848;
			public const int Platform_ThemeOverlay_AppCompat_Light = 2131230849;
			public const int Platform_V11_AppCompat = 2131230752;
			public const int Platform_V11_AppCompat_Light = 2131230753;
			public const int Platform_V14_AppCompat = 2131230760;
			public const int Platform_V14_AppCompat_Light = 2131230761;
			public const int Platform_V21_AppCompat = 2131230850;
			public const int Platform_V21_AppCompat_Light = 2131230851;
			public const int Platform_V25_AppCompat = 2131230863;
			public const int Platform_V25_AppCompat_Light = 2131230864;
			public const int Platform_Widget_AppCompat_Spinner = 2131230754;
			public const int RtlOverlay_DialogWindowTitle_AppCompat = 2131230763;
			public const int RtlOverlay_Widget_AppCompat_ActionBar_TitleItem = 2131230764;
			public const int RtlOverlay_Widget_AppCompat_DialogTitle_Icon = 2131230765;
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem = 2131230766;
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_InternalGroup = 2131230767;
			public const int RtlOverlay_Widget_AppCompat_PopupMenuItem_Text = 2131230768;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown = 2131230769;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon1 = 2131230770;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Icon2 = 2131230771;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Query = 2131230772;
			public const int RtlOverlay_Widget_AppCompat_Search_DropDown_Text = 2131230773;
			public const int RtlOverlay_Widget_AppCompat_SearchView_MagIcon = 2131230774;
			public const int RtlUnderlay_Widget_AppCompat_ActionButton = 2131230775;
			public const int RtlUnderlay_Widget_AppCompat_ActionButton_Overflow = 2131230776;
			public const int TextAppearance_AppCompat = 2131230919;
			public const int TextAppearance_AppCompat_Body1 = 2131230920;
			public const int TextAppearance_AppCompat_Body2 = 2131230921;
			public const int TextAppearance_AppCompat_Button = 2131230922;
			public const int TextAppearance_AppCompat_Caption = 2131230923;
			public const int TextAppearance_AppCompat_Display1 = 2131230924;
			public const int TextAppearance_AppCompat_Display2 = 2131230925;
			public const int TextAppearance_AppCompat_Display3 = 2131230926;
			public const int TextAppearance_AppCompat_Display4 = 2131230927;
			public const int TextAppearance_AppCompat_Headline = 2131230928;
			public const int TextAppearance_AppCompat_Inverse = 2131230929;
			public const int TextAppearance_AppCompat_Large = 2131230930;
			public const int TextAppearance_AppCompat_Large_Inverse = 2131230931;
			public const int TextAppearance_AppCompat_Light_SearchResult_Subtitle = 2131230932;
			public const int TextAppearance_AppCompat_Light_SearchResult_Title = 2131230933;
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Large = 2131230934;
			public const int TextAppearance_AppCompat_Light_Widget_PopupMenu_Small = 2131230935;
			public const int TextAppearance_AppCompat_Medium = 2131230936;
			public const int TextAppearance_AppCompat_Medium_Inverse = 2131230937;
			public const int TextAppearance_AppCompat_Menu = 2131230938;
			public const int TextAppearance_AppCompat_SearchResult_Subtitle = 2131230939;
			public const int TextAppearance_AppCompat_SearchResult_Title = 2131230940;
			public const int TextAppearance_AppCompat_Small = 2131230941;
			public const int TextAppearance_AppCompat_Small_Inverse = 2131230942;
			public const int TextAppearance_AppCompat_Subhead = 2131230943;
			public const int TextAppearance_AppCompat_Subhead_Inverse = 2131230944;
			public const int TextAppearance_AppCompat_Title = 2131230945;
			public const int TextAppearance_AppCompat_Title_Inverse = 2131230946;
			public const int TextAppearance_AppCompat_Tooltip = 2131230762;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Menu = 2131230947;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle = 2131230948;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Subtitle_Inverse = 2131230949;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title = 2131230950;
			public const int TextAppearance_AppCompat_Widget_ActionBar_Title_Inverse = 2131230951;
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle = 2131230952;
			public const int TextAppearance_AppCompat_Widget_ActionMode_Subtitle_Inverse = 2131230953;
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title = 2131230954;
			public const int TextAppearance_AppCompat_Widget_ActionMode_Title_Inverse = 2131230955;
			public const int TextAppearance_AppCompat_Widget_Button = 2131230956;
			public const int TextAppearance_AppCompat_Widget_Button_Borderless_Colored = 2131230957;
			public const int TextAppearance_AppCompat_Widget_Button_Colored = 2131230958;
			public const int TextAppearance_AppCompat_Widget_Button_Inverse = 2131230959;
			public const int TextAppearance_AppCompat_Widget_DropDownItem = 2131230960;
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Header = 2131230961;
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Large = 2131230962;
			public const int TextAppearance_AppCompat_Widget_PopupMenu_Small = 2131230963;
			public const int TextAppearance_AppCompat_Widget_Switch = 2131230964;
			public const int TextAppearance_AppCompat_Widget_TextView_SpinnerItem = 2131230965;
			public const int TextAppearance_Compat_Notification = 2131231067;
			public const int TextAppearance_Compat_Notification_Info = 2131231068;
			public const int TextAppearance_Compat_Notification_Info_Media = 2131231062;
			public const int TextAppearance_Compat_Notification_Line2 = 2131231073;
			public const int TextAppearance_Compat_Notification_Line2_Media = 2131231066;
			public const int TextAppearance_Compat_Notification_Media = 2131231063;
			public const int TextAppearance_Compat_Notification_Time = 2131231069;
			public const int TextAppearance_Compat_Notification_Time_Media = 2131231064;
			public const int TextAppearance_Compat_Notification_Title = 2131231070;
			public const int TextAppearance_Compat_Notification_Title_Media = 2131231065;
			public const int TextAppearance_Widget_AppCompat_ExpandedMenu_Item = 2131230966;
			public const int TextAppearance_Widget_AppCompat_Toolbar_Subtitle = 2131230967;
			public const int TextAppearance_Widget_AppCompat_Toolbar_Title = 2131230968;
			public const int Theme_AppCompat = 2131230969;
			public const int Theme_AppCompat_CompactMenu = 2131230970;
			public const int Theme_AppCompat_DayNight = 2131230724;
			public const int Theme_AppCompat_DayNight_DarkActionBar = 2131230725;
			public const int Theme_AppCompat_DayNight_Dialog = 2131230726;
			public const int Theme_AppCompat_DayNight_Dialog_Alert = 2131230727;
			public const int Theme_AppCompat_DayNight_Dialog_MinWidth = 2131230728;
			public const int Theme_AppCompat_DayNight_DialogWhenLarge = 2131230729;
			public const int Theme_AppCompat_DayNight_NoActionBar = 2131230730;
			public const int Theme_AppCompat_Dialog = 2131230971;
			public const int Theme_AppCompat_Dialog_Alert = 2131230972;
			public const int Theme_AppCompat_Dialog_MinWidth = 2131230973;
			public const int Theme_AppCompat_DialogWhenLarge = 2131230974;
			public const int Theme_AppCompat_Light = 2131230975;
			public const int Theme_AppCompat_Light_DarkActionBar = 2131230976;
			public const int Theme_AppCompat_Light_Dialog = 2131230977;
			public const int Theme_AppCompat_Light_Dialog_Alert = 2131230978;
			public const int Theme_AppCompat_Light_Dialog_MinWidth = 2131230979;
			public const int Theme_AppCompat_Light_DialogWhenLarge = 2131230980;
			public const int Theme_AppCompat_Light_NoActionBar = 2131230981;
			public const int Theme_AppCompat_NoActionBar = 2131230982;
			public const int ThemeOverlay_AppCompat = 2131230983;
			public const int ThemeOverlay_AppCompat_ActionBar = 2131230984;
			public const int ThemeOverlay_AppCompat_Dark = 2131230985;
			public const int ThemeOverlay_AppCompat_Dark_ActionBar = 2131230986;
			public const int ThemeOverlay_AppCompat_Dialog = 2131230987;
			public const int ThemeOverlay_AppCompat_Dialog_Alert = 2131230988;
			public const int ThemeOverlay_AppCompat_Light = 2131230989;
			public const int Widget_AppCompat_ActionBar = 2131230990;
			public const int Widget_AppCompat_ActionBar_Solid = 2131230991;
			public const int Widget_AppCompat_ActionBar_TabBar = 2131230992;
			public const int Widget_AppCompat_ActionBar_TabText = 2131230993;
			public const int Widget_AppCompat_ActionBar_TabView = 2131230994;
			public const int Widget_AppCompat_ActionButton = 2131230995;
			public const int Widget_AppCompat_ActionButton_CloseMode = 2131230996;
			public const int Widget_AppCompat_ActionButton_Overflow = 2131230997;
			public const int Widget_AppCompat_ActionMode = 2131230998;
			public const int Widget_AppCompat_ActivityChooserView = 2131230999;
			public const int Widget_AppCompat_AutoCompleteTextView = 2131231000;
			public const int Widget_AppCompat_Button = 2131231001;
			public const int Widget_AppCompat_Button_Borderless = 2131231002;
			public const int Widget_AppCompat_Button_Borderless_Colored = 2131231003;
			public const int Widget_AppCompat_Button_ButtonBar_AlertDialog = 2131231004;
			public const int Widget_AppCompat_Button_Colored = 2131231005;
			public const int Widget_AppCompat_Button_Small = 2131231006;
			public const int Widget_AppCompat_ButtonBar = 2131231007;
			public const int Widget_AppCompat_ButtonBar_AlertDialog = 2131231008;
			public const int Widget_AppCompat_CompoundButton_CheckBox = 2131231009;
			public const int Widget_AppCompat_CompoundButton_RadioButton = 2131231010;
			public const int Widget_AppCompat_CompoundButton_Switch = 2131231011;
			public const int Widget_AppCompat_DrawerArrowToggle = 2131231012;
			public const int Widget_AppCompat_DropDownItem_Spinner = 2131231013;
			public const int Widget_AppCompat_EditText = 2131231014;
			public const int Widget_AppCompat_ImageButton = 2131231015;
			public const int Widget_AppCompat_Light_ActionBar = 2131231016;
			public const int Widget_AppCompat_Light_ActionBar_Solid = 2131231017;
			public const int Widget_AppCompat_Light_ActionBar_Solid_Inverse = 2131231018;
			public const int Widget_AppCompat_Light_ActionBar_TabBar = 2131231019;
			public const int Widget_AppCompat_Light_ActionBar_TabBar_Inverse = 2131231020;
			public const int Widget_AppCompat_Light_ActionBar_TabText = 2131231021;
			public const int Widget_AppCompat_Light_ActionBar_TabText_Inverse = 2131231022;
			public const int Widget_AppCompat_Light_ActionBar_TabView = 2131231023;
			public const int Widget_AppCompat_Light_ActionBar_TabView_Inverse = 2131231024;
			public const int Widget_AppCompat_Light_ActionButton = 2131231025;
			public const int Widget_AppCompat_Light_ActionButton_CloseMode = 2131231026;
			public const int Widget_AppCompat_Light_ActionButton_Overflow = 2131231027;
			public const int Widget_AppCompat_Light_ActionMode_Inverse = 2131231028;
			public const int Widget_AppCompat_Light_ActivityChooserView = 2131231029;
			public const int Widget_AppCompat_Light_AutoCompleteTextView = 2131231030;
			public const int Widget_AppCompat_Light_DropDownItem_Spinner = 2131231031;
			public const int Widget_AppCompat_Light_ListPopupWindow = 2131231032;
			public const int Widget_AppCompat_Light_ListView_DropDown = 2131231033;
			public const int Widget_AppCompat_Light_PopupMenu = 2131231034;
			public const int Widget_AppCompat_Light_PopupMenu_Overflow = 2131231035;
			public const int Widget_AppCompat_Light_SearchView = 2131231036;
			public const int Widget_AppCompat_Light_Spinner_DropDown_ActionBar = 2131231037;
			public const int Widget_AppCompat_ListMenuView = 2131231038;
			public const int Widget_AppCompat_ListPopupWindow = 2131231039;
			public const int Widget_AppCompat_ListView = 2131231040;
			public const int Widget_AppCompat_ListView_DropDown = 2131231041;
			public const int Widget_AppCompat_ListView_Menu = 2131231042;
			public const int Widget_AppCompat_PopupMenu = 2131231043;
			public const int Widget_AppCompat_PopupMenu_Overflow = 2131231044;
			public const int Widget_AppCompat_PopupWindow = 2131231045;
			public const int Widget_AppCompat_ProgressBar = 2131231046;
			public const int Widget_AppCompat_ProgressBar_Horizontal = 2131231047;
			public const int Widget_AppCompat_RatingBar = 2131231048;
			public const int Widget_AppCompat_RatingBar_Indicator = 2131231049;
			public const int Widget_AppCompat_RatingBar_Small = 2131231050;
			public const int Widget_AppCompat_SearchView = 2131231051;
			public const int Widget_AppCompat_SearchView_ActionBar = 2131231052;
			public const int Widget_AppCompat_SeekBar = 2131231053;
			public const int Widget_AppCompat_SeekBar_Discrete = 2131231054;
			public const int Widget_AppCompat_Spinner = 2131231055;
			public const int Widget_AppCompat_Spinner_DropDown = 2131231056;
			public const int Widget_AppCompat_Spinner_DropDown_ActionBar = 2131231057;
			public const int Widget_AppCompat_Spinner_Underlined = 2131231058;
			public const int Widget_AppCompat_TextView_SpinnerItem = 2131231059;
			public const int Widget_AppCompat_Toolbar = 2131231060;
			public const int Widget_AppCompat_Toolbar_Button_Navigation = 2131231061;
			public const int Widget_Compat_NotificationActionContainer = 2131231071;
			public const int Widget_Compat_NotificationActionText = 2131231072;
			
			static Style()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public class Xml
		{
			public const int Adapter_Check_2 = 2131034112;
			public const int Adapter_Check_3 = 2131034113;
			public const int Adapter_CheckOnWorkAttendance_Maintenance = 2131034114;
			public const int Adapter_CheckOnWorkAttendance_Record = 2131034115;
			public const int Adapter_ClassAttendance_Query_1 = 2131034116;
			public const int Adapter_ClassAttendance_Query_2 = 2131034117;
			public const int Adapter_ClassAttendance_Query_3 = 2131034118;
			public const int Adapter_ClassExpenses = 2131034119;
			public const int Adapter_ClassroomDynamics = 2131034120;
			public const int Adapter_ConductGradeStudents_Query_1 = 2131034121;
			public const int Adapter_ConductGradeStudents_Query_2 = 2131034122;
			public const int Adapter_ConductGradeStudents_Query_3 = 2131034123;
			public const int Adapter_ConductGradeStudents_Query_4 = 2131034124;
			public const int Adapter_DailyDuty = 2131034125;
			public const int Adapter_DepartmentOfThePhone = 2131034126;
			public const int Adapter_DormitoryHealthCheck_2 = 2131034127;
			public const int Adapter_DormitoryInformationQuery = 2131034128;
			public const int Adapter_EmploymentStatistics = 2131034129;
			public const int Adapter_PropertyManagementService_1 = 2131034130;
			public const int Adapter_PropertyManagementService_2 = 2131034131;
			public const int Adapter_StudentApplicationReview = 2131034132;
			public const int Adapter_StudentCommonlyQualityEvaluation_Maintenance = 2131034133;
			public const int Adapter_StudentInformation_Query = 2131034134;
			public const int file_paths = 2131034135;
			
			static Xml()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
		
		public class Styleable
		{
			public static int[] ActionBar = new int[] {
					2130771969, 2130771971, 2130771972, 2130771973, 2130771974, 2130771975, 2130771976, 2130771977, 2130771978, 2130771979,
					2130771980, 2130771981, 2130771982, 2130771983, 2130771984, 2130771985, 2130771986, 2130771987, 2130771988, 2130771989,
					2130771990, 2130771991, 2130771992, 2130771993, 2130771994, 2130771995, 2130771996, 2130771997, 2130772067};
			public const int ActionBar_background = 10;
			public const int ActionBar_backgroundSplit = 12;
			public const int ActionBar_backgroundStacked = 11;
			public const int ActionBar_contentInsetEnd = 21;
			public const int ActionBar_contentInsetEndWithActions = 25;
			public const int ActionBar_contentInsetLeft = 22;
			public const int ActionBar_contentInsetRight = 23;
			public const int ActionBar_contentInsetStart = 20;
			public const int ActionBar_contentInsetStartWithNavigation = 24;
			public const int ActionBar_customNavigationLayout = 13;
			public const int ActionBar_displayOptions = 3;
			public const int ActionBar_divider = 9;
			public const int ActionBar_elevation = 26;
			public const int ActionBar_height = 0;
			public const int ActionBar_hideOnContentScroll = 19;
			public const int ActionBar_homeAsUpIndicator = 28;
			public const int ActionBar_homeLayout = 14;
			public const int ActionBar_icon = 7;
			public const int ActionBar_indeterminateProgressStyle = 16;
			public const int ActionBar_itemPadding = 18;
			public const int ActionBar_logo = 8;
			public const int ActionBar_navigationMode = 2;
			public const int ActionBar_popupTheme = 27;
			public const int ActionBar_progressBarPadding = 17;
			public const int ActionBar_progressBarStyle = 15;
			public const int ActionBar_subtitle = 4;
			public const int ActionBar_subtitleTextStyle = 6;
			public const int ActionBar_title = 1;
			public const int ActionBar_titleTextStyle = 5;
			public static int[] ActionBarLayout = new int[] {
					16842931};
			public const int ActionBarLayout_android_layout_gravity = 0;
			public static int[] ActionMenuItemView = new int[] {
					16843071};
			public const int ActionMenuItemView_android_minWidth = 0;
			public static int[] ActionMenuView;
			public static int[] ActionMode = new int[] {
					2130771969, 2130771975, 2130771976, 2130771980, 2130771982, 2130771998};
			public const int ActionMode_background = 3;
			public const int ActionMode_backgroundSplit = 4;
			public const int ActionMode_closeItemLayout = 5;
			public const int ActionMode_height = 0;
			public const int ActionMode_subtitleTextStyle = 2;
			public const int ActionMode_titleTextStyle = 1;
			public static int[] ActivityChooserView = new int[] {
					2130771999, 2130772000};
			public const int ActivityChooserView_expandActivityOverflowButtonDrawable = 1;
			public const int ActivityChooserView_initialActivityCount = 0;
			public static int[] AlertDialog = new int[] {
					16842994, 2130772001, 2130772002, 2130772003, 2130772004, 2130772005, 2130772006};
			public const int AlertDialog_android_layout = 0;
			public const int AlertDialog_buttonPanelSideLayout = 1;
			public const int AlertDialog_listItemLayout = 5;
			public const int AlertDialog_listLayout = 2;
			public const int AlertDialog_multiChoiceItemLayout = 3;
			public const int AlertDialog_showTitle = 6;
			public const int AlertDialog_singleChoiceItemLayout = 4;
			public static int[] AppCompatImageView = new int[] {
					16843033, 2130772007, 2130772008, 2130772009};
			public const int AppCompatImageView_android_src = 0;
			public const int AppCompatImageView_srcCompat = 1;
			public const int AppCompatImageView_tint = 2;
			public const int AppCompatImageView_tintMode = 3;
			public static int[] AppCompatSeekBar = new int[] {
					16843074, 2130772010, 2130772011, 2130772012};
			public const int AppCompatSeekBar_android_thumb = 0;
			public const int AppCompatSeekBar_tickMark = 1;
			public const int AppCompatSeekBar_tickMarkTint = 2;
			public const int AppCompatSeekBar_tickMarkTintMode = 3;
			public static int[] AppCompatTextHelper = new int[] {
					16842804, 16843117, 16843118, 16843119, 16843120, 16843666, 16843667};
			public const int AppCompatTextHelper_android_drawableBottom = 2;
			public const int AppCompatTextHelper_android_drawableEnd = 6;
			public const int AppCompatTextHelper_android_drawableLeft = 3;
			public const int AppCompatTextHelper_android_drawableRight = 4;
			public const int AppCompatTextHelper_android_drawableStart = 5;
			public const int AppCompatTextHelper_android_drawableTop = 1;
			public const int AppCompatTextHelper_android_textAppearance = 0;
			public static int[] AppCompatTextView = new int[] {
					16842804, 2130772013, 2130772014, 2130772015, 2130772016, 2130772017, 2130772018, 2130772019};
			public const int AppCompatTextView_android_textAppearance = 0;
			public const int AppCompatTextView_autoSizeMaxTextSize = 6;
			public const int AppCompatTextView_autoSizeMinTextSize = 5;
			public const int AppCompatTextView_autoSizePresetSizes = 4;
			public const int AppCompatTextView_autoSizeStepGranularity = 3;
			public const int AppCompatTextView_autoSizeTextType = 2;
			public const int AppCompatTextView_fontFamily = 7;
			public const int AppCompatTextView_textAllCaps = 1;
			public static int[] AppCompatTheme = new int[] {
					16842839, 16842926, 2130772020, 2130772021, 2130772022, 2130772023, 2130772024, 2130772025, 2130772026, 2130772027,
					2130772028, 2130772029, 2130772030, 2130772031, 2130772032, 2130772033, 2130772034, 2130772035, 2130772036, 2130772037,
					2130772038, 2130772039, 2130772040, 2130772041, 2130772042, 2130772043, 2130772044, 2130772045, 2130772046, 2130772047,
					2130772048, 2130772049, 2130772050, 2130772051, 2130772052, 2130772053, 2130772054, 2130772055, 2130772056, 2130772057,
					2130772058, 2130772059, 2130772060, 2130772061, 2130772062, 2130772063, 2130772064, 2130772065, 2130772066, 2130772067,
					2130772068, 2130772069, 2130772070, 2130772071, 2130772072, 2130772073, 2130772074, 2130772075, 2130772076, 2130772077,
					2130772078, 2130772079, 2130772080, 2130772081, 2130772082, 2130772083, 2130772084, 2130772085, 2130772086, 2130772087,
					2130772088, 2130772089, 2130772090, 2130772091, 2130772092, 2130772093, 2130772094, 2130772095, 2130772096, 2130772097,
					2130772098, 2130772099, 2130772100, 2130772101, 2130772102, 2130772103, 2130772104, 2130772105, 2130772106, 2130772107,
					2130772108, 2130772109, 2130772110, 2130772111, 2130772112, 2130772113, 2130772114, 2130772115, 2130772116, 2130772117,
					2130772118, 2130772119, 2130772120, 2130772121, 2130772122, 2130772123, 2130772124, 2130772125, 2130772126, 2130772127,
					2130772128, 2130772129, 2130772130, 2130772131, 2130772132, 2130772133, 2130772134, 2130772135, 2130772136};
			public const int AppCompatTheme_actionBarDivider = 23;
			public const int AppCompatTheme_actionBarItemBackground = 24;
			public const int AppCompatTheme_actionBarPopupTheme = 17;
			public const int AppCompatTheme_actionBarSize = 22;
			public const int AppCompatTheme_actionBarSplitStyle = 19;
			public const int AppCompatTheme_actionBarStyle = 18;
			public const int AppCompatTheme_actionBarTabBarStyle = 13;
			public const int AppCompatTheme_actionBarTabStyle = 12;
			public const int AppCompatTheme_actionBarTabTextStyle = 14;
			public const int AppCompatTheme_actionBarTheme = 20;
			public const int AppCompatTheme_actionBarWidgetTheme = 21;
			public const int AppCompatTheme_actionButtonStyle = 50;
			public const int AppCompatTheme_actionDropDownStyle = 46;
			public const int AppCompatTheme_actionMenuTextAppearance = 25;
			public const int AppCompatTheme_actionMenuTextColor = 26;
			public const int AppCompatTheme_actionModeBackground = 29;
			public const int AppCompatTheme_actionModeCloseButtonStyle = 28;
			public const int AppCompatTheme_actionModeCloseDrawable = 31;
			public const int AppCompatTheme_actionModeCopyDrawable = 33;
			public const int AppCompatTheme_actionModeCutDrawable = 32;
			public const int AppCompatTheme_actionModeFindDrawable = 37;
			public const int AppCompatTheme_actionModePasteDrawable = 34;
			public const int AppCompatTheme_actionModePopupWindowStyle = 39;
			public const int AppCompatTheme_actionModeSelectAllDrawable = 35;
			public const int AppCompatTheme_actionModeShareDrawable = 36;
			public const int AppCompatTheme_actionModeSplitBackground = 30;
			public const int AppCompatTheme_actionModeStyle = 27;
			public const int AppCompatTheme_actionModeWebSearchDrawable = 38;
			public const int AppCompatTheme_actionOverflowButtonStyle = 15;
			public const int AppCompatTheme_actionOverflowMenuStyle = 16;
			public const int AppCompatTheme_activityChooserViewStyle = 58;
			public const int AppCompatTheme_alertDialogButtonGroupStyle = 95;
			public const int AppCompatTheme_alertDialogCenterButtons = 96;
			public const int AppCompatTheme_alertDialogStyle = 94;
			public const int AppCompatTheme_alertDialogTheme = 97;
			public const int AppCompatTheme_android_windowAnimationStyle = 1;
			public const int AppCompatTheme_android_windowIsFloating = 0;
			public const int AppCompatTheme_autoCompleteTextViewStyle = 102;
			public const int AppCompatTheme_borderlessButtonStyle = 55;
			public const int AppCompatTheme_buttonBarButtonStyle = 52;
			public const int AppCompatTheme_buttonBarNegativeButtonStyle = 100;
			public const int AppCompatTheme_buttonBarNeutralButtonStyle = 101;
			public const int AppCompatTheme_buttonBarPositiveButtonStyle = 99;
			public const int AppCompatTheme_buttonBarStyle = 51;
			public const int AppCompatTheme_buttonStyle = 103;
			public const int AppCompatTheme_buttonStyleSmall = 104;
			public const int AppCompatTheme_checkboxStyle = 105;
			public const int AppCompatTheme_checkedTextViewStyle = 106;
			public const int AppCompatTheme_colorAccent = 86;
			public const int AppCompatTheme_colorBackgroundFloating = 93;
			public const int AppCompatTheme_colorButtonNormal = 90;
			public const int AppCompatTheme_colorControlActivated = 88;
			public const int AppCompatTheme_colorControlHighlight = 89;
			public const int AppCompatTheme_colorControlNormal = 87;
			public const int AppCompatTheme_colorError = 118;
			public const int AppCompatTheme_colorPrimary = 84;
			public const int AppCompatTheme_colorPrimaryDark = 85;
			public const int AppCompatTheme_colorSwitchThumbNormal = 91;
			public const int AppCompatTheme_controlBackground = 92;
			public const int AppCompatTheme_dialogPreferredPadding = 44;
			public const int AppCompatTheme_dialogTheme = 43;
			public const int AppCompatTheme_dividerHorizontal = 57;
			public const int AppCompatTheme_dividerVertical = 56;
			public const int AppCompatTheme_dropDownListViewStyle = 75;
			public const int AppCompatTheme_dropdownListPreferredItemHeight = 47;
			public const int AppCompatTheme_editTextBackground = 64;
			public const int AppCompatTheme_editTextColor = 63;
			public const int AppCompatTheme_editTextStyle = 107;
			public const int AppCompatTheme_homeAsUpIndicator = 49;
			public const int AppCompatTheme_imageButtonStyle = 65;
			public const int AppCompatTheme_listChoiceBackgroundIndicator = 83;
			public const int AppCompatTheme_listDividerAlertDialog = 45;
			public const int AppCompatTheme_listMenuViewStyle = 115;
			public const int AppCompatTheme_listPopupWindowStyle = 76;
			public const int AppCompatTheme_listPreferredItemHeight = 70;
			public const int AppCompatTheme_listPreferredItemHeightLarge = 72;
			public const int AppCompatTheme_listPreferredItemHeightSmall = 71;
			public const int AppCompatTheme_listPreferredItemPaddingLeft = 73;
			public const int AppCompatTheme_listPreferredItemPaddingRight = 74;
			public const int AppCompatTheme_panelBackground = 80;
			public const int AppCompatTheme_panelMenuListTheme = 82;
			public const int AppCompatTheme_panelMenuListWidth = 81;
			public const int AppCompatTheme_popupMenuStyle = 61;
			public const int AppCompatTheme_popupWindowStyle = 62;
			public const int AppCompatTheme_radioButtonStyle = 108;
			public const int AppCompatTheme_ratingBarStyle = 109;
			public const int AppCompatTheme_ratingBarStyleIndicator = 110;
			public const int AppCompatTheme_ratingBarStyleSmall = 111;
			public const int AppCompatTheme_searchViewStyle = 69;
			public const int AppCompatTheme_seekBarStyle = 112;
			public const int AppCompatTheme_selectableItemBackground = 53;
			public const int AppCompatTheme_selectableItemBackgroundBorderless = 54;
			public const int AppCompatTheme_spinnerDropDownItemStyle = 48;
			public const int AppCompatTheme_spinnerStyle = 113;
			public const int AppCompatTheme_switchStyle = 114;
			public const int AppCompatTheme_textAppearanceLargePopupMenu = 40;
			public const int AppCompatTheme_textAppearanceListItem = 77;
			public const int AppCompatTheme_textAppearanceListItemSecondary = 78;
			public const int AppCompatTheme_textAppearanceListItemSmall = 79;
			public const int AppCompatTheme_textAppearancePopupMenuHeader = 42;
			public const int AppCompatTheme_textAppearanceSearchResultSubtitle = 67;
			public const int AppCompatTheme_textAppearanceSearchResultTitle = 66;
			public const int AppCompatTheme_textAppearanceSmallPopupMenu = 41;
			public const int AppCompatTheme_textColorAlertDialogListItem = 98;
			public const int AppCompatTheme_textColorSearchUrl = 68;
			public const int AppCompatTheme_toolbarNavigationButtonStyle = 60;
			public const int AppCompatTheme_toolbarStyle = 59;
			public const int AppCompatTheme_tooltipForegroundColor = 117;
			public const int AppCompatTheme_tooltipFrameBackground = 116;
			public const int AppCompatTheme_windowActionBar = 2;
			public const int AppCompatTheme_windowActionBarOverlay = 4;
			public const int AppCompatTheme_windowActionModeOverlay = 5;
			public const int AppCompatTheme_windowFixedHeightMajor = 9;
			public const int AppCompatTheme_windowFixedHeightMinor = 7;
			public const int AppCompatTheme_windowFixedWidthMajor = 6;
			public const int AppCompatTheme_windowFixedWidthMinor = 8;
			public const int AppCompatTheme_windowMinWidthMajor = 10;
			public const int AppCompatTheme_windowMinWidthMinor = 11;
			public const int AppCompatTheme_windowNoTitle = 3;
			public static int[] ButtonBarLayout = new int[] {
					2130772137};
			public const int ButtonBarLayout_allowStacking = 0;
			public static int[] ColorStateListItem = new int[] {
					16843173, 16843551, 2130772138};
			public const int ColorStateListItem_alpha = 2;
			public const int ColorStateListItem_android_alpha = 1;
			public const int ColorStateListItem_android_color = 0;
			public static int[] CompoundButton = new int[] {
					16843015, 2130772139, 2130772140};
			public const int CompoundButton_android_button = 0;
			public const int CompoundButton_buttonTint = 1;
			public const int CompoundButton_buttonTintMode = 2;
			public static int[] DrawerArrowToggle = new int[] {
					2130772141, 2130772142, 2130772143, 2130772144, 2130772145, 2130772146, 2130772147, 2130772148};
			public const int DrawerArrowToggle_arrowHeadLength = 4;
			public const int DrawerArrowToggle_arrowShaftLength = 5;
			public const int DrawerArrowToggle_barLength = 6;
			public const int DrawerArrowToggle_color = 0;
			public const int DrawerArrowToggle_drawableSize = 2;
			public const int DrawerArrowToggle_gapBetweenBars = 3;
			public const int DrawerArrowToggle_spinBars = 1;
			public const int DrawerArrowToggle_thickness = 7;
			public static int[] FontFamily = new int[] {
					2130772214, 2130772215, 2130772216, 2130772217, 2130772218, 2130772219};
			public const int FontFamily_fontProviderAuthority = 0;
			public const int FontFamily_fontProviderCerts = 3;
			public const int FontFamily_fontProviderFetchStrategy = 4;
			public const int FontFamily_fontProviderFetchTimeout = 5;
			public const int FontFamily_fontProviderPackage = 1;
			public const int FontFamily_fontProviderQuery = 2;
			public static int[] FontFamilyFont = new int[] {
					16844082, 16844083, 16844095, 2130772220, 2130772221, 2130772222};
			public const int FontFamilyFont_android_font = 0;
			public const int FontFamilyFont_android_fontStyle = 2;
			public const int FontFamilyFont_android_fontWeight = 1;
			public const int FontFamilyFont_font = 4;
			public const int FontFamilyFont_fontStyle = 3;
			public const int FontFamilyFont_fontWeight = 5;
			public static int[] LinearLayoutCompat = new int[] {
					16842927, 16842948, 16843046, 16843047, 16843048, 2130771979, 2130772149, 2130772150, 2130772151};
			public const int LinearLayoutCompat_android_baselineAligned = 2;
			public const int LinearLayoutCompat_android_baselineAlignedChildIndex = 3;
			public const int LinearLayoutCompat_android_gravity = 0;
			public const int LinearLayoutCompat_android_orientation = 1;
			public const int LinearLayoutCompat_android_weightSum = 4;
			public const int LinearLayoutCompat_divider = 5;
			public const int LinearLayoutCompat_dividerPadding = 8;
			public const int LinearLayoutCompat_measureWithLargestChild = 6;
			public const int LinearLayoutCompat_showDividers = 7;
			public static int[] LinearLayoutCompat_Layout = new int[] {
					16842931, 16842996, 16842997, 16843137};
			public const int LinearLayoutCompat_Layout_android_layout_gravity = 0;
			public const int LinearLayoutCompat_Layout_android_layout_height = 2;
			public const int LinearLayoutCompat_Layout_android_layout_weight = 3;
			public const int LinearLayoutCompat_Layout_android_layout_width = 1;
			public static int[] ListPopupWindow = new int[] {
					16843436, 16843437};
			public const int ListPopupWindow_android_dropDownHorizontalOffset = 0;
			public const int ListPopupWindow_android_dropDownVerticalOffset = 1;
			public static int[] MenuGroup = new int[] {
					16842766, 16842960, 16843156, 16843230, 16843231, 16843232};
			public const int MenuGroup_android_checkableBehavior = 5;
			public const int MenuGroup_android_enabled = 0;
			public const int MenuGroup_android_id = 1;
			public const int MenuGroup_android_menuCategory = 3;
			public const int MenuGroup_android_orderInCategory = 4;
			public const int MenuGroup_android_visible = 2;
			public static int[] MenuItem = new int[] {
					16842754, 16842766, 16842960, 16843014, 16843156, 16843230, 16843231, 16843233, 16843234, 16843235,
					16843236, 16843237, 16843375, 2130772152, 2130772153, 2130772154, 2130772155, 2130772156, 2130772157, 2130772158,
					2130772159, 2130772160, 2130772161};
			public const int MenuItem_actionLayout = 16;
			public const int MenuItem_actionProviderClass = 18;
			public const int MenuItem_actionViewClass = 17;
			public const int MenuItem_alphabeticModifiers = 13;
			public const int MenuItem_android_alphabeticShortcut = 9;
			public const int MenuItem_android_checkable = 11;
			public const int MenuItem_android_checked = 3;
			public const int MenuItem_android_enabled = 1;
			public const int MenuItem_android_icon = 0;
			public const int MenuItem_android_id = 2;
			public const int MenuItem_android_menuCategory = 5;
			public const int MenuItem_android_numericShortcut = 10;
			public const int MenuItem_android_onClick = 12;
			public const int MenuItem_android_orderInCategory = 6;
			public const int MenuItem_android_title = 7;
			public const int MenuItem_android_titleCondensed = 8;
			public const int MenuItem_android_visible = 4;
			public const int MenuItem_contentDescription = 19;
			public const int MenuItem_iconTint = 21;
			public const int MenuItem_iconTintMode = 22;
			public const int MenuItem_numericModifiers = 14;
			public const int MenuItem_showAsAction = 15;
			public const int MenuItem_tooltipText = 20;
			public static int[] MenuView = new int[] {
					16842926, 16843052, 16843053, 16843054, 16843055, 16843056, 16843057, 2130772162, 2130772163};
			public const int MenuView_android_headerBackground = 4;
			public const int MenuView_android_horizontalDivider = 2;
			public const int MenuView_android_itemBackground = 5;
			public const int MenuView_android_itemIconDisabledAlpha = 6;
			public const int MenuView_android_itemTextAppearance = 1;
			public const int MenuView_android_verticalDivider = 3;
			public const int MenuView_android_windowAnimationStyle = 0;
			public const int MenuView_preserveIconSpacing = 7;
			public const int MenuView_subMenuArrow = 8;
			public static int[] PopupWindow = new int[] {
					16843126, 16843465, 2130772164};
			public const int PopupWindow_android_popupAnimationStyle = 1;
			public const int PopupWindow_android_popupBackground = 0;
			public const int PopupWindow_overlapAnchor = 2;
			public static int[] PopupWindowBackgroundState = new int[] {
					2130772165};
			public const int PopupWindowBackgroundState_state_above_anchor = 0;
			public static int[] RecycleListView = new int[] {
					2130772166, 2130772167};
			public const int RecycleListView_paddingBottomNoButtons = 0;
			public const int RecycleListView_paddingTopNoTitle = 1;
			public static int[] SearchView = new int[] {
					16842970, 16843039, 16843296, 16843364, 2130772168, 2130772169, 2130772170, 2130772171, 2130772172, 2130772173,
					2130772174, 2130772175, 2130772176, 2130772177, 2130772178, 2130772179, 2130772180};
			public const int SearchView_android_focusable = 0;
			public const int SearchView_android_imeOptions = 3;
			public const int SearchView_android_inputType = 2;
			public const int SearchView_android_maxWidth = 1;
			public const int SearchView_closeIcon = 8;
			public const int SearchView_commitIcon = 13;
			public const int SearchView_defaultQueryHint = 7;
			public const int SearchView_goIcon = 9;
			public const int SearchView_iconifiedByDefault = 5;
			public const int SearchView_layout = 4;
			public const int SearchView_queryBackground = 15;
			public const int SearchView_queryHint = 6;
			public const int SearchView_searchHintIcon = 11;
			public const int SearchView_searchIcon = 10;
			public const int SearchView_submitBackground = 16;
			public const int SearchView_suggestionRowLayout = 14;
			public const int SearchView_voiceIcon = 12;
			public static int[] Spinner = new int[] {
					16842930, 16843126, 16843131, 16843362, 2130771997};
			public const int Spinner_android_dropDownWidth = 3;
			public const int Spinner_android_entries = 0;
			public const int Spinner_android_popupBackground = 1;
			public const int Spinner_android_prompt = 2;
			public const int Spinner_popupTheme = 4;
			public static int[] SwitchCompat = new int[] {
					16843044, 16843045, 16843074, 2130772181, 2130772182, 2130772183, 2130772184, 2130772185, 2130772186, 2130772187,
					2130772188, 2130772189, 2130772190, 2130772191};
			public const int SwitchCompat_android_textOff = 1;
			public const int SwitchCompat_android_textOn = 0;
			public const int SwitchCompat_android_thumb = 2;
			public const int SwitchCompat_showText = 13;
			public const int SwitchCompat_splitTrack = 12;
			public const int SwitchCompat_switchMinWidth = 10;
			public const int SwitchCompat_switchPadding = 11;
			public const int SwitchCompat_switchTextAppearance = 9;
			public const int SwitchCompat_thumbTextPadding = 8;
			public const int SwitchCompat_thumbTint = 3;
			public const int SwitchCompat_thumbTintMode = 4;
			public const int SwitchCompat_track = 5;
			public const int SwitchCompat_trackTint = 6;
			public const int SwitchCompat_trackTintMode = 7;
			public static int[] TextAppearance = new int[] {
					16842901, 16842902, 16842903, 16842904, 16842906, 16842907, 16843105, 16843106, 16843107, 16843108,
					16843692, 2130772013, 2130772019};
			public const int TextAppearance_android_fontFamily = 10;
			public const int TextAppearance_android_shadowColor = 6;
			public const int TextAppearance_android_shadowDx = 7;
			public const int TextAppearance_android_shadowDy = 8;
			public const int TextAppearance_android_shadowRadius = 9;
			public const int TextAppearance_android_textColor = 3;
			public const int TextAppearance_android_textColorHint = 4;
			public const int TextAppearance_android_textColorLink = 5;
			public const int TextAppearance_android_textSize = 0;
			public const int TextAppearance_android_textStyle = 2;
			public const int TextAppearance_android_typeface = 1;
			public const int TextAppearance_fontFamily = 12;
			public const int TextAppearance_textAllCaps = 11;
			public static int[] Toolbar = new int[] {
					16842927, 16843072, 2130771971, 2130771974, 2130771978, 2130771990, 2130771991, 2130771992, 2130771993, 2130771994,
					2130771995, 2130771997, 2130772192, 2130772193, 2130772194, 2130772195, 2130772196, 2130772197, 2130772198, 2130772199,
					2130772200, 2130772201, 2130772202, 2130772203, 2130772204, 2130772205, 2130772206, 2130772207, 2130772208};
			public const int Toolbar_android_gravity = 0;
			public const int Toolbar_android_minHeight = 1;
			public const int Toolbar_buttonGravity = 21;
			public const int Toolbar_collapseContentDescription = 23;
			public const int Toolbar_collapseIcon = 22;
			public const int Toolbar_contentInsetEnd = 6;
			public const int Toolbar_contentInsetEndWithActions = 10;
			public const int Toolbar_contentInsetLeft = 7;
			public const int Toolbar_contentInsetRight = 8;
			public const int Toolbar_contentInsetStart = 5;
			public const int Toolbar_contentInsetStartWithNavigation = 9;
			public const int Toolbar_logo = 4;
			public const int Toolbar_logoDescription = 26;
			public const int Toolbar_maxButtonHeight = 20;
			public const int Toolbar_navigationContentDescription = 25;
			public const int Toolbar_navigationIcon = 24;
			public const int Toolbar_popupTheme = 11;
			public const int Toolbar_subtitle = 3;
			public const int Toolbar_subtitleTextAppearance = 13;
			public const int Toolbar_subtitleTextColor = 28;
			public const int Toolbar_title = 2;
			public const int Toolbar_titleMargin = 14;
			public const int Toolbar_titleMarginBottom = 18;
			public const int Toolbar_titleMarginEnd = 16;
			public const int Toolbar_titleMarginStart = 15;
			public const int Toolbar_titleMarginTop = 17;
			public const int Toolbar_titleMargins = 19;
			public const int Toolbar_titleTextAppearance = 12;
			public const int Toolbar_titleTextColor = 27;
			public static int[] View = new int[] {
					16842752, 16842970, 2130772209, 2130772210, 2130772211};
			public const int View_android_focusable = 1;
			public const int View_android_theme = 0;
			public const int View_paddingEnd = 3;
			public const int View_paddingStart = 2;
			public const int View_theme = 4;
			public static int[] ViewBackgroundHelper = new int[] {
					16842964, 2130772212, 2130772213};
			public const int ViewBackgroundHelper_android_background = 0;
			public const int ViewBackgroundHelper_backgroundTint = 1;
			public const int ViewBackgroundHelper_backgroundTintMode = 2;
			public static int[] ViewStubCompat = new int[] {
					16842960, 16842994, 16842995};
			public const int ViewStubCompat_android_id = 0;
			public const int ViewStubCompat_android_inflatedId = 2;
			public const int ViewStubCompat_android_layout = 1;
			
			static Styleable()
			{
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
