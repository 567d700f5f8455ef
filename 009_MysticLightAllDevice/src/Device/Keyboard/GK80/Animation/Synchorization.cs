/*
 * Holds fixed key lists for a keyboard lighting animation and turns them into per-key color
 * frames. Each table is an n-by-4 array whose rows hold a key number followed by red, green and
 * blue, all preset to 255. The eight Circle_Step tables are handed out as ordered frames. Step_All
 * returns the tables themselves, while Step_All_RGB and Step_All_RGB_Reverse pass each table
 * through Step_RGB to get recolored copies in forward or reverse order.
 */
using System.Collections.Generic;

namespace MysticLight_AllDevice.Device.Keyboard.GK80.Animation
{
    class Synchorization
    {

        /// <summary>
        /// Single-key frames, one row each, in the same key-plus-RGB row format as the Circle_Step
        /// tables.
        /// </summary>
        static readonly byte[,] Point_Step_1 = new byte[1, 4] { { 0x4D, 255, 255, 255 } };
        static readonly byte[,] Point_Step_2 = new byte[1, 4] { { 0x56, 255, 255, 255 } };
        static readonly byte[,] Point_Step_3 = new byte[1, 4] { { 0x55, 255, 255, 255 } };
        static readonly byte[,] Point_Step_4 = new byte[1, 4] { { 0x54, 255, 255, 255 } };
        static readonly byte[,] Point_Step_5 = new byte[1, 4] { { 0x53, 255, 255, 255 } };
        static readonly byte[,] Point_Step_6 = new byte[1, 4] { { 0x4B, 255, 255, 255 } };
        static readonly byte[,] Point_Step_7 = new byte[1, 4] { { 0x43, 255, 255, 255 } };
        static readonly byte[,] Point_Step_8 = new byte[1, 4] { { 0x3c, 255, 255, 255 } };
        static readonly byte[,] Point_Step_9 = new byte[1, 4] { { 0x3d, 255, 255, 255 } };
        static readonly byte[,] Point_Step_10 = new byte[1, 4] { { 0x46, 255, 255, 255 } };
        static readonly byte[,] Point_Step_11 = new byte[1, 4] { { 0x4E, 255, 255, 255 } };

        /// <summary>
        /// Step 1 is the single key 0x4D, also the first Point_Step key; row counts for steps 1
        /// through 8 are 1, 6, 11, 11, 18, 19, 25 and 13.
        /// </summary>
        static readonly byte[,] Circle_Step_1 = new byte[1, 4] { { 0x4D, 255, 255, 255 } };
        static readonly byte[,] Circle_Step_2 = new byte[6, 4]
        {
            { 0x4E, 255, 255, 255 },    { 0x56, 255, 255, 255 },     { 0x55, 255, 255, 255 },
            { 0x4C, 255, 255, 255 },    { 0x44, 255, 255, 255 },     { 0x45, 255, 255, 255 }
        };
        static readonly byte[,] Circle_Step_3 = new byte[11, 4]
        {
            { 0x47, 255, 255, 255 },    { 0x4F, 255, 255, 255 },     { 0x5E, 255, 255, 255 },    { 0x5D, 255, 255, 255 },    
            { 0x54, 255, 255, 255 },    { 0x53, 255, 255, 255 },     { 0x4B, 255, 255, 255 },    { 0x43, 255, 255, 255 },    
            { 0x3C, 255, 255, 255 },    { 0x3D, 255, 255, 255 },     { 0x46, 255, 255, 255 },
        };
        static readonly byte[,] Circle_Step_4 = new byte[11, 4]
        {
            { 0x5F, 255, 255, 255 },    { 0x66, 255, 255, 255 },     { 0x65, 255, 255, 255 },    { 0x5C, 255, 255, 255 },
            { 0x5B, 255, 255, 255 },    { 0x52, 255, 255, 255 },     { 0x3B, 255, 255, 255 },    { 0x34, 255, 255, 255 },    
            { 0x35, 255, 255, 255 },    { 0x3E, 255, 255, 255 },     { 0x3F, 255, 255, 255 },
        };
        static readonly byte[,] Circle_Step_5 = new byte[18, 4]
        {
            { 0x67, 255, 255, 255 },    { 0x6F, 255, 255, 255 },     { 0x76, 255, 255, 255 },    { 0x6D, 255, 255, 255 },
            { 0x6C, 255, 255, 255 },    { 0x63, 255, 255, 255 },     { 0x62, 255, 255, 255 },    { 0x5A, 255, 255, 255 },    
            { 0x32, 255, 255, 255 },    { 0x33, 255, 255, 255 },     { 0x2B, 255, 255, 255 },    { 0x2C, 255, 255, 255 },   
            { 0x24, 255, 255, 255 },    { 0x2D, 255, 255, 255 },     { 0x25, 255, 255, 255 },    { 0x2E, 255, 255, 255 },    
            { 0x36, 255, 255, 255 },    { 0x37, 255, 255, 255 }
        };
        static readonly byte[,] Circle_Step_6 = new byte[19, 4]
        {
            { 0x77, 255, 255, 255 },    { 0x7F, 255, 255, 255 },      { 0x7E, 255, 255, 255 },    { 0x86, 255, 255, 255 },    
            { 0x58, 255, 255, 255 },    { 0x59, 255, 255, 255 },      { 0x6B, 255, 255, 255 },    { 0x6A, 255, 255, 255 },    
            { 0x3A, 255, 255, 255 },    { 0x23, 255, 255, 255 },      { 0x1B, 255, 255, 255 },    { 0x1C, 255, 255, 255 },   
            { 0x14, 255, 255, 255 },    { 0x1D, 255, 255, 255 },      { 0x15, 255, 255, 255 },    { 0x26, 255, 255, 255 },    
            { 0x1E, 255, 255, 255 },    { 0x2F, 255, 255, 255 },      { 0x27, 255, 255, 255 }
        };
        static readonly byte[,] Circle_Step_7 = new byte[25, 4]
        {
            { 0x87, 255, 255, 255 },    { 0x8F, 255, 255, 255 },    { 0x8E, 255, 255, 255 },    { 0x71, 255, 255, 255 },
            { 0x68, 255, 255, 255 },    { 0x70, 255, 255, 255 },     { 0x78, 255, 255, 255 },    { 0x74, 255, 255, 255 },
            { 0x7C, 255, 255, 255 },    { 0x73, 255, 255, 255 },    { 0x7B, 255, 255, 255 },    { 0x42, 255, 255, 255 },
            { 0x4A, 255, 255, 255 },    { 0x12, 255, 255, 255 },     { 0x0A, 255, 255, 255 },    { 0x13, 255, 255, 255 },
            { 0x03, 255, 255, 255 },    { 0x0C, 255, 255, 255 },     { 0x04, 255, 255, 255 },    { 0x0D, 255, 255, 255 },    
            { 0x05, 255, 255, 255 },    { 0x16, 255, 255, 255 },     { 0x0E, 255, 255, 255 },    { 0x1F, 255, 255, 255 },  
            { 0x17, 255, 255, 255 }
        };
        static readonly byte[,] Circle_Step_8 = new byte[13, 4]
        {
            { 0x79, 255, 255, 255 },    { 0x8a, 255, 255, 255 },     { 0x89, 255, 255, 255 },    { 0x80, 255, 255, 255 },    
            { 0x88, 255, 255, 255 },    { 0x84, 255, 255, 255 },     { 0x83, 255, 255, 255 },    { 0x8C, 255, 255, 255 },
            { 0x8a, 255, 255, 255 },    { 0x88, 255, 255, 255 },     { 0x02, 255, 255, 255 },    { 0x06, 255, 255, 255 },    
            { 0x07, 255, 255, 255 }
        };




