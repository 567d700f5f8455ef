/*
 * Implements a colour wheel picker. A press on the wheel image starts a drag, and each press, move
 * or leave while dragging maps the pointer to a colour through ParseCirclePoint and HSV2RGB. The
 * angle around the centre sets the hue and the distance from the centre sets the saturation, while
 * a small central disc gives white. Each picked colour is kept in Array_ColorValue, painted on
 * OriginalRectangle, written to three text boxes and raised through SetColorCallback.
 * SetFeedBackUI redirects that output to a caller's rectangle and boxes, and SetRGBValue shows a
 * colour given from outside.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PellaTia
{
    public partial class UC_ColorPalette : UserControl
    {
        /// <summary>
        /// Holds the last colour as R, G, B; HSV2RGB replaces the whole array, while RGB2R writes
        /// into it in place.
        /// </summary>
        public byte[] Array_ColorValue = new byte[] { 255, 0, 0 }; //Default Red 
        /// <summary>
        /// True only while a drag that began with a left press on the wheel is still running; move
        /// and leave events are ignored otherwise.
        /// </summary>
        public bool ColorPalette_Focus = false;
        /// <summary>
        /// The colour block of the caller that the palette's colour goes to.
        /// </summary>
        public int ColorBlockFocus = 0;
        public delegate void ColorCallback(byte R, byte G, byte B);
        /// <summary>
        /// Raised with each colour picked on the wheel.
        /// </summary>
        public event ColorCallback SetColorCallback;

        /// <summary>
        /// Hue angle in whole degrees, kept in 0..359 by ParseCirclePoint and reused when the
        /// central white disc is hit.
        /// </summary>
        private int CircleR = 0;
        private double H, f, p, q, t;

        private double Max, Min, Offset, R, G, B;

        private double BrightnessOffest = 0.5;
        private double CircleRadius = 0;
        /// <summary>
        /// Both areas hold squared distances from the wheel centre, so they are compared with
        /// squared offsets and need no square root.
        /// </summary>
        private double Area_Circle_Sum = 0, Area_OutSideCircle = 0, Area_WhiteSideCircle = 100; //10*10
        private double CircleAngle = 0;
        /// <summary>
        /// Top-left margin that puts the centre of the cursor image on the centre of the wheel.
        /// </summary>
        private double WhiteCenterX = 0, WhiteCenterY = 0;

        private double ColorPlate_Cur_HalfSize = 0;

        private double Value_Brightness = 0.5;
        /// <summary>
        /// Starts as an unattached rectangle so fills work before SetFeedBackUI supplies the real
        /// one.
        /// </summary>
        private Rectangle OriginalRectangle = null;
        private TextBox[] Array_TextBox = new TextBox[3];

        /// <summary>
        /// Shows the colour in its own text boxes until SetFeedBackUI hands it other ones.
        /// </summary>
        public UC_ColorPalette()
        {
            InitializeComponent();
            OriginalRectangle = new Rectangle();
            Array_TextBox = new[] { Text_ColorR, Text_ColorG, Text_ColorB };
        }

        #region Loaded
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The wheel is taken to fill the control's width, so the centre is at (radius, radius)
            // in the plate's coordinates.
            CircleRadius = ActualWidth / 2;
            Area_OutSideCircle = CircleRadius * CircleRadius;
            WhiteCenterX = WhiteCenterY = CircleRadius - (Image_ColorPlate_Cur.Width / 2);
            ColorPlate_Cur_HalfSize = Image_ColorPlate_Cur.Width / 2;
        }
        #endregion Loaded

        #region MouseMove

        private void Image_ColorPlate_Cur_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) { Image_ColorPlate_PreviewMouseLeftButtonDown(sender, e); }

        private void Image_ColorPlate_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The cursor image stays disabled for the whole drag and is enabled again on release
            // or when ParseCirclePoint ends the drag.
            Image_ColorPlate_Cur.IsEnabled = false;
            ColorPalette_Focus = true;
            ParseCirclePoint(e.GetPosition(Image_ColorPlate).X, e.GetPosition(Image_ColorPlate).Y);
        }

        private void Image_ColorPlate_PreviewMouseMove(object sender, MouseEventArgs e) { if (ColorPalette_Focus) { ParseCirclePoint(e.GetPosition(Image_ColorPlate).X, e.GetPosition(Image_ColorPlate).Y); } }

        private void Image_ColorPlate_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ColorPalette_Focus == true)
            {
                // Squared distance of the release point from the centre; only a release inside the
                // outer circle moves the cursor there.
                Area_Circle_Sum = Math.Pow(e.GetPosition(Image_ColorPlate).X - CircleRadius, 2) + Math.Pow(e.GetPosition(Image_ColorPlate).Y - CircleRadius, 2);
                if (Area_Circle_Sum >= 0 && Area_Circle_Sum <= Area_OutSideCircle)
                {
                    Image_ColorPlate_Cur.Margin = new Thickness(e.GetPosition(Image_ColorPlate).X - ColorPlate_Cur_HalfSize, e.GetPosition(Image_ColorPlate).Y - ColorPlate_Cur_HalfSize, 0, 0);
                    Image_ColorPlate_Cur.IsEnabled = true;
                }
                else
                {
                    Image_ColorPlate_Cur.IsEnabled = false;
                }
            }
            ColorPalette_Focus = false;
        }

        /// <summary>
        /// One last sample is taken at the exit point, so leaving the wheel mid-drag still ends the
        /// drag.
        /// </summary>
        private void Image_ColorPlate_MouseLeave(object sender, MouseEventArgs e) { if (ColorPalette_Focus) { ParseCirclePoint(e.GetPosition(Image_ColorPlate).X, e.GetPosition(Image_ColorPlate).Y); } ColorPalette_Focus = false; }

        #endregion MouseMove

        #region ColorPlate Cur Mouse Function
        private void ParseCirclePoint(double X, double Y)
        {
            // The point falls in one of three zones: the central disc (squared distance up to 100,
            // radius 10), the coloured ring up to the outer radius, or outside.
            Area_Circle_Sum = Math.Pow(X - CircleRadius, 2) + Math.Pow(Y - CircleRadius, 2);
            if (Area_Circle_Sum >= 0 && Area_Circle_Sum <= Area_WhiteSideCircle)
            {
                // With saturation 0, HSV2RGB gives p, q and t equal to 1, so the result is white
                // whatever the hue; the drag then ends and the cursor snaps to the centre.
                CircleAngle = 0;
                BrightnessOffest = 0;
                HSV2RGB(CircleR, BrightnessOffest, 1);
                OriginalRectangle.Fill = new SolidColorBrush(Color.FromRgb(Array_ColorValue[0], Array_ColorValue[1], Array_ColorValue[2]));
                Array_TextBox[0].Text = Array_ColorValue[0].ToString();
                Array_TextBox[1].Text = Array_ColorValue[1].ToString();
                Array_TextBox[2].Text = Array_ColorValue[2].ToString();
                Image_ColorPlate_Cur.Margin = new Thickness(WhiteCenterX, WhiteCenterY, 0, 0);
                Image_ColorPlate_Cur.IsEnabled = true;
                ColorPalette_Focus = false;
            }
            else if (Area_Circle_Sum > Area_WhiteSideCircle && Area_Circle_Sum <= Area_OutSideCircle)
            {
                // Atan2 with the screen's downward Y, so angles grow clockwise on screen.
                CircleAngle = (float)Math.Atan2(Y - CircleRadius, X - CircleRadius);
                if (CircleAngle < 0)
                {
                    // Negative angles are wrapped into 0..359; a point straight above the centre
                    // gives -90 and so 270.
                    CircleR = 360 + (int)(CircleAngle * (180 / Math.PI));
                }
                else
                {
                    CircleR = (int)(CircleAngle * (180 / Math.PI));
                }

                if (CircleR < 0 || CircleR >= 360) CircleR = 0;
                // Distance over radius halved gives 0 at the centre and 0.5 at the rim; HSV2RGB
                // doubles it back to a saturation of 0..1.
                BrightnessOffest = (Math.Sqrt(Math.Pow(X - CircleRadius, 2) + Math.Pow(Y - CircleRadius, 2)) / CircleRadius) / 2;
                HSV2RGB(CircleR, BrightnessOffest, 1);
                OriginalRectangle.Fill = new SolidColorBrush(Color.FromRgb(Array_ColorValue[0], Array_ColorValue[1], Array_ColorValue[2]));
                Array_TextBox[0].Text = Array_ColorValue[0].ToString();
                Array_TextBox[1].Text = Array_ColorValue[1].ToString();
                Array_TextBox[2].Text = Array_ColorValue[2].ToString();
            }
            else
            {
                Image_ColorPlate_Cur.Margin = new Thickness(1960 + X - Image_ColorPlate_Cur.Width / 2, 1420 + Y - Image_ColorPlate_Cur.Height / 2, 0, 0);
                Image_ColorPlate_Cur.IsEnabled = true;
                ColorPalette_Focus = false;
            }
        }
        #endregion ColorPlate Cur Mouse Function

        #region Public Function

        /// <summary>
        /// Hides the control's own text panel and sends later colour output to the given controls,
        /// resetting their text to the default red; the rectangle's fill is left as it is.
        /// </summary>
        public void SetFeedBackUI(Rectangle In_OriginalRectangle, TextBox In_TextBox_R, TextBox In_TextBox_G, TextBox In_TextBox_B)
        {
            OriginalRectangle = In_OriginalRectangle;
            Panel_Text.Visibility = Visibility.Collapsed;
            Array_TextBox[0] = In_TextBox_R;
            Array_TextBox[1] = In_TextBox_G;
            Array_TextBox[2] = In_TextBox_B;
            Array_TextBox[0].Text = "255";
            Array_TextBox[1].Text = "0";
            Array_TextBox[2].Text = "0";
        }

        /// <summary>
        /// Only stores the colour and fills the rectangle; the text boxes are not updated and
        /// SetColorCallback is not raised.
        /// </summary>
        public void SetRGBValue(byte In_ColorR, byte In_ColorG, byte In_ColorB)
        {
            RGB2R(In_ColorR, In_ColorG, In_ColorB);
        }

        #endregion Public Function


        #region Tool Function

        private void HSV2RGB(int In_CurrentR, double S, double V)
        {
            // Values other than exactly 1 are doubled, matching the halved brightness offset from
            // ParseCirclePoint.
            if (S != 1) S *= 2;
            if (V != 1) V *= 2;

            // The hue runs reversed as 359 minus the angle, giving H in 0 up to about 5.98, so Mod
            // is always 0..5 and one switch case applies.
            if (In_CurrentR == 360)
                H = 0;
            else
                H = (359 - In_CurrentR) / 60.0f;

            Mod = (int)Math.Truncate(H);
            f = H - Mod;


            p = V * (1 - S);
            q = V * (1 - (S * f));
            // Example: angle 0 at the rim gives H 5.983, Mod 5, f 0.983, p 0 and q about 0.017, so
            // case 5 yields (255, 0, 4).
            t = V * (1 - (S * (1 - f)));

            switch (Mod)
            {
                case 0: Array_ColorValue = new byte[] { (byte)(V * 255), (byte)(t * 255), (byte)(p * 255) }; break;
                case 1: Array_ColorValue = new byte[] { (byte)(q * 255), (byte)(V * 255), (byte)(p * 255) }; break;
                case 2: Array_ColorValue = new byte[] { (byte)(p * 255), (byte)(V * 255), (byte)(t * 255) }; break;
                case 3: Array_ColorValue = new byte[] { (byte)(p * 255), (byte)(q * 255), (byte)(V * 255) }; break;
                case 4: Array_ColorValue = new byte[] { (byte)(t * 255), (byte)(p * 255), (byte)(V * 255) }; break;
                case 5: Array_ColorValue = new byte[] { (byte)(V * 255), (byte)(p * 255), (byte)(q * 255) }; break;
            }

            // Colours near a primary are snapped to it: the (255, 0, 4) example above becomes pure
            // red (255, 0, 0).
            if (Array_ColorValue[0] > 210 && Array_ColorValue[1] < 50 && Array_ColorValue[2] < 50)
            {
                Array_ColorValue[0] = 255;
                Array_ColorValue[1] = 0;
                Array_ColorValue[2] = 0;
            }
            else if (Array_ColorValue[0] < 30 && Array_ColorValue[1] > 230 && Array_ColorValue[2] < 30)
            {
                Array_ColorValue[0] = 0;
                Array_ColorValue[1] = 255;
                Array_ColorValue[2] = 0;
            }
            else if (Array_ColorValue[0] < 30 && Array_ColorValue[1] < 30 && Array_ColorValue[2] > 230)
            {
                Array_ColorValue[0] = 0;
                Array_ColorValue[1] = 0;
                Array_ColorValue[2] = 255;
            }
            SetColorCallback?.Invoke(Array_ColorValue[0], Array_ColorValue[1], Array_ColorValue[2]);
        }

        private int Mod;
        private int Value_CircleR;
        private void RGB2R(byte In_R, byte In_G, byte In_B)
        {
            // A grey (all three equal) is painted as white whose alpha equals the grey level,
            // instead of as the grey itself.
            if (In_R == In_G && In_G == In_B)
            {
                Array_ColorValue[0] = Array_ColorValue[1] = Array_ColorValue[2] = In_R;
                OriginalRectangle.Fill = new SolidColorBrush(Color.FromArgb(In_R, 255, 255, 255));
            }
            else
            {
                Array_ColorValue[0] = In_R;
                Array_ColorValue[1] = In_G;
                Array_ColorValue[2] = In_B;

                R = In_R / 255.0;
                G = In_G / 255.0;
                B = In_B / 255.0;
                // Max, Min and Offset set up the hue angle in Value_CircleR and a brightness in
                // Value_Brightness; Offset is non-zero here because greys took the branch above.
                Max = Math.Max(R, Math.Max(G, B));
                Min = Math.Min(R, Math.Min(G, B));
                Offset = Max - Min;

                if (Max == R)
                {
                    if (G >= B)
                        Value_CircleR = Convert.ToInt32(360 - (60 * ((G - B) / Offset)));
                    else
                        Value_CircleR = Convert.ToInt32(Math.Abs(60 * ((G - B) / Offset)));
                }
                else if (Max == G)
                    Value_CircleR = Convert.ToInt32(360 - ((60 * ((B - R) / Offset)) + 120));
                else if (Max == B)
                    Value_CircleR = Convert.ToInt32(360 - ((60 * ((R - G) / Offset)) + 240));

                Value_Brightness = 1 - ((Max + Min) / 2);
                OriginalRectangle.Fill = new SolidColorBrush(Color.FromRgb(Array_ColorValue[0], Array_ColorValue[1], Array_ColorValue[2]));
            }
        }

        #endregion Tool Function
    }
}
