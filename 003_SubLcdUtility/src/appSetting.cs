/*
 * Holds the registry values of one list item: name, path, icons, enabled flag, ID, order and
 * category. The copy constructor duplicates another instance field by field.
 */
namespace SubLcdUtility
{
	/// <summary>
	/// レジストリにあるセットアップ状況を格納するクラス。
	/// </summary>
	public class appSetting
	{
		public string appName;
		public string appPath;
		public string appIcon;
		public string appIconL;
		public int    appEnabled;
		public int    appID;
		public int    appOrder;
		public int    appCategory;
		
		public appSetting()
		{
			this.appName = "";
			this.appPath = "";
			this.appIcon = "";
			this.appIconL = "";
			this.appEnabled = 0;
			this.appID = 0;
			this.appOrder = 0;
			this.appCategory = 0;
		}

		/// <summary>
		/// If copy is null, each read throws and is swallowed. The strings then stay null rather
		/// than "", and the ints stay 0.
		/// </summary>
		public appSetting(appSetting copy)
		{
			try{this.appName = copy.appName;}catch{}
			try{this.appPath = copy.appPath;}catch{}
			try{this.appIcon = copy.appIcon;}catch{}
			try{this.appIconL = copy.appIconL;}catch{}
			try{this.appEnabled = copy.appEnabled;}catch{}
			try{this.appID = copy.appID;}catch{}
			try{this.appOrder = copy.appOrder;}catch{}
			try{this.appCategory = copy.appCategory;}catch{}
		}

	}
}
