/*
 * Controls a USB HID LED controller whose product ID is chosen at run time. The static
 * IsDeviceConnect parses a board id into a PID and, on success, stores it in PID_Current, which
 * Init then opens. InitData loads the 162-byte image Nuvoton_7B12_Data from the device, and
 * SetOnboardAllRed edits it and sends it back through Set_AllBoard; both transfers need 0x52 in
 * byte 0 of the image. Firmware version, checksum, volume, reset and the global LED switch use
 * separate 64-byte output and input reports, and all of them use the handle kept by Init.
 */
using System;
using MsiHid;
using System.Threading;

namespace NORMEDEX
{
    public class Nuvoton_7B12_MCU
    {
        /// <summary>
        /// Vendor ID used for both probing and opening; the product ID comes from PID_Current.
        /// </summary>
        public const int VID_7B16 = 5218;

        public const int VID_7B16_Boot = 1046;
        public const int PID_7B16_Boot = 16128;

        /// <summary>
        /// Feature report size: area blocks start at DeviceName × 10 + 1, and byte 161 is set to 0
        /// before each send made here.
        /// </summary>
        const byte MaxDataLength = 162;

        /// <summary>
        /// Static, so a PID found by IsDeviceConnect is shared by every instance; the default 31506
        /// is 0x7B12. Init has to run after a successful IsDeviceConnect to open a different board.
        /// </summary>
        public static ushort PID_Current = (ushort)31506;

        private IntPtr device = IntPtr.Zero;

        /// <summary>
        /// Image that InitData fills, SetOnboardAllRed edits, and Set_AllBoard and Get_AllBoard
        /// transfer.
        /// </summary>
        public Byte[] Nuvoton_7B12_Data = new byte[MaxDataLength];
        /// <summary>
        /// The same image, under the name that the 7B16 board's code uses.
        /// </summary>
        public Byte[] Nuvoton_7B16_Data => Nuvoton_7B12_Data;

        /// <summary>
        /// Value n maps to the block at n × 10 + 1: JRGB1 at 1, AllBoard at 41, JPIPE1 at 111, and
        /// JRGB2 at 151, whose block ends at 160, just before byte 161.
        /// </summary>
        public enum DeviceName : int
        {
            JRGB1 = 0,
            JRAINBOW = 1,
            JCORSAIR = 2,
            AllBoard = 4,
            OnBoardLED1 = 5,
            OnBoardLED2 = 6,
            OnBoardLED3 = 7,
            OnBoardLED4 = 8,
            OnBoardLED5 = 9,
            OnBoardLED6 = 10,
            JPIPE1 = 11,
            JPIPE2 = 12,
            JPIPE3 = 13,
            JPIPE4 = 14,
            JRGB2 = 15
        }

        /// <summary>
        /// Nothing is filled in here, so byte 0 of the image stays 0 until InitData sets 0x52.
        /// </summary>
        public Nuvoton_7B12_MCU()
        {
        }

