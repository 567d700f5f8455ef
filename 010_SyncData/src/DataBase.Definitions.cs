/*
 * Defines the data shapes that the SyncData code exchanges: a data-contract model of an online
 * game list, plus fixed-layout structs and enums for LED lighting control. The game list is a tree
 * of Online_GameDataV2, GameData and CommonDefine objects, and Online_GameDataV2.Clone copies it
 * so the copy can be edited apart from the source. The LED structs use sequential layout, so their
 * field order is part of their binary shape. The enums give numeric codes to chips, device headers
 * and lighting styles, and several of them reuse the same numbers or the same names across groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using static System.Net.Mime.MediaTypeNames;

namespace SyncData
{
    public partial class DataBase
    {

        #region Online.json Current_Version :1/0
        /// <summary>
        /// Serialized under the contract name "Online_GameData", not the class name, so renaming
        /// the class leaves the wire format unchanged while editing Name breaks existing files;
        /// each property is likewise read and written under its DataMember name, e.g. List_GameData
        /// appears as "Data".
        /// </summary>
        [System.Runtime.Serialization.DataContractAttribute(Name = "Online_GameData")]
        public class Online_GameDataV2
        {
            /// <summary>
            /// [必選]可用性
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "Enabled")]
            public bool Enabled { get; set; }
            /// <summary>
            /// [無作用]預設圖片，套件管理原本的使用方式
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "DefaultIcon")]
            public List<string> List_DefaultIcon { get; set; }
            /// <summary>
            /// [選填]全遊戲通用訊息
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "Option")]
            public List<CommonDefine> List_Option { get; set; }
            /// <summary>
            /// [必填]遊戲專區資訊：3+
            /// </summary>
            [System.Runtime.Serialization.DataMemberAttribute(Name = "Data")]
            public List<GameData> List_GameData { get; set; }
            /// <summary>
            /// Builds a new object whose lists are fresh: icons via ToList, each GameData field by
            /// field, and options re-added one by one; List_DefaultIcon, List_GameData, List_Option
            /// and every item's Option and SupportOption must be non-null, since ToList, ToArray
            /// and foreach on null throw.
            /// </summary>
            public Online_GameDataV2 Clone()
            {
                Online_GameDataV2 Clone = new Online_GameDataV2();
                Clone.Enabled = this.Enabled;
                // ToList creates a new list holding the same strings, so adding or removing icons
                // on the clone leaves the source list untouched.
                Clone.List_DefaultIcon = this.List_DefaultIcon.ToList();
                Clone.List_GameData = new List<GameData>();
                foreach (var item in this.List_GameData)
                {
                    // Each GameData gets a new instance, so setting Enabled or Installed on a
                    // cloned entry doesn't change the source entry.
                    GameData gameDataClone = new GameData();
                    gameDataClone.GUID = item.GUID;
                    gameDataClone.Enabled = item.Enabled;
                    gameDataClone.Display = item.Display;
                    gameDataClone.Description = item.Description;
                    gameDataClone.File = item.File;
                    gameDataClone.FullPath = item.FullPath;
                    gameDataClone.Icon = item.Icon;
                    gameDataClone.Installed = item.Installed;
                    // ToArray gives the clone its own bool array; writing Option[0] on the clone
                    // doesn't reach the source, unlike a plain reference copy.
                    gameDataClone.Option = item.Option.ToArray();
                    gameDataClone.Platform = item.Platform;
                    gameDataClone.RegName = item.RegName;
                    gameDataClone.Type = item.Type;
                    // Copied the same way as Option, so SupportOption arrays are independent after
                    // cloning.
                    gameDataClone.SupportOption = item.SupportOption.ToArray();
                    Clone.List_GameData.Add(gameDataClone);
                }
                Clone.List_Option = new List<CommonDefine>();
                // Items are added by reference without calling CommonDefine.Clone, so the two
                // lists are separate but share the CommonDefine instances; setting Title on an
                // item through the clone is also seen through the source.
                foreach (var item in this.List_Option)
                {
                    Clone.List_Option.Add(item);
                }
                return Clone;
            }
            [System.Runtime.Serialization.DataContractAttribute(Name = "CommonDefine")]
            public class CommonDefine
            {
                /// <summary>
                /// [必填]框框標題
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Title")]
                public string Title { get; set; }
                /// <summary>
                /// [選填]框框訊息IBX ，套件管理原本的使用方式
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Description")]
                public string Description { get; set; }
                /// <summary>
                /// MemberwiseClone makes a shallow copy; because both members are strings, which
                /// are immutable, the copy behaves as independent when its properties are
                /// reassigned.
                /// </summary>
                public CommonDefine Clone()
                {
                    return (CommonDefine)this.MemberwiseClone();
                }
            }
            /// <summary>
            /// One entry of the game list; the comments mark GUID and File as not allowed to
            /// contain commas, and mark GUID as unique, with a duplicate stopping processing.
            /// </summary>
            [System.Runtime.Serialization.DataContractAttribute(Name = "GameData")]
            public class GameData
            {
                /// <summary>
                /// [必選]遊戲唯一標籤，如重複將強制結束處理器，字串禁用","氣泡
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "GUID")]
                public string GUID { get; set; }
                /// <summary>
                /// [選填]套件管理原本的使用方式
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Platform")]
                public int Platform { get; set; }
                /// <summary>
                /// [選填]套件管理原本的使用方式
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "RegName")]
                public string RegName { get; set; }
                /// <summary>
                /// [選填]套件管理原本的使用方式
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "FullPath")]
                public string FullPath { get; set; }
                /// <summary>
                /// [必選]指定執行檔，字串禁用","氣泡
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "File")]
                public string File { get; set; }
                /// <summary>
                /// [必選]遊戲名稱
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Display")]
                public string Display { get; set; }
                /// <summary>
                /// [選填]遊戲圖示，套件管理原本的使用方式
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Icon")]
                public string Icon { get; set; }
                /// <summary>
                /// [選填]遊戲特色描述BX ，套件管理原本的使用方式
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Description")]
                public string Description { get; set; }
                /// <summary>
                /// [必選]UI類型：0平台/1優化/2輔助/3集合
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Type")]
                public int Type { get; set; }
                /// <summary>
                /// Serialized under the short name "SOption", so JSON files must use that key and
                /// not the property name.
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "SOption")]
                /// <summary>
                /// [選填]套件管理原本的使用方式
                /// </summary>
                public int[] SupportOption { get; set; }
                /// <summary>
                /// [無作用]可用性，此項無法手動禁用
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Enabled")]
                public bool Enabled { get; set; }
                /// <summary>
                /// [無作用]已安裝，此項自動操作
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Installed")]
                public bool Installed { get; set; }
                /// <summary>
                /// [無作用]訊息框，此項無法手動操作
                /// </summary>
                [System.Runtime.Serialization.DataMemberAttribute(Name = "Option")]
                public bool[] Option { get; set; }
            }
        }
        #endregion

        #region LED Control Define
        #region LED Setting

        /// <summary>
        /// Sequential layout means fields sit in declaration order when marshaled, so inserting,
        /// removing or reordering a field changes the binary shape any native caller sees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi), Serializable]
        public struct LED_Setting
        {
            /// <summary>
            /// The only 32-bit field; it comes first, followed by the single-byte fields in
            /// declaration order.
            /// </summary>
            public UInt32 Fixed_ID;
            public byte Style;
            /// <summary>
            /// First color as separate red, green and blue bytes, each 0 to 255; Color_R2 to
            /// Color_B2 below hold a second color the same way.
            /// </summary>
            public byte Color_R1;
            public byte Color_G1;
            public byte Color_B1;
            public byte Speed;
            public byte Brightness;
            public byte Color_R2;
            public byte Color_G2;
            public byte Color_B2;
            /// <summary>
            /// colorcycle direction & options</br>
            /// 炫彩燈圈方向&選項
            /// </summary>
            public byte Option_1;
            /// <summary>
            /// colorcycle selection</br>
            /// 炫彩燈圈 挑選
            /// </summary>
            public byte Option_2;
            /// <summary>
            /// Stored as a byte, so it can only hold 0 to 255.
            /// </summary>
            public byte LED_Num;
        }

        /// <summary>
        /// Same idea as LED_Setting but with four colors and wider fields; the int fields and the
        /// bool make it larger than the byte-only layout, and the bool is marshaled by default as a
        /// 4-byte Win32 BOOL, so field order and types must stay as declared.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi), Serializable]
        public struct LED_Setting_MB800
        {
            public UInt32 Fixed_ID;
            public byte Style;
            public byte Color_R1;
            public byte Color_G1;
            public byte Color_B1;
            public byte Color_R2;
            public byte Color_G2;
            public byte Color_B2;
            public byte Color_R3;
            public byte Color_G3;
            public byte Color_B3;
            public byte Color_R4;
            public byte Color_G4;
            public byte Color_B4;
            /// <summary>
            /// Held as an int next to four fixed color slots, so values above 4 have no matching
            /// slot in this struct.
            /// </summary>
            public int ColorCount;
            public bool SelectAll;
            public int Direction;
            public int ColorSelection;
            public byte Brightness;
            public byte Speed;
            public byte LED_Num;
        }
        /// <summary>
        /// Style codes with gaps, e.g. nothing at 0x04, 0x06 or 0x08 to 0x0E; several names also
        /// appear in EnumStyle with other numbers (ColorRing is 0x0F here but 0x93 there), so a
        /// numeric cast between the two enums does not keep the name.
        /// </summary>
        public enum EnumJargbV2Style : int
        {
            OFF = 0x00,
            NoANoAnimation = 0x01,
            Breathing = 0x02,
            Flashing = 0x03,
            Lightning = 0x05,
            Meteor = 0x07,
            ColorRing = 0x0F,
            Planetary = 0x10,
            DoubleMeteor = 0x11,
            Energy = 0x12,
            JCORSAIR_Clock = 0x14,
            JCORSAIR_ColorPulse = 0x15,
            JCORSAIR_ColorShift = 0x16,
            JCORSAIR_ColorWave = 0x17,
            Rainbow = 0x1A,
            JCORSAIR_Visor = 0x1B,
            RainbowDoubleflashing = 0x1E,
        }
        #endregion

        #region NotifyIcon Define
        /// <summary>
        /// Only the listed numbers have names; any other int cast to this enum keeps its value but
        /// has no member name, so ToString returns the digits.
        /// </summary>
        public enum PowerEvent : int
        {
            /// <summary>
            /// 未知事件
            /// </summary>
            Unknow = 0,
            EnteringSuspend = 4,
            ResumeFromSuspend = 7,
            PowerStatusChange = 10,
            OEMEvent = 11,
            ResumeAutomatic = 18,
        }
        #endregion
        #region Custom_LED Define
        /// <summary>
        /// Holds a WPF Path reference, so copying this struct copies the reference and both copies
        /// point at the same shape object; the color is kept as three separate bytes.
        /// </summary>
        [Serializable]
        public struct Custom_LED_Setting
        {
            public string Name;
            public string style;
            public string tag;
            public byte fill_r;
            public byte fill_g;
            public byte fill_b;
            public bool check;
            public System.Windows.Shapes.Path path;
        }
        #endregion

        #region Struct_PartItem
        /// <summary>
        /// Sequential layout with strings and arrays is used for marshaling, so field order
        /// matters; StyleIsEnabled, LEDEffect and RGBMode are ints here even where a yes/no meaning
        /// is implied, and the StyleIsEnabled comment lists four states, 0 to 3.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Struct_PartItem
        {
            /// <summary>
            /// 屬於第幾項，避免在陣列中搜尋
            /// </summary>
            public int Index;
            /// <summary>
            /// 類型 Motherboard/MB ,VGA or GPU, ext...not use
            /// </summary>
            public string ItemType;
            /// <summary>
            /// 燈效真實名稱
            /// </summary>
            public int LEDEffect;
            /// <summary>
            /// MB:主機板燈效使用，代表連絡器頭，如6DA4,6E71，若為ASCII轉十進位後綱至出現在EnumDeviceName
            /// GPU:顯卡燈效使用，使用SLI(或Base)，Side，Back，Front等不同值，轉十進位後對應EnumDeviceName
            /// Notebook:筆電燈效使用，使用EnumKeybaordLayout規範，未來長度可能不一致
            /// 3Party:周邊設備效使用: 使用GUID 作為獨立區分(目前不支援，App直接使用十六進位填入)
            /// </summary>
            public string MainDevice;
            /// <summary>
            /// EnumChipest enum 回應晶片原廠列舉值
            /// </summary>
            public EnumChipest[] Chipest;
            /// <summary>
            /// 燈效顯示名稱，介面應該還是用自訂名稱較好
            /// </summary>
            public string ShowName;
            /// <summary>
            /// EnumDeviceName 回應裝置名稱
            /// </summary>
            public EnumDeviceName[] DeviceName;
            //以下Int32 在API裡表示BOOL且將使用十六進位表示0xFFFFFFFF，但.NET 認為無效
            /// <summary>
            /// 瀏覽軟體時顯示，0=其他燈效，1=預設，2=CPU風扇跟隨，3=OFF
            /// </summary>
            public int StyleIsEnabled;
            /// <summary>
            /// EnumStyle
            /// </summary>
            public EnumStyle[] Style;
            /// <summary>
            /// 參數未實際定義，LL20為EnumStyle之對應值，採用此參數避免未來STYLE版本衝突
            /// </summary>
            public int[] StyleID;
            /// <summary>
            /// StyleText, StyleSelectIndex and the array fields below carry no size on them here,
            /// so their lengths are set wherever they are filled.
            /// </summary>
            public string[] StyleText;
            public int StyleSelectIndex;
            public int[] ExtendParameter1;
            public int[] DefaultRGBValue;
            public int[] RGBValue;
            /// <summary>
            /// 0=單色，1=燈條
            /// </summary>
            public int RGBMode;
            public int[] Speed;
            public int[] Brightness;
            public int Filter_Device;
            public int[] Filter_Style;
        }
        /// <summary>
        /// Uses the same member names as Struct_PartItem with other types: LEDEffect,
        /// StyleIsEnabled and RGBMode become bool, the RGB arrays become byte[], and arrays become
        /// lists. A copy between the two must map field by field; StyleIsEnabled values 2 and 3
        /// cannot be held by a bool, and RGB ints above 255 don't fit a byte.
        /// </summary>
        public class PartItem
        {
            public int Index { get; set; }
            public string ItemType { get; set; }
            public bool LEDEffect { get; set; }
            public string MainDevice { get; set; }
            /// <summary>
            /// Lists here stand in for arrays in the struct; a null list and an empty list are
            /// different states for any code that reads them.
            /// </summary>
            public List<EnumChipest> Chipest { get; set; }
            public string ShowName { get; set; }
            public List<EnumDeviceName> DeviceName { get; set; }
            public bool StyleIsEnabled { get; set; }
            public List<EnumStyle> Style { get; set; }
            public List<int> StyleID { get; set; }
            public List<string> StyleText { get; set; }
            public int StyleSelectIndex { get; set; }
            /// <summary>
            /// Typed as object while the struct uses int[], so readers must check or cast before
            /// use.
            /// </summary>
            public object ExtendParameter1 { get; set; }
            public byte[] DefaultRGBValue { get; set; }
            public byte[] RGBValue { get; set; }
            public bool RGBMode { get; set; }
            public int[] Speed { get; set; }
            public int[] Brightness { get; set; }
            public int Filter_Device { get; set; }
            public List<int> Filter_Style { get; set; }
        }
        #endregion
        #endregion 
    }

    #region Device Define
    /// <summary>
    /// 避免IC原廠與MS實際Type定義衝突先使用輕易辨識的十進位表示
    /// </summary>
    public enum EnumChipest : int
    {
        //IC
        NULL = 00,
        /// <summary>
        /// Decimal values grouped by high hex digit: 17 is 0x11, Renesas1 to Renesas6 are 0x21 to
        /// 0x26, the NV and ENE members are 0x30 to 0x37, the SIO and ITE members are 0x40 to 0x50,
        /// and the NUC126 members are 0x60 to 0x69.
        /// </summary>
        BT = 17,
        Renesas1 = 33,
        Renesas2 = 34,
        Renesas3 = 35,
        Renesas4 = 36,
        Renesas5 = 37,
        Renesas6 = 38,
        /// <summary>
        /// NV is 48 and NV2 is 53, with ENE1 to ENE4 at 49 to 52 between them, so NV members are
        /// not one contiguous run.
        /// </summary>
        NV = 48,
        ENE1 = 49,
        ENE2 = 50,
        ENE3 = 51,
        ENE4 = 52,
        NV2 = 53,
        NV3 = 54,
        NV4 = 55,
        /// <summary>
        /// From 64 on, SIO, ITE and F7550 values interleave, so a range test over 64 to 80 selects
        /// all of them rather than one maker.
        /// </summary>
        SIO = 64,
        SIO6795 = 65,
        SIO5565 = 66,
        ITE1 = 67,
        F7550 = 68,
        ITE2 = 69,
        SIO6685 = 70,
        SIO6685_10 = 71,
        ITE3 = 72,
        ITE4 = 73,
        ITE5 = 74,
        ITE6 = 75,
        SIO6687 = 76,
        ITE7 = 77,
        ITE8 = 78,
        SIO5567D = 79,
        ITE9 = 80,
        /// <summary>
        /// NUC126 variants run 96 to 105 without gaps; a new one placed after 105 would take 106.
        /// </summary>
        NUC126 = 96,
        NUC126_1 = 97,
        NUC126_7B10 = 98,
        NUC126_B926 = 99,
        NUC126_Z490 = 100,
        NUC126_B915 = 101,
        NUC126_B931 = 102,
        NUC126_B929 = 103,
        NUC126_7D26 = 104,
        NUC126_MB800 = 105,
        //Notebook
        NB_1562 = 192,
        /// <summary>
        /// Notebook codes sit at 192 and 193, which are 0xC0 and 0xC1.
        /// </summary>
        NB_1565 = 193,
        //Names of the later parts, after the values above
        ADDRESSBLE_RGB = 194,
        /// <summary>
        /// Later names continue in order from 194 to 221 with no gaps, so adding one in the middle
        /// of this run would renumber every member after it.
        /// </summary>
        ADDRESSBLE_RGB_0A = 195,
        ADDRESSBLE_RGB_0C = 196,
        ADDRESSBLE_RGB_0D = 197,
        Airflow = 198,
        Aura = 199,
        BIOS = 200,
        Cableguide = 201,
        DDR5 = 202,
        DDR5_666 = 203,
        ENE_6k59c = 204,
        ENE_6k59e = 205,
        FixLightSpeed = 206,
        LGT_1128_RGB12CH = 207,
        LGT_1605_4CH = 208,
        LGT_1618_RGB12CH = 209,
        Lightbar = 210,
        MysticBox = 211,
        MysticLight = 212,
        NV1_NVHDR = 213,
        NoDefine1 = 214,
        RGB_ADDRESSABLE_HEADER_2 = 215,
        RGB_ADDRESSABLE_HEADER_3 = 216,
        RTX3080Extremet = 217,
        Speedmetal = 218,
        TSOD = 219,
        TSOD_888 = 220,
        Window = 221,
    }
    /// <summary>
    /// Device codes; a member with no explicit value would take the previous value plus one, so in
    /// this enum every code is written out.
    /// </summary>
    public enum EnumDeviceName : int
    {
        NULL = 0,
        //MB
        MB_OnBoardLED1 = 0x02 + 0x03,
        /// <summary>
        /// Main-board codes are written as index + 0x03, e.g. MB_OnBoardLED2 is 0x03 + 0x03 = 6 and
        /// MB_JCORSAIR_FAN_LL is 0x23 + 0x03 = 0x26.
        /// </summary>
        MB_OnBoardLED2 = 0x03 + 0x03,
        MB_OnBoardLED3 = 0x04 + 0x03,
        MB_OnBoardLED4 = 0x05 + 0x03,
        MB_OnBoardLED5 = 0x06 + 0x03,
        MB_OnBoardLED6 = 0x07 + 0x03,
        MB_JPIPE1 = 0x08 + 0x03,
        MB_JPIPE2 = 0x09 + 0x03,
        MB_JPIPE3 = 0x0A + 0x03,
        MB_JPIPE4 = 0x0B + 0x03,
        MB_JRGB2 = 0x0C + 0x03,
        MB_Audio_Light = 0x0D + 0x03,
        MB_BOT_Light = 0x0E + 0x03,
        MB_Mystic_Light = 0x0F + 0x03,
        MB_GAMING_Light = 0x10 + 0x03,
        MB_LOGO = 0x11 + 0x03,
        MB_MOS = 0x12 + 0x03,
        MB_Audio = 0x13 + 0x03,
        MB_PCIE = 0x14 + 0x03,
        MB_Extend_LED = 0x15 + 0x03,
        MB_Gaming_LED = 0x16 + 0x03,
        MB_IO_Cover = 0x17 + 0x03,
        MB_Right_Track = 0x18 + 0x03,
        MB_Left_Track = 0x19 + 0x03,
        MB_Function_LED = 0x1A + 0x03,
        MB_Mystic_Light_LED = 0x1B + 0x03,
        MB_LAN_LED = 0x1C + 0x03,
        MB_FAN_LED = 0x1D + 0x03,
        MB_Mystic_Light_NoIcon = 0x1E + 0x03,
        MB_JRAINBOW = 0x1F + 0x03,
        MB_JCORSAIR_STRIP = 0x20 + 0x03,
        MB_JCORSAIR_FAN = 0x21 + 0x03,
        MB_JCORSAIR_FAN_SP120 = 0x22 + 0x03,
        MB_JCORSAIR_FAN_LL= 0x23 + 0x03,

        /// <summary>
        /// Jumps from 0x26 to 0x30 (0x2D + 0x03), leaving 0x27 to 0x2F without a name.
        /// </summary>
        MB_PCH_LEFT = 0x2D + 0x03,
        MB_PCH_RIGHT = 0x2E + 0x03,
        MB_TOP_LEFT = 0x2F + 0x03,
        MB_TOP_RIGHT = 0x30 + 0x03,
        MB_BOTTOM_LEFT = 0x31 + 0x03,
        MB_BOTTOM_RIGHT = 0x32 + 0x03,
        MB_JAF = 0x33 + 0x03,
        /// <summary>
        /// 7D26 pipes start at 0x3E + 0x03 = 0x41 and end at 0x44 + 0x03 = 0x47.
        /// </summary>
        MB_7D26_JPIPE1 = 0x3E + 0x03,
        MB_7D26_JPIPE2 = 0x3F + 0x03,
        MB_7D26_JPIPE3 = 0x40 + 0x03,
        MB_7D26_JPIPE4 = 0x41 + 0x03,
        MB_7D26_JPIPE5 = 0x42 + 0x03,
        MB_7D26_JPIPE6 = 0x43 + 0x03,
        MB_7D26_JPIPE7 = 0x44 + 0x03,

        /// <summary>
        /// These codes 0x00 to 0x11 overlap other members: MB_800_JARGB1 equals NULL (0),
        /// MB_800_JPIPE2 (5) equals MB_OnBoardLED1, and MB_800_Onboard1 (0x0B) equals MB_JPIPE1.
        /// Equal values compare equal, and ToString on such a value may return either name.
        /// </summary>
        MB_800_JARGB1 = 0x00,
        MB_800_JARGB2 = 0x01,
        MB_800_JARGB3 = 0x02,
        MB_800_JAF = 0x03,
        MB_800_JPIPE1 = 0x04,
        MB_800_JPIPE2 = 0x05,
        MB_800_JPIPE3 = 0x06,
        MB_800_JPIPE4 = 0x07,
        MB_800_JPIPE5 = 0x08,
        MB_800_JRGB1 = 0x09,
        MB_800_JRGB2 = 0x0A,
        MB_800_Onboard1 = 0x0B,
        MB_800_Onboard2 = 0x0C,
        MB_800_Onboard3 = 0x0D,
        MB_800_Onboard4 = 0x0E,
        MB_800_Onboard5 = 0x0F,
        MB_800_Onboard6 = 0x10,
        MB_800_SelectAll = 0x11,
        //GPU
        SLI = 0x60,
        /// <summary>
        /// Graphics-card codes: SLI at 0x60, then Back, Side, Front and Front2 at 0x70 to 0x73.
        /// </summary>
        Back = 0x70,
        Side = 0x71,
        Front = 0x72,
        Front2 = 0x73,
        //THIRDPART
        ThirdParty1 = 0x90,
        /// <summary>
        /// Third-party codes run 0x90 to 0xAD in steps of one.
        /// </summary>
        ThirdParty2 = 0x91,
        ThirdParty3 = 0x92,
        /// <summary>
        /// The name suffix is not the offset from 0x90: there is no ThirdParty4, so ThirdParty5 is
        /// 0x93, and from here each suffix is one more than the offset.
        /// </summary>
        ThirdParty5 = 0x93,
        ThirdParty6 = 0x94,
        ThirdParty7 = 0x95,
        ThirdParty8 = 0x96,
        ThirdParty9 = 0x97,
        ThirdPartyA = 0x98,
        ThirdPartyB = 0x99,
        ThirdPartyC = 0x9A,
        ThirdPartyD = 0x9B,
        ThirdPartyE = 0x9C,
        ThirdPartyF = 0x9D,
        ThirdParty10 = 0x9E,
        ThirdParty11 = 0x9F,
        ThirdParty12 = 0xA0,
        ThirdParty13 = 0xA1,
        ThirdParty14 = 0xA2,
        ThirdParty15 = 0xA3,
        ThirdParty16 = 0xA4,
        ThirdParty17 = 0xA5,
        ThirdParty18 = 0xA6,
        ThirdParty19 = 0xA7,
        ThirdParty1A = 0xA8,
        ThirdParty1B = 0xA9,
        ThirdParty1C = 0xAA,
        ThirdParty1D = 0xAB,
        ThirdParty1E = 0xAC,
        ThirdParty1F = 0xAD,
        //Notebook
        NB_KB = 0xC0,
        //Names of the later parts, after the values above
        JCorsair1 = 0xc1,
        /// <summary>
        /// The later header codes continue right after NB_KB (0xC0), starting with JCorsair1 at
        /// 0xC1.
        /// </summary>
        JRAINBOW1 = 0xc2,
        JRAINBOW2 = 0xc3,
        JRAINBOW3 = 0xc4,
        JRAINBOW4 = 0xc5,
        JRGB1 = 0xc6,
        JRGB2 = 0xc7,
        // the lighting app's spellings of the same two headers
        J_Corsair = JCorsair1,
        /// <summary>
        /// Aliases share their targets' values, so J_Corsair == JCorsair1 and J_RainBow1 ==
        /// JRAINBOW1, and ToString on those values may print either spelling.
        /// </summary>
        J_RainBow1 = JRAINBOW1,
        /// <summary>
        /// 0xC8 and 0xC9 have no name; the list resumes at 0xCA.
        /// </summary>
        MS_Lite = 0xca,
        MS_Lite_Single = 0xcb,
        MS_SpectBW_DRGB = 0xcc,
        M_I003M = 0xcd,
        M_I004M = 0xce,
        M_I005M = 0xcf,
        M_I006M = 0xd0,
        M_I007M = 0xd1,
        M_MACHINE = 0xd2,
        NBMB = 0xd3,
        OnBoardLED1 = 0xd4,
        OnBoardLED2 = 0xd5,
        OnBoardLED3 = 0xd6,
        OnBoardLED4 = 0xd7,
        OnBoardLED5 = 0xd8,
        OnBoardLED6 = 0xd9,
    }
    /// <summary>
    /// Style codes; only values up to 0xFF fit the byte Style field of LED_Setting and
    /// LED_Setting_MB800, so the later names from 0x100 up cannot be stored there without losing
    /// the high bits.
    /// </summary>
    public enum EnumStyle : int
    {
        //V3
        NULL = 0x00,
        /// <summary>
        /// NULL (0x00) and Default (0x01) are separate; there is a gap from 0x02 to 0x12 before Off
        /// at 0x13.
        /// </summary>
        Default = 0x01,
        Off = 0x13,
        NoAnimation = 0x15,
        Breathing = 0x1B,
        Flashing = 0x1C,
        Marquee = 0x1D,
        Doubleflashing = 0x1E,
        Random = 0x1F,
        Viper = 0x20,
        RainbowFlashing = 0x21,
        RainbowDoubleflashing = 0x22,
        Breath = 0x23,
        Radar = 0x24,
        Horizon = 0x25,
        Reactive = 0x26,
        Beat = 0x27,
        Whirlpool = 0x28,
        Customize = 0x29,
        Overlap = 0x2A,
        ThermalTemp = 0x2B,
        Flame = 0x2C,
        Lava = 0x2D,
        Weather = 0x2E,
        MAVERIK = 0x2F,
        EVA = 0x30,
        ColorSwitch = 0x31,
        MonsterHunter = 0x32,
        GAMING = 0x40,
        Stack = 0x41,
        Wave = 0x42,
        Rainbow = 0x43,
        Meteor = 0x44,
        Lightning = 0x45,
        CPUTemp = 0x46,
        Music = 0x47,
        Shining = 0x48,
        Heartbeat = 0x49,
        Jumping = 0x4A,
        Magic = 0x4B,
        Dance = 0x4C,
        Extending = 0x4D,
        Laminating = 0x4E,
        Rhythm = 0x4F,
        Wriggling = 0x50,
        Lasting = 0x51,
        REACTOR = 0x52,
        YOYO = 0x53,
        FIREWHEEL = 0x54,
        HEARTOFSTEEL = 0x55,
        ADDRESSABLE = 0x56,
        JRAINBOW_Marquee = 0x57,
        JRAINBOW_Meteor = 0x58,
        JRAINBOW_Stack = 0x59,
        JRAINBOW_Rainbow = 0x5A,
        Patrolling = 0x60,
        Streaming = 0x61,
        FadeIn = 0x62,
        Flowing = 0x63,
        Whirling = 0x64,
        Twisting = 0x65,
        Crossing = 0x66,
        ColourFusion = 0x67,
        SingleOverlay = 0x68,
        ColourOverlay = 0x69,
        LightningStrike = 0x6A,
        ColorCycle = 0x70,
        Spiral = 0x71,
        Ripple = 0x72,
        CrossMode = 0x73,
        RainDrop = 0x74,
        StarEffect = 0x75,
        GameSnake = 0x76,
        ColorShift = 0x77,
        FastMeteor = 0x78,
        SlowMeteor = 0x79,
        MarqueeForward = 0x7A,
        MarqueeBackward = 0x7B,
        MarqueeLtoR = 0x7C,
        MarqueeRtoL = 0x7D,
        MarqueeRepeat = 0x7E,
        Sidetrack = 0x7F,
        Dimming = 0x80,
        Snake = 0x81,
        Word = 0x82,
        Backandforth = 0x83,
        Meteorshower = 0x84,
        Pulsating = 0x85,
        Flash = 0x86,
        Spectrum = 0x87,
        Static = 0x88,
        Dominoeffect = 0x89,
        Twinkling = 0x8A,
        Close = 0x8B,
        Aurora = 0x8C,
        Kaleidoscope = 0x8D,
        Bricks = 0x8E,
        Waterfall = 0x8F,
        Pendulum = 0x90,
        Gradient = 0x91,
        Audio = 0x92,
        ColorRing = 0x93,
        Planetary = 0x94,
        DoubleMeteor = 0x95,
        Energy = 0x96,
        Adagio = 0x97,
        Explosion = 0x98,
        Shrink = 0x99,
        Floating = 0x9A,
        Crossrange = 0x9B,
        FadingFootprints = 0x9C,
        BreathingCycle = 0x9D,
        FlashingCycle = 0x9E,
        Touch = 0x9F,
        MusicPOP = 0xA0,
        MusicRAP = 0xA1,
        MusicJAZZ = 0xA2,
        MusicPlay = 0xA3,
        MusicMovie = 0xA4,
        MusicConcert = 0xA5,
        MusicMusic = 0xA6,
        MusicRecreation = 0xA7,
        Disco = 0xA8,
        StarLight = 0xA9,
        Laser = 0xAA,
        Comet = 0xAB,
        Wheel = 0xAC,
        BouncyBall = 0xAD,
        JCORSAIR_Blink = 0xC0,
        JCORSAIR_Clock = 0xC1,
        JCORSAIR_ColorPulse = 0xC2,
        JCORSAIR_ColorShift = 0xC3,
        JCORSAIR_ColorWave = 0xC4,
        JCORSAIR_Marquee = 0xC5,
        JCORSAIR_Rainbow = 0xC6,
        JCORSAIR_RainbowWave = 0xC7,
        JCORSAIR_Visor = 0xC8,
        Steady = 0xD0,
        BreathI = 0xD1,
        BreathII = 0xD2,
        WaveI = 0xD3,
        WaveII = 0xD4,
        Wind = 0xD5,
        Voltage = 0xD6,
        Slide = 0xD7,
        Firework = 0xD8,
        Prism = 0xD9,
        Dynamic = 0xDA,
        Lightspeed = 0xDB,
        Standard = 0xDC,
        Neon = 0xDD,
        KeyReaction = 0xDE,
        Trailing = 0xDF,
        CyclicTrailing = 0xE0,
        Marbles = 0xE1,
        FlyingStar = 0xE2,
        //Effect start@@@@@
        Effect1 = 0xFF,
        /// <summary>
        /// Effect numbers count down from 0xFF: Effect n is 0x100 minus n, e.g. Effect2 is 0xFE and
        /// Effect29 is 0x100 - 29 = 0xE3, which sits just above FlyingStar at 0xE2.
        /// </summary>
        Effect2 = 0xFE,
        Effect3 = 0xFD,
        Effect4 = 0xFC,
        Effect5 = 0xFB,
        Effect6 = 0xFA,
        Effect7 = 0xF9,
        Effect8 = 0xF8,
        Effect9 = 0xF7,
        Effect10 = 0xF6,
        Effect11 = 0xF5,
        Effect12 = 0xF4,
        Effect13 = 0xF3,
        Effect14 = 0xF2,
        Effect15 = 0xF1,
        Effect16 = 0xF0,
        Effect17 = 0xEF,
        Effect18 = 0xEE,
        Effect19 = 0xED,
        Effect20 = 0xEC,
        Effect21 = 0xEB,
        Effect22 = 0xEA,
        Effect23 = 0xE9,
        Effect24 = 0xE8,
        Effect25 = 0xE7,
        Effect26 = 0xE6,
        Effect27 = 0xE5,
        Effect28 = 0xE4,
        Effect29 = 0xE3,
        //Effect End^^^^^
        //Names of the later parts, after the values above
        AuroraMusic = 0x100,
        /// <summary>
        /// Later names continue upward from 0x100 to 0x139 in steps of one, clear of the byte range
        /// used above.
        /// </summary>
        BadaRRain = 0x101,
        Blinking = 0x102,
        CPU10accessLEDMusicOnly = 0x103,
        CPU5accessLEDMusicOnly = 0x104,
        Candent = 0x105,
        CandentMusic = 0x106,
        Cascade = 0x107,
        China = 0x108,
        Clock = 0x109,
        ColorWave = 0x10a,
        Cosmos = 0x10b,
        Double = 0x10c,
        /// <summary>
        /// DoubleFlashing (0x10D) and Doubleflashing (0x1E) differ only in letter case, as do
        /// RIpple (0x127) and Ripple (0x72); C# treats each pair as distinct, but a
        /// case-insensitive name lookup can't tell them apart.
        /// </summary>
        DoubleFlashing = 0x10d,
        EasyTune = 0x10e,
        FireworkMusic = 0x10f,
        Flicker = 0x110,
        FullLightMusic = 0x111,
        Green = 0x112,
        LaserMusic = 0x113,
        Light_Flicker = 0x114,
        Light_Normal = 0x115,
        Light_ON = 0x116,
        Light_Wave = 0x117,
        Lime = 0x118,
        Matrix = 0x119,
        Monochrome = 0x11a,
        MusicBadaRRain = 0x11b,
        MusicCascade = 0x11c,
        MusicMeteor = 0x11d,
        MusicMode = 0x11e,
        MusicRipple = 0x11f,
        Music_Jump_LED = 0x120,
        ON = 0x121,
        OneColor = 0x122,
        Other = 0x123,
        PaleYellow = 0x124,
        Planet = 0x125,
        PlanetMusic = 0x126,
        RIpple = 0x127,
        RandomColor = 0x128,
        RandomFlash = 0x129,
        Single = 0x12a,
        SpectrumMusic = 0x12b,
        Sword = 0x12c,
        ThreeColorCrossFading = 0x12d,
        Tornado = 0x12e,
        TornadoMusic = 0x12f,
        Vibrant = 0x130,
        Water = 0x131,
        WaveMusic = 0x132,
        /// <summary>
        /// Identifiers in Chinese characters are valid C# names and serialize by those characters
        /// when a member is written as text.
        /// </summary>
        关 = 0x133,
        双闪MusicOnly = 0x134,
        呼吸MusicOnly = 0x135,
        彩虹MusicOnly = 0x136,
        闪烁MusicOnly = 0x137,
        静态 = 0x138,
        音频 = 0x139,
    }
    /// <summary>
    /// Repeats EnumStyle's V3 names with other numbers, e.g. Breathing is 0x1B in EnumStyle and
    /// 0xA3 here, so casting one enum's value to the other doesn't keep the name; matching must go
    /// by name.
    /// </summary>
    public enum EnumStyleCycle : int
    {
        //V3
        NULL = 0,
        /// <summary>
        /// Most members share -1, so they all compare equal to one another, and ToString on -1
        /// returns one of those names.
        /// </summary>
        Off = -1,
        NoAnimation = -1,
        /// <summary>
        /// Only a few members have a value other than -1: Breathing 0xA3, Flashing 0x2B,
        /// Doubleflashing 0x46, Beat 2, ThermalTemp and CPUTemp 0x21, Weather 0x7D0, Music 4, and
        /// the eight Music genre styles 2.
        /// </summary>
        Breathing = 0xA3,
        Flashing = 0x2B,
        Marquee = -1,
        Doubleflashing = 0x46,
        Random = -1,
        Viper = -1,
        RainbowFlashing = -1,
        RainbowDoubleflashing = -1,
        Breath = -1,
        Radar = -1,
        Horizon = -1,
        Reactive = -1,
        Beat = 0x02,
        Whirlpool = -1,
        Customize = -1,
        Overlap = -1,
        ThermalTemp = 0x21,
        Flame = -1,
        Lava = -1,
        /// <summary>
        /// 0x7D0 is 2000, far larger than the other values listed here.
        /// </summary>
        Weather = 0x7D0,
        MAVERIK = -1,
        EVA = -1,
        ColorSwitch = -1,
        MonsterHunter = -1,
        GAMING = -1,
        Stack = -1,
        Wave = -1,
        Rainbow = -1,
        Meteor = -1,
        Lightning = -1,
        CPUTemp = 0x21,
        Music = 0x04,
        Shining = -1,
        Heartbeat = -1,
        Jumping = -1,
        Magic = -1,
        Dance = -1,
        Extending = -1,
        Laminating = -1,
        Rhythm = -1,
        Wriggling = -1,
        Lasting = -1,
        REACTOR = -1,
        YOYO = -1,
        FIREWHEEL = -1,
        HEARTOFSTEEL = -1,
        ADDRESSABLE = -1,
        JRAINBOW_Marquee = -1,
        JRAINBOW_Meteor = -1,
        JRAINBOW_Stack = -1,
        JRAINBOW_Rainbow = -1,
        Patrolling = -1,
        Streaming = -1,
        FadeIn = -1,
        Flowing = -1,
        Whirling = -1,
        Twisting = -1,
        Crossing = -1,
        ColorCycle = -1,
        Spiral = -1,
        Ripple = -1,
        CrossMode = -1,
        RainDrop = -1,
        StarEffect = -1,
        GameSnake = -1,
        ColorShift = -1,
        FastMeteor = -1,
        SlowMeteor = -1,
        MarqueeForward = -1,
        MarqueeBackward = -1,
        MarqueeLtoR = -1,
        MarqueeRtoL = -1,
        MarqueeRepeat = -1,
        Sidetrack = -1,
        Dimming = -1,
        Snake = -1,
        Word = -1,
        Backandforth = -1,
        Meteorshower = -1,
        Pulsating = -1,
        Flash = -1,
        Spectrum = -1,
        Static = -1,
        Dominoeffect = -1,
        Twinkling = -1,
        Close = -1,
        Aurora = -1,
        Kaleidoscope = -1,
        Bricks = -1,
        Waterfall = -1,
        Pendulum = -1,
        Gradient = -1,
        Audio = -1,
        ColorRing = -1,
        Planetary = -1,
        DoubleMeteor = -1,
        Energy = -1,
        Adagio = -1,
        Explosion = -1,
        Shrink = -1,
        Floating = -1,
        Crossrange = -1,
        FadingFootprints = -1,
        BreathingCycle = -1,
        FlashingCycle = -1,
        Touch = -1,
        /// <summary>
        /// All eight Music genre styles share the value 2, which is also Beat's value, so these
        /// nine compare equal.
        /// </summary>
        MusicPOP = 0x02,
        MusicRAP = 0x02,
        MusicJAZZ = 0x02,
        MusicPlay = 0x02,
        MusicMovie = 0x02,
        MusicConcert = 0x02,
        MusicMusic = 0x02,
        MusicRecreation = 0x02,
        Disco = -1,
        StarLight = -1,
        Laser = -1,
        Comet = -1,
        Wheel = -1,
        BouncyBall = -1,
        JCORSAIR_Blink = -1,
        JCORSAIR_Clock = -1,
        JCORSAIR_ColorPulse = -1,
        JCORSAIR_ColorShift = -1,
        JCORSAIR_ColorWave = -1,
        JCORSAIR_Marquee = -1,
        JCORSAIR_Rainbow = -1,
        JCORSAIR_RainbowWave = -1,
        JCORSAIR_Visor = -1,
        Steady = -1,
        BreathI = -1,
        BreathII = -1,
        WaveI = -1,
        WaveII = -1,
        Wind = -1,
        Voltage = -1,
        Slide = -1,
        Firework = -1,
        Prism = -1,
        Dynamic = -1,
        /// <summary>
        /// The list stops at Lightspeed; Standard through FlyingStar and the names from 0x100 up in
        /// EnumStyle have no member here.
        /// </summary>
        Lightspeed = -1,
        //Effect start###
        Effect1 = -1,
        Effect2 = -1,
        Effect3 = -1,
        Effect4 = -1,
        Effect5 = -1,
        Effect6 = -1,
        Effect7 = -1,
        Effect8 = -1,
        Effect9 = -1,
        Effect10 = -1,
        Effect11 = -1,
        Effect12 = -1,
        Effect13 = -1,
        Effect14 = -1,
        Effect15 = -1,
        Effect16 = -1,
        Effect17 = -1,
        Effect18 = -1,
        Effect19 = -1,
        Effect20 = -1,
        Effect21 = -1,
        Effect22 = -1,
        Effect23 = -1,
        Effect24 = -1,
        Effect25 = -1,
        Effect26 = -1,
        Effect27 = -1,
        Effect28 = -1,
        Effect29 = -1,
        /// <summary>
        /// Effect30 to Effect36 exist only here, since EnumStyle ends at Effect29, so parsing these
        /// names into EnumStyle fails.
        /// </summary>
        Effect30 = -1,
        Effect31 = -1,
        Effect32 = -1,
        Effect33 = -1,
        Effect34 = -1,
        Effect35 = -1,
        Effect36 = -1,
        //Effect End ###

    }
    #endregion
}
