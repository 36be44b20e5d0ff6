/*
 * Handles the theme, wallpaper, character, gadget and slideshow parts of the settings form. It
 * keeps the shared slsetting fields in step with the combo boxes and draws previews into picture
 * boxes. A theme change cascades: it sets the wallpaper and character combo boxes, which raise
 * their own change handlers, rebuilds the home icon list from per-app registry keys, writes the
 * selections to the current user's registry and applies the wallpaper. The gadget list comes from
 * local-machine registry keys, and a gadget's settings dialog is opened through a function
 * exported from its plugin DLL. Two timers drive the previews: timer1 steps through the slideshow
 * folder's JPEG list and timer2 redraws the character composite.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Configuration;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Principal;

namespace SubLcdUtility
{
	/// <summary>
	/// SubLCDユーティリティ
	/// </summary>
	public partial class utility : System.Windows.Forms.Form
	{
		#region "テーマ設定"
		/// <summary>
		/// Adds the first five names from Setting.theme_name as items and puts entry 5 in the box
		/// text, then shows the saved theme's name and preview. An index outside 0 to 4 throws at
		/// the label line, and the empty catch then skips the preview as well.
		/// </summary>
		private void SL_SetComboBox_theme(SLSetting _slsetting)
		{
			try
			{
				comboBox_theme.Items.Add(Setting.theme_name[0]);
				comboBox_theme.Items.Add(Setting.theme_name[1]);
				comboBox_theme.Items.Add(Setting.theme_name[2]);
				comboBox_theme.Items.Add(Setting.theme_name[3]);
				comboBox_theme.Items.Add(Setting.theme_name[4]);
				comboBox_theme.Text = Setting.theme_name[5];

				label_theme.Text = comboBox_theme.Items[_slsetting.theme_selectedItem].ToString();

				SL_comboBox_theme_itemselect(_slsetting.theme_selectedItem);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Runs when the user picks a theme; No is the default button, and answering No changes no
		/// setting.
		/// </summary>
		private void comboBox_theme_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (MessageBox.Show("テーマを変更すると、背景画像やメニューアイコンおよび\nキャラクターが、各テーマの既定の設定に変わります。\nテーマを変更しますか？（[はい]をクリックした場合でも、\n[キャンセル]で元の設定に戻ります。）", "テーマ変更確認", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				try
				{
					// The theme index doubles as the wallpaper index, because wallpaper items 0 to
					// 4 are the five theme items added in SL_SetComboBox_wall. When that index
					// changes, comboBox_wall_SelectedIndexChanged runs and updates the wallpaper
					// preview and slsetting.wall_selectedItem.
					slsetting.theme_selectedItem = comboBox_theme.SelectedIndex;
					label_theme.Text = comboBox_theme.Items[slsetting.theme_selectedItem].ToString();
					SL_comboBox_theme_itemselect(slsetting.theme_selectedItem);
					//背景画像も連動
					comboBox_wall.SelectedIndex = slsetting.theme_selectedItem;

					//キャラクターも連動
					switch(slsetting.theme_selectedItem)
					{
						// Each theme maps to a fixed character: 0 Light, 1 Cat, 2 Flower, 3 and 4
						// none. Setting SelectedIndex raises comboBox_chara_SelectedIndexChanged
						// only when the index changes, and that handler stores it in
						// slsetting.chara_selectedItem.
						case 0:
							comboBox_chara.SelectedIndex = (int)charaItems.Light;
							break;
						case 1:
							comboBox_chara.SelectedIndex = (int)charaItems.Cat;
							break;
						case 2:
							comboBox_chara.SelectedIndex = (int)charaItems.Flower;
							break;
						case 3:
							comboBox_chara.SelectedIndex = (int)charaItems.Nothing;
							break;
						case 4:
							comboBox_chara.SelectedIndex = (int)charaItems.Nothing;
							break;
					}
					// Redraws the character composite from the stored character, so it also picks
					// up the wallpaper chosen just above.
					SL_comboBox_chara_itemselect(slsetting.chara_selectedItem);
					
					//アイコン
					SL_themeselect_reflesh(Setting.REGKEY_SUBLCD_SETTING_HOME,homeSettingList, listView_Home, Home_imageList, slsetting.theme_selectedItem, Setting.HOME_ID);

					//壁紙反映、キャラクター反映
					RegistryKey regkey_CU = Registry.CurrentUser.CreateSubKey(Setting.REGKEY_SUBLCD_SETTING);
					// wall_selectedItem is the value SL_comboBox_wall_itemselect stored during the
					// cascade above. If loading that theme's image failed, it still holds the
					// earlier item, and that earlier item is what gets written.
					try{regkey_CU.SetValue(Setting.REG_WallItem, slsetting.wall_selectedItem, RegistryValueKind.DWord);}catch{}
					try{regkey_CU.SetValue(Setting.REG_ThemeItem, slsetting.theme_selectedItem, RegistryValueKind.DWord);}catch{}
					
					//WP 非アシストモード	
					if(GetWP_State() == Setting.WP_STATE_NONE_WP)
					{
						// The character is written only when GetWP_State reports
						// Setting.WP_STATE_NONE_WP; in any other state the registry keeps its
						// previous character value.
						try{regkey_CU.SetValue(Setting.REG_CharaItem, slsetting.chara_selectedItem, RegistryValueKind.DWord);}catch{}
					}
					
					// If CreateSubKey threw, control went to the outer catch before this line, so
					// the wallpaper below is not applied either.
					regkey_CU.Close();

					//壁紙情報を取得する
					if(wallpaperFile == null)
					{
						// GetWallpaper runs only while wallpaperFile is still null, so on later
						// theme changes the value read the first time is kept.
						GetWallpaper();
					}
					// Applies the theme's main wallpaper, picked from Setting.wall_main by theme
					// index.
					SetWallpaper(Setting.wall_main[slsetting.theme_selectedItem]);
				}
				catch
				{
				}
				
				//親ウィンドウにByeによって終了せず、配置があっていることを伝える
				try
				{
					// Runs even if the block above threw. It posts Setting.SLMgr_Msg with zero
					// parameters to the window whose class is Setting.SLMgr_WndClass.
					IntPtr parentHwnd = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
					Win32API.PostMessage(parentHwnd, Setting.SLMgr_Msg, IntPtr.Zero, IntPtr.Zero);
				}
				catch
				{
				}

				// Both are set on every Yes answer, even when all the steps above failed.
				button_adopt.Enabled = true;
				theme_change_flag = 1;
			}
		}

		/// <summary>
		/// Replaces the theme preview with a thumbnail of Setting.theme_fileNames[index]. The old
		/// image is disposed first; an empty box throws there, and the empty catch skips it.
		/// Image.FromFile throws rather than returning null, so a missing or unreadable file lands
		/// in the catch and the box is cleared.
		/// </summary>
		private void SL_comboBox_theme_itemselect(int _theme_selectedItem)
		{
			try
			{
				pictureBox_theme.Image.Dispose();
			}
			catch
			{
			}

			try
			{
				Image oImage = Image.FromFile(Setting.theme_fileNames[_theme_selectedItem]);
				if(oImage != null)
				{
					pictureBox_theme.Image = SL_createThumbnail(oImage, pictureBox_theme.Size.Width, pictureBox_theme.Size.Height);
					// Disposing the source right after the thumbnail is made releases the lock
					// that FromFile holds on the file.
					oImage.Dispose();
				}
				else
				{
					pictureBox_theme.Image = null;
				}
			}
			catch
			{
				pictureBox_theme.Image = null;
			}
		}

		/// <summary>
		/// Rebuilds one tab's list view for a theme. SL_Get_applist_Theme refills _appSettingList
		/// from the start and returns how many slots are in use; the view is then cleared and
		/// SL_SetListView draws that many entries. SL_Get_applist_Theme catches its own errors, so
		/// a failed read still clears the view and shows only the entries gathered before the
		/// failure.
		/// </summary>
		private void SL_themeselect_reflesh(string _Regkey_SUBLCD_Setting_temp, appSetting[] _appSettingList, ListView _listView, ImageList _imageList, int _theme_selectedItem, int _tabID)
		{
			try
			{
				int applistEnabledCount = SL_Get_applist_Theme(_Regkey_SUBLCD_Setting_temp, _appSettingList, _theme_selectedItem,_tabID);
				_listView.Clear();
				SL_SetListView(_appSettingList, applistEnabledCount, _listView, _imageList, _tabID);
			}
			catch
			{
			}	
		}

		/// <summary>
		/// アプリリストの取得(バラバラのレジストリを結合する)(テーマを指定する)
		/// </summary>
		private int SL_Get_applist_Theme(string _Regkey_SUBLCD_Setting_temp, appSetting[] _appSettingList, int _themeNo, int _tabID)
		{
			// Counts only kept entries, so it is also the next free slot and deleted entries leave
			// no gaps. For example, keys 00 to 03 with 01 deleted fill slots 0, 1 and 2 from keys
			// 00, 02 and 03 and return 3. Slots past the returned count keep whatever they held
			// before.
			int applistEnabledCount = 0;
			try
			{
				int applistCount = SL_GetRegistryKeyAppListID_Count(_Regkey_SUBLCD_Setting_temp, _tabID);

				for(int count = 0; count < applistCount; count++)
				{
					appSetting appSetting_get = new appSetting();

					string AppCountString = Setting.Regkey_SUBLCD_Setting_App;
					// Numbers get at least two digits: count 7 gives the suffix 07 and count 12
					// gives 12. From 100 upward the suffix has three digits.
					if(count < 10)
					{
						AppCountString = AppCountString + "0" + count.ToString();
					}
					else
					{
						AppCountString = AppCountString + count.ToString();
					}
					// The full path is plain concatenation of the tab key,
					// Setting.Regkey_SUBLCD_Setting_App and the number; no separator is added
					// here.
					string Regkey_SUBLCD_Setting_App_temp = _Regkey_SUBLCD_Setting_temp + AppCountString;
					
					//テーマのアイコンを持つアイテムのみテーマのアイコンを使用する
					if(count < Convert.ToInt32(ConfigurationManager.AppSettings["HOME_THEME_ICON_NUM"]))
					{
						// Taken when the position is below the HOME_THEME_ICON_NUM app setting;
						// later positions use SL_GetRegistryKeyApp. The setting is read and parsed
						// again on every pass. A missing value converts to 0, so no entry gets a
						// theme icon, and a non-numeric value throws into the catch, which ends
						// the loop.
						SL_GetRegistryKeyApp_Theme(Regkey_SUBLCD_Setting_App_temp, appSetting_get, _themeNo, _tabID, count);
					}
					else
					{
						SL_GetRegistryKeyApp(Regkey_SUBLCD_Setting_App_temp, appSetting_get, _tabID, count);
					}
					
					//delete以外
					if(appSetting_get.appName != Setting.APP_DELETED)
					{
						// Once more entries are kept than the array holds, this line throws. The
						// catch then returns the count reached so far and skips the per-tab
						// counter below.
						_appSettingList[applistEnabledCount] = appSetting_get;
						applistEnabledCount++;
					}
				}

				// The tab's count field is updated only when the whole loop finished; an unknown
				// tab ID updates no field.
				switch(_tabID)
				{
					case Setting.HOME_ID:
						homelistCount = applistEnabledCount;
						break;

					case Setting.JISHO_ID:
						jisholistCount = applistEnabledCount;
						break;

					case Setting.STAMP_ID:
						stamplistCount = applistEnabledCount;
						break;

					case Setting.FRAME_ID:
						framelistCount = applistEnabledCount;
						break;

					case Setting.GAME_ID:
						gamelistCount = applistEnabledCount;
						break;
				}
				
			}
			catch
			{
			}

			return applistEnabledCount;
		}

		/// <summary>
		/// Reads one app entry's registry values into _appSetting_get and sets its icon from
		/// Setting.GetThemeIcon by position and theme. No icon is read from the registry. A missing
		/// key gives a null regkey, and a missing or wrongly typed value makes its cast throw.
		/// </summary>
		private void SL_GetRegistryKeyApp_Theme(string _Regkey_SUBLCD_Setting_App, appSetting _appSetting_get, int _themeNo, int _tabID, int _appID)
		{
			RegistryKey regkey = null;
			try
			{
				regkey = Registry.CurrentUser.OpenSubKey(_Regkey_SUBLCD_Setting_App);
				_appSetting_get.appPath = (string)regkey.GetValue(Setting.REG_APPPATH);
				_appSetting_get.appID = (int)regkey.GetValue(Setting.REG_APPID);
				_appSetting_get.appOrder = (int)regkey.GetValue(Setting.REG_APPORDER);
				_appSetting_get.appEnabled = (int)regkey.GetValue(Setting.REG_APPENABLED);
				_appSetting_get.appName = (string)regkey.GetValue(Setting.REG_APPNAME);
				//Category と AppType は使用しない
				regkey.Close();

				//テーマのアイコン
				_appSetting_get.appIcon = Setting.GetThemeIcon(_appID, _themeNo);
			}
			catch
			{
				// Closes the key if the open worked but a read failed. Every field is then
				// overwritten with the tab's default for this position, even the fields already
				// read, so an entry comes either fully from the registry or fully from defaults.
				if (regkey != null) regkey.Close();
				//起動に必要なレジストリがなければ、デフォルト値を返す
				_appSetting_get.appName = Setting.GetDefaultValue(_tabID, _appID, "AppName");
				_appSetting_get.appPath = Setting.GetDefaultValue(_tabID, _appID, "AppPath");
				_appSetting_get.appID = Convert.ToInt32(Setting.GetDefaultValue(_tabID, _appID, "AppID"));
				_appSetting_get.appOrder = Convert.ToInt32(Setting.GetDefaultValue(_tabID, _appID, "AppOrder"));
				_appSetting_get.appEnabled = Convert.ToInt32(Setting.GetDefaultValue(_tabID, _appID, "AppEnabled"));
				// appCategory is set only on this default path; the registry path leaves it
				// unchanged.
				_appSetting_get.appCategory = Convert.ToInt32(Setting.GetDefaultValue(_tabID, _appID, "AppCategory"));

				//テーマのアイコン
				_appSetting_get.appIcon = Setting.GetThemeIcon(_appID, _themeNo);
			}
		}
		#endregion

		#region "アイテム壁紙設定"
		/// <summary>
		/// Adds five theme items and a final user-file item, all named from app settings, then
		/// selects the saved wallpaper. Changing SelectedIndex from its initial -1 raises
		/// comboBox_wall_SelectedIndexChanged, which loads the preview.
		/// </summary>
		private void SL_SetComboBox_wall(SLSetting _slsetting)
		{
			try
			{
				comboBox_wall.Items.Add(ConfigurationManager.AppSettings["LISTITEM_THEME0"]);
				comboBox_wall.Items.Add(ConfigurationManager.AppSettings["LISTITEM_THEME1"]);
				comboBox_wall.Items.Add(ConfigurationManager.AppSettings["LISTITEM_THEME2"]);
				comboBox_wall.Items.Add(ConfigurationManager.AppSettings["LISTITEM_THEME3"]);
				comboBox_wall.Items.Add(ConfigurationManager.AppSettings["LISTITEM_THEME4"]);
				comboBox_wall.Items.Add(ConfigurationManager.AppSettings["LISTITEM_WALL_FILENAME"]);
				
				//カスタム壁紙は変更
				if(_slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserImage)
				{
					// A saved UserImage has no item of its own here, so it is shown as
					// UserFileItem. SL_comboBox_wall_itemselect sets slsetting back to UserImage
					// once that file loads.
					_slsetting.wall_selectedItem = (int)Setting.WallpaperType.UserFileItem;
				}
				comboBox_wall.SelectedIndex = _slsetting.wall_selectedItem;
			}
			catch
			{
			}

			try
			{
				// Runs even if filling the combo box failed.
				label_filename.Text = _slsetting.wall_fileName;
			}
			catch
			{
			}
		}

		/// <summary>
		/// The apply button is enabled even when the preview update throws.
		/// </summary>
		private void comboBox_wall_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				SL_comboBox_wall_itemselect(comboBox_wall.SelectedIndex);
				SL_comboBox_chara_itemselect(slsetting.chara_selectedItem);
			}
			catch
			{
			}	
			button_adopt.Enabled = true;
		}

		/// <summary>
		/// Updates the wallpaper preview and slsetting.wall_selectedItem. For the two user-image
		/// items it enables the file button and previews slsetting.wall_fileName, and falls back to
		/// the current theme's wallpaper if that fails. For a theme item it shows and records that
		/// theme's wallpaper, and on failure shows the last recorded item with an error message.
		/// </summary>
		private void SL_comboBox_wall_itemselect(int _wall_selectedItem)
		{
			try
			{
				pictureBox_wall.Image.Dispose();
			}
			catch
			{
			}

			try
			{
				if(_wall_selectedItem == (int)Setting.WallpaperType.UserImage || _wall_selectedItem == (int)Setting.WallpaperType.UserFileItem)
				{
					image_button.Enabled = true;
					
					//選択した画像のサムネイルを表示する
					Image oImage = null;
					if(System.IO.File.Exists(slsetting.wall_fileName))
					{
						try
						{
							// Reading the whole file into a MemoryStream means the file itself is
							// not held open while the image exists.
							MemoryStream stream = new MemoryStream(File.ReadAllBytes(slsetting.wall_fileName));
							// validateImageData false skips the full data check, so a damaged file
							// may fail only when the thumbnail is drawn; that error still lands in
							// the catch below.
							oImage = Image.FromStream(stream, false, false);
							if(oImage != null)
							{
								pictureBox_wall.Image = SL_createThumbnail(oImage, pictureBox_wall.Size.Width, pictureBox_wall.Size.Height);
								oImage.Dispose();
								
								// Only a file that loads marks the selection as UserImage; the
								// fallbacks leave wall_selectedItem as it was.
								slsetting.wall_selectedItem = (int)Setting.WallpaperType.UserImage;
								label_filename.Text = slsetting.wall_fileName;
								label_filename.Enabled = true;
							}
							else
							{
								oImage = Image.FromFile(Setting.wall_fileNames[slsetting.theme_selectedItem]);
								if(oImage != null)
								{
									pictureBox_wall.Image = SL_createThumbnail(oImage, pictureBox_wall.Size.Width, pictureBox_wall.Size.Height);
									oImage.Dispose();
								}
							}
						}
						catch
						{
							// Falls back to the current theme's wallpaper. If that also throws,
							// the outer catch swallows it and the preview is not redrawn.
							oImage = Image.FromFile(Setting.wall_fileNames[slsetting.theme_selectedItem]);
							if(oImage != null)
							{
								pictureBox_wall.Image = SL_createThumbnail(oImage, pictureBox_wall.Size.Width, pictureBox_wall.Size.Height);
								oImage.Dispose();
							}
						}
					}
					else
					{
						oImage = Image.FromFile(Setting.wall_fileNames[slsetting.theme_selectedItem]);
						if(oImage != null)
						{
							pictureBox_wall.Image = SL_createThumbnail(oImage, pictureBox_wall.Size.Width, pictureBox_wall.Size.Height);
							oImage.Dispose();
						}
					}
				}
				else
				{
					// Theme items disable the file controls. The file name stays in slsetting, so
					// choosing the user item again previews the same file.
					image_button.Enabled = false;
					label_filename.Enabled = false;
					Image oImage = null;
					try
					{
						oImage = Image.FromFile(Setting.wall_fileNames[_wall_selectedItem]);
						if(oImage != null)
						{
							pictureBox_wall.Image = SL_createThumbnail(oImage, pictureBox_wall.Size.Width, pictureBox_wall.Size.Height);
							oImage.Dispose();
							// wall_selectedItem changes only after the new theme's image has
							// loaded, so the fallbacks below can show the last good item.
							slsetting.wall_selectedItem = _wall_selectedItem;
						}
						else
						{
							oImage = Image.FromFile(Setting.wall_fileNames[slsetting.wall_selectedItem]);
							if(oImage != null)
							{
								pictureBox_wall.Image = SL_createThumbnail(oImage, pictureBox_wall.Size.Width, pictureBox_wall.Size.Height);
								oImage.Dispose();
							}

							MessageBox.Show("画像を表示できません。(E1)", "エラー", MessageBoxButtons.OK);
						}
					}
					catch
					{
						// If this fallback also throws, the outer catch swallows it and no message
						// is shown.
						oImage = Image.FromFile(Setting.wall_fileNames[slsetting.wall_selectedItem]);
						if(oImage != null)
						{
							pictureBox_wall.Image = SL_createThumbnail(oImage, pictureBox_wall.Size.Width, pictureBox_wall.Size.Height);
							oImage.Dispose();
						}
						MessageBox.Show("画像を表示できません。(E2)", "エラー", MessageBoxButtons.OK);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Lets the user pick a wallpaper file. On OK with a readable image it stores the path,
		/// marks UserImage and redraws the character composite. For an unreadable or missing file,
		/// or on Cancel, it moves the combo box back to match the stored selection.
		/// </summary>
		private void image_button_Click(object sender, System.EventArgs e)
		{
			try
			{
				try
				{
					// GetDirectoryName throws on an empty or malformed path, and the dialog then
					// keeps its previous InitialDirectory.
					openFileDialog1.InitialDirectory = System.IO.Path.GetDirectoryName(slsetting.wall_fileName);
				}
				catch
				{
				}

				openFileDialog1.Filter = Setting.IMAGEDIALOG_FILTER;
				if(openFileDialog1.ShowDialog() == DialogResult.OK)
				{
					button_adopt.Enabled = true;

					try
					{
						pictureBox_wall.Image.Dispose();
					}
					catch
					{
					}
					if(System.IO.File.Exists(openFileDialog1.FileName))
					{
						try
						{
                            MemoryStream stream = new MemoryStream(System.IO.File.ReadAllBytes(openFileDialog1.FileName));
							Image oImage = Image.FromStream(stream, false, false);
							if(oImage != null)
							{
								pictureBox_wall.Image = SL_createThumbnail(oImage, pictureBox_wall.Size.Width, pictureBox_wall.Size.Height);

								// The path is stored only after the image has decoded, so a failed
								// pick keeps the previous file.
								slsetting.wall_fileName = openFileDialog1.FileName;
								label_filename.Text = slsetting.wall_fileName;
								slsetting.wall_selectedItem = (int)Setting.WallpaperType.UserImage;
								SL_comboBox_chara_itemselect(slsetting.chara_selectedItem);
								oImage.Dispose();
							}
							else
							{
								//現在選択されている項目に合わせる
								if(slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserImage)
								{
									// On failure with UserImage stored, the box moves to index 0,
									// the first theme. If the index really changes, the change
									// handler previews that theme and records item 0. Cancel below
									// goes to UserFileItem instead.
									comboBox_wall.SelectedIndex = 0;
								}
								else
								{
									comboBox_wall.SelectedIndex = slsetting.wall_selectedItem;
								}

								MessageBox.Show("画像を表示できません。(E3)", "エラー", MessageBoxButtons.OK);
							}
						}
						catch
						{
							//現在選択されている項目に合わせる
							if(slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserImage)
							{
								comboBox_wall.SelectedIndex = 0;
							}
							else
							{
								comboBox_wall.SelectedIndex = slsetting.wall_selectedItem;
							}

							MessageBox.Show("画像を表示できません。(E4)", "エラー", MessageBoxButtons.OK);
						}
					}
					else
					{
						//現在選択されている項目に合わせる
						if(slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserImage)
						{
							comboBox_wall.SelectedIndex = 0;
						}
						else
						{
							comboBox_wall.SelectedIndex = slsetting.wall_selectedItem;
						}

						MessageBox.Show("画像を表示できません。(E5)", "エラー", MessageBoxButtons.OK);
					}
				}
				else
				{
					//現在選択されている項目に合わせる
					if(slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserImage)
					{
						// Cancel keeps a stored UserImage on the user-file item, unlike the
						// failure paths above, which move to index 0.
						comboBox_wall.SelectedIndex = (int)Setting.WallpaperType.UserFileItem;
					}
					else
					{
						comboBox_wall.SelectedIndex = slsetting.wall_selectedItem;
					}
				}
			}
			catch
			{
			}
		}
		#endregion

		#region "キャラクター・ガジェット設定"
		/// <summary>
		/// Puts the nothing label in gadget[0]. It then reads plugin IDs from values 1, 2 and so on
		/// of the local-machine Plugin key, and for each slot reads the plugin's Settings subkey:
		/// DLL path, display name, dialog flag, sample image path and the key path itself. A path
		/// not starting with C: loses its first character and gets the install directory in front;
		/// for example .\x.dll with D:\App becomes D:\App\x.dll.
		/// </summary>
		private void SL_GetGadgetItem()
		{
			gadget[0].item = ConfigurationManager.AppSettings["LISTITEM_NOTHING"];
			//SLMGRのバージョンによってパスが変わる
			string SLMGR_InstallDir = "";
			try
			{
				RegistryKey regkey1 = null;
				regkey1 = Registry.LocalMachine.OpenSubKey(Setting.REGKEY_SUBLCD_GADGET);
				SLMGR_InstallDir = (string)regkey1.GetValue(Setting.REG_SubLCDappPath);
				regkey1.Close();
			}
			catch
			{
			}

			try
			{
				RegistryKey regkey_Plugin = null;
				string Regkey_SUBLCD_SLMGR_Plugin_temp = Setting.REGKEY_SUBLCD_GADGET + "\\Plugin";
				regkey_Plugin = Registry.LocalMachine.OpenSubKey(Regkey_SUBLCD_SLMGR_Plugin_temp);
				for(int count = 1; count < (int)GadgetItems.GADGET_NUM; count++)
				{
					try
					{
						// GetValue returns null for a missing value. This catch therefore breaks
						// only when regkey_Plugin is null or the value is not a string. When the
						// key is null, Close below also throws, and the outer catch writes the
						// built-in names.
						gadget[count].ID = (string)regkey_Plugin.GetValue(count.ToString());
					}
					catch
					{
						break;
					}
				}
				regkey_Plugin.Close();

				for(int count = 1; count < (int)GadgetItems.GADGET_NUM; count++)
				{
					RegistryKey regkey = null;
                    // If this key does not open, regkey is null. Each read below then fails into
                    // its own empty catch, and regkey.Close throws into the outer catch, which
                    // ends the loop.
                    string Regkey_SUBLCD_SLMGR_Settings = Setting.REGKEY_SUBLCD_GADGET + "\\Settings\\" + gadget[count].ID;
					regkey = Registry.LocalMachine.OpenSubKey(Regkey_SUBLCD_SLMGR_Settings);
					
					try
					{
						// The unnamed default value holds the DLL path. If it is null, StartsWith
						// throws, and path stays null.
						gadget[count].path = (string)regkey.GetValue("");
						if(!gadget[count].path.StartsWith("C:"))
						{
							gadget[count].path = SLMGR_InstallDir + gadget[count].path.Remove(0, 1);
						}
					}
					catch
					{
					}

					try
					{
						gadget[count].item = (string)regkey.GetValue("_DisplayName");
					}
					catch
					{
					}

					try
					{
						// The unboxing cast needs a DWORD; a missing value or any other type
						// leaves dialog unchanged.
						gadget[count].dialog = (int)regkey.GetValue("_SettingDialog");
					}
					catch
					{
					}
					
					try
					{
						gadget[count].imagePath = (string)regkey.GetValue("_ImagePath");
						if(!gadget[count].imagePath.StartsWith("C:"))
						{
							gadget[count].imagePath = SLMGR_InstallDir + gadget[count].imagePath.Remove(0, 1);
						}
					}
					catch
					{
					}
					regkey.Close();

					try
					{
						gadget[count].wcRegRoot = Regkey_SUBLCD_SLMGR_Settings;
					}
					catch
					{
					}
				}
			}
			catch
			{
				// Reached when the Plugin key or a Settings key cannot be read. Only the three
				// built-in slots get names from app settings, and fields already filled stay as
				// they are.
				gadget[(int)GadgetItems.Watch].item = ConfigurationManager.AppSettings["LISTITEM_Gadget_WATCH"];
				gadget[(int)GadgetItems.Calender].item = ConfigurationManager.AppSettings["LISTITEM_Gadget_CALENDER"];
				gadget[(int)GadgetItems.SS].item = ConfigurationManager.AppSettings["LISTITEM_Gadget_SLIDESHOW"];
			}
		}

		/// <summary>
		/// Builds the character list. App settings give defaults for four slots, and registry
		/// values 1 up to LISTITEM_NUM-1 under the character key replace or add entries. Null slots
		/// are skipped when the combo box is filled, so a gap shifts later items down and the combo
		/// index then differs from the array index.
		/// </summary>
		private void SL_SetComboBox_chara(SLSetting _slsetting)
		{
			string[] chara = new string[Setting.LISTITEM_NUM];
			chara[(int)charaItems.Nothing] = ConfigurationManager.AppSettings["LISTITEM_NOTHING"];					//何もキャラクターがいなくてもよい
			chara[(int)charaItems.Light] = ConfigurationManager.AppSettings["LISTITEM_CHARA_LIGHT"];
			chara[(int)charaItems.Cat] = ConfigurationManager.AppSettings["LISTITEM_CHARA_CAT"];
			chara[(int)charaItems.Flower] = ConfigurationManager.AppSettings["LISTITEM_CHARA_FLOWER"];

			//バリエーションの部分のみレジストリから読み込む
			try
			{
				RegistryKey regkey1 = null;
				string Regkey_SUBLCD_Setting_Chara_temp = Setting.REGKEY_SUBLCD_SETTING_CHARA;
				regkey1 = Registry.CurrentUser.OpenSubKey(Regkey_SUBLCD_Setting_Chara_temp);

				for(int count = 1; count < Setting.LISTITEM_NUM; count++)
				{
					try
					{
						// A missing value comes back null and keeps the default; a non-string
						// value throws and is skipped.
						string charaItem = (string)regkey1.GetValue(count.ToString());
						if(charaItem != null)
						{
							chara[count] = charaItem;
						}
					}
					catch
					{
					}
				}
				regkey1.Close();
			}
			catch
			{
			}

			try
			{
				for(int count = 0; count < Setting.LISTITEM_NUM; count++)
				{
					if(chara[count] != null)
					{
						comboBox_chara.Items.Add(chara[count]);
					}
				}
				//ガジェットアイテムを読み込む
				SL_GetGadgetItem();
				//設定ボタン表示の初期化
				button_dialog.Visible = false;
				// Stops at the first slot without a name, so slots after a gap are not listed.
				for(int count = 0; count < (int)GadgetItems.GADGET_NUM; count++)
				{
					//取得できなかった際は終了
					if(gadget[count].item == null)
					{
						break;
					}
					comboBox_Gadget.Items.Add(gadget[count].item);

					//ダイアログを表示するアイテムがあればボタンを表示する(表示状態の初期化と、ボタンを使用可能にしておく)
					if(gadget[count].dialog == 1)
					{
						// Visibility is decided once for the whole list; whether the button is
						// enabled is decided per selection in SL_comboBox_Gadget_itemselect.
						button_dialog.Visible = true;
					}
				}

				// Selecting the saved character raises comboBox_chara_SelectedIndexChanged, which
				// draws the preview; the gadget box is not selected here.
				comboBox_chara.SelectedIndex = _slsetting.chara_selectedItem;
				label_folderpath.Text = _slsetting.ss_folderPath;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Stores the index and redraws; the apply button is enabled even if that fails.
		/// </summary>
		private void comboBox_chara_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				slsetting.chara_selectedItem = comboBox_chara.SelectedIndex;
				SL_comboBox_chara_itemselect(slsetting.chara_selectedItem);
			}
			catch
			{
			}
			button_adopt.Enabled = true;
		}

		/// <summary>
		/// Disposes the preview, starts timer2 for any character or stops it for none, and then
		/// draws the composite once at once. The interval comes from
		/// LISTITEM_CHARA_SLIDESHOW_INTERVAL in milliseconds. A missing value converts to 0, and
		/// assigning 0 to Interval throws out of this method before anything is drawn.
		/// </summary>
		private void SL_comboBox_chara_itemselect(int _chara_selectedItem)
		{
			try
			{
                pictureBox_chara.Image.Dispose();
			}
			catch
			{
			}
			//timer2_Tick で画像を一度作って置いて、タイマーで表示する
			if(_chara_selectedItem != (int)charaItems.Nothing)
			{
                timer2.Interval = Convert.ToInt32(ConfigurationManager.AppSettings["LISTITEM_CHARA_SLIDESHOW_INTERVAL"]);
                timer2.Enabled = true;
			}
			else
			{
				timer2.Enabled = false;
			}

			try
			{
				//壁紙を合成して表示する
				SL_createThumbnail_mix(pictureBox_chara.Size.Width, pictureBox_chara.Size.Height);
			}
			catch
			{
			}
		}
		#endregion

		#region "ガジェット設定"
		private void comboBox_Gadget_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SL_comboBox_Gadget_itemselect(comboBox_Gadget.SelectedIndex);
			button_adopt.Enabled = true;
		}

		/// <summary>
		/// Shows the chosen gadget's preview. All slideshow and dialog controls and timer1 are
		/// disabled first, and only those that fit the selection are enabled again. A normal gadget
		/// has its sample image composited and its selection stored at once. For the slideshow, the
		/// selection is stored only after the current JPEG displays.
		/// </summary>
		private void SL_comboBox_Gadget_itemselect(int _gadget_selectedItem)
		{
			try
			{
                pictureBox_chara.Image.Dispose();
			}
			catch
			{
			}
			folder_button.Enabled = false;
			label_folderpath.Enabled = false;
			label_slideInterval.Enabled = false;
			numericUpDown_SS.Enabled = false;
			button_dialog.Enabled = false;
			timer1.Enabled = false;

			try
			{
				//スライドショー
				if(_gadget_selectedItem != (int)GadgetItems.SS)
				{
					slsetting.gadget_selectedItem = comboBox_Gadget.SelectedIndex;
					
					//サンプル画像を表示する
					try
					{
						// A missing or unreadable sample image, including a null imagePath, falls
						// back to the plain character composite.
						MemoryStream stream = new MemoryStream(File.ReadAllBytes(gadget[_gadget_selectedItem].imagePath));
						Image oImage = Image.FromStream(stream, false, false);

						SL_createThumbnail_mixChara(oImage, pictureBox_chara.Size.Width, pictureBox_chara.Size.Height, 0);
						oImage.Dispose();
					}
					catch
					{
						SL_comboBox_chara_itemselect(slsetting.chara_selectedItem);
					}

					if(gadget[_gadget_selectedItem].dialog == 1)
					{
						button_dialog.Enabled = true;
					}
				}
				else
				{
					folder_button.Enabled = true;
					label_folderpath.Enabled = true;
					label_folderpath.Text = slsetting.ss_folderPath;
					label_slideInterval.Enabled = true;
					numericUpDown_SS.Enabled = true;
					
					//サンプル画像を表示する
					try
					{	//初回のみjpgFilesが取得できていない状態で(初めから標準の値が入っている状態を除く)
						// The list is read again when it is empty or the current slot is null.
						// timer1_count keeps its value, so coming back to the slideshow resumes at
						// the same picture; a count past the list end throws into the E7 catch.
						if((jpgFiles == null || jpgFiles.Length == 0) || jpgFiles[timer1_count] == null)
						{
							SL_GetJpegFiles(slsetting.ss_folderPath);
						}
						if(File.Exists(jpgFiles[timer1_count]))
						{
							try
							{
								MemoryStream stream = new MemoryStream(File.ReadAllBytes(jpgFiles[timer1_count]));
								Image oImage = Image.FromStream(stream, false, false);
								SL_createThumbnail_mixChara(oImage, pictureBox_chara.Size.Width, pictureBox_chara.Size.Height, 0);
								oImage.Dispose();
									
								// The control's value is in seconds, so 5 gives 5000 ms.
								timer1.Interval = (int)numericUpDown_SS.Value * 1000;
								timer1.Enabled = true;

								slsetting.gadget_selectedItem = comboBox_Gadget.SelectedIndex;
							}
							catch
							{
								SL_comboBox_chara_itemselect(slsetting.chara_selectedItem);
								MessageBox.Show("画像を表示できません。(E6)", "エラー", MessageBoxButtons.OK);
							}
						}
						else
						{
							SL_comboBox_chara_itemselect(slsetting.chara_selectedItem);
							MessageBox.Show("画像を表示できません。(E6)", "エラー", MessageBoxButtons.OK);
						}
					}
					catch
					{
						SL_comboBox_chara_itemselect(slsetting.chara_selectedItem);
						MessageBox.Show("画像を表示できません。(E7)", "エラー", MessageBoxButtons.OK);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Loads the selected gadget's plugin DLL, looks up its exported WP_OpenSettingDialog and
		/// calls it with the entry assembly's module handle, the form's window handle and the
		/// gadget's registry key path, then frees the library. A missing export gives a zero
		/// pointer, and GetDelegateForFunctionPointer throws on it. Every failure shows the same
		/// message, and FreeLibrary runs only when the call returned.
		/// </summary>
		private void button_dialog_Click(object sender, System.EventArgs e)
		{
			try
			{
				string wcPluginPath = gadget[slsetting.gadget_selectedItem].path;
				int dllInstance = LoadLibrary(wcPluginPath);

				IntPtr pWP_OpenSettingDialog = GetProcAddress(dllInstance, "WP_OpenSettingDialog");
				// The key path goes in a StringBuilder, which the marshaller turns into a native
				// character buffer.
				StringBuilder wcRegRoot = new StringBuilder(gadget[slsetting.gadget_selectedItem].wcRegRoot);

				WP_OpenSettingDialog callWP_OpenSettingDialog = (WP_OpenSettingDialog)Marshal.GetDelegateForFunctionPointer(pWP_OpenSettingDialog, typeof(WP_OpenSettingDialog));
				Module[] oModules = Assembly.GetEntryAssembly().GetModules();
				// GetHINSTANCE of the entry assembly's first module yields the instance handle of
				// the running executable.
				IntPtr hInst = Marshal.GetHINSTANCE(oModules[0]);
				callWP_OpenSettingDialog(hInst, this.Handle, wcRegRoot);

				FreeLibrary(dllInstance);
			}
			catch
			{
				MessageBox.Show("詳細設定ダイアログを開くことができません。", "エラー", MessageBoxButtons.OK);
			}
			button_adopt.Enabled = true;
		}
		#endregion

		#region "スライドショー"
		/// <summary>
		/// Lets the user choose a slideshow folder, with timer1 stopped while the dialog is open.
		/// On OK with a usable JPEG, it previews the first one, resets the counter, restarts timer1
		/// and stores the folder and gadget. Otherwise the gadget box falls back to Nothing or to
		/// org_gadgetitem.
		/// </summary>
		private void folder_button_Click(object sender, System.EventArgs e)
		{
			try
			{
				timer1.Enabled = false;

				try
				{
					folderBrowserDialog1.SelectedPath = slsetting.ss_folderPath;
				}
				catch
				{
				}

				if(folderBrowserDialog1.ShowDialog() == DialogResult.OK)
				{
					button_adopt.Enabled = true;
					
					//選択したフォルダにあるjpegファイルのサムネイルを表示する
					try
					{
						pictureBox_chara.Image.Dispose();
					}
					catch
					{
					}
					// On a true result jpgFiles[0] is read next; a null or empty list throws into
					// the catch that reports no JPEG files.
					if(SL_GetJpegFiles(folderBrowserDialog1.SelectedPath))
					{
						try
						{
							if(File.Exists(jpgFiles[0]))
							{
								try
								{
									MemoryStream stream = new MemoryStream(File.ReadAllBytes(jpgFiles[0]));
									Image oImage = Image.FromStream(stream, false, false);
									SL_createThumbnail_mixChara(oImage, pictureBox_chara.Size.Width, pictureBox_chara.Size.Height, 0);
										
									oImage.Dispose();
									timer1_count = 0;
									timer1.Interval = (int)numericUpDown_SS.Value * 1000;
									timer1.Enabled = true;

									// The folder is stored only after its first image displayed,
									// so a failed pick keeps the old folder.
									slsetting.ss_folderPath = folderBrowserDialog1.SelectedPath;
									label_folderpath.Text = slsetting.ss_folderPath;
									slsetting.gadget_selectedItem = comboBox_Gadget.SelectedIndex;
								}
								catch
								{
								}
							}
							else
							{
								// With jpgFiles null, SL_comboBox_Gadget_itemselect reads the
								// stored folder again the next time the slideshow is chosen.
								jpgFiles = null;
								comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
								MessageBox.Show("画像を表示できません。(E9)", "エラー", MessageBoxButtons.OK);
							}
						}
						catch
						{
							jpgFiles = null;
							comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
							MessageBox.Show("フォルダにJPEGファイルが含まれていません。", "エラー", MessageBoxButtons.OK);
						}
					}
					else
					{
						jpgFiles = null;

						try
						{
							// org_gadgetitem is the gadget to return to; when it is the slideshow
							// itself, Nothing is selected instead.
							if(org_gadgetitem == (int)GadgetItems.SS)
							{
								comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
							}
							else
							{
								comboBox_Gadget.SelectedIndex = org_gadgetitem;
							}
						}
						catch
						{
							comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
						}
						MessageBox.Show("フォルダにJPEGファイルが含まれていません。", "エラー", MessageBoxButtons.OK);
					}
				}
				else
				{
					// On Cancel the stored gadget is selected again. A different index raises the
					// change handler, which restarts the preview; the same index raises nothing, so
					// the slideshow stopped above starts again here.
					comboBox_Gadget.SelectedIndex = slsetting.gadget_selectedItem;
					timer1.Enabled = (comboBox_Gadget.SelectedIndex == (int)GadgetItems.SS);
				}
			}
			catch
			{
				comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
			}
		}

		/// <summary>
		/// Advances the slideshow one picture per tick. Past the last picture it wraps to 0 and
		/// reads the folder again. A vanished file triggers one more read, after which the same
		/// position is shown if still valid, otherwise position 0. An empty or missing folder, or
		/// any error, stops timer1, selects Nothing and shows a message. Example: with three files
		/// and timer1_count at 2, the tick makes it 3, wraps to 0 and reads the list again.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			try
			{
				if(System.IO.Directory.Exists(slsetting.ss_folderPath))
				{
					timer1_count++;
					
					//最後の画像を過ぎた場合は、最初に戻る
					if(timer1_count >= jpgFiles.Length)
					{
						timer1_count = 0;

						//最後まで見たので、リストを再取得してみる
						SL_GetJpegFiles(slsetting.ss_folderPath);
					}

					if(File.Exists(jpgFiles[timer1_count]))
					{
						SL_timer_show(jpgFiles[timer1_count]);
					}
					else
					{
						//取得できなかった場合は、前に最後の画像が消された可能性もあるので、さらにもう一度だけ取得してみる
						if(SL_GetJpegFiles(slsetting.ss_folderPath))
						{
							//取得しても、絶対数がいじられていれば、エラーの可能性大
							if(timer1_count < jpgFiles.Length && File.Exists(jpgFiles[timer1_count]))
							{
								SL_timer_show(jpgFiles[timer1_count]);
							}
							else
							{
								//強引ですが最初に戻ります
								timer1_count = 0;
								// Falls back to the first picture of the list just read.
								SL_timer_show(jpgFiles[timer1_count]);
							}
						}
						else
						{
							//何もなくなると、スライドショーを続ける意味がないので、終了させる
							timer1.Enabled = false;
							comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
							MessageBox.Show("画像ファイルがありません。", "エラー", MessageBoxButtons.OK);
						}
					}
				}
				else
				{
					//何もなくなると、スライドショーを続ける意味がないので、終了させる
					timer1.Enabled = false;
					comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
					MessageBox.Show("画像ファイルを開けません。", "エラー", MessageBoxButtons.OK);
				}
			}
			catch
			{
				timer1.Enabled = false;
				comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
				MessageBox.Show("画像ファイルを開けません", "エラー", MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Draws one slideshow picture with last argument 1, while the first picture after a
		/// selection is drawn with 0. On failure both timers stop and Nothing is selected, which
		/// runs the gadget change handler when the index changes.
		/// </summary>
		private void SL_timer_show(string jpgFile)
		{
			try
			{
				pictureBox_chara.Image.Dispose();
			}
			catch
			{
			}

			if(System.IO.File.Exists(jpgFile))
			{
				try
				{
					MemoryStream stream = new MemoryStream(System.IO.File.ReadAllBytes(jpgFile));
					Image oImage = Image.FromStream(stream, false, false);

					if(oImage != null)
					{
						SL_createThumbnail_mixChara(oImage, pictureBox_chara.Size.Width, pictureBox_chara.Size.Height, 1);
						oImage.Dispose();
					}
				}
				catch
				{
					timer1.Enabled = false;
					timer2.Enabled = false;	//念のため
					comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
					MessageBox.Show("画像を表示できません。(E10.)", "エラー", MessageBoxButtons.OK);
				}
			}
			else
			{
				timer1.Enabled = false;
				timer2.Enabled = false;	//念のため
				comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
				MessageBox.Show("画像を表示できません。(E10)", "エラー", MessageBoxButtons.OK);
			}
		}

		private void numericUpDown_SS_ValueChanged(object sender, System.EventArgs e)
		{
			// The value is in seconds: 10 gives 10000 ms.
			timer1.Interval = (int)numericUpDown_SS.Value * 1000;
			timer1.Enabled = true;	//タイマーを再起動する
			button_adopt.Enabled = true;
		}
		#endregion

		#region "背景のイメージを作るタイマー"
		/// <summary>
		/// Redraws the wallpaper and character composite on each tick, at the interval
		/// SL_comboBox_chara_itemselect set. The previous image is disposed first, and a failed
		/// draw is swallowed.
		/// </summary>
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			try
			{
				pictureBox_chara.Image.Dispose();
			}
			catch
			{
			}

			try
			{
				SL_createThumbnail_mix(pictureBox_chara.Size.Width, pictureBox_chara.Size.Height);
			}
			catch
			{
			}
		}
		#endregion
	}
}
