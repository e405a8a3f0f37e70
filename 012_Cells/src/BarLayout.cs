/*
 * Lays out and draws the horizontal bars of one chart series inside contentRange, and returns a
 * placement record for each positive bar it keeps. LayoutBars picks the category and value axes
 * from the series' axis group. It derives a bar thickness from the slot height, the bar count, the
 * overlap and the gap width. It then turns each point's value into a bar length measured from
 * minValue and clips the rectangle to contentRange. Error-bar lengths go to the series' DataLabel
 * before DrawBar clips the canvas, sizes the point's frame and text frame, and restores the saved
 * graphics state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal struct BarLayout
{
	/// <summary>
	/// Returns a list of object[4] entries: series id, point index, clipped RectangleF, and a flag.
	/// An empty list comes back when the series is not found among the bar series of its axis
	/// group.
	/// </summary>
	internal static ArrayList LayoutBars(Canvas gfx, ChartArea gdata, Series setting, Rectangle contentRange, float left, double minValue, int displayRecordCount)
	{
		ArrayList placements = new ArrayList();
		AxisGroup axisGroup = setting.kpa();
		SeriesCollection seriesCollection = gdata.addj();
		ValueAxis categoryAxis;
		ValueAxis valueAxis;
		int barCount;
		if (axisGroup == AxisGroup.b)
		{
			categoryAxis = gdata.adcl();
			valueAxis = gdata.addo();
			barCount = seriesCollection.aeyo(AxisGroup.b, ChartType2.Bar);
		}
		else
		{
			categoryAxis = gdata.adcn();
			valueAxis = gdata.addq();
			barCount = seriesCollection.aeyo(AxisGroup.c, ChartType2.Bar);
		}
		// The scale runs from 0 to the largest GetOpacity value among knm() items, so negative
		// values leave the top at 0. For example, values 2, 5 and 3 give upperBound 5.
		double maxValue = 0.0;
		for (int i = 0; i < setting.knm().Count; i++)
		{
			if (setting.knm()[i].GetOpacity() > maxValue)
			{
				maxValue = setting.knm()[i].GetOpacity();
			}
		}
		double upperBound = Math.Max(0.0, maxValue);
		double lowerBound = 0.0;
		// axisMax is only used in the tiny-bar thresholds below; when aaxl is true it is the log10
		// of aaxu.
		double axisMax = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxu()) : valueAxis.aaxu());
		minValue = (valueAxis.aaxl() ? valueAxis.aaxq(minValue) : minValue);
		// Percent settings become fractions, so 50 becomes 0.5.
		float overlap = setting.knx() / 100f;
		float gapWidth = setting.knv() / 100f;
		int slotCount;
		// With aaxb or addc, each record gets its own slot. Otherwise the bars sit on slot
		// boundaries (see the half-slot shift below), so there is one slot fewer. The floor of 1
		// keeps a single record from dividing by zero.
		if (categoryAxis.aaxb() || gdata.addc())
		{
			slotCount = displayRecordCount;
		}
		else
		{
			slotCount = displayRecordCount - 1;
			if (slotCount == 0)
			{
				slotCount = 1;
			}
		}
		double slotHeight = (double)contentRange.Height / (double)slotCount;
		float seriesOffset = 0f;
		int seriesIndex = seriesCollection.aeyn(setting, axisGroup, ChartType2.Bar);
		if (seriesIndex == -1)
		{
			return new ArrayList();
		}
		int seriesId = setting.kpe();
		DataPointCollection points = setting.knl();
		for (int j = 0; j < points.Count; j++)
		{
			ShapeNode3 point = points.aqjd(j);
			// Slot height is shared by all bars plus one gap. For example, slotHeight 60, barCount
			// 2, overlap 0 and gapWidth 1.0 give 60/(2+1) = 20, a 20 gap (10 on each side), and
			// offset 20 for series index 1. Its bar at j=0 then starts at 0+10+20 = 30.
			float barHeight = (float)slotHeight / ((float)barCount - overlap * (float)(barCount - 1) + gapWidth);
			float overlapHeight = barHeight * overlap;
			float gapHeight = barHeight * gapWidth;
			seriesOffset = (float)seriesIndex * (barHeight - overlapHeight);
			float top = (float)slotHeight * (float)j + gapHeight / 2f + seriesOffset;
			if (!categoryAxis.aaxb() && !gdata.addc())
			{
				top -= (float)(slotHeight / 2.0);
			}
			// Unless aaxo is set, positions are mirrored so the first category ends up at the
			// bottom: top = Y + Height - top - barHeight.
			if (!categoryAxis.aaxo())
			{
				top = (float)contentRange.Y + (float)contentRange.Height - top - barHeight;
			}
			else
			{
				top = (float)contentRange.Y + top;
			}
			// Null points and points whose GetIsReadOnly is true produce neither a bar nor a
			// placement.
			if (point != null && !point.GetIsReadOnly())
			{
				// Values are clamped at 0. A value above minValue gives a negative length. For
				// example, minValue 0, value 2.5, upperBound 5 and width 200 give -100.
				double pointValue = Math.Max(0.0, point.GetOpacity());
				float barLength = (float)((minValue - pointValue) / (upperBound - lowerBound) * (double)contentRange.Width);
				// Lengths strictly between -1 and 1 are pushed out to -1 or 1 so tiny bars stay
				// visible. They become 0 instead when under 0.1 and axisMax/|value| exceeds 1e8
				// (negative side) or 1e7 (positive side).
				if (barLength < 0f && barLength > -1f)
				{
					barLength = ((!(Math.Abs(barLength) < 0.1) || !(axisMax / Math.Abs(pointValue) > 100000000.0)) ? (-1f) : 0f);
				}
				if (barLength > 0f && barLength < 1f)
				{
					barLength = ((!(Math.Abs(barLength) < 0.1) || !(axisMax / Math.Abs(pointValue) > 10000000.0)) ? 1f : 0f);
				}
				bool isZeroLength = false;
				if (barLength == 0f)
				{
					isZeroLength = true;
				}
				DataLabel errorBars = setting.kmp();
				PointF anchor = new PointF(left, top + barHeight / 2f);
				double minusValue = 0.0;
				double plusValue = 0.0;
				float minusLength = 0f;
				float plusLength = 0f;
				// The error range is computed only when error bars exist, their mode is not
				// LabelMode2.a, and GetIsEnabled is false. On a log axis (aaxl), the minus and
				// plus lengths are measured as differences from the value's own length. The anchor
				// is then moved to the bar's far end.
				if (errorBars != null && errorBars.rwe() != LabelMode2.a && !point.GetIsEnabled())
				{
					ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBars, pointValue, j, setting.knl(), displayRecordCount, ref minusValue, ref plusValue);
					if (!valueAxis.aaxl())
					{
						minusLength = (float)minusValue / (float)(upperBound - lowerBound) * (float)contentRange.Width;
						plusLength = (float)plusValue / (float)(upperBound - lowerBound) * (float)contentRange.Width;
					}
					else
					{
						float valueLength = (float)pointValue / (float)(upperBound - lowerBound) * (float)contentRange.Width;
						minusLength = valueLength - (float)minusValue / (float)(upperBound - lowerBound) * (float)contentRange.Width;
						plusLength = (float)plusValue / (float)(upperBound - lowerBound) * (float)contentRange.Width - valueLength;
					}
					if (!valueAxis.aaxo())
					{
						anchor.X -= barLength;
					}
					else
					{
						anchor.X += barLength;
					}
				}
				// rvz runs whenever error bars exist, with zero lengths if the range was not
				// computed.
				if (errorBars != null)
				{
					errorBars.rvz(anchor, minusLength, plusLength);
				}
				// The length is made positive with barLeft adjusted to match. The bar is then
				// shifted by half of the unused width: barLeft += (Width - barLength)/2.
				float barLeft = left;
				if (valueAxis.aaxo())
				{
					if (barLength < 0f)
					{
						barLength = 0f - barLength;
						barLeft -= barLength;
					}
				}
				else if (barLength < 0f)
				{
					barLength = 0f - barLength;
				}
				else
				{
					barLeft -= barLength;
				}
				barLeft += ((float)contentRange.Width - barLength) / 2f;
				RectangleF barRect = new RectangleF(barLeft, top, barLength, barHeight);
				// The unclipped copy feeds the placement flag below.
				RectangleF originalRect = new RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
				if ((double)barRect.X < (double)contentRange.X)
				{
					barRect.Width -= (float)contentRange.X - barRect.X;
					barRect.X = contentRange.X;
				}
				// The right edge gets 1 pixel of tolerance before it is trimmed.
				if (barRect.Right > (float)(contentRange.Right + 1))
				{
					barRect.Width -= barRect.Right - (float)contentRange.Right;
				}
				// Bars lying wholly above or below contentRange are dropped. Otherwise they are
				// clipped vertically.
				if (!((double)barRect.Bottom < (double)contentRange.Y) && !((double)barRect.Y > (double)contentRange.Bottom))
				{
					if ((double)barRect.Y < (double)contentRange.Y)
					{
						barRect.Height -= (float)contentRange.Y - barRect.Y;
						barRect.Y = contentRange.Y;
					}
					else if ((double)barRect.Bottom > (double)contentRange.Bottom)
					{
						barRect.Height -= barRect.Bottom - (float)contentRange.Bottom;
					}
					// A bar is kept only if its clipped height plus 1 reaches (barHeight-1)/3. For
					// barHeight 20 that means a height of at least about 5.33.
					if (!(barRect.Height + 1f < (barHeight - 1f) / 3f))
					{
						if (!isZeroLength)
						{
							DrawBar(gfx, point, barRect, left, valueAxis, contentRange);
						}
						// The flag is true when the unclipped centre X is at or right of left, and
						// the value is non-zero or aaxo is false.
						object[] placement = new object[4]
						{
							seriesId,
							j,
							barRect,
							(originalRect.X + barLength / 2f >= left) ? ((pointValue != 0.0) ? true : ((!valueAxis.aaxo()) ? true : false)) : false
						};
						bool inRange = true;
						if ((lowerBound > 0.0 && pointValue < lowerBound) || (upperBound < 0.0 && pointValue > upperBound))
						{
							inRange = false;
						}
						// Only positive values are recorded. A zero-length bar still gets a
						// placement even though it was not drawn.
						if (inRange && pointValue > 0.0)
						{
							placements.Add(placement);
						}
					}
				}
			}
		}
		return placements;
	}

	/// <summary>
	/// The canvas clip is contentRange grown by 1 pixel on each side. It is set after saving state
	/// with lpx and undone by lpn at the end, so the clip does not reach later drawing.
	/// </summary>
	private static void DrawBar(Canvas gfx, ShapeNode3 gPoint, RectangleF rangeF, float x0, ValueAxis xAxisSetting, Rectangle contentRange)
	{
		Rectangle rect = new Rectangle(contentRange.X, contentRange.Y, contentRange.Width, contentRange.Height);
		rect.Inflate(1, 1);
		GraphicsState gstate = gfx.lpx();
		gfx.lpr(rect);
		if (gPoint.GetFrame().bcgp() != gir.a || gPoint.GetTextFrame().aedk())
		{
			gPoint.SetBounds(new RectangleF(rangeF.X, rangeF.Y, rangeF.Width, rangeF.Height));
		}
		ArcRenderer.apqo(gPoint);
		if (gPoint.GetFrame().bcgp() != gir.a)
		{
			// For an FillStyle4.i fill with bcgx set, the fill receives true and the point's
			// GetOpacity value.
			if (gPoint.GetFrame().bcgx() && gPoint.GetFrame().asud().mwe() == FillStyle4.i)
			{
				gPoint.GetFrame().asud().mwd().bhrv(true);
				gPoint.GetFrame().asud().mwd().bhrv(gPoint.GetOpacity());
			}
			// The frame is drawn through asub only when the bar is wider than 0.1; the text
			// frame's cbll always runs.
			if (rangeF.Width > 0.1f)
			{
				gPoint.GetFrame().asub(rangeF);
			}
		}
		gPoint.GetTextFrame().cbll(rangeF);
		gfx.lpn(gstate);
	}
}
