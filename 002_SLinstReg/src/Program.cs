/*
 * Adds or removes an application entry under one of three tab keys in the registry, driven by the
 * command-line arguments, and returns a result code as the process exit code. Main stores the
 * arguments in instargs, registers a window message and starts the utility with a quit flag. It
 * then calls SL_installReg, which runs the install or uninstall helper on HKEY_LOCAL_MACHINE and
 * then HKEY_CURRENT_USER, or on HKEY_CURRENT_USER alone when /CU is given. Entries are App00,
 * App01 and so on, counted by the tab key's AppListID_Count. Installs add at that count;
 * uninstalls move the last entry into the freed slot and renumber AppID and AppOrder. On success,
 * a registered message is posted to the settings manager window.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Diagnostics;
#endregion

namespace SLinstReg
{
    static class Program
    {
        #region using Constants define

        #region [Tab Numbers REG Define]
        /// <summary>
        /// Hive selectors passed to every registry helper. The number is also written as the prefix
        /// of each install.dat line, so 0 marks a machine-wide entry and 1 a per-user one.
        /// </summary>
        public const int HKey_LOCALMACHINE = 0; //HKEY_LOCAL_MACHINE
        public const int HKey_CURRENTUSER = 1; //HKEY_CURRENT_USER

        /// <summary>
        /// Tab keys chosen by tab number 0, 1 or 2 in the install and uninstall switches. Each
        /// holds the AppListID_Count and LastApp values and one App subkey per entry, under the
        /// same relative path in both hives.
        /// </summary>
        public const string REGKEY_SUBLCD_SETTING_HOME     = "Software\\SHARP\\SUBLCD\\Settings\\Home" ;
        public const string REGKEY_SUBLCD_SETTING_JISHO    = "Software\\SHARP\\SUBLCD\\Settings\\Jisho";
        public const string REGKEY_SUBLCD_SETTING_GAME     = "Software\\SHARP\\SUBLCD\\Settings\\Game";

        /// <summary>
        /// Values for one App subkey as SL_SetRegistryKeyApp writes them. appID, appOrder and
        /// appAddition are written only when a new key is added, so an update keeps the stored
        /// ones.
        /// </summary>
        public class appSetting
        {
            public string appName;
            public string appPath;
            public string appIcon;

            public int appEnabled;
            public int appID;
            public int appOrder;
            public int appAddition;
        }

        /// <summary>
        /// Tab numbers as given in the arguments; any other value makes both helpers return
        /// TABID_ERROR.
        /// </summary>
        public const int HOME_ID     = 0;
        public const int JISHO_ID    = 1;
        public const int GAME_ID     = 2;

        //-----------------Setting information Registry---------------
        public const string REG_APPID       = "AppID";
        /// <summary>
        /// Value names inside each App subkey. AppPath holds the executable path wrapped in double
        /// quotes, and lookups compare against that quoted form.
        /// </summary>
        public const string REG_APPNAME     = "AppName";
        public const string REG_APPPATH     = "AppPath";
        public const string REG_APPICON     = "AppIcon";
        public const string REG_APPORDER    = "AppOrder";
        public const string REG_APPENABLED  = "AppEnabled";
        /// <summary>
        /// Nonzero only on entries this program created. A matching entry with 0 here is treated as
        /// not owned, so uninstall leaves it alone and install adds a fresh key beside it.
        /// </summary>
        public const string REG_AppAddition = "AppAddition";  //追加フラグレジストリ
        /// <summary>
        /// DWORD on the tab key giving the number of App subkeys, which is also the index of the
        /// next new key; a missing value reads as 0.
        /// </summary>
        public const string REG_AppListID_Count = "AppListID_Count";

        /// <summary>
        /// DWORD on the tab key holding an AppID. Uninstall deletes it when that app is removed and
        /// lowers it when a smaller AppID is removed, so it keeps naming the same entry.
        /// </summary>
        public const string REG_LASTAPP = "LastApp";
        public const string APP_DELETED = "Deleted";

        public const int APP_DISABLED = 0;
        public const int DELETED_ORDER = 65535;

        /// <summary>
        /// Message number set by RegisterWindowMessage in Main; it stays 0 until Main runs, and it
        /// is what gets posted after a successful change.
        /// </summary>
        public static int SLMgr_Msg = 0;

        /// <summary>
        /// Windows hands the same message number to every process that registers this string, so
        /// the receiving window can recognise the post.
        /// </summary>
        public const string SLMgr_WMString_Set = "SHARP_SUBLCD_SETTING_CHANGE_MSG";
        /// <summary>
        /// Window class that FindWindow looks up to locate the receiver of the change notice.
        /// </summary>
        public const string SLMgr_WndClass = "SLMGR WndClass";
        #endregion

        #region [Result Code Define]
        /// <summary>
        /// Codes returned by the helpers and, through Main, as the process exit code. An install
        /// returns the first non-OK code from the machine pass or the user pass.
        /// </summary>
        public const int RESULT_OK              = 0x00;
        public const int ARGS_ERROR             = 0x01;
        public const int TABID_ERROR            = 0x02;
        public const int REG_ERROR              = 0x03;
        public const int FileRead_ERROR         = 0x04;
        public const int FileWrite_ERROR        = 0x05;
        public const int RESULT_ERROR           = 0x06;
        #endregion

        #region [Installer Launch-Flag Define]

        /// <summary>
        /// The first argument selects the action, and any other first argument gives ARGS_ERROR.
        /// /CU, when present as the last argument, limits the work to HKEY_CURRENT_USER.
        /// </summary>
        public const string FLAG_INSTALL = "/install";
        public const string FLAG_UNINSTALL = "/uninstall";
        public const string FLAG_CU = "/CU";
        #endregion

        #region [USB_Mgr_Utility_Define]

        /// <summary>
        /// HKEY_LOCAL_MACHINE key whose InstallPath value locates the utility executable.
        /// </summary>
        public const string REGKEY_SUBLCD_Installer = "Software\\SHARP\\SUBLCD";                   // SUBLCD Installer Directry

        /// <summary>
        /// Filled by GetInstallPath when the class is first initialised, before Main runs, so a
        /// later registry change in the same process does not alter it.
        /// </summary>
        public static string SUBLCD_UTILITY_PATH = GetInstallPath();             // SUBLCD Installer InstallPath

        public const string REG_SubLCDappPath = "InstallPath";
        /// <summary>
        /// Argument passed to the utility when Main starts it.
        /// </summary>
        public const string UTILITY_QUIT = "/quit";
        #endregion





        #endregion

        #region using Function define

        /// <summary>
        /// Each of these Win32 calls is used once: RegisterWindowMessage in Main, and FindWindow
        /// and PostMessage at the end of SL_installReg.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage")]
        public static extern int RegisterWindowMessage(string pString);

        /// <summary>
        /// Passing null as the window name matches any title; the result is IntPtr.Zero when no
        /// window of the class exists.
        /// </summary>
        [DllImport("user32.dll", SetLastError = false)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Queues the message and returns without waiting for the target to handle it.
        /// </summary>
        [DllImport("user32.dll", SetLastError = false)]
        public static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        #endregion

        /// <summary>
        /// Arguments kept for all helpers. Install reads [1] as the directory for install.dat and
        /// [3], [4] and [5] as name, executable and icon, so those helpers assume the /install
        /// layout.
        /// </summary>
        public static string[] instargs;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            instargs = args;
            //Application Message Code SLMgr_WMString_Set
            SLMgr_Msg = RegisterWindowMessage(SLMgr_WMString_Set);

            //USB-Mgr utility Kill
            try
            {
                // Starts the utility with /quit and continues at once without waiting for it to
                // exit; a missing executable or other start failure is ignored.
                Process.Start(SUBLCD_UTILITY_PATH, UTILITY_QUIT);
            }
            catch
            {
            }

            // The helper's result code becomes the process exit code.
            return SL_installReg();
        }

        #region [Function: SL_installReg]

        /// <summary>
        /// Dispatches on instargs[0] and returns a result code. result stays RESULT_ERROR when
        /// there are no arguments or when a helper throws, because the outer catch returns it
        /// unchanged.
        /// </summary>
        private static int SL_installReg()
        {
            int result = Program.RESULT_ERROR;

            try
            {
                //args0= /install
                // args1= TempPath
                //args2 = Tab Number(Home=0,jisho=1,game=2)
                //args3 = アプリ名
                //args4 = アプリ実行ファイル
                //args5 = アイコン
                //args6 = /CU(current user登録がない場合、略す)

                if (instargs.Length != 0)
                {
                    // Stays empty unless a /CU argument is present; both helpers and FileWrite
                    // compare it against FLAG_CU.
                    string flagCU="";
                    int tabID = 0;
                    if (instargs[0] == Program.FLAG_INSTALL)
                    {
                        //引数は６個、/CU指定の場合は７個
                        if (instargs.Length == 6 || instargs.Length == 7)
                        {
                            // Starts as RESULT_ERROR, so when /CU skips the machine pass, only the
                            // flagCU test below lets the user pass run.
                            int ret1 = RESULT_ERROR;
                            try
                            {
                                // A tab argument that does not parse leaves tabID at 0,
                                // which selects the Home tab rather than reporting TABID_ERROR.
                                tabID = System.Convert.ToInt32(instargs[2]);
                            }
                            catch
                            {
                            }

                            try
                            {
                                // The seventh argument, /CU, is optional. When it is absent, the
                                // exception leaves flagCU empty, and both hives are processed.
                                flagCU = instargs[6];
                            }
                            catch
                            {
                            }

                            // Without /CU, the machine hive is written first and the user hive
                            // only if that succeeds. For example, a REG_ERROR from
                            // HKEY_LOCAL_MACHINE is returned as is, and HKEY_CURRENT_USER is left
                            // untouched.
                            if (flagCU != Program.FLAG_CU) 
                            {
                                ret1 = SL_InstallRegistryKeyApp(tabID, Program.HKey_LOCALMACHINE, flagCU);
                            }
                            if (ret1 == Program.RESULT_OK || flagCU == Program.FLAG_CU)
                            {
                                int ret2 = SL_InstallRegistryKeyApp(tabID, Program.HKey_CURRENTUSER, flagCU);
                                if (ret2 == Program.RESULT_OK)
                                {
                                    result = Program.RESULT_OK;
                                }
                                else
                                {
                                    // An error here returns without posting the notification,
                                    // while the machine pass's entry stays written.
                                    return ret2;
                                }
                            }
                            else
                            {
                                return ret1;
                            }
                        }
                        else
                        {
                            // Install needs exactly six arguments, or seven with the flag; other
                            // counts are rejected before any registry access. A seventh argument
                            // other than /CU is accepted and treated as if absent.
                            return Program.ARGS_ERROR;
                        }
                    }
                    else if (instargs[0] == Program.FLAG_UNINSTALL)
                    {
                        try
                        {
                            // Uninstall layout: [1] tab number, [2] executable path, optional [3]
                            // /CU. An unparsable tab number leaves tabID at 0, as in the install
                            // branch.
                            tabID = System.Convert.ToInt32(instargs[1]);
                        }
                        catch
                        {
                        }
                        try
                        {
                            // A missing fourth argument leaves flagCU empty, so both hives are
                            // processed.
                            flagCU = instargs[3];
                        }
                        catch
                        {
                        }

                        int ret1 = RESULT_ERROR;
                        if (flagCU != Program.FLAG_CU) 
                        {
                            // With fewer than three arguments, reading instargs[2] throws, and the
                            // outer catch returns RESULT_ERROR.
                            ret1 = SL_UninstallRegistryKeyApp(tabID, instargs[2], Program.HKey_LOCALMACHINE);
                        }
                        if (ret1 == Program.RESULT_OK || flagCU == Program.FLAG_CU) 
                        {
                            int ret2 = SL_UninstallRegistryKeyApp(tabID, instargs[2], Program.HKey_CURRENTUSER);
                            if (ret2 == Program.RESULT_OK)
                            {
                                result = Program.RESULT_OK;
                            }
                            else
                            {
                                return ret2;
                            }
                        }
                        else
                        {
                            return ret1;
                        }
                    }
                    else
                    {
                        return Program.ARGS_ERROR;
                    }

                    //SubLCD_SettingManager: Installed send invoke SettingChanges
                    try
                    {
                        // Reached only after every requested pass succeeds, since each failure
                        // returns earlier. Failures to find the window or post are ignored, and
                        // result stays RESULT_OK.
                        IntPtr target = FindWindow(SLMgr_WndClass, null);
                        PostMessage(target, SLMgr_Msg, IntPtr.Zero, IntPtr.Zero);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        #region [Function: SL_InstallRegistryKeyApp]

        /// <summary>
        /// ファイルインストールレジストリの登録を行います。
        /// </summary>
        /// <returns></returns>
        private static int SL_InstallRegistryKeyApp(int TabID,int HKey,string flagCU)
        {
            Program.appSetting appSetting_temp = new appSetting();
            string Regkey_SUBLCD_Setting_temp = "";
            string RegKeyName = "";

            try
            {
                #region [TabIDからReg_Keyを求める]

                // Maps the tab number to its key path; numbers outside 0 to 2 stop here before the
                // registry is touched.
                switch (TabID)
                {
                    case HOME_ID:
                        {
                            Regkey_SUBLCD_Setting_temp = REGKEY_SUBLCD_SETTING_HOME;   //Home Key 
                            break;
                        }

                    case JISHO_ID:
                        {
                            Regkey_SUBLCD_Setting_temp = REGKEY_SUBLCD_SETTING_JISHO; //Jisho Key 
                            break;
                        }

                    case GAME_ID:
                        {
                            Regkey_SUBLCD_Setting_temp = REGKEY_SUBLCD_SETTING_GAME; //Game Key 
                            break;
                        }

                    default:
                        {
                            return Program.TABID_ERROR;  // TabID > 2
                        }
                }

                #endregion

                // Looks for an App subkey whose AppPath equals the quoted executable path. A true
                // return with a non-empty name means an entry this program added already exists.
                // An entry with AppAddition 0 yields false and falls through to adding a new key.
                bool addedByHelper = SL_GetRegistryKeyAppListID(Regkey_SUBLCD_Setting_temp, ('"' + instargs[4] + '"'), HKey, out RegKeyName);
                //RegKeyName=AppList下のＡｐｐ＊
                if (!string.IsNullOrEmpty(RegKeyName))
                {
                    if (addedByHelper==true)
                    {
                        #region [appリストを登録されました。]
                        //現在から一応既存ファイルを存在すれば、登録者として、更新を行なうだけ、
                        appSetting_temp.appID = 0;
                        // Because addFlag is false below, these zero ID and order values are never
                        // written. The existing AppID, AppOrder and AppAddition are kept, and only
                        // enabled state, name, path and icon are refreshed.
                        appSetting_temp.appOrder = 0;
                        appSetting_temp.appEnabled = 1;
                        appSetting_temp.appName = instargs[3];
                        appSetting_temp.appPath = '"' + instargs[4] + '"';
                        appSetting_temp.appIcon = instargs[5];

                        if (!SL_SetRegistryKeyApp(Regkey_SUBLCD_Setting_temp + "\\" + RegKeyName, appSetting_temp, HKey, false))
                        {
                            return Program.REG_ERROR;
                        }
                        // Records the existing key path in install.dat, so the file reflects this
                        // pass even when no new key was made.
                        if (!FileWrite(Regkey_SUBLCD_Setting_temp + "\\" + RegKeyName, HKey, flagCU))
                        {
                            return Program.FileWrite_ERROR;
                        }
                        return Program.RESULT_OK;
                        #endregion
                    }
                }

                #region [appリストを登録されていない場境合、新規追加が行います]
                //appリストを登録されていなく、また既存ファイルも存在なし、
                //--------------[[計算值得登录id]]---------------------------
                int appListId = SL_GetRegistryKeyAppListID_Count(Regkey_SUBLCD_Setting_temp, HKey);
                //新規追加は以下のid値と登録さ
                //--------------[[计算值得登录的键名]]---------------------------
                string new_appListId = appListId.ToString();
                // Key names use at least two digits: a count of 3 gives App03, 12 gives App12 and
                // 105 gives App105, matching the names uninstall computes.
                if (new_appListId.Length == 1)
                {
                    new_appListId = "0" + new_appListId;
                }
                string new_RegKeyName = Regkey_SUBLCD_Setting_temp + "\\App" + new_appListId;

                // A new entry takes the current count as both AppID and AppOrder. With App00 to
                // App02 present and the count at 3, it becomes App03 with ID 3 and order 3, placed
                // last.
                appSetting_temp.appID = appListId;
                appSetting_temp.appOrder = appListId;
                appSetting_temp.appEnabled = 1;
                appSetting_temp.appName = instargs[3];
                appSetting_temp.appPath = '"' + instargs[4] + '"';
                appSetting_temp.appIcon = instargs[5];
                // Marks the key as created here, which is what later lets uninstall find and
                // remove it.
                appSetting_temp.appAddition = 1;

                if (!SL_SetRegistryKeyApp(new_RegKeyName, appSetting_temp, HKey, true))
                {
                    return Program.REG_ERROR;
                }
                if (!FileWrite(new_RegKeyName, HKey, flagCU))
                {
                    return Program.FileWrite_ERROR;
                }
                // The count is raised only after the key and install.dat are both written. If
                // either fails, the count keeps its old value, so the next install uses the same
                // slot and overwrites that key's values.
                appListId++;
                if (!SL_SetRegistryKeyAppListID_Count(Regkey_SUBLCD_Setting_temp, appListId, HKey))
                {
                    return Program.REG_ERROR;
                }
               #endregion
               
            }
            catch
            {
                // Any exception, such as a failure to create or open a key in a helper, becomes
                // RESULT_ERROR.
                return Program.RESULT_ERROR;
            }
            return Program.RESULT_OK;
        }

        #endregion

        #region [Function: SL_GetRegistryKeyAppListID_Count]

        /// <summary>
        /// APP一覧数の取得を行います。
        /// </summary> <returns></returns>
        private static int SL_GetRegistryKeyAppListID_Count(string Regkey_SUBLCD_Setting_temp, int HKey)
        {
            // Stays 0 when the tab key or the value is missing, because the null key or null value
            // cast to int throws and is swallowed. The first install on a fresh tab therefore
            // creates App00.
            int result = 0;
            try
            {
                RegistryKey regKey = null;
                if (HKey == Program.HKey_CURRENTUSER)
                {
                    regKey = Registry.CurrentUser.OpenSubKey(Regkey_SUBLCD_Setting_temp);
                    result = (int)regKey.GetValue(REG_AppListID_Count);
                    regKey.Close();
                }
                else if (HKey == Program.HKey_LOCALMACHINE)
                {
                    regKey = Registry.LocalMachine.OpenSubKey(Regkey_SUBLCD_Setting_temp);
                    result = (int)regKey.GetValue(REG_AppListID_Count);
                    regKey.Close();
                }
            }
            catch
            {
            }
            return result;
        }

        #endregion

        #region [Function: SL_SetRegistryKeyAppListID_Count]

        /// <summary>
        /// APP一覧数の設定を行います。
        /// </summary>
        /// <param name="Regkey_SUBLCD_Setting_temp"></param>
        /// <param name="appListID_Count"></param>
        /// <param name="HKey"></param>
        /// <returns></returns>
        private static bool SL_SetRegistryKeyAppListID_Count(string Regkey_SUBLCD_Setting_temp, int appListID_Count, int HKey)
        {

            // CreateSubKey opens the tab key for writing, creating it if needed, and the count is
            // stored as a DWORD. Only a SetValue failure returns false; an exception from
            // CreateSubKey reaches the caller's catch.
            RegistryKey result = null;
            if (HKey == Program.HKey_CURRENTUSER)
            {
                result = Registry.CurrentUser.CreateSubKey(Regkey_SUBLCD_Setting_temp);

                try
                {
                    result.SetValue(REG_AppListID_Count, appListID_Count, RegistryValueKind.DWord);
                }
                catch
                {
                    return false;
                }
            }
            else if (HKey == Program.HKey_LOCALMACHINE)
            {
                result = Registry.LocalMachine.CreateSubKey(Regkey_SUBLCD_Setting_temp);

                try
                {
                    result.SetValue(REG_AppListID_Count, appListID_Count, RegistryValueKind.DWord);
                }
                catch
                {
                    return false;
                }
            }

            result.Close();
            return true;
        }

        #endregion

        #region [Function:SL_SetRegistryKeyApp]

        /// <summary>
        /// 各アプリ値の設定を行います。
        /// </summary>
        /// <param name="Regkey_SUBLCD_Setting_App_temp"></param>
        /// <param name="appSetting_set"></param>
        /// <param name="HKey"></param>
        /// <param name="addFlag"></param>
        /// <returns></returns>
        private static bool SL_SetRegistryKeyApp(string Regkey_SUBLCD_Setting_App_temp, appSetting appSetting_set, int HKey,bool addFlag)
        {
            // Opens or creates the App key for writing in the chosen hive; an exception here
            // reaches the caller's catch.
            RegistryKey regKey = null;
            if (HKey == Program.HKey_CURRENTUSER)
            {
                regKey = Registry.CurrentUser.CreateSubKey(Regkey_SUBLCD_Setting_App_temp);
            }
            else if (HKey == Program.HKey_LOCALMACHINE)
            {
                regKey = Registry.LocalMachine.CreateSubKey(Regkey_SUBLCD_Setting_App_temp);
            }

            // New keys get AppID, AppOrder and AppAddition. Only a failed AppID write makes the
            // method return false; every later write ignores its own failure.
            if (addFlag == true)
            {
                //Addning
                #region<<AppID;>>

                try
                {
                    regKey.SetValue(REG_APPID, appSetting_set.appID, RegistryValueKind.DWord);
                }
                catch
                {
                    return false;
                }
                #endregion

                #region<<AppOrder;>>
                try
                {
                    regKey.SetValue(REG_APPORDER, appSetting_set.appOrder, RegistryValueKind.DWord);
                }
                catch
                {
                }

                #endregion

                #region<<AppAddition;>>
                try
                {
                    regKey.SetValue(REG_AppAddition, appSetting_set.appAddition, RegistryValueKind.DWord);
                }
                catch
                {
                }

                #endregion
            }

            #region<<AppEnabled;>>
            // Written on every call, so an update replaces enabled state, name, quoted path and
            // icon while leaving the identity values alone.
            try
            {
                regKey.SetValue(REG_APPENABLED, appSetting_set.appEnabled, RegistryValueKind.DWord);
            }
            catch
            {
            }
            #endregion

            #region<<AppName;>>
            try
            {
                regKey.SetValue(REG_APPNAME, appSetting_set.appName, RegistryValueKind.String);
            }
            catch
            {
            }
            #endregion

            #region<<AppPath;>>
            try
            {
                regKey.SetValue(REG_APPPATH, appSetting_set.appPath, RegistryValueKind.String);
            }
            catch
            {
            }
            #endregion

            #region<<AppIcon;>>
            try
            {
                regKey.SetValue(REG_APPICON, appSetting_set.appIcon, RegistryValueKind.String);
            }
            catch
            {
            }
            #endregion

            regKey.Close();
            return true;
        }

        #endregion
        #endregion

        #region [Function: SL_UninstallRegistryKeyApp]

        /// <summary>
        /// APPファイルインストールレジストリ削除
        /// </summary>
        /// <param name="tabID"></param>
        /// <param name="appPath"></param>
        /// <param name="HKey"></param>
        private static int SL_UninstallRegistryKeyApp(int tabID, string appPath,int HKey)
        {
            // Nothing in this method catches exceptions except the LastApp step. A missing key or
            // value therefore reaches SL_installReg, whose outer catch returns RESULT_ERROR.
            string RegKeyName = "";
            string Regkey_SUBLCD_Setting="";
            #region [TabIDからReg_Keyを求める]

            switch (tabID)
            {
                case HOME_ID:
                    {
                        Regkey_SUBLCD_Setting = REGKEY_SUBLCD_SETTING_HOME;   //Home Key 
                        break;
                    }

                case JISHO_ID:
                    {
                        Regkey_SUBLCD_Setting = REGKEY_SUBLCD_SETTING_JISHO; //Jisho Key 
                        break;
                    }

                case GAME_ID:
                    {
                        Regkey_SUBLCD_Setting = REGKEY_SUBLCD_SETTING_GAME; //Game Key 
                        break;
                    }

                default:
                    {
                        return Program.TABID_ERROR;  // TabID > 2
                    }
            }

            #endregion

            // Only an entry with a matching quoted path and nonzero AppAddition is removed. No
            // match, or an AppAddition of 0, skips everything and still returns RESULT_OK.
            bool addedByHelper = SL_GetRegistryKeyAppListID(Regkey_SUBLCD_Setting, ('"' + appPath + '"'), HKey, out RegKeyName);

            //RegKeyName=AppList下のＡｐｐ＊
            if (!string.IsNullOrEmpty(RegKeyName))
            {
                if (addedByHelper == true)
                {
                    //registry key name established app* , then delete appID and appAddition
                    RegistryKey regKey = null;
                    if (HKey == Program.HKey_CURRENTUSER)
                    {
                        regKey = Registry.CurrentUser.OpenSubKey(Regkey_SUBLCD_Setting + "\\" + RegKeyName);
                    }
                    else if (HKey == Program.HKey_LOCALMACHINE)
                    {
                        regKey = Registry.LocalMachine.OpenSubKey(Regkey_SUBLCD_Setting + "\\" + RegKeyName);
                    }

                    // The removed entry's AppID and AppOrder drive the renumbering below.
                    int appID = (int)regKey.GetValue(REG_APPID);
                    int appOrder = (int)regKey.GetValue(REG_APPORDER);
                    regKey.Close();

                    if (HKey == Program.HKey_CURRENTUSER)
                    {
                        regKey = Registry.CurrentUser.CreateSubKey(Regkey_SUBLCD_Setting);
                    }
                    else if (HKey == Program.HKey_LOCALMACHINE)
                    {
                        regKey = Registry.LocalMachine.CreateSubKey(Regkey_SUBLCD_Setting);
                    }

                    // The count is lowered before any key is deleted, and the new value is also
                    // the index of the current last key. With App00 to App04 and a count of 5, the
                    // count becomes 4 and the last key is App04.
                    int appListId = (int)regKey.GetValue(REG_AppListID_Count) - 1;
                    regKey.SetValue(REG_AppListID_Count, appListId, RegistryValueKind.DWord);

                    try
                    {
                        // A LastApp equal to the removed ID is deleted, and a larger one is
                        // lowered by one to follow the renumbering; removing ID 1 turns LastApp 3
                        // into 2. A missing LastApp throws here and is skipped.
                        int lastAPP = (int)regKey.GetValue(REG_LASTAPP);
                        if (lastAPP == appID)
                        {
                            regKey.DeleteValue(REG_LASTAPP);
                        }
                        else if (appID < lastAPP)
                        {
                            lastAPP--;
                            regKey.SetValue(REG_LASTAPP, lastAPP, RegistryValueKind.DWord);
                        }
                    }
                    catch
                    {
                    }

                    // Built with the same two-digit rule as install, so the name matches an
                    // existing key.
                    string lastKeyName = "App" + appListId.ToString();
                    if (appListId < 10)
                    {
                        lastKeyName = "App0" + appListId.ToString();
                    }

                    regKey.Close();
                    // The removed entry's key is deleted first; when it was itself the last key,
                    // nothing else moves.
                    if (HKey == Program.HKey_CURRENTUSER)
                    {
                        Registry.CurrentUser.DeleteSubKey(Regkey_SUBLCD_Setting + "\\" + RegKeyName);
                    }
                    else if (HKey == Program.HKey_LOCALMACHINE)
                    {
                        Registry.LocalMachine.DeleteSubKey(Regkey_SUBLCD_Setting + "\\" + RegKeyName);
                    }

                    // Keeps names contiguous by recreating the removed name and copying the last
                    // key's values into it, then deleting the last key. Removing App01 of App00 to
                    // App04 moves App04's values into App01. Only DWORD and string values are
                    // copied, and a value that fails to copy is skipped.
                    if (lastKeyName != RegKeyName)
                    {
                        //RegKeyName= *旧key名,lastKeyName=最終key名
                        RegistryKey lastKey = null;
                        RegistryKey movedKey = null;
                        if (HKey == Program.HKey_CURRENTUSER)
                        {
                            movedKey = Registry.CurrentUser.CreateSubKey(Regkey_SUBLCD_Setting + "\\" + RegKeyName);
                            lastKey = Registry.CurrentUser.OpenSubKey(Regkey_SUBLCD_Setting + "\\" + lastKeyName);
                        }
                        else if (HKey == Program.HKey_LOCALMACHINE)
                        {
                            movedKey = Registry.LocalMachine.CreateSubKey(Regkey_SUBLCD_Setting + "\\" + RegKeyName);
                            lastKey = Registry.LocalMachine.OpenSubKey(Regkey_SUBLCD_Setting + "\\" + lastKeyName);
                        }

                        string[] lastKeyName_Data = lastKey.GetValueNames();
                        foreach (string ItemName in lastKeyName_Data)
                        {
                            Microsoft.Win32.RegistryValueKind vType = lastKey.GetValueKind(ItemName);
                            if (RegistryValueKind.DWord == vType)
                            {
                                try
                                {
                                    int ItemSetInt = (int)lastKey.GetValue(ItemName);
                                    movedKey.SetValue(ItemName, ItemSetInt, RegistryValueKind.DWord);
                                }
                                catch
                                {
                                }
                            }
                            else if (RegistryValueKind.String == vType)
                            {
                                try
                                {
                                    string ItemSetString = (string)lastKey.GetValue(ItemName);
                                    movedKey.SetValue(ItemName, ItemSetString, RegistryValueKind.String);
                                }
                                catch
                                {
                                }
                            }
                        }

                        lastKey.Close();
                        movedKey.Close();
                        if (HKey == Program.HKey_CURRENTUSER)
                        {
                            Registry.CurrentUser.DeleteSubKey(Regkey_SUBLCD_Setting + "\\" + lastKeyName);
                        }
                        else if (HKey == Program.HKey_LOCALMACHINE)
                        {
                            Registry.LocalMachine.DeleteSubKey(Regkey_SUBLCD_Setting + "\\" + lastKeyName);
                        }
                    }

                    if (HKey == Program.HKey_CURRENTUSER)
                    {
                        regKey = Registry.CurrentUser.OpenSubKey(Regkey_SUBLCD_Setting);
                    }
                    else if (HKey == Program.HKey_LOCALMACHINE)
                    {
                        regKey = Registry.LocalMachine.OpenSubKey(Regkey_SUBLCD_Setting);
                    }

                    // Every remaining subkey, the moved one included, has AppID and AppOrder
                    // lowered by one when above the removed values. Continuing the example, if
                    // App01 had ID 1, the moved entry's ID 4 becomes 3 and IDs 2 and 3 become 1
                    // and 2, leaving IDs 0 to 3.
                    string[] RegKeyNameTemp = regKey.GetSubKeyNames();

                    RegistryKey appKey = null;
                    //RegKeyName=「上位Key名のApp*値を変更取得する
                    foreach (string regTemp in RegKeyNameTemp)
                    {
                        if (HKey == Program.HKey_CURRENTUSER)
                        {
                            // CreateSubKey gives write access to each subkey. A subkey lacking
                            // AppID or AppOrder makes the cast throw, ending the method with an
                            // exception.
                            appKey = Registry.CurrentUser.CreateSubKey(Regkey_SUBLCD_Setting + "\\" + regTemp);
                        }
                        else if (HKey == Program.HKey_LOCALMACHINE)
                        {
                            appKey = Registry.LocalMachine.CreateSubKey(Regkey_SUBLCD_Setting + "\\" + regTemp);
                        }

                        int appIDTemp = (int)appKey.GetValue(REG_APPID);
                        if (appID < appIDTemp)
                        {
                            appIDTemp--;
                            appKey.SetValue(REG_APPID, appIDTemp, RegistryValueKind.DWord);
                        }
                        int appOrderTemp = (int)appKey.GetValue(REG_APPORDER);
                        if (appOrder < appOrderTemp)
                        {
                            appOrderTemp--;
                            appKey.SetValue(REG_APPORDER, appOrderTemp, RegistryValueKind.DWord);
                        }
                        appKey.Close();
                    }

                    regKey.Close();
                }
            }
            return Program.RESULT_OK;
        }

        #region [Function: GetInstallPath]

        /// <summary>
        /// Runs during type initialisation through the SUBLCD_UTILITY_PATH field initializer.
        /// </summary>
        public static string GetInstallPath()
        {
            // This path is returned as-is only when the registry lookup fails before the
            // assignment.
            string InstallPath = @"C:\Program Files\SHARP\SubLCD\SubLcdUtility.exe";           // SUBLCD Installer InstallPath

            RegistryKey regKey = null;
            try
            {
                regKey = Registry.LocalMachine.OpenSubKey(REGKEY_SUBLCD_Installer);
                // The stored InstallPath is joined to the file name with no separator added, so it
                // must already end with a backslash.
                InstallPath = (string)regKey.GetValue(REG_SubLCDappPath);

                // If the key exists but has no InstallPath value, the null string concatenates to
                // just the bare file name.
                InstallPath += @"SubLcdUtility.exe";

                regKey.Close();
            }
            catch
            {
            }

            return InstallPath;
        }

        #endregion
        #endregion

        #region Function　SL_GetRegistryKeyAppListID

        /// <summary>
        /// <<入力項目>> HKey： CURRENTUSER or LOCALMACHINE
        /// <<入力項目>> Regkey_SUBLCD_Setting_temp： 設定レジストリの登録キー
        /// <<入力項目>> appPath： 登録アプリケーションの実行ファイル名
        /// <<出力項目>> RegKeyName： 登録されているアプリケーションのレジストリ登録キー
        /// <<戻り値>> 見つからなかった場合、trueを返します。
        /// 　　　　　見つかったアプリケーションの追加フラグが0の場合、falseを返します。
        /// </summary>
        /// <returns></returns>
        private static bool SL_GetRegistryKeyAppListID(string Regkey_SUBLCD_Setting_temp, string appPath, int HKey, out string RegKeyName)
        {
            RegistryKey regKey = null;
            RegistryKey regKey2 = null;
            string appPath_temp;
            RegKeyName = "";
            // Returns true unless a match is found whose AppAddition is 0 or missing. RegKeyName
            // stays empty when nothing matches, which is why callers check the name before using
            // the flag.
            bool result = true;

            if (HKey == Program.HKey_CURRENTUSER)
            {
                regKey = Registry.CurrentUser.OpenSubKey(Regkey_SUBLCD_Setting_temp);
            }
            else if (HKey == Program.HKey_LOCALMACHINE)
            {
                regKey = Registry.LocalMachine.OpenSubKey(Regkey_SUBLCD_Setting_temp);
            }

            // A missing tab key skips the search, leaving an empty name and true.
            if (regKey != null)
            {
                try
                {

                    // Subkeys are scanned in the order the registry returns them. The first whose
                    // AppPath equals the quoted path exactly, by case-sensitive ordinal
                    // comparison, ends the scan.
                    string[] subKeyNames = regKey.GetSubKeyNames();
                    foreach (string subKeyName in subKeyNames)
                    {
                        if (HKey == Program.HKey_CURRENTUSER)
                        {
                            regKey2 = Registry.CurrentUser.OpenSubKey(Regkey_SUBLCD_Setting_temp + "\\" + subKeyName);
                        }
                        else
                        {
                            regKey2 = Registry.LocalMachine.OpenSubKey(Regkey_SUBLCD_Setting_temp + "\\" + subKeyName);
                        }
                        appPath_temp = "";
                        try
                        {
                            // A missing AppPath gives null, which never equals the search path.
                            appPath_temp = (string)regKey2.GetValue(REG_APPPATH);
                        }
                        catch
                        {
                        }
                        int appAddition_temp = 0;
                        try
                        {
                            // A missing or non-DWORD AppAddition leaves 0, so such an entry is
                            // treated as not added by this program.
                            appAddition_temp = (int)regKey2.GetValue(REG_AppAddition);
                        }
                        catch
                        {
                        }
                        regKey2.Close();


                        if (appPath_temp == appPath)
                        {
                            RegKeyName = subKeyName;
                            if (appAddition_temp != 0)
                            {
                                break;
                            }

                            result = false;
                            break;
                        }
                    }
                }
                catch
                {
                }

                regKey.Close();

            }
            return result;
        }

        #endregion

        #region [Function: FileWrite]

        /// <summary>
        /// アプリのファイルインストールを書き込みを行います。
        /// </summary>
        /// <returns></returns>
        private static bool FileWrite(string Regkey_install, int HKey,string flagCU)
        {
            // install.dat sits in the directory given as the second argument; each line is the
            // hive number, a colon and the key path.
            string path = instargs[1] + @"\install.dat";

            try
            {
                System.IO.StreamWriter sw;
                // The machine pass, or a /CU user pass, starts a new file, and a user pass without
                // /CU appends. A normal install therefore leaves a 0: line followed by a 1: line,
                // while /CU leaves only the 1: line.
                if (HKey == Program.HKey_LOCALMACHINE || flagCU == Program.FLAG_CU)
                {
                    sw = new System.IO.StreamWriter(path, false);
                }
                else
                {
                    sw = new System.IO.StreamWriter(path, true);
                }
                sw.WriteLine(HKey + ":" + Regkey_install);
                sw.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion

        #region [Function :FileRead]

        /// <summary>
        /// アプリのファイルインストール情報を読み込みを行います。
        /// </summary>
        /// <param name="HKey"></param>
        /// <returns></returns>
        private static string FileRead(int HKey)
        {
            string result = "";
            // The prefix to search for, such as 1: for the current user; Contains matches it
            // anywhere in a line.
            string temp = HKey + ":";

            string path = instargs[1] + @"\install.dat";

            try
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(path);
                try
                {
                    // Stops at the first matching line or at the end of the stream. When nothing
                    // matches, result holds the last line read and fails the check below.
                    while (!(result = sr.ReadLine()).Contains(temp))
                    {
                        if (sr.Peek() == -1)
                        {
                            break;
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    sr.Close();
                }

                if (result.Contains(temp))
                {
                    // Drops the two-character prefix, which fits the single-digit hive numbers 0
                    // and 1, so a line like 1:Key becomes Key.
                    result = result.Remove(0, 2);
                }
                else
                {
                    result = "";
                }

            }
            catch
            {
            }

            // A missing file leaves the empty string. An empty file makes ReadLine return null,
            // and that null is what gets returned.
            return result;
        }

        #endregion

    }
}
