/*
 * Finds USB serial lighting controllers and drives them over COM ports. A WMI query on
 * Win32_SerialPort selects the ports whose PNPDeviceID contains VIDPID. TestConnectAndSetArray
 * stores their port names and DeviceCount, Init opens them into SerialPort_DCFAN at the same
 * indexes, and CloseDevice closes and disposes them. Each effect and LED method checks that its
 * slot is set and open, then writes an ASCII frame piece by piece: a command code, parameter
 * characters and a carriage return. The _All variants repeat a per-device method for every index
 * below DeviceCount. Init must run first; until then slots stay null and commands return
 * DeviceIsNotOpen.
 */
using System;
using System.IO.Ports;
using System.Windows;

namespace NORMEDEX
{
    internal class Renesas_Fan
    {
        #region Public Variables declaration
        /// <summary>
        /// Length of SerialPort_DCFAN, so device numbers run from 0 to 11. Init writes port i into
        /// slot i, and every command indexes the array directly, so any other number throws
        /// IndexOutOfRangeException before a status is set.
        /// </summary>
        private const byte MaxDeviceSupportNum = 12;
        /// <summary>
        /// Open ports, indexed by device number. A slot stays null until Init opens that device.
        /// CloseDevice closes and disposes the port but leaves the reference in place, so later
        /// commands on that slot fail the IsOpen check rather than the null check.
        /// </summary>
        public SerialPort[] SerialPort_DCFAN = new SerialPort[MaxDeviceSupportNum];
        /// <summary>
        /// PNP device IDs of the matching ports. They are added in step with DeviceID_List, so
        /// entry i of both lists describes the same device.
        /// </summary>
        public System.Collections.Generic.List<string> PNPDeviceID_List = new System.Collections.Generic.List<string>();
        /// <summary>
        /// WMI DeviceID of each matching port. Init uses it as the SerialPort port name, and list
        /// index i becomes device number i.
        /// </summary>
        public System.Collections.Generic.List<string> DeviceID_List = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Number of matching ports found by the last TestConnectAndSetArray run. The _All methods
        /// and CloseDevice(255) loop from 0 to DeviceCount - 1, including indexes whose port failed
        /// to open.
        /// </summary>
        public int DeviceCount = 0;
        /// <summary>
        /// Status of the most recent operation, stored as an ErrorCode value cast to int; it starts
        /// at Success. The _All loops overwrite it once per device, so after a loop it holds only
        /// the result for the last index.
        /// </summary>
        public int LastError = 1; //0-Unknow error,1-Success,2-No device connected,3-Open device fail,4-Close device fail 5-, Device is not open 6-Search device error
        /// <summary>
        /// Baud rate for every port Init opens. Parity, data bits and stop bits are left at the
        /// SerialPort defaults.
        /// </summary>
        public const int BaudRate = 9600;
        /// <summary>
        /// Equals the count of mask characters that SetLEDsColor and SetLEDsBreath send, highest
        /// bit first.
        /// </summary>
        public const int MaxLed = 16;
        /// <summary>
        /// A port counts as a device when this text appears anywhere in its PNPDeviceID, as tested
        /// by IsDeviceConnect and TestConnectAndSetArray.
        /// </summary>
        public static readonly string VIDPID = "VID_0DB0&PID_0537";
        /// <summary>
        /// Status codes kept in LastError. The members take the implicit values 0 to 7 in
        /// declaration order, which matches the numbered list on LastError.
        /// </summary>
        public enum ErrorCode
        {
            UnknowError,
            Success,
            NoDeviceConnected,
            OpenDeviceFail,
            CloseDeviceFail,
            DeviceIsNotOpen,
            SearchDeviceError,
            /// <summary>
            /// Serves as a sentinel rather than a status: GetErrorString uses it as its default
            /// argument to mean "describe the current LastError".
            /// </summary>
            GetLastError
        }

        #endregion

        #region Public Functions declaration

