/*
 * Holds the constants and static values the utility shares: registry key paths and value names,
 * tab IDs, list size limits, file dialog filters, and file paths and numbers read from the
 * application config through ConfigurationManager.AppSettings. Most path fields are a config value
 * with SUBLCD_UTILITY_PATH in front, and GetInstallPath reads that path from the LocalMachine
 * registry when the type is first initialized. Static fields are initialized in declaration order,
 * so every field that uses SUBLCD_UTILITY_PATH must stay below it. GetDefaultValue and
 * GetThemeIcon build config key names at call time and look them up the same way. A missing config
 * key gives null, which Convert.ToInt32 turns into 0 and string concatenation treats as empty.
 */
using System;
using System.Windows.Forms;
using System.Configuration;

namespace SubLcdUtility
{
	/// <summary>
	/// Setting の概要の説明です。
	/// </summary>
	public class Setting
	{
		// メッセージID
		/// <summary>SLMgr の REG_SZ データ書き込みID</summary>
		public const	string	SLMgr_WMString_Set	= "SHARP_SUBLCD_SETTING_CHANGE_MSG" ;
		/// <summary>SLMgr の REG_SZ データ書き込みID</summary>
		public const	string	SLMgr_WMString_Get	= "SHARP_SUBLCD_GET_PARAMATER_MSG" ;
		/// <summary>SLMgr ウィンドウクラス名</summary>
		public	const	string	SLMgr_WndClass	= "SLMGR WndClass" ;
		///<summary>SLMgr の DWORD データ書き込み ID: サブ LCD の画面の明るさ 1～8</summary>
		public const	int SLMgr_BRIGHTNESS = 1;

		/// <summary>
		/// These are mutable statics that start at 0, unlike the const message strings above, and
		/// nothing in this class assigns them.
		/// </summary>
		public static int SLMgr_Msg = 0;
		public static int SLMgr_Msg_Get = 0;

		///<summary>ホームのTabID</summary>
		public const	int HOME_ID = 0;
		///<summary>辞書のTabID</summary>
		public const	int JISHO_ID = 1;
		///<summary>スタンプのTabID</summary>
		public const	int STAMP_ID = 2;
		///<summary>フレームのTabID</summary>
		public const	int FRAME_ID = 3;
		///<summary>ゲームのTabID</summary>
		public const	int GAME_ID = 4;

		//　　　　　　アプリケーションリスト　余り分データ
		///<summary>アプリケーション削除用キーワード</summary>
		public const	string APP_DELETED = "Deleted";
		///<summary>アプリケーション削除用：非表示ステータス</summary>
		public const	int APP_DISABLED = 0;
		///<summary>アプリケーションの有効ステータス</summary>
		public const	int APP_ENABLE = 1;
		///<summary>アプリケーション順番：最低値</summary>
		public const	int DELETED_ORDER = 65535;

		///<summary>デフォルトのアプリケーション数：ホーム</summary>
		public static int[]		DEFAULT_LIST_NUM = new int[]{ System.Convert.ToInt32( ConfigurationManager.AppSettings["DEFAULT_HOME_NUM"] ),
																System.Convert.ToInt32( ConfigurationManager.AppSettings["DEFAULT_JISHO_NUM"] ),
																System.Convert.ToInt32( ConfigurationManager.AppSettings["DEFAULT_STAMP_NUM"] ),
																System.Convert.ToInt32( ConfigurationManager.AppSettings["DEFAULT_FRAME_NUM"] ),
																System.Convert.ToInt32( ConfigurationManager.AppSettings["DEFAULT_GAME_NUM"] ) };

		///<summary>　アプリケーション設定：最大. ホーム</summary>
		public const	int MAX_LISTNUM = 50;
		/// <summary>
		/// These sizes apply to utility's arrays: frameSettingList uses MAX_LISTNUM_FRAME,
		/// stampSettingList and tempSettingList use MAX_LISTNUM_STAMP, and the home, dictionary and
		/// game lists use MAX_LISTNUM.
		/// </summary>
		public const	int MAX_LISTNUM_FRAME = 100;
		public const	int MAX_LISTNUM_STAMP = 300;

