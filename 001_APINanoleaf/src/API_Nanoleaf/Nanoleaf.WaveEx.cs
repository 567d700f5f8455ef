/*
 * Renders a two-colour light effect frame by frame onto the shared PositionCanvasArray grid and
 * passes each finished frame to ApplyRGBColorArray. SetWaveEx first claims _lockFlag so that only
 * one call proceeds at a time, clears bAnimation, and gives every entry of dicNanoleafObjs a fresh
 * TempCurrentTables list under animationlocker and that entry's TablesLocker. The wavetype then
 * picks a column sweep, a row sweep, a ring sweep over ListCirclePoint, or a ring fill that
 * brightens step by step, and a non-looping call adds a final black frame. Last, under
 * animationlocker again, it sets bAnimation, bLoop and iInterval and points each entry's
 * CurrentTables at the list created at the start.
 */
using System;
using System.Net;
using System.Windows;
using System.Drawing;
using System.Threading;
using System.Net.Cache;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using System.Security.Principal;
using API_Nanoleaf;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace API_Nanoleaf
{
    public partial class Nanoleaf : WebClient
    {

        #region Wave

        /// <summary>
        /// 水波动画
        /// </summary>
        /// <param name="color1">颜色1</param>
        /// <param name="color2">颜色2</param>
        /// <param name="speed">速度，最小为10</param>
        /// <param name="wavetype">
        /// 波动样式
        /// EnumWave0
        /// EnumWave1
        /// EnumWave2
        /// EnumWave3
        /// EnumWave4
        /// EnumWave5
        /// EnumWave6
        /// </param>
        /// <param name="loop">是否循环</param>
        public void SetWaveEx(RGBColor color1, RGBColor color2, int speed = 10, int wavetype = 0, int loop = 0, int interval = 1)
        {
            // Work happens only when dicNanoleafObjs has at least one entry and _lockFlag is
            // swapped from 0 to 1 in one atomic step. A caller that arrives while the flag is 1
            // returns at once without building or queuing anything, and so does any call while
            // dicNanoleafObjs is empty. The finally block below brings the flag back down.
            if (dicNanoleafObjs.Count > 0 && Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
            {
                // Any exception inside is logged and ends the call, for example Color.FromArgb
                // rejecting a channel outside 0–255. When that happens bAnimation stays false and
                // each entry's CurrentTables keeps its old list, while TempCurrentTables has
                // already been replaced.
                try
                {
                    //先将动画状态设置为停止
                    bAnimation = false;

                    // Acquiring and releasing the lock at once holds nothing. It only blocks until
                    // no other thread holds animationcreatelocker, and the frames are built after
                    // that point.
                    lock (animationcreatelocker)
                    {
                    }//End lock (animationcreatelocker)

                    // Holding animationlocker while the per-entry lists are reset keeps this reset
                    // from interleaving with other code that takes the same lock. Each entry's
                    // TablesLocker is also taken because that entry's lists are guarded per entry.
                    lock (animationlocker)
                    {
                        //创建 Data Table
                        for (int i = 0; i < dicNanoleafObjs.Count; i++)
                        {
                            lock (dicNanoleafObjs.ElementAt(i).Value.TablesLocker)
                            {
                                // A new list is created here rather than clearing the old one.
                                // After an earlier call, CurrentTables and TempCurrentTables refer
                                // to the same list object, so Clear() would also empty what
                                // CurrentTables points to.
                                dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables = new List<byte[]>();
                            }
                        }
                    }//End lock (animationlocker)


                    // speed is the number of position steps in a sweep, so a sweep emits speed + 1
                    // frames because fa runs from 0 to speed inclusive. The floor of 10 caps a
                    // single step at (width + 9) / 10. For example, a speed of 4 becomes 10.
                    speed = speed < 10 ? 10 : speed;//速度最小为10

                    // Values outside 0..15 fall back to 1 instead of being clamped to the nearest
                    // end: 20 becomes 1 and -1 becomes 1, while 0 and 15 are kept. The result is
                    // only stored when loop is 1 (see iInterval below).
                    interval = interval < 0 || interval > 15 ? 1 : interval;//延迟时间0-15,默认值为1

                    #region 开始计算插值，先计算第一帧的所有插值

                    // Column sweep from left to right. startNo is the column of the color1 head
                    // and startendNo is the color2 head six columns behind it. Both start at or
                    // left of column 0 and move right together each frame.
                    if (wavetype == 0)
                    {
                        //第一个颜色从左侧开始结束第二个颜色从右侧开始结束
                        double startNo = 0;
                        // The -6 puts the color2 head six columns behind color1. Its three-column
                        // tail then reaches nine columns behind the color1 head, which is why each
                        // sweep covers width + 9.
                        double startendNo = -6;
                        // RGBColor channels are cast to int. Color.FromArgb throws if any channel
                        // falls outside 0–255, and that exception lands in the catch below.
                        Color cl1 = Color.FromArgb((int)color1.r, (int)color1.g, (int)color1.b);
                        Color cl2 = Color.FromArgb((int)color2.r, (int)color2.g, (int)color2.b);
                        for (int fa = 0; fa <= speed; fa++)
                        {
                            // Every cell within iPositionCanvasArry_Y rows by
                            // iPositionCanvasArry_X columns is rewritten each frame, so no trail
                            // from the previous frame survives. In this mode the colour depends
                            // only on the column, so every row of a column matches.
                            for (int k = 0; k < iPositionCanvasArry_Y; k++)
                            {
                                for (int j = 0; j < iPositionCanvasArry_X; j++)
                                {
                                    // Cases are tested top to bottom and the first match wins.
                                    // Where positions coincide after rounding, the color1 head
                                    // beats the color2 head, and both heads beat any tail shade.
                                    // Convert.ToInt32 rounds a fractional position to the nearest
                                    // integer with halves going to even, e.g. 2.5 → 2 and 3.5 → 4.
                                    switch (j)
                                    {
                                        case int x when x == Convert.ToInt32(startNo):
                                            PositionCanvasArray[k][j] = cl1;
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo):
                                            PositionCanvasArray[k][j] = cl2;
                                            break;

                                        // Shades sit behind the moving head, which means lower
                                        // columns here. One column back gets 3/4 of each channel,
                                        // two back get 2/4, and three back get 1/4. Example:
                                        // color1 (200,100,40) gives (150,75,30) one back and
                                        // (50,25,10) three back.
                                        case int x when x == Convert.ToInt32(startNo - 1): //1/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 3)), Convert.ToInt32((((double)cl1.G / 4) * 3)), Convert.ToInt32((((double)cl1.B / 4) * 3)));
                                            break;
                                        case int x when x == Convert.ToInt32(startNo - 2): //2/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 2)), Convert.ToInt32((((double)cl1.G / 4) * 2)), Convert.ToInt32((((double)cl1.B / 4) * 2)));
                                            break;
                                        case int x when x == Convert.ToInt32(startNo - 3): //3/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 1)), Convert.ToInt32((((double)cl1.G / 4) * 1)), Convert.ToInt32((((double)cl1.B / 4) * 1)));
                                            break;

                                        // The color2 head gets the same three-step falloff on its
                                        // lower-column side.
                                        case int x when x == Convert.ToInt32(startendNo - 1): //1/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 3)), Convert.ToInt32((((double)cl2.G / 4) * 3)), Convert.ToInt32((((double)cl2.B / 4) * 3)));
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo - 2): //2/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 2)), Convert.ToInt32((((double)cl2.G / 4) * 2)), Convert.ToInt32((((double)cl2.B / 4) * 2)));
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo - 3): //3/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 1)), Convert.ToInt32((((double)cl2.G / 4) * 1)), Convert.ToInt32((((double)cl2.B / 4) * 1)));
                                            break;

                                        // Cells away from both heads and their tails turn black,
                                        // which also erases what the previous frame lit.
                                        default:
                                            PositionCanvasArray[k][j] = Color.Black;
                                            break;
                                    }
                                }
                            }

                            // Both heads advance by (width + 9) / speed per frame, so after speed
                            // steps the last color2 tail cell sits at column width, just off the
                            // grid. Example: with width 20 and speed 10 the step is 2.9. Frame 1
                            // puts color1 at column 3, with shades in columns 2, 1 and 0. Frame 10
                            // puts the heads at 29 and 23, with tails 20–22, so the whole row is
                            // black.
                            startNo += (double)(iPositionCanvasArry_X + 9) / Convert.ToDouble(speed);
                            startendNo += (double)(iPositionCanvasArry_X + 9) / Convert.ToDouble(speed);

                            // This call comes only after the whole canvas has been filled, so it
                            // always sees a complete frame. Moving it inside the row or column
                            // loops would expose a half-drawn canvas.
                            ApplyRGBColorArray();//请求改变

                        }
                    }
                    else if (wavetype == 1)
                    {
                        //第一个颜色从右侧开始结束第二个颜色从左侧开始结束
                        double startNo = iPositionCanvasArry_X;
                        // This is the mirror of wavetype 0. The heads start at column width and at
                        // width + 6, past the right edge (columns run 0..width-1), so frame 0 is
                        // all black. They move left, and their tails trail on the higher-column
                        // side.
                        double startendNo = iPositionCanvasArry_X + 6;
                        Color cl1 = Color.FromArgb((int)color1.r, (int)color1.g, (int)color1.b);
                        Color cl2 = Color.FromArgb((int)color2.r, (int)color2.g, (int)color2.b);
                        for (int fa = 0; fa <= speed; fa++)
                        {
                            for (int k = 0; k < iPositionCanvasArry_Y; k++)
                            {
                                for (int j = 0; j < iPositionCanvasArry_X; j++)
                                {
                                    // The precedence is the same as in wavetype 0: color1 head,
                                    // color2 head, color1 shades, color2 shades, then black.
                                    switch (j)
                                    {
                                        case int x when x == Convert.ToInt32(startNo):
                                            PositionCanvasArray[k][j] = cl1;
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo):
                                            PositionCanvasArray[k][j] = cl2;
                                            break;

                                        // Tail shades sit to the right of each head because the
                                        // heads travel toward column 0.
                                        case int x when x == Convert.ToInt32(startNo + 1):  //1/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 3)), Convert.ToInt32((((double)cl1.G / 4) * 3)), Convert.ToInt32((((double)cl1.B / 4) * 3)));
                                            break;
                                        case int x when x == Convert.ToInt32(startNo + 2):  //2/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 2)), Convert.ToInt32((((double)cl1.G / 4) * 2)), Convert.ToInt32((((double)cl1.B / 4) * 2)));
                                            break;
                                        case int x when x == Convert.ToInt32(startNo + 3):  //3/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 1)), Convert.ToInt32((((double)cl1.G / 4) * 1)), Convert.ToInt32((((double)cl1.B / 4) * 1)));
                                            break;

                                        case int x when x == Convert.ToInt32(startendNo + 1):   //1/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 3)), Convert.ToInt32((((double)cl2.G / 4) * 3)), Convert.ToInt32((((double)cl2.B / 4) * 3)));
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo + 2):  //2/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 2)), Convert.ToInt32((((double)cl2.G / 4) * 2)), Convert.ToInt32((((double)cl2.B / 4) * 2)));
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo + 3):  //3/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 1)), Convert.ToInt32((((double)cl2.G / 4) * 1)), Convert.ToInt32((((double)cl2.B / 4) * 1)));
                                            break;

                                        default:
                                            PositionCanvasArray[k][j] = Color.Black;
                                            break;
                                    }
                                }
                            }
                            // Example: with width 20 and speed 10 the step is 2.9. Frame 1 puts
                            // the color1 head at 17.1, which rounds to column 17, and its shades
                            // fall on columns 18–20. Only 18 and 19 are on the grid, and the
                            // color2 head at 23.1 is still off it.
                            startNo -= (double)(iPositionCanvasArry_X + 9) / Convert.ToDouble(speed);
                            startendNo -= (double)(iPositionCanvasArry_X + 9) / Convert.ToDouble(speed);

                            ApplyRGBColorArray();//请求改变
                        }
                    }
                    else if (wavetype == 2)
                    {
                        //第一个颜色从上侧开始结束第二个颜色从下侧开始结束
                        double startNo = 0;
                        // This is the row version of wavetype 0. Positions are row numbers
                        // compared against k, starting at row 0 with the color2 head six rows
                        // above the grid, and each frame steps by (height + 9) / speed.
                        double startendNo = -6;
                        Color cl1 = Color.FromArgb((int)color1.r, (int)color1.g, (int)color1.b);
                        Color cl2 = Color.FromArgb((int)color2.r, (int)color2.g, (int)color2.b);
                        for (int fa = 0; fa <= speed; fa++)
                        {
                            for (int k = 0; k < iPositionCanvasArry_Y; k++)
                            {
                                for (int j = 0; j < iPositionCanvasArry_X; j++)
                                {
                                    // Switching on k instead of j colours whole rows, so every
                                    // column of a row gets the same shade.
                                    switch (k)
                                    {
                                        case int x when x == Convert.ToInt32(startNo):
                                            PositionCanvasArray[k][j] = cl1;
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo):
                                            PositionCanvasArray[k][j] = cl2;
                                            break;

                                        case int x when x == Convert.ToInt32(startNo - 1):  //1/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 3)), Convert.ToInt32((((double)cl1.G / 4) * 3)), Convert.ToInt32((((double)cl1.B / 4) * 3)));
                                            break;
                                        case int x when x == Convert.ToInt32(startNo - 2):  //2/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 2)), Convert.ToInt32((((double)cl1.G / 4) * 2)), Convert.ToInt32((((double)cl1.B / 4) * 2)));
                                            break;
                                        case int x when x == Convert.ToInt32(startNo - 3):  //3/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 1)), Convert.ToInt32((((double)cl1.G / 4) * 1)), Convert.ToInt32((((double)cl1.B / 4) * 1)));
                                            break;

                                        // The rows above the color2 head get its fading shades, in
                                        // the same way columns do in wavetype 0.
                                        case int x when x == Convert.ToInt32(startendNo - 1):   //1/4亮度

                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 3)), Convert.ToInt32((((double)cl2.G / 4) * 3)), Convert.ToInt32((((double)cl2.B / 4) * 3)));
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo - 2):  //2/4亮度

                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 2)), Convert.ToInt32((((double)cl2.G / 4) * 2)), Convert.ToInt32((((double)cl2.B / 4) * 2)));
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo - 3):  //3/4亮度

                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 1)), Convert.ToInt32((((double)cl2.G / 4) * 1)), Convert.ToInt32((((double)cl2.B / 4) * 1)));
                                            break;

                                        default:
                                            PositionCanvasArray[k][j] = Color.Black;
                                            break;
                                    }
                                }
                            }

                            // Because the step can exceed 1, some rows never hold a head. Example:
                            // with height 6 and speed 10 the step is 1.5. The color1 head then
                            // lands on 0, 1.5→2, 3, 4.5→4 and 6, so rows 1 and 5 are only ever lit
                            // by shades.
                            startNo += (double)(iPositionCanvasArry_Y + 9) / Convert.ToDouble(speed);
                            startendNo += (double)(iPositionCanvasArry_Y + 9) / Convert.ToDouble(speed);

                            ApplyRGBColorArray();//请求改变
                        }
                    }
                    else if (wavetype == 3)
                    {
                        //第一个颜色从下侧开始结束第二个颜色从上侧开始结束
                        double startNo = iPositionCanvasArry_Y;
                        // This is the row-wise mirror of wavetype 1. The heads start at row height
                        // and at height + 6, below the last row, and rise toward row 0 with their
                        // tails on the higher-row side.
                        double startendNo = iPositionCanvasArry_Y + 6;
                        Color cl1 = Color.FromArgb((int)color1.r, (int)color1.g, (int)color1.b);
                        Color cl2 = Color.FromArgb((int)color2.r, (int)color2.g, (int)color2.b);
                        for (int fa = 0; fa <= speed; fa++)
                        {
                            for (int k = 0; k < iPositionCanvasArry_Y; k++)
                            {
                                for (int j = 0; j < iPositionCanvasArry_X; j++)
                                {
                                    switch (k)
                                    {
                                        case int x when x == Convert.ToInt32(startNo):
                                            PositionCanvasArray[k][j] = cl1;
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo):
                                            PositionCanvasArray[k][j] = cl2;

                                            break;

                                        // Shades sit below each head because the heads are rising
                                        // toward row 0.
                                        case int x when x == Convert.ToInt32(startNo + 1):  //1/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 3)), Convert.ToInt32((((double)cl1.G / 4) * 3)), Convert.ToInt32((((double)cl1.B / 4) * 3)));
                                            break;
                                        case int x when x == Convert.ToInt32(startNo + 2):  //2/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 2)), Convert.ToInt32((((double)cl1.G / 4) * 2)), Convert.ToInt32((((double)cl1.B / 4) * 2)));
                                            break;
                                        case int x when x == Convert.ToInt32(startNo + 3):  //3/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 1)), Convert.ToInt32((((double)cl1.G / 4) * 1)), Convert.ToInt32((((double)cl1.B / 4) * 1)));
                                            break;

                                        case int x when x == Convert.ToInt32(startendNo + 1):   //1/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 3)), Convert.ToInt32((((double)cl2.G / 4) * 3)), Convert.ToInt32((((double)cl2.B / 4) * 3)));
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo + 2):  //2/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 2)), Convert.ToInt32((((double)cl2.G / 4) * 2)), Convert.ToInt32((((double)cl2.B / 4) * 2)));
                                            break;
                                        case int x when x == Convert.ToInt32(startendNo + 3):  //3/4亮度
                                            PositionCanvasArray[k][j] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 1)), Convert.ToInt32((((double)cl2.G / 4) * 1)), Convert.ToInt32((((double)cl2.B / 4) * 1)));
                                            break;
                                        default:
                                            PositionCanvasArray[k][j] = Color.Black;
                                            break;
                                    }
                                }
                            }

                            // The step is (height + 9) / speed, subtracted each frame, so the
                            // heads cross the grid in speed steps.
                            startNo -= (double)(iPositionCanvasArry_Y + 9) / Convert.ToDouble(speed);
                            startendNo -= (double)(iPositionCanvasArry_Y + 9) / Convert.ToDouble(speed);

                            ApplyRGBColorArray();//请求改变
                        }
                    }
                    else if (wavetype == 4)
                    {
                        //同心圆动画
                        //第一个颜色从外侧开始结束第二个颜色从内侧开始结束

                        #region 折射动画

                        if (ListCirclePoint.Count > 0)
                        {
                            // Ring sweep over ListCirclePoint. Each entry is one ring, a list of
                            // points whose rounded Y and X index the canvas row and column.
                            // startNo and startendNo are ring indices, starting at 0 and -6, and
                            // they grow each frame.
                            double startNo = 0;
                            double startendNo = -6;//因为第二个颜色是从左侧开始动的，为了到平稳退出，August 13, 2021 3:59 PM
                            Color cl1 = Color.FromArgb((int)color1.r, (int)color1.g, (int)color1.b);
                            Color cl2 = Color.FromArgb((int)color2.r, (int)color2.g, (int)color2.b);

                            #region 开始计算第一帧
                            // As in the grid sweeps there are speed + 1 frames, and the step uses
                            // the ring count plus 9.
                            for (int fa = 0; fa <= speed; fa++)
                            {
                                // Unlike the grid sweeps, shades spread on both sides of each
                                // head: ring ±1 gets 3/4, ±2 gets 2/4 and ±3 gets 1/4. Each head
                                // is therefore a band up to seven rings wide.
                                for (int i = 0; i < ListCirclePoint.Count; i++)
                                {
                                    // The chain tests color1 shades, then color2 shades, then the
                                    // two heads, then black, and the first match wins. A ring
                                    // three away from both heads (startNo - 3 = startendNo + 3)
                                    // therefore gets color1's quarter shade. A shade test would
                                    // also win over a head test if rounding made them coincide.
                                    if (i == Convert.ToInt32(startNo + 1) || i == Convert.ToInt32(startNo - 1))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            // Point coordinates are rounded by Convert.ToInt32 and
                                            // used as [row][column]. A point outside the array
                                            // bounds raises IndexOutOfRangeException, which the
                                            // catch below logs.
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 3)), Convert.ToInt32((((double)cl1.G / 4) * 3)), Convert.ToInt32((((double)cl1.B / 4) * 3)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startNo + 2) || i == Convert.ToInt32(startNo - 2))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 2)), Convert.ToInt32((((double)cl1.G / 4) * 2)), Convert.ToInt32((((double)cl1.B / 4) * 2)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startNo + 3) || i == Convert.ToInt32(startNo - 3))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 1)), Convert.ToInt32((((double)cl1.G / 4) * 1)), Convert.ToInt32((((double)cl1.B / 4) * 1)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startendNo + 1) || i == Convert.ToInt32(startendNo - 1))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 3)), Convert.ToInt32((((double)cl2.G / 4) * 3)), Convert.ToInt32((((double)cl2.B / 4) * 3)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startendNo + 2) || i == Convert.ToInt32(startendNo - 2))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 2)), Convert.ToInt32((((double)cl2.G / 4) * 2)), Convert.ToInt32((((double)cl2.B / 4) * 2)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startendNo + 3) || i == Convert.ToInt32(startendNo - 3))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 1)), Convert.ToInt32((((double)cl2.G / 4) * 1)), Convert.ToInt32((((double)cl2.B / 4) * 1)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startNo))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = cl1;
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startendNo))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = cl2;
                                        }
                                    }
                                    else
                                    {
                                        // Every ring is written every frame, so rings outside both
                                        // bands go black. Canvas cells that belong to no ring are
                                        // not touched in this mode and keep whatever value they
                                        // already held.
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.Black;
                                        }
                                    }
                                }

                                // Example: with 5 rings and speed 10 the step is 1.4. Frame 0
                                // lights ring 0 with color1 and rings 1–3 with its shades. By
                                // frame 10 the heads sit at 14 and 8, so rings 0–4 are more than
                                // three away from both and all of them are black.
                                startNo += (double)(ListCirclePoint.Count + 9) / Convert.ToDouble(speed);
                                startendNo += (double)(ListCirclePoint.Count + 9) / Convert.ToDouble(speed);

                                ApplyRGBColorArray();//请求改变
                            }
                            #endregion
                        }
                        #endregion
                    }
                    else if (wavetype == 5)
                    {
                        //同心圆动画
                        //第一个颜色从内侧开始结束第二个颜色从外侧开始结束

                        #region 折射动画

                        if (ListCirclePoint.Count > 0)
                        {
                            // Reverse ring sweep. The heads start at ring index Count and Count +
                            // 6, past the last ring, and move toward ring 0. Because the bands
                            // reach both ways, frame 0 already shades rings Count - 1 to Count -
                            // 3.
                            double startNo = ListCirclePoint.Count;
                            double startendNo = ListCirclePoint.Count + 6;//因为第二个颜色是从左侧开始动的，为了到平稳退出，August 13, 2021 3:59 PM
                            Color cl1 = Color.FromArgb((int)color1.r, (int)color1.g, (int)color1.b);
                            Color cl2 = Color.FromArgb((int)color2.r, (int)color2.g, (int)color2.b);

                            #region 开始计算第一帧
                            for (int fa = 0; fa <= speed; fa++)
                            {
                                for (int i = 0; i < ListCirclePoint.Count; i++)
                                {
                                    // The test order and the two-sided bands are the same as in
                                    // wavetype 4.
                                    if (i == Convert.ToInt32(startNo + 1) || i == Convert.ToInt32(startNo - 1))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 3)), Convert.ToInt32((((double)cl1.G / 4) * 3)), Convert.ToInt32((((double)cl1.B / 4) * 3)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startNo + 2) || i == Convert.ToInt32(startNo - 2))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 2)), Convert.ToInt32((((double)cl1.G / 4) * 2)), Convert.ToInt32((((double)cl1.B / 4) * 2)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startNo + 3) || i == Convert.ToInt32(startNo - 3))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl1.R / 4) * 1)), Convert.ToInt32((((double)cl1.G / 4) * 1)), Convert.ToInt32((((double)cl1.B / 4) * 1)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startendNo + 1) || i == Convert.ToInt32(startendNo - 1))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 3)), Convert.ToInt32((((double)cl2.G / 4) * 3)), Convert.ToInt32((((double)cl2.B / 4) * 3)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startendNo + 2) || i == Convert.ToInt32(startendNo - 2))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 2)), Convert.ToInt32((((double)cl2.G / 4) * 2)), Convert.ToInt32((((double)cl2.B / 4) * 2)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startendNo + 3) || i == Convert.ToInt32(startendNo - 3))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.FromArgb(Convert.ToInt32((((double)cl2.R / 4) * 1)), Convert.ToInt32((((double)cl2.G / 4) * 1)), Convert.ToInt32((((double)cl2.B / 4) * 1)));
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startNo))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = cl1;
                                        }
                                    }
                                    else if (i == Convert.ToInt32(startendNo))
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = cl2;
                                        }
                                    }
                                    else
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = Color.Black;
                                        }
                                    }
                                }

                                // Example: with 5 rings and speed 10 the step is 1.4. Frame 1 puts
                                // the color1 head at 3.6, which rounds to ring 4, with shades on
                                // rings 3, 2 and 1. The matching indices 5, 6 and 7 on the other
                                // side do not exist, and ring 0 stays black.
                                startNo -= (double)(ListCirclePoint.Count + 9) / Convert.ToDouble(speed);
                                startendNo -= (double)(ListCirclePoint.Count + 9) / Convert.ToDouble(speed);

                                ApplyRGBColorArray();//请求改变
                            }
                            #endregion
                        }
                        #endregion

                    }
                    else if (wavetype == 6)
                    {
                        #region 同心圆亮度渐亮

                        // Ring fill. The fill colour is derived from color1, and rings are filled
                        // cumulatively in index order from ring 0 while the colour brightens from
                        // black.
                        if (ListCirclePoint.Count != 0)
                        {
                            // speedto is half of speed rounded away from zero: speed 10 gives 5
                            // and speed 11 gives 6. Since speed is at least 10, speedto is at
                            // least 5, so the divisions below never divide by zero.
                            double speedto = Math.Round((double)speed / 2, 0, MidpointRounding.AwayFromZero);

                            // fa runs from 0 to speedto inclusive, so this effect produces speedto
                            // + 1 frames, roughly half as many as a sweep at the same speed.
                            for (int fa = 0; fa <= speedto; fa++)
                            {
                                // Each channel is scaled by fa / speedto, so frame 0 is black and
                                // the last frame is color1 itself. Example: color1.r 200 with
                                // speedto 5 gives 0, 40, 80, 120, 160, 200.
                                Color cl = Color.FromArgb(Convert.ToInt32(((double)color1.r / speedto) * fa), Convert.ToInt32(((double)color1.g / speedto) * fa), Convert.ToInt32(((double)color1.b / speedto) * fa));

                                for (int i = 0; i < ListCirclePoint.Count; i++)
                                {
                                    // Rings up to index Count / speedto * fa are filled, and every
                                    // filled ring gets the current colour, so earlier rings
                                    // brighten along with the new ones. Example: 8 rings and
                                    // speedto 5 give limits 0, 1.6, 3.2, 4.8, 6.4 and 8, which
                                    // fill rings 0, 0–1, 0–3, 0–4, 0–6 and then all. Rings past
                                    // the limit are not written.
                                    if (i <= ((double)ListCirclePoint.Count / speedto) * fa)
                                    {
                                        for (int h = 0; h < ListCirclePoint[i].Count; h++)
                                        {
                                            PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][h].Y)][Convert.ToInt32(ListCirclePoint[i][h].X)] = cl;
                                        }
                                    }
                                }

                                ApplyRGBColorArray();//请求改变
                            }
                        }

                        #endregion
                    }

                    //如果不是循环的话，那么动画结束后，需要清空屏幕
                    if (loop == 0)
                    {
                        #region 清空屏幕
                        //将屏幕清空
                        for (int k = 0; k < iPositionCanvasArry_Y; k++)
                        {
                            for (int j = 0; j < iPositionCanvasArry_X; j++)
                            {
                                // Every grid cell is blanked, including cells the ring modes never
                                // touched.
                                PositionCanvasArray[k][j] = Color.Black;
                            }
                        }

                        // When loop is 0 this extra call emits one all-black frame after the
                        // effect. For a wavetype outside 0–6, or modes 4–6 with an empty
                        // ListCirclePoint, it is the only frame produced. A loop value other than
                        // 0 or 1 gets no blank frame, and bLoop is also left false below.
                        ApplyRGBColorArray();//请求改变 
                        #endregion
                    }


                    //直接在这里开始动画，这样就可以和其他动画分开了
                    //创建动画-ing

                    lock (animationlocker)
                    {
                        // The flag, the loop mode, the interval and the frame lists are all set
                        // inside one animationlocker block. Code that reads them under the same
                        // lock sees them change together, and only after every frame has been
                        // built.
                        bAnimation = true;

                        bLoop = loop == 1 ? true : false;

                        // The sanitised interval is kept only for looping effects; a one-shot
                        // effect always gets 1.
                        iInterval = loop == 1 ? interval : 1;

                        //福制动画桢
                        for (int i = 0; i < dicNanoleafObjs.Count; i++)
                        {
                            lock (dicNanoleafObjs.ElementAt(i).Value.TablesLocker)
                            {
                                // This assigns the list reference rather than a copy, so
                                // CurrentTables and TempCurrentTables now name the same
                                // List<byte[]> until the next call replaces TempCurrentTables.
                                dicNanoleafObjs.ElementAt(i).Value.CurrentTables = dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables;
                            }
                        }
                    }//End lock (animationlocker)

                    #endregion

                }
                catch (Exception ex)
                {
                    // The message is logged with a WaveEx prefix and the method returns. The
                    // finally block still runs, so _lockFlag is released even on failure.
                    Log.LibLogWriter(string.Format("WaveEx - {0}", ex.Message), true);
                    return;
                }
                finally
                {
                    //始终在finally中释放资源，确保资源在事件完成后重置
                    Interlocked.Decrement(ref _lockFlag);
                }
            }
        }//End public void SetWaveEx(RGBColor color1, RGBColor color2, int speed = 10, int wavetype = 0, int loop = 0, int interval = 1)
        #endregion //End #region Wave
    }
}
