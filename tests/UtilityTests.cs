/*
 * Exercises the settings utility's main form end to end. Each fact creates a Utility, whose Drive
 * runs the named static "_InForm" method against the live form in a child process, where the
 * form-side asserts run; the parent then checks the registry values and the child's error output
 * that the run left behind. The static helpers wrap FormDriver's reflection calls to reach private
 * fields, event handlers and WndProc. A dialog is answered by arming OnDialog or Answer before the
 * click that opens it, because the click blocks in the modal loop until the timer closes the
 * dialog. Files the child writes under HOME appear under u.Dir in the parent.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using D = Tests.FormDriver;

namespace Tests
{
    public class UtilityTests
    {
        const string Settings = @"Software\SHARP\SUBLCD\Settings";
        const string Desktop = @"Control Panel\Desktop";
        static string Home => Environment.GetEnvironmentVariable("HOME");

        static T F<T>(Form f, string name) => D.Field<T>(f, name);
        /// <summary>
        /// Reads a public static int field of the program's Setting class by name, giving the
        /// message number the form listens for under that name.
        /// </summary>
        static int Msg(Form f, string name) =>
            (int)f.GetType().Assembly.GetType("SubLcdUtility.Setting").GetField(name).GetValue(null);
        /// <summary>
        /// Calls the form's WndProc directly with a built Message, so the message is handled
        /// synchronously and the test can assert as soon as the call returns.
        /// </summary>
        static void Post(Form f, int msg, int wParam, int lParam) =>
            D.Call(f, "WndProc", Message.Create(f.Handle, msg, (IntPtr)wParam, (IntPtr)lParam));
        static string[] Names(Form f, string list) =>
            F<ListView>(f, list).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        static void Select(Form f, string list, int i)
        {
            F<ListView>(f, list).Items[i].Selected = true;
            // A condition that is already true runs one round of DoEvents, sleep and DoEvents, so
            // the events raised by the selection are handled before the next step.
            D.Pump(() => true);
        }
        /// <summary>
        /// Calls SubForm's drop handler directly with a file-drop DataObject holding one path, as
        /// if that file had been dragged onto its panel.
        /// </summary>
        static void Drop(Form d, string file) =>
            D.Call(d, "panel1_DragDrop", d, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
        /// <summary>Whether the program still holds the file open (Mono keeps share modes within a process).</summary>
        static bool Locked(string file)
        {
            // Opening for read-write with no sharing throws IOException while another handle on
            // the file is open, so success means the program has released it.
            try { File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose(); return false; }
            catch (IOException) { return true; }
        }
        /// <summary>
        /// Writes a size by size bitmap filled with one colour into HOME and returns its path;
        /// tests later look for that colour at a preview's centre or for that size in scaled
        /// copies.
        /// </summary>
        static string Png(string name, Color c, int size = 64)
        {
            string path = Path.Combine(Home, name);
            using (var b = new Bitmap(size, size)) { using (var g = Graphics.FromImage(b)) g.Clear(c); b.Save(path); }
            return path;
        }

        [Fact]
        public void Start_LoadsConfigDefaults_WritesThemOnFirstRun_AndFillsEveryTab()
        {
            using (var u = new Utility())
            {
                // The first run finds no settings and writes the defaults; the parent then reads
                // some of them, for example brightness 100 and three Home entries.
                u.Drive("UtilityTests.Start_InForm");
                Assert.Equal("100", u.Value(false, Settings, "SubLcdBrightness"));
                Assert.Equal("10", u.Value(false, Settings, "SlideShowInterval"));
                Assert.Equal("0", u.Value(false, Settings, "ThemeItem"));
                Assert.Equal("3", u.Value(false, Settings + @"\Home", "AppListID_Count"));
            }
        }

        public static void Start_InForm(Form f)
        {
            Assert.Equal(new[] { "手書き文字パッド", "電卓", "お絵かき" }, Names(f, "listView_Home"));
            Assert.Equal(new[] { "国語辞典" }, Names(f, "listView_Jisho"));
            Assert.Equal(new[] { "パズル" }, Names(f, "listView_Game"));
            Assert.Equal(6, F<ComboBox>(f, "comboBox_wall").Items.Count);
            Assert.Equal(5, F<ComboBox>(f, "comboBox_theme").Items.Count);
            Assert.Equal(4, F<ComboBox>(f, "comboBox_chara").Items.Count);
            Assert.Equal(new object[] { "なし", "時計", "カレンダー", "スライドショー" }, F<ComboBox>(f, "comboBox_Gadget").Items.Cast<object>());
            // Brightness 100 shows as step 8 on the bar.
            Assert.Equal(8, F<TrackBar>(f, "trackBar_Brightness").Value);
            Assert.NotNull(F<PictureBox>(f, "pictureBox_theme").Image);
            // Tabs 7 and 8 hold the stamp and frame lists; the stamp list opens filtered, so only
            // one of its three stamps shows.
            F<TabControl>(f, "tabControl1").SelectedIndex = 7;
            Assert.Equal(new[] { "スタンプ1" }, Names(f, "listView_Stamp"));   // category 0
            F<TabControl>(f, "tabControl1").SelectedIndex = 8;
            Assert.Equal(new[] { "フレーム1", "フレーム2" }, Names(f, "listView_Frame"));
        }

        [Fact]
        public void Start_WithoutTheInstallPathValue_KeepsTheDefaultInstallFolder()
        {
            using (var u = new Utility())
            {
                // InstallPath is set to null under LocalMachine before the form starts, so paths
                // built from it use the default folder; Version_InForm only serves to open and
                // close the form.
                u.SetValue(true, @"Software\SHARP\SUBLCD", "InstallPath", null);
                u.Drive("UtilityTests.Version_InForm");
                Assert.Equal(@"C:\Program Files\SHARP\SubLCD/SLChrPad.exe", u.Value(false, Settings + @"\Home\App00", "AppPath"));
            }
        }

        [Fact]
        public void Options_ApplyAndOk_WriteTheSettings_AndPostTheReload()
        {
            using (var u = new Utility())
            {
                u.Drive("UtilityTests.Options_InForm");
                // Step 3 of 8 is stored as 3 × 100 / 8 = 37.5, cut down to 37.
                Assert.Equal("37", u.Value(false, Settings, "SubLcdBrightness"));   // 3 of 8 steps
                Assert.Equal("1", u.Value(false, Settings, "SubLcdOff_SS"));
                Assert.Equal("1", u.Value(false, Settings, "SubLcdIr_HidOff"));
                Assert.Equal("150", u.Value(false, Settings, "SubLcdMouseSpeed"));
                // Splitting on the reload post yields one more piece than there are posts, so 3
                // means exactly two: one from Apply and one from OK.
                Assert.Equal(3, u.Stderr.Split(new[] { "PostMessage((nil), 0xC000, 0, 0)" }, StringSplitOptions.None).Length);
            }
        }

        public static void Options_InForm(Form f)
        {
            var adopt = F<Button>(f, "button_adopt");
            // Apply starts disabled and only a change enables it; setting Value raises no Scroll,
            // so OnScroll is called by hand.
            Assert.False(adopt.Enabled);
            F<TrackBar>(f, "trackBar_Brightness").Value = 3;
            D.Call(F<TrackBar>(f, "trackBar_Brightness"), "OnScroll", EventArgs.Empty);
            Assert.True(adopt.Enabled);
            F<CheckBox>(f, "checkBox_SubLcdOff_SS").Checked = true;
            F<CheckBox>(f, "checkBox_SubLcd_IR_HidOff").Checked = true;
            adopt.PerformClick();
            // Applying disables the button again until the next change.
            Assert.False(adopt.Enabled);
            F<TrackBar>(f, "trackBar_MouseSpeed").Value = 150;
            D.Call(F<TrackBar>(f, "trackBar_MouseSpeed"), "OnScroll", EventArgs.Empty);
            // OK saves the mouse speed changed after Apply, then closes the form, which the pump
            // waits for.
            D.Click(f, "ok");
            D.Pump(() => f.IsDisposed);
            Assert.True(f.IsDisposed);
        }

        [Fact]
        public void Calibration_PostsItsRequest_AndTheManagersRepliesAreHandled()
        {
            using (var u = new Utility())
            {
                u.Drive("UtilityTests.Calibration_InForm");
                // The child's error output carries each PostMessage the form makes; these check
                // the arguments of the request sent at start and of the two calibration buttons.
                Assert.Contains("PostMessage((nil), 0xC000, 0, 1)", u.Stderr);   // brightness asked at start
                Assert.Contains("PostMessage((nil), 0xC000, 1, 0)", u.Stderr);   // finger
                Assert.Contains("PostMessage((nil), 0xC000, 1, 1)", u.Stderr);   // pen
            }
        }

        public static void Calibration_InForm(Form f)
        {
            // Each Answer is armed before its click, because the click shows a modal box that
            // blocks until the timer sets its result.
            D.Answer(f, DialogResult.OK);
            D.Click(f, "button_TouchCalibration");
            D.Answer(f, DialogResult.OK);
            D.Click(f, "button_PenCalibration");
            string error = null;
            // The watcher is armed before Post because the reply opens an error box inside
            // WndProc; by the time Post returns, error holds that box's text.
            D.OnDialog(f, d => { error = D.Text(d); d.DialogResult = DialogResult.OK; });
            Post(f, Msg(f, "SLMgr_Msg"), 1, 2);                  // the pad is not in mouse mode
            Assert.Contains("タッチ機能調整が実行できません。", error);
            Post(f, Msg(f, "SLMgr_Msg_Get"), 1, 49);             // brightness 49 of 100
            // A reply of 49 out of 100 lands on step 4, although 49 × 8 / 100 is only 3.92.
            Assert.Equal(4, F<TrackBar>(f, "trackBar_Brightness").Value);
        }

        [Fact]
        public void Theme_SetsWallpaperCharacterAndHomeIcons_AndWritesThem()
        {
            using (var u = new Utility())
            {
                u.Drive("UtilityTests.Theme_InForm");
                // Theme_InForm never clicks Apply or OK, so these values are written by the
                // confirmed theme change itself, which also sets wall 2, character 3 and the
                // desktop wallpaper.
                Assert.Equal("2", u.Value(false, Settings, "ThemeItem"));
                Assert.Equal("2", u.Value(false, Settings, "WallItem"));
                Assert.Equal("3", u.Value(false, Settings, "CharaItem"));
                Assert.Equal("img/wall2.png", u.Value(false, Desktop, "WallPaper"));
                Assert.Contains("SystemParametersInfo(20, 0, NULL, 3)", u.Stderr);
            }
        }

        public static void Theme_InForm(Form f)
        {
            string question = null;
            // The confirmation opens inside the SelectedIndex setter, so the watcher is armed
            // first and question is filled by the time the setter returns.
            D.OnDialog(f, d => { question = D.Text(d); d.DialogResult = DialogResult.Yes; });
            F<ComboBox>(f, "comboBox_theme").SelectedIndex = 2;
            Assert.Contains("テーマを変更しますか", question);
            Assert.Equal(2, F<ComboBox>(f, "comboBox_wall").SelectedIndex);
            Assert.Equal(3, F<ComboBox>(f, "comboBox_chara").SelectedIndex);
            // homeSettingList is read as a plain Array, so the test needs no access to its element
            // type; entry 0's appIcon name carries the theme number.
            var home = F<Array>(f, "homeSettingList");
            Assert.EndsWith("home0-t2.png", D.Field<string>(home.GetValue(0), "appIcon"));
        }

        [Theory]
        [InlineData("cancel")]
        [InlineData("close")]
        public void CancelOrTheWindowsX_AfterAThemeChange_RestoreTheThemeChoices(string how)
        {
            using (var u = new Utility())
            {
                // Cancel or close must restore the wallpaper set here, after the theme change has
                // written a different one.
                string wallpaper = Path.Combine(u.Bin, "img", "wall4.png");
                u.SetValue(false, Desktop, "WallPaper", wallpaper);
                // how is appended to the method name, so the InlineData values must match
                // ThemeThencancel_InForm and ThemeThenclose_InForm letter for letter.
                u.Drive("UtilityTests.ThemeThen" + how + "_InForm");
                Assert.Equal("0", u.Value(false, Settings, "ThemeItem"));
                Assert.Equal("0", u.Value(false, Settings, "WallItem"));
                Assert.Equal("0", u.Value(false, Settings, "CharaItem"));
                Assert.Equal("0", u.Value(false, Settings, "GadgetItem"));
                Assert.Equal(wallpaper, u.Value(false, Desktop, "WallPaper"));
            }
        }

        static void ThemeThen(Form f, Action close)
        {
            D.Answer(f, DialogResult.Yes);
            F<ComboBox>(f, "comboBox_theme").SelectedIndex = 1;
            F<ComboBox>(f, "comboBox_Gadget").SelectedIndex = 2;
            close();
            // The wait ends once the form is either disposed or hidden.
            D.Pump(() => f.IsDisposed || !f.Visible);
        }
        public static void ThemeThencancel_InForm(Form f) => ThemeThen(f, () => D.Click(f, "cancel"));
        public static void ThemeThenclose_InForm(Form f) => ThemeThen(f, f.Close);

        [Fact]
        public void Wallpaper_PresetPreview_AndOwnImage_SavedOnApply()
        {
            using (var u = new Utility())
            {
                u.Drive("UtilityTests.Wallpaper_InForm");
                // u.Dir in the parent is the child's HOME, where Png wrote own.png; with an image
                // of one's own, the program stores WallItem 255.
                Assert.Equal(Path.Combine(u.Dir, "own.png"), u.Value(false, Settings, "ImageFilePath"));
                Assert.Equal("255", u.Value(false, Settings, "WallItem"));
            }
        }

        public static void Wallpaper_InForm(Form f)
        {
            F<TabControl>(f, "tabControl1").SelectedIndex = 2;
            var preview = F<PictureBox>(f, "pictureBox_wall");
            F<ComboBox>(f, "comboBox_wall").SelectedIndex = 3;
            // Preset 3 paints the preview in a fixed colour, checked at the image's centre.
            Assert.Equal(Color.FromArgb(0xa0, 0x30, 0xa0).ToArgb(), ((Bitmap)preview.Image).GetPixel(preview.Image.Width / 2, preview.Image.Height / 2).ToArgb());
            string own = Png("own.png", Color.Lime, 160);
            F<ComboBox>(f, "comboBox_wall").SelectedIndex = 5;
            // The file name is typed into the dialog, which shows the utility's folder: Mono's
            // dialog makes thumbnails of the pictures it lists on a thread that can deadlock with
            // its Open button.
            D.OnDialog(f, d =>
            {
                // The editable combo box is the dialog's file-name field; pressing Open makes the
                // dialog read the path typed there.
                d.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = own;
                D.Press(d, "Open");
            });
            D.Click(f, "image_button");
            // The centre turns lime only if the chosen file was loaded into the preview; Apply
            // then writes its path.
            Assert.Equal(Color.Lime.ToArgb(), ((Bitmap)preview.Image).GetPixel(preview.Image.Width / 2, preview.Image.Height / 2).ToArgb());
            D.Click(f, "button_adopt");
        }

        [Fact]
        public void MouseMode_Character_Gadget_Slideshow_AndThePluginsSettingsDialog()
        {
            using (var u = new Utility())
            {
                // The photos go under u.Dir, the child's HOME, where the scenario points the
                // folder dialog.
                Directory.CreateDirectory(Path.Combine(u.Dir, "photos"));
                foreach (var n in new[] { "a.jpg", "b.jpg" })
                    using (var b = new Bitmap(80, 60)) b.Save(Path.Combine(u.Dir, "photos", n), System.Drawing.Imaging.ImageFormat.Jpeg);
                u.Drive("UtilityTests.MouseMode_InForm");
                // The gadget's settings dialog call is logged to the error output together with
                // the registry path it receives.
                Assert.Contains(@"gadget: WP_OpenSettingDialog(Software\SHARP\SUBLCD\{00C8E8CB-ECCD-4CDF-B5E5-09B79AC292F5}\Settings\Watch)", u.Stderr);
                Assert.Equal(Path.Combine(u.Dir, "photos"), u.Value(false, Settings, "SlideShowPath"));
                Assert.Equal("7", u.Value(false, Settings, "SlideShowInterval"));
                Assert.Equal("3", u.Value(false, Settings, "GadgetItem"));
                Assert.Equal("2", u.Value(false, Settings, "CharaItem"));
            }
        }

        public static void MouseMode_InForm(Form f)
        {
            F<TabControl>(f, "tabControl1").SelectedIndex = 3;
            F<ComboBox>(f, "comboBox_chara").SelectedIndex = 2;
            // Picking a character starts timer2, and the pump waits up to 10 seconds for the
            // preview image to be replaced.
            Assert.True(F<Timer>(f, "timer2").Enabled);
            var first = F<PictureBox>(f, "pictureBox_chara").Image;
            D.Pump(() => F<PictureBox>(f, "pictureBox_chara").Image != first);   // the character moves
            Assert.NotSame(first, F<PictureBox>(f, "pictureBox_chara").Image);

            F<ComboBox>(f, "comboBox_Gadget").SelectedIndex = 1;
            // Gadget 1 enables the settings button; gadget 3, the slideshow, shows an error box
            // while no folder is set.
            Assert.True(F<Button>(f, "button_dialog").Enabled);
            D.Click(f, "button_dialog");

            string error = null;
            D.OnDialog(f, d => { error = D.Text(d); d.DialogResult = DialogResult.OK; });
            F<ComboBox>(f, "comboBox_Gadget").SelectedIndex = 3;               // no folder chosen yet
            Assert.Contains("画像を表示できません。", error);
            // The choice is read back from the form's own FolderBrowserDialog field, so
            // SelectedPath is set there before the dialog closes with OK.
            D.OnDialog(f, d => { F<FolderBrowserDialog>(f, "folderBrowserDialog1").SelectedPath = Path.Combine(Home, "photos"); d.DialogResult = DialogResult.OK; });
            D.Click(f, "folder_button");
            Assert.True(F<Timer>(f, "timer1").Enabled);
            // The slideshow and the character redraw their preview on each tick; no picture stays open.
            foreach (var tick in new[] { "timer1_Tick", "timer2_Tick", "timer1_Tick", "timer2_Tick" })
                D.Call(f, tick, f, EventArgs.Empty);
            // Locked opens each photo with no sharing, so a tick that kept a photo open would make
            // this fail.
            Assert.False(Locked(Path.Combine(Home, "photos", "a.jpg")) || Locked(Path.Combine(Home, "photos", "b.jpg")));
            // The interval, gadget and character choices reach the registry through Apply.
            F<NumericUpDown>(f, "numericUpDown_SS").Value = 7;
            D.Click(f, "button_adopt");
        }

        [Fact]
        public void VersionMenu_ShowsTheVersionsFromTheRegistry()
        {
            using (var u = new Utility())
                u.Drive("UtilityTests.Version_InForm");
        }

        public static void Version_InForm(Form f)
        {
            string text = null;
            D.OnDialog(f, d => { text = D.Text(d); d.DialogResult = DialogResult.OK; });
            F<ToolStripMenuItem>(f, "VersionMenuItem").PerformClick();
            // The text joins the caption and the box's string fields with "|"; the versions come
            // from the registry.
            Assert.Contains("システム バージョン：1.0.0.1\n　　　　　　　　　　(1.0.0.1-2010-04-01)\nアプリケーション バージョン：1.0.0", text);
        }

        [Fact]
        public void HomeList_ReorderAndEditInSubForm_ApplyWritesTheOrderOfEveryEntry()
        {
            using (var u = new Utility())
            {
                u.Drive("UtilityTests.HomeList_InForm");
                string home = Settings + @"\Home";
                // Keys keep their names when entries move: App01, the second default entry, gets
                // the new name, the dropped icon and order 0, while App00 and App02 carry orders 1
                // and 2.
                Assert.Equal("計算機", u.Value(false, home + @"\App01", "AppName"));
                Assert.Equal(Path.Combine(u.Dir, "calc.png"), u.Value(false, home + @"\App01", "AppIcon"));
                Assert.Equal("0", u.Value(false, home + @"\App01", "AppOrder"));
                Assert.Equal("1", u.Value(false, home + @"\App00", "AppOrder"));
                Assert.Equal("2", u.Value(false, home + @"\App02", "AppOrder"));
            }
        }

        public static void HomeList_InForm(Form f)
        {
            F<TabControl>(f, "tabControl1").SelectedIndex = 4;
            Select(f, "listView_Home", 1);
            // Moving item 1 left swaps it with item 0.
            D.Click(f, "button_left_Home");
            Assert.Equal(new[] { "電卓", "手書き文字パッド", "お絵かき" }, Names(f, "listView_Home"));
            string icon = Png("calc.png", Color.Red);
            Select(f, "listView_Home", 0);
            // The settings button opens SubForm for the selected item; its name box and drop panel
            // are filled, then its OK closes it.
            D.OnDialog(f, d => { F<TextBox>(d, "textBox_name").Text = "計算機"; Drop(d, icon); D.Click(d, "ok"); });
            D.Click(f, "button_setting_Home");
            Assert.Equal(new[] { "計算機", "手書き文字パッド", "お絵かき" }, Names(f, "listView_Home"));
            D.Click(f, "button_adopt");
        }

        [Fact]
        public void JishoList_AddChecksThePath_AddsAnInstalledApp_DeletesByMarking_AndNeverReusesAnId()
        {
            using (var u = new Utility())
            {
                File.WriteAllText(Path.Combine(u.Dir, "memo.exe"), "");
                u.Drive("UtilityTests.JishoList_InForm");
                string jisho = Settings + @"\Jisho";
                // Four ids have been given out: 0 for the default entry, 1 for the deleted memo, 2
                // for the installed app and 3 for the second memo, because a deleted entry keeps
                // its key, marked Deleted with order 65535 and disabled.
                Assert.Equal("4", u.Value(false, jisho, "AppListID_Count"));
                Assert.Equal("Deleted", u.Value(false, jisho + @"\App01", "AppName"));
                Assert.Equal("65535", u.Value(false, jisho + @"\App01", "AppOrder"));
                Assert.Equal("0", u.Value(false, jisho + @"\App01", "AppEnabled"));
                // The installed dictionary's path is built from the utility's folder and wrapped
                // in quotes.
                Assert.Equal("\"" + u.Bin + "/SLJisho.exe\"", u.Value(false, jisho + @"\App02", "AppPath"));
                Assert.Equal("\"" + Path.Combine(u.Dir, "memo.exe") + "\"", u.Value(false, jisho + @"\App03", "AppPath"));
            }
        }

        static void AddJisho(Form f, string name, string path, Action<Form> more = null) =>
            Add(f, "button_add_Jisho", name, path, more);

        /// <summary>Adds an entry with the list's add button, filling SubForm's name and path.</summary>
        static void Add(Form f, string button, string name, string path, Action<Form> more = null)
        {
            // The watcher is armed before the add button because its click blocks while SubForm is
            // open; more runs inside SubForm before its OK, so it can arm further watchers for
            // boxes that OK or its buttons open.
            D.OnDialog(f, d =>
            {
                F<TextBox>(d, "textBox_name").Text = name;
                F<TextBox>(d, "textBox_path").Text = path;
                more?.Invoke(d);
                D.Click(d, "ok");
            });
            D.Click(f, button);
        }

        public static void JishoList_InForm(Form f)
        {
            F<TabControl>(f, "tabControl1").SelectedIndex = 5;
            string memo = Path.Combine(Home, "memo.exe"), error = null;
            // SubForm's OK rejects the missing path with an error box, which the watcher armed in
            // more answers, and the list stays as it was.
            AddJisho(f, "メモ", "/nowhere/memo.exe", d => D.OnDialog(f, m => { error = D.Text(m); m.DialogResult = DialogResult.OK; }));
            Assert.Contains("指定されたファイルは存在しません。", error);
            Assert.Equal(new[] { "国語辞典" }, Names(f, "listView_Jisho"));
            AddJisho(f, "メモ", memo);
            // An installed app, chosen in SubFormAdd, fills the name, path and icon.
            AddJisho(f, "", "", d =>
            {
                // SubFormAdd opens from SubForm's add button; picking its first installed app
                // fills SubForm's name, checked before OK.
                D.OnDialog(f, a => { F<ListBox>(a, "listBox_app").SelectedIndex = 0; D.Click(a, "ok"); });
                D.Click(d, "add_button");
                Assert.Equal("国語辞典", F<TextBox>(d, "textBox_name").Text);
            });
            Assert.Equal(new[] { "国語辞典", "メモ", "国語辞典" }, Names(f, "listView_Jisho"));
            Select(f, "listView_Jisho", 1);
            // del_button asks for confirmation, so the Answer is armed from inside SubForm just
            // before the click.
            D.OnDialog(f, d => { D.Answer(f, DialogResult.OK); D.Click(d, "del_button"); });
            D.Click(f, "button_setting_Jisho");
            Assert.Equal(new[] { "国語辞典", "国語辞典" }, Names(f, "listView_Jisho"));
            // The new memo is appended after the remaining entries and, by the parent's count,
            // takes id 3 rather than the freed 1.
            AddJisho(f, "メモ", memo);
            Assert.Equal(new[] { "国語辞典", "国語辞典", "メモ" }, Names(f, "listView_Jisho"));
        }

        [Fact]
        public void GameList_AddSelectsTheNewLastEntry_WhichCannotMoveRight()
        {
            using (var u = new Utility())
            {
                File.WriteAllText(Path.Combine(u.Dir, "chess.exe"), "");
                u.Drive("UtilityTests.GameList_InForm");
            }
        }

        public static void GameList_InForm(Form f)
        {
            F<TabControl>(f, "tabControl1").SelectedIndex = 6;
            string chess = Path.Combine(Home, "chess.exe");
            for (int i = 0; i < 2; i++)
            {
                Add(f, "button_add_game", "チェス", chess);
                Select(f, "listView_Game", 0);
                // After each add, the first entry can move right, since other entries follow it.
                Assert.True(F<Button>(f, "button_right_game").Enabled);
            }
            Add(f, "button_add_game", "囲碁", chess);
            // The newly added entry is selected and, being last, cannot move right.
            Assert.Equal("囲碁", F<ListView>(f, "listView_Game").SelectedItems[0].Text);
            Assert.False(F<Button>(f, "button_right_game").Enabled);
        }

        [Fact]
        public void StampList_CategoryFilter_AddAPng_Reorder_AndDelete()
        {
            using (var u = new Utility())
            {
                u.Drive("UtilityTests.StampList_InForm");
                string stamp = Settings + @"\Stamp";
                Assert.Equal("4", u.Value(false, stamp, "AppListID_Count"));
                Assert.Equal("Deleted", u.Value(false, stamp + @"\App03", "AppName"));
                Assert.Equal("1", u.Value(false, stamp + @"\App03", "AppCategory"));
                Assert.EndsWith("star.png", u.Value(false, stamp + @"\App03", "AppIcon"));
                Assert.EndsWith("L_star.png", u.Value(false, stamp + @"\App03", "AppIcon_L"));
                // App01, スタンプ2, ends at order 3 after the new stamp was moved before it.
                Assert.Equal("3", u.Value(false, stamp + @"\App01", "AppOrder"));
            }
        }

        public static void StampList_InForm(Form f)
        {
            // The stamp images live under the .config folder in the child's HOME.
            string folder = Path.Combine(Home, ".config", "SHARP", "SubLCD", "img", "stamp");
            F<TabControl>(f, "tabControl1").SelectedIndex = 7;
            var category = F<ComboBox>(f, "comboBox_Category_Stamp");
            // Category 3 lists all three stamps, category 1 only the second.
            category.SelectedIndex = 3;
            Assert.Equal(new[] { "スタンプ1", "スタンプ2", "スタンプ3" }, Names(f, "listView_Stamp"));
            category.SelectedIndex = 1;
            Assert.Equal(new[] { "スタンプ2" }, Names(f, "listView_Stamp"));
            string png = Png("star.png", Color.Gold, 200);
            D.OnDialog(f, d => { Drop(d, png); D.Click(d, "ok"); });
            // Adding a dropped PNG names the stamp after the file and writes two copies, 48 and 96
            // pixels wide from the 200-pixel source, the larger with an "L_" prefix.
            D.Click(f, "button_add_Stamp");
            Assert.Equal(new[] { "スタンプ2", "star" }, Names(f, "listView_Stamp"));
            using (var small = new Bitmap(Path.Combine(folder, "star.png")))
            using (var large = new Bitmap(Path.Combine(folder, "L_star.png")))
                Assert.Equal(new[] { 48, 96 }, new[] { small.Width, large.Width });
            Select(f, "listView_Stamp", 1);
            D.Click(f, "button_left_Stamp");
            Assert.Equal(new[] { "star", "スタンプ2" }, Names(f, "listView_Stamp"));
            // Apply saves the moved order before the delete.
            D.Click(f, "button_adopt");
            Select(f, "listView_Stamp", 0);
            D.Answer(f, DialogResult.OK);
            // The delete asks for confirmation, then takes the stamp off the list and removes both
            // of its image files; its key stays, marked Deleted, with its category and icon paths,
            // as the parent checks.
            D.Click(f, "button_setting_Stamp");
            Assert.Equal(new[] { "スタンプ2" }, Names(f, "listView_Stamp"));
            Assert.False(File.Exists(Path.Combine(folder, "star.png")) || File.Exists(Path.Combine(folder, "L_star.png")));
        }

        [Fact]
        public void FrameList_CategoryFilter_AndReorder_ApplySavesItAfterAnAppWasInstalledMeanwhile()
        {
            using (var u = new Utility())
            {
                u.Drive("UtilityTests.FrameList_InForm");
                // The frame order written by Apply survives the installer's write of a new
                // dictionary entry made while the form was open.
                Assert.Equal("0", u.Value(false, Settings + @"\Frame\App01", "AppOrder"));
                Assert.Equal("1", u.Value(false, Settings + @"\Frame\App00", "AppOrder"));
            }
        }

        public static void FrameList_InForm(Form f)
        {
            F<TabControl>(f, "tabControl1").SelectedIndex = 8;
            // Category 1 shows only the third frame, category 0 the first two.
            F<ComboBox>(f, "comboBox_Category_Frame").SelectedIndex = 1;
            Assert.Equal(new[] { "フレーム3" }, Names(f, "listView_Frame"));
            F<ComboBox>(f, "comboBox_Category_Frame").SelectedIndex = 0;
            Select(f, "listView_Frame", 1);
            D.Click(f, "button_left_Frame");
            Assert.Equal(new[] { "フレーム2", "フレーム1" }, Names(f, "listView_Frame"));
            // An installer adds a dictionary app meanwhile: Apply still saves every list.
            var install = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Run.Exe("002_SLinstReg", "SLinstReg.exe") + "\" /install \"" + Home + "\" 1 Memo /opt/memo.exe /opt/memo.png") { UseShellExecute = false };
            using (var p = System.Diagnostics.Process.Start(install)) p.WaitForExit();
            D.Click(f, "button_adopt");
        }

        [Fact]
        public void Default_DeletesTheUserSettings_RewritesTheDefaults_AndRestarts()
        {
            using (var u = new Utility())
            {
                File.WriteAllText(Path.Combine(u.Dir, "memo.exe"), "");
                // Drive returns once the first child exits; the restart brings up another run of
                // the same scenario, which is waited for through the file it writes.
                u.Drive("UtilityTests.Default_InForm");
                // The restarted utility reports what it shows.
                string shown = Path.Combine(u.Dir, "restarted.txt");
                // The file can exist before its text is written, so after it appears the test
                // waits one more second before reading it.
                var until = DateTime.Now.AddSeconds(60);
                while (!File.Exists(shown) && DateTime.Now < until) System.Threading.Thread.Sleep(200);
                System.Threading.Thread.Sleep(1000);
                Assert.Equal("国語辞典", File.ReadAllText(shown));
                // The defaults drop the added memo: Jisho is back to one entry with no App01,
                // theme 0 and brightness 100.
                Assert.Equal("1", u.Value(false, Settings + @"\Jisho", "AppListID_Count"));
                Assert.False(u.KeyExists(false, Settings + @"\Jisho\App01"));
                Assert.Equal("0", u.Value(false, Settings, "ThemeItem"));
                Assert.Equal("100", u.Value(false, Settings, "SubLcdBrightness"));
            }
        }

        public static void Default_InForm(Form f)
        {
            string restarted = Path.Combine(Home, "restarted");
            // The marker tells the restarted run to report its Jisho names instead of repeating
            // the changes.
            if (File.Exists(restarted))
            {
                File.WriteAllText(restarted + ".txt", string.Join(",", Names(f, "listView_Jisho")));
                return;
            }
            File.WriteAllText(restarted, "");
            F<TabControl>(f, "tabControl1").SelectedIndex = 5;
            AddJisho(f, "メモ", Path.Combine(Home, "memo.exe"));
            D.Answer(f, DialogResult.Yes);
            F<ComboBox>(f, "comboBox_theme").SelectedIndex = 1;
            F<TrackBar>(f, "trackBar_Brightness").Value = 2;
            // Apply first saves a memo, a theme and brightness step 2, so the default button has
            // user settings to delete; its confirmation is answered Yes.
            D.Click(f, "button_adopt");
            D.Answer(f, DialogResult.Yes);
            D.Click(f, "button_default");
        }
    }
}
