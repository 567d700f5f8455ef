/*
 * Detects Corsair DRAM modules by reading the vendor and name strings for four addresses through
 * MB.GetDRAMInfo, and sets their lighting with one MB call pattern per style. Two classes cover
 * two kinds of module. CORSAIR_Vengeance matches vendor "CORSAIR" with 'R' as the third name
 * character, and it sends each style as a control call followed by a set call.
 * CORSAIR_Vengeance_Pro matches vendor "CORSAIR_PRO" and sends each style in a single call.
 */
using System;

namespace MysticLight_AllDevice.Device.DRAM.CORSAIR_Vengeance
{
    public class CORSAIR_Vengeance
    {
       
        internal static bool IsConnected()
        {
            // Probes addresses 160, 162, 164 and 168 (0xA0, 0xA2, 0xA4, 0xA8), the same four that
            // GSkill_TirdentZ uses; a match at any one of them is enough to return true.
            bool retbool = false;
            int countCORSAIR = 0;
            string strVendor = "";
            string strName = "";

            MB.GetDRAMInfo(160, out strVendor, out strName);
            // The && keeps Substring from running unless the vendor matches. A matching vendor
            // with a name shorter than three characters would still make Substring throw.
            if (strVendor.ToUpper().Equals("CORSAIR") && strName.ToUpper().Substring(2, 1).Equals("R") )
                countCORSAIR++;

            strVendor = "";
            MB.GetDRAMInfo(162, out strVendor, out strName);
            if (strVendor.ToUpper().Equals("CORSAIR") && strName.ToUpper().Substring(2, 1).Equals("R"))
                countCORSAIR++;

            strVendor = "";
            MB.GetDRAMInfo(164, out strVendor, out strName);
            if (strVendor.ToUpper().Equals("CORSAIR") && strName.ToUpper().Substring(2, 1).Equals("R"))
                countCORSAIR++;

            strVendor = "";
            MB.GetDRAMInfo(168, out strVendor, out strName);
            if (strVendor.ToUpper().Equals("CORSAIR") && strName.ToUpper().Substring(2, 1).Equals("R"))
                countCORSAIR++;


            if (countCORSAIR > 0)
                retbool = true;

            return retbool;
        }
      
        #region For DRAM Control
        /// <summary>
        /// Each style writes its settings with ControlCorsairDRAMLED and then calls
        /// SetCorsairDRAMLED; Rainbow is the only style that passes 1 to the second call.
        /// </summary>
        internal static void Style_Off()
        {            
            MB.ControlCorsairDRAMLED(0, 0, 1 /*1 colors only*/, 255, 0, 0, 0, 1);
            MB.SetCorsairDRAMLED(0);           
        }

        internal static void Style_Static(byte r, byte g, byte b)
        {
            // >> Static, full speed            
            MB.ControlCorsairDRAMLED(0, 0, 1 /*1 colors only*/, r, g, b, 0x1, 1);
            MB.SetCorsairDRAMLED(0); 
        }

        internal static void Style_Breathe(byte r, byte g, byte b)
        {
            MB.ControlCorsairDRAMLED(0x5, 0x5, 1 /*1 colors*/, r, g, b, 1, 1);
            MB.SetCorsairDRAMLED(0); 
        }

        internal static void Style_Rainbow()
        {
            // Asks for 7 colours with red as the given colour, where every other style asks for
            // one colour.
            MB.ControlCorsairDRAMLED(0x1, 0x1, 7 /*7 colors*/, 255, 0, 0, 1, 1);
            MB.SetCorsairDRAMLED(1);           
        }

        internal static void Style_Flashing(byte r, byte g, byte b)
        {
            MB.ControlCorsairDRAMLED(0x1, 0x2, 1 /*1 colors*/, r, g, b, 1, 1);
            MB.SetCorsairDRAMLED(0);            
        }
        #endregion

    }

    public class CORSAIR_Vengeance_Pro
    {
        const byte Bright = 100;
        const byte Speed = 1;
        internal static bool IsConnected()
        {
           
            bool retbool = false;
            int countCORSAIR = 0;
            string strVendor = "";
            string strName = "";

            MB.GetDRAMInfo(160, out strVendor, out strName);
            // Unlike CORSAIR_Vengeance, the whole upper-cased vendor string must equal
            // "CORSAIR_PRO", and the name is not checked.
            if (strVendor.ToUpper().Equals("CORSAIR_PRO"))
                countCORSAIR++;

            strVendor = "";
            MB.GetDRAMInfo(162, out strVendor, out strName);
            if (strVendor.ToUpper().Equals("CORSAIR_PRO"))
                countCORSAIR++;

            strVendor = "";
            MB.GetDRAMInfo(164, out strVendor, out strName);
            if (strVendor.ToUpper().Equals("CORSAIR_PRO"))
                countCORSAIR++;

            strVendor = "";
            MB.GetDRAMInfo(168, out strVendor, out strName);
            if (strVendor.ToUpper().Equals("CORSAIR_PRO"))
                countCORSAIR++;


            if (countCORSAIR > 0)
                retbool = true;

            return retbool;
        }
       
        #region For DRAM Control
        internal static void Style_Off()
        {
            
                // Off passes the same arguments as Style_Static, with black as the colour.
                MB.ControlCorsairProDRAMLED(16, 1/*1 colors only*/, 0, 0, 0, 0, 100, 1);
            
        }

        internal static void Style_Static(byte r, byte g, byte b)
        {
            // >> Static, full speed            
            MB.ControlCorsairProDRAMLED(16, 1 /*1 colors only*/, 0, r, g, b, 100, 1);            
        }

        internal static void Style_Breathe(byte r, byte g, byte b)
        {
            MB.ControlCorsairProDRAMLED(1, 1 /*1 colors*/, 0, r, g, b, 100, 1);            
        }

        internal static void Style_Rainbow()
        {
            // The colour count and all colour values are 0 for rainbow.
            MB.ControlCorsairProDRAMLED(3, 0, 0, 0, 0, 0, 100, 1);                       
        }

        internal static void Style_Flashing(byte r, byte g, byte b)
        {
            MB.ControlCorsairProDRAMLED(16, 1 /*1 colors*/, 0, r, g, b, 100, 1);            
        }
        #endregion
    }
}
