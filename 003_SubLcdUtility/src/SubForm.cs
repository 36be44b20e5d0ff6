/*
 * Edits one registered menu entry for a tab, given as an appSetting plus the registry key it lives
 * under. The constructor loads the entry into the controls, and the path, icon, add and drag-drop
 * handlers change those controls. OK validates them, writes the entry back through
 * SLSF_SetRegistryKeyApp and closes. Delete instead marks the registry entry as deleted and posts
 * a message to the window of class SLMgr_WndClass. On the stamp tab the path box is swapped for a
 * category list, and OK stores resized PNG copies of the chosen image; every image shown goes
 * through SLSF_createThumbnail.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Configuration;
using Microsoft.Win32;
using System.IO;

namespace SubLcdUtility
{
	public class SubForm : System.Windows.Forms.Form
	{

		/// <summary>
		/// These five fields are static, so every SubForm shares them and each constructor call
		/// overwrites the values left by the previous one; the event handlers read them rather than
		/// the constructor arguments.
		/// </summary>
		private static int tabID;
        private static string Regkey_Setting_App_set = "";
        private static appSetting appSetting_subform = new appSetting();
        private static int theme;
        private static int category_selectedItem;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.TextBox textBox_name;
        private System.Windows.Forms.TextBox textBox_path;
        private System.Windows.Forms.Label label_path;
        private System.Windows.Forms.Label label_icon;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button del_button;
        private System.Windows.Forms.Label label_Del;
        private System.Windows.Forms.Button button_Path;
        private System.Windows.Forms.Button button_Icon;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox_icon;
        private System.Windows.Forms.Label label_iconpath;
        private System.Windows.Forms.ComboBox comboBox_Category;
        private System.Windows.Forms.Label label_name2;
        private System.Windows.Forms.Label label_add;
        private System.Windows.Forms.Button add_button;
		
        /// <summary>
        /// _addFlag equal to 1 marks a new entry and shows the add button instead of delete; tabID
        /// is assigned only after SL_SetSubform, which works from its own _tabID argument.
        /// </summary>
        public SubForm(appSetting _appSetting_subform, string _Regkey_Setting_App_temp, int _tabID, int _addFlag, int _theme, int _category_selectedItem)
		{
            InitializeComponent();
            Regkey_Setting_App_set = _Regkey_Setting_App_temp;
            appSetting_subform = _appSetting_subform;
            theme = _theme;
            category_selectedItem = _category_selectedItem;

            SL_SetSubform(_tabID,_addFlag);
            tabID = _tabID;
            textBox_path.Select();
        }
		
        /// <summary>
        /// Everything runs inside one try, so any exception ends the remaining setup with no
        /// message and leaves the later controls as the designer made them.
        /// </summary>
        private void SL_SetSubform(int _tabID, int _addFlag)
        {
            try
            {
                textBox_name.Text = appSetting_subform.appName;
                label_iconpath.Text = appSetting_subform.appIcon;
                // An icon path containing Roaming is hidden; because ok_Click replaces the icon
                // with the theme default whenever this label is hidden, such an icon is kept only
                // if the user picks a new one.
                if (Regex.Match(label_iconpath.Text, "Roaming").Success)
                {
                    label_iconpath.Visible = false;
                }

                // IDs below DEFAULT_LIST_NUM for the tab are built-in entries: their path is kept
                // as stored, and with the box hidden and the button disabled it cannot be edited
                // or browsed.
                if (appSetting_subform.appID < Setting.DEFAULT_LIST_NUM[_tabID])
                {
                    textBox_path.Visible = false;
                    button_Path.Enabled = false;
                    textBox_path.Text = appSetting_subform.appPath;
                }
                else if (appSetting_subform.appPath.EndsWith("\""))
                {
                    // User paths are stored in double quotes, which are removed here for display,
                    // so a quoted app.exe shows as app.exe; ok_Click adds the quotes back.
                    textBox_path.Text = appSetting_subform.appPath.Remove(appSetting_subform.appPath.Length - 1, 1);
                    if (textBox_path.Text.StartsWith("\""))
                    {
                        textBox_path.Text = textBox_path.Text.Remove(0, 1);
                    }
                }
                else
                {
                    textBox_path.Text = appSetting_subform.appPath;
                }


                try
                {
                    // Image is null until something is shown, and the empty catch absorbs that
                    // case.
                    pictureBox_icon.Image.Dispose();
                }
                catch
                {
                }
                try
                {
                    System.Drawing.Image oIcon = System.Drawing.Image.FromFile(appSetting_subform.appIcon);
                    if (oIcon != null)
                    {
                        // SLSF_createThumbnail disposes oIcon itself, so the Dispose after it is a
                        // second call on the same image.
                        pictureBox_icon.Image = SLSF_createThumbnail(oIcon, pictureBox_icon.Size.Width, pictureBox_icon.Size.Height);
                        oIcon.Dispose();
                    }
                    else
                    {
                        pictureBox_icon.Image = null;
                    }
                }
                catch
                {
                }

                
                if (_tabID == Setting.STAMP_ID)//スタンプ
                {
                    label_path.Text = "　追加するカテゴリーを選択してください";
                    comboBox_Category.Visible = true;
                    // Adding the items and then setting SelectedIndex raises SelectedIndexChanged,
                    // which copies the index into appCategory before the user touches the list.
                    comboBox_Category.Items.Add(System.Configuration.ConfigurationManager.AppSettings["LISTITEM_CATEGORY_STAMP_0"]);
                    comboBox_Category.Items.Add(System.Configuration.ConfigurationManager.AppSettings["LISTITEM_CATEGORY_STAMP_1"]);
                    comboBox_Category.Items.Add(System.Configuration.ConfigurationManager.AppSettings["LISTITEM_CATEGORY_STAMP_2"]);
                    // Indexes 0 to 2 and -1 are applied; a value below -1 throws, and the outer
                    // catch then skips the rest of the setup, including the button visibility
                    // below.
                    if (category_selectedItem < 3)
                    {
                        comboBox_Category.SelectedIndex = category_selectedItem;
                    }
                    else
                    {
                        comboBox_Category.SelectedIndex = 0;
                    }

                    // The stamp image filter set here persists: button_Icon_Click changes the
                    // filter only on other tabs, and the path button that sets another filter is
                    // hidden.
                    openFileDialog1.Filter = Setting.STAMPICON_DIALOG_FILTER;
                    textBox_path.Visible = false;													//スタンプ
                    button_Path.Visible = false;														//スタンプ
                    label_name.Visible = false;														//スタンプ
                    label_name2.Visible = true;														//スタンプ
                    label_Del.Visible = false;														//スタンプ

                }
                

                // Built-in entries and new entries cannot be deleted; the add button appears only
                // for new entries outside the stamp tab.
                if (appSetting_subform.appID < Setting.DEFAULT_LIST_NUM[_tabID] || _addFlag == 1)
                {
                    del_button.Visible = false;
                    label_Del.Visible = false;
                    if (_addFlag == 1 && _tabID != Setting.STAMP_ID)//スタンプ
                    {
                        add_button.Visible = true;
                        label_add.Visible = true;
                    }
                }
            }
            catch
            {
            }
        }


        private void comboBox_Category_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Written straight into the shared setting; it reaches the registry only when OK
            // saves.
            appSetting_subform.appCategory = comboBox_Category.SelectedIndex;
        }


        #region アプリケーション登録処理（_パス参照_イベント）
        private void button_Path_Click(object sender, System.EventArgs e)
        {
            ///ファイルタイプ入力
            try
            {
                // If the current text yields no usable directory, the exception is ignored and the
                // dialog keeps whatever initial directory it had.
                openFileDialog1.InitialDirectory = Path.GetDirectoryName(textBox_path.Text);
            }
            catch
            {
            }
            openFileDialog1.Filter = Setting.APPDIALOG_FILTER;

            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textBox_path.Text = openFileDialog1.FileName;
            }
        }
        #endregion

        #region アプリケーション登録処理（_アイコン参照_イベント）
        private void button_Icon_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Roaming icons do not set the starting folder, which matches their path label
                // being hidden.
                if (!Regex.Match(appSetting_subform.appIcon, "Roaming").Success)
                {
                    openFileDialog1.InitialDirectory = Path.GetDirectoryName(label_iconpath.Text);
                }
            }
            catch
            {
            }
            if (tabID != Setting.STAMP_ID)//スタンプは PNG のみ
            {
                openFileDialog1.Filter = Setting.IMAGEICON_DIALOG_FILTER;
            }

            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    pictureBox_icon.Image.Dispose();
                }
                catch
                {
                }
                try
                {
                    MemoryStream stream = new MemoryStream(File.ReadAllBytes(openFileDialog1.FileName));
                    // Reading the file into memory avoids the lock that Image.FromFile keeps on
                    // the file.
                    System.Drawing.Image oIcon = System.Drawing.Image.FromStream(stream, false, false);
                    if (oIcon != null)
                    {
                        // Sized to the 60 by 60 preview box; only a successful load updates the
                        // path label, and that label's text is what OK saves.
                        pictureBox_icon.Image = SLSF_createThumbnail(oIcon, pictureBox_icon.Width, pictureBox_icon.Height);
                        oIcon.Dispose();
                        label_iconpath.Text = openFileDialog1.FileName;
                        label_iconpath.Visible = true;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("アイコンが作成できません。", "エラー", MessageBoxButtons.OK);
                    }
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("アイコンが作成できません。", "エラー", MessageBoxButtons.OK);
                }
                if (tabID == Setting.STAMP_ID && string.IsNullOrEmpty(textBox_name.Text))
                {
                    string filename = Path.GetFileNameWithoutExtension(openFileDialog1.FileName);
                    // Names are capped at 20 characters, the MaxLength of textBox_name, so a
                    // 25-character file name keeps its first 20.
                    if (filename.Length > 20)
                    {
                        filename = filename.Substring(0, 20);
                    }
                    textBox_name.Text = filename;
                }
            }
        }
        #endregion

        #region アプリケーション登録処理（_削除_イベント）
        private void del_button_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("このアイコンの登録情報を削除します。\n一度削除した情報は元に戻せません。\nよろしいですか？", "登録削除の確認", MessageBoxButtons.OKCancel, MessageBoxIcon.None, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.OK)
            {
                RegistryKey rKey = null;
                // CreateSubKey opens the key or creates it. The entry is not removed; its name,
                // order and enabled values are overwritten with the deleted markers, each in its
                // own try so one failure does not skip the rest.
                rKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Regkey_Setting_App_set);
                try
                {
                    rKey.SetValue(Setting.REG_APPNAME, Setting.APP_DELETED, RegistryValueKind.String);
                }
                catch
                {
                }

                try
                {
                    rKey.SetValue(Setting.REG_APPORDER, Setting.DELETED_ORDER, RegistryValueKind.DWord);
                }
                catch
                {
                }
                try
                {
                    rKey.SetValue(Setting.REG_APPENABLED, Setting.APP_DISABLED, RegistryValueKind.DWord);
                }
                catch
                {
                }

                rKey.Close();

                //List更新
                try
                {
                    IntPtr hWnd = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                    // Posting does not wait for the window to handle the message; any failure here
                    // is ignored and the form still closes.
                    Win32API.PostMessage(hWnd, Setting.SLMgr_Msg, IntPtr.Zero, IntPtr.Zero);
                }
                catch
                {
                }
                this.Close();
            }
        }
        #endregion

        #region アプリケーション登録処理（_OK_イベント）
        /// <summary>
        /// The OK button's DialogResult is OK, so the form returns OK unless a check below sets
        /// Cancel; the Close at the end runs on every path that does not return early.
        /// </summary>
        private void ok_Click(object sender, System.EventArgs e)
        {
            try
            {
                ///エラーチェック
                if (tabID != Setting.STAMP_ID && tabID != Setting.FRAME_ID && appSetting_subform.appID >= Setting.DEFAULT_LIST_NUM[tabID] && !textBox_path.Text.StartsWith("\"") && !File.Exists(textBox_path.Text) && !textBox_path.Text.StartsWith("http://"))//スタンプ
                {
                    System.Windows.Forms.MessageBox.Show("指定されたファイルは存在しません。", "エラー", MessageBoxButtons.OK);
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
                else if (tabID == Setting.STAMP_ID && label_iconpath.Text == "")//スタンプ
                {
                    // A stamp needs a source image; the path label's text is what the copies below
                    // are made from.
                    System.Windows.Forms.MessageBox.Show("スタンプ画像が指定されていません。", "エラー", MessageBoxButtons.OK);
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

                }
                else
                {
                    #region 登録情報の入力・保存
                    // extID is shared by both copy loops, so the large copy keeps counting where
                    // the small one stopped.
                    int extID = 0;

                    // Copies are made only for a newly chosen image, not for the stored copy.
                    bool newIcon = label_iconpath.Text != appSetting_subform.appIcon;
                    appSetting_subform.appIcon = label_iconpath.Text;
                    // Two PNGs are written under SUBLCD_UTILITY_STAMP_PATH, each keeping the
                    // source file name and extension whatever the source format. The small one,
                    // STAMP_WIDTH by STAMP_HEIGHT, goes into appIcon; the large one, with an L_
                    // prefix, goes into appIconL.
                    if (tabID == Setting.STAMP_ID && newIcon)//スタンプ
                    {
                        try
                        {
                            MemoryStream stream = new MemoryStream(File.ReadAllBytes(label_iconpath.Text));
                            Image oIcon = Image.FromStream(stream, false, false);
                            Bitmap smallIcon = SLSF_createThumbnail(oIcon, Setting.STAMP_WIDTH, Setting.STAMP_HEIGHT);
                            string smallpath = Path.GetFileName(label_iconpath.Text);
                            string file_newpath = Setting.SUBLCD_UTILITY_STAMP_PATH + smallpath;
                            // Name clashes get a counter prefix. If a.png and 0a.png exist, the
                            // loop tries 0a.png and then 1a.png, saves 1a.png and leaves extID at
                            // 2, so a clashing L_a.png then becomes 2L_a.png.
                            while (File.Exists(file_newpath))
                            {
                                file_newpath = Setting.SUBLCD_UTILITY_STAMP_PATH + extID.ToString() + smallpath;
                                extID++;
                            }

                            if (!Directory.Exists(Setting.SUBLCD_UTILITY_STAMP_PATH))
                            {
                                Directory.CreateDirectory(Setting.SUBLCD_UTILITY_STAMP_PATH);
                            }
                            // Saved through a file stream, which opens the path as File.Exists reads it.
                            using (FileStream saved = new FileStream(file_newpath, FileMode.Create))
                            {
                                smallIcon.Save(saved, System.Drawing.Imaging.ImageFormat.Png);
                            }
                            appSetting_subform.appIcon = file_newpath;
                            smallIcon.Dispose();
                            oIcon.Dispose();
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show("アイコンが作成できません。", "エラー", MessageBoxButtons.OK);
                            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            // Returning here skips both the registry write and the final Close
                            // call, while appIcon in the shared setting already holds the label's
                            // path.
                            return;
                        }
                        try
                        {
                            MemoryStream stream = new MemoryStream(File.ReadAllBytes(label_iconpath.Text));
                            Image oIcon = Image.FromStream(stream, false, false);
                            Bitmap largeIcon = SLSF_createThumbnail(oIcon, Setting.STAMP_WIDTH_L, Setting.STAMP_HEIGHT_L);
                            string largepath = "L_" + Path.GetFileName(label_iconpath.Text);
                            string file_newpath = Setting.SUBLCD_UTILITY_STAMP_PATH + largepath;
                            while (File.Exists(file_newpath))
                            {
                                file_newpath = Setting.SUBLCD_UTILITY_STAMP_PATH + extID.ToString() + largepath;
                                extID++;
                            }
                            if (!Directory.Exists(Setting.SUBLCD_UTILITY_STAMP_PATH))
                            {
                                Directory.CreateDirectory(Setting.SUBLCD_UTILITY_STAMP_PATH);
                            }
                            using (FileStream saved = new FileStream(file_newpath, FileMode.Create))
                            {
                                largeIcon.Save(saved, System.Drawing.Imaging.ImageFormat.Png);
                            }
                            appSetting_subform.appIconL = file_newpath;
                            largeIcon.Dispose();
                            oIcon.Dispose();
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show("アイコンが作成できません。", "エラー", MessageBoxButtons.OK);
                            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            // A failure here leaves the small copy already written on disk, while
                            // the registry keeps its old values.
                            return;
                        }
                    }
                    appSetting_subform.appName = textBox_name.Text;
                    // Built-in paths and already quoted paths are saved as they are; any other
                    // path is wrapped in double quotes, so app.exe is saved quoted.
                    if (appSetting_subform.appID < Setting.DEFAULT_LIST_NUM[tabID])
                    {
                        appSetting_subform.appPath = textBox_path.Text;
                    }
                    else if (textBox_path.Text.StartsWith("\""))
                    {
                        appSetting_subform.appPath = textBox_path.Text;
                    }
                    else
                    {
                        appSetting_subform.appPath = "\"" + textBox_path.Text + "\"";
                    }
                    // The theme default replaces the icon when none is set, or when the path label
                    // is hidden, as it is for a Roaming icon that was not replaced by a new pick.
                    if (string.IsNullOrEmpty(appSetting_subform.appIcon) || !label_iconpath.Visible)
                    {
                        appSetting_subform.appIcon = Setting.GetThemeIcon(Setting.DEFAULT_appIconID, theme);
                    }

                    SLSF_SetRegistryKeyApp(Regkey_Setting_App_set, appSetting_subform);    //アプリケーション情報の保存
                    #endregion
                }
            }
            catch
            {
            }
            Close();
        }
        #endregion

        #region アプリケーション情報の保存
        /// <summary>
        /// アプリケーション情報の保存
        /// </summary>
        /// <param name="_Regkey_SUBLCD_Setting_App_temp">アプリ設定レジストリキー</param>
        /// <param name="_appSetting_set">アプリ情報</param>
        void SLSF_SetRegistryKeyApp(String _Regkey_SUBLCD_Setting_App_temp, appSetting _appSetting_set)
        {
            RegistryKey rKey = null;
            // Each value gets its own try, so one failed write does not stop the others; appIconL
            // is written only when set, and otherwise any value already under the key remains.
            rKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_Regkey_SUBLCD_Setting_App_temp);

            try
            {
                rKey.SetValue(Setting.REG_APPID, _appSetting_set.appID, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                rKey.SetValue(Setting.REG_APPORDER, _appSetting_set.appOrder, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                rKey.SetValue(Setting.REG_APPENABLED, _appSetting_set.appEnabled, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                rKey.SetValue(Setting.REG_APPNAME, _appSetting_set.appName, RegistryValueKind.String);
            }
            catch
            {
            }
            try
            {
                rKey.SetValue(Setting.REG_APPPATH, _appSetting_set.appPath, RegistryValueKind.String);
            }
            catch
            {
            }

            try
            {
                rKey.SetValue(Setting.REG_APPICON, _appSetting_set.appIcon, RegistryValueKind.String);
            }
            catch
            {
            }
            try
            {
                if (!string.IsNullOrEmpty(_appSetting_set.appIconL))
                {
                    rKey.SetValue(Setting.REG_APPICON_L, _appSetting_set.appIconL, RegistryValueKind.String);
                }
            }
            catch
            {
            }

            try
            {
                rKey.SetValue(Setting.REG_APPCATEGORY, _appSetting_set.appCategory, RegistryValueKind.DWord);
            }
            catch
			{
			}

			rKey.Close();
		}
		#endregion

		#region イメージサイズ調整（使用中）
		/// <summary>
		/// 様々な形の画像から縦横比を保ったサムネイルを作成する
		/// </summary>
		/// <param name="image">画像</param>
		/// <param name="w">変更後の横</param>
		/// <param name="h">変更後の縦</param>
		/// <returns>必要に応じて拡大縮小されたサムネイル</returns>
		public Bitmap SLSF_createThumbnail(Image image, int w, int h)
		{
			//縦と横の縮小率が大きい方に合わせる
			float rateW = (float)w / image.Width;
			// The smaller of the two ratios fits both sides inside w by h and keeps the aspect
			// ratio. For example, 200x100 into 60x60 gives ratios 0.3 and 0.6, so the rate is 0.3
			// and the result is 60x30; a 30x15 image is enlarged by 2 to the same size.
			float rateH = (float)h / image.Height;
			float rate = Math.Min(rateW, rateH);
			// rateW and rateH are reused to hold the truncated pixel sizes. A very thin image can
			// truncate to 0, as 1000x1 into 60x60 gives height 0, and the Bitmap constructor then
			// throws.
			rateW = (int)(image.Width * rate);
			rateH = (int)(image.Height * rate);

			Bitmap thumbnail = new Bitmap(image, (int)rateW, (int)rateH);
			// The source image is disposed here, so callers must not use it afterwards.
			image.Dispose();

			return thumbnail;
		}

		#endregion

		private void panel1_DragEnter(object sender, DragEventArgs e)
		{
			//ドラッグされているデータがファイルだけのときはコピー、それ以外は受け付けない
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// Any file drop is accepted, whatever the type or number of files; DragDrop
				// decides what to do with it.
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}


		private void panel1_DragDrop(object sender, DragEventArgs e)
		{
			// Only the first dropped file is used.
			string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop, false);

			try
			{
				MemoryStream stream = new MemoryStream(File.ReadAllBytes(fileNames[0]));
				Image oIcon = Image.FromStream(stream, false, false);
				if (oIcon !=null)
				{
					// The shown image is replaced only once the dropped file has loaded as one.
					try
					{
						pictureBox_icon.Image.Dispose();
					}
					catch
					{
					}
					pictureBox_icon.Image = SLSF_createThumbnail(oIcon, pictureBox_icon.Width, pictureBox_icon.Height);
					oIcon.Dispose();
					label_iconpath.Text = fileNames[0];
					label_iconpath.Visible = true;
					if (tabID == Setting.STAMP_ID && string.IsNullOrEmpty(textBox_name.Text))
					{
						string filename = Path.GetFileNameWithoutExtension(fileNames[0]);
						if (filename.Length>20)
						{
							filename=filename.Substring(0,20);
						}
						textBox_name.Text = filename;
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("アイコンが作成できません。", "エラー", MessageBoxButtons.OK);
				}
			}
			catch
			{
				// A file that cannot be read as an image is taken as the program path instead, but
				// only for user entries outside the stamp tab; otherwise the drop does nothing.
				if (tabID != Setting.STAMP_ID && appSetting_subform.appID >= Setting.DEFAULT_LIST_NUM[tabID])//スタンプ
				{
					textBox_path.Text = fileNames[0];
				}
			}
		}

        private void add_button_Click(object sender, EventArgs e)
        {
			appSetting _setting = new appSetting();
            // The nested dialog gets a fresh setting. On OK its path, icon and name replace the
            // controls here, but nothing is saved until this form's own OK.
            SubFormAdd _subForm = new SubFormAdd(_setting, tabID, theme);
            if (_subForm.ShowDialog(this) == DialogResult.OK)
            {
				_setting = _subForm.GetValue();
				textBox_path.Text = _setting.appPath;
				// The path label's visibility is not changed here, so if it was hidden for a
				// Roaming icon, OK still falls back to the theme icon.
				label_iconpath.Text = _setting.appIcon;
                textBox_name.Text = _setting.appName;
                try
                {
                    pictureBox_icon.Image.Dispose();
                }
                catch
                {
                }
                try
                {
                    MemoryStream stream = new MemoryStream(File.ReadAllBytes(_setting.appIcon));
                    Image oIcon = Image.FromStream(stream, false, false);
                    if (oIcon != null)
                    {
                        pictureBox_icon.Image = SLSF_createThumbnail(oIcon, pictureBox_icon.Width, pictureBox_icon.Height);
                        oIcon.Dispose();
                    }
                }
                catch
                {
                }
            }
            // Forms shown with ShowDialog are not disposed when they close, so this one is
            // disposed explicitly.
            _subForm.Dispose();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form で生成されたコード
        /// <summary>
        /// The OK button closes with DialogResult OK after ok_Click runs, and Escape maps to the
        /// cancel button; panel1 accepts drops. Several controls share a position and only one of
        /// each pair is shown: textBox_path and comboBox_Category, label_name and label_name2,
        /// del_button and add_button, label_Del and label_add.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_name = new System.Windows.Forms.Label();
            this.textBox_name = new System.Windows.Forms.TextBox();
            this.textBox_path = new System.Windows.Forms.TextBox();
            this.label_path = new System.Windows.Forms.Label();
            this.label_icon = new System.Windows.Forms.Label();
            this.cancel = new System.Windows.Forms.Button();
            this.ok = new System.Windows.Forms.Button();
            this.del_button = new System.Windows.Forms.Button();
            this.label_Del = new System.Windows.Forms.Label();
            this.button_Path = new System.Windows.Forms.Button();
            this.button_Icon = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_name2 = new System.Windows.Forms.Label();
            this.comboBox_Category = new System.Windows.Forms.ComboBox();
            this.label_iconpath = new System.Windows.Forms.Label();
            this.pictureBox_icon = new System.Windows.Forms.PictureBox();
            this.label_add = new System.Windows.Forms.Label();
            this.add_button = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_icon)).BeginInit();
            this.SuspendLayout();
            // 
            // label_name
            // 
            this.label_name.AutoSize = true;
            this.label_name.Location = new System.Drawing.Point(3, 159);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(268, 12);
            this.label_name.TabIndex = 0;
            this.label_name.Text = "　名前を入力してください。（最大全角10文字まで表示）";
            // 
            // textBox_name
            // 
            this.textBox_name.ImeMode = System.Windows.Forms.ImeMode.On;
            this.textBox_name.Location = new System.Drawing.Point(32, 174);
            this.textBox_name.MaxLength = 20;
            this.textBox_name.Name = "textBox_name";
            this.textBox_name.Size = new System.Drawing.Size(291, 19);
            this.textBox_name.TabIndex = 1;
            // 
            // textBox_path
            // 
            this.textBox_path.Location = new System.Drawing.Point(32, 32);
            this.textBox_path.Name = "textBox_path";
            this.textBox_path.Size = new System.Drawing.Size(291, 19);
            this.textBox_path.TabIndex = 3;
            // 
            // label_path
            // 
            this.label_path.AutoSize = true;
            this.label_path.Location = new System.Drawing.Point(3, 15);
            this.label_path.Name = "label_path";
            this.label_path.Size = new System.Drawing.Size(284, 12);
            this.label_path.TabIndex = 2;
            this.label_path.Text = "　実行したいソフトまたはURL（http://...）を指定してください。";
            // 
            // label_icon
            // 
            this.label_icon.AutoSize = true;
            this.label_icon.Location = new System.Drawing.Point(3, 62);
            this.label_icon.Name = "label_icon";
            this.label_icon.Size = new System.Drawing.Size(224, 12);
            this.label_icon.TabIndex = 4;
            this.label_icon.Text = "　アイコンに貼り付ける画像を選択してください。";
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(356, 277);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 7;
            this.cancel.Text = "キャンセル";
            this.cancel.UseVisualStyleBackColor = true;
            // 
            // ok
            // 
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Location = new System.Drawing.Point(275, 277);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 6;
            this.ok.Text = "OK";
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // del_button
            // 
            this.del_button.Location = new System.Drawing.Point(329, 215);
            this.del_button.Name = "del_button";
            this.del_button.Size = new System.Drawing.Size(75, 23);
            this.del_button.TabIndex = 8;
            this.del_button.Text = "削除";
            this.del_button.UseVisualStyleBackColor = true;
            this.del_button.Click += new System.EventHandler(this.del_button_Click);
            // 
            // label_Del
            // 
            this.label_Del.AutoSize = true;
            this.label_Del.Location = new System.Drawing.Point(3, 220);
            this.label_Del.Name = "label_Del";
            this.label_Del.Size = new System.Drawing.Size(205, 12);
            this.label_Del.TabIndex = 9;
            this.label_Del.Text = "　※このアイコンの登録情報を削除します。";
            // 
            // button_Path
            // 
            this.button_Path.Location = new System.Drawing.Point(329, 30);
            this.button_Path.Name = "button_Path";
            this.button_Path.Size = new System.Drawing.Size(75, 23);
            this.button_Path.TabIndex = 11;
            this.button_Path.Text = "参照...";
            this.button_Path.UseVisualStyleBackColor = true;
            this.button_Path.Click += new System.EventHandler(this.button_Path_Click);
            // 
            // button_Icon
            // 
            this.button_Icon.Location = new System.Drawing.Point(329, 104);
            this.button_Icon.Name = "button_Icon";
            this.button_Icon.Size = new System.Drawing.Size(75, 23);
            this.button_Icon.TabIndex = 12;
            this.button_Icon.Text = "参照...";
            this.button_Icon.UseVisualStyleBackColor = true;
            this.button_Icon.Click += new System.EventHandler(this.button_Icon_Click);
            // 
            // panel1
            // 
            this.panel1.AllowDrop = true;
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label_name2);
            this.panel1.Controls.Add(this.comboBox_Category);
            this.panel1.Controls.Add(this.label_iconpath);
            this.panel1.Controls.Add(this.pictureBox_icon);
            this.panel1.Controls.Add(this.button_Icon);
            this.panel1.Controls.Add(this.label_Del);
            this.panel1.Controls.Add(this.textBox_path);
            this.panel1.Controls.Add(this.label_icon);
            this.panel1.Controls.Add(this.label_path);
            this.panel1.Controls.Add(this.button_Path);
            this.panel1.Controls.Add(this.textBox_name);
            this.panel1.Controls.Add(this.label_name);
            this.panel1.Controls.Add(this.label_add);
            this.panel1.Controls.Add(this.del_button);
            this.panel1.Controls.Add(this.add_button);
            this.panel1.Location = new System.Drawing.Point(11, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(420, 257);
            this.panel1.TabIndex = 15;
            this.panel1.DragDrop += new System.Windows.Forms.DragEventHandler(this.panel1_DragDrop);
            this.panel1.DragEnter += new System.Windows.Forms.DragEventHandler(this.panel1_DragEnter);
            // 
            // label_name2
            // 
            this.label_name2.AutoSize = true;
            this.label_name2.Location = new System.Drawing.Point(3, 159);
            this.label_name2.Name = "label_name2";
            this.label_name2.Size = new System.Drawing.Size(129, 12);
            this.label_name2.TabIndex = 48;
            this.label_name2.Text = "　名前を入力してください。";
            this.label_name2.Visible = false;
            // 
            // comboBox_Category
            // 
            this.comboBox_Category.FormattingEnabled = true;
            this.comboBox_Category.Location = new System.Drawing.Point(32, 32);
            this.comboBox_Category.Name = "comboBox_Category";
            this.comboBox_Category.Size = new System.Drawing.Size(149, 20);
            this.comboBox_Category.TabIndex = 47;
            this.comboBox_Category.Visible = false;
            this.comboBox_Category.SelectedIndexChanged += new System.EventHandler(this.comboBox_Category_SelectedIndexChanged);
            // 
            // label_iconpath
            // 
            this.label_iconpath.AutoEllipsis = true;
            this.label_iconpath.Location = new System.Drawing.Point(104, 84);
            this.label_iconpath.MaximumSize = new System.Drawing.Size(300, 12);
            this.label_iconpath.Name = "label_iconpath";
            this.label_iconpath.Size = new System.Drawing.Size(300, 12);
            this.label_iconpath.TabIndex = 17;
            this.label_iconpath.Text = "   　";
            // 
            // pictureBox_icon
            // 
            this.pictureBox_icon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox_icon.Location = new System.Drawing.Point(32, 84);
            this.pictureBox_icon.Name = "pictureBox_icon";
            this.pictureBox_icon.Size = new System.Drawing.Size(60, 60);
            this.pictureBox_icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox_icon.TabIndex = 16;
            this.pictureBox_icon.TabStop = false;
            // 
            // label_add
            // 
            this.label_add.AutoSize = true;
            this.label_add.Location = new System.Drawing.Point(3, 220);
            this.label_add.Name = "label_add";
            this.label_add.Size = new System.Drawing.Size(270, 12);
            this.label_add.TabIndex = 49;
            this.label_add.Text = "　※インストールされたタッチソフトをメニューに追加します。";
            this.label_add.Visible = false;
            // 
            // add_button
            // 
            this.add_button.Location = new System.Drawing.Point(329, 215);
            this.add_button.Name = "add_button";
            this.add_button.Size = new System.Drawing.Size(75, 23);
            this.add_button.TabIndex = 50;
            this.add_button.Text = "参照...";
            this.add_button.UseVisualStyleBackColor = true;
            this.add_button.Visible = false;
            this.add_button.Click += new System.EventHandler(this.add_button_Click);
            // 
            // SubForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(443, 308);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "アイコンと名前の登録";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_icon)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
