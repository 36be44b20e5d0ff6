/*
 * Builds the preview images for this settings form, relays touch and pen calibration and
 * brightness queries to a separate manager window through registered window messages, resets all
 * settings, and reads and writes the desktop wallpaper through the registry. A preview starts in
 * SL_createThumbnail_mix, which picks a background file from the gadget, slideshow or wallpaper
 * settings. It then goes to SL_createThumbnail_mixChara, which scales that image with
 * SL_createThumbnail, draws a character frame on top and shows the result in pictureBox_chara. The
 * form fields jpgFiles, timer1_count and timer2_count carry the slideshow and animation position
 * between calls, and timer1 and timer2 are switched off when no image can be shown.
 * SL_utility_load_controls registers the two message ids that WndProc compares against and posts
 * the first brightness request, so WndProc can only recognize manager replies after it has run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Drawing.Imaging;
using System.Text;

namespace SubLcdUtility
{
    public partial class utility : System.Windows.Forms.Form
    {
        /// <summary>
        /// Scales the image to fit w by h while keeping its aspect ratio, centres it horizontally,
        /// pins it to the top and fills the rest with black. For example, a 600x600 image into
        /// 160x120 gives rx 0.267 and ry 0.2, so r is 0.2 and it is drawn 120x120 at x =
        /// (160-120)/2 = 20, y = 0. On success the passed image is disposed, so callers must not
        /// draw from it afterwards. On any exception the new, possibly half-drawn bitmap is still
        /// returned.
        /// </summary>
        public Image SL_createThumbnail(Image image, int w, int h)
        {
            Bitmap newImage = new Bitmap(w, h);
            try
            {
                Graphics g = Graphics.FromImage(newImage);
                g.FillRectangle(new SolidBrush(Color.Black), 0, 0, w, h);
                // Taking the smaller of the two ratios makes the whole image fit inside the box,
                // so one side matches the box exactly and the other is shorter or equal.
                float rx = (float)w / (float)image.Width;
                float ry = (float)h / (float)image.Height;
                float r = Math.Min(rx, ry);
                rx = image.Width * r;
                ry = image.Height * r;
                g.DrawImage(image, (w - rx) / 2, 0, rx, ry);
                g.Dispose();
                image.Dispose();
            }
            catch { }

            return newImage;
        }

        /// <summary>
        /// Same fit-inside scaling as SL_createThumbnail, but centred on both axes and without the
        /// black fill. The uncovered margins keep the new bitmap's initial pixels. The passed image
        /// is likewise disposed on success.
        /// </summary>
        public Image SL_createThumbnail_centered(Image image, int w, int h)
        {
            Bitmap newImage = new Bitmap(w, h);
            try
            {
                Graphics g = Graphics.FromImage(newImage);
                float rx = (float)w / (float)image.Width;
                float ry = (float)h / (float)image.Height;
                float r = Math.Min(rx, ry);
                rx = image.Width * r;
                ry = image.Height * r;
                g.DrawImage(image, (w - rx) / 2, (h - ry) / 2, rx, ry);
                g.Dispose();
                image.Dispose();
            }
            catch { }

            return newImage;
        }

        /// <summary>
        /// Chooses the background file for the preview and hands the loaded image to
        /// SL_createThumbnail_mixChara with timerNo 2, which advances the character animation by
        /// one frame. If no gadget image exists, the wallpaper settings are used instead. An
        /// exception anywhere, for example a missing file, ends the call with no preview change.
        /// </summary>
        public void SL_createThumbnail_mix(int w, int h)
        {
            try
            {
                string gadgetFile = null;
                // Picks the image used as the preview background for the selected gadget.
                // Any null or missing path falls through to the wallpaper fallback below.
                switch (slsetting.gadget_selectedItem)
                {
                    case (int)GadgetItems.Nothing:
                        // For user wallpapers the user's own file wins while it exists; otherwise
                        // the array is indexed by theme_selectedItem, not by wall_selectedItem.
                        if (slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserImage || slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserFileItem)
                        {
                            if (File.Exists(slsetting.wall_fileName))
                            {
                                gadgetFile = slsetting.wall_fileName;
                            }
                            else
                            {
                                gadgetFile = Setting.wall_fileNames[slsetting.theme_selectedItem];
                            }
                        }
                        else
                        {
                            gadgetFile = Setting.wall_fileNames[slsetting.wall_selectedItem];
                        }
                        break;
                    case (int)GadgetItems.Watch:
                        if (gadget[slsetting.gadget_selectedItem].imagePath != null)
                        {
                            gadgetFile = gadget[slsetting.gadget_selectedItem].imagePath;
                        }
                        else
                        {
                            gadgetFile = null;
                        }
                        break;
                    case (int)GadgetItems.Calender:
                        if (gadget[slsetting.gadget_selectedItem].imagePath != null)
                        {
                            gadgetFile = gadget[slsetting.gadget_selectedItem].imagePath;
                        }
                        else
                        {
                            gadgetFile = null;
                        }
                        break;
                    // Slideshow: shows jpgFiles[timer1_count] if that file still exists, otherwise
                    // rescans the folder and, when the old position is now past the end or its
                    // file is gone, restarts at index 0.
                    case (int)GadgetItems.SS:
                        if (Directory.Exists(slsetting.ss_folderPath))
                        {
                            if (File.Exists(jpgFiles[timer1_count]))
                            {
                                gadgetFile = jpgFiles[timer1_count];
                            }
                            else
                            {
                                // SL_GetJpegFiles replaces jpgFiles, so timer1_count may no longer
                                // be in range. The bounds check before indexing guards that.
                                if (SL_GetJpegFiles(slsetting.ss_folderPath))
                                {
                                    if (timer1_count < jpgFiles.Length && File.Exists(jpgFiles[timer1_count]))
                                    {
                                        gadgetFile = jpgFiles[timer1_count];
                                    }
                                    else
                                    {
                                        timer1_count = 0;
                                        gadgetFile = jpgFiles[timer1_count];
                                    }
                                }
                                else
                                {
                                    gadgetFile = null;
                                }
                            }
                        }
                        else
                        {
                            gadgetFile = null;
                        }
                        break;
                    default:
                        if (gadget[slsetting.gadget_selectedItem].imagePath != null)
                        {
                            gadgetFile = gadget[slsetting.gadget_selectedItem].imagePath;
                        }
                        else
                        {
                            gadgetFile = null;
                        }
                        break;
                }

                Image wall_image = null;
                // With no gadget, gadgetFile was always set by the wallpaper branch above, so it
                // is loaded without a null check.
                if (slsetting.gadget_selectedItem == (int)GadgetItems.Nothing)
                {
                    // The user's own file is read into a MemoryStream so that no lock stays on it.
                    // Image.FromFile keeps its file open until the image is disposed. The stream
                    // must stay alive as long as the image does, so it is not closed here.
                    if (gadgetFile == slsetting.wall_fileName)
                    {
                        MemoryStream stream = new MemoryStream(File.ReadAllBytes(gadgetFile));
                        wall_image = Image.FromStream(stream, false, false);
                    }
                    else
                    {
                        wall_image = Image.FromFile(gadgetFile);
                    }
                }
                else
                {
                    // A gadget without an image, or a slideshow with nothing to show, falls back
                    // to the same wallpaper choice as the no-gadget case.
                    if (gadgetFile == null || !File.Exists(gadgetFile))
                    {
                        if (slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserImage || slsetting.wall_selectedItem == (int)Setting.WallpaperType.UserFileItem)
                        {
                            if (File.Exists(slsetting.wall_fileName))
                            {
                                gadgetFile = slsetting.wall_fileName;
                            }
                            else
                            {
                                gadgetFile = Setting.wall_fileNames[slsetting.theme_selectedItem];
                            }
                        }
                        else
                        {
                            gadgetFile = Setting.wall_fileNames[slsetting.wall_selectedItem];
                        }

                        if (gadgetFile == slsetting.wall_fileName)
                        {
                            MemoryStream stream = new MemoryStream(File.ReadAllBytes(gadgetFile));
                            wall_image = Image.FromStream(stream, false, false);
                        }
                        else
                        {
                            wall_image = Image.FromFile(gadgetFile);
                        }

                        // When tab index 3 is the selected tab and this fallback was needed, both
                        // timers stop, so the slideshow and animation no longer retry every tick.
                        if (tabControl1.SelectedIndex == 3)
                        {
                            timer1.Enabled = false;
                            timer2.Enabled = false;
                        }
                    }
                    else
                    {
                        MemoryStream stream = new MemoryStream(File.ReadAllBytes(gadgetFile));
                        wall_image = Image.FromStream(stream, false, false);
                    }
                }

                if (wall_image != null)
                {
                    // SL_createThumbnail_mixChara passes this image to SL_createThumbnail, which
                    // already disposes it on success.
                    SL_createThumbnail_mixChara(wall_image, w, h, 2);
                    wall_image.Dispose();
                }
                else
                {
                    timer1.Enabled = false;
                    timer2.Enabled = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Draws the current character frame onto a scaled copy of image_wall and shows the result
        /// in pictureBox_chara. Only a timerNo of 2 advances timer2_count; any other value redraws
        /// the same frame. A null image_wall stops both timers and shows error E13.
        /// </summary>
        public void SL_createThumbnail_mixChara(Image image_wall, int w, int h, int timerNo)
        {
            string charaFile = "";
            if (timerNo == 2)
            {
                // timer2_count cycles 0, 1, 2, 3 and then back to 0; for example 3 becomes 4 and
                // is reset to 0. It therefore indexes four entries in each character array.
                timer2_count++;
                if (timer2_count > 3) timer2_count = 0;
            }

            switch (slsetting.chara_selectedItem)
            {
                case (int)charaItems.Nothing:
                    break;
                case (int)charaItems.Light:
                    charaFile = Setting.chara_lights[timer2_count];
                    break;
                case (int)charaItems.Cat:
                    charaFile = Setting.chara_cats[timer2_count];
                    break;
                case (int)charaItems.Flower:
                    charaFile = Setting.chara_flowers[timer2_count];
                    break;
                // Any other selection is a user-added character, whose image path is stored under
                // the chara registry key as a value named after the selection index plus "_image".
                // If the key or value is missing, charaFile stays empty and no character is drawn.
                default:
                    try
                    {
                        RegistryKey rk = null;
                        string RegFolder = Setting.REGKEY_SUBLCD_SETTING_CHARA;
                        rk = Registry.CurrentUser.OpenSubKey(RegFolder);
                        try
                        {
                            charaFile = (string)rk.GetValue(slsetting.chara_selectedItem.ToString() + "_image");
                        }
                        catch
                        {
                        }
                        rk.Close();
                    }
                    catch
                    {
                    }
                    break;
            }

            try
            {
                Image img = null;
                Image newImage = null;

                if (image_wall != null)
                {
                    // SL_createThumbnail disposes image_wall when it succeeds, and the scaled
                    // image is then copied into bmpChara so that the character is drawn on an
                    // independent bitmap.
                    newImage = SL_createThumbnail(image_wall, w, h);

                    Bitmap bmp2 = null;
                    Bitmap bmpChara = new Bitmap(newImage);
                    Graphics gChara = Graphics.FromImage(bmpChara);

                    if (!string.IsNullOrEmpty(charaFile))
                    {
                        img = Image.FromFile(charaFile);
                        bmp2 = new Bitmap(img);
                        // The character is drawn at the fixed rectangle from Setting, whatever w
                        // and h are.
                        gChara.DrawImage(bmp2, Setting.CHARA_X, Setting.CHARA_Y, Setting.CHARA_W, Setting.CHARA_H);
                        img.Dispose();
                        bmp2.Dispose();
                    }
                    // pictureBox_chara keeps bmpChara, so it is not disposed here, unlike the
                    // other intermediate images.
                    pictureBox_chara.Image = bmpChara;
                    gChara.Dispose();
                    newImage.Dispose();
                    image_wall.Dispose();
                }
                else
                {
                    timer1.Enabled = false;
                    timer2.Enabled = false;
                    MessageBox.Show("画像を表示できません。(E13)", "エラー", MessageBoxButtons.OK);
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills jpgFiles with the .jpg files directly in the folder and returns true only when at
        /// least one was found. jpgFiles is cleared first, so after a failed or empty scan it is
        /// null or empty.
        /// </summary>
        public bool SL_GetJpegFiles(string ss_folderPath)
        {
            if (!Directory.Exists(ss_folderPath)) return false;

            try
            {
                jpgFiles = null;
                jpgFiles = Directory.GetFiles(ss_folderPath, "*.jpg");
                if (jpgFiles == null || jpgFiles.Length < 1)
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the date stored in the image's property with id 36867, parsed from its first 19
        /// ASCII bytes in the form yyyy:MM:dd HH:mm:ss. Any failure falls back to the file's
        /// creation time.
        /// </summary>
        public DateTime SL_GetJpegData(string imgFile)
        {
            DateTime imgCreateTime = File.GetCreationTime(imgFile);
            try
            {
                using (Bitmap b = new Bitmap(imgFile))
                {
                    int[] ProID = b.PropertyIdList;
                    // If the property is absent, IndexOf returns -1, so indexing PropertyItems
                    // throws and the catch keeps the creation time.
                    int index = Array.IndexOf(ProID, 36867);
                    System.Drawing.Imaging.PropertyItem pro = b.PropertyItems[index];
                    string s = System.Text.Encoding.ASCII.GetString(pro.Value, 0, 19);
                    imgCreateTime = DateTime.ParseExact(s, "yyyy:MM:dd HH:mm:ss", null);
                }
            }
            catch
            {
            }
            return imgCreateTime;
        }

        /// <summary>
        /// After the user confirms, asks the manager window to start finger calibration.
        /// PostMessage returns at once, and any failure report comes back later through WndProc.
        /// </summary>
        private void button_TouchCalibration_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("液晶パッド上で指のタッチ位置を調整します。", "タッチ機能調整", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                try
                {
                    IntPtr wHnd = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                    IntPtr param1 = new IntPtr((int)Setting.MAGType.TouchCalibration);
                    IntPtr param2 = new IntPtr((int)Setting.TouchType.Finger);
                    Win32API.PostMessage(wHnd, Setting.SLMgr_Msg, param1, param2);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same as the finger calibration button, but the lParam selects pen calibration.
        /// </summary>
        private void button_PenCalibration_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("液晶パッド上でペンのタッチ位置を調整します。", "タッチ機能調整", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                try
                {
                    IntPtr wHnd = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                    IntPtr param1 = new IntPtr((int)Setting.MAGType.TouchCalibration);
                    IntPtr param2 = new IntPtr((int)Setting.TouchType.Pen);
                    Win32API.PostMessage(wHnd, Setting.SLMgr_Msg, param1, param2);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// The base handler runs first, so normal form messages keep working, and then the two
        /// registered manager messages are checked. Exceptions, such as a brightness value the
        /// track bar rejects, are swallowed.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            try
            {
                base.WndProc(ref m);
                if (m.Msg == Setting.SLMgr_Msg)
                {
                    int mType = (int)m.WParam;
                    switch (mType)
                    {
                        case (int)Setting.MAGType.TouchCalibration:
                            // An lParam of 2 in the calibration reply is the only case that is
                            // reported, as an error that asks the user to check the pad's mouse
                            // mode.
                            if ((int)m.LParam == 2)
                            {
                                MessageBox.Show("タッチ機能調整が実行できません。\n液晶パッドがマウスモードであることを確認してください。", "エラー", MessageBoxButtons.OK);
                            }
                            break;
                        default:
                            break;
                    }

                }
                if (m.Msg == Setting.SLMgr_Msg_Get)
                {
                    int mType = (int)m.WParam;
                    if (mType == (int)Setting.MAG_Get_Type.Brightness)
                    {
                        // Maps the reported brightness to the track bar's scale with integer
                        // arithmetic: 99 gives 100*8/100 = 8, 49 gives 400/100 = 4, and 0 gives 0.
                        trackBar_Brightness.Value = (((int)m.LParam) + 1) * 8 / 100;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// After a Yes, whose button is not the default, deletes the whole settings key tree,
        /// rebuilds the settings, resets the desktop wallpaper, notifies the manager window and
        /// restarts the application. Each stage has its own try, so a failure in one still lets the
        /// later ones and the restart run.
        /// </summary>
        private void button_default_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Contoso 液晶パッド設定の内容を初期値に戻します。\n追加されたアイコンやスタンプの情報もすべて削除され、元に戻せません。\nよろしいですか？", "初期化確認", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                try
                {
                    Registry.CurrentUser.DeleteSubKeyTree(Setting.REGKEY_SUBLCD_SETTING);
                }
                catch { }

                try
                {
                    // Reading right after the delete and writing back recreates the settings key
                    // from what SL_GetRegistryKey yields for missing values.
                    SL_GetRegistryKey(slsetting);
                    SL_SetRegistryKey(slsetting);

                    // Only the home, jisho and game lists get their stored counts rewritten here.
                    int iHomeCount = SL_Get_applistCount(Setting.REGKEY_SUBLCD_SETTING_HOME, Setting.HOME_ID);
                    SL_SetRegistryKeyAppListID_Count(Setting.REGKEY_SUBLCD_SETTING_HOME, iHomeCount);

                    int iJishoCount = SL_Get_applistCount(Setting.REGKEY_SUBLCD_SETTING_JISHO, Setting.JISHO_ID);
                    SL_SetRegistryKeyAppListID_Count(Setting.REGKEY_SUBLCD_SETTING_JISHO, iJishoCount);

                    int iGameCount = SL_Get_applistCount(Setting.REGKEY_SUBLCD_SETTING_GAME, Setting.GAME_ID);
                    SL_SetRegistryKeyAppListID_Count(Setting.REGKEY_SUBLCD_SETTING_GAME, iGameCount);

                    SetWallpaper(Setting.wall_main[0]);
                }
                catch { }

                try
                {
                    IntPtr wHnd = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                    // A wParam and lParam of 0 are posted to the manager window after the reset.
                    IntPtr param1 = new IntPtr(0);
                    IntPtr param2 = new IntPtr(0);
                    Win32API.PostMessage(wHnd, Setting.SLMgr_Msg, param1, param2);
                }
                catch { }

                Application.Restart();
            }
        }

        /// <summary>
        /// Writes the path to the current user's Desktop WallPaper value and applies it. A null or
        /// empty path skips the existence check, and a null then makes SetValue throw, so false is
        /// returned. If the Desktop key cannot be opened, nothing is written, but the broadcast
        /// below still runs and its success returns true.
        /// </summary>
        public static bool SetWallpaper(string bitmapFile)
        {
            bool ret = false;

            if (!string.IsNullOrEmpty(bitmapFile))
            {
                if (!File.Exists(bitmapFile))
                {
                    return false;
                }
            }

            try
            {
                RegistryKey rk;
                rk = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true);
                if (rk != null)
                {
                    rk.SetValue("WallPaper", bitmapFile);
                    rk.Close();
                    ret = true;
                }
            }
            catch
            {
                return false;
            }

            try
            {
                // SPIF_UPDATEINIFILE and SPIF_SENDWININICHANGE together save and broadcast the
                // change. Passing null makes the system reread the wallpaper path
                // stored in the registry just above.
                SystemParametersInfo(SPI_SETDESKWALLPAPER, 0, null, SPIF_UPDATEINIFILE | SPIF_SENDWININICHANGE);
                ret = true;
            }
            catch
            {
                return false;
            }

            return ret;
        }

        /// <summary>
        /// Reads the current wallpaper path and display mode into the static fields wallpaperFile
        /// and wallpaperStyle. Errors leave both fields unchanged.
        /// </summary>
        public static void GetWallpaper()
        {
            try
            {
                RegistryKey rk;
                rk = Registry.CurrentUser.OpenSubKey("Control Panel\\Desktop", true);
                if (rk != null)
                {
                    wallpaperFile = (string)rk.GetValue("WallPaper");
                    // Convert.ToInt32 turns a missing value into 0 and a numeric string such as
                    // "1" into its number.
                    int wallpaperTile = Convert.ToInt32(rk.GetValue("TileWallpaper"));
                    int wallpaperStyleMod = Convert.ToInt32(rk.GetValue("WallpaperStyle"));
                    // Stretch is taken from WallpaperStyle; any other style value is replaced by
                    // the TileWallpaper value.
                    if (wallpaperStyleMod == (int)Setting.DesktopStyle.Stretch)
                    {
                        wallpaperStyle = wallpaperStyleMod;
                    }
                    else
                    {
                        wallpaperStyle = wallpaperTile;
                    }

                    rk.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the loaded settings into the controls, registers the manager message ids, asks
        /// for the current brightness and fills every app, stamp and frame list. It runs inside one
        /// try, so an exception such as a track bar value out of range skips all later steps
        /// silently.
        /// </summary>
        private void SL_utility_load_controls()
        {
            try
            {
                // Values above 100 show as the top position 8. Otherwise the same (value+1)*8/100
                // mapping as in WndProc applies, so 100 gives 808/100 = 8.
                if (slsetting.subLcd_Brightness > 100)
                {
                    trackBar_Brightness.Value = 8;
                }
                else
                {
                    trackBar_Brightness.Value = (slsetting.subLcd_Brightness + 1) * 8 / 100;
                }
                // Convert.ToBoolean treats any nonzero setting as checked.
                checkBox_SubLcdSleep.Checked = System.Convert.ToBoolean(slsetting.subLcd_Sleep);
                checkBox_SubLcdOff_SS.Checked = System.Convert.ToBoolean(slsetting.subLcd_Off_SS);
                checkBox_SubLcd_ExMouse_MouseOff.Checked = System.Convert.ToBoolean(slsetting.subLcd_ExMouse_MouseOff);
                checkBox_SubLcd_IR_HidOff.Checked = System.Convert.ToBoolean(slsetting.subLcd_IR_HidOff);
                trackBar_MouseSpeed.Value = slsetting.subLcd_MouseSpeed;
                trackBar_MouseAccel.Value = slsetting.subLcd_MouseAccel;
                checkBox_SubLcdOff_Mouse.Checked = System.Convert.ToBoolean(slsetting.subLcd_Off_Mouse);
                checkBox_SubLcdOff_Tap.Checked = System.Convert.ToBoolean(slsetting.subLcd_Off_Tap);


                // RegisterWindowMessage gives the same id to every process that registers the same
                // string, which lets this form and the manager window agree on the message
                // numbers.
                Setting.SLMgr_Msg = Win32API.RegisterWindowMessage(Setting.SLMgr_WMString_Set);
                Setting.SLMgr_Msg_Get = Win32API.RegisterWindowMessage(Setting.SLMgr_WMString_Get);
                IntPtr wHnd;
                IntPtr param1;
                IntPtr param2;
                try
                {
                    wHnd = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                    param1 = new IntPtr(0);
                    param2 = new IntPtr((int)Setting.MAG_Get_Type.Brightness);
                    // The request goes out on the set message with the brightness type in lParam,
                    // and the answer comes back on the get message, which WndProc handles.
                    Win32API.PostMessage(wHnd, Setting.SLMgr_Msg, param1, param2);
                }
                catch
                {
                }

                RegistryKey rk = null;
                try
                {
                    // Reading the gadget value only tests that the settings exist. If the key or
                    // value is missing, or the value is not an int, default settings are written.
                    rk = Registry.CurrentUser.OpenSubKey(Setting.REGKEY_SUBLCD_SETTING);
                    int iCount = (int)rk.GetValue(Setting.REG_GadgetItem);
                    rk.Close();
                }
                catch
                {
                    SL_SetRegistryKey(slsetting);
                }

                //テーマ
                SL_SetComboBox_theme(slsetting);

                //壁紙
                SL_SetComboBox_wall(slsetting);

                //アプリ HOME
                homelistCount = SL_Get_applist(Setting.REGKEY_SUBLCD_SETTING_HOME, homeSettingList, Setting.HOME_ID);
                // Each list is read from the registry first, then shown in its list view, then
                // applied through SL_setting_adopt_App, and this order repeats for all five lists.
                SL_SetListView(homeSettingList, homelistCount, listView_Home, Home_imageList, Setting.HOME_ID);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_HOME, homeSettingList, listView_Home, Setting.HOME_ID);

                //アプリ jisho
                jisholistCount = SL_Get_applist(Setting.REGKEY_SUBLCD_SETTING_JISHO, jishoSettingList, Setting.JISHO_ID);
                SL_SetListView(jishoSettingList, jisholistCount, listView_Jisho, Jisho_imageList, Setting.JISHO_ID);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_JISHO, jishoSettingList, listView_Jisho, Setting.JISHO_ID);

                //アプリ game
                gamelistCount = SL_Get_applist(Setting.REGKEY_SUBLCD_SETTING_GAME, gameSettingList, Setting.GAME_ID);
                SL_SetListView(gameSettingList, gamelistCount, listView_Game, Game_imageList, Setting.GAME_ID);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_GAME, gameSettingList, listView_Game, Setting.GAME_ID);

                //アプリ スタンプ
                stamplistCount = SL_Get_applist(Setting.REGKEY_SUBLCD_SETTING_STAMP, stampSettingList, Setting.STAMP_ID);
                SL_SetListView(stampSettingList, stamplistCount, listView_Stamp, Stamp_imageList, Setting.STAMP_ID);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_STAMP, stampSettingList, listView_Stamp, Setting.STAMP_ID);

                //フレーム
                framelistCount = SL_Get_applist(Setting.REGKEY_SUBLCD_SETTING_FRAME, frameSettingList, Setting.FRAME_ID);
                SL_SetListView(frameSettingList, framelistCount, listView_Frame, Frame_imageList, Setting.FRAME_ID);
                SL_setting_adopt_App(Setting.REGKEY_SUBLCD_SETTING_FRAME, frameSettingList, listView_Frame, Setting.FRAME_ID);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows the system and application versions. The system version comes from the current
        /// user's key, or from the machine settings key when that value is null or reading it
        /// throws. The application version always comes from the machine key.
        /// </summary>
        private void VersionMenuItem_Click(object sender, System.EventArgs e)
        {
            string verSubLcd = "";
            string verSetting = "";

            //バージョン情報
            try
            {
                RegistryKey rk = null;
                try
                {
                    rk = Registry.CurrentUser.OpenSubKey(Setting.REGKEY_SUBLCD);
                    verSubLcd = (string)rk.GetValue(Setting.REG_SubLCDsysVersion);
                    rk.Close();
                    //ユーザ
                    if (verSubLcd == null)
                    {
                        rk = Registry.LocalMachine.OpenSubKey(Setting.REGKEY_SUBLCD_SETTING);
                        verSubLcd = (string)rk.GetValue(Setting.REG_SubLCDsysVersion);
                        rk.Close();
                    }
                }
                catch
                {
                    //マシン
                    rk = Registry.LocalMachine.OpenSubKey(Setting.REGKEY_SUBLCD_SETTING);
                    verSubLcd = (string)rk.GetValue(Setting.REG_SubLCDsysVersion);
                    rk.Close();
                }

                try
                {
                    rk = Registry.LocalMachine.OpenSubKey(Setting.REGKEY_SUBLCD);
                    verSetting = (string)rk.GetValue(Setting.REG_SubLCDappVersion);
                    rk.Close();
                }
                catch { }
            }
            catch
            { }

            // Without a system version, only the application version is shown.
            if (string.IsNullOrEmpty(verSubLcd))
            {
                MessageBox.Show("アプリケーション バージョン：" + verSetting, "Contoso 液晶パッドシステム情報", MessageBoxButtons.OK);
                return;
            }

            try
            {
                string[] s;
                string[] stringSeparators = new string[] { " " };
                // The version string must split into at least four space-separated tokens. Tokens
                // T0 T1 T2 T3 are shown as T3 followed by "-T2-T1-T0" with every dot removed.
                // Fewer tokens make the indexing throw, and the catch then shows the raw string.
                s = verSubLcd.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
                string DateStr = "-" + s[2] + "-" + s[1] + "-" + s[0];
                DateStr = DateStr.Replace(".", "");
                MessageBox.Show("システム バージョン：" + s[3] + "\n　　　　　　　　　　(" + s[3] + DateStr + ")" + "\nアプリケーション バージョン：" + verSetting, "Contoso 液晶パッドシステム情報", MessageBoxButtons.OK);
            }
            catch
            {
                MessageBox.Show("システム バージョン：" + verSubLcd + "\nアプリケーション バージョン：" + verSetting, "Contoso 液晶パッドシステム情報", MessageBoxButtons.OK);
            }
        }

        private void trackBar_Brightness_Scroll(object sender, EventArgs e)
        {
            // This and the handlers below only enable the apply button, and the new values are
            // read from the controls when it is pressed.
            button_adopt.Enabled = true;
        }

        private void checkBox_SubLcd_IR_HidOff_CheckedChanged(object sender, System.EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        private void checkBox_SubLcdSleep_CheckedChanged(object sender, EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        private void checkBox_SubLcdOff_SS_CheckedChanged(object sender, EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        private void trackBar_MouseSpeed_Scroll(object sender, EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        private void trackBar_MouseAccel_Scroll(object sender, EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        private void checkBox_SubLcdOff_Mouse_CheckedChanged(object sender, EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        private void checkBox_SubLcd_ExMouse_MouseOff_CheckedChanged(object sender, EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        private void checkBox_SubLcdOff_Tap_CheckedChanged(object sender, EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        /// <summary>
        /// A click on an app list, even without a change, also enables the apply button.
        /// </summary>
        private void listView_Home_Click(object sender, System.EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        private void listView_Jisho_Click(object sender, System.EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        private void listView_Game_Click(object sender, System.EventArgs e)
        {
            button_adopt.Enabled = true;
        }

        public static int GetWP_State()
        {
            // WP_STATE_NONE_WP is the result when the CtrlWP key is absent or its value cannot be read as an
            // int.
            int s_state = Setting.WP_STATE_NONE_WP;

            try
            {
                RegistryKey rk = null;
                // Opening the key with write access means that an access error while opening also
                // leaves the default result.
                rk = Registry.CurrentUser.OpenSubKey(Setting.REGKEY_SUBLCD_WP, true);
                if (rk != null)
                {
                    s_state = (int)rk.GetValue("WP state");
                    rk.Close();
                }
            }
            catch
            {
            }

            return s_state;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, following the dispose pattern,
            // and the base class then releases the form itself.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
