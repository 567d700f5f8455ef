/*
 * Drives timed color effects on a shared two-dimensional canvas (PositionCanvasArray) for every
 * registered object in dicNanoleafObjs. SetRainbow, SetAudioWave and SetTouchRainbow each claim
 * _lockFlag, clear bAnimation, wait on animationcreatelocker and give each object an empty
 * TempCurrentTables under animationlocker and that object's TablesLocker. They then paint the
 * canvas and call ApplyRGBColorArray per frame, and afterwards hand TempCurrentTables over as
 * CurrentTables and set bLoop and iInterval. SetTouchRainbow does its painting on a background
 * task around the touch point pTouchTap, using CircleOperation to group cells into distance rings.
 * setDynamicLight copies colors from an incoming byte buffer onto the canvas on its own task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Color = System.Drawing.Color;
using Point = System.Windows.Point;

namespace API_Nanoleaf
{
	public partial class Nanoleaf : WebClient
    {
		/// <summary>
		/// Produces 12 × speed frames: speed interpolation steps for each of the twelve palette
		/// offsets t, plus one black frame when loop is 0. Returns at once, doing nothing, when no
		/// objects are registered or another effect holds _lockFlag.
		/// </summary>
		public void SetRainbow(int rainbowtype = 0, int speed = 10, int loop = 0, int interval = 1)
		{
			// CompareExchange moves _lockFlag from 0 to 1 only if it was 0, and the finally block
			// decrements it back, so overlapping calls are dropped rather than queued.
			if (dicNanoleafObjs.Count > 0 && Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
			{
				try
				{
					// bAnimation is cleared before the empty lock below, so the wait on
					// animationcreatelocker only blocks until its current holder releases it.
					bAnimation = false;
					lock (animationcreatelocker)
					{
					}
					lock (animationlocker)
					{
						for (int i = 0; i < dicNanoleafObjs.Count; i++)
						{
							KeyValuePair<string, NanoleafObj> Nano = dicNanoleafObjs.ElementAt(i);
							lock (Nano.Value.TablesLocker)
							{
								dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables = new List<byte[]>();
							}
						}
					}
					//색상 초기 세팅
					if (interval < 0 || interval > 15)
					{
						// interval outside 0..15 falls back to 1; it only reaches iInterval when
						// loop is 1.
						interval = 1;
					}
					int iColorStrength = 255;
					int iColorStrengthSub = 128;
					// Twelve hues around the color wheel, from red through yellow, green, cyan,
					// blue and magenta back toward red, each step changing one channel by half
					// strength; indexes below wrap with % Colors.Count.
					List<Color> Colors = new List<Color>
					{
						System.Drawing.Color.FromArgb(iColorStrength, 0, 0), System.Drawing.Color.FromArgb(iColorStrength, iColorStrengthSub, 0), System.Drawing.Color.FromArgb(iColorStrength, iColorStrength, 0),
						System.Drawing.Color.FromArgb(iColorStrengthSub, iColorStrength, 0), System.Drawing.Color.FromArgb(0, iColorStrength, 0), System.Drawing.Color.FromArgb(0, iColorStrength, iColorStrengthSub),
						System.Drawing.Color.FromArgb(0, iColorStrength, iColorStrength), System.Drawing.Color.FromArgb(0, iColorStrengthSub, iColorStrength), System.Drawing.Color.FromArgb(0, 0, iColorStrength),
						System.Drawing.Color.FromArgb(iColorStrengthSub, 0, iColorStrength), System.Drawing.Color.FromArgb(iColorStrength, 0, iColorStrength), System.Drawing.Color.FromArgb(iColorStrength, 0, iColorStrengthSub)
					};
					#region Rainbow Day
					// An empty canvas skips drawing. With speed 0 or less the ss loop never runs,
					// so no frames are drawn.
					if (rainbowtype == 0 && iPositionCanvasArry_X * iPositionCanvasArry_Y > 0)
					{
						for (int t = 0; t < Colors.Count; t++)
						{
							for (int ss = 0; ss < speed; ss++)
							{
								for (int i = 0; i < ListCirclePoint.Count; i++)
								{
									// Ring i uses palette entries floor(i/3)+t, +1 and +2,
									// wrapped; for example i=4, t=0 gives Colors[1], Colors[2] and
									// Colors[3].
									Color bColor = Colors[((int)(i / 3) + t) % Colors.Count];
									Color mColor = Colors[(((int)((i + 3) / 3)) + t) % Colors.Count];
									Color aColor = Colors[(((int)((i + 6) / 3)) + t) % Colors.Count];
									// i%3 places each ring 0, 1/3 or 2/3 of the way from one hue
									// to the next, with integer division truncating toward zero,
									// e.g. (128-255)/3 = -42.
									Color ncolor = Color.FromArgb(bColor.R + ((mColor.R - bColor.R) / 3) * (i % 3), bColor.G + ((mColor.G - bColor.G) / 3) * (i % 3), bColor.B + ((mColor.B - bColor.B) / 3) * (i % 3));
									Color baseColor = Color.FromArgb(mColor.R + ((aColor.R - mColor.R) / 3) * (i % 3), mColor.G + ((aColor.G - mColor.G) / 3) * (i % 3), mColor.B + ((aColor.B - mColor.B) / 3) * (i % 3));
									// At ss=0 this equals ncolor, and each further ss adds one
									// truncated speed-th of the gap toward baseColor, so the last
									// step stops just short of it.
									Color targetColor = Color.FromArgb(ncolor.R + ((baseColor.R - ncolor.R) / speed) * (ss), ncolor.G + ((baseColor.G - ncolor.G) / speed) * (ss), ncolor.B + ((baseColor.B - ncolor.B) / speed) * (ss));
									for (int j = 0; j < ListCirclePoint[i].Count; j++)
									{
										// Points hold X as column and Y as row, while the canvas
										// is indexed [row][column].
										PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][j].Y)][Convert.ToInt32(ListCirclePoint[i][j].X)] = targetColor;
									}
								}
								// One frame per (t, ss) pair.
								ApplyRGBColorArray();
							}
						}
					}
					#endregion
					#region Rainbow
					else if (rainbowtype == 1 && iPositionCanvasArry_X * iPositionCanvasArry_Y > 0)
					{
						for (int t = 0; t < Colors.Count; t++)
						{
							for (int ss = 0; ss < speed; ss++)
							{
								for (int y = 0; y < iPositionCanvasArry_Y; y++)
								{
									for (int x = 0; x < iPositionCanvasArry_X; x++)
									{
										// Cells are numbered row-major and index mod 4 picks one
										// of four adjacent hues shifted by t; with width 5, cell
										// (x=2, y=1) is 7, 7%4 = 3, so at t=0 it fades from
										// Colors[3] toward Colors[4].
										Color baseColor = Colors[(((iPositionCanvasArry_X * y + x) % 4) + t) % Colors.Count];
										Color targetColor = Colors[(((iPositionCanvasArry_X * y + x) % 4) + t + 1) % Colors.Count];
										Color tColor = Color.FromArgb(baseColor.R + (int)((targetColor.R - baseColor.R) / speed) * (ss),
											baseColor.G + (int)((targetColor.G - baseColor.G) / speed) * (ss),
											baseColor.B + (int)((targetColor.B - baseColor.B) / speed) * (ss));
										PositionCanvasArray[y][x] = tColor;
									}
								}
								ApplyRGBColorArray();
							}
						}
					}
					#endregion
					// With loop 0 a final all-black frame is drawn; with loop 1 the sequence ends
					// on its last colored frame.
					if (loop == 0)
					{
						for (int n = 0; n < iPositionCanvasArry_Y; n++)
						{
							for (int m = 0; m < iPositionCanvasArry_X; m++)
							{
								PositionCanvasArray[n][m] = Color.Black;
							}
						}
						ApplyRGBColorArray();
					}
					lock (animationlocker)
					{
						bAnimation = true;
						bLoop = loop == 1 ? true : false;
						// iInterval takes the requested interval only when looping, otherwise 1.
						iInterval = loop == 1 ? interval : 1;
						for (int i = 0; i < dicNanoleafObjs.Count; i++)
						{
							KeyValuePair<string, NanoleafObj> Nano = dicNanoleafObjs.ElementAt(i);
							lock (Nano.Value.TablesLocker)
							{
								// The same list object is assigned, so CurrentTables and
								// TempCurrentTables share it until the next effect gives
								// TempCurrentTables a new list.
								dicNanoleafObjs.ElementAt(i).Value.CurrentTables = dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables;
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Exceptions are logged, not rethrown, and the finally block still releases
					// _lockFlag.
					Log.LibLogWriter(string.Format("Rainbow - {0}", ex.Message), true);
				}
				finally
				{
					Interlocked.Decrement(ref _lockFlag);
				}
			}
		}

		/// <summary>
		/// Only audiowavetype 0 paints anything; every point in ListCirclePoint is set to full red
		/// in a single frame, which is then published with bLoop true and iInterval 0.
		/// </summary>
		public void SetAudioWave(int audiowavetype = 0, int idegree = 0)
		{
			if (dicNanoleafObjs.Count > 0 && Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
			{
				try
				{
					bAnimation = false;
					lock (animationcreatelocker)
					{
					}
					lock (animationlocker)
					{
						for (int i = 0; i < dicNanoleafObjs.Count; i++)
						{
							KeyValuePair<string, NanoleafObj> Nano = dicNanoleafObjs.ElementAt(i);
							lock (Nano.Value.TablesLocker)
							{
								dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables = new List<byte[]>();
							}
						}
					}
					//색상 초기 세팅
					int iColorStrength = 255;
					int iColorStrengthSub = 128;
					List<Color> Colors = new List<Color>
					{
						System.Drawing.Color.FromArgb(iColorStrength, 0, 0), System.Drawing.Color.FromArgb(iColorStrength, iColorStrengthSub, 0), System.Drawing.Color.FromArgb(iColorStrength, iColorStrength, 0),
						System.Drawing.Color.FromArgb(iColorStrengthSub, iColorStrength, 0), System.Drawing.Color.FromArgb(0, iColorStrength, 0), System.Drawing.Color.FromArgb(0, iColorStrength, iColorStrengthSub),
						System.Drawing.Color.FromArgb(0, iColorStrength, iColorStrength), System.Drawing.Color.FromArgb(0, iColorStrengthSub, iColorStrength), System.Drawing.Color.FromArgb(0, 0, iColorStrength),
						System.Drawing.Color.FromArgb(iColorStrengthSub, 0, iColorStrength), System.Drawing.Color.FromArgb(iColorStrength, 0, iColorStrength), System.Drawing.Color.FromArgb(iColorStrength, 0, iColorStrengthSub)
					};
					#region 민트초코
					if (audiowavetype == 0 && iPositionCanvasArry_X * iPositionCanvasArry_Y > 0)
					{
						Color tColor = Colors[0];
						for (int i = 0; i < ListCirclePoint.Count; i++)
						{
							for (int j = 0; j < ListCirclePoint[i].Count; j++)
							{
								PositionCanvasArray[Convert.ToInt32(ListCirclePoint[i][j].Y)][Convert.ToInt32(ListCirclePoint[i][j].X)] = tColor;
							}
						}
						ApplyRGBColorArray();
					}
					#endregion

					lock (animationlocker)
					{
						bAnimation = true;
						bLoop = true;
						iInterval = 0;
						for (int i = 0; i < dicNanoleafObjs.Count; i++)
						{
							KeyValuePair<string, NanoleafObj> Nano = dicNanoleafObjs.ElementAt(i);
							lock (Nano.Value.TablesLocker)
							{
								dicNanoleafObjs.ElementAt(i).Value.CurrentTables = dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables;
							}
						}
					}
				}
				catch (Exception ex)
				{
					Log.LibLogWriter(string.Format("Rainbow - {0}", ex.Message), true);
				}
				finally
				{
					Interlocked.Decrement(ref _lockFlag);
				}
			}
		}

		/// <summary>
		/// Only rainbowtype 0 draws. The frames come from a background task, so this method returns
		/// before the animation starts.
		/// </summary>
		public void SetTouchRainbow(int rainbowtype = 0, int speed = 10, int loop = 1, int interval = 1)
		{
			if (dicNanoleafObjs.Count > 0 && Interlocked.CompareExchange(ref _lockFlag, 1, 0) == 0)
			{
				try
				{
					bAnimation = false;
					lock (animationcreatelocker)
					{
					}
					lock (animationlocker)
					{
						for (int i = 0; i < dicNanoleafObjs.Count; i++)
						{
							KeyValuePair<string, NanoleafObj> Nano = dicNanoleafObjs.ElementAt(i);
							lock (Nano.Value.TablesLocker)
							{
								dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables = new List<byte[]>();
							}
						}
					}
					//색상 초기 세팅
					if (interval < 0 || interval > 15)
					{
						interval = 1;
					}
					int iColorStrength = 255;
					int iColorStrengthSub = 128;
					List<Color> tempColors = new List<Color>
					{
						System.Drawing.Color.FromArgb(iColorStrength, 0, 0), System.Drawing.Color.FromArgb(iColorStrength, iColorStrengthSub, 0), System.Drawing.Color.FromArgb(iColorStrength, iColorStrength, 0),
						System.Drawing.Color.FromArgb(iColorStrengthSub, iColorStrength, 0), System.Drawing.Color.FromArgb(0, iColorStrength, 0), System.Drawing.Color.FromArgb(0, iColorStrength, iColorStrengthSub),
						System.Drawing.Color.FromArgb(0, iColorStrength, iColorStrength), System.Drawing.Color.FromArgb(0, iColorStrengthSub, iColorStrength), System.Drawing.Color.FromArgb(0, 0, iColorStrength),
						System.Drawing.Color.FromArgb(iColorStrengthSub, 0, iColorStrength), System.Drawing.Color.FromArgb(iColorStrength, 0, iColorStrength), System.Drawing.Color.FromArgb(iColorStrength, 0, iColorStrengthSub)
					};
					#region Rainbow Day
					if (rainbowtype == 0 && iPositionCanvasArry_X * iPositionCanvasArry_Y > 0)
					{
						List<List<Point>> TempListCirclePoint = new List<List<Point>>();
						// A copy of the touch point, so a later move of pTouchTap can be detected
						// by comparison.
						Point tempTouchTap = new Point(pTouchTap.X, pTouchTap.Y);
						TempListCirclePoint = CircleOperation(tempTouchTap);
						// The flags are set before the task starts so its first bAnimation check
						// passes.
						bAnimation = true;
						bLoop = loop == 1 ? true : false;
						iInterval = loop == 1 ? interval : 1;
						// The finally block below releases _lockFlag as soon as the task is
						// queued, so another effect can start while the task runs; that call
						// clears bAnimation, which makes the task return at its next frame check.
						Task.Factory.StartNew(() => {
							// animationlocker is held for the whole task, so another effect's lock
							// on it waits until the task has returned.
							lock (animationlocker)
							{
								for (int t = 0; t < tempColors.Count; t++)
								{
									for (int ss = 0; ss < speed; ss++)
									{
										if (!bAnimation)
											return;
										for (int i = 0; i < dicNanoleafObjs.Count; i++)
										{
											KeyValuePair<string, NanoleafObj> Nano = dicNanoleafObjs.ElementAt(i);
											lock (Nano.Value.TablesLocker)
											{
												// Each frame starts from a fresh list, so each
												// publish below carries only the latest frame's
												// tables.
												dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables = new List<byte[]>();
											}
										}
										// Point equality compares X and Y; the rings are rebuilt
										// only when the touch point has moved.
										if (!pTouchTap.Equals(tempTouchTap))
										{
											tempTouchTap = new Point(pTouchTap.X, pTouchTap.Y);
											TempListCirclePoint = CircleOperation(tempTouchTap);
										}
										for (int i = 0; i < TempListCirclePoint.Count; i++)
										{
											Color bColor = tempColors[((int)(i / 3) + t) % tempColors.Count];
											Color mColor = tempColors[(((int)((i + 3) / 3)) + t) % tempColors.Count];
											Color aColor = tempColors[(((int)((i + 6) / 3)) + t) % tempColors.Count];
											Color ncolor = Color.FromArgb(bColor.R + ((mColor.R - bColor.R) / 3) * (i % 3), bColor.G + ((mColor.G - bColor.G) / 3) * (i % 3), bColor.B + ((mColor.B - bColor.B) / 3) * (i % 3));
											Color baseColor = Color.FromArgb(mColor.R + ((aColor.R - mColor.R) / 3) * (i % 3), mColor.G + ((aColor.G - mColor.G) / 3) * (i % 3), mColor.B + ((aColor.B - mColor.B) / 3) * (i % 3));
											Color targetColor = Color.FromArgb(ncolor.R + ((baseColor.R - ncolor.R) / speed) * (ss), ncolor.G + ((baseColor.G - ncolor.G) / speed) * (ss), ncolor.B + ((baseColor.B - ncolor.B) / speed) * (ss));
											for (int j = 0; j < TempListCirclePoint[i].Count; j++)
											{
												PositionCanvasArray[Convert.ToInt32(TempListCirclePoint[i][j].Y)][Convert.ToInt32(TempListCirclePoint[i][j].X)] = targetColor;
											}
										}
										ApplyRGBColorArray();
										for (int i = 0; i < dicNanoleafObjs.Count; i++)
										{
											KeyValuePair<string, NanoleafObj> Nano = dicNanoleafObjs.ElementAt(i);
											lock (Nano.Value.TablesLocker)
											{
												// Published after every frame, not once at the end
												// as in SetRainbow.
												dicNanoleafObjs.ElementAt(i).Value.CurrentTables = dicNanoleafObjs.ElementAt(i).Value.TempCurrentTables;
											}
										}
										// About 100 ms between frames.
										Thread.Sleep(100);
									}
									// Resetting t to -1 makes the next increment 0, so the palette
									// cycles without end while speed is above 0. Only clearing
									// bAnimation stops it then, whatever loop is.
									if (t == tempColors.Count - 1 && speed > 0)
										t = -1;
								}
							}
						});
					}
					#endregion
				}
				catch (Exception ex)
				{
					Log.LibLogWriter(string.Format("Rainbow - {0}", ex.Message), true);
				}
				finally
				{
					Interlocked.Decrement(ref _lockFlag);
				}
			}
		}

		/// <summary>
		/// Groups every canvas cell by its rounded Euclidean distance from _center; list index k
		/// holds the cells whose distance rounds to k. Example: center (2,2) and cell (4,3) are √5
		/// ≈ 2.236 apart, Math.Round gives 2.2 and Convert.ToInt32 gives ring 2. Convert.ToInt32
		/// rounds halves to even, so 2.45 becomes 2.5 and then 2.
		/// </summary>
		private List<List<Point>> CircleOperation(Point _center)
		{
			List<List<Point>> templistcirclepoint = new List<List<Point>>();
			for (int i = 0; i < iPositionCanvasArry_Y; i++)
			{
				for (int j = 0; j < iPositionCanvasArry_X; j++)
				{
					Vector distance = _center - new Point(j, i);
					int circletype = Convert.ToInt32(Math.Round(distance.Length / 1, 1, MidpointRounding.AwayFromZero));
					if (templistcirclepoint.Count > circletype)
					{
						templistcirclepoint[circletype].Add(new Point(j, i));
					}
					else
					{
						// Empty lists pad any missing smaller rings so that the index keeps equal
						// to the distance; a center far from the canvas leaves many leading rings
						// empty.
						for (int k = templistcirclepoint.Count; k <= circletype; k++)
						{
							templistcirclepoint.Add(new List<Point>());
						}
						templistcirclepoint[circletype].Add(new Point(j, i));
					}
				}
			}
			return templistcirclepoint;
		}

		/// <summary>
		/// Runs on a background task and returns at once; buffers that fail the length checks are
		/// ignored. For type 2, data[8] is the zone count, at least 9 + 3 × count bytes are
		/// required, and only counts 13 and 16 are handled.
		/// </summary>
		public void setDynamicLight(byte[] data, int type = 2)
		{
			Task.Factory.StartNew(() => {
				if (type == 2 && data.Length >= 9 && data.Length >= Convert.ToInt32(data[8]) * 3 + 9)
				{
					if (Convert.ToInt32(data[8]) == 13)
					{
						set13ZoneDynamicColors(data);
					}
					else if (Convert.ToInt32(data[8]) == 16)
					{
						set16ZoneDynamicColors(data);
					}
				}
				else if (type == 3 && data.Length > 12 && data.Length >= ((Convert.ToInt32(data[5]) * 256 + Convert.ToInt32(data[6])) * (Convert.ToInt32(data[7]) * 256 + Convert.ToInt32(data[8])) * 3 + 12))
				{
					// Width is bytes 5-6 and height bytes 7-8, high byte first; data[5]=0 and
					// data[6]=20 give 20. Pixel triples start at byte 12 in row-major order.
					int total_x = Convert.ToInt32(data[5]) * 256 + Convert.ToInt32(data[6]);
					int total_y = Convert.ToInt32(data[7]) * 256 + Convert.ToInt32(data[8]);
					for (int i = 0; i < PositionCanvasArray.Count(); i++)
					{
						for (int j = 0; j < PositionCanvasArray[i].Count(); j++)
						{
							if (total_x > j && total_y > i)
							{
								// With total_x = 20, row 1 and column 2 read bytes (20 + 2) × 3 +
								// 12 = 78 to 80.
								int index = (total_x * i + j) * 3 + 12;
								PositionCanvasArray[i][j] = Color.FromArgb(data[index], data[index + 1], data[index + 2]);
							}
							else
							{
								// Canvas cells beyond the sent width or height take the color in
								// bytes 9-11.
								PositionCanvasArray[i][j] = Color.FromArgb(data[9], data[10], data[11]);
							}
						}
					}
					// This path takes neither _lockFlag nor any of the lockers before writing the
					// canvas.
					ApplyRGBColorArrayEx();
				}
			});
		}
	}
}
