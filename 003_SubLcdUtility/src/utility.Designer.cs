using System;
using System.Drawing;
using System.IO.Ports;

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace SubLcdUtility
{
	public partial class utility : System.Windows.Forms.Form
	{
		 /// <summary>
		 /// Designer layout; tabPage3-6 are built but never added to tabControl1, so they never
		 /// show.
		 /// </summary>
		 private void InitializeComponent()
		 {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(utility));
			this.checkBox_SubLcd_IR_HidOff = new System.Windows.Forms.CheckBox();
			this.checkBox_SubLcd_ExMouse_MouseOff = new System.Windows.Forms.CheckBox();
			this.button_TouchCalibration = new System.Windows.Forms.Button();
			this.button_PenCalibration = new System.Windows.Forms.Button();
			this.comboBox_Category_Frame = new System.Windows.Forms.ComboBox();
			this.comboBox_wall = new System.Windows.Forms.ComboBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tab_option = new System.Windows.Forms.TabPage();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.VersionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label33 = new System.Windows.Forms.Label();
			this.label32 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.trackBar_Brightness = new System.Windows.Forms.TrackBar();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.checkBox_SubLcdOff_Tap = new System.Windows.Forms.CheckBox();
			this.trackBar_MouseAccel = new System.Windows.Forms.TrackBar();
			this.label36 = new System.Windows.Forms.Label();
			this.trackBar_MouseSpeed = new System.Windows.Forms.TrackBar();
			this.label28 = new System.Windows.Forms.Label();
			this.label30 = new System.Windows.Forms.Label();
			this.label34 = new System.Windows.Forms.Label();
			this.label26 = new System.Windows.Forms.Label();
			this.label35 = new System.Windows.Forms.Label();
			this.checkBox_SubLcdOff_Mouse = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.checkBox_SubLcdOff_SS = new System.Windows.Forms.CheckBox();
			this.checkBox_SubLcdSleep = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label31 = new System.Windows.Forms.Label();
			this.tab_theme = new System.Windows.Forms.TabPage();
			this.label_theme = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBox_theme = new System.Windows.Forms.ComboBox();
			this.pictureBox_theme = new System.Windows.Forms.PictureBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tab_wall = new System.Windows.Forms.TabPage();
			this.label29 = new System.Windows.Forms.Label();
			this.label_filename = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.pictureBox_wall = new System.Windows.Forms.PictureBox();
			this.image_button = new System.Windows.Forms.Button();
			this.tab_chara = new System.Windows.Forms.TabPage();
			this.button_dialog = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.comboBox_Gadget = new System.Windows.Forms.ComboBox();
			this.label_folderpath = new System.Windows.Forms.Label();
			this.folder_button = new System.Windows.Forms.Button();
			this.label_slideInterval = new System.Windows.Forms.Label();
			this.numericUpDown_SS = new System.Windows.Forms.NumericUpDown();
			this.label21 = new System.Windows.Forms.Label();
			this.comboBox_chara = new System.Windows.Forms.ComboBox();
			this.pictureBox_chara = new System.Windows.Forms.PictureBox();
			this.label22 = new System.Windows.Forms.Label();
			this.tab_home = new System.Windows.Forms.TabPage();
			this.label23 = new System.Windows.Forms.Label();
			this.button_right_Home = new System.Windows.Forms.Button();
			this.button_left_Home = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.button_add_Home = new System.Windows.Forms.Button();
			this.button_setting_Home = new System.Windows.Forms.Button();
			this.listView_Home = new System.Windows.Forms.ListView();
			this.Home_imageList = new System.Windows.Forms.ImageList(this.components);
			this.tab_jisho = new System.Windows.Forms.TabPage();
			this.listView_Jisho = new System.Windows.Forms.ListView();
			this.Jisho_imageList = new System.Windows.Forms.ImageList(this.components);
			this.label24 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.button_right_Jisho = new System.Windows.Forms.Button();
			this.button_left_Jisho = new System.Windows.Forms.Button();
			this.button_add_Jisho = new System.Windows.Forms.Button();
			this.button_setting_Jisho = new System.Windows.Forms.Button();
			this.tab_Game = new System.Windows.Forms.TabPage();
			this.listView_Game = new System.Windows.Forms.ListView();
			this.Game_imageList = new System.Windows.Forms.ImageList(this.components);
			this.label37 = new System.Windows.Forms.Label();
			this.label38 = new System.Windows.Forms.Label();
			this.button_right_game = new System.Windows.Forms.Button();
			this.button_left_game = new System.Windows.Forms.Button();
			this.button_add_game = new System.Windows.Forms.Button();
			this.button_setting_game = new System.Windows.Forms.Button();
			this.tab_stamp = new System.Windows.Forms.TabPage();
			this.button_right_Stamp = new System.Windows.Forms.Button();
			this.button_left_Stamp = new System.Windows.Forms.Button();
			this.comboBox_Category_Stamp = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.button_add_Stamp = new System.Windows.Forms.Button();
			this.button_setting_Stamp = new System.Windows.Forms.Button();
			this.listView_Stamp = new System.Windows.Forms.ListView();
			this.Stamp_imageList = new System.Windows.Forms.ImageList(this.components);
			this.tab_frame = new System.Windows.Forms.TabPage();
			this.button_right_Frame = new System.Windows.Forms.Button();
			this.button_left_Frame = new System.Windows.Forms.Button();
			this.label27 = new System.Windows.Forms.Label();
			this.button_add_Frame = new System.Windows.Forms.Button();
			this.button_setting_Frame = new System.Windows.Forms.Button();
			this.listView_Frame = new System.Windows.Forms.ListView();
			this.Frame_imageList = new System.Windows.Forms.ImageList(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.ok = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.button_adopt = new System.Windows.Forms.Button();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.label8 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.button2 = new System.Windows.Forms.Button();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.comboBox2 = new System.Windows.Forms.ComboBox();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.label15 = new System.Windows.Forms.Label();
			this.comboBox3 = new System.Windows.Forms.ComboBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.comboBox4 = new System.Windows.Forms.ComboBox();
			this.button3 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.listView1 = new System.Windows.Forms.ListView();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.label18 = new System.Windows.Forms.Label();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.label19 = new System.Windows.Forms.Label();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.label20 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.button_default = new System.Windows.Forms.Button();
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.tabControl1.SuspendLayout();
			this.tab_option.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_Brightness)).BeginInit();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_MouseAccel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_MouseSpeed)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tab_theme.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_theme)).BeginInit();
			this.tab_wall.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_wall)).BeginInit();
			this.tab_chara.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_chara)).BeginInit();
			this.tab_home.SuspendLayout();
			this.tab_jisho.SuspendLayout();
			this.tab_Game.SuspendLayout();
			this.tab_stamp.SuspendLayout();
			this.tab_frame.SuspendLayout();
			this.tabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.tabPage4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			this.tabPage5.SuspendLayout();
			this.tabPage6.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBox_SubLcd_IR_HidOff
			// 
			this.checkBox_SubLcd_IR_HidOff.AutoSize = true;
			this.checkBox_SubLcd_IR_HidOff.Location = new System.Drawing.Point(15, 62);
			this.checkBox_SubLcd_IR_HidOff.Name = "checkBox_SubLcd_IR_HidOff";
			this.checkBox_SubLcd_IR_HidOff.Size = new System.Drawing.Size(395, 16);
			this.checkBox_SubLcd_IR_HidOff.TabIndex = 7;
			this.checkBox_SubLcd_IR_HidOff.Text = "液晶パッドが受ける赤外線が非常に多いときに、液晶パッドの操作を無効にする";
			this.checkBox_SubLcd_IR_HidOff.UseVisualStyleBackColor = true;
			this.checkBox_SubLcd_IR_HidOff.CheckedChanged += new System.EventHandler(this.checkBox_SubLcd_IR_HidOff_CheckedChanged);
			// 
			// checkBox_SubLcd_ExMouse_MouseOff
			// 
			this.checkBox_SubLcd_ExMouse_MouseOff.AutoSize = true;
			this.checkBox_SubLcd_ExMouse_MouseOff.Location = new System.Drawing.Point(15, 118);
			this.checkBox_SubLcd_ExMouse_MouseOff.Name = "checkBox_SubLcd_ExMouse_MouseOff";
			this.checkBox_SubLcd_ExMouse_MouseOff.Size = new System.Drawing.Size(254, 16);
			this.checkBox_SubLcd_ExMouse_MouseOff.TabIndex = 14;
			this.checkBox_SubLcd_ExMouse_MouseOff.Text = "外付けマウス接続時に、マウスモードを無効にする";
			this.checkBox_SubLcd_ExMouse_MouseOff.UseVisualStyleBackColor = true;
			this.checkBox_SubLcd_ExMouse_MouseOff.CheckedChanged += new System.EventHandler(this.checkBox_SubLcd_ExMouse_MouseOff_CheckedChanged);
			// 
			// button_TouchCalibration
			// 
			this.button_TouchCalibration.Location = new System.Drawing.Point(283, 27);
			this.button_TouchCalibration.Name = "button_TouchCalibration";
			this.button_TouchCalibration.Size = new System.Drawing.Size(92, 23);
			this.button_TouchCalibration.TabIndex = 5;
			this.button_TouchCalibration.Text = "指...";
			this.button_TouchCalibration.UseVisualStyleBackColor = true;
			this.button_TouchCalibration.Click += new System.EventHandler(this.button_TouchCalibration_Click);
			// 
			// button_PenCalibration
			// 
			this.button_PenCalibration.Location = new System.Drawing.Point(381, 27);
			this.button_PenCalibration.Name = "button_PenCalibration";
			this.button_PenCalibration.Size = new System.Drawing.Size(92, 23);
			this.button_PenCalibration.TabIndex = 6;
			this.button_PenCalibration.Text = "ペン...";
			this.button_PenCalibration.UseVisualStyleBackColor = true;
			this.button_PenCalibration.Click += new System.EventHandler(this.button_PenCalibration_Click);
			// 
			// comboBox_Category_Frame
			// 
			this.comboBox_Category_Frame.FormattingEnabled = true;
			this.comboBox_Category_Frame.Location = new System.Drawing.Point(422, 15);
			this.comboBox_Category_Frame.Name = "comboBox_Category_Frame";
			this.comboBox_Category_Frame.Size = new System.Drawing.Size(149, 20);
			this.comboBox_Category_Frame.TabIndex = 52;
			this.comboBox_Category_Frame.SelectedIndexChanged += new System.EventHandler(this.comboBox_Category_Frame_SelectedIndexChanged);
			// 
			// comboBox_wall
			// 
			this.comboBox_wall.DropDownHeight = 150;
			this.comboBox_wall.FormattingEnabled = true;
			this.comboBox_wall.IntegralHeight = false;
			this.comboBox_wall.Location = new System.Drawing.Point(151, 295);
			this.comboBox_wall.Name = "comboBox_wall";
			this.comboBox_wall.Size = new System.Drawing.Size(149, 20);
			this.comboBox_wall.TabIndex = 17;
			this.comboBox_wall.SelectedIndexChanged += new System.EventHandler(this.comboBox_wall_SelectedIndexChanged);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tab_option);
			this.tabControl1.Controls.Add(this.tab_theme);
			this.tabControl1.Controls.Add(this.tab_wall);
			this.tabControl1.Controls.Add(this.tab_chara);
			this.tabControl1.Controls.Add(this.tab_home);
			this.tabControl1.Controls.Add(this.tab_jisho);
			this.tabControl1.Controls.Add(this.tab_Game);
			this.tabControl1.Controls.Add(this.tab_stamp);
			this.tabControl1.Controls.Add(this.tab_frame);
			this.tabControl1.Location = new System.Drawing.Point(15, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(607, 464);
			this.tabControl1.TabIndex = 3;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tab_SelectedIndexChanged);
			// 
			// tab_option
			// 
			this.tab_option.ContextMenuStrip = this.contextMenuStrip1;
			this.tab_option.Controls.Add(this.groupBox1);
			this.tab_option.Controls.Add(this.groupBox4);
			this.tab_option.Controls.Add(this.groupBox3);
			this.tab_option.Controls.Add(this.groupBox2);
			this.tab_option.Location = new System.Drawing.Point(4, 21);
			this.tab_option.Name = "tab_option";
			this.tab_option.Padding = new System.Windows.Forms.Padding(3);
			this.tab_option.Size = new System.Drawing.Size(599, 439);
			this.tab_option.TabIndex = 2;
			this.tab_option.Text = "オプション";
			this.tab_option.UseVisualStyleBackColor = true;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.VersionMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(183, 26);
			// 
			// VersionMenuItem
			// 
			this.VersionMenuItem.Name = "VersionMenuItem";
			this.VersionMenuItem.Size = new System.Drawing.Size(182, 22);
			this.VersionMenuItem.Text = "液晶パッドシステム情報";
			this.VersionMenuItem.Click += new System.EventHandler(this.VersionMenuItem_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label33);
			this.groupBox1.Controls.Add(this.label32);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.trackBar_Brightness);
			this.groupBox1.Location = new System.Drawing.Point(15, 13);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(539, 66);
			this.groupBox1.TabIndex = 25;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "輝度";
			// 
			// label33
			// 
			this.label33.AutoSize = true;
			this.label33.Location = new System.Drawing.Point(492, 26);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(17, 12);
			this.label33.TabIndex = 35;
			this.label33.Text = "明";
			// 
			// label32
			// 
			this.label32.AutoSize = true;
			this.label32.Location = new System.Drawing.Point(231, 26);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(17, 12);
			this.label32.TabIndex = 34;
			this.label32.Text = "暗";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(18, 26);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(86, 12);
			this.label4.TabIndex = 23;
			this.label4.Text = "明るさを選択する";
			// 
			// trackBar_Brightness
			// 
			this.trackBar_Brightness.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.trackBar_Brightness.LargeChange = 1;
			this.trackBar_Brightness.Location = new System.Drawing.Point(254, 19);
			this.trackBar_Brightness.Maximum = 8;
			this.trackBar_Brightness.Name = "trackBar_Brightness";
			this.trackBar_Brightness.Size = new System.Drawing.Size(232, 45);
			this.trackBar_Brightness.TabIndex = 4;
			this.trackBar_Brightness.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar_Brightness.Value = 8;
			this.trackBar_Brightness.Scroll += new System.EventHandler(this.trackBar_Brightness_Scroll);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.checkBox_SubLcdOff_Tap);
			this.groupBox4.Controls.Add(this.checkBox_SubLcd_ExMouse_MouseOff);
			this.groupBox4.Controls.Add(this.trackBar_MouseAccel);
			this.groupBox4.Controls.Add(this.label36);
			this.groupBox4.Controls.Add(this.trackBar_MouseSpeed);
			this.groupBox4.Controls.Add(this.label28);
			this.groupBox4.Controls.Add(this.label30);
			this.groupBox4.Controls.Add(this.label34);
			this.groupBox4.Controls.Add(this.label26);
			this.groupBox4.Controls.Add(this.label35);
			this.groupBox4.Controls.Add(this.checkBox_SubLcdOff_Mouse);
			this.groupBox4.Location = new System.Drawing.Point(15, 282);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(539, 142);
			this.groupBox4.TabIndex = 28;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "マウス操作";
			// 
			// checkBox_SubLcdOff_Tap
			// 
			this.checkBox_SubLcdOff_Tap.AutoSize = true;
			this.checkBox_SubLcdOff_Tap.Location = new System.Drawing.Point(15, 74);
			this.checkBox_SubLcdOff_Tap.Name = "checkBox_SubLcdOff_Tap";
			this.checkBox_SubLcdOff_Tap.Size = new System.Drawing.Size(183, 16);
			this.checkBox_SubLcdOff_Tap.TabIndex = 12;
			this.checkBox_SubLcdOff_Tap.Text = "タップでのクリック動作を無効にする";
			this.checkBox_SubLcdOff_Tap.UseVisualStyleBackColor = true;
			this.checkBox_SubLcdOff_Tap.CheckedChanged += new System.EventHandler(this.checkBox_SubLcdOff_Tap_CheckedChanged);
			// 
			// trackBar_MouseAccel
			// 
			this.trackBar_MouseAccel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.trackBar_MouseAccel.LargeChange = 100;
			this.trackBar_MouseAccel.Location = new System.Drawing.Point(265, 43);
			this.trackBar_MouseAccel.Maximum = 1000;
			this.trackBar_MouseAccel.Name = "trackBar_MouseAccel";
			this.trackBar_MouseAccel.Size = new System.Drawing.Size(232, 45);
			this.trackBar_MouseAccel.SmallChange = 50;
			this.trackBar_MouseAccel.TabIndex = 11;
			this.trackBar_MouseAccel.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar_MouseAccel.Scroll += new System.EventHandler(this.trackBar_MouseAccel_Scroll);
			// 
			// label36
			// 
			this.label36.AutoSize = true;
			this.label36.Location = new System.Drawing.Point(18, 24);
			this.label36.Name = "label36";
			this.label36.Size = new System.Drawing.Size(137, 12);
			this.label36.TabIndex = 42;
			this.label36.Text = "ポインターの速度を設定する";
			// 
			// trackBar_MouseSpeed
			// 
			this.trackBar_MouseSpeed.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.trackBar_MouseSpeed.LargeChange = 10;
			this.trackBar_MouseSpeed.Location = new System.Drawing.Point(265, 14);
			this.trackBar_MouseSpeed.Maximum = 190;
			this.trackBar_MouseSpeed.Minimum = 10;
			this.trackBar_MouseSpeed.Name = "trackBar_MouseSpeed";
			this.trackBar_MouseSpeed.Size = new System.Drawing.Size(232, 45);
			this.trackBar_MouseSpeed.SmallChange = 10;
			this.trackBar_MouseSpeed.TabIndex = 10;
			this.trackBar_MouseSpeed.TickStyle = System.Windows.Forms.TickStyle.None;
			this.trackBar_MouseSpeed.Value = 100;
			this.trackBar_MouseSpeed.Scroll += new System.EventHandler(this.trackBar_MouseSpeed_Scroll);
			// 
			// label28
			// 
			this.label28.AutoSize = true;
			this.label28.Location = new System.Drawing.Point(500, 24);
			this.label28.Name = "label28";
			this.label28.Size = new System.Drawing.Size(23, 12);
			this.label28.TabIndex = 41;
			this.label28.Text = "速く";
			// 
			// label30
			// 
			this.label30.AutoSize = true;
			this.label30.Location = new System.Drawing.Point(235, 24);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(23, 12);
			this.label30.TabIndex = 40;
			this.label30.Text = "遅く";
			// 
			// label34
			// 
			this.label34.AutoSize = true;
			this.label34.Location = new System.Drawing.Point(500, 50);
			this.label34.Name = "label34";
			this.label34.Size = new System.Drawing.Size(23, 12);
			this.label34.TabIndex = 38;
			this.label34.Text = "速く";
			// 
			// label26
			// 
			this.label26.AutoSize = true;
			this.label26.Location = new System.Drawing.Point(18, 50);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(179, 12);
			this.label26.TabIndex = 24;
			this.label26.Text = "ポインターの移動量に応じて加速する";
			// 
			// label35
			// 
			this.label35.AutoSize = true;
			this.label35.Location = new System.Drawing.Point(210, 50);
			this.label35.Name = "label35";
			this.label35.Size = new System.Drawing.Size(48, 12);
			this.label35.TabIndex = 37;
			this.label35.Text = "加速なし";
			// 
			// checkBox_SubLcdOff_Mouse
			// 
			this.checkBox_SubLcdOff_Mouse.AutoSize = true;
			this.checkBox_SubLcdOff_Mouse.Location = new System.Drawing.Point(15, 96);
			this.checkBox_SubLcdOff_Mouse.Name = "checkBox_SubLcdOff_Mouse";
			this.checkBox_SubLcdOff_Mouse.Size = new System.Drawing.Size(223, 16);
			this.checkBox_SubLcdOff_Mouse.TabIndex = 13;
			this.checkBox_SubLcdOff_Mouse.Text = "マウスモード時に、液晶パッドの表示を消す";
			this.checkBox_SubLcdOff_Mouse.UseVisualStyleBackColor = true;
			this.checkBox_SubLcdOff_Mouse.CheckedChanged += new System.EventHandler(this.checkBox_SubLcdOff_Mouse_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.checkBox_SubLcdOff_SS);
			this.groupBox3.Controls.Add(this.checkBox_SubLcdSleep);
			this.groupBox3.Location = new System.Drawing.Point(15, 197);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(539, 70);
			this.groupBox3.TabIndex = 27;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "省電力設定";
			// 
			// checkBox_SubLcdOff_SS
			// 
			this.checkBox_SubLcdOff_SS.AutoSize = true;
			this.checkBox_SubLcdOff_SS.Checked = true;
			this.checkBox_SubLcdOff_SS.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_SubLcdOff_SS.Location = new System.Drawing.Point(15, 45);
			this.checkBox_SubLcdOff_SS.Name = "checkBox_SubLcdOff_SS";
			this.checkBox_SubLcdOff_SS.Size = new System.Drawing.Size(275, 16);
			this.checkBox_SubLcdOff_SS.TabIndex = 9;
			this.checkBox_SubLcdOff_SS.Text = "スクリーンセーバー起動時に、液晶パッドの表示を消す";
			this.checkBox_SubLcdOff_SS.UseVisualStyleBackColor = true;
			this.checkBox_SubLcdOff_SS.CheckedChanged += new System.EventHandler(this.checkBox_SubLcdOff_SS_CheckedChanged);
			// 
			// checkBox_SubLcdSleep
			// 
			this.checkBox_SubLcdSleep.AutoSize = true;
			this.checkBox_SubLcdSleep.Checked = true;
			this.checkBox_SubLcdSleep.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox_SubLcdSleep.Location = new System.Drawing.Point(15, 23);
			this.checkBox_SubLcdSleep.Name = "checkBox_SubLcdSleep";
			this.checkBox_SubLcdSleep.Size = new System.Drawing.Size(263, 16);
			this.checkBox_SubLcdSleep.TabIndex = 8;
			this.checkBox_SubLcdSleep.Text = "ディスプレイがオフのときに、液晶パッドの表示を消す";
			this.checkBox_SubLcdSleep.UseVisualStyleBackColor = true;
			this.checkBox_SubLcdSleep.CheckedChanged += new System.EventHandler(this.checkBox_SubLcdSleep_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBox_SubLcd_IR_HidOff);
			this.groupBox2.Controls.Add(this.button_PenCalibration);
			this.groupBox2.Controls.Add(this.button_TouchCalibration);
			this.groupBox2.Controls.Add(this.label31);
			this.groupBox2.Location = new System.Drawing.Point(15, 94);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(539, 88);
			this.groupBox2.TabIndex = 26;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "タッチ機能";
			// 
			// label31
			// 
			this.label31.AutoSize = true;
			this.label31.Location = new System.Drawing.Point(18, 32);
			this.label31.Name = "label31";
			this.label31.Size = new System.Drawing.Size(105, 12);
			this.label31.TabIndex = 33;
			this.label31.Text = "タッチ機能を調整する";
			// 
			// tab_theme
			// 
			this.tab_theme.Controls.Add(this.label_theme);
			this.tab_theme.Controls.Add(this.label1);
			this.tab_theme.Controls.Add(this.comboBox_theme);
			this.tab_theme.Controls.Add(this.pictureBox_theme);
			this.tab_theme.Controls.Add(this.label5);
			this.tab_theme.Location = new System.Drawing.Point(4, 21);
			this.tab_theme.Name = "tab_theme";
			this.tab_theme.Padding = new System.Windows.Forms.Padding(3);
			this.tab_theme.Size = new System.Drawing.Size(599, 439);
			this.tab_theme.TabIndex = 3;
			this.tab_theme.Text = "テーマ";
			this.tab_theme.UseVisualStyleBackColor = true;
			// 
			// label_theme
			// 
			this.label_theme.AutoSize = true;
			this.label_theme.Location = new System.Drawing.Point(237, 271);
			this.label_theme.Name = "label_theme";
			this.label_theme.Size = new System.Drawing.Size(0, 12);
			this.label_theme.TabIndex = 18;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(140, 233);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(274, 12);
			this.label1.TabIndex = 19;
			this.label1.Text = "テーマを選んで、背景画像やアイコンをカスタマイズします。";
			// 
			// comboBox_theme
			// 
			this.comboBox_theme.FormattingEnabled = true;
			this.comboBox_theme.Location = new System.Drawing.Point(151, 295);
			this.comboBox_theme.Name = "comboBox_theme";
			this.comboBox_theme.Size = new System.Drawing.Size(149, 20);
			this.comboBox_theme.TabIndex = 15;
			this.comboBox_theme.SelectedIndexChanged += new System.EventHandler(this.comboBox_theme_SelectedIndexChanged);
			// 
			// pictureBox_theme
			// 
			this.pictureBox_theme.Location = new System.Drawing.Point(149, 44);
			this.pictureBox_theme.Name = "pictureBox_theme";
			this.pictureBox_theme.Size = new System.Drawing.Size(300, 169);
			this.pictureBox_theme.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox_theme.TabIndex = 17;
			this.pictureBox_theme.TabStop = false;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(140, 271);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(63, 12);
			this.label5.TabIndex = 16;
			this.label5.Text = "テーマ ：     ";
			// 
			// tab_wall
			// 
			this.tab_wall.Controls.Add(this.label29);
			this.tab_wall.Controls.Add(this.label_filename);
			this.tab_wall.Controls.Add(this.label3);
			this.tab_wall.Controls.Add(this.pictureBox_wall);
			this.tab_wall.Controls.Add(this.image_button);
			this.tab_wall.Controls.Add(this.comboBox_wall);
			this.tab_wall.Location = new System.Drawing.Point(4, 21);
			this.tab_wall.Name = "tab_wall";
			this.tab_wall.Padding = new System.Windows.Forms.Padding(3);
			this.tab_wall.Size = new System.Drawing.Size(599, 439);
			this.tab_wall.TabIndex = 0;
			this.tab_wall.Text = "背景";
			this.tab_wall.UseVisualStyleBackColor = true;
			// 
			// label29
			// 
			this.label29.AutoSize = true;
			this.label29.Location = new System.Drawing.Point(140, 233);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(182, 12);
			this.label29.TabIndex = 22;
			this.label29.Text = "液晶パッドの背景画像を選択します。";
			// 
			// label_filename
			// 
			this.label_filename.AutoEllipsis = true;
			this.label_filename.Enabled = false;
			this.label_filename.Location = new System.Drawing.Point(154, 333);
			this.label_filename.Name = "label_filename";
			this.label_filename.Size = new System.Drawing.Size(392, 16);
			this.label_filename.TabIndex = 12;
			this.label_filename.Text = "   　";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(140, 271);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(87, 12);
			this.label3.TabIndex = 7;
			this.label3.Text = "背景画像 ：      ";
			// 
			// pictureBox_wall
			// 
			this.pictureBox_wall.Location = new System.Drawing.Point(149, 44);
			this.pictureBox_wall.Name = "pictureBox_wall";
			this.pictureBox_wall.Size = new System.Drawing.Size(300, 169);
			this.pictureBox_wall.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox_wall.TabIndex = 5;
			this.pictureBox_wall.TabStop = false;
			// 
			// image_button
			// 
			this.image_button.Enabled = false;
			this.image_button.Location = new System.Drawing.Point(316, 293);
			this.image_button.Name = "image_button";
			this.image_button.Size = new System.Drawing.Size(79, 23);
			this.image_button.TabIndex = 21;
			this.image_button.Text = "画像参照...";
			this.image_button.UseVisualStyleBackColor = true;
			this.image_button.Click += new System.EventHandler(this.image_button_Click);
			// 
			// tab_chara
			// 
			this.tab_chara.Controls.Add(this.button_dialog);
			this.tab_chara.Controls.Add(this.label6);
			this.tab_chara.Controls.Add(this.comboBox_Gadget);
			this.tab_chara.Controls.Add(this.label_folderpath);
			this.tab_chara.Controls.Add(this.folder_button);
			this.tab_chara.Controls.Add(this.label_slideInterval);
			this.tab_chara.Controls.Add(this.numericUpDown_SS);
			this.tab_chara.Controls.Add(this.label21);
			this.tab_chara.Controls.Add(this.comboBox_chara);
			this.tab_chara.Controls.Add(this.pictureBox_chara);
			this.tab_chara.Controls.Add(this.label22);
			this.tab_chara.Location = new System.Drawing.Point(4, 21);
			this.tab_chara.Name = "tab_chara";
			this.tab_chara.Padding = new System.Windows.Forms.Padding(3);
			this.tab_chara.Size = new System.Drawing.Size(599, 439);
			this.tab_chara.TabIndex = 4;
			this.tab_chara.Text = "マウスモード";
			this.tab_chara.UseVisualStyleBackColor = true;
			// 
			// button_dialog
			// 
			this.button_dialog.Enabled = false;
			this.button_dialog.Location = new System.Drawing.Point(281, 324);
			this.button_dialog.Name = "button_dialog";
			this.button_dialog.Size = new System.Drawing.Size(79, 23);
			this.button_dialog.TabIndex = 38;
			this.button_dialog.Text = "詳細設定...";
			this.button_dialog.UseVisualStyleBackColor = true;
			this.button_dialog.Click += new System.EventHandler(this.button_dialog_Click);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(140, 306);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(81, 12);
			this.label6.TabIndex = 34;
			this.label6.Text = "ガジェット ：      ";
			// 
			// comboBox_Gadget
			// 
			this.comboBox_Gadget.DropDownHeight = 150;
			this.comboBox_Gadget.FormattingEnabled = true;
			this.comboBox_Gadget.IntegralHeight = false;
			this.comboBox_Gadget.Location = new System.Drawing.Point(151, 326);
			this.comboBox_Gadget.Name = "comboBox_Gadget";
			this.comboBox_Gadget.Size = new System.Drawing.Size(121, 20);
			this.comboBox_Gadget.TabIndex = 35;
			this.comboBox_Gadget.SelectedIndexChanged += new System.EventHandler(this.comboBox_Gadget_SelectedIndexChanged);
			// 
			// label_folderpath
			// 
			this.label_folderpath.AutoEllipsis = true;
			this.label_folderpath.Enabled = false;
			this.label_folderpath.Location = new System.Drawing.Point(256, 362);
			this.label_folderpath.Name = "label_folderpath";
			this.label_folderpath.Size = new System.Drawing.Size(335, 18);
			this.label_folderpath.TabIndex = 33;
			this.label_folderpath.Text = "   　";
			// 
			// folder_button
			// 
			this.folder_button.Enabled = false;
			this.folder_button.Location = new System.Drawing.Point(151, 357);
			this.folder_button.Name = "folder_button";
			this.folder_button.Size = new System.Drawing.Size(99, 23);
			this.folder_button.TabIndex = 36;
			this.folder_button.Text = "フォルダー参照...";
			this.folder_button.UseVisualStyleBackColor = true;
			this.folder_button.Click += new System.EventHandler(this.folder_button_Click);
			// 
			// label_slideInterval
			// 
			this.label_slideInterval.AutoSize = true;
			this.label_slideInterval.Enabled = false;
			this.label_slideInterval.Location = new System.Drawing.Point(151, 391);
			this.label_slideInterval.Name = "label_slideInterval";
			this.label_slideInterval.Size = new System.Drawing.Size(118, 12);
			this.label_slideInterval.TabIndex = 32;
			this.label_slideInterval.Text = "スライド表示間隔（秒）：";
			// 
			// numericUpDown_SS
			// 
			this.numericUpDown_SS.Enabled = false;
			this.numericUpDown_SS.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numericUpDown_SS.Location = new System.Drawing.Point(281, 389);
			this.numericUpDown_SS.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.numericUpDown_SS.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numericUpDown_SS.Name = "numericUpDown_SS";
			this.numericUpDown_SS.ReadOnly = true;
			this.numericUpDown_SS.Size = new System.Drawing.Size(79, 19);
			this.numericUpDown_SS.TabIndex = 37;
			this.numericUpDown_SS.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numericUpDown_SS.ValueChanged += new System.EventHandler(this.numericUpDown_SS_ValueChanged);
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(140, 233);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(286, 12);
			this.label21.TabIndex = 23;
			this.label21.Text = "マウスモードで表示するキャラクターやガジェットを選択します。";
			// 
			// comboBox_chara
			// 
			this.comboBox_chara.FormattingEnabled = true;
			this.comboBox_chara.Location = new System.Drawing.Point(151, 275);
			this.comboBox_chara.Name = "comboBox_chara";
			this.comboBox_chara.Size = new System.Drawing.Size(149, 20);
			this.comboBox_chara.TabIndex = 31;
			this.comboBox_chara.SelectedIndexChanged += new System.EventHandler(this.comboBox_chara_SelectedIndexChanged);
			// 
			// pictureBox_chara
			// 
			this.pictureBox_chara.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox_chara.Location = new System.Drawing.Point(149, 44);
			this.pictureBox_chara.Name = "pictureBox_chara";
			this.pictureBox_chara.Size = new System.Drawing.Size(300, 169);
			this.pictureBox_chara.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox_chara.TabIndex = 21;
			this.pictureBox_chara.TabStop = false;
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(140, 255);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(87, 12);
			this.label22.TabIndex = 22;
			this.label22.Text = "キャラクター ：     ";
			// 
			// tab_home
			// 
			this.tab_home.Controls.Add(this.label23);
			this.tab_home.Controls.Add(this.button_right_Home);
			this.tab_home.Controls.Add(this.button_left_Home);
			this.tab_home.Controls.Add(this.label2);
			this.tab_home.Controls.Add(this.button_add_Home);
			this.tab_home.Controls.Add(this.button_setting_Home);
			this.tab_home.Controls.Add(this.listView_Home);
			this.tab_home.Location = new System.Drawing.Point(4, 21);
			this.tab_home.Name = "tab_home";
			this.tab_home.Padding = new System.Windows.Forms.Padding(3);
			this.tab_home.Size = new System.Drawing.Size(599, 439);
			this.tab_home.TabIndex = 1;
			this.tab_home.Text = "ホームメニュー";
			this.tab_home.UseVisualStyleBackColor = true;
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(6, 16);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(277, 12);
			this.label23.TabIndex = 25;
			this.label23.Text = "メニューアイコンの表示名や画像および順番を設定します。";
			// 
			// button_right_Home
			// 
			this.button_right_Home.Enabled = false;
			this.button_right_Home.Location = new System.Drawing.Point(291, 378);
			this.button_right_Home.Name = "button_right_Home";
			this.button_right_Home.Size = new System.Drawing.Size(92, 23);
			this.button_right_Home.TabIndex = 63;
			this.button_right_Home.Text = "後ろに移動 →";
			this.button_right_Home.UseVisualStyleBackColor = true;
			this.button_right_Home.Click += new System.EventHandler(this.button_right_Home_Click);
			// 
			// button_left_Home
			// 
			this.button_left_Home.Enabled = false;
			this.button_left_Home.Location = new System.Drawing.Point(193, 378);
			this.button_left_Home.Name = "button_left_Home";
			this.button_left_Home.Size = new System.Drawing.Size(92, 23);
			this.button_left_Home.TabIndex = 62;
			this.button_left_Home.Text = "← 前に移動";
			this.button_left_Home.UseVisualStyleBackColor = true;
			this.button_left_Home.Click += new System.EventHandler(this.button_left_Home_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 50);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(139, 12);
			this.label2.TabIndex = 22;
			this.label2.Text = "メニューアイコンの表示設定：";
			// 
			// button_add_Home
			// 
			this.button_add_Home.Location = new System.Drawing.Point(487, 378);
			this.button_add_Home.Name = "button_add_Home";
			this.button_add_Home.Size = new System.Drawing.Size(92, 23);
			this.button_add_Home.TabIndex = 65;
			this.button_add_Home.Text = "追加...";
			this.button_add_Home.UseVisualStyleBackColor = true;
			this.button_add_Home.Click += new System.EventHandler(this.button_add_Home_Click);
			// 
			// button_setting_Home
			// 
			this.button_setting_Home.Enabled = false;
			this.button_setting_Home.Location = new System.Drawing.Point(389, 378);
			this.button_setting_Home.Name = "button_setting_Home";
			this.button_setting_Home.Size = new System.Drawing.Size(92, 23);
			this.button_setting_Home.TabIndex = 64;
			this.button_setting_Home.Text = "編集...";
			this.button_setting_Home.UseVisualStyleBackColor = true;
			this.button_setting_Home.Click += new System.EventHandler(this.button_setting_Home_Click);
			// 
			// listView_Home
			// 
			this.listView_Home.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listView_Home.CheckBoxes = true;
			this.listView_Home.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listView_Home.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView_Home.LargeImageList = this.Home_imageList;
			this.listView_Home.Location = new System.Drawing.Point(6, 75);
			this.listView_Home.MultiSelect = false;
			this.listView_Home.Name = "listView_Home";
			this.listView_Home.Size = new System.Drawing.Size(585, 292);
			this.listView_Home.TabIndex = 61;
			this.listView_Home.UseCompatibleStateImageBehavior = false;
			this.listView_Home.SelectedIndexChanged += new System.EventHandler(this.listView_Home_SelectedIndexChanged);
			this.listView_Home.Click += new System.EventHandler(this.listView_Home_Click);
			// 
			// Home_imageList
			// 
			this.Home_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.Home_imageList.ImageSize = new System.Drawing.Size(50, 50);
			this.Home_imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tab_jisho
			// 
			this.tab_jisho.Controls.Add(this.listView_Jisho);
			this.tab_jisho.Controls.Add(this.label24);
			this.tab_jisho.Controls.Add(this.label25);
			this.tab_jisho.Controls.Add(this.button_right_Jisho);
			this.tab_jisho.Controls.Add(this.button_left_Jisho);
			this.tab_jisho.Controls.Add(this.button_add_Jisho);
			this.tab_jisho.Controls.Add(this.button_setting_Jisho);
			this.tab_jisho.Location = new System.Drawing.Point(4, 21);
			this.tab_jisho.Name = "tab_jisho";
			this.tab_jisho.Padding = new System.Windows.Forms.Padding(3);
			this.tab_jisho.Size = new System.Drawing.Size(599, 439);
			this.tab_jisho.TabIndex = 5;
			this.tab_jisho.Text = "辞書メニュー";
			this.tab_jisho.UseVisualStyleBackColor = true;
			// 
			// listView_Jisho
			// 
			this.listView_Jisho.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listView_Jisho.CheckBoxes = true;
			this.listView_Jisho.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listView_Jisho.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView_Jisho.LargeImageList = this.Jisho_imageList;
			this.listView_Jisho.Location = new System.Drawing.Point(6, 75);
			this.listView_Jisho.MultiSelect = false;
			this.listView_Jisho.Name = "listView_Jisho";
			this.listView_Jisho.Size = new System.Drawing.Size(585, 292);
			this.listView_Jisho.TabIndex = 71;
			this.listView_Jisho.UseCompatibleStateImageBehavior = false;
			this.listView_Jisho.SelectedIndexChanged += new System.EventHandler(this.listView_Jisho_SelectedIndexChanged);
			this.listView_Jisho.Click += new System.EventHandler(this.listView_Jisho_Click);
			// 
			// Jisho_imageList
			// 
			this.Jisho_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.Jisho_imageList.ImageSize = new System.Drawing.Size(50, 50);
			this.Jisho_imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(6, 16);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(277, 12);
			this.label24.TabIndex = 30;
			this.label24.Text = "メニューアイコンの表示名や画像および順番を設定します。";
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Location = new System.Drawing.Point(6, 50);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(139, 12);
			this.label25.TabIndex = 29;
			this.label25.Text = "メニューアイコンの表示設定：";
			// 
			// button_right_Jisho
			// 
			this.button_right_Jisho.Enabled = false;
			this.button_right_Jisho.Location = new System.Drawing.Point(291, 378);
			this.button_right_Jisho.Name = "button_right_Jisho";
			this.button_right_Jisho.Size = new System.Drawing.Size(92, 23);
			this.button_right_Jisho.TabIndex = 73;
			this.button_right_Jisho.Text = "後ろに移動 →";
			this.button_right_Jisho.UseVisualStyleBackColor = true;
			this.button_right_Jisho.Click += new System.EventHandler(this.button_right_Jisho_Click);
			// 
			// button_left_Jisho
			// 
			this.button_left_Jisho.Enabled = false;
			this.button_left_Jisho.Location = new System.Drawing.Point(193, 378);
			this.button_left_Jisho.Name = "button_left_Jisho";
			this.button_left_Jisho.Size = new System.Drawing.Size(92, 23);
			this.button_left_Jisho.TabIndex = 72;
			this.button_left_Jisho.Text = "← 前に移動";
			this.button_left_Jisho.UseVisualStyleBackColor = true;
			this.button_left_Jisho.Click += new System.EventHandler(this.button_left_Jisho_Click);
			// 
			// button_add_Jisho
			// 
			this.button_add_Jisho.Location = new System.Drawing.Point(487, 378);
			this.button_add_Jisho.Name = "button_add_Jisho";
			this.button_add_Jisho.Size = new System.Drawing.Size(92, 23);
			this.button_add_Jisho.TabIndex = 75;
			this.button_add_Jisho.Text = "追加...";
			this.button_add_Jisho.UseVisualStyleBackColor = true;
			this.button_add_Jisho.Click += new System.EventHandler(this.button_add_Jisho_Click);
			// 
			// button_setting_Jisho
			// 
			this.button_setting_Jisho.Enabled = false;
			this.button_setting_Jisho.Location = new System.Drawing.Point(389, 378);
			this.button_setting_Jisho.Name = "button_setting_Jisho";
			this.button_setting_Jisho.Size = new System.Drawing.Size(92, 23);
			this.button_setting_Jisho.TabIndex = 74;
			this.button_setting_Jisho.Text = "編集...";
			this.button_setting_Jisho.UseVisualStyleBackColor = true;
			this.button_setting_Jisho.Click += new System.EventHandler(this.button_setting_Jisho_Click);
			// 
			// tab_Game
			// 
			this.tab_Game.Controls.Add(this.listView_Game);
			this.tab_Game.Controls.Add(this.label37);
			this.tab_Game.Controls.Add(this.label38);
			this.tab_Game.Controls.Add(this.button_right_game);
			this.tab_Game.Controls.Add(this.button_left_game);
			this.tab_Game.Controls.Add(this.button_add_game);
			this.tab_Game.Controls.Add(this.button_setting_game);
			this.tab_Game.Location = new System.Drawing.Point(4, 21);
			this.tab_Game.Name = "tab_Game";
			this.tab_Game.Padding = new System.Windows.Forms.Padding(3);
			this.tab_Game.Size = new System.Drawing.Size(599, 439);
			this.tab_Game.TabIndex = 8;
			this.tab_Game.Text = "エンターテイメントメニュー";
			this.tab_Game.UseVisualStyleBackColor = true;
			// 
			// listView_Game
			// 
			this.listView_Game.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listView_Game.CheckBoxes = true;
			this.listView_Game.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listView_Game.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView_Game.LargeImageList = this.Game_imageList;
			this.listView_Game.Location = new System.Drawing.Point(6, 75);
			this.listView_Game.MultiSelect = false;
			this.listView_Game.Name = "listView_Game";
			this.listView_Game.Size = new System.Drawing.Size(585, 292);
			this.listView_Game.TabIndex = 81;
			this.listView_Game.UseCompatibleStateImageBehavior = false;
			this.listView_Game.SelectedIndexChanged += new System.EventHandler(this.listView_Game_SelectedIndexChanged);
			this.listView_Game.Click += new System.EventHandler(this.listView_Game_Click);
			// 
			// Game_imageList
			// 
			this.Game_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.Game_imageList.ImageSize = new System.Drawing.Size(50, 50);
			this.Game_imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// label37
			// 
			this.label37.AutoSize = true;
			this.label37.Location = new System.Drawing.Point(6, 16);
			this.label37.Name = "label37";
			this.label37.Size = new System.Drawing.Size(277, 12);
			this.label37.TabIndex = 77;
			this.label37.Text = "メニューアイコンの表示名や画像および順番を設定します。";
			// 
			// label38
			// 
			this.label38.AutoSize = true;
			this.label38.Location = new System.Drawing.Point(6, 50);
			this.label38.Name = "label38";
			this.label38.Size = new System.Drawing.Size(139, 12);
			this.label38.TabIndex = 76;
			this.label38.Text = "メニューアイコンの表示設定：";
			// 
			// button_right_game
			// 
			this.button_right_game.Enabled = false;
			this.button_right_game.Location = new System.Drawing.Point(291, 378);
			this.button_right_game.Name = "button_right_game";
			this.button_right_game.Size = new System.Drawing.Size(92, 23);
			this.button_right_game.TabIndex = 83;
			this.button_right_game.Text = "後ろに移動 →";
			this.button_right_game.UseVisualStyleBackColor = true;
			this.button_right_game.Click += new System.EventHandler(this.button_right_game_Click);
			// 
			// button_left_game
			// 
			this.button_left_game.Enabled = false;
			this.button_left_game.Location = new System.Drawing.Point(193, 378);
			this.button_left_game.Name = "button_left_game";
			this.button_left_game.Size = new System.Drawing.Size(92, 23);
			this.button_left_game.TabIndex = 82;
			this.button_left_game.Text = "← 前に移動";
			this.button_left_game.UseVisualStyleBackColor = true;
			this.button_left_game.Click += new System.EventHandler(this.button_left_game_Click);
			// 
			// button_add_game
			// 
			this.button_add_game.Location = new System.Drawing.Point(487, 378);
			this.button_add_game.Name = "button_add_game";
			this.button_add_game.Size = new System.Drawing.Size(92, 23);
			this.button_add_game.TabIndex = 85;
			this.button_add_game.Text = "追加...";
			this.button_add_game.UseVisualStyleBackColor = true;
			this.button_add_game.Click += new System.EventHandler(this.button_add_game_Click);
			// 
			// button_setting_game
			// 
			this.button_setting_game.Enabled = false;
			this.button_setting_game.Location = new System.Drawing.Point(389, 378);
			this.button_setting_game.Name = "button_setting_game";
			this.button_setting_game.Size = new System.Drawing.Size(92, 23);
			this.button_setting_game.TabIndex = 84;
			this.button_setting_game.Text = "編集...";
			this.button_setting_game.UseVisualStyleBackColor = true;
			this.button_setting_game.Click += new System.EventHandler(this.button_setting_game_Click);
			// 
			// tab_stamp
			// 
			this.tab_stamp.Controls.Add(this.button_right_Stamp);
			this.tab_stamp.Controls.Add(this.button_left_Stamp);
			this.tab_stamp.Controls.Add(this.comboBox_Category_Stamp);
			this.tab_stamp.Controls.Add(this.label7);
			this.tab_stamp.Controls.Add(this.button_add_Stamp);
			this.tab_stamp.Controls.Add(this.button_setting_Stamp);
			this.tab_stamp.Controls.Add(this.listView_Stamp);
			this.tab_stamp.Location = new System.Drawing.Point(4, 21);
			this.tab_stamp.Name = "tab_stamp";
			this.tab_stamp.Size = new System.Drawing.Size(599, 439);
			this.tab_stamp.TabIndex = 6;
			this.tab_stamp.Text = "スタンプ";
			this.tab_stamp.UseVisualStyleBackColor = true;
			// 
			// button_right_Stamp
			// 
			this.button_right_Stamp.Enabled = false;
			this.button_right_Stamp.Location = new System.Drawing.Point(291, 378);
			this.button_right_Stamp.Name = "button_right_Stamp";
			this.button_right_Stamp.Size = new System.Drawing.Size(92, 23);
			this.button_right_Stamp.TabIndex = 75;
			this.button_right_Stamp.Text = "後ろに移動 →";
			this.button_right_Stamp.UseVisualStyleBackColor = true;
			this.button_right_Stamp.Click += new System.EventHandler(this.button_right_Stamp_Click);
			// 
			// button_left_Stamp
			// 
			this.button_left_Stamp.Enabled = false;
			this.button_left_Stamp.Location = new System.Drawing.Point(193, 378);
			this.button_left_Stamp.Name = "button_left_Stamp";
			this.button_left_Stamp.Size = new System.Drawing.Size(92, 23);
			this.button_left_Stamp.TabIndex = 74;
			this.button_left_Stamp.Text = "← 前に移動";
			this.button_left_Stamp.UseVisualStyleBackColor = true;
			this.button_left_Stamp.Click += new System.EventHandler(this.button_left_Stamp_Click);
			// 
			// comboBox_Category_Stamp
			// 
			this.comboBox_Category_Stamp.FormattingEnabled = true;
			this.comboBox_Category_Stamp.Location = new System.Drawing.Point(422, 15);
			this.comboBox_Category_Stamp.Name = "comboBox_Category_Stamp";
			this.comboBox_Category_Stamp.Size = new System.Drawing.Size(149, 20);
			this.comboBox_Category_Stamp.TabIndex = 42;
			this.comboBox_Category_Stamp.SelectedIndexChanged += new System.EventHandler(this.comboBox_Category_Stamp_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 18);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(186, 12);
			this.label7.TabIndex = 32;
			this.label7.Text = "手描きイラストのスタンプを設定します。";
			// 
			// button_add_Stamp
			// 
			this.button_add_Stamp.Location = new System.Drawing.Point(487, 378);
			this.button_add_Stamp.Name = "button_add_Stamp";
			this.button_add_Stamp.Size = new System.Drawing.Size(92, 23);
			this.button_add_Stamp.TabIndex = 45;
			this.button_add_Stamp.Text = "追加...";
			this.button_add_Stamp.UseVisualStyleBackColor = true;
			this.button_add_Stamp.Click += new System.EventHandler(this.button_add_Stamp_Click);
			// 
			// button_setting_Stamp
			// 
			this.button_setting_Stamp.Enabled = false;
			this.button_setting_Stamp.Location = new System.Drawing.Point(389, 378);
			this.button_setting_Stamp.Name = "button_setting_Stamp";
			this.button_setting_Stamp.Size = new System.Drawing.Size(92, 23);
			this.button_setting_Stamp.TabIndex = 44;
			this.button_setting_Stamp.Text = "削除";
			this.button_setting_Stamp.UseVisualStyleBackColor = true;
			this.button_setting_Stamp.Click += new System.EventHandler(this.button_delete_Stamp_Click);
			// 
			// listView_Stamp
			// 
			this.listView_Stamp.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listView_Stamp.BackColor = System.Drawing.SystemColors.Window;
			this.listView_Stamp.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listView_Stamp.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView_Stamp.LargeImageList = this.Stamp_imageList;
			this.listView_Stamp.Location = new System.Drawing.Point(6, 46);
			this.listView_Stamp.MultiSelect = false;
			this.listView_Stamp.Name = "listView_Stamp";
			this.listView_Stamp.Size = new System.Drawing.Size(585, 321);
			this.listView_Stamp.TabIndex = 41;
			this.listView_Stamp.UseCompatibleStateImageBehavior = false;
			this.listView_Stamp.SelectedIndexChanged += new System.EventHandler(this.listView_Stamp_SelectedIndexChanged);
			// 
			// Stamp_imageList
			// 
			this.Stamp_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.Stamp_imageList.ImageSize = new System.Drawing.Size(42, 42);
			this.Stamp_imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tab_frame
			// 
			this.tab_frame.Controls.Add(this.button_right_Frame);
			this.tab_frame.Controls.Add(this.button_left_Frame);
			this.tab_frame.Controls.Add(this.comboBox_Category_Frame);
			this.tab_frame.Controls.Add(this.label27);
			this.tab_frame.Controls.Add(this.button_add_Frame);
			this.tab_frame.Controls.Add(this.button_setting_Frame);
			this.tab_frame.Controls.Add(this.listView_Frame);
			this.tab_frame.Location = new System.Drawing.Point(4, 21);
			this.tab_frame.Name = "tab_frame";
			this.tab_frame.Size = new System.Drawing.Size(599, 439);
			this.tab_frame.TabIndex = 7;
			this.tab_frame.Text = "フレーム";
			this.tab_frame.UseVisualStyleBackColor = true;
			// 
			// button_right_Frame
			// 
			this.button_right_Frame.Enabled = false;
			this.button_right_Frame.Location = new System.Drawing.Point(487, 378);
			this.button_right_Frame.Name = "button_right_Frame";
			this.button_right_Frame.Size = new System.Drawing.Size(92, 23);
			this.button_right_Frame.TabIndex = 75;
			this.button_right_Frame.Text = "後ろに移動 →";
			this.button_right_Frame.UseVisualStyleBackColor = true;
			this.button_right_Frame.Click += new System.EventHandler(this.button_right_Frame_Click);
			// 
			// button_left_Frame
			// 
			this.button_left_Frame.Enabled = false;
			this.button_left_Frame.Location = new System.Drawing.Point(389, 378);
			this.button_left_Frame.Name = "button_left_Frame";
			this.button_left_Frame.Size = new System.Drawing.Size(92, 23);
			this.button_left_Frame.TabIndex = 74;
			this.button_left_Frame.Text = "← 前に移動";
			this.button_left_Frame.UseVisualStyleBackColor = true;
			this.button_left_Frame.Click += new System.EventHandler(this.button_left_Frame_Click);
			// 
			// label27
			// 
			this.label27.AutoSize = true;
			this.label27.Location = new System.Drawing.Point(6, 18);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(188, 12);
			this.label27.TabIndex = 32;
			this.label27.Text = "手描きイラストのフレームを設定します。";
			// 
			// button_add_Frame
			// 
			this.button_add_Frame.Location = new System.Drawing.Point(291, 378);
			this.button_add_Frame.Name = "button_add_Frame";
			this.button_add_Frame.Size = new System.Drawing.Size(92, 23);
			this.button_add_Frame.TabIndex = 55;
			this.button_add_Frame.Text = "追加...";
			this.button_add_Frame.UseVisualStyleBackColor = true;
			this.button_add_Frame.Visible = false;
			this.button_add_Frame.Click += new System.EventHandler(this.button_add_Frame_Click);
			// 
			// button_setting_Frame
			// 
			this.button_setting_Frame.Enabled = false;
			this.button_setting_Frame.Location = new System.Drawing.Point(193, 378);
			this.button_setting_Frame.Name = "button_setting_Frame";
			this.button_setting_Frame.Size = new System.Drawing.Size(92, 23);
			this.button_setting_Frame.TabIndex = 54;
			this.button_setting_Frame.Text = "削除";
			this.button_setting_Frame.UseVisualStyleBackColor = true;
			this.button_setting_Frame.Visible = false;
			this.button_setting_Frame.Click += new System.EventHandler(this.button_delete_Frame_Click);
			// 
			// listView_Frame
			// 
			this.listView_Frame.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listView_Frame.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.listView_Frame.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView_Frame.LargeImageList = this.Frame_imageList;
			this.listView_Frame.Location = new System.Drawing.Point(6, 46);
			this.listView_Frame.MultiSelect = false;
			this.listView_Frame.Name = "listView_Frame";
			this.listView_Frame.Size = new System.Drawing.Size(585, 321);
			this.listView_Frame.TabIndex = 51;
			this.listView_Frame.UseCompatibleStateImageBehavior = false;
			this.listView_Frame.SelectedIndexChanged += new System.EventHandler(this.listView_Frame_SelectedIndexChanged);
			// 
			// Frame_imageList
			// 
			this.Frame_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.Frame_imageList.ImageSize = new System.Drawing.Size(42, 42);
			this.Frame_imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ok
			// 
			this.ok.Location = new System.Drawing.Point(322, 482);
			this.ok.Name = "ok";
			this.ok.Size = new System.Drawing.Size(92, 23);
			this.ok.TabIndex = 0;
			this.ok.Text = "OK";
			this.ok.UseVisualStyleBackColor = true;
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// cancel
			// 
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Location = new System.Drawing.Point(420, 482);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(92, 23);
			this.cancel.TabIndex = 1;
			this.cancel.Text = "キャンセル";
			this.cancel.UseVisualStyleBackColor = true;
			this.cancel.Click += new System.EventHandler(this.cancel_Click);
			// 
			// button_adopt
			// 
			this.button_adopt.Enabled = false;
			this.button_adopt.Location = new System.Drawing.Point(518, 482);
			this.button_adopt.Name = "button_adopt";
			this.button_adopt.Size = new System.Drawing.Size(92, 23);
			this.button_adopt.TabIndex = 2;
			this.button_adopt.Text = "適用";
			this.button_adopt.UseVisualStyleBackColor = true;
			this.button_adopt.Click += new System.EventHandler(this.button_adopt_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.label8);
			this.tabPage3.Controls.Add(this.comboBox1);
			this.tabPage3.Controls.Add(this.pictureBox3);
			this.tabPage3.Controls.Add(this.label9);
			this.tabPage3.Location = new System.Drawing.Point(4, 21);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new System.Drawing.Size(408, 422);
			this.tabPage3.TabIndex = 3;
			this.tabPage3.Text = "テーマ";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(52, 233);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(303, 12);
			this.label8.TabIndex = 19;
			this.label8.Text = "テーマを選んで、サブ画面の壁紙やアイコンをカスタマイズします。";
			// 
			// comboBox1
			// 
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Location = new System.Drawing.Point(54, 296);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(149, 20);
			this.comboBox1.TabIndex = 18;
			// 
			// pictureBox3
			// 
			this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox3.Location = new System.Drawing.Point(54, 44);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(300, 169);
			this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox3.TabIndex = 17;
			this.pictureBox3.TabStop = false;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(52, 272);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(63, 12);
			this.label9.TabIndex = 16;
			this.label9.Text = "テーマ ：     ";
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.label10);
			this.tabPage4.Controls.Add(this.label11);
			this.tabPage4.Controls.Add(this.label12);
			this.tabPage4.Controls.Add(this.button1);
			this.tabPage4.Controls.Add(this.label13);
			this.tabPage4.Controls.Add(this.label14);
			this.tabPage4.Controls.Add(this.pictureBox4);
			this.tabPage4.Controls.Add(this.button2);
			this.tabPage4.Controls.Add(this.numericUpDown2);
			this.tabPage4.Controls.Add(this.comboBox2);
			this.tabPage4.Location = new System.Drawing.Point(4, 21);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage4.Size = new System.Drawing.Size(408, 422);
			this.tabPage4.TabIndex = 0;
			this.tabPage4.Text = "背景";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(194, 280);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(25, 12);
			this.label10.TabIndex = 12;
			this.label10.Text = "   　";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(194, 348);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(25, 12);
			this.label11.TabIndex = 10;
			this.label11.Text = "   　";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Enabled = false;
			this.label12.Location = new System.Drawing.Point(33, 318);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(113, 12);
			this.label12.TabIndex = 9;
			this.label12.Text = "   スライドショーフォルダ";
			// 
			// button1
			// 
			this.button1.Enabled = false;
			this.button1.Location = new System.Drawing.Point(54, 343);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(92, 23);
			this.button1.TabIndex = 8;
			this.button1.Text = "フォルダ参照";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(6, 19);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(99, 12);
			this.label13.TabIndex = 7;
			this.label13.Text = "   壁紙選択 ：      ";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Enabled = false;
			this.label14.Location = new System.Drawing.Point(33, 386);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(138, 12);
			this.label14.TabIndex = 6;
			this.label14.Text = "   スライド表示間隔（s）     ";
			// 
			// pictureBox4
			// 
			this.pictureBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox4.Location = new System.Drawing.Point(54, 44);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(300, 169);
			this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox4.TabIndex = 5;
			this.pictureBox4.TabStop = false;
			// 
			// button2
			// 
			this.button2.Enabled = false;
			this.button2.Location = new System.Drawing.Point(54, 275);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(92, 23);
			this.button2.TabIndex = 4;
			this.button2.Text = "画像参照";
			this.button2.UseVisualStyleBackColor = true;
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Enabled = false;
			this.numericUpDown2.Location = new System.Drawing.Point(196, 384);
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(75, 19);
			this.numericUpDown2.TabIndex = 1;
			// 
			// comboBox2
			// 
			this.comboBox2.FormattingEnabled = true;
			this.comboBox2.Location = new System.Drawing.Point(54, 232);
			this.comboBox2.Name = "comboBox2";
			this.comboBox2.Size = new System.Drawing.Size(121, 20);
			this.comboBox2.TabIndex = 0;
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.label15);
			this.tabPage5.Controls.Add(this.comboBox3);
			this.tabPage5.Controls.Add(this.label16);
			this.tabPage5.Controls.Add(this.label17);
			this.tabPage5.Controls.Add(this.comboBox4);
			this.tabPage5.Controls.Add(this.button3);
			this.tabPage5.Controls.Add(this.button4);
			this.tabPage5.Controls.Add(this.listView1);
			this.tabPage5.Location = new System.Drawing.Point(4, 21);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage5.Size = new System.Drawing.Size(408, 422);
			this.tabPage5.TabIndex = 1;
			this.tabPage5.Text = "アプリ設定";
			this.tabPage5.UseVisualStyleBackColor = true;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(6, 12);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(118, 12);
			this.label15.TabIndex = 22;
			this.label15.Text = "ランチャーメニューの設定";
			// 
			// comboBox3
			// 
			this.comboBox3.FormattingEnabled = true;
			this.comboBox3.Location = new System.Drawing.Point(114, 36);
			this.comboBox3.Name = "comboBox3";
			this.comboBox3.Size = new System.Drawing.Size(92, 20);
			this.comboBox3.TabIndex = 21;
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(6, 39);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(115, 12);
			this.label16.TabIndex = 20;
			this.label16.Text = "   サブ画面アプリ ：     ";
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(6, 387);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(159, 12);
			this.label17.TabIndex = 19;
			this.label17.Text = "   ランチャー上での表示順 ：     ";
			// 
			// comboBox4
			// 
			this.comboBox4.FormattingEnabled = true;
			this.comboBox4.Location = new System.Drawing.Point(171, 384);
			this.comboBox4.Name = "comboBox4";
			this.comboBox4.Size = new System.Drawing.Size(92, 20);
			this.comboBox4.TabIndex = 16;
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(310, 34);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(92, 23);
			this.button3.TabIndex = 6;
			this.button3.Text = "追加";
			this.button3.UseVisualStyleBackColor = true;
			// 
			// button4
			// 
			this.button4.Enabled = false;
			this.button4.Location = new System.Drawing.Point(212, 34);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(92, 23);
			this.button4.TabIndex = 5;
			this.button4.Text = "設定";
			this.button4.UseVisualStyleBackColor = true;
			// 
			// listView1
			// 
			this.listView1.LargeImageList = this.Home_imageList;
			this.listView1.Location = new System.Drawing.Point(6, 75);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(396, 282);
			this.listView1.SmallImageList = this.Home_imageList;
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.checkBox1);
			this.tabPage6.Controls.Add(this.label18);
			this.tabPage6.Controls.Add(this.checkBox2);
			this.tabPage6.Controls.Add(this.label19);
			this.tabPage6.Controls.Add(this.checkBox3);
			this.tabPage6.Controls.Add(this.label20);
			this.tabPage6.Location = new System.Drawing.Point(4, 21);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage6.Size = new System.Drawing.Size(408, 422);
			this.tabPage6.TabIndex = 2;
			this.tabPage6.Text = "動作設定";
			this.tabPage6.UseVisualStyleBackColor = true;
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(22, 171);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(328, 16);
			this.checkBox1.TabIndex = 28;
			this.checkBox1.Text = "外付けUSBマウス接続時にサブ画面でのマウス操作を無効にする";
			this.checkBox1.UseVisualStyleBackColor = true;
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(6, 142);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(232, 12);
			this.label18.TabIndex = 27;
			this.label18.Text = "外付けUSBマウス接続時のサブ画面表示設定：";
			// 
			// checkBox2
			// 
			this.checkBox2.AutoSize = true;
			this.checkBox2.Location = new System.Drawing.Point(22, 106);
			this.checkBox2.Name = "checkBox2";
			this.checkBox2.Size = new System.Drawing.Size(304, 16);
			this.checkBox2.TabIndex = 26;
			this.checkBox2.Text = "メイン画面がスクリーンセーバー時にサブ画面を非表示にする";
			this.checkBox2.UseVisualStyleBackColor = true;
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(6, 77);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(207, 12);
			this.label19.TabIndex = 25;
			this.label19.Text = "スクリーンセーバー時のサブ画面表示設定：";
			// 
			// checkBox3
			// 
			this.checkBox3.AutoSize = true;
			this.checkBox3.Location = new System.Drawing.Point(22, 41);
			this.checkBox3.Name = "checkBox3";
			this.checkBox3.Size = new System.Drawing.Size(269, 16);
			this.checkBox3.TabIndex = 24;
			this.checkBox3.Text = "サブ画面がマウスモード時にサブ画面を非表示にする";
			this.checkBox3.UseVisualStyleBackColor = true;
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(6, 12);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(102, 12);
			this.label20.TabIndex = 23;
			this.label20.Text = "サブ画面表示設定：";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// button_default
			// 
			this.button_default.Location = new System.Drawing.Point(19, 482);
			this.button_default.Name = "button_default";
			this.button_default.Size = new System.Drawing.Size(92, 23);
			this.button_default.TabIndex = 4;
			this.button_default.Text = "初期値に戻す";
			this.button_default.UseVisualStyleBackColor = true;
			this.button_default.Click += new System.EventHandler(this.button_default_Click);
			// 
			// timer2
			// 
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// utility
			// 
			this.AcceptButton = this.ok;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancel;
			this.ClientSize = new System.Drawing.Size(634, 517);
			this.Controls.Add(this.button_default);
			this.Controls.Add(this.button_adopt);
			this.Controls.Add(this.cancel);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "utility";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Contoso 液晶パッド設定";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.utility_FormClosing);
			this.tabControl1.ResumeLayout(false);
			this.tab_option.ResumeLayout(false);
			this.contextMenuStrip1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_Brightness)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_MouseAccel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_MouseSpeed)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tab_theme.ResumeLayout(false);
			this.tab_theme.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_theme)).EndInit();
			this.tab_wall.ResumeLayout(false);
			this.tab_wall.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_wall)).EndInit();
			this.tab_chara.ResumeLayout(false);
			this.tab_chara.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_SS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_chara)).EndInit();
			this.tab_home.ResumeLayout(false);
			this.tab_home.PerformLayout();
			this.tab_jisho.ResumeLayout(false);
			this.tab_jisho.PerformLayout();
			this.tab_Game.ResumeLayout(false);
			this.tab_Game.PerformLayout();
			this.tab_stamp.ResumeLayout(false);
			this.tab_stamp.PerformLayout();
			this.tab_frame.ResumeLayout(false);
			this.tab_frame.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			this.tabPage6.ResumeLayout(false);
			this.tabPage6.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
