/*
 * Handles the frame and game tab events of the settings form and declares the static state the
 * partial form shares: per-tab appSetting arrays, item counts, the current SLSetting and a
 * temporary list. Each selection handler gets the selected row index from
 * SL_Get_listView_SelectedItem and uses it to switch the settings and left/right buttons. Add,
 * move and settings actions go to shared SL_ helpers, which receive the tab's array, registry key,
 * list view, image list and tab ID. Deleting a frame goes through delete_item, which marks the
 * registry entry as deleted, and then the list is reloaded and the current category filter
 * reapplied.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security;
using System.Text;
using System.Configuration;
using System.IO;

using Microsoft.Win32;
using System.Runtime.InteropServices.ComTypes;

namespace SubLcdUtility
{	
	/// <summary>
	/// utility の概要の説明です。
	/// </summary>
	public partial class utility : System.Windows.Forms.Form
	{
		private static int timer1_count = 0;
		private static int timer2_count = 0;


		/// <summary>
		/// The game selection handler compares the selected index with gamelistCount to decide
		/// whether to enable the right button.
		/// </summary>
		private static int homelistCount = 0;
		private static int jisholistCount = 0;
		private static int stamplistCount = 0;
		private static int framelistCount = 0;
		private static int gamelistCount = 0;
		
		//設定
		private static SLSetting		slsetting			= new SLSetting();

		//アプリケーションのリストビューレジストリ設定
		private static appSetting[]	homeSettingList		= new appSetting[Setting.MAX_LISTNUM];
		/// <summary>
		/// Each array has a fixed size, is allocated once and starts with null entries. The frame
		/// and stamp lists use their larger limits from Setting.
		/// </summary>
		private static appSetting[]	jishoSettingList	= new appSetting[Setting.MAX_LISTNUM];
		private static appSetting[]	stampSettingList	= new appSetting[Setting.MAX_LISTNUM_STAMP];
		private static appSetting[]	frameSettingList	= new appSetting[Setting.MAX_LISTNUM_FRAME];
		private static appSetting[]	gameSettingList		= new appSetting[Setting.MAX_LISTNUM];
		private static gadgetSetting[]	gadget			= new gadgetSetting[Setting.MAX_GADGETNUM];

		//スクリーンセーバのファイルパス取得配列
		private static string[] jpgFiles = null;
		//壁紙のファイルパス取得
		private static string wallpaperFile = null;
		
		//テーマの変更を確定したら 1（適用で 0 に戻る）
		private static int theme_change_flag = 0;


		//テンポラリの変数
		private static appSetting[] tempSettingList   = new appSetting[Setting.MAX_LISTNUM_STAMP];
		//テンポラリのカウンタ
		private static int[] Cat_listCount	= new int[2];

		/// <summary>
		/// Managed signature for an unmanaged function that takes two handles and a registry root
		/// marshaled as a UTF-16 string (LPWStr) and returns a uint.
		/// </summary>
		private delegate uint WP_OpenSettingDialog(IntPtr hInstance, IntPtr hWnd, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder wcRegRoot);

		/// <summary>
		/// 確認の上、登録情報を削除する関数
		/// </summary>
		/// <param name="_Regkey_SUBLCD_Setting_temp">削除する項目のレジストリキー</param>
		private bool delete_item(string _Regkey_SUBLCD_Setting_temp)
		{
			
			// The result stays false when the user cancels, and callers then skip their reload.
			bool result = false;

			// Button2 is the default, so pressing Enter cancels instead of deleting.
			if(System.Windows.Forms.MessageBox.Show("このスタンプの登録情報を削除します。\n一度削除した情報は元に戻せません。\nよろしいですか？",
				"登録削除の確認",MessageBoxButtons.OKCancel, 
				MessageBoxIcon.None,MessageBoxDefaultButton.Button2) == DialogResult.OK)
			{
				result = true;

				Microsoft.Win32.RegistryKey subkey = null;
				
				// CreateSubKey opens the key under CurrentUser with write access, or creates it if
				// it is absent.
				subkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_Regkey_SUBLCD_Setting_temp);
				// The key is kept and marked instead of removed: the name is set to APP_DELETED,
				// the order to DELETED_ORDER (65535) and the enabled flag to APP_DISABLED. Each
				// write has its own try, so one failure does not stop the others.
				try{subkey.SetValue(Setting.REG_APPNAME, Setting.APP_DELETED, Microsoft.Win32.RegistryValueKind.String);}catch{}
				try{subkey.SetValue(Setting.REG_APPORDER, Setting.DELETED_ORDER, Microsoft.Win32.RegistryValueKind.DWord);}catch{}
				try{subkey.SetValue(Setting.REG_APPENABLED, Setting.APP_DISABLED, Microsoft.Win32.RegistryValueKind.DWord);}catch{}

				// The icon files are deleted after the marks are written, using paths read back
				// from the same key. A missing value or file is swallowed by that file's own try.
				try{File.Delete((string)subkey.GetValue(Setting.REG_APPICON     ));}catch{}
				try{File.Delete((string)subkey.GetValue(Setting.REG_APPICON_L   ));}catch{}
				
				subkey.Close();
			}

			return result;
		}

		/// <summary>
		/// フレームのリストビューのいずれかがクリックされたとき、設定、左右ボタンのenableを変更する関数。
		/// </summary>
		private void listView_Frame_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The returned index is used in tempSettingList, not frameSettingList, and the
				// frame move buttons pass that same list.
				int tempCount = SL_Get_listView_SelectedItem(tempSettingList, this.listView_Frame, Setting.FRAME_ID);
				if(tempCount != Setting.ITEM_NOT_SELECTED)
				{
					//フレーム設定削除表示処理用
					if(tempSettingList[tempCount].appID >= Convert.ToInt32( ConfigurationManager.AppSettings["DEFAULT_FRAME_NUM"]))
					{
						// Only non-default items enable the settings button. With
						// DEFAULT_FRAME_NUM at 10, appID 12 enables it, while appID 3 leaves it
						// unchanged.
						this.button_setting_Frame.Enabled = (Boolean)true;
					}
					if (tempCount>0)
					{
						this.button_left_Frame.Enabled = (Boolean)true;
					}
					// Cat_listCount[1] acts as the row count here, so with a value of 5 only
					// indexes 0–3 enable the right button.
					if (tempCount<Cat_listCount[1]-1)
					{
						this.button_right_Frame.Enabled = (Boolean)true;
					}
				}
				else
				{
					// Buttons are switched off only here, when nothing is selected, because the
					// branch above never disables them.
					this.button_setting_Frame.Enabled = (Boolean)false;
					this.button_left_Frame.Enabled = (Boolean)false;
					this.button_right_Frame.Enabled = (Boolean)false;
				}

			}
			catch{}
		}


		/// <summary>
		/// 削除ボタンをクリックしたときの処理。リストビューをクリアして、リストビューに初期化を促す
		/// </summary>
		private void button_delete_Frame_Click(object sender, System.EventArgs e)
		{
			try
			{
				int listviewID = SL_Get_listView_SelectedItem(frameSettingList, this.listView_Frame, Setting.FRAME_ID);
				string _Regkey_SUBLCD_Setting_Frame = "\\App";
				// The child key name is \App plus the appID padded to two digits, so 7 gives
				// \App07 and 15 gives \App15.
				if(tempSettingList[listviewID].appID < 10)
				{
					_Regkey_SUBLCD_Setting_Frame = _Regkey_SUBLCD_Setting_Frame + "0" + (tempSettingList[listviewID].appID).ToString();
				}
				else
				{
					_Regkey_SUBLCD_Setting_Frame = _Regkey_SUBLCD_Setting_Frame + tempSettingList[listviewID].appID.ToString();
				}

				if(delete_item(Setting.REGKEY_SUBLCD_SETTING_FRAME+_Regkey_SUBLCD_Setting_Frame))
				{
					// The refresh must run in this order: clear the view, reload frameSettingList
					// from the registry, rebuild the view with the returned count, then reapply
					// the saved category filter.
					this.listView_Frame.Clear();
					int tempCount = SL_Get_applist(Setting.REGKEY_SUBLCD_SETTING_FRAME, frameSettingList, Setting.FRAME_ID);
					SL_SetListView(frameSettingList, tempCount, this.listView_Frame, this.Frame_imageList, Setting.FRAME_ID);
					SL_comboBox_category_itemselect(frameSettingList, Setting.REGKEY_SUBLCD_SETTING_FRAME, this.listView_Frame, this.Frame_imageList, slsetting.category_frame_selectedItem,Setting.FRAME_ID);
					button_setting_Frame.Enabled = (Boolean)false;
				}
			}
			catch{}
		}

		private void SL_SetComboBox_Category_Frame()
		{
			//コンボボックスのアイテムの設定
		
			try
			{
				this.comboBox_Category_Frame.Items.Add( ConfigurationManager.AppSettings["LISTITEM_CATEGORY_FRAME_0"]);
				this.comboBox_Category_Frame.Items.Add( ConfigurationManager.AppSettings["LISTITEM_CATEGORY_FRAME_1"] );
				comboBox_Category_Frame.Text = ConfigurationManager.AppSettings["LISTITEM_CATEGORY_FRAME_0"];
			}
			catch {}
		}

		//カテゴリのcombobxが変更される＝リストビューのアプリリストが変更される。
		private void comboBox_Category_Frame_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is passed straight through as the category index and is -1 when
			// nothing is selected.
			int _index = comboBox_Category_Frame.SelectedIndex;
			SL_comboBox_category_itemselect(frameSettingList, Setting.REGKEY_SUBLCD_SETTING_FRAME, this.listView_Frame, this.Frame_imageList, _index,Setting.FRAME_ID);
		}
		//追加ボタン
		private void button_add_Frame_Click(object sender, System.EventArgs e)
		{
			SL_button_add_pressed(frameSettingList, Setting.REGKEY_SUBLCD_SETTING_FRAME, this.listView_Frame, this.Frame_imageList, Setting.FRAME_ID);
			// After adding, the category filter is reapplied with the saved category.
			SL_comboBox_category_itemselect(frameSettingList, Setting.REGKEY_SUBLCD_SETTING_FRAME, this.listView_Frame, this.Frame_imageList, slsetting.category_frame_selectedItem,Setting.FRAME_ID);
		}

		private void button_left_Frame_Click(object sender, System.EventArgs e)
		{
			SL_button_left_pressed(tempSettingList, Setting.REGKEY_SUBLCD_SETTING_FRAME, this.listView_Frame, this.Frame_imageList ,Setting.FRAME_ID);
			// A move changes the order, so the apply button is enabled.
			this.button_adopt.Enabled = true;
		}

		private void button_right_Frame_Click(object sender, System.EventArgs e)
		{
			SL_button_right_pressed(tempSettingList, Setting.REGKEY_SUBLCD_SETTING_FRAME, this.listView_Frame, this.Frame_imageList ,Setting.FRAME_ID);
			this.button_adopt.Enabled = true;
		}

		/// <summary>
		/// ゲームのリストビューレジストリのいずれかがクリックされたとき、設定、戻るボタンのenableを変更する関数。
		/// </summary>
		private void listView_Game_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				int tempCount = SL_Get_listView_SelectedItem(gameSettingList, this.listView_Game, Setting.GAME_ID);
				if(tempCount != Setting.ITEM_NOT_SELECTED)
				{
					// Unlike frames, every selected game item enables the settings button.
					this.button_setting_game.Enabled = (Boolean)true;

					if (tempCount>0)
					{
						this.button_left_game.Enabled = (Boolean)true;
					}
					if (tempCount<gamelistCount-1)
					{
						this.button_right_game.Enabled = (Boolean)true;
					}
				}
				else
				{
					this.button_setting_game.Enabled = (Boolean)false;
					this.button_left_game.Enabled = (Boolean)false;
					this.button_right_game.Enabled = (Boolean)false;
				}
			}
			catch{}
			// This line sits outside the try, so the apply button is enabled after every selection
			// change, including when nothing is selected or the block above threw.
			this.button_adopt.Enabled = true;
		}

		private void button_left_game_Click(object sender, System.EventArgs e)
		{
			SL_button_left_pressed(gameSettingList, Setting.REGKEY_SUBLCD_SETTING_GAME, this.listView_Game, this.Game_imageList ,Setting.GAME_ID);
		}

		private void button_right_game_Click(object sender, System.EventArgs e)
		{
			SL_button_right_pressed(gameSettingList, Setting.REGKEY_SUBLCD_SETTING_GAME, this.listView_Game, this.Game_imageList ,Setting.GAME_ID);
		}
		//ゲーム情報ダイアログ
		private void button_setting_game_Click(object sender, System.EventArgs e)
		{
			int selectedItem = SL_Get_listView_SelectedItem(gameSettingList, this.listView_Game ,Setting.GAME_ID);

			// A return value of 2 disables all three buttons, the same as the no-selection state.
			if(SL_button_setting_pressed(gameSettingList, Setting.REGKEY_SUBLCD_SETTING_GAME, this.listView_Game, this.Game_imageList,Setting.GAME_ID,selectedItem) == 2)
			{
				this.button_setting_game.Enabled = (Boolean)false;
				this.button_left_game.Enabled = (Boolean)false;
				this.button_right_game.Enabled = (Boolean)false;
			}

		}

		private void button_add_game_Click(object sender, System.EventArgs e)
		{
			SL_button_add_pressed(gameSettingList, Setting.REGKEY_SUBLCD_SETTING_GAME, this.listView_Game, this.Game_imageList ,Setting.GAME_ID);
			// The right button is disabled after an add, whatever the selection is.
			this.button_right_game.Enabled = (Boolean)false;
		}
    }
}
