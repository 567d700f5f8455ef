using System.Runtime.InteropServices;
using System;

namespace NORMEDEX {
	internal class GM70
	{
        #region Constants
        // Constants of Message Id
        public const int C_MSGID_DLL = 0x9101;
        /// <summary>
        /// Command and result codes used in the message exchange for firmware and EEPROM updates
        /// under C_MSGID_DLL. Command and result values overlap: 0x1 is both ENTER_BLD and
        /// RESULT_SUCCESS, so the meaning depends on which field is read.
        /// </summary>
        public const int C_MSGID_CMD_ENTER_BLD = 0x1;
        public const int C_MSGID_RESULT_SUCCESS = 0x1;
        public const int C_MSGID_RESULT_FALSE = 0x0;
        public const int C_MSGID_CMD_UPDATE_BLOCK = 0x2;
        public const int C_MSGID_RESULT_ERROR = -1;
        /// <summary>
        /// 0x7FFF and 0x7FFE mark the end and start of an update. -1 marks an error, so a signed
        /// comparison is needed.
        /// </summary>
        public const int C_MSGID_RESULT_UPDATE_FINISH = 0x7FFF;
        public const int C_MSGID_RESULT_UPDATE_START = 0x7FFE;
        public const int C_MSGID_CMD_WR_EEPROM_BLOCK = 0x3;

        /// <summary>
        /// Report command codes occupy the contiguous range 0xA1 to 0xAB.
        /// </summary>
        public const int C_RPTCMD_LOCK = 0xA1;
        public const int C_RPTCMD_PFSW = 0xA2;
        public const int C_RPTCMD_DPISW = 0xA3;
        public const int C_RPTCMD_RPS = 0xA4;
        public const int C_RPTCMD_LAUNCH = 0xA5;
        public const int C_RPTCMD_TESTBTN = 0xA6;
        public const int C_RPTCMD_BATTERY_STATUS = 0xA7;
        public const int C_RPTCMD_SMARTMACRO = 0xA8;
        public const int C_RPTCMD_WEB_SHARE = 0xA9;
        public const int C_RPTCMD_RESET2DEFAULT = 0xAA;
        public const int C_RPTCMD_CALI = 0xAB;

        // Constants of LED Module
        public const int C_METHOD_OFF = 0x00;
        /// <summary>
        /// LED method codes passed as nMethod to ledControl and ledSpeed. The marquee variants run
        /// contiguously from 0x07 to 0x0C.
        /// </summary>
        public const int C_METHOD_ON = 0x01;
        public const int C_MTHD_LED_BREATH = 0x02;
        public const int C_MTHD_LED_RAPIDFIRE = 0x03;
        public const int C_MTHD_LED_CYCLIC = 0x04;
        public const int C_MTHD_LED_RANDOM = 0x05;
        public const int C_MTHD_LED_RAINBOW = 0x06;
        public const int C_MTHD_LED_MARQUEE = 0x07;
        public const int C_MTHD_LED_MARQUEE_1 = 0x08;
        public const int C_MTHD_LED_MARQUEE_2 = 0x09;
        public const int C_MTHD_LED_MARQUEE_3 = 0x0A;
        public const int C_MTHD_LED_MARQUEE_4 = 0x0B;
        public const int C_MTHD_LED_MARQUEE_5 = 0x0C;

        /// <summary>
        /// Upper bound on addressable RGB LEDs. It is not enforced by the imports themselves, so
        /// callers sizing LED lists or colour arrays must stay within it.
        /// </summary>
        public const int C_MAX_RGB_LEDS = 11;

        // Constants of Function Codes
        public const int C_FUNC_DISABLE = 0xFF;
        /// <summary>
        /// Function codes for setButtonFunction and getButtonFunction run 0 to 27. Disable is the
        /// separate value 0xFF, outside that range.
        /// </summary>
        public const int C_FUNC_WHEEL = 0;
        public const int C_FUNC_BUTTON = 1;
        public const int C_FUNC_KEYBD = 2;
        public const int C_FUNC_HID = 3;
        public const int C_FUNC_KS_MOUSE = 4;
        public const int C_FUNC_KS_KEYBD = 5;
        public const int C_FUNC_MACRO = 6;
        public const int C_FUNC_TILT_L = 7;
        public const int C_FUNC_TILT_R = 8;
        public const int C_FUNC_DPI_INC = 9;
        public const int C_FUNC_DPI_DEC = 10;
        public const int C_FUNC_CDPI_INC = 11;
        public const int C_FUNC_CDPI_DEC = 12;
        public const int C_FUNC_PFSW = 13;
        public const int C_FUNC_DOF = 14;
        public const int C_FUNC_LAUNCH = 15;
        public const int C_FUNC_AIM = 16;
        public const int C_FUNC_RPS = 17;
        public const int C_FUNC_LOCK = 18;
        public const int C_FUNC_SW_WHEEL = 19;
        public const int C_FUNC_SCRIPT = 20;
        public const int C_FUNC_ADJCPI = 21;
        public const int C_FUNC_CODE_DPICH = 22;
        public const int C_FUNC_CODE_PFCH = 23;
        public const int C_FUNC_CODE_CPF_INC = 24;
        public const int C_FUNC_CODE_CPF_DEC = 25;
        public const int C_FUNC_CODE_SENSOR = 26;
        public const int C_FUNC_CODE_DEFAULT = 27;

