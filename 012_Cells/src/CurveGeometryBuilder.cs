/*
 * Builds lists of Bézier segments from element attributes and from path-command data, and reads
 * every numeric value through the shared evaluator. BuildPath turns cubic, smooth cubic, quadratic
 * and smooth quadratic commands into eight-float groups appended to the current command's
 * secondaryMap. It takes reflected control points from the previous command's map and wraps each
 * group as a BezierSegment. BuildFromHeadings and BuildFromAngles pass evaluated attributes to
 * ehl.ashq and wrap each returned float[8]. BuildRectangle builds a plain or four-corner box via
 * pathConverter. BuildWrapped and BuildRectangle apply the element's transform through
 * transformParser only when the attribute they both check is present.
 */
using System;
using System.Collections;
using System.Drawing;

internal sealed class CurveGeometryBuilder
{
	/// <summary>
	/// Converts attribute text to a float; every call here passes the text, an attribute name
	/// (empty for coordinate-list pieces) and the element.
	/// </summary>
	[TrackedAttribute]
	private ExpressionEvaluator evaluator;

	/// <summary>
	/// Used only after a shape is built, and only if the element carries the transform attribute.
	/// </summary>
	[TrackedAttribute]
	private TransformParser transformParser;

	/// <summary>
	/// Created once per builder; supplies the four corner pieces of a box with corner values in
	/// BuildRectangle.
	/// </summary>
	private PathConverter pathConverter;

	internal CurveGeometryBuilder(ExpressionEvaluator evaluator, TransformParser transformParser)
	{
		this.evaluator = evaluator;
		this.transformParser = transformParser;
		pathConverter = new PathConverter();
	}

	/// <summary>
	/// Reads the table by integer keys 0 to Count-1 in that order, so keys must be consecutive ints
	/// from 0 holding boxed floats; a missing key or a non-float value makes the cast throw.
	/// </summary>
	internal BezierCurve BuildFloatArray(ElementNode6 element, Hashtable values, bool flag)
	{
		float[] array = new float[values.Count];
		for (int i = 0; i < values.Count; i++)
		{
			array[i] = (float)values[i];
		}
		return new BezierCurve(array);
	}

	/// <summary>
	/// Passes four points, built from the first eight floats, to ehl.ashq at count evenly spaced t
	/// values from 0 to 1 inclusive. For example, count 5 gives t = 0, 0.25, 0.5, 0.75, 1, and
	/// count 1 gives t = 0/0, which is NaN.
	/// </summary>
	internal static PointF[] SampleCurve(float[] points, int count)
	{
		PointF[] array = new PointF[count];
		for (int i = 0; i < count; i++)
		{
			float t = (float)i / (float)(count - 1);
			array[i] = ehl.ashq(new PointF(points[0], points[1]), new PointF(points[2], points[3]), new PointF(points[4], points[5]), new PointF(points[6], points[7]), t);
		}
		return array;
	}

	/// <summary>
	/// Floats are taken as consecutive (x, y) pairs in the order TopLeft, TopRight, BottomLeft,
	/// BottomRight; fewer than eight floats throws IndexOutOfRangeException.
	/// </summary>
	internal PointQuad ToBezier(float[] points)
	{
		PointQuad result = default(PointQuad);
		result.TopLeft(new PointF(points[0], points[1]));
		result.TopRight(new PointF(points[2], points[3]));
		result.BottomLeft(new PointF(points[4], points[5]));
		result.BottomRight(new PointF(points[6], points[7]));
		return result;
	}

	/// <summary>
	/// Mirrors origin through center as 2*center - origin; for example, origin (1,2) and center
	/// (3,3) give (5,4).
	/// </summary>
	private PointF ReflectPoint(PointF origin, PointF center)
	{
		PointF result = default(PointF);
		result.X = center.X + (center.X - origin.X);
		result.Y = center.Y + (center.Y - origin.Y);
		return result;
	}

