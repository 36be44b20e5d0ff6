/*
 * Runs a settings window that loads stored settings, shows them on tabbed controls and writes them
 * back to the registry when the user adopts or confirms them. Settings come from the current
 * user's registry key, then from the local machine's key, and finally from the app config file.
 * The shared slsetting object carries the values from loading, through the controls, to saving.
 * The static org_* fields hold the theme, wall, character and gadget selections as last loaded or
 * applied, so that cancelling a previewed theme change can put them back. After each save, and
 * after a cancel that changes a restored item, a message is posted to a window found by its class
 * name so that process can reread the values.
 */
using Microsoft.Win32;
using System;
using System.Configuration;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
namespace SubLcdUtility

{
    public partial class utility : Form
    {
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
        private static extern int LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpLibFileName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
        private static extern IntPtr GetProcAddress(int hModule, [MarshalAs(UnmanagedType.LPStr)] string lpProcName);
        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(int hModule);
        /// <summary>
        /// Declared with an ANSI string parameter, so a path passed as lpvParam is marshalled as a
        /// narrow-character string.
        /// </summary>
        [DllImport("user32", EntryPoint = "SystemParametersInfo")]
        private static extern int SystemParametersInfo(int uAction, int uParam, [MarshalAs(UnmanagedType.LPStr)] string lpvParam, int fuWinIni);
        /// <summary>
        /// Win32 action code that tells SystemParametersInfo to set the desktop wallpaper from the
        /// path given in lpvParam.
        /// </summary>
        private const int SPI_SETDESKWALLPAPER = 20;
        /// <summary>
        /// Flag that writes the new setting to the user profile so it persists after the session.
        /// </summary>
        private const int SPIF_UPDATEINIFILE = 0x0001;
        /// <summary>
        /// Flag that broadcasts the settings change to top-level windows; OR'd with the previous
        /// flag it gives 0x0001 | 0x0002 = 3.
        /// </summary>
        private const int SPIF_SENDWININICHANGE = 0x0002;
        private static int wallpaperStyle;

        /// <summary>
        /// Baseline selections. SL_utility_load and utility_adopt fill them, and utility_cancel
        /// copies them back into slsetting to undo a previewed theme change. They are static, so
        /// every instance of the form shares them.
        /// </summary>
        private static int org_themeitem;
        private static int org_wallitem;
        private static int org_charaitem;
        private static int org_gadgetitem;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBox_wall;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tab_wall;
        private System.Windows.Forms.TabPage tab_home;
        private System.Windows.Forms.PictureBox pictureBox_wall;
        private System.Windows.Forms.Button image_button;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private Label label3;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.Label label_filename;
        private System.Windows.Forms.Button button_add_Home;
        private System.Windows.Forms.Button button_setting_Home;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ImageList Home_imageList;
        private System.Windows.Forms.Button button_adopt;
        private System.Windows.Forms.TabPage tab_option;
        private System.Windows.Forms.CheckBox checkBox_SubLcdOff_Mouse;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ListView listView_Home;
        private System.Windows.Forms.TabPage tab_theme;
        private System.Windows.Forms.ComboBox comboBox_theme;
        private System.Windows.Forms.PictureBox pictureBox_theme;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tab_chara;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.NumericUpDown numericUpDown2;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox comboBox3;
        public System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox comboBox4;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        public System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.ComboBox comboBox_chara;
        private System.Windows.Forms.PictureBox pictureBox_chara;
        private System.Windows.Forms.Label label22;
        private Label label23;
        private Button button_right_Home;
        private Button button_left_Home;
        private TabPage tab_jisho;
        private Label label24;
        private Label label25;
        private Button button_right_Jisho;
        private Button button_left_Jisho;
        private Button button_add_Jisho;
        private Button button_setting_Jisho;
        public ListView listView_Jisho;
        private ImageList Jisho_imageList;
        private Label label_theme;
        private Timer timer1;
        private TabPage tab_stamp;
        private Label label7;
        private Button button_add_Stamp;
        private Button button_setting_Stamp;
        public ListView listView_Stamp;
        private TabPage tab_frame;
        private Label label27;
        private Button button_add_Frame;
        private Button button_setting_Frame;
        public ListView listView_Frame;
        private ImageList Stamp_imageList;
        private ImageList Frame_imageList;
        private GroupBox groupBox1;
        private GroupBox groupBox4;
        private GroupBox groupBox3;
        private GroupBox groupBox2;
        private Label label26;
        private CheckBox checkBox_SubLcdSleep;
        private Label label31;
        private Label label34;
        private Label label35;
        private Label label33;
        private Label label32;
        private TrackBar trackBar_Brightness;
        private TrackBar trackBar_MouseAccel;
        private ComboBox comboBox_Category_Stamp;
        private ComboBox comboBox_Category_Frame;
        private Label label36;
        private TrackBar trackBar_MouseSpeed;
        private Label label28;
        private Label label30;
        private CheckBox checkBox_SubLcdOff_SS;
        private Label label6;
        private ComboBox comboBox_Gadget;
        private Label label_folderpath;
        private Button folder_button;
        private Label label_slideInterval;
        private NumericUpDown numericUpDown_SS;
        private Label label29;
        private TabPage tab_Game;
        public ListView listView_Game;
        private Label label37;
        private Label label38;
        private Button button_right_game;
        private Button button_left_game;
        private Button button_add_game;
        private Button button_setting_game;
        private ImageList Game_imageList;
        private Button button_dialog;
        private Button button_right_Stamp;
        private Button button_left_Stamp;
        private Button button_right_Frame;
        private Button button_left_Frame;
        private Button button_default;
        private Timer timer2;
        private Button button_TouchCalibration;
        private Button button_PenCalibration;
        private CheckBox checkBox_SubLcd_ExMouse_MouseOff;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem VersionMenuItem;
        private CheckBox checkBox_SubLcd_IR_HidOff;
        private CheckBox checkBox_SubLcdOff_Tap;

