/*
 * Turns the attributes of ConfigNode2 elements into path geometry. A center and radius, or a
 * center and two radii, become chains of cubic BezierSegments from GeometryMath2. A coordinate
 * list becomes a PointSequence3. A box becomes a plain rectangle or a rounded outline assembled
 * from the four CurveTables pieces. Every numeric attribute passes through the shared
 * UnitConverter6 before use, and curve data moves between steps as flat eight-value arrays in
 * start, start handle, end handle, end order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class CurveBuilder3
{
	/// <summary>
	/// Turns attribute text into the doubles used here; ToPoints also receives the attribute key
	/// and the node.
	/// </summary>
	private UnitConverter6 converter;
	/// <summary>
	/// Gets the node, group and origin from BuildShape, but only when the node carries the
	/// attribute BuildShape checks for.
	/// </summary>
	private ImageStore imageStore;
	private CurveBuilder3.CurveTables curveTables;

	internal CurveBuilder3(UnitConverter6 converter, ImageStore imageStore)
	{
		this.converter = converter;
		this.imageStore = imageStore;
		this.curveTables = new CurveBuilder3.CurveTables();
	}

	/// <summary>
	/// Copies values by key 0, 1, 2 and so on up to Count - 1, so the keys must be exactly that
	/// range; a gap makes the dictionary indexer throw KeyNotFoundException.
	/// </summary>
	internal PointSequence3 BuildVector(ConfigNode2 node, Dictionary<int, float> values, bool closed)
	{
		float[] points = new float[values.Count];
		int index = 0;
		while (index < values.Count)
		{
			points[index] = (float)values[index];
			index = index + 1;
		}
		return new PointSequence3(points);
	}

	/// <summary>
	/// Samples count evenly spaced t values from 0 to 1, using the eight-value layout
	/// ReadBezierPath reads; count 5 gives t = 0, 0.25, 0.5, 0.75, 1. count must be at least 2 for
	/// the step to be defined.
	/// </summary>
	internal static Offset2D[] SampleBezierPoints(float[] points, int count)
	{
		Offset2D[] result = new Offset2D[count];
		for (int index = 0; index < count; index = index + 1)
		{
			float t = (float)index / (float)(count - 1);
			result[index] = GeometryMath2.SubdivideBezier(new Offset2D(points[0], points[1]), new Offset2D(points[2], points[3]), new Offset2D(points[4], points[5]), new Offset2D(points[6], points[7]), t);
		}
		return result;
	}

	/// <summary>
	/// Needs at least eight entries: start point, start handle, end handle, end point, each widened
	/// to double.
	/// </summary>
	internal CubicCurve ReadBezierPath(float[] points)
	{
		CubicCurve result = default(CubicCurve);
		result.SetStartPoint(new Vector3D2((double)points[0], (double)points[1]));
		result.SetStartHandle(new Vector3D2((double)points[2], (double)points[3]));
		result.SetEndHandle(new Vector3D2((double)points[4], (double)points[5]));
		result.SetEndPoint(new Vector3D2((double)points[6], (double)points[7]));
		return result;
	}

	/// <summary>
	/// Mirrors point through center per axis, so point (1, 2) about center (3, 3) gives (5, 4).
	/// </summary>
	private Offset2D ReflectPoint(Offset2D point, Offset2D center)
	{
		Offset2D result = default(Offset2D);
		result.SetX(center.GetX() + (center.GetX() - point.GetX()));
		result.SetY(center.GetY() + (center.GetY() - point.GetY()));
		return result;
	}

	/// <summary>
	/// Matches up to three attributes while walking the table, so their order does not matter and
	/// an absent one stays 0. Each float[8] from CreateCircleCurves becomes one BezierSegment, in
	/// the order returned.
	/// </summary>
	internal PathGeometry3 BuildCurvePath(ConfigNode2 node, bool closed, FloatPoint origin)
	{
		double centerX = 0.0;
		double centerY = 0.0;
		double radius = 0.0;
		foreach (DictionaryEntry entry in node.GetAttributes())
		{
			string key = entry.Key.ToString();
			if (key == ResourceStrings2.GetString(-923301016))
			{
				centerX = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923301016)].ToString(), ResourceStrings2.GetString(-923301016), node);
			}
			else if (key == ResourceStrings2.GetString(-923300993))
			{
				centerY = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923300993)].ToString(), ResourceStrings2.GetString(-923300993), node);
			}
			else if (key == ResourceStrings2.GetString(-923392297))
			{
				radius = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923392297)].ToString(), ResourceStrings2.GetString(-923392297), node);
			}
		}
		// Every element must be a float[] or the ToArray cast throws.
		List<float[]> curves = new List<float[]>((float[][])GeometryMath2.CreateCircleCurves((float)radius, (float)centerX, (float)centerY).ToArray(typeof(float[])));
		PathGeometry3 path = new PathGeometry3();
		for (int index = 0; index < curves.Count; index = index + 1)
		{
			float[] curve = curves[index];
			CubicCurve value = default(CubicCurve);
			value.SetStartPoint(new Vector3D2((double)curve[0], (double)curve[1]));
			value.SetStartHandle(new Vector3D2((double)curve[2], (double)curve[3]));
			value.SetEndHandle(new Vector3D2((double)curve[4], (double)curve[5]));
			value.SetEndPoint(new Vector3D2((double)curve[6], (double)curve[7]));
			path.AddChild(new BezierSegment(value));
		}
		return path;
	}

	/// <summary>
	/// Works like BuildCurvePath with two radii; MergeAttributes runs before the walk so the walk
	/// sees whatever it leaves in the table.
	/// </summary>
	internal PathGeometry3 BuildArcPath(ConfigNode2 node, FloatPoint origin)
	{
		node.MergeAttributes();
		double centerX = 0.0;
		double centerY = 0.0;
		double radiusX = 0.0;
		double radiusY = 0.0;
		foreach (DictionaryEntry entry in node.GetAttributes())
		{
			string key = entry.Key.ToString();
			if (key == ResourceStrings2.GetString(-923301016))
			{
				centerX = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923301016)].ToString(), ResourceStrings2.GetString(-923301016), node);
			}
			else if (key == ResourceStrings2.GetString(-922773659))
			{
				radiusX = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-922773659)].ToString(), ResourceStrings2.GetString(-922773659), node);
			}
			else if (key == ResourceStrings2.GetString(-923300993))
			{
				centerY = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923300993)].ToString(), ResourceStrings2.GetString(-923300993), node);
			}
			else if (key == ResourceStrings2.GetString(-922773652))
			{
				radiusY = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-922773652)].ToString(), ResourceStrings2.GetString(-922773652), node);
			}
		}
		// Center 10 with radius 4 gives left 6 and width 8; a missing radius gives a zero-size box
		// on that axis.
		double left = centerX - radiusX;
		double top = centerY - radiusY;
		double width = radiusX * 2.0;
		double height = radiusY * 2.0;
		List<float[]> curves = new List<float[]>((float[][])
			GeometryMath2.CreateEllipseCurves((float)left,
				(float)top, (float)width, (float)height).ToArray(typeof(float[])));
		PathGeometry3 path = new PathGeometry3();
		for (int index = 0; index < curves.Count; index = index + 1)
		{
			float[] curve = curves[index];
			CubicCurve value = default(CubicCurve);
			value.SetStartPoint(new Vector3D2((double)curve[0], (double)curve[1]));
			value.SetStartHandle(new Vector3D2((double)curve[2], (double)curve[3]));
			value.SetEndHandle(new Vector3D2((double)curve[4], (double)curve[5]));
			value.SetEndPoint(new Vector3D2((double)curve[6], (double)curve[7]));
			path.AddChild(new BezierSegment(value));
		}
		return path;
	}

	/// <summary>
	/// The coordinate list becomes one PointSequence3, and the path is already in the group when
	/// imageStore receives it.
	/// </summary>
	internal ShapeGroup BuildShape(ConfigNode2 node, FloatPoint origin, bool closed)
	{
		double[] values = this.ParseValues(origin, node, closed, true);
		ShapeGroup group = new ShapeGroup();
		PathGeometry3 path = new PathGeometry3();
		path.AddChild(new PointSequence3(values));
		group.AddChild(path);
		if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923336536)))
		{
			this.imageStore.bydr(node, group, origin);
		}
		return group;
	}

	/// <summary>
	/// Splits one attribute on two separator strings and converts each non-blank token into the
	/// next slot. When closed, two extra slots receive the first converted pair, so tokens a, b, c,
	/// d give [a, b, c, d, a, b]. Whitespace-only tokens take no slot, leaving trailing zeros.
	/// </summary>
	internal double[] ParseValues(FloatPoint origin, ConfigNode2 node, bool closed, bool alternate)
	{
		string[] tokens = Convert.ToString(node.GetAttributes()[ResourceStrings2.GetString(-923752383)]).Split(new string[]
		{
			ResourceStrings2.GetString(-923330500),
			ResourceStrings2.GetString(-923334665)
		}, StringSplitOptions.RemoveEmptyEntries);

		double[] values = new double[tokens.Length];
		if (closed)
		{
			values = new double[tokens.Length + 2];
		}
		int count = 0;
		// Tracks whether the next token is the first or second of a pair.
		bool isSecond = false;
		for (int index = 0; index < tokens.Length; index = index + 1)
		{
			string text = tokens[index];
			if (!string.IsNullOrEmpty(text.Trim()))
			{
				if (!isSecond)
				{
					values[count] = this.converter.ToPoints(text.Trim(), string.Empty, node);
					isSecond = true;
				}
				else
				{
					if (alternate)
					{
						values[count] = this.converter.ToPoints(text.Trim(), string.Empty, node);
					}
					else
					{
						values[count] = this.converter.ToPoints(text.Trim(), string.Empty, node);
					}
					isSecond = false;
				}
				count++;
			}
		}
		if (closed)
		{
			// count is the number of values stored, so the copied pair follows the last stored
			// value even when blank tokens left spare slots.
			values[count] = values[0];
			values[count + 1] = values[1];
		}
		return values;
	}

	/// <summary>
	/// Needs all four box attributes; if any is missing, the new empty path returns at once,
	/// without SetClosed.
	/// </summary>
	internal PathGeometry3 BuildStrokePath(ConfigNode2 node, FloatPoint origin)
	{
		PathGeometry3 path = new PathGeometry3();
		node.MergeAttributes();
		if (!node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923320733)) ||
			(!node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301314))
			|| !node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301025))
			|| !node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-923301044))))
		{
			return path;
		}
		double width = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923301025)].ToString(), ResourceStrings2.GetString(-923301025), node);
		double height = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923301044)].ToString(), ResourceStrings2.GetString(-923301044), node);
		double x = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923320733)].ToString(), ResourceStrings2.GetString(-923320733), node);
		double y = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-923301314)].ToString(), ResourceStrings2.GetString(-923301314), node);

		if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922773659)) ||
			node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922773652)))
		{
			FloatRect bounds = new FloatRect((float)x, (float)y, (float)width, (float)height);
			double radiusX = 0.0;
			double radiusY = 0.0;
			if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922773659)))
			{
				radiusX = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-922773659)].ToString(), ResourceStrings2.GetString(-922773659), node);
			}
			if (node.GetAttributes().ContainsKey(ResourceStrings2.GetString(-922773652)))
			{
				radiusY = this.converter.ToPoints(node.GetAttributes()[ResourceStrings2.GetString(-922773652)].ToString(), ResourceStrings2.GetString(-922773652), node);
			}
			// Radii are first capped at half the box, then a zero or negative radius borrows the
			// other. For width 100, height 40 and only radiusX 30: radiusY starts at 0 and becomes
			// Min(30, 20) = 20. radiusY's fallback uses radiusX after radiusX's own fallback.
			if (radiusX > width / 2.0)
			{
				radiusX = width / 2.0;
			}
			if (radiusY > height / 2.0)
			{
				radiusY = height / 2.0;
			}
			if (radiusX <= 0.0)
			{
				radiusX = Math.Min(Math.Max(radiusY, 0.0), width / 2.0);
			}
			if (radiusY <= 0.0)
			{
				radiusY = Math.Min(radiusX, height / 2.0);
			}
			// Appends the four pieces in order into one outline; each BuildSegment call tracks its
			// own current point.
			PathGeometry3 segment = this.curveTables.BuildFirstSegment(bounds, (float)radiusX, (float)radiusY);
			for (int index = 0; index < segment.ChildCount(); index = index + 1)
			{
				path.AddChild(segment[index]);
			}
			segment = this.curveTables.BuildSecondSegment(bounds, (float)radiusX, (float)radiusY);
			for (int index = 0; index < segment.ChildCount(); index = index + 1)
			{
				path.AddChild(segment[index]);
			}
			segment = this.curveTables.BuildThirdSegment(bounds, (float)radiusX, (float)radiusY);
			for (int index = 0; index < segment.ChildCount(); index = index + 1)
			{
				path.AddChild(segment[index]);
			}
			segment = this.curveTables.BuildFourthSegment(bounds, (float)radiusX, (float)radiusY);
			for (int index = 0; index < segment.ChildCount(); index = index + 1)
			{
				path.AddChild(segment[index]);
			}
		}
		else
		{
			path.AddRectangle(new FloatRect((float)x, (float)y, (float)width, (float)height));
		}
		// Reached by both branches, so every path that has its four box attributes comes back
		// closed.
		path.SetClosed(true);
		return path;
	}

	/// <summary>
	/// Scales static factor tables to a box and its corner radii; an instance only chooses which
	/// table to use.
	/// </summary>
	private sealed class CurveTables
	{
		private static readonly double ArcFactor;

		/// <summary>
		/// One drawing type per row, shared by all four tables: 0 moves, 1 draws a line, 3 draws a
		/// cubic curve, and any other value is ignored.
		/// </summary>
		private static readonly int[] SegmentTypes;

		/// <summary>
		/// Each row is a flat list of four-factor groups, one group per point: width, radiusX,
		/// height, radiusY.
		/// </summary>
		private static readonly double[][] FirstCorner;

		private static readonly double[][] SecondCorner;

		private static readonly double[][] ThirdCorner;

		private static readonly double[][] FourthCorner;

		public PathGeometry3 BuildFirstSegment(FloatRect bounds, float radiusX, float radiusY)
		{
			return this.BuildSegment(CurveBuilder3.CurveTables.FirstCorner, bounds, radiusX, radiusY);
		}

		public PathGeometry3 BuildSecondSegment(FloatRect bounds, float radiusX, float radiusY)
		{
			return this.BuildSegment(CurveBuilder3.CurveTables.SecondCorner, bounds, radiusX, radiusY);
		}

		public PathGeometry3 BuildThirdSegment(FloatRect bounds, float radiusX, float radiusY)
		{
			return this.BuildSegment(CurveBuilder3.CurveTables.ThirdCorner, bounds, radiusX, radiusY);
		}

		public PathGeometry3 BuildFourthSegment(FloatRect bounds, float radiusX, float radiusY)
		{
			return this.BuildSegment(CurveBuilder3.CurveTables.FourthCorner, bounds, radiusX, radiusY);
		}

		/// <summary>
		/// Each four-factor group gives one point: x = X + f0 * Width + f1 * radiusX. With X 0,
		/// Width 100 and radiusX 30, factors 1 and -1 give x = 70. A row holds at most twelve
		/// factors, because coordinates has room for three points.
		/// </summary>
		private PathGeometry3 BuildSegment(double[][] table, FloatRect bounds, float radiusX, float radiusY)
		{
			float[] coordinates = new float[6];
			// A line or curve row that comes before any move row starts from Offset2D.cucy.
			Offset2D current = Offset2D.cucy;
			PathGeometry3 path = new PathGeometry3();
			for (int row = 0; row < table.Length; row = row + 1)
			{
				double[] factors = table[row];
				int count = 0;
				for (int index = 0; index < factors.Length; index = index + 4)
				{
					coordinates[count++] = (float)((double)bounds.GetX() + factors[index] * (double)bounds.GetWidth() + factors[index + 1] * (double)radiusX);
					coordinates[count++] = (float)((double)bounds.GetY() + factors[index + 2] * (double)bounds.GetHeight() + factors[index + 3] * (double)radiusY);
				}
				int segmentType = CurveBuilder3.CurveTables.SegmentTypes[row];
				switch (segmentType)
				{
				case 0:
					current = new Offset2D(coordinates[0], coordinates[1]);
					break;
				case 1:
				{
					Offset2D next = new Offset2D(coordinates[0], coordinates[1]);
					// Skips zero-length lines, such as two points that differ only by a radius
					// term when that radius is 0.
					if (next.GetX() != current.GetX() || next.GetY() != current.GetY())
					{
						path.AddLine((Vector3D2)current, (Vector3D2)next);
						current = next;
					}
					break;
				}
				case 3:
				{
					// Coordinates 0 to 3 are the handles and 4 to 5 the end; the curve starts at
					// current, which then moves to the end.
					Offset2D end = new Offset2D(coordinates[4], coordinates[5]);
					BezierSegment item = new BezierSegment((Vector3D2)current, new Vector3D2((double)coordinates[0], (double)coordinates[1]), new Vector3D2((double)coordinates[2], (double)coordinates[3]), (Vector3D2)end);
					current = end;
					path.AddChild(item);
					break;
				}
				}
			}
			return path;
		}
	}
}
