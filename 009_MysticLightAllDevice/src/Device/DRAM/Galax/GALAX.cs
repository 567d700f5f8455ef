/*
 * Drives Galax DRAM lighting through three functions imported from MsIo32_Galax.dll. Initial sets
 * up SMB access, SetStyle packs a colour and calls SetGalaxEffect, and Release shuts the access
 * down. The Style_ methods map common style names to Styles codes, each with its own speed.
 */
using System;
using System.Runtime.InteropServices;
namespace MysticLight_AllDevice.Device.DRAM.Galax
{
    class GALAX
    {
        /// <summary>
        /// The codes are static int fields rather than constants, so SetStyle receives whatever
        /// value each field holds at call time.
        /// </summary>
        public struct Styles
        {
            public static int Off = 0;
            public static int Static = 1;
            public static int Breathing = 2;
            public static int Flashing = 3;
            public static int DoubleFlashing = 4;
            public static int Rainbow = 5;
            public static int Aurora = 6;
            public static int Meteor = 7;
            public static int Marquee = 8;
            public static int Twinkling = 9;
            public static int ColorCycle = 10;
        }

        [DllImport("MsIo32_Galax.dll")]
        public static extern bool InitializeSMB(IntPtr handle);
        [DllImport("MsIo32_Galax.dll")]
        public static extern void ShutdownSMB();
        [DllImport("MsIo32_Galax.dll")]
        public static extern void SetGalaxEffect(int style, ushort speed, byte colorIndex, UInt32 Color);

        private static int keep_style;
        private static byte keep_R;
        private static byte keep_G;
        private static byte keep_B;
        private static bool bRunning = false;

        public static void Initial()
        {
            // The bool result is ignored, so a failed setup is not reported to the caller.
            InitializeSMB(IntPtr.Zero);
        }

        public static void Release()
        {
            // Any exception from ShutdownSMB, for example when the DLL cannot be loaded, is
            // swallowed, so Release never throws.
            try
            {
                ShutdownSMB();
            }
            catch
            {
            }
        }

        public static void SetStyle(int style, byte valueR, byte valueG, byte valueB, ushort speed)
        {
            // Builds 0xAARRGGBB with alpha fixed at 0xFF; for example, R 0x12, G 0x34 and B 0x56
            // give 0xFF123456. The colour index is always 0.
            UInt32 rgb = 0xFF000000;
            rgb += Convert.ToUInt32(valueR * 0x10000 + valueG * 0x100 + valueB);
            SetGalaxEffect(style, speed, 0, rgb);
        }

        #region For DRAM Control
        internal static void Style_Off()
        {            
            GALAX.SetStyle(GALAX.Styles.Off, 0, 0, 0, 0);
        }

        internal static void Style_Static(byte r, byte g, byte b)
        {
            // >> Static
            GALAX.SetStyle(GALAX.Styles.Static, r, g, b, 0);    
        }

        internal static void Style_Breathe(byte r, byte g, byte b)
        {
            // Speeds differ by style: 300 for breathing, 150 for flashing, 30 for rainbow, and 0
            // for static and off.
            GALAX.SetStyle(GALAX.Styles.Breathing, r, g, b, 300);
        }

        internal static void Style_Rainbow()
        {
            GALAX.SetStyle(GALAX.Styles.Rainbow , 0, 0, 0, 30);
        }

        internal static void Style_Flashing(byte r, byte g, byte b)
        {
            GALAX.SetStyle(GALAX.Styles.Flashing, r, g, b, 150);
        }
        #endregion
    }
}
