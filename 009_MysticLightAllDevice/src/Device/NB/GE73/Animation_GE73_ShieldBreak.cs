/*
 * Defines a single red frame and a twelve-frame white sequence of per-key colour tables.
 * Step_Shield lights the 15 keys of Step1 in 255,0,0. Step_X lights Step2 through Step13 in order
 * in 255,255,255, with three or four keys per frame, and ends on the one-key Step13. No black
 * sequence is built here.
 */
using System.Collections.Generic;

namespace MysticLight_AllDevice.Device.NB.GE73
{
    class Animation_GE73_ShieldBreak
    {
        private const byte wr = 255;
        private const byte wg = 255;
        private const byte wb = 255;

        /// <summary>
        /// Produces a table of keys.Length rows by 4 columns, holding key, r, g, b for each key.
        /// Keys {224} with white give {{224,255,255,255}}.
        /// </summary>
        public static byte[,] KeyAndRGB(byte[] keys, byte r, byte g, byte b)
        {
            byte[,] rtn = new byte[keys.Length, 4];
            int i = 0;
            foreach (byte key in keys)
            {
                rtn[i, 0] = key;
                rtn[i, 1] = r;
                rtn[i, 2] = g;
                rtn[i, 3] = b;
                i++;
            }
            return rtn;
        }

        /// <summary>
        /// The Step arrays are declared before both lists because static field initialisers run top
        /// to bottom. Moving a list above them would hand KeyAndRGB a null array.
        /// </summary>
        public static byte[] Step1 = new byte[] { 64,65,34,35,36,37,23,28,24,12,10,11,13,5,17};
        public static byte[] Step2 = new byte[] { 41, 58, 59 };
        public static byte[] Step3 = new byte[] { 31, 32, 33};
        public static byte[] Step4 = new byte[] { 21,23,28};
        public static byte[] Step5 = new byte[] {  11,13,14 };
        public static byte[] Step6 = new byte[] { 55, 54, 56 };
        public static byte[] Step7 = new byte[] { 228, 80, 81 };
        public static byte[] Step8 = new byte[] { 70, 71, 72 };
        public static byte[] Step9 = new byte[] { 39,45,46 };
        public static byte[] Step10 = new byte[] {  24,12,18};
        public static byte[] Step11 = new byte[] { 9, 10, 11, 7 };
        public static byte[] Step12 = new byte[] {  29,27,6,225};
        public static byte[] Step13 = new byte[] {  224  };

        public static List<byte[,]> Step_Shield = new List<byte[,]>
        {
            KeyAndRGB(Step1, 255, 0, 0)
        };

        public static List<byte[,]> Step_X = new List<byte[,]>
        {
            KeyAndRGB(Step2, wr, wg, wb),
            KeyAndRGB(Step3, wr, wg, wb),
            KeyAndRGB(Step4, wr, wg, wb),
            KeyAndRGB(Step5, wr, wg, wb),
            KeyAndRGB(Step6, wr, wg, wb),
            KeyAndRGB(Step7, wr, wg, wb),
            KeyAndRGB(Step8, wr, wg, wb),
            KeyAndRGB(Step9, wr, wg, wb),
            KeyAndRGB(Step10, wr, wg, wb),
            KeyAndRGB(Step11, wr, wg, wb),
            KeyAndRGB(Step12, wr, wg, wb),
            KeyAndRGB(Step13, wr, wg, wb),

        };        
    }
}
