/*
 * Changes one setting with a read-modify-write of the value at (0x08, 0xB0) through MB. The static
 * style then writes its color twice, into 0xB2-0xB7. Both static methods work directly on those
 * locations and keep no state in the class.
 */
using System;
using System.Management;

namespace MysticLight_AllDevice.Device.MB_SIO
{
    public class MB_SIO6687_LED
    {
        #region Variable

        #endregion Variable

        #region Attribute

        #endregion Attribute

        #region Function

        internal MB_SIO6687_LED()
        {

        }

        internal static void Style_Static(byte r, byte g, byte b)
        {
            int data;

            MB.GetECSpace(0x08, 0xB0, out data);
            // 0xEC clears bits 0, 1 and 4 and keeps the others. For example, 0x13 & 0xEC = 0x00,
            // and then | 0x03 gives 0x03.
            data = data & 0xEC;
            data = data | 0x03;
            MB.SetECSpace(0x08, 0xB0, data);

            // The same r, g, b triple goes into two consecutive three-byte runs, 0xB2-0xB4 and
            // 0xB5-0xB7.
            MB.SetECSpace(0x08, 0xB2, r);
            MB.SetECSpace(0x08, 0xB3, g);
            MB.SetECSpace(0x08, 0xB4, b);
            MB.SetECSpace(0x08, 0xB5, r);
            MB.SetECSpace(0x08, 0xB6, g);
            MB.SetECSpace(0x08, 0xB7, b);
        }

        internal static void Style_Rainbow()
        {
            int data;

            MB.GetECSpace(0x08, 0xB0, out data);
            // This uses the same mask as Style_Static but sets only bit 0, so bit 1 ends clear
            // here and set there.
            data = data & 0xEC;
            data = data | 0x01;
            MB.SetECSpace(0x08, 0xB0, data);
        }
        #endregion Function

        #region Subfunction

        #endregion Subfunction

        private enum LEDMode
        {
            OFF = 0x13,
            ON = 0x15
        }
    }
}