        // Constants of System Keycodes
        public const int C_HIDCODE_WWW = 547;
        public const int C_HIDCODE_EMAIL = 394;
        public const int C_HIDCODE_MEDIA = 387;
        public const int C_HIDCODE_PLAY = 176;
        public const int C_HIDCODE_PLAYPAUSE = 205;
        public const int C_HIDCODE_STOP = 183;
        public const int C_HIDCODE_NEXT_TRACK = 181;
        public const int C_HIDCODE_PRE_TRACK = 182;
        public const int C_HIDCODE_VOL_INC = 233;
        public const int C_HIDCODE_VOL_DEC = 234;
        public const int C_HIDCODE_MUTE = 226;
        public const int C_HIDCODE_CALCULATOR = 402;
        public const int C_HIDCODE_MYCOMPUTER = 404;
#endregion

		#region Methods
        /// <summary>
        /// Every import below resolves against IcMSIDll.dll at first call. If that library cannot
        /// be loaded, the first call throws DllNotFoundException rather than returning false.
        /// </summary>
        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern void scaningConnectedDevices();

		// Device Connection APIs
        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern Boolean activatingDevice(int nDevicePos);

        /// <summary>
        /// The I1 return marshalling on the activation and setter imports reads a one-byte native
        /// boolean. Without it the default four-byte BOOL marshalling would read the wrong width.
        /// </summary>
        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary>Connect with GM70 mouse and install device hook.</summary>
        public static extern Boolean activatingGM70();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary>Connect with GM70 Wireless mouse and install device hook.</summary>
        public static extern Boolean activatingGM70Wireless();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary>Connect with GM60 mouse and install device hook.</summary>
        public static extern Boolean activatingGM60();

        // Firmware Updating API
        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        public static extern int updateFirmware(IntPtr hWnd, byte[] buffer = null, int nCodeSize = 0);

