using System.Windows.Forms;

namespace SubLcdUtility
{
	/// <summary>
	/// レジストリにあるセットアップ状況を格納するクラス。
	/// </summary>
	public class SLSetting
	{
		///<summary>テーマの情報</summary>
		public int theme_selectedItem	= 0;
		///<summary>壁紙の情報</summary>
		public int wall_selectedItem	= 0;
		///<summary>壁紙ファイル名</summary>
		public string wall_fileName		= "";
		///<summary>アプリケーションのガジェット</summary>
		public int gadget_selectedItem	= 0;
		///<summary>アプリケーションのライト＋キャラクタ</summary>
		public int chara_selectedItem	= 0;

		///<summary>スタンプのカテゴリ</summary>
		public int category_stamp_selectedItem	= 0;
		///<summary>フレームのカテゴリ</summary>
		public int category_frame_selectedItem	= 0;
		

		///<summary>スクリーンセイバーのスライドショーのフォルダパス</summary>
		public string ss_folderPath		= "";//フォルダパス未設定
		///<summary>スクリーンセイバーのスライドショーの間隔</summary>
		public int slideInterval		= 0;//設定秒数

		///<summary>サブLcdの明るさの設定</summary>
		public int subLcd_Brightness	= 0;//明るさ数値
		///<summary>サブLcdのスリープの設定</summary>
		public int subLcd_Sleep			= 0;//設定秒数

		///<summary>マウスEmulation speed の設定</summary>
		public int subLcd_MouseSpeed	= 0;
		///<summary>マウスEmulation の Off/On 設定</summary>
		public int subLcd_MouseAccel	= 0;

		///<summary>MouseOFFの 無効＝０、有効＝１ 設定</summary>
		public int subLcd_Off_Mouse	= 0;
		///<summary>ScreenSaverOFFの 無効＝０、有効＝１ 設定</summary>
		public int subLcd_Off_SS		= 0;
		///<summary>TapOFFの 無効＝０、HTC HD2=２、GLT=１</summary>
		public int subLcd_Off_Tap		= 0;
		///<summary>ExMouse_MouseOffの  0～31 設定</summary>
		public int subLcd_ExMouse_MouseOff = 0;
		///<summary>Ir_HidOffの   0～1 設定</summary>
		public int subLcd_IR_HidOff = 0;



		/// <summary>
		/// All fields keep their inline defaults, which are 0 or an empty folder path.
		/// </summary>
		public SLSetting()
		{
		}
	}
}
