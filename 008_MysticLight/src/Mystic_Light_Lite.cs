/*
 * Holds the classes that lighting profiles are stored in as JSON, and ProfileFunction, which keeps
 * one ProfileClass in memory, reads and writes it under a folder on the system drive, and copies
 * stored style values into the shared CLEDParser.List_PartItem entries. Init builds a default
 * profile, LoadProfile replaces it from disk or writes it out when the file is absent, and
 * SaveProfile queues a write on the WPF dispatcher after making sure the current part has an
 * entry. CheckProfile and CheckProfile_noLoadProfile find a device by name and a style by index,
 * then pass the match to LoadProfileData. Public profile indexes are 1-based and ProfileData is
 * read at index minus one, so profile 1 is ProfileData[0]. The remaining classes are plain
 * property bags for SDK commands, discovery data and records mapped to JSON keys.
 */
using CS_CommonAPI;
using PellaTia;
using SyncData;
using System;
using System.Collections.Generic;
using System.IO;
using System.Media;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Effects;


#pragma warning disable CA1416, CS1717, CS1591
#pragma warning restore CA1416, CS1717, CS1591
#pragma warning disable CS8073, CS8602, CS8603, CS8618, CS8625
namespace Mystic_Light
{
    /// <summary>
    /// Root object written to Profile_Lite.txt; its shape sets the JSON layout, so renaming a
    /// property changes which key is read back from existing files.
    /// </summary>
    public class ProfileClass
    {
        /// <summary>
        /// One entry per profile slot; the public profile index N maps to ProfileData[N - 1]. Init
        /// creates only one entry, so only profile 1 exists until a loaded file brings more.
        /// </summary>
        public List<ProfileSetting> ProfileData { get; set; }
        /// <summary>
        /// Init fills this with eight identical grey entries (188, 192, 201).
        /// </summary>
        public List<ColorSetting> FavoriteColor { get; set; }
        public VoicemodProfileSetting VoicemodProfileData { get; set; }
    }

    /// <summary>
    /// Settings for one profile slot: a device list searched by DeviceName, the tag of the part
    /// last saved, per-device part choices and fan-block data.
    /// </summary>
    public class ProfileSetting
    {
        /// <summary>
        /// Searched by exact DeviceName. Init and SaveProfile build the name as MainDevice + "_" +
        /// ShowName of a CLEDParser part.
        /// </summary>
        public List<DeviceSetting> DeviceData { get; set; }
        /// <summary>
        /// SaveProfile copies MainData.main_window.CurrentPartTag here whenever it saves a part
        /// whose ItemType contains "M".
        /// </summary>
        public string CurrentPartTag { get; set; }
        public List<DeviceSelectPart> DeviceSelectData { get; set; }
        public BlocksFanSetting BlocksFanData { get; set; }
    }

    /// <summary>
    /// Stored lighting for one device: a list of styles plus which one is selected.
    /// </summary>
    public class DeviceSetting
    {
        public string DeviceName { get; set; }
        /// <summary>
        /// Read by UpdateMBSelectAll and SaveProfile as a position in StyleData, not as a
        /// StyleIndex value; -1 makes SaveProfile add a fresh style entry. Init sets it to 1 for
        /// every default device.
        /// </summary>
        public int StyleSelectIndex { get; set; }
        /// <summary>
        /// SaveProfile keeps this list sorted by StyleIndex after adding to it, while the check
        /// methods find entries with FindIndex, so they do not depend on that order.
        /// </summary>
        public List<StyleSetting> StyleData { get; set; }
        public JARGBSetting JARGB_V2_Setting { get; set; }
    }

    /// <summary>
    /// One saved lighting style. LoadProfileData copies StyleIndex, LEDEffect, RGBMode, Speed,
    /// Brightness and the first Color entry into a CLEDParser part.
    /// </summary>
    public class StyleSetting
    {
        /// <summary>
        /// Matched against MainData.main_window.CurrentStyleIndex by the check methods and used as
        /// the sort key in SaveProfile.
        /// </summary>
        public int StyleIndex { get; set; }
        public SyncData.EnumStyle Style { get; set; }
        public bool LEDEffect { get; set; }
        /// <summary>
        /// Only Color[0] is read back by LoadProfileData and GetProfile_VoicemodColor; an empty
        /// list makes those lookups throw, and both methods catch it.
        /// </summary>
        public List<ColorSetting> Color { get; set; }
        public bool RGBMode { get; set; }
        /// <summary>
        /// Init writes 1 and SaveProfile copies the part's Speed[1]; LoadProfileData writes this
        /// value back to Speed[1].
        /// </summary>
        public int Speed { get; set; }
        /// <summary>
        /// Init writes 3 and SaveProfile copies the part's Brightness[1]; it goes back to
        /// Brightness[1] on load.
        /// </summary>
        public int Brightness { get; set; }
        /// <summary>
        /// New instances start as true. UpdateMBSelectAll sets it to true for matching devices and
        /// to false for a single selected style.
        /// </summary>
        public bool SelectAll { get; set; } = true;
        public int CycleNumber { get; set; }
        public int Direction { get; set; }
        public int FadeOut { get; set; }