		/// <summary>
		/// Sizes utility's gadget array, so at most 20 gadgetSetting entries fit.
		/// </summary>
		public const	int MAX_GADGETNUM = 20;//デフォルトガジェット数
		/// <summary>
		/// GetDefaultValue also uses this as its two-digit padding threshold, so IDs below 10 get a
		/// leading zero.
		/// </summary>
		public const	int MAX_CHARANUM = 10;//デフォルトライト＋キャラクタ数

		/// <summary>
		/// The list handlers compare the index from SL_Get_listView_SelectedItem against this value
		/// to detect that no row is selected.
		/// </summary>
		public const	int ITEM_NOT_SELECTED = -1;

		///<summary>ライト＋キャラクタのリスト項目数（0 は「なし」）</summary>
		public const	int LISTITEM_NUM = MAX_CHARANUM;
		///<summary>CtrlWP の "WP state": 壁紙アプリなし</summary>
		public const	int WP_STATE_NONE_WP = 0;
		///<summary>theme_name の固定ラベル（PC の壁紙のまま）の位置</summary>
		public const	int THEME_WALLPAPER_PC = 5;
		
		/// <summary>
		/// The large size is twice the normal size on each side (96 = 2 × 48).
		/// </summary>
		public const	int STAMP_WIDTH = 48;
		public const	int STAMP_HEIGHT = 48;
		public const	int STAMP_WIDTH_L = 96;
		public const	int STAMP_HEIGHT_L = 96;


		//　　　　アプリケーションのレジストリパス

		public const	string REGKEY_SUBLCD = @"Software\SHARP\SUBLCD";
		/// <summary>
		/// Per-tab keys sit below this one, for example Settings\Frame. Each item has a child key
		/// formed by appending Regkey_SUBLCD_Setting_App and a two-digit ID, so a frame item uses
		/// the Settings\Frame\App07 form.
		/// </summary>
		public const	string REGKEY_SUBLCD_SETTING = @"Software\SHARP\SUBLCD\Settings";
		public const	string REGKEY_SUBLCD_SETTING_WALL = @"Software\SHARP\SUBLCD\Settings\Wall";
		public const	string REGKEY_SUBLCD_SETTING_CHARA = @"Software\SHARP\SUBLCD\Settings\Chara";

		public const	string REGKEY_SUBLCD_GADGET = @"Software\SHARP\SUBLCD\{00C8E8CB-ECCD-4CDF-B5E5-09B79AC292F5}";

		/// <summary>
		/// This is the same string as REGKEY_SUBLCD, so both names open the same key.
		/// </summary>
		public const	string REGKEY_SUBLCD_Installer = @"Software\SHARP\SUBLCD";

		public const string REGKEY_SUBLCD_WP = @"Software\SHARP\SUBLCD\CtrlWP";
		///<summary>各タブキーの下のアプリケーションキー名の頭（App + 2桁のID）</summary>
		public const	string Regkey_SUBLCD_Setting_App = "\\App";

		//　　　　アプリケーションのレジストリキー

		///<summary>壁紙のフォルダパス</summary>
		public const	string REG_ImageFilePath = "ImageFilePath";
		///<summary>スライドショーのフォルダパス</summary>
		public const	string REG_SlideShowPath = "SlideShowPath";
		///<summary>壁紙の名前</summary>
		public const	string REG_WallItem = "WallItem";
		///<summary>アプリケーションのガジェット</summary>
		public const	string REG_GadgetItem = "GadgetItem";
		///<summary>アプリケーションのテーマ</summary>
		public const	string REG_ThemeItem = "ThemeItem";
		///<summary>アプリケーションのライト＋キャラクタ</summary>
		public const	string REG_CharaItem = "CharaItem";
		public const	string REG_WP_CharaItem = "WP_CharaItem";

		///<summary>スクリーンセイバーのスライドショーの間隔</summary>
		public const	string REG_SlideShowInterval = "SlideShowInterval";
		///<summary>サブLcdの明るさの設定</summary>
		public const	string REG_SubLCDBrightness = "SubLcdBrightness";
		///<summary>サブLcdのスリープの設定</summary>
		public const	string REG_SubLCDSleep = "SubLcdSleep";
		
