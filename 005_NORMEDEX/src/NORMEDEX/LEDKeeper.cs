/*
 * Holds an LED lighting profile model and the code that keeps it on disk as JSON. Class_Device is
 * a base of overridable device hooks that all return a neutral result until a subclass replaces
 * them. ProfileClass is the root of a tree that nests profile slots, per-device settings and
 * per-style settings. ProfileFunction owns one instance of that tree in its public profile field
 * and reads from it or writes it out. Init must run before LoadProfile, because LoadProfile
 * returns at once while profile or its ProfileData is null; the other readers then index straight
 * into that shared tree.
 */
using LEDKeeper2;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;

namespace NORMEDEX
{
    /// <summary>
    /// Base for device drivers: every virtual member here does nothing and reports success (0 or
    /// true). A subclass overrides only the operations its hardware supports, and callers can
    /// invoke any of them on any device.
    /// </summary>
    public class Class_Device
    {
        public virtual void IsDeviceConnect(ConnectionType connType)
        { }

        public virtual void IsDeviceConnect(IdentityType idType, string id)
        { }

        public virtual void BeforeEnterSuspend()
        { }

        public virtual void ResumeFromSuspend()
        { }

        public virtual int Initial()
        {
            return 0;
        }

        public virtual int SetStyle()
        {
            return 0;
        }

        /// <summary>
        /// Takes the whole profile plus a slot index so an override can pick its own entry from it;
        /// save defaults to false.
        /// </summary>
        public virtual int SetStyle(ProfileClass profileClass, int CurrentProfileIndex, bool save = false)
        {
            return 0;
        }

        /// <summary>
        /// iCycleTime is 1000 when callers omit it; the base returns true without touching any
        /// hardware.
        /// </summary>
        public virtual bool SetStyle(int iStyle, int iR, int iG, int iB, int iBrightness, bool iWriteBrightness,
            ushort iCycleTime = 1000)
        {
            return true;
        }

        public virtual int SetOFF()
        {
            return 0;
        }

        public virtual int SetAllSync(int iR, int iG, int iB)
        {
            return 0;
        }

        public virtual int SetAllRainbow()
        {
            return 0;
        }

        public virtual void Release()
        { }

        /// <summary>
        /// Reads "Unknow" until a caller or subclass assigns an identifier.
        /// </summary>
        public string IdentifyfID {set; get; } = "Unknow";

        public Class_Device()
        { }

        /// <summary>
        /// Chooses the detection route for the first IsDeviceConnect overload.
        /// </summary>
        public enum ConnectionType
        {
            Static,
            USB,
            Network
        }

        /// <summary>
        /// Tells the second IsDeviceConnect overload how to interpret its id string.
        /// </summary>
        public enum IdentityType
        {
            PNPDevice,
            SPD,
            Model_PCB_MB,
            Model_Router
        }
    }


    // Profile
    public class ProfileClass {
        /// <summary>
        /// Root of the saved file. Init creates exactly three entries in ProfileData and eight in
        /// FavoriteColor.
        /// </summary>
        public System.Collections.Generic.List<ProfileSetting> ProfileData {set; get; }
        public System.Collections.Generic.List<ColorSetting> FavoriteColor {set; get; }
        public VoicemodProfileSetting VoicemodProfileData {set; get; } 
    }

    /// <summary>
    /// One profile slot. DeviceData is null after Init, and CheckProfile and GetDeviceSetting treat
    /// a null list as having no stored device.
    /// </summary>
    public class ProfileSetting {
        public System.Collections.Generic.List<DeviceSetting> DeviceData {set; get; }
        public int CycleNumber {set; get; }
        public string CurrentPartTag {set; get; }
        public System.Collections.Generic.List<DeviceSelectPart> DeviceSelectData { get; set; }
        public BlocksFanSetting BlocksFanData { set; get; }//2023,0315 EZ120 customize
    }

