/*
 * Holds static application identity, file and registry paths, and a chain of computed properties
 * that walk from the app-wide profile object down to the selected style item. Each level is
 * recomputed on every read from the level above: profile function, profile class, profile setting
 * by CurrentProfileIndex, device setting matched by CurrentMainDeviceName, style setting by the
 * device's StyleSelectIndex, then customized combo box and style item. Callers must set
 * CurrentMainDeviceName and CurrentProfileIndex, and for one device ID also
 * List_CurrentProfileSetting, before reading the lower levels. Most lower getters dereference the
 * level above without checking it, so they throw when the chain is not yet populated.
 */
using System;
using System.IO;
using System.Collections.Generic;

using PellaTia;

namespace NORMEDEX {
    //故意取 DataCenter 這個名是避免跟實際存在的 "DataCenter物件模型" 搞混。
    //在開發中，跟 DataCenter物件模型 互動的DataCenter 將直接取名為 DB (DataBase)。

    internal static class DataCenter {
        #region Logger Writter API
        internal static RenbeZa Log_Writer {
            get { return App.LogMessage; }
        }
        #endregion
        #region Profile
        internal static readonly string FeatureName = "Mystic Light";
        /// <summary>
        /// Name and version of the executing assembly, read once when the class is first
        /// initialized.
        /// </summary>
        internal static readonly string AppName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        internal static readonly string AppVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

        internal static readonly string Path_CurrentWorkDir = AppDomain.CurrentDomain.BaseDirectory; //程式目前執行的路徑.
        /// <summary>
        /// Root of the drive that holds the Windows system directory, e.g. "C:\", including the
        /// trailing backslash that Path_Profile relies on.
        /// </summary>
        internal static readonly string Path_C_Drive = Path.GetPathRoot(Environment.SystemDirectory);
        /// <summary>
        /// Ends with a backslash so that file names can be appended directly.
        /// </summary>
        internal static readonly string Path_Profile = Path_C_Drive + @"PELRAVEL\PELRAVEL Center\" + FeatureName + @"\Profile\";
        #endregion
        #region RegistryPath
        /// <summary>
        /// On a 64-bit OS this inserts Wow6432Node, the registry view used by 32-bit programs;
        /// every registry path below extends this base.
        /// </summary>
        internal static readonly string Path_Reg_PELRAVEL_Center = @"SOFTWARE" + (Environment.Is64BitOperatingSystem ? @"\Wow6432Node" : "") + @"\MSI" + @"\MSI Center";
        internal static readonly string Path_Reg_ML = $@"{Path_Reg_PELRAVEL_Center}\Component\{FeatureName}";
        internal static readonly string Path_Reg_ML_LED = $@"{Path_Reg_ML}\LED";
        internal static readonly string Path_Reg_ML_Control = $@"{Path_Reg_ML}\ML Control";
        internal static readonly string Path_Reg_AIEngine = $@"{Path_Reg_PELRAVEL_Center}\Component\AI Engine";
        #endregion

        #region ProfileInformation

        #region Prpperty ProfileData -- Profile Information
        internal static ProfileFunction CurrentProfileFunction {
            get { return App.ProfileInformation; }
            set { App.ProfileInformation = value; }
        }
        internal static ProfileClass CurrentProfileClass {
            // Returns null when no profile function is loaded, but the setter requires one to
            // exist.
            get { return CurrentProfileFunction?.profile; }
            set { CurrentProfileFunction.profile = value; }
        }
        internal static int CurrentProfileIndex { get; set; }
        internal static List<ProfileSetting> CurrentList_ProfileSetting {
            get { return CurrentProfileClass.ProfileData; }
        }
        internal static List<ProfileSetting> List_CurrentProfileSetting { get; set; } = null;

        internal static ProfileSetting CurrentProfileSetting {
            get {
                // For this one device ID the setting comes from the separately assigned
                // List_CurrentProfileSetting instead of the profile's own list. Both lists are
                // read 1-based, so CurrentProfileIndex 2 reads element 1. Its default of 0 gives
                // index -1 and throws, as does any index past the end; only a null list yields
                // null.
                switch (CurrentMainDeviceName)
                {
                    case "VID_1462&PID_1565":
                        return List_CurrentProfileSetting?[CurrentProfileIndex - 1];

                    default:
                        return CurrentList_ProfileSetting?[CurrentProfileIndex - 1];
                }
            }
            set { }
        }

