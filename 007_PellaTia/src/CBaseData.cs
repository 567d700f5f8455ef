using System.Globalization;

namespace PellaTia
{
    /// <summary>
    /// Values shared by the whole party sync.
    /// </summary>
    public static class CBaseData
    {
        /// <summary>
        /// Every message is formatted with it, so numbers read the same on every PC.
        /// </summary>
        public static readonly CultureInfo CultureInfoUS = new CultureInfo("en-US");
    }
}
