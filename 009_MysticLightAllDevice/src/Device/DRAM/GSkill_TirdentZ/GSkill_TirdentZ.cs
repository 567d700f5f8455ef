/*
 * Detects G.Skill modules by looking for "G.SKILL" in the vendor string reported for four DRAM
 * addresses, and maps each lighting style to a DRAMEneLed call with a numeric style code. Init and
 * Close wrap DRAMEneLed's setup and release, so the style calls belong between the two.
 */
using System;

namespace MysticLight_AllDevice.Device.DRAM.GSkill_TirdentZ
{
    public class GSkill_TirdentZ
    {
        internal static bool IsConnected()
        {
            bool retbool = false;
            int countGSkill = 0;
            string strVendor = "";
            string strName = "";

            MB.GetDRAMInfo(0xA0, out strVendor, out strName);
            // IndexOf finds the text anywhere in the upper-cased vendor string, so the vendor does
            // not have to equal it exactly.
            if( strVendor.ToUpper().IndexOf("G.SKILL") > -1)
                countGSkill++;

            strVendor = "";
            MB.GetDRAMInfo(0xA2, out strVendor, out strName);
            if (strVendor.ToUpper().IndexOf("G.SKILL") > -1)
                countGSkill++;

            strVendor = "";
            MB.GetDRAMInfo(0xA4, out strVendor, out strName);
            if (strVendor.ToUpper().IndexOf("G.SKILL") > -1)
                countGSkill++;
            
            strVendor = "";
            MB.GetDRAMInfo(0xA8, out strVendor, out strName);
            if (strVendor.ToUpper().IndexOf("G.SKILL") > -1)
                countGSkill++;


            if (countGSkill > 0)
                retbool = true;

            return retbool;
        }

        internal static void Init()
        {
            DRAMEneLed.DRAM_Init();
        }

        internal static void Close()
        {
            DRAMEneLed.DRAM_Release();
        }

        #region For DRAM Control
        internal static void Style_Off()
        {           
            // Off reuses style 1, the Static code, with black as the colour.
            Device.DRAM.GSkill_TirdentZ.DRAMEneLed.DRAM_SetColor(1, 0, 0, 0);            
        }

        internal static void Style_Static(byte r, byte g, byte b)
        {
            // 1 >> Static
            Device.DRAM.GSkill_TirdentZ.DRAMEneLed.DRAM_SetColor(1, r, g, b);            
        }

        internal static void Style_Breathe(byte r, byte g, byte b)
        {
            // 2 >> Breathe
            Device.DRAM.GSkill_TirdentZ.DRAMEneLed.DRAM_SetColor(2, r, g, b);           
        }

        internal static void Style_Rainbow()
        {
            // 5 >> rainbow
            Device.DRAM.GSkill_TirdentZ.DRAMEneLed.DRAM_SetColorOptSpeed(5, 0,0,0, 2, 0);           
        }

        internal static void Style_Flashing(byte r, byte g, byte b)
        {
            // 3 >> Flashing
            Device.DRAM.GSkill_TirdentZ.DRAMEneLed.DRAM_SetColor(3, r, g, b);
        }
        #endregion
    }
}
