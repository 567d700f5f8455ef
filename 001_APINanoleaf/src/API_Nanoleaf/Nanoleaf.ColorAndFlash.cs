/*
 * Drives a grid of colored positions through timed color animations: solid fills, fades in and
 * out, paired fades and brightness ramps, either over the whole grid or on one cell. Each public
 * method claims a shared busy flag, stops the running animation and gives every device in
 * dicNanoleafObjs a fresh TempCurrentTables list. It then repaints PositionCanvasArray step by
 * step, calling ApplyRGBColorArray after each step. When all steps are done it sets bAnimation,
 * bLoop and iInterval, and publishes each device's TempCurrentTables as its CurrentTables under
 * animationlocker. A call that finds no devices, or finds another of these calls in progress,
 * returns without doing anything.
 */
namespace API_Nanoleaf
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Drawing;

    public partial class Nanoleaf : WebClient
    {
        #region メソッド
        #region 公開メソッド

        /// <summary>
        /// 色を設定
        /// </summary>
        /// <param name="color">設定する色</param>
        /// <param name="index">設定する箇所のキーフレームのインデックス(0…全体　1以上…対象位置)</param>
        /// <param name="speed">色変化のスピード(値が大きくなるほどゆっくりになる)</param>
        /// <param name="type">アニメーション(0…全部一気に  1…並んだ順番通り)</param>
        /// <param name="loop">ループさせるか(1はさせる、0はさせない)</param>
        /// <param name="interval">ループさせるときの間隔(秒)</param>
        public void SetColor(RGBColor color, int index = 0, int speed = 1, int type = 0, int loop = 0, int interval = 1)
        { 
            // Runs only when at least one device is registered and _lockFlag is free.
            // CompareExchange moves the flag from 0 to 1 atomically, so a second call arriving
            // meanwhile returns at once without waiting or queuing. This applies to this method
            // and to SetFlash, SetDoubleFlash and SetGradation, which share the flag.
            if (dicNanoleafObjs.Count > 0 && Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
            { 
                try
                { 
                    // Cleared before waiting on the locks below, so the flag already reads false
                    // while this call is blocked.
                    bAnimation = false;

                    // Taking and releasing the lock at once makes this call wait until any current
                    // holder of animationcreatelocker lets go. The lock is not kept during the
                    // steps that follow.
                    lock (animationcreatelocker) { }
                    // All devices are prepared under animationlocker, so nothing holding that lock
                    // sees some devices reset and others not.
                    lock (animationlocker)
                    {
                        for (int index1 = 0; index1 < dicNanoleafObjs.Count; index1++)
                        {
                            lock (dicNanoleafObjs.ElementAt(index1).Value.TablesLocker)
                            {
                                // Each device gets a new list rather than having its list cleared.
                                // After the publish at the end, the previous list is the same
                                // object as CurrentTables, so clearing it would also empty what is
                                // already published.
                                dicNanoleafObjs.ElementAt(index1).Value.TempCurrentTables = new List<byte[]>();
                            }
                        }
                    }

                    // A speed of zero or less becomes 1, which also keeps the divisions below from
                    // dividing by zero.
                    if (speed <= 0)
                    {
                        speed = 1;
                    }

                    // Intervals outside 0 to 15 fall back to 1. The value is used only when loop
                    // is 1.
                    if (interval < 0 || interval > 15)
                    {
                        interval = 1; 
                    }

                    // One step per unit of speed; step k uses the target scaled by k/speed, so the
                    // last step shows the full color. Example: r = 200, speed 4 gives 50, 100,
                    // 150, 200.
                    for (int iSpeedCnt = 1; iSpeedCnt <= speed; iSpeedCnt++)
                    {
                        // Convert.ToInt32 rounds halves to the nearest even number, so 127.5
                        // becomes 128 and 62.5 becomes 62. Color.FromArgb throws if a channel ends
                        // up outside 0 to 255. The catch then logs it and the publish block is
                        // skipped, leaving bAnimation false.
                        Color tempColor = Color.FromArgb(
                            Convert.ToInt32(Convert.ToDouble(color.r) / speed * (iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color.g) / speed * (iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color.b) / speed * (iSpeedCnt))
                            );

                        // Index 0 paints the whole grid and a positive index paints one cell. A
                        // negative index paints nothing, yet ApplyRGBColorArray still runs on
                        // every step.
                        if (index == 0)
                        {
                            // Type 1 sweeps the color across the grid in row order; any other type
                            // value fills every cell at once.
                            if (type == 1)
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        // A cell is painted once its row-major position is at most
                                        // cells / speed × k. Example: a 3 × 2 grid with speed 3
                                        // gives bounds 2, 4 and 6. Step 1 paints positions 0 to 2,
                                        // step 2 positions 0 to 4, and step 3 all six. Cells past
                                        // the bound keep whatever color they already had.
                                        if (iPositionCanvasArry_X * iCntY + iCntX <= Convert.ToDouble((iPositionCanvasArry_X * iPositionCanvasArry_Y)) / speed * iSpeedCnt)
                                        {
                                            // Cells already reached in an earlier step are
                                            // repainted with this step's brighter color.
                                            PositionCanvasArray[iCntY][iCntX] = tempColor;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        PositionCanvasArray[iCntY][iCntX] = tempColor;
                                    }
                                }
                            }
                        }
                        else if (index > 0)
                        {
                            // The index is 1-based and positions run row by row. Example: with 3
                            // columns, index 5 gives position 4, which is row 1, column 1.
                            var PositionIndex = index - 1;
                            // An index beyond the grid paints nothing, but the step is still
                            // applied.
                            if (PositionIndex < iPositionCanvasArry_Y * iPositionCanvasArry_X)
                            {
                                var addressY = PositionIndex / iPositionCanvasArry_X;
                                var addressX = PositionIndex % iPositionCanvasArry_X;
                                PositionCanvasArray[addressY][addressX] = tempColor;
                            }
                        }

                        //IPアドレスに送る配列を作成し送信
                        ApplyRGBColorArray();
                    }

                    // The flags and every device's CurrentTables are switched together under
                    // animationlocker.
                    lock (animationlocker)
                    {
                        bAnimation = true;
                        // Only loop == 1 turns looping on. Without looping, iInterval is reset to
                        // 1 whatever interval was passed.
                        bLoop = loop == 1 ? true : false;
                        iInterval = loop == 1 ? interval : 1;

                        for (int index1 = 0; index1 < dicNanoleafObjs.Count; index1++)
                        {
                            lock (dicNanoleafObjs.ElementAt(index1).Value.TablesLocker)
                            {
                                // Assigns the list reference, so CurrentTables and
                                // TempCurrentTables name the same list until the next call gives
                                // TempCurrentTables a new one.
                                dicNanoleafObjs.ElementAt(index1).Value.CurrentTables = dicNanoleafObjs.ElementAt(index1).Value.TempCurrentTables;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed, so the caller sees no error. If the
                    // failure came before the publish block, the previous CurrentTables stay in
                    // place.
                    Log.LibLogWriter(string.Format("Color - {0}", ex.Message), true);
                }
                finally
                {
                    // Runs on both success and failure, returning _lockFlag from 1 to 0 so the
                    // next call can enter.
                    Interlocked.Decrement(ref _lockFlag);
                }
            }
        }

        /// <summary>
        /// スピードに応じて段階的に色を設定
        /// </summary>
        /// <param name="color">設定する色</param>
        /// <param name="index">設定する箇所のキーフレームのインデックス(0…全体　1以上…対象位置)</param>
        /// <param name="speed">色変化のスピード(値が大きくなるほどゆっくりになる)</param>
        /// <param name="type">アニメーション(0…全部一気に  1…並んだ順番通り)</param>
        /// <param name="loop">ループさせるか(1はさせる、0はさせない)</param>
        /// <param name="interval">ループさせるときの間隔(秒)</param>
        public void SetFlash(RGBColor color, int index = 0, int speed = 1, int type = 0, int loop = 0, int interval = 1)
        {
            // Uses the same entry rule as SetColor: skipped when no device is registered or
            // another color call holds _lockFlag.
            if (dicNanoleafObjs.Count > 0 && Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
            {
                try
                {
                    // Stops the running animation flag before waiting, as in SetColor.
                    bAnimation = false;

                    double dSpeed;

                    lock (animationcreatelocker) { }
                    lock (animationlocker)
                    {
                        for (int index1 = 0; index1 < dicNanoleafObjs.Count; index1++)
                        {
                            lock (dicNanoleafObjs.ElementAt(index1).Value.TablesLocker)
                            {
                                // A new list per device, so the published CurrentTables list
                                // survives while the flash steps are built.
                                dicNanoleafObjs.ElementAt(index1).Value.TempCurrentTables = new List<byte[]>();
                            }
                        }
                    }

                    if (speed <= 0)
                    {
                        speed = 1;
                    }

                    // The speed is halved, and halves are rounded up: speed 1 gives 1, 3 gives 2,
                    // 4 gives 2 and 5 gives 3. Fade-in and fade-out each take dSpeed steps, so the
                    // whole flash takes about speed steps.
                    dSpeed = Math.Round(speed / 2.0, 0, MidpointRounding.AwayFromZero);

                    if (interval < 0 || interval > 15)
                    {
                        interval = 1;
                    }

                    // Fade-in: step k shows the color scaled by k/dSpeed, ending at full strength.
                    for (int iSpeedCnt = 1; iSpeedCnt <= dSpeed; iSpeedCnt++)
                    {
                        Color tempColor = Color.FromArgb(
                            Convert.ToInt32(Convert.ToDouble(color.r) / dSpeed * (iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color.g) / dSpeed * (iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color.b) / dSpeed * (iSpeedCnt))
                            );

                        if (index == 0)
                        {
                            if (type == 1)
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        // Uses the same row-order sweep as SetColor, but with
                                        // dSpeed as the number of steps.
                                        if (iPositionCanvasArry_X * iCntY + iCntX <= Convert.ToDouble((iPositionCanvasArry_X * iPositionCanvasArry_Y)) / dSpeed * iSpeedCnt)
                                        {
                                            PositionCanvasArray[iCntY][iCntX] = tempColor;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        PositionCanvasArray[iCntY][iCntX] = tempColor;
                                    }
                                }
                            }
                        }
                        else if (index > 0)
                        {
                            var PositionIndex = index - 1;
                            if (PositionIndex < iPositionCanvasArry_Y * iPositionCanvasArry_X)
                            {
                                var addressY = PositionIndex / iPositionCanvasArry_X;
                                var addressX = PositionIndex % iPositionCanvasArry_X;
                                PositionCanvasArray[addressY][addressX] = tempColor;
                            }
                        }

                        //IPアドレスに送る配列を作成し送信
                        ApplyRGBColorArray();
                    }

                    // Fade-out: step k scales the color by (dSpeed − k)/dSpeed, ending at black.
                    // Example: r = 200, speed 4, dSpeed 2 gives 100, 200 on the way in and 100, 0
                    // on the way out.
                    for (int iSpeedCnt = 1; iSpeedCnt <= dSpeed; iSpeedCnt++)
                    {
                        Color tempColor = Color.FromArgb(
                            Convert.ToInt32(Convert.ToDouble(color.r) / dSpeed * (dSpeed - iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color.g) / dSpeed * (dSpeed - iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color.b) / dSpeed * (dSpeed - iSpeedCnt))
                            );

                        if (index == 0)
                        {
                            if (type == 1)
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        // With type 1 the fade-out also sweeps from position 0.
                                        // Cells past the bound keep an earlier, brighter color
                                        // until the sweep reaches them, and the last step blackens
                                        // all cells.
                                        if (iPositionCanvasArry_X * iCntY + iCntX <= Convert.ToDouble((iPositionCanvasArry_X * iPositionCanvasArry_Y)) / dSpeed * iSpeedCnt)
                                        {
                                            PositionCanvasArray[iCntY][iCntX] = tempColor;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        PositionCanvasArray[iCntY][iCntX] = tempColor;
                                    }
                                }
                            }
                        }
                        else if (index > 0)
                        {
                            var PositionIndex = index - 1;
                            // An out-of-range index leaves the canvas untouched in both halves of
                            // the flash.
                            if (PositionIndex < iPositionCanvasArry_Y * iPositionCanvasArry_X)
                            {
                                var addressY = PositionIndex / iPositionCanvasArry_X;
                                var addressX = PositionIndex % iPositionCanvasArry_X;
                                PositionCanvasArray[addressY][addressX] = tempColor;
                            }
                        }

                        //IPアドレスに送る配列を作成し送信
                        ApplyRGBColorArray();
                    }

                    // Publishes the finished flash and the loop settings together under
                    // animationlocker.
                    lock (animationlocker)
                    {
                        bAnimation = true;
                        bLoop = loop == 1 ? true : false;
                        iInterval = loop == 1 ? interval : 1;

                        for (int index1 = 0; index1 < dicNanoleafObjs.Count; index1++)
                        {
                            lock (dicNanoleafObjs.ElementAt(index1).Value.TablesLocker)
                            {
                                dicNanoleafObjs.ElementAt(index1).Value.CurrentTables = dicNanoleafObjs.ElementAt(index1).Value.TempCurrentTables;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged with the Flash tag and not rethrown.
                    Log.LibLogWriter(string.Format("Flash - {0}", ex.Message), true);
                }
                finally
                {
                    Interlocked.Decrement(ref _lockFlag);
                }
            }
        }

        /// <summary>
        /// スピードに応じて段階的に色を設定
        /// </summary>
        /// <param name="color1">設定する色1</param>
        /// <param name="color2">設定する色2</param>
        /// <param name="index">設定する箇所のキーフレームのインデックス(0…全体　1以上…対象位置)</param>
        /// <param name="speed1">色1変化のスピード(高い数値をセットするとゆっくりになる)</param>
        /// <param name="speed2">色2変化のスピード(高い数値をセットするとゆっくりになる)</param>
        /// <param name="type">アニメーション(0…全部一気に  1…並んだ順番通り)</param>
        /// <param name="loop">ループさせるか(1はさせる、0はさせない)</param>
        /// <param name="interval">ループさせるときの間隔(秒)</param>
        public void SetDoubleFlash(RGBColor color1, RGBColor color2, int index = 0, int speed1 = 1, int speed2 = 1, int type = 0, int loop = 0, int interval = 1)
        {
            // Uses the same entry rule as the other color methods.
            if (dicNanoleafObjs.Count > 0 && Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
            {
                try
                {
                    bAnimation = false;

                    double dSpeed1, dSpeed2;

                    // Waits for any holder of animationcreatelocker to release it, without holding
                    // it afterwards.
                    lock (animationcreatelocker) { }
                    lock (animationlocker)
                    {
                        for (int index1 = 0; index1 < dicNanoleafObjs.Count; index1++)
                        {
                            lock (dicNanoleafObjs.ElementAt(index1).Value.TablesLocker)
                            {
                                dicNanoleafObjs.ElementAt(index1).Value.TempCurrentTables = new List<byte[]>();
                            }
                        }
                    }

                    // Each speed is clamped separately, so either color can be given zero or a
                    // negative value and still run with one step each way.
                    if (speed1 <= 0)
                    {
                        speed1 = 1;
                    }
                    if (speed2 <= 0)
                    {
                        speed2 = 1;
                    }

                    // Each color gets its own half-speed. Example: speed1 5 and speed2 2 give 3
                    // and 1, so the sequence runs 3 + 3 + 1 + 1 = 8 steps in all.
                    dSpeed1 = Math.Round((speed1 / 2.0), 0, MidpointRounding.AwayFromZero);
                    dSpeed2 = Math.Round((speed2 / 2.0), 0, MidpointRounding.AwayFromZero);

                    // Intervals outside 0 to 15 fall back to 1.
                    if (interval < 0 || interval > 15)
                    {
                        interval = 1;
                    }

                    //色1のフェードイン
                    for (int iSpeedCnt = 1; iSpeedCnt <= dSpeed1; iSpeedCnt++)
                    {
                        Color tempColor = Color.FromArgb(
                            Convert.ToInt32(Convert.ToDouble(color1.r) / dSpeed1 * (iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color1.g) / dSpeed1 * (iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color1.b) / dSpeed1 * (iSpeedCnt))
                            );

                        if (index == 0)
                        {
                            if (type == 1)
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        // The sweep bound for color 1 uses dSpeed1.
                                        if (iPositionCanvasArry_X * iCntY + iCntX <= Convert.ToDouble((iPositionCanvasArry_X * iPositionCanvasArry_Y)) / dSpeed1 * iSpeedCnt)
                                        {
                                            PositionCanvasArray[iCntY][iCntX] = tempColor;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        PositionCanvasArray[iCntY][iCntX] = tempColor;
                                    }
                                }
                            }
                        }
                        else if (index > 0)
                        {
                            var PositionIndex = index - 1;
                            if (PositionIndex < iPositionCanvasArry_Y * iPositionCanvasArry_X)
                            {
                                var addressY = PositionIndex / iPositionCanvasArry_X;
                                var addressX = PositionIndex % iPositionCanvasArry_X;
                                PositionCanvasArray[addressY][addressX] = tempColor;
                            }
                        }

                        //IPアドレスに送る配列を作成し送信
                        ApplyRGBColorArray();
                    }

                    //色1のフェードアウト
                    for (int iSpeedCnt = 1; iSpeedCnt <= dSpeed1; iSpeedCnt++)
                    {
                        // Color 1's fade-out reaches black on its last step, so color 2 starts
                        // from a dark canvas.
                        Color tempColor = Color.FromArgb(
                            Convert.ToInt32(Convert.ToDouble(color1.r) / dSpeed1 * (dSpeed1 - iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color1.g) / dSpeed1 * (dSpeed1 - iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color1.b) / dSpeed1 * (dSpeed1 - iSpeedCnt))
                            );

                        if (index == 0)
                        {
                            if (type == 1)
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        // The last fade-out step has a bound equal to the cell
                                        // count, so with index 0 every cell ends black before
                                        // color 2 begins.
                                        if (iPositionCanvasArry_X * iCntY + iCntX <= Convert.ToDouble((iPositionCanvasArry_X * iPositionCanvasArry_Y)) / dSpeed1 * iSpeedCnt)
                                        {
                                            PositionCanvasArray[iCntY][iCntX] = tempColor;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        PositionCanvasArray[iCntY][iCntX] = tempColor;
                                    }
                                }
                            }
                        }
                        else if (index > 0)
                        {
                            var PositionIndex = index - 1;
                            if (PositionIndex < iPositionCanvasArry_Y * iPositionCanvasArry_X)
                            {
                                var addressY = PositionIndex / iPositionCanvasArry_X;
                                var addressX = PositionIndex % iPositionCanvasArry_X;
                                PositionCanvasArray[addressY][addressX] = tempColor;
                            }
                        }

                        //IPアドレスに送る配列を作成し送信
                        ApplyRGBColorArray();
                    }

                    //色2のフェードイン
                    for (int iSpeedCnt = 1; iSpeedCnt <= dSpeed2; iSpeedCnt++)
                    {
                        // Color 2 fades in over dSpeed2 steps, independent of color 1's step
                        // count.
                        Color tempColor = Color.FromArgb(
                            Convert.ToInt32(Convert.ToDouble(color2.r) / dSpeed2 * (iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color2.g) / dSpeed2 * (iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color2.b) / dSpeed2 * (iSpeedCnt))
                            );

                        if (index == 0)
                        {
                            if (type == 1)
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        // The sweep bound for color 2 uses dSpeed2.
                                        if (iPositionCanvasArry_X * iCntY + iCntX <= Convert.ToDouble((iPositionCanvasArry_X * iPositionCanvasArry_Y)) / dSpeed2 * iSpeedCnt)
                                        {
                                            PositionCanvasArray[iCntY][iCntX] = tempColor;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        PositionCanvasArray[iCntY][iCntX] = tempColor;
                                    }
                                }
                            }
                        }
                        else if (index > 0)
                        {
                            var PositionIndex = index - 1;
                            if (PositionIndex < iPositionCanvasArry_Y * iPositionCanvasArry_X)
                            {
                                var addressY = PositionIndex / iPositionCanvasArry_X;
                                var addressX = PositionIndex % iPositionCanvasArry_X;
                                PositionCanvasArray[addressY][addressX] = tempColor;
                            }
                        }

                        //IPアドレスに送る配列を作成し送信
                        ApplyRGBColorArray();
                    }

                    //色2のフェードアウト
                    for (int iSpeedCnt = 1; iSpeedCnt <= dSpeed2; iSpeedCnt++)
                    {
                        // Color 2's fade-out ends at black. With dSpeed2 of 1, its single step
                        // gives zero on every channel.
                        Color tempColor = Color.FromArgb(
                            Convert.ToInt32(Convert.ToDouble(color2.r) / dSpeed2 * (dSpeed2 - iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color2.g) / dSpeed2 * (dSpeed2 - iSpeedCnt))
                            , Convert.ToInt32(Convert.ToDouble(color2.b) / dSpeed2 * (dSpeed2 - iSpeedCnt))
                            );

                        if (index == 0)
                        {
                            if (type == 1)
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        if (iPositionCanvasArry_X * iCntY + iCntX <= Convert.ToDouble((iPositionCanvasArry_X * iPositionCanvasArry_Y)) / dSpeed2 * iSpeedCnt)
                                        {
                                            PositionCanvasArray[iCntY][iCntX] = tempColor;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        PositionCanvasArray[iCntY][iCntX] = tempColor;
                                    }
                                }
                            }
                        }
                        else if (index > 0)
                        {
                            var PositionIndex = index - 1;
                            if (PositionIndex < iPositionCanvasArry_Y * iPositionCanvasArry_X)
                            {
                                var addressY = PositionIndex / iPositionCanvasArry_X;
                                var addressX = PositionIndex % iPositionCanvasArry_X;
                                PositionCanvasArray[addressY][addressX] = tempColor;
                            }
                        }

                        //IPアドレスに送る配列を作成し送信
                        ApplyRGBColorArray();
                    }

                    // Publishes all four phases at once, together with the loop settings.
                    lock (animationlocker)
                    {
                        bAnimation = true;
                        bLoop = loop == 1 ? true : false;
                        iInterval = loop == 1 ? interval : 1;

                        for (int index1 = 0; index1 < dicNanoleafObjs.Count; index1++)
                        {
                            lock (dicNanoleafObjs.ElementAt(index1).Value.TablesLocker)
                            {
                                dicNanoleafObjs.ElementAt(index1).Value.CurrentTables = dicNanoleafObjs.ElementAt(index1).Value.TempCurrentTables;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged with the DoubleFlash tag and not rethrown.
                    Log.LibLogWriter(string.Format("DoubleFlash - {0}", ex.Message), true);
                }
                finally
                {
                    Interlocked.Decrement(ref _lockFlag);
                }
            }
        }

        /// <summary>
        /// スピードに応じて徐々に明るさを設定してグラデーションを創る
        /// </summary>
        /// <param name="color">色</param>
        /// <param name="index">設定する箇所のキーフレームのインデックス(0…全体　1以上…対象位置)</param>
        /// <param name="brightdark">徐々に明るくする(1)か徐々に暗くする(0)か</param>
        /// <param name="speed">変化のスピード(5未満を入れたら5にする)</param>
        /// <param name="loop">ループさせるか(1はさせる、0はさせない)</param>
        /// <param name="interval">ループさせるときの間隔(秒)</param>
        public void SetGradation(RGBColor color, int index = 0, int brightdark = 0, int speed = 5, int loop = 0, int interval = 1)
        {
            // Uses the same entry rule as the other color methods.
            if (dicNanoleafObjs.Count > 0 && Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
            {
                try
                {
                    bAnimation = false;

                    lock (animationcreatelocker) { }
                    // Device lists are renewed under animationlocker, as in SetColor.
                    lock (animationlocker)
                    {
                        for (int index1 = 0; index1 < dicNanoleafObjs.Count; index1++)
                        {
                            lock (dicNanoleafObjs.ElementAt(index1).Value.TablesLocker)
                            {
                                dicNanoleafObjs.ElementAt(index1).Value.TempCurrentTables = new List<byte[]>();
                            }
                        }
                    }

                    // Speeds below 5 are raised to 5, so a gradation always has at least five
                    // steps.
                    if (speed < 5)
                    {
                        speed = 5;
                    }

                    // Intervals outside 0 to 15 fall back to 1.
                    if (interval < 0 || interval > 15)
                    {
                        interval = 1;
                    }

                    // One step per speed unit, with brightdark choosing the direction. A
                    // brightdark other than 0 or 1 paints nothing, but ApplyRGBColorArray still
                    // runs once per step.
                    for (int iSpeedCnt = 1; iSpeedCnt <= speed; iSpeedCnt++)
                    {
                        //徐々に暗くする
                        if (brightdark == 0)
                        {
                            // Darkening starts one step below full and ends at black. Example: r =
                            // 250 with speed 5 gives 200, 150, 100, 50, 0.
                            Color tempColor = Color.FromArgb(
                                Convert.ToInt32(Convert.ToDouble(color.r) / speed * (speed - iSpeedCnt))
                                , Convert.ToInt32(Convert.ToDouble(color.g) / speed * (speed - iSpeedCnt))
                                , Convert.ToInt32(Convert.ToDouble(color.b) / speed * (speed - iSpeedCnt))
                                );

                            // There is no type option here: index 0 always fills every cell at
                            // once.
                            if (index == 0)
                            {
                                //全部いっせいに
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        PositionCanvasArray[iCntY][iCntX] = tempColor;
                                    }
                                }
                            }
                            else if (index > 0)
                            {
                                //対象位置のみ
                                var PositionIndex = index - 1;
                                // An index beyond the grid is ignored, as in SetColor.
                                if (PositionIndex < iPositionCanvasArry_Y * iPositionCanvasArry_X)
                                {
                                    var addressY = PositionIndex / iPositionCanvasArry_X;
                                    var addressX = PositionIndex % iPositionCanvasArry_X;
                                    PositionCanvasArray[addressY][addressX] = tempColor;
                                }
                            }
                        }
                        //徐々に明るくする
                        else if (brightdark == 1)
                        {
                            // Brightening starts at 1/speed of the color and ends at full
                            // strength. The same example gives 50, 100, 150, 200, 250.
                            Color tempColor = Color.FromArgb(
                                Convert.ToInt32(Convert.ToDouble(color.r) / speed * (iSpeedCnt))
                                , Convert.ToInt32(Convert.ToDouble(color.g) / speed * (iSpeedCnt))
                                , Convert.ToInt32(Convert.ToDouble(color.b) / speed * (iSpeedCnt))
                                );

                            if (index == 0)
                            {
                                //全部いっせいに
                                for (int iCntY = 0; iCntY < iPositionCanvasArry_Y; iCntY++)
                                {
                                    for (int iCntX = 0; iCntX < iPositionCanvasArry_X; iCntX++)
                                    {
                                        PositionCanvasArray[iCntY][iCntX] = tempColor;
                                    }
                                }

                            }
                            else if (index > 0)
                            {
                                //対象位置のみ
                                var PositionIndex = index - 1;
                                // The same 1-based, row-major addressing as SetColor.
                                if (PositionIndex < iPositionCanvasArry_Y * iPositionCanvasArry_X)
                                {
                                    var addressY = PositionIndex / iPositionCanvasArry_X;
                                    var addressX = PositionIndex % iPositionCanvasArry_X;
                                    PositionCanvasArray[addressY][addressX] = tempColor;
                                }
                            }
                        }

                        //IPアドレスに送る配列を作成し送信
                        ApplyRGBColorArray();
                    }

                    // Publishes the gradation and the loop settings together under
                    // animationlocker.
                    lock (animationlocker)
                    {
                        bAnimation = true;
                        bLoop = loop == 1 ? true : false;
                        iInterval = loop == 1 ? interval : 1;

                        for (int index1 = 0; index1 < dicNanoleafObjs.Count; index1++)
                        {
                            lock (dicNanoleafObjs.ElementAt(index1).Value.TablesLocker)
                            {
                                dicNanoleafObjs.ElementAt(index1).Value.CurrentTables = dicNanoleafObjs.ElementAt(index1).Value.TempCurrentTables;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is logged with the Gradation tag and not rethrown.
                    Log.LibLogWriter(string.Format("Gradation - {0}", ex.Message), true);
                }
                finally
                {
                    // Frees _lockFlag whether or not the gradation completed.
                    Interlocked.Decrement(ref _lockFlag);
                }
            }
        }
        #endregion
        #endregion
    }
}
