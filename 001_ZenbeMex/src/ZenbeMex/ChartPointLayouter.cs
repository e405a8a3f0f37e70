/*
 * Builds small sample drawings for a chart data point: a square, a horizontal line, a marker, or a
 * line with a marker on it. Each drawing goes into a new ShapeGroup, wrapped in a ShapeResizer
 * that carries its size and LayoutMode. LayoutShape picks the variant from the chart's type id,
 * and the private helpers decide whether a line and a marker are wanted before LayoutWithMode
 * assembles them. Line formats pass through ClampLineWidth, which caps thickness from the width
 * argument, and callers switch to another format object only when that cap changed the line.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

namespace ZenbeMex
{
	internal static class ChartPointLayouter
	{
		/// <summary>
		/// Dispatches on ChartTypeId. Each cast assumes the chart's runtime type matches the kind
		/// it reported, and any unmatched kind falls through to the plain square of
		/// LayoutSinglePoint.
		/// </summary>
		internal static ShapeResizer LayoutShape(ChartContext chart, int index, ChartDataPoint dataPoint, float constantHeight, double width, ChartContext4 context)
		{
			OpaqueKind kind = chart.ChartTypeId();
			switch (kind)
			{
			case OpaqueKind.Series:
				return ChartPointLayouter.LayoutSeries((ChartSeriesBase)chart, index, dataPoint, constantHeight, width, context);
			case OpaqueKind.Point:
				return ChartPointLayouter.LayoutDefaultPoint(index, dataPoint, constantHeight, width, context);
			case OpaqueKind.Styled:
				return ChartPointLayouter.LayoutByStyle(chart, index, dataPoint, constantHeight, width, context);
			case OpaqueKind.Source:
				return ChartPointLayouter.LayoutSourceNode((SourceNode3)chart, index, dataPoint, constantHeight, width, context);
			case OpaqueKind.Bubble:
				// Bubble charts pass their Is3D value on as the flag that ChartRenderer.dnfu
				// receives.
				return ChartPointLayouter.LayoutPointWithFlag(index, ((BubbleSeriesOptions)chart).Is3D(), dataPoint, constantHeight, width, context);
			}
			return ChartPointLayouter.LayoutSinglePoint(index, dataPoint, constantHeight, width, context);
		}

		private static ShapeResizer LayoutSeries(ChartSeriesBase overlapExplosion, int index, ChartDataPoint dataPoint, float constantHeight, double width, ChartContext4 context)
		{
			// The line is always requested here, and the marker only when the series' fbic or the
			// point's fdnh is true.
			bool flag1 = overlapExplosion.fbic() || dataPoint.fdnh();
			return ChartPointLayouter.LayoutWithDefaults(true, flag1, index, dataPoint, constantHeight, width, context);
		}

		private static ShapeResizer LayoutSourceNode(SourceNode3 labelVisibility, int index, ChartDataPoint dataPoint, float constantHeight, double width, ChartContext4 context)
		{
			// Unlike LayoutSeries, the line itself is also conditional here, on dzie.
			bool flag1 = labelVisibility.dzif() || dataPoint.fdnh();
			return ChartPointLayouter.LayoutWithDefaults(labelVisibility.dzie(), flag1, index, dataPoint, constantHeight, width, context);
		}

		private static ShapeResizer LayoutByStyle(ChartContext chart, int index, ChartDataPoint dataPoint, float constantHeight, double width, ChartContext4 context)
		{
			// The LineMarkerStyle attribute decides the shape: None gives the square sample,
			// Marker gives a line with a marker, and any other value gives a line alone.
			DezKind dezKind = (DezKind)chart.bbsk().bivn(AttributeKind.LineMarkerStyle);
			bool flag = dezKind == DezKind.None;
			ShapeResizer result;
			if (flag)
			{
				result = ChartPointLayouter.LayoutSinglePoint(index, dataPoint, constantHeight, width, context);
			}
			else
			{
				result = ChartPointLayouter.LayoutWithDefaults(true, dezKind == DezKind.Marker, index, dataPoint, constantHeight, width, context);
			}
			return result;
		}

		/// <summary>
		/// Draws a square of side constantHeight styled with the point's format, so both
		/// ShapeResizer sizes equal constantHeight.
		/// </summary>
		internal static ShapeResizer LayoutSinglePoint(int index, ChartDataPoint dataPoint, float constantHeight, double width, ChartContext4 context)
		{
			RectangleF rectangleF = ChartPointLayouter.CreateSquare(constantHeight);
			ShapeGroup shapeGroup = new ShapeGroup(null);
			DrawingShape value = DrawingShape.dbyc(rectangleF);
			AttributeValue format = dataPoint.fdni();
			BaseSerializer serializer = context.dooa().efro();
			LineFormat lineFormat = ChartPointLayouter.ClampLineWidth(format.daow(), serializer, index, width);
			// ClampLineWidth hands back its input when no cap applies, so Equals detects a clamp.
			// Only then is the format from daot() used and given the clamped line.
			bool flag = !lineFormat.Equals(dataPoint.fdni().daow());
			if (flag)
			{
				format = dataPoint.fdni().daot();
				format.daou(lineFormat);
			}
			AxisLayoutHelper.cehm(value, format, null, serializer, index);
			shapeGroup.ahsr(value);
			return new ShapeResizer(shapeGroup, rectangleF.Width, rectangleF.Height, LayoutMode.Shape);
		}

		/// <summary>
		/// Works like LayoutSinglePoint, but the drawing comes from ChartRenderer.dnfu with the
		/// flag, and the point comes from fdmy() when a clamp was needed; the mode is Symbol.
		/// </summary>
		internal static ShapeResizer LayoutPointWithFlag(int index, bool flag, ChartDataPoint dataPoint, float constantHeight, double width, ChartContext4 context)
		{
			RectangleF rectangleF = ChartPointLayouter.CreateSquare(constantHeight);
			ChartDataPoint point = dataPoint;
			LineFormat lineFormat = ChartPointLayouter.ClampLineWidth(dataPoint.fdni().daow(), (BaseSerializer)context.dooa().efro(), index, width);
			bool changed = !lineFormat.Equals(dataPoint.fdni().daow());
			if (changed)
			{
				point = dataPoint.fdmy();
				point.fdni().daou(lineFormat);
			}
			ShapeGroup shapeGroup = new ShapeGroup(null);
			DrawingShape value = ChartRenderer.dnfu(index, flag, point, rectangleF, context);
			shapeGroup.ahsr(value);
			return new ShapeResizer(shapeGroup, rectangleF.Width, rectangleF.Height, LayoutMode.Symbol);
		}

		internal static ShapeResizer LayoutWithDefaults(bool polarTheta, bool polarRadial, int index, ChartDataPoint dataPoint, float constantHeight, double width, ChartContext4 context)
		{
			return ChartPointLayouter.LayoutWithMode(polarTheta, polarRadial, index, dataPoint, constantHeight, width, context, LayoutMode.Line);
		}

		/// <summary>
		/// The rectangle is as long as a dash-dependent constant plus the cap extent, and as tall
		/// as constantHeight. The first ShapeResizer size starts at constantHeight and becomes the
		/// sample width only if ceho accepts the line shape. Example: a solid line of width 10 with
		/// round caps and constantHeight 100 gives extent 5 and a rectangle of 244480 by 100. If
		/// ceho is true, the sizes are 244475 and 100, with extent 5.
		/// </summary>
		private static ShapeResizer LayoutWithMode(bool polarTheta, bool polarRadial, int index, ChartDataPoint dataPoint, float constantHeight, double width, ChartContext4 context, LayoutMode elementType)
		{
			float num = ChartPointLayouter.GetCapExtent(dataPoint.fdni().daow());
			RectangleF rectangleF = ChartPointLayouter.GetLineRectangle(dataPoint.fdni().daow(), constantHeight, num);
			ShapeGroup shapeGroup = new ShapeGroup(null);
			ChainedResolver chartContext = context.dooa().efrs();
			float height = rectangleF.Height;
			bool flag = polarTheta;
			if (flag)
			{
				DrawingShape value = ChartPointLayouter.CreateLineShape(dataPoint.fdni().daow(), dataPoint.fdnl(), rectangleF, width, (BaseSerializer)chartContext, index);
				bool flag2 = AxisLayoutHelper.ceho(value);
				if (flag2)
				{
					height = ChartPointLayouter.GetLineSampleWidth(dataPoint.fdni().daow().arhu());
				}
				else
				{
					// Clearing polarTheta makes any following marker sit in the left square
					// instead of mid-line, while the rejected line shape is still added.
					polarTheta = false;
				}
				shapeGroup.ahsr(value);
			}
			bool flag3 = polarRadial;
			if (flag3)
			{
				// The marker centre is mid-line when a line was kept, and otherwise at (h/2, h/2)
				// for rectangle height h.
				float num2 = rectangleF.Height / 2f;
				ChartPointLayouter.AddMarker(polarTheta ? new PointF(rectangleF.Width / 2f, num2) : new PointF(num2, num2), dataPoint, index, width, context, shapeGroup);
			}
			return new ShapeResizer(shapeGroup, height, rectangleF.Height, elementType, num);
		}

		/// <summary>
		/// Draws a line only, taken straight from the format, with no chart, index 0 and the efrw
		/// serializer, and always sized to the dash-dependent sample width.
		/// </summary>
		internal static ShapeResizer LayoutBar(AttributeValue format, float constantHeight, double width, ChartContext4 context)
		{
			float sizeConstant = ChartPointLayouter.GetCapExtent(format.daow());
			RectangleF rectangleF = ChartPointLayouter.GetLineRectangle(format.daow(), constantHeight, sizeConstant);
			DrawingShape value = ChartPointLayouter.CreateLineShape(format.daow(), null, rectangleF, width, (BaseSerializer)context.dooa().efrw(), 0);
			ShapeGroup shapeGroup = new ShapeGroup(null);
			shapeGroup.ahsr(value);
			float height = ChartPointLayouter.GetLineSampleWidth(format.daow().arhu());
			return new ShapeResizer(shapeGroup, height, rectangleF.Height, LayoutMode.Line, sizeConstant);
		}

		/// <summary>
		/// Requests both the line and the marker.
		/// </summary>
		internal static ShapeResizer LayoutDefaultPoint(int index, ChartDataPoint dataPoint, float constantHeight, double width, ChartContext4 context)
		{
			return ChartPointLayouter.LayoutWithMode(true, true, index, dataPoint, constantHeight, width, context, LayoutMode.Line);
		}

		/// <summary>
		/// Draws a square of side size styled with the format; with noFill, the second cehm call
		/// runs and the fill is set to null.
		/// </summary>
		internal static ShapeResizer LayoutLabel(AttributeValue format, int index, float size, bool noFill, ChartContext4 context)
		{
			RectangleF rectangleF = ChartPointLayouter.CreateSquare(size);
			DrawingShape value = DrawingShape.dbyc(rectangleF);
			AxisLayoutHelper.cehm(value, format, null, (BaseSerializer)context.dooa().efro(), index);
			bool flag = noFill;
			if (flag)
			{
				AxisLayoutHelper.cehm(value);
				FillSource2 fill = null;
				value.dbyc(fill);
			}
			ShapeGroup shapeGroup = new ShapeGroup(null);
			shapeGroup.ahsr(value);
			return new ShapeResizer(shapeGroup, rectangleF.Width, rectangleF.Height, LayoutMode.Label);
		}

		internal static float MeasureScale(ChartAxis3 axis, ChartContext4 context)
		{
			// The result is cehs of the axis times 0.35 when cfws holds, and times 0.45 otherwise.
			float multiplier = (AxisLayoutHelper.cehq(axis, context).cfws() ? 0.35f : 0.45f);
			return AxisLayoutHelper.cehs(axis, context) * multiplier;
		}

		/// <summary>
		/// Returns the same two lengths that GetLineRectangle starts from, chosen by whether the
		/// dash style is Solid.
		/// </summary>
		private static float GetLineSampleWidth(DashStyle dashStyle)
		{
			if (dashStyle != DashStyle.Solid)
			{
				return 320675f;
			}
			return 244475f;
		}

		private static RectangleF CreateSquare(float size)
		{
			return new RectangleF(0f, 0f, size, size);
		}

		private static DrawingShape CreateLineShape(LineFormat lineFormat, ChartContext chart, RectangleF bounds, double width, BaseSerializer serializer, int index)
		{
			// Draws a two-point horizontal segment across the full bounds width at half the bounds
			// height, then applies the clamped line through cehm.
			float height = bounds.Height / 2f;
			PointF item = new PointF(0f, height);
			PointF item2 = new PointF(bounds.Width, height);
			DrawingShape value = DrawingShape.dbyc(new PointF[]
			{
				item,
				item2
			}, false, false);
			LineFormat clamped = ChartPointLayouter.ClampLineWidth(lineFormat, serializer, index, width);
			value.dbyc(AxisLayoutHelper.cehm(clamped, chart, serializer, index));
			return value;
		}

		private static void AddMarker(PointF position, ChartDataPoint dataPoint, int index, double width, ChartContext4 context, ShapeGroup shapeGroup)
		{
			ChartMarker chartMarker = dataPoint.Marker;
			// The marker size is capped at (int)(0.6 × width), so width 20 caps a size-15 marker
			// at 12. When efpi holds for the capped size, nothing is drawn; otherwise the marker's
			// own line gets the same clamp-and-switch handling as the point's line.
			float num = Math.Min(chartMarker.Size, ChartPointLayouter.GetMaxMarkerSize(width));
			bool flag = MathUtil.efpi(num);
			if (!flag)
			{
				LineFormat lineFormat = ChartPointLayouter.ClampLineWidth(chartMarker.fduc().daow(), (BaseSerializer)context.dooa().efru(), index, width);
				bool flag2 = !lineFormat.Equals(chartMarker.fduc().daow());
				if (flag2)
				{
					chartMarker = dataPoint.Marker.fdtt();
					chartMarker.fduc().daou(lineFormat);
				}
				MarkerDrawing.DrawMarkerAt(position, chartMarker, index, num, context, shapeGroup);
			}
		}

		private static float GetCapExtent(LineFormat lineFormat)
		{
			// Returns half the line width (arhq) when no EndCap is set or the cap is Round or
			// Square, and 0 otherwise; width 10 gives 5.
			bool flag = !lineFormat.arhm(ChoiceSetEleven.EndCap) || lineFormat.arhw() == EndCap.Round || lineFormat.arhw() == EndCap.Square;
			float result;
			if (flag)
			{
				result = (float)lineFormat.arhq() / 2f;
			}
			else
			{
				result = 0f;
			}
			return result;
		}

		private static RectangleF GetLineRectangle(LineFormat lineFormat, float constantHeight, float extent)
		{
			// The first size, the horizontal length, is the dash-dependent constant plus extent,
			// and the second is constantHeight.
			bool flag = lineFormat.arhu() == DashStyle.Solid;
			float height;
			if (flag)
			{
				height = 244475f + extent;
			}
			else
			{
				height = 320675f + extent;
			}
			float width = constantHeight;
			return new RectangleF(0f, 0f, height, width);
		}

		private static double GetMaxLineWidth(double width)
		{
			// Returns half the width minus one, never below 1: width 10 gives 4, and width 4 or
			// less gives 1.
			return Math.Max(1.0, 0.5 * width - 1.0);
		}

		private static int GetMaxMarkerSize(double width)
		{
			return (int)(0.6 * width);
		}

		private static LineFormat ClampLineWidth(LineFormat lineFormat, BaseSerializer serializer, int index, double width)
		{
			// Compares the larger of the converted ceea value from cehm's writer and the line's
			// own arhq against the cap. If it exceeds the cap, the format from arhk() gets its
			// width set to the cap; otherwise the same instance comes back. Example: width 10 caps
			// at 4, so a width-6 line comes back at 4.
			NodeWriter2 writer = AxisLayoutHelper.cehm(lineFormat, serializer, index);
			LineFormat result = lineFormat;
			double a = Math.Max(UnitConverter.dpru((double)writer.ceea()), lineFormat.arhq());
			double b = ChartPointLayouter.GetMaxLineWidth(width);
			bool flag = a > b;
			if (flag)
			{
				result = lineFormat.arhk();
				result.arhp(b);
			}
			return result;
		}
	}
}