    /// <summary>
    /// Settings for one device, matched by DeviceName against the id passed to CheckProfile or
    /// GetDeviceSetting. StyleSelectIndex holds a StyleIndex value from StyleData, not a position
    /// in that list.
    /// </summary>
    public class DeviceSetting {
        public string DeviceName {set; get; }
        public int StyleSelectIndex {set; get; }
        public System.Collections.Generic.List<StyleSetting> StyleData {set; get; }
        public JARGBSetting JARGB_V2_Setting { set; get; }
    }

    public class StyleSetting
    {
        /// <summary>
        /// StyleIndex is the key that CheckProfile matches against DeviceSetting.StyleSelectIndex;
        /// the entry's position in the list may differ.
        /// </summary>
        public int StyleIndex { set; get; }
        public SyncData.EnumStyle Style { set; get; }
        public bool LEDEffect { set; get; }
        /// <summary>
        /// LoadProfileData reads only Color[0], so an empty list makes that call throw, and the
        /// error is logged.
        /// </summary>
        public System.Collections.Generic.List<ColorSetting> Color { set; get; }
        public bool RGBMode { set; get; }
        public int Speed { set; get; }
        public int Brightness { set; get; }
        public int CycleNumber { set; get; }
        public int Direction { set; get; }
        public int FadeOut { set; get; }
        public int Color2Index { set; get; }
        /// <summary>
        /// For the EasyTune style on the two MainDevice IDs listed in LoadProfileData, the ToString
        /// of this value is parsed as a JSON list of Class_Liberator.ZoneItem.
        /// </summary>
        public object Extension { set; get; }
        public PerKey_Customized_Item PerKey_Cust_Item { set; get; }
        public Device_Customized_Setting Device_Customized_Setting { set; get; }
        public bool SelectAll { set; get; }
    }

    public class JARGBSetting
    {
        public JARGB_V2_CurrentMode CurrentMode { set; get; }
        public JARGB_V2_PageState PageState { set; get; }
        public System.Collections.Generic.List<PELRAVEL_7D26Led.Gen2Control.LED_Setting> Info { set; get; }
        public object Basic { set; get; }
        public object Advance { set; get; }
    }

    public class PerKey_Customized_Item
    {
        public int Cust_StyleSelectedIndex { set; get; } = 0;
        public System.Collections.Generic.List<PerKey_StyleItem> List_StyleItem { set; get; }
        public System.Collections.Generic.List<Class_PerKey.PerKey_KeySetting> List_PerKey_KeySetting { set; get; }
    }

    public class Device_Customized_Setting
    {
        public int Cust_StyleSelectedIndex { set; get; } = 0;
        public System.Collections.Generic.List<Class_StyleItem> List_StyleItem { set; get; }
        public System.Collections.Generic.List<Class_KeySetting> List_KeySetting { set; get; }
        public int ZoneIndex { set; get; } = 0;
        public System.Collections.Generic.List<Cust_Style_ComboBox> List_Cust_Style_ComboBox { set; get; }
    }

    public class PerKey_StyleItem
    {
        public SyncData.EnumStyle Style { set; get; }
        public double Brightness { set; get; }
        public double LightSpeed { set; get; }
        public double Center_X { set; get; }
        public double Center_Y { set; get; }
        public double WaveLenth { set; get; }
        public byte WaveMode { set; get; }
        public byte WaveDirection { set; get; }
        public System.Collections.Generic.List<ColorSetting> ColorBall_RGB { set; get; }
    }

    public class Class_StyleItem
    {
        public SyncData.EnumStyle Style { set; get; }
        public double Brightness { set; get; }
        public double LightSpeed { set; get; }
        public double Center_X { set; get; }
        public double Center_Y { set; get; }
        public double WaveLenth { set; get; }
        public byte WaveMode { set; get; }
        public byte WaveDirection { set; get; }
        public System.Collections.Generic.List<ColorSetting> ColorBall_RGB { set; get; }
    }

