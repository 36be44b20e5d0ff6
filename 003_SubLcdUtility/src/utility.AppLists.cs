/*
 * Loads, shows, reorders, edits, adds, deletes and filters the per-tab item lists, whose entries
 * live in registry subkeys named App00, App01 and so on under each tab's key. Reads try
 * HKEY_CURRENT_USER first, then HKEY_LOCAL_MACHINE, then built-in defaults from Setting; every
 * write goes to HKEY_CURRENT_USER only. SL_Get_applist fills an appSetting array from the
 * registry, and SL_SetListView sorts that array and mirrors it into a ListView and ImageList.
 * Array position i, list item i and image i are kept in step, and the button handlers rely on
 * that. The per-tab count fields, tempSettingList, Cat_listCount and slsetting are shared form
 * state that these methods read and update. After a change is accepted, a message is posted to the
 * window of class Setting.SLMgr_WndClass.
 */
using Microsoft.Win32;
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SubLcdUtility
{
    public partial class utility : Form
    {
        /// <summary>
        /// Fills _appSetting_get for one App subkey. If both hives fail, it falls back to Setting
        /// defaults, or marks the entry as Setting.APP_DELETED so the list loaders skip it. _tabID
        /// and _appID are used only for the defaults.
        /// </summary>
        void SL_GetRegistryKeyApp(String _Regkey_SUBLCD_Setting_App, appSetting _appSetting_get, int _tabID, int _appID)
        {


            try
            {
                RegistryKey rKey = null;

                try
                {

                    // OpenSubKey returns null for a missing key, so the GetValue call below
                    // throws, and the catch block retries under LocalMachine.
                    rKey = Registry.CurrentUser.OpenSubKey(_Regkey_SUBLCD_Setting_App);


                    // AppID is the only value that must be present. A missing value unboxes null
                    // and throws, and a non-DWORD value throws too; either way the whole HKCU read
                    // is dropped in favour of HKLM.
                    _appSetting_get.appID = (Int32)rKey.GetValue(Setting.REG_APPID);

                    // Each optional value has its own try block, so one bad value does not stop
                    // the rest. A missing DWORD leaves the field as it was, while a missing string
                    // sets the field to null.
                    try
                    {
                        _appSetting_get.appName = (String)rKey.GetValue(Setting.REG_APPNAME);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appPath = (String)rKey.GetValue(Setting.REG_APPPATH);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appIcon = (String)rKey.GetValue(Setting.REG_APPICON);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appOrder = (Int32)rKey.GetValue(Setting.REG_APPORDER);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appEnabled = (Int32)rKey.GetValue(Setting.REG_APPENABLED);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appCategory = (Int32)rKey.GetValue(Setting.REG_APPCATEGORY);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appIconL = (String)rKey.GetValue(Setting.REG_APPICON_L);
                    }
                    catch
                    {
                    }
                    rKey.Close();

                }
                catch
                {
                    // Closes the HKCU key before rKey is reused for the LocalMachine key.
                    if (rKey != null) rKey.Close();
                    // Runs the same read sequence under LocalMachine. If this key is missing or
                    // has no valid AppID, control goes to the outer catch and the defaults are
                    // used.
                    rKey = Registry.LocalMachine.OpenSubKey(_Regkey_SUBLCD_Setting_App);

                    _appSetting_get.appID = (Int32)rKey.GetValue(Setting.REG_APPID);

                    try
                    {
                        _appSetting_get.appName = (String)rKey.GetValue(Setting.REG_APPNAME);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appPath = (String)rKey.GetValue(Setting.REG_APPPATH);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appIcon = (String)rKey.GetValue(Setting.REG_APPICON);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appOrder = (Int32)rKey.GetValue(Setting.REG_APPORDER);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appEnabled = (Int32)rKey.GetValue(Setting.REG_APPENABLED);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appCategory = (Int32)rKey.GetValue(Setting.REG_APPCATEGORY);
                    }
                    catch
                    {
                    }
                    try
                    {
                        _appSetting_get.appIconL = (String)rKey.GetValue(Setting.REG_APPICON_L);
                    }
                    catch
                    {
                    }
                    rKey.Close();
                }
            }
            catch
            {

                // Only IDs below the tab's default count have built-in defaults. For example, with
                // DEFAULT_LIST_NUM[_tabID] = 5, IDs 0 to 4 are rebuilt from defaults, while a
                // missing App07 becomes APP_DELETED.
                if (_appID < Setting.DEFAULT_LIST_NUM[_tabID])
                {
                    _appSetting_get.appName = Setting.GetDefaultValue(_tabID, _appID, "AppName");
                    // A default with an empty name means no item in that slot, so the entry is
                    // hidden like a deleted one.
                    if (String.IsNullOrEmpty(_appSetting_get.appName))
                    {
                        _appSetting_get.appName = Setting.APP_DELETED;
                    }
                    _appSetting_get.appPath = Setting.GetDefaultValue(_tabID, _appID, "AppPath");
                    _appSetting_get.appIcon = Setting.GetDefaultValue(_tabID, _appID, "AppIcon");

                    // These conversions are not wrapped in a try block, so a default that is not
                    // numeric throws out of this method to the caller.
                    _appSetting_get.appID = Convert.ToInt32(Setting.GetDefaultValue(_tabID, _appID, "AppID"));
                    _appSetting_get.appOrder = Convert.ToInt32(Setting.GetDefaultValue(_tabID, _appID, "AppOrder"));
                    _appSetting_get.appEnabled = Convert.ToInt32(Setting.GetDefaultValue(_tabID, _appID, "AppEnabled"));
                    _appSetting_get.appCategory = Convert.ToInt32(Setting.GetDefaultValue(_tabID, _appID, "AppCategory"));

                    // The large icon default is optional, so a failure here leaves appIconL as it
                    // was.
                    try
                    {
                        _appSetting_get.appIconL = Setting.GetDefaultValue(_tabID, _appID, "AppIcon_L");
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // The APP_DELETED name is the marker that SL_Get_applist and
                    // SL_Get_applistCount test to leave this ID out.
                    _appSetting_get.appName = Setting.APP_DELETED;
                }
            }
        }

        /// <summary>
        /// Writes one entry's values to its App subkey under HKEY_CURRENT_USER. It never writes to
        /// LocalMachine, so the user copy then overrides any machine-wide entry.
        /// </summary>
        void SL_SetRegistryKeyApp(String _Regkey_SUBLCD_Setting_App, appSetting _appSetting_set)
        {

            RegistryKey rKey = null;


            // CreateSubKey opens the key, or creates it and any missing parents, and returns it
            // writable.
            rKey = Registry.CurrentUser.CreateSubKey(_Regkey_SUBLCD_Setting_App);

            // Each value is written in its own try block, so a value that SetValue rejects is
            // skipped and the others are still stored.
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
                rKey.SetValue(Setting.REG_APPCATEGORY, _appSetting_set.appCategory, RegistryValueKind.DWord);
            }
            catch
            {
            }
            try
            {
                // An entry with no icon path is stored with the theme's default icon path, so
                // readers always find an AppIcon value.
                if (!String.IsNullOrEmpty(_appSetting_set.appIcon))
                {
                    rKey.SetValue(Setting.REG_APPICON, _appSetting_set.appIcon, RegistryValueKind.String);
                }
                else
                {
                    rKey.SetValue(Setting.REG_APPICON, Setting.GetThemeIcon(Setting.DEFAULT_appIconID, slsetting.theme_selectedItem), RegistryValueKind.String);
                }
            }
            catch
            {
            }
            try
            {
                // An empty large icon is not written at all, which leaves any AppIcon_L value
                // already in the key unchanged.
                if (!String.IsNullOrEmpty(_appSetting_set.appIconL))
                {
                    rKey.SetValue(Setting.REG_APPICON_L, _appSetting_set.appIconL, RegistryValueKind.String);
                }
            }
            catch
            {
            }
            rKey.Close();
        }

        /// <summary>
        /// Returns how many App slots exist for the tab, deleted ones included.
        /// SL_button_add_pressed uses this value as the next free ID, so it only grows. The ID
        /// range it gives is 0 to count-1.
        /// </summary>
        private Int32 SL_GetRegistryKeyAppListID_Count(String _Regkey_SUBLCD_Setting_temp, Int32 _tabID)
        {
            Int32 _appListID_Count = 0;
            try
            {
                RegistryKey rKey = null;
                try
                {
                    // HKCU first. A missing key or value throws, and the catch retries under
                    // LocalMachine.
                    rKey = Registry.CurrentUser.OpenSubKey(_Regkey_SUBLCD_Setting_temp);
                    _appListID_Count = (Int32)rKey.GetValue(Setting.REG_AppListID_Count);
                    rKey.Close();
                }
                catch
                {
                    rKey = Registry.LocalMachine.OpenSubKey(_Regkey_SUBLCD_Setting_temp);
                    _appListID_Count = (Int32)rKey.GetValue(Setting.REG_AppListID_Count);
                    rKey.Close();
                }
            }
            catch
            {
                // If neither hive has a count, the tab's number of default entries is used,
                // matching the IDs that SL_GetRegistryKeyApp can rebuild from defaults.
                _appListID_Count = Setting.DEFAULT_LIST_NUM[_tabID];
            }

            // Writes the count back to HKCU on every call, so after the first read the user hive
            // always has its own copy.
            SL_SetRegistryKeyAppListID_Count(_Regkey_SUBLCD_Setting_temp, _appListID_Count);

            return _appListID_Count;
        }

        private void SL_SetRegistryKeyAppListID_Count(String _Regkey_SUBLCD_Setting_temp, Int32 _appListID_Count)
        {

            RegistryKey rKey = null;

            rKey = Registry.CurrentUser.CreateSubKey(_Regkey_SUBLCD_Setting_temp);
            try
            {
                rKey.SetValue(Setting.REG_AppListID_Count, _appListID_Count, RegistryValueKind.DWord);
            }
            catch
            {
            }

            rKey.Close();
        }

        /// <summary>
        /// Loads every live entry of a tab into _appSettingList, packed from index 0, and returns
        /// how many there are. The array must be large enough; slots at or past the returned count
        /// keep whatever they held before.
        /// </summary>
        Int32 SL_Get_applist(String _Regkey_SUBLCD_Setting_temp, appSetting[] _appSettingList, Int32 _tabID)
        {
            Int32 applistCount = 0;
            try
            {
                Int32 _appListID_Count = SL_GetRegistryKeyAppListID_Count(_Regkey_SUBLCD_Setting_temp, _tabID);
                // Walks every allocated ID, not just live ones. For example, a count of 12 means
                // subkeys App00 to App11 are read.
                for (Int32 i = 0; i < _appListID_Count; i++)
                {
                    appSetting _appSetting_get = new appSetting();
                    String appid_string = "\\App";

                    // IDs below 10 get a leading zero (i = 7 gives "\App07"); larger IDs are used
                    // as they are (i = 12 gives "\App12", i = 123 gives "\App123").
                    if (i < 10)
                    {
                        appid_string = appid_string + "0" + i;
                    }
                    else
                    {
                        appid_string = appid_string + i;
                    }

                    String _Regkey_SUBLCD_Setting_App_temp = _Regkey_SUBLCD_Setting_temp + appid_string;

                    SL_GetRegistryKeyApp(_Regkey_SUBLCD_Setting_App_temp, _appSetting_get, _tabID, i);

                    // Deleted IDs are skipped and the rest are packed together. For example, if
                    // App01 is deleted out of App00 to App02, then App02 lands at index 1 and
                    // applistCount ends at 2.
                    if (_appSetting_get.appName != Setting.APP_DELETED)
                    {
                        _appSettingList[applistCount] = _appSetting_get;
                        applistCount++;
                    }
                }

                // Stores the live count in the tab's count field. If an exception is thrown
                // earlier, this step is skipped and the field keeps its old value.
                switch (_tabID)
                {
                    case Setting.HOME_ID:
                        homelistCount = applistCount;
                        break;
                    case Setting.JISHO_ID:
                        jisholistCount = applistCount;
                        break;
                    case Setting.STAMP_ID:
                        stamplistCount = applistCount;
                        break;
                    case Setting.FRAME_ID:
                        framelistCount = applistCount;
                        break;
                    case Setting.GAME_ID:
                        gamelistCount = applistCount;
                        break;
                }
            }
            catch
            {
            }
            return applistCount;
        }

        /// <summary>
        /// Same registry walk as SL_Get_applist, but it only counts live entries and updates the
        /// tab's count field. Each call still reads every App subkey in full.
        /// </summary>
        Int32 SL_Get_applistCount(String _Regkey_SUBLCD_Setting_temp, Int32 _tabID)
        {
            Int32 applistCount = 0;
            try
            {
                Int32 _appListID_Count = SL_GetRegistryKeyAppListID_Count(_Regkey_SUBLCD_Setting_temp, _tabID);

                for (Int32 i = 0; i < _appListID_Count; i++)
                {
                    appSetting _appSetting_get = new appSetting();
                    String appid_string = "\\App";

                    if (i < 10)
                    {
                        appid_string = appid_string + "0" + i;
                    }
                    else
                    {
                        appid_string = appid_string + i;
                    }

                    String _Regkey_SUBLCD_Setting_App_temp = _Regkey_SUBLCD_Setting_temp + appid_string;

                    SL_GetRegistryKeyApp(_Regkey_SUBLCD_Setting_App_temp, _appSetting_get, _tabID, i);

                    if (_appSetting_get.appName != Setting.APP_DELETED)
                    {
                        applistCount++;
                    }
                }

                switch (_tabID)
                {
                    case Setting.HOME_ID:
                        homelistCount = applistCount;
                        break;
                    case Setting.JISHO_ID:
                        jisholistCount = applistCount;
                        break;
                    case Setting.STAMP_ID:
                        stamplistCount = applistCount;
                        break;
                    case Setting.FRAME_ID:
                        framelistCount = applistCount;
                        break;
                    case Setting.GAME_ID:
                        gamelistCount = applistCount;
                        break;
                }
            }
            catch
            {
            }
            
            return applistCount;
        }

        /// <summary>
        /// Sorts the first _applistCount entries by appOrder, then rebuilds the ListView items and
        /// ImageList images in that order. Callers clear _listView first, because item i must end
        /// up at index i.
        /// </summary>
        void SL_SetListView(appSetting[] _appSettingList_set, Int32 _applistCount, ListView _listView, ImageList _imageList, int _tabID)
        {

            try
            {
                // The key array is only _applistCount long, so Array.Sort reorders only that
                // leading part of the longer settings array.
                Int32[] _primaryKeys = new Int32[_applistCount];
                for (Int32 i = 0; i < _applistCount; i++)
                {
                    _primaryKeys[i] = _appSettingList_set[i].appOrder;
                }
                // Array.Sort is not stable, so entries with equal appOrder values may come out in
                // any relative order.
                Array.Sort(_primaryKeys, _appSettingList_set);

                // Outside the stamp and frame tabs, orders are renumbered 0 to n-1 after sorting,
                // so gaps disappear. Stamp and frame entries keep their stored appOrder values.
                if (_tabID != Setting.STAMP_ID && _tabID != Setting.FRAME_ID)
                {
                    for (Int32 i = 0; i < _applistCount; i++)
                    {
                        _appSettingList_set[i].appOrder = i;
                    }
                }

                for (Int32 i = 0; i < _applistCount; i++)
                {
                    _listView.Items.Add(_appSettingList_set[i].appName);
                    try
                    {
                        Image img = null;

                        // A missing file, an empty path or an image that will not decode all leave
                        // img null, and the theme default icon is used instead.
                        if (!String.IsNullOrEmpty(_appSettingList_set[i].appIcon) && File.Exists(_appSettingList_set[i].appIcon))
                        {
                            try
                            {
                                // The image is decoded from an in-memory copy of the bytes, so the
                                // icon file itself is not held open by the image.
                                MemoryStream app_file = new MemoryStream(File.ReadAllBytes(_appSettingList_set[i].appIcon));
                                img = Image.FromStream(app_file, false, false);
                            }
                            catch
                            {
                            }
                        }

                        if (img == null)
                        {
                            // If the default theme icon cannot be read, the outer catch skips the
                            // image for this row, but the item text, image index and check state
                            // are still set.
                            MemoryStream app_file = new MemoryStream(File.ReadAllBytes(Setting.GetThemeIcon(Setting.DEFAULT_appIconID, slsetting.theme_selectedItem)));
                            img = Image.FromStream(app_file, false, false);
                        }

                        // Fits the icon into the ImageList's cell size, which is where ListView
                        // draws it.
                        Image tmpbmp = SL_createThumbnail_centered(img, _imageList.ImageSize.Width, _imageList.ImageSize.Height);

                        // Replaces image i if it exists. Otherwise the index is out of range, so
                        // the image is appended, which puts it at index i because rows are filled
                        // in order.
                        try
                        {
                            _imageList.Images[i] = tmpbmp;
                        }
                        catch
                        {
                            _imageList.Images.Add(tmpbmp);
                            _imageList.Images[i] = tmpbmp;
                        }

                        img.Dispose();
                        tmpbmp.Dispose();
                    }
                    catch
                    {
                    }
                    // ImageIndex i depends on image i having been set just above, for this row.
                    _listView.Items[i].ImageIndex = i;
                    // Any non-zero appEnabled value shows as checked.
                    _listView.Items[i].Checked = Convert.ToBoolean(_appSettingList_set[i].appEnabled);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the registry path of the selected entry's App subkey, or an empty string when
        /// nothing is selected.
        /// </summary>
        String SL_Get_listView_SelectedItem_Regkey(appSetting[] _appSettingList, String _Regkey_SUBLCD_Setting_temp, ListView _listView, int _tabID)
        {
            String Regkey_SUBLCD_Setting_App = "";

            String appid_string = "\\App";

            try
            {
                Int32 applistviewselectedItemNo = SL_Get_listView_SelectedItem(_appSettingList, _listView, _tabID);

                if (applistviewselectedItemNo != -1)
                {
                    // The path uses the entry's appID, not its list position, because deleted IDs
                    // and sorting make the two differ.
                    if (_appSettingList[applistviewselectedItemNo].appID < 10)
                    {
                        appid_string = appid_string + "0" + _appSettingList[applistviewselectedItemNo].appID;
                    }
                    else
                    {
                        appid_string = appid_string + _appSettingList[applistviewselectedItemNo].appID;
                    }

                    Regkey_SUBLCD_Setting_App = _Regkey_SUBLCD_Setting_temp + appid_string;
                }
            }
            catch
            {
            }

            return Regkey_SUBLCD_Setting_App;
        }

        /// <summary>
        /// Returns the list index of the selected item, or -1 if there is none. It also copies that
        /// item's checkbox state into appEnabled of the array entry at the same index.
        /// </summary>
        Int32 SL_Get_listView_SelectedItem(appSetting[] _appSettingList, ListView _listView, int _tabID)
        {
            Int32 applistviewselectedItemNo = -1;

            ListView.SelectedListViewItemCollection selectedItems = _listView.SelectedItems;

            ListViewItem selected = null;

            // With several items selected, the last one in the collection wins.
            foreach (ListViewItem item in selectedItems)
            {
                selected = item;
            }

            try
            {
                if (selected != null)
                {
                    applistviewselectedItemNo = selected.Index;

                    // This relies on array index equalling ListView index, which SL_SetListView
                    // sets up.
                    _appSettingList[selected.Index].appEnabled = Convert.ToInt32(selected.Checked);
                }
            }
            catch
            {
            }
            return applistviewselectedItemNo;
        }

        /// <summary>
        /// Moves the selected entry one place up in memory and on screen. Nothing is written to the
        /// registry here.
        /// </summary>
        void SL_button_left_pressed(appSetting[] _appSettingList, String _Regkey_SUBLCD_Setting_temp, ListView _listView, ImageList _imageList, int _tabID)
        {
            Int32 applistCount = SL_Get_applistCount(_Regkey_SUBLCD_Setting_temp, _tabID);
            Int32 applistviewselectedItemNo = SL_Get_listView_SelectedItem(_appSettingList, _listView, _tabID);

            try
            {
                // Index 0 cannot move further up, and -1 (no selection) also fails this test.
                if (0 < applistviewselectedItemNo)
                {
                    // Swaps the two array entries.
                    appSetting tmpsetting = _appSettingList[applistviewselectedItemNo];
                    _appSettingList[applistviewselectedItemNo] = _appSettingList[applistviewselectedItemNo - 1];
                    _appSettingList[applistviewselectedItemNo - 1] = tmpsetting;

                    // Swaps the order values back so each position keeps its order. For example,
                    // with A (order 3) at 3 and B (order 2) at 2, the swap gives B at 3 and A at
                    // 2, and then A gets order 2 and B gets order 3.
                    Int32 tmpAppOrder = _appSettingList[applistviewselectedItemNo].appOrder;
                    _appSettingList[applistviewselectedItemNo].appOrder = _appSettingList[applistviewselectedItemNo - 1].appOrder;
                    _appSettingList[applistviewselectedItemNo - 1].appOrder = tmpAppOrder;

                    _listView.Items[applistviewselectedItemNo].Text = _appSettingList[applistviewselectedItemNo].appName;
                    _listView.Items[applistviewselectedItemNo - 1].Text = _appSettingList[applistviewselectedItemNo - 1].appName;

                    // Swaps the two thumbnails so image i still belongs to entry i.
                    Image tmpImg = _imageList.Images[applistviewselectedItemNo];
                    _imageList.Images[applistviewselectedItemNo] = _imageList.Images[applistviewselectedItemNo - 1];
                    _imageList.Images[applistviewselectedItemNo - 1] = tmpImg;
                    tmpImg.Dispose();

                    _listView.Items[applistviewselectedItemNo].Checked = Convert.ToBoolean(_appSettingList[applistviewselectedItemNo].appEnabled);
                    _listView.Items[applistviewselectedItemNo - 1].Checked = Convert.ToBoolean(_appSettingList[applistviewselectedItemNo - 1].appEnabled);

                    // Selects the moved item at its new position and scrolls to it. This raises
                    // SelectedIndexChanged, which updates the buttons.
                    _listView.Items[applistviewselectedItemNo - 1].Selected = true;
                    _listView.EnsureVisible(applistviewselectedItemNo - 1);
                    _listView.Focus();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of SL_button_left_pressed: moves the selected entry one place down, in memory
        /// only.
        /// </summary>
        void SL_button_right_pressed(appSetting[] _appSettingList, String _Regkey_SUBLCD_Setting_temp, ListView _listView, ImageList _imageList, int _tabID)
        {
            Int32 applistCount = SL_Get_applistCount(_Regkey_SUBLCD_Setting_temp, _tabID);
            Int32 applistviewselectedItemNo = SL_Get_listView_SelectedItem(_appSettingList, _listView, _tabID);

            try
            {
                // The last index is taken from the registry count, not from the on-screen list.
                if (applistviewselectedItemNo < applistCount - 1)
                {
                    appSetting tmpsetting = _appSettingList[applistviewselectedItemNo];
                    _appSettingList[applistviewselectedItemNo] = _appSettingList[applistviewselectedItemNo + 1];
                    _appSettingList[applistviewselectedItemNo + 1] = tmpsetting;

                    Int32 tmpAppOrder = _appSettingList[applistviewselectedItemNo].appOrder;
                    _appSettingList[applistviewselectedItemNo].appOrder = _appSettingList[applistviewselectedItemNo + 1].appOrder;
                    _appSettingList[applistviewselectedItemNo + 1].appOrder = tmpAppOrder;

                    _listView.Items[applistviewselectedItemNo].Text = _appSettingList[applistviewselectedItemNo].appName;
                    _listView.Items[applistviewselectedItemNo + 1].Text = _appSettingList[applistviewselectedItemNo + 1].appName;

                    Image tmpImg = _imageList.Images[applistviewselectedItemNo];
                    _imageList.Images[applistviewselectedItemNo] = _imageList.Images[applistviewselectedItemNo + 1];
                    _imageList.Images[applistviewselectedItemNo + 1] = tmpImg;
                    tmpImg.Dispose();

                    _listView.Items[applistviewselectedItemNo].Checked = Convert.ToBoolean(_appSettingList[applistviewselectedItemNo].appEnabled);
                    _listView.Items[applistviewselectedItemNo + 1].Checked = Convert.ToBoolean(_appSettingList[applistviewselectedItemNo + 1].appEnabled);

                    _listView.Items[applistviewselectedItemNo + 1].Selected = true;
                    _listView.EnsureVisible(applistviewselectedItemNo + 1);
                    _listView.Focus();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the edit dialog for the entry at _applistviewselectedItemNo, then reloads and
        /// redraws the tab. It returns 0 if the dialog was cancelled or an exception was thrown
        /// first, 1 if the dialog was accepted, and 2 if the old position could not be selected
        /// again.
        /// </summary>
        Int32 SL_button_setting_pressed(appSetting[] _appSettingList, String _Regkey_SUBLCD_Setting_temp, ListView _listView, ImageList _imageList, int _tabID, Int32 _applistviewselectedItemNo)
        {
            Int32 option = 0;
            Int32 isclicked = 0;

            try
            {
                Int32 applistCount = SL_Get_applistCount(_Regkey_SUBLCD_Setting_temp, _tabID);

                // Copies every checkbox into appEnabled before the dialog opens.
                for (Int32 i = 0; i < applistCount; i++)
                {
                    try
                    {
                        _appSettingList[i].appEnabled = Convert.ToInt32(_listView.Items[i].Checked);
                    }
                    catch
                    {
                    }
                }

                String Regkey_SUBLCD_Setting_App = SL_Get_listView_SelectedItem_Regkey(_appSettingList, _Regkey_SUBLCD_Setting_temp, _listView, _tabID);

                // The dialog gets the entry object itself, together with the subkey path of the
                // current selection. An index of -1 throws here, and the method then returns 0.
                SubForm subform = new SubForm(_appSettingList[_applistviewselectedItemNo], Regkey_SUBLCD_Setting_App, _tabID, option, slsetting.theme_selectedItem, 0);

                if (subform.ShowDialog(this) == DialogResult.OK)
                {
                    isclicked = 1;
                    // When the dialog is accepted, the in-memory order of every entry is saved to
                    // HKCU, so moves made with the arrow buttons are kept.
                    for (Int32 i = 0; i < applistCount; i++)
                    {
                        try
                        {
                            String appid_string = "\\App";

                            if (_appSettingList[i].appID < 10)
                            {
                                appid_string = appid_string + "0" + _appSettingList[i].appID;
                            }
                            else
                            {
                                appid_string = appid_string + _appSettingList[i].appID;
                            }

                            String _Regkey_SUBLCD_Setting_App_temp = _Regkey_SUBLCD_Setting_temp + appid_string;

                            RegistryKey rKey = null;

                            try
                            {
                                // Only AppOrder is written. Other fields are not saved here.
                                rKey = Registry.CurrentUser.CreateSubKey(_Regkey_SUBLCD_Setting_App_temp);

                                rKey.SetValue(Setting.REG_APPORDER, _appSettingList[i].appOrder, RegistryValueKind.DWord);

                                rKey.Close();
                            }
                            catch
                            {
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // The list is reloaded from the registry whether or not the dialog was accepted.
                // After a cancel, unsaved moves and checkbox changes are replaced by the stored
                // values.
                applistCount = SL_Get_applist(_Regkey_SUBLCD_Setting_temp, _appSettingList, _tabID);

                _listView.Clear();

                SL_SetListView(_appSettingList, applistCount, _listView, _imageList, _tabID);

                subform.Dispose();

                // Tries to select the old index again. If that index no longer exists, for example
                // because the list got shorter, the result is 2, and the callers then disable
                // their buttons.
                try
                {
                    _listView.Items[_applistviewselectedItemNo].Selected = true;
                    _listView.EnsureVisible(_applistviewselectedItemNo);
                    _listView.HideSelection = false;
                    _listView.Focus();
                }
                catch
                {
                    isclicked = 2;
                }

                try
                {
                    // Posts a message, without waiting, to the window whose class is
                    // SLMgr_WndClass. A failure is ignored.
                    IntPtr h = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                    Win32API.PostMessage(h, Setting.SLMgr_Msg, IntPtr.Zero, IntPtr.Zero);
                }
                catch
                {
                }
            }
            catch
            {
            }
            // A later failure to select the item again replaces 1 with 2.
            return isclicked;
        }

        /// <summary>
        /// Lets the user create a new entry in the next free App slot. If the dialog is accepted,
        /// the entry is appended, the slot count is raised and the view is rebuilt with the new
        /// item selected.
        /// </summary>
        void SL_button_add_pressed(appSetting[] _appSettingList, String _Regkey_SUBLCD_Setting_temp, ListView _listView, ImageList _imageList, int _tabID)
        {
            Int32 option = 1;

            try
            {
                Int32 applistCount = SL_Get_applistCount(_Regkey_SUBLCD_Setting_temp, _tabID);

                // The limit is checked against the live count, and the stamp tab has its own
                // limit. The Japanese texts are error messages asking the user to delete items
                // before adding more.
                if ((_tabID != Setting.STAMP_ID) && (applistCount == Setting.MAX_LISTNUM))//ホームアプリは上限が50
                {
                    MessageBox.Show("これ以上のアイテムの追加登録はできません。\n不要なアイテムを削除してください。", "エラー", MessageBoxButtons.OK);
                }
                else if ((_tabID == Setting.STAMP_ID) && (applistCount == Setting.MAX_LISTNUM_STAMP))//スタンプは上限が300
                {
                    MessageBox.Show("これ以上のスタンプの追加登録はできません。\n不要なスタンプを削除してください。", "エラー", MessageBoxButtons.OK);
                }
                else
                {
                    // The next free ID is the slot count, so deleted IDs are never reused. For
                    // example, a count of 12 gives the new key "\App12" and ID 12.
                    Int32 _appListID_Count = SL_GetRegistryKeyAppListID_Count(_Regkey_SUBLCD_Setting_temp, _tabID);
                    String appid_string = _appListID_Count.ToString();

                    appSetting _appSetting_get = new appSetting();

                    // Pads single digits in the same way as the loaders, so ID 5 becomes "\App05".
                    if (appid_string.Length == 1)
                    {
                        appid_string = "0" + appid_string;
                    }

                    String Regkey_SUBLCD_Setting_App = _Regkey_SUBLCD_Setting_temp + "\\App" + appid_string;

                    _appSetting_get.appID = _appListID_Count;
                    // The new entry starts with appOrder equal to its ID, which places it after
                    // existing entries whose orders are lower.
                    _appSetting_get.appOrder = _appListID_Count;
                    _appSetting_get.appEnabled = Setting.APP_ENABLE;

                    SubForm subform = new SubForm(_appSetting_get, Regkey_SUBLCD_Setting_App, _tabID, option, slsetting.theme_selectedItem, slsetting.category_stamp_selectedItem);

                    if (subform.ShowDialog(this) == DialogResult.OK)
                    {
                        // The slot count is only raised and saved after the dialog is accepted, so
                        // a cancel leaves the ID free.
                        _appListID_Count++;
                        SL_SetRegistryKeyAppListID_Count(_Regkey_SUBLCD_Setting_temp, _appListID_Count);
                        // Appends in memory at the current live count instead of reloading from
                        // the registry.
                        _appSettingList[applistCount] = _appSetting_get;
                        applistCount++;

                        switch (_tabID)
                        {
                            case Setting.HOME_ID:
                                homelistCount = applistCount;
                                break;
                            case Setting.JISHO_ID:
                                jisholistCount = applistCount;
                                break;
                            case Setting.STAMP_ID:
                                stamplistCount = applistCount;
                                break;
                            case Setting.FRAME_ID:
                                framelistCount = applistCount;
                                break;
                            case Setting.GAME_ID:
                                gamelistCount = applistCount;
                                break;
                        }

                        // Rebuilds the view, sorted, and then selects the last row.
                        _listView.Clear();

                        SL_SetListView(_appSettingList, applistCount, _listView, _imageList, _tabID);
                        _listView.Items[applistCount - 1].Selected = true;
                        _listView.EnsureVisible(applistCount - 1);
                        _listView.Focus();

                        try
                        {
                            IntPtr h = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                            Win32API.PostMessage(h, Setting.SLMgr_Msg, IntPtr.Zero, IntPtr.Zero);
                        }
                        catch
                        {
                        }
                    }
                    // The dialog is disposed whether or not it was accepted.
                    subform.Dispose();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Turns the Home move and edit buttons on to match the selection, and always turns on
        /// button_adopt.
        /// </summary>
        private void listView_Home_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Int32 applistviewselectedItemNo = SL_Get_listView_SelectedItem(homeSettingList, listView_Home, Setting.HOME_ID);

                if (applistviewselectedItemNo != -1)
                {
                    button_setting_Home.Enabled = true;

                    // Left is turned on for any selection after the first item. Left and right are
                    // turned off only when the selection becomes empty.
                    if (applistviewselectedItemNo > 0)
                    {
                        button_left_Home.Enabled = true;
                    }

                    // Right is turned on only when the selection is before the last item, using
                    // homelistCount.
                    if (applistviewselectedItemNo < homelistCount - 1)
                    {
                        button_right_Home.Enabled = true;
                    }
                }
                else
                {
                    button_setting_Home.Enabled = false;
                    button_left_Home.Enabled = false;
                    button_right_Home.Enabled = false;
                }
            }
            catch
            {
            }
            button_adopt.Enabled = true;
        }

        private void button_left_Home_Click(object sender, EventArgs e)
        {
            SL_button_left_pressed(homeSettingList, Setting.REGKEY_SUBLCD_SETTING_HOME, listView_Home, Home_imageList, Setting.HOME_ID);
        }

        private void button_right_Home_Click(object sender, EventArgs e)
        {
            SL_button_right_pressed(homeSettingList, Setting.REGKEY_SUBLCD_SETTING_HOME, listView_Home, Home_imageList, Setting.HOME_ID);
        }

        /// <summary>
        /// The selected index is read before the dialog opens, because the list is rebuilt
        /// afterwards.
        /// </summary>
        private void button_setting_Home_Click(object sender, EventArgs e)
        {
            Int32 applistviewselectedItemNo = SL_Get_listView_SelectedItem(homeSettingList, listView_Home, Setting.HOME_ID);
            Int32 isclicked = SL_button_setting_pressed(homeSettingList, Setting.REGKEY_SUBLCD_SETTING_HOME, listView_Home, Home_imageList, Setting.HOME_ID, applistviewselectedItemNo);

            // A result of 2 means nothing is selected after the rebuild, so the edit and move
            // buttons are turned off.
            if (isclicked == 2)
            {
                button_setting_Home.Enabled = false;
                button_left_Home.Enabled = false;
                button_right_Home.Enabled = false;
            }
        }

        private void button_add_Home_Click(object sender, EventArgs e)
        {
            SL_button_add_pressed(homeSettingList, Setting.REGKEY_SUBLCD_SETTING_HOME, listView_Home, Home_imageList, Setting.HOME_ID);
            // The new item is selected in the last position, so it cannot move down.
            button_right_Home.Enabled = false;
        }

        /// <summary>
        /// Same button logic as the Home tab, using jisholistCount for the last position.
        /// </summary>
        private void listView_Jisho_SelectedIndexChanged(object sender, EventArgs e)
        {
            Int32 applistviewselectedItemNo = SL_Get_listView_SelectedItem(jishoSettingList, listView_Jisho, Setting.JISHO_ID);

            if (applistviewselectedItemNo != -1)
            {
                button_setting_Jisho.Enabled = true;

                if (applistviewselectedItemNo > 0)
                {
                    button_left_Jisho.Enabled = true;
                }

                if (applistviewselectedItemNo < jisholistCount - 1)
                {
                    button_right_Jisho.Enabled = true;
                }
            }
            else
            {
                button_setting_Jisho.Enabled = false;
                button_left_Jisho.Enabled = false;
                button_right_Jisho.Enabled = false;
            }

            button_adopt.Enabled = true;
        }

        private void button_left_Jisho_Click(object sender, EventArgs e)
        {
            SL_button_left_pressed(jishoSettingList, Setting.REGKEY_SUBLCD_SETTING_JISHO, listView_Jisho, Jisho_imageList, Setting.JISHO_ID);
        }

        private void button_right_Jisho_Click(object sender, EventArgs e)
        {
            SL_button_right_pressed(jishoSettingList, Setting.REGKEY_SUBLCD_SETTING_JISHO, listView_Jisho, Jisho_imageList, Setting.JISHO_ID);
        }

        private void button_setting_Jisho_Click(object sender, EventArgs e)
        {
            Int32 applistviewselectedItemNo = SL_Get_listView_SelectedItem(jishoSettingList, listView_Jisho, Setting.JISHO_ID);
            Int32 isclicked = SL_button_setting_pressed(jishoSettingList, Setting.REGKEY_SUBLCD_SETTING_JISHO, listView_Jisho, Jisho_imageList, Setting.JISHO_ID, applistviewselectedItemNo);

            if (isclicked == 2)
            {
                button_setting_Jisho.Enabled = false;
                button_left_Jisho.Enabled = false;
                button_right_Jisho.Enabled = false;
            }
        }

        private void button_add_Jisho_Click(object sender, EventArgs e)
        {
            SL_button_add_pressed(jishoSettingList, Setting.REGKEY_SUBLCD_SETTING_JISHO, listView_Jisho, Jisho_imageList, Setting.JISHO_ID);
            // The new item is selected in the last position, so it cannot move down.
            button_right_Jisho.Enabled = false;
        }

        /// <summary>
        /// The stamp tab works on tempSettingList, the category-filtered view, so indices refer to
        /// that array.
        /// </summary>
        private void listView_Stamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Int32 applistviewselectedItemNo = SL_Get_listView_SelectedItem(tempSettingList, listView_Stamp, Setting.STAMP_ID);

                if (applistviewselectedItemNo != -1)
                {
                    try
                    {
                        // The edit button is turned on only for entries whose appID is at or above
                        // DEFAULT_STAMP_NUM.
                        if (tempSettingList[applistviewselectedItemNo].appID >= Setting.DEFAULT_STAMP_NUM)
                        {
                            button_setting_Stamp.Enabled = true;
                        }

                        if (applistviewselectedItemNo > 0)
                        {
                            button_left_Stamp.Enabled = true;
                        }

                        // The last position comes from Cat_listCount[0], the size of the filtered
                        // stamp view.
                        if (applistviewselectedItemNo < Cat_listCount[0] - 1)
                        {
                            button_right_Stamp.Enabled = true;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    button_setting_Stamp.Enabled = false;
                    button_left_Stamp.Enabled = false;
                    button_right_Stamp.Enabled = false;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Deletes the selected stamp's subkey through delete_item, then reloads the stamp list and
        /// applies the current category filter again.
        /// </summary>
        private void button_delete_Stamp_Click(object sender, EventArgs e)
        {
            Int32 applistviewselectedItemNo = SL_Get_listView_SelectedItem(tempSettingList, listView_Stamp, Setting.STAMP_ID);

            String appid_string = "\\App";
            // The key is built from the entry's appID in the filtered array. The selected index is
            // used before the try block.
            if (tempSettingList[applistviewselectedItemNo].appID < 10)
            {
                appid_string = appid_string + "0" + tempSettingList[applistviewselectedItemNo].appID;
            }
            else
            {
                appid_string = appid_string + tempSettingList[applistviewselectedItemNo].appID;
            }

            String Regkey_SUBLCD_Setting_App = Setting.REGKEY_SUBLCD_SETTING_STAMP + appid_string;

            try
            {
                if (delete_item(Regkey_SUBLCD_Setting_App))
                {
                    listView_Stamp.Clear();
                    // Reloads the full stamp list so the deleted entry drops out.
                    Int32 applistCount = SL_Get_applist(Setting.REGKEY_SUBLCD_SETTING_STAMP, stampSettingList, Setting.STAMP_ID);
                    SL_SetListView(stampSettingList, applistCount, listView_Stamp, Stamp_imageList, Setting.STAMP_ID);


                    // Applies the stored category filter again; this rebuilds the view a second
                    // time, from tempSettingList.
                    SL_comboBox_category_itemselect(stampSettingList, Setting.REGKEY_SUBLCD_SETTING_STAMP, listView_Stamp, Stamp_imageList, slsetting.category_stamp_selectedItem, Setting.STAMP_ID);

                    button_setting_Stamp.Enabled = false;
                    try
                    {
                        IntPtr h = Win32API.FindWindow(Setting.SLMgr_WndClass, null);
                        Win32API.PostMessage(h, Setting.SLMgr_Msg, IntPtr.Zero, IntPtr.Zero);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// SL_button_add_pressed builds the view from the full stamp list, so the category filter
        /// is applied again afterwards.
        /// </summary>
        private void button_add_Stamp_Click(object sender, EventArgs e)
        {
            SL_button_add_pressed(stampSettingList, Setting.REGKEY_SUBLCD_SETTING_STAMP, listView_Stamp, Stamp_imageList, Setting.STAMP_ID);
            SL_comboBox_category_itemselect(stampSettingList, Setting.REGKEY_SUBLCD_SETTING_STAMP, listView_Stamp, Stamp_imageList, slsetting.category_stamp_selectedItem, Setting.STAMP_ID);
        }

        private void button_left_Stamp_Click(object sender, EventArgs e)
        {
            // Moves are done in the filtered array, so its entries swap their appOrder values.
            SL_button_left_pressed(tempSettingList, Setting.REGKEY_SUBLCD_SETTING_STAMP, listView_Stamp, Stamp_imageList, Setting.STAMP_ID);
            button_adopt.Enabled = true;
        }

        private void button_right_Stamp_Click(object sender, EventArgs e)
        {
            SL_button_right_pressed(tempSettingList, Setting.REGKEY_SUBLCD_SETTING_STAMP, listView_Stamp, Stamp_imageList, Setting.STAMP_ID);
            button_adopt.Enabled = true;
        }

        /// <summary>
        /// Fills the category combo box from app settings. Positions 0 to 2 match appCategory
        /// values 0 to 2 in SL_comboBox_category_itemselect, and position 3 shows every item.
        /// </summary>
        private void SL_SetComboBox_Category_Stamp()
        {
            try
            {
                comboBox_Category_Stamp.Items.Add(ConfigurationManager.AppSettings["LISTITEM_CATEGORY_STAMP_0"]);
                comboBox_Category_Stamp.Items.Add(ConfigurationManager.AppSettings["LISTITEM_CATEGORY_STAMP_1"]);
                comboBox_Category_Stamp.Items.Add(ConfigurationManager.AppSettings["LISTITEM_CATEGORY_STAMP_2"]);
                comboBox_Category_Stamp.Items.Add(ConfigurationManager.AppSettings["LISTITEM_CATEGORY_ALL"]);
                // Setting Text to the first entry's text makes it the initial choice.
                comboBox_Category_Stamp.Text = ConfigurationManager.AppSettings["LISTITEM_CATEGORY_STAMP_0"];
            }
            catch
            {
            }
        }

        /// <summary>
        /// The combo box index is passed on directly as the category filter.
        /// </summary>
        private void comboBox_Category_Stamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            Int32 category_selectedItem = comboBox_Category_Stamp.SelectedIndex;

            SL_comboBox_category_itemselect(stampSettingList, Setting.REGKEY_SUBLCD_SETTING_STAMP, listView_Stamp, Stamp_imageList, category_selectedItem, Setting.STAMP_ID);
        }

        /// <summary>
        /// Reloads the tab's full list from the registry, copies the entries of the chosen category
        /// into tempSettingList, and shows that filtered view. It records the chosen category in
        /// slsetting and turns off the tab's move and edit buttons.
        /// </summary>
        private void SL_comboBox_category_itemselect(appSetting[] _appSettingList, String _Regkey_SUBLCD_Setting_temp, ListView _listView, ImageList _imageList, Int32 _category_selectedItem, int _tabID)
        {
            Int32 applistCount = SL_Get_applist(_Regkey_SUBLCD_Setting_temp, _appSettingList, _tabID);

            Int32 temp_tabID = 0;

                         // Stamp uses counter slot 0 and frame uses slot 1. Any other tab also
                         // uses slot 0.
                         if (_tabID == Setting.STAMP_ID)
                {
                    temp_tabID = 0;
                }

                         else if (_tabID == Setting.FRAME_ID)
                {
                    temp_tabID = 1;
                }

                     // The counter is reset before filtering. If an exception is thrown, it keeps
                     // the partial count reached.
                     Cat_listCount[temp_tabID] = 0;
          
            
            try
            {
                switch (_category_selectedItem)
                {
                    // For example, with full-list categories [0,2,0,1], choosing 0 copies entries
                    // 0 and 2, and the counter ends at 2.
                    case 0: //categoryが0のアイテムのみ

                        for (Int32 i = 0; i < applistCount; i++)
                        {
                            if (_appSettingList[i].appCategory == 0)
                            {
                                tempSettingList[Cat_listCount[temp_tabID]] = _appSettingList[i];
                                Cat_listCount[temp_tabID]++;
                            }
                        }
                        break;
                    case 1://categoryが1のアイテムのみ

                        for (Int32 i = 0; i < applistCount; i++)
                        {
                            if (_appSettingList[i].appCategory == 1)
                            {
                                tempSettingList[Cat_listCount[temp_tabID]] = _appSettingList[i];
                                Cat_listCount[temp_tabID]++;
                            }
                        }
                        break;
                    case 2://categoryが2のアイテムのみ

                        for (Int32 i = 0; i < applistCount; i++)
                        {
                            if (_appSettingList[i].appCategory == 2)
                            {
                                tempSettingList[Cat_listCount[temp_tabID]] = _appSettingList[i];
                                Cat_listCount[temp_tabID]++;
                            }
                        }
                        break;
                    // Index 3, or any other value, copies every live entry.
                    default:
                        for (Int32 i = 0; i < applistCount; i++)
                        {
                            tempSettingList[Cat_listCount[temp_tabID]] = _appSettingList[i];
                            Cat_listCount[temp_tabID]++;
                        }
                        break;
                }
                _listView.Clear();
                // SL_SetListView sorts only the filtered part of tempSettingList, by appOrder.
                SL_SetListView(tempSettingList, Cat_listCount[temp_tabID], _listView, _imageList, _tabID);
            }
            catch
            {
            }

            // The buttons are turned off because the rebuilt view has no selection.
            if (_tabID == Setting.STAMP_ID)
            {
                slsetting.category_stamp_selectedItem = _category_selectedItem;
                button_setting_Stamp.Enabled = false;
                button_left_Stamp.Enabled = false;
                button_right_Stamp.Enabled = false;
            }
            else if (_tabID == Setting.FRAME_ID)
            {
                slsetting.category_frame_selectedItem = _category_selectedItem;
                button_setting_Frame.Enabled = false;
                button_left_Frame.Enabled = false;
                button_right_Frame.Enabled = false;
            }

        }


    }
}
