/*
 * Splash form that shows the image at the given path, with the window sized to fit it. If the file
 * cannot be opened or decoded, the empty catch leaves the designer's blank 400×300 window. Dispose
 * frees the copied bitmap.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SubLcdUtility
{
	/// <summary>
	/// 起動中に表示するスプラッシュ画面。画像がなければ空のまま表示する。
	/// </summary>
	public class Opening : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox_splash;

		public Opening(string _imagePath)
		{
			InitializeComponent();
			try
			{
				// Read from a stream so the file is not kept open while the splash is shown.
				using (FileStream fs = File.OpenRead(_imagePath))
				{
					// The image is copied into a new Bitmap because a GDI+ image loaded from a
					// stream needs that stream to stay open, and this stream closes when the using
					// block ends.
					pictureBox_splash.Image = new Bitmap(Image.FromStream(fs));
				}
				this.ClientSize = pictureBox_splash.Image.Size;
			}
			catch
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && pictureBox_splash.Image != null)
			{
				pictureBox_splash.Image.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form で生成されたコード
		private void InitializeComponent()
		{
			this.pictureBox_splash = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_splash)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox_splash
			// 
			this.pictureBox_splash.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox_splash.Name = "pictureBox_splash";
			this.pictureBox_splash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox_splash.TabStop = false;
			// 
			// Opening
			// 
			this.ClientSize = new System.Drawing.Size(400, 300);
			this.Controls.Add(this.pictureBox_splash);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "Opening";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_splash)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