        public int Color2Index { get; set; }

        /// <summary>
        /// Typed as object, so its serialized form depends on whatever runtime type is stored;
        /// SaveProfile sets it to null on the styles it creates.
        /// </summary>
        public Object Extension { get; set; }

        public Device_Customized_Setting Device_Customized_Setting { get; set; }
    }

    /// <summary>
    /// Holds settings for a second form of addressable-strip data, with its mode, page state and
    /// per-LED entries.
    /// </summary>
    public class JARGBSetting
    {
        public JARGB_V2_CurrentMode CurrentMode { get; set; }

        public JARGB_V2_PageState PageState { get; set; }

        /// <summary>
        /// Per-LED settings whose type comes from SyncData.DataBase.
        /// </summary>
        public List<SyncData.DataBase.LED_Setting> Info { get; set; }

        /// <summary>
        /// Both this and Advance are typed as object, so their content is not fixed by this class.
        /// </summary>
        public Object Basic { get; set; }

        public Object Advance { get; set; }
    }

    /// <summary>
    /// Per-device customised settings: a chosen style item, per-key settings, a zone index and
    /// style lists for combo boxes.
    /// </summary>
    public class Device_Customized_Setting
    {
        /// <summary>
        /// Index into List_StyleItem for the chosen customised style.
        /// </summary>
        public int Cust_StyleSelectedIndex { get; set; }
        public List<Class_StyleItem> List_StyleItem { get; set; }
        public List<Class_KeySetting> List_KeySetting { get; set; }
        public int ZoneIndex { get; set; }
        public List<Cust_Style_ComboBox> List_Cust_Style_ComboBox { get; set; }
    }

    /// <summary>
    /// One customised style entry; it has the same fields as Customized_StyleItem.
    /// </summary>
    public class Class_StyleItem
    {
        public SyncData.EnumStyle Style { get; set; }
        /// <summary>
        /// Double rather than the int used by StyleSetting.Brightness, so values here are not
        /// limited to whole steps.
        /// </summary>
        public double Brightness { get; set; }
        public double LightSpeed { get; set; }
        public double Center_X { get; set; }
        public double Center_Y { get; set; }
        public double WaveLenth { get; set; }
        /// <summary>
        /// Kept as a byte, like WaveDirection, so each serializes as a small number.
        /// </summary>
        public byte WaveMode { get; set; }
        public byte WaveDirection { get; set; }
        /// <summary>
        /// A list of colours rather than a single one, for effects that use several colours.
        /// </summary>
        public List<ColorSetting> ColorBall_RGB { get; set; }
    }

    /// <summary>
    /// Lighting for a single key: its position, whether it is selected, its effect parameters and
    /// its group.
    /// </summary>
    public class Class_KeySetting
    {
        /// <summary>
        /// Position of this entry; KeyIndex below is a separate byte field.
        /// </summary>
        public int index { get; set; }
        public byte KeyIndex { get; set; }
        public bool isKeySelected { get; set; }
        public SyncData.EnumStyle LEDStyle { get; set; }
        public double LightSpeed { get; set; }
        public double Center_X { get; set; }
        public double Center_Y { get; set; }
        public double WaveLenth { get; set; }
        public byte WaveMode { get; set; }
        public byte WaveDirection { get; set; }
        public List<ColorSetting> ColorBall_RGB { get; set; }
        public int Group { get; set; }
    }

    /// <summary>
    /// Pairs a list of customised style items with the index chosen from it.
    /// </summary>
    public class Cust_Style_ComboBox
    {
        public int Cust_StyleSelectedIndex { get; set; }
        public List<Customized_StyleItem> List_StyleItem { get; set; }
    }

    /// <summary>
    /// Same field set as Class_StyleItem, used inside Cust_Style_ComboBox.
    /// </summary>
    public class Customized_StyleItem
    {
        public SyncData.EnumStyle Style { get; set; }
        public double Brightness { get; set; }
        public double LightSpeed { get; set; }
        public double Center_X { get; set; }
        public double Center_Y { get; set; }
        public double WaveLenth { get; set; }
        public byte WaveMode { get; set; }
        public byte WaveDirection { get; set; }
        public List<ColorSetting> ColorBall_RGB { get; set; }
    }

