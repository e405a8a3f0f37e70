/*
 * Draws a small bar, win/loss or line chart for one series of cell values. Output goes either
 * straight onto a supplied canvas or into a DrawingGroup that GetDrawing scales to points.
 * RenderBars asks GetValueRange for the points and the value range, draws an optional zero axis,
 * then bars or line segments, then recolours highlighted points. Each point object carries the
 * location or bounds computed in the first pass into the highlight pass, so the bar and marker
 * helpers depend on RenderBars having set them. The useCanvas flag, fixed by the constructor used,
 * picks the output path throughout and decides whether Dispose releases the canvas.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BarChartRenderer : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ChartData data;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private eil[] values;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int height;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int width;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Canvas canvas;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool useCanvas;

	/// <summary>
	/// Receives every shape when no canvas was given; GetDrawing returns it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DrawingGroup drawing = new DrawingGroup();

	/// <summary>
	/// Canvas output path; the renderer disposes this canvas in Dispose.
	/// </summary>
	internal BarChartRenderer(ChartData data, eil[] values, int width, int height, Canvas canvas)
		: this(data, values, width, height)
	{
		this.canvas = canvas;
		useCanvas = true;
	}

	internal BarChartRenderer(ChartData data, eil[] values, int width, int height)
	{
		this.data = data;
		this.values = values;
		this.height = height;
		this.width = width;
		useCanvas = false;
	}

	/// <summary>
	/// Scales by 72/dpi to turn pixels into points, e.g. 0.75 at 96 dpi, and applies the matrix to
	/// the group before returning it.
	/// </summary>
	public DrawingGroup GetDrawing()
	{
		Matrix matrix = new Matrix();
		float dpi = DpiHelper.GetDpi();
		matrix.Scale(72f / dpi, 72f / dpi);
		drawing.put(matrix);
		return drawing;
	}

	public void RenderBars()
	{
		double max;
		ArrayList points = GetValueRange(out max, out double min);
		if (points.Count == 0)
		{
			return;
		}
		// The unadjusted range is kept so the high and low highlights compare against real values
		// rather than the widened axis range.
		double originalMin = min;
		double originalMax = max;
		// A flat range would make the divisions below divide by zero, so it is widened to include
		// zero: all 5 gives 0..5, all -3 gives -3..0 and all 0 gives -1..1.
		if (max == min)
		{
			if (max > 0.0)
			{
				min = 0.0;
			}
			else if (max < 0.0)
			{
				max = 0.0;
			}
			else
			{
				max = 1.0;
				min = -1.0;
			}
		}
		// Win/loss charts use a fixed -1..1 range whatever the data.
		bool winLoss = data.ybx() == Axis.Stacked;
		if (winLoss)
		{
			max = 1.0;
			min = -1.0;
		}
		// The baseline is zero clamped into the range; a custom range of 2..8 puts it at 2, so
		// bars rise from the bottom edge.
		double baseline = 0.0;
		if (baseline > max)
		{
			baseline = max;
		}
		if (baseline < min)
		{
			baseline = min;
		}
		// With width 102 and 10 points, plotWidth is 100, each slot is 10 wide, and bars are 7
		// wide and centred at 5, 15, 25 and so on.
		int marginX = 1;
		int marginY = 4;
		int plotWidth = width - 2 * marginX;
		int plotHeight = height - 2 * marginY;
		int count = points.Count;
		double slotWidth = (double)plotWidth / (double)count;
		float barWidth = (float)(slotWidth * 0.7);
		// Row of the baseline: with max 10, min -5 and height 28 (plot height 20), it is
		// (10-0)/15*20+4, about 17.3.
		double baselineY = (double)((max - baseline) / (max - min) * (double)plotHeight) + (double)marginY;
		// The axis line is drawn only when the option is on and the baseline is exactly zero.
		if (data.ycu())
		{
			if (baseline == 0.0)
			{
				if (useCanvas)
				{
					using (OutlinePen pen = new OutlinePen(Color.FromArgb(255, data.yct().bvpw()), 1f))
					{
						canvas.lpo(pen, 0f, (float)baselineY, width, (float)baselineY);
					}
				}
				else
				{
					BorderPen pen = new BorderPen(Color.FromArgb(255, data.yct().bvpw()), 1f);
					PointF start = new PointF(0f, (float)baselineY);
					PointF end = new PointF(width, (float)baselineY);
					PointPair line = new PointPair(start, end);
					line.SetStyle(pen);
					drawing.aroh(line);
				}
			}
		}
		// Holds one entry per point, null for gaps, so DrawLines can match its indexes with
		// points.
		ArrayList linePoints = new ArrayList();
		for (int i = 0; i < points.Count; i++)
		{
			ezp point = (ezp)points[i];
			// Missing values and text leave a gap.
			if (point.axez() == null || point.axew().aspp == CellKind3.String)
			{
				linePoints.Add(null);
				continue;
			}
			double value = Convert.ToDouble(point.axez());
			// Win/loss clamp: values above 1 become 1 and negatives become -1, while values from 0
			// to 1 are kept.
			if (winLoss)
			{
				if (value > 1.0)
				{
					value = 1.0;
				}
				if (value < 0.0)
				{
					value = -1.0;
				}
			}
			double x = slotWidth * (double)i + slotWidth / 2.0;
			// When this option is on, x becomes -marginX - x, a negative coordinate.
			if (data.ycr())
			{
				x = 0.0 - (double)marginX - x;
			}
			double y = baselineY;
			// Continuing the example, value 10 gives barHeight 13.3 and y about 4, the top margin;
			// value -5 gives y about 24.
			double barHeight = (value - baseline) / (max - min) * (double)plotHeight;
			y -= barHeight;
			// Line charts store the point on the ezp for the marker pass and also in linePoints
			// for DrawLines.
			if (data.ybx() == Axis.Line)
			{
				PointF location = new PointF((float)x, (float)y);
				point.axeu(location.X);
				point.axev(location.Y);
				linePoints.Add(location);
			}
			else if (max != min)
			{
				// Bars are drawn only when the range is not flat; negative bars hang from the
				// baseline, so their top is the baseline row.
				float left = (float)(x - (double)(barWidth / 2f));
				float top = (float)y;
				if (value < 0.0)
				{
					top = (float)baselineY;
				}
				float rectHeight = (float)Math.Abs(barHeight);
				// Non-zero bars shorter than one pixel are raised to one pixel beside the baseline
				// so they stay visible.
				if (value != 0.0 && rectHeight < 1f)
				{
					rectHeight = 1f;
					if (value < 0.0)
					{
						top = (float)baselineY;
					}
					else
					{
						top = (float)baselineY - 1f;
					}
				}
				if (rectHeight != 0f && barWidth != 0f)
				{
					RectangleF bounds = new RectangleF(left, top, barWidth, rectHeight);
					// The bounds are saved on the point so a highlight can later repaint the same
					// rectangle.
					point.axeu(bounds);
					Color color = Color.FromArgb(255, data.ycq().bvpw());
					DrawBar(point, color);
				}
			}
		}
		if (data.ybx() == Axis.Line)
		{
			if (useCanvas)
			{
				// The canvas state is saved and restored so anti-aliasing affects only the lines.
				GraphicsState state = canvas.lpx();
				canvas.lpn(SmoothingMode.AntiAlias, true);
				DrawLines(linePoints, points);
				canvas.lpn(state);
			}
			else
			{
				drawing.bkdu(SmoothingMode.AntiAlias);
				DrawLines(linePoints, points);
			}
		}
		// First and last indexes count any non-null value, text included, so a text cell at an end
		// takes that slot and then receives no highlight.
		int firstIndex = -1;
		for (int j = 0; j <= points.Count - 1; j++)
		{
			if (((ezp)points[j]).axez() != null)
			{
				firstIndex = j;
				break;
			}
		}
		int lastIndex = -1;
		for (int j = points.Count - 1; j >= 0; j--)
		{
			if (((ezp)points[j]).axez() != null)
			{
				lastIndex = j;
				break;
			}
		}
		for (int k = 0; k < points.Count; k++)
		{
			ezp point = (ezp)points[k];
			if (point.axez() == null || point.axew().aspp == CellKind3.String)
			{
				continue;
			}
			double value = Convert.ToDouble(point.axez());
			Color color = Color.Empty;
			// Checks run in order and later ones overwrite earlier colours: the high and low
			// colours win over last, first, negative and the all-markers colour.
			if (data.yco())
			{
				color = Color.FromArgb(255, data.ycp().bvpw());
			}
			if (data.yci() && value < 0.0)
			{
				color = Color.FromArgb(255, data.ycj().bvpw());
			}
			if (data.yck() && k == firstIndex)
			{
				color = Color.FromArgb(255, data.ycl().bvpw());
			}
			if (data.ycm() && k == lastIndex)
			{
				color = Color.FromArgb(255, data.ycn().bvpw());
			}
			if (data.yce() && value == originalMax)
			{
				color = Color.FromArgb(255, data.ycf().bvpw());
			}
			if (data.ycg() && value == originalMin)
			{
				color = Color.FromArgb(255, data.ych().bvpw());
			}
			if (!color.IsEmpty)
			{
				DrawHighlight(point, color);
			}
		}
	}

	/// <summary>
	/// Creates a point for every value, including ones left out of the range, and returns the range
	/// through max and min, both 0 when no value counts. Booleans, text and most errors count as 0;
	/// one specific error text and empty cells (unless empties are plotted as zero) are skipped. A
	/// custom minimum or maximum replaces the computed one only when it is non-zero.
	/// </summary>
	public ArrayList GetValueRange(out double max, out double min)
	{
		ChartData chartData = data;
		eil[] items = values;
		min = 0.0;
		max = 0.0;
		ArrayList points = new ArrayList();
		if (items == null || items.Length == 0)
		{
			return points;
		}
		bool first = true;
		foreach (eil item in items)
		{
			ezp point = new ezp(chartData.yby(), item);
			points.Add(point);
			double value;
			if (item.aspp == CellKind3.Boolean || item.aspp == CellKind3.String)
			{
				value = 0.0;
			}
			else if (item.aspp == CellKind3.Error)
			{
				if (item.aspo.ToString() == StringPool.Lookup(-187720498))
				{
					continue;
				}
				value = 0.0;
			}
			else if (item.aspp == CellKind3.Empty)
			{
				if (chartData.yby() != Legend.Zero)
				{
					continue;
				}
				value = 0.0;
			}
			else
			{
				value = Convert.ToDouble(item.aspo);
			}
			// The first counted value seeds both bounds, so an all-negative series does not keep
			// max at 0.
			if (first)
			{
				min = value;
				max = value;
				first = false;
			}
			if (value > max)
			{
				max = value;
			}
			if (value < min)
			{
				min = value;
			}
		}
		if (chartData.ycz() == ModeKind5.Custom && chartData.ybr != 0.0)
		{
			min = chartData.ybr;
		}
		if (chartData.ycx() == ModeKind5.Custom && chartData.ybq != 0.0)
		{
			max = chartData.ybq;
		}
		return points;
	}

	/// <summary>
	/// Builds polylines from linePoints. Points whose axey flag is set are skipped without ending a
	/// segment. A null ends the current segment unless gaps are connected, in which case the line
	/// bridges it. Segments with a single point are dropped, so an isolated value shows no line,
	/// and after the loop the last segment is drawn the same way.
	/// </summary>
	private void DrawLines(ArrayList linePoints, ArrayList points)
	{
		ArrayList segment = new ArrayList();
		// Line width is converted from points to pixels and kept at one pixel or more.
		float penWidth = ExportHelper.PointsToPixels(data.ycs());
		if (penWidth < 1f)
		{
			penWidth = 1f;
		}
		BorderPen style = new BorderPen(Color.FromArgb(255, data.ycq().bvpw()), penWidth);
		using OutlinePen pen = new OutlinePen(Color.FromArgb(255, data.ycq().bvpw()), penWidth);
		for (int i = 0; i < linePoints.Count; i++)
		{
			if (((ezp)points[i]).axey())
			{
				continue;
			}
			if (linePoints[i] != null)
			{
				segment.Add(linePoints[i]);
				continue;
			}
			if (data.yby() == Legend.Connect)
			{
				continue;
			}
			if (segment.Count > 1)
			{
				PointF[] segmentPoints = ToPointArray(segment);
				if (useCanvas)
				{
					using GraphicsPath graphicsPath = new GraphicsPath();
					graphicsPath.AddLines(segmentPoints);
					canvas.lpn(pen, graphicsPath);
				}
				else
				{
					ShapeElement4 shape = new ShapeElement4();
					PathCollection path = PathCollection.FromPoints(segmentPoints, false);
					shape.SetStyle(style);
					shape.aroh(path);
					drawing.aroh(shape);
				}
				segment.Clear();
			}
			else
			{
				segment.Clear();
			}
		}
		if (segment.Count <= 1)
		{
			return;
		}
		PointF[] lastPoints = ToPointArray(segment);
		if (useCanvas)
		{
			using GraphicsPath lastPath = new GraphicsPath();
			lastPath.AddLines(lastPoints);
			canvas.lpn(pen, lastPath);
			return;
		}
		ShapeElement4 lastShape = new ShapeElement4();
		PathCollection lastCollection = PathCollection.FromPoints(lastPoints, false);
		lastShape.SetStyle(style);
		lastShape.aroh(lastCollection);
		drawing.aroh(lastShape);
	}

	private PointF[] ToPointArray(IList items)
	{
		PointF[] result = new PointF[items.Count];
		ExportHelper.ClearPoints(result);
		for (int i = 0; i < items.Count; i++)
		{
			result[i] = (PointF)items[i];
		}
		return result;
	}

	private void DrawHighlight(ezp point, Color color)
	{
		if (data.ybx() == Axis.Line)
		{
			DrawMarker(point, color);
		}
		else
		{
			DrawBar(point, color);
		}
	}

	/// <summary>
	/// Draws a filled diamond centred on the stored location. With a line width setting of 1.5,
	/// lineWidth is 2, size 4.5 and the half-diagonal rounds to 2.
	/// </summary>
	private void DrawMarker(ezp point, Color color)
	{
		float x = point.axeu();
		float y = point.axev();
		float size = 3f;
		float lineWidth = (float)(data.ycs() / 0.75);
		if (lineWidth > 1f)
		{
			size += (lineWidth - 1f) * 1.5f;
		}
		PointF[] corners = new PointF[4];
		ExportHelper.ClearPoints(corners);
		int half = (int)(size / 2f + 0.5f);
		corners[0].X = x - (float)half;
		corners[0].Y = y;
		corners[1].X = x;
		corners[1].Y = y - (float)half;
		corners[2].X = x + (float)half;
		corners[2].Y = y;
		corners[3].X = x;
		corners[3].Y = y + (float)half;
		if (useCanvas)
		{
			using GraphicsPath graphicsPath = new GraphicsPath();
			using Brush brush = new SolidBrush(color);
			graphicsPath.AddPolygon(corners);
			canvas.lpn(brush, graphicsPath);
		}
		else
		{
			ShapeElement4 shape = new ShapeElement4();
			PathCollection path = PathCollection.FromPoints(corners, true);
			shape.SetFill(new SolidBrush(color));
			shape.aroh(path);
			drawing.aroh(shape);
		}
	}

	private void DrawBar(ezp point, Color color)
	{
		// A point whose bounds are empty draws nothing.
		RectangleF bounds = point.axfa();
		if (!bounds.IsEmpty)
		{
			// On the canvas path the brush is disposed right after filling; otherwise the shape
			// keeps it.
			Brush brush = new SolidBrush(color);
			if (useCanvas)
			{
				canvas.lpo(brush, bounds);
				brush.Dispose();
				return;
			}
			ShapeElement4 shape = new ShapeElement4(bounds);
			shape.SetFill(brush);
			drawing.aroh(shape);
		}
	}

	public void Dispose()
	{
		Release(true);
	}

	/// <summary>
	/// The disposed flag turns repeated calls into no-ops, and the canvas is released only when one
	/// was supplied.
	/// </summary>
	[Toggle(true)]
	protected void Release(bool disposing)
	{
		if (!disposed)
		{
			if (disposing && useCanvas)
			{
				canvas.Dispose();
			}
			disposed = true;
		}
	}
}
