/*
 * Drives the lighting of a GK70 or GK80 keyboard through HID feature reports sent via HID_Basic.
 * The device is opened by vendor and product ID, its current profile and version string are read,
 * and lighting commands are then written to the handle kept in device. Each command is a byte
 * packet that starts with report ID 0x01 and 0xEA and ends with an XOR checksum of every byte
 * after the report ID; packets longer than one report are split into 7-byte pieces after the
 * report ID. Effects either pick a built-in mode and its colour, or upload per-key colours to a
 * profile and select the Custom mode. The animation methods replay precomputed frames of key/R/G/B
 * rows from Animation, most of them on a new thread with a fixed delay between frames.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace MysticLight_AllDevice.Device.Keyboard.GK80
{
    public class GK7080
    {
        /// <summary>
        /// Each member's numeric value is the style byte that Set_LED_Mode sends, so Static is 0
        /// and Custom is 10; reordering or inserting members changes what the keyboard receives.
        /// </summary>
        public enum Enum_Styles { Static, Wave, Rainbow, Cross, Star, Raindrop, Breathing, Dimming, Snake, Word, Custom, LOL, CS_GO, Overwatch }
        /// <summary>
        /// Vendor ID shared by both models; only the product ID separates a GK80 from a GK70.
        /// </summary>
        const ushort VID = 0x0D62;
        public const ushort PID_GK80 = 0xB80;
        public const ushort PID_GK70 = 0xB70;
        /// <summary>
        /// Native handle from HID_Basic.openMyDevice; IntPtr.Zero means no device is open, and
        /// every command method writes to whatever handle is stored here.
        /// </summary>
        public IntPtr device = IntPtr.Zero;
        /// <summary>
        /// Filled by Init through Get_Version and then parsed by CheckPerKeySupport.
        /// </summary>
        public string Version = "";

        /// <summary>
        /// Profile used when a colour method is given profile 0x00; Get_CurrentProfile overwrites
        /// it, and because it is static every instance shares it.
        /// </summary>
        internal static byte CurrentProfile = 0x01;

        /// <summary>
        /// Maps the first five characters of the version string to the lowest PCB number that
        /// allows per-key colour; the "S2405" entry (0x1d, which is 29) also serves as the lowest
        /// firmware number for every model.
        /// </summary>
        public static Dictionary<string, byte> GK7080PerKeySupportVersion = new Dictionary<string, byte>()
        {
            { "S2405" ,     0x1d   },  
            { "S2543" ,     0x23   },  
            { "S2671" ,     0x23   },  
            { "S2672" ,     0x23   },  
            { "S2544" ,     0x1C   },  
            { "S2669" ,     0x1C   },  
            { "S2670" ,     0x1C   },  
        };


        public System.Threading.Thread Thread_GK80;  

        /// <summary>
        /// Plays the low-HP frames on a new thread: for each step j it writes the keys of
        /// Step_All[j], waits 30 ms, then writes the keys of Step_All_b[j], so Step_All_b needs at
        /// least as many steps as Step_All. The method returns right after starting the thread,
        /// while frames are still being sent.
        /// </summary>
        public  bool Animation_LowHP()
        {
            bool result = true;
            Thread Thread_Stealth = new Thread(delegate ()
            {
                for (int j = 0; j < Animation.LowHP.Step_All.Count; j++)
                {
                    // Each row is key, R, G, B, and each row is written with its own
                    // Set_Keyboard_SingleLEDColor call.
                    for (int i = 0; i < Animation.LowHP.Step_All[j].GetLength(0); i++)
                    {
                        result &= Set_Keyboard_SingleLEDColor(Animation.LowHP.Step_All[j][i, 0], Animation.LowHP.Step_All[j][i, 1], Animation.LowHP.Step_All[j][i, 2], Animation.LowHP.Step_All[j][i, 3]);
                    }
                    // The 30 ms pause separates the two halves of a step; no pause follows the
                    // second half before the next step begins.
                    Thread.Sleep(30);
                    for (int i = 0; i < Animation.LowHP.Step_All_b[j].GetLength(0); i++)
                    {
                        result &= Set_Keyboard_SingleLEDColor(Animation.LowHP.Step_All_b[j][i,0], Animation.LowHP.Step_All_b[j][i,1], Animation.LowHP.Step_All_b[j][i, 2], Animation.LowHP.Step_All_b[j][i,3]);
                    }
                }
            });
            Thread_Stealth.Start();

            return result;


        }
        /// <summary>
        /// Sets the whole board to the given colour with Static, then on the same worker thread
        /// writes each bullet-time frame key by key, with 50 ms between frames.
        /// </summary>
        public  bool Animation_BulletTime(byte r, byte g , byte b)
        {
            bool result = true;
            Thread Thread_Stealth = new Thread(delegate ()
            {
                Static(r, g, b);
                foreach (var frame in Animation.BulletTime.Step_All)
                {
                    for (int i = 0; i < frame.GetLength(0); i++)
                    {
                        result &= Set_Keyboard_SingleLEDColor(frame[i, 0], frame[i, 1], frame[i, 2], frame[i, 3]);
                    }
                    Thread.Sleep(50);
                }
            });
            Thread_Stealth.Start();

            return result;

        }
        /// <summary>
        /// Streams the stealth frames, coloured from r, g and b by Step_All_RGB, on a new thread,
        /// one key per call and 50 ms between frames.
        /// </summary>
        public  bool Animation_Stealth(byte r, byte g, byte b)
        {
            bool result = true;
            Thread Thread_Stealth = new Thread(delegate ()
            {
                foreach (var frame in Animation.Stealth.Step_All_RGB(r, g, b))
                {
                    for (int i = 0; i < frame.GetLength(0); i++)
                    {
                        result &= Set_Keyboard_SingleLEDColor(frame[i, 0], frame[i, 1], frame[i, 2], frame[i, 3]);
                    }
                    Thread.Sleep(50);
                }
            });
            Thread_Stealth.Start();

            return result;

        }
        /// <summary>
        /// Same frame sequence as Animation_Stealth, with eleven extra keys per frame lit pure blue
        /// (0, 0, 255).
        /// </summary>
        public  bool Animation_ShadowOfNyx(byte r , byte g , byte b)
        {
            bool result = true;
            Thread Thread_Stealth = new Thread(delegate ()
            {
                foreach (var frame in Animation.Stealth.Step_All_RGB(r, g, b))
                {
                    for (int i = 0; i < frame.GetLength(0); i++)
                    {
                        result &= Set_Keyboard_SingleLEDColor(frame[i, 0], frame[i, 1], frame[i, 2], frame[i, 3]);
                    }
                    Random rnd = new Random();
                    // rnd.Next(144) yields key numbers 0 to 143, and the same key can be drawn
                    // more than once in a frame; these calls do not feed into result.
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Set_Keyboard_SingleLEDColor((byte)rnd.Next(144), 0, 0, 255);
                    Thread.Sleep(50);
                }
            });
            Thread_Stealth.Start();

            return result;
        
        }
        /// <summary>
        /// Each frame is drawn on a dark board: off() clears the previous ring before the frame's
        /// keys are written, and a final off() leaves every key dark after the last frame.
        /// </summary>
        public  bool Animation_Circle(byte r, byte g, byte b)
        {
            bool result = true;
            Thread Thread_Circle = new Thread(delegate ()
            {
                foreach (var frame in Animation.Circle.Step_All_RGB(r, g, b) ) 
                {
                    off();
                    for (int i = 0; i <= frame.GetUpperBound(0); i++)
                    {
                        result &= Set_Keyboard_SingleLEDColor(frame[i, 0], frame[i, 1], frame[i, 2], frame[i, 3]);                      
                    }
                    Thread.Sleep(50);
                };
                off();
            });
            Thread_Circle.Start();
            return result;
        }
        /// <summary>
        /// Unlike the threaded animations, this one runs on the caller's thread and blocks for
        /// about 50 ms per frame plus transfer time; each frame goes through
        /// Set_Keyboard_SyncColor_Free as one batch instead of key by key.
        /// </summary>
        public  bool Animation_Synchorization(byte r, byte g, byte b)
        {
            bool result = true;
               foreach (var frame in Animation.Synchorization.Step_All_RGB(r, g, b))
                {
                off();
                result &= Set_Keyboard_SyncColor_Free(frame);
                Thread.Sleep(50);
            };
            off();
            return result;
        }
   
        /// <summary>
        /// Plays the circle frames in reverse order and then in forward order on one new thread,
        /// clearing the board before each frame and after each pass.
        /// </summary>
        public bool Animation_LevelUp(byte r, byte g, byte b)
        {
            bool result = true;
            Thread Thread_LevelUp = new Thread(delegate ()
            {
                foreach (var frame in Animation.Circle.Step_All_RGB_Reverse(r, g, b))
                {
                    off();
                    for (int i = 0; i <= frame.GetUpperBound(0); i++)
                    {
                        result &= Set_Keyboard_SingleLEDColor(frame[i, 0], frame[i, 1], frame[i, 2], frame[i, 3]);
                    }
                    Thread.Sleep(50);

                };
                off();
                foreach (var frame in Animation.Circle.Step_All_RGB(r, g, b))
                {
                    off();
                    for (int i = 0; i <= frame.GetUpperBound(0); i++)
                    {
                        result &= Set_Keyboard_SingleLEDColor(frame[i, 0], frame[i, 1], frame[i, 2], frame[i, 3]);
                    }
                    Thread.Sleep(50);
                };
                off();
            });
            Thread_LevelUp.Start();
            return result;
        }
        /// <summary>
        /// Writes every assassination frame back to back with no delay between frames, so only the
        /// HID transfers set its pace.
        /// </summary>
        public  bool Animation_Assassination()
        {
            bool result = true;
            Thread Thread_Stealth = new Thread(delegate ()
            {
                foreach (var frame in Animation.Assassination.Step_All)
                {
                    for (int i = 0; i <= frame.GetUpperBound(0); i++)
                    {
                        result &= Set_Keyboard_SingleLEDColor(frame[i, 0], frame[i, 1], frame[i, 2], frame[i, 3]);
                    }
                }
            });
            Thread_Stealth.Start();

            return result;
        }
        /// <summary>
        /// Sends the 0x08 profile command and selects Custom mode before uploading frames, since
        /// Set_Keyboard_Color_Free writes per-key colours for Custom mode. Each frame is a full
        /// batch upload, and the call blocks until the last frame is sent.
        /// </summary>
        public  bool Animation_SpecialSkill(byte r, byte g , byte b)
        {
             bool result = true;
            Set_DeleteCustomizedModeLEDColor();
            Thread.Sleep(1);
            Set_LED_Mode((byte)Enum_Styles.Custom);
            Thread.Sleep(1);

            foreach (var frame in Animation.SpecialSkill.Step_All_RGB(r, g, b))
                {
                result &= Set_Keyboard_Color_Free(frame);
                Thread.Sleep(1);
               }
            return result;
        }  
        /// <summary>
        /// Same sequence as Animation_SpecialSkill, using the fixed ShieldBreak frames with no
        /// colour argument.
        /// </summary>
        public  bool Animation_ShieldBreak()
        {
            bool result = true;
            Set_DeleteCustomizedModeLEDColor();
            Thread.Sleep(1);
            Set_LED_Mode((byte)Enum_Styles.Custom);
            Thread.Sleep(1);

            foreach (var frame in Animation.ShieldBreak.Step_All)
            {
                result &= Set_Keyboard_Color_Free(frame);
                Thread.Sleep(1);
            }
            return result;
        }
        /// <summary>
        /// Returns a new n×4 array that holds each input row's key number in column 0 and the same
        /// r, g, b in columns 1–3, the row format every colour method here expects; only column 0
        /// of keys is read. Example: keys {{5},{9}} with (255,0,0) gives {{5,255,0,0},{9,255,0,0}}.
        /// </summary>
        public static byte[,] KeyAndRGB(byte[,] keys ,byte r , byte g , byte b)
        {
            byte[,] KeyColor = new byte[keys.GetLength(0), 4];
            int j = 0;
            for (int i = 0; i < keys.GetLength(0); i++) 
            {
                KeyColor[i,0] = keys[i,0];
                KeyColor[i, 1] = r;
                KeyColor[i, 2] = g;
                KeyColor[i, 3] = b;
                j++;
            }
            return KeyColor;
        }

        /// <summary>
        /// Decides from the version string whether per-key colour is supported. Any of these gives
        /// false: a parse failure, a firmware number below 29, a model prefix missing from
        /// GK7080PerKeySupportVersion, or a PCB number below that model's minimum.
        /// </summary>
        bool CheckPerKeySupport(string versionString)
        {
            bool result = false;
            int  version = 0 ;
            int PCB_Version = 0;
            string modelName = "";

            try
            {
                // Reads the two decimal digits that follow "S2405V". Example: for "S2405V31" the
                // substring starts at 0 + 6 and reads "31", so version is 31.
                version = Convert.ToInt32(versionString.Substring(versionString.IndexOf("S2405V") + 6, 2));
                // Reads two digits six characters after the first "S2"; for "S2405V31" this is the
                // same "31", which is then compared with the model minimum 0x1d (29) and passes.
                PCB_Version = Convert.ToInt32(versionString.Substring(versionString.IndexOf("S2") + 6, 2));
                // Substring throws when the string is too short and Convert.ToInt32 throws on
                // non-digits; the empty catch then leaves result false.
                modelName = versionString.Substring(0, 5);
                result = true;

            }
            catch
            {

            }
            byte modelMinVersion;
                // The || chain stops at the first test that decides the outcome, so
                // modelMinVersion is compared only after TryGetValue has found the model.
                if ((version < GK7080PerKeySupportVersion["S2405"] ) || !GK7080PerKeySupportVersion.TryGetValue(modelName, out modelMinVersion) || ( PCB_Version < modelMinVersion))
            {
                result = false;

            }




            return result;

        }
        /// <summary>
        /// Tries a GK80 first and falls back to a GK70 only if that fails. The per-key check then
        /// runs on the Version string that Init read, and any failure closes the handle.
        /// </summary>
        public bool Init_GK70AndGK80()
        {
            bool result = false;
            result = Init(PID_GK80);
            if (!result)
                result = Init(PID_GK70);
            result &= CheckPerKeySupport(Version);
            if (!result)
                CloseDevice();
            return result;
        }
        /// <summary>
        /// On success the profile is read before the version, and the results go into
        /// CurrentProfile and Version; the return value reports only whether the handle opened.
        /// </summary>
        public bool Init(ushort Pid, ushort DeviceNumber = 1)
        {
            device = HID_Basic.openMyDevice(VID, Pid, 0x01, 0x01, DeviceNumber);

            if (device != IntPtr.Zero)
            {
                Get_CurrentProfile();
                Get_Version(ref Version);
                return true;
            }
            else
                return false;

        }
        /// <summary>
        /// Adds the connected-device counts that HID_Basic reports for both product IDs, so one
        /// GK80 plus one GK70 gives 2.
        /// </summary>
        public static int IsDeviceConnect_GK70AndGK80()
        {
            int Device1 = IsDeviceConnect(PID_GK80);
            int Device2 = IsDeviceConnect(PID_GK70);
            return Device1 + Device2;
        }
        public static int IsDeviceConnect(ushort Pid)
        {
            
            return HID_Basic.IsDeviceConnect_Number((ushort)VID, Pid, 0x01, 0x01);
        }
        /// <summary>
        /// A return of 1 from HID_Basic.CloseDevice counts as success; device is not reset to
        /// IntPtr.Zero here.
        /// </summary>
        public bool CloseDevice()
        {

            if (HID_Basic.CloseDevice(device) == 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Sends command 0xB0 and reads the reply through Get8ByteFeature. The version text is the
        /// 17 ASCII bytes starting at offset 4 of the reply, and 10 ms pauses separate the write
        /// from the read.
        /// </summary>
        public bool Get_Version(ref string version_String)
        {
            bool result = true;
            version_String = "";
            byte[] Data = new byte[50];
            Data[0] = 0x01;
            Data[1] = 0xea;
            // 0x02 counts the bytes that follow it: the command byte and the checksum.
            Data[2] = 0x02;
            Data[3] = 0xB0;

            // XORs bytes 1 to 3 into byte 4, which starts at zero in the new array. Example: 0xEA
            // ^ 0x02 ^ 0xB0 = 0x58.
            for (int i = 1; i < 4; i++)
            {
                Data[4] = (byte)(Data[4] ^ Data[i]);
            }
            System.Threading.Thread.Sleep(10);
            // Only the first 8 bytes of the 50-byte buffer are sent, which covers report ID,
            // header, length, command and checksum.
            result &= HID_Basic.SetFeature(device, Data, 8) == 1;
            System.Threading.Thread.Sleep(10);
            byte[] Data_Receive = new byte[50];
            result &= Get8ByteFeature(ref Data_Receive);
            version_String = Encoding.ASCII.GetString(Data_Receive, 4, 17);

            return result;
        }
        /// <summary>
        /// Sends command 0x4A with the style byte from Enum_Styles, then reads a 9-byte reply into
        /// the same buffer. It returns the GetFeature status, which callers treat as success when
        /// it equals 1.
        /// </summary>
        int Set_LED_Mode(byte style)
        {


            byte[] Data = new byte[50];
            Data[0] = 0x01;
            Data[1] = 0xea;
            Data[2] = 0x03;
            Data[3] = 0x4A;
            Data[4] = style;
            for (int i = 1; i < 5; i++)
            {

                Data[5] = (byte)(Data[5] ^ Data[i]);

            }

            HID_Basic.SetFeature(device, Data, 8);
            System.Threading.Thread.Sleep(1);
            int result = HID_Basic.GetFeature(device, Data, 9);
            System.Threading.Thread.Sleep(1);
            return result;
        }
        /// <summary>
        /// Sets colour, brightness (0x0A by default) and speed for the current built-in mode. The
        /// 10-byte packet does not fit one 8-byte report, so it goes out in two.
        /// </summary>
        int Set_LED_Parameter(byte R, byte G, byte B, byte brightness = 0x0A, byte speed = 0)
        {

            int result = 1;
            byte[] Data = new byte[50];
            Data[0] = 0x01;
            Data[1] = 0xea;
            Data[2] = 0x08;
            Data[3] = 0x4C;
            #region CreateData
            Data[4] = R;
            Data[5] = G;
            Data[6] = B;
            Data[7] = brightness;
            Data[8] = speed;


            for (int i = 1; i < 9; i++)
            {

                Data[9] = (byte)(Data[9] ^ Data[i]);

            }
            #endregion
            // This report carries bytes 0–7; speed (byte 8) and the checksum (byte 9) go in the
            // second report.
            result &= HID_Basic.SetFeature(device, Data, 8);

            #region AFTER
            // The second report holds the report ID, the speed byte, the checksum recomputed from
            // Data[1..8] (which equals Data[9]), and a zero.
            byte[] Data_After = new byte[50];
            Data_After[0] = 0x01;
            Data_After[1] = speed;
            for (int i = 1; i < 9; i++)
            {

                Data_After[2] = (byte)(Data_After[2] ^ Data[i]);

            }
            Data_After[3] = 0x00;
            #endregion

            // The method returns the status of the final GetFeature.
            result = HID_Basic.SetFeature(device, Data_After, 8);
            System.Threading.Thread.Sleep(1);
            result = HID_Basic.GetFeature(device, Data_After, 9);
            System.Threading.Thread.Sleep(1);
            return result;
        }
        /// <summary>
        /// Asks for the active profile with command 0x78, sub-command 0x0A, then reads a 20-byte
        /// reply into a fresh buffer whose report ID is 0x01.
        /// </summary>
        int Get_CurrentProfile()
        {
            byte[] Data = new byte[50];

            Data[0] = 0x01;
            Data[1] = 0xea;
            Data[2] = 0x03;
            Data[3] = 0x78;
            Data[4] = 0x0A;

            for (int i = 1; i < 5; i++)
            {

                Data[5] = (byte)(Data[5] ^ Data[i]);

            }
            HID_Basic.SetFeature(device, Data, 8);
            System.Threading.Thread.Sleep(10);
            Data = new byte[50];
            Data[0] = 0x01;
            int result = HID_Basic.GetFeature(device, Data, 20);
            // A zero in reply byte 3 counts as a good answer, and byte 4 then becomes the shared
            // CurrentProfile; otherwise the previous value stays (0x01 at start).
            if (Data[3] == 0x00)
            {
                CurrentProfile = (byte)Data[4];
            }
            System.Threading.Thread.Sleep(10);


            return result;
        }
        /// <summary>
        /// Selects Static mode and then sets its colour; only the status of Set_LED_Parameter
        /// decides the result.
        /// </summary>
        public bool Static(byte R, byte G, byte B)
        {

            int result = 1;

            Set_LED_Mode((byte)Enum_Styles.Static);


            if ((result & Set_LED_Parameter(R, G, B)) == 1)
            {
                return true;
            }
            else
                return false;
        }
        public bool Star(byte R, byte G, byte B)
        {
            // C# evaluates & operands left to right, so the mode write runs before the parameter
            // write; both statuses must be 1 to return true.
            if ((1 & Set_LED_Mode((byte)Enum_Styles.Star) & Set_LED_Parameter(R, G, B)) == 1)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Same as Star, but with Breathing mode and speed 0x02.
        /// </summary>
        public bool Breathing(byte R, byte G, byte B)
        {
            if ((1 & Set_LED_Mode((byte)Enum_Styles.Breathing) & Set_LED_Parameter(R, G, B, 0x0A, 0x02)) == 1)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Sends sub-command 0x0D of command 0x78 with the colour and a fixed 0x03 in one 10-byte
        /// packet, which Send8ByteFeature splits into two reports.
        /// </summary>
        public bool Flashing(byte R, byte G, byte B)
        {
            bool result = true;

            byte[] Data = new byte[50];
            Data[0] = 0x01;
            Data[1] = 0xea;
            Data[2] = 0x07;
            Data[3] = 0x78;
            Data[4] = 0x0D;
            Data[5] = R;
            Data[6] = G;
            Data[7] = B;
            Data[8] = 0x03;
            // XORs bytes 1–8 into byte 9.
            for (int i = 1; i < 9; i++)
            {

                Data[9] = (byte)(Data[9] ^ Data[i]);

            }
            result &= Send8ByteFeature(Data, 10);

            return result;
        }
        /// <summary>
        /// Same pattern as Breathing, but with Snake mode.
        /// </summary>
        public bool Snake(byte R, byte G, byte B)
        {
            if ((1 & Set_LED_Mode((byte)Enum_Styles.Snake) & Set_LED_Parameter(R, G, B, 0x0A, 0x02)) == 1)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Sets Static mode to black; the animations call this to clear the board between frames.
        /// </summary>
        public bool off()
        {
            return Static(0, 0, 0);
        }
        /// <summary>
        /// Builds the same packet as Set_LED_Mode with a fixed style byte 0x01 but without the
        /// pauses, and returns true when the 9-byte reply read returns 1.
        /// </summary>
        public bool Rainbow()
        {


            byte[] Data = new byte[50];
            Data[0] = 0x01;
            Data[1] = 0xea;
            Data[2] = 0x03;
            Data[3] = 0x4A;
            Data[4] = 0x01;
            for (int i = 1; i < 5; i++)
            {

                Data[5] = (byte)(Data[5] ^ Data[i]);

            }
            HID_Basic.SetFeature(device, Data, 8);
            if (HID_Basic.GetFeature(device, Data, 9) == 1)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Size 0 turns every key off, and sizes 1–8 upload the matching precomputed ring in the
        /// given colour through Set_Keyboard_Color_Free; any other size sends nothing and returns
        /// true.
        /// </summary>
        public bool Circle(byte Size, byte R, byte G, byte B)
        {
            bool result = true;
            switch (Size)
            {
                case 0:
                    result &= Static(0, 0, 0);
                    break;
                case 1:
                    result &= Set_Keyboard_Color_Free(Animation.Circle.Step_RGB(Animation.Circle.Step_1, R, G, B));
                    break;
                case 2:
                    result &= Set_Keyboard_Color_Free(Animation.Circle.Step_RGB(Animation.Circle.Step_2, R, G, B));
                    break;
                case 3:
                    result &= Set_Keyboard_Color_Free(Animation.Circle.Step_RGB(Animation.Circle.Step_3, R, G, B));
                    break;
                case 4:
                    result &= Set_Keyboard_Color_Free(Animation.Circle.Step_RGB(Animation.Circle.Step_4, R, G, B));
                    break;
                case 5:
                    result &= Set_Keyboard_Color_Free(Animation.Circle.Step_RGB(Animation.Circle.Step_5, R, G, B));
                    break;
                case 6:
                    result &= Set_Keyboard_Color_Free(Animation.Circle.Step_RGB(Animation.Circle.Step_6, R, G, B));
                    break;
                case 7:
                    result &= Set_Keyboard_Color_Free(Animation.Circle.Step_RGB(Animation.Circle.Step_7, R, G, B));
                    break;
                case 8:
                    result &= Set_Keyboard_Color_Free(Animation.Circle.Step_RGB(Animation.Circle.Step_8, R, G, B));
                    break;
            }
            return result;
        }

        /// <summary>
        /// Accepts any number of key rows. Above 55 rows, the first 55 go through
        /// _Set_Keyboard_SyncColor_Free without display, and the rest go through
        /// Set_Keyboard_Color_Free, which splits them into 55-row pieces. Sub-command 0x0C is then
        /// sent and its reply read. Example: 80 rows become 55 and 25. Profile 0x00 means
        /// CurrentProfile.
        /// </summary>
        public bool Set_Keyboard_SyncColor_Free(byte[,] keyNumberAndRGB, byte Profile = 0x00, bool show = true)
        {
            bool result = true;
            int keyNumberAndRGBLength = keyNumberAndRGB.GetLength(0);
            byte p = Profile;
            if (p == 0x00)
                p = CurrentProfile;
            if (keyNumberAndRGBLength > 55)
            {
                byte[,] keyNumberAndRGB1 = new byte[55, 4];
                byte[,] keyNumberAndRGB2 = new byte[keyNumberAndRGBLength - 55, 4];
                // Array.Copy treats two-dimensional arrays as flat row-major sequences, so 55 * 4
                // elements are exactly the first 55 rows; this relies on rows being 4 bytes wide.
                Array.Copy(keyNumberAndRGB, keyNumberAndRGB1, 55 * 4);
                Array.Copy(keyNumberAndRGB, 55 * 4, keyNumberAndRGB2, 0, (keyNumberAndRGBLength - 55) * 4);
                result &= _Set_Keyboard_SyncColor_Free(keyNumberAndRGB1, p, false);
                result &= Set_Keyboard_Color_Free(keyNumberAndRGB2, p, show);
            }
            else
            {
                result &= _Set_Keyboard_SyncColor_Free(keyNumberAndRGB, p, show);
            }
            var Data = new byte[10];
            Data[0] = 0x01;
            Data[1] = 0xEA;
            Data[2] = 0x03;
            Data[3] = 0x78;
            Data[4] = 0x0c;

            for (int i = 1; i < 5; i++)
            {

                Data[5] = (byte)(Data[5] ^ Data[i]);

            }
            result &= HID_Basic.SetFeature(device, Data, 8) == 1;
            result &= HID_Basic.GetFeature(device, Data, 9) == 1;
            return result;

        }
        /// <summary>
        /// Builds one packet for up to 55 rows (command 0x78, sub-command 0x0B, then key, R, G, B
        /// per row from offset 5) and streams it in 7-byte pieces. Arrays with fewer than 4
        /// columns, no rows or more than 55 rows are rejected before anything is sent.
        /// </summary>
        bool _Set_Keyboard_SyncColor_Free(byte[,] keyNumberAndRGB, byte Profile = 0x00, bool show = true)
        {
            int result = 1;
            byte[] Data = new byte[50];


            byte p = Profile;
            if (p == 0x00)
                p = CurrentProfile;
            // With the 55-row cap the length byte stays in range: 55 rows give 220 + 4 = 224.
            if (keyNumberAndRGB.GetLength(1) < 4 || keyNumberAndRGB.GetLength(0) < 1 || keyNumberAndRGB.Rank != 2 || keyNumberAndRGB.GetLength(0) > 55)
                return false;
            // The packet size is 4 bytes per row plus 7 bytes of header and trailer.
            var Protocl = new byte[keyNumberAndRGB.Length + 7];
            #region Protocol
            Protocl[0] = 0x01;
            Protocl[1] = 0xEA;
            Protocl[2] = (byte)(keyNumberAndRGB.Length + 4);
            Protocl[3] = 0x78;
            Protocl[4] = 0x0B;
            Protocl[Protocl.Length - 1] = 0x00;
            for (int i = keyNumberAndRGB.GetLowerBound(0); i <= keyNumberAndRGB.GetUpperBound(0); i++)
            {


                Protocl[5 + 4 * i] = keyNumberAndRGB[i, 0];
                Protocl[6 + 4 * i] = keyNumberAndRGB[i, 1];
                Protocl[7 + 4 * i] = keyNumberAndRGB[i, 2];
                Protocl[8 + 4 * i] = keyNumberAndRGB[i, 3];



            }
            // The last byte becomes the XOR of every byte from index 1 up to the one before it; it
            // starts at zero.
            for (int i = 1; i < (Protocl.Length - 1); i++)
            {

                Protocl[Protocl.Length - 1] = (byte)(Protocl[Protocl.Length - 1] ^ Protocl[i]);

            }
            #endregion
            // Sends the packet as reports of the report ID plus up to 7 bytes. The first piece
            // skips Protocl[0] because Data[0] already holds the report ID. Example, one row (11
            // bytes): Protocl[1..7] goes first and Position becomes 8, then Protocl[8..10] goes
            // and Position reaches 11, which ends the loop.
            int Position = 0;
            while (Position < Protocl.Length)
            {
                Array.Clear(Data, 0, Data.Length);
                Data[0] = 0x01;

                int length = Protocl.Length - Position;
                if (length > 7)
                    length = 7;
                if (Position == 0)
                {
                    Position += 1;
                    Array.Copy(Protocl, Position, Data, 1, length);
                }
                else
                {
                    Array.Copy(Protocl, Position, Data, 1, length);
                }
                Position += length;

                #region GetData
                // The whole 50-byte buffer is passed, and Array.Clear has zero-filled everything
                // after the piece.
                result &= HID_Basic.SetFeature(device, Data, (ulong)Data.Length);
                #endregion
            }

            #region Send GetData
            // A single 10-byte reply read follows the last piece.
            HID_Basic.GetFeature(device, Data, 10);
            System.Threading.Thread.Sleep(1);
            #endregion
             return true;



        }

        /// <summary>
        /// Entry point for per-key colour uploads of any size: rows beyond 55 are split off and
        /// handled by a recursive call. Only the last piece keeps show, so Custom mode is selected
        /// once, after all rows are written. Example: 120 rows go out as 55, then 55, then 10, and
        /// only the 10-row piece switches the mode.
        /// </summary>
        public bool Set_Keyboard_Color_Free(byte[,] keyNumberAndRGB, byte Profile = 0x00, bool show = true)
        {
            bool result = true;
            int keyNumberAndRGBLength = keyNumberAndRGB.GetLength(0);
            byte p = Profile;
            if (p == 0x00)
                p = CurrentProfile;
            if (keyNumberAndRGBLength > 55)
            {
                byte[,] keyNumberAndRGB1 = new byte[55, 4];
                byte[,] keyNumberAndRGB2 = new byte[keyNumberAndRGBLength - 55, 4];
                Array.Copy(keyNumberAndRGB, keyNumberAndRGB1, 55 * 4);
                Array.Copy(keyNumberAndRGB, 55 * 4, keyNumberAndRGB2, 0, (keyNumberAndRGBLength - 55) * 4);
                result &= _Set_Keyboard_Color_Free(keyNumberAndRGB1, p, false);
                result &= Set_Keyboard_Color_Free(keyNumberAndRGB2, p, show);
            }
            else
            {
                result &= _Set_Keyboard_Color_Free(keyNumberAndRGB, p, show);
            }
            return result;

        }
        /// <summary>
        /// Uses the same packet layout and transfer as _Set_Keyboard_SyncColor_Free, but with
        /// sub-command 0x06 and the target profile at offset 5, so key rows start at offset 6.
        /// </summary>
        bool _Set_Keyboard_Color_Free(byte[,] keyNumberAndRGB, byte Profile = 0x00, bool show = true)
        {
            int result = 1;
            byte[] Data = new byte[50];
            byte p = Profile;
            if (p == 0x00)
               p = CurrentProfile;
            if (keyNumberAndRGB.GetLength(1) < 4 || keyNumberAndRGB.GetLength(0) < 1 || keyNumberAndRGB.Rank != 2 || keyNumberAndRGB.GetLength(0) > 55)
                return false;
            var Protocl = new byte[keyNumberAndRGB.Length + 7];
            #region Protocol
            Protocl[0] = 0x01;
            Protocl[1] = 0xEA;
            Protocl[2] = (byte)(keyNumberAndRGB.Length + 4);
            Protocl[3] = 0x78;
            Protocl[4] = 0x06;
            Protocl[5] = p;
            for (int i = keyNumberAndRGB.GetLowerBound(0); i <= keyNumberAndRGB.GetUpperBound(0); i++)
            {
                // Rows whose key number is 0 are not copied, so their four bytes stay zero in the
                // packet.
                if(keyNumberAndRGB[i, 0]!=0)
                {
                    Protocl[6 + 4 * i] = keyNumberAndRGB[i, 0];
                    Protocl[7 + 4 * i] = keyNumberAndRGB[i, 1];
                    Protocl[8 + 4 * i] = keyNumberAndRGB[i, 2];
                    Protocl[9 + 4 * i] = keyNumberAndRGB[i, 3];
                }

                    
                
  

            }
            for (int i = 1; i < (Protocl.Length - 1); i++)
            {

                Protocl[Protocl.Length - 1] = (byte)(Protocl[Protocl.Length - 1] ^ Protocl[i]);

            }
            #endregion
            int Position = 0;
            while (Position < Protocl.Length)
            {
                Array.Clear(Data, 0, Data.Length);
                Data[0] = 0x01;

                int length = Protocl.Length - Position;
                if (length > 7)
                    length = 7;
                if (Position == 0)
                {
                    Position += 1;
                    Array.Copy(Protocl, Position, Data, 1, length);
                }
                else
                {
                    Array.Copy(Protocl, Position, Data, 1, length);
                }
                Position += length;

                #region GetData
                // Unlike the sync builder, this one pauses 1 ms after each piece.
                result &= HID_Basic.SetFeature(device, Data, (ulong)Data.Length);
                System.Threading.Thread.Sleep(1);
                #endregion
            }
           

            #region Send GetData
            HID_Basic.GetFeature(device, Data, 9);
            System.Threading.Thread.Sleep(1);
            #endregion
            // Selecting Custom mode shows the uploaded colours; callers that split a large upload
            // pass false for every piece but the last.
            if (show)
            {
                result &= Set_LED_Mode((byte)Enum_Styles.Custom);
                System.Threading.Thread.Sleep(100);
            }
            return true;



        }

        /// <summary>
        /// Sends sub-command 0x08 of command 0x78 with the profile (CurrentProfile when 0x00) and
        /// returns the status of the 9-byte reply read; the frame-upload animations run this before
        /// selecting Custom mode.
        /// </summary>
        public int Set_DeleteCustomizedModeLEDColor(byte Profile = 0x00)
        {
            byte p = Profile;
            if (p == 0x00)
                p = CurrentProfile;
            byte[] Data = new byte[50];
            Data[0] = 0x01;
            Data[1] = 0xea;
            // 0x04 counts the command, sub-command, profile and checksum.
            Data[2] = 0x04;
            Data[3] = 0x78;
            Data[4] = 0x08;
            Data[5] = p;


            for (int i = 1; i < 6; i++)
            {

                Data[6] = (byte)(Data[6] ^ Data[i]);

            }
            HID_Basic.SetFeature(device, Data, 8);
            System.Threading.Thread.Sleep(1);
            int result = HID_Basic.GetFeature(device, Data, 9);
            System.Threading.Thread.Sleep(1);
            return result;
        }
        /// <summary>
        /// Sets one key's colour with sub-command 0x02. The 10-byte packet is split like
        /// Set_LED_Parameter's: the first report carries bytes 0–7 and the second carries b and the
        /// checksum.
        /// </summary>
        public bool Set_Keyboard_SingleLEDColor(byte key, byte r, byte g, byte b)
        {
            int result = 1;
            byte[] Data = new byte[10];
            Data[0] = 0x01;
            Data[1] = 0xea;
            Data[2] = 0x07;
            Data[3] = 0x78;
            Data[4] = 0x02;
            Data[5] = key;
            Data[6] = r;
            Data[7] = g;
            Data[8] = b;
            // Data.Length - 1 is 9, so bytes 1–8 are XORed into byte 9.
            for (int i = 1; i < (Data.Length - 1); i++)
            {
                Data[Data.Length - 1] = (byte)(Data[Data.Length - 1] ^ Data[i]);
            }

            result &= HID_Basic.SetFeature(device, Data, 8);

            #region AFTER
            byte[] Data_After = new byte[10];
            Data_After[0] = 0x01;
            Data_After[1] = b;
            // Recomputes the same checksum into Data_After[2], so the second report is report ID,
            // b, checksum, 0.
            for (int i = 1; i < (Data.Length - 1); i++)
            {

                Data_After[2] = (byte)(Data_After[2] ^ Data[i]);

            }
            Data_After[3] = 0x00;
            #endregion

            result = HID_Basic.SetFeature(device, Data_After, 8);
            System.Threading.Thread.Sleep(1);
            result = HID_Basic.GetFeature(device, Data_After, 9);
            System.Threading.Thread.Sleep(1);
            // Only the final reply read decides the result.
            if (result == 1)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// A packet of up to 8 bytes goes out as one report, followed by a 9-byte reply read into
        /// data. Longer packets go out as 8-byte reports, each holding the report ID and the next 7
        /// bytes from index 1. Example: length 10 sends bytes 1–7, then bytes 8–14, so the buffer
        /// must reach index 14; Flashing's 50-byte buffer does.
        /// </summary>
        bool Send8ByteFeature(byte[] data, int length)
        {
            bool result = true;

            if (length <= 8)
            {
                result &= HID_Basic.SetFeature(device, data, 8) == 1;
                result &= HID_Basic.GetFeature(device, data, 9) == 1;
                Thread.Sleep(1);
            }
            else
            {
                for (int i = 1; i < length; i = i + 7)
                {
                    byte[] Buffer = new byte[8];
                    Buffer[0] = 0x01;
                    Array.Copy(data, i, Buffer, 1, 7);
                    result &= HID_Basic.SetFeature(device, Buffer, 8) == 1;
                }
                result &= HID_Basic.GetFeature(device, data, 9) == 1;
            }










            if (result)
            {
                return true;
            }
            else
                return false;



        }
        /// <summary>
        /// Reads a reply of one or more 9-byte reports into data. The first report is read into a
        /// buffer whose byte 0 is report ID 0x01. If the device puts 0xED there, byte 1 is the
        /// total length, and data must hold at least Length + 2 bytes and at least 9 bytes, or
        /// false is returned.
        /// </summary>
        bool Get8ByteFeature(ref byte[] data)
        {
            bool result = true;
            int Length = 0;
            byte[] Get_Data = new byte[9];
            Get_Data[0] = 0x01;


            result &= HID_Basic.GetFeature(device, Get_Data, 9) == 1;

            Thread.Sleep(10);
            if (Get_Data[0] == 0xED)
            {
                Length = Get_Data[1];
                if (data.Length < Length + 2 || data.Length < 9)
                {
                    return false;
                }
            }
            // Length stays 0 when byte 0 is not 0xED, so such a reply is copied as a single
            // report.
            if (Length <= 7)
            {
                Array.Copy(Get_Data, 0, data, 0, 9);
            }
            else
            {

                Array.Copy(Get_Data, 0, data, 0, 9);
                // Further reports go to offsets 9, 18, and so on while the offset is below Length.
                // Example: Length 20 reads two more reports into offsets 9 and 18, which fills 27
                // bytes.
                for (int i = 9; i < Length; i = i + 9)
                {
                    Array.Clear(Get_Data, 0, Get_Data.Length);
                    Get_Data[0] = 0x01;

                    result &= HID_Basic.GetFeature(device, Get_Data, 9) == 1;
                    System.Threading.Thread.Sleep(10);
                    Array.Copy(Get_Data, 0, data, i, 9);
                }

            }

            return result;
        }

        








    }
}
