/*
 * P/Invoke declarations only. Win32API exposes the user32 calls to find a window by class or
 * title, test whether it is minimised, restore it, bring it to the foreground, and post it a
 * message registered by name. UnsafeNativeMethods exposes shell32's creation of a shell item from
 * a path and gdi32's DeleteObject for freeing GDI handles.
 */
using System;
using System.Runtime.InteropServices;

namespace SubLcdUtility
{
	/// <summary>
	/// user32 の呼び出し（ウィンドウの復元と SLMgr への通知）
	/// </summary>
	public class Win32API
	{
		public enum ShowWindowEnum
		{
			/// <summary>
			/// In Win32, 9 is SW_RESTORE, which restores a minimised or maximised window to its
			/// earlier size and position.
			/// </summary>
			SW_RESTORE = 9
		}

		[DllImport("user32.dll", EntryPoint = "IsIconic")]
		public static extern bool IsIconic(IntPtr hWnd);
		[DllImport("user32.dll", EntryPoint = "ShowWindowAsync")]
		public static extern bool ShowWindowAsync(IntPtr hWnd, ShowWindowEnum nCmdShow);
		[DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);
		[DllImport("user32.dll", EntryPoint = "FindWindow")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		[DllImport("user32.dll", EntryPoint = "PostMessage")]
		public static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
		[DllImport("user32.dll", EntryPoint = "RegisterWindowMessage")]
		public static extern int RegisterWindowMessage(string lpString);
	}

	/// <summary>
	/// shell32 と gdi32 の呼び出し（VistaIcon のサムネイル作成）
	/// </summary>
	internal static class UnsafeNativeMethods
	{
		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		public static extern int SHCreateItemFromParsingName(
			[In, MarshalAs(UnmanagedType.LPWStr)] string pszPath,
			[In] IntPtr pbc,
			[In, MarshalAs(UnmanagedType.LPStruct)] Guid riid,
			[Out, MarshalAs(UnmanagedType.Interface, IidParameterIndex = 2)] out IShellItem ppv);
		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);
	}
}