        /// <summary>
        /// Turns a status code into a message. With no argument it receives the GetLastError
        /// sentinel and swaps in the current LastError, so after a failed Init it returns "Open
        /// device fail.". Any code outside 0 to 6 falls through to the default text.
        /// </summary>
        public string GetErrorString(int error = (int)ErrorCode.GetLastError)
        {
            if (error == (int)ErrorCode.GetLastError) error = LastError;
            switch (error)
            {
                case (int)ErrorCode.UnknowError:    return "Unknow error.";
                case (int)ErrorCode.Success:        return "Success.";
                case (int)ErrorCode.NoDeviceConnected: return "No device connected.";
                case (int)ErrorCode.OpenDeviceFail: return "Open device fail.";
                case (int)ErrorCode.CloseDeviceFail: return "Close device fail.";
                case (int)ErrorCode.DeviceIsNotOpen: return "Device is not open.";
                case (int)ErrorCode.SearchDeviceError: return "Search device error.";
                default:                            return "Unknow Error.";
            }
        }


        /// <summary>
        /// Does no work of its own. The port array and the lists come from the field initializers,
        /// and no port is searched or opened until Init runs.
        /// </summary>
        public Renesas_Fan() // Constructor, empty
        {

        }

        /// <summary>
        /// Library Initialize, call this function first
        /// </summary>
        /// <param name="deviceNumber">Enter the device number, total devices =  DeviceCount from IsDeviceConnect function, if enter 255 then it will initialize all device</param>
        /// <returns>LasError</returns>
        public int Init(int deviceNumber = 255)
        {
            // Refreshes DeviceID_List, PNPDeviceID_List and DeviceCount from WMI before anything
            // is opened. Its return value is ignored. After a search error DeviceCount holds the
            // count reached so far; when that is 0, Init takes the final else branch and reports
            // OpenDeviceFail in place of SearchDeviceError.
            TestConnectAndSetArray();
            // Single-device branch. It needs deviceNumber between 0 and DeviceID_List.Count - 1,
            // and the port name is read from list entry deviceNumber. The value 255 is kept
            // for the all-devices branch below.
            if (DeviceCount > 0 && DeviceID_List.Count > deviceNumber && deviceNumber >= 0 && deviceNumber<255)
            {
                // The port name comes from the WMI DeviceID, for example "COM3". The port is
                // created with BaudRate and the default framing.
                SerialPort spDev = new SerialPort(DeviceID_List[deviceNumber], BaudRate);
                try
                {
                    // Only UnauthorizedAccessException is caught, which SerialPort.Open throws
                    // when another handle already holds the port. In that case Init returns
                    // OpenDeviceFail at once and leaves the slot unfilled. Other exceptions from
                    // Open propagate to the caller.
                    spDev.Open();
                }
                catch (UnauthorizedAccessException)
                {
                    LastError = (int)ErrorCode.OpenDeviceFail;
                    return LastError;
                }
                // The opened port goes into the slot with the same index as its list entry, so
                // deviceNumber addresses the same device in every later command.
                if (spDev.IsOpen)
                {
                    SerialPort_DCFAN[deviceNumber] = spDev;
                    LastError = (int)ErrorCode.Success;
                    return LastError;
                }
            }
            else if(DeviceCount > 0 && DeviceID_List.Count > 0 && deviceNumber == 255 )
            {
                // Opens each listed port in turn, and a failure does not stop the loop. LastError
                // ends with the outcome of the last port handled. If port 0 opens and port 1
                // fails, the result is OpenDeviceFail; if port 0 fails and port 1 opens, the
                // result is Success.
                for(int i=0; i < DeviceID_List.Count; i++)
                {
                    SerialPort spDev = new SerialPort(DeviceID_List[i], BaudRate);
                    try
                    {
                        spDev.Open();
                    }
                    catch (UnauthorizedAccessException)
                    {
                        LastError = (int)ErrorCode.OpenDeviceFail;
                    }
                    if (spDev.IsOpen)
                    {
                        // Index i equals the list index, so slot numbering matches the
                        // single-device branch.
                        SerialPort_DCFAN[i] = spDev;
                        LastError = (int)ErrorCode.Success;
                    }
                }
            }
            else LastError = (int)ErrorCode.OpenDeviceFail;
            // Returns whatever status the chosen branch left. No devices found, or a deviceNumber
            // other than 255 that is negative or past the list end, leads to OpenDeviceFail.
            return LastError;
        }


