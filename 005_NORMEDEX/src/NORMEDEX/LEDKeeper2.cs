namespace LEDKeeper2
{
    /// <summary>
    /// The device settings that the profile store keeps for the 7D26 board, per-key keyboards and
    /// the EZ120 fans; the profile store only carries them.
    /// </summary>
    public class PELRAVEL_7D26Led
    {
        public class Gen2Control
        {
            public class LED_Setting
            {
            }
        }
    }

    public class Class_PerKey
    {
        public class PerKey_KeySetting
        {
        }
    }

    public class Class_EZ120
    {
        public const int MaxCustomFansNumber = 4;

        public class Custom_Fan_Setting_Profile
        {
        }
    }
}