    public class Class_KeySetting
    {
        public int index { set; get; }
        public byte KeyIndex { set; get; }
        public bool isKeySelected { set; get; }
        public SyncData.EnumStyle LEDStyle { set; get; }
        public double LightSpeed { set; get; }
        public double Center_X { set; get; }
        public double Center_Y { set; get; }
        public double WaveLenth { set; get; }
        public byte WaveMode { set; get; }
        public byte WaveDirection { set; get; }
        public System.Collections.Generic.List<ColorSetting> ColorBall_RGB { set; get; }
        public int Group { get; set; }
    }

    public class Cust_Style_ComboBox
    {
        public int Cust_StyleSelectedIndex { set; get; } = 0;
        public bool IsSelected { set; get; } = false;
        public System.Collections.Generic.List<Customized_StyleItem> List_StyleItem { set; get; }
    }

    public class Customized_StyleItem
    {
        public SyncData.EnumStyle Style { set; get; }
        public double Brightness { set; get; }
        public double LightSpeed { set; get; }
        public double Center_X { set; get; }
        public double Center_Y { set; get; }
        public double WaveLenth { set; get; }
        public byte WaveMode { set; get; }
        public byte WaveDirection { set; get; }
        public System.Collections.Generic.List<ColorSetting> ColorBall_RGB { set; get; }
    }

    public class Customized_KeySetting
    {
        public int Index { set; get; }
        public string Name { set; get; }
        public byte KeyIndex { set; get; }
        public bool isKeySelected { set; get; }
        public SyncData.EnumStyle LEDStyle { set; get; }
        public double LightSpeed { set; get; }
        public double Center_X { set; get; }
        public double Center_Y { set; get; }
        public double WaveLenth { set; get; }
        public byte WaveMode { set; get; }
        public byte WaveDirection { set; get; }
        public System.Collections.Generic.List<ColorSetting> ColorBall_RGB { set; get; }
        public int Group { get; set; }
    }

    public class VoicemodProfileSetting {
        public System.Collections.Generic.List<DeviceSetting> DeviceData {set; get; }
        public bool VoicemodEnable {set; get; }
        public int CurrentItem {set; get; }
    }

    public class VoicemodItemData {
        public string Name {set; get; }
        public string Icon {set; get; }
    }

    /// <summary>
    /// The channels are ints, but readers cast them to byte. In an unchecked context 300 becomes
    /// 44, so stored values are expected to stay within 0 to 255.
    /// </summary>
    public class ColorSetting {
        public int ColorR {set; get; }
        public int ColorG {set; get; }
        public int ColorB {set; get; }
        public bool ToggleButton {set; get; } = false;
    }

    public class DeviceSelectPart {
        public string DeviceName {set; get; }
        public int SelectPart {set; get; }
    }

    public class VoicemodItemsProfileClass {
        public System.Collections.Generic.List<VoicemodItemData> VoicemodItems {set; get; }
    }

    //2023,0315 EZ120
    public class BlocksFanSetting
    {
        /// <summary>
        /// Reached per profile slot through ProfileSetting.BlocksFanData, which
        /// LoadProfile_BlocksFan returns by its 1-based slot number.
        /// </summary>
        public string DeviceName { set; get; }
        public bool isMBSync { set; get; }
        public string FWVersion { set; get; }
        public System.Collections.Generic.List<bool> SupportPort { set; get; }
        public System.Collections.Generic.List<int> SupportFanCount { set; get; }
        public int PortSelectIndex { set; get; }
        public System.Collections.Generic.List<PortData> PortSetting { set; get; }
        public string Customize { set; get; } //may be may be different with all client device, so I use JsonSerialize store point.
    }

    public class PortData
    {
        public int StyleSelectIndex { set; get; }
        public System.Collections.Generic.List<StyleSetting_BlocksFan> StyleData { set; get; }
    }

    public class StyleSetting_BlocksFan
    {
        public int StyleIndex { set; get; }
        public int LEDMode { set; get; }
        public System.Collections.Generic.List<ColorSetting> Color { set; get; }
        public bool RGBMode { set; get; }
        public int Speed { set; get; }
        public int Brightness { set; get; }
        public int Direction { set; get; }
    }
    //EZ120


    public class ProfileFunction
    {

