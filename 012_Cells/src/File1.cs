using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

/// <summary>
/// Stateless static routines that work in two stages: ArrangeSeries sizes and places the plot box
/// through the setters on chartArea.addx(), and DrawBoxFaces later reads the stored box sizes to
/// fill the walls and floor, draw gridlines and draw the crossing line.
/// </summary>
internal struct ChartLayoutHelper {
	/// <summary>
	/// Builds a width-to-depth ratio from the category count, series count and the three percentage
	/// settings. It then picks the largest box that fits inside bounds once the depth is projected
	/// by rotation and elevation, and stores the width, height, depth and a centred origin. Chart
	/// types rejected by IsSkippedChartType leave the stored box untouched.
	/// </summary>
	internal static void ArrangeSeries(ChartArea chartArea, Rectangle bounds, bool horizontal) {
		if (IsSkippedChartType(chartArea)) {
			return;
		}
		ChartType2 chartType = chartArea.addw();
		// Each percentage setting becomes a fraction, so a setting of 150 gives 1.5.
		double depthPercent = chartArea.adct() / 100d;
		double gapDepth = chartArea.adcu() / 100d;
		double gapWidth = chartArea.adcv() / 100d;
		int pointCount = chartArea.addj().aeys();
		int seriesCount = chartArea.addj().Count;
		// For the types listed in IsStackedType, all series take up a single slot in the depth
		// formula.
		if (IsStackedType(chartType)) {
			seriesCount = 1;
		}
		int categoryCount;
		// When the category axis kind is 2, the category count comes from the DiffUnits span
		// between aaxw() and aaya() instead of from the point count.
		if (chartArea.adcl().aaxh() == (AxisKind3)2) {
			int dateSpan = AxisGridPainter.DiffUnits(chartArea.adcl().aaxg(), (int)chartArea.adcl().aaxw(), (int)chartArea.adcl().aaya(), chartArea.aded());
			if (IsBarLikeType(chartType)) {
				// With aaxb() or addc() set, the count is the span plus one, capped at the point
				// count. For example, a span of 10 with 6 points gives 6. Otherwise the span alone
				// is used, raised to 1 when it is zero.
				if (chartArea.adcl().aaxb() || chartArea.addc()) {
					categoryCount = dateSpan + 1;
					if (categoryCount > pointCount) {
						categoryCount = pointCount;
					}
				} else {
					categoryCount = dateSpan;
					if (categoryCount == 0) {
						categoryCount = 1;
					}
				}
			} else {
				categoryCount = dateSpan + 1;
			}
		} else if (IsBarLikeType(chartType)) {
			if (chartArea.adcl().aaxb() || chartArea.addc()) {
				categoryCount = pointCount;
			} else {
				// Without those flags, bar-like types use one fewer slot than there are points. A
				// single point would give 0, so that case is raised to 1.
				categoryCount = pointCount - 1;
				if (categoryCount == 0) {
					categoryCount = 1;
				}
			}
		} else {
			categoryCount = pointCount;
		}
		double depthRatio;
		// Worked example with 4 categories, 2 series, gapWidth 1.5, depthPercent 1 and gapDepth
		// 1.5: 4*3.5/(1+1.5) = 5.6. Flat-top types instead divide categories by series times
		// depthPercent: 4/(2*1) = 2.
		if (!HasFlatTop(chartArea)) {
			depthRatio = categoryCount * (seriesCount + gapWidth) / (depthPercent + gapDepth * depthPercent);
		} else {
			depthRatio = categoryCount / (seriesCount * depthPercent);
		}
		// The absolute value makes negative elevations shrink the box exactly as positive ones do.
		// Taking rotation modulo 180 keeps its sine non-negative, so 200 behaves like 20.
		double sinElevation = Math.Abs(Math.Sin(chartArea.adcw() * Math.PI / 180d));
		int rotation = chartArea.addg() % 180;
		double sinRotation = Math.Sin(rotation * Math.PI / 180d);
		if (chartArea.adcy()) {
			float heightScale = 1f;
			if (chartArea.addj().Count == 1 && IsTaperedType(chartType)) {
				heightScale = 0.67f;
			} else if (chartType == (ChartType2)3 || chartType == (ChartType2)5 || chartType == (ChartType2)4) {
				if (!chartArea.addc()) {
					heightScale = 0.65f;
				}
			}
			double widthByRotation;
			double widthByElevation;
			// There are two candidate widths. One makes the width plus the rotated depth fit the
			// bounds width; the other makes the height plus the elevated depth fit the bounds
			// height. Example: width 400, sinRotation 0.5 and depthRatio 5 give 400/1.1 ≈ 363.6.
			if (!horizontal) {
				widthByRotation = bounds.Width / (1d + sinRotation / depthRatio);
				widthByElevation = bounds.Height * bounds.Width / (bounds.Width * sinElevation / depthRatio + bounds.Height);
			} else {
				widthByRotation = bounds.Width * bounds.Width / (bounds.Height * sinRotation / depthRatio + bounds.Width);
				widthByElevation = bounds.Width / (1d + sinElevation / depthRatio);
			}
			double heightByRotation = widthByRotation * bounds.Height / bounds.Width;
			double heightByElevation = widthByElevation * bounds.Height / bounds.Width;
			// Choosing the candidate with the smaller height applies whichever constraint is
			// tighter, so both constraints are met.
			if (heightByRotation < heightByElevation) {
				chartArea.addx().acgg((float)widthByRotation);
				chartArea.addx().acgi((float)heightByRotation);
			} else {
				chartArea.addx().acgg((float)widthByElevation);
				chartArea.addx().acgi((float)heightByElevation);
			}
			// The scale is applied after the fit, so the box only ever gets shorter than the
			// fitted size.
			chartArea.addx().acgi(chartArea.addx().acgl() * heightScale);
			// The depth is the stored width (vertical) or the already-scaled stored height
			// (horizontal) divided by depthRatio.
			chartArea.addx().acgh(!horizontal ? (float)(chartArea.addx().acgj() / depthRatio) : (float)(chartArea.addx().acgl() / depthRatio));
			// When addc() is set, the height also gives up the height of adcr().ztw.
			if (chartArea.addc()) {
				chartArea.addx().acgi(chartArea.addx().acgl() - chartArea.adcr().ztw.Height);
			}
			// X centres the box across bounds. Y is the box's bottom edge when centred vertically:
			// bounds Y 0, height 300 and box height 200 give 250.
			chartArea.addx().acge(bounds.X + (bounds.Width - chartArea.addx().acgj()) / 2f);
			chartArea.addx().acgf(bounds.Y + bounds.Height - (bounds.Height - chartArea.addx().acgl()) / 2f);
			return;
		}
		// A setting of 100 gives a ratio of 1. It is then cut to 0.67 for single-series tapered
		// types or to 0.65 for bar-like types.
		double heightRatio = chartArea.adcx() / 100d;
		if (chartArea.addj().Count == 1 && IsTaperedType(chartType)) {
			heightRatio *= 0.67f;
		} else if (IsBarLikeType(chartType)) {
			heightRatio *= 0.65f;
		}
		double fitWidth;
		double fitWidthByHeight;
		// Vertical: width*heightRatio + width*sinElevation/depthRatio = bounds.Height is solved
		// for the width. Horizontal: heightRatio acts as width over height, so the height is
		// width/heightRatio and the depth is projected from the height.
		if (!horizontal) {
			fitWidth = bounds.Width / (1d + sinRotation / depthRatio);
			fitWidthByHeight = bounds.Height / (heightRatio + sinElevation / depthRatio);
		} else {
			fitWidth = bounds.Width / (1d + sinRotation / depthRatio / heightRatio);
			fitWidthByHeight = bounds.Height * heightRatio / (1d + sinElevation / depthRatio);
		}
		double fitHeight;
		double fitHeightByHeight;
		if (!horizontal) {
			fitHeight = fitWidth * heightRatio;
			fitHeightByHeight = fitWidthByHeight * heightRatio;
		} else {
			fitHeight = fitWidth / heightRatio;
			fitHeightByHeight = fitWidthByHeight / heightRatio;
		}
		// As in the other branch, the smaller height marks the binding constraint.
		if (fitHeight < fitHeightByHeight) {
			chartArea.addx().acgg((float)fitWidth);
			chartArea.addx().acgi((float)fitHeight);
		} else {
			chartArea.addx().acgg((float)fitWidthByHeight);
			chartArea.addx().acgi((float)fitHeightByHeight);
		}
		chartArea.addx().acgh(!horizontal ? (float)(chartArea.addx().acgj() / depthRatio) : (float)(chartArea.addx().acgl() / depthRatio));
		chartArea.addx().acge(bounds.X + (bounds.Width - chartArea.addx().acgj()) / 2f);
		// bounds.Bottom equals Y plus Height, matching the origin rule used in the other branch.
		chartArea.addx().acgf(bounds.Bottom - (bounds.Height - chartArea.addx().acgl()) / 2f);
	}

