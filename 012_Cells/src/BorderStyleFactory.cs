/*
 * Measures, places and draws a block of keyed entries next to a chart's plot area. Each entry is a
 * small key, either a filled box or a line with an optional marker shape, followed by a text
 * label. The Measure*, Get* and Compute* helpers turn series names, point labels or the context's
 * run collection into key and text sizes, and from those into a block size laid out as one row, a
 * grid of columns, or a single vertical column. PlaceContent and PlaceContentWithScroll then
 * position the block by its alignment, write the result into afbm().akvj and shrink the ref plot
 * area. The Draw* methods read the body rectangle afbm().bebl, repeat a similar
 * fit-on-one-row-else-grid calculation, and draw each key through DrawItemAt, DrawSegment or
 * DrawBullet; CellPadding and SpacingFactor are mutable statics shared by all of them.
 */
using System;
using System.Collections;
using System.Drawing;

/// <summary>
/// Holder for static layout and drawing helpers. Every member is static, so a value of the struct
/// carries no state and callers use it only through the type name.
/// </summary>
internal struct BorderStyleFactory
{
	/// <summary>
	/// Pixel inset between the body's left edge and the first key in DrawItemContent. It is also
	/// subtracted from the body width before columns and gaps are worked out there. Being a mutable
	/// static, a change affects every caller.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static int CellPadding = 4;

	/// <summary>
	/// Ratio used three ways: key width as a share of text height in MeasureBoxSize and
	/// MeasureMarkerSize, default marker size as a share of key height, and, as 1 - 0.4, the share
	/// of a key that must still fit above the body bottom in DrawItemContent. With a 20-pixel label
	/// height, a box key is 8 pixels wide.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static float SpacingFactor = 0.4f;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static float DefaultBulletSize = 5f;

	/// <summary>
	/// Returns the largest width and the largest height among the measured names of all series,
	/// each taken separately, so the two can come from different names. With no series the result
	/// stays 0 by 0, which MeasureBoxSize treats as the no-text case.
	/// </summary>
	private static System.Drawing.SizeF MeasureSeriesNames(Canvas canvas, LayoutContext2 context)
	{
		SeriesCollection3 seriesList = context.afbm().akvn().axnq();
		System.Drawing.SizeF result = new System.Drawing.SizeF(0f, 0f);
		for (int i = 0; i < seriesList.Count; i++)
		{
			ChartSeries3 series = seriesList.azfl(i);
			// Every name is measured in the same font, akvu() of the context's afbm() object, so
			// the result holds only for that font.
			System.Drawing.SizeF size = canvas.lpn(series.knd(), context.afbm().akvu());
			if (result.Width < size.Width)
			{
				result.Width = size.Width;
			}
			if (result.Height < size.Height)
			{
				result.Height = size.Height;
			}
		}
		return result;
	}

