using System;
using System.IO;
using System.Linq;
using System.Text;
using MsiHid;

namespace NORMEDEX
{
    /// <summary>
    /// Drives the boards' LED controller with an OLED display (7B10, 7ZW0 and 905D boards). The
    /// LED state is one 186-byte feature report image (report id 0x52): each area that the engine
    /// names (1, 11, 21, 31, 42, 53, 74, 174) has a 10-byte block from its area number (+0 style,
    /// +1 to +3 colour 1, +4 speed and brightness, +5 to +7 colour 2, +8 colour selection, +9
    /// cycle number; the JRAINBOW1, JRAINBOW2 and JCORSAIR channels' cycle numbers are those of
    /// areas 11, 21 and 31), byte 150 holds the board sync flags, byte 161 asks the controller to
    /// save, and bytes 184 and 185 hold the JCORSAIR device (its type, fan type and channel B; its
    /// fan interval). The OLED takes output reports (report id 0x53): a command byte, then its data.
    /// </summary>
    public class Nuvoton_7B10_MCU
    {
        public const int VID = 0x1462;
        const byte MaxDataLength = 186;
        const byte OLED_Report = 0x53;

        public ushort PID;
        public byte[] FeatureData = new byte[MaxDataLength];
        /// <summary>
        /// The length of the GIF being uploaded, in 60-byte chunks, and the chunk being sent.
        /// </summary>
        public int GIFLenth;
        public int UpdateIndex;

        private IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Opens the controller of that product id and reads its LED image.
        /// </summary>
        public bool Init(ushort Pid)
        {
            device = HID_Basic.openMyDevice(VID, Pid, 0, 0, 1);
            if (device == IntPtr.Zero)
                return false;
            PID = Pid;
            FeatureData[0] = 0x52;
            HID_Basic.GetFeature(device, FeatureData, MaxDataLength);
            FeatureData[0] = 0x52;
            return true;
        }

        public void Set_StyleSetting(byte Area, byte Style, byte Speed, byte Bright, byte ColorSel)
        {
            FeatureData[Area] = Style;
            FeatureData[Area + 4] = (byte)((Bright << 2) | Speed);
            FeatureData[Area + 8] = (byte)((FeatureData[Area + 8] & 0x7F) | (ColorSel << 7));
        }

        public void Set_ColorSetting(byte Area, byte R, byte G, byte B, byte R2, byte G2, byte B2)
        {
            FeatureData[Area + 1] = R;
            FeatureData[Area + 2] = G;
            FeatureData[Area + 3] = B;
            FeatureData[Area + 5] = R2;
            FeatureData[Area + 6] = G2;
            FeatureData[Area + 7] = B2;
        }

        /// <summary>
        /// The cycle number of the JRAINBOW1 (0), JRAINBOW2 (1) or JCORSAIR (2) channel.
        /// </summary>
        public void Set_CycleNum(byte Channel, byte CycleNum) => Set_CycleNum_ByLEDArea((byte)(11 + Channel * 10), CycleNum);

        public void Set_CycleNum_ByLEDArea(byte Area, byte CycleNum)
        {
            FeatureData[Area + 9] = CycleNum;
        }

        /// <summary>
        /// The JCORSAIR channel's device: its type, fan type, fan interval and channel B.
        /// </summary>
        public void Set_DeviceSetting(byte JCType, byte FanType, byte FanInterval, byte ChB)
        {
            FeatureData[184] = (byte)((ChB << 7) | (FanType << 1) | JCType);
            FeatureData[185] = FanInterval;
        }

        public void Set_BoardSyncSetting(bool Aura_Sync, bool Aura_Color, bool Both, bool Both_SetJCORSAIR, bool JRAINBOW1_Sync, bool JRAINBOW2_Sync, bool JCORSAIR_Sync)
        {
            bool[] flags = { Aura_Sync, Aura_Color, Both, Both_SetJCORSAIR, JRAINBOW1_Sync, JRAINBOW2_Sync, JCORSAIR_Sync };
            FeatureData[150] = (byte)flags.Select((f, i) => f ? 1 << i : 0).Sum();
        }

