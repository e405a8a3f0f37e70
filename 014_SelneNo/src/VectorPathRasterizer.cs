/*
 * Turns closed cubic Bézier outlines from a VectorPathDataBase into an 8-bit mask buffer sized to
 * the outline's pixel bounds. The constructor precomputes the geometry: it groups knot records
 * into subpaths and builds one segment per pair of consecutive knots. It then casts horizontal and
 * vertical lines across each pixel row and column of the bounds and uses the outline crossings to
 * fill outlinePoints (ordered along the outline), edgeRows (edge pixels per row) and maskBounds.
 * RasterizeMask paints anti-aliased outline pixels from outlinePoints and, in extended mode, fills
 * spans between edge pixels that IsInsideFill reports as interior. Path coordinates are divided by
 * scaleX and scaleY to get pixels, and the knot points' Y component serves as the horizontal axis
 * throughout.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.ShapeSegments;

/// <summary>
/// Vector (in point of sence) layer mask
/// </summary>
[Tag]
internal sealed class VectorPathRasterizer
{
	/// <summary>
	/// Initializes a new instance of the <see cref="T:VectorPathRasterizer" /> class.
	/// This instance based on current layer exporter
	/// </summary>
	/// <param name="layerExporter">The layer exporter.</param>
	/// <param name="maxValueInBezierOutline">The horizontal scale of layer mask</param>
	/// <param name="areaMaximumSideSize">The vertical scale of layer mask</param>
	/// <exception cref="T:System.ArgumentNullException">layerExporter</exception>
	/// <exception cref="T:System.ArgumentOutOfRangeException">width or height less than 1 or bigger than 65535</exception>
	public VectorPathRasterizer(VectorPathDataBase layerExporter, int maxValueInBezierOutline, int areaMaximumSideSize)
	{
		bool flag = layerExporter == null;
		if (flag)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312868880), StringDecoder.DecodeString(312868903));
		}
		bool flag2 = maxValueInBezierOutline <= 0 || areaMaximumSideSize <= 0 || maxValueInBezierOutline > 65535 || areaMaximumSideSize > 65535;
		if (flag2)
		{
			throw new ArgumentOutOfRangeException(string.Format(StringDecoder.DecodeString(312869841), 65535));
		}
		this.edgeRows = new Dictionary<int, SortedList<int, double>>();
		this.outlinePoints = new SortedList<double, PointF>();
		this.pathData = layerExporter;
		// scaleX is path units per pixel: for a width of 257 it is 16777216 / 256 = 65536, so a
		// horizontal path coordinate of 16777216 lands on pixel 256, the last column. scaleY
		// follows the same rule for the height.
		this.scaleX = 1.67769600E+07 / (double)(maxValueInBezierOutline - 1);
		this.scaleY = 1.67769600E+07 / (double)(areaMaximumSideSize - 1);
		// CreateOutline must run after the scales are set, because it divides by them when sizing
		// the bounds and placing pixels.
		this.CreateOutline();
	}

	/// <summary>
	/// Gets the outline bounds.
	/// </summary>
	/// <returns>
	/// The outline bounds.
	/// </returns>
	public Rectangle GetMaskBounds()
	{
		return this.maskBounds;
	}

	private void SetMaskBounds(Rectangle value)
	{
		this.maskBounds = value;
	}

	/// <summary>
	/// Determines whether the specified pixel lies on the outline.
	/// </summary>
	/// <param name="x">The x.</param>
	/// <param name="y">The y.</param>
	/// <returns>
	///   <c>true</c> if the specified pixel lies on the outline; otherwise, <c>false</c>.
	/// </returns>
	public bool HasEdgeAt(int x, int y)
	{
		SortedList<int, double> sortedList;
		// Rows come from edgeRows, which BuildEdges fills; a row with no recorded edge pixel
		// returns false without checking columns.
		bool flag = !this.edgeRows.TryGetValue(y, out sortedList);
		return !flag && sortedList.ContainsKey(x);
	}

	/// <summary>
	/// Determines whether ray is cross the outline.
	/// </summary>
	/// <param name="x">The x.</param>
	/// <param name="y">The y.</param>
	/// <returns>
	///   <c>true</c> if ray is cross the outline; otherwise, <c>false</c>.
	/// </returns>
	public bool IsInsideFill(double x, double y)
	{
		// Even-odd test: a line from a point above and to the left of the origin to (x, y) is
		// intersected with every curve, and an odd crossing count means inside. The halving is
		// integer division, so for bounds 41 by 20 the first start point is (-20, -20).
		Rectangle rectangle = this.GetMaskBounds();
		double num = (double)(-rectangle.Width / 2);
		Dictionary<double, PointF> intersections = this.FindIntersections(num, (double)(-rectangle.Height), x, y);
		// An even count can come from a line grazing a curve or passing through a knot, so a
		// second line from another direction, (-41, -10) in the same example, decides. An odd
		// first result is kept as it is.
		if (intersections.Count % 2 != 1)
		{
			rectangle = this.GetMaskBounds();
			double num2 = (double)(-rectangle.Width);
			rectangle = this.GetMaskBounds();
			intersections = this.FindIntersections(num2, (double)(-rectangle.Height / 2), x, y);
		}
		return intersections.Count % 2 == 1;
	}

	/// <summary>
	/// Converts mask in a byte array with 8 bits per sample (raw image data).
	/// </summary>
	/// <param name="extended">if set to <c>true</c> extended mask mode.</param>
	/// <returns>8-bit color component per pixel byte array</returns>
	public byte[] RasterizeMask(bool extended)
	{
		// The buffer is row-major with Width bytes per row, and its first pixel is maskBounds.X,
		// maskBounds.Y.
		int width = this.GetMaskBounds().Width;
		int height = this.GetMaskBounds().Height;
		byte[] array = new byte[width * height];
		// The outline is painted whether or not extended is set; extended only adds interior
		// spans.
		this.DrawOutline(array);
		bool flag = extended;
		if (flag)
		{
			foreach (KeyValuePair<int, SortedList<int, double>> keyValuePair in this.edgeRows)
			{
				int key = keyValuePair.Key;
				// num holds the previous edge column in the row, and flag2 says whether one has
				// been seen, so the first edge only records its column.
				int num = -1;
				bool flag2 = false;
				foreach (KeyValuePair<int, double> keyValuePair2 in keyValuePair.Value)
				{
					int key2 = keyValuePair2.Key;
					// Columns come in ascending order from the SortedList. A gap is filled only if
					// it is at least one pixel wide and both pixels bordering it test inside:
					// edges at 5 and 9 test 6 and 8, then fill 6, 7 and 8. A gap whose two borders
					// disagree stays empty.
					bool flag3 = flag2 && key2 - num > 1 && this.IsInsideFill((double)(num + 1), (double)key) && this.IsInsideFill((double)(key2 - 1), (double)key);
					if (flag3)
					{
						for (int i = num + 1; i < key2; i++)
						{
							// edgeRows holds absolute pixel coordinates, so the bounds origin is
							// subtracted to index the buffer.
							this.SetPixel(array, i - this.GetMaskBounds().X, key - this.GetMaskBounds().Y, 255.0);
						}
					}
					num = key2;
					flag2 = true;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Knot records accumulate into the current subpath. A LengthRecord closes the group only when
	/// it already has knots, and other record types are ignored. The trailing group is always
	/// added, even when empty; with no records this gives one empty subpath, which yields no
	/// segments.
	/// </summary>
	private static List<Point[][]> CollectPaths(VectorPathDataBase layerExporter)
	{
		List<Point[][]> list = new List<Point[][]>();
		List<Point[]> paths = new List<Point[]>();
		foreach (VectorPathRecord record in layerExporter.Paths)
		{
			BezierKnotRecord bezierKnotRecord = record as BezierKnotRecord;
			bool flag = bezierKnotRecord != null;
			if (flag)
			{
				paths.Add(bezierKnotRecord.Points);
			}
			else
			{
				bool flag2 = record is LengthRecord && paths.Count > 0;
				if (flag2)
				{
					list.Add(paths.ToArray());
					paths.Clear();
				}
			}
		}
		list.Add(paths.ToArray());
		return list;
	}

	/// <summary>
	/// Gives the distance from a pixel coordinate to the edge of its pixel in the direction of
	/// travel. Moving positive from 3.2, rounding gives 3, so 3 - 3.2 + 0.5 = 0.3, the distance to
	/// edge 3.5. Moving negative gives 3.2 - 3 + 0.5 = 0.7, the distance to 2.5, and no movement
	/// gives 0. Math.Round sends halves to even, so 2.5 rounds to 2.
	/// </summary>
	private static double GetEdgeFraction(double simpleValue, double deltaValue)
	{
		bool flag = deltaValue > 0.0;
		double result;
		if (flag)
		{
			result = System.Math.Round(simpleValue) - simpleValue + 0.5;
		}
		else
		{
			bool flag2 = deltaValue < 0.0;
			if (flag2)
			{
				result = simpleValue - System.Math.Round(simpleValue) + 0.5;
			}
			else
			{
				result = 0.0;
			}
		}
		return result;
	}

	/// <summary>
	/// Splits a total weight of 1 between the axes by slope: the minor axis gets half its ratio to
	/// the major axis, and the major axis gets the rest. For (1, 3), x gets 1/3/2 ≈ 0.167 and y ≈
	/// 0.833. Equal magnitudes, zero included, give 0.5 each, and signs are dropped first.
	/// </summary>
	private static void GetDirectionWeights(double x, double y, out double coefficientX, out double coefficientY)
	{
		y = System.Math.Abs(y);
		x = System.Math.Abs(x);
		bool flag = y > x;
		if (flag)
		{
			coefficientX = System.Math.Abs(x / y) / 2.0;
			coefficientY = 1.0 - coefficientX;
		}
		else
		{
			bool flag2 = y < x;
			if (flag2)
			{
				coefficientY = System.Math.Abs(y / x) / 2.0;
				coefficientX = 1.0 - coefficientY;
			}
			else
			{
				coefficientX = 0.5;
				coefficientY = 0.5;
			}
		}
	}

	/// <summary>
	/// Builds the box of the four control points, which contains the curve. The box is transposed:
	/// its X and width come from the points' Y values, and its Y and height from their X values.
	/// FindIntersections matches this by passing yCoefficients as the first axis.
	/// </summary>
	private static RectangleF GetSegmentBounds(BezierSegment value)
	{
		return new RectangleF(System.Math.Min((float)value.StartPoint.Y, Math.Min((float)value.FirstControlPoint.Y, System.Math.Min((float)value.SecondControlPoint.Y, (float)value.EndPoint.Y))), System.Math.Min((float)value.StartPoint.X, Math.Min((float)value.FirstControlPoint.X, System.Math.Min((float)value.SecondControlPoint.X, (float)value.EndPoint.X))), System.Math.Max((float)value.StartPoint.Y, Math.Max((float)value.FirstControlPoint.Y, System.Math.Max((float)value.SecondControlPoint.Y, (float)value.EndPoint.Y))) - System.Math.Min((float)value.StartPoint.Y, Math.Min((float)value.FirstControlPoint.Y, System.Math.Min((float)value.SecondControlPoint.Y, (float)value.EndPoint.Y))), System.Math.Max((float)value.StartPoint.X, Math.Max((float)value.FirstControlPoint.X, System.Math.Max((float)value.SecondControlPoint.X, (float)value.EndPoint.X))) - System.Math.Min((float)value.StartPoint.X, Math.Min((float)value.FirstControlPoint.X, System.Math.Min((float)value.SecondControlPoint.X, (float)value.EndPoint.X))));
	}

	/// <summary>
	/// Loads the vector mask into a byte array.
	/// </summary>
	/// <param name="imageBuffer">A byte array representing a image.</param>
	private void DrawOutline(byte[] imageBuffer)
	{
		// Walks outlinePoints in key order and pairs each point with the next one, the last with
		// the first, so the closed outline is visited once.
		int num = 0;
		int count = this.outlinePoints.Keys.Count;
		for (;;)
		{
			bool flag = num < count;
			if (!flag)
			{
				break;
			}
			double num2 = this.outlinePoints.Keys[num];
			double num3 = (num == count - 1) ? this.outlinePoints.Keys[0] : this.outlinePoints.Keys[num + 1];
			PointF pointF = this.outlinePoints[num2];
			PointF pointF2 = this.outlinePoints[num3];
			// Both points are converted to pixel coordinates, but only the first is rounded to
			// choose the painted pixel.
			double num4 = (double)pointF.X / this.scaleX;
			double num5 = (double)pointF.Y / this.scaleY;
			double num6 = (double)pointF2.X / this.scaleX;
			double num7 = (double)pointF2.Y / this.scaleY;
			double num8 = System.Math.Round(num4);
			double num9 = System.Math.Round(num5);
			// When the step to the next point keeps the same x or y (tolerance double.Epsilon),
			// the pixel is painted fully opaque without anti-aliasing.
			bool flag2 = GeometryUtils.IsWithinTolerance(num4, num6, double.Epsilon) || GeometryUtils.IsWithinTolerance(num5, num7, double.Epsilon);
			if (flag2)
			{
				double num10 = num8;
				Rectangle rectangle = this.GetMaskBounds();
				double num11 = num10 - (double)rectangle.X;
				double num12 = num9;
				rectangle = this.GetMaskBounds();
				double num13 = num12 - (double)rectangle.Y;
				this.SetPixel(imageBuffer, (int)num11, (int)num13, 255.0);
			}
			else
			{
				PointF pointF3;
				// Otherwise the pixel gets a partial value b. The neighbor point comes back in
				// pixel units, or Empty when it should not be painted.
				byte b = this.GetAntialiasValue(pointF, num, out pointF3);
				double num14 = num8;
				Rectangle rectangle = this.GetMaskBounds();
				double num15 = num14 - (double)rectangle.X;
				double num16 = num9;
				rectangle = this.GetMaskBounds();
				double num17 = num16 - (double)rectangle.Y;
				this.SetPixel(imageBuffer, (int)num15, (int)num17, (double)b);
				bool flag3 = !pointF3.IsEmpty;
				if (flag3)
				{
					num4 = System.Math.Round((double)pointF3.X);
					num5 = System.Math.Round((double)pointF3.Y);
					// The complementary value 255 - b goes to the horizontally adjacent pixel when
					// the neighbor rounds to another column; b = 76 leaves 179.
					bool flag4 = !GeometryUtils.IsWithinTolerance(num4, num8, double.Epsilon);
					if (flag4)
					{
						double num18 = num4;
						rectangle = this.GetMaskBounds();
						double num19 = num18 - (double)rectangle.X;
						double num20 = num9;
						rectangle = this.GetMaskBounds();
						double num21 = num20 - (double)rectangle.Y;
						this.SetPixel(imageBuffer, (int)num19, (int)num21, 255.0 - (double)b);
					}
					// In the same way, the vertically adjacent pixel gets 255 - b when the
					// neighbor rounds to another row.
					bool flag5 = !GeometryUtils.IsWithinTolerance(num5, num9, double.Epsilon);
					if (flag5)
					{
						double num22 = num8;
						rectangle = this.GetMaskBounds();
						double num23 = num22 - (double)rectangle.X;
						double num24 = num5;
						rectangle = this.GetMaskBounds();
						double num25 = num24 - (double)rectangle.Y;
						this.SetPixel(imageBuffer, (int)num23, (int)num25, 255.0 - (double)b);
					}
				}
			}
			num++;
		}
	}

	/// <summary>
	/// Coordinates are relative to maskBounds, and anything outside the buffer is dropped without
	/// error.
	/// </summary>
	private void SetPixel(byte[] imageBuffer, int x, int y, double value)
	{
		bool flag = x >= 0 && y >= 0;
		if (flag)
		{
			bool flag2 = x < this.GetMaskBounds().Width;
			if (flag2)
			{
				bool flag3 = y >= this.GetMaskBounds().Height;
				if (!flag3)
				{
					// The value is rounded and clamped to 0..255. A non-zero pixel is overwritten
					// even by a lower value, but an empty pixel only accepts 10 or more. Writing 7
					// to a zero pixel leaves 0, while writing 7 over 200 gives 7.
					value = System.Math.Round(value);
					value = ((value < 0.0) ? 0.0 : value);
					value = ((value > 255.0) ? 255.0 : value);
					int num = y * this.GetMaskBounds().Width + x;
					bool flag4 = imageBuffer[num] > 0;
					if (flag4)
					{
						imageBuffer[num] = (byte)value;
					}
					else
					{
						bool flag5 = value >= 10.0;
						if (flag5)
						{
							imageBuffer[num] = (byte)value;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Creates the outline.
	/// </summary>
	private void CreateOutline()
	{
		// The order matters. BuildSegments sets segments, coefficients and segmentBounds, which
		// FindIntersections inside BuildEdges needs. It also returns the pixel bounds that limit
		// the scan lines.
		List<Point[][]> paths = CollectPaths(this.pathData);
		RectangleF rectangleF;
		this.BuildSegments(paths, out rectangleF);
		this.BuildEdges(rectangleF);
	}

	private void BuildSegments(List<Point[][]> paths, out RectangleF outlineFloatingBounds)
	{
		this.segmentBounds = new Dictionary<BezierSegment, RectangleF>();
		List<BezierSegment> list = new List<BezierSegment>();
		List<double[]> list2 = new List<double[]>();
		List<double[]> list3 = new List<double[]>();
		outlineFloatingBounds = new RectangleF(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
		foreach (Point[][] array in paths)
		{
			int i = 0;
			while (i < array.Length)
			{
				// Index 1 of each knot serves as the segment end point, and 2 and 0 as controls. A
				// segment runs from the previous knot's point 1 through its point 2 and this
				// knot's point 0 to this knot's point 1. Knot 0 pairs with the last knot, so every
				// subpath is closed, and a one-knot subpath gives a segment from the knot back to
				// itself.
				Point[] array2 = (i == 0) ? array[array.Length - 1] : array[i - 1];
				Point[] array3 = array[i];
				BezierSegment bezierSegment = new BezierSegment(new Point(array2[1].X, array2[1].Y), new Point(array2[2].X, array2[2].Y), new Point(array3[0].X, array3[0].Y), new Point(array3[1].X, array3[1].Y));
				list.Add(bezierSegment);
				// The coefficient lists stay parallel to the segment list by index, which
				// FindIntersections relies on.
				list2.Add(GeometryUtils.BezierCoefficients((double)bezierSegment.StartPoint.X, (double)bezierSegment.FirstControlPoint.X, (double)bezierSegment.SecondControlPoint.X, (double)bezierSegment.EndPoint.X));
				list3.Add(GeometryUtils.BezierCoefficients((double)bezierSegment.StartPoint.Y, (double)bezierSegment.FirstControlPoint.Y, (double)bezierSegment.SecondControlPoint.Y, (double)bezierSegment.EndPoint.Y));
				this.segmentBounds[bezierSegment] = VectorPathRasterizer.GetSegmentBounds(bezierSegment);
				outlineFloatingBounds = RectangleF.Union(outlineFloatingBounds, this.segmentBounds[bezierSegment]);
				i++;
			}
		}
		this.segments = list.ToArray();
		this.xCoefficients = list2.ToArray();
		this.yCoefficients = list3.ToArray();
		// With no segments the bounds collapse to zero. Otherwise position and size are divided by
		// the scales and rounded to whole pixels.
		bool flag = list.Count == 0;
		if (flag)
		{
			outlineFloatingBounds = default(RectangleF);
		}
		else
		{
			outlineFloatingBounds = new RectangleF((float)System.Math.Round((double)(outlineFloatingBounds.X / this.scaleX)), (float)System.Math.Round((double)(outlineFloatingBounds.Y / this.scaleY)), (float)System.Math.Round((double)(outlineFloatingBounds.Width / this.scaleX)), (float)System.Math.Round((double)(outlineFloatingBounds.Height / this.scaleY)));
		}
	}

	/// <summary>
	/// Flattens the per-segment crossings into outlinePoints and marks each crossing's rounded
	/// pixel in edgeRows. It also tracks the minimum and maximum pixel to form maskBounds.
	/// </summary>
	private void BuildEdges(RectangleF outlineFloatingBounds)
	{
		int num = int.MaxValue;
		int num2 = int.MaxValue;
		int num3 = int.MinValue;
		int num4 = int.MinValue;
		Dictionary<int, SortedList<double, PointF>> dictionary = this.CollectIntersections(outlineFloatingBounds);
		this.outlinePoints.Clear();
		this.edgeRows.Clear();
		int num5 = -1;
		int num6 = -1;
		foreach (KeyValuePair<int, SortedList<double, PointF>> keyValuePair in dictionary)
		{
			foreach (KeyValuePair<double, PointF> keyValuePair2 in keyValuePair.Value)
			{
				// A key found by both a horizontal and a vertical line is added only once.
				bool flag = !this.outlinePoints.ContainsKey(keyValuePair2.Key);
				if (flag)
				{
					this.outlinePoints.Add(keyValuePair2.Key, keyValuePair2.Value);
					int num7 = (int)System.Math.Round((double)(keyValuePair2.Value.X / this.scaleX));
					int num8 = (int)System.Math.Round((double)(keyValuePair2.Value.Y / this.scaleY));
					// A crossing that rounds to the same pixel as the last recorded one is not
					// recorded in edgeRows again, but it stays in outlinePoints.
					bool flag2 = num7 != num5 || num8 != num6;
					if (flag2)
					{
						bool flag3 = num7 < num;
						if (flag3)
						{
							num = num7;
						}
						bool flag4 = num8 < num2;
						if (flag4)
						{
							num2 = num8;
						}
						bool flag5 = num7 > num3;
						if (flag5)
						{
							num3 = num7;
						}
						bool flag6 = num8 > num4;
						if (flag6)
						{
							num4 = num8;
						}
						SortedList<int, double> sortedList;
						bool flag7 = !this.edgeRows.TryGetValue(num8, out sortedList);
						if (flag7)
						{
							SortedList<int, double> sortedList2 = new SortedList<int, double>();
							sortedList = sortedList2;
							this.edgeRows[num8] = sortedList2;
						}
						// The row maps the pixel column to the crossing's key, and a later
						// crossing in the same pixel replaces it.
						sortedList[num7] = keyValuePair2.Key;
						num5 = num7;
						num6 = num8;
					}
				}
			}
		}
		// The bounds include both extremes, so pixels 3 through 7 give a width of 5.
		this.SetMaskBounds(new Rectangle(num, num2, num3 - num + 1, num4 - num2 + 1));
	}

	/// <summary>
	/// Casts one horizontal line per pixel row and one vertical line per pixel column of the
	/// bounds. Every crossing is grouped by the integer part of its key, which is the segment
	/// index.
	/// </summary>
	private Dictionary<int, SortedList<double, PointF>> CollectIntersections(RectangleF outlineFloatingBounds)
	{
		Dictionary<int, SortedList<double, PointF>> dictionary = new Dictionary<int, SortedList<double, PointF>>();
		// The rectangle is widened by half a pixel before and one pixel after. Its Width and
		// Height hold far-end coordinates rather than sizes, because they are passed as x2 and y2.
		// Bounds with X 10 and width 5 give lines from 9.5 to 16.
		RectangleF outlineFloatingBounds2 = new RectangleF(outlineFloatingBounds.X - 0.5f, outlineFloatingBounds.Y - 0.5f, outlineFloatingBounds.X + outlineFloatingBounds.Width + 1f, outlineFloatingBounds.Y + outlineFloatingBounds.Height + 1f);
		for (int i = (int)outlineFloatingBounds.Y; i < outlineFloatingBounds.Y + outlineFloatingBounds.Height; i++)
		{
			foreach (KeyValuePair<double, PointF> keyValuePair in this.FindIntersections((double)outlineFloatingBounds2.X, (double)i, (double)outlineFloatingBounds2.Width, (double)i))
			{
				int num = (int)keyValuePair.Key;
				SortedList<double, PointF> sortedList;
				bool flag = !dictionary.TryGetValue(num, out sortedList);
				if (flag)
				{
					Dictionary<int, SortedList<double, PointF>> dictionary2 = dictionary;
					int key = num;
					SortedList<double, PointF> sortedList2 = new SortedList<double, PointF>();
					sortedList = sortedList2;
					dictionary2[key] = sortedList2;
				}
				sortedList[keyValuePair.Key] = keyValuePair.Value;
			}
		}
		for (int j = (int)outlineFloatingBounds.X; j < outlineFloatingBounds.X + outlineFloatingBounds.Width; j++)
		{
			foreach (KeyValuePair<double, PointF> keyValuePair2 in this.FindIntersections((double)j, (double)outlineFloatingBounds2.Y, (double)j, (double)outlineFloatingBounds2.Height))
			{
				int num = (int)keyValuePair2.Key;
				SortedList<double, PointF> sortedList3;
				bool flag2 = !dictionary.TryGetValue(num, out sortedList3);
				if (flag2)
				{
					SortedList<double, PointF> sortedList4 = new SortedList<double, PointF>();
					sortedList3 = sortedList4;
					dictionary[num] = sortedList4;
				}
				sortedList3[keyValuePair2.Key] = keyValuePair2.Value;
			}
		}
		// This value is just below 1, so a segment's exact end point sorts after all of its
		// crossings but before key k + 1.
		double num2 = 1.0 - System.Math.Pow(0.1, 15.0);
		for (int k = 0; k < this.segments.Length; k++)
		{
			SortedList<double, PointF> sortedList3;
			bool flag3 = dictionary.TryGetValue(k, out sortedList3);
			if (flag3)
			{
				PointF pointF = sortedList3[sortedList3.Keys[0]];
				PointF pointF2 = sortedList3[sortedList3.Keys[sortedList3.Count - 1]];
				// When a segment's first crossing shares an x or y with the segment start, the
				// exact start is stored at key k; the last crossing and the end point are handled
				// the same way. The points are stored as (Y, X) to match the transposed crossing
				// points.
				bool flag4 = GeometryUtils.IsWithinTolerance((double)pointF.X, (double)this.segments[k].StartPoint.Y, double.Epsilon) || GeometryUtils.IsWithinTolerance((double)pointF.Y, (double)this.segments[k].StartPoint.X, double.Epsilon);
				if (flag4)
				{
					sortedList3[(double)k] = new PointF(this.segments[k].StartPoint.Y, this.segments[k].StartPoint.X);
				}
				bool flag5 = GeometryUtils.IsWithinTolerance((double)pointF2.X, (double)this.segments[k].EndPoint.Y, double.Epsilon) || GeometryUtils.IsWithinTolerance((double)pointF2.Y, (double)this.segments[k].EndPoint.X, double.Epsilon);
				if (flag5)
				{
					sortedList3[(double)k + num2] = new PointF(this.segments[k].EndPoint.Y, this.segments[k].EndPoint.X);
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Takes a line in pixel coordinates and scales it into path units. Only segments whose box
	/// contains an end of the line or is crossed by it are solved against the curve.
	/// </summary>
	private Dictionary<double, PointF> FindIntersections(double x1, double y1, double x2, double y2)
	{
		x1 *= this.scaleX;
		y1 *= this.scaleY;
		x2 *= this.scaleX;
		y2 *= this.scaleY;
		Dictionary<double, PointF> dictionary = new Dictionary<double, PointF>();
		for (int i = 0; i < this.segments.Length; i++)
		{
			RectangleF rectangleF = this.segmentBounds[this.segments[i]];
			bool flag = rectangleF.Contains((float)x1, (float)y1) || rectangleF.Contains((float)x2, (float)y2) || GeometryUtils.RectangleIntersectsSegment(rectangleF, x1, y1, x2, y2);
			if (flag)
			{
				foreach (KeyValuePair<double, PointF> keyValuePair in GeometryUtils.FindCurveIntersections(this.yCoefficients[i], this.xCoefficients[i], x1, y1, x2, y2))
				{
					// The segment index is added to each key, so keys from different segments stay
					// distinct and sort along the outline. An equal key overwrites the earlier
					// entry.
					dictionary[keyValuePair.Key + (double)i] = keyValuePair.Value;
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Estimates how much of the start pixel the outline covers. The direction to the neighbor
	/// point sets the axis weights, and coverage per axis is the distance to the pixel edge. From
	/// (3.2, 5.0) with the neighbor one pixel right, the weights are 1 and 0 and the fraction is
	/// 0.3, so 255 × 0.3 = 76.5, truncated to 76.
	/// </summary>
	private byte GetAntialiasValue(PointF start, int index, out PointF neighborPoint)
	{
		double num = (double)start.X / this.scaleX;
		double num2 = (double)start.Y / this.scaleY;
		bool flag;
		neighborPoint = this.GetNeighborPoint(index, start, out flag);
		double num3 = (double)neighborPoint.X - num;
		double num4 = (double)neighborPoint.Y - num2;
		double num5;
		double num6;
		VectorPathRasterizer.GetDirectionWeights(num3, num4, out num5, out num6);
		double num7;
		double num8;
		// For a neighbor taken from two crossings, the absolute offsets serve as coverage, and no
		// neighbor pixel is returned for painting.
		if (flag)
		{
			num7 = System.Math.Abs(num3);
			num8 = System.Math.Abs(num4);
			neighborPoint = PointF.Empty;
		}
		else
		{
			num7 = VectorPathRasterizer.GetEdgeFraction(num, num3);
			num8 = VectorPathRasterizer.GetEdgeFraction(num2, num4);
		}
		double num9 = num7 * num5;
		double num10 = num8 * num6;
		return (byte)(int)(255.0 * num9 + 255.0 * num10);
	}

	/// <summary>
	/// Picks a reference point: the next outline point, or for the last index the previous point
	/// mirrored through startPoint. It then tries the two points OffsetPointPerpendicular derives
	/// with last argument 1 and -1, and keeps the first that IsInsideFill accepts, already in pixel
	/// units.
	/// </summary>
	private PointF GetNeighborPoint(int index, PointF startPoint, out bool isPeak)
	{
		PointF pointF;
		bool flag;
		if (index == this.outlinePoints.Count - 1)
		{
			pointF = this.outlinePoints.Values[index - 1];
			pointF = new PointF(startPoint.X + (startPoint.X - pointF.X), startPoint.Y + (startPoint.Y - pointF.Y));
		}
		else
		{
			pointF = this.outlinePoints.Values[index + 1];
		}
		double num = (double)pointF.X / this.scaleX;
		double num2 = (double)pointF.Y / this.scaleY;
		double num3 = (double)startPoint.X / this.scaleX;
		double num4 = (double)startPoint.Y / this.scaleY;
		PointF pointF2 = PointF.Empty;
		PointF pointF3 = GeometryUtils.OffsetPointPerpendicular(num, num2, num3, num4, 1.0, 1.0);
		flag = this.IsInsideFill((double)pointF3.X, (double)pointF3.Y);
		bool flag2 = flag;
		if (flag2)
		{
			pointF = pointF3;
		}
		bool flag3 = !flag;
		if (flag3)
		{
			pointF2 = GeometryUtils.OffsetPointPerpendicular(num, num2, num3, num4, 1.0, -1.0);
			flag = this.IsInsideFill((double)pointF2.X, (double)pointF2.Y);
			bool flag4 = flag;
			if (flag4)
			{
				pointF = pointF2;
			}
		}
		isPeak = false;
		// If neither candidate is inside, the line between them is intersected with the outline. A
		// single crossing becomes the result. With two, the one farthest from startPoint by summed
		// axis distance wins and isPeak is set.
		bool flag5 = !flag;
		if (flag5)
		{
			Dictionary<double, PointF> dictionary = this.FindIntersections((double)pointF3.X, (double)pointF3.Y, (double)pointF2.X, (double)pointF2.Y);
			if (dictionary.Count == 1)
			{
				foreach (KeyValuePair<double, PointF> keyValuePair in dictionary)
				{
					pointF = keyValuePair.Value;
					break;
				}
			}
			else
			{
				bool flag6 = dictionary.Count == 2;
				if (flag6)
				{
					double num5 = 0.0;
					foreach (KeyValuePair<double, PointF> keyValuePair2 in dictionary)
					{
						double num6 = (double)(System.Math.Abs(keyValuePair2.Value.X - startPoint.X) + System.Math.Abs(keyValuePair2.Value.Y - startPoint.Y));
						bool flag7 = num6 > num5;
						if (flag7)
						{
							num5 = num6;
							pointF = keyValuePair2.Value;
						}
					}
					isPeak = true;
				}
				else
				{
					// For any other count, the reference point is kept if it lies within about one
					// pixel on both axes. Otherwise startPoint itself is used, which gives a zero
					// direction.
					bool flag8 = System.Math.Abs(num3 - num) > 1.001 || System.Math.Abs(num4 - num2) > 1.001;
					if (flag8)
					{
						pointF = startPoint;
					}
				}
			}
			// Points from this branch are still in path units, so they are converted to pixels
			// here.
			pointF = new PointF((float)((double)pointF.X / this.scaleX), (float)((double)pointF.Y / this.scaleY));
		}
		return pointF;
	}

	/// <summary>
	/// Holds the source path records, which CreateOutline reads once.
	/// </summary>
	private readonly VectorPathDataBase pathData;

	/// <summary>
	/// Maps pixel row to pixel column to outline key for each recorded edge pixel, in absolute
	/// pixel coordinates.
	/// </summary>
	private readonly Dictionary<int, SortedList<int, double>> edgeRows;

	/// <summary>
	/// Holds outline crossings in path units, keyed by segment index plus position; the key order
	/// is the order along the outline.
	/// </summary>
	private readonly SortedList<double, PointF> outlinePoints;

	/// <summary>
	/// Holds path units per pixel horizontally, set once in the constructor.
	/// </summary>
	private double scaleX;

	private double scaleY;

	/// <summary>
	/// Holds the segments of all subpaths; xCoefficients and yCoefficients share its indexes.
	/// </summary>
	private BezierSegment[] segments;

	/// <summary>
	/// Holds the transposed bounding box of each segment, in path units.
	/// </summary>
	private Dictionary<BezierSegment, RectangleF> segmentBounds;

	private double[][] xCoefficients;

	private double[][] yCoefficients;

	/// <summary>
	/// Holds the pixel rectangle covering every recorded edge pixel, which gives the mask buffer's
	/// size and origin.
	/// </summary>
	private Rectangle maskBounds;
}