        /// <summary>
        /// Use to close device, this function will close all device when ending your program
        /// </summary>
        /// <param name="deviceNumber">Enter the device number, if enter 255 then it will close all device</param>
        /// <returns>LasError</returns>
        public int CloseDevice(int deviceNumber = 255)
        {
            // The value 255 means all devices. Each index below DeviceCount is closed by a
            // recursive single-device call, and afterwards LastError reflects only the last index.
            // With DeviceCount 0 nothing runs, and LastError keeps its previous value.
            if (deviceNumber == 255)
            {
                for(int i = 0; i < DeviceCount; i++)
                    CloseDevice(i);
                return LastError;
            }
            else if (SerialPort_DCFAN[deviceNumber] == null)
            {
                // Reached when Init never filled this slot.
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }

            // After Close, IsOpen is checked a second time. Only a port that reports closed is
            // disposed and counted as Success. The reference stays in the slot, so a repeated call
            // lands in the DeviceIsNotOpen branch.
            if (SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                SerialPort_DCFAN[deviceNumber].Close();
                if (SerialPort_DCFAN[deviceNumber].IsOpen)
                    LastError = (int)ErrorCode.CloseDeviceFail;
                else
                {
                    // Dispose runs only after a confirmed close. A port that still reports open
                    // keeps its resources and returns CloseDeviceFail.
                    SerialPort_DCFAN[deviceNumber].Dispose();
                    LastError = (int)ErrorCode.Success;
                }
            }
            else
                LastError = (int)ErrorCode.DeviceIsNotOpen;
            return LastError;
        }


        /// <summary>
        /// Test if Renesas_Fan device is connected
        /// </summary>
        /// <returns>Total number of device connected, if 0 then not connected yet.</returns>
        public static int IsDeviceConnect()
        {
            // Counts matching ports without touching the instance lists or DeviceCount, so it can
            // be called before any Renesas_Fan exists. Each Win32_SerialPort instance whose
            // PNPDeviceID contains VIDPID adds one.
            int deviceCount = 0;
            try
            {
                System.Management.ManagementClass MC = new System.Management.ManagementClass("Win32_SerialPort");
                System.Management.ManagementObjectCollection Coll = MC.GetInstances();
                foreach (System.Management.ManagementObject obj in Coll)
                {
                    string USB_VIDPID = obj["PNPDeviceID"].ToString();
                    // IndexOf returns -1 when VIDPID is absent, so only ports that contain it
                    // reach the counting branch.
                    if (USB_VIDPID.IndexOf(VIDPID) < 0)
                    {
                    }
                    else
                    {
                        deviceCount = deviceCount + 1;
                    }
                }
            }
            catch (System.Management.ManagementException)
            {
                // A ManagementException from WMI returns the count reached before the failure, so
                // a result of 0 can mean no device or a failed search.
                return deviceCount;
            }

            return deviceCount;
        }


        #endregion


        #region Private FUnctions Declarasion
        /// <summary>
        /// Test if Renesas_Fan device is connected, if connected then read device information to set this class's device variables 
        /// </summary>
        /// <returns>If success return 1</returns>
        private int TestConnectAndSetArray()
        {
            // Walks WMI the same way as IsDeviceConnect but records each match. The lists are
            // cleared only after GetInstances returns, and the two Add calls run together, so both
            // lists grow in step and keep matching indexes.
            int deviceCount = 0;
            try
            {
                System.Management.ManagementClass MC = new System.Management.ManagementClass("Win32_SerialPort");
                System.Management.ManagementObjectCollection Coll = MC.GetInstances();
                PNPDeviceID_List.Clear();
                DeviceID_List.Clear();
                foreach (System.Management.ManagementObject obj in Coll)
                {
                    string USB_VIDPID = obj["PNPDeviceID"].ToString();
                    // DeviceID is read for every port, matching or not, before the filter test.
                    string devideID = obj["DeviceID"].ToString();
                    if (USB_VIDPID.IndexOf(VIDPID) < 0)
                    {
                    }
                    else
                    {
                        PNPDeviceID_List.Add(USB_VIDPID);
                        DeviceID_List.Add(devideID);
                        deviceCount = deviceCount + 1;
                    }
                }
            }
            catch (System.Management.ManagementException)
            {
                // On a WMI failure DeviceCount takes the partial count and LastError becomes
                // SearchDeviceError. The lists keep whatever was added before the exception.
                DeviceCount = deviceCount;
                LastError = (int)ErrorCode.SearchDeviceError;
                return LastError;
            }

            DeviceCount = deviceCount;
            // Returns 1, the Success code, but leaves LastError as it was.
            return 1;
        }
        #endregion