        /// <summary> Save Path </summary>
        ///<example>
        ///Path variable : C:\PELRAVEL\One Dragon Center\Mystic_Light\Profile\Profile_Lite.txt
        ///</example> 
        private string SavePath = string.Concat(Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3), "PELRAVEL\\One Dragon Center\\Mystic_Light\\Profile\\");
        /// <summary>
        /// SavePath is the system drive root taken from WINDIR plus a fixed folder tree: with
        /// WINDIR "C:\Windows", Substring(0, 3) yields "C:\". SavePath ends with a backslash, so
        /// SavePath + SaveName and Path.Combine(SavePath, SaveName) name the same file.
        /// </summary>
        private string SaveName = "Profile_Lite.txt";

        /// <summary> Initial Profile Data </summary> 
        public void Init()
        {
            // Creates only the folder; the file itself is written later by LoadProfile or
            // SaveProfile.
            if (!Directory.Exists(Path.GetDirectoryName(Path.Combine(SavePath, SaveName))))
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(SavePath, SaveName)));

            // Replaces any profile already held, so calling Init after a load discards the loaded
            // data in memory.
            profile = new ProfileClass();
            profile.ProfileData = new System.Collections.Generic.List<ProfileSetting>();
            // Eight identical grey defaults of (188, 192, 201).
            profile.FavoriteColor = new System.Collections.Generic.List<ColorSetting>
            {
                new ColorSetting() { ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting() { ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting() { ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting() { ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting() { ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting() { ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting() { ColorR = 188, ColorG = 192, ColorB = 201 },
                new ColorSetting() { ColorR = 188, ColorG = 192, ColorB = 201 }
            };

            // Overwrites the empty list assigned above with three blank slots. This count matches
            // the 1 to 3 range that LoadProfile_BlocksFan accepts and the 1-based index stored in
            // ProfileInfo.cfg.
            profile.ProfileData = new System.Collections.Generic.List<ProfileSetting>
            {
                new ProfileSetting(),
                new ProfileSetting(),
                new ProfileSetting()
            }; 
        }

        /// <summary>
        /// Syncs memory and disk. If the file is missing, it writes the current in-memory profile
        /// (Init's defaults on a first run) as the file. If the file exists, it replaces profile
        /// with the parsed content.
        /// </summary>
        public void LoadProfile(int current_profile_index = 1)
        {
            // Returning here means a call made before Init neither reads nor creates the file.
            if (profile == null) return;
            if (profile.ProfileData == null) return;

            string strread = string.Empty;

            try
            {
                if (!File.Exists(Path.Combine(SavePath, SaveName)))
                {
                    // Uses DataContractJsonSerializer, so the written file has the same shape that
                    // JsonDeserialize reads back in the other branch.
                    strread = JsonSerializer<ProfileClass>(profile);

                    using (StreamWriter w = new StreamWriter(SavePath + SaveName, false))
                    {
                        w.WriteLine(strread);
                    }
                }
                else
                {
                    using (StreamReader r = new StreamReader(SavePath + SaveName))
                    {
                        strread = r.ReadToEnd();
                        // A file that fails to parse throws here. The catch then logs it, and
                        // profile keeps its earlier value because the assignment never happens.
                        profile = JsonDeserialize<ProfileClass>(strread);
                    }
                }
            }
            catch (Exception EX)
            {
                // Errors are logged, not rethrown, so callers cannot tell a failed load from a
                // good one.
                DataCenter.Log_Writer.WriteErrLog("LoadProfile error : " + EX);
            }
        }

        /// <summary> 
        /// load profile data from profile
        /// </summary> 
        public void LoadProfileData(int PartItem, int current_profile_index, int device_index, int style_index)
        {
            // Copies one stored style into the parser's live part entry at PartItem. Here
            // current_profile_index is 0-based, since CheckProfile passes its INI index minus 1.
            // An out-of-range index, a null list or a missing color throws and is caught below,
            // which can leave the part partly updated.
            try
            {
                PellaTia.CLEDParser.List_PartItem[PartItem].StyleSelectIndex = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].StyleIndex;
                PellaTia.CLEDParser.List_PartItem[PartItem].LEDEffect = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].LEDEffect;
                PellaTia.CLEDParser.List_PartItem[PartItem].RGBMode = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].RGBMode;
                // Speed and Brightness go into slot 1 of the part's arrays. Only the first color
                // is copied, and each of its channels is cast to a byte.
                PellaTia.CLEDParser.List_PartItem[PartItem].Speed[1] = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Speed;
                PellaTia.CLEDParser.List_PartItem[PartItem].Brightness[1] = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Brightness;

                PellaTia.CLEDParser.List_PartItem[PartItem].RGBValue[0] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorR;
                PellaTia.CLEDParser.List_PartItem[PartItem].RGBValue[1] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorG;
                PellaTia.CLEDParser.List_PartItem[PartItem].RGBValue[2] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorB;

                // Only the two listed MainDevice IDs get extra handling; every other device stops
                // after the common fields above.
                switch (PellaTia.CLEDParser.List_PartItem[PartItem].MainDevice)
                {
                    case "VID_0DB0&PID_40C1":
                    case "VID_0DB0&PID_4C42":
                        // Looks up the style at the StyleSelectIndex just copied, so the stored
                        // StyleIndex decides whether zone data is loaded.
                        if (PellaTia.CLEDParser.List_PartItem[PartItem].Style[PellaTia.CLEDParser.List_PartItem[PartItem].StyleSelectIndex] == SyncData.EnumStyle.EasyTune)
                        {
                            string zone = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Extension.ToString();
                            // Init_List_Profile_Zone runs before the indexed assignment so the
                            // zone list exists at current_profile_index.
                            App.main_control.Device_Liberator.Init_List_Profile_Zone();
                            Class_Liberator.List_Profile_Zone[current_profile_index] = Newtonsoft.Json.JsonConvert.DeserializeObject<System.Collections.Generic.List<Class_Liberator.ZoneItem>>(zone);
                        }
                        break;
                }
            }
            catch (Exception EX)
            {
                App.LogMessage.WriteErrLog("LoadProfileData error : " + EX);
            }
        }
        /// <summary> 
        /// check profile has the data or not
        /// </summary>
        public bool CheckProfile(string DeviceID, int CurrentPartIndex)
        {
            // Reloads the whole profile from disk first, so the result reflects the file rather
            // than unsaved in-memory edits. It then reads the active 1-based slot from
            // ProfileInfo.cfg, where "0" (also the default when the key is missing) means no
            // active profile.
            LoadProfile(1);
            int style_SelectIndex = -1;
            int style_index = -1;
            int device_index = -1;

            Class_INI ini = new Class_INI("ProfileInfo.cfg");
            int CurrentProfileIndex = Convert.ToInt32(ini.IniReadValue("CurrentProfileIndex", "Index", "0"));

            // Example: Index=2 in the INI file selects ProfileData[1] below.
            if (CurrentProfileIndex == 0) return false;

            if (profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
            {
                device_index = -1;
            }
            else
            {
                // This is an exact, case-sensitive match on DeviceName, and the first matching
                // entry wins.
                device_index = profile.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DeviceID)); // find device index
            }

            if (device_index.Equals(-1))
            {
                return false;
            }
            else
            {
                style_SelectIndex = profile.ProfileData[CurrentProfileIndex - 1].DeviceData[device_index].StyleSelectIndex;
                // Example: a StyleSelectIndex of 5 with StyleData StyleIndex values 0, 3, 5 gives
                // a style_index of 2.
                style_index = profile.ProfileData[CurrentProfileIndex - 1].DeviceData[device_index].StyleData.FindIndex(x => x.StyleIndex.Equals(style_SelectIndex)); // find data index
            }

            if (style_index.Equals(-1))
            {
                return false;
            }

            // Returns true once both the device and style entries are found, even though
            // LoadProfileData may still fail afterwards and only log the error.
            LoadProfileData(CurrentPartIndex, CurrentProfileIndex - 1, device_index, style_index);
            return true;


        }

        /// <summary> 
        /// get profile date
        /// </summary>
        public DeviceSetting GetDeviceSetting(string DeviceID)
        {
            // Reads the in-memory profile without calling LoadProfile, so it sees unsaved edits.
            // The slot comes from ProfileInfo.cfg the same way as in CheckProfile, and 0 yields
            // null.
            int device_index = -1;

            DeviceSetting deviceData = new DeviceSetting();

            Class_INI ini = new Class_INI("ProfileInfo.cfg");
            int CurrentProfileIndex = Convert.ToInt32(ini.IniReadValue("CurrentProfileIndex", "Index", "0"));

            if (CurrentProfileIndex == 0) return null;

            if (profile.ProfileData[CurrentProfileIndex - 1].DeviceData == null)
            {
                device_index = -1;
            }
            else
            {
                device_index = profile.ProfileData[CurrentProfileIndex - 1].DeviceData.FindIndex(x => x.DeviceName.Equals(DeviceID)); // find device index
            }

            if (device_index.Equals(-1))
            {
                return null;
            }
            else
            {
                // Returns the stored object itself, not a copy. Changes a caller makes to it land
                // in profile and are written by the next SaveProfile.
                deviceData = profile.ProfileData[CurrentProfileIndex - 1].DeviceData[device_index];
                return deviceData;
            }


        }

        /// <summary>
        /// save profile
        /// </summary>
        public void SaveProfile()
        {
            // Writes the in-memory profile to the file, replacing the file's whole content.
            try
            {
                // A missing tree is rebuilt by deleting the file and calling Init, so three blank
                // slots are saved instead of nothing.
                if (profile == null || profile.ProfileData == null)
                {
                    if (Directory.Exists(Directory.GetParent(SavePath + SaveName).FullName))
                    {
                        File.Delete(SavePath + SaveName);
                    }
                    Init();
                    DataCenter.Log_Writer.WriteErrLog("SaveProfile profile Null");
                }

                // Forces the shared current index to slot 1 when none is set.
                if (DataCenter.CurrentProfileIndex == 0) DataCenter.CurrentProfileIndex = 1;

                string NewProfileStr;

                NewProfileStr = Class_API.Class_Json.Serialize<ProfileClass>(profile);

                if (!string.IsNullOrWhiteSpace(NewProfileStr))
                {
                    using (StreamWriter w = new StreamWriter(Path.Combine(SavePath, SaveName), false))
                    {
                        w.WriteLine(NewProfileStr);
                    }
                }
                else
                {
                    // An empty or whitespace serialization also resets the profile to defaults. It
                    // then calls SaveProfile again, which writes those defaults.
                    if (Directory.Exists(Directory.GetParent(SavePath + SaveName).FullName))
                    {
                        File.Delete(SavePath + SaveName);
                    }
                    Init();
                    DataCenter.Log_Writer.WriteErrLog("SaveProfile context Null");
                    SaveProfile();
                }
            }
            catch (Exception EX)
            {
                // Logs the source file name taken from the current stack frame, followed by the
                // method name and the full exception.
                DataCenter.Log_Writer.WriteErrLog(Path.GetFileName(new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileName()) + " " + MethodInfo.GetCurrentMethod().Name + " Error : " + EX.ToString());
            }
        }

        /// <summary>
        ///  Get Voicemod Profile Style2
        /// </summary>
        /// <param name="deviceDataIndex"> 0: Onboard, 1: 3Zone, 2: DRGB, 3: DMIC, 4: Laptops </param>
        public int GetProfile_VoicemodStyle(int deviceDataIndex)
        {
            // Returns 0 when the profile is absent or the lookup throws, for example when
            // VoicemodProfileData is null or deviceDataIndex is past the end of its list.
            int StyleSelectIndex = 0;
            if (profile == null) return StyleSelectIndex;
            if (profile.ProfileData == null) return StyleSelectIndex;

            try
            {
                StyleSelectIndex = profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleSelectIndex;
            }
            catch
            { }

            return StyleSelectIndex;
        }

        /// <summary>
        ///  Get Voicemod Profile Color2
        /// </summary>
        public System.Windows.Media.Color GetProfile_VoicemodColor(int deviceDataIndex, int styleSelectIndex)
        {
            // Defaults to pure red, which is returned when the profile is absent or any link in
            // the lookup chain is null or out of range. styleSelectIndex is used as a position in
            // StyleData, not matched against StyleIndex as CheckProfile does.
            System.Windows.Media.Color _Color2 = new System.Windows.Media.Color();
            _Color2 = System.Windows.Media.Color.FromRgb(255, 0, 0);

            if (profile == null) return _Color2;
            if (profile.ProfileData == null) return _Color2;

            try
            {
                _Color2 = System.Windows.Media.Color.FromRgb((byte)profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleData[styleSelectIndex].Color[0].ColorR,
                   (byte)profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleData[styleSelectIndex].Color[0].ColorG,
                   (byte)profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleData[styleSelectIndex].Color[0].ColorB);
            }
            catch
            { }

            return _Color2;
        }

        /// <summary>
        /// Serializes into a MemoryStream and decodes the bytes as UTF-8. Since these classes carry
        /// no contract attributes, DataContractJsonSerializer writes their public read/write
        /// properties.
        /// </summary>
        protected static string JsonSerializer<T>(T t)
        {
            var serializer = new DataContractJsonSerializer(typeof(T));
            var ms = new System.IO.MemoryStream();
            serializer.WriteObject(ms, t);
            var jsonString = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            return jsonString;
        }

        /// <summary>
        /// Reverses JsonSerializer. Malformed JSON or a type mismatch throws to the caller.
        /// </summary>
        protected internal static T JsonDeserialize<T>(string jsonString)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T));
            System.IO.MemoryStream ms = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            T obj = (T)ser.ReadObject(ms);
            return obj;
        }


        /// <summary> 2023,0316 EZ120
        /// </summary>
        public BlocksFanSetting LoadProfile_BlocksFan(int current_profile_index)
        {
            // Slot numbers are 1-based: 1 to 3 map to ProfileData[0] through ProfileData[2], while
            // 0 or anything above 3 yields null.
            if (profile == null) return null;
            if (profile.ProfileData == null) return null;
            if ((current_profile_index == 0) || (current_profile_index > 3)) return null;

            return profile.ProfileData[current_profile_index - 1].BlocksFanData;
        }


        public object EZ120_Custom_FanData_JsonDes(string jsoonString)
        {

            // The result is typed as object, so callers must cast it to BlocksFanSetting. The
            // first instance is replaced by the parse result.
            object _BlocksFanSetting = new BlocksFanSetting();

            _BlocksFanSetting = JsonDeserialize<BlocksFanSetting>(jsoonString);

            return _BlocksFanSetting;
        }

        public object EZ120_Custom_FanCustom_JsonDes(string jsoonString)
        {

            // Deserializes a JSON array of Class_EZ120.Custom_Fan_Setting_Profile. The returned
            // length follows the JSON, not MaxCustomFansNumber, because the preallocated array is
            // replaced.
            object _Custom_Fan_Setting_Profile = new Class_EZ120.Custom_Fan_Setting_Profile[Class_EZ120.MaxCustomFansNumber];

            _Custom_Fan_Setting_Profile = JsonDeserialize<Class_EZ120.Custom_Fan_Setting_Profile[]>(jsoonString);

            return _Custom_Fan_Setting_Profile;
        }
        //2023,0316 EZ120

        public string ParserProfileToString()
        {
            // Serializes the in-memory profile without writing it to disk, using the same
            // serializer as the file written by LoadProfile.
            string StrdProfile = JsonSerializer<ProfileClass>(profile);
            return StrdProfile;
        }

        /// <summary>
        /// Shared state for every method above; it stays null until Init runs or a load succeeds.
        /// </summary>
        public ProfileClass profile = null;
        public ProfileClass profile_cache = null;
    }

   
}
