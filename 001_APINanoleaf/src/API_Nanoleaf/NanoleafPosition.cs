using System;

namespace API_Nanoleaf
{
    /*定义画图用的小面板数据： 外转换器 或后续程序获取前调
     * panelId 面板的唯一Id Canvas(0～255) + Light Panel(0～65535) : 
        x 在整个笛卡儿平面里的X位置
        y 在整个笛卡儿平面里的Y位置
        o 方位（正数为顺时针度数），面板光源的方向
        shapeType 形状类型 从控制器获取的是数字
        x_index, y_index 暂不转换 面板在面板布局编辑器中的起始的x，y坐标
    */
    public class NanoleafPosition
    {
        public string id { get; set; }
        /// <summary>
        /// Values above 255 work only in v2 frames; v1 frames hold the id in a single byte.
        /// </summary>
        public Int32 panelId { get; set; }
        public Int32 x { get; set; }
        public Int32 y { get; set; }
        /// <summary>
        /// Unit is degrees, measured clockwise.
        /// </summary>
        public Int32 o { get; set; }
        public Int32 shapeType { get; set; }
        public Int32 x_index { get; set; }
        public Int32 y_index { get; set; }
    }
}