        internal static int CurrentDeviceIndex {
            get {
                // Returns -1 when there is no device list or no entry whose DeviceName equals
                // CurrentMainDeviceName by case-sensitive ordinal comparison.
                return CurrentList_DeviceSetting != null
                    ? CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(CurrentMainDeviceName))
                    : -1;
            }
        }
        internal static List<DeviceSetting> CurrentList_DeviceSetting {
            // Yields null when either the profile setting or its DeviceData is missing, which
            // CurrentDeviceIndex then turns into -1.
            get { return CurrentProfileSetting != null && CurrentProfileSetting.DeviceData != null ? CurrentProfileSetting.DeviceData : null; }
            set { CurrentProfileSetting.DeviceData = CurrentProfileSetting != null ? value : null; }
        }
        internal static DeviceSetting CurrentDeviceSetting {
            get {
                // Maps the -1 "not found" index to null, which the style getters below test for.
                return CurrentDeviceIndex > -1 ? CurrentList_DeviceSetting[CurrentDeviceIndex] : null;
            }
            set { }
        }
        internal static string CurrentDeviceID {
            get { return CurrentDeviceSetting.DeviceName; }
            set { }
        }
        #endregion

        #region PartItem -- 來自硬體讀取的外掛資料
        // 來自硬體讀取的外掛資料
        internal static int CurrentPartItemIndex {
            // Looks up hardware-read part data by main device name; -1 when absent, which
            // CurrentPartItem maps to null.
            get { return CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == CurrentMainDeviceName); }
        }
        internal static PartItem CurrentPartItem {
            get { return CurrentPartItemIndex > -1 ? CLEDParser.List_PartItem[CurrentPartItemIndex] : null; }
        }
        #endregion

        #region Prpperty Style
        internal static int CurrentStyleIndex {
            // Returns -1 when no device is selected; the setter requires a selected device.
            get { return CurrentDeviceSetting != null ? CurrentDeviceSetting.StyleSelectIndex : -1; }
            set { CurrentDeviceSetting.StyleSelectIndex = value; }
        }
        internal static List<StyleSetting> CurrentList_StyleSetting {
            get { return CurrentDeviceSetting.StyleData; }
            set { }
        }
        internal static StyleSetting CurrentStyleSetting {
            // Requires a selected device whose StyleSelectIndex lies within its StyleData list.
            get { return CurrentList_StyleSetting[CurrentStyleIndex]; }
            set { }
        }

        internal static SyncData.EnumStyle CurrentStyle {
            get { return CurrentStyleSetting.Style; }
            set { }
        }
        internal static Boolean CurrentRGBMode {
            get { return CurrentStyleSetting.RGBMode; }
            set { CurrentStyleSetting.RGBMode = value; }
        }
        public static List<ColorSetting> List_CurrentColorSetting {
            get { return CurrentStyleSetting.Color; }
            set { CurrentStyleSetting.Color = value; }
        }
        internal static int CurrentSpeed {
            get { return CurrentStyleSetting.Speed; }
            set { CurrentStyleSetting.Speed = value; }
        }
        internal static int CurrentDirection {
            get { return CurrentStyleSetting.Direction; }
            set { CurrentStyleSetting.Direction = value; }
        }
        internal static Device_Customized_Setting CurrentDevice_Customized_Setting {
            // Returns null if the selected style entry is null or has no customized setting.
            get { return CurrentStyleSetting?.Device_Customized_Setting; }
        }
        internal static int CurrentCust_Style_ComboBoxIndex { get; set; } = 0;
        internal static List<Cust_Style_ComboBox> CurrentList_Cust_Style_ComboBox {
            get { return CurrentDevice_Customized_Setting?.List_Cust_Style_ComboBox; }
        }
        internal static Cust_Style_ComboBox Current_Cust_Style_ComboBox {
            get { return CurrentList_Cust_Style_ComboBox[CurrentCust_Style_ComboBoxIndex]; }
        }
        internal static int CurrentCust_StyleSelectedIndex {
            get { return Current_Cust_Style_ComboBox.Cust_StyleSelectedIndex; }
        }
        internal static List<Customized_StyleItem> CurrentList_Customized_StyleItem {
            get { return Current_Cust_Style_ComboBox.List_StyleItem; }
        }
        internal static Customized_StyleItem Current_Customized_StyleItem {
            // Two-level selection: the combo box is chosen by CurrentCust_Style_ComboBoxIndex,
            // then the item by that box's own Cust_StyleSelectedIndex; e.g. indices 0 and 2 give
            // the third item of the first box.
            get { return CurrentList_Customized_StyleItem[CurrentCust_StyleSelectedIndex]; }
        }
        internal static SyncData.EnumStyle Current_Customized_StyleItem_Style {
            get { return Current_Customized_StyleItem.Style; }
        }
        #endregion
        #endregion

        internal static int iProfileNumber = 3;
        /// <summary>
        /// Key for every device and part lookup above; it must be set before any device, part or
        /// style property is read.
        /// </summary>
        internal static String CurrentMainDeviceName = "";

    }
}