	/// <summary>
	/// startX/startY is the pen position. Each new curve is appended to current.secondaryMap as
	/// start point, two control points and end point. The returned list then wraps every
	/// eight-entry group in that map, including groups that were already there, so it reflects the
	/// whole map and not only this call's curves.
	/// </summary>
	internal ArrayList BuildPath(ElementNode6 element, ref SessionState3 current, SessionState3 previous, bool flag, float startX, float startY)
	{
		float[] array = new float[8];
		float[] array2;
		int i;
		ArrayList arrayList;
		if (current.kind == PathCommand.CurveTo || current.kind == PathCommand.CurveToRelative)
		{
			// Each cubic takes six values, and the pen moves to that curve's end so the next curve
			// chains from it. For example, pen (10,10) with relative values 1,0,2,0,3,3 gives
			// control points (11,10) and (12,10) and end point (13,13).
			for (i = 0; i < current.primaryMap.Count; i += 6)
			{
				array[0] = startX;
				array[1] = startY;
				if (current.kind == PathCommand.CurveToRelative)
				{
					array[2] = startX + (float)current.primaryMap[i];
					array[3] = startY + (float)current.primaryMap[1 + i];
					array[4] = startX + (float)current.primaryMap[2 + i];
					array[5] = startY + (float)current.primaryMap[3 + i];
					array[6] = startX + (float)current.primaryMap[4 + i];
					array[7] = startY + (float)current.primaryMap[5 + i];
				}
				else
				{
					array[2] = (float)current.primaryMap[i];
					array[3] = (float)current.primaryMap[1 + i];
					array[4] = (float)current.primaryMap[2 + i];
					array[5] = (float)current.primaryMap[3 + i];
					array[6] = (float)current.primaryMap[4 + i];
					array[7] = (float)current.primaryMap[5 + i];
				}
				foreach (float value2 in array)
				{
					// Keys are the running count, so they stay 0, 1, 2, … and lookups at Count-n
					// always reach the newest entries.
					current.secondaryMap.Add(current.secondaryMap.Count, value2);
				}
				startX = array[6];
				startY = array[7];
			}
		}
		else
		{
			float[] array3;
			float num;
			float num2;
			PathCommand previousKind;
			if (current.kind == PathCommand.SmoothCurveTo || current.kind == PathCommand.SmoothCurveToRelative)
			{
				// A smooth cubic takes four values: the second control point and the end point.
				// Any other total throws before anything is appended.
				if (current.primaryMap.Count % 4 != 0)
				{
					throw new Exception(StringPool.Lookup(-188054737));
				}
				num = startX;
				num2 = startY;
				for (i = 0; i < current.primaryMap.Count; i += 4)
				{
					Array.Clear(array, 0, array.Length);
					array[0] = num;
					array[1] = num2;
					// Only the first smooth curve looks at the previous command. The check relies
					// on CurveTo through SmoothCurveToRelative being a contiguous range in
					// PathCommand. The last four entries of the previous map are its final second
					// control point and end point, and reflecting one through the other gives the
					// first control point.
					if (i == 0)
					{
						previousKind = previous.kind;
						if (previousKind >= PathCommand.CurveTo && previousKind <= PathCommand.SmoothCurveToRelative)
						{
							PointF pointF = ReflectPoint(new PointF((float)previous.secondaryMap[previous.secondaryMap.Count - 4], (float)previous.secondaryMap[previous.secondaryMap.Count - 3]), new PointF((float)previous.secondaryMap[previous.secondaryMap.Count - 2], (float)previous.secondaryMap[previous.secondaryMap.Count - 1]));
							array[2] = pointF.X;
							array[3] = pointF.Y;
						}
						else
						{
							// When the previous command wasn't a cubic, the first control point
							// coincides with the start point.
							array[0] = startX;
							array[1] = startY;
							array[2] = startX;
							array[3] = startY;
						}
					}
					else
					{
						// Later curves in the same command reflect the second control point of the
						// curve just appended through its end point.
						PointF pointF2 = ReflectPoint(new PointF((float)current.secondaryMap[current.secondaryMap.Count - 4], (float)current.secondaryMap[current.secondaryMap.Count - 3]), new PointF((float)current.secondaryMap[current.secondaryMap.Count - 2], (float)current.secondaryMap[current.secondaryMap.Count - 1]));
						array[2] = pointF2.X;
						array[3] = pointF2.Y;
					}
					if (current.kind == PathCommand.SmoothCurveToRelative)
					{
						// Relative values are offset from the pen position at the start of this
						// curve, not from startX/startY.
						array[4] = num + (float)current.primaryMap[i];
						array[5] = num2 + (float)current.primaryMap[1 + i];
						array[6] = num + (float)current.primaryMap[2 + i];
						array[7] = num2 + (float)current.primaryMap[3 + i];
					}
					else
					{
						array[4] = (float)current.primaryMap[i];
						array[5] = (float)current.primaryMap[1 + i];
						array[6] = (float)current.primaryMap[2 + i];
						array[7] = (float)current.primaryMap[3 + i];
					}
					foreach (float value3 in array)
					{
						current.secondaryMap.Add(current.secondaryMap.Count, value3);
					}
					// The pen moves to the end point just appended, which is what the next smooth
					// curve starts from and reflects around.
					num = (float)current.secondaryMap[current.secondaryMap.Count - 2];
					num2 = (float)current.secondaryMap[current.secondaryMap.Count - 1];
				}
			}
			else if (current.kind == PathCommand.QuadraticCurveTo || current.kind == PathCommand.QuadraticCurveToRelative)
			{
				// Only the first four values are read, so a quadratic command yields one curve.
				// The pen isn't updated here, and whatever floats ehl.ashq returns for start,
				// control and end are appended.
				array3 = new float[6];
				array3[0] = startX;
				array3[1] = startY;
				if (current.kind == PathCommand.QuadraticCurveToRelative)
				{
					array3[2] = startX + (float)current.primaryMap[0];
					array3[3] = startY + (float)current.primaryMap[1];
					array3[4] = startX + (float)current.primaryMap[2];
					array3[5] = startY + (float)current.primaryMap[3];
				}
				else
				{
					array3[2] = (float)current.primaryMap[0];
					array3[3] = (float)current.primaryMap[1];
					array3[4] = (float)current.primaryMap[2];
					array3[5] = (float)current.primaryMap[3];
				}
				array = ehl.ashq(array3);
				foreach (float value in array)
				{
					current.secondaryMap.Add(current.secondaryMap.Count, value);
				}
			}
			else if (current.kind == PathCommand.SmoothQuadraticCurveTo || current.kind == PathCommand.SmoothQuadraticCurveToRelative)
			{
				array2 = new float[6];
				previousKind = previous.kind;
				// The range check relies on QuadraticCurveTo through
				// SmoothQuadraticCurveToRelative being contiguous in PathCommand. The pair four
				// and three entries from the end of the previous map is reflected through the pen
				// position to form the control point.
				if (previousKind >= PathCommand.QuadraticCurveTo && previousKind <= PathCommand.SmoothQuadraticCurveToRelative)
				{
					array2[0] = startX;
					array2[1] = startY;
					PointF pointF3 = ReflectPoint(new PointF((float)previous.secondaryMap[previous.secondaryMap.Count - 4], (float)previous.secondaryMap[previous.secondaryMap.Count - 3]), new PointF(startX, startY));
					array2[2] = pointF3.X;
					array2[3] = pointF3.Y;
				}
				else
				{
					// With no quadratic before it, the control point equals the pen position.
					array2[0] = startX;
					array2[1] = startY;
					array2[2] = startX;
					array2[3] = startY;
				}
				if (current.kind == PathCommand.SmoothQuadraticCurveToRelative)
				{
					// Only the first two values, the end point, are read.
					array2[4] = startX + (float)current.primaryMap[0];
					array2[5] = startY + (float)current.primaryMap[1];
				}
				else
				{
					array2[4] = (float)current.primaryMap[0];
					array2[5] = (float)current.primaryMap[1];
				}
				array = ehl.ashq(array2);
				foreach (float value4 in array)
				{
					current.secondaryMap.Add(current.secondaryMap.Count, value4);
				}
			}
		}
		arrayList = new ArrayList();
		// Each run of eight consecutive entries becomes one segment, in insertion order.
		for (i = 0; i < current.secondaryMap.Count; i += 8)
		{
			PointQuad msg = default(PointQuad);
			msg.TopLeft(new PointF((float)current.secondaryMap[i], (float)current.secondaryMap[1 + i]));
			msg.TopRight(new PointF((float)current.secondaryMap[2 + i], (float)current.secondaryMap[3 + i]));
			msg.BottomLeft(new PointF((float)current.secondaryMap[4 + i], (float)current.secondaryMap[5 + i]));
			msg.BottomRight(new PointF((float)current.secondaryMap[6 + i], (float)current.secondaryMap[7 + i]));
			BezierSegment segment = new BezierSegment(msg);
			arrayList.Add(segment);
		}
		return arrayList;
	}