		// ---- OTHERS Settings ---
		///<summary> マウスエミュレーション有効＝２、無効＝１ </summary>
		public const	string REG_SubLCDMouseSpeed = "SubLcdMouseSpeed";
		///<summary> マウスアクセラレータ有効＝２、無効＝１ </summary>
		public const	string REG_SubLCDMouseAccel = "SubLcdMouseAccel";
		///<summary>マウスOFF 無効＝０、有効＝１</summary>
		public const	string REG_SubLCDOFF_MOUSE = "SubLcdOff_Mouse";
		///<summary>SSOFF 無効＝０、有効＝１  ( ※スクリーンセーバーOFF設定ではない )</summary>
		public const	string REG_SubLCDOFF_SS = "SubLcdOff_SS";
		///<summary>TapOFF 無効＝０、HTC HD2=２、GLT=１</summary>
		public const	string REG_SubLCDOFF_TAP = "SubLcdOff_Tap";
		// ---- ShLCD Settings (OTHERS) ---
		///<summary>アプリパス（チャットパッド）</summary>
		public const	string	REG_CHRPAD_PATH	= "ChrPadPath";
		///<summary>アプリパス（計算）</summary>
		public const	string	REG_CALC_PATH	= "CalcPath";
		///<summary>アプリパス（画材帳）</summary>
		public const	string	REG_ILLUST_PATH	= "IllustPath";
		///<summary>サブLCD スクロール感度の設定値( 0, 1, 2, 3 )</summary>
		public const	string	REG_SCROLL_THRESHOLD	= "ScrollThreshold";
		///<summary>リストビュー表示用 PNGファイル名</summary>
		public const	string	REG_DEFAULT_ICON	= "DefaultIcon" ;
		///<summary>SubLCD_segment ExMouse_MouseOff</summary>
		public const	string	REG_SubLCD_ExMouse_MouseOff = "SubLcdExMouse_MouseOff";
		///<summary>SubLCD_segment Ir_HidOff</summary>
		public const	string	REG_SubLCD_IR_HidOff = "SubLcdIr_HidOff";

		//----------- SL INFO
		/// <summary>SUBLCDのシステムバージョン</summary>
		public const	string REG_SubLCDsysVersion = "SubLcdVersion";
		/// <summary>SUBLCDのアプリケーションのバージョン</summary>
		public const	string REG_SubLCDappVersion = "Version";
		/// <summary>SUBLCDのアプリケーションのインストールパス</summary>
		public const	string REG_SubLCDappPath = "InstallPath";
		///<summary>ホームのレジストリキー /// </summary>
		public const	string REGKEY_SUBLCD_SETTING_HOME = @"Software\SHARP\SUBLCD\Settings\Home" ;
		///<summary>辞書のレジストリキー /// </summary>
		public const	string REGKEY_SUBLCD_SETTING_JISHO = @"Software\SHARP\SUBLCD\Settings\Jisho" ;
		///<summary>スタンプのレジストリキー /// </summary>
		public const	string REGKEY_SUBLCD_SETTING_STAMP = @"Software\SHARP\SUBLCD\Settings\Stamp" ;
		///<summary>フレームのレジストリキー /// </summary>
		public const	string REGKEY_SUBLCD_SETTING_FRAME = @"Software\SHARP\SUBLCD\Settings\Frame" ;
		///<summary>ゲームのレジストリキー /// </summary>
		public const	string REGKEY_SUBLCD_SETTING_GAME = @"Software\SHARP\SUBLCD\Settings\Game" ;