        /// <summary>
        /// The config file is looked up by a relative name, so it is resolved against the current
        /// working directory. Without it InitializeComponent never runs, so the form has no
        /// controls, no settings are read and only the error box appears.
        /// </summary>
        public utility()
        {
            FileInfo configFile = new FileInfo("SubLcdUtility.exe.config");
            if (configFile.Exists)
            {
                Opening splash = new Opening(Setting.Splash);
                splash.Show();
                splash.Refresh();
                // Pumps pending messages so the splash is painted before the UI thread stays busy
                // building and filling the controls; the splash is closed and disposed once that
                // work returns.
                Application.DoEvents();

                InitializeComponent();
                SL_utility_load();
                splash.Close();
                splash.Dispose();
            }
            else
            {
                MessageBox.Show("Configファイルがありません！", "エラー", MessageBoxButtons.OK);
            }
        }
        /// <summary>
        /// Order matters here. The registry read fills slsetting first, the org_* baseline is then
        /// taken from those values, and only after that are the controls filled from the same
        /// object.
        /// </summary>
        private void SL_utility_load()
        {
            SL_GetRegistryKey(slsetting);
            org_themeitem = slsetting.theme_selectedItem;
            org_wallitem = slsetting.wall_selectedItem;
            org_charaitem = slsetting.chara_selectedItem;
            org_gadgetitem = slsetting.gadget_selectedItem;
            // NumericUpDown.Value throws ArgumentOutOfRangeException for a value outside the
            // control's Minimum and Maximum, so the stored interval has to lie in that range.
            numericUpDown_SS.Value = slsetting.slideInterval;
            SL_SetComboBox_chara(slsetting);

            Application.DoEvents();
            // The rest of the loading fills the form's controls before the category combo boxes
            // and button states below are set.
            SL_utility_load_controls();

            // The stamp and frame category lists are set after the other controls have been
            // filled.
            SL_SetComboBox_Category_Stamp();
            SL_SetComboBox_Category_Frame();

            // Both preview timers start off, and only showing the gadget tab turns them on. The
            // adopt button is disabled last, after every control has been filled, so the form
            // opens with nothing pending to apply.
            timer1.Enabled = false;
            timer2.Enabled = false;
            button_adopt.Enabled = false;
            cancel.Select();
        }

