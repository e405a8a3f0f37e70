/*
 * Turns parsed SVG-like element data into shape objects: polylines from point lists, cubic Bézier
 * segments from path commands, and arcs, ellipses and rectangles with optional rounded corners.
 * Lengths go through the injected LengthConverter and transforms through the TransformParser.
 * BuildCurveSegments writes each command's absolute points into that command's SecondaryValues,
 * and a following smooth command reads the previous command's SecondaryValues to reflect its last
 * control point. For that reason commands must be processed in path order, with the prior command
 * passed in. Curve data is handled as flat float arrays, eight floats per cubic segment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;

internal sealed class PathBuilder3
{
	/// <summary>
	/// Integer values of PathCommand modes that count as cubic when deciding whether a smooth cubic
	/// reflects the previous control point.
	/// </summary>
	private static readonly List<int> cubicCommands = new List<int>
	{
		10,
		11,
		12,
		13
	};

	/// <summary>
	/// Integer values of PathCommand modes that count as quadratic when deciding whether a smooth
	/// quadratic reflects the previous control point.
	/// </summary>
	private static readonly List<int> quadraticCommands = new List<int>
	{
		14,
		15,
		16,
		17
	};

	/// <summary>
	/// JsonProperty lets Json.NET serialize these private fields.
	/// </summary>
	[JsonProperty]
	private LengthConverter sizeCalculator;

	[JsonProperty]
	private TransformParser coordinatTransformator;

	[JsonProperty]
	private RoundedCornerBuilder radiusBuilder;

	internal PathBuilder3(LengthConverter converter, TransformParser transformParser)
	{
		sizeCalculator = converter;
		coordinatTransformator = transformParser;
		radiusBuilder = new RoundedCornerBuilder();
	}

	/// <summary>
	/// Reads keys 0 through Count-1 in order, so the dictionary must hold exactly those keys; a gap
	/// raises KeyNotFoundException.
	/// </summary>
	internal PolylineShape BuildFloatSequence(SvgElement2 element, Dictionary<int, float> values, bool closed)
	{
		float[] array = new float[values.Count];
		for (int num = 0; num < values.Count; num++)
		{
			array[num] = values[num];
		}
		return new PolylineShape(array);
	}

	/// <summary>
	/// points holds four x,y pairs: start, first control, second control and end. The parameter t
	/// is i/(count-1), so count 5 samples t at 0, 0.25, 0.5, 0.75 and 1, including both end points.
	/// </summary>
	internal static PointF[] SampleBezier(float[] points, int count)
	{
		PointF[] array = new PointF[count];
		for (int i = 0; i < count; i++)
		{
			float num = (float)i / (float)(count - 1);
			array[i] = CurveMath.aamt(new PointF(points[0], points[1]), new PointF(points[2], points[3]), new PointF(points[4], points[5]), new PointF(points[6], points[7]), num);
		}
		return array;
	}

	internal BezierCurve3 CreateBezierSegment(float[] points)
	{
		return new BezierCurve3
		{
			StartPoint = new PointF(points[0], points[1]),
			ControlPoint1 = new PointF(points[2], points[3]),
			ControlPoint2 = new PointF(points[4], points[5]),
			EndPoint = new PointF(points[6], points[7])
		};
	}

	/// <summary>
	/// Mirrors point through center; for example, point (1,2) around center (3,3) gives (5,4).
	/// </summary>
	private PointF ReflectPoint(PointF point, PointF center)
	{
		return new PointF
		{
			X = center.X + (center.X - point.X),
			Y = center.Y + (center.Y - point.Y)
		};
	}

	/// <summary>
	/// startX and startY are the current pen position. Each branch fills a flat float array read as
	/// eight floats per cubic, and it appends the command's absolute points to
	/// current.SecondaryValues for the next command's smooth reflection.
	/// </summary>
	internal BezierCurve2[] BuildCurveSegments(SvgElement2 element, ref LookupTables4 current, LookupTables4 previous, bool closed, float startX, float startY)
	{
		float[] array = new float[8];
		Dictionary<int, float> values = current.PrimaryValues;
		Dictionary<int, float> points = current.SecondaryValues;
		Dictionary<int, float> previousPoints = previous.SecondaryValues;
		// Relative cubic offsets are all taken from the start point, not chained. For example,
		// start (10,10) with values 5,0,5,5,10,5 gives controls (15,10) and (15,15) and end
		// (20,15).
		if (current.Mode == PathCommand.CurveTo || current.Mode == PathCommand.CurveToRelative)
		{
			array[0] = startX;
			array[1] = startY;
			if (current.Mode == PathCommand.CurveToRelative)
			{
				array[2] = startX + values[0];
				array[3] = startY + values[1];
				array[4] = startX + values[2];
				array[5] = startY + values[3];
				array[6] = startX + values[4];
				array[7] = startY + values[5];
			}
			else
			{
				array[2] = values[0];
				array[3] = values[1];
				array[4] = values[2];
				array[5] = values[3];
				array[6] = values[4];
				array[7] = values[5];
			}
			float[] array2 = array;
			// Eight values are recorded so a following smooth cubic finds the second control point
			// at Count-4 and Count-3 and the end point at Count-2 and Count-1.
			foreach (float value in array2)
			{
				points.Add(points.Count, value);
			}
		}
		else if (current.Mode == PathCommand.SmoothCurveTo || current.Mode == PathCommand.SmoothCurveToRelative)
		{
			// After a cubic, the first control point is the previous second control point
			// reflected through the previous end point. Otherwise it coincides with the start
			// point.
			if (cubicCommands.Contains((int)previous.Mode))
			{
				array[0] = startX;
				array[1] = startY;
				PointF pointF = ReflectPoint(new PointF(previousPoints[previousPoints.Count - 4], previousPoints[previousPoints.Count - 3]), new PointF(previousPoints[previousPoints.Count - 2], previousPoints[previousPoints.Count - 1]));
				array[2] = pointF.X;
				array[3] = pointF.Y;
			}
			else
			{
				array[0] = startX;
				array[1] = startY;
				array[2] = startX;
				array[3] = startY;
			}
			if (current.Mode == PathCommand.SmoothCurveToRelative)
			{
				array[4] = startX + values[0];
				array[5] = startY + values[1];
				array[6] = startX + values[2];
				array[7] = startY + values[3];
			}
			else
			{
				array[4] = values[0];
				array[5] = values[1];
				array[6] = values[2];
				array[7] = values[3];
			}
			float[] array2 = array;
			foreach (float value2 in array2)
			{
				points.Add(points.Count, value2);
			}
		}
		else
		{
			// A mode that matches no branch leaves the eight zeros in array, so one curve with
			// every point at (0,0) is returned.
			switch (current.Mode)
			{
			case PathCommand.QuadraticCurveTo:
			case PathCommand.QuadraticCurveToRelative:
			{
				array = BuildQuadraticSegments(current, startX, startY);
				break;
			}
			case PathCommand.SmoothQuadraticCurveTo:
			case PathCommand.SmoothQuadraticCurveToRelative:
			{
				float[] array3 = new float[6];
				// A previous quadratic stored six values (start, control, end), so Count-4 and
				// Count-3 are its control point, which is reflected through the current start.
				if (quadraticCommands.Contains((int)previous.Mode))
				{
					array3[0] = startX;
					array3[1] = startY;
					PointF pointF2 = ReflectPoint(new PointF(previousPoints[previousPoints.Count - 4], previousPoints[previousPoints.Count - 3]), new PointF(startX, startY));
					array3[2] = pointF2.X;
					array3[3] = pointF2.Y;
				}
				else
				{
					array3[0] = startX;
					array3[1] = startY;
					array3[2] = startX;
					array3[3] = startY;
				}
				if (current.Mode == PathCommand.SmoothQuadraticCurveToRelative)
				{
					array3[4] = startX + values[0];
					array3[5] = startY + values[1];
				}
				else
				{
					array3[4] = values[0];
					array3[5] = values[1];
				}
				// The six quadratic values are recorded rather than the cubic result, which keeps
				// the six-value layout that the next smooth quadratic indexes into.
				array = CurveMath.aams(array3);
				foreach (float value3 in array3)
				{
					points.Add(points.Count, value3);
				}
				break;
			}
			}
		}
		// Integer division drops any trailing floats that do not fill a full eight-value segment.
		int count = array.Length / 8;
		BezierCurve2[] curves = new BezierCurve2[count];
		int index = 0;
		for (int i = 0; i < count; i++)
		{
			// C# evaluates the index++ arguments left to right, so the eight reads consume start,
			// control 1, control 2 and end in that order.
			curves[i] = new BezierCurve2(new BezierCurve3
			{
				StartPoint = new PointF(array[index++], array[index++]),
				ControlPoint1 = new PointF(array[index++], array[index++]),
				ControlPoint2 = new PointF(array[index++], array[index++]),
				EndPoint = new PointF(array[index++], array[index++])
			});
		}
		return curves;
	}

	/// <summary>
	/// Reads values in groups of four (control x,y and end x,y); a remainder under four is ignored.
	/// Relative offsets chain from each segment's end. For example, start (0,0) with
	/// 10,0,10,10,5,0,5,5 gives control (10,0) to (10,10), then control (15,10) to (15,15).
	/// </summary>
	private float[] BuildQuadraticSegments(LookupTables4 command, float startX, float startY)
	{
		Dictionary<int, float> values = command.PrimaryValues;
		int count = values.Count / 4;
		bool relative = command.Mode == PathCommand.QuadraticCurveToRelative;
		float currentX = startX;
		float currentY = startY;
		List<float> list = new List<float>();
		int index = 0;
		for (int i = 0; i < count; i++)
		{
			float[] array = new float[6];
			array[0] = currentX;
			array[1] = currentY;
			if (relative)
			{
				array[2] = currentX + values[index++];
				array[3] = currentY + values[index++];
				array[4] = currentX + values[index++];
				array[5] = currentY + values[index++];
			}
			else
			{
				array[2] = values[index++];
				array[3] = values[index++];
				array[4] = values[index++];
				array[5] = values[index++];
			}
			list.AddRange(CurveMath.aams(array));
			// Each quadratic is stored as start, control and end, like the smooth quadratic.
			foreach (float value in array)
			{
				command.SecondaryValues.Add(command.SecondaryValues.Count, value);
			}
			currentX = array[4];
			currentY = array[5];
		}
		return list.ToArray();
	}

	/// <summary>
	/// Reads x1, x2 and A through the length converter, and any that are absent stay 0. The three
	/// values go to CurveMath.aamu, and each returned entry is read as eight floats forming one
	/// cubic child.
	/// </summary>
	internal ClosedShape BuildArcPath(SvgElement2 element, bool closed, SizeF viewport)
	{
		float value = 0f;
		float value2 = 0f;
		float value3 = 0f;
		foreach (KeyValuePair<string, string> property in element.Properties)
		{
			string text = property.Key.ToString();
			if (text == "x1")
			{
				value = sizeCalculator.ParseLength(element.Properties["x1"].ToString(), "x1", element);
			}
			else if (text == "x2")
			{
				value2 = sizeCalculator.ParseLength(element.Properties["x2"].ToString(), "x2", element);
			}
			else if (text == "A")
			{
				value3 = sizeCalculator.ParseLength(element.Properties["A"].ToString(), "A", element);
			}
		}
		// If ToArray does not yield a float[][], the as cast gives null and the List constructor
		// throws ArgumentNullException.
		List<float[]> list = new List<float[]>(CurveMath.aamu(value3, value, value2).ToArray(typeof(float[])) as float[][]);
		ClosedShape shape = new ClosedShape();
		for (int i = 0; i < list.Count; i++)
		{
			float[] array = list[i];
			BezierCurve2 value4 = new BezierCurve2(new BezierCurve3
			{
				StartPoint = new PointF(array[0], array[1]),
				ControlPoint1 = new PointF(array[2], array[3]),
				ControlPoint2 = new PointF(array[4], array[5]),
				EndPoint = new PointF(array[6], array[7])
			});
			shape.AddChild(value4);
		}
		return shape;
	}

	/// <summary>
	/// Defaults are applied first so missing attributes can be filled before parsing, and any still
	/// absent stay 0.
	/// </summary>
	internal ClosedShape BuildEllipsePath(SvgElement2 element, SizeF viewport)
	{
		element.ApplyDefaultProperties();
		float value = 0f;
		float value2 = 0f;
		float value3 = 0f;
		float value4 = 0f;
		foreach (KeyValuePair<string, string> property in element.Properties)
		{
			string text = property.Key.ToString();
			if (text == "x1")
			{
				value2 = sizeCalculator.ParseLength(element.Properties["x1"].ToString(), "x1", element);
			}
			else if (text == "rx")
			{
				value3 = sizeCalculator.ParseLength(element.Properties["rx"].ToString(), "rx", element);
			}
			else if (text == "x2")
			{
				value4 = sizeCalculator.ParseLength(element.Properties["x2"].ToString(), "x2", element);
			}
			else if (text == "ry")
			{
				value = sizeCalculator.ParseLength(element.Properties["ry"].ToString(), "ry", element);
			}
		}
		// Passes left, top, full width and full height. For example, x1 50, x2 40, rx 20 and ry 10
		// give 30, 30, 40 and 20.
		float x = value2 - value3;
		float x2 = value4 - value;
		float x3 = value3 * 2f;
		float x4 = value * 2f;
		List<float[]> list = new List<float[]>(CurveMath.aamw(x, x2, x3, x4).ToArray(typeof(float[])) as float[][]);
		ClosedShape shape = new ClosedShape();
		for (int i = 0; i < list.Count; i++)
		{
			float[] array = list[i];
			BezierCurve2 value5 = new BezierCurve2(new BezierCurve3
			{
				StartPoint = new PointF(array[0], array[1]),
				ControlPoint1 = new PointF(array[2], array[3]),
				ControlPoint2 = new PointF(array[4], array[5]),
				EndPoint = new PointF(array[6], array[7])
			});
			shape.AddChild(value5);
		}
		return shape;
	}

	/// <summary>
	/// Wraps one polyline in a closed shape inside a composite, and applies the transform to the
	/// whole composite only when the element has a "transform" property.
	/// </summary>
	internal CompositeShape BuildGeometry(SvgElement2 element, SizeF viewport, bool closed)
	{
		float[] data = ParseCoordinates(element, closed);
		CompositeShape composite = new CompositeShape();
		ClosedShape shape = new ClosedShape();
		PolylineShape polyline = new PolylineShape(data);
		shape.AddChild(polyline);
		composite.AddChild(shape);
		if (element.Properties.ContainsKey("transform"))
		{
			coordinatTransformator.ApplyTransform(element, composite);
		}
		return composite;
	}

	/// <summary>
	/// Each token keeps its own slot, so an empty token leaves 0 there rather than shifting later
	/// values. With closed set, the first x and y are appended; six tokens give eight values.
	/// </summary>
	internal float[] ParseCoordinates(SvgElement2 element, bool closed)
	{
		string[] array = ShapeRenderer.aiox(element.Properties["points"]);
		float[] array2 = new float[array.Length + (closed ? 2 : 0)];
		int num = 0;
		for (; num < array.Length; num++)
		{
			string text = array[num].Trim();
			if (!string.IsNullOrEmpty(text))
			{
				array2[num] = sizeCalculator.ParseLength(text, string.Empty, element);
			}
		}
		if (closed)
		{
			array2[num++] = array2[0];
			array2[num++] = array2[1];
		}
		return array2;
	}

	/// <summary>
	/// Returns an empty, unclosed shape if any of width, height, x or y is missing after defaults.
	/// transformBounds passes the rectangle through bcto before the corners are built.
	/// </summary>
	internal ClosedShape BuildRoundedRectangle(SvgElement2 element, bool transformBounds)
	{
		ClosedShape shape = new ClosedShape();
		element.ApplyDefaultProperties();
		if (!element.Properties.ContainsKey("width") || !element.Properties.ContainsKey("height") || !element.Properties.ContainsKey("x") || !element.Properties.ContainsKey("y"))
		{
			return shape;
		}
		float width = element.ParsedProperties.Width;
		float height = element.ParsedProperties.Height;
		float xOffset = element.ParsedProperties.XOffset;
		float yOffset = element.ParsedProperties.YOffset;
		RectangleF rectangleF = new RectangleF(xOffset, yOffset, width, height);
		if (transformBounds)
		{
			rectangleF = element.ParsedProperties.bcto(rectangleF);
		}
		if (element.Properties.ContainsKey("rx") || element.Properties.ContainsKey("ry"))
		{
			float radius = 0f;
			float radius2 = 0f;
			if (element.Properties.ContainsKey("rx"))
			{
				radius = sizeCalculator.ParseLength(element.Properties["rx"].ToString(), "rx", element);
			}
			if (element.Properties.ContainsKey("ry"))
			{
				radius2 = sizeCalculator.ParseLength(element.Properties["ry"].ToString(), "ry", element);
			}
			// Radii are clamped to half the untransformed size, and a non-positive radius takes
			// the other one. For example, width 100, height 40 and ry 30 clamp ry to 20, then rx
			// becomes min(max(20,0),50) = 20.
			if (radius > width / 2f)
			{
				radius = width / 2f;
			}
			if (radius2 > height / 2f)
			{
				radius2 = height / 2f;
			}
			if ((double)radius <= 0.0)
			{
				radius = Math.Min(Math.Max(radius2, 0f), width / 2f);
			}
			if ((double)radius2 <= 0.0)
			{
				radius2 = Math.Min(radius, height / 2f);
			}
			// The corners are appended clockwise from top-left, so their segments join into one
			// outline.
			ClosedShape corner = radiusBuilder.BuildTopLeftCorner(rectangleF, radius, radius2);
			for (int i = 0; i < corner.ChildCount(); i++)
			{
				shape.AddChild(corner[i]);
			}
			corner = radiusBuilder.BuildTopRightCorner(rectangleF, radius, radius2);
			for (int j = 0; j < corner.ChildCount(); j++)
			{
				shape.AddChild(corner[j]);
			}
			corner = radiusBuilder.BuildBottomRightCorner(rectangleF, radius, radius2);
			for (int k = 0; k < corner.ChildCount(); k++)
			{
				shape.AddChild(corner[k]);
			}
			corner = radiusBuilder.BuildBottomLeftCorner(rectangleF, radius, radius2);
			for (int n = 0; n < corner.ChildCount(); n++)
			{
				shape.AddChild(corner[n]);
			}
		}
		else
		{
			shape.AddRectangle(rectangleF);
		}
		// Both the rounded and the plain branch end up marked closed.
		shape.SetIsClosed(true);
		return shape;
	}

	/// <summary>
	/// Each segment row holds groups of four doubles: a fraction of the width, a multiple of
	/// radiusX, a fraction of the height and a multiple of radiusY. segmentKinds gives each row's
	/// drawing kind by index.
	/// </summary>
	private sealed class RoundedCornerBuilder
	{
		private static readonly double arcFactor;

		private static readonly int[] segmentKinds;

		private static readonly double[][] topLeftSegments;

		private static readonly double[][] topRightSegments;

		private static readonly double[][] bottomRightSegments;

		private static readonly double[][] bottomLeftSegments;

		public ClosedShape BuildTopLeftCorner(RectangleF bounds, float radiusX, float radiusY)
		{
			return BuildCorner(topLeftSegments, bounds, radiusX, radiusY);
		}

		public ClosedShape BuildTopRightCorner(RectangleF bounds, float radiusX, float radiusY)
		{
			return BuildCorner(topRightSegments, bounds, radiusX, radiusY);
		}

		public ClosedShape BuildBottomRightCorner(RectangleF bounds, float radiusX, float radiusY)
		{
			return BuildCorner(bottomRightSegments, bounds, radiusX, radiusY);
		}

		public ClosedShape BuildBottomLeftCorner(RectangleF bounds, float radiusX, float radiusY)
		{
			return BuildCorner(bottomLeftSegments, bounds, radiusX, radiusY);
		}

		/// <summary>
		/// Each point is x = bounds.X + a*Width + b*radiusX, with y built the same way. For
		/// example, the group (1,-1,0,0) with bounds (10,20,100,50) and radiusX 5 gives (105,20).
		/// </summary>
		private ClosedShape BuildCorner(double[][] segments, RectangleF bounds, float radiusX, float radiusY)
		{
			PointF current = PointF.Empty;
			ClosedShape shape = new ClosedShape();
			// Reused across rows and holding three points, so a row has at most twelve doubles;
			// slots a shorter row leaves alone keep earlier values.
			float[] coordinates = new float[6];
			for (int i = 0; i < segments.Length; i++)
			{
				int index = 0;
				double[] segment = segments[i];
				for (int j = 0; j < segment.Length; j += 4)
				{
					coordinates[index++] = (float)(bounds.X + segment[j] * bounds.Width + segment[j + 1] * radiusX);
					coordinates[index++] = (float)(bounds.Y + segment[j + 2] * bounds.Height + segment[j + 3] * radiusY);
				}
				switch (segmentKinds[i])
				{
				// Kind 0 only moves the current point and adds nothing.
				case 0:
					current = new PointF(coordinates[0], coordinates[1]);
					break;
				case 1:
				{
					PointF point = new PointF(coordinates[0], coordinates[1]);
					// Skips zero-length lines when the next point equals the current one.
					if (point.X != current.X || point.Y != current.Y)
					{
						shape.AddLine(current, point);
						current = point;
					}
					break;
				}
				// Kind 3 draws a cubic from the current point through two controls to the third
				// point, which becomes the current point; other kinds are ignored.
				case 3:
				{
					PointF end = new PointF(coordinates[4], coordinates[5]);
					BezierCurve2 curve = new BezierCurve2(current, new PointF(coordinates[0], coordinates[1]), new PointF(coordinates[2], coordinates[3]), end);
					current = end;
					shape.AddChild(curve);
					break;
				}
				}
			}
			return shape;
		}
	}
}
