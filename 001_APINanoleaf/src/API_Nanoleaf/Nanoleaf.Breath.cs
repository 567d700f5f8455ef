/*
 * Builds a ready-made breathing-light animation for every entry of dicNanoleafObjs, then switches
 * all of them over to it at once. SetBreath first takes a call-wide flag, clears bAnimation and
 * gives each entry an empty TempCurrentTables list. It then paints the shared PositionCanvasArray
 * grid one step at a time and calls ApplyRGBColorArray after each step. breathtype picks one of
 * six patterns: single-color fades on the whole canvas or on one cell, three-color rotations over
 * four random cell groups, flashes over nine random groups, or column sweeps. At the end, under
 * animationlocker and each entry's TablesLocker, TempCurrentTables becomes CurrentTables and
 * bAnimation, bLoop and iInterval are set together.
 */
using System;
using System.Net;
using System.Linq;
using System.Security;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows;
using System.Web.Script.Serialization;
using Point = System.Windows.Point;

namespace API_Nanoleaf
{
    public partial class Nanoleaf : WebClient
    {
        /// <summary>
        /// 呼吸灯
        /// </summary>
        /// <param name="color1">颜色1</param>
        /// <param name="color2">颜色2</param>
        /// <param name="color3">颜色3</param>
        /// <param name="index">坐标所在panel的索引(从1开始，0指整体)</param>
        /// <param name="breathtype">0:熄灭回退 1:顺序变化 2:渐变 3:随机混合 4:顺序单个闪动 5:顺序单排闪动</param>
        /// <param name="speed">速度</param>
        /// <param name="loop">0:不循环 1:循环</param>
        /// <param name="interval">0-15 循环间隔</param>
        public void SetBreath(RGBColor color1, RGBColor color2, RGBColor color3, int index = 0, int breathtype = 0, int speed = 5, int loop = 0, int interval = 1)
        {
            // With no entries in dicNanoleafObjs the call returns at once: no flag is taken, and
            // the current animation and its tables are left as they are.
            if (dicNanoleafObjs.Count > 0)
            {
                // _lockFlag acts as a non-blocking gate. Only the caller that moves it from 0 to 1
                // builds an animation. A call made while another is still running returns without
                // doing anything, so requests are dropped rather than queued. The finally block
                // sets the flag back to 0.
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
                {
                    try
                    {
                        // bAnimation is cleared before the frame lists are replaced, so the
                        // animation reads as not ready while its lists are swapped. Only a build
                        // that reaches the publish step sets it back to true.
                        bAnimation = false;

                        // The empty body means this statement only waits until any thread holding
                        // animationcreatelocker lets it go. It then releases the lock at once and
                        // holds nothing during the build.
                        lock (animationcreatelocker)
                        {
                        }

                        // Each entry's TempCurrentTables is replaced under animationlocker plus
                        // that entry's own TablesLocker. The publish step at the end uses the same
                        // pair of locks.
                        lock (animationlocker)
                        {
                            for (int j = 0; j < dicNanoleafObjs.Count; j++)
                            {
                                lock (dicNanoleafObjs.ElementAt(j).Value.TablesLocker)
                                {
                                    // After a previous call, CurrentTables and TempCurrentTables
                                    // refer to the same list, because the publish step assigns the
                                    // reference. A new list is made here because clearing the old
                                    // one would also empty the frames currently in use.
                                    dicNanoleafObjs.ElementAt(j).Value.TempCurrentTables = new List<byte[]>();
                                }
                            }
                        }

                        // The floor of 3 keeps every divisor below non-zero. At speed 3, inum
                        // rounds 1.5 up to 2, icnum is 1, the type 3 inum is 1, and r.Next(speed,
                        // speed * 3) gets a non-empty range. Smaller or negative values are raised
                        // to 3. There is no upper limit; larger values just add frames.
                        if (speed < 3)
                        {
                            speed = 3;
                        }

                        // Any interval outside 0 to 15 falls back to 1 rather than to the nearest
                        // end. The value is only used when loop is 1.
                        if (interval < 0 || interval > 15)
                        {
                            interval = 1;
                        }

                        // Type 0 ramps color1 up to full and back down to black in speed + 1
                        // steps, on the whole canvas or on one cell. color2 and color3 are not
                        // used.
                        if (breathtype == 0)
                        {
                            // inum is the step at which the ramp peaks: half of speed, with .5
                            // rounded up. Speed 5 gives 3, and speed 6 also gives 3.
                            int inum = Convert.ToInt32(Math.Round(speed / 2f, 0, MidpointRounding.AwayFromZero));
                            for (int i = 0; i <= speed; i++)
                            {
                                Color nc = Color.Black;
                                // On the rising half, brightness is i / inum of color1. With speed
                                // 5 and inum 3, steps 0 to 3 give 0, 1/3, 2/3 and the full color.
                                if (i <= inum)
                                {
                                    nc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(color1.r) / inum) * i), Convert.ToInt32((Convert.ToDouble(color1.g) / inum) * i), Convert.ToInt32((Convert.ToDouble(color1.b) / inum) * i));
                                }
                                else
                                {
                                    // The falling half counts down from speed. With speed 5, steps
                                    // 4 and 5 give (5 - 4) / 3 = 1/3 and 0, so the last step is
                                    // always black. Here speed - i is below inum, so no channel
                                    // can exceed the original value.
                                    nc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(color1.r) / inum) * (speed - i)), Convert.ToInt32((Convert.ToDouble(color1.g) / inum) * (speed - i)), Convert.ToInt32((Convert.ToDouble(color1.b) / inum) * (speed - i)));
                                }

