/*
 * Rasterizes the closed cubic outlines of a PathSource into an 8-bit intensity buffer. Initialize
 * groups the source's items into contours and builds cubic edges with coefficients and bounds. It
 * then intersects every pixel row and column with those edges to get sorted outline nodes, a
 * per-row node map and the clip rectangle. Render walks the nodes to draw the outline with partial
 * intensities, and can fill row spans that pass a ray-crossing parity test. Every query reads that
 * state, so it needs the constructor to have finished.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class BitmapTracer
{
	public BitmapTracer(PathSource font, int width, int height)
	{
		if (font == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923777255), ResourceStrings2.GetString(-923772690));
		}
		// Each side must be 1 to 65535 pixels.
		if (width <= 0 || height <= 0 || width > 65535 || height > 65535)
		{
			throw new ArgumentOutOfRangeException(string.Format(ResourceStrings2.GetString(-923772712), 65535));
		}
		this.rows = new Dictionary<int, SortedList<int, double>>();
		this.nodes = new SortedList<double, PointF>();
		this.font = font;
		// Maps pixel units to outline units so the last pixel lands on 16776960. For width 256 the
		// scale is 16776960 / 255 = 65792. A side of 1 pixel takes the scale of 2 pixels.
		this.scaleX = 16776960.0 / (double)Math.Max(width - 1, 1);
		this.scaleY = 16776960.0 / (double)Math.Max(height - 1, 1);
		// Runs after both scales are set, because every intersection and pixel conversion inside
		// it uses scaleX and scaleY.
		this.Initialize();
	}

	public Rectangle GetClipBounds()
	{
		return this.clipBounds;
	}

	private void SetClipBounds(Rectangle bounds)
	{
		this.clipBounds = bounds;
	}

	/// <summary>
	/// Coordinates are absolute pixels, not clip-relative; true when that row of the row map holds
	/// a node at x.
	/// </summary>
	public bool ContainsRow(int x, int y)
	{
		SortedList<int, double> sortedList;
		return this.rows.TryGetValue(y, out sortedList) && sortedList.ContainsKey(x);
	}

	/// <summary>
	/// Counts edge crossings on a segment from (-Width/2, -Height) to the point, with integer
	/// halving, so a 20x10 clip starts it at (-10, -10). An odd count means inside. When the count
	/// is even, a second segment from (-Width, -Height/2) is counted instead, and the point is
	/// inside if that count is odd.
	/// </summary>
	public bool IsInside(double x, double y)
	{
		Rectangle rectangle = this.GetClipBounds();
		double num = (double)(-rectangle.Width / 2);
		rectangle = this.GetClipBounds();
		Dictionary<double, PointF> dictionary = this.Intersect(num, (double)(-rectangle.Height), x, y);
		if (dictionary.Count % 2 != 1)
		{
			rectangle = this.GetClipBounds();
			double num2 = (double)(-rectangle.Width);
			rectangle = this.GetClipBounds();
			dictionary = this.Intersect(num2, (double)(-rectangle.Height / 2), x, y);
		}
		return dictionary.Count % 2 == 1;
	}

	/// <summary>
	/// Returns a row-major buffer of clip Width × Height bytes, where 0 means untouched. With the
	/// flag set, each row's nodes are taken in x order, and the gap between two consecutive nodes
	/// is filled with 255 when the pixels just inside both ends pass IsInside. For nodes at x 4 and
	/// 9, pixels 5 to 8 are filled when 5 and 8 test inside.
	/// </summary>
	public byte[] Render(bool antialiasing)
	{
		Rectangle rectangle = this.GetClipBounds();
		byte[] array = new byte[rectangle.Width * rectangle.Height];
		this.DrawOutline(array);
		if (antialiasing)
		{
			foreach (KeyValuePair<int, SortedList<int, double>> keyValuePair in this.rows)
			{
				int key = keyValuePair.Key;
				int num = -1;
				// Stays false until the row's first node has been seen, so the first node never
				// closes a gap.
				bool flag = false;
				foreach (KeyValuePair<int, double> keyValuePair2 in keyValuePair.Value)
				{
					int key2 = keyValuePair2.Key;
					if (flag && key2 - num > 1 && this.IsInside((double)(num + 1), (double)key) && this.IsInside((double)(key2 - 1), (double)key))
					{
						for (int i = num + 1; i < key2; i++)
						{
							rectangle = this.GetClipBounds();
							// Row map keys are absolute pixels, so the clip origin is subtracted
							// to index the buffer.
							int num3 = i - rectangle.X;
							rectangle = this.GetClipBounds();
							this.SetPixel(array, num3, key - rectangle.Y, byte.MaxValue);
						}
					}
					num = key2;
					flag = true;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Each TriangleRecord adds its point array to the current group, and a BinaryHeaderRecord2
	/// closes the group if it has any arrays; other items are ignored. The final group is added
	/// even when empty, so a source with no records yields one empty contour, which produces no
	/// edges.
	/// </summary>
	private static List<Point[][]> ExtractContours(PathSource font)
	{
		List<Point[][]> list = new List<Point[][]>();
		List<Point[]> list2 = new List<Point[]>();
		foreach (SerializableBlock item in font.GetItems())
		{
			TriangleRecord record = (object)item as TriangleRecord;
			if (record != null)
			{
				list2.Add(record.GetPoints());
			}
			else if ((object)item is BinaryHeaderRecord2 && list2.Count > 0)
			{
				list.Add(list2.ToArray());
				list2.Clear();
			}
		}
		list.Add(list2.ToArray());
		return list;
	}

	/// <summary>
	/// Distance from start to the far side of its rounded pixel in the offset's direction. For
	/// start 3.2, a positive offset gives 3 + 0.5 - 3.2 = 0.3, a negative one gives 3.2 - 3 + 0.5 =
	/// 0.7, and zero gives 0. Math.Round sends halves to even, so 2.5 counts as pixel 2.
	/// </summary>
	private static double GetCoverage(double start, double offset)
	{
		if (offset > 0.0)
		{
			return Math.Round(start) + 0.5 - start;
		}
		if (offset < 0.0)
		{
			return start - Math.Round(start) + 0.5;
		}
		return 0.0;
	}

	/// <summary>
	/// The smaller axis gets half its ratio to the larger axis, and the rest goes to the larger.
	/// For dx 1 and dy 3, xPart is 1/3/2 ≈ 0.167 and yPart ≈ 0.833. Equal magnitudes, including
	/// both zero, give 0.5 each.
	/// </summary>
	private static void SplitWeights(double dx, double dy, out double xPart, out double yPart)
	{
		dy = Math.Abs(dy);
		dx = Math.Abs(dx);
		if (dy > dx)
		{
			xPart = Math.Abs(dx / dy) / 2.0;
			yPart = 1.0 - xPart;
			return;
		}
		if (dy < dx)
		{
			yPart = Math.Abs(dy / dx) / 2.0;
			xPart = 1.0 - yPart;
			return;
		}
		xPart = 0.5;
		yPart = 0.5;
	}

	/// <summary>
	/// Spans the four control points, putting the Y minimum and Y span in the rectangle's X and
	/// Width slots, and the X minimum and X span in its Y and Height slots.
	/// </summary>
	private static RectangleF GetEdgeBounds(PointPairSegment edge)
	{
		PointF pointF = edge.StartPoint();
		float num = pointF.Y;
		pointF = edge.StartPoint2();
		float num2 = pointF.Y;
		pointF = edge.EndPoint();
		float num3 = pointF.Y;
		pointF = edge.FinalPoint();
		float num4 = Math.Min(num, Math.Min(num2, Math.Min(num3, pointF.Y)));
		pointF = edge.StartPoint();
		float num5 = pointF.Y;
		pointF = edge.StartPoint2();
		float num6 = pointF.Y;
		pointF = edge.EndPoint();
		float num7 = pointF.Y;
		pointF = edge.FinalPoint();
		float num8 = Math.Max(num5, Math.Max(num6, Math.Max(num7, pointF.Y)));
		pointF = edge.StartPoint();
		float num9 = pointF.X;
		pointF = edge.StartPoint2();
		float num10 = pointF.X;
		pointF = edge.EndPoint();
		float num11 = pointF.X;
		pointF = edge.FinalPoint();
		float num12 = Math.Min(num9, Math.Min(num10, Math.Min(num11, pointF.X)));
		pointF = edge.StartPoint();
		float num13 = pointF.X;
		pointF = edge.StartPoint2();
		float num14 = pointF.X;
		pointF = edge.EndPoint();
		float num15 = pointF.X;
		pointF = edge.FinalPoint();
		return new RectangleF(num4, num12, num8 - num4, Math.Max(num13, Math.Max(num14, Math.Max(num15, pointF.X))) - num12);
	}

	/// <summary>
	/// Pairs each node with the next in key order, and the last node with the first. When the two
	/// share an x or a y value, the node's rounded pixel gets 255. Otherwise it gets
	/// ComputeIntensity's value b. The pixel at the end position's rounded x in the node's row, and
	/// the one at its rounded y in the node's column, each get 255 - b when they differ from the
	/// node's pixel, so b = 76 leaves 179 there.
	/// </summary>
	private void DrawOutline(byte[] buffer)
	{
		double num = 0.0;
		int count = this.nodes.Keys.Count;
		for (int i = 0; i < count; i++)
		{
			double key = this.nodes.Keys[i];
			double num3 = ((i == count - 1) ? this.nodes.Keys[0] : this.nodes.Keys[i + 1]);
			PointF pointF = this.nodes[key];
			PointF pointF2 = this.nodes[num3];
			double num4 = (double)pointF.X / this.scaleX;
			double num5 = (double)pointF.Y / this.scaleY;
			double num6 = (double)pointF2.X / this.scaleX;
			double num7 = (double)pointF2.Y / this.scaleY;
			double num8 = Math.Round(num4);
			double num9 = Math.Round(num5);
			if (GeometryHelper.IsWithinTolerance(num4, num6, double.Epsilon) || GeometryHelper.IsWithinTolerance(num5, num7, double.Epsilon))
			{
				Rectangle rectangle = this.GetClipBounds();
				num = num8 - (double)rectangle.X;
				rectangle = this.GetClipBounds();
				this.SetPixel(buffer, (int)num, (int)(num9 - (double)rectangle.Y), byte.MaxValue);
			}
			else
			{
				PointF pointF3;
				byte b = this.ComputeIntensity(pointF, i, out pointF3);
				Rectangle rectangle = this.GetClipBounds();
				num = num8 - (double)rectangle.X;
				rectangle = this.GetClipBounds();
				this.SetPixel(buffer, (int)num, (int)(num9 - (double)rectangle.Y), (double)b);
				// ComputeIntensity returns an empty end position in its straight-line case, which
				// skips the neighbour pixels.
				if (!pointF3.IsEmpty)
				{
					num4 = Math.Round((double)pointF3.X);
					num5 = Math.Round((double)pointF3.Y);
					if (!GeometryHelper.IsWithinTolerance(num4, num8, double.Epsilon))
					{
						rectangle = this.GetClipBounds();
						num = num4 - (double)rectangle.X;
						rectangle = this.GetClipBounds();
						this.SetPixel(buffer, (int)num, (int)(num9 - (double)rectangle.Y), (double)(byte.MaxValue - b));
					}
					if (!GeometryHelper.IsWithinTolerance(num5, num9, double.Epsilon))
					{
						rectangle = this.GetClipBounds();
						num = num8 - (double)rectangle.X;
						rectangle = this.GetClipBounds();
						this.SetPixel(buffer, (int)num, (int)(num5 - (double)rectangle.Y), (double)(byte.MaxValue - b));
					}
				}
			}
		}
	}

	/// <summary>
	/// Coordinates are clip-relative, and anything outside the buffer is ignored. The value is
	/// rounded and clamped to 0..255. On an untouched pixel, values below 10 are dropped, so 7.4
	/// leaves it at 0. A pixel already set is overwritten by any value, so later writes win even
	/// when they are lower.
	/// </summary>
	private void SetPixel(byte[] buffer, int x, int y, double transparency)
	{
		if (x < 0 || y < 0)
		{
			return;
		}
		Rectangle rectangle = this.GetClipBounds();
		if (x >= rectangle.Width)
		{
			return;
		}
		rectangle = this.GetClipBounds();
		if (y >= rectangle.Height)
		{
			return;
		}
		transparency = Math.Round(transparency);
		transparency = ((transparency < 0.0) ? 0.0 : transparency);
		transparency = ((transparency > 255.0) ? 255.0 : transparency);
		rectangle = this.GetClipBounds();
		int num = y * rectangle.Width + x;
		if (buffer[num] == 0)
		{
			if (transparency < 10.0)
			{
				return;
			}
			buffer[num] = (byte)transparency;
			return;
		}
		else
		{
			buffer[num] = (byte)transparency;
		}
	}

	/// <summary>
	/// BuildNodes' scans read the edges, coefficients and edge bounds that BuildEdges fills, and
	/// BuildNodes sets the clip bounds that IsInside and Render use.
	/// </summary>
	private void Initialize()
	{
		List<Point[][]> list = BitmapTracer.ExtractContours(this.font);
		RectangleF rectangleF;
		this.BuildEdges(list, out rectangleF);
		this.BuildNodes(rectangleF);
	}

	/// <summary>
	/// Each point array forms a cubic from the previous array's points 1 and 2 and its own points 0
	/// and 1. The first array wraps to the last, so each contour closes. The previous array needs
	/// at least three points and the current one at least two. An edge and its x and y coefficients
	/// share one index, which Intersect relies on.
	/// </summary>
	private void BuildEdges(List<Point[][]> polylines, out RectangleF contentBounds)
	{
		this.edgeBounds = new Dictionary<PointPairSegment, RectangleF>();
		List<PointPairSegment> list = new List<PointPairSegment>();
		List<double[]> list2 = new List<double[]>();
		List<double[]> list3 = new List<double[]>();
		contentBounds = new RectangleF(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
		foreach (Point[][] array in polylines)
		{
			for (int i = 0; i < array.Length; i++)
			{
				Point[] array2 = ((i == 0) ? array[array.Length - 1] : array[i - 1]);
				Point[] array3 = array[i];
				PointPairSegment segment = new PointPairSegment(new PointF(array2[1].X, array2[1].Y), new PointF(array2[2].X, array2[2].Y), new PointF(array3[0].X, array3[0].Y), new PointF(array3[1].X, array3[1].Y));
				list.Add(segment);
				List<double[]> list4 = list2;
				PointF pointF = segment.StartPoint();
				double x = (double)pointF.X;
				pointF = segment.StartPoint2();
				double x2 = (double)pointF.X;
				pointF = segment.EndPoint();
				double x3 = (double)pointF.X;
				pointF = segment.FinalPoint();
				list4.Add(GeometryHelper.GetCubicCoefficients(x, x2, x3, (double)pointF.X));
				List<double[]> list5 = list3;
				pointF = segment.StartPoint();
				double y = (double)pointF.Y;
				pointF = segment.StartPoint2();
				double y2 = (double)pointF.Y;
				pointF = segment.EndPoint();
				double y3 = (double)pointF.Y;
				pointF = segment.FinalPoint();
				list5.Add(GeometryHelper.GetCubicCoefficients(y, y2, y3, (double)pointF.Y));
				this.edgeBounds[segment] = BitmapTracer.GetEdgeBounds(segment);
				contentBounds = RectangleF.Union(contentBounds, this.edgeBounds[segment]);
			}
		}
		this.edges = list.ToArray();
		this.xCoefficients = list2.ToArray();
		this.yCoefficients = list3.ToArray();
		if (list.Count == 0)
		{
			contentBounds = RectangleF.Empty;
			return;
		}
		// Converts the bounds to pixels by dividing by the scale and rounding: at width 256, an
		// outline span of 1315840 becomes 1315840 / 65792 = 20.
		contentBounds = new RectangleF((float)Math.Round(contentBounds.X / this.scaleX), (float)Math.Round(contentBounds.Y / this.scaleY), (float)Math.Round(contentBounds.Width / this.scaleX), (float)Math.Round(contentBounds.Height / this.scaleY));
	}

	/// <summary>
	/// Adds each new intersection key to nodes; a repeated key keeps its first entry. A node whose
	/// rounded pixel differs from the one stored just before it enters the row map as x → key and
	/// widens the extent. The clip rectangle takes inclusive ends, so x from 3 to 10 gives width 8.
	/// </summary>
	private void BuildNodes(RectangleF contentBounds)
	{
		SortedList<int, double> sortedList;
		Dictionary<int, SortedList<double, PointF>> dictionary = this.CollectIntersections(contentBounds);
		this.nodes.Clear();
		this.rows.Clear();
		int num = int.MaxValue;
		int num2 = int.MaxValue;
		int num3 = int.MinValue;
		int num4 = int.MinValue;
		int num5 = -1;
		int num6 = -1;
		foreach (SortedList<double, PointF> sortedList2 in dictionary.Values)
		{
			foreach (KeyValuePair<double, PointF> keyValuePair in sortedList2)
			{
				if (!this.nodes.ContainsKey(keyValuePair.Key))
				{
					this.nodes.Add(keyValuePair.Key, keyValuePair.Value);
					PointF value = keyValuePair.Value;
					int num7 = (int)Math.Round((double)(value.X / this.scaleX));
					value = keyValuePair.Value;
					int num8 = (int)Math.Round((double)(value.Y / this.scaleY));
					if (num7 != num5 || num8 != num6)
					{
						if (num7 < num)
						{
							num = num7;
						}
						if (num8 < num2)
						{
							num2 = num8;
						}
						if (num7 > num3)
						{
							num3 = num7;
						}
						if (num8 > num4)
						{
							num4 = num8;
						}
						if (!this.rows.TryGetValue(num8, out sortedList))
						{
							this.rows[num8] = sortedList = new SortedList<int, double>();
						}
						sortedList[num7] = keyValuePair.Key;
						num5 = num7;
						num6 = num8;
					}
				}
			}
		}
		this.SetClipBounds(new Rectangle(num, num2, num3 - num + 1, num4 - num2 + 1));
	}

	/// <summary>
	/// Intersects a horizontal line through each integer row and a vertical line through each
	/// integer column of the bounds, and buckets the hits by the integer part of their key. The
	/// lines start half a pixel before the bounds. rectangleF's Width and Height hold end
	/// coordinates one pixel past the far edge, not sizes.
	/// </summary>
	private Dictionary<int, SortedList<double, PointF>> CollectIntersections(RectangleF contentBounds)
	{
		Dictionary<int, SortedList<double, PointF>> dictionary = new Dictionary<int, SortedList<double, PointF>>();
		RectangleF rectangleF = new RectangleF(contentBounds.X - 0.5f, contentBounds.Y - 0.5f, contentBounds.X + contentBounds.Width + 1f, contentBounds.Y + contentBounds.Height + 1f);
		for (int i = (int)contentBounds.Y; i < (double)(contentBounds.Y + contentBounds.Height); i++)
		{
			foreach (KeyValuePair<double, PointF> keyValuePair in this.Intersect((double)rectangleF.X, (double)i, (double)rectangleF.Width, (double)i))
			{
				int num = (int)keyValuePair.Key;
				SortedList<double, PointF> sortedList;
				if (!dictionary.TryGetValue(num, out sortedList))
				{
					dictionary[num] = sortedList = new SortedList<double, PointF>();
				}
				sortedList[keyValuePair.Key] = keyValuePair.Value;
			}
		}
		for (int j = (int)contentBounds.X; j < (double)(contentBounds.X + contentBounds.Width); j++)
		{
			foreach (KeyValuePair<double, PointF> keyValuePair2 in this.Intersect((double)j, (double)rectangleF.Y, (double)j, (double)rectangleF.Height))
			{
				int num2 = (int)keyValuePair2.Key;
				SortedList<double, PointF> sortedList3;
				if (!dictionary.TryGetValue(num2, out sortedList3))
				{
					dictionary[num2] = sortedList3 = new SortedList<double, PointF>();
				}
				sortedList3[keyValuePair2.Key] = keyValuePair2.Value;
			}
		}
		// Keys k and k + (1 - 1e-15) put the endpoint entries added below at or just under the
		// ends of edge k's key range.
		double num3 = 1.0 - Math.Pow(0.1, 15.0);
		for (int k = 0; k < this.edges.Length; k++)
		{
			SortedList<double, PointF> sortedList;
			if (dictionary.TryGetValue(k, out sortedList))
			{
				PointF value = sortedList[sortedList.Keys[0]];
				PointF pointF = sortedList[sortedList.Keys[sortedList.Count - 1]];
				if (GeometryHelper.IsWithinTolerance((double)value.X, (double)this.edges[k].StartPoint().Y, double.Epsilon) || GeometryHelper.IsWithinTolerance((double)value.Y, (double)this.edges[k].StartPoint().X, double.Epsilon))
				{
					sortedList[(double)k] = new PointF(this.edges[k].StartPoint().Y, this.edges[k].StartPoint().X);
				}
				if (GeometryHelper.IsWithinTolerance((double)pointF.X, (double)this.edges[k].FinalPoint().Y, double.Epsilon) || GeometryHelper.IsWithinTolerance((double)pointF.Y, (double)this.edges[k].FinalPoint().X, double.Epsilon))
				{
					sortedList[(double)k + num3] = new PointF(this.edges[k].FinalPoint().Y, this.edges[k].FinalPoint().X);
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Takes a segment in pixel units and scales it to outline units. An edge is skipped when its
	/// bounds contain neither endpoint and IntersectsRectangle rejects it. Each hit's key is the
	/// solver's key plus the edge index, and a later hit with an equal key replaces the earlier
	/// one.
	/// </summary>
	private Dictionary<double, PointF> Intersect(double x1, double y1, double x2, double y2)
	{
		x1 *= this.scaleX;
		y1 *= this.scaleY;
		x2 *= this.scaleX;
		y2 *= this.scaleY;
		Dictionary<double, PointF> dictionary = new Dictionary<double, PointF>();
		for (int i = 0; i < this.edges.Length; i++)
		{
			RectangleF rectangleF = this.edgeBounds[this.edges[i]];
			if (rectangleF.Contains((float)x1, (float)y1) || rectangleF.Contains((float)x2, (float)y2) || GeometryHelper.IntersectsRectangle(rectangleF, x1, y1, x2, y2))
			{
				double[] array = this.xCoefficients[i];
				foreach (KeyValuePair<double, PointF> keyValuePair in GeometryHelper.SolveCubicIntersections(this.yCoefficients[i], array, x1, y1, x2, y2))
				{
					dictionary[keyValuePair.Key + (double)i] = keyValuePair.Value;
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Measures the step in pixels from the previous node to FindNextNode's position. Each axis is
	/// weighted by SplitWeights and multiplied by its coverage: GetCoverage normally, or the
	/// absolute step in the straight-line case, which also clears the end position. At x 3.2, with
	/// a positive x step and zero y step, the weights are 1 and 0 and the coverage is 0.3, so 76.5
	/// truncates to 76.
	/// </summary>
	private byte ComputeIntensity(PointF previousNodePosition, int i, out PointF endNodePosition)
	{
		double num = (double)previousNodePosition.X / this.scaleX;
		double smth = (double)previousNodePosition.Y / this.scaleY;
		bool flag;
		endNodePosition = this.FindNextNode(i, previousNodePosition, out flag);
		double num2 = (double)endNodePosition.X - num;
		double num3 = (double)endNodePosition.Y - smth;
		double num4;
		double num5;
		BitmapTracer.SplitWeights(num2, num3, out num4, out num5);
		double num6;
		double num7;
		if (flag)
		{
			num6 = Math.Abs(num2);
			num7 = Math.Abs(num3);
			endNodePosition = PointF.Empty;
		}
		else
		{
			num6 = BitmapTracer.GetCoverage(num, num2);
			num7 = BitmapTracer.GetCoverage(smth, num3);
		}
		double num8 = num6 * num4;
		double num9 = num7 * num5;
		return (byte)(int)(255.0 * num8 + 255.0 * num9);
	}

	/// <summary>
	/// Starts from the next node, or for the last node from a point mirrored past it from node i -
	/// 1. OffsetPerpendicular is called with last argument +1 and then -1, and the first result
	/// that passes IsInside is used. If neither passes, the segment between the two points is
	/// intersected. One hit is taken as is. Two hits give the one farther from the previous node in
	/// x plus y distance and set usedStraightLine. Otherwise, a candidate more than 1.001 pixels
	/// away on either axis falls back to the previous node. Only this branch scales the result to
	/// pixels.
	/// </summary>
	private PointF FindNextNode(int i, PointF previousNodePosition, out bool usedStraightLine)
	{
		PointF pointF;
		if (i == this.nodes.Count - 1)
		{
			PointF pointF2 = this.nodes.Values[i - 1];
			pointF = new PointF(previousNodePosition.X + (previousNodePosition.X - pointF2.X), previousNodePosition.Y + (previousNodePosition.Y - pointF2.Y));
		}
		else
		{
			pointF = this.nodes.Values[i + 1];
		}
		double num = (double)pointF.X / this.scaleX;
		double num2 = (double)pointF.Y / this.scaleY;
		double num3 = (double)previousNodePosition.X / this.scaleX;
		double num4 = (double)previousNodePosition.Y / this.scaleY;
		PointF pointF3 = PointF.Empty;
		PointF pointF4 = GeometryHelper.OffsetPerpendicular(num, num2, num3, num4, 1.0, 1.0);
		bool flag = this.IsInside((double)pointF4.X, (double)pointF4.Y);
		if (flag)
		{
			pointF = pointF4;
		}
		if (!flag)
		{
			pointF3 = GeometryHelper.OffsetPerpendicular(num, num2, num3, num4, 1.0, -1.0);
			flag = this.IsInside((double)pointF3.X, (double)pointF3.Y);
			if (flag)
			{
				pointF = pointF3;
			}
		}
		usedStraightLine = false;
		if (!flag)
		{
			Dictionary<double, PointF> dictionary = this.Intersect((double)pointF4.X, (double)pointF4.Y, (double)pointF3.X, (double)pointF3.Y);
			if (dictionary.Count == 1)
			{
				using (Dictionary<double, PointF>.Enumerator enumerator = dictionary.GetEnumerator())
				{
					enumerator.MoveNext();
					pointF = enumerator.Current.Value;
				}
			}
			else if (dictionary.Count == 2)
			{
				double num5 = 0.0;
				foreach (KeyValuePair<double, PointF> keyValuePair in dictionary)
				{
					PointF pointF5 = keyValuePair.Value;
					float num6 = Math.Abs(pointF5.X - previousNodePosition.X);
					pointF5 = keyValuePair.Value;
					double num7 = (double)(num6 + Math.Abs(pointF5.Y - previousNodePosition.Y));
					if (num7 > num5)
					{
						num5 = num7;
						pointF = keyValuePair.Value;
					}
				}
				usedStraightLine = true;
			}
			else if (Math.Abs(num3 - num) > 1.001 || Math.Abs(num4 - num2) > 1.001)
			{
				pointF = previousNodePosition;
			}
			pointF = new PointF((float)((double)pointF.X / this.scaleX), (float)((double)pointF.Y / this.scaleY));
		}
		return pointF;
	}

	private readonly PathSource font;

	/// <summary>
	/// Maps each absolute pixel row to an x → node key list; BuildNodes fills it, and Render and
	/// ContainsRow read it.
	/// </summary>
	private readonly Dictionary<int, SortedList<int, double>> rows;

	/// <summary>
	/// Positions are in outline units, sorted by intersection key; DrawOutline joins neighbours by
	/// this order.
	/// </summary>
	private readonly SortedList<double, PointF> nodes;

	/// <summary>
	/// Outline units per pixel: dividing by the scale gives pixels, and multiplying gives outline
	/// units.
	/// </summary>
	private double scaleX;

	private double scaleY;

	private PointPairSegment[] edges;

	private Dictionary<PointPairSegment, RectangleF> edgeBounds;

	private double[][] xCoefficients;

	private double[][] yCoefficients;

	/// <summary>
	/// Absolute pixel bounds of the rounded nodes; its origin is subtracted before buffer writes,
	/// and its size sets the buffer's dimensions.
	/// </summary>
	private Rectangle clipBounds;
}
