/*
 * Runs background watchers and loaders that copy a device's own lighting state (style, colour,
 * speed, brightness) into the shared part list. The watcher loops poll every 100 ms, or every 3 s
 * for the last one. When a device reports a hardware-side lighting change, a loop calls the
 * matching loader. Loaders read raw bytes through HID feature reports or a device wrapper on
 * main_control, map them to UI indices, and write them into the CLEDParser.List_PartItem entry
 * whose MainDevice matches. They then persist the list with CLEDParser.SaveData(true). Registry
 * values under main_control.MultiDeviceKey (LED_PreSync, LED_HotkeySync, LED_DPISync) coordinate
 * the loops with the rest of the program.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using PellaTia;
using SyncData;
using System.Diagnostics;
using Newtonsoft.Json;

namespace NORMEDEX
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Created by GM20_UILoadDataFromProfiles on its first call and reused afterwards; its
        /// GK50_profile_data and LED_Data buffers are overwritten on every call, so they only ever
        /// hold the last exchange.
        /// </summary>
        public static GM20 GM20_ProfileData = null;
        public static Class_GM50 Device_GM50;     
        /// <summary>
        /// Native entry point in Lib\MsiHid.dll called with the Cdecl convention: four ushort
        /// arguments, int result.
        /// </summary>
        [DllImport("Lib\\MsiHid.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IsDeviceConnect(ushort VID, ushort PID, ushort MI, ushort COL);
        /// <summary>
        /// Shared controller that supplies registry access and the device wrappers to the loops and
        /// most loaders. It must be assigned before any of them runs, because they dereference it
        /// without a null check. Inside the loops the resulting exception is swallowed, so a loop
        /// would keep passing without doing anything.
        /// </summary>
        internal static CControl main_control = null;
        /// <summary>
        /// True after IlluminationCORSAIR_DCV2 has raised the layer priority to 128. It stops the
        /// loop from repeating the handshake on every pass, and it tells the loop to restore
        /// priority 0 once the watched process is gone.
        /// </summary>
        public static bool bMLControlCorsair = false;
        /// <summary>
        /// Polls the device while it reports connected. When an 8-byte input report signals a
        /// lighting change, it reloads the device state into the part list and announces the change
        /// through the registry. The method returns as soon as the connection test stops returning
        /// 1, so it has to be started again when the device reappears.
        /// </summary>
        private static void IlluminationGM20()
        {
            byte[] MyBuffer = new byte[8];
            while (MsiHid.HID_Basic.IsDeviceConnect(3504, 3360, 0, 0) == 1)
            {
                try
                {
                    IntPtr hIn = MsiHid.HID_Basic.openMyDevice_Read(3504, 3360, 2, 2, 1);
                    // The buffer is reused across passes; clearing it keeps bytes from an earlier
                    // report from satisfying the test below when a read returns nothing.
                    Array.Clear(MyBuffer, 0, 8);
                    MsiHid.HID_Basic.ReadDeviceInput(hIn, MyBuffer, 8);
                    // Only a report with byte 0 equal to 0x08 and byte 1 equal to 0x01 or 0x09
                    // counts as a lighting-change notice; every other report is ignored.
                    if (MyBuffer[0] == 0x08 && (MyBuffer[1] == 0x01 || MyBuffer[1] == 0x09))
                    {
                        string check_code = main_control.GetExternalKeyValue(
                           main_control.MultiDeviceKey, "LED_PreSync");

                        // The reload runs only when LED_PreSync does not hold the compared text.
                        // After reloading, the method writes this device's id to LED_PreSync,
                        // waits, then writes the same id to LED_HotkeySync.
                        if (!check_code.Equals("0D20"))
                        {
                            GM20_UILoadDataFromProfiles();
                            main_control.SetExternalKeyValue(
                           main_control.MultiDeviceKey, "LED_PreSync", "PID_0D20", RegistryValueKind.String);

                            // Keeps the LED_PreSync and LED_HotkeySync writes at least 100 ms
                            // apart.
                            Thread.Sleep(100);

                            main_control.SetExternalKeyValue(
                            main_control.MultiDeviceKey, "LED_HotkeySync", "PID_0D20", RegistryValueKind.String);
                        }
                        // Cleared whether or not the reload ran, so LED_PreSync is left empty
                        // after every notice.
                        main_control.SetExternalKeyValue(
                           main_control.MultiDeviceKey, "LED_PreSync", "", RegistryValueKind.String);
                    }
                    // The read handle is opened anew on each pass and closed here at the end of
                    // the pass.
                    MsiHid.HID_Basic.CloseDevice(hIn);
                }
                catch
                {
                }
                // Sets the polling rate, and keeps a pass that throws from spinning without pause.
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Same flow as IlluminationGM20, but it reads 65-byte reports, checks bytes 2 and 3 for
        /// 0xA5 and 0x01, and reloads through GM50_UILoadDataFromProfile_LED.
        /// </summary>
        private static void IlluminationGM50()
        {
            byte[] MyBuffer = new byte[65];
            while (MsiHid.HID_Basic.IsDeviceConnect(3504, 0x0D50, 0, 0) == 1)
            {
                try
                {
                    IntPtr hIn = MsiHid.HID_Basic.openMyDevice_Read(3504, 0x0D50, 2, 0, 1);
                    Array.Clear(MyBuffer, 0, 65);
                    MsiHid.HID_Basic.ReadDeviceInput(hIn, MyBuffer, 65);
                    if (MyBuffer[2] == 0xA5 && MyBuffer[3] == 0x01)
                    {
                        string check_code = main_control.GetExternalKeyValue(
                           main_control.MultiDeviceKey, "LED_PreSync");

                        if (!check_code.Equals("0D50"))
                        {
                            GM50_UILoadDataFromProfile_LED();
                            main_control.SetExternalKeyValue(
                           main_control.MultiDeviceKey, "LED_PreSync", "PID_0D50", RegistryValueKind.String);

                            Thread.Sleep(100);

                            main_control.SetExternalKeyValue(
                            main_control.MultiDeviceKey, "LED_HotkeySync", "PID_0D50", RegistryValueKind.String);
                        }
                        main_control.SetExternalKeyValue(
                           main_control.MultiDeviceKey, "LED_PreSync", "", RegistryValueKind.String);
                    }
                    MsiHid.HID_Basic.CloseDevice(hIn);
                }
                catch
                {
                }
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Same flow as IlluminationGM20. No handle is opened here: the state comes from
        /// main_control.Device_GM11. A change counts only when GetFeatureData16[1] is 0x0B after
        /// Get_DeviceFeedback, and the reload goes through GM11_LoadDataFromProfile.
        /// </summary>
        private static void IlluminationGM11()
        {
            byte[] MyBuffer = new byte[65];
            while (MsiHid.HID_Basic.IsDeviceConnect(3504, 0x0D11, 0, 0) == 1)
            {
                try
                {
                    main_control.Device_GM11.Get_DeviceFeedback();
                    if (main_control.Device_GM11.GetFeatureData16[1] == 0x0B)
                    {
                        string check_code = main_control.GetExternalKeyValue(
                           main_control.MultiDeviceKey, "LED_PreSync");
                        if (!check_code.Equals("0D11"))
                        {
                            GM11_LoadDataFromProfile();
                            main_control.SetExternalKeyValue(
                           main_control.MultiDeviceKey, "LED_PreSync", "PID_0D11", RegistryValueKind.String);

                            Thread.Sleep(100);

                            main_control.SetExternalKeyValue(
                            main_control.MultiDeviceKey, "LED_HotkeySync", "PID_0D11", RegistryValueKind.String);
                        }
                        main_control.SetExternalKeyValue(
                           main_control.MultiDeviceKey, "LED_PreSync", "", RegistryValueKind.String);
                    }
                }
                catch
                {
                }
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Never returns, so it has to run on a thread of its own. A pass does work only when the
        /// GM30 wrapper holds a non-zero device handle and LED_DPISync does not contain "0D30".
        /// bLEDChange is cleared before the reload, so one notice causes one reload.
        /// </summary>
        private static void IlluminationGM30()
        {
            while (true)
            {
                try
                {
                    if (main_control.Device_GM30.device != IntPtr.Zero)
                    {
                        // IndexOf returns -1 when the text is absent, so the test passes only when
                        // "0D30" is not in LED_DPISync. While it is present, feedback is not
                        // polled at all.
                        if (main_control.GetExternalKeyValue(main_control.MultiDeviceKey, "LED_DPISync").IndexOf("0D30") <= -1)
                        {
                            main_control.Device_GM30.Get_DeviceFeedback();
                            if (main_control.Device_GM30.bLEDChange)
                            {
                                main_control.Device_GM30.bLEDChange = false;
                                GM30_LoadDataFromProfile();
                            }
                        }
                    }
                }
                catch
                {
                }
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Same as IlluminationGM30 for the GM41 wrapper, paused while LED_DPISync contains "0D41".
        /// </summary>
        private static void IlluminationGM41()
        {
            while (true)
            {
                try
                {
                    if (main_control.Device_GM41.device != IntPtr.Zero)
                    {
                        if (main_control.GetExternalKeyValue(main_control.MultiDeviceKey, "LED_DPISync").IndexOf("0D41") <= -1)
                        {
                            main_control.Device_GM41.Get_DeviceFeedback();
                            if (main_control.Device_GM41.bLEDChange)
                            {
                                main_control.Device_GM41.bLEDChange = false;
                                GM41_LoadDataFromProfile();
                            }
                        }
                    }
                }
                catch
                {
                }
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Never returns. Every 3 s it checks whether the part list holds a matching item, either
        /// by exact name or by a MainDevice containing "VID_1B1C". If the named process is running,
        /// it takes the lighting layer by setting priority 128. Once the process has gone, it gives
        /// the layer back with priority 0. Both steps need a successful handshake first.
        /// </summary>
        private static void IlluminationCORSAIR_DCV2()
        {
            while (true)
            {
                try
                {
                    // FindIndex returns -1 when no item matches, so with neither kind of item in
                    // the list the loop only sleeps.
                    if (PellaTia.CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == "CORSAIR VENGEANCE RGB PRO")>-1 || 
                        PellaTia.CLEDParser.List_PartItem.FindIndex(x => x.MainDevice.IndexOf("VID_1B1C") > -1) > -1)
                    {
                        if (Process.GetProcessesByName("DCv2").Length != 0)
                        {
                            if (!bMLControlCorsair)
                            {
                                // If the handshake fails, the flag stays false and the next pass,
                                // 3 s later, tries again.
                                if (CORSAIR.MSIPerformProtocolHandshake())
                                {
                                    CORSAIR.MSICorsairSetLayerPriority(128);
                                    bMLControlCorsair = true;
                                }
                            }
                        }
                        else
                        {
                            // The flag is cleared before the 100 ms pause and the priority-0 call.
                            // If that call throws, the catch swallows it and no later pass repeats
                            // it.
                            if (bMLControlCorsair)
                            {
                                if (CORSAIR.MSIPerformProtocolHandshake())
                                {
                                    bMLControlCorsair = false;
                                    Thread.Sleep(100);
                                    CORSAIR.MSICorsairSetLayerPriority(0);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
                // A failed handshake is retried at most once every 3 s.
                Thread.Sleep(3000);
            }
        }
        /// <summary>
        /// Runs two feature-report exchanges on the 256-byte buffers. In each, a header with 0xA1
        /// in byte 1 is sent, then the same buffer is refilled by a read with 0xA2 in byte 1. The
        /// first exchange reads the profile index at byte 52. The second exchange puts an offset
        /// derived from that index into bytes 2 and 3 (low byte first) and reads the lighting
        /// bytes.
        /// </summary>
        public static void GM20_UILoadDataFromProfiles()
        {
            if (GM20_ProfileData == null)
                GM20_ProfileData = new GM20();

            // Start values for the UI indices. The colour and brightness are always overwritten
            // below, but StyleSelectIndex stays 0 and SpeedIndex stays 3 when the device bytes
            // match no case.
            byte StyleSelectIndex = 0, BrightnessIndex = 5, SpeedIndex = 3;
            byte R = 0xFF, G = 0, B = 0xFF;
            GM20_ProfileData.GK50_profile_data[0] = 0x04;
            GM20_ProfileData.GK50_profile_data[1] = 0xA1;
            GM20_ProfileData.GK50_profile_data[2] = 0x00;
            GM20_ProfileData.GK50_profile_data[3] = 0x00;
            GM20_ProfileData.GK50_profile_data[4] = 0x40;
            GM20_ProfileData.GK50_profile_data[5] = 0x00;
            GM20_ProfileData.GK50_profile_data[6] = 0x00;
            GM20_ProfileData.GK50_profile_data[7] = 0x00;

            IntPtr hIn = MsiHid.HID_Basic.openMyDevice(3504, 3360, 2, 2, 1);
            MsiHid.HID_Basic.SetFeature(hIn, GM20_ProfileData.GK50_profile_data, 256);

            GM20_ProfileData.GK50_profile_data[0] = 0x04;
            GM20_ProfileData.GK50_profile_data[1] = 0xA2;
            GM20_ProfileData.GK50_profile_data[2] = 0x00;
            GM20_ProfileData.GK50_profile_data[3] = 0x00;
            GM20_ProfileData.GK50_profile_data[4] = 0x40;
            GM20_ProfileData.GK50_profile_data[5] = 0x00;
            GM20_ProfileData.GK50_profile_data[6] = 0x00;
            GM20_ProfileData.GK50_profile_data[7] = 0x00;
            hIn = MsiHid.HID_Basic.openMyDevice(3504, 3360, 2, 2, 1);
            MsiHid.HID_Basic.GetFeature(hIn, GM20_ProfileData.GK50_profile_data, 256);

            // Each profile advances the start by 8. Example: profile index 2 gives LED_StartIndex
            // 16.
            GM20_ProfileData.ProfileIndex = Convert.ToInt32(GM20_ProfileData.GK50_profile_data[52]);
            GM20_ProfileData.LED_StartIndex = GM20_ProfileData.ProfileIndex * 8;


            // The offset is LED_StartIndex + 1096, split into low and high bytes. Example: profile
            // index 1 gives 8 + 1096 = 1104, so the low byte is 1104 % 256 = 80 (0x50) and the
            // high byte is 1104 / 256 = 4.
            GM20_ProfileData.LEDData_StartIndex_Low = Convert.ToByte((GM20_ProfileData.LED_StartIndex + 8 * 137) % 256);
            GM20_ProfileData.LEDData_StartIndex_High = Convert.ToByte((GM20_ProfileData.LED_StartIndex + 8 * 137) / 256);
            GM20_ProfileData.LED_Data[0] = 0x04;
            GM20_ProfileData.LED_Data[1] = 0xA1;
            GM20_ProfileData.LED_Data[2] = GM20_ProfileData.LEDData_StartIndex_Low;
            GM20_ProfileData.LED_Data[3] = GM20_ProfileData.LEDData_StartIndex_High;
            GM20_ProfileData.LED_Data[4] = 0x30;
            GM20_ProfileData.LED_Data[5] = 0x00;
            GM20_ProfileData.LED_Data[6] = 0x00;
            GM20_ProfileData.LED_Data[7] = 0x00;

            MsiHid.HID_Basic.SetFeature(hIn, GM20_ProfileData.LED_Data, 256);

            GM20_ProfileData.LED_Data[0] = 0x04;
            GM20_ProfileData.LED_Data[1] = 0xA2;
            GM20_ProfileData.LED_Data[2] = GM20_ProfileData.LEDData_StartIndex_Low;
            GM20_ProfileData.LED_Data[3] = GM20_ProfileData.LEDData_StartIndex_High;
            GM20_ProfileData.LED_Data[4] = 0x30;
            GM20_ProfileData.LED_Data[5] = 0x00;
            GM20_ProfileData.LED_Data[6] = 0x00;
            GM20_ProfileData.LED_Data[7] = 0x00;
            MsiHid.HID_Basic.GetFeature(hIn, GM20_ProfileData.LED_Data, 256);

            // As read here, reply bytes 9–11 are the colour, 12 the mode, 13 the speed code, 14 a
            // sub-mode used when the mode is 1, and 15 the brightness.
            R = GM20_ProfileData.LED_Data[9];
            G = GM20_ProfileData.LED_Data[10];
            B = GM20_ProfileData.LED_Data[11];

            // Modes 0, 2, 6 and 7 map straight to styles 0, 6, 7 and 8. Mode 1 uses the sub-mode
            // bits 0x01/0x02/0x04/0x08/0x10 for styles 3/1/2/4/5. Any other mode, or any other
            // sub-mode, leaves style 0.
            if (GM20_ProfileData.LED_Data[12] == 0x00)
                StyleSelectIndex = 0;
            else if (GM20_ProfileData.LED_Data[12] == 0x01)
            {
                if (GM20_ProfileData.LED_Data[14] == 0x01)
                    StyleSelectIndex = 3;
                else if (GM20_ProfileData.LED_Data[14] == 0x02)
                    StyleSelectIndex = 1;
                else if (GM20_ProfileData.LED_Data[14] == 0x04)
                    StyleSelectIndex = 2;
                else if (GM20_ProfileData.LED_Data[14] == 0x08)
                    StyleSelectIndex = 4;
                else if (GM20_ProfileData.LED_Data[14] == 0x10)
                    StyleSelectIndex = 5;
            }
            else if (GM20_ProfileData.LED_Data[12] == 0x02)
                StyleSelectIndex = 6;
            else if (GM20_ProfileData.LED_Data[12] == 0x06)
                StyleSelectIndex = 7;
            else if (GM20_ProfileData.LED_Data[12] == 0x07)
                StyleSelectIndex = 8;

            // Device speed codes map onto five UI steps in reverse: 1–2 → 5, 3–4 → 4, 5 → 3, 6–7 →
            // 2, 8 → 1. Any other code keeps the default 3.
            switch (GM20_ProfileData.LED_Data[13])
            {
                case 0x01:
                case 0x02:
                    SpeedIndex = 5;
                    break;
                case 0x03:
                case 0x04:
                    SpeedIndex = 4;
                    break;
                case 0x05:
                    SpeedIndex = 3;
                    break;
                case 0x06:
                case 0x07:
                    SpeedIndex = 2;
                    break;
                case 0x08:
                    SpeedIndex = 1;
                    break;
            }

            // Brightness is copied as read, with no range check.
            BrightnessIndex = GM20_ProfileData.LED_Data[15];

            // Index 1 of Speed and Brightness holds the current value. The item is updated only
            // when it exists and has LEDEffect set, but SaveData runs in every case.
            int index = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0D20");
            if (index > -1 && CLEDParser.List_PartItem[index].LEDEffect)
            {
                CLEDParser.List_PartItem[index].StyleSelectIndex = StyleSelectIndex;
                CLEDParser.List_PartItem[index].RGBValue[0] = R;
                CLEDParser.List_PartItem[index].RGBValue[1] = G;
                CLEDParser.List_PartItem[index].RGBValue[2] = B;
                CLEDParser.List_PartItem[index].Speed[1] = SpeedIndex;
                CLEDParser.List_PartItem[index].Brightness[1] = BrightnessIndex;
            }
            CLEDParser.SaveData(true);
        }
        /// <summary>
        /// Opens the keyboard through the GK7080 helper, sends one 4-byte query and decodes the
        /// reply in out_data. The target MainDevice depends on nProductID. For an id that is
        /// neither GK70 nor GK80, device stays empty, so only an item with an empty MainDevice
        /// could match.
        /// </summary>
        static public void GK70_UILoadDataFromProfile(int nProductID)
        {
            GK7080.HY_InitHID(nProductID);

            byte[] buffer = new byte[] { 0xEA, 0x02, 0x4B, 0x00 };
            // Byte 3 becomes the XOR of bytes 0–2: 0xEA ^ 0x02 = 0xE8, and 0xE8 ^ 0x4B = 0xA3.
            for (int i = 0; i < 3; i++)
                buffer[3] = (byte)(buffer[3] ^ buffer[i]);
            byte[] out_data = new byte[20];
            byte[] fb_data = new byte[20];
            byte out_length = 4;

            GK7080.HY_HidCommunicate(buffer, out_length, out_data, fb_data);

            byte SpeedIndex = 3, brightnessIndex = 1;
            int style = 0;
            string device = "";
            if(nProductID == GK7080.GK70)
                device = "VID_0D22&PID_0B70";
            else if (nProductID == GK7080.GK80)
                device = "VID_0D22&PID_0B80";

            // A zero in byte 4 leaves style 0 and brightness 1. Otherwise the style is byte 0 + 1,
            // and byte 4 values 0x07–0x0A give brightness 2–5, with any other non-zero value
            // giving 1.
            if (out_data[4] > 0)
            {
                style = out_data[0] + 1;
                if (out_data[4] == 0x07)
                    brightnessIndex = 2;
                else if (out_data[4] == 0x08)
                    brightnessIndex = 3;
                else if (out_data[4] == 0x09)
                    brightnessIndex = 4;
                else if (out_data[4] == 0x0A)
                    brightnessIndex = 5;
                else
                    brightnessIndex = 1;
            }
            // The 0x80 bit is ignored: base codes 0, 1 and 2 give speeds 1, 2 and 3. Any other
            // code keeps 3.
            if (out_data[5] == 0x00 || out_data[5] == 0x80)
                SpeedIndex = 1;
            else if (out_data[5] == 0x01 || out_data[5] == 0x81)
                SpeedIndex = 2;
            else if (out_data[5] == 0x02 || out_data[5] == 0x82)
                SpeedIndex = 3;

            byte R = out_data[1];
            byte G = out_data[2];
            byte B = out_data[3];

            int index = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && CLEDParser.List_PartItem[index].LEDEffect)
            {
                // A style past the end of the item's Style list falls back to index 3.
                if (style < CLEDParser.List_PartItem[index].Style.Count)
                    CLEDParser.List_PartItem[index].StyleSelectIndex = style;
                else
                    CLEDParser.List_PartItem[index].StyleSelectIndex = 3;
                CLEDParser.List_PartItem[index].RGBValue[0] = R;
                CLEDParser.List_PartItem[index].RGBValue[1] = G;
                CLEDParser.List_PartItem[index].RGBValue[2] = B;
                CLEDParser.List_PartItem[index].Speed[1] = SpeedIndex;
                CLEDParser.List_PartItem[index].Brightness[1] = brightnessIndex;
            }
            CLEDParser.SaveData(true);
        }

        /// <summary>
        /// Sends one 8-byte feature report (0x07, 0xFD) and reads back a report with the same
        /// header, pausing 100 ms after each. It then decodes the mode in byte 2 into style, speed,
        /// brightness and, for two modes, a colour. Without a colour in the reply, the colour stays
        /// red.
        /// </summary>
        public static void GK40_UILoadDataFromProfile()
        {
            IntPtr KeyBoard_Handler;
            byte[] buffer = new byte[8];
            Array.Clear(buffer, 0, 8);
            buffer[0] = 0x07;
            buffer[1] = 0xFD;

            KeyBoard_Handler = MsiHid.HID_Basic.openMyDevice(3504, 0x0B40, 1, 7, 1);
            MsiHid.HID_Basic.SetFeature(KeyBoard_Handler, buffer, 8);
            Thread.Sleep(100);

            Array.Clear(buffer, 0, 8);
            buffer[0] = 0x07;
            buffer[1] = 0xFD;

            // 2880 equals 0x0B40, the same value passed at the open above.
            KeyBoard_Handler = MsiHid.HID_Basic.openMyDevice(3504, 2880, 1, 7, 1);
            MsiHid.HID_Basic.GetFeature(KeyBoard_Handler, buffer, 8);
            Thread.Sleep(100);

            byte brightnessIndex = 1, SpeedIndex = 3;

            byte R_index = 0xFF, G_index = 0x00, B_index = 0x00;

            int style = 0;
            switch (buffer[2])
            {
                case 0x07:
                    style = 8;
                    // Byte 3 packs brightness and speed above 128. Example: 0xA5 (165) gives 165 −
                    // 128 + 1 = 38, so brightness is 38 / 16 = 2 and speed is (38 − 32) / 2 = 3.
                    brightnessIndex = (byte)((buffer[3] - 128 + 1) / 16);
                    SpeedIndex = (byte)((buffer[3] - 128 + 1 - brightnessIndex * 16) / 2);

                    R_index = buffer[4];
                    G_index = buffer[5];
                    B_index = buffer[6];
                    break;
                case 0x06:
                    // If byte 5 is neither 1 nor 2, the style stays 0.
                    if (buffer[5] == 1)
                        style = 7;
                    else if (buffer[5] == 2)
                        style = 6;
                    // (value + 1) / 2 uses integer division: 1 → 1, 2 → 1, 3 → 2, 5 → 3.
                    SpeedIndex = Convert.ToByte((buffer[6] + 1) / 2);
                    brightnessIndex = buffer[4];
                    break;
                case 0x05:
                    style = 1;
                    // 128 or below means brightness 0. Example: 0x83 gives 3.
                    if (buffer[3] > 128)
                        brightnessIndex = Convert.ToByte((buffer[3] - 128));
                    else
                        brightnessIndex = 0;
                    R_index = buffer[4];
                    G_index = buffer[5];
                    B_index = buffer[6];

                    break;
                case 0x04:
                    style = 3;
                    SpeedIndex = Convert.ToByte((buffer[6] + 1) / 2);
                    brightnessIndex = buffer[4];
                    break;
                case 0x03:
                    style = 2;
                    brightnessIndex = buffer[4];
                    SpeedIndex = Convert.ToByte((buffer[6] + 1) / 2);
                    break;
                case 0x02:
                    style = 5;
                    SpeedIndex = Convert.ToByte((buffer[6] + 1) / 2);
                    brightnessIndex = buffer[4];
                    break;
                case 0x01:
                    style = 4;
                    brightnessIndex = buffer[4];
                    SpeedIndex = Convert.ToByte((buffer[6] + 1) / 2);
                    break;
            }

            // A brightness of 0 forces style 0. Brightness is then capped at 3, so 0x85 in mode 5
            // gives 5, which becomes 3.
            if (brightnessIndex == 0)
                style = 0;
            if (brightnessIndex > 3)
                brightnessIndex = 3;

            int index = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == "VID_0DB0&PID_0B40");
            if (index > -1 && CLEDParser.List_PartItem[index].LEDEffect)
            {
                // A style past the end of the Style list falls back to index 1.
                if (style < CLEDParser.List_PartItem[index].Style.Count)
                    CLEDParser.List_PartItem[index].StyleSelectIndex = style;
                else
                    CLEDParser.List_PartItem[index].StyleSelectIndex = 1;
                CLEDParser.List_PartItem[index].RGBValue[0] = R_index;
                CLEDParser.List_PartItem[index].RGBValue[1] = G_index;
                CLEDParser.List_PartItem[index].RGBValue[2] = B_index;
                CLEDParser.List_PartItem[index].Speed[1] = SpeedIndex;
                CLEDParser.List_PartItem[index].Brightness[1] = brightnessIndex;
            }
            CLEDParser.SaveData(true);
        }

        /// <summary>
        /// Uses two handles on the same device, one for writes and one for reads. It sends a setup
        /// report (0x01 with AA BB 1C 1D), then 0x83 to read a 1032-byte parameter block whose byte
        /// 21 is the active effect. It then sends 0x88/0xA8 to read a colour block. Each step waits
        /// 100 ms.
        /// </summary>
        public static void GK50_UILoadDataFromProfile()
        {
            byte[] IOBuff = new byte[353];
            byte[] IOBuff_para = new byte[1032];
            byte R = 0xFF, G = 0, B = 0;
            byte SpeedIndex = 3, brightnessIndex = 1;
            byte effect_id = 0;
            int style = 0;
            string device = "VID_0DB0&PID_0B50";
            IntPtr KeyBoard_Handler = MsiHid.HID_Basic.openMyDevice(3504, 0x0B50, 1, 5, 1);
            IntPtr KeyBoard_Handler_Read = MsiHid.HID_Basic.openMyDevice(3504, 0x0B50, 1, 6, 1);
            byte[] IOBuffer = new byte[8];
            IOBuffer[0] = 0x05;
            IOBuffer[1] = 0x01;
            IOBuffer[2] = 0xAA;
            IOBuffer[3] = 0xBB;
            IOBuffer[4] = 0x1C;
            IOBuffer[5] = 0x1D;
            MsiHid.HID_Basic.SetFeature(KeyBoard_Handler, IOBuffer, 8);
            Thread.Sleep(100);

            Array.Clear(IOBuffer, 0, 8);
            IOBuffer[0] = 0x05;
            IOBuffer[1] = 0x83;
            MsiHid.HID_Basic.SetFeature(KeyBoard_Handler, IOBuffer, 8); 
            Thread.Sleep(100);
            IOBuff_para[0] = 0x08;
            IOBuff_para[1] = 0x83;
            MsiHid.HID_Basic.GetFeature(KeyBoard_Handler_Read, IOBuff_para, 1032);
            Thread.Sleep(100);

            effect_id = IOBuff_para[21];

            Array.Clear(IOBuffer, 0, 8);
            IOBuffer[0] = 0x05;
            IOBuffer[1] = 0x88;
            IOBuffer[2] = 0xA8;
            MsiHid.HID_Basic.SetFeature(KeyBoard_Handler, IOBuffer, 8);
            Thread.Sleep(100);
            IOBuff = new byte[1032];
            IOBuff[0] = 0x08;
            IOBuff[1] = 0x88;
            IOBuff[2] = 0xA8;

            MsiHid.HID_Basic.GetFeature(KeyBoard_Handler_Read, IOBuff, 1032);
            Thread.Sleep(100);

            // The colour block holds 21 bytes per effect from offset 8, in blue, green, red order.
            // Example: effect 2 takes B, G and R from bytes 50, 51 and 52.
            R = IOBuff[8 + 21 * effect_id + 2];
            G = IOBuff[8 + 21 * effect_id + 1];
            B = IOBuff[8 + 21 * effect_id + 0];
            // The parameter byte for effect n is at 33 + 2n, with speed in the high nibble and
            // brightness in the low one. Example: 0x35 (53) gives speed 53 / 16 = 3 and brightness
            // 53 − 48 = 5.
            SpeedIndex = Convert.ToByte(IOBuff_para[33 + effect_id * 2] / 16);
            brightnessIndex = Convert.ToByte(IOBuff_para[33 + effect_id * 2] - SpeedIndex * 16);
            
            // Zero nibbles are raised to 1 so both values start at 1.
            if (brightnessIndex < 1)
                brightnessIndex = 1;
            if (SpeedIndex < 1)
                SpeedIndex = 1;

            // Effect 0 keeps style 0, effects 1–4 map to 2–5, effect 5 maps to 1, and 6 or above
            // is used as is.
            if (effect_id >= 6)
                style = effect_id;
            else if (effect_id == 5)
                style = 1;
            else if (effect_id > 0)
                style = effect_id + 1;

            // Both handles are closed before the part list is touched.
            MsiHid.HID_Basic.CloseDevice(KeyBoard_Handler);
            MsiHid.HID_Basic.CloseDevice(KeyBoard_Handler_Read);

            int index = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && CLEDParser.List_PartItem[index].LEDEffect)
            {
                // A style past the end of the Style list leaves the item's previous selection
                // unchanged.
                if (style < CLEDParser.List_PartItem[index].Style.Count)
                    CLEDParser.List_PartItem[index].StyleSelectIndex = style; ;
                CLEDParser.List_PartItem[index].RGBValue[0] = R;
                CLEDParser.List_PartItem[index].RGBValue[1] = G;
                CLEDParser.List_PartItem[index].RGBValue[2] = B;
                CLEDParser.List_PartItem[index].Speed[1] = SpeedIndex;
                CLEDParser.List_PartItem[index].Brightness[1] = brightnessIndex;
            }
            CLEDParser.SaveData(true);
        }
        /// <summary>
        /// Fills the GK60 wrapper's Current* values with Init followed by
        /// Get_Device_Lighting_Effect, then maps them onto the part item. No colour is read; the
        /// item's colour is always set to red.
        /// </summary>
        public static void GK60_UILoadDataFromProfile()
        {
            byte SpeedIndex = 3, brightnessIndex = 1;
            int style = 0;
            string device = "VID_0DB0&PID_0B60";

            main_control.Device_GK60.Init();
            main_control.Device_GK60.Get_Device_Lighting_Effect();

            // The device speed starts at 0 and the UI speed at 1: device 2 → UI 3.
            SpeedIndex = (byte)(main_control.Device_GK60.CurrentSpeed + 1);

            brightnessIndex = main_control.Device_GK60.CurrentBrightness;

            // Brightness 0 or style 8 selects style 0. Style 7 leaves the selection unchanged,
            // because the check at the assignment also excludes it. Any other style n selects n +
            // 1.
            if (main_control.Device_GK60.CurrentBrightness == 0 || main_control.Device_GK60.CurrentStyle == 8)
                style = 0;
            else if (main_control.Device_GK60.CurrentStyle != 7)
                style = main_control.Device_GK60.CurrentStyle + 1;

            int index = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && CLEDParser.List_PartItem[index].LEDEffect)
            {
                if (style < CLEDParser.List_PartItem[index].Style.Count && main_control.Device_GK60.CurrentStyle != 7)
                    CLEDParser.List_PartItem[index].StyleSelectIndex = style;
                CLEDParser.List_PartItem[index].RGBValue[0] = 0xFF;
                CLEDParser.List_PartItem[index].RGBValue[1] = 0x00;
                CLEDParser.List_PartItem[index].RGBValue[2] = 0x00;
                // Speed and brightness are clamped to between 1 and the maximum kept in index 0 of
                // each array.
                if (SpeedIndex < 1)
                    SpeedIndex = 1;
                if (SpeedIndex > CLEDParser.List_PartItem[index].Speed[0])
                    SpeedIndex = (byte)CLEDParser.List_PartItem[index].Speed[0];
                if (brightnessIndex < 1)
                    brightnessIndex = 1;
                if (brightnessIndex > CLEDParser.List_PartItem[index].Brightness[0])
                    brightnessIndex = (byte)CLEDParser.List_PartItem[index].Brightness[0];
                CLEDParser.List_PartItem[index].Speed[1] = SpeedIndex;
                CLEDParser.List_PartItem[index].Brightness[1] = brightnessIndex;
            }
            CLEDParser.SaveData(true);
        }
        /// <summary>
        /// Calls the GM50 wrapper in order. Get_Device_Data comes first so CurrentProfileIndex is
        /// set before profile data is requested, and the LED data is then read for that profile and
        /// the derived style. The method also stores fade-out and direction in the registry, and
        /// closes the device before saving.
        /// </summary>
        public static void GM50_UILoadDataFromProfile_LED()
        {
            byte R = 0xFF, G = 0, B = 0;
            byte SpeedIndex = 3, brightnessIndex = 1;
            int style = 0;
            string device = "VID_0DB0&PID_0D50";
            main_control.Device_GM50.Get_Device_Data();
            main_control.Device_GM50.Get_Profile_Data(main_control.Device_GM50.CurrentProfileIndex);
            // Wraps at 10: CurrentStyle 2 gives style 3, and CurrentStyle 9 gives 0. The same
            // value is passed to Get_LED_Data.
            style = (main_control.Device_GM50.CurrentStyle + 1) % 10;
            main_control.Device_GM50.Get_LED_Data(main_control.Device_GM50.CurrentProfileIndex, (byte)(((main_control.Device_GM50.CurrentStyle + 1) % 10)));

            brightnessIndex = (byte)(main_control.Device_GM50.CurrentBrightness + 1);
            SpeedIndex = (byte)(main_control.Device_GM50.CurrentSpeed + 1);
            int fadeOut = Convert.ToInt32(main_control.Device_GM50.CurrentFadeOutSpeed);

            // When CurrentRGBMix is 1, the colour stays the default red. Otherwise CurrentColor
            // 0–6 picks one of seven preset colours, and any other value keeps red.
            if (main_control.Device_GM50.CurrentRGBMix == 0x01)
            {

            }
            else
            {
                switch (main_control.Device_GM50.CurrentColor)
                { 
                    case 0:
                        R = 0xFF;
                        G = 0x00;
                        B = 0x00;
                        break;
                    case 1:
                        R = 0xFF;
                        G = 0xFF;
                        B = 0x00;
                        break;
                    case 2:
                        R = 0x00;
                        G = 0xFF;
                        B = 0x00;
                        break;
                    case 3:
                        R = 0x00;
                        G = 0xFF;
                        B = 0xFF;
                        break;
                    case 4:
                        R = 0x00;
                        G = 0x00;
                        B = 0xFF;
                        break;
                    case 5:
                        R = 0xFF;
                        G = 0x00;
                        B = 0xFF;
                        break;
                    case 6:
                        R = 0xFF;
                        G = 0xFF;
                        B = 0xFF;
                        break;
                }

            }

            int dir = Convert.ToInt32(main_control.Device_GM50.CurrentDirection);
            // GM50_Monitor gets "fadeOut,dir" as a single string, for example "2,1". The two
            // values are also written separately.
            CRegistry.SetKeyValue("LED", "GM50_Monitor", fadeOut.ToString() + "," + dir.ToString(), RegistryValueKind.String);
            CRegistry.SetKeyValue("LED", "GM50 DIRECTION", dir, RegistryValueKind.String);
            CRegistry.SetKeyValue("LED", "GM50 FADEOUT", fadeOut, RegistryValueKind.String);
            int index = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if(index > -1 && CLEDParser.List_PartItem[index].LEDEffect)
            {
                if (style < CLEDParser.List_PartItem[index].Style.Count)
                    CLEDParser.List_PartItem[index].StyleSelectIndex = style;
                CLEDParser.List_PartItem[index].RGBValue[0] = R;
                CLEDParser.List_PartItem[index].RGBValue[1] = G;
                CLEDParser.List_PartItem[index].RGBValue[2] = B;
                if (SpeedIndex < 1)
                    SpeedIndex = 1;
                if (SpeedIndex > CLEDParser.List_PartItem[index].Speed[0])
                    SpeedIndex = (byte)CLEDParser.List_PartItem[index].Speed[0];
                if (brightnessIndex < 1)
                    brightnessIndex = 1;
                if (brightnessIndex > CLEDParser.List_PartItem[index].Brightness[0])
                    brightnessIndex = (byte)CLEDParser.List_PartItem[index].Brightness[0];
                CLEDParser.List_PartItem[index].Speed[1] = SpeedIndex;
                CLEDParser.List_PartItem[index].Brightness[1] = brightnessIndex;
            }
            // The device is closed even when no matching item exists.
            main_control.Device_GM50.CloseDevice();
            CLEDParser.SaveData(true);
        }
        /// <summary>
        /// Loads the current profile of device 0 into a GM70_Setting. It then decodes byte 12,
        /// which carries the mode in its low nibble and the brightness in its high nibble, plus
        /// mode-specific bytes for colour, sub-style and speed, and writes the result to the item
        /// named by main_device.
        /// </summary>
        static public void GM70_UILoadDataFromProfile(string main_device)
        {
            byte R = 0xFF, G = 0, B = 0;
            byte SpeedIndex = 3, brightnessIndex = 5;
            int style = 1;
            int led_style = 0;
            string device = main_device;
            GM70_Setting occ = new GM70_Setting();
            GM70.activatingDevice(0);
            GM70.processDeviceConnectionChanged(new IntPtr(0x8000), 0);
            occ.readDevice(GM70.getCurrentProfile());
            led_style = occ.ProfileData[12] & 0xF;
            R = occ.ProfileData[53];
            G = occ.ProfileData[54];
            B = occ.ProfileData[55];

            // Mode 7 takes its colour from bytes 13–15 and its style from byte 130, with byte 129
            // deciding between 7 and 9 when byte 130 is 0xF0. An unlisted byte 130 keeps style 1.
            if (led_style == 0x07)
            {
                R = occ.ProfileData[13];
                G = occ.ProfileData[14];
                B = occ.ProfileData[15];
                switch (occ.ProfileData[130])
                {
                    case 0x05:
                        style = 5;
                        break;
                    case 0x49:
                        style = 6;
                        break;
                    case 0xF5:
                        style = 8;
                        break;
                    case 0xF0:
                        if (occ.ProfileData[129] == 0x0A)
                            style = 7;
                        else
                            style = 9;
                        break;
                }
            }
            else if (led_style == 0x06)
                style = 4;
            else if (led_style == 0x03)
                style = -1;
            else
            {
                if (led_style == 0x04)
                    style = 3;
                else
                    style = led_style;
            }
            // Speed comes from a different byte for each style group, and unmatched values keep 3.
            // For style 2, byte 123 values from 0x06 to 0x18 other than 0x0F also keep 3.
            if (style == 0x04 || style == 0x03)
            {
                if (occ.ProfileData[126] == 0x09)
                    SpeedIndex = 1;
                else if (occ.ProfileData[126] == 0x03)
                    SpeedIndex = 2;
                else
                    SpeedIndex = 3;
            }
            else if (style == 0x02)
            {
                if (occ.ProfileData[123] >= 0x19)
                    SpeedIndex = 1;
                else if (occ.ProfileData[123] == 0x0F)
                    SpeedIndex = 2;
                else if (occ.ProfileData[123] <= 0x05)
                    SpeedIndex = 3;
            }
            else if (style >= 0x05)
            {
                if (occ.ProfileData[128] == 0x09)
                    SpeedIndex = 1;
                else if (occ.ProfileData[128] == 0x03)
                    SpeedIndex = 2;
                else if (occ.ProfileData[128] == 0x01)
                    SpeedIndex = 3;
            }

            // Subtracting the low nibble leaves the high nibble times 16. Example: 0xA7 gives mode
            // 7 and 0xA0, so brightness is 4. Unlisted values give 5.
            switch (Convert.ToByte(occ.ProfileData[12] - led_style))
            {
                case 0xD0:
                case 0xF0:
                    brightnessIndex = 5;
                    break;
                case 0xA0:
                case 0xB0:
                    brightnessIndex = 4;
                    break;
                case 0x70:
                case 0x90:
                    brightnessIndex = 3;
                    break;
                case 0x50:
                case 0x60:
                    brightnessIndex = 2;
                    break;
                case 0x10:
                case 0x30:
                    brightnessIndex = 1;
                    break;
                default:
                    brightnessIndex = 5;
                    break;
            }

            int index = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == device);
            if (index > -1 && CLEDParser.List_PartItem[index].LEDEffect)
            {
                // A negative style, or one past the end of the Style list, leaves the previous
                // selection unchanged.
                if (style < CLEDParser.List_PartItem[index].Style.Count)
                    if (style >= 0)
                        CLEDParser.List_PartItem[index].StyleSelectIndex = style;
                CLEDParser.List_PartItem[index].RGBValue[0] = R;
                CLEDParser.List_PartItem[index].RGBValue[1] = G;
                CLEDParser.List_PartItem[index].RGBValue[2] = B;
                CLEDParser.List_PartItem[index].Speed[1] = SpeedIndex;
                CLEDParser.List_PartItem[index].Brightness[1] = brightnessIndex;
            }
            CLEDParser.SaveData(true);
        }

        /// <summary>
        /// Runs two 9-byte feature exchanges with 25 ms pauses. Command 0x83 in byte 1 returns
        /// mode, strength, speed and direction in bytes 3–6. Command 0x81 returns red, green and
        /// blue in bytes 3–5. The method then maps these onto the item whose MainDevice is
        /// "VID_0D22&amp;PID_2871".
        /// </summary>
        static public void UiLoadDataFromProfile_GH70()
        {
            byte R, G, B, SpeedIndex = 3, BrightnessIndex;
            int StyleSelectIndex = 0;

            IntPtr device = MsiHid.HID_Basic.openMyDevice(0x0D22, 0x2871, 0x00, 0x00, 0x1);

            int getDevice = 0;

            byte[] Buffer = new byte[9];

            Buffer[0x1] = 0x83;
            Thread.Sleep(25);
            getDevice = MsiHid.HID_Basic.SetFeature(device, Buffer, 9);
            Thread.Sleep(25);
            getDevice = MsiHid.HID_Basic.GetFeature(device, Buffer, 9);

            byte returnCode = Buffer[0x3];
            byte returnStrength = Buffer[0x4];
            byte returnSpeed = Buffer[0x5];
            byte returnDirection = Buffer[0x6];

            getDevice = 0;

            // A fresh buffer clears the previous reply before the second command is sent.
            Buffer = new byte[9];

            Buffer[0x1] = 0x81;
            Buffer[0x3] = 0x00;
            Thread.Sleep(25);
            getDevice = MsiHid.HID_Basic.SetFeature(device, Buffer, 9);
            Thread.Sleep(25);
            getDevice = MsiHid.HID_Basic.GetFeature(device, Buffer, 9);

            R = Buffer[0x3];
            G = Buffer[0x4];
            B = Buffer[0x5];
            double turner = 2.0;
            // In mode 1, strength 0 means style 0, otherwise style 1. Modes 6–9 map to styles 2,
            // 3, 5 and 4. Any other mode keeps style 0 and a speed factor of 2.0.
            switch (returnCode)
            {
                case 0x01:
                    if (returnStrength == 0x00)
                        StyleSelectIndex = 0;
                    else
                        StyleSelectIndex = 1;
                    break;
                case 0x06:
                    StyleSelectIndex = 2;
                    break;
                case 0x07:
                    StyleSelectIndex = 3;
                    // returnSpeed / 9 is integer division before the square root. Example: 36
                    // gives 4, then 2.0, so speed 2; 81 gives 3.0, so speed 1; 20 gives 2, then
                    // about 1.41, so speed 2 after truncation.
                    turner = Math.Sqrt(returnSpeed / 9);
                    break;
                case 0x08:
                    StyleSelectIndex = 5;
                    turner = Math.Sqrt(returnSpeed / 9);
                    break;
                case 0x09:
                    StyleSelectIndex = 4;
                    turner = Math.Sqrt(returnSpeed / 9);
                    break;
            }

            // Rounds strength to the nearest step of 20. Example: 50 gives 60 / 20 = 3 and 100
            // gives 5. The result is then clamped to 1–5.
            BrightnessIndex = (byte)((returnStrength + 10) / 20);
            if (BrightnessIndex < 1)
                BrightnessIndex = 1;
            if (BrightnessIndex > 5)
                BrightnessIndex = 5;
            // The cast truncates: a factor of 2.0 gives 2, and a factor of 0 (speed below 9) gives
            // 4.
            SpeedIndex = (byte)(4.0 - turner);

            int index = CLEDParser.List_PartItem.FindIndex(x => x.MainDevice == "VID_0D22&PID_2871");
            if (index > -1 && CLEDParser.List_PartItem[index].LEDEffect)
            {
                // StyleSelectIndex is written without a range check against the item's Style list.
                CLEDParser.List_PartItem[index].StyleSelectIndex = StyleSelectIndex;
                CLEDParser.List_PartItem[index].RGBValue[0] = R;
                CLEDParser.List_PartItem[index].RGBValue[1] = G;
                CLEDParser.List_PartItem[index].RGBValue[2] = B;
                CLEDParser.List_PartItem[index].Speed[1] = SpeedIndex;
                CLEDParser.List_PartItem[index].Brightness[1] = BrightnessIndex;
            }
            CLEDParser.SaveData(true);
        }
    }
}