                                // index 0 paints every cell of the grid with the same color. The
                                // grid has iPositionCanvasArry_Y rows and iPositionCanvasArry_X
                                // columns, indexed [row][column].
                                if (index == 0)
                                {
                                    for (int ii = 0; ii < iPositionCanvasArry_Y; ii++)
                                    {
                                        for (int iii = 0; iii < iPositionCanvasArry_X; iii++)
                                        {
                                            PositionCanvasArray[ii][iii] = nc;
                                        }
                                    }
                                }
                                else if (index > 0)
                                {
                                    // A 1-based index maps to the grid row by row. With 4 columns,
                                    // index 6 becomes 5, which is row 5 / 4 = 1 and column 5 % 4 =
                                    // 1. All other cells keep whatever color they already had.
                                    int nindex = index - 1;
                                    // An index past the last cell paints nothing, and a negative
                                    // index skips both branches. Either way ApplyRGBColorArray
                                    // still runs for every step, so the step count is unchanged.
                                    if (nindex < (iPositionCanvasArry_Y * iPositionCanvasArry_X))
                                    {
                                        int y = nindex / iPositionCanvasArry_X;
                                        int x = nindex % iPositionCanvasArry_X;
                                        PositionCanvasArray[y][x] = nc;
                                    }
                                }
                                // Called once per step, after the canvas is fully updated for that
                                // step, so the steps of the ramp pass through it in order.
                                ApplyRGBColorArray();
                            }
                        }
                        else if (breathtype == 1)//颜色一到颜色二
                        {
                            //颜色一消-----------------------------------
                            int inum = Convert.ToInt32(Math.Round(speed / 2f, 0, MidpointRounding.AwayFromZero));
                            // Type 1 runs the type 0 ramp twice on the same target. This first
                            // pass fades color1 in and out to black; color3 is not used.
                            for (int i = 0; i <= speed; i++)
                            {
                                Color nc = Color.Black;
                                if (i <= inum)
                                {
                                    nc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(color1.r) / inum) * i), Convert.ToInt32((Convert.ToDouble(color1.g) / inum) * i), Convert.ToInt32((Convert.ToDouble(color1.b) / inum) * i));
                                }
                                else
                                {
                                    nc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(color1.r) / inum) * (speed - i)), Convert.ToInt32((Convert.ToDouble(color1.g) / inum) * (speed - i)), Convert.ToInt32((Convert.ToDouble(color1.b) / inum) * (speed - i)));
                                }

                                if (index == 0)
                                {
                                    for (int ii = 0; ii < iPositionCanvasArry_Y; ii++)
                                    {
                                        for (int iii = 0; iii < iPositionCanvasArry_X; iii++)
                                        {
                                            PositionCanvasArray[ii][iii] = nc;
                                        }
                                    }
                                }
                                else if (index > 0)
                                {
                                    int nindex = index - 1;
                                    if (nindex < (iPositionCanvasArry_Y * iPositionCanvasArry_X))
                                    {
                                        int y = nindex / iPositionCanvasArry_X;
                                        int x = nindex % iPositionCanvasArry_X;
                                        PositionCanvasArray[y][x] = nc;
                                    }
                                }
                                ApplyRGBColorArray();
                            }

                            //颜色二亮-----------------------------------
                            inum = Convert.ToInt32(Math.Round(speed / 2f, 0, MidpointRounding.AwayFromZero));
                            // This second pass runs the same ramp with color2, starting from black
                            // where the color1 pass ended. Type 1 therefore draws 2 × (speed + 1)
                            // steps.
                            for (int i = 0; i <= speed; i++)
                            {
                                Color nc = Color.Black;
                                if (i <= inum)
                                {
                                    nc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(color2.r) / inum) * i), Convert.ToInt32((Convert.ToDouble(color2.g) / inum) * i), Convert.ToInt32((Convert.ToDouble(color2.b) / inum) * i));
                                }
                                else
                                {
                                    nc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(color2.r) / inum) * (speed - i)), Convert.ToInt32((Convert.ToDouble(color2.g) / inum) * (speed - i)), Convert.ToInt32((Convert.ToDouble(color2.b) / inum) * (speed - i)));
                                }

                                if (index == 0)
                                {
                                    for (int ii = 0; ii < iPositionCanvasArry_Y; ii++)
                                    {
                                        for (int iii = 0; iii < iPositionCanvasArry_X; iii++)
                                        {
                                            PositionCanvasArray[ii][iii] = nc;
                                        }
                                    }
                                }
                                else if (index > 0)
                                {
                                    int nindex = index - 1;
                                    if (nindex < (iPositionCanvasArry_Y * iPositionCanvasArry_X))
                                    {
                                        int y = nindex / iPositionCanvasArry_X;
                                        int x = nindex % iPositionCanvasArry_X;
                                        PositionCanvasArray[y][x] = nc;
                                    }
                                }
                                ApplyRGBColorArray();
                            }
                        }
                        else if (breathtype == 2)//渐变动画
                        {
                            // Type 2 fades three colors in turn across four random groups of
                            // cells. It starts from an all-black canvas, so nothing from an
                            // earlier effect shows through, and it ignores index.
                            for(int i=0; i<iPositionCanvasArry_Y; i++)
                            {
                                for(int ii=0; ii<iPositionCanvasArry_X; ii++)
                                {
                                    PositionCanvasArray[i][ii] = Color.Black;
                                }
                            }

                            DateTime d = DateTime.Now;
                            // The seed is the millisecond part of the clock, so it is one of 1000
                            // values. On the same grid, two calls with the same millisecond value
                            // get the same grouping.
                            Random r = new Random(d.Millisecond);

                            // These are the step sizes for the fades, each rounded with .5 going
                            // up. inum (speed / 2) is the full-brightness divisor, icnum + 1 (from
                            // speed / 3) is the frame count per group step, and irealnum (icnum /
                            // 2) is where the middle group turns. Speed 5 gives 3, 2 and 1; speed
                            // 9 gives 5, 3 and 2.
                            int inum = Convert.ToInt32(Math.Round(speed / 2f, 0, MidpointRounding.AwayFromZero));
                            int icnum = Convert.ToInt32(Math.Round(speed / 3f, 0, MidpointRounding.AwayFromZero));
                            int irealnum = Convert.ToInt32(Math.Round(icnum / 2f, 0, MidpointRounding.AwayFromZero));

                            Color color1s = Color.FromArgb(color1.r, color1.g, color1.b);
                            Color color2s = Color.FromArgb(color2.r, color2.g, color2.b);
                            Color color3s = Color.FromArgb(color3.r, color3.g, color3.b);
                            // The color indexes held in lsti pick from this list, so 0, 1 and 2
                            // stand for color1, color2 and color3.
                            List<Color> lstcolor = new List<Color>() { color1s, color2s, color3s };

                            List<Point> lstpoint = new List<Point>();
                            for (int i = 0; i < iPositionCanvasArry_Y; i++)
                            {
                                for (int ii = 0; ii < iPositionCanvasArry_X; ii++)
                                {
                                    // Point X is the column and Y the row, matching
                                    // PositionCanvasArray[row][column] where the points are used
                                    // below.
                                    lstpoint.Add(new Point(ii, i));
                                }
                            }
                            // The cells are dealt at random into four groups, each taking up to
                            // cells / 4 + 1 of them until none are left. With 12 cells that is 4,
                            // 4, 4 and 0, so the last group can be empty; with 13 cells it is 4,
                            // 4, 4 and 1. Four times (cells / 4 + 1) always exceeds the cell
                            // count, so every cell lands in exactly one group.
                            List<List<Point>> newpolist = new List<List<Point>>();
                            for(int i=0; i<4; i++)
                            {
                                newpolist.Add(new List<Point>());
                                for(int ii=0; ii<=(((iPositionCanvasArry_Y * iPositionCanvasArry_X) / 4)); ii++)
                                {
                                    if (lstpoint.Count > 0)
                                    {
                                        int tempn = r.Next(0, lstpoint.Count);
                                        newpolist[i].Add(lstpoint[tempn]);
                                        // Removing the picked point keeps a cell from being dealt
                                        // twice.
                                        lstpoint.RemoveAt(tempn);
                                    }                                                                            
                                }
                            }
                            // Each group starts on color index group % 3, so the four groups start
                            // on 0, 1, 2 and 0.
                            List<int> lsti = new List<int>();
                            for(int i=0; i<newpolist.Count; i++)
                            {
                                lsti.Add(i % 3);
                            }

                            // There are three rounds over the groups, one per entry of lstcolor.
                            // Each group fades out once per round and so advances its color index
                            // three times, ending where it started.
                            for(int i=0; i<lstcolor.Count; i++)
                            {
                                int orinewpolistcount = newpolist.Count;
                                if(newpolist.Count < 3)
                                {
                                    orinewpolistcount = 3;
                                }
                                for(int ii=0; ii<orinewpolistcount; ii++)
                                {
                                    int upn = 0;
                                    int downn = 0;
                                    int nownum = 0;

                                    if(newpolist.Count == 2)
                                    {
                                       if(ii == 0)
                                        {
                                            upn = 1;
                                            downn = -1;
                                            nownum = 0;
                                        }
                                        else if(ii == 1)
                                        {
                                            upn = -1;
                                            downn = 0;
                                            nownum = 1;
                                        }
                                        else if(ii == 2)
                                        {
                                            upn = 0;
                                            downn = 1;
                                            nownum = -1;
                                        }
                                    }

                                    else if (newpolist.Count == 1)
                                    {
                                        if (ii == 0)
                                        {
                                            upn = -1;
                                            downn = -1;
                                            nownum = 0;
                                        }
                                        else if (ii == 1)
                                        {
                                            upn = -1;
                                            downn = 0;
                                            nownum = -1;
                                        }
                                        else if (ii == 2)
                                        {
                                            upn = 0;
                                            downn = -1;
                                            nownum = -1;
                                        }
                                    }
                                    
                                    else
                                    {
                                        // Each step involves three consecutive groups, wrapping
                                        // around. upn = ii fades out, downn = ii + 1 rises and
                                        // falls, and nownum = ii + 2 fades in. With four groups,
                                        // ii = 2 gives 2, 3, 0 and ii = 3 gives 3, 0, 1.
                                        upn = ii;
                                        downn = ii == newpolist.Count - 1 ? 0 : ii + 1;
                                        nownum = ii == newpolist.Count - 2 ? 0 : ii == newpolist.Count - 1 ? 1 : ii + 2;
                                    }

                                    // Each group step draws icnum + 1 frames. Type 2 therefore has
                                    // 3 × 4 × (icnum + 1) frames; with speed 5 that is 3 × 4 × 3 =
                                    // 36.
                                    for (int iii = 0; iii <= icnum; iii++)
                                    {                         
                                        if (upn != -1)
                                        {
                                            Color upnc = Color.Black;
                                            // The fading group starts at icnum / inum of its color
                                            // and reaches black on the last frame; with speed 5
                                            // that is 2/3, 1/3, 0. The test always holds for speed
                                            // 3 or more, because icnum never exceeds inum.
                                            if (icnum - iii <= inum)
                                            {
                                                upnc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[upn]].R) / inum) * (icnum - iii)),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[upn]].G) / inum) * (icnum - iii)),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[upn]].B) / inum) * (icnum - iii)));
                                            }
                                            for (int iiii = 0; iiii < newpolist[upn].Count; iiii++)
                                            {
                                                PositionCanvasArray[Convert.ToInt32(newpolist[upn][iiii].Y)][Convert.ToInt32(newpolist[upn][iiii].X)] = upnc;
                                            }
                                        }

                                        if (downn != -1)
                                        {
                                            Color downnc = Color.Black;
                                            // The middle group rises while iii is below irealnum,
                                            // then falls back from full brightness. With speed 5
                                            // (inum 3, icnum 2, irealnum 1) its frames are 2/3,
                                            // full, 2/3. The second test holds whenever iii is at
                                            // least irealnum, and a frame that matches neither
                                            // test is black.
                                            if (iii < irealnum && iii + icnum < inum)
                                            {
                                                downnc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[downn]].R) / inum) * (iii + icnum)),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[downn]].G) / inum) * (iii + icnum)),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[downn]].B) / inum) * (iii + icnum)));
                                            }
                                            else if (iii >= irealnum && inum - (iii - irealnum) <= inum)
                                            {
                                                downnc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[downn]].R) / inum) * (inum - (iii - irealnum))),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[downn]].G) / inum) * (inum - (iii - irealnum))),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[downn]].B) / inum) * (inum - (iii - irealnum))));
                                            }
                                            for (int iiii = 0; iiii < newpolist[downn].Count; iiii++)
                                            {
                                                PositionCanvasArray[Convert.ToInt32(newpolist[downn][iiii].Y)][Convert.ToInt32(newpolist[downn][iiii].X)] = downnc;
                                            }
                                        }

                                        if (nownum != -1)
                                        {
                                            Color nownumc = Color.Black;
                                            // The incoming group brightens as iii / inum, from
                                            // black up to icnum / inum on the last frame; with
                                            // speed 5 that is 0, 1/3, 2/3.
                                            if (iii <= inum)
                                            {
                                                nownumc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[nownum]].R) / inum) * iii),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[nownum]].G) / inum) * iii),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[nownum]].B) / inum) * iii));
                                            }
                                            for (int iiii = 0; iiii < newpolist[nownum].Count; iiii++)
                                            {
                                                PositionCanvasArray[Convert.ToInt32(newpolist[nownum][iiii].Y)][Convert.ToInt32(newpolist[nownum][iiii].X)] = nownumc;
                                            }
                                        }
                                        // One call per frame, made after all three groups of this
                                        // step have their colors for that frame.
                                        ApplyRGBColorArray();
                                    }

                                    if (upn != -1)
                                    {
                                        // The group that just faded moves to the next color index,
                                        // wrapping from 2 to 0, so it shows the following color
                                        // the next time it lights.
                                        lsti[upn] = lsti[upn] + 1;
                                        if (lsti[upn] >= 3)
                                        {
                                            lsti[upn] = 0;
                                        }
                                    }
                                }                                    
                            }
                        }
                        else if (breathtype == 3)//顺序混色
                        {
                            // Type 3 keeps every cell lit and blends between colors instead of
                            // fading to black. It uses the same four random groups and the same
                            // three-group rotation per step as type 2.
                            DateTime d = DateTime.Now;
                            Random r = new Random(d.Millisecond);

                            // Here inum is speed / 3, rounded with .5 going up, and each group
                            // step draws inum + 1 frames. Speed 6 gives inum 2 and 3 frames per
                            // step.
                            int inum = Convert.ToInt32(Math.Round(speed / 3f, 0, MidpointRounding.AwayFromZero));
                            Color color1s = Color.FromArgb(color1.r, color1.g, color1.b);
                            Color color2s = Color.FromArgb(color2.r, color2.g, color2.b);
                            Color color3s = Color.FromArgb(color3.r, color3.g, color3.b);
                            List<Color> lstcolor = new List<Color>() { color1s, color2s, color3s };

                            List<Point> lstpoint = new List<Point>();
                            for (int i = 0; i < iPositionCanvasArry_Y; i++)
                            {
                                for (int ii = 0; ii < iPositionCanvasArry_X; ii++)
                                {
                                    lstpoint.Add(new Point(ii, i));
                                }
                            }
                            List<List<Point>> newpolist = new List<List<Point>>();
                            for (int i = 0; i < 4; i++)
                            {
                                newpolist.Add(new List<Point>());
                                for (int ii = 0; ii <= (((iPositionCanvasArry_Y * iPositionCanvasArry_X) / 4)); ii++)
                                {
                                    if (lstpoint.Count > 0)
                                    {
                                        int tempn = r.Next(0, lstpoint.Count);
                                        newpolist[i].Add(lstpoint[tempn]);
                                        lstpoint.RemoveAt(tempn);
                                    }
                                }
                            }
                            List<int> lsti = new List<int>();
                            for (int i = 0; i < newpolist.Count; i++)
                            {
                                lsti.Add(i % 3);
                                for (int ii = 0; ii < newpolist[i].Count; ii++)
                                {
                                    // lsti.Last() is the index just added for this group, so each
                                    // group is painted in its starting color before the first
                                    // frame. The groups cover every cell, so this paints the whole
                                    // canvas.
                                    PositionCanvasArray[Convert.ToInt32(newpolist[i][ii].Y)][Convert.ToInt32(newpolist[i][ii].X)] = lstcolor[lsti.Last()];
                                }
                            }

                            for (int i = 0; i < lstcolor.Count; i++)
                            {
                                int orinewpolistcount = newpolist.Count;
                                if (newpolist.Count < 3)
                                {
                                    orinewpolistcount = 3;
                                }
                                for (int ii = 0; ii < orinewpolistcount; ii++)
                                {
                                    int upn = 0;
                                    int downn = 0;
                                    int nownum = 0;

                                    if (newpolist.Count == 2)
                                    {
                                        if (ii == 0)
                                        {
                                            upn = 1;
                                            downn = -1;
                                            nownum = 0;
                                        }
                                        else if (ii == 1)
                                        {
                                            upn = -1;
                                            downn = 0;
                                            nownum = 1;
                                        }
                                        else if (ii == 2)
                                        {
                                            upn = 0;
                                            downn = 1;
                                            nownum = -1;
                                        }
                                    }

                                    else if (newpolist.Count == 1)
                                    {
                                        if (ii == 0)
                                        {
                                            upn = -1;
                                            downn = -1;
                                            nownum = 0;
                                        }
                                        else if (ii == 1)
                                        {
                                            upn = -1;
                                            downn = 0;
                                            nownum = -1;
                                        }
                                        else if (ii == 2)
                                        {
                                            upn = 0;
                                            downn = -1;
                                            nownum = -1;
                                        }
                                    }

                                    else
                                    {
                                        upn = ii;
                                        downn = ii == newpolist.Count - 1 ? 0 : ii + 1;
                                        nownum = ii == newpolist.Count - 2 ? 0 : ii == newpolist.Count - 1 ? 1 : ii + 2;
                                    }

                                    for (int iii = 0; iii <= inum; iii++)
                                    {
                                        if (upn != -1)//过度到另一个颜色
                                        {
                                            Color tempc = lstcolor[lsti[upn]];
                                            // The blend target is the next color in lstcolor,
                                            // wrapping from color3 back to color1.
                                            Color tempc2 = (lsti[upn] + 1 < lstcolor.Count) ? lstcolor[lsti[upn] + 1] : lstcolor[0];
                                            // The blend is integer math: the channel difference is
                                            // divided by speed before it is multiplied, so the
                                            // step is truncated first. Going from 0 to 255 with
                                            // speed 6 (inum 2), the step is 42, and this group
                                            // uses factors speed - (inum - iii) = 4, 5, 6, giving
                                            // 168, 210 and 252. Every factor in this loop stays
                                            // within 0 to speed, so results stay between the two
                                            // colors.
                                            tempc = Color.FromArgb(tempc.R + (tempc2.R - tempc.R) / speed * (speed - (inum - iii)),
                                                tempc.G + (tempc2.G - tempc.G) / speed * (speed - (inum - iii)),
                                                tempc.B + (tempc2.B - tempc.B) / speed * (speed - (inum - iii)));
                                            for (int iiii = 0; iiii < newpolist[upn].Count; iiii++)
                                            {
                                                PositionCanvasArray[Convert.ToInt32(newpolist[upn][iiii].Y)][Convert.ToInt32(newpolist[upn][iiii].X)] = tempc;
                                            }
                                        }
                                        if (downn != -1)//下一个亮起来
                                        {
                                            Color tempc = lstcolor[lsti[downn]];
                                            Color tempc2 = (lsti[downn] + 1 < lstcolor.Count) ? lstcolor[lsti[downn] + 1] : lstcolor[0];
                                            // This group uses factors inum + iii. With speed 6 it
                                            // moves through 2, 3 and 4 steps of the blend, giving
                                            // 84, 126 and 168 on the same channel.
                                            tempc = Color.FromArgb(tempc.R + (tempc2.R - tempc.R) / speed * (inum + iii),
                                                tempc.G + (tempc2.G - tempc.G) / speed * (inum + iii),
                                                tempc.B + (tempc2.B - tempc.B) / speed * (inum + iii));
                                            for (int iiii = 0; iiii < newpolist[downn].Count; iiii++)
                                            {
                                                PositionCanvasArray[Convert.ToInt32(newpolist[downn][iiii].Y)][Convert.ToInt32(newpolist[downn][iiii].X)] = tempc;
                                            }
                                        }
                                        if (nownum != -1)//这个越来越暗
                                        {
                                            Color tempc = lstcolor[lsti[nownum]];
                                            Color tempc2 = (lsti[nownum] + 1 < lstcolor.Count) ? lstcolor[lsti[nownum] + 1] : lstcolor[0];
                                            // This group uses factor iii, so it starts exactly on
                                            // its own color and moves 0, 1 and 2 steps (0, 42, 84
                                            // in the same example). A negative difference gives
                                            // negative steps, and the truncation rounds those
                                            // toward zero.
                                            tempc = Color.FromArgb(tempc.R + (tempc2.R - tempc.R) / speed * (iii),
                                                tempc.G + (tempc2.G - tempc.G) / speed * (iii),
                                                tempc.B + (tempc2.B - tempc.B) / speed * (iii));
                                            for (int iiii = 0; iiii < newpolist[nownum].Count; iiii++)
                                            {
                                                PositionCanvasArray[Convert.ToInt32(newpolist[nownum][iiii].Y)][Convert.ToInt32(newpolist[nownum][iiii].X)] = tempc;
                                            }
                                        }
                                        ApplyRGBColorArray();
                                    }

                                    if (upn != -1)
                                    {
                                        // Same color-index advance as in type 2, once per group
                                        // per round.
                                        lsti[upn] = lsti[upn] + 1;
                                        if (lsti[upn] >= 3)
                                        {
                                            lsti[upn] = 0;
                                        }
                                    }
                                }
                            }
                        }
                        else if (breathtype == 4)//闪动
                        {
                            // Type 4 flashes one group at a time. Each of nine random groups
                            // starts at full brightness and fades to black over speed + 1 frames,
                            // then the canvas holds still for a random number of frames before the
                            // next group.
                            DateTime d = DateTime.Now;
                            Random r = new Random(d.Millisecond);

                            Color color1s = Color.FromArgb(color1.r, color1.g, color1.b);
                            Color color2s = Color.FromArgb(color2.r, color2.g, color2.b);
                            Color color3s = Color.FromArgb(color3.r, color3.g, color3.b);
                            List<Color> lstcolor = new List<Color>() { color1s, color2s, color3s };

                            List<Point> lstpoint = new List<Point>();
                            for (int i = 0; i < iPositionCanvasArry_Y; i++)
                            {
                                for (int ii = 0; ii < iPositionCanvasArry_X; ii++)
                                {
                                    lstpoint.Add(new Point(ii, i));
                                }
                            }
                            List<List<Point>> newpolist = new List<List<Point>>();
                            // There are nine groups of up to cells / 9 + 1 cells each. With 12
                            // cells that is 2 per group, so six groups get cells and three stay
                            // empty. Empty groups still add their fade and pause frames, with
                            // nothing on the canvas changing.
                            for (int i = 0; i < 9; i++)
                            {
                                newpolist.Add(new List<Point>());
                                for (int ii = 0; ii <= (((iPositionCanvasArry_Y * iPositionCanvasArry_X) / 9)); ii++)
                                {
                                    if (lstpoint.Count > 0)
                                    {
                                        int tempn = r.Next(0, lstpoint.Count);
                                        newpolist[i].Add(lstpoint[tempn]);
                                        lstpoint.RemoveAt(tempn);
                                    }
                                }
                            }
                            List<List<int>> lsti = new List<List<int>>();
                            for (int i = 0; i < newpolist.Count; i++)
                            {                                    
                                lsti.Add(new List<int>());
                                for (int ii = 0; ii < newpolist[i].Count; ii++)
                                {
                                    // Colors are chosen per cell, not per group. The cells within
                                    // a group start on 0, 1, 2, 0, … in the order they were dealt.
                                    lsti[lsti.Count - 1].Add(ii % 3);
                                    // The nine groups cover every cell, so this blacks out the
                                    // whole canvas before the first flash.
                                    PositionCanvasArray[Convert.ToInt32(newpolist[i][ii].Y)][Convert.ToInt32(newpolist[i][ii].X)] = Color.Black;
                                }
                            }

                            // There are three rounds, one per color. In each round every group
                            // flashes once, in group order, and each cell then moves to its next
                            // color, so over the three rounds each cell shows all three colors.
                            for (int i = 0; i < lstcolor.Count; i++)
                            {
                                for (int ii = 0; ii < newpolist.Count; ii++)
                                {
                                    for (int iii = 0; iii <= speed; iii++)
                                    {
                                        for (int iiii = 0; iiii < newpolist[ii].Count; iiii++)
                                        {
                                            Color upnc = Color.Black;
                                            // speed is never below iii in this loop, so the test
                                            // always holds. Cells go from their full color at iii
                                            // = 0 to black at iii = speed; with speed 5 the
                                            // factors are 5/5, 4/5, … 0.
                                            if (speed >= iii)//这个越来越暗
                                            {
                                                upnc = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[ii][iiii]].R) / speed) * (speed - iii)),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[ii][iiii]].G) / speed) * (speed - iii)),
                                                    Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[ii][iiii]].B) / speed) * (speed - iii)));
                                            }
                                            PositionCanvasArray[Convert.ToInt32(newpolist[ii][iiii].Y)][Convert.ToInt32(newpolist[ii][iiii].X)] = upnc;
                                        }

                                        ApplyRGBColorArray();
                                    }
                                    // The group is already black after its last frame. This loop
                                    // also sets it black explicitly and advances each cell's color
                                    // index, wrapping 2 to 0.
                                    for (int iii = 0; iii < newpolist[ii].Count; iii++)
                                    {
                                        PositionCanvasArray[Convert.ToInt32(newpolist[ii][iii].Y)][Convert.ToInt32(newpolist[ii][iii].X)] = Color.Black;
                                        lsti[ii][iii] = lsti[ii][iii] + 1;
                                        if (lsti[ii][iii] >= 3)
                                        {
                                            lsti[ii][iii] = 0;
                                        }
                                    }

                                    // This adds a random pause of speed to speed × 3 - 1 calls
                                    // with the canvas left unchanged between them. With speed 5
                                    // that is 5 to 14 extra calls after each group.
                                    int upn = r.Next(speed, speed * 3);
                                    for (int iii=0; iii<upn; iii++)
                                    {
                                        ApplyRGBColorArray();
                                    }
                                }
                            }
                        }
                        else if(breathtype == 5)
                        {
                            // Type 5 sweeps whole columns. Four groups of random columns light up
                            // one group at a time, and each column fills from row 0 onward while
                            // it dims over speed + 1 frames.
                            DateTime d = DateTime.Now;
                            Random r = new Random(d.Millisecond);

                            Color color1s = Color.FromArgb(color1.r, color1.g, color1.b);
                            Color color2s = Color.FromArgb(color2.r, color2.g, color2.b);
                            Color color3s = Color.FromArgb(color3.r, color3.g, color3.b);
                            List<Color> lstcolor = new List<Color>() { color1s, color2s, color3s };

                            // Points are kept per row here, so a column can be taken out of every
                            // row at once.
                            List<List<Point>> lstpoint = new List<List<Point>>();
                            for (int i = 0; i < iPositionCanvasArry_Y; i++)
                            {
                                lstpoint.Add(new List<Point>());
                                for (int ii = 0; ii < iPositionCanvasArry_X; ii++)
                                {
                                    lstpoint[i].Add(new Point(ii, i));
                                }
                            }
                            List<List<List<Point>>> newpolist = new List<List<List<Point>>>();
                            for (int i = 0; i < 4; i++)
                            {
                                newpolist.Add(new List<List<Point>>());
                                // Each group takes up to columns / 3 + 1 columns until none
                                // remain. With 6 columns that is 3, 3, 0 and 0, so later groups
                                // can be empty.
                                for (int ii = 0; ii <= (iPositionCanvasArry_X / 3); ii++)
                                {
                                    if (lstpoint.Count > 0 && lstpoint[0].Count > 0)
                                    {
                                        // A random position is drawn from row 0, and the same
                                        // position is removed from every row. All rows therefore
                                        // keep the same columns in the same order, and each entry
                                        // added here is one full column listed in row order.
                                        int tempn = r.Next(0, lstpoint[0].Count);
                                        newpolist[i].Add(new List<Point>());
                                        for (int iii = 0; iii < iPositionCanvasArry_Y; iii++)
                                        {
                                            newpolist[i][newpolist[i].Count - 1].Add(lstpoint[iii][tempn]);
                                            if (lstpoint[iii].Count > 0)
                                            {
                                                lstpoint[iii].RemoveAt(tempn);
                                            }
                                            
                                        }
                                    }
                                }
                            }
                            List<List<int>> lsti = new List<List<int>>();
                            for (int i = 0; i < newpolist.Count; i++)
                            {
                                lsti.Add(new List<int>());
                                for (int ii = 0; ii < newpolist[i].Count; ii++)
                                {
                                    // As in type 4, the color is tracked per column: the columns
                                    // of a group start on 0, 1, 2, 0, …
                                    lsti[lsti.Count - 1].Add(ii % 3);
                                }
                                // This blacks out the whole canvas. It sits inside the group loop,
                                // so it runs once per group with the same result.
                                for (int ii = 0; ii < iPositionCanvasArry_Y; ii++)
                                {
                                    for (int iii = 0; iii < iPositionCanvasArry_X; iii++)
                                    {
                                        PositionCanvasArray[ii][iii] = Color.Black;
                                    }
                                }
                            }

                            // There are three rounds, one per color. Within a round, each group in
                            // turn runs speed + 1 frames, and then its columns advance to the next
                            // color.
                            for (int i = 0; i < lstcolor.Count; i++)
                            {
                                for (int ii = 0; ii < newpolist.Count; ii++)
                                {
                                    for (int iii = 0; iii <= speed; iii++)
                                    {
                                        for (int iiii = 0; iiii < newpolist[ii].Count; iiii++)
                                        {
                                            for (int iiiii = 0; iiiii < newpolist[ii][iiii].Count; iiiii++)
                                            {
                                                // Row position iiiii is lit when iiiii - 2 is at
                                                // most (column length / speed, integer division) ×
                                                // iii, so the first three rows are always lit. With
                                                // 6 rows and speed 3 the limit grows 0, 2, 4, 6,
                                                // lighting rows 0–2, then 0–4, then all. With fewer
                                                // rows than speed the quotient is 0 and only rows
                                                // 0–2 ever light.
                                                if (iiiii - 2 <= (newpolist[ii][iiii].Count / speed) * iii)//这个越来越暗
                                                {
                                                    // Lit cells get (speed - iii) / speed of their
                                                    // column's color, so the column dims as the sweep
                                                    // grows and is black on the last frame.
                                                    PositionCanvasArray[Convert.ToInt32(newpolist[ii][iiii][iiiii].Y)][Convert.ToInt32(newpolist[ii][iiii][iiiii].X)] = Color.FromArgb(
                                                        Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[ii][iiii]].R) / speed) * (speed - iii)),
                                                        Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[ii][iiii]].G) / speed) * (speed - iii)),
                                                        Convert.ToInt32((Convert.ToDouble(lstcolor[lsti[ii][iiii]].B) / speed) * (speed - iii)));
                                                }
                                                else
                                                {
                                                    // Cells beyond the current reach are set black on
                                                    // every frame, so rows outside the sweep never keep
                                                    // an earlier color.
                                                    PositionCanvasArray[Convert.ToInt32(newpolist[ii][iiii][iiiii].Y)][Convert.ToInt32(newpolist[ii][iiii][iiiii].X)] = Color.Black;
                                                }
                                            }                                              
                                        }
                                        ApplyRGBColorArray();
                                    }
                                    // No blackout is needed between groups, because the last frame
                                    // of a group has brightness 0 on every cell it lit.
                                    for (int iii = 0; iii < newpolist[ii].Count; iii++)
                                    {
                                        lsti[ii][iii] = lsti[ii][iii] + 1;
                                        if (lsti[ii][iii] >= 3)
                                        {
                                            lsti[ii][iii] = 0;
                                        }
                                    }
                                }
                            }
                        }

                        // Publishing happens under the same locks used to reset the tables at the
                        // start, so the settings and the frame lists change together. An unknown
                        // breathtype reaches here with nothing drawn and publishes the empty
                        // lists.
                        lock (animationlocker)
                        {
                            bAnimation = true;
                            // Any loop value other than 1 means no looping, and then iInterval is
                            // set to 1 whatever interval was passed.
                            bLoop = loop == 1 ? true : false;
                            iInterval = loop == 1 ? interval : 1;
                            for (int iii = 0; iii < dicNanoleafObjs.Count; iii++)
                            {
                                lock (dicNanoleafObjs.ElementAt(iii).Value.TablesLocker)
                                {
                                    // The list reference itself is handed over, so CurrentTables
                                    // and TempCurrentTables share one list until the next call
                                    // gives TempCurrentTables a new one.
                                    dicNanoleafObjs.ElementAt(iii).Value.CurrentTables = dicNanoleafObjs.ElementAt(iii).Value.TempCurrentTables;
                                }
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // A failure anywhere in the build is only logged, with a Breath prefix.
                        // The publish step is skipped, so bAnimation stays false and CurrentTables
                        // keeps its previous list.
                        Log.LibLogWriter(string.Format("Breath - {0}", ex.Message), true);
                    }
                    finally
                    {
                        // Runs on success and failure alike. This call set the flag to 1, so
                        // decrementing brings it back to 0 and lets the next call in.
                        Interlocked.Decrement(ref _lockFlag);
                    }
                }
            }
        }  
    }
}