        /// <summary>
        /// Runs on every tab change. Both timers are stopped first, so a slideshow or character
        /// preview only runs while the gadget tab (index 3) is visible and is re-armed each time
        /// that tab is shown.
        /// </summary>
        private void tab_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            timer1.Enabled = false;
            timer2.Enabled = false;
            bool adopt_flag = true;
            try
            {
                switch (tabControl1.SelectedIndex)
                {
                    case 2:
                        // Wallpaper tab. A saved user-image or user-file choice whose file name is
                        // empty or no longer exists is replaced by the entry at the theme's index,
                        // and the break skips the second check.
                        if ((slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserImage) || (slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserFileItem))
                        {
                            if ((string.IsNullOrEmpty(slsetting.wall_fileName) || (!(File.Exists(slsetting.wall_fileName)))))
                            {
                                comboBox_wall.SelectedIndex = slsetting.theme_selectedItem;
                                break;
                            }
                        }
                        if ((slsetting.wall_selectedItem != (int)Setting.WallpaperType.UserImage) || (slsetting.wall_selectedItem != (int)Setting.WallpaperType.UserFileItem))
                        {
                            // Looks up the file behind the combo's current entry. For the
                            // user-file entry that is the saved wall_fileName; for any other entry
                            // it is Setting.wall_fileNames at the same index. If that file is
                            // missing, the combo goes back to the saved wall_selectedItem, or to
                            // entry 0 if that index is rejected.
                            if ((comboBox_wall.SelectedIndex == (int)Setting.WallpaperType.UserFileItem && !(File.Exists(slsetting.wall_fileName))) || (comboBox_wall.SelectedIndex != (int)Setting.WallpaperType.UserFileItem && !(File.Exists(Setting.wall_fileNames[comboBox_wall.SelectedIndex]))))
                            {
                                try
                                {
                                    comboBox_wall.SelectedIndex = slsetting.wall_selectedItem;   
                                }
                                catch
                                {
                                    comboBox_wall.SelectedIndex = 0;
                                }
                            }
                        }
                        break;
                    // Gadget tab. adopt_flag records whether the adopt button was off before the
                    // combo boxes are set, because setting SelectedIndex can run their change
                    // handlers. If the button was off, it is switched off again at the end, so
                    // opening the tab alone leaves nothing pending.
                    case 3:
                        if (!button_adopt.Enabled)
                        {
                            adopt_flag = false;
                        }
                        if (slsetting.gadget_selectedItem == (int)GadgetItems.SS)
                        {
                            // The slideshow gadget is only kept when its folder still exists. The
                            // interval is stored in seconds and turned into milliseconds, so 5
                            // becomes 5000.
                            if (Directory.Exists(slsetting.ss_folderPath))
                            {
                                comboBox_Gadget.SelectedIndex = slsetting.gadget_selectedItem;
                                timer1.Interval = (int)numericUpDown_SS.Value*1000;
                                timer1.Enabled = true;
                            }
                            else
                            {
                                // A missing slideshow folder switches the gadget to Nothing and
                                // shows an error box; the slideshow timer stays off.
                                comboBox_Gadget.SelectedIndex = (int)GadgetItems.Nothing;
                                MessageBox.Show("スライドショー画像を表示できません。", "エラー", MessageBoxButtons.OK);
                            }
                        }
                        else
                        {
                            comboBox_Gadget.SelectedIndex = slsetting.gadget_selectedItem;
                        }
                        if (slsetting.chara_selectedItem != (int)charaItems.Nothing)
                        {
                            // The character preview interval is read from app settings and used as
                            // milliseconds without scaling, unlike the slideshow interval. A
                            // missing key becomes 0 through Convert.ToInt32(null).
                            timer2.Interval = Convert.ToInt32(ConfigurationManager.AppSettings["LISTITEM_CHARA_SLIDESHOW_INTERVAL"]);
                            timer2.Enabled = true;
                        }
                        if (!adopt_flag)
                        {
                            button_adopt.Enabled = false;
                        }
                        break;
                    // The three app-list tabs only move keyboard focus into their list view.
                    case 4:
                        listView_Home.Select();
                        break;
                    case 5:
                        listView_Jisho.Select();
                        break;
                    case 6:
                        listView_Game.Select();
                        break;
                    case 7:
                        // Each time the tab is shown, the stamp and frame tabs pass their setting
                        // list, registry key, list view, image list and saved category to
                        // SL_comboBox_category_itemselect. Their move buttons then start disabled.
                        SL_comboBox_category_itemselect(stampSettingList, Setting.REGKEY_SUBLCD_SETTING_STAMP, listView_Stamp, Stamp_imageList, slsetting.category_stamp_selectedItem, Setting.STAMP_ID);
                        button_left_Stamp.Enabled = false;
                        button_right_Stamp.Enabled = false;
                        break;
                    case 8:
                        SL_comboBox_category_itemselect(frameSettingList, Setting.REGKEY_SUBLCD_SETTING_FRAME, listView_Frame, Frame_imageList, slsetting.category_frame_selectedItem, Setting.FRAME_ID); 
                        button_left_Frame.Enabled = false;
                        button_right_Frame.Enabled = false;
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                // Any exception thrown inside the switch restarts the whole application through
                // Application.Restart.
                Application.Restart();
            }
        }

