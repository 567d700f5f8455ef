namespace API_PhilipsHue
{
    /// <summary>
    /// Each channel is a byte, 0 to 255.
    /// </summary>
    public class RGBColor
    {
        public byte r { get; set; }
        public byte g { get; set; }
        public byte b { get; set; }

        public RGBColor()
        {
        }

        public RGBColor(byte _r, byte _g, byte _b)
        {
            r = _r;
            g = _g;
            b = _b;
        }
    }
}
