/*
 * Controls the lighting of matching graphics cards through Class_NDA. It counts adapters whose
 * parsed IDs match a fixed set. It sets one brightness level for static and off, or runs a
 * background thread that keeps changing the brightness for breathing and flashing. All effects
 * share one static worker thread and one running flag, so each effect first stops whatever was
 * running before it changes the brightness.
 */
using System;
using System.Threading;

namespace MysticLight_AllDevice.Device.GPU.NVIDIA
{
    public class GTX1650_GAMING
    {
        /// <summary>
        /// A finalizer stops the shared thread only if this instance started the current effect;
        /// that instance is held while it is the owner.
        /// </summary>
        ~GTX1650_GAMING()
        {
            if (ReferenceEquals(Owner, this))
            {
                StopThread();
            }
        }

        /// <summary>
        /// Holds the instance that started the running animated effect. Style_Breathe and
        /// Style_Flashing set it, and the finalizer compares against it.
        /// </summary>
        private static GTX1650_GAMING Owner;

        /// <summary>
        /// Clears the flag that the worker loops test, then aborts the worker so it does not sleep
        /// out the rest of its cycle. When no thread has been started, only the flag changes.
        /// </summary>
        private static void StopThread()
        {
            bRunning = false;
            if (Thread_TimerLED != null)
            {
                Thread_TimerLED.Abort();
            }
        }

        public static int Get_ConnectedDeviceCount()
        {
            int result = 0;
            long iGPUCount = 0;
            Class_NDA.NDA_GetGPUCounts(out iGPUCount);

            // Every adapter index from 0 to count-1 is read. A card counts only when all four IDs
            // match, and either of two subsystem IDs is accepted.
            for (int index = 0; index < iGPUCount; index++)
            {
                int DID = 0;
                int VID = 0;
                int SSID = 0;
                int SVID = 0;

                GetVGAID(index, out DID, out VID, out SSID, out SVID);

                if (DID == 0x1F82)
                {
                    if (VID == 0x10DE)
                    {
                        if (SSID == 0x3800 || SSID == 0x3801)
                        {
                            if (SVID == 0x1462)
                            {
                                result++;
                            }
                        }
                    }
                }
            }

            return result;
        }

        #region PRIVATE
        private static bool GetVGAID(int iAdapterIndex, out int DID, out int VID, out int SSID, out int SVID)
        {
            NDA_GraphicsInfo pNgi = new NDA_GraphicsInfo();
            Class_NDA.NDA_GetGraphicsInfo(iAdapterIndex, out pNgi);

            // The IDs arrive as hexadecimal strings, and each 32-bit value packs two 16-bit IDs.
            // For example, "1F8210DE" gives DID 0x1F82 from the upper half and VID 0x10DE from the
            // lower half.
            int di = Convert.ToInt32(pNgi.Card_pDeviceId, 16);
            int si = Convert.ToInt32(pNgi.Card_pSubSystemId, 16);

            DID = (di >> 16);
            VID = (di & 0x0000ffff);

            SSID = (si >> 16);
            SVID = (si & 0x0000ffff);

            // Each call writes the adapter's reported strings to the log, so one device count logs
            // once per adapter.
            LogWriter log = new LogWriter("NewVGATest.log");
            log.Log_Write("DisplayName: " + pNgi.DisplayName);
            log.Log_Write("Card_PNP: " + pNgi.Card_PNP);
            log.Log_Write("Card_pDeviceId: " + pNgi.Card_pDeviceId);
            log.Log_Write("Card_pSubSystemId: " + pNgi.Card_pSubSystemId);
            log.Log_Write("Card_FullName: " + pNgi.Card_FullName);

            return false;
        }
        #endregion

        #region Style_Brightness
        public static bool Set_Brightness(byte Brightness)
        {
            bool result = true;

            // A byte is never below zero, so only values above 100 are rejected. Values 0 to 100
            // go to the driver unchanged.
            if (Brightness < 0 || Brightness > 100)
            {
                return false;
            }

            result &= Class_NDA.NDA_SetIlluminationParm(0, 0, Brightness);

            return result;
        }
        #endregion

        #region LED Style
        public static bool Style_Static()
        {
            // The animation must stop first, or its next step would overwrite the fixed level.
            StopThread();
            return Set_Brightness(100);
        }

        public static bool Style_Off()
        {
            StopThread();
            return Set_Brightness(0);
        }

        #region Style_Breathe
        private static System.Threading.ThreadStart ThreadStart_TimerLED;
        private static System.Threading.Thread Thread_TimerLED;
        /// <summary>
        /// Static and shared by every instance, so only one animated effect runs at a time.
        /// </summary>
        static bool bRunning = false;

        public void Style_Breathe(byte R, byte G, byte B)
        {
            // Stopping before the thread fields are replaced keeps the old worker from running
            // beside the new one on the same flag.
            StopThread();
            Owner = this;
            // The flag must be true before Start, because the loop tests it on entry and would
            // exit at once otherwise.
            bRunning = true;
            ThreadStart_TimerLED = new System.Threading.ThreadStart(IlluminationMonitorLED_Style_Breathe);
            Thread_TimerLED = new System.Threading.Thread(ThreadStart_TimerLED);
            Thread_TimerLED.Start();
        }

        private static void IlluminationMonitorLED_Style_Breathe()
        {
            UInt16 Step = 10; // unit: percent
            int Delay = 25;
            // The flag is tested once per cycle, so clearing it alone lets the current cycle
            // finish.
            while (bRunning)
            {
                // The rising ramp writes 0, 10, ..., 100 at 25 ms each, which is 11 writes in
                // about 275 ms. After 100 the byte becomes 110 and ends the loop.
                for (byte i = 0; i <= 100; i += (byte)Step)
                {
                    Set_Brightness(i);
                    Thread.Sleep(Delay);
                }

                Thread.Sleep(500);

                // The falling ramp uses an int so it can reach -10 and stop after writing 0. One
                // full cycle takes about 275 + 500 + 275 + 800 = 1850 ms, plus driver time.
                for (int i = 100; i >= 0; i -= (byte)Step)
                {
                    Set_Brightness((byte)i);
                    Thread.Sleep(Delay);
                }

                Set_Brightness(0);
                Thread.Sleep(800);
            }
        }
        #endregion

        #region Style_Flashing
        public void Style_Flashing(byte R, byte G, byte B)
        {
            StopThread();
            Owner = this;
            bRunning = true;
            ThreadStart_TimerLED = new System.Threading.ThreadStart(IlluminationMonitorLED_Style_Flashing);
            Thread_TimerLED = new System.Threading.Thread(ThreadStart_TimerLED);
            Thread_TimerLED.Start();
        }

        private static void IlluminationMonitorLED_Style_Flashing()
        {
            while (bRunning)
            {
                // Each cycle is 700 ms at the level left by the previous cycle, then 300 ms at
                // full brightness, so the light flashes about once per second.
                Thread.Sleep(700);

                Set_Brightness(100);
                Thread.Sleep(300);

                Set_Brightness(0);
            }
        }

        #endregion
        #endregion
    }
}