		//　　　　　アプリケーションのリストビューレジストリキー
		/// <summary>アプリケーションID </summary>
		public const	string REG_APPID = "AppID" ;
		/// <summary>アプリケーション名 </summary>
		public const	string REG_APPNAME = "AppName" ;
		/// <summary>アプリケーションパス </summary>
		public const	string REG_APPPATH = "AppPath" ;
		/// <summary>アイコンのパス </summary>
		public const	string REG_APPICON = "AppIcon" ;
		/// <summary>選択時のアイコンのパス </summary>
		public const	string REG_APPICON_L = "AppIcon_L" ;
		/// <summary>アプリケーション順番 </summary>
		public const	string REG_APPORDER = "AppOrder" ;
		/// <summary>アプリケーションの有効・無効 </summary>
		public const	string REG_APPENABLED = "AppEnabled" ;
		/// <summary>スタンプのカテゴリ </summary>
		public const	string REG_APPCATEGORY = "AppCategory" ;
		///<summary>リストビュー追加用レジストリ キー</summary>
		public const	string REG_ApplistviewItem = "ApplistviewItem" ;
		/// <summary>アプリケーションID 数 </summary>
		public const	string REG_AppListID_Count = "AppListID_Count";

		/// <summary>アプリケーションパス指定ダイアログのフィルタ設定</summary>
		public const	string APPDIALOG_FILTER = "実行ファイル(*.exe)|*.exe|すべてのファイル(*.*)|*.*" ;
		/// <summary>イメージファイルパス指定ダイアログのフィルタ設定</summary>
		public const	string IMAGEDIALOG_FILTER = "イメージファイル(*.bmp;*.jpg;*.png)|*.bmp;*.jpg;*.png";
		/// <summary>イメージファイルパス指定ダイアログのフィルタ設定</summary>
		public const	string IMAGEICON_DIALOG_FILTER = "イメージファイル(*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif";
		/// <summary>スタンプ用イメージファイルパス指定ダイアログのフィルタ設定</summary>
		public const	string STAMPICON_DIALOG_FILTER = "イメージファイル(*.png)|*.png";

		/// <summary>
		/// GetInstallPath computes this once at type initialization. Every prefixed path below
		/// captures the value at that moment, so a later change to this field does not update them.
		/// </summary>
		public static string	SUBLCD_UTILITY_PATH	= GetInstallPath();
		/// <summary>
		/// This is the per-user roaming folder from SpecialFolder.ApplicationData, separate from
		/// the install path. The stamp and icon folders below are built from it.
		/// </summary>
		public static string	SUBLCD_USER_PATH = System.Environment.GetFolderPath( System.Environment.SpecialFolder.ApplicationData ) + @"\SHARP\SubLCD";
		/// <summary>
		/// Both folders end in a backslash so a file name can be appended directly. The @ before
		/// SUBLCD_USER_PATH is only the verbatim-identifier prefix and changes nothing.
		/// </summary>
		public static string	SUBLCD_UTILITY_STAMP_PATH	= @SUBLCD_USER_PATH + @"\img\stamp\";
		public static string	SUBLCD_UTILITY_ICON_PATH	= @SUBLCD_USER_PATH + @"\img\icon\";

		/// <summary>
		/// The key uses the raw numbers without padding, so appID 2 and theme 1 give
		/// Home_AppIcon2_theme1. A missing key returns SUBLCD_UTILITY_PATH alone.
		/// </summary>
		public static string GetThemeIcon(int _appID, int _themeNo)
		{
			string key = "Home_AppIcon" + _appID + "_theme" + _themeNo;
			return SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings[key];
		}

