/*
 * Holds the application's shared static state: per-effect color channels and speed, brightness and
 * direction values, resource and registry paths, and fixed byte command sequences. A chain of
 * computed properties resolves the current selection on every read. The profile index from the
 * main window selects a ProfileSetting. Its device list is searched by CurrentMainDeviceName, the
 * device's style index selects a StyleSetting, and that setting supplies speed, brightness,
 * direction and per-zone customized styles. MainData.main_window and CurrentMainDeviceName must
 * therefore be set before any of these properties are read. Several fields read the registry and a
 * data file during type initialization.
 */
using PellaTia;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Runtime.InteropServices.ComTypes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using CS_CommonAPI;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Forms;
using SyncData;

namespace Mystic_Light
{
    /// <summary>
    /// Every member is static and shared app-wide. The properties below cache nothing and re-walk
    /// the whole chain on each access, so a change to an upstream index or list is seen
    /// immediately.
    /// </summary>
    public static class DataCenter
    {
        #region Effect values
        internal static int Slider_Light_Speed_Time;
        internal static int Slider_Brightness;
        /// <summary>
        /// Colors are kept as separate byte channels, so each component ranges 0–255 and a full
        /// color takes three fields.
        /// </summary>
        internal static byte ColorPalette3_R;
        internal static byte ColorPalette3_G;
        internal static byte ColorPalette3_B;
        internal static byte CurrentColorR;
        internal static byte CurrentColorG;
        internal static byte CurrentColorB;
        internal static byte Flame_color1_R;
        internal static byte Flame_color1_G;
        internal static byte Flame_color1_B;
        internal static byte Flame_color2_R;
        internal static byte Flame_color2_G;
        internal static byte Flame_color2_B;
        internal static byte Meteror_R;
        internal static byte Meteror_G;
        internal static byte Meteror_B;
        internal static bool Meteror_Rainbow_mode;
        internal static byte Stack_R;
        internal static byte Stack_G;
        internal static byte Stack_B;
        internal static byte Breathing_R;
        internal static byte Breathing_G;
        internal static byte Breathing_B;
        internal static byte Flashing_R;
        internal static byte Flashing_G;
        internal static byte Flashing_B;
        internal static bool Flashing_Rainbow_mode;
        internal static byte Steady_R;
        internal static byte Steady_G;
        internal static byte Steady_B;
        internal static byte Lightning_R;
        internal static byte Lightning_G;
        internal static byte Lightning_B;
        internal static byte Color_Ring_R;
        internal static byte Color_Ring_G;
        internal static byte Color_Ring_B;
        internal static byte Color_Wave_R;
        internal static byte Color_Wave_G;
        internal static byte Color_Wave_B;
        internal static byte Color_Wave1_R;
        internal static byte Color_Wave1_G;
        internal static byte Color_Wave1_B;
        internal static byte Color_Wave2_R;
        internal static byte Color_Wave2_G;
        internal static byte Color_Wave2_B;
        internal static byte Color_Wave3_R;
        internal static byte Color_Wave3_G;
        internal static byte Color_Wave3_B;
        internal static byte Color_Wave4_R;
        internal static byte Color_Wave4_G;
        internal static byte Color_Wave4_B;
        internal static byte Color_Ring1_R;
        internal static byte Color_Ring1_G;
        internal static byte Color_Ring1_B;
        internal static byte Color_Ring2_R;
        internal static byte Color_Ring2_G;
        internal static byte Color_Ring2_B;
        internal static byte Color_Ring3_R;
        internal static byte Color_Ring3_G;
        internal static byte Color_Ring3_B;
        internal static byte Color_Ring4_R;
        internal static byte Color_Ring4_G;
        internal static byte Color_Ring4_B;
        internal static byte Meteor1_R;
        internal static byte Meteor1_G;
        internal static byte Meteor1_B;
        internal static byte Meteor2_R;
        internal static byte Meteor2_G;
        internal static byte Meteor2_B;
        internal static byte Meteor3_R;
        internal static byte Meteor3_G;
        internal static byte Meteor3_B;
        internal static byte Meteor4_R;
        internal static byte Meteor4_G;
        internal static byte Meteor4_B;
        internal static byte Energy_R;
        internal static byte Energy_G;
        internal static byte Energy_B;
        internal static int Rainbow_Light_Speed_value;
        internal static int Rainbow_Brightness_value;
        internal static int Flame_Light_Speed_value;
        internal static int Flame_Brightness_value;
        internal static int Meteor_Light_Speed_value;
        internal static int Meteor_Brightness_value;
        internal static int Meteor_Direction_value;
        internal static int Stack_Light_Speed_value;
        internal static int Stack_Brightness_value;
        internal static int Breathing_Light_Speed_value;
        internal static int Breathing_Brightness_value;
        internal static int Steady_Brightness_value;
        internal static int Flashing_Light_Speed_value;
        internal static int Flashing_Brightness_value;
        internal static int Color_Ring_Light_Speed_value;
        internal static int Color_Ring_Brightness_value;
        internal static int Color_Ring_Direction_value;
        internal static int Planetary_Light_Speed_value;
        internal static int Planetary_Brightness_value;
        internal static int Double_Meteor_Light_Speed_value;
        internal static int Double_Meteor_Brightness_value;
        internal static int Energy_Light_Speed_value;
        internal static int Energy_Brightness_value;
        internal static int Clock_Light_Speed_value;
        internal static int Clock_Brightness_value;
        internal static int Color_Pulse_Light_Speed_value;
        internal static int Color_Pulse_Brightness_value;
        internal static int Color_Shift_Light_Speed_value;
        internal static int Color_Shift_Brightness_value;
        internal static int Color_Wave_Light_Speed_value;
        internal static int Color_Wave_Brightness_value;
        internal static int Color_Wave_Direction_value;
        internal static int Visor_Light_Speed_value;
        internal static int Visor_Brightness_value;
        internal static int Rainbow_Double_Flashing_Light_Speed_value;
        internal static int Rainbow_Double_Flashing_Brightness_value;
        internal static int Lightning_Speed_value;
        internal static int Lightning_Brightness_value;
        internal static int Weather_Brightness_value;
        internal static int Flashing_Color_Setting_Mode;
        internal static int Meteor_Color_Setting_Mode;
        internal static int MB800_Color_Wave_Color_Setting_Mode;
        internal static int MB800_Color_Ring_Color_Setting_Mode;
        internal static int MB800_Meteor_Color_Setting_Mode;
        internal static int ComponentID;
        internal static Struct_PlatformInfo PlatformInfo;
        #endregion
        #region Profile
        /// <summary>
        /// Reads and writes go straight to MainData.main_window, so either one throws
        /// NullReferenceException while main_window is null.
        /// </summary>
        internal static int CurrentProfileIndex { get => MainData.main_window.CurrentProfileIndex; set => MainData.main_window.CurrentProfileIndex = value; }
        internal static ProfileFunction CurrentProfileFunction { get => MainData.main_window.profileFunction; set => MainData.main_window.profileFunction = value; }
        internal static ProfileClass CurrentProfileClass => CurrentProfileFunction.profile;
        internal static List<ProfileSetting> CurrentList_ProfileSetting => CurrentProfileClass.ProfileData;
        /// <summary>
        /// The profile index is 1-based: index 1 selects element 0. An index of 0, or one above the
        /// list count, throws ArgumentOutOfRangeException.
        /// </summary>
        internal static ProfileSetting CurrentProfileSetting => CurrentList_ProfileSetting[CurrentProfileIndex - 1];
        #endregion
        #region DeviceData
        /// <summary>
        /// The getter yields null when there is no profile setting or it has no device list. The
        /// setter has no such check and replaces the list on the current profile.
        /// </summary>
        internal static List<DeviceSetting> CurrentList_DeviceSetting { get => ((CurrentProfileSetting == null) || (CurrentProfileSetting.DeviceData == null)) ? null : CurrentProfileSetting.DeviceData; set => CurrentProfileSetting.DeviceData = value; }
        /// <summary>
        /// Matches DeviceName by exact, case-sensitive string equality, and the first match wins if
        /// names repeat. It returns -1 when the list is null or nothing matches.
        /// </summary>
        internal static int CurrentDeviceSettingIndex => (CurrentList_DeviceSetting == null) ? -1 : CurrentList_DeviceSetting.FindIndex(x => x.DeviceName.Equals(CurrentMainDeviceName));
        /// <summary>
        /// Maps the -1 "not found" index to null, so callers can null-check the device instead of
        /// the index.
        /// </summary>
        internal static DeviceSetting CurrentDeviceSetting => (CurrentDeviceSettingIndex <= -1) ? null : CurrentList_DeviceSetting[CurrentDeviceSettingIndex];
        #endregion
        #region PartData
        /// <summary>
        /// First looks for a part item whose MainDevice equals CurrentMainDeviceName. If none is
        /// found, it accepts the main window's CurrentPart_DeviceIndex only when that item's
        /// MainDevice + "_" + ShowName equals the name. For example, MainDevice "KB" with ShowName
        /// "Zone1" matches "KB_Zone1". Otherwise the result is -1.
        /// </summary>
        internal static int CurrentPartItemIndex
        {
            get
            {
                var id = -1;
                id = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == CurrentMainDeviceName);
                // The fallback indexes List_PartItem without a bounds check, so an out-of-range
                // CurrentPart_DeviceIndex throws here.
                if ((id == -1) && (CLEDParser.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].MainDevice + "_" + CLEDParser.List_PartItem[MainData.main_window.CurrentPart_DeviceIndex].ShowName == CurrentMainDeviceName))
                    id = MainData.main_window.CurrentPart_DeviceIndex;
                return id;
            }
        }
        internal static SyncData.DataBase.PartItem CurrentPartItem
        {
            get
            {
                return null;
            }
        }
        #endregion
        #region Style
        /// <summary>
        /// Reads as -1 when no device setting resolves. The setter writes unguarded and throws
        /// NullReferenceException in that case.
        /// </summary>
        internal static int CurrentStyleIndex { get => (CurrentDeviceSetting == null) ? -1 : CurrentDeviceSetting.StyleSelectIndex; set => CurrentDeviceSetting.StyleSelectIndex = value; }
        internal static List<StyleSetting> CurrentList_StyleSetting { get => ((CurrentDeviceSetting == null) || (CurrentDeviceSetting.StyleData == null)) ? null : CurrentDeviceSetting.StyleData; set => CurrentDeviceSetting.StyleData = value; }
        /// <summary>
        /// Indexing uses CurrentStyleIndex directly. With no device, the list is null
        /// (NullReferenceException), and an index of -1 throws ArgumentOutOfRangeException, so
        /// callers should check CurrentDeviceSetting first.
        /// </summary>
        internal static StyleSetting CurrentStyleSetting { get => CurrentList_StyleSetting[CurrentStyleIndex]; set => CurrentList_StyleSetting[CurrentStyleIndex] = value; }
        internal static EnumStyle CurrentStyle { get => CurrentStyleSetting.Style; set { } }
        /// <summary>
        /// These accessors pass through to the selected StyleSetting, so they share its failure
        /// cases and write into the profile data in place.
        /// </summary>
        internal static bool CurrentRGBModeType { get => CurrentStyleSetting.RGBMode; set => CurrentStyleSetting.RGBMode = value; }
        internal static int CurrentLightspeed { get => CurrentStyleSetting.Speed; set => CurrentStyleSetting.Speed = value; }
        internal static int CurrentBrightness { get => CurrentStyleSetting.Brightness; set => CurrentStyleSetting.Brightness = value; }
        internal static int CurrentDirection { get => CurrentStyleSetting.Direction; set => CurrentStyleSetting.Direction = value; }
        #endregion
        #region Customized_Setting
        /// <summary>
        /// The null-conditional yields null only when the selected StyleSetting entry itself is
        /// null. A missing style list still throws inside CurrentStyleSetting.
        /// </summary>
        internal static Device_Customized_Setting CurrentDevice_Customized_Setting => CurrentStyleSetting?.Device_Customized_Setting;
        /// <summary>
        /// Unlike the neighboring accessors, this one has no null guard, so it throws when the
        /// style has no customized setting.
        /// </summary>
        internal static int CurrentZoneIndex { get => CurrentDevice_Customized_Setting.ZoneIndex; set => CurrentDevice_Customized_Setting.ZoneIndex = value; }
        internal static List<Cust_Style_ComboBox> CurrentList_Cust_Style_ComboBox => CurrentDevice_Customized_Setting?.List_Cust_Style_ComboBox;
        /// <summary>
        /// The zone index picks one combo box entry per zone, and that entry's selected index picks
        /// its style item. For example, zone 2 with selected index 1 resolves to
        /// List_Cust_Style_ComboBox[2].List_StyleItem[1].Style.
        /// </summary>
        internal static Cust_Style_ComboBox CurrentCust_Style_ComboBox => CurrentList_Cust_Style_ComboBox[CurrentZoneIndex];
        internal static int Current_ComboBox_Cust_StyleSelectedIndex => CurrentCust_Style_ComboBox.Cust_StyleSelectedIndex;
        internal static List<Customized_StyleItem> CurrentList_ComboBox_Customized_StyleItem => CurrentCust_Style_ComboBox.List_StyleItem;
        internal static Customized_StyleItem Current_ComboBox_Customized_StyleItem => CurrentList_ComboBox_Customized_StyleItem[Current_ComboBox_Cust_StyleSelectedIndex];
        internal static EnumStyle Current_ComboBox_Customized_Style => Current_ComboBox_Customized_StyleItem.Style;
        #endregion
        #region Resource

        /// <summary>
        /// A pack URI that resolves the icon from the application's own resources rather than from
        /// a file on disk.
        /// </summary>
        internal static System.Uri Uri_AppIcon = new System.Uri("pack://application:,,,/Images/Mystic_Light.ico", System.UriKind.Absolute);
        /// <summary>
        /// Starts null, so any reader must check it before use.
        /// </summary>
        internal static NotifyIcon notifyIcon = null;

        #endregion
        #region AppCenter
        internal static string CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;
        internal static string ProjectName = "Mystic Light Lite";
        internal static MainWindow _MainWindow = null;
        internal static UC_Setting _Setting = null;

        internal static string MLL_UI_Version = string.Empty;
        internal static List<Cs_Struct._stEffectComponent> _stEffectComponent = new List<Cs_Struct._stEffectComponent>();
        #endregion
        #region Registry / Notify
        /// <summary>
        /// These are Win32 values: WM_SYSCOMMAND is the system-command window message, and
        /// SC_KEYMENU is the command it carries when the window menu is opened from the keyboard.
        /// The system uses the low four bits of that wParam, so comparisons mask with 0xFFF0.
        /// </summary>
        public const int SC_KEYMENU = 0xF100;
        public const int WM_SYSCOMMAND = 0x0112;
        public static string pw = "PASSWORD_PLACEHOLDER";
        internal static bool Mystic_Light_WindowStatus = false;
        internal static bool bStartUp = true;
        internal static string TaskId = "Mystic Light Lite";
        internal static bool bShowGDPR = true;
        /// <summary>
        /// Only the path is built here, under the per-user local application data folder. Whether
        /// the file exists is not checked at this point.
        /// </summary>
        internal static string Path_GDPR_Switch = Path.Combine(
            Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData), "gdpr.dat");
        /// <summary>
        /// Built the same way as the path above, in the same per-user folder.
        /// </summary>
        internal static string Path_StartUp_Switch = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DisableStartup.dat");
        internal static bool bStartupApp = false;
        internal static int LED_Device_SelectIndex = 0;
        internal static bool bWindowFirstIn = true;
        internal static bool bWindowFirstInX = true;
        internal static bool bWindowFirstInY = true;
        #endregion
        #region Localization

        /// <summary>
        /// Numbering starts at 1 and each following member adds one, so Light is 2 and Stalker is
        /// 11. Zero is not a named value, which means default(Enum_UI_Platform) matches no member.
        /// </summary>
        internal enum Enum_UI_Platform
        {
            Dark = 1,
            Light,
            EVA_Dark,
            EVA_Light,
            Pink,
            Star,
            HighContrast,
            AMG,
            MLG,
            MonsterHunter,
            Stalker
        }
        /// <summary>
        /// This index and CurrentPart_DeviceIndex are separate values. CurrentPartItemIndex reads
        /// only the main window's one.
        /// </summary>
        internal static int CurrentPartIndex = 0;
        internal static string ComponentName = "Mystic Light";
        internal static string[] FeatureName = new string[] { "Mystic Light" };
        internal static string[] DisplayName = new string[] { "Mystic Light" };
        internal static CommandHandler Transfer_ToUI = null;
        /// <summary>
        /// The fixed command byte sequences here and further down are mutable static arrays.
        /// Writing into one changes it for every sender, so copy an array before altering bytes.
        /// Lengths differ: most are 8 bytes, the UnLockUI and LockUI variants with a trailing byte
        /// are 9, and the shortest are 2 and 4.
        /// </summary>
        internal static byte[] CMD_Change_UIStyle_Language = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x07 };
        internal static byte[] CMD_SendUWP_Version = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x00, 0x00, 0x06 };
        internal static byte[] CMD_Show_ML_AB = new byte[] { 0x03, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x01 };
        internal static List<string> List_CurrentDevice = null;
        internal static List<SyncData.DataBase.Struct_PartItem> List_Struct_PartItem = null;

        internal static string[] Array_StrValue = null;

        /// <summary>
        /// These run during type initialization. If the registry read or the file read throws, the
        /// first use of DataCenter fails with TypeInitializationException. The file path is
        /// concatenated with no separator, so WorkDir must end with a backslash.
        /// </summary>
        internal static string InstallPath = C_Registry.GetExternKeyValue("SOFTWARE\\Wow6432Node\\PELRAVEL\\PELRAVEL Center\\Component\\SDK\\", "WorkDir");
        internal static List<string> List_FileContent = C_File.GetFileContent_List(InstallPath + @"Data\Device.dat");

        internal static List<string> List_FileUI_Define = new List<string>();
        internal static List<string> List_Device_Image_Define = new List<string>();

        /// <summary>
        /// {0} becomes \Wow6432Node only on 64-bit Windows, the registry view used by 32-bit
        /// programs. A 32-bit OS gets no insertion.
        /// </summary>
        internal static readonly string Path_Reg_PELRAVEL_Center = String.Format("SOFTWARE{0}\\PELRAVEL{1}", (Environment.Is64BitOperatingSystem ? @"\Wow6432Node" : String.Empty), @"\MSI Center");

        /// <summary>
        /// Static initializers run in textual order, and these paths depend on ComponentName being
        /// initialized above them. Moving ComponentName below would leave it null here, and the
        /// component segment would then be empty.
        /// </summary>
        internal static readonly string Path_Reg_ML = Path_Reg_PELRAVEL_Center + "\\Component\\" + ComponentName;
        internal static readonly string Path_Reg_ML_LED = Path_Reg_ML + @"\LED";
        internal static readonly string Path_Reg_ML_Control = Path_Reg_ML + @"\ML Control";
        internal static readonly string Path_Reg_AIEngine = Path_Reg_PELRAVEL_Center + @"\Component\AI Engine";
        internal static readonly string Path_Reg_MysticLight = Path_Reg_PELRAVEL_Center + @"\Component\Mystic Light";

        internal static string str_device = "";
        internal static bool bPELRAVEL = true;
        internal static bool bEnter = false;
        internal static bool b7D62_4483 = false;
        /// <summary>
        /// These modification flags all start false. Each one is read and reset independently.
        /// </summary>
        internal static bool bModified_PerKey = false;
        internal static bool bModified_PerKey_Profile = false;
        internal static bool bModified_PerKey_AllSync = false;
        internal static bool bModified_PerKey_Tbtn = false;
        internal static bool bModified_PerKey_OtherFeature = false;
        internal static bool bModified_PerKey_Close = false;
        internal static bool bModified_PerKey_Exit = false;
        internal static bool bModified_PerKey_Port = false;
        internal static bool PerKey_IsAllSync = false;
        internal static byte[] CMD_MysticLight_LockUI = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x06 };
        internal static byte[] CMD_MysticLight_UnLockUI = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07 };
        internal static byte[] CMD_MysticLight_UnLockUI_ML = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07, 0x01 };
        internal static byte[] CMD_MysticLight_UnLockUI_Close = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07, 0x02 };
        internal static byte[] CMD_MysticLight_UnLockUI_Exit = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07, 0x03 };
        internal static byte[] CMD_MysticLight_LockUI_ML = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x01, 0x07, 0x04 };
        internal static byte[] CMD_Window_Deactivated = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x33 };
        internal static byte[] CMD_Window_Activated = new byte[] { 0x02, 0x00, 0x00, 0x01, 0xff, 0xff, 0xff, 0x34 };
        internal static byte[] CMD_Support_AIEngine = new byte[] { 0x06, 0x01 };
        internal static byte[] CMD_Light_Enabled = new byte[] { 0x01, 0x01, 0x02, 0x01 };
        internal static byte[] CMD_Light_Disabled = new byte[] { 0x01, 0x01, 0x02, 0x02 };
        internal static byte[] CMD_UpdateLanguage = new byte[] { 0x01, 0x00, 0x01, 0x03 };
        internal static byte[] CMD_NB_OneButton_Reset = new byte[] { 0x09, 0x09, 0x09, 0x09, 0xff, 0xff, 0xff, 0x08 };
        internal static byte[] CMD_LoadingPage_On = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x01 };
        internal static byte[] CMD_LoadingPage_Off = new byte[] { 0x05, 0x03, 0x01, 0x08, 0x07, 0x01, 0x00, 0x02 };

        /// <summary>
        /// Starts empty, so the device lookup in CurrentDeviceSettingIndex matches only a device
        /// with an empty name until this is assigned.
        /// </summary>
        internal static string CurrentMainDeviceName = "";
        #endregion
    }
}
