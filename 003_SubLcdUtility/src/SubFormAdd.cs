/*
 * Dialog that lists the default entries of one tab in Setting, building one appSetting per
 * default. On OK it copies the chosen entry's name, path and icon into the appSetting the caller
 * passed in. GetValue returns that same object, so the caller sees the change in place, and after
 * Cancel the object is left as it was.
 */
using System;
using System.Windows.Forms;

namespace SubLcdUtility
{
	/// <summary>
	/// インストールされたタッチソフトを選んでメニューに追加するダイアログ。
	/// タブの組み込みアプリ（設定ファイルの既定値）を一覧し、OK で選んだものを返す。
	/// </summary>
	public class SubFormAdd : System.Windows.Forms.Form
	{
		private appSetting appSetting_add;
		private appSetting[] appList;
		private System.Windows.Forms.ListBox listBox_app;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;

		public SubFormAdd(appSetting _appSetting_add, int _tabID, int _theme)
		{
			InitializeComponent();
			appSetting_add = _appSetting_add;
			// DEFAULT_LIST_NUM gives the number of defaults for each tab, and each default is then
			// read by its index. For example, a count of 3 gives ids 0, 1 and 2.
			appList = new appSetting[Setting.DEFAULT_LIST_NUM[_tabID]];
			for (int id = 0; id < appList.Length; id++)
			{
				appList[id] = new appSetting();
				appList[id].appID = id;
				appList[id].appName = Setting.GetDefaultValue(_tabID, id, Setting.REG_APPNAME);
				// Installed apps are kept with a quoted path, as the installer helper writes them;
				// SubForm takes a quoted path as it is.
				appList[id].appPath = "\"" + Setting.GetDefaultValue(_tabID, id, Setting.REG_APPPATH) + "\"";
				// The Home icons follow the theme, as in the Home list itself.
				if (_tabID == Setting.HOME_ID)
				{
					appList[id].appIcon = Setting.GetThemeIcon(id, _theme);
				}
				else
				{
					appList[id].appIcon = Setting.GetDefaultValue(_tabID, id, Setting.REG_APPICON);
				}
				listBox_app.Items.Add(appList[id].appName);
			}
			// OK stays disabled until a row is selected, so ok_Click can index appList without a
			// range check.
			ok.Enabled = false;
		}

		public appSetting GetValue()
		{
			return appSetting_add;
		}

		private void listBox_app_SelectedIndexChanged(object sender, EventArgs e)
		{
			ok.Enabled = (listBox_app.SelectedIndex != Setting.ITEM_NOT_SELECTED);
		}

		private void ok_Click(object sender, EventArgs e)
		{
			// Rows were added in appList order, so the list's selected index is also the appList
			// index.
			appSetting selected = appList[listBox_app.SelectedIndex];
			appSetting_add.appName = selected.appName;
			appSetting_add.appPath = selected.appPath;
			appSetting_add.appIcon = selected.appIcon;
		}

		#region Windows Form で生成されたコード
		private void InitializeComponent()
		{
			this.listBox_app = new System.Windows.Forms.ListBox();
			this.ok = new System.Windows.Forms.Button();
			this.cancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBox_app
			// 
			this.listBox_app.Location = new System.Drawing.Point(12, 12);
			this.listBox_app.Name = "listBox_app";
			this.listBox_app.Size = new System.Drawing.Size(300, 160);
			this.listBox_app.TabIndex = 0;
			this.listBox_app.SelectedIndexChanged += new System.EventHandler(this.listBox_app_SelectedIndexChanged);
			// 
			// ok
			// 
			this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ok.Location = new System.Drawing.Point(156, 184);
			this.ok.Name = "ok";
			this.ok.Size = new System.Drawing.Size(75, 23);
			this.ok.TabIndex = 1;
			this.ok.Text = "OK";
			this.ok.Click += new System.EventHandler(this.ok_Click);
			// 
			// cancel
			// 
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Location = new System.Drawing.Point(237, 184);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(75, 23);
			this.cancel.TabIndex = 2;
			this.cancel.Text = "キャンセル";
			// 
			// SubFormAdd
			// 
			this.AcceptButton = this.ok;
			this.CancelButton = this.cancel;
			this.ClientSize = new System.Drawing.Size(324, 219);
			this.Controls.Add(this.listBox_app);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.cancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SubFormAdd";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "タッチソフトの追加";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