        /// <summary>
        /// Writes one app list to the registry. For each of the count entries reported by
        /// SL_Get_applistCount, the home, jisho and game lists take the enabled flag from the
        /// matching list view item's check box (checked gives 1, unchecked gives 0). Stamp and
        /// frame entries are always stored as enabled. The array and the list view are matched by
        /// position i, so both must be in the same order.
        /// </summary>
        private void SL_setting_adopt_App(string _Regkey_SUBLCD_Setting_temp, appSetting[] _appSettingList, ListView _listView, int _tabID)
        {
            int count = SL_Get_applistCount(_Regkey_SUBLCD_Setting_temp, _tabID);
            for (int i = 0; i < count; i++)
            {
                try
                {
                    if(_tabID != Setting.STAMP_ID && _tabID != Setting.FRAME_ID)
                    {
                        _appSettingList[i].appEnabled = Convert.ToInt32(_listView.Items[i].Checked);
                    }
                    else
                    {
                        // Stamp and frame lists have no check boxes that count here, so every
                        // entry is saved as enabled.
                        _appSettingList[i].appEnabled = Setting.APP_ENABLE;
                    }
                }
                catch
                {
                    // An entry past the array's end or not loaded throws here too; the empty
                    // catch below then skips it as well.
                    try{_appSettingList[i].appEnabled = Setting.APP_ENABLE;}catch{}
                }

                try
                {
                    // The subkey name is App plus the ID, padded to two digits: appID 7 gives
                    // \App07, appID 12 gives \App12, and an ID of 100 or more just gets more
                    // digits.
                    String app_no = "\\App";
                    if (_appSettingList[i].appID < 10)
                    {
                        app_no = app_no + "0" + _appSettingList[i].appID;
                    }
                    else
                    {
                        app_no = app_no + _appSettingList[i].appID.ToString();
                    }
                    // Each entry is written inside its own try, so an entry that fails to write
                    // does not stop the remaining ones.
                    String _Regkey_SLApp = _Regkey_SUBLCD_Setting_temp + app_no;
                    SL_SetRegistryKeyApp(_Regkey_SLApp, _appSettingList[i]);
                }
                catch
                {
                }
            }

        }
        /// <summary>
        /// Copies the control values into slsetting, saves everything, then notifies the other
        /// process. Returns 0 on success and 1 if saving failed; in that case the rest of the first
        /// block, including the new org_* baseline, is skipped. Returns 2 if notifying failed,
        /// which overrides 1.
        /// </summary>
        private int utility_adopt()
        {
            int result = 0;
            try
            {
                // The track bar position becomes a percentage by integer division: 8 gives 100, 5
                // gives 500/8 = 62 and 3 gives 37.
                slsetting.subLcd_Brightness = trackBar_Brightness.Value*100/8;
                // Check boxes are stored as 1 for checked and 0 for unchecked.
                slsetting.subLcd_Sleep = Convert.ToInt32(checkBox_SubLcdSleep.Checked);
                slsetting.subLcd_Off_SS = Convert.ToInt32(checkBox_SubLcdOff_SS.Checked);
                slsetting.subLcd_Off_Tap = Convert.ToInt32(checkBox_SubLcdOff_Tap.Checked);
                slsetting.subLcd_MouseSpeed = trackBar_MouseSpeed.Value;
                slsetting.subLcd_MouseAccel = trackBar_MouseAccel.Value;
                slsetting.subLcd_Off_Mouse = Convert.ToInt32(checkBox_SubLcdOff_Mouse.Checked);
                slsetting.slideInterval = (int)numericUpDown_SS.Value;
                slsetting.subLcd_Off_Mouse = Convert.ToInt32(checkBox_SubLcdOff_Mouse.Checked);
                slsetting.subLcd_ExMouse_MouseOff = Convert.ToInt32(checkBox_SubLcd_ExMouse_MouseOff.Checked);
                slsetting.subLcd_IR_HidOff = Convert.ToInt32(checkBox_SubLcd_IR_HidOff.Checked);
                // The main settings are written before the five app lists, and each list goes
                // under its own registry key.
                SL_SetRegistryKey(slsetting);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_HOME, homeSettingList, listView_Home, Setting.HOME_ID);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_JISHO, jishoSettingList, listView_Jisho, Setting.JISHO_ID);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_GAME, gameSettingList, listView_Game, Setting.GAME_ID);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_STAMP, stampSettingList, listView_Stamp, Setting.STAMP_ID);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_FRAME, frameSettingList, listView_Frame, Setting.FRAME_ID);
                // If a theme other than the PC-wallpaper theme was changed, the wallpaper file
                // becomes that theme's main image, indexed by theme_selectedItem.
                if (comboBox_theme.Text != (Setting.theme_name[Setting.THEME_WALLPAPER_PC]) && theme_change_flag == 1)
                {
                    wallpaperFile = Setting.wall_main[slsetting.theme_selectedItem];
                }
                // The applied selections become the new baseline, so a later cancel restores these
                // values and not the start-up ones. Clearing theme_change_flag makes such a cancel
                // do nothing until the theme is changed again.
                org_themeitem = slsetting.theme_selectedItem;
                org_wallitem = slsetting.wall_selectedItem;
                org_charaitem = slsetting.chara_selectedItem;
                org_gadgetitem = slsetting.gadget_selectedItem;
                theme_change_flag = 0;
            }
            catch
            {
                result = 1;
            }

            try
            {
                // Finds the receiving window by its class name and posts it the settings message
                // without waiting for the message to be handled.
                IntPtr HWindow = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                Win32API.PostMessage(HWindow, Setting.SLMgr_Msg, IntPtr.Zero, IntPtr.Zero);
            }
            catch
            {
                result = 2;
            }
            return result;
        }

        /// <summary>
        /// Applies and exits whatever the result. Application.Exit closes the form with
        /// CloseReason.ApplicationExitCall, so utility_FormClosing does not run the cancel path
        /// afterwards.
        /// </summary>
        private void ok_Click(object sender, System.EventArgs e)
        {

            utility_adopt();

            Application.Exit();
        }

        /// <summary>
        /// The button is disabled while applying and stays disabled on success. On either failure
        /// code it is turned back on so the user can try again.
        /// </summary>
        void button_adopt_Click(object sender, EventArgs e)
        {
            button_adopt.Enabled = false;
            if (utility_adopt() != 0)
            {
                button_adopt.Enabled = true;
            }


        }
        /// <summary>
        /// Undoes a previewed theme change that was never applied. It only acts when
        /// theme_change_flag is 1 and the theme text is not the PC-wallpaper theme. It then
        /// restores the org_* selections into slsetting, writes them to the current user's key and
        /// resets the desktop wallpaper from wallpaperFile.
        /// </summary>
        void utility_cancel()
        {
            // The selections from before the restore are kept so the other process is notified
            // only when the wall, character or gadget item really changes. A change to the theme
            // alone does not send the message.
            int prev_wallitem = slsetting.wall_selectedItem;
            int prev_charaitem = slsetting.chara_selectedItem;
            int prev_gadgetitem = slsetting.gadget_selectedItem;
            if (comboBox_theme.Text != (Setting.theme_name[Setting.THEME_WALLPAPER_PC]) && theme_change_flag == 1)
            {
                try
                {
                    slsetting.theme_selectedItem = org_themeitem;
                    slsetting.wall_selectedItem = org_wallitem;
                    slsetting.chara_selectedItem = org_charaitem;
                    slsetting.gadget_selectedItem = org_gadgetitem;
                    RegistryKey RegKey = null;
                    // CreateSubKey opens the key or creates it. If it throws, the outer catch
                    // skips every write and the wallpaper reset, but the notify check below still
                    // runs.
                    RegKey = Registry.CurrentUser.CreateSubKey(Setting.REGKEY_SUBLCD_SETTING);
                    try
                    {
                        RegKey.SetValue(Setting.REG_WallItem, slsetting.wall_selectedItem, RegistryValueKind.DWord);
                    }
                    catch
                    {
                    }
                    try
                    {
                        RegKey.SetValue(Setting.REG_ThemeItem, slsetting.theme_selectedItem, RegistryValueKind.DWord);
                    }
                    catch
                    {
                    }
                    // The plain character item is only written in this state, which matches
                    // SL_GetRegistryKey, since it reads that value only in the same state.
                    if (GetWP_State() == Setting.WP_STATE_NONE_WP)
                    {
                        try
                        {
                            RegKey.SetValue(Setting.REG_CharaItem, slsetting.chara_selectedItem, RegistryValueKind.DWord);
                        }
                        catch
                        {
                        }
                    }
                    try
                    {
                        RegKey.SetValue(Setting.REG_GadgetItem, slsetting.gadget_selectedItem, RegistryValueKind.DWord);
                    }
                    catch
                    {
                    }
                    RegKey.Close();           
                    SetWallpaper(wallpaperFile);
                }
                catch
                {
                }
                // Compares the pre-restore selections with the baseline just restored. For
                // example, a wall item of 3 restored to 1 sends the message, while equal values
                // send nothing.
                if (prev_wallitem != org_wallitem || prev_charaitem != org_charaitem || prev_gadgetitem != org_gadgetitem)
                {
                    try
                    {
                        IntPtr HWindow = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                        Win32API.PostMessage(HWindow, Setting.SLMgr_Msg, IntPtr.Zero, IntPtr.Zero);
                    }
                    catch
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Undoes any pending theme preview before exiting. Because Application.Exit is used,
        /// FormClosing does not run the cancel a second time.
        /// </summary>
        private void cancel_Click(object sender, System.EventArgs e)
        {
            utility_cancel();
            Application.Exit();
        }

        /// <summary>
        /// Closing by any route other than Application.Exit, such as the window's close box or a
        /// system shutdown, still undoes a pending theme preview.
        /// </summary>
        private void utility_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.ApplicationExitCall)
            {
                utility_cancel();
            }
        }


        /// <summary>
        /// Fills _slsetting in three stages. Brightness and tap-off are each read from the current
        /// user's key, falling back to the local machine's key; the rest is read as one group with
        /// the same fallback. A missing value makes GetValue return null, and the (int) unboxing
        /// then throws, which sends that group to the fallback. If a fallback also fails, the outer
        /// catch replaces every field with app config values, even fields already read.
        /// </summary>
        private void SL_GetRegistryKey(SLSetting _slsetting)
        {
            Microsoft.Win32.RegistryKey rkey = null;
            try
            {
                try
                {
                    rkey = Registry.CurrentUser.OpenSubKey(Setting.REGKEY_SUBLCD_SETTING);
                    // A value stored as something other than a DWORD also throws on this cast and
                    // falls back to the machine key.
                    _slsetting.subLcd_Brightness = (int)rkey.GetValue(Setting.REG_SubLCDBrightness);
                    rkey.Close();
                }
                catch
                {
                    if (rkey != null) rkey.Close();
                    // Falls back to the machine-wide copy of the same key. If OpenSubKey returns
                    // null because the key does not exist, the next line throws and control goes
                    // to the outer catch.
                    rkey = Registry.LocalMachine.OpenSubKey(Setting.REGKEY_SUBLCD_SETTING);
                    _slsetting.subLcd_Brightness = (int)rkey.GetValue(Setting.REG_SubLCDBrightness);
                    rkey.Close();
                }
                try
                {
                    rkey = Registry.CurrentUser.OpenSubKey(Setting.REGKEY_SUBLCD_SETTING);
                    _slsetting.subLcd_Off_Tap = (int)rkey.GetValue(Setting.REG_SubLCDOFF_TAP);
                    rkey.Close();
                }
                catch
                {
                    if (rkey != null) rkey.Close();
                    rkey = Registry.LocalMachine.OpenSubKey(Setting.REGKEY_SUBLCD_SETTING);
                    _slsetting.subLcd_Off_Tap = (int)rkey.GetValue(Setting.REG_SubLCDOFF_TAP);
                    rkey.Close();
                }
                try
                {
                    rkey = Registry.CurrentUser.OpenSubKey(Setting.REGKEY_SUBLCD_SETTING);
                    _slsetting.wall_fileName = (string)rkey.GetValue(Setting.REG_ImageFilePath);
                    _slsetting.ss_folderPath = (string)rkey.GetValue(Setting.REG_SlideShowPath);
                    _slsetting.wall_selectedItem = (int)rkey.GetValue(Setting.REG_WallItem);
                    _slsetting.gadget_selectedItem = (int)rkey.GetValue(Setting.REG_GadgetItem);
                    _slsetting.theme_selectedItem = (int)rkey.GetValue(Setting.REG_ThemeItem);
                    // The character item is read from one of two values depending on GetWP_State.
                    // SL_SetRegistryKey always writes WP_CharaItem but writes CharaItem only in
                    // the no-WP state.
                    if (GetWP_State() == Setting.WP_STATE_NONE_WP)
                    {
                        _slsetting.chara_selectedItem = (int)rkey.GetValue(Setting.REG_CharaItem);
                    }
                    else
                    {
                        _slsetting.chara_selectedItem = (int)rkey.GetValue(Setting.REG_WP_CharaItem);
                    }
                    _slsetting.slideInterval = (int)rkey.GetValue(Setting.REG_SlideShowInterval);
                    _slsetting.subLcd_Sleep = (int)rkey.GetValue(Setting.REG_SubLCDSleep);
                    _slsetting.subLcd_Off_SS = (int)rkey.GetValue(Setting.REG_SubLCDOFF_SS);
                    _slsetting.subLcd_MouseSpeed = (int)rkey.GetValue(Setting.REG_SubLCDMouseSpeed);
                    _slsetting.subLcd_MouseAccel = (int)rkey.GetValue(Setting.REG_SubLCDMouseAccel);
                    _slsetting.subLcd_Off_Mouse = (int)rkey.GetValue(Setting.REG_SubLCDOFF_MOUSE);
                    _slsetting.subLcd_ExMouse_MouseOff = (int)rkey.GetValue(Setting.REG_SubLCD_ExMouse_MouseOff);
                    _slsetting.subLcd_IR_HidOff = (int)rkey.GetValue(Setting.REG_SubLCD_IR_HidOff);
                    rkey.Close();
                } 
                catch
                {
                    if (rkey != null) rkey.Close();
                    // In the machine-key fallback the character item always comes from
                    // REG_CharaItem, whatever GetWP_State reports.
                    rkey = Registry.LocalMachine.OpenSubKey(Setting.REGKEY_SUBLCD_SETTING);
                    _slsetting.wall_fileName = (string)rkey.GetValue(Setting.REG_ImageFilePath);
                    _slsetting.ss_folderPath = (string)rkey.GetValue(Setting.REG_SlideShowPath);
                    _slsetting.wall_selectedItem = (int)rkey.GetValue(Setting.REG_WallItem);
                    _slsetting.gadget_selectedItem = (int)rkey.GetValue(Setting.REG_GadgetItem);
                    _slsetting.theme_selectedItem = (int)rkey.GetValue(Setting.REG_ThemeItem);
                    _slsetting.chara_selectedItem = (int)rkey.GetValue(Setting.REG_CharaItem);
                    _slsetting.slideInterval = (int)rkey.GetValue(Setting.REG_SlideShowInterval);
                    _slsetting.subLcd_Sleep = (int)rkey.GetValue(Setting.REG_SubLCDSleep);
                    _slsetting.subLcd_Off_SS = (int)rkey.GetValue(Setting.REG_SubLCDOFF_SS);
                    _slsetting.subLcd_MouseSpeed = (int)rkey.GetValue(Setting.REG_SubLCDMouseSpeed);
                    _slsetting.subLcd_MouseAccel = (int)rkey.GetValue(Setting.REG_SubLCDMouseAccel);
                    _slsetting.subLcd_Off_Mouse = (int)rkey.GetValue(Setting.REG_SubLCDOFF_MOUSE);
                    _slsetting.subLcd_ExMouse_MouseOff = (int)rkey.GetValue(Setting.REG_SubLCD_ExMouse_MouseOff);
                    _slsetting.subLcd_IR_HidOff = (int)rkey.GetValue(Setting.REG_SubLCD_IR_HidOff);
                    rkey.Close();
                }              
            }
            catch
            {
                // Last resort is the app config values. Convert.ToInt32 turns a missing key (null)
                // into 0, so the error box appears only when a value is not a valid number or the
                // config cannot be read.
                if (rkey != null) rkey.Close();
                try
                {
                    // The configured wallpaper file name is prefixed with
                    // Setting.SUBLCD_UTILITY_PATH, while the slideshow folder is used as written.
                    _slsetting.wall_fileName = Setting.SUBLCD_UTILITY_PATH + ConfigurationManager.AppSettings["wall_fileName"];
                    _slsetting.ss_folderPath = ConfigurationManager.AppSettings["ss_folderPath"];
                    _slsetting.wall_selectedItem = Convert.ToInt32(ConfigurationManager.AppSettings["wall_selectedItem"]);
                    _slsetting.gadget_selectedItem = Convert.ToInt32(ConfigurationManager.AppSettings["gadget_selectedItem"]);
                    _slsetting.theme_selectedItem = Convert.ToInt32(ConfigurationManager.AppSettings["theme_selectedItem"]);
                    _slsetting.chara_selectedItem = Convert.ToInt32(ConfigurationManager.AppSettings["chara_selectedItem"]);
                    _slsetting.slideInterval = Convert.ToInt32(ConfigurationManager.AppSettings["slideInterval"]);
                    _slsetting.subLcd_Brightness = Convert.ToInt32(ConfigurationManager.AppSettings["subLcd_Brightness"]);
                    _slsetting.subLcd_Sleep = Convert.ToInt32(ConfigurationManager.AppSettings["subLcd_Sleep"]);
                    _slsetting.subLcd_Off_SS = Convert.ToInt32(ConfigurationManager.AppSettings["subLcd_Off_SS"]);
                    _slsetting.subLcd_MouseSpeed = Convert.ToInt32(ConfigurationManager.AppSettings["subLcd_MouseSpeed"]);
                    _slsetting.subLcd_MouseAccel = Convert.ToInt32(ConfigurationManager.AppSettings["subLcd_MouseAccel"]);
                    _slsetting.subLcd_Off_Mouse = Convert.ToInt32(ConfigurationManager.AppSettings["subLcd_Off_Mouse"]);
                    _slsetting.subLcd_ExMouse_MouseOff = Convert.ToInt32(ConfigurationManager.AppSettings["subLcd_ExMouse_MouseOff"]);
                    _slsetting.subLcd_IR_HidOff = Convert.ToInt32(ConfigurationManager.AppSettings["subLcd_IR_HidOff"]);
                    _slsetting.subLcd_Off_Tap = Convert.ToInt32(ConfigurationManager.AppSettings["subLcd_Off_Tap"]);
                }
                catch
                {
                    MessageBox.Show("Configファイルがありません！", "エラー", MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Saves _slsetting and several fixed values from Setting to the current user's key, then
        /// rewrites the wallpaper list under its own key. Each SetValue has its own empty catch, so
        /// a value that fails to write keeps its old registry content and the rest are still
        /// written. A null string is one such case, because SetValue rejects null.
        /// </summary>
        private void SL_SetRegistryKey(SLSetting _slsetting)
        {
            RegistryKey RegKey = null;
            // CreateSubKey opens the existing key or creates it, so the first save also works on a
            // machine where only the machine-wide key exists.
            RegKey = Registry.CurrentUser.CreateSubKey(Setting.REGKEY_SUBLCD_SETTING);
            try
            {
                RegKey.SetValue(Setting.REG_ImageFilePath, _slsetting.wall_fileName, RegistryValueKind.String);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SlideShowPath, _slsetting.ss_folderPath, RegistryValueKind.String);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_WallItem, _slsetting.wall_selectedItem, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_GadgetItem, _slsetting.gadget_selectedItem, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_ThemeItem, _slsetting.theme_selectedItem, RegistryValueKind.DWord);
            }
            catch
            {
            }
            // CharaItem is written only in the no-WP state while WP_CharaItem is always written,
            // so the two values can differ after a save.
            if (GetWP_State() == Setting.WP_STATE_NONE_WP)
            {
                try
                {
                    RegKey.SetValue(Setting.REG_CharaItem, _slsetting.chara_selectedItem, RegistryValueKind.DWord);
                }
                catch
                {
                }
            }
            try
            {
                RegKey.SetValue(Setting.REG_WP_CharaItem, _slsetting.chara_selectedItem, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SlideShowInterval, _slsetting.slideInterval, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SubLCDBrightness, _slsetting.subLcd_Brightness, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SubLCDSleep, _slsetting.subLcd_Sleep, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SubLCDOFF_SS, _slsetting.subLcd_Off_SS, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SubLCDMouseSpeed, _slsetting.subLcd_MouseSpeed, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SubLCDMouseAccel, _slsetting.subLcd_MouseAccel, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SubLCDOFF_MOUSE, _slsetting.subLcd_Off_Mouse, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SubLCD_ExMouse_MouseOff, _slsetting.subLcd_ExMouse_MouseOff, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SubLCD_IR_HidOff, _slsetting.subLcd_IR_HidOff, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SubLCDOFF_TAP, _slsetting.subLcd_Off_Tap, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                // These paths, the scroll threshold and the default icon come from Setting and not
                // from _slsetting, so every save rewrites them with the values Setting holds.
                RegKey.SetValue(Setting.REG_CHRPAD_PATH, Setting.ChrPadPath, RegistryValueKind.String);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_CALC_PATH, Setting.CalcPath, RegistryValueKind.String);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_ILLUST_PATH, Setting.IllustPath, RegistryValueKind.String);
            }
            catch
            {
            }
            try
            {
                RegKey.SetValue(Setting.REG_SCROLL_THRESHOLD, Setting.ScrollThreshold, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                // The default icon is looked up for the theme held in the slsetting field, not in
                // the _slsetting argument. utility_adopt passes that same field, so on that path
                // the two are the same.
                RegKey.SetValue(Setting.REG_DEFAULT_ICON, Setting.GetThemeIcon(Setting.DEFAULT_appIconID, slsetting.theme_selectedItem), RegistryValueKind.String);
            }
            catch
            {
            }
            RegKey.Close();

            RegistryKey RegKey_Wall = null;
            // Each file name in Setting.wall_fileNames is stored with its index as the value name;
            // the third entry, for example, goes under "2". Values left over from a longer earlier
            // list are not removed.
            RegKey_Wall = Registry.CurrentUser.CreateSubKey(Setting.REGKEY_SUBLCD_SETTING_WALL);

            for(int i=0 ; i< Setting.wall_fileNames.Length ; i++)
            {
                try
                {
                    RegKey_Wall.SetValue(i.ToString(), Setting.wall_fileNames[i], RegistryValueKind.String);
                }
                catch
                {
                }
            }
            RegKey_Wall.Close();
        }
    }
}
