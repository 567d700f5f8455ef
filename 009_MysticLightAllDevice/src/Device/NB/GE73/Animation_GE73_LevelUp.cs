/*
 * Builds a 16-frame sweep in orange-gold (255,128,0) and a matching all-black sweep from eight key
 * sets. Each list walks from Shock8 down to Shock1 and then back up to Shock8, so the one-key
 * Shock1 frame appears twice in a row at the midpoint. Each frame is a per-key colour table from
 * KeyAndRGB, created once when the class is first initialised.
 */
using System.Collections.Generic;

namespace MysticLight_AllDevice.Device.NB.GE73
{
    class Animation_GE73_LevelUp
    {
        private const byte br = 255;
        private const byte bg = 128;
        private const byte bb = 0;
        private const byte zr = 0;
        private const byte zg = 0;
        private const byte zb = 0;

        /// <summary>
        /// Copies each key into its own row, followed by the shared r, g, b. Keys {36,37} with
        /// 255,128,0 give {{36,255,128,0},{37,255,128,0}}. Because the values are copied, later
        /// edits to a Shock array do not alter frames that are already built.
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
        /// These sets are public and can be changed. They must stay above the lists, because static
        /// initialisers run in textual order and an unassigned array would make KeyAndRGB throw.
        /// </summary>
        public static byte[] Shock1 = new byte[] { 24 };
        public static byte[] Shock2 = new byte[] { 36, 37, 28, 12, 11, 13 };
        public static byte[] Shock3 = new byte[] { 23, 35, 64, 65, 66, 38, 18, 14, 16, 17, 5, 10 };
        public static byte[] Shock4 = new byte[] { 67, 39, 19, 15, 54, 63, 34, 21, 9, 25, 44 };
        public static byte[] Shock5 = new byte[] { 62, 33, 8, 7, 6, 44, 68, 45, 47, 51, 55, 100 };
        public static byte[] Shock6 = new byte[] { 61, 32, 26, 22, 27, 44, 69, 46, 48, 52, 56, 230 };
        public static byte[] Shock7 = new byte[] { 60, 31, 20, 4, 29, 226, 70, 71, 42, 49, 40, 229, 227, 228 };
        public static byte[] Shock8 = new byte[] { 59, 30, 43, 57, 225, 240, 72, 73, 83, 84, 95, 96, 92, 93, 89, 82, 80, 81 };

        public static List<byte[,]> Step_Gold = new List<byte[,]>
        {
            KeyAndRGB(Shock8, br, bg, bb),
            KeyAndRGB(Shock7, br, bg, bb),
            KeyAndRGB(Shock6, br, bg, bb),
            KeyAndRGB(Shock5, br, bg, bb),
            KeyAndRGB(Shock4, br, bg, bb),
            KeyAndRGB(Shock3, br, bg, bb),
            KeyAndRGB(Shock2, br, bg, bb),
            KeyAndRGB(Shock1, br, bg, bb),
            KeyAndRGB(Shock1, br, bg, bb),
            KeyAndRGB(Shock2, br, bg, bb),
            KeyAndRGB(Shock3, br, bg, bb),
            KeyAndRGB(Shock4, br, bg, bb),
            KeyAndRGB(Shock5, br, bg, bb),
            KeyAndRGB(Shock6, br, bg, bb),
            KeyAndRGB(Shock7, br, bg, bb),
            KeyAndRGB(Shock8, br, bg, bb),
        };
        /// <summary>
        /// Index n here covers the same keys as index n of Step_Gold, with the colour 0,0,0.
        /// </summary>
        public static List<byte[,]> Step_Black = new List<byte[,]>
        {
            KeyAndRGB(Shock8, zr, zg, zb),
            KeyAndRGB(Shock7, zr, zg, zb),
            KeyAndRGB(Shock6, zr, zg, zb),
            KeyAndRGB(Shock5, zr, zg, zb),
            KeyAndRGB(Shock4, zr, zg, zb),
            KeyAndRGB(Shock3, zr, zg, zb),
            KeyAndRGB(Shock2, zr, zg, zb),
            KeyAndRGB(Shock1, zr, zg, zb),
            KeyAndRGB(Shock1, zr, zg, zb),
            KeyAndRGB(Shock2, zr, zg, zb),
            KeyAndRGB(Shock3, zr, zg, zb),
            KeyAndRGB(Shock4, zr, zg, zb),
            KeyAndRGB(Shock5, zr, zg, zb),
            KeyAndRGB(Shock6, zr, zg, zb),
            KeyAndRGB(Shock7, zr, zg, zb),
            KeyAndRGB(Shock8, zr, zg, zb),
        };
    }
}