	/// <summary>
	/// Three numeric attributes, each 0 when absent, are passed to ehl.ashq in the order third,
	/// first, second. Each float[8] in the returned list becomes one BezierSegment.
	/// </summary>
	internal PathCollection BuildFromHeadings(ElementNode6 element, bool flag, SizeF size)
	{
		float[] array = null;
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		// Walking the keys means only attributes that are present get evaluated; other keys are
		// ignored.
		foreach (object key in element.GetAttributes().Keys)
		{
			string text = key.ToString();
			if (text == StringPool.Lookup(-188021666))
			{
				num = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-188021666)].ToString(), StringPool.Lookup(-188021666), element);
				continue;
			}
			if (text == StringPool.Lookup(-188021727))
			{
				num2 = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-188021727)].ToString(), StringPool.Lookup(-188021727), element);
				continue;
			}
			if (text == StringPool.Lookup(-187705481))
			{
				num3 = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187705481)].ToString(), StringPool.Lookup(-187705481), element);
			}
		}
		ArrayList arrayList = ehl.ashq(num3, num, num2);
		PathCollection result = new PathCollection();
		for (int i = 0; i < arrayList.Count; i++)
		{
			array = (float[])arrayList[i];
			PointQuad quad = default(PointQuad);
			quad.TopLeft(new PointF(array[0], array[1]));
			quad.TopRight(new PointF(array[2], array[3]));
			quad.BottomLeft(new PointF(array[4], array[5]));
			quad.BottomRight(new PointF(array[6], array[7]));
			BezierSegment segment = new BezierSegment(quad);
			result.aroh(segment);
		}
		return result;
	}

	/// <summary>
	/// Attributes are merged first, then the two position attributes shared with BuildFromHeadings
	/// and the two corner attributes shared with BuildRectangle are read, each 0 when absent.
	/// </summary>
	internal PathCollection BuildFromAngles(ElementNode6 element, SizeF size)
	{
		string text = null;
		element.MergeAttributes();
		float num = 0f;
		float num2 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		foreach (object key in element.GetAttributes().Keys)
		{
			string text2 = key.ToString();
			text = text2;
			if (text == StringPool.Lookup(-188021666))
			{
				num = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-188021666)].ToString(), StringPool.Lookup(-188021666), element);
				continue;
			}
			if (text == StringPool.Lookup(-188054577))
			{
				num4 = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-188054577)].ToString(), StringPool.Lookup(-188054577), element);
				continue;
			}
			if (text == StringPool.Lookup(-188021727))
			{
				num2 = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-188021727)].ToString(), StringPool.Lookup(-188021727), element);
				continue;
			}
			if (text == StringPool.Lookup(-188054570))
			{
				num5 = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-188054570)].ToString(), StringPool.Lookup(-188054570), element);
			}
		}
		// Derives a box: left = first - third, top = second - fourth, width = 2*third, height =
		// 2*fourth. For example, 50, 40, 10, 5 gives (40, 35, 20, 10).
		float num6 = num - num4;
		float num7 = num2 - num5;
		float num8 = num4 * 2f;
		float num9 = num5 * 2f;
		ArrayList arrayList = ehl.ashq(num6, num7, num8, num9);
		PathCollection result = new PathCollection();
		for (int i = 0; i < arrayList.Count; i++)
		{
			float[] array = (float[])arrayList[i];
			PointQuad quad = default(PointQuad);
			quad.TopLeft(new PointF(array[0], array[1]));
			quad.TopRight(new PointF(array[2], array[3]));
			quad.BottomLeft(new PointF(array[4], array[5]));
			quad.BottomRight(new PointF(array[6], array[7]));
			BezierSegment segment = new BezierSegment(quad);
			result.aroh(segment);
		}
		return result;
	}

	/// <summary>
	/// The coordinate list, with the first pair repeated at the end when closed, becomes one
	/// BezierCurve in a PathCollection inside a new shape. The transform is applied to the whole
	/// shape.
	/// </summary>
	internal ShapeElement4 BuildWrapped(ElementNode6 element, SizeF size, bool closed)
	{
		float[] array = ParseCoordinates(size, element, closed, true);
		ShapeElement4 shape = new ShapeElement4();
		PathCollection path = new PathCollection();
		BezierCurve item = new BezierCurve(array);
		path.aroh((IDrawable)item);
		shape.aroh((IDrawable)path);
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
		{
			transformParser.ApplyTransform(element, (IDrawable)shape, size);
		}
		return shape;
	}

	/// <summary>
	/// Splits the attribute on either of two separators and evaluates each non-blank piece in order
	/// into a flat x, y, x, y… array. For example, pieces "1", "", "2", "3", "4" with closed give
	/// 1, 2, 3, 4, 1, 2.
	/// </summary>
	internal float[] ParseCoordinates(SizeF size, ElementNode6 element, bool closed, bool flag)
	{
		string[] array = GeometryUtil.SplitByAny(Convert.ToString(element.GetAttributes()[StringPool.Lookup(-188054567)]), new string[2] { StringPool.Lookup(-187725979), StringPool.Lookup(-187746057) });
		float[] values = new float[array.Length];
		if (closed)
		{
			// The array is sized from the raw piece count and trimmed once the pieces are read.
			values = new float[array.Length + 2];
		}
		int num = 0;
		// Flips on each non-blank piece, so blank pieces never shift the x/y alternation.
		bool isY = false;
		string[] array2 = array;
		foreach (string text in array2)
		{
			if (string.IsNullOrEmpty(text.Trim()))
			{
				continue;
			}
			if (!isY)
			{
				values[num] = evaluator.bakr(text.Trim(), string.Empty, element);
				isY = true;
			}
			else
			{
				if (flag)
				{
					values[num] = evaluator.bakr(text.Trim(), string.Empty, element);
				}
				else
				{
					values[num] = evaluator.bakr(text.Trim(), string.Empty, element);
				}
				isY = false;
			}
			num++;
		}
		// The two extra slots reserved above give room to copy the first pair; with no values
		// read, it copies two zeros.
		if (closed)
		{
			values[num] = values[0];
			values[num + 1] = values[1];
		}
		// Drops the slots left unused by blank pieces.
		Array.Resize(ref values, closed ? num + 2 : num);
		return values;
	}

	internal PathCollection BuildRectangle(ElementNode6 element, SizeF size)
	{
		PathCollection result = new PathCollection();
		element.MergeAttributes();
		// The position and size attributes are all required; if any is missing, an empty, unclosed
		// collection is returned with no transform.
		if (!element.GetAttributes().ContainsKey(StringPool.Lookup(-187886137)) || !element.GetAttributes().ContainsKey(StringPool.Lookup(-187830158)) || !element.GetAttributes().ContainsKey(StringPool.Lookup(-187870036)) || !element.GetAttributes().ContainsKey(StringPool.Lookup(-187869850)))
		{
			return result;
		}
		float num = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187870036)].ToString(), StringPool.Lookup(-187870036), element);
		float num2 = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187869850)].ToString(), StringPool.Lookup(-187869850), element);
		float x = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187886137)].ToString(), StringPool.Lookup(-187886137), element);
		float y = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-187830158)].ToString(), StringPool.Lookup(-187830158), element);
		// Either corner attribute switches to corner pieces, and a missing one counts as 0. Both
		// radius arguments carry the same pair, and the four converter results are appended in a
		// fixed order.
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-188054577)) || element.GetAttributes().ContainsKey(StringPool.Lookup(-188054570)))
		{
			RectangleF rectangleF = new RectangleF(x, y, num, num2);
			float num3 = 0f;
			float num4 = 0f;
			if (element.GetAttributes().ContainsKey(StringPool.Lookup(-188054577)))
			{
				num3 = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-188054577)].ToString(), StringPool.Lookup(-188054577), element);
			}
			if (element.GetAttributes().ContainsKey(StringPool.Lookup(-188054570)))
			{
				num4 = evaluator.bakr(element.GetAttributes()[StringPool.Lookup(-188054570)].ToString(), StringPool.Lookup(-188054570), element);
			}
			PointF radius = new PointF(num3, num4);
			PointF radius2 = new PointF(num3, num4);
			PathCollection corner = pathConverter.ConvertDefault(rectangleF, radius, radius2);
			for (int i = 0; i < corner.aroh(); i++)
			{
				result.aroh(corner[i]);
			}
			corner = pathConverter.ConvertAlt(rectangleF, radius, radius2);
			for (int j = 0; j < corner.aroh(); j++)
			{
				result.aroh(corner[j]);
			}
			corner = pathConverter.ConvertWide(rectangleF, radius, radius2);
			for (int k = 0; k < corner.aroh(); k++)
			{
				result.aroh(corner[k]);
			}
			corner = pathConverter.ConvertNarrow(rectangleF, radius, radius2);
			for (int l = 0; l < corner.aroh(); l++)
			{
				result.aroh(corner[l]);
			}
		}
		else
		{
			// With no corner attributes, the result is a plain rectangle.
			result.AddRectangle(new RectangleF(x, y, num, num2));
		}
		// Closed is set before the transform, on both the corner and the plain paths.
		result.IsClosed(true);
		if (element.GetAttributes().ContainsKey(StringPool.Lookup(-187748663)))
		{
			transformParser.ApplyTransform(element, (IDrawable)result, size);
		}
		return result;
	}
}
