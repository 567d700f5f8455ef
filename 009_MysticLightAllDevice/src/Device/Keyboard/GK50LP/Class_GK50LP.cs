/*
 * Drives the RGB lighting of a USB HID keyboard found under one vendor ID and either of two
 * product IDs. It builds fixed 65-byte output reports in a shared buffer and writes them to the
 * handle opened by Init. Each command clears or reuses Data_W, fills command bytes at fixed
 * offsets, writes the report, then sleeps DelayEachCommand milliseconds. Color and style calls
 * first switch the device into a remote control mode, and the last mode sent is cached in
 * CurrentRemoteControlMode so a mode packet goes out only when the mode changes. Style effects run
 * group setup, the style packet, style mode and an apply packet in that order, while static colors
 * use per-key mode and SetLED packets.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MysticLight_AllDevice.Device.Keyboard.GK50LP
{
    public class Class_GK50LP
    {
        /// <summary>
        /// Both product IDs below share this vendor ID; Init tries PID_GK50LP first and falls back
        /// to PID_GK50ELITE, while IsDeviceConnect queries both.
        /// </summary>
        public const int VID_GK50LP = 3504;
        public const int PID_GK50LP = 2906;
        public const int PID_GK50ELITE = 2907;
        public const int MI_GK50LP = 1;
        public const int COL_GK50LP = 0;
        /// <summary>
        /// Size of every report in Data_W and Data_R; a per-key packet with 15 keys fills it
        /// exactly, its last entry ending at index 64.
        /// </summary>
        internal const byte DataLength_RW = 65;
        /// <summary>
        /// Milliseconds passed to Thread.Sleep after each report write, spacing consecutive packets
        /// apart.
        /// </summary>
        private const int DelayEachCommand = 1;

        /// <summary>
        /// Handle
        /// </summary>
        internal IntPtr device = IntPtr.Zero;

        /// <summary>
        /// 30H Command (support by Stylemode)
        /// </summary>
        public enum Command : byte
        {
            /// <summary>
            /// Each value goes into byte 1 of a report to select the command; byte 2 then carries a
            /// sub-command or, for RemoteControlMode, the mode value.
            /// </summary>
            RemoteControlMode = 0x41,                     //65
            SetWritableData = 0x51,                       //81
            GetWritableData = 0x52,                       //82   
            LEDEffectCommand = 0x56,                      //86
            SetLED = 0xC0                                //192
        }

        /// <summary>
        /// Values sent in byte 2 of a RemoteControlMode report; PerKeyControl is selected before
        /// SetLED packets and StyleControl before a style is applied.
        /// </summary>
        public enum remoteControlMode : byte
        {
            Disable = 0x00,
            StyleControl = 0x80,
            PerKeyControl = 0x02
        }


        /// <summary>
        /// Cache of the last mode sent. Init resets it to Disable, so the first color or style call
        /// after opening always sends a mode packet.
        /// </summary>
        internal byte CurrentRemoteControlMode = (byte)remoteControlMode.Disable;

        /// <summary>
        /// Both buffers are shared by every command on this instance, so concurrent calls would
        /// interleave their writes into the same bytes.
        /// </summary>
        private byte[] Data_W = new byte[DataLength_RW];
        private byte[] Data_R = new byte[DataLength_RW];
        /// <summary>
        /// Init device , device handle exist
        /// </summary>
        public bool Init()
        {
            // Tries the first product ID; on failure the second is tried, and false is returned
            // only if neither opens.
            device = HID_Basic.openMyDevice_Overlapped(VID_GK50LP, PID_GK50LP, 0x001, 0x00, 0x001);

            if (device != IntPtr.Zero)
            {
                CurrentRemoteControlMode = (byte)remoteControlMode.Disable;
                return true;
            }
            else
            {
                device = HID_Basic.openMyDevice_Overlapped(VID_GK50LP, PID_GK50ELITE, 0x001, 0x00, 0x001);

                if (device != IntPtr.Zero)
                {
                    CurrentRemoteControlMode = (byte)remoteControlMode.Disable;
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Close device handle
        /// </summary>
        /// <returns></returns>
        public bool CloseDevice()
        {
            // Only bit 0 of HID_Basic's result is tested; when it is clear the handle is kept and
            // false is returned.
            if ((HID_Basic.CloseDevice(device) & 0x001) == 0x001)
            {
                device = IntPtr.Zero;
                return true;
            }
            else
            {
                return false;
            }
        }




        /// <summary>
        /// Check device connect , whatever the device is opened or not
        /// </summary>
        /// <returns></returns>
        public static bool IsDeviceConnect()
        {
            // Each product ID is queried separately and only bit 0 of each result counts; either
            // one being set makes the keyboard count as connected.
            int isDeviceConnect_1 = HID_Basic.IsDeviceConnect(VID_GK50LP, PID_GK50LP, 0x001, 0x00) & 0x001;
            int isDeviceConnect_2 = HID_Basic.IsDeviceConnect(VID_GK50LP, PID_GK50ELITE, 0x001, 0x00) & 0x001;

            if (isDeviceConnect_1 == 0x001 || isDeviceConnect_2 == 0x001)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///  LED Effect«Styles»	«BREATH»
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool Set_StyleBreath(byte r, byte g, byte b)
        {
            int resultInt = 0;
            // SetGroupData clears Data_W and writes a group packet with group 0x04. The style
            // bytes below are then laid over that same buffer without clearing, so bytes the style
            // does not overwrite, such as index 0x07 (the group) and 0x0A–0x0C (0x99), are sent
            // again in this packet.
            SetGroupData(0x04);

            Data_W[0x01] = (byte)Command.LEDEffectCommand;
            Data_W[0x02] = 0x21;
            Data_W[0x05] = 0x00;
            Data_W[0x06] = 0x30;
            Data_W[0x09] = 0x09;
            // Bytes 0x0D–0x0F carry the caller's color; the other bytes are fixed values for this
            // effect.
            Data_W[0x0D] = r;
            Data_W[0x0E] = g;
            Data_W[0x0F] = b;
            Data_W[0x10] = 0xff;
            Data_W[0x11] = 0x01;
            Data_W[0x13] = 0x05;

            // Only this write's result is returned; the results of the mode switch and apply
            // packets sent after it do not affect the return value.
            resultInt = HID_Basic.WriteDeviceOutput_Overlapped(device, Data_W, DataLength_RW);
            Thread.Sleep(DelayEachCommand);
            // Sequence after the style packet: enter style control mode if the cache shows another
            // mode, then send the apply packet.
            Set_StyleControlMode();
            Set_ApplyStyle();

            return IntToBoolResult(resultInt);
        }

        /// <summary>
        /// LED Effect«Styles»	«RANDOM»
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool Set_StyleRandom(byte r, byte g, byte b)
        {
            int resultInt = 0;
            // Same sequence as Set_StyleBreath with group 0x04; only the fixed bytes at 0x06,
            // 0x09, 0x11 and 0x13 differ.
            SetGroupData(0x04);

            Data_W[0x01] = (byte)Command.LEDEffectCommand;
            Data_W[0x02] = 0x21;
            Data_W[0x05] = 0x00;
            Data_W[0x06] = 0x40;
            Data_W[0x09] = 0x10;
            Data_W[0x0D] = r;
            Data_W[0x0E] = g;
            Data_W[0x0F] = b;
            Data_W[0x10] = 0xff;
            Data_W[0x11] = 0x00;
            Data_W[0x13] = 0x20;

            resultInt = HID_Basic.WriteDeviceOutput_Overlapped(device, Data_W, DataLength_RW);
            Thread.Sleep(DelayEachCommand);
            Set_StyleControlMode();
            Set_ApplyStyle();

            return IntToBoolResult(resultInt);

        }

        /// <summary>
        /// LED Effect«Styles»	«WAVE»
        /// </summary>
        /// <returns></returns>
        public bool Set_StyleWave()
        {
            int resultInt = 0;
            // Uses group 0x06 and fixed white (0xFF in 0x0D–0x0F) instead of a caller color; bytes
            // 0x16 and 0x17 are set only by this style.
            SetGroupData(0x06);

            Data_W[0x01] = (byte)Command.LEDEffectCommand;
            Data_W[0x02] = 0x21;
            Data_W[0x05] = 0x00;
            Data_W[0x06] = 0x32;
            Data_W[0x09] = 0x10;
            Data_W[0x0D] = 0xff;
            Data_W[0x0E] = 0xff;
            Data_W[0x0F] = 0xff;
            Data_W[0x10] = 0xff;
            Data_W[0x11] = 0x00;
            Data_W[0x13] = 0x08;
            Data_W[0x16] = 0x04;
            Data_W[0x17] = 0x08;


            resultInt = HID_Basic.WriteDeviceOutput_Overlapped(device, Data_W, DataLength_RW);
            Thread.Sleep(DelayEachCommand);
            Set_StyleControlMode();
            Set_ApplyStyle();

            return IntToBoolResult(resultInt);
        }

        /// <summary>
        /// SyncColor All LED as a color
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool Set_SyncColor_All(byte r, byte g, byte b)
        {
            // The mode switch comes first because Set_RemoteControlMode clears and fills Data_W
            // itself; ClearData then wipes the mode packet before the color packet is built.
            Set_PerKeyControlMode();
            int resultInt = 0;
            ClearData();

            Data_W[0x01] = (byte)Command.SetLED;    // 0xc0 SetLED
            Data_W[0x02] = 0x00;        // 0x00 All LED ， 0x01  Send PerKey Data Setting


            Data_W[0x05] = r;                 // Parameter 1 Red
            Data_W[0x06] = g;                 // Parameter 2 Green
            Data_W[0x07] = b;                 // Parameter 3 Blue

            // True when HID_Basic returns 1 or more; no per-key data is sent, so every key takes
            // the same color.
            resultInt = HID_Basic.WriteDeviceOutput_Overlapped(device, Data_W, DataLength_RW);
            Thread.Sleep(DelayEachCommand);

            return IntToBoolResult(resultInt);

        }

        /// <summary>
        /// SyncColor PerKey by matrix , 15 PerKey Max per packet , [x,0] => Key Status number; [x,1] => Red; [x,2] => Green; [x,3] => Blue; 
        /// </summary>
        /// <param name="keyNumberAndRGB"></param>
        /// <returns></returns>
        public bool Set_SyncColor_PerKey(byte[,] keyNumberAndRGB)
        {
            // A packet holds at most 15 keys, so longer input is split: the first 15 rows are sent
            // directly and the rest recurse, one packet per 15 keys. With 20 rows, FirstMatrix
            // gets rows 0–14 and SecondMatrix rows 15–19. The result is false if any packet fails,
            // but later packets are still sent.
            bool result = true;
            int length = keyNumberAndRGB.GetLength(0);



            if (length > 15)
            {
                byte[,] FirstMatrix = new byte[15, 4];
                byte[,] SecondMatrix = new byte[length - 15, 4];

                // Array.Copy treats both 2-D arrays as flat row-major sequences, so 15 * 4
                // elements are exactly the first 15 rows and offset 60 is the start of row 15,
                // given four columns per row.
                Array.Copy(keyNumberAndRGB, FirstMatrix, 15 * 4);
                Array.Copy(keyNumberAndRGB, 15 * 4, SecondMatrix, 0, (length - 15) * 4);

                result &= _Set_SyncColor_PerKey(FirstMatrix);
                result &= Set_SyncColor_PerKey(SecondMatrix);


            }
            else
            {
                // Zero rows land here and are rejected by the guard in _Set_SyncColor_PerKey,
                // returning false without any write.
                result &= _Set_SyncColor_PerKey(keyNumberAndRGB);
            }


            return result;


        }

        private bool _Set_SyncColor_PerKey(byte[,] keyNumberAndRGB)
        {
            int resultInt = 0;


            // Rejects fewer than 4 columns, or 0 rows, or more than 15 rows, before any mode
            // change or write; columns beyond the fourth are ignored.
            if (keyNumberAndRGB.GetLength(1) < 4 || keyNumberAndRGB.GetLength(0) < 1 || keyNumberAndRGB.Rank != 2 || keyNumberAndRGB.GetLength(0) > 15)
            {
                return false;
            }

            Set_PerKeyControlMode();
            ClearData();



            Data_W[0x01] = (byte)Command.SetLED;    // 0xc0 SetLED
            Data_W[0x02] = 0x01;        // 0x00 All LED ， 0x01  Send PerKey Data Setting
            // Byte 3 holds the key count; entries start at byte 5, four bytes each, so entry i
            // occupies 5+4i through 8+4i. With 15 keys the last entry spans 61–64, the final byte
            // of the 65-byte report.
            Data_W[0x03] = (byte)keyNumberAndRGB.GetLength(0);

            for (int i = 0; i < keyNumberAndRGB.GetLength(0); i++)
            {
                Data_W[i * 4 + 0x05] = (byte)(keyNumberAndRGB[i, 0]);        // Parameter 4 keyStatus    key ('keyStatusNumber' refer to GK50LP Keyboard PageSheet001.csv)
                Data_W[i * 4 + 0x06] = (byte)(keyNumberAndRGB[i, 1]);        // Parameter 5 Red
                Data_W[i * 4 + 0x07] = (byte)(keyNumberAndRGB[i, 2]);        // Parameter 6 Green
                Data_W[i * 4 + 0x08] = (byte)(keyNumberAndRGB[i, 3]);        // Parameter 7 Blue
                // Max 15 key LED , Parameter 8~11 & Parameter 12~15
                // Parameter 56~59
            }

            resultInt = HID_Basic.WriteDeviceOutput_Overlapped(device, Data_W, DataLength_RW);
            Thread.Sleep(DelayEachCommand);

            return IntToBoolResult(resultInt);
        }

        /// <summary>
        ///  01H    Send Remote Control Mode for Perkey
        /// </summary>
        /// <returns></returns>
        private bool Set_RemoteControlMode(byte mode)
        {
            int resultInt = 0; ;

            ClearData();

            Data_W[0x01] = (byte)Command.RemoteControlMode;    // 0x41 0x02 Remote control in PC
            Data_W[0x02] = mode;



            resultInt = HID_Basic.WriteDeviceOutput_Overlapped(device, Data_W, DataLength_RW);
            // The cache is updated whatever the write returned, and later mode checks compare only
            // against this cached value.
            CurrentRemoteControlMode = mode;
            Thread.Sleep(DelayEachCommand);

            return IntToBoolResult(resultInt);
        }




        /// <summary>
        /// 51H    Apply Style
        /// </summary>
        private bool Set_ApplyStyle()
        {
            // Sends SetWritableData with sub-command 0x28 on a cleared buffer; the style methods
            // call it last, after the style packet and any mode switch.
            ClearData();

            Data_W[0x01] = (byte)Command.SetWritableData;
            Data_W[0x02] = 0x28;

            int resultInt = HID_Basic.WriteDeviceOutput_Overlapped(device, Data_W, DataLength_RW);
            Thread.Sleep(DelayEachCommand);

            return IntToBoolResult(resultInt);

        }



        /// <summary>
        /// Starts every style sequence; Group lands in byte 0x07. The style methods ignore the
        /// returned result and go on writing.
        /// </summary>
        private bool SetGroupData(byte Group)
        {
            ClearData();

            Data_W[0x01] = (byte)Command.LEDEffectCommand;
            Data_W[0x02] = 0x15;
            Data_W[0x05] = 0x01;
            Data_W[0x07] = Group;
            Data_W[0x09] = 0x99;
            Data_W[0x0A] = 0x99;
            Data_W[0x0B] = 0x99;
            Data_W[0x0C] = 0x99;

            int resultInt = HID_Basic.WriteDeviceOutput_Overlapped(device, Data_W, DataLength_RW);
            Thread.Sleep(DelayEachCommand);

            return IntToBoolResult(resultInt);
        }


        /// <summary>
        /// Writes a query with sub-command 0x20, reads the reply into Data_R, then zeroes the first
        /// 31 bytes of Data_R; nothing is returned.
        /// </summary>
        private void GetGroupData()
        {

            ClearData();

            Data_W[0x01] = (byte)Command.LEDEffectCommand;
            Data_W[0x02] = 0x20;

            HID_Basic.WriteDeviceOutput_Overlapped(device, Data_W, DataLength_RW);
            HID_Basic.ReadDeviceInput_Overlapped(device, Data_R, DataLength_RW);
            Thread.Sleep(DelayEachCommand);

            Array.Clear(Data_R, 0, 31);
        }


        /// <summary>
        /// Zeroes both full buffers; byte 0 of Data_W is never set anywhere, so it is zero in every
        /// report written.
        /// </summary>
        private void ClearData()
        {
            Array.Clear(Data_W, 0, DataLength_RW);
            Array.Clear(Data_R, 0, DataLength_RW);
        }


        /// <summary>
        /// Maps HID_Basic's integer result to success: 1 or more is true, while 0 and negative
        /// values are false.
        /// </summary>
        private bool IntToBoolResult(int result)
        {
            if (result >= 1)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Sends a mode packet only when the cache holds another mode, so a run of color calls
        /// sends a single mode packet.
        /// </summary>
        private void Set_PerKeyControlMode()
        {
            if (CurrentRemoteControlMode != (byte)remoteControlMode.PerKeyControl)
            {
                Set_RemoteControlMode((byte)remoteControlMode.PerKeyControl);
            }
        }

        /// <summary>
        /// Counterpart for StyleControl; alternating between per-key colors and styles therefore
        /// sends one mode packet at each switch.
        /// </summary>
        private void Set_StyleControlMode()
        {
            if (CurrentRemoteControlMode != (byte)remoteControlMode.StyleControl)
            {
                Set_RemoteControlMode((byte)remoteControlMode.StyleControl);
            }
        }


        /// <summary>
        /// Key numbers for per-key packets. PageStatus names each key's number, and
        /// WindowsKeyToGE73KeyConverter maps int keys to the same numbers; for example 'A' converts
        /// to 65 and maps to 0x09, which equals PageStatus.A. Char entries match Windows
        /// virtual-key codes for letters and digits, and 112–123 are F1–F12. Keys 256 and above lie
        /// outside the virtual-key range: 256 maps to 0x83 (NUM_ENTER), and the rest are named by
        /// their inline comments. A duplicate key would make the static initializer throw.
        /// </summary>
        public static class KeyMatrix
        {

            public enum PageStatus
            {
                /// <summary>
                /// Numbering is sparse; gaps such as 0x06 and 0x17 have no named key.
                /// </summary>
                ESC = 0x00,
                TILDE = 0x1,
                TAB = 0x2,
                CAP = 0x3,
                L_SHIFT = 0x4,
                L_CTRL = 0x5,
                KEY_1 = 0x7,
                Q = 0x8,
                A = 0x9,
                CODE45 = 0xa,
                L_WIN = 0xb,
                F1 = 0xc,
                KEY_2 = 0xd,
                W = 0xe,
                S = 0xf,
                Z = 0x10,
                L_ALT = 0x11,
                F2 = 0x12,
                KEY_3 = 0x13,
                E = 0x14,
                D = 0x15,
                X = 0x16,
                F3 = 0x18,
                KEY_4 = 0x19,
                R = 0x1a,
                F = 0x1b,
                C = 0x1c,
                F4 = 0x1e,
                KEY_5 = 0x1f,
                T = 0x20,
                G = 0x21,
                V = 0x22,
                KEY_6 = 0x25,
                Y = 0x26,
                H = 0x27,
                B = 0x28,
                SPACE = 0x29,
                F5 = 0x2a,
                KEY_7 = 0x2b,
                U = 0x2c,
                J = 0x2d,
                N = 0x2e,
                F6 = 0x30,
                KEY_8 = 0x31,
                I = 0x32,
                K = 0x33,
                M = 0x34,
                F7 = 0x36,
                KEY_9 = 0x37,
                O = 0x38,
                L = 0x39,
                COMMA = 0x3a,
                F8 = 0x3c,
                KEY_0 = 0x3d,
                P = 0x3e,
                SEMICOLON = 0x3f,
                DOT = 0x40,
                R_ALT = 0x41,
                F9 = 0x42,
                NEG = 0x43,
                L_BRACKETS = 0x44,
                APOSTROPHE = 0x45,
                SLASH = 0x46,
                F10 = 0x48,
                EQUATION = 0x49,
                R_BRACKETS = 0x4a,
                R_WIN = 0x4d,
                F11 = 0x4e,
                R_SHIFT = 0x52,
                FN0 = 0x53,
                F12 = 0x54,
                BACKSPACE = 0x55,
                BACKSLASH = 0x56,
                ENTER = 0x57,
                R_CTRL = 0x59,
                PRINT = 0x5a,
                INSERT = 0x5b,
                DEL = 0x5c,
                L_ARROW = 0x5f,
                SCROLL = 0x60,
                HOME = 0x61,
                END = 0x62,
                UP_ARROW = 0x64,
                DN_ARROW = 0x65,
                PAUSE = 0x66,
                PGUP = 0x67,
                PGDN = 0x68,
                R_ARROW = 0x6b,
                L_NUM = 0x6c,
                NUM_LOCK = 0x6d,
                NUM_7 = 0x6e,
                NUM_4 = 0x6f,
                NUM_1 = 0x70,
                NUM_0 = 0x71,
                L_CAP = 0x72,
                NUM_DIV = 0x73,
                NUM_8 = 0x74,
                NUM_5 = 0x75,
                NUM_2 = 0x76,
                L_SCR = 0x78,
                NUM_STAR = 0x79,
                NUM_9 = 0x7a,
                NUM_6 = 0x7b,
                NUM_3 = 0x7c,
                NUM_DOT = 0x7d,
                NUM_NEG = 0x7f,
                NUM_PLUS = 0x80,
                NUM_ENTER = 0x83,

            }

            /// <summary>
            /// These values start at 0x100, above every PageStatus value and beyond the range of a
            /// single byte.
            /// </summary>
            public enum PELRAVEL_SpecialKey
            {
                PELRAVEL_KeypadEnter = 0x100,
                PELRAVEL_Fn = 0x101,
                PELRAVEL_MR = 0x102,
                LED_NumLock = 0x103,
                LED_CapsLock = 0x104,
                LED_Scroll = 0x105,


            }

            /// <summary>
            /// Windows Key => GK50LP Page Code (refer GK50LP_Keyboard_PageSheet001.csv)
            /// </summary>
            public static Dictionary<int, byte> WindowsKeyToGE73KeyConverter = new Dictionary<int, byte> { 
                {'A',0x09 },    {'B',0x28 },{'C',0x1c },    {'D',0x15 },{'E',0x14 },
        { 'F',0x1b },    {'G',0x21 },{'H',0x27 },    {'I',0x32 },{'J',0x2d },
		    {'K',0x33 },    {'L',0x39 },    {'M',0x34 },    {'N',0x2e },{'O',0x38 },
		    {'P',0x3e },    {'Q',0x8 },{'R',0x1a },{'S',0x0f },    {'T',0x20 },
		    {'U',0x2c },    {'V',0x22 },    {'W',0x0e },    {'X',0x16 },{'Y',0x26 },
		    {'Z',0x10 },    {'1',0x07 }, {'2',0x0d },    {'3',0x13 },{'4',0x19 },
		    {'5',0x1f },    {'6',0x25 },{'7',0x2b },    {'8',0x31 },{'9',0x37 },
		    {'0',0x3d },   { 13,0x57 },    {27,0x00}, //Escape key
            {8,0x55 },  //BackSpace Key
		   {9,0x02 },     {' ',0x29 },  {189,0x43 },    {187,0x49 },{219,0x44 },
            { 221,0x4a },  { 220,0x56 },  { 186,0x3f },    { 222,0x45 },  {192,0x01 },
            {188,0x3a },   {190,0x40 },  {191,0x46 },    {20,0x03 },   { 112,0x0c },
            { 113,0x12 },  { 114,0x18 },  { 115,0x1e },   { 116,0x2a },  { 117,0x30 },
            {118,0x36 },   { 119,0x3c },  { 120,0x42 },   { 121,0x48 },  { 122,0x4e },
            {123,0x54 },  //F1~F12
		    {44,0x5a},    { 145,0x60 },    {19,0x66 },    {45,0x5b },   { 36,0x61 },
		    {33,0x67 },   { 46,0x5c },   { 35,0x62 },   { 34,0x68 },    {39,0x6b },
		    {37,0x5f },   { 40,0x65 },    { 38,0x64 },
		    {144,0x6d },  { 111,0x73 },    {106,0x79 },   { 109,0x7f },    {107,0x80 },
		    {256,0x83 },  { 97,0x70 },   { 98,0x76 },    { 99,0x7c },   { 100,0x6f },
            { 101,0x75 }, { 102,0x7b },   { 103,0x6e },   { 104,0x74 },   { 105,0x7a },
            {  96,0x71},  { 110,0x7d},    //Numberic Keypad Keys

            {  160,0x04},{  161,0x52},{  162,0x05},{  163,0x59},{ 164,0x11},
            { 165,0x41},{ 91,0x0b},{ 92,0x4d},
            
            {257,0x53},  //Fn Key
            { 259,0x6c},//NumberLock Key
            { 260,0x72},//CapsLock Key
            { 261,0x78},//Scroll Lock Key



            
            
        };




        }
    }
}