		/// <summary>
		/// Five entries, indexed by theme number 0–4, in the same order as the first five entries
		/// of theme_name.
		/// </summary>
		public static string[]	theme_fileNames =  new string [] {	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["fileName_theme0"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["fileName_theme1"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["fileName_theme2"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["fileName_theme3"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["fileName_theme4"] };

		public static string[]	wall_fileNames =  new string [] {	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["wall_theme0"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["wall_theme1"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["wall_theme2"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["wall_theme3"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["wall_theme4"] };

		/// <summary>
		/// Unlike theme_fileNames and wall_fileNames, these values are used as stored, without the
		/// install-path prefix.
		/// </summary>
		public static string[]	wall_main =  new string [] {	ConfigurationManager.AppSettings["wall_main_theme0"],
																	ConfigurationManager.AppSettings["wall_main_theme1"],
																	ConfigurationManager.AppSettings["wall_main_theme2"],
																	ConfigurationManager.AppSettings["wall_main_theme3"],
																	ConfigurationManager.AppSettings["wall_main_theme4"] };

		/// <summary>
		/// Index 5 is a fixed label rather than a config value, and it is the position that
		/// THEME_WALLPAPER_PC names.
		/// </summary>
		public static string[]	theme_name = new string[] { ConfigurationManager.AppSettings["LISTITEM_THEME0"],
															ConfigurationManager.AppSettings["LISTITEM_THEME1"],
															ConfigurationManager.AppSettings["LISTITEM_THEME2"],
															ConfigurationManager.AppSettings["LISTITEM_THEME3"],
															ConfigurationManager.AppSettings["LISTITEM_THEME4"],
															"テーマを変更する"};

		/// <summary>
		/// Reads the same config key as DEFAULT_LIST_NUM[STAMP_ID], so both hold the same number.
		/// </summary>
		public static int DEFAULT_STAMP_NUM = System.Convert.ToInt32( ConfigurationManager.AppSettings["DEFAULT_STAMP_NUM"] );

		/// <summary>
		/// Uses the same config key as DefaultIcon, but as a full path with the install prefix.
		/// DefaultIcon keeps only the bare value.
		/// </summary>
		public static string		DEFAULT_appIcon	= SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["DEFAULT_appIcon"];

		public static int			DEFAULT_appIconID	= 5;//アイコン　アプリ

		public static string	WALL_Watch		= SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["wall_watch"];

		public static string	WALL_Calender   = SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["wall_calender"];

		public static string Splash = SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["splash_screen"];

		/// <summary>
		/// The light, cat and flower arrays are parallel, each with four entries indexed 0–3 by
		/// their config key suffix.
		/// </summary>
		public static string[]	chara_lights =  new string [] {	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_hikari0"],
																SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_hikari1"],
																SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_hikari2"],
																SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_hikari3"] };

		public static string[]	chara_cats =  new string [] {	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_neko0"],
																SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_neko1"],
																SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_neko2"],
																SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_neko3"] };

		public static string[]	chara_flowers =  new string [] {	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_hana0"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_hana1"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_hana2"],
																	SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["chara_hana3"] };

		/// <summary>
		/// The position and size come from config with no range check, and a missing key yields 0.
		/// </summary>
		public static int CHARA_X = System.Convert.ToInt32( ConfigurationManager.AppSettings["CHARA_X"] );
		public static int CHARA_Y = System.Convert.ToInt32( ConfigurationManager.AppSettings["CHARA_Y"] );
		public static int CHARA_W = System.Convert.ToInt32( ConfigurationManager.AppSettings["CHARA_W"] );
		public static int CHARA_H = System.Convert.ToInt32( ConfigurationManager.AppSettings["CHARA_H"] );

		/// <summary>
		/// These three defaults share their names with the registry value names REG_CHRPAD_PATH,
		/// REG_CALC_PATH and REG_ILLUST_PATH. Each one is the install path plus the config value.
		/// </summary>
		public static string ChrPadPath = SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["ChrPadPath"];

		public static string CalcPath = SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["CalcPath"];

		public static string IllustPath = SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["IllustPath"];

		/// <summary>
		/// The comment on REG_SCROLL_THRESHOLD allows 0–3, but this value is taken from config
		/// without that check.
		/// </summary>
		public static int ScrollThreshold = System.Convert.ToInt32( ConfigurationManager.AppSettings["ScrollThreshold"] );

		public static string DefaultIcon = ConfigurationManager.AppSettings["DEFAULT_appIcon"];//リストビュー表示用ファイル名
	
		//リストイメージ取得用アプリケーションのリストビューレジストリキー
		public static string GetDefaultValue(int _Tab, int _appID, string _item)
		{
			// def starts empty, so any exception below makes the method return "".
			string key = "";
			string def = "";

			try
			{
				// IDs below MAX_CHARANUM (10) are padded to two digits, so 7 becomes "07" while 12
				// stays "12".
				if(_appID < MAX_CHARANUM)
				{
					key = "0" + _appID;
				}
				else
				{
					key = _appID.ToString();
				}

				// For example, tab 3, ID 7 and item AppIcon give the key Tab3_App07_AppIcon.
				key = "Tab" + _Tab + "_App" + key + "_" + _item;

				// On the stamp and frame tabs, AppIcon and AppIcon_L always get the install-path
				// prefix. Every other item, AppPath included, is returned as stored.
				if((_Tab == STAMP_ID)||(_Tab == FRAME_ID))
				{
					if(_item == REG_APPICON || _item == REG_APPICON_L)
					{
						def = SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings[key];
					}
					else
					{
						// A missing key here returns null, not "".
						def = ConfigurationManager.AppSettings[key];
					}
				}
				else
				{
					// On the other tabs, only AppPath and AppIcon are prefixed, and only when the
					// value does not start with "C:". So "C:\Tools\a.exe" is kept as is, while
					// "bin\a.exe" gets the install path in front. AppIcon_L is never prefixed on
					// these tabs.
					if(_item == REG_APPPATH || _item == REG_APPICON)
					{
						// A missing key makes StartsWith throw on null. The catch swallows it, and
						// the method returns "".
						if(!ConfigurationManager.AppSettings[key].StartsWith("C:"))
						{
							def = SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings[key];
						}
						else
						{
							def = ConfigurationManager.AppSettings[key];
						}
					}
					else
					{
						def = ConfigurationManager.AppSettings[key];
					}
				}
	
			}
			catch{}
			
			return def;
		}

		///<summary>壁紙の選択値: 5 はリストの「ファイル指定」, 255 は保存されたユーザー画像</summary>
		public enum WallpaperType { UserFileItem = 5, UserImage = 255 }
		///<summary>Windows の WallpaperStyle</summary>
		public enum DesktopStyle { Stretch = 2 }
		///<summary>SLMgr_Msg の wParam: 要求の種類（0 は設定の再読込）</summary>
		public enum MAGType { TouchCalibration = 1 }
		///<summary>タッチ機能調整の lParam</summary>
		public enum TouchType { Finger = 0, Pen = 1 }
		///<summary>SLMgr_Msg_Get で取得する値の種類</summary>
		public enum MAG_Get_Type { Brightness = SLMgr_BRIGHTNESS }

		public Setting()
		{
		}

		//インストールパス取得
		public static string GetInstallPath()
		{
			// This default is kept when the registry read fails.
			string installpath = "C:\\Program Files\\SHARP\\SubLCD";

			Microsoft.Win32.RegistryKey Install_subkey	= null;
			try
			{
				// OpenSubKey returns null when the key is absent. The next line then throws, and
				// the catch keeps the default.
				Install_subkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Setting.REGKEY_SUBLCD);
				string value = (string)Install_subkey.GetValue(Setting.REG_SubLCDappPath);
				// Drops the final character of the stored value, so "D:\Apps\SubLCD\" becomes
				// "D:\Apps\SubLCD". An empty value makes Substring throw, which keeps the default.
				installpath = value.Substring(0, value.Length-1);
				Install_subkey.Close();
			}
			catch
			{
				// Closes the key only if it was opened before the failure.
				if (Install_subkey != null) Install_subkey.Close();
			}

			return installpath;	

		}
	}

	///<summary>ガジェットのリスト項目（0 は「なし」）</summary>
	public enum GadgetItems { Nothing, Watch, Calender, SS, GADGET_NUM }
	///<summary>ライト＋キャラクタのリスト項目（0 は「なし」）</summary>
	public enum charaItems { Nothing, Light, Cat, Flower }

	///<summary>ガジェット一つ分の情報（プラグインのレジストリから読む）</summary>
	public struct gadgetSetting
	{
		/// <summary>
		/// wcRegRoot has the same name as the registry-root argument of utility's
		/// WP_OpenSettingDialog delegate.
		/// </summary>
		public string item;
		public string ID;
		public string path;
		public string imagePath;
		public string wcRegRoot;
		public int dialog;
	}
}