        public void Get_BoardSyncSetting(ref bool Aura_Sync, ref bool Aura_Color, ref bool Both, ref bool Both_SetJCORSAIR, ref bool JRAINBOW1_Sync, ref bool JRAINBOW2_Sync, ref bool JCORSAIR_Sync)
        {
            Func<int, bool> flag = i => (FeatureData[150] & (1 << i)) != 0;
            Aura_Sync = flag(0);
            Aura_Color = flag(1);
            Both = flag(2);
            Both_SetJCORSAIR = flag(3);
            JRAINBOW1_Sync = flag(4);
            JRAINBOW2_Sync = flag(5);
            JCORSAIR_Sync = flag(6);
        }

        /// <summary>
        /// Sends the LED image; with Save the controller keeps it.
        /// </summary>
        public bool Set_SendLedSetting(bool Save)
        {
            FeatureData[0] = 0x52;
            FeatureData[161] = (byte)(Save ? 1 : 0);
            return HID_Basic.SetFeature(device, FeatureData, MaxDataLength) == 1;
        }

        private bool OLED(byte Command, byte[] Data)
        {
            byte[] report = new byte[64];
            report[0] = OLED_Report;
            report[1] = Command;
            Array.Copy(Data, 0, report, 2, Math.Min(Data.Length, 62));
            return HID_Basic.WriteDeviceOutput(device, report, (ulong)report.Length) == 1;
        }

        private bool OLED_Text(byte Command, string Text) => OLED(Command, Encoding.ASCII.GetBytes(Text ?? ""));

        public bool Set_OLED_ShowDisable() => OLED(0x01, new byte[0]);

        public bool Set_OLED_ShowProfile(byte Profile) => OLED(0x02, new[] { Profile });

        public bool Set_OLED_USER_Message(string Message) => OLED_Text(0x03, Message);

        public bool Set_OLED_CPU_Message(string Message) => OLED_Text(0x04, Message);

        public bool Set_OLED_Memory_Message(string Message) => OLED_Text(0x05, Message);

        public bool Set_OLED_VGA_Message(string Message) => OLED_Text(0x06, Message);

        /// <summary>
        /// The graphics card's fan speed and temperature.
        /// </summary>
        public bool Set_OLED_VGA(int FanSpeed, int Temperature, int Index) =>
            OLED(0x07, new[] { (byte)(FanSpeed >> 8), (byte)FanSpeed, (byte)Temperature, (byte)Index });

        /// <summary>
        /// Which hardware monitor items to show, one bit per item.
        /// </summary>
        public bool Set_OLED_ShowHWMonitor(bool[] Items) =>
            OLED(0x08, Enumerable.Range(0, (Items.Length + 7) / 8).Select(b => (byte)Enumerable.Range(0, 8).Where(i => b * 8 + i < Items.Length && Items[b * 8 + i]).Sum(i => 1 << i)).ToArray());

        /// <summary>
        /// The game-boost state (0 off, 1 on) and its text.
        /// </summary>
        public bool Set_OLED_ShowGAMEBOOT(byte State, string Text) => OLED(0x09, new[] { State }.Concat(Encoding.ASCII.GetBytes(Text ?? "")).ToArray());

        /// <summary>
        /// Sends a GIF file in 60-byte chunks (command 0x0A, chunk number, data); GIFLenth and
        /// UpdateIndex tell the progress.
        /// </summary>
        public bool Set_OLED_UploadGIF(string FilePath)
        {
            if (!File.Exists(FilePath))
                return false;
            byte[] gif = File.ReadAllBytes(FilePath);
            GIFLenth = (gif.Length + 59) / 60;
            bool result = true;
            for (UpdateIndex = 0; UpdateIndex < GIFLenth; UpdateIndex++)
            {
                result &= OLED(0x0A, new[] { (byte)(UpdateIndex >> 8), (byte)UpdateIndex }.Concat(gif.Skip(UpdateIndex * 60).Take(60)).ToArray());
            }
            return result;
        }
    }
}
