/*
 * Plays one-shot lighting effects on several device groups. Each method reads a style field
 * (NV_Style, NBKB_Style or SPB_SIO_Style) and, for Breathing, Single or Double, writes a timed
 * sequence of brightness levels, HID feature reports or MB calls. Nine methods drive
 * Class_NDA.NDA_SetIlluminationParm: eight send to a single index from 0 to 7, and the SLI one
 * sends to all eight at once. These nine keep their breathing progress in counter and value fields
 * on vga_control. Every method holds its calling thread until the effect ends, using
 * Thread.CurrentThread.Join with a timeout, and swallows any exception, so a failure stops the
 * sequence at the last value written.
 */
using MsiHid;
using SyncData;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Controls;

namespace NORMEDEX
{
    partial class CControl
    {
        /// <summary>
        /// Plays NV_Style's effect on index 0 by calling Class_NDA.NDA_SetIlluminationParm(0, 0,
        /// level) with levels from 0 to 100, and returns only once the whole effect has been
        /// written. Breathing takes about 2.3 s, Single about 200 ms and Double about 300 ms, and
        /// the caller's thread is blocked for all of it.
        /// </summary>
        private void TimerNV1_LED()
        {
            try
            {
                // A style with no matching case falls through the switch, so nothing is written
                // and the method returns at once.
                switch (NV_Style)
                {
                    case EnumStyle.Breathing:
                        // Progress lives in vga_control's GTX1 fields rather than in locals.
                        // Resetting them here makes each run start from the bottom of the ramp,
                        // even if an earlier run was cut short by an exception with the value left
                        // mid-ramp.
                        vga_control.Breathing_Illumination_Run_GTX1_Counts = 0;
                        vga_control.Breathing_Illumination_Run_GTX1_Value = 10;

                        // One pass is one ramp up and back down. The loop ends only when the value
                        // returns to 10, which the step rule guarantees at count 90.
                        while (true)
                        {
                            vga_control.Breathing_Illumination_Run_GTX1_Counts++;

                            // The count decides the direction. Counts 1 to 45 each add 2, so the
                            // value goes 12, 14, … up to 100 at count 45. Counts 46 to 90 each
                            // subtract 2, giving 98, 96, … down to 10 at count 90. The starting 10
                            // is never sent, because the first write is 12.
                            if (vga_control.Breathing_Illumination_Run_GTX1_Counts <= 45) vga_control.Breathing_Illumination_Run_GTX1_Value = vga_control.Breathing_Illumination_Run_GTX1_Value + 2;
                            else vga_control.Breathing_Illumination_Run_GTX1_Value = vga_control.Breathing_Illumination_Run_GTX1_Value - 2;

                            // Each step is sent before the end check, so the closing level of 10
                            // reaches the device before the loop exits.
                            Class_NDA.NDA_SetIlluminationParm(0, 0, vga_control.Breathing_Illumination_Run_GTX1_Value);

                            // The value only equals 10 at count 90, because it is raised before
                            // the first check. At that point the counter is zeroed again, so both
                            // fields end the run at their start values, 0 and 10.
                            if (vga_control.Breathing_Illumination_Run_GTX1_Value == 10)
                            {
                                vga_control.Breathing_Illumination_Run_GTX1_Counts = 0;
                                break;
                            }
                            else if (vga_control.Breathing_Illumination_Run_GTX1_Value == 100) Thread.CurrentThread.Join(100);

                            // Every step except the last waits 25 ms, and the peak step (value
                            // 100) waits an extra 100 ms from the branch above. In total that is
                            // 89 × 25 + 100 = 2325 ms, plus the time spent in the calls.
                            Thread.CurrentThread.Join(25);
                        }
                        break;
                    // Single: full level 100, held for 200 ms, then 0.
                    case EnumStyle.Single:
                        Class_NDA.NDA_SetIlluminationParm(0, 0, 100);
                        // Joining the current thread with a timeout cannot finish early, so it
                        // simply blocks this thread for the given number of milliseconds.
                        Thread.CurrentThread.Join(200);
                        Class_NDA.NDA_SetIlluminationParm(0, 0, 0);
                        break;
                    // Double: on for 100 ms, off for 100 ms, on for 100 ms, then off. That is
                    // about 300 ms with no wait after the final 0.
                    case EnumStyle.Double:
                        Class_NDA.NDA_SetIlluminationParm(0, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(0, 0, 0);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(0, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(0, 0, 0);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same sequence as TimerNV1_LED, but it sends to index 1 and uses the GTX2 counter and
        /// value pair. The eight per-index methods differ only in that index and field pair, so a
        /// timing change has to be copied into each.
        /// </summary>
        private void TimerNV2_LED()
        {
            try
            {
                switch (NV_Style)
                {
                    case EnumStyle.Breathing:
                        // GTX2 has its own counter and value, so this ramp does not touch the
                        // state of any other index.
                        vga_control.Breathing_Illumination_Run_GTX2_Counts = 0;
                        vga_control.Breathing_Illumination_Run_GTX2_Value = 10;

                        while (true)
                        {
                            vga_control.Breathing_Illumination_Run_GTX2_Counts++;

                            if (vga_control.Breathing_Illumination_Run_GTX2_Counts <= 45) vga_control.Breathing_Illumination_Run_GTX2_Value = vga_control.Breathing_Illumination_Run_GTX2_Value + 2;
                            else vga_control.Breathing_Illumination_Run_GTX2_Value = vga_control.Breathing_Illumination_Run_GTX2_Value - 2;


                            // The first argument, 1, is the only hardware-facing difference from
                            // the index-0 version.
                            Class_NDA.NDA_SetIlluminationParm(1, 0, vga_control.Breathing_Illumination_Run_GTX2_Value);

                            if (vga_control.Breathing_Illumination_Run_GTX2_Value == 10)
                            {
                                vga_control.Breathing_Illumination_Run_GTX2_Counts = 0;
                                break;
                            }
                            else if (vga_control.Breathing_Illumination_Run_GTX2_Value == 100) Thread.CurrentThread.Join(100);

                            Thread.CurrentThread.Join(25);
                        }
                        break;
                    // Single and Double here use the same 200 ms and 100 ms timings as every other
                    // index.
                    case EnumStyle.Single:
                        Class_NDA.NDA_SetIlluminationParm(1, 0, 100);
                        Thread.CurrentThread.Join(200);
                        Class_NDA.NDA_SetIlluminationParm(1, 0, 0);
                        break;
                    case EnumStyle.Double:
                        Class_NDA.NDA_SetIlluminationParm(1, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(1, 0, 0);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(1, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(1, 0, 0);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same sequence as TimerNV1_LED, sending to index 2 and stepping the GTX3 counter and
        /// value fields.
        /// </summary>
        private void TimerNV3_LED()
        {
            try
            {
                switch (NV_Style)
                {
                    case EnumStyle.Breathing:
                        vga_control.Breathing_Illumination_Run_GTX3_Counts = 0;
                        vga_control.Breathing_Illumination_Run_GTX3_Value = 10;

                        while (true)
                        {
                            vga_control.Breathing_Illumination_Run_GTX3_Counts++;

                            if (vga_control.Breathing_Illumination_Run_GTX3_Counts <= 45) vga_control.Breathing_Illumination_Run_GTX3_Value = vga_control.Breathing_Illumination_Run_GTX3_Value + 2;
                            else vga_control.Breathing_Illumination_Run_GTX3_Value = vga_control.Breathing_Illumination_Run_GTX3_Value - 2;


                            // Index 2 receives this step's level. The second argument stays 0, as
                            // it does in every per-index method.
                            Class_NDA.NDA_SetIlluminationParm(2, 0, vga_control.Breathing_Illumination_Run_GTX3_Value);

                            if (vga_control.Breathing_Illumination_Run_GTX3_Value == 10)
                            {
                                vga_control.Breathing_Illumination_Run_GTX3_Counts = 0;
                                break;
                            }
                            else if (vga_control.Breathing_Illumination_Run_GTX3_Value == 100) Thread.CurrentThread.Join(100);

                            Thread.CurrentThread.Join(25);
                        }
                        break;
                    case EnumStyle.Single:
                        Class_NDA.NDA_SetIlluminationParm(2, 0, 100);
                        Thread.CurrentThread.Join(200);
                        Class_NDA.NDA_SetIlluminationParm(2, 0, 0);
                        break;
                    case EnumStyle.Double:
                        Class_NDA.NDA_SetIlluminationParm(2, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(2, 0, 0);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(2, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(2, 0, 0);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same sequence as TimerNV1_LED, sending to index 3 with the GTX4 fields.
        /// </summary>
        private void TimerNV4_LED()
        {
            try
            {
                switch (NV_Style)
                {
                    case EnumStyle.Breathing:
                        vga_control.Breathing_Illumination_Run_GTX4_Counts = 0;
                        vga_control.Breathing_Illumination_Run_GTX4_Value = 10;

                        while (true)
                        {
                            vga_control.Breathing_Illumination_Run_GTX4_Counts++;

                            if (vga_control.Breathing_Illumination_Run_GTX4_Counts <= 45) vga_control.Breathing_Illumination_Run_GTX4_Value = vga_control.Breathing_Illumination_Run_GTX4_Value + 2;
                            else vga_control.Breathing_Illumination_Run_GTX4_Value = vga_control.Breathing_Illumination_Run_GTX4_Value - 2;


                            // Step levels run from 12 up to 100 and back down to 10, exactly as
                            // traced for index 0.
                            Class_NDA.NDA_SetIlluminationParm(3, 0, vga_control.Breathing_Illumination_Run_GTX4_Value);

                            if (vga_control.Breathing_Illumination_Run_GTX4_Value == 10)
                            {
                                vga_control.Breathing_Illumination_Run_GTX4_Counts = 0;
                                break;
                            }
                            else if (vga_control.Breathing_Illumination_Run_GTX4_Value == 100) Thread.CurrentThread.Join(100);

                            Thread.CurrentThread.Join(25);
                        }
                        break;
                    case EnumStyle.Single:
                        Class_NDA.NDA_SetIlluminationParm(3, 0, 100);
                        Thread.CurrentThread.Join(200);
                        Class_NDA.NDA_SetIlluminationParm(3, 0, 0);
                        break;
                    case EnumStyle.Double:
                        Class_NDA.NDA_SetIlluminationParm(3, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(3, 0, 0);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(3, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(3, 0, 0);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same sequence as TimerNV1_LED, sending to index 4 with the GTX5 fields.
        /// </summary>
        private void TimerNV5_LED()
        {
            try
            {
                switch (NV_Style)
                {
                    case EnumStyle.Breathing:
                        vga_control.Breathing_Illumination_Run_GTX5_Counts = 0;
                        vga_control.Breathing_Illumination_Run_GTX5_Value = 10;

                        while (true)
                        {
                            vga_control.Breathing_Illumination_Run_GTX5_Counts++;

                            if (vga_control.Breathing_Illumination_Run_GTX5_Counts <= 45) vga_control.Breathing_Illumination_Run_GTX5_Value = vga_control.Breathing_Illumination_Run_GTX5_Value + 2;
                            else vga_control.Breathing_Illumination_Run_GTX5_Value = vga_control.Breathing_Illumination_Run_GTX5_Value - 2;


                            // Index 4 gets the current breathing level; the check below still ends
                            // the ramp at 10.
                            Class_NDA.NDA_SetIlluminationParm(4, 0, vga_control.Breathing_Illumination_Run_GTX5_Value);

                            if (vga_control.Breathing_Illumination_Run_GTX5_Value == 10)
                            {
                                vga_control.Breathing_Illumination_Run_GTX5_Counts = 0;
                                break;
                            }
                            else if (vga_control.Breathing_Illumination_Run_GTX5_Value == 100) Thread.CurrentThread.Join(100);

                            Thread.CurrentThread.Join(25);
                        }
                        break;
                    case EnumStyle.Single:
                        Class_NDA.NDA_SetIlluminationParm(4, 0, 100);
                        Thread.CurrentThread.Join(200);
                        Class_NDA.NDA_SetIlluminationParm(4, 0, 0);
                        break;
                    case EnumStyle.Double:
                        Class_NDA.NDA_SetIlluminationParm(4, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(4, 0, 0);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(4, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(4, 0, 0);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same sequence as TimerNV1_LED, sending to index 5 with the GTX6 fields.
        /// </summary>
        private void TimerNV6_LED()
        {
            try
            {
                switch (NV_Style)
                {
                    case EnumStyle.Breathing:
                        vga_control.Breathing_Illumination_Run_GTX6_Counts = 0;
                        vga_control.Breathing_Illumination_Run_GTX6_Value = 10;

                        while (true)
                        {
                            vga_control.Breathing_Illumination_Run_GTX6_Counts++;

                            if (vga_control.Breathing_Illumination_Run_GTX6_Counts <= 45) vga_control.Breathing_Illumination_Run_GTX6_Value = vga_control.Breathing_Illumination_Run_GTX6_Value + 2;
                            else vga_control.Breathing_Illumination_Run_GTX6_Value = vga_control.Breathing_Illumination_Run_GTX6_Value - 2;


                            // Index 5 gets the current breathing level for this step.
                            Class_NDA.NDA_SetIlluminationParm(5, 0, vga_control.Breathing_Illumination_Run_GTX6_Value);

                            if (vga_control.Breathing_Illumination_Run_GTX6_Value == 10)
                            {
                                vga_control.Breathing_Illumination_Run_GTX6_Counts = 0;
                                break;
                            }
                            else if (vga_control.Breathing_Illumination_Run_GTX6_Value == 100) Thread.CurrentThread.Join(100);

                            Thread.CurrentThread.Join(25);
                        }
                        break;
                    case EnumStyle.Single:
                        Class_NDA.NDA_SetIlluminationParm(5, 0, 100);
                        Thread.CurrentThread.Join(200);
                        Class_NDA.NDA_SetIlluminationParm(5, 0, 0);
                        break;
                    case EnumStyle.Double:
                        Class_NDA.NDA_SetIlluminationParm(5, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(5, 0, 0);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(5, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(5, 0, 0);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same sequence as TimerNV1_LED, sending to index 6 with the GTX7 fields.
        /// </summary>
        private void TimerNV7_LED()
        {
            try
            {
                switch (NV_Style)
                {
                    case EnumStyle.Breathing:
                        vga_control.Breathing_Illumination_Run_GTX7_Counts = 0;
                        vga_control.Breathing_Illumination_Run_GTX7_Value = 10;

                        while (true)
                        {
                            vga_control.Breathing_Illumination_Run_GTX7_Counts++;

                            if (vga_control.Breathing_Illumination_Run_GTX7_Counts <= 45) vga_control.Breathing_Illumination_Run_GTX7_Value = vga_control.Breathing_Illumination_Run_GTX7_Value + 2;
                            else vga_control.Breathing_Illumination_Run_GTX7_Value = vga_control.Breathing_Illumination_Run_GTX7_Value - 2;


                            // Index 6 gets the current breathing level for this step.
                            Class_NDA.NDA_SetIlluminationParm(6, 0, vga_control.Breathing_Illumination_Run_GTX7_Value);

                            if (vga_control.Breathing_Illumination_Run_GTX7_Value == 10)
                            {
                                vga_control.Breathing_Illumination_Run_GTX7_Counts = 0;
                                break;
                            }
                            else if (vga_control.Breathing_Illumination_Run_GTX7_Value == 100) Thread.CurrentThread.Join(100);

                            Thread.CurrentThread.Join(25);
                        }
                        break;
                    case EnumStyle.Single:
                        Class_NDA.NDA_SetIlluminationParm(6, 0, 100);
                        Thread.CurrentThread.Join(200);
                        Class_NDA.NDA_SetIlluminationParm(6, 0, 0);
                        break;
                    case EnumStyle.Double:
                        Class_NDA.NDA_SetIlluminationParm(6, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(6, 0, 0);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(6, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(6, 0, 0);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same sequence as TimerNV1_LED, sending to index 7 with the GTX8 fields. This is the
        /// highest index that the SLI method also covers.
        /// </summary>
        private void TimerNV8_LED()
        {
            try
            {
                switch (NV_Style)
                {
                    case EnumStyle.Breathing:
                        vga_control.Breathing_Illumination_Run_GTX8_Counts = 0;
                        vga_control.Breathing_Illumination_Run_GTX8_Value = 10;

                        while (true)
                        {
                            vga_control.Breathing_Illumination_Run_GTX8_Counts++;

                            if (vga_control.Breathing_Illumination_Run_GTX8_Counts <= 45) vga_control.Breathing_Illumination_Run_GTX8_Value = vga_control.Breathing_Illumination_Run_GTX8_Value + 2;
                            else vga_control.Breathing_Illumination_Run_GTX8_Value = vga_control.Breathing_Illumination_Run_GTX8_Value - 2;


                            // Index 7 gets the current breathing level for this step.
                            Class_NDA.NDA_SetIlluminationParm(7, 0, vga_control.Breathing_Illumination_Run_GTX8_Value);

                            if (vga_control.Breathing_Illumination_Run_GTX8_Value == 10)
                            {
                                vga_control.Breathing_Illumination_Run_GTX8_Counts = 0;
                                break;
                            }
                            else if (vga_control.Breathing_Illumination_Run_GTX8_Value == 100) Thread.CurrentThread.Join(100);

                            Thread.CurrentThread.Join(25);
                        }
                        break;
                    case EnumStyle.Single:
                        Class_NDA.NDA_SetIlluminationParm(7, 0, 100);
                        Thread.CurrentThread.Join(200);
                        Class_NDA.NDA_SetIlluminationParm(7, 0, 0);
                        break;
                    case EnumStyle.Double:
                        Class_NDA.NDA_SetIlluminationParm(7, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(7, 0, 0);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(7, 0, 100);
                        Thread.CurrentThread.Join(100);
                        Class_NDA.NDA_SetIlluminationParm(7, 0, 0);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Plays NV_Style's effect on all eight indices together. Each write is repeated for i from
        /// 0 to 7, with the second argument set to 1 instead of 0, and breathing progress is kept
        /// in vga_control's separate SLI counter and value pair.
        /// </summary>
        private void TimerNVSLI_LED()
        {
            try
            {
                switch (NV_Style)
                {
                    case EnumStyle.Breathing:
                        // Reset for the same reason as in the per-index methods: every run begins
                        // at count 0 and value 10.
                        vga_control.Breathing_Illumination_Run_SLI_Counts = 0;
                        vga_control.Breathing_Illumination_Run_SLI_Value = 10;
                        
                        while (true)
                        {
                            vga_control.Breathing_Illumination_Run_SLI_Counts++;

                            if (vga_control.Breathing_Illumination_Run_SLI_Counts <= 45) vga_control.Breathing_Illumination_Run_SLI_Value = vga_control.Breathing_Illumination_Run_SLI_Value + 2;
                            else vga_control.Breathing_Illumination_Run_SLI_Value = vga_control.Breathing_Illumination_Run_SLI_Value - 2;


                            // A step counts as done only after all eight calls. The real step time
                            // is therefore 25 ms plus eight calls, and a throw from any index ends
                            // the whole ramp with later indices left on the previous level.
                            for (int i = 0; i < 8; i++) Class_NDA.NDA_SetIlluminationParm(i, 1, vga_control.Breathing_Illumination_Run_SLI_Value);

                            // Ends at count 90 with value 10, as in the per-index ramp; the 100 ms
                            // pause at the peak applies once for all eight indices.
                            if (vga_control.Breathing_Illumination_Run_SLI_Value == 10)
                            {
                                vga_control.Breathing_Illumination_Run_SLI_Counts = 0;
                                break;
                            }
                            else if (vga_control.Breathing_Illumination_Run_SLI_Value == 100) Thread.CurrentThread.Join(100);

                            Thread.CurrentThread.Join(25);
                        }
                        break;
                    case EnumStyle.Single:
                        // Single across all indices: eight writes of 100, 200 ms hold, then eight
                        // writes of 0.
                        for (int i = 0; i < 8; i++) Class_NDA.NDA_SetIlluminationParm(i, 1, 100);
                        Thread.CurrentThread.Join(200);
                        for (int i = 0; i < 8; i++) Class_NDA.NDA_SetIlluminationParm(i, 1, 0);
                        break;
                    case EnumStyle.Double:
                        // Double across all indices follows the 100 ms on, 100 ms off, 100 ms on,
                        // off pattern. Each edge is a burst of eight calls, so the indices change
                        // one after another and not at exactly the same moment.
                        for (int i = 0; i < 8; i++) Class_NDA.NDA_SetIlluminationParm(i, 1, 100);
                        Thread.CurrentThread.Join(100);
                        for (int i = 0; i < 8; i++) Class_NDA.NDA_SetIlluminationParm(i, 1, 0);
                        Thread.CurrentThread.Join(100);
                        for (int i = 0; i < 8; i++) Class_NDA.NDA_SetIlluminationParm(i, 1, 100);
                        Thread.CurrentThread.Join(100);
                        for (int i = 0; i < 8; i++) Class_NDA.NDA_SetIlluminationParm(i, 1, 0);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends NBKB_Style's effect as 8-byte HID feature reports through HID_Basic.SetFeature on
        /// NB_Keyboard_Handle. Only bytes 0 to 3 are set; bytes 4 to 7 stay 0 from the new array.
        /// The length passed is always B.Length, which is 8.
        /// </summary>
        private void TimerNBKB_LED()
        {
            try
            {
                byte[] B = new byte[8];

                // A style with no matching case leaves B unsent, and the method returns without
                // touching the device.
                switch (NBKB_Style)
                {
                    // Breathing is a single report with byte 3 set to 0x03, and the method returns
                    // straight away. Unlike the NV methods, no stepping loop runs on this side.
                    case EnumStyle.Breathing:
                        B[0] = 0x01;
                        B[1] = 0x02;
                        B[2] = 0x41;
                        B[3] = 0x03;
                        HID_Basic.SetFeature(NB_Keyboard_Handle, B, (ulong)B.Length);
                        break;
                    // Single sends a report with byte 3 = 0x01, waits 100 ms, then sends one with
                    // byte 3 = 0x00. Bytes 0 to 2 stay the same across both reports.
                    case EnumStyle.Single:
                        B[0] = 0x01;
                        B[1] = 0x02;
                        B[2] = 0x41;
                        B[3] = 0x01;
                        HID_Basic.SetFeature(NB_Keyboard_Handle, B, (ulong)B.Length);
                        Thread.CurrentThread.Join(100);
                        // The same array is reused, so bytes 0 and 1 carry over from the first
                        // report. B[2] is set again to the same 0x41, which leaves byte 3 as the
                        // only byte that changes.
                        B[2] = 0x41;
                        B[3] = 0x00;
                        HID_Basic.SetFeature(NB_Keyboard_Handle, B, (ulong)B.Length);
                        break;
                    // Double uses byte 3 = 0x01 for 100 ms, then 0x00 for 200 ms, then 0x01 for
                    // 100 ms, then 0x00. That is about 400 ms, with a longer gap than the NV
                    // Double pattern.
                    case EnumStyle.Double:
                        B[0] = 0x01;
                        B[1] = 0x02;
                        B[2] = 0x41;
                        B[3] = 0x01;
                        HID_Basic.SetFeature(NB_Keyboard_Handle, B, (ulong)B.Length);
                        Thread.CurrentThread.Join(100);
                        B[2] = 0x41;
                        B[3] = 0x00;
                        HID_Basic.SetFeature(NB_Keyboard_Handle, B, (ulong)B.Length);
                        // The 200 ms gap between the two pulses is twice the pulse length, which
                        // separates the pulses more clearly than the 100 ms gaps used for the NV
                        // indices.
                        Thread.CurrentThread.Join(200);
                        B[2] = 0x41;
                        B[3] = 0x01;
                        HID_Basic.SetFeature(NB_Keyboard_Handle, B, (ulong)B.Length);
                        Thread.CurrentThread.Join(100);
                        B[2] = 0x41;
                        B[3] = 0x00;
                        HID_Basic.SetFeature(NB_Keyboard_Handle, B, (ulong)B.Length);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Plays an effect through MB.SetECRAM_Mode using NBKB_Style rather than a field of its
        /// own, so it always follows the same style as TimerNBKB_LED. It writes mode 3 for
        /// Breathing, or alternates modes 2 and 7 for Single and Double.
        /// </summary>
        private void TimerNBECRAM_LED()
        {
            try
            {
                switch (NBKB_Style)
                {
                    case EnumStyle.Breathing:
                        // Breathing is one call with mode 3 and no waiting, mirroring the single
                        // report in TimerNBKB_LED.
                        MB.SetECRAM_Mode(3);
                        break;
                    case EnumStyle.Single:
                        // Single writes mode 2, waits 100 ms, then writes mode 7. Mode 7 is the
                        // last value written, and it stays in place after the method returns.
                        MB.SetECRAM_Mode(2);
                        Thread.CurrentThread.Join(100);
                        MB.SetECRAM_Mode(7);
                        break;
                    case EnumStyle.Double:
                        // Double uses the same 100 ms pulse, 200 ms gap, 100 ms pulse timing as
                        // the keyboard reports, ending on mode 7 after about 400 ms.
                        MB.SetECRAM_Mode(2);
                        Thread.CurrentThread.Join(100);
                        MB.SetECRAM_Mode(7);
                        Thread.CurrentThread.Join(200);
                        MB.SetECRAM_Mode(2);
                        Thread.CurrentThread.Join(100);
                        MB.SetECRAM_Mode(7);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Plays SPB_SIO_Style's effect through MB.GetECSpace and MB.SetECSpace with first argument
        /// 8. It does a read-modify-write of the byte at offset 0, and for Single and Double it
        /// also writes the colour bytes SPBSIO_R, SPBSIO_G and SPBSIO_B to offsets 2, 3 and 4.
        /// </summary>
        private void TimerSPBSIO1_LED()
        {
            try
            {
                // Temp holds the byte read at offset 0, so the masks below change only chosen bits
                // and keep the rest as read.
                int Temp;

                switch (SPB_SIO_Style)
                {
                    case EnumStyle.Breathing:
                        // Breathing clears the low three bits and sets bit 1. For example, 0x2D &
                        // 0xF8 = 0x28, and 0x28 | 0x02 = 0x2A. No colour bytes are written in this
                        // branch, and it returns without waiting.
                        MB.GetECSpace(8, 0, out Temp);
                        Temp &= 0xF8;
                        Temp |= 0x02;
                        MB.SetECSpace(8, 0, Temp);
                        break;
                    case EnumStyle.Single:
                        MB.GetECSpace(8, 0, out Temp);
                        // Single clears bits 0 and 1 and keeps all the others; for example, 0x2D
                        // becomes 0x2C. This byte is written before the colour bytes.
                        Temp &= 0xFC;
                        MB.SetECSpace(8, 0, Temp);
                        // The colour comes from SPBSIO_R, SPBSIO_G and SPBSIO_B as they are at
                        // this moment. It is held for 100 ms, then all three offsets are set to 0.
                        MB.SetECSpace(8, 2, SPBSIO_R);
                        MB.SetECSpace(8, 3, SPBSIO_G);
                        MB.SetECSpace(8, 4, SPBSIO_B);
                        Thread.CurrentThread.Join(100);
                        MB.SetECSpace(8, 2, 0x00);
                        MB.SetECSpace(8, 3, 0x00);
                        MB.SetECSpace(8, 4, 0x00);
                        break;
                    case EnumStyle.Double:
                        // Double writes the same offset-0 value as Single, once, before both
                        // pulses.
                        MB.GetECSpace(8, 0, out Temp);
                        Temp &= 0xFC;
                        MB.SetECSpace(8, 0, Temp);
                        MB.SetECSpace(8, 2, SPBSIO_R);
                        MB.SetECSpace(8, 3, SPBSIO_G);
                        MB.SetECSpace(8, 4, SPBSIO_B);
                        Thread.CurrentThread.Join(100);
                        MB.SetECSpace(8, 2, 0x00);
                        MB.SetECSpace(8, 3, 0x00);
                        MB.SetECSpace(8, 4, 0x00);
                        // A 200 ms gap between pulses gives roughly 400 ms in total, and all three
                        // colour bytes end at 0.
                        Thread.CurrentThread.Join(200);
                        MB.SetECSpace(8, 2, SPBSIO_R);
                        MB.SetECSpace(8, 3, SPBSIO_G);
                        MB.SetECSpace(8, 4, SPBSIO_B);
                        Thread.CurrentThread.Join(100);
                        MB.SetECSpace(8, 2, 0x00);
                        MB.SetECSpace(8, 3, 0x00);
                        MB.SetECSpace(8, 4, 0x00);
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern as TimerSPBSIO1_LED, but the masked byte is at offset 16. Single and Double
        /// write two colour triples, at offsets 18 to 20 and 21 to 23, and both take their values
        /// from the same SPBSIO_R, SPBSIO_G and SPBSIO_B.
        /// </summary>
        private void TimerSPBSIO2_LED()
        {
            try
            {
                int Temp;

                switch (SPB_SIO_Style)
                {
                    case EnumStyle.Breathing:
                        // Breathing applies the same & 0xF8 then | 0x02 step as at offset 0, only
                        // to offset 16, and writes no colour.
                        MB.GetECSpace(8, 16, out Temp);
                        Temp &= 0xF8;
                        Temp |= 0x02;
                        MB.SetECSpace(8, 16, Temp);
                        break;
                    case EnumStyle.Single:
                        MB.GetECSpace(8, 16, out Temp);
                        // Here Single sets bits 0 and 1 with | 0x03, while TimerSPBSIO1_LED clears
                        // them with & 0xFC. For example, 0x2C becomes 0x2F. Keep this difference
                        // in mind before bringing the two methods into line.
                        Temp |= 0x03;
                        MB.SetECSpace(8, 16, Temp);
                        // Both triples get the same R, G and B, so both positions show the same
                        // colour for the 100 ms pulse.
                        MB.SetECSpace(8, 18, SPBSIO_R);
                        MB.SetECSpace(8, 19, SPBSIO_G);
                        MB.SetECSpace(8, 20, SPBSIO_B);
                        MB.SetECSpace(8, 21, SPBSIO_R);
                        MB.SetECSpace(8, 22, SPBSIO_G);
                        MB.SetECSpace(8, 23, SPBSIO_B);
                        Thread.CurrentThread.Join(100);
                        // All six colour offsets are zeroed, in the same order as they were
                        // written.
                        MB.SetECSpace(8, 18, 0x00);
                        MB.SetECSpace(8, 19, 0x00);
                        MB.SetECSpace(8, 20, 0x00);
                        MB.SetECSpace(8, 21, 0x00);
                        MB.SetECSpace(8, 22, 0x00);
                        MB.SetECSpace(8, 23, 0x00);
                        break;
                    case EnumStyle.Double:
                        MB.GetECSpace(8, 16, out Temp);
                        // Double sets the offset-16 bits once, exactly as Single does, before the
                        // two pulses.
                        Temp |= 0x03;
                        MB.SetECSpace(8, 16, Temp);
                        MB.SetECSpace(8, 18, SPBSIO_R);
                        MB.SetECSpace(8, 19, SPBSIO_G);
                        MB.SetECSpace(8, 20, SPBSIO_B);
                        MB.SetECSpace(8, 21, SPBSIO_R);
                        MB.SetECSpace(8, 22, SPBSIO_G);
                        MB.SetECSpace(8, 23, SPBSIO_B);
                        Thread.CurrentThread.Join(100);
                        MB.SetECSpace(8, 18, 0x00);
                        MB.SetECSpace(8, 19, 0x00);
                        MB.SetECSpace(8, 20, 0x00);
                        MB.SetECSpace(8, 21, 0x00);
                        MB.SetECSpace(8, 22, 0x00);
                        MB.SetECSpace(8, 23, 0x00);
                        // The 200 ms gap separates the two 100 ms pulses. After the final zeroing,
                        // the method returns with all six offsets at 0.
                        Thread.CurrentThread.Join(200);
                        MB.SetECSpace(8, 18, SPBSIO_R);
                        MB.SetECSpace(8, 19, SPBSIO_G);
                        MB.SetECSpace(8, 20, SPBSIO_B);
                        MB.SetECSpace(8, 21, SPBSIO_R);
                        MB.SetECSpace(8, 22, SPBSIO_G);
                        MB.SetECSpace(8, 23, SPBSIO_B);
                        Thread.CurrentThread.Join(100);
                        MB.SetECSpace(8, 18, 0x00);
                        MB.SetECSpace(8, 19, 0x00);
                        MB.SetECSpace(8, 20, 0x00);
                        MB.SetECSpace(8, 21, 0x00);
                        MB.SetECSpace(8, 22, 0x00);
                        MB.SetECSpace(8, 23, 0x00);
                        break;
                }
            }
            catch
            {
            }
        }
    }
}
