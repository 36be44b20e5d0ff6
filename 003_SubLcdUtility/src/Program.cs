/*
 * Keeps one running copy of the utility window by means of a named mutex: the first process to own
 * the mutex shows the form, and a later launch finds that earlier process by executable path and
 * either kills it on /quit or restores and focuses its window.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace SubLcdUtility
{
	static class Program
	{
		const string MUTEX_NAME = "SubLcdUtility";
		const string QUIT_COMMAND = "/quit";
		static Mutex mutex;

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static int Main(string[]args)
		{
			mutex = new Mutex(false, MUTEX_NAME);
			// A zero timeout only tests ownership; false means another process already holds the
			// mutex.
			if(mutex.WaitOne(0, false))
			{
				// Any argument, /quit included, ends a first instance at once without showing a
				// window.
				if(args.Length > 0)
					return 0;
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new utility());
				mutex.ReleaseMutex();
			}
			else
			{
				try
				{
					WakeupWindow(args);
				}
				catch {}
			}
			mutex.Close();
			return 0;
		}

		static bool WakeupWindow(string[]args)
		{
			bool ret;
			Process current = Process.GetCurrentProcess();
			Process[]processes = Process.GetProcessesByName(current.ProcessName);
			Process target = null;
			foreach(Process proc in processes)
			{
				// The path check skips unrelated processes that share the process name; one whose
				// module can't be read (another user's) is skipped too.
				try
				{
					if(proc.Id != current.Id && proc.MainModule.FileName == current.MainModule.FileName)
					{
						target = proc;
						break;
					}
				}
				catch {}
			}
			if(target != null)
			{
				if(args.Length > 0 && args[0] == QUIT_COMMAND)
				{
					target.Kill();
					return true;
				}
				// Restoring before SetForegroundWindow brings a minimized window back on screen;
				// the returned flag reports whether focusing succeeded.
				if(Win32API.IsIconic(target.MainWindowHandle))
					Win32API.ShowWindowAsync(target.MainWindowHandle, Win32API.ShowWindowEnum.SW_RESTORE);
				ret = Win32API.SetForegroundWindow(target.MainWindowHandle);
			}
			else
				ret = false;
			return ret;
		}
	}
}