	/// <summary>
	/// Type codes whose series are counted as a single depth slot in ArrangeSeries.
	/// </summary>
	private static bool IsStackedType(ChartType2 chartType) {
		switch ((int)chartType) {
		case 10:
		case 11:
		case 19:
		case 20:
		case 22:
		case 23:
		case 25:
		case 26:
		case 29:
		case 30:
		case 32:
		case 33:
		case 51:
		case 52:
		case 54:
		case 55:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Type codes that get the adjusted category count and the 0.65 height scale.
	/// </summary>
	private static bool IsBarLikeType(ChartType2 chartType) {
		switch ((int)chartType) {
		case 3:
		case 4:
		case 5:
		case 43:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Type codes that get the 0.67 height scale when there is exactly one series.
	/// </summary>
	private static bool IsTaperedType(ChartType2 chartType) {
		switch ((int)chartType) {
		case 17:
		case 27:
		case 34:
		case 56:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Fills the floor and the walls, draws gridlines for each axis across its wall pair, and
	/// outlines the floor. It then outlines the walls after the gridlines so the borders sit on
	/// top, and finally draws a line where the axes cross when that position is not zero. Each call
	/// appends eight more points to addx().acgc.
	/// </summary>
	internal static void DrawBoxFaces(Canvas canvas, ChartArea chartArea, bool horizontal) {
		if (IsSkippedChartType(chartArea) || chartArea.addl().becc()) {
			return;
		}
		PointF[] corners = ErrorBarRenderer.ComputeBarCorners(chartArea);
		// Corners must hold at least eight entries.
		for (int i = 0; i <= 7; i++) {
			chartArea.addx().acgc.Add(new PointF(corners[i].X, corners[i].Y));
		}
		// Pairs of points: 0→1 gives the direction the axis values run along, and points 0, 2 and
		// 4 are the start, bend and end of each two-segment gridline. When aaxo() is true, each
		// pair is swapped so values count from the opposite edge.
		PointF[] axisPoints = new PointF[6];
		ExportHelper.ClearPoints(axisPoints);
		float faceOpacity = 0.7f;
		if (horizontal) {
			if (chartArea.adcw() >= 0) {
				GraphicsPath floorPath = new GraphicsPath();
				floorPath.AddPolygon(new PointF[] { corners[0], corners[3], corners[7], corners[4] });
				chartArea.adda().arev().asub(floorPath, faceOpacity);
				floorPath.Dispose();
			}
			// The side wall is filled at 0.7 opacity, while the back wall takes the
			// single-argument fill. Both paths stay alive until their outlines are drawn and are
			// only then disposed.
			GraphicsPath sideWall = new GraphicsPath();
			sideWall.AddPolygon(new PointF[] { corners[0], corners[1], corners[2], corners[3] });
			chartArea.addz().acgg().asub(sideWall, faceOpacity);
			GraphicsPath backWall = new GraphicsPath();
			backWall.AddPolygon(new PointF[] { corners[2], corners[3], corners[7], corners[6] });
			chartArea.adeb().acgg().asub(backWall);
			if (!chartArea.addo().aaxo()) {
				SelectCorners(axisPoints, corners, 0, 1, 3, 2, 7, 6);
			} else {
				SelectCorners(axisPoints, corners, 1, 0, 2, 3, 6, 7);
			}
			DrawAxisGridLines(canvas, chartArea.addo(), axisPoints);
			if (!chartArea.adcl().aaxo()) {
				SelectCorners(axisPoints, corners, 0, 4, 3, 7, 2, 6);
			} else {
				SelectCorners(axisPoints, corners, 4, 0, 7, 3, 6, 2);
			}
			DrawAxisGridLines(canvas, chartArea.adcl(), axisPoints);
			DrawFloorBorder(canvas, chartArea, corners, horizontal);
			chartArea.adeb().acgf().cbll(backWall);
			chartArea.addz().acgf().cbll(sideWall);
			backWall.Dispose();
			sideWall.Dispose();
		} else {
			if (chartArea.adcw() > 0) {
				GraphicsPath floorPath = new GraphicsPath();
				floorPath.AddPolygon(new PointF[] { corners[0], corners[1], corners[2], corners[3] });
				chartArea.adda().arev().asub(floorPath, faceOpacity);
				floorPath.Dispose();
			}
			GraphicsPath sideWall = new GraphicsPath();
			GraphicsPath backWall = new GraphicsPath();
			// Below 180 the side wall uses corners 0,3,7,4; otherwise it moves to 1,2,6,5, and the
			// addo() gridlines follow that wall.
			if (chartArea.addg() < 180) {
				sideWall.AddPolygon(new PointF[] { corners[0], corners[3], corners[7], corners[4] });
				chartArea.addz().acgg().asub(sideWall, faceOpacity);
				backWall.AddPolygon(new PointF[] { corners[2], corners[3], corners[7], corners[6] });
				chartArea.adeb().acgg().asub(backWall);
				if (!chartArea.addo().aaxo()) {
					SelectCorners(axisPoints, corners, 0, 4, 3, 7, 2, 6);
				} else {
					SelectCorners(axisPoints, corners, 4, 0, 7, 3, 6, 2);
				}
			} else {
				sideWall.AddPolygon(new PointF[] { corners[1], corners[2], corners[6], corners[5] });
				chartArea.addz().acgg().asub(sideWall, faceOpacity);
				backWall.AddPolygon(new PointF[] { corners[2], corners[3], corners[7], corners[6] });
				chartArea.adeb().acgg().asub(backWall);
				if (!chartArea.addo().aaxo()) {
					SelectCorners(axisPoints, corners, 1, 5, 2, 6, 3, 7);
				} else {
					SelectCorners(axisPoints, corners, 5, 1, 6, 2, 7, 3);
				}
			}
			DrawAxisGridLines(canvas, chartArea.addo(), axisPoints);
			if (!chartArea.adcl().aaxo()) {
				SelectCorners(axisPoints, corners, 0, 1, 3, 2, 7, 6);
			} else {
				SelectCorners(axisPoints, corners, 1, 0, 2, 3, 6, 7);
			}
			DrawAxisGridLines(canvas, chartArea.adcl(), axisPoints);
			// Only the vertical layout draws gridlines for a third axis, adds().
			if (!chartArea.adds().aaxo()) {
				SelectCorners(axisPoints, corners, 1, 2, 0, 3, 4, 7);
			} else {
				SelectCorners(axisPoints, corners, 2, 1, 3, 0, 7, 4);
			}
			DrawAxisGridLines(canvas, chartArea.adds(), axisPoints);
			DrawFloorBorder(canvas, chartArea, corners, horizontal);
			chartArea.adeb().acgf().cbll(backWall);
			chartArea.addz().acgf().cbll(sideWall);
			backWall.Dispose();
			sideWall.Dispose();
		}
		// A zero offset skips the line. Horizontally the line runs across the box height;
		// vertically it runs between label corners 2 and 3.
		int crossOffset = ComputeCrossingOffset(chartArea.addo(), horizontal);
		if (crossOffset != 0) {
			PointF[] labelCorners = LabelLayout2.GetLabelCorners(chartArea);
			if (horizontal) {
				chartArea.adcl().bxrv().cbll(labelCorners[2].X + crossOffset, labelCorners[2].Y, labelCorners[2].X + crossOffset, labelCorners[2].Y - chartArea.addx().acgl());
				return;
			}
			chartArea.adcl().bxrv().cbll(labelCorners[2].X, labelCorners[2].Y - crossOffset, labelCorners[3].X, labelCorners[3].Y - crossOffset);
		}
	}

	/// <summary>
	/// Copies corners at the listed indices into target in order. Target must be at least as long
	/// as order.
	/// </summary>
	private static void SelectCorners(PointF[] target, PointF[] corners, params int[] order) {
		for (int i = 0; i < order.Length; i++) {
			target[i] = corners[order[i]];
		}
	}

	/// <summary>
	/// Converts the aaxi() position into pixels as a fraction of max minus min times the box
	/// length, truncated to an int. Example: min 0, max 100, crossing 25, length 200 gives 50; with
	/// aaxo() set, it is measured from the maximum and gives 150. Values first pass through aaxq()
	/// when aaxl() is true.
	/// </summary>
	private static int ComputeCrossingOffset(ValueAxis axis, bool horizontal) {
		ChartArea chartArea = axis.bxru();
		double crossesAt = axis.aaxl() ? axis.aaxq(axis.aaxi()) : axis.aaxi();
		double maximum = axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw();
		double minimum = axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya();
		if (axis.aaxo()) {
			crossesAt = maximum - crossesAt;
		} else {
			crossesAt -= minimum;
		}
		// Vertical layouts measure along the stored height, horizontal ones along the width.
		float length = chartArea.addx().acgl();
		if (horizontal) {
			length = chartArea.addx().acgj();
		}
		return (int)(crossesAt / (maximum - minimum) * length);
	}

	/// <summary>
	/// Outlines the same quadrilateral the floor fill uses, but only when adcw() is strictly
	/// positive.
	/// </summary>
	private static void DrawFloorBorder(Canvas canvas, ChartArea chartArea, PointF[] corners, bool horizontal) {
		if (chartArea.adcw() > 0) {
			GraphicsPath borderPath = new GraphicsPath();
			if (horizontal) {
				borderPath.AddLine(corners[0], corners[3]);
				borderPath.AddLine(corners[3], corners[7]);
				borderPath.AddLine(corners[7], corners[4]);
				borderPath.AddLine(corners[4], corners[0]);
			} else {
				borderPath.AddLine(corners[0], corners[1]);
				borderPath.AddLine(corners[1], corners[2]);
				borderPath.AddLine(corners[2], corners[3]);
				borderPath.AddLine(corners[3], corners[0]);
			}
			chartArea.adda().areu().cbll(borderPath);
			borderPath.Dispose();
		}
	}

	/// <summary>
	/// Works out how far one axis unit moves along points 0→1. For every major value and then every
	/// minor value, it shifts the start, bend and end by offset times that step and draws two
	/// segments.
	/// </summary>
	private static void DrawAxisGridLines(Canvas canvas, ValueAxis axis, PointF[] points) {
		ChartArea chartArea = axis.bxru();
		DateUnit baseUnit = axis.aaxg();
		double maximum = axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw();
		double minimum = axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya();
		double majorUnit = axis.aaxl() ? axis.aaxq(axis.aaxu()) : axis.aaxu();
		double minorUnit = axis.aaxl() ? axis.aaxq(axis.aaxy()) : axis.aaxy();
		// For a date axis, the span counts units inclusively, so a difference of 10 units gives
		// 11.
		bool isDateAxis = axis.aaxf() == 0 && axis.aaxh() == (AxisKind3)2;
		double span;
		if (isDateAxis) {
			span = AxisGridPainter.DiffUnits(baseUnit, (int)maximum, (int)minimum, chartArea.aded()) + 1;
		} else {
			span = maximum - minimum;
		}
		// Example: X running from 0 to 200 over a span of 100 gives 2 pixels per unit.
		double stepX = (points[1].X - points[0].X) / span;
		double stepY = (points[1].Y - points[0].Y) / span;
		// Majors need aedk() on bxrx() and a positive unit. A zero unit would never advance the
		// numeric value, so the loop would not end.
		if (axis.bxrx().aedk() && majorUnit > 0d) {
			double value;
			if (isDateAxis) {
				value = AxisGridPainter.AddUnits(axis.aaxg(), axis.aaxv(), (int)majorUnit, (int)minimum, chartArea.aded());
			} else {
				value = minimum;
			}
			PointF start = ExportHelper.ClonePoint(points[0]);
			PointF middle = ExportHelper.ClonePoint(points[2]);
			PointF end = ExportHelper.ClonePoint(points[4]);
			// The loop includes the maximum, so a value landing exactly on it still gets a line.
			while (value <= maximum) {
				double offset;
				if (isDateAxis) {
					offset = AxisGridPainter.DiffUnits(baseUnit, (int)value, (int)minimum, chartArea.aded());
				} else {
					offset = value - minimum;
				}
				start.X = points[0].X + (float)(stepX * offset);
				start.Y = points[0].Y + (float)(stepY * offset);
				middle.X = points[2].X + (float)(stepX * offset);
				middle.Y = points[2].Y + (float)(stepY * offset);
				end.X = points[4].X + (float)(stepX * offset);
				end.Y = points[4].Y + (float)(stepY * offset);
				axis.bxrx().cbll(start, middle);
				axis.bxrx().cbll(middle, end);
				if (isDateAxis) {
					value = AxisGridPainter.AddUnits(axis.aaxg(), axis.aaxv(), (int)majorUnit, (int)value, chartArea.aded());
				} else {
					value += majorUnit;
				}
			}
		}
		if (axis.bxry().aedk() && minorUnit > 0d) {
			double value;
			if (isDateAxis) {
				value = AxisGridPainter.AddUnits(axis.aaxg(), axis.aaxz(), (int)minorUnit, (int)minimum, chartArea.aded());
			} else {
				// Numeric minors start one unit above the minimum, so no minor line is drawn at
				// the minimum itself.
				value = minimum + minorUnit;
			}
			PointF start = ExportHelper.ClonePoint(points[0]);
			PointF middle = ExportHelper.ClonePoint(points[2]);
			PointF end = ExportHelper.ClonePoint(points[4]);
			while (value <= maximum) {
				double offset;
				if (isDateAxis) {
					offset = AxisGridPainter.DiffUnits(baseUnit, (int)value, (int)minimum, chartArea.aded());
				} else {
					offset = value - minimum;
				}
				start.X = points[0].X + (float)(stepX * offset);
				start.Y = points[0].Y + (float)(stepY * offset);
				middle.X = points[2].X + (float)(stepX * offset);
				middle.Y = points[2].Y + (float)(stepY * offset);
				end.X = points[4].X + (float)(stepX * offset);
				end.Y = points[4].Y + (float)(stepY * offset);
				axis.bxry().cbll(start, middle);
				axis.bxry().cbll(middle, end);
				if (isDateAxis) {
					value = AxisGridPainter.AddUnits(axis.aaxg(), axis.aaxz(), (int)minorUnit, (int)value, chartArea.aded());
				} else {
					value += minorUnit;
				}
			}
		}
	}

	/// <summary>
	/// Both entry points return at once for type codes 45 and 48.
	/// </summary>
	private static bool IsSkippedChartType(ChartArea chartArea) {
		ChartType2 chartType = chartArea.addw();
		return chartType == (ChartType2)45 || chartType == (ChartType2)48;
	}

	/// <summary>
	/// Type codes that use the simpler categories-over-series depth formula in ArrangeSeries.
	/// </summary>
	internal static bool HasFlatTop(ChartArea chartArea) {
		switch ((int)chartArea.addw()) {
		case 3:
		case 17:
		case 27:
		case 34:
		case 43:
		case 56:
			return true;
		default:
			return false;
		}
	}
}

/// <summary>
/// Passes every capability query, position change, read, write, flush and length change straight
/// through to the wrapped stream.
/// </summary>
internal class ForwardingStream : Stream {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected readonly Stream innerStream;

	public ForwardingStream(Stream stream) {
		this.innerStream = stream;
	}

	public override bool CanRead {
		get {
			return this.innerStream.CanRead;
		}
	}

	public override bool CanSeek {
		get {
			return this.innerStream.CanSeek;
		}
	}

	public override bool CanWrite {
		get {
			return this.innerStream.CanWrite;
		}
	}

	public override long Length {
		get {
			return this.innerStream.Length;
		}
	}

	public override long Position {
		get {
			return this.innerStream.Position;
		}

		set {
			this.innerStream.Position = value;
		}
	}

	/// <summary>
	/// The inner stream is handed to StreamUtil.CloseStream before the base close runs.
	/// </summary>
	public override void Close() {
		StreamUtil.CloseStream(this.innerStream);
		base.Close();
	}

	public override void Flush() {
		this.innerStream.Flush();
	}

	public override long Seek(long offset, SeekOrigin origin) {
		return this.innerStream.Seek(offset, origin);
	}

	public override void SetLength(long value) {
		this.innerStream.SetLength(value);
	}

	public override int Read(byte[] buffer, int offset, int count) {
		return this.innerStream.Read(buffer, offset, count);
	}

	public override int ReadByte() {
		return this.innerStream.ReadByte();
	}

	public override void Write(byte[] buffer, int offset, int count) {
		this.innerStream.Write(buffer, offset, count);
	}

	public override void WriteByte(byte value) {
		this.innerStream.WriteByte(value);
	}
}

/// <summary>
/// Every getter first maps its index, or row and column, through indexMapping.wlc and then reads
/// the resulting slot from counterSource.
/// </summary>
internal sealed class CellValueAccessor : CalcBase {
	private readonly ICounterSource counterSource;
	private readonly IndexMapping indexMapping;

	internal CellValueAccessor(ICounterSource source, IndexMapping mapping) {
		this.counterSource = source;
		this.indexMapping = mapping;
	}

	public int GetIntAt(int index) {
		return this.counterSource.GetIndexAt(this.indexMapping.wlc(index));
	}

	public double GetValueAt(int index) {
		return this.counterSource.GetAverageAt(this.indexMapping.wlc(index));
	}

	public double GetScaleAt(int index) {
		return this.counterSource.GetRateAt(this.indexMapping.wlc(index));
	}

	public int GetIntAt(int row, int column) {
		return this.counterSource.GetIndexAt(this.indexMapping.wlc(row, column));
	}

	public double GetValueAt(int row, int column) {
		return this.counterSource.GetAverageAt(this.indexMapping.wlc(row, column));
	}

	public double GetScaleAt(int row, int column) {
		return this.counterSource.GetRateAt(this.indexMapping.wlc(row, column));
	}

	/// <summary>
	/// Converts entries 1 and 2 through GetMinAt, passes the whole array to wlc, and then converts
	/// entries 1 and 2 back through GetIndexAt. The array needs at least three entries.
	/// </summary>
	public void TransformIndices(int[] indices) {
		indices[1] = this.counterSource.GetMinAt(indices[1]);
		indices[2] = this.counterSource.GetMinAt(indices[2]);
		this.indexMapping.wlc(indices);
		indices[1] = this.counterSource.GetIndexAt(indices[1]);
		indices[2] = this.counterSource.GetIndexAt(indices[2]);
	}

	/// <summary>
	/// Follows the same pattern as TransformIndices, using GetCountAt before wlc and GetMaxAt after
	/// it.
	/// </summary>
	public void TransformValues(int[] indices) {
		indices[1] = this.counterSource.GetCountAt(indices[1]);
		indices[2] = this.counterSource.GetCountAt(indices[2]);
		this.indexMapping.wlc(indices);
		indices[1] = this.counterSource.GetMaxAt(indices[1]);
		indices[2] = this.counterSource.GetMaxAt(indices[2]);
	}
}
