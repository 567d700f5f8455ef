/*
 * Builds a fixed white-light animation for the GE73 keyboard. Twelve key-code groups are each
 * converted by KeyAndRGB into a table whose rows pair a key code with an RGB triple, and Step_All
 * holds those tables in group order as steps.
 */
using System.Collections.Generic; //Required for List

namespace MysticLight_AllDevice.Device.NB.GE73
{
    class Animation_GE73_SpecialSkill
    {
        // white color
        const byte
          wr = 255, wg = 255, wb = 255;
        /// <summary>
        /// Get Key and RGB Transformation
        /// </summary>
        /// <param name="keys">keyArray</param>
        public static byte[,] KeyAndRGB(byte[] keys, byte r, byte g, byte b)
        {
            // Each row is key, r, g, b: SP1 in white gives three rows, the first being 41, 255,
            // 255, 255; an empty key array gives zero rows.
            byte[,] result = new byte[keys.Length, 4];
            // The counter supplies the row index that foreach does not provide.
            int i = 0;
            foreach (byte key in keys)
            {
                result[i, 0] = key;
                result[i, 1] = r;
                result[i, 2] = g;
                result[i, 3] = b;
                i++;
            }
            return result;
        }
        //Specific Key
        public static byte[] SP1 = new byte[] { 41, 58, 59 };
        public static byte[] SP2 = new byte[] { 31, 32, 33 };
        public static byte[] SP3 = new byte[] { 21, 23, 28 };
        public static byte[] SP4 = new byte[] { 11, 13, 14 };
        public static byte[] SP5 = new byte[] { 55, 54, 56 };
        public static byte[] SP6 = new byte[] { 228, 80, 81 };
        public static byte[] SP7 = new byte[] { 70, 71, 72 };
        public static byte[] SP8 = new byte[] { 39, 45, 46 };
        public static byte[] SP9 = new byte[] { 24, 12, 18 };
        /// <summary>
        /// SP10 and SP11 hold four keys each, so their steps have four rows.
        /// </summary>
        public static byte[] SP10 = new byte[] { 9, 10, 11, 7 };
        public static byte[] SP11 = new byte[] { 29, 27, 6, 225 };
        public static byte[] SP12 = new byte[] { 224 };
        /// <summary>
        /// SPALL lists every group's keys in step order, so key 11 appears twice.
        /// </summary>
        public static byte[] SPALL = new byte[] { 41, 58, 59, 31, 32, 33, 21, 23, 28, 11, 13, 14, 55, 54, 56, 228, 80, 81, 70, 71, 72, 39, 45, 46, 24, 12, 18, 9, 10, 11, 7, 29, 27, 6, 225, 224 };
        //Special Skill Animation
        public static List<byte[,]> Step_All = new List<byte[,]>()
        {
           KeyAndRGB(SP1, wr, wg, wb),KeyAndRGB(SP2, wr, wg, wb),KeyAndRGB(SP3, wr, wg, wb),KeyAndRGB(SP4, wr, wg, wb),
           KeyAndRGB(SP5, wr, wg, wb), KeyAndRGB(SP6, wr, wg, wb),KeyAndRGB(SP7, wr, wg, wb),KeyAndRGB(SP8, wr, wg, wb),
           KeyAndRGB(SP9, wr, wg, wb),KeyAndRGB(SP10, wr, wg, wb), KeyAndRGB(SP11, wr, wg, wb), KeyAndRGB(SP12, wr, wg, wb)
        };
    }
}
