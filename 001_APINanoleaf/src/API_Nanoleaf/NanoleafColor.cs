/*
 * Holds one color entry for an index. The entry carries either a System.Drawing.Color or a
 * percentage, can be tagged with a string id, and has a public tick counter that starts at 0.
 */
using System.Drawing;

namespace API_Nanoleaf
{
    public class NanoleafColor //储存荧光色彩的信息
    {
        public int iCurrentTick = 0;  //持续次数，每一次数组某一些数据
        public string id { get; set; }  //device index
        public int index { get; set; } //支持多个
        public Color color { get; set; } //使用Color系统类
        public double percentage { get; set; }
        
        public NanoleafColor(string _id, int _index, Color _color)
        {
            id = _id;
            index = _index;
            color = _color;
        }
        public NanoleafColor(int _index, Color _color)
        {
            index = _index;
            color = _color;
        }
        /// <summary>
        /// This constructor leaves color at its default value, Color.Empty.
        /// </summary>
        public NanoleafColor(int _index, double _percentage)
        {
            index = _index;
            percentage = _percentage;
        }
        public NanoleafColor(int _index, byte _r, byte _g, byte _b)
        {
            index = _index;
            // FromArgb with three channels gives a fully opaque color, with alpha 255.
            color = Color.FromArgb(_r, _g, _b);
        }
    }
}