        /// <summary>
        /// Builds eight new arrays for steps 1 through 8, each with that table's key numbers and
        /// the given color. The static tables stay unchanged, so calls with different colors do not
        /// affect each other.
        /// </summary>
        public static List<byte[,]> Step_All_RGB(byte r, byte g, byte b)
        {
            return new List<byte[,]> {

                Step_RGB(Circle_Step_1, r, g, b),Step_RGB(Circle_Step_2, r, g, b), Step_RGB(Circle_Step_3, r, g, b), Step_RGB(Circle_Step_4, r, g, b),
                Step_RGB(Circle_Step_5, r, g, b),Step_RGB(Circle_Step_6, r, g, b), Step_RGB(Circle_Step_7, r, g, b), Step_RGB(Circle_Step_8, r, g, b) };
        }


        /// <summary>
        /// Same eight frames in order 8 down to 1, each again a fresh copy from Step_RGB.
        /// </summary>
        public static List<byte[,]> Step_All_RGB_Reverse(byte r, byte g, byte b)
        {
            return new List<byte[,]> {
                Step_RGB(Circle_Step_8, r, g, b), Step_RGB(Circle_Step_7, r, g, b), Step_RGB(Circle_Step_6, r, g, b), Step_RGB(Circle_Step_5, r, g, b),
                 Step_RGB(Circle_Step_4, r, g, b), Step_RGB(Circle_Step_3, r, g, b), Step_RGB(Circle_Step_2, r, g, b), Step_RGB(Circle_Step_1, r, g, b)
            };


        }


        /// <summary>
        /// Allocates a result with the same shape as step, copies column 0 (the key number) and
        /// writes r, g and b into columns 1–3 for every row. Fewer than 4 columns makes those
        /// writes throw IndexOutOfRangeException, columns past 3 stay zero, and a zero-row step
        /// yields an empty array. Example: Circle_Step_2 with (255, 0, 0) gives six rows, the first
        /// being {0x4E, 255, 0, 0}.
        /// </summary>
        public static byte[,] Step_RGB(byte[,] step, byte r, byte g, byte b)
        {
            byte[,] step_result = new byte[step.GetLength(0), step.GetLength(1)];

            for (int i = 0; i < step.GetLength(0); i++)
            {
                step_result[i, 0] = step[i, 0];
                step_result[i, 1] = r;
                step_result[i, 2] = g;
                step_result[i, 3] = b;
            }

            return step_result;

        }


        /// <summary>
        /// Builds a new list on each get, but its elements are the static arrays themselves, not
        /// copies. readonly protects only the fields, so writing into these arrays changes the
        /// tables for every later caller, including the source data Step_RGB reads.
        /// </summary>
        public static List<byte[,]> Step_All
        {
            get
            {
                return new List<byte[,]> {

                    Circle_Step_1,       Circle_Step_2,     Circle_Step_3,    Circle_Step_4,    Circle_Step_5,
                    Circle_Step_6,       Circle_Step_7,     Circle_Step_8 };
            }
        }





    }
}