		[DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
		/// <summary> Get current firmware version.</summary>
        public static extern int getFirmwareVersion();

        /// <summary>
        /// nData is passed by reference and receives the byte that was read. Its value should only
        /// be used when the call returns true.
        /// </summary>
        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Read 1-Byte data from specified GM80 register's address.</summary>
        public static extern Boolean readMemoryByte(int nAddress, ref int nData);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Write 1-Byte data to specified GM80 register's address. </summary>
        public static extern Boolean writeMemoryByte(int nAddress, int nData);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
		/// <summary> Read 1-Byte data from specified sensor register's address. </summary>
        public static extern Boolean readSensorByte(int nRegNo, ref int nData);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
		/// <summary> Write 1-Byte data to specified sensor register's address. </summary>
		public static extern Boolean writeSensorByte(int nRegNo, int nData);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Must to call this API after writing firmware to GM80. </summary>
        public static extern Boolean activatingNewFeatures();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
	    /// <summary> 
	    /// Reboot GM80 if it had write Non-HID instruction sequences since last activation while
	    /// GM80 had enter active state.
	    /// </summary>
        public static extern Boolean rebootingDevice();

        // LED Control APIs
        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern Boolean ledControl(int nMethod, int[] pLedList, int nLength = 0, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure single LED onto static colored illumination. </summary>
        public static extern Boolean ledColoring(int nLed, uint color, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure single LED brightness onto specified percentage(0~100). </summary>
	    public static extern Boolean ledBrightness(int nLed, int nBrightness, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure entry LEDs onto static colored illumination. </summary>
        public static extern Boolean ledRainbowColoring(uint[] color, int nColors, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure all LEDs mode change speed. </summary>
        public static extern Boolean ledSpeed(int nMethod, int nSpeed, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure the color of LEDs to indicate battery low-ratio. </summary>
	    public static extern Boolean ledBatteryLifeColoring(int nBatLowRaio, uint color, bool writeBack = false);

	    [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure the blinking LEDs when battery low. </summary>
        public static extern Boolean ledBatteryLedConfig(int nTimeBaseOn2Seconds, int nLeds, int[] pLed, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        ///<summary> Configure multiple LEDs colors in one call. </summary>
        public static extern Boolean ledSyncWrite(byte[] pLedList, int nLength = 0, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure the time of Dormant mode change trigger </summary>
        public static extern Boolean powerConfig(int nTimeBaseOnMinute, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Check current battery life of current onlined device </summary>
        public static extern int getBatteryLife();

        // Profile and DPI setting APIs
        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure Button function </summary>
        public static extern Boolean setButtonFunction(int nButton, int nFunction, int[] nParms = null, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Informs of current button function </summary>
        public static extern Boolean getButtonFunction(int nButton, ref int nFunction, int[] nParms, int nBytes = 5);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Informs of current profile </summary>
        public static extern int getCurrentProfile();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure current profile </summary>
        public static extern Boolean setCurrentProfile(int nProfile, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Informs of current DPI </summary>
        public static extern int getCurrentDPI();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure current DPI </summary>
        public static extern Boolean setCurrentDPI(int nDpi, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure specified DPI evelope of current profile </summary>
	    public static extern Boolean adjustCPI(int nDpiLevel, int nCpiX, int nCpiY, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Check current Double-Opyical-Finger support status </summary>
		public static extern int getCurrentDoF();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure current Double-Opyical-Finger support status </summary>
		public static extern Boolean setCurrentDoF(int nDoF, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Check current angle snap status </summary>
        public static extern int getCurrentAngleSnap();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure current angle snap status </summary>
	    public static extern Boolean setCurrentAngleSnap(int nAngle, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Informs of current report rate </summary>
        public static extern int getCurrentRPS(bool bRfMode = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure current report rate </summary>
	    public static extern Boolean setCurrentRPS(int nRPS, bool bRfMode = false, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Informs of current acceleration value </summary>
        public static extern int getAcceleration();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure current acceleration value </summary>
	    public static extern Boolean setAcceleration(int nAccl, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Informs of current de-acceleration value </summary>
        public static extern int getDeceleration();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Configure current de-acceleration value </summary>
	    public static extern Boolean setDeceleration(int nDecl, bool writeBack = false);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Start calibration of tracking surface </summary>
        public static extern Boolean startSurfaceCalibration();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Stop calibration of tracking surface </summary>
        public static extern Boolean stopSurfaceCalibration();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Enable or Disable enhanced-pointer function </summary>
        public static extern Boolean enablingEnhancedPointer(Boolean bEnable);

		// Profile Control APIs
        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Reset mouse settings to default values </summary>
        public static extern int resetMouseToDefault();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Reset specified profile data to default values </summary>
        public static extern int resetProfileToDefault(int nProfile);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Read specified Profile Data from onlined device </summary>
        public static extern int readProfile(int nProfile, byte[] buffer = null, int nBytes = 0, char[] szProfileName = null);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Write specified Profile Data to onlined device </summary>
       [return: MarshalAs(UnmanagedType.I1)]
        public static extern Boolean writeProfile(int nProfile, byte[] buffer = null, int nBytes = 0, char[] szProfileName = null);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Read specified Macro Data from onlined device</summary>
        public static extern int readMacro(int nMacro, byte[] buffer, int nBytes, byte[] szMacroName = null);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Write specified Macro Data to onlined device</summary>
        public static extern Boolean writeMacro(int nMacro, byte[] buffer = null, int nBytes = 0, char[] szMacroName = null);

		// Auxiliary Function APIs
        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Monitor device input reports from registered hWnd </summary>
        public static extern Boolean monitorInfoReport(IntPtr hWnd, Boolean bEnable = true);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Parse device input reports from onlined device </summary>
        public static extern IntPtr processInfoReport(uint nInputCode, IntPtr hRawInput);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        /// <summary> Start LaunchPad task from specified Button/Profile </summary>
        public static extern void setupLaunchpad(int nProfile, int nButton, char[] szPath);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Terminate LaunchPad task </summary>
        public static extern Boolean cleanLaunchpad();

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Translate string into Integer value </summary>
        public static extern Boolean stringToInteger(ref int nVal, char[] str);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Monitor device connection status. (Plug/Unplug/Both) </summary>
        public static extern Boolean monitorDeviceConnectionStatus(IntPtr hWnd, Boolean bEnable = true);

        [DllImport("IcMSIDll.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.I1)]
        /// <summary> Process device connection status. </summary>
        public static extern Boolean processDeviceConnectionChanged(IntPtr nEventType, uint dwData = 0);
		#endregion

		/// <summary>
		/// Builds the uint colour value passed to ledColoring, ledBatteryLifeColoring and the
		/// entries of ledRainbowColoring. Swapping the argument order would swap red and blue on
		/// the device.
		/// </summary>
		internal static uint RGBtoREF(byte R, byte G, byte B) {
			 // Packs the channels as 0x00BBGGRR, with red in the lowest byte and blue in the
			 // highest. For example, R=0x12, G=0x34, B=0x56 gives 0x00563412. The byte operands
			 // are promoted to int, so the largest result, 255*65536 + 255*256 + 255 = 0xFFFFFF,
			 // still fits without overflow before the cast to uint.
			 return (uint)(B * 65536 + G * 256 + R);
		}
	}
}
