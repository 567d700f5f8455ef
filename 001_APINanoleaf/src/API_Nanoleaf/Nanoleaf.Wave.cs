/*
 * Plays a two-color wave across the panel canvas, painting it one frame at a time and then
 * publishing the result as the running animation. SetWave stops the current animation, empties
 * each device's TempCurrentTables, paints speed+1 frames into PositionCanvasArray and applies each
 * with ApplyRGBColorArray. It then assigns TempCurrentTables to CurrentTables and sets bAnimation
 * and the loop settings. The _lockFlag, animationlocker and per-device TablesLocker coordinate
 * this with other code that uses the same tables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace API_Nanoleaf
{
    public partial class Nanoleaf : WebClient
    {
        /// <summary>
        /// Does nothing when no device objects exist. Any wavetype other than 0 or 1 paints no
        /// frames but still resets and publishes the tables.
        /// </summary>
        public void SetWave(RGBColor color1, RGBColor color2, int speed = 10, int wavetype = 0, int loop = 0, int interval = 1)
        {
            if (this.dicNanoleafObjs.Count > 0)
            {
                // Non-blocking reentry guard: if another call already set _lockFlag to 1, this
                // call returns at once instead of waiting. The flag is only taken here, so the
                // decrement in finally runs only for the call that set it.
                if (Interlocked.CompareExchange(ref _lockFlag, 1, 0) != 0) return;

                try
                {
                    bAnimation = false;
                    // The empty block only waits until any current holder of animationcreatelocker
                    // releases it. Nothing stays locked afterwards.
                    lock (animationcreatelocker)
                    {
                    }
                    lock (animationlocker)
                    {
                        // Each device's temporary table list is replaced with a new empty list
                        // under that device's own TablesLocker, so the frames below start from
                        // nothing.
                        for (int i = 0; i < this.dicNanoleafObjs.Count; i++)
                        {
                            lock (dicNanoleafObjs.ElementAt(i).Value.TablesLocker)
                            {
                                dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables = new List<byte[]>();
                            }
                        }
                    }
                    // A minimum of 10 means at least 11 frames are painted. The step computed
                    // below also divides by speed, so speed is never zero there.
                    if (speed < 10)
                    {
                        speed = 10;
                    }
                    // An interval outside 0..15 silently falls back to 1.
                    if (interval < 0 || interval > 15)
                    {
                        interval = 1;
                    }

                    if (wavetype == 0)
                    {
                        // Positions are linear cell indexes. Both heads start before cell 0, and
                        // head 2 trails head 1 by five cells. As a result, the first frame shows
                        // nothing and the wave enters from the first cell.
                        int iColorPosion1 = -1;
                        int iColorPosion2 = -6;
                        Color cColorStart1 = Color.FromArgb(color1.r, color1.g, color1.b);
                        Color cColorStart2 = Color.FromArgb(color2.r, color2.g, color2.b);
                        for (int i = 0; i <= speed; i++)
                        {
                            for (int iY = 0; iY < this.iPositionCanvasArry_Y; iY++)
                            {
                                for (int iX = 0; iX < this.iPositionCanvasArry_X; iX++)
                                {
                                    // Row-major index: on a 10-wide canvas, cell (iY=2, iX=3) is
                                    // index 23. The wave therefore runs along a row and wraps onto
                                    // the next one.
                                    int iCanvasPosion = this.iPositionCanvasArry_X * iY + iX;
                                    // Checks run in order, so a cell matching head 1 or its tail
                                    // never takes color 2.
                                    if (iCanvasPosion == iColorPosion1)
                                    {
                                        this.PositionCanvasArray[iY][iX] = cColorStart1;
                                    }
                                    else if (iCanvasPosion == iColorPosion2)
                                    {
                                        this.PositionCanvasArray[iY][iX] = cColorStart2;
                                    }
                                    else if (iCanvasPosion == (iColorPosion1 - 1))
                                    {
                                        // Each head has a three-cell tail at 3/4, 2/4 and 1/4
                                        // brightness. Convert.ToInt32 rounds half to even: for
                                        // R=255 the values are 191.25→191, 127.5→128 and 63.75→64.
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart1.R / 4.0 * 3), Convert.ToInt32(cColorStart1.G / 4.0 * 3), Convert.ToInt32(cColorStart1.B / 4.0 * 3));
                                    }
                                    else if (iCanvasPosion == (iColorPosion1 - 2))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart1.R / 4.0 * 2), Convert.ToInt32(cColorStart1.G / 4.0 * 2), Convert.ToInt32(cColorStart1.B / 4.0 * 2));
                                    }
                                    else if (iCanvasPosion == (iColorPosion1 - 3))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart1.R / 4.0 * 1), Convert.ToInt32(cColorStart1.G / 4.0 * 1), Convert.ToInt32(cColorStart1.B / 4.0 * 1));
                                    }
                                    else if (iCanvasPosion == (iColorPosion2 - 1))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart2.R / 4.0 * 3), Convert.ToInt32(cColorStart2.G / 4.0 * 3), Convert.ToInt32(cColorStart2.B / 4.0 * 3));
                                    }
                                    else if (iCanvasPosion == (iColorPosion2 - 2))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart2.R / 4.0 * 2), Convert.ToInt32(cColorStart2.G / 4.0 * 2), Convert.ToInt32(cColorStart2.B / 4.0 * 2));
                                    }
                                    else if (iCanvasPosion == (iColorPosion2 - 3))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart2.R / 4.0 * 1), Convert.ToInt32(cColorStart2.G / 4.0 * 1), Convert.ToInt32(cColorStart2.B / 4.0 * 1));
                                    }
                                    else
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.Black;
                                    }
                                }
                            }
                            // Step is cells/speed+1 with integer division. For a 10×10 canvas at
                            // speed 10 it is 11, so head 1 visits -1, 10, 21, … 109 over 11 frames
                            // and crosses the whole canvas. If speed exceeds the cell count, the
                            // step becomes 1 cell per frame.
                            iColorPosion1 = iColorPosion1 + (this.iPositionCanvasArry_Y * this.iPositionCanvasArry_X / speed + 1);
                            iColorPosion2 = iColorPosion2 + (this.iPositionCanvasArry_Y * this.iPositionCanvasArry_X / speed + 1);
                            // Called once per painted frame, after the whole canvas for that frame
                            // has been written.
                            this.ApplyRGBColorArray();

                        }
                    }
                    else if(wavetype==1)
                    {
                        // Mirror of type 0: the heads start past the last cell and move toward
                        // index 0. Their tails sit at higher indexes, behind the direction of
                        // travel. On 100 cells, head 1 goes 101, 90, 79, … and the first frame is
                        // blank.
                        int iColorPosion1 = this.iPositionCanvasArry_Y * this.iPositionCanvasArry_X + 1;
                        int iColorPosion2 = this.iPositionCanvasArry_Y * this.iPositionCanvasArry_X + 6;
                        Color cColorStart1 = Color.FromArgb(color1.r, color1.g, color1.b);
                        Color cColorStart2 = Color.FromArgb(color2.r, color2.g, color2.b);
                        for (int i = 0; i <= speed; i++)
                        {
                            for (int iY = 0; iY < this.iPositionCanvasArry_Y; iY++)
                            {
                                for (int iX = 0; iX < this.iPositionCanvasArry_X; iX++)
                                {
                                    int iCanvasPosion = this.iPositionCanvasArry_X * iY + iX;
                                    if (iCanvasPosion == iColorPosion1)
                                    {
                                        this.PositionCanvasArray[iY][iX] = cColorStart1;
                                    }
                                    else if (iCanvasPosion == iColorPosion2)
                                    {
                                        this.PositionCanvasArray[iY][iX] = cColorStart2;
                                    }
                                    else if (iCanvasPosion == (iColorPosion1 + 1))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart1.R / 4.0 * 3), Convert.ToInt32(cColorStart1.G / 4.0 * 3), Convert.ToInt32(cColorStart1.B / 4.0 * 3));
                                    }
                                    else if (iCanvasPosion == (iColorPosion1 + 2))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart1.R / 4.0 * 2), Convert.ToInt32(cColorStart1.G / 4.0 * 2), Convert.ToInt32(cColorStart1.B / 4.0 * 2));
                                    }
                                    else if (iCanvasPosion == (iColorPosion1 + 3))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart1.R / 4.0 * 1), Convert.ToInt32(cColorStart1.G / 4.0 * 1), Convert.ToInt32(cColorStart1.B / 4.0 * 1));
                                    }
                                    else if (iCanvasPosion == (iColorPosion2 + 1))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart2.R / 4.0 * 3), Convert.ToInt32(cColorStart2.G / 4.0 * 3), Convert.ToInt32(cColorStart2.B / 4.0 * 3));
                                    }
                                    else if (iCanvasPosion == (iColorPosion2 + 2))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart2.R / 4.0 * 2), Convert.ToInt32(cColorStart2.G / 4.0 * 2), Convert.ToInt32(cColorStart2.B / 4.0 * 2));
                                    }
                                    else if (iCanvasPosion == (iColorPosion2 + 3))
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.FromArgb(Convert.ToInt32(cColorStart2.R / 4.0 * 1), Convert.ToInt32(cColorStart2.G / 4.0 * 1), Convert.ToInt32(cColorStart2.B / 4.0 * 1));
                                    }
                                    else
                                    {
                                        this.PositionCanvasArray[iY][iX] = Color.Black;
                                    }
                                }
                            }
                            // Same step as type 0, subtracted so the wave runs backward.
                            iColorPosion1 = iColorPosion1 - (this.iPositionCanvasArry_Y * this.iPositionCanvasArry_X / speed + 1);
                            iColorPosion2 = iColorPosion2 - (this.iPositionCanvasArry_Y * this.iPositionCanvasArry_X / speed + 1);
                            this.ApplyRGBColorArray();

                        }

                    }


                    // Only loop == 0 adds a final all-black frame, so a one-shot wave ends dark.
                    // Other non-1 values skip this frame and also do not loop.
                    if (loop == 0)
                    {
                        for (int iY=0;iY< this.iPositionCanvasArry_Y; iY++)
                        {
                            for (int iX = 0; iX < this.iPositionCanvasArry_X; iX++)
                            {
                                this.PositionCanvasArray[iY][iX] = Color.Black;
                            }
                        }
                        this.ApplyRGBColorArray();
                    }
                    
                    lock (animationlocker)
                    {
                        // Publishing happens under animationlocker, the same lock used when the
                        // tables were emptied. bAnimation is set back to true together with the
                        // loop settings.
                        bAnimation = true;
                        bLoop = loop==1?true:false;
                        // The caller's interval is kept only for looping waves; otherwise it is
                        // forced to 1.
                        iInterval = loop == 1 ? interval : 1;
                        for (int i = 0; i < this.dicNanoleafObjs.Count; i++)
                        {
                            lock (dicNanoleafObjs.ElementAt(i).Value.TablesLocker)
                            {
                                // The list filled during this call becomes the device's
                                // CurrentTables. The assignment shares the list rather than
                                // copying it.
                                dicNanoleafObjs.ElementAt(i).Value.CurrentTables = dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables;
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // Any exception is logged with a "Wave - " prefix and not rethrown. bAnimation
                    // may then stay false and the new tables are not published.
                    Log.LibLogWriter(string.Format("Wave - {0}", err.Message), true);
                }
                finally
                {
                    // Releases the reentry guard even after a failure, so a later SetWave call can
                    // run.
                    Interlocked.Decrement(ref _lockFlag);
                }
            }
        }

    }
}
