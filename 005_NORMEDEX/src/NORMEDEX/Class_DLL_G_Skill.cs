namespace NORMEDEX
{
    /// <summary>
    /// The explicit values, 0 through 10, are the numbers the native side receives. Reordering the
    /// members does not change them, but renumbering does.
    /// </summary>
    internal enum GSKDDRStyle
    {
        GSKDDR_Sync = 0,
        GSKDDR_Static = 1,
        GSKDDR_Breathing = 2,
        GSKDDR_Flashing = 3,
        GSKDDR_ColorCycle = 4,
        GSKDDR_MeteorInit = 5,
        GSKDDR_MeteorLoop = 6,
        GSKDDR_RainbowInit = 7,
        GSKDDR_RainbowLoop = 8,
        GSKDDR_MarqueeInit = 9,
        GSKDDR_MarqueeLoop = 10
    };

    /// <summary>
    /// Public and numbered from 0 to 4. Any new member needs an explicit value the native library
    /// accepts.
    /// </summary>
    public enum GSKILL_EFF_INDEX
    {
        NoAnimation = 0,            /**< Disable animation. */
        Breathing = 1,              /**< Set animation to breathing. */
        ColorCycle = 2,             /**< Set animation to color cycle. */
        Ripple = 3,                 /**< Set animation to ripple. */
        Wave = 4,                   /**< Set animation to wave. */
    };
}