        /// <summary>
        /// Opens the device with VID_7B16 and the PID_Current value at the time of the call;
        /// returns false when no handle comes back.
        /// </summary>
        public bool Init()
        {
            device = HID_Basic.openMyDevice_Read(VID_7B16, PID_Current, 0x0, 0x0, 1);
            if (device != IntPtr.Zero)
                return true;

            return false;
        }
        /// <summary>
        /// Clears the image and writes 0x52 to byte 0 before the read, because Get_AllBoard refuses
        /// an array without it. The read result is ignored, so after a failure the image is zero
        /// except for the bytes set here. Byte 30 is the JRAINBOW block's +9 byte (21 + 9), the
        /// slot SetOnboardAllRed fills with speed &lt;&lt; 2, and it gets 5 &lt;&lt; 2 = 20.
        /// Nothing is sent to the device.
        /// </summary>
        public void InitData()
        {
            Array.Clear(Nuvoton_7B12_Data, 0, Nuvoton_7B12_Data.Length);
            Nuvoton_7B12_Data[0] = 0x52;
            Get_AllBoard(Nuvoton_7B12_Data);

            byte mode = 5;
            byte phymode = (byte)((byte)(mode << 2) | (byte)0);

            Nuvoton_7B12_Data[30] = phymode;
            Nuvoton_7B12_Data[161] = 0;
        }
        /// <summary>
        /// Writes mode 1 and full red into each area block below, then sends the image and drops
        /// the send result. InitData should run first, because Set_AllBoard refuses the image
        /// unless byte 0 is 0x52.
        /// </summary>
        public void SetOnboardAllRed()
        {
            byte mode = 1;
            byte R = 0xff, G = 0, B = 0;
            byte br = 10, onboardled = 0;
            byte selectColor = 0;

            // Worked values: phymode and fmode are (10 << 2) | 0 = 40, ledSetting is 0x80 | 0x02 |
            // 0x01 = 0x83, onboardledSetting is 0x80, and speedSetting is 5 << 2 = 20.
            byte phymode = (byte)((byte)(br << 2) | (byte)(onboardled));
            byte fmode = (byte)((byte)(selectColor << 7) | (byte)(br << 2) | (byte)(onboardled));

            byte col = 1;
            byte speed = 5;
            byte dir = 1;
            byte LEDColor = 1;
            byte led = 0;

            byte ledSetting = (byte)((byte)(col << 7) | (byte)(dir << 1) | (byte)(LEDColor));
            byte onboardledSetting = (byte)((byte)(col << 7) | (byte)(led));
            byte speedSetting = (byte)((byte)(speed << 2) | 0x00);

            // JRGB1
            int area = (int)DeviceName.JRGB1 * 10 + 1;
            // Each block gets the mode at +0, the colour at +1..+3, the brightness byte at +4 and
            // the two setting bytes at +8 and +9; bytes +5 to +7 keep what was read from the
            // device.
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // AllBoard
            area = (int)DeviceName.AllBoard * 10 + 1;
            // The AllBoard block differs: fmode at +4 carries the colour-select flag in bit 7 (0
            // here), and +8 gets onboardledSetting instead of ledSetting.
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = fmode;

            Nuvoton_7B12_Data[area + 8] = onboardledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // OnBoardLED1
            area = (int)DeviceName.OnBoardLED1 * 10 + 1;
            // The JRAINBOW (21) and JCORSAIR (31) blocks are not written and keep whatever
            // InitData loaded.
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // OnBoardLED2
            area = (int)DeviceName.OnBoardLED2 * 10 + 1;
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // OnBoardLED3
            area = (int)DeviceName.OnBoardLED3 * 10 + 1;
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // OnBoardLED4
            area = (int)DeviceName.OnBoardLED4 * 10 + 1;
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // OnBoardLED5
            area = (int)DeviceName.OnBoardLED5 * 10 + 1;
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // OnBoardLED6
            area = (int)DeviceName.OnBoardLED6 * 10 + 1;
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // JPIPE1
            area = (int)DeviceName.JPIPE1 * 10 + 1;
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // JPIPE2
            area = (int)DeviceName.JPIPE2 * 10 + 1;
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // JPIPE3
            area = (int)DeviceName.JPIPE3 * 10 + 1;
            Nuvoton_7B12_Data[area] = mode;
            Nuvoton_7B12_Data[area + 1] = R;
            Nuvoton_7B12_Data[area + 2] = G;
            Nuvoton_7B12_Data[area + 3] = B;
            Nuvoton_7B12_Data[area + 4] = phymode;

            Nuvoton_7B12_Data[area + 8] = ledSetting;
            Nuvoton_7B12_Data[area + 9] = speedSetting;

            // JPIPE4
            if (PID_Current != 0x7B50 && PID_Current != 0x7C05)
            {
                // Skipped when PID_Current is 0x7B50 or 0x7C05, so bytes 141-150 keep their loaded
                // values for those boards.
                area = (int)DeviceName.JPIPE4 * 10 + 1;
                Nuvoton_7B12_Data[area] = mode;
                Nuvoton_7B12_Data[area + 1] = R;
                Nuvoton_7B12_Data[area + 2] = G;
                Nuvoton_7B12_Data[area + 3] = B;
                Nuvoton_7B12_Data[area + 4] = phymode;

                Nuvoton_7B12_Data[area + 8] = ledSetting;
                Nuvoton_7B12_Data[area + 9] = speedSetting;
            }

            // JRGB2
            if (PID_Current != 0x7C06)
            {
                // Skipped only when PID_Current is 0x7C06.
                area = (int)DeviceName.JRGB2 * 10 + 1;
                Nuvoton_7B12_Data[area] = mode;
                Nuvoton_7B12_Data[area + 1] = R;
                Nuvoton_7B12_Data[area + 2] = G;
                Nuvoton_7B12_Data[area + 3] = B;
                Nuvoton_7B12_Data[area + 4] = phymode;

                Nuvoton_7B12_Data[area + 8] = ledSetting;
                Nuvoton_7B12_Data[area + 9] = speedSetting;
            }

            // Sent as 0 with the image; Set_AllBoard then also waits 10 ms.
            Nuvoton_7B12_Data[161] = 0;
            Set_AllBoard(Nuvoton_7B12_Data);
        }
        /// <summary>
        /// The handle is cleared only when HID_Basic reports 1.
        /// </summary>
        public bool CloseDevice()
        {
            int result = HID_Basic.CloseDevice(device);
            if (result == 1)
            {
                device = IntPtr.Zero;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Takes the text after the first "MS-" and parses it as hex, so "MS-7B16" probes PID
        /// 0x7B16. Without "MS-", IndexOf gives -1 and parsing starts at index 2. Any exception is
        /// swallowed, and PID 0 is then probed: null id, non-hex or trailing text, a value above
        /// 0xFFFF. Only a successful probe changes PID_Current.
        /// </summary>
        public static bool IsDeviceConnect(string id)
        {
            int result;
            UInt16 PID = 0;
            try
            {
                id = id.Substring(id.IndexOf("MS-") + 3);
                PID = Convert.ToUInt16(id, 16);

                // An id containing 7B17 is probed as PID 0x1720 when App.Version contains "2.".
                if (id.IndexOf("7B17") > -1 && App.Version.IndexOf("2.") > -1)
                    PID = 0x1720;
            }
            catch
            {
            }
            result = HID_Basic.IsDeviceConnect(VID_7B16, PID, 0x0, 0x0);
            if (result == 1)
            {
                PID_Current = PID;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same 162-byte and 0x52 checks as Get_AllBoard; after the write it sleeps 10 ms whatever
        /// the result.
        /// </summary>
        public bool Set_AllBoard(byte[] data)
        {
            if (data.Length < MaxDataLength)
                return false;

            if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            int result = HID_Basic.SetFeature(device, data, (ulong)MaxDataLength);
            Thread.Sleep(10);
            if (result == 1)
                return true;
            return false;

        }
        /// <summary>
        /// data[0] must already be 0x52; the first 162 bytes are then filled from the device's
        /// feature report.
        /// </summary>
        public bool Get_AllBoard(byte[] data)
        {
            if (data.Length < MaxDataLength)
                return false;

            if (data[0] != 0x52 || data.Length < MaxDataLength)
                return false;

            int result = HID_Basic.GetFeature(device, data, (ulong)MaxDataLength);

            if (result == 1)
                return true;
            return false;

        }
        /// <summary>
        /// Clamps each level to 100 and sends command 0xC0 with the levels in bytes 3 to 5 and 0xCC
        /// everywhere else except the first two bytes.
        /// </summary>
        public Boolean Set_Volume(byte main, byte left, byte right)
        {
            int result = 1;
            byte[] OutData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            byte _main = main, _left = left, _right = right;

            
            if (main > 100) _main = 100;
            if (left > 100) _left = 100;
            if (right > 100) _right = 100;

            OutData[0] = 0x01;
            OutData[1] = 0xC0;

            OutData[3] = _main;
            OutData[4] = _left;
            OutData[5] = _right;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Command 0xB0, a 1 ms pause, then reply byte 2 split into nibbles (0x23 gives 2 and 3).
        /// The outputs are assigned even when the exchange failed.
        /// </summary>
        public Boolean Get_FwVersion_APROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xB0;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            highVersion = (byte)(((byte)InData[2]) >> 4);
            lowVersion = (byte)(InData[2] & 0xf);

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Same exchange as Get_FwVersion_APROM, with command 0xB6.
        /// </summary>
        public Boolean Get_FwVersion_LDROM(ref byte highVersion, ref byte lowVersion)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xB6;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            highVersion = (byte)(((byte)InData[2]) >> 4);
            lowVersion = (byte)(InData[2] & 0xf);

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Command 0xB4; the checksum bytes come from reply bytes 8 and 9.
        /// </summary>
        public Boolean Get_FwCheckSum_APROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xB4;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            highCheckSum = InData[8];
            lowCheckSum = InData[9];

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Same exchange as Get_FwCheckSum_APROM, with command 0xB8.
        /// </summary>
        public Boolean Get_FwCheckSum_LDROM(ref byte highCheckSum, ref byte lowCheckSum)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xB8;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            highCheckSum = InData[8];
            lowCheckSum = InData[9];

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Write-only command 0xD0; no reply is read.
        /// </summary>
        public Boolean Set_ResetMCU()
        {
            int result = 1;
            byte[] OutData = new byte[64];

            for (int i = 0; i < OutData.Length; i++)
                OutData[i] = 0xCC;

            OutData[0] = 0x01;
            OutData[1] = 0xD0;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Command 0xBB with the switch in byte 6 and the other bytes zero instead of 0xCC. The
        /// reply is read, but only the success of the read counts, not its content.
        /// </summary>
        public Boolean Set_LEDGlobal(bool OnOff)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            OutData[0] = 0x01;
            OutData[1] = 0xBB;
            if (OnOff)
                OutData[6] = 0x01;
            else
                OutData[6] = 0x00;

            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            if (result == 1)
                return true;
            return false;
        }
        /// <summary>
        /// Command 0xBA; only a reply byte 6 of exactly 0x01 counts as on, and any other value as
        /// off. OnOff is set before the result check, so use it only after a true return.
        /// </summary>
        public Boolean Get_LEDGlobal(ref bool OnOff)
        {
            int result = 1;
            byte[] OutData = new byte[64];
            byte[] InData = new byte[64];

            OutData[0] = 0x01;
            OutData[1] = 0xBA;
            result &= HID_Basic.WriteDeviceOutput(device, OutData, (ulong)OutData.Length);
            Thread.Sleep(1);
            result &= HID_Basic.ReadDeviceInput(device, InData, (ulong)InData.Length);

            if (InData[6] == 0x01)
                OnOff = true;
            else
                OnOff = false;

            if (result == 1)
                return true;
            return false;
        }
    }
}
