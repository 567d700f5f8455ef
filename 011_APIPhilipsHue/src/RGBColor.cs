namespace API_PhilipsHue
{
    /// <summary>
    /// The Nanoleaf library's colour under the Hue library's own type: each channel is a byte, 0
    /// to 255.
    /// </summary>
    public class RGBColor : API_Nanoleaf.RGBColor
    {
        public RGBColor()
        {
        }

        public RGBColor(byte _r, byte _g, byte _b) : base(_r, _g, _b)
        {
        }
    }
}