        //----------------------------------------------------------------------
        //下面開始是 Renesas_Fan light 特有的指令
        //light type指令分為 指定發燈 與 廣播發燈
        //指定發燈是指定device number送出指令使led 發出指定light type的燈效
        //廣播發燈是指不帶device number送出指令使所有led 發出指定light type的燈效

        //Template 指定發燈
        public int GE_Demo(int deviceNumber = 0)
        {
            // Every command method first rejects a null slot and then a closed port, both with
            // DeviceIsNotOpen, before writing anything. A deviceNumber outside 0 to 11 throws from
            // the array access instead.
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }

            
            // IsOpen is tested separately from null because a slot can still hold a port that
            // CloseDevice has already closed.
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Sends the fixed frame "99" followed by a carriage return. Each Write call passes one
            // short string to the port.
            SerialPort_DCFAN[deviceNumber].Write("9");
            SerialPort_DCFAN[deviceNumber].Write("9");
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;           
        }
        //Renesas_Fan stop
        public int GE_Stop(int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }


            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Fixed frame "00F0000\r", with no caller-supplied fields.
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("F");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_FillColor 全亮
        public int GE_FillColor(byte speed = 1, byte colorsSource = 0, byte brightness = 0,  int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // The local copies receive the clamped values, while the range tests below read the
            // original arguments.
            byte _speed = speed;
            byte _colorsSource = colorsSource;
            byte _brightness = brightness;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Frame layout: "01", speed letter, a literal "0", color-source digit, brightness
            // letter, carriage return. With the defaults (1, 0, 0) this gives "01N00L\r", six
            // characters before the carriage return.
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("1");

            // Speed is clamped to 2, so 7 sends "S" just as 2 does. The parameter is a byte and
            // cannot be negative, so the switch always matches one of its three cases.
            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }

            SerialPort_DCFAN[deviceNumber].Write("0");

            // Color sources 0, 1 and 2 are written as those digits; anything above 2 is sent as
            // "2".
            if (colorsSource > 2) _colorsSource = 2;
            switch (_colorsSource)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("0"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("1"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("2"); break;
            }
            // Brightness 0 sends "L", 1 sends "M", and 2 or more sends "D".
            if (brightness > 2) _brightness = 2;
            switch (_brightness)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("L"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("M"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("D"); break;
            }

            SerialPort_DCFAN[deviceNumber].Write("\r");

            // Pending data in both buffers is thrown away after the command has been sent. Only
            // this effect does this.
            while (SerialPort_DCFAN[deviceNumber].BytesToWrite > 0)
                System.Threading.Thread.Sleep(1);
            SerialPort_DCFAN[deviceNumber].DiscardInBuffer();
            SerialPort_DCFAN[deviceNumber].DiscardOutBuffer();
            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_Risen 漸亮
        public int GE_Risen(byte speed = 1, byte direction = 0, byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _speed = speed;
            byte _direction = direction;
            byte _repeatCount = repeatCount;

            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Frame: "02", speed letter, direction letter, "00", repeat digit, carriage return.
            // Speed 0, direction 1 and repeat 12 give "02FR00C\r".
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("2");

            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }

            // Direction 0 sends "F", 1 sends "R", and 2 or more sends "B".
            if (direction > 2) _direction = 2;
            switch (_direction)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("R"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("B"); break;
            }
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            // The repeat count is clamped to 15 and sent as one uppercase hex digit: 10 becomes
            // "A", and both 15 and 200 become "F".
            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_Laminating 層疊
        public int GE_Laminating(byte speed = 1, byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _speed = speed;
            byte _repeatCount = repeatCount;

            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }

            // Frame: "03", speed letter, "000", repeat hex digit. The defaults give "03N0000\r".
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("3");

            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");

            SerialPort_DCFAN[deviceNumber].Write("0");
            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_Extending 延伸
        public int GE_Extending(byte speed = 1,  byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _speed = speed;
            byte _repeatCount = repeatCount;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }

            // Same layout as GE_Laminating under command "04". Speed 2 and repeat 3 send
            // "04S0003\r".
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("4");

            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");

            SerialPort_DCFAN[deviceNumber].Write("0");
            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_Dancing 舞動
        public int GE_Dancing(byte speed = 1, byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _speed = speed;
            byte _repeatCount = repeatCount;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }

            // Command "05" with the same speed and repeat fields as GE_Extending; only the second
            // code character differs.
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("5");

            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");

            SerialPort_DCFAN[deviceNumber].Write("0");
            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError; 
        }
        //Renesas_Fan GE_DancingRandom 舞動[循環]
        public int GE_DancingRandom( byte repeatCount = 0, int deviceNumber = 0)
        {
           if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }

            byte _repeatCount = repeatCount;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // This frame has no speed field: "06", four literal zeros, then the repeat digit.
            // Repeat 5 gives "0600005\r".
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("6");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_MetroShower 流星瀑布
        public int GE_MeteroShower(byte speed = 1,  byte direction = 0,  byte colorsSource = 0, byte brightness = 0, byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _speed = speed;
            byte _direction = direction;
            byte _colorsSource = colorsSource;
            byte _brightness = brightness;
            byte _repeatCount = repeatCount;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }

            // Carries all five parameters: "07", speed letter, direction letter, color digit,
            // brightness letter, repeat hex digit. Speed 1, direction 2, color 1, brightness 2 and
            // repeat 20 send "07NB1DF\r", with the 20 clamped to F.
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("7");

            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }

            if (direction > 2) _direction = 2;
            switch (_direction)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("R"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("B"); break;
            }

            if (colorsSource > 2) _colorsSource = 2;
            switch (_colorsSource)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("0"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("1"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("2"); break;
            }
            if (brightness > 2) _brightness = 2;
            switch (_brightness)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("L"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("M"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("D"); break;
            }

            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_Breath 轉換色彩
        public int GE_Breath(byte speed = 1, byte colorsSource = 0, byte brightness = 0,  byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _speed = speed;
            byte _colorsSource = colorsSource;
            byte _brightness = brightness;
            byte _repeatCount = repeatCount;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }

            // Layout: "08", speed letter, "0", color digit, brightness letter, repeat digit. The
            // defaults give "08N00L0\r". Unlike GE_FillColor it adds a repeat digit and does not
            // wait on or discard the buffers.
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("8");

            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }

            SerialPort_DCFAN[deviceNumber].Write("0");

            if (colorsSource > 2) _colorsSource = 2;
            switch (_colorsSource)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("0"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("1"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("2"); break;
            }
            if (brightness > 2) _brightness = 2;
            switch (_brightness)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("L"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("M"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("D"); break;
            }

            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_BreathRandom 轉換色彩[循環]
        public int GE_BreathRandom( byte brightness = 0,  byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _brightness = brightness;
            byte _repeatCount = repeatCount;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Command "09", then "000", the brightness letter and the repeat digit. Brightness 1
            // and repeat 4 give "09000M4\r".
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("9");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");

            if (brightness > 2) _brightness = 2;
            switch (_brightness)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("L"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("M"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("D"); break;
            }
            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_Blink 閃爍
        public int GE_Blink(byte speed = 1, byte colorsSource = 0, byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _speed = speed;
            byte _colorsSource = colorsSource;
            byte _repeatCount = repeatCount;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Command "10": speed letter, "0", color digit, "0", repeat digit. Speed 0, color 2
            // and repeat 1 give "10F0201\r".
            SerialPort_DCFAN[deviceNumber].Write("1");
            SerialPort_DCFAN[deviceNumber].Write("0");

            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }
            SerialPort_DCFAN[deviceNumber].Write("0");
            if (colorsSource > 2) _colorsSource = 2;
            switch (_colorsSource)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("0"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("1"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("2"); break;
            }
            SerialPort_DCFAN[deviceNumber].Write("0");
            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_BlinkDouble 雙閃爍
        public int GE_BlinkDouble(byte speed = 1,  byte colorsSource = 0, byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _speed = speed;
            byte _colorsSource = colorsSource;
            byte _repeatCount = repeatCount;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Same field order as GE_Blink, under command "11".
            SerialPort_DCFAN[deviceNumber].Write("1");
            SerialPort_DCFAN[deviceNumber].Write("1");

            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }
            SerialPort_DCFAN[deviceNumber].Write("0");
            if (colorsSource > 2) _colorsSource = 2;
            switch (_colorsSource)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("0"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("1"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("2"); break;
            }
            SerialPort_DCFAN[deviceNumber].Write("0");
            if (repeatCount > 15) _repeatCount = 15;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_MultiBlinkRandom 連續不規律閃爍[循環]
        public int GE_MultiBlinkRandom(int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Fixed frame "12F\r"; the only parameter is the device number.
            SerialPort_DCFAN[deviceNumber].Write("1");
            SerialPort_DCFAN[deviceNumber].Write("2");
            SerialPort_DCFAN[deviceNumber].Write("F");
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_FlashLight Flash Light
        public int GE_FlashLight(byte speed = 1, byte repeatCount = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _speed = speed;
            byte _repeatCount = repeatCount;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }


            // Frame: "13", speed letter, "000", repeat digit. The defaults give "13N0000\r".
            SerialPort_DCFAN[deviceNumber].Write("1");
            SerialPort_DCFAN[deviceNumber].Write("3");

            if (speed > 2) _speed = 2;
            switch (_speed)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("F"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("N"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("S"); break;
            }

            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            // Here the repeat is clamped to 9 rather than 15, so the hex digit stays within 0 to
            // 9; repeat 12 sends "9".
            if (repeatCount > 9) _repeatCount = 9;
            SerialPort_DCFAN[deviceNumber].Write(_repeatCount.ToString("X"));
            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //Renesas_Fan GE_RainbowFlashLight 七彩閃爍
        public int GE_RainbowFlashLight(byte brightness = 0, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            byte _brightness = brightness;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }

            // Frame "14000" plus the brightness letter, with no repeat digit. Brightness 2 or more
            // gives "14000D\r".
            SerialPort_DCFAN[deviceNumber].Write("1");
            SerialPort_DCFAN[deviceNumber].Write("4");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");
            SerialPort_DCFAN[deviceNumber].Write("0");

            if (brightness > 2) _brightness = 2;
            switch (_brightness)
            {
                case 0: SerialPort_DCFAN[deviceNumber].Write("L"); break;
                case 1: SerialPort_DCFAN[deviceNumber].Write("M"); break;
                case 2: SerialPort_DCFAN[deviceNumber].Write("D"); break;
            }

            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }
        //----------------------------------------------------------------------
        //下面開始是不指定設備編號來發出廣播式指令
        public int GE_Demo_All()
        {
            // Broadcasts by iteration, calling GE_Demo for indexes 0 to DeviceCount - 1. A failing
            // device does not stop the loop, and the return value is the status of the last index
            // only. With DeviceCount 0 the existing LastError is returned unchanged.
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_Demo(d);
            }
            return LastError;
        }

        public int GE_Stop_All()
        {
            // Follows the same pattern as GE_Demo_All. Indexes below DeviceCount whose port never
            // opened simply yield DeviceIsNotOpen.
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_Stop(d);
            }
            return LastError;
        }
        //Renesas_Fan GE_FillColor 全亮
        public int GE_FillColor_All(byte speed = 1, byte colorsSource = 0, byte brightness = 0)
        {
            // Each device runs the full GE_FillColor, including its wait for BytesToWrite to reach
            // zero, so devices are served one after another.
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_FillColor(speed, colorsSource, brightness, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_Risen 漸亮
        public int GE_Risen_All(byte speed = 1, byte direction = 0, byte repeatCount = 0)
        {
            // Arguments pass through unchanged, and clamping happens inside GE_Risen for each
            // device.
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_Risen(speed, direction, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_Laminating 層疊
        public int GE_Laminating_All(byte speed = 1, byte repeatCount = 0)
        {
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_Laminating(speed, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_Extending 延伸
        public int GE_Extending_All(byte speed = 1, byte repeatCount = 0)
        {
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_Extending(speed, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_Dancing 舞動
        public int GE_Dancing_All(byte speed = 1, byte repeatCount = 0)
        {
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_Dancing(speed, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_DancingRandom 舞動 [循環]
        public int GE_DancingRandom_All(byte repeatCount = 0)
        {
            // A repeatCount above 15 is clamped separately for each device inside
            // GE_DancingRandom.
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_DancingRandom(repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_MetroShower 流星瀑布
        public int GE_MeteroShower_All(byte speed = 1, byte direction = 0, byte colorsSource = 0, byte brightness = 0, byte repeatCount = 0)
        {
            // Forwards the five effect parameters in GE_MeteroShower's order, with d as the device
            // number.
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_MeteroShower(speed, direction, colorsSource, brightness, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_Breath 轉換色彩
        public int GE_Breath_All(byte speed = 1, byte colorsSource = 0, byte brightness = 0, byte repeatCount = 0)
        {
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_Breath(speed, colorsSource, brightness, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_BreathRandom 轉換色彩 [循環]
        public int GE_BreathRandom_All(byte brightness = 0, byte repeatCount = 0)
        {
            // Every device receives the same brightness letter and repeat digit.
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_BreathRandom(brightness, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_Blink 閃爍
        public int GE_Blink_All(byte speed = 1, byte colorsSource = 0, byte repeatCount = 0)
        {
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_Blink(speed, colorsSource, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_BlinkDouble 雙閃爍
        public int GE_BlinkDouble_All(byte speed = 1, byte colorsSource = 0, byte repeatCount = 0)
        {
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_BlinkDouble(speed, colorsSource, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_MultiBlinkRandom 連續不規律閃爍 [循環]
        public int GE_MultiBlinkRandom_All()
        {
            // Sends "12F\r" to each device index in turn.
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_MultiBlinkRandom(d);
            }
            return LastError;
        }
        //沒有 GE_MultiBlink
        public int GE_FlashLight_All(byte speed = 1, byte repeatCount = 0)
        {
            // Each device receives the repeat value clamped to 9 by GE_FlashLight.
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_FlashLight(speed, repeatCount, d);
            }
            return LastError;
        }
        //Renesas_Fan GE_RainbowFlashLight 七彩閃爍
        public int GE_RainbowFlashLight_All(byte brightness = 0)
        {
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = GE_RainbowFlashLight(brightness, d);
            }
            return LastError;
        }
        //Set介面
        public int SetLEDsColor(ushort ActiveLED, byte R, byte G, byte B, byte Bright = 32,  int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Adds bit 16 to the mask. The loop below reads only bits 15 down to 0, so the
            // characters sent are exactly the 16 bits of ActiveLED, most significant first:
            // ActiveLED 0x8001 gives "1000000000000001".
            int LedBit = 65536 + (int)ActiveLED;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Frame: "C", 16 mask characters, R, G and B as three decimal digits each, Bright as
            // two digits, then a carriage return. ActiveLED 3, R 255, G 0, B 16 and Bright 32 give
            // "C000000000000001125500001632", 28 characters before the carriage return.
            SerialPort_DCFAN[deviceNumber].Write("C");
            for (int i = 15; i >= 0; i--)
            {
                if (GetBitState(LedBit, i))
                    SerialPort_DCFAN[deviceNumber].Write("1");
                else
                    SerialPort_DCFAN[deviceNumber].Write("0");
            }
            // D3 pads a byte to three digits, so 7 becomes "007" and 255 stays "255". Each color
            // therefore takes exactly three characters, written one digit per call.
            SerialPort_DCFAN[deviceNumber].Write(R.ToString("D3").Substring(0, 1));
            SerialPort_DCFAN[deviceNumber].Write(R.ToString("D3").Substring(1, 1));
            SerialPort_DCFAN[deviceNumber].Write(R.ToString("D3").Substring(2, 1));

            SerialPort_DCFAN[deviceNumber].Write(G.ToString("D3").Substring(0, 1));
            SerialPort_DCFAN[deviceNumber].Write(G.ToString("D3").Substring(1, 1));
            SerialPort_DCFAN[deviceNumber].Write(G.ToString("D3").Substring(2, 1));

            SerialPort_DCFAN[deviceNumber].Write(B.ToString("D3").Substring(0, 1));
            SerialPort_DCFAN[deviceNumber].Write(B.ToString("D3").Substring(1, 1));
            SerialPort_DCFAN[deviceNumber].Write(B.ToString("D3").Substring(2, 1));

            // Bright is padded with D2, so values from 0 to 99 give two digits, with 5 giving
            // "05". From 100 up the string has three digits and only the first two are sent, so
            // 150 sends "15".
            SerialPort_DCFAN[deviceNumber].Write(Bright.ToString("D2").Substring(0, 1));
            SerialPort_DCFAN[deviceNumber].Write(Bright.ToString("D2").Substring(1, 1));

            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }


        /// <summary>
        /// Sends the same color frame to every index below DeviceCount and returns the last
        /// device's status.
        /// </summary>
        public int SetLEDsColor_All(ushort ActiveLED, byte R, byte G, byte B, byte Bright = 32)
        {
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = SetLEDsColor(ActiveLED, R, G, B, Bright, d);
            }
            return LastError;
        }

        public int SetLEDsBreath(ushort ActiveLED, byte RisingTime, byte FallingTime, byte PauseTime,  byte Repeat, int deviceNumber = 0)
        {
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // The mask is built the same way as in SetLEDsColor: bit 16 is added but never read.
            int LedBit = 65536 + (int)ActiveLED;
            if (!SerialPort_DCFAN[deviceNumber].IsOpen)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // Frame: "B", 16 mask characters, then RisingTime, FallingTime, PauseTime and Repeat
            // as three-digit decimals, then a carriage return. Mask 1, rising 10, falling 20,
            // pause 0 and repeat 3 give "B0000000000000001010020000003", 29 characters before the
            // carriage return.
            SerialPort_DCFAN[deviceNumber].Write("B");
            for (int i = 15; i >= 0; i--)
            {
                if (GetBitState(LedBit, i))
                    SerialPort_DCFAN[deviceNumber].Write("1");
                else
                    SerialPort_DCFAN[deviceNumber].Write("0");
            }
            // Unlike the effect methods, these values are not clamped: any byte from 0 to 255 is
            // sent as its three digits.
            SerialPort_DCFAN[deviceNumber].Write(RisingTime.ToString("D3").Substring(0, 1));
            SerialPort_DCFAN[deviceNumber].Write(RisingTime.ToString("D3").Substring(1, 1));
            SerialPort_DCFAN[deviceNumber].Write(RisingTime.ToString("D3").Substring(2, 1));

            SerialPort_DCFAN[deviceNumber].Write(FallingTime.ToString("D3").Substring(0, 1));
            SerialPort_DCFAN[deviceNumber].Write(FallingTime.ToString("D3").Substring(1, 1));
            SerialPort_DCFAN[deviceNumber].Write(FallingTime.ToString("D3").Substring(2, 1));

            SerialPort_DCFAN[deviceNumber].Write(PauseTime.ToString("D3").Substring(0, 1));
            SerialPort_DCFAN[deviceNumber].Write(PauseTime.ToString("D3").Substring(1, 1));
            SerialPort_DCFAN[deviceNumber].Write(PauseTime.ToString("D3").Substring(2, 1));

            SerialPort_DCFAN[deviceNumber].Write(Repeat.ToString("D3").Substring(0, 1));
            SerialPort_DCFAN[deviceNumber].Write(Repeat.ToString("D3").Substring(1, 1));
            SerialPort_DCFAN[deviceNumber].Write(Repeat.ToString("D3").Substring(2, 1));

            SerialPort_DCFAN[deviceNumber].Write("\r");

            LastError = (int)ErrorCode.Success;
            return LastError;
        }

        /// <summary>
        /// Applies one breath setting to each index below DeviceCount; the returned status comes
        /// from the last index.
        /// </summary>
        public int SetLEDsBreath_All(ushort ActiveLED, byte RisingTime, byte FallingTime, byte PauseTime, byte Repeat)
        {
            for (int d = 0; d < DeviceCount; d++)
            {
                LastError = SetLEDsBreath(ActiveLED, RisingTime, FallingTime, PauseTime, Repeat, d);
            }
            return LastError;
        }

        private bool GetBitState(int value, int idx)
        {
            // idx must lie between 0 and 15, because 1 << 16 is 65536, which Convert.ToUInt16
            // rejects with OverflowException; the callers pass only 15 down to 0. Example: value
            // 65541 with idx 2 gives mask 4, and 65541 & 4 = 4, so the result is true.
            UInt16 mask = Convert.ToUInt16(1 << idx);
            return (mask & value) == mask;
        }

        /// <summary>
        /// 查詢裝置的Serial Port Write buffer size大小
        /// </summary>
        /// <param name="deviceNumber">Enter the device number, total devices =  DeviceCount from IsDeviceConnect function</param>
        private int GetWriteBufferSize(int deviceNumber = 0)
        {
            // A null slot returns the DeviceIsNotOpen code, 5, in place of a size and also sets
            // LastError.
            if (SerialPort_DCFAN[deviceNumber] == null)
            {
                LastError = (int)ErrorCode.DeviceIsNotOpen;
                return LastError;
            }
            // This check does not require an open port: a non-null slot that has been closed still
            // reports its configured WriteBufferSize.
            return SerialPort_DCFAN[deviceNumber].WriteBufferSize;
        }
    }
}