	/// <summary>
	/// Reports whether any key should be drawn as a line rather than a box. The collection flag
	/// azfy() answers true at once. Otherwise the scan stops at the first series whose bwyh()
	/// reports aedk(), whose chart type is rejected by UsesBoxKey, and whose bwzp() is false. An
	/// empty collection without the flag gives false.
	/// </summary>
	private static bool HasLineKeys(SeriesCollection3 seriesList)
	{
		if (seriesList.azfy())
		{
			return true;
		}
		bool result = false;
		for (int i = 0; i < seriesList.Count; i++)
		{
			ChartSeries3 series = seriesList.azfl(i);
			if (series.bwyh().aedk() && !BorderStyleFactory.UsesBoxKey(series.knr()) && !series.bwzp())
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Gives the key size for one entry. The height is the tallest series name; the width is 0.4 of
	/// that height for box keys, or 1.5 of it when HasLineKeys finds a line key. A 15-pixel name
	/// gives a 6 by 15 box or a 22.5 by 15 line. The name measurement runs first because a zero
	/// width selects the fixed fallback sizes.
	/// </summary>
	internal static System.Drawing.SizeF MeasureBoxSize(Canvas canvas, LayoutContext2 context)
	{
		System.Drawing.SizeF nameSize = BorderStyleFactory.MeasureSeriesNames(canvas, context);
		bool hasLineKeys = BorderStyleFactory.HasLineKeys(context.afbm().akvn().axnq());
		// A zero width means there are no series or only names that measure with no width. The
		// size then comes from the context instead of text: a fixed 28-pixel width when line keys
		// are needed, afbw() otherwise, and afbt() as the height in both cases.
		if (nameSize.Width == 0f)
		{
			if (hasLineKeys)
			{
				return new System.Drawing.SizeF(28f, (float)context.afbt());
			}
			return new System.Drawing.SizeF((float)context.afbw(), (float)context.afbt());
		}
		float width = nameSize.Height * BorderStyleFactory.SpacingFactor;
		float height = nameSize.Height;
		if (hasLineKeys)
		{
			width = 3f * height / 2f;
		}
		return new System.Drawing.SizeF(width, height);
	}

	/// <summary>
	/// Centres the block in afbm().akvj inside area along the axis it is not docked on. Left and
	/// Right centre it vertically, Top and Bottom horizontally. Only Y or X is written, and only
	/// when area is larger than the block, so a block that fills or overflows area keeps its
	/// position. Corner and NotDocked are left alone. For area Y 100 and height 300 with a
	/// 100-pixel block, Y becomes 100 + 200 / 2 = 200.
	/// </summary>
	internal static void AlignContent(LayoutContext2 context, System.Drawing.Rectangle area)
	{
		// Size is read once before the switch; afterwards only the X or Y coordinate is changed.
		System.Drawing.Size size = context.afbm().akvj.Size;
		switch (context.azhj())
		{
		case Alignment2.Left:
		case Alignment2.Right:
			if (area.Height > size.Height)
			{
				// Integer division drops a half pixel: a 301-pixel area and a 100-pixel block
				// leave 201 spare pixels, which gives an offset of 100.
				context.afbm().akvj.Y = area.Y + (area.Height - size.Height) / 2;
			}
			break;
		case Alignment2.Bottom:
		case Alignment2.Top:
			if (area.Width > size.Width)
			{
				context.afbm().akvj.X = area.X + (area.Width - size.Width) / 2;
			}
			break;
		}
	}

	/// <summary>
	/// True for every chart type except the fourteen line, scatter, radar and bubble types listed;
	/// those get a line or marker key instead of a filled box. Because the test works by exclusion,
	/// types not named here, such as Line3D, RadarFilled and Bubble3D, and any enum value added
	/// later, get a box key.
	/// </summary>
	private static bool UsesBoxKey(ChartType2 chartType)
	{
		if (chartType != ChartType2.Line && chartType != ChartType2.LineWithDataMarkers && chartType != ChartType2.LineStackedWithDataMarkers && chartType != ChartType2.Line100PercentStackedWithDataMarkers && chartType != ChartType2.LineStacked && chartType != ChartType2.Line100PercentStacked && chartType != ChartType2.Scatter && chartType != ChartType2.ScatterConnectedByLinesWithDataMarker && chartType != ChartType2.ScatterConnectedByLinesWithoutDataMarker && chartType != ChartType2.ScatterConnectedByCurvesWithDataMarker && chartType != ChartType2.ScatterConnectedByCurvesWithoutDataMarker && chartType != ChartType2.Radar && chartType != ChartType2.RadarWithDataMarkers && chartType != ChartType2.Bubble)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only for the eight listed types that carry a marker on their key. All of them are also
	/// rejected by UsesBoxKey, so callers test this only after deciding against a box. Plain Line,
	/// stacked lines without markers, Radar and the scatter types without data markers get a bare
	/// line.
	/// </summary>
	internal static bool IsPrefixToken(ChartType2 chartType)
	{
		if (chartType != ChartType2.LineWithDataMarkers && chartType != ChartType2.LineStackedWithDataMarkers && chartType != ChartType2.Line100PercentStackedWithDataMarkers && chartType != ChartType2.Scatter && chartType != ChartType2.ScatterConnectedByLinesWithDataMarker && chartType != ChartType2.ScatterConnectedByCurvesWithDataMarker && chartType != ChartType2.RadarWithDataMarkers && chartType != ChartType2.Bubble)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Draws one key for a whole series inside bounds, using the series's own fill and outline
	/// rather than a data point's. Box types get a square. Other types get a horizontal line
	/// through the middle when bwyh() reports aedk(), followed by a marker for the marker types.
	/// </summary>
	internal static void DrawItemMarker(Canvas canvas, System.Drawing.RectangleF bounds, ChartSeries3 series)
	{
		ChartType2 chartType = series.knr();
		if (BorderStyleFactory.UsesBoxKey(chartType))
		{
			float side = bounds.Width;
			// The square's side equals bounds.Width and it is centred vertically. For bounds at Y
			// 0 with width 6 and height 15, it starts at Y 4.5 and is 6 by 6 before RoundRectangle
			// adjusts it. The fill runs before the outline so the outline stays on top.
			System.Drawing.RectangleF box = new System.Drawing.RectangleF(bounds.X, bounds.Y + bounds.Height / 2f - side / 2f, side, side);
			box = ExportHelper.RoundRectangle(box);
			BrushFactory.bvjk(canvas, box, series.bwyj());
			ShapeDrawing2.FillRectangle(canvas, box, series.bwyh());
		}
		else
		{
			if (series.bwyh().aedk())
			{
				ShapeDrawing2.FillRegion(canvas, bounds.X, bounds.Y + bounds.Height / 2f, bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f, series.bwyh());
			}
			if (BorderStyleFactory.IsPrefixToken(chartType))
			{
				float centerX = bounds.X + bounds.Width / 2f;
				float centerY = bounds.Y + bounds.Height / 2f;
				float markerSize;
				// Marker size selection. A bwyk() position of 0 gives 0.4 of the key height.
				// Otherwise the knc() position is scaled by 72 / lqa() and truncated. If that fits
				// within 0.4 of the key height, the bwyk() position is used unchanged. If not, the
				// ratio to axnm().akvz() is capped at 1, the size grows to between 0.4 and 0.8 of
				// the height, and it is scaled by lqa() / 72 and rounded half up.
				if (series.bwyk().GetPosition() == 0)
				{
					markerSize = (float)bounds.Height * BorderStyleFactory.SpacingFactor;
				}
				else
				{
					int markerPixels = (int)(series.knc().GetPosition() * 72 / canvas.lqa());
					if ((float)markerPixels <= (float)bounds.Height * BorderStyleFactory.SpacingFactor)
					{
						markerSize = series.bwyk().GetPosition();
					}
					else
					{
						float ratio = markerPixels / series.bwyd().axnm().akvz();
						// Capping at 1 bounds the grown size: with a 15-pixel key the marker is at
						// most 15 * 0.4 * 2 = 12 before the final scaling.
						if (ratio > 1f)
						{
							ratio = 1f;
						}
						markerSize = (float)bounds.Height * BorderStyleFactory.SpacingFactor * (1f + ratio);
						// Adding 0.5 before the int cast rounds positive values half up: a scaled
						// value of 15.6 becomes 16 and 15.4 becomes 15.
						markerSize = (int)((float)((float)markerSize * canvas.lqa() / 72f) + 0.5);
					}
				}
				// The size is handed to bwyk().SetMode before DrawBullet reads
				// bwyk().GetPosition(), so this call has to stay ahead of the draw. DrawItemAt and
				// DrawSegment instead pass their computed size straight to DrawBullet.
				series.bwyk().SetMode((int)markerSize);
				BorderStyleFactory.DrawBullet(canvas, centerX, centerY, series.bwyk(), (float)series.bwyk().GetPosition(), true);
			}
		}
	}

	/// <summary>
	/// Maps a marker index to a shape. An index of -1 always gives Square, and a bubble series
	/// always gives Circle. Any other index is reduced modulo 9 and offset by 2, so indices cycle
	/// through nine shapes starting at Diamond. Index 10 gives 10 % 9 + 2 = 3, which is Square.
	/// </summary>
	internal static MarkerShape GetBulletStyle(ChartSeries3 series, int index)
	{
		if (index == -1)
		{
			return MarkerShape.Square;
		}
		if (series.knr() == ChartType2.Bubble)
		{
			return MarkerShape.Circle;
		}
		// C# keeps the sign of the dividend in %, so a negative index other than -1 can land below
		// 2. For example, -3 gives -3 + 2 = -1, which falls to the default and returns None.
		index %= 9;
		index += 2;
		switch (index)
		{
		case 2:
			return MarkerShape.Diamond;
		case 3:
			return MarkerShape.Square;
		case 4:
			return MarkerShape.Triangle;
		case 5:
			return MarkerShape.X;
		case 6:
			return MarkerShape.Star;
		case 7:
			return MarkerShape.Circle;
		case 8:
			return MarkerShape.Plus;
		case 9:
			return MarkerShape.Dot;
		case 10:
			return MarkerShape.Dash;
		default:
			return MarkerShape.None;
		}
	}

	/// <summary>
	/// Draws one marker centred at (x, y). The fill brush comes from the style's font object, while
	/// the outline pen and lineBrush both use the border colour. Dash and Dot are filled with
	/// lineBrush; every other shape except Picture is filled with brush. A None shape returns
	/// before any brush or pen is created, and shrinkLarge matters only for Circle.
	/// </summary>
	internal static void DrawBullet(Canvas canvas, float x, float y, ChartStyle style, float size, bool shrinkLarge)
	{
		if (style.GetWriter() == MarkerShape.None)
		{
			return;
		}
		using (System.Drawing.Brush brush = new System.Drawing.SolidBrush(style.GetFont().bcgo()))
		{
			OutlinePen pen = new OutlinePen(style.GetBorder().aedi());
			// The nested try/finally blocks dispose lineBrush and then pen even when a drawing
			// call throws. The fill brush is released by the enclosing using.
			try
			{
				System.Drawing.SolidBrush lineBrush = new System.Drawing.SolidBrush(style.GetBorder().aedi());
				try
				{
					float width;
					float height;
					switch (style.GetWriter())
					{
					// A picture marker ignores size. It is centred on the image's own pixel size
					// and drawn only when the font object reports bcgx() and both image lookups
					// are non-null; otherwise nothing is drawn.
					case MarkerShape.Picture:
					{
						if (style.GetFont().bcgx() && style.GetFont().ahxa().mwb() != null && style.GetFont().ahxa().mwb().bdse() != null)
						{
							System.Drawing.Size pictureSize = style.GetFont().ahxa().mwd().bhru();
							x -= (float)pictureSize.Width / 2f;
							y -= (float)pictureSize.Height / 2f;
							System.Drawing.RectangleF box = new System.Drawing.RectangleF(x, y, pictureSize.Width, pictureSize.Height);
							BrushFactory.bvjk(canvas, box, style.GetFont());
							ShapeDrawing2.FillRectangle(canvas, box, style.GetBorder());
						}
						break;
					}
					// Fills a size-by-size square, then draws its two diagonals inset by 2 pixels.
					// Size 10 at (50, 50) fills 45..55 and draws lines from 47 to 53 on each axis.
					case MarkerShape.X:
					{
						width = (height = size);
						x -= width / 2f;
						y -= height / 2f;
						canvas.lpo(brush, x, y, width, height);
						canvas.lpo(pen, x + 2f, y + 2f, x + size - 2f, y + size - 2f);
						canvas.lpo(pen, x + 2f, y + size - 2f, x + size - 2f, y + 2f);
						break;
					}
					// Uses a square 2 pixels smaller than size and draws both diagonals plus a
					// vertical centre line over its fill.
					case MarkerShape.Star:
					{
						width = (height = size - 2f);
						x -= width / 2f;
						y -= height / 2f;
						canvas.lpo(brush, x, y, width, height);
						canvas.lpo(pen, x, y, x + width, y + height);
						canvas.lpo(pen, x, y + height, x + width, y);
						canvas.lpo(pen, x + width / 2f, y, x + width / 2f, y + height);
						break;
					}
					// Uses the same reduced square as Star, with one horizontal and one vertical
					// line through its centre.
					case MarkerShape.Plus:
					{
						width = (height = size - 2f);
						x -= width / 2f;
						y -= height / 2f;
						canvas.lpo(brush, x, y, width, height);
						canvas.lpo(pen, x, y + height / 2f, x + width, y + height / 2f);
						canvas.lpo(pen, x + width / 2f, y, x + width / 2f, y + height);
						break;
					}
					// A flat bar centred on the point. The width is half the rounded-up size plus
					// 1, truncated and doubled, so it is always even. The height is size / 5
					// truncated down to an even number, with a floor of 2. Size 9 gives width
					// (int)(4.5 + 1) * 2 = 10 and height 2.
					case MarkerShape.Dash:
					{
						width = (int)(Math.Ceiling(size) / 2.0 + 1.0);
						width *= 2f;
						height = ((int)(size / 5f) / 2) * 2;
						height = ((height < 2f) ? 2f : height);
						x -= width / 2f;
						y -= height / 2f;
						canvas.lpo(lineBrush, x, y, width, height);
						break;
					}
					// Uses the same height rule as Dash but the undoubled width, and only y is
					// shifted. The bar therefore begins at x and extends to the right: size 9
					// covers x to x + 5 and is 2 pixels tall.
					case MarkerShape.Dot:
					{
						width = (int)(Math.Ceiling(size) / 2.0 + 1.0);
						height = ((int)(size / 5f) / 2) * 2;
						height = ((height < 2f) ? 2f : height);
						y -= height / 2f;
						canvas.lpo(lineBrush, x, y, width, height);
						break;
					}
					// The size is reduced by 1 before the fill and outline. The four vertices lie
					// half that size to the left of, above, to the right of and below the centre.
					case MarkerShape.Diamond:
					{
						size -= 1f;
						System.Drawing.PointF[] points = new System.Drawing.PointF[4];
						ExportHelper.ClearPoints(points);
						points[0].X = x - size / 2f;
						points[0].Y = y;
						points[1].X = x;
						points[1].Y = y - size / 2f;
						points[2].X = x + size / 2f;
						points[2].Y = y;
						points[3].X = x;
						points[3].Y = y + size / 2f;
						canvas.lpo(brush, points);
						canvas.lpu(pen, points);
						break;
					}
					// Apex-up triangle: the apex is half the reduced size above the centre, and
					// the base is half the size below it. Size 9 gives a triangle 8 wide and 8
					// tall.
					case MarkerShape.Triangle:
					{
						size -= 1f;
						System.Drawing.PointF[] points = new System.Drawing.PointF[3];
						ExportHelper.ClearPoints(points);
						points[0].X = x - size / 2f;
						points[0].Y = y + size / 2f;
						points[1].X = x;
						points[1].Y = y - size / 2f;
						points[2].X = x + size / 2f;
						points[2].Y = y + size / 2f;
						canvas.lpo(brush, points);
						canvas.lpu(pen, points);
						break;
					}
					// The size is reduced by 2, then the same rectangle is filled and outlined.
					// Size 8 gives a 6 by 6 square centred on the point.
					case MarkerShape.Square:
					{
						size -= 2f;
						width = size;
						height = size;
						x -= width / 2f;
						y -= height / 2f;
						canvas.lpo(brush, x, y, width, height);
						canvas.lpr(pen, x, y, width, height);
						break;
					}
					// With shrinkLarge, circles of size 4 or less lose 1 pixel and larger ones
					// lose 2; without it they always lose 1. Size 8 therefore draws a 6-pixel
					// circle when shrinking and a 7-pixel one otherwise, filled and then outlined.
					case MarkerShape.Circle:
						if (shrinkLarge)
						{
							if ((float)size <= 4f)
							{
								size -= 1f;
							}
							else
							{
								size -= 2f;
							}
						}
						else
						{
							size -= 1f;
						}
						width = size;
						height = size;
						x -= width / 2f;
						y -= height / 2f;
						canvas.lpn(brush, x, y, width, height);
						canvas.lpn(pen, x, y, width, height);
						break;
					}
				}
				finally
				{
					((System.IDisposable)lineBrush).Dispose();
				}
			}
			finally
			{
				((System.IDisposable)pen).Dispose();
			}
		}
	}

	/// <summary>
	/// Returns true only when the chart has exactly one series, its type is one of the fifty types
	/// in chartTypes, and either knu() is true or the series has points that differ from one
	/// another. Any type missing from the array gives false, and so does any chart with zero or
	/// several series.
	/// </summary>
	internal static bool IsCheckableBlock(ChartContext chart)
	{
		if (chart.axnq().Count != 1)
		{
			return false;
		}
		ChartSeries3 series = chart.axnq().azfl(0);
		ChartType2[] chartTypes = new ChartType2[]
		{
			ChartType2.Column, ChartType2.Column100PercentStacked, ChartType2.Column3DClustered, ChartType2.Column3D, ChartType2.Column3DStacked, ChartType2.Column3D100PercentStacked, ChartType2.ColumnStacked, ChartType2.Bar, ChartType2.Bar100PercentStacked, ChartType2.Bar3D100PercentStacked,
			ChartType2.Bar3DClustered, ChartType2.BarStacked, ChartType2.Line, ChartType2.Line100PercentStacked, ChartType2.Line100PercentStackedWithDataMarkers, ChartType2.Line3D, ChartType2.LineStacked, ChartType2.LineStackedWithDataMarkers, ChartType2.LineWithDataMarkers, ChartType2.Scatter,
			ChartType2.ScatterConnectedByCurvesWithDataMarker, ChartType2.ScatterConnectedByCurvesWithoutDataMarker, ChartType2.ScatterConnectedByLinesWithDataMarker, ChartType2.ScatterConnectedByLinesWithoutDataMarker, ChartType2.Radar, ChartType2.RadarFilled, ChartType2.RadarWithDataMarkers, ChartType2.Bubble, ChartType2.Bubble3D, ChartType2.Cylinder,
			ChartType2.Cylinder100PercentStacked, ChartType2.CylindricalBar, ChartType2.CylindricalBar100PercentStacked, ChartType2.CylindricalBarStacked, ChartType2.CylindricalColumn3D, ChartType2.CylinderStacked, ChartType2.Cone, ChartType2.Cone100PercentStacked, ChartType2.ConeStacked, ChartType2.ConicalBar,
			ChartType2.ConicalBar100PercentStacked, ChartType2.ConicalBarStacked, ChartType2.ConicalColumn3D, ChartType2.Pyramid, ChartType2.Pyramid100PercentStacked, ChartType2.PyramidBar, ChartType2.PyramidBar100PercentStacked, ChartType2.PyramidBarStacked, ChartType2.PyramidColumn3D, ChartType2.PyramidStacked
		};
		int i;
		// Linear search with an empty body. When the loop runs off the end, i equals the array
		// length and the type was not found. The array is rebuilt on every call.
		for (i = 0; i < chartTypes.Length && series.knr() != chartTypes[i]; i++)
		{
		}
		if (i == chartTypes.Length)
		{
			return false;
		}
		ItemCollection7 points = series.bwyn();
		if (series.knu())
		{
			return true;
		}
		// A single point counts as all-same because AreAllPointsSame has nothing to compare it
		// with. So a one-point series without knu() returns false, and so does an empty one.
		if (points.Count > 0 && !BorderStyleFactory.AreAllPointsSame(points))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compares every point with the first on three properties through ahwz(), brtf() and
	/// IsSameAs(), returning false at the first mismatch. Collections of zero or one point return
	/// true because the loop starts at 1.
	/// </summary>
	private static bool AreAllPointsSame(ItemCollection7 points)
	{
		for (int i = 1; i < points.Count; i++)
		{
			if (!points.GetItem(0).bxpa().ahwz(points.GetItem(i).bxpa()) || !points.GetItem(0).bxpb().brtf(points.GetItem(i).bxpb()) || !points.GetItem(0).bxpc().IsSameAs(points.GetItem(i).bxpc()))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Draws one key and label per data point of a single series inside afbm().bebl. When bebw() is
	/// false, DrawItemContentSimple does the whole job. Otherwise keys are sized with
	/// MeasureBoxSize, the method tries to fit every label on one row, falls back to a grid of
	/// equal cells, and draws each shown point with DrawItemAt. The canvas state is saved around
	/// the loop.
	/// </summary>
	internal static void DrawItemContent(Canvas canvas, LayoutContext2 context, ChartSeries3 series)
	{
		if (!context.afbm().bebw())
		{
			BorderStyleFactory.DrawItemContentSimple(canvas, context, series);
			return;
		}
		context.afbm().akvv();
		// The item count comes from the context for this series, while the loop below walks the
		// series's own point collection. Only itemCount feeds the layout arithmetic.
		int itemCount = context.afbl(series);
		ChartContext chart = context.afbm().akvn();
		chart.addw();
		ItemCollection7 points = series.bwyn();
		ChartRenderer.aasc(canvas, context.afbm());
		// Wrapped label height is capped at a third of the chart's cdjc height.
		float maxTextHeight = (float)chart.cdjc / 3f;
		System.Drawing.SizeF keySize = BorderStyleFactory.MeasureBoxSize(canvas, context);
		// Width left for one label after the padding and the key. For a body 200 wide and a
		// 6-pixel key, it is 200 - 4 - 6 = 190.
		int textWidth = context.afbm().bebl.Width - BorderStyleFactory.CellPadding - (int)keySize.Width;
		System.Drawing.SizeF textBounds = new System.Drawing.SizeF((float)textWidth, maxTextHeight);
		System.Drawing.SizeF labelSize = BorderStyleFactory.MeasureItemsWithSize(canvas, context, series, textBounds);
		int itemWidth = (int)(keySize.Width + labelSize.Width);
		int width = context.afbm().bebl.Width;
		int height = context.afbm().bebl.Height;
		int columns;
		// Columns are the floor of (body width - 4) / item width, at least 1, and rows are rounded
		// up. A 204-pixel body with 50-pixel items gives 4 columns, and 10 items then need 3 rows.
		if ((columns = ExportHelper.FloorToInt((double)((float)(width - BorderStyleFactory.CellPadding) / (float)itemWidth))) < 1)
		{
			columns = 1;
		}
		int rows = ExportHelper.CeilingToInt((double)((float)itemCount / (float)columns));
		// All operands are int, so the spare width per column is truncated before conversion. 204
		// - 4 - 4 * 50 = 0 gives a zero gap, and 7 spare pixels over 4 columns give 1. Negative
		// results are clamped to 0.
		float columnGap = (width - BorderStyleFactory.CellPadding - itemWidth * columns) / columns;
		if (columnGap < 0f)
		{
			columnGap = 0f;
		}
		// Spare height per row after top and bottom padding, truncated and clamped at 0. Height
		// 100, label height 20 and 3 rows give (92 - 60) / 3 = 10.
		float rowGap = (int)(((float)(height - 2 * BorderStyleFactory.CellPadding) - labelSize.Height * (float)rows) / (float)rows);
		if (rowGap < 0f)
		{
			rowGap = 0f;
		}
		// If the keys plus the summed widths of all labels fit in the padded width, the grid is
		// replaced by one row. Rows becomes 1, the spare width is shared out per item, and the row
		// gap is recomputed from the whole height without padding. The divisor falls back to 1
		// when there are no items.
		System.Drawing.SizeF labelsSize = BorderStyleFactory.MeasureItemsWidth(canvas, context, series);
		int singleRowWidth = (int)(keySize.Width * (float)itemCount + labelsSize.Width);
		if (singleRowWidth <= width - BorderStyleFactory.CellPadding)
		{
			columns = 1;
			rows = 1;
			columnGap = (width - BorderStyleFactory.CellPadding - singleRowWidth) / (itemCount > 0 ? itemCount : 1);
			rowGap = (int)(((float)height - labelSize.Height * (float)rows) / (float)rows);
		}
		float x = context.afbm().bebl.X + BorderStyleFactory.CellPadding;
		float y = context.afbm().bebl.Y;
		// Half a gap before the first item makes the margin at each end half the gap between
		// items.
		x += columnGap / 2f;
		y += rowGap / 2f;
		// lpx() saves the graphics state and lpn(state) after the loop restores it, so whatever
		// lpz() and lpr(bebl) set applies only to this item drawing.
		System.Drawing.Drawing2D.GraphicsState state = canvas.lpx();
		canvas.lpz();
		canvas.lpr(context.afbm().bebl);
		System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
		float textOffset = BorderStyleFactory.CellPadding;
		// A fixed sample string from the string pool is measured once with unlimited width. Its
		// height is used below to centre every label on its key, whatever the label's own text is.
		System.Drawing.SizeF sampleSize = canvas.lpn(StringPool.Lookup(-188071291), context.afbm().akvu(), int.MaxValue, format);
		float sampleHeight = sampleSize.Height;
		ArrayList labels;
		// The label list is one of two collections, picked by the series's axis group.
		// MeasureItemsWithSize and MeasureItemsWidth make the same choice, so measured and drawn
		// texts match.
		if (series.bwyy() == AxisGroup.Secondary)
		{
			labels = chart.axnq().azfl();
		}
		else
		{
			labels = chart.axnq().azfm();
		}
		// i runs from 1 so it can double as the fallback text, and point i - 1 is skipped when
		// afbl reports it. Skipped points still count in i, so the row break below falls on every
		// columns-th point index whether or not the points before it were drawn.
		for (int i = 1; i <= points.Count; i++)
		{
			if (context.afbl(i - 1))
			{
				continue;
			}
			// Stops once the first 60 percent of a key would start below the body. With the body
			// ending at 100 and a 15-pixel key, any y greater than 91 ends the loop.
			if (y + keySize.Height * (1f - BorderStyleFactory.SpacingFactor) > (float)(context.afbm().bebl.Y + context.afbm().bebl.Height))
			{
				break;
			}
			System.Drawing.RectangleF keyBounds = new System.Drawing.RectangleF(x, y, keySize.Width, keySize.Height);
			BorderStyleFactory.DrawItemAt(canvas, keyBounds, series, i - 1);
			string text = i.ToString();
			// Text choice: a formatted label when one exists for this point; the pool string when
			// there are labels but fewer than points; otherwise the 1-based point number.
			if (i - 1 < labels.Count)
			{
				text = BorderStyleFactory.FormatItemText(chart, (StyleNode)labels[i - 1], chart.aded());
			}
			else if (labels.Count != 0)
			{
				text = StringPool.Lookup(-187746057);
			}
			// Each grid cell takes an equal share of the padded width. Its height is trimmed by
			// however far the key would extend below the body.
			float cellWidth = (float)(width - BorderStyleFactory.CellPadding) / (float)columns;
			float cellHeight = labelSize.Height;
			if (y + keySize.Height > (float)(context.afbm().bebl.Y + context.afbm().bebl.Height))
			{
				cellHeight -= y + keySize.Height - (float)(context.afbm().bebl.Y + context.afbm().bebl.Height);
			}
			System.Drawing.RectangleF cellBounds = new System.Drawing.RectangleF(x + keySize.Width, y, cellWidth, cellHeight);
			// textSize, measured against the full label width, is used only to advance x in
			// single-row mode. fittedSize, measured typographically within the cell less an inset
			// on each side, sets the drawn rectangle.
			System.Drawing.SizeF textSize = canvas.lpn(text, context.afbm().akvu(), new System.Drawing.SizeF((float)textWidth, maxTextHeight));
			System.Drawing.SizeF fittedSize = canvas.lpn(text, context.afbm().akvu(), new System.Drawing.SizeF(cellWidth - textOffset * 2f, maxTextHeight), format);
			float centerY = cellBounds.Y + keySize.Height / 2f;
			// The text rectangle starts one inset after the key. It is centred on the key's middle
			// using the sample height, lifted half a pixel, and then grown one pixel in height on
			// the next line.
			System.Drawing.RectangleF layoutRectangle = new System.Drawing.RectangleF(cellBounds.X + textOffset, centerY - sampleHeight / 2f - 0.5f, fittedSize.Width, fittedSize.Height);
			layoutRectangle.Height += 1f;
			using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(context.afbm().akvx()))
			{
				canvas.lpn(text, context.afbm().akvu(), textBrush, layoutRectangle, format);
			}
			// Single-row mode advances by the real key and text width plus the shared gap. Grid
			// mode advances by the fixed item width and wraps to the left margin after every
			// columns-th point.
			if (singleRowWidth <= width - BorderStyleFactory.CellPadding)
			{
				x += keySize.Width + textSize.Width;
				x += columnGap;
				continue;
			}
			x += itemWidth;
			x += columnGap;
			if (i % columns == 0)
			{
				x = context.afbm().bebl.X + BorderStyleFactory.CellPadding + columnGap / 2f;
				y += labelSize.Height;
				y += rowGap;
			}
		}
		canvas.lpn(state);
		format.Dispose();
	}

	/// <summary>
	/// Draws one key and label per data point when bebw() is false. It uses context-supplied
	/// padding, spacing and minimum row gaps instead of CellPadding, and keys sized by GetCellSize.
	/// Text is measured by ExportHelper.MeasureTextWithBounds. All items go on one row with evenly
	/// shared gaps when they fit; otherwise they form a grid whose rows are at least the context
	/// minimum apart.
	/// </summary>
	internal static void DrawItemContentSimple(Canvas canvas, LayoutContext2 context, ChartSeries3 series)
	{
		context.afbm().akvv();
		int itemCount = context.afbl(series);
		ChartContext chart = context.afbm().akvn();
		chart.addw();
		ItemCollection7 points = series.bwyn();
		ChartRenderer.aasc(canvas, context.afbm());
		float maxTextHeight = (float)chart.cdjc / 3f;
		System.Drawing.SizeF keySize = BorderStyleFactory.GetCellSize(context);
		int padding = context.afbu();
		int spacing = context.afbv();
		float minRowGap = context.afbz();
		float minWrappedRowGap = context.afca();
		int linesPerItem = 1;
		int width = context.afbm().bebl.Width;
		int height = context.afbm().bebl.Height;
		float columnGap = 0f;
		float rowGap = 0f;
		System.Drawing.SizeF labelSize = System.Drawing.SizeF.Empty;
		int itemWidth = 0;
		System.Drawing.SizeF textBounds = System.Drawing.SizeF.Empty;
		System.Drawing.SizeF rowSize = BorderStyleFactory.MeasureRowWidth(canvas, context, series);
		// Single-row test: one key per item plus MeasureRowWidth's total, which already includes 2
		// * spacing per label.
		int singleRowWidth = (int)(keySize.Width * (float)itemCount + rowSize.Width);
		bool singleRow = false;
		int columns;
		int rows;
		if (singleRowWidth <= width - padding)
		{
			columns = itemCount;
			rows = 1;
			// Each of the itemCount items gets an equal share of the spare width, and the row gap
			// is the spare height beyond one afbt() row.
			columnGap = (float)(width - padding - singleRowWidth) / (float)columns;
			rowGap = (float)(height - context.afbt() * rows) / (float)rows;
			singleRow = true;
		}
		else
		{
			// Grid case: the available width drops the padding and one spacing. Each item is key +
			// widest wrapped label + spacing on both sides, so a 10-pixel key, a 60-pixel label
			// and spacing 3 give a 76-pixel item.
			int availableWidth = context.afbm().bebl.Width - padding - spacing;
			int textWidth = availableWidth - (int)keySize.Width;
			textBounds = new System.Drawing.SizeF(textWidth, maxTextHeight);
			labelSize = BorderStyleFactory.MeasureRowsWithSize(canvas, context, series, textBounds);
			itemWidth = (int)(keySize.Width + labelSize.Width + (float)(2 * spacing));
			if ((columns = ExportHelper.FloorToInt((double)((float)availableWidth / (float)itemWidth))) < 1)
			{
				columns = 1;
			}
			rows = ExportHelper.CeilingToInt((double)((float)itemCount / (float)columns));
			columnGap = (float)(availableWidth - itemWidth * columns) / (float)columns;
			rowGap = (float)(height - labelSize.Height * rows) / rows;
			// Number of text lines per item, rounded up from label height over the line height
			// beci(). A 30-pixel label with beci() of 14 counts as 3 lines.
			linesPerItem = ExportHelper.CeilingToInt((double)(labelSize.Height / context.afbm().beci()));
		}
		if (columnGap < 0f)
		{
			columnGap = 0f;
		}
		// Multi-line labels get the wrapped minimum row gap from afca(); single-line labels get
		// afbz(). The clamp applies in single-row mode too, where linesPerItem stays 1.
		if (linesPerItem > 1)
		{
			if (rowGap < minWrappedRowGap)
			{
				rowGap = minWrappedRowGap;
			}
		}
		else if (rowGap < minRowGap)
		{
			rowGap = minRowGap;
		}
		float x = context.afbm().bebl.X;
		float y = context.afbm().bebl.Y;
		x += (float)padding;
		x += columnGap / 2f;
		// y is shifted by half the gap only when the gap is positive after the clamps.
		// DrawTextRows and DrawItems use the absolute value instead.
		if (rowGap > 0f)
		{
			y += rowGap / 2f;
		}
		System.Drawing.Drawing2D.GraphicsState state = canvas.lpx();
		canvas.lpz();
		canvas.lpr(context.afbm().bebl);
		System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
		ArrayList labels;
		if (series.bwyy() == AxisGroup.Secondary)
		{
			labels = chart.axnq().azfl();
		}
		else
		{
			labels = chart.axnq().azfm();
		}
		for (int i = 1; i <= points.Count; i++)
		{
			if (context.afbl(i - 1))
			{
				continue;
			}
			// Only the top of a row is tested against the body bottom, so a row that starts inside
			// the body is drawn even if it extends below it.
			if (y > (float)context.afbm().bebl.Bottom)
			{
				break;
			}
			System.Drawing.RectangleF keyBounds = new System.Drawing.RectangleF(x, y, keySize.Width, keySize.Height);
			BorderStyleFactory.DrawItemAt(canvas, keyBounds, series, i - 1);
			string text = i.ToString();
			if (i - 1 < labels.Count)
			{
				text = BorderStyleFactory.FormatItemText(chart, (StyleNode)labels[i - 1], chart.aded());
			}
			else if (labels.Count != 0)
			{
				text = StringPool.Lookup(-187746057);
			}
			System.Drawing.PointF textPoint = new System.Drawing.PointF(x + keySize.Width + (float)spacing, y);
			if (!singleRow)
			{
				// Grid labels are drawn into the wrap bounds used for measuring, rounded up, not
				// into their measured size, so the wrapping matches the measurement.
				float cellWidth = ExportHelper.CeilingToInt((double)textBounds.Width);
				float cellHeight = ExportHelper.CeilingToInt((double)textBounds.Height);
				System.Drawing.RectangleF textRectangle = new System.Drawing.RectangleF(textPoint.X, textPoint.Y, cellWidth, cellHeight);
				using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(context.afbm().akvx()))
				{
					canvas.lpn(text, context.afbm().akvu(), textBrush, textRectangle, format);
				}
				x += itemWidth;
				x += columnGap;
				if (i % columns == 0)
				{
					x = context.afbm().bebl.X + (float)padding + columnGap / 2f;
					y += labelSize.Height;
					y += rowGap;
				}
				continue;
			}
			using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(context.afbm().akvx()))
			{
				canvas.lpn(text, context.afbm().akvu(), textBrush, textPoint.X, textPoint.Y, format);
			}
			// The single-row advance re-measures the drawn text in the body size and adds 2 *
			// spacing. That is the same per-label allowance MeasureRowWidth used when testing
			// whether the row fits.
			System.Drawing.SizeF textSize = ExportHelper.MeasureTextWithBounds(canvas, chart.rno(), text, context.afbm().akvu(), ImageTextHelper.ToSizeF(context.afbm().bebl.Size));
			x += keySize.Width + textSize.Width + (float)(2 * spacing);
			x += columnGap;
		}
		canvas.lpn(state);
	}

	/// <summary>
	/// Draws keys and labels for the context's run collection, where each run supplies its own
	/// text, font and colour and flagged runs are skipped. Sizes come from GetMinimumSize and the
	/// MeasureSegments pair. The layout is one row when everything fits, otherwise a grid whose
	/// column count is balanced against its row count. Keys are drawn from series by run index.
	/// </summary>
	internal static void DrawTextRows(Canvas canvas, LayoutContext2 context, ChartSeries3 series)
	{
		context.afbm().akvv();
		RunCollection runs = context.afbp();
		// Only unflagged runs count, which matches the runs MeasureSegments and MeasureSegmentsMax
		// measure.
		int itemCount = context.afbp().CountUnflagged();
		ChartContext chart = context.afbl();
		ChartRenderer.aasc(canvas, context.afbm());
		float maxTextHeight = (float)chart.cdjc / 3f;
		System.Drawing.SizeF keySize = BorderStyleFactory.GetMinimumSize(canvas, context);
		int padding = context.afbu();
		int spacing = context.afbv();
		float minRowGap = context.afbz();
		float minWrappedRowGap = context.afca();
		int linesPerItem = 1;
		int width = context.afbm().bebl.Width;
		int height = context.afbm().bebl.Height;
		float columnGap = 0f;
		float rowGap = 0f;
		System.Drawing.SizeF labelSize = System.Drawing.SizeF.Empty;
		int itemWidth = 0;
		System.Drawing.SizeF textBounds = System.Drawing.SizeF.Empty;
		System.Drawing.SizeF rowSize = BorderStyleFactory.MeasureSegments(canvas, context, new System.Drawing.SizeF(chart.cdjb, chart.cdjc));
		int singleRowWidth = (int)(keySize.Width * (float)itemCount + rowSize.Width);
		bool singleRow = false;
		int columns;
		int rows;
		if (singleRowWidth <= width - padding)
		{
			columns = itemCount;
			rows = 1;
			columnGap = (float)(width - padding - singleRowWidth) / (float)columns;
			rowGap = (float)(height - context.afbt() * rows) / (float)rows;
			singleRow = true;
		}
		else
		{
			int availableWidth = context.afbm().bebl.Width - padding;
			int textWidth = availableWidth - (int)keySize.Width;
			textBounds = new System.Drawing.SizeF(textWidth, maxTextHeight);
			labelSize = BorderStyleFactory.MeasureSegmentsMax(canvas, context, textBounds);
			itemWidth = (int)(keySize.Width + labelSize.Width);
			// A zero item width would divide by zero, so it falls back to one column.
			columns = (itemWidth != 0) ? ExportHelper.FloorToInt((double)((float)availableWidth / (float)itemWidth)) : 1;
			if (columns < 1)
			{
				columns = 1;
			}
			rows = ExportHelper.CeilingToInt((double)((float)itemCount / (float)columns));
			// Balancing: when a grid needs several rows but has more columns than rows, the
			// columns shrink to the fewest that keep the same row count. With 7 items and 5
			// columns, rows is 2 and columns become ceil(7 / 2) = 4. rows itself is not
			// recomputed.
			if (rows > 1 && columns > rows)
			{
				int balancedColumns = (int)Math.Ceiling((double)((float)itemCount / (float)rows));
				if (balancedColumns < columns)
				{
					columns = balancedColumns;
				}
			}
			columnGap = (float)(availableWidth - itemWidth * columns) / (float)columns;
			rowGap = (float)(height - labelSize.Height * rows) / (float)rows;
			linesPerItem = ExportHelper.CeilingToInt((double)(labelSize.Height / context.afbm().beci()));
		}
		if (columnGap < 0f)
		{
			columnGap = 0f;
		}
		if (linesPerItem > 1)
		{
			if (rowGap < minWrappedRowGap)
			{
				rowGap = minWrappedRowGap;
			}
		}
		else if (rowGap < minRowGap)
		{
			rowGap = minRowGap;
		}
		float x = context.afbm().bebl.X;
		float y = context.afbm().bebl.Y;
		x += (float)padding;
		x += columnGap / 2f;
		// Taking the absolute value means a negative gap still pushes the first row down by half
		// its size.
		y += (float)Math.Abs(rowGap) / 2f;
		System.Drawing.Drawing2D.GraphicsState state = canvas.lpx();
		canvas.lpz();
		canvas.lpr(context.afbm().bebl);
		System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
		int drawn = 0;
		for (int i = 0; i < runs.Count; i++)
		{
			LayoutItem item = runs[i];
			if (item.bswc())
			{
				continue;
			}
			if (y > (float)context.afbm().bebl.Bottom)
			{
				break;
			}
			System.Drawing.RectangleF keyBounds = new System.Drawing.RectangleF(x, y, keySize.Width, keySize.Height);
			// The key index is the run's position in the full collection, flagged runs included,
			// not the count of items drawn so far.
			BorderStyleFactory.DrawItemAt(canvas, keyBounds, series, i);
			string text = item.bswf();
			System.Drawing.PointF textPoint = new System.Drawing.PointF(x + keySize.Width + (float)spacing, y);
			if (!singleRow)
			{
				float cellWidth = ExportHelper.CeilingToInt((double)textBounds.Width);
				float cellHeight = ExportHelper.CeilingToInt((double)textBounds.Height);
				System.Drawing.RectangleF textRectangle = new System.Drawing.RectangleF(textPoint.X, textPoint.Y, cellWidth, cellHeight);
				// Grid text uses the run's own font ssf() and colour ssi(). The single-row advance
				// below measures with the block font akvu() instead.
				using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(item.ssi()))
				{
					canvas.lpn(text, item.ssf(), textBrush, textRectangle, format);
				}
				x += itemWidth;
				x += columnGap;
				// Only shown items are counted, so the row ends after every columns-th shown item.
				if (++drawn % columns == 0)
				{
					x = context.afbm().bebl.X + (float)padding + columnGap / 2f;
					y += labelSize.Height;
					y += rowGap;
				}
				continue;
			}
			using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(item.ssi()))
			{
				canvas.lpn(text, item.ssf(), textBrush, textPoint.X, textPoint.Y, format);
			}
			// The measuring bounds get a height of at least beci() + 1, rounded, so the bounds
			// passed to the measurement are never shorter than one line plus a pixel.
			Size bodySize = context.afbm().bebl.Size;
			if (bodySize.Height < context.afbm().beci())
			{
				bodySize.Height = ExportHelper.RoundToInt((double)(context.afbm().beci() + 1f));
			}
			System.Drawing.SizeF textSize = ExportHelper.MeasureTextWithBounds(canvas, chart.rno(), text, context.afbm().akvu(), ImageTextHelper.ToSizeF(bodySize));
			x += keySize.Width + textSize.Width + (float)(2 * spacing);
			x += columnGap;
		}
		canvas.lpn(state);
	}

	/// <summary>
	/// Draws the key for one data point, falling back to the series's bwyb() point when GetItem
	/// returns null. With bwzp() true it draws a square of side series.bwyd().axnp().afbw(), filled
	/// from the point's bxpa() and outlined from bxpb(). Otherwise it follows DrawItemMarker's box
	/// or line-and-marker rules, but with the point's fill, outline and marker style, and without
	/// handing the marker size to the series style.
	/// </summary>
	internal static void DrawItemAt(Canvas canvas, System.Drawing.RectangleF bounds, ChartSeries3 series, int index)
	{
		ChartType2 chartType = series.knr();
		series.bwyd().axnx(series.kpt()).cbfp(series.bwzc());
		DataPoint2 point = series.bwyn().GetItem(index);
		if (point == null)
		{
			point = series.bwyb();
		}
		if (series.bwzp())
		{
			float side = series.bwyd().axnp().afbw();
			System.Drawing.RectangleF rect = new System.Drawing.RectangleF(bounds.X, bounds.Y + (bounds.Height - side) / 2f, side, side);
			using (System.Drawing.Brush brush = BrushFactory.bvjk(point.bxpa(), rect))
			{
				canvas.lpn(brush, rect);
			}
			// The pen is disposed in the finally block, and only when it is non-null.
			OutlinePen pen = ShapeDrawing2.aibm(point.bxpb());
			try
			{
				canvas.lpn(pen, rect);
			}
			finally
			{
				if (pen != null)
				{
					((System.IDisposable)pen).Dispose();
				}
			}
			return;
		}
		if (BorderStyleFactory.UsesBoxKey(chartType))
		{
			float side = bounds.Width;
			System.Drawing.RectangleF box = new System.Drawing.RectangleF(bounds.X, bounds.Y + bounds.Height / 2f - side / 2f, side, side);
			box = ExportHelper.RoundRectangle(box);
			BrushFactory.bvjk(canvas, box, point.bxpa());
			ShapeDrawing2.FillRectangle(canvas, box, point.bxpb());
		}
		else
		{
			// The line is skipped for bubble types, so a Bubble key shows only its marker.
			if (series.bwyh().aedk() && series.knr() != ChartType2.Bubble && series.knr() != ChartType2.Bubble3D)
			{
				ShapeDrawing2.FillRegion(canvas, bounds.X, bounds.Y + bounds.Height / 2f, bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f, point.bxpb());
			}
			if (BorderStyleFactory.IsPrefixToken(chartType))
			{
				float centerX = bounds.X + bounds.Width / 2f;
				float centerY = bounds.Y + bounds.Height / 2f;
				float markerSize;
				if (series.bwyk().GetPosition() == 0)
				{
					markerSize = (float)bounds.Height * BorderStyleFactory.SpacingFactor;
				}
				else
				{
					int markerPixels = (int)(series.knc().GetPosition() * 72 / canvas.lqa());
					if ((float)markerPixels <= (float)bounds.Height * BorderStyleFactory.SpacingFactor)
					{
						markerSize = series.bwyk().GetPosition();
					}
					else
					{
						float ratio = markerPixels / series.bwyd().axnm().akvz();
						if (ratio > 1f)
						{
							ratio = 1f;
						}
						markerSize = (float)bounds.Height * BorderStyleFactory.SpacingFactor * (1f + ratio);
						markerSize = (int)((float)((float)markerSize * canvas.lqa() / 72f) + 0.5);
					}
				}
				// The marker uses the point's bxpc() style, and the computed size is passed
				// directly.
				BorderStyleFactory.DrawBullet(canvas, centerX, centerY, point.bxpc(), markerSize, true);
			}
		}
	}

	/// <summary>
	/// Returns the widest and the tallest per-point label, each measured wrapped and centred within
	/// bounds. The label-versus-point count test applies to the whole list: when labels exist but
	/// are fewer than the points, every point is measured as the pool string, and labels beyond the
	/// point count are ignored. With no labels, the 1-based point numbers are measured. A
	/// zero-width result is replaced by (0, afbt()).
	/// </summary>
	internal static System.Drawing.SizeF MeasureItemsWithSize(Canvas canvas, LayoutContext2 context, ChartSeries3 series, System.Drawing.SizeF bounds)
	{
		ChartContext chart = context.afbm().akvn();
		ItemCollection7 points = series.bwyn();
		System.Drawing.SizeF result = new System.Drawing.SizeF(0f, 0f);
		ArrayList labels;
		if (series.bwyy() == AxisGroup.Secondary)
		{
			labels = chart.axnq().azfl();
		}
		else
		{
			labels = chart.axnq().azfm();
		}
		if (labels.Count > 0)
		{
			for (int i = 0; i < points.Count; i++)
			{
				System.Drawing.SizeF size;
				if (labels.Count >= points.Count)
				{
					StyleNode label = (StyleNode)labels[i];
					string text = BorderStyleFactory.FormatItemText(chart, label, chart.aded());
					size = ImageTextHelper.ToSizeF(TextMeasurer3.MeasureWrapped(canvas, text, 0, context.afbm().akvu(), bounds, TextAlignment2.Center, TextAlignment2.Center, chart.rno()));
				}
				else
				{
					size = canvas.lpn(StringPool.Lookup(-187746057), context.afbm().akvu());
				}
				if (result.Width < size.Width)
				{
					result.Width = size.Width;
				}
				if (result.Height < size.Height)
				{
					result.Height = size.Height;
				}
			}
		}
		else
		{
			for (int j = 1; j <= points.Count; j++)
			{
				System.Drawing.SizeF size = ImageTextHelper.ToSizeF(TextMeasurer3.MeasureWrapped(canvas, j.ToString(), 0, context.afbm().akvu(), bounds, TextAlignment2.Center, TextAlignment2.Center, chart.rno()));
				if (result.Width < size.Width)
				{
					result.Width = size.Width;
				}
				if (result.Height < size.Height)
				{
					result.Height = size.Height;
				}
			}
		}
		if (result.Width == 0f)
		{
			return new System.Drawing.SizeF(0f, (float)context.afbt());
		}
		return result;
	}

	internal static string FormatItemText(ChartContext chart, StyleNode label, bool useDateSystem)
	{
		string caption = label.GetCaption();
		if (label.GetLocked())
		{
			System.DateTime dateTime = ExportHelper.ToDateTimeFromSerial(Convert.ToDouble(label.GetValue()), useDateSystem);
			return NumberFormatter.muo(chart.adex(), dateTime, caption, useDateSystem);
		}
		return NumberFormatter.muo(chart.adex(), label.GetValue(), caption);
	}

	/// <summary>
	/// Sums the unwrapped widths of all labels for the single-row test and keeps the tallest
	/// height. Unlike MeasureItemsWithSize, it loops over the labels rather than the points. So
	/// with fewer labels than points, it adds the pool string's width once per label.
	/// </summary>
	internal static System.Drawing.SizeF MeasureItemsWidth(Canvas canvas, LayoutContext2 context, ChartSeries3 series)
	{
		ChartContext chart = context.afbm().akvn();
		ItemCollection7 points = series.bwyn();
		System.Drawing.SizeF result = new System.Drawing.SizeF(0f, 0f);
		ArrayList labels;
		if (series.bwyy() == AxisGroup.Secondary)
		{
			labels = chart.axnq().azfl();
		}
		else
		{
			labels = chart.axnq().azfm();
		}
		if (labels.Count > 0)
		{
			for (int i = 0; i < labels.Count; i++)
			{
				string text;
				if (labels.Count >= points.Count)
				{
					StyleNode label = (StyleNode)labels[i];
					text = BorderStyleFactory.FormatItemText(chart, label, chart.aded());
				}
				else
				{
					text = StringPool.Lookup(-187746057);
				}
				System.Drawing.SizeF size = canvas.lpn(text, context.afbm().akvu());
				result.Width += size.Width;
				if (result.Height < size.Height)
				{
					result.Height = size.Height;
				}
			}
		}
		else
		{
			for (int j = 1; j <= points.Count; j++)
			{
				System.Drawing.SizeF size = canvas.lpn(j.ToString(), context.afbm().akvu());
				result.Width += size.Width;
				if (result.Height < size.Height)
				{
					result.Height = size.Height;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Key size derived from labels: the tallest label, wrapped within the chart width and a third
	/// of its cdjc height, gives the height, and 0.4 of that gives the width.
	/// </summary>
	internal static System.Drawing.SizeF MeasureMarkerSize(Canvas canvas, LayoutContext2 context, ChartSeries3 series)
	{
		System.Drawing.SizeF labelSize = BorderStyleFactory.MeasureItemsWithSize(canvas, context, series, new System.Drawing.SizeF((float)context.afbl().cdjb, (float)context.afbl().cdjc / 3f));
		float width = labelSize.Height * BorderStyleFactory.SpacingFactor;
		float height = labelSize.Height;
		System.Drawing.SizeF result = new System.Drawing.SizeF(width, height);
		return result;
	}

	/// <summary>
	/// Returns the block size for the run collection. When bebw() is false, the stored bech() size
	/// is returned untouched. Top, Bottom, and NotDocked without azhf() use a horizontal layout,
	/// one row or a grid capped at akvz() / 2 - 10. Every other alignment stacks the items in one
	/// column no wider than a third of the chart width.
	/// </summary>
	internal static System.Drawing.Size ComputeBoundsSize(Canvas canvas, LayoutContext2 context, ChartSeries3 series)
	{
		if (!context.afbm().bebw())
		{
			return context.afbm().bech();
		}
		int itemCount = context.afbp().CountUnflagged();
		int padding = context.afbu();
		int width;
		int height;
		if (context.azhj() == Alignment2.Top || context.azhj() == Alignment2.Bottom || (context.azhj() == Alignment2.NotDocked && !context.azhf()))
		{
			System.Drawing.SizeF bounds = new System.Drawing.SizeF((float)(context.afbl().cdjb - 20), (float)(context.afbl().adcq().akvz() / 2 - 10));
			System.Drawing.SizeF keySize = BorderStyleFactory.GetMinimumSize(canvas, context);
			System.Drawing.SizeF textSize = BorderStyleFactory.MeasureSegmentsMax(canvas, context, bounds);
			// Widths are truncated to int and then increased by 1, so 99.6 and 99.0 both become
			// 100.
			int itemWidth = (int)(keySize.Width + textSize.Width) + 1;
			int availableWidth = context.afbl().adcq().akvy() - 20 - padding;
			int columns;
			// Integer division gives whole columns, with at least one: 380 available pixels and
			// 120-pixel items give 3.
			if ((columns = availableWidth / itemWidth) == 0)
			{
				columns = 1;
			}
			System.Drawing.SizeF rowSize = BorderStyleFactory.MeasureSegments(canvas, context, bounds);
			int rowWidth = (int)(keySize.Width * (float)itemCount + rowSize.Width) + 1;
			// When every key and label fit side by side, the block is one row high plus padding
			// above and below.
			if (rowWidth <= availableWidth)
			{
				width = padding + rowWidth;
				height = (int)rowSize.Height + 2 * padding;
			}
			else
			{
				width = padding + columns * itemWidth;
				// Grid height is rows times the single-row height plus both paddings. With 10
				// items, 3 columns, 20-pixel rows and padding 5, that is 4 * 20 + 10 = 90.
				height = ExportHelper.CeilingToInt((double)((float)itemCount / (float)columns)) * (int)rowSize.Height + 2 * padding;
				int maxHeight = context.afbl().adcq().akvz() / 2 - 10;
				if (height > maxHeight)
				{
					int fittedHeight = 0;
					int shown = 0;
					// Adds one row per pass until the height passes maxHeight or every item is
					// covered. With 3 columns, 20-pixel rows, padding 5, 10 items and maxHeight
					// 70, the passes give 10, 30, 50 and 70; the loop then ends because shown is
					// 12, and 70 is kept. With maxHeight 60, the fourth pass gives 70, which is
					// reduced to 50.
					while (fittedHeight <= maxHeight && shown <= itemCount)
					{
						fittedHeight = ExportHelper.CeilingToInt((double)((float)shown / (float)columns)) * (int)rowSize.Height + 2 * padding;
						shown += columns;
					}
					// If the last height is within the limit, it is kept.
					// Otherwise the last row goes past the limit, so it is dropped and the legend
					// shows only the rows that fit.
					if (fittedHeight <= maxHeight)
					{
						height = fittedHeight;
					}
					else if (fittedHeight > maxHeight)
					{
						height = fittedHeight - (int)rowSize.Height;
					}
				}
			}
			// Final cap for either horizontal case at the chart's akvz() height minus 20.
			if (height > context.afbl().adcq().akvz() - 20)
			{
				height = context.afbl().adcq().akvz() - 20;
			}
		}
		else
		{
			// Vertical layout: one item per row, so the height is both paddings plus one text
			// height per item. 5 items 16 pixels tall with padding 5 give 16 + 10 + 64 = 90. Width
			// and height are then capped at a third of cdjb and at akvz() - 20.
			int maxHeight = context.afbl().adcq().akvz() - 20;
			int maxWidth = context.afbl().cdjb / 3;
			System.Drawing.SizeF bounds = new System.Drawing.SizeF((float)maxWidth, (float)maxHeight);
			System.Drawing.SizeF keySize = BorderStyleFactory.GetMinimumSize(canvas, context);
			System.Drawing.SizeF textSize = BorderStyleFactory.MeasureSegmentsMax(canvas, context, bounds);
			width = (int)((float)padding + keySize.Width + textSize.Width) + 1;
			height = (int)(textSize.Height + (float)(2 * padding) + (float)(itemCount - 1) * textSize.Height);
			if (width > maxWidth)
			{
				width = maxWidth;
			}
			if (height > maxHeight)
			{
				height = maxHeight;
			}
		}
		return new System.Drawing.Size(width, height);
	}

	/// <summary>
	/// Computes the block size, writes it into afbm().akvj, and places the block by alignment with
	/// a 10-pixel margin from the chart edge and an 8-pixel gap to the plot area. Docked alignments
	/// shrink the ref plotArea and adjust chart.axml to match. NotDocked places the block from
	/// stored relative coordinates and leaves both untouched. Returns the block's top-left corner.
	/// </summary>
	internal static System.Drawing.Point PlaceContent(Canvas canvas, LayoutContext2 context, ChartSeries3 series, ref System.Drawing.Rectangle plotArea)
	{
		int gap = 8;
		ChartContext chart = context.afbl();
		float X = 0f;
		float Y = 0f;
		System.Drawing.Size size = BorderStyleFactory.ComputeBoundsSize(canvas, context, series);
		int chartHeight = context.afbl().cdjc;
		int chartWidth = context.afbl().cdjb;
		int margin = 10;
		context.afbm().akvj.Size = size;
		switch (context.azhj())
		{
		// Bottom: centred horizontally, 10 pixels above the chart bottom. The plot area loses the
		// block height plus the gap, and axml is stretched or shrunk to end at the new plot
		// bottom.
		case Alignment2.Bottom:
			X = (float)(chartWidth - size.Width) / 2f;
			Y = (float)(chartHeight - margin - size.Height);
			plotArea.Height -= size.Height + gap;
			chart.axml.Height = plotArea.Bottom - chart.axml.Y;
			break;
		// Corner: right-aligned, and placed below axnv().atkt()'s rectangle plus the gap when
		// axnv().aixt() is true. The plot area always loses width, but it loses height too only
		// when it is more than twice as tall as the block.
		case Alignment2.Corner:
			X = (float)(chartWidth - margin - size.Width);
			if (context.afbl().axnv().aixt())
			{
				Y = (float)(margin + context.afbl().axnv().atkt().akvj.Height + gap);
			}
			else
			{
				Y = margin;
			}
			plotArea.Width -= size.Width + gap;
			if ((float)(size.Height * 2) < (float)plotArea.Height)
			{
				plotArea.Height -= size.Height + gap;
			}
			break;
		// Left: the plot area moves right by the block width plus the gap. If axml's left edge
		// then lies more than the gap left of the plot area, that edge moves right to plotArea.X -
		// gap, and axml's right edge stays in place.
		case Alignment2.Left:
			X = margin;
			Y = (float)(chartHeight - size.Height) / 2f;
			plotArea.X += size.Width + gap;
			plotArea.Width -= size.Width + gap;
			if (plotArea.X - gap - chart.axml.X > 0)
			{
				chart.axml.Width -= plotArea.X - gap - chart.axml.X;
				chart.axml.X = plotArea.X - gap;
			}
			break;
		// Right: vertically centred at the right margin. axml's right edge is set to the reduced
		// plot area's right edge.
		case Alignment2.Right:
			X = (float)(chartWidth - margin - size.Width);
			Y = (float)(chartHeight - size.Height) / 2f;
			plotArea.Width -= size.Width + gap;
			chart.axml.Width = plotArea.Right - chart.axml.X;
			break;
		// Top: placed below axnv().atkt()'s rectangle without testing aixt(), unlike Corner. The
		// plot area and axml tops move down the same way Left moves them right.
		case Alignment2.Top:
			X = (float)(chartWidth - size.Width) / 2f;
			Y = margin + context.afbl().axnv().atkt().akvj.Height + gap;
			plotArea.Y += size.Height + gap;
			plotArea.Height -= size.Height + gap;
			if (plotArea.Y - gap - chart.axml.Y > 0)
			{
				chart.axml.Height -= plotArea.Y - gap - chart.axml.Y;
				chart.axml.Y = plotArea.Y - gap;
			}
			break;
		// NotDocked: akwa() and akwb() are positions in 1/4000 of the chart width and height, so
		// akwa() of 1000 on an 800-pixel chart gives X 200. Nothing else is resized.
		case Alignment2.NotDocked:
			X = (float)context.afbm().akwa() * (float)context.afbl().cdjb / 4000f;
			Y = (float)context.afbm().akwb() * (float)context.afbl().cdjc / 4000f;
			context.afbm().akvj.X = (int)X;
			context.afbm().akvj.Y = (int)Y;
			context.afbm().akvj.Size = size;
			return new System.Drawing.Point(context.afbm().akvj.X, context.afbm().akvj.Y);
		}
		context.afbm().akvj.X = (int)X;
		context.afbm().akvj.Y = (int)Y;
		context.afbm().akvj.Size = size;
		return new System.Drawing.Point(context.afbm().akvj.X, context.afbm().akvj.Y);
	}

	/// <summary>
	/// Returns the widest and tallest label measured by ExportHelper.MeasureTextWithBounds within
	/// bounds. It applies the same whole-list rule as MeasureItemsWithSize when there are fewer
	/// labels than points. Unlike that method it has no fallback, so with no points the result is 0
	/// by 0.
	/// </summary>
	internal static System.Drawing.SizeF MeasureRowsWithSize(Canvas canvas, LayoutContext2 context, ChartSeries3 series, System.Drawing.SizeF bounds)
	{
		ChartContext chart = context.afbm().akvn();
		ItemCollection7 points = series.bwyn();
		System.Drawing.SizeF result = new System.Drawing.SizeF(0f, 0f);
		ArrayList labels;
		if (series.bwyy() == AxisGroup.Secondary)
		{
			labels = chart.axnq().azfl();
		}
		else
		{
			labels = chart.axnq().azfm();
		}
		if (labels.Count > 0)
		{
			for (int i = 0; i < points.Count; i++)
			{
				string text = string.Empty;
				if (labels.Count >= points.Count)
				{
					StyleNode label = (StyleNode)labels[i];
					text = BorderStyleFactory.FormatItemText(chart, label, chart.aded());
				}
				else
				{
					text = StringPool.Lookup(-187746057);
				}
				System.Drawing.SizeF size = ExportHelper.MeasureTextWithBounds(canvas, chart.rno(), text, context.afbm().akvu(), bounds);
				if (size.Width > result.Width)
				{
					result.Width = size.Width;
				}
				if (size.Height > result.Height)
				{
					result.Height = size.Height;
				}
			}
		}
		else
		{
			for (int j = 1; j <= points.Count; j++)
			{
				string text = j.ToString();
				System.Drawing.SizeF size = ExportHelper.MeasureTextWithBounds(canvas, chart.rno(), text, context.afbm().akvu(), bounds);
				if (size.Width > result.Width)
				{
					result.Width = size.Width;
				}
				if (size.Height > result.Height)
				{
					result.Height = size.Height;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the total row width of all labels, each measured in the body size and widened by 2 *
	/// spacing, together with the tallest height. Three labels 30, 40 and 50 wide with spacing 2
	/// total 132. As in MeasureItemsWidth, it walks the labels when any exist, and the point
	/// numbers only when there are none.
	/// </summary>
	internal static System.Drawing.SizeF MeasureRowWidth(Canvas canvas, LayoutContext2 context, ChartSeries3 series)
	{
		ChartContext chart = context.afbm().akvn();
		ItemCollection7 points = series.bwyn();
		int spacing = context.afbv();
		System.Drawing.SizeF result = new System.Drawing.SizeF(0f, 0f);
		ArrayList labels;
		if (series.bwyy() == AxisGroup.Secondary)
		{
			labels = chart.axnq().azfl();
		}
		else
		{
			labels = chart.axnq().azfm();
		}
		if (labels.Count > 0)
		{
			for (int i = 0; i < labels.Count; i++)
			{
				string text;
				if (labels.Count >= points.Count)
				{
					StyleNode label = (StyleNode)labels[i];
					text = BorderStyleFactory.FormatItemText(chart, label, chart.aded());
				}
				else
				{
					text = StringPool.Lookup(-187746057);
				}
				System.Drawing.SizeF size = ExportHelper.MeasureTextWithBounds(canvas, chart.rno(), text, context.afbm().akvu(), ImageTextHelper.ToSizeF(context.afbm().bebl.Size));
				size.Width += 2 * spacing;
				result.Width += size.Width;
				if (result.Height < size.Height)
				{
					result.Height = size.Height;
				}
			}
		}
		else
		{
			for (int j = 1; j <= points.Count; j++)
			{
				string text = j.ToString();
				System.Drawing.SizeF size = ExportHelper.MeasureTextWithBounds(canvas, chart.rno(), text, context.afbm().akvu(), ImageTextHelper.ToSizeF(context.afbm().bebl.Size));
				size.Width += 2 * spacing;
				result.Width += size.Width;
				if (result.Height < size.Height)
				{
					result.Height = size.Height;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Key size for DrawItemContentSimple: one pixel narrower than afbw(), and afbt() tall.
	/// </summary>
	internal static System.Drawing.SizeF GetCellSize(LayoutContext2 context)
	{
		return new System.Drawing.SizeF((float)context.afbw() - 1f, (float)context.afbt());
	}

	/// <summary>
	/// Places the block like PlaceContent, but sizes it with ComputeSize and also moves the Corner
	/// plot area down. For NotDocked it keeps the block inside the 0 to 4000 relative range,
	/// re-sizing it once with allowResize before clamping. Returns the top-left corner stored in
	/// afbm().akvj.
	/// </summary>
	internal static System.Drawing.Point PlaceContentWithScroll(Canvas canvas, LayoutContext2 context, ref System.Drawing.Rectangle plotArea)
	{
		int gap = 8;
		ChartContext chart = context.afbl();
		float X = 0f;
		float Y = 0f;
		System.Drawing.Size size = BorderStyleFactory.ComputeSize(canvas, context, false);
		int chartHeight = context.afbm().akvn().cdjc;
		int chartWidth = context.afbm().akvn().cdjb;
		int margin = 10;
		switch (context.azhj())
		{
		case Alignment2.Bottom:
			X = (float)(chartWidth - size.Width) / 2f;
			Y = (float)(chartHeight - margin - size.Height);
			plotArea.Height -= size.Height + gap;
			chart.axml.Height = plotArea.Bottom - chart.axml.Y;
			break;
		case Alignment2.Corner:
			X = (float)(chartWidth - margin - size.Width);
			if (context.afbm().akvn().axnv().aixt())
			{
				Y = (float)(margin + context.afbm().akvn().axnv().atkt().akvj.Height + gap);
			}
			else
			{
				Y = margin;
			}
			plotArea.Width -= size.Width + gap;
			// Unlike PlaceContent, Corner here also moves the plot top down by the block height
			// and gap when the plot is more than twice as tall as the block.
			if (plotArea.Height > size.Height * 2)
			{
				plotArea.Y += size.Height + gap;
				plotArea.Height -= size.Height + gap;
			}
			break;
		case Alignment2.Left:
			X = margin;
			Y = (float)(chartHeight - size.Height) / 2f;
			plotArea.X += size.Width + gap;
			plotArea.Width -= size.Width + gap;
			if (plotArea.X - gap - chart.axml.X > 0)
			{
				chart.axml.Width -= plotArea.X - gap - chart.axml.X;
				chart.axml.X = plotArea.X - gap;
			}
			break;
		case Alignment2.Right:
			X = (float)(chartWidth - margin - size.Width);
			Y = (float)(chartHeight - size.Height) / 2f;
			plotArea.Width -= size.Width + gap;
			chart.axml.Width = plotArea.Right - chart.axml.X;
			break;
		case Alignment2.Top:
			X = (float)(chartWidth - size.Width) / 2f;
			Y = margin + context.afbm().akvn().axnv().atkt().akvj.Height + gap;
			plotArea.Y += size.Height + gap;
			plotArea.Height -= size.Height + gap;
			if (plotArea.Y - gap - chart.axml.Y > 0)
			{
				chart.axml.Height -= plotArea.Y - gap - chart.axml.Y;
				chart.axml.Y = plotArea.Y - gap;
			}
			break;
		case Alignment2.NotDocked:
		{
			// Block size in 1/4000 of the chart width and height less 10, with int truncation. 200
			// pixels on an 810-pixel chart gives 4000 * 200 / 800 = 1000.
			int relativeWidth = 4000 * size.Width / (context.afbl().cdjb - 10);
			int relativeHeight = 4000 * size.Height / (context.afbl().cdjc - 10);
			// Only horizontal overflow triggers the re-size with allowResize. After it, both
			// coordinates are clamped so the block ends at or before 4000 and starts at or after
			// 0; akwa() of 3500 with a relative width of 1000 becomes 3000. A block whose height
			// alone overflows is not clamped.
			if (context.afbm().akwa() + relativeWidth > 4000)
			{
				size = BorderStyleFactory.ComputeSize(canvas, context, true);
				relativeWidth = 4000 * size.Width / (context.afbl().cdjb - 10);
				relativeHeight = 4000 * size.Height / (context.afbl().cdjc - 10);
				if (context.afbm().akwa() + relativeWidth > 4000)
				{
					context.afbm().akvv(4000 - relativeWidth);
				}
				if (context.afbm().akwa() < 0)
				{
					context.afbm().akvv(0);
				}
				if (context.afbm().akwb() + relativeHeight > 4000)
				{
					context.afbm().akwc(4000 - relativeHeight);
				}
				if (context.afbm().akwb() < 0)
				{
					context.afbm().akwc(0);
				}
			}
			// The final position comes from becf() and becg(). A stored width becd() larger than
			// the new size centres the block within it, so becd() of 300 and a width of 200 shift
			// X by 50.
			X = context.afbm().becf();
			Y = context.afbm().becg();
			int currentWidth = context.afbm().becd();
			if (currentWidth > size.Width)
			{
				X += (float)(currentWidth - size.Width) / 2f;
			}
			context.afbm().akvj.X = (int)X;
			context.afbm().akvj.Y = (int)Y;
			context.afbm().akvj.Size = size;
			return new System.Drawing.Point(context.afbm().akvj.X, context.afbm().akvj.Y);
		}
		}
		context.afbm().akvj.X = (int)X;
		context.afbm().akvj.Y = (int)Y;
		context.afbm().akvj.Size = size;
		return new System.Drawing.Point(context.afbm().akvj.X, context.afbm().akvj.Y);
	}

	/// <summary>
	/// Returns the block size for the run collection and calls context.afbl(bool): false for a
	/// multi-column or single-row horizontal layout, true for a one-column layout. With bebw()
	/// false it keeps bech() and only tests whether two items fit across it. For NotDocked with
	/// allowResize, it may call azhg(true) before the alignment branch reads azhf().
	/// </summary>
	internal static System.Drawing.Size ComputeSize(Canvas canvas, LayoutContext2 context, bool allowResize)
	{
		System.Drawing.SizeF keySize = BorderStyleFactory.GetMinimumSize(canvas, context);
		if (!context.afbm().bebw())
		{
			System.Drawing.Size result = context.afbm().bech();
			System.Drawing.SizeF textSize = BorderStyleFactory.MeasureSegmentsMax(canvas, context, new System.Drawing.SizeF((float)context.afbm().akvn().cdjb, (float)context.afbm().akvn().cdjc));
			int itemWidth = ExportHelper.CeilingToInt((double)(keySize.Width + textSize.Width));
			// At least two whole items across the stored width selects false: 300 pixels wide with
			// 120-pixel items gives 2.
			if (ExportHelper.FloorToInt((double)((float)result.Width / (float)itemWidth)) >= 2)
			{
				context.afbl(false);
			}
			else
			{
				context.afbl(true);
			}
			return result;
		}
		if (context.azhj() == Alignment2.NotDocked)
		{
			int maxHeight = context.afbm().akvn().adcq().akvz() - 20;
			int maxTextWidth = ExportHelper.FloorToInt((double)(context.afbm().akvn().cdjb / 3 - context.afbu() - keySize.Width));
			System.Drawing.SizeF bounds = new System.Drawing.SizeF((float)maxTextWidth, (float)maxHeight);
			System.Drawing.SizeF textSize = BorderStyleFactory.MeasureSegmentsMax(canvas, context, bounds);
			int columnWidth = ExportHelper.CeilingToInt((double)(context.afbu() + keySize.Width + textSize.Width));
			int currentWidth = context.afbm().becd();
			System.Drawing.SizeF rowSize = BorderStyleFactory.MeasureSegments(canvas, context, bounds);
			int rowWidth = ExportHelper.CeilingToInt((double)(keySize.Width * context.afbp().CountUnflagged() + rowSize.Width));
			if (allowResize)
			{
				// azhg(true) is called only when the one-row width exceeds the current width
				// becd() and becd() is under one and a half column widths. With 100-pixel columns,
				// a current width of 140 qualifies and 160 does not.
				if (rowWidth > currentWidth && currentWidth < 3 * columnWidth / 2)
				{
					context.azhg(true);
				}
			}
		}
		int padding = context.afbu();
		int spacing = context.afbv();
		int itemCount = context.afbp().CountUnflagged();
		int width;
		int height;
		if (context.azhj() == Alignment2.Top || context.azhj() == Alignment2.Bottom || (context.azhj() == Alignment2.NotDocked && !context.azhf()))
		{
			System.Drawing.SizeF bounds = new System.Drawing.SizeF((float)(context.afbm().akvn().cdjb - 20), (float)(context.afbm().akvn().adcq().akvz() / 2 - 10));
			System.Drawing.SizeF textSize = BorderStyleFactory.MeasureSegmentsMax(canvas, context, bounds);
			int itemWidth = ExportHelper.CeilingToInt((double)(keySize.Width + textSize.Width));
			// The available width is the rounded bound width minus padding. Columns come from
			// integer division, with at least 1.
			int availableWidth = ExportHelper.RoundToInt((double)bounds.Width) - padding;
			int columns;
			if ((columns = availableWidth / itemWidth) == 0)
			{
				columns = 1;
			}
			System.Drawing.SizeF rowSize = BorderStyleFactory.MeasureSegments(canvas, context, bounds);
			int rowWidth = ExportHelper.CeilingToInt((double)(keySize.Width * (float)itemCount + rowSize.Width));
			// One row: the width includes the padding and one spacing, and the height is the
			// tallest text plus padding above and below.
			if (rowWidth <= availableWidth)
			{
				context.afbl(false);
				width = padding + rowWidth + spacing;
				height = ExportHelper.CeilingToInt((double)(rowSize.Height + (float)(2 * padding)));
			}
			else
			{
				// A single-column grid leaves the earlier afbl() setting as it was.
				if (columns > 1)
				{
					context.afbl(false);
				}
				width = padding + columns * itemWidth + spacing;
				// Each grid row is the text height rounded up plus spacing. 10 items in 3 columns
				// with 16-pixel text, spacing 4 and padding 5 give 4 * 20 + 10 = 90.
				height = ExportHelper.CeilingToInt((double)((float)itemCount / (float)columns)) * (ExportHelper.CeilingToInt((double)textSize.Height) + spacing) + 2 * padding;
				int maxHeight = context.afbm().akvn().adcq().akvz() / 2 - 10;
				if (height > maxHeight)
				{
					int fittedHeight = 0;
					int shown = 0;
					// The loop matches ComputeBoundsSize, but the choice after it keeps the last
					// height whenever the loop ended with shown at or past itemCount, and removes
					// a row only otherwise. With 3 columns, 20-pixel rows, padding 5, 10 items and
					// maxHeight 60, the passes give 10, 30, 50 and 70. shown is then 12, so 70 is
					// kept and only the akvz() - 20 cap below limits it.
					while (fittedHeight <= maxHeight && shown <= itemCount)
					{
						fittedHeight = ExportHelper.CeilingToInt((double)((float)shown / (float)columns)) * (ExportHelper.CeilingToInt((double)textSize.Height) + spacing) + 2 * padding;
						shown += columns;
					}
					if (shown >= itemCount || fittedHeight == maxHeight)
					{
						height = fittedHeight;
					}
					else if (fittedHeight > maxHeight)
					{
						height = fittedHeight - (ExportHelper.CeilingToInt((double)textSize.Height) + spacing);
					}
				}
			}
			if (height > context.afbm().akvn().adcq().akvz() - 20)
			{
				height = context.afbm().akvn().adcq().akvz() - 20;
			}
		}
		else
		{
			// The vertical layout always calls afbl(true) and wraps text within a third of the
			// chart width, less padding and key. The height is the padding plus each item's text
			// height and spacing: 5 items at 16 pixels with spacing 4 and padding 5 give 105.
			context.afbl(true);
			int maxHeight = context.afbm().akvn().adcq().akvz() - 20;
			int maxWidth = context.afbm().akvn().cdjb / 3;
			int maxTextWidth = ExportHelper.FloorToInt((double)((float)(maxWidth - padding) - keySize.Width));
			System.Drawing.SizeF bounds = new System.Drawing.SizeF((float)maxTextWidth, (float)maxHeight);
			System.Drawing.SizeF textSize = BorderStyleFactory.MeasureSegmentsMax(canvas, context, bounds);
			width = ExportHelper.CeilingToInt((double)((float)padding + keySize.Width + textSize.Width));
			height = ExportHelper.CeilingToInt((double)((float)padding + (float)itemCount * (textSize.Height + (float)spacing)));
			if (width > maxWidth)
			{
				width = maxWidth;
			}
			if (height > maxHeight)
			{
				height = maxHeight;
			}
		}
		return new System.Drawing.Size(width, height);
	}

	/// <summary>
	/// Sums, over unflagged runs only, each text's width measured in its own font within bounds
	/// plus 2 * spacing, and keeps the tallest height. The layout methods compare this one-row
	/// width with the available width.
	/// </summary>
	internal static System.Drawing.SizeF MeasureSegments(Canvas canvas, LayoutContext2 context, System.Drawing.SizeF bounds)
	{
		ChartContext chart = context.afbm().akvn();
		RunCollection runs = context.afbp();
		int spacing = context.afbv();
		System.Drawing.SizeF result = new System.Drawing.SizeF(0f, 0f);
		for (int i = 0; i < runs.Count; i++)
		{
			string text = runs[i].bswf();
			if (runs[i].bswc())
			{
				continue;
			}
			System.Drawing.SizeF size = ExportHelper.MeasureTextWithBounds(canvas, chart.rno(), text, runs[i].ssf(), bounds);
			size.Width += 2 * spacing;
			result.Width += size.Width;
			if (result.Height < size.Height)
			{
				result.Height = size.Height;
			}
		}
		return result;
	}

	/// <summary>
	/// Key size: afbw() wide and one line (beci()) tall, unless the runs report HasMixedEdge(), in
	/// which case the context's afby() size is used.
	/// </summary>
	internal static System.Drawing.SizeF GetMinimumSize(Canvas canvas, LayoutContext2 context)
	{
		if (!context.afbp().HasMixedEdge())
		{
			return new System.Drawing.SizeF((float)context.afbw(), context.afbm().beci());
		}
		return context.afby();
	}

	/// <summary>
	/// Returns the widest and tallest single run over unflagged runs, with the width including 2 *
	/// spacing. This is the grid item size.
	/// </summary>
	internal static System.Drawing.SizeF MeasureSegmentsMax(Canvas canvas, LayoutContext2 context, System.Drawing.SizeF bounds)
	{
		ChartContext chart = context.afbl();
		RunCollection runs = context.afbp();
		int spacing = context.afbv();
		System.Drawing.SizeF result = new System.Drawing.SizeF(0f, 0f);
		for (int i = 0; i < runs.Count; i++)
		{
			LayoutItem item = runs[i];
			if (item.bswc())
			{
				continue;
			}
			System.Drawing.SizeF size = ExportHelper.MeasureTextWithBounds(canvas, chart.rno(), item.bswf(), runs[i].ssf(), bounds);
			size.Width += 2 * spacing;
			if (result.Width < size.Width)
			{
				result.Width = size.Width;
			}
			if (result.Height < size.Height)
			{
				result.Height = size.Height;
			}
		}
		return result;
	}

	/// <summary>
	/// Draws the block for an ordered list of runs built by BuildOrder from afbs() and the two
	/// order flags. It first centres the body inside the stored size when the flags allow, and
	/// paints the background and border unless becc() is set. It then lays items out as
	/// DrawTextRows does, adding a vertical offset for runs whose bswd() reports yey() or yez().
	/// Keys come from DrawSegment.
	/// </summary>
	internal static void DrawItems(Canvas canvas, LayoutContext2 context, bool orderByColumn, bool reverseOrder, ChartSeries3 series)
	{
		context.afbm().akvv();
		System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(context.afbm().bebl.X, context.afbm().bebl.Y, context.afbm().bebl.Width, context.afbm().bebl.Height);
		// Centring applies only when bebt() and bebu() are false and bebw() is true. Stored becd()
		// and bece() sizes larger than the body shift it by half the difference, so 300 against
		// 200 moves X by 50.
		if (!context.afbm().bebt() && !context.afbm().bebu() && context.afbm().bebw())
		{
			int currentWidth = context.afbm().becd();
			if (currentWidth > context.afbm().bebl.Width)
			{
				bounds.X += (currentWidth - context.afbm().bebl.Width) / 2;
			}
			int currentHeight = context.afbm().bece();
			if (currentHeight > context.afbm().bebl.Height)
			{
				bounds.Y += (currentHeight - context.afbm().bebl.Height) / 2;
			}
		}
		ArrayList items = context.afbp().BuildOrder(context.afbs(), orderByColumn, reverseOrder);
		// Every list entry counts; unlike DrawTextRows, the loop has no per-item bswc() test.
		int itemCount = items.Count;
		ChartContext chart = context.afbl();
		// Background and border are drawn before the state is saved below, so the lpz() and lpr()
		// setup for the items does not apply to them.
		if (!context.afbm().becc())
		{
			using (System.Drawing.Brush brush = BrushFactory.bvjk(context.afbm().akvq(), ImageTextHelper.ToRectangleF(bounds)))
			{
				canvas.lpo(brush, bounds);
			}
			if (context.afbm().akvs().aedl())
			{
				ShapeDrawing2.FillIntRectangle(canvas, bounds, context.afbm().akvs());
			}
		}
		float maxTextHeight = (float)chart.cdjc / 3f;
		System.Drawing.SizeF keySize = BorderStyleFactory.GetMinimumSize(canvas, context);
		int padding = context.afbu();
		int spacing = context.afbv();
		float minRowGap = context.afbz();
		float minWrappedRowGap = context.afca();
		int linesPerItem = 1;
		int width = bounds.Width;
		int height = bounds.Height;
		float columnGap = 0f;
		float rowGap = 0f;
		System.Drawing.SizeF labelSize = System.Drawing.SizeF.Empty;
		int itemWidth = 0;
		System.Drawing.SizeF textBounds = System.Drawing.SizeF.Empty;
		System.Drawing.SizeF rowSize = BorderStyleFactory.MeasureSegments(canvas, context, new System.Drawing.SizeF((float)chart.cdjb, (float)chart.cdjc));
		int singleRowWidth = (int)(keySize.Width * (float)itemCount + rowSize.Width);
		bool singleRow = false;
		int columns;
		int rows;
		if (singleRowWidth <= width - padding)
		{
			columns = itemCount;
			rows = 1;
			columnGap = (float)(width - padding - singleRowWidth) / (float)columns;
			rowGap = (float)(height - context.afbt() * rows) / (float)rows;
			singleRow = true;
		}
		else
		{
			int availableWidth = bounds.Width - padding;
			int textWidth = availableWidth - (int)keySize.Width;
			textBounds = new System.Drawing.SizeF(textWidth, maxTextHeight);
			labelSize = BorderStyleFactory.MeasureSegmentsMax(canvas, context, textBounds);
			itemWidth = (int)(keySize.Width + labelSize.Width);
			columns = (itemWidth != 0) ? ExportHelper.FloorToInt((double)((float)availableWidth / (float)itemWidth)) : 1;
			if (columns < 1)
			{
				columns = 1;
			}
			rows = ExportHelper.CeilingToInt((double)((float)itemCount / (float)columns));
			if (rows > 1 && columns > rows)
			{
				int balancedColumns = (int)Math.Ceiling((double)((float)itemCount / (float)rows));
				if (balancedColumns < columns)
				{
					columns = balancedColumns;
				}
			}
			columnGap = (float)(availableWidth - itemWidth * columns) / (float)columns;
			rowGap = (float)(height - labelSize.Height * rows) / (float)rows;
			linesPerItem = ExportHelper.CeilingToInt((double)(labelSize.Height / context.afbm().beci()));
		}
		if (columnGap < 0f)
		{
			columnGap = 0f;
		}
		if (linesPerItem > 1)
		{
			if (rowGap < minWrappedRowGap)
			{
				rowGap = minWrappedRowGap;
			}
		}
		else if (rowGap < minRowGap)
		{
			rowGap = minRowGap;
		}
		float x = bounds.X;
		float y = bounds.Y;
		x += (float)padding;
		x += columnGap / 2f;
		y += (float)Math.Abs(rowGap) / 2f;
		System.Drawing.Drawing2D.GraphicsState state = canvas.lpx();
		canvas.lpz();
		canvas.lpr(bounds);
		System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
		for (int i = 0; i < items.Count; i++)
		{
			LayoutItem item = (LayoutItem)items[i];
			if ((float)y > (float)bounds.Bottom)
			{
				break;
			}
			System.Drawing.RectangleF keyBounds = new System.Drawing.RectangleF(x, y, keySize.Width, keySize.Height);
			BorderStyleFactory.DrawSegment(canvas, context, keyBounds, item);
			string text = item.bswf();
			System.Drawing.PointF textPoint = new System.Drawing.PointF(x + keySize.Width + (float)spacing, (float)y);
			// Shifted text: the base font ssh() gives a baseline from the run's top, using its
			// size from canvas.lpo().nus() rounded up and the family's ascent and line spacing
			// scaled by size over em height. The drawn font ssf() is placed so its ascent ends one
			// pixel above that baseline, then raised by yfa() percent of the base size. A 12-pixel
			// base with yfa() of 30 raises it 3.6 pixels, and a negative yfa() lowers it.
			if (item.bswd().yey() || item.bswd().yez())
			{
				Font baseFont = item.ssh();
				float baseSize = (float)Math.Ceiling((double)canvas.lpo().nus(baseFont));
				float baseAscent = baseSize * baseFont.FontFamily.GetCellAscent(baseFont.Style) / baseFont.FontFamily.GetEmHeight(baseFont.Style);
				float baseLineSpacing = baseSize * baseFont.FontFamily.GetLineSpacing(baseFont.Style) / baseFont.FontFamily.GetEmHeight(baseFont.Style);
				float baseline = textPoint.Y - (baseLineSpacing - baseSize) / 2f + baseAscent;
				Font fontToDraw = item.ssf();
				float drawSize = (float)Math.Ceiling((double)canvas.lpo().nus(fontToDraw));
				float drawAscent = drawSize * fontToDraw.FontFamily.GetCellAscent(fontToDraw.Style) / fontToDraw.FontFamily.GetEmHeight(fontToDraw.Style);
				float top = baseline - drawAscent - 1f;
				textPoint.Y = top - (float)(item.bswd().yfa() / 100.0 * baseSize);
			}
			// In single-row mode the text is drawn at a point without wrapping. x then advances by
			// the key, the width measured in the block font akvu(), 2 * spacing and the gap.
			if (singleRow)
			{
				using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(item.ssi()))
				{
					canvas.lpn(text, item.ssf(), textBrush, textPoint.X, textPoint.Y, format);
				}
				Size bodySize = bounds.Size;
				if (bodySize.Height < context.afbm().beci())
				{
					bodySize.Height = ExportHelper.RoundToInt((double)(context.afbm().beci() + 1f));
				}
				System.Drawing.SizeF textSize = ExportHelper.MeasureTextWithBounds(canvas, chart.rno(), text, context.afbm().akvu(), ImageTextHelper.ToSizeF(bodySize));
				x += keySize.Width + textSize.Width + (float)(2 * spacing);
				x += columnGap;
				continue;
			}
			// Grid cells use the wrap-bounds width rounded up, but the height cap without
			// rounding.
			float cellWidth = ExportHelper.CeilingToInt((double)textBounds.Width);
			float cellHeight = textBounds.Height;
			System.Drawing.RectangleF textRectangle = new System.Drawing.RectangleF(textPoint.X, textPoint.Y, cellWidth, cellHeight);
			using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(item.ssi()))
			{
				canvas.lpn(text, item.ssf(), textBrush, textRectangle, format);
			}
			x += itemWidth;
			x += columnGap;
			// Row breaks count every list entry, since i indexes the ordered list.
			if ((i + 1) % columns == 0)
			{
				x = bounds.X + padding + columnGap / 2f;
				y += labelSize.Height;
				y += rowGap;
			}
		}
		canvas.lpn(state);
	}

	/// <summary>
	/// Draws one key for a run according to its element kind. A Trendline run gets a horizontal
	/// line across the middle of bounds. A Series run gets a bwzp() square, a bwze() line with an
	/// optional marker, or otherwise a full-width box afbw() tall. Any other kind draws nothing.
	/// </summary>
	internal static void DrawSegment(Canvas canvas, LayoutContext2 context, System.Drawing.RectangleF bounds, LayoutItem item)
	{
		if (item.bswg() == ElementFlag.Trendline)
		{
			System.Drawing.PointF start = new System.Drawing.PointF(bounds.X, bounds.Y + bounds.Height / 2f);
			System.Drawing.PointF end = new System.Drawing.PointF(bounds.Right, bounds.Y + bounds.Height / 2f);
			ShapeDrawing2.FillLine(canvas, start, end, item.ssk().alwp());
			return;
		}
		if (item.bswg() == ElementFlag.Series)
		{
			ChartSeries3 series = item.ssj();
			if (series.bwzp())
			{
				// The square's side is afbw(), not the size of bounds, and it is centred
				// vertically. Its fill comes from bwyj() and its outline from bwyh().
				float side = context.afbw();
				System.Drawing.RectangleF rect = new System.Drawing.RectangleF(bounds.X, bounds.Y + (bounds.Height - side) / 2f, side, side);
				using (System.Drawing.Brush brush = BrushFactory.bvjk(series.bwyj(), rect))
				{
					canvas.lpn(brush, rect);
				}
				OutlinePen pen = ShapeDrawing2.aibm(series.bwyh());
				try
				{
					canvas.lpn(pen, rect);
				}
				finally
				{
					if (pen != null)
					{
						((System.IDisposable)pen).Dispose();
					}
				}
				return;
			}
			if (series.bwze())
			{
				if (series.bwyh().aedk())
				{
					ShapeDrawing2.FillRegion(canvas, bounds.X, bounds.Y + bounds.Height / 2f, bounds.X + bounds.Width, bounds.Y + bounds.Height / 2f, series.bwyh());
				}
				// A None marker returns after the line has been drawn but before the marker size
				// is worked out.
				if (series.bwyk().GetWriter() == MarkerShape.None)
				{
					return;
				}
				float centerX = bounds.X + bounds.Width / 2f;
				float centerY = bounds.Y + bounds.Height / 2f;
				float markerSize;
				// Same marker-size rule as DrawItemMarker, but the result goes straight to
				// DrawBullet instead of through the series style.
				if (series.bwyk().GetPosition() == 0)
				{
					markerSize = (float)bounds.Height * BorderStyleFactory.SpacingFactor;
				}
				else
				{
					int markerPixels = (int)(series.knc().GetPosition() * 72 / canvas.lqa());
					if ((float)markerPixels <= (float)bounds.Height * BorderStyleFactory.SpacingFactor)
					{
						markerSize = series.bwyk().GetPosition();
					}
					else
					{
						float ratio = markerPixels / series.bwyd().axnm().akvz();
						if (ratio > 1f)
						{
							ratio = 1f;
						}
						markerSize = (float)bounds.Height * BorderStyleFactory.SpacingFactor * (1f + ratio);
						markerSize = (int)((float)((float)markerSize * canvas.lqa() / 72f) + 0.5);
					}
				}
				BorderStyleFactory.DrawBullet(canvas, centerX, centerY, series.bwyk(), markerSize, true);
			}
			else
			{
				// Box key: the full width of bounds, afbw() tall and centred vertically, rounded
				// before the fill and the outline.
				float boxWidth = bounds.Width;
				float boxHeight = context.afbw();
				System.Drawing.RectangleF box = new System.Drawing.RectangleF(bounds.X, bounds.Y + bounds.Height / 2f - boxHeight / 2f, boxWidth, boxHeight);
				box = ExportHelper.RoundRectangle(box);
				BrushFactory.bvjk(canvas, box, series.bwyj());
				ShapeDrawing2.FillRectangle(canvas, box, series.bwyh());
			}
		}
	}
}