    /// <summary>
    /// Same as Class_KeySetting, with a Name field added and the position named Index.
    /// </summary>
    public class Customized_KeySetting
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public byte KeyIndex { get; set; }
        public bool isKeySelected { get; set; }
        public SyncData.EnumStyle LEDStyle { get; set; }
        public double LightSpeed { get; set; }
        public double Center_X { get; set; }
        public double Center_Y { get; set; }
        public double WaveLenth { get; set; }
        public byte WaveMode { get; set; }
        public byte WaveDirection { get; set; }
        public List<ColorSetting> ColorBall_RGB { get; set; }
        public int Group { get; set; }
    }

    /// <summary>
    /// Device data kept apart from ProfileData for the voice-effect mode; GetProfile_VoicemodColor
    /// reads its colours.
    /// </summary>
    public class VoicemodProfileSetting
    {
        public List<DeviceSetting> DeviceData { get; set; }
        public bool VoicemodEnable { get; set; }
        /// <summary>
        /// Item number of the current voice-effect entry.
        /// </summary>
        public int CurrentItem { get; set; }
    }

    /// <summary>
    /// One entry of the list that LoadProfile_VoicemodIcon reads from VoicemodProfile_Lite.txt.
    /// </summary>
    public class VoicemodItemData
    {
        public string Name { get; set; }
        public string Icon { get; set; }
    }
    /// <summary>
    /// One colour. The channels are ints, and readers cast them to byte, so only the low eight bits
    /// reach the device or Color.
    /// </summary>
    public class ColorSetting
    {
        public int ColorR { get; set; }
        public int ColorG { get; set; }
        public int ColorB { get; set; }
        /// <summary>
        /// Stored with the colour and not read anywhere in this class.
        /// </summary>
        public bool ToggleButton { get; set; }
    }

    /// <summary>
    /// Records which part is chosen for a named device.
    /// </summary>
    public class DeviceSelectPart
    {
        public string DeviceName { get; set; }
        public int SelectPart { get; set; }
    }
    /// <summary>
    /// Root object of VoicemodProfile_Lite.txt.
    /// </summary>
    public class VoicemodItemsProfileClass
    {
        public List<VoicemodItemData> VoicemodItems { get; set; }
    }

    /// <summary>
    /// Fan-block settings for one profile slot, returned as-is by LoadProfile_BlocksFan.
    /// </summary>
    public class BlocksFanSetting
    {
        public string DeviceName { get; set; }
        public bool isMBSync { get; set; }
        public string FWVersion { get; set; }
        /// <summary>
        /// This list and SupportFanCount are parallel per-port lists, indexed like PortSetting.
        /// </summary>
        public List<bool> SupportPort { get; set; }
        public List<int> SupportFanCount { get; set; }
        /// <summary>
        /// Index into PortSetting for the port being edited.
        /// </summary>
        public int PortSelectIndex { get; set; }
        public List<PortData> PortSetting { get; set; }
        public string Customize { get; set; }
    }

    /// <summary>
    /// Style list and chosen style for one fan port.
    /// </summary>
    public class PortData
    {
        public int StyleSelectIndex { get; set; }
        public List<StyleSetting_BlocksFan> StyleData { get; set; }
    }

    /// <summary>
    /// One fan-port style. LEDMode is an int here, while StyleSetting uses EnumStyle.
    /// </summary>
    public class StyleSetting_BlocksFan
    {
        public int StyleIndex { get; set; }
        public int LEDMode { get; set; }
        public List<ColorSetting> Color { get; set; }
        public bool RGBMode { get; set; }
        public int Speed { get; set; }
        public int Brightness { get; set; }
        public int Direction { get; set; }
    }
    /// <summary>
    /// Owns the in-memory profile and its file. Several methods read or write MainData.main_window
    /// and CLEDParser.List_PartItem directly, so they expect the main window and the part list to
    /// exist before they run.
    /// </summary>
    public class ProfileFunction
    {
        /// <summary>
        /// The folder sits at the root of the system drive: the first three characters of WINDIR
        /// are kept, so "C:\Windows" gives "C:\" and the files land under "C:\PELRAVEL\...". The
        /// value is fixed when the object is built.
        /// </summary>
        string SavePath = System.Environment.GetEnvironmentVariable("WINDIR").Substring(0, 3) + @"PELRAVEL\One Dragon Center\Mystic_Light\Profile\";
        /// <summary>
        /// SaveName and voicemodSaveName are joined to SavePath by concatenation, which works
        /// because SavePath ends in a backslash.
        /// </summary>
        string SaveName = @"Profile_Lite.txt";
        string voicemodSaveName = @"VoicemodProfile_Lite.txt";

        /// <summary>
        /// The live profile. LoadProfile replaces the whole object from disk, so references taken
        /// before a load keep pointing to the old object.
        /// </summary>
        public ProfileClass profile;
        /// <summary>
        /// SaveProfile sets this to the same object as profile, not a copy, and assigns it back to
        /// profile when the save finishes.
        /// </summary>
        public ProfileClass profile_cache;
        public VoicemodItemsProfileClass voicemodProfile;

        /// <summary>
        /// Builds a fresh default profile in memory and creates the folder if needed. It does not
        /// write the file; LoadProfile or SaveProfile write it later.
        /// </summary>
        public void Init()
        {
            bool bFileMissing = false;
            // Creating the folder also marks the file as missing, because a folder that did not
            // exist cannot hold the file.
            if (!Directory.Exists(Directory.GetParent(SavePath + SaveName).FullName))
            {
                Directory.CreateDirectory(Directory.GetParent(SavePath + SaveName).FullName);
                bFileMissing = true;
            }
            if (!File.Exists(SavePath + SaveName))
            {
                bFileMissing = true;
            }

            // The new object replaces the current profile even when a file exists; callers then
            // use LoadProfile to read it.
            profile = new ProfileClass();
            profile.ProfileData = new List<ProfileSetting>();
            profile.FavoriteColor = new List<ColorSetting> {
                    new ColorSetting(){ ColorR=188,ColorG=192,ColorB=201 },
                    new ColorSetting(){ ColorR=188,ColorG=192,ColorB=201 },
                    new ColorSetting(){ ColorR=188,ColorG=192,ColorB=201 },
                    new ColorSetting(){ ColorR=188,ColorG=192,ColorB=201 },
                    new ColorSetting(){ ColorR=188,ColorG=192,ColorB=201 },
                    new ColorSetting(){ ColorR=188,ColorG=192,ColorB=201 },
                    new ColorSetting(){ ColorR=188,ColorG=192,ColorB=201 },
                    new ColorSetting(){ ColorR=188,ColorG=192,ColorB=201 }
                };
            // This replaces the list assigned above, leaving exactly one slot, so profile 1
            // (ProfileData[0]) is the only one until a file is loaded.
            profile.ProfileData = new List<ProfileSetting>
                {
                    new ProfileSetting()
                };

            // bFileMissing is set only when the folder or the file is missing. An existing file is
            // left to LoadProfile to read.
            if (bFileMissing)
            {
                // One DeviceSetting per CLEDParser part, in part order. With an empty part list
                // DeviceData stays null, and later lookups treat that as "device not found".
                for (int i = 0; i < CLEDParser.List_PartItem.Count; i++)
                {
                    DeviceSetting deviceSetting = new DeviceSetting
                    {
                        DeviceName = CLEDParser.List_PartItem[i].MainDevice + "_" + CLEDParser.List_PartItem[i].ShowName,
                        StyleSelectIndex = 0
                    };
                    // The list is created on the first part only, so DeviceData stays null when
                    // there are no parts.
                    if (profile.ProfileData[0].DeviceData == null)
                    {
                        profile.ProfileData[0].DeviceData = new List<DeviceSetting>();
                    }
                    deviceSetting.StyleData = new List<StyleSetting>();
                    // One default style per style the part supports. StyleIndex is the loop
                    // position j, so a part with three styles gets StyleIndex 0, 1 and 2, each at
                    // speed 1, brightness 3 and red.
                    for (int j = 0; j < CLEDParser.List_PartItem[i].Style.Count; j++)
                    {
                        StyleSetting styleSetting = new StyleSetting
                        {
                            Style = CLEDParser.List_PartItem[i].Style[j],
                            Speed = 1,
                            Brightness = 3,
                            StyleIndex = j,
                            Color = new List<ColorSetting>
                            {
                                new ColorSetting()
                                {
                                    ColorR=255,
                                    ColorG=0,
                                    ColorB=0
                                }
                            }
                        };
                        deviceSetting.StyleData.Add(styleSetting);
                    }
                    // Set after the styles are built, so every default device starts on the style
                    // at list position 1 whatever the part's own selection is.
                    deviceSetting.StyleSelectIndex = 1;
                    profile.ProfileData[0].DeviceData.Add(deviceSetting);
                }
            }
        }

        /// <summary>
        /// Replaces profile with the contents of Profile_Lite.txt, or writes the current profile
        /// there if the file does not exist. The parameter is not used; any exception is logged and
        /// leaves profile as it was.
        /// </summary>
        public void LoadProfile(int current_profile_index = 1)
        {
            try
            {
                // A missing profile is rebuilt from defaults and the old file is deleted first, so
                // Init marks it missing and the defaults are written just below.
                if (profile == null || profile.ProfileData == null)
                {
                    if (Directory.Exists(Directory.GetParent(SavePath + SaveName).FullName))
                    {
                        // File.Delete does nothing if the file is absent, so checking only the
                        // folder is enough here.
                        File.Delete(SavePath + SaveName);
                    }
                    Init();
                    MainData.LogMessage.WriteErrLog("LoadProfile profile Null");
                }
                string profile_str = string.Empty;
                // With no file on disk the in-memory profile is written out and kept; nothing is
                // read back in this call.
                if (!File.Exists(SavePath + SaveName))
                {
                    profile_str = EX_JSON.JSONSerializer(profile);
                    // false opens the file for overwrite, so each write replaces the file's whole
                    // content.
                    using (StreamWriter streamWriter = new StreamWriter(SavePath + SaveName, false))
                    {
                        streamWriter.WriteLine(profile_str);
                    }
                    return;
                }
                using (StreamReader streamReader = new StreamReader(SavePath + SaveName))
                {
                    profile_str = streamReader.ReadToEnd();
                    // The deserialized object replaces profile outright, so changes made in memory
                    // and not yet saved are lost.
                    profile = EX_JSON.JSONDeSerializer<ProfileClass>(profile_str);
                }
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("LoadProfile Fail:" + ex);
            }
        }

        /// <summary>
        /// Queues the save on the WPF UI dispatcher and returns at once, so the file may not be
        /// written yet when the call returns. Before writing, it makes sure the current part has an
        /// entry in the chosen profile slot.
        /// </summary>
        public void SaveProfile(int current_profile_index, bool HotkeySave = false)
        {
            // BeginInvoke runs the lambda later on the UI thread; exceptions inside it are caught
            // and logged, not passed back to the caller.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (profile == null || profile.ProfileData == null)
                    {
                        if (Directory.Exists(Directory.GetParent(SavePath + SaveName).FullName))
                        {
                            File.Delete(SavePath + SaveName);
                        }
                        Init();
                    }
                    // Profile index 0 is saved as profile 1; after this, current_profile_index - 1
                    // is always at least 0 for the lookups below.
                    if (current_profile_index == 0)
                    {
                        current_profile_index = 1;
                    }

                    // Same reference as profile. Later writes through profile_cache change profile
                    // too, which is why the Add below is guarded.
                    profile_cache = profile;

                    string main_section = "";

                    // Only parts whose ItemType contains "M" get the device check below; any other
                    // part type goes straight to serializing.
                    int CurPartIndex = MainData.main_window.CurrentPartIndex;
                    if (CLEDParser.List_PartItem[CurPartIndex].ItemType.IndexOf("M") > -1)
                    {
                        main_section = CLEDParser.List_PartItem[CurPartIndex].MainDevice + "_" + CLEDParser.List_PartItem[CurPartIndex].ShowName;

                        // Runs before the device lookup, so SelectAll flags in profile 1 are
                        // updated even when the device is about to be added for the first time.
                        MainData.main_window.profileFunction.UpdateMBSelectAll(main_section);

                        int find_index = -1;
                        int current_style_index2 = -1;
                        if (profile.ProfileData[current_profile_index - 1].DeviceData == null)
                        {
                            profile.ProfileData[current_profile_index - 1].DeviceData = new List<DeviceSetting>();
                            // When profile_cache is the same object as profile this assigns the
                            // same list slot a second time.
                            profile_cache.ProfileData[current_profile_index - 1].DeviceData = new List<DeviceSetting>();
                        }
                        else
                        {
                            // Exact, case-sensitive name match. A stored entry with a null
                            // DeviceName throws here, and the outer catch logs the failure, so
                            // nothing is written.
                            find_index = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals(main_section));
                        }
                        if (find_index.Equals(-1))
                        {
                            find_index = 0;
                            current_style_index2 = 0;
                            // New device entry built from the part's current values: Speed[1],
                            // Brightness[1] and RGBValue[0..2] give the first style and its
                            // colour.
                            DeviceSetting deviceSetting = new DeviceSetting
                            {
                                DeviceName = main_section,
                                StyleSelectIndex = CLEDParser.List_PartItem[CurPartIndex].StyleSelectIndex,
                                StyleData = new List<StyleSetting>
                                {
                                    new StyleSetting
                                    {
                                        StyleIndex = CLEDParser.List_PartItem[CurPartIndex].StyleSelectIndex,
                                        LEDEffect = CLEDParser.List_PartItem[CurPartIndex].LEDEffect,
                                        RGBMode = CLEDParser.List_PartItem[CurPartIndex].RGBMode,
                                        Speed = CLEDParser.List_PartItem[CurPartIndex].Speed[1],
                                        Brightness = CLEDParser.List_PartItem[CurPartIndex].Brightness[1],
                                        Color = new List<ColorSetting>
                                        {
                                            new ColorSetting
                                            {
                                                ColorR = CLEDParser.List_PartItem[CurPartIndex].RGBValue[0],
                                                ColorG = CLEDParser.List_PartItem[CurPartIndex].RGBValue[1],
                                                ColorB = CLEDParser.List_PartItem[CurPartIndex].RGBValue[2]
                                            }
                                        }
                                    }
                                }
                            };
                            profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                            profile.ProfileData[current_profile_index - 1].DeviceData.Add(deviceSetting);

                            profile_cache.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                            // The device was already added through profile. When both fields point
                            // to the same object, adding again would store the entry twice.
                            if (!ReferenceEquals(profile_cache, profile))
                            {
                                profile_cache.ProfileData[current_profile_index - 1].DeviceData.Add(deviceSetting);
                            }
                        }
                        else
                        {
                            profile.ProfileData[current_profile_index - 1].CurrentPartTag = MainData.main_window.CurrentPartTag;
                            // StyleSelectIndex -1 means the stored device has no chosen style, so
                            // a style is built from the part's current values and added.
                            current_style_index2 = profile.ProfileData[current_profile_index - 1].DeviceData[find_index].StyleSelectIndex;
                            if (current_style_index2.Equals(-1))
                            {
                                current_style_index2 = 0;
                                StyleSetting styleSetting = new StyleSetting
                                {
                                    StyleIndex = CLEDParser.List_PartItem[CurPartIndex].StyleSelectIndex,
                                    Style = (EnumStyle)66,
                                    LEDEffect = CLEDParser.List_PartItem[CurPartIndex].LEDEffect,
                                    RGBMode = CLEDParser.List_PartItem[CurPartIndex].RGBMode,
                                    Speed = CLEDParser.List_PartItem[CurPartIndex].Speed[1],
                                    Brightness = CLEDParser.List_PartItem[CurPartIndex].Brightness[1],
                                    Color = new List<ColorSetting>
                                    {
                                        new ColorSetting
                                        {
                                            ColorR = CLEDParser.List_PartItem[CurPartIndex].RGBValue[0],
                                            ColorG = CLEDParser.List_PartItem[CurPartIndex].RGBValue[1],
                                            ColorB = CLEDParser.List_PartItem[CurPartIndex].RGBValue[2]
                                        }
                                    },
                                    Extension = null
                                };
                                profile.ProfileData[current_profile_index - 1].DeviceData[find_index].StyleData.Add(styleSetting);
                                // Sorting by StyleIndex keeps the list ordered after the new entry
                                // is appended. For example, stored indexes 0 and 2 plus a new 1
                                // become 0, 1, 2.
                                profile.ProfileData[current_profile_index - 1].DeviceData[find_index].StyleData.Sort((StyleSetting x, StyleSetting y) => x.StyleIndex.CompareTo(y.StyleIndex));
                            }
                        }

                    }

                    string profile_str = EX_JSON.JSONSerializer(profile);
                    // An empty or whitespace result means serializing produced nothing: the file
                    // is deleted, defaults are rebuilt and a fresh save is queued instead.
                    if (!string.IsNullOrWhiteSpace(profile_str))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(Path.Combine(SavePath, SaveName), false))
                        {
                            streamWriter.WriteLine(profile_str);
                        }
                    }
                    else
                    {
                        if (Directory.Exists(Directory.GetParent(SavePath + SaveName).FullName))
                        {
                            File.Delete(SavePath + SaveName);
                        }
                        Init();

                        MainData.LogMessage.WriteErrLog("SaveProfile context Null");
                        // This queues another dispatcher call rather than running now, and it
                        // passes HotkeySave as false.
                        SaveProfile(current_profile_index);
                    }
                }
                catch (Exception ex)
                {
                    MainData.LogMessage.WriteErrLog("SaveProfile Fail:" + ex);
                }
                // Runs after the try block even when an exception was caught. If the exception
                // happened before profile_cache was set, this restores whatever an earlier save
                // left in it.
                if (!HotkeySave)
                {
                    profile = profile_cache;
                }
            }));
        }

        /// <summary>
        /// Copies one stored style into CLEDParser part PartItem. Unlike the public methods,
        /// current_profile_index here is 0-based, so callers pass the profile number minus one.
        /// </summary>
        public void LoadProfileData(int PartItem, int current_profile_index, int device_index, int style_index)
        {
            try
            {
                // Each field is copied in turn. If a later lookup throws, for example because
                // Color is empty, the fields already copied stay changed and the error is only
                // logged.
                CLEDParser.List_PartItem[PartItem].StyleSelectIndex = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].StyleIndex;
                CLEDParser.List_PartItem[PartItem].LEDEffect = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].LEDEffect;
                CLEDParser.List_PartItem[PartItem].RGBMode = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].RGBMode;
                CLEDParser.List_PartItem[PartItem].Speed[1] = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Speed;
                CLEDParser.List_PartItem[PartItem].Brightness[1] = profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Brightness;
                // The int channel is cast to byte; in an unchecked context 256 becomes 0 and 300
                // becomes 44.
                CLEDParser.List_PartItem[PartItem].RGBValue[0] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorR;
                CLEDParser.List_PartItem[PartItem].RGBValue[1] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorG;
                CLEDParser.List_PartItem[PartItem].RGBValue[2] = (byte)profile.ProfileData[current_profile_index].DeviceData[device_index].StyleData[style_index].Color[0].ColorB;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("LoadProfileData Fail:" + ex);
            }
        }

        /// <summary>
        /// Reloads the profile from disk, then applies the stored style of DeviceID for the current
        /// style index to the current part. It returns true when applied or when there is nothing
        /// to check (profile 0).
        /// </summary>
        public bool CheckProfile(string DeviceID, bool bProfileChange = false)
        {
            try
            {
                // Reloading first means the check sees the file's content; changes made in memory
                // and not yet saved are replaced.
                LoadProfile();
                int find_index = -1;
                int current_style_index = -1;
                int current_profile_index = MainData.main_window.CurrentProfileIndex;
                // Profile 0 is treated as "no profile", so nothing is loaded and the check passes.
                if (current_profile_index == 0)
                {
                    return true;
                }
                if (profile.ProfileData[current_profile_index - 1].DeviceData == null)
                {
                    current_style_index = -1;
                }
                else
                {
                    // Despite its name, current_style_index holds the position of the device in
                    // DeviceData.
                    current_style_index = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals(DeviceID));
                }

                // Device not found: returns false when the profile-load flag on the main window is
                // clear or when the check comes from a profile change, and returns true otherwise.
                if (current_style_index.Equals(-1))
                {
                    if (!MainData.main_window.bRdbProfileLoadFlag)
                    {
                        return false;
                    }
                    if (bProfileChange)
                    {
                        return false;
                    }
                    return true;
                }
                // Looks for the style whose StyleIndex equals the window's CurrentStyleIndex, not
                // the device's StyleSelectIndex.
                find_index = profile.ProfileData[current_profile_index - 1].DeviceData[current_style_index].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(MainData.main_window.CurrentStyleIndex));
                if (find_index.Equals(-1))
                {
                    if (!MainData.main_window.bRdbProfileLoadFlag)
                    {
                        return false;
                    }
                    if (bProfileChange)
                    {
                        return false;
                    }

                    return true;
                }

                // The profile index is passed minus one because LoadProfileData indexes
                // ProfileData directly.
                LoadProfileData(MainData.main_window.CurrentPartIndex, current_profile_index - 1, current_style_index, find_index);
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, such as a profile number beyond the loaded slots, counts as a
                // failed check.
                MainData.LogMessage.WriteErrLog("CheckProfile Fail:" + ex);
                return false;
            }
        }
        /// <summary>
        /// Same lookup as CheckProfile, but against the profile already in memory and without the
        /// flag checks: a missing device or style always returns false.
        /// </summary>
        public bool CheckProfile_noLoadProfile(string DeviceID)
        {
            try
            {
                int find_index = -1;
                int current_device_setting_index = -1;
                int current_profile_index = MainData.main_window.CurrentProfileIndex;
                if (current_profile_index == 0)
                {
                    return true;
                }
                if (profile.ProfileData[current_profile_index - 1].DeviceData == null)
                {
                    current_device_setting_index = -1;
                }
                else
                {
                    current_device_setting_index = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals(DeviceID));
                }

                if (current_device_setting_index.Equals(-1))
                {
                    return false;
                }
                // Matches on the window's CurrentStyleIndex against each StyleIndex, as
                // CheckProfile does.
                find_index = profile.ProfileData[current_profile_index - 1].DeviceData[current_device_setting_index].StyleData.FindIndex((StyleSetting x) => x.StyleIndex.Equals(MainData.main_window.CurrentStyleIndex));
                if (find_index.Equals(-1))
                {
                    return false;
                }

                LoadProfileData(MainData.main_window.CurrentPartIndex, current_profile_index - 1, current_device_setting_index, find_index);
                return true;
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("CheckProfile Fail:" + ex);
                return false;
            }
        }
        /// <summary>
        /// Loads the voice-effect item list from its own file, or writes the current list there
        /// when the file is missing. It does nothing unless the main profile has been set up, and
        /// any error is ignored.
        /// </summary>
        public void LoadProfile_VoicemodIcon()
        {
            if (profile == null)
            {
                return;
            }
            if (profile.ProfileData == null)
            {
                return;
            }
            string profile_str = string.Empty;
            try
            {
                // When the file is absent, the list currently held in voicemodProfile is written
                // and nothing is read.
                if (!File.Exists(SavePath + voicemodSaveName))
                {
                    profile_str = EX_JSON.JSONSerializer(voicemodProfile);
                    using (StreamWriter streamWriter = new StreamWriter(SavePath + voicemodSaveName, false))
                    {
                        streamWriter.WriteLine(profile_str);
                    }
                    return;
                }
                using (StreamReader streamReader = new StreamReader(SavePath + voicemodSaveName))
                {
                    profile_str = streamReader.ReadToEnd();
                    // Replaces voicemodProfile completely with the deserialized list.
                    voicemodProfile = EX_JSON.JSONDeSerializer<VoicemodItemsProfileClass>(profile_str);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first stored colour of a voice-effect style, falling back to pure red (255,
        /// 0, 0) when the profile is not ready or any part of the lookup fails.
        /// </summary>
        public Color GetProfile_VoicemodColor(int deviceDataIndex, int styleSelectIndex)
        {
            Color result = default(Color);
            result = Color.FromRgb((byte)255, (byte)0, (byte)0);
            if (profile == null)
            {
                return result;
            }
            if (profile.ProfileData == null)
            {
                return result;
            }
            try
            {
                // A null VoicemodProfileData, an index out of range or an empty Color list throws,
                // and the empty catch leaves the red default in place.
                result = Color.FromRgb((byte)profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleData[styleSelectIndex].Color[0].ColorR, (byte)profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleData[styleSelectIndex].Color[0].ColorG, (byte)profile.VoicemodProfileData.DeviceData[deviceDataIndex].StyleData[styleSelectIndex].Color[0].ColorB);
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Gives the fan-block settings for profile slot 1 to 3 (ProfileData[0] to [2]); 0 and
        /// values above 3 return null, and the stored data itself may also be null.
        /// </summary>
        public BlocksFanSetting LoadProfile_BlocksFan(int current_profile_index)
        {
            if (profile == null)
            {
                return null;
            }
            if (profile.ProfileData == null)
            {
                return null;
            }
            if (current_profile_index == 0 || current_profile_index > 3)
            {
                return null;
            }
            return profile.ProfileData[current_profile_index - 1].BlocksFanData;
        }

        /// <summary>
        /// Updates SelectAll flags in profile 1 only, whatever the current profile is, when
        /// DevicecID names a stored device whose StyleSelectIndex is not -1.
        /// </summary>
        public void UpdateMBSelectAll(string DevicecID)
        {
            try
            {
                int find_index = -1;
                int current_style_index = -1;
                // Fixed at profile 1, so other profile slots are never changed by this method.
                int current_profile_index = 1;
                if (profile.ProfileData[current_profile_index - 1].DeviceData == null)
                {
                    current_style_index = -1;
                }
                else
                {
                    current_style_index = profile.ProfileData[current_profile_index - 1].DeviceData.FindIndex((DeviceSetting x) => x.DeviceName.Equals(DevicecID));
                }
                if (current_style_index.Equals(-1))
                {
                    return;
                }
                find_index = profile.ProfileData[current_profile_index - 1].DeviceData[current_style_index].StyleSelectIndex;
                if (find_index.Equals(-1))
                {
                    return;
                }
                // The device was found by exact name, so the first Contains always holds; which
                // branch runs depends only on whether the ID contains "SELECT ALL".
                if (profile.ProfileData[current_profile_index - 1].DeviceData[current_style_index].DeviceName.Contains(DevicecID) && DevicecID.Contains("SELECT ALL"))
                {
                    foreach (DeviceSetting item in profile.ProfileData[current_profile_index - 1].DeviceData)
                    {
                        // Devices whose names contain the first seven characters of the ID are
                        // marked. For an ID "ABCDEFG_SELECT ALL" every name containing "ABCDEFG"
                        // gets SelectAll set on all its styles. Substring(0, 7) cannot fail here
                        // because the ID holds the ten-character "SELECT ALL".
                        if (item.DeviceName.Contains(DevicecID.Substring(0, 7)))
                        {
                            for (int j = 0; j < item.StyleData.Count; j++)
                            {
                                item.StyleData[j].SelectAll = true;
                            }
                        }
                    }
                }
                else if (profile.ProfileData[current_profile_index - 1].DeviceData[current_style_index].DeviceName.Contains(DevicecID))
                {
                    // StyleSelectIndex is used as a list position here, so if it is at or past
                    // StyleData.Count this throws and the error is logged.
                    profile.ProfileData[current_profile_index - 1].DeviceData[current_style_index].StyleData[find_index].SelectAll = false;
                }
            }
            catch (Exception ex)
            {
                MainData.LogMessage.WriteErrLog("UpdateMBSelectAll Fail:" + ex);
            }
        }
    }
}
namespace Mystic_Light
{
    /// <summary>
    /// Holds small records mapped to JSON through data-contract attributes.
    /// </summary>
    public class Cs_Struct
    {
        /// <summary>
        /// DataMember names set the JSON keys, so the lower-case properties match keys exactly as
        /// written.
        /// </summary>
        [DataContract]
        public class _stEffectComponent
        {
            [DataMember(Name = "UniqueId")]
            public int UniqueId { get; set; }
            [DataMember(Name = "title")]
            public string title { get; set; }
            [DataMember(Name = "icon")]
            public string icon { get; set; }
            [DataMember(Name = "url")]
            public string url { get; set; }
            [DataMember(Name = "ImagePath")]
            public string ImagePath { get; set; }
        }

        /// <summary>
        /// A single-field record carrying a message text under the key "message".
        /// </summary>
        [DataContract]
        public class errorMesage
        {
            [DataMember(Name = "message")]
            public string message { get; set; }
        }
    }
}
namespace Mystic_Light
{
    /// <summary>
    /// Holds one flag that turns SDK support on or off.
    /// </summary>
    public class SettingSDK
    {
        public bool isenablesdk { get; set; }
    }

    /// <summary>
    /// Command fields for the SDK. The int and bool prefixes in the names follow each field's type,
    /// and dicphilips_select_side maps a string key to an int.
    /// </summary>
    public class CommandSDK
    {
        public int ibrightness { get; set; }
        public string smode_select { get; set; }
        public List<int> imode_size { get; set; }
        public int imode_music { get; set; }
        public int isstart_discover { get; set; }
        public int ihue_select { get; set; }
        public int ihue_remove { get; set; }
        public int inanoleaf_select { get; set; }
        public int inanoleaf_remove { get; set; }
        public bool isstart_philips_connect { get; set; }
        public bool isstart_nanoleaf_connect { get; set; }
        public int iphilips_connect_message { get; set; }
        public int inanoleaf_connect_message { get; set; }
        public Dictionary<string, int> dicphilips_select_side { get; set; }
        public int iphilips_select_index { get; set; }
        public int inanoleaf_rotation { get; set; }
    }

    /// <summary>
    /// Discovery and connection data for one networked light bridge, including both address forms,
    /// the port and the keys needed to reconnect.
    /// </summary>
    public class HueInfo
    {
        public bool available { get; set; }
        public bool connection { get; set; }
        public string id { get; set; }
        public string host_name { get; set; }
        public string instance { get; set; }
        public string ipaddress_v4 { get; set; }
        public string ipaddress_v6 { get; set; }
        public string port { get; set; }
        public string client_key { get; set; }
        public string user_token { get; set; }
        public int num_lights { get; set; }
        /// <summary>
        /// A list of ints holding the left and right side choice for the lights.
        /// </summary>
        public List<int> left_right_side { get; set; }
        public bool save { get; set; }
    }

}
