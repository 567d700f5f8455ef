using System.Collections.Generic;
using System.Linq;

namespace MysticLight_AllDevice.Device.Keyboard.GK80.Animation
{
    /// <summary>
    /// Rings spreading from the centre key: the rings of the Synchorization ripple.
    /// </summary>
    class Circle
    {
        internal static byte[,] Step_1 => Synchorization.Step_All[0];
        internal static byte[,] Step_2 => Synchorization.Step_All[1];
        internal static byte[,] Step_3 => Synchorization.Step_All[2];
        internal static byte[,] Step_4 => Synchorization.Step_All[3];
        internal static byte[,] Step_5 => Synchorization.Step_All[4];
        internal static byte[,] Step_6 => Synchorization.Step_All[5];
        internal static byte[,] Step_7 => Synchorization.Step_All[6];
        internal static byte[,] Step_8 => Synchorization.Step_All[7];

        public static byte[,] Step_RGB(byte[,] step, byte r, byte g, byte b) => Synchorization.Step_RGB(step, r, g, b);

        public static List<byte[,]> Step_All_RGB(byte r, byte g, byte b) => Synchorization.Step_All_RGB(r, g, b);

        public static List<byte[,]> Step_All_RGB_Reverse(byte r, byte g, byte b) => Synchorization.Step_All_RGB_Reverse(r, g, b);
    }

    /// <summary>
    /// Low health: the sweep bands flash red (Step_All), each cleared again (Step_All_b).
    /// </summary>
    class LowHP
    {
        public static List<byte[,]> Step_All => Assassination.Step_All.Take(10).Select(step => Synchorization.Step_RGB(step, 255, 0, 0)).ToList();

        public static List<byte[,]> Step_All_b => Assassination.Step_All.Take(10).Select(step => Synchorization.Step_RGB(step, 0, 0, 0)).ToList();
    }

    /// <summary>
    /// Stealth: the ripple closes in from the outer ring in the given colour.
    /// </summary>
    class Stealth
    {
        public static List<byte[,]> Step_All_RGB(byte r, byte g, byte b) => Synchorization.Step_All_RGB_Reverse(r, g, b);
    }

    /// <summary>
    /// Special skill: the sweep bands in the given colour.
    /// </summary>
    class SpecialSkill
    {
        public static List<byte[,]> Step_All_RGB(byte r, byte g, byte b) => Assassination.Step_All.Take(10).Select(step => Synchorization.Step_RGB(step, r, g, b)).ToList();
    }

    /// <summary>
    /// Shield break: the white ripple breaks outward.
    /// </summary>
    class ShieldBreak
    {
        public static List<byte[,]> Step_All => Synchorization.Step_All;
    }

    /// <summary>
    /// Bullet time: the white sweep bands run back from the last to the first.
    /// </summary>
    class BulletTime
    {
        public static List<byte[,]> Step_All => Assassination.Step_All.Take(10).Reverse().ToList();
    }
}
