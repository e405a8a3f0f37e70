/*
 * Computes drawing geometry with GDI+: a shape's outline box after rotation, rotation and flip
 * matrices, arrowhead sizes looked up by line width, line-cap sizes, a sweep fraction, and six
 * paths built from curved pieces. GetOutlineBounds builds a path through one of several builders,
 * rotates its points with GetRotationMatrix and widens the result by half the stroke.
 * BuildArrowPaths finds points on curves with CubicBezier and splits curves through
 * GetCurveSplitPoints, which uses Lerp and QuadraticBezier. Every Matrix and GraphicsPath returned
 * here is newly created and disposable, and the caller owns it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
internal partial struct BrushTransforms
{
	/// <summary>
	/// Returns the shape's box after rotation, grown by half the outline width on every side so the
	/// stroke fits inside it.
	/// </summary>
	internal static RectangleF GetOutlineBounds(Shape2 a)
	{
		RectangleF result = a.GetBounds();
		result = new RectangleF(result.X, result.Y, result.Width, result.Height);
		// A zero width is replaced by the model width converted from points to pixels, or by 0.001
		// if that is also zero. Only the shape is updated here; result keeps the size read above.
		if (result.Width == 0f)
		{
			a.SetWidth(ExportHelper.PointsToPixels(a.model.GetWidthPoints()));
			if (a.GetWidth() == 0f)
			{
				a.SetWidth(0.001f);
			}
		}
		// Height gets the same treatment, read fresh from the shape rather than from result.
		if (a.GetBounds().Height == 0f)
		{
			a.SetHeight(ExportHelper.PointsToPixels(a.model.GetHeightPoints()));
			if (a.GetHeight() == 0f)
			{
				a.SetHeight(0.001f);
			}
		}
		GraphicsPath graphicsPath = null;
		// Styles without a case here leave graphicsPath null and take the unrotated rectangle
		// fallback below.
		switch (a.GetStyle())
		{
		case ShapeKind2.with_size:
			graphicsPath = ShapePainter.BuildShapePath(a, result, false);
			break;
		case ShapeKind2.preset_shape:
			graphicsPath = PresetShapeRenderer.BuildShapePath(a, result, false);
			break;
		case ShapeKind2.micro_line:
			graphicsPath = ShapeRenderer2.BuildPath(a, result, false);
			break;
		case ShapeKind2.micro_chart:
			graphicsPath = PresetShapeGeometry.BuildPaths(a, result, false)[0];
			break;
		}
		RectangleF result2;
		if (graphicsPath != null)
		{
			// PathPoints yields an array of the path's points, and TransformPoints rewrites that
			// array in place. Bounds are therefore taken of the rotated points, while the path
			// itself stays unrotated. The matrix is disposed by the using block, and the path
			// right after.
			PointF[] pathPoints = graphicsPath.PathPoints;
			using (Matrix rotationMatrix = BrushTransforms.GetRotationMatrix(a))
			{
				rotationMatrix.TransformPoints(pathPoints);
			}
			result2 = CanvasPainter.GetPointsBounds(pathPoints);
			graphicsPath.Dispose();
		}
		else
		{
			result2 = result;
		}
		// Inflate adds the amount on each side: a 4-pixel line grows a 100x50 box to 104x54 and
		// moves its corner 2 up and 2 left.
		result2.Inflate(a.GetOutline().GetLineWidth() / 2f, a.GetOutline().GetLineWidth() / 2f);
		return result2;
	}
	/// <summary>
	/// Builds a rotation by GetAngle degrees about the centre of the shape's left, top, width and
	/// height box. Translate and Rotate prepend by default, so a point is first moved by minus the
	/// centre, then rotated, then moved back. For a 100x50 box at (10,20) the pivot is (60,45). The
	/// caller must dispose the matrix.
	/// </summary>
	internal static Matrix GetRotationMatrix(Shape2 a)
	{
		Matrix matrix = new Matrix();
		RectangleF rectangleF = new RectangleF(a.GetLeft(), a.GetTop(), a.GetWidth(), a.GetHeight());
		PointF pointF = new PointF(rectangleF.X + rectangleF.Width / 2f, rectangleF.Y + rectangleF.Height / 2f);
		matrix.Translate(ExportHelper.PassThroughFloat(pointF.X), ExportHelper.PassThroughFloat(pointF.Y));
		matrix.Rotate((float)a.GetAngle());
		matrix.Translate(-ExportHelper.PassThroughFloat(pointF.X), -ExportHelper.PassThroughFloat(pointF.Y));
		return matrix;
	}
	/// <summary>
	/// Returns a matrix that rotates points about the shape's centre and mirrors them across it for
	/// each flip that is set.
	/// </summary>
	internal static Matrix GetFlipRotationMatrix(Shape2 a)
	{
		float num;
		float num2;
		// swapAxes and the plain case compute the same centre. Only a quarter-turned shape without
		// swapAxes takes top plus half height as the x centre, and left plus half width as the y
		// centre.
		if (a.swapAxes)
		{
			num = a.GetLeft() + a.GetWidth() / 2f;
			num2 = a.GetTop() + a.GetHeight() / 2f;
		}
		else if (a.IsQuarterTurned())
		{
			num = a.GetTop() + a.GetHeight() / 2f;
			num2 = a.GetLeft() + a.GetWidth() / 2f;
		}
		else
		{
			num = a.GetLeft() + a.GetWidth() / 2f;
			num2 = a.GetTop() + a.GetHeight() / 2f;
		}
		// A -1 element with an offset of twice the centre mirrors a coordinate about that centre,
		// so x becomes 2*cx - x. GetIsFlippedV drives the x terms and GetIsFlippedH the y terms.
		// With cx = 60, x = 70 maps to 50.
		Matrix matrix = new Matrix(a.GetIsFlippedV() ? -1 : 1, 0f, 0f, a.GetIsFlippedH() ? -1 : 1, a.GetIsFlippedV() ? ExportHelper.PassThroughFloat(num * 2f) : 0f, a.GetIsFlippedH() ? ExportHelper.PassThroughFloat(num2 * 2f) : 0f);
		// RotateAt prepends, so points are rotated about the centre before they are mirrored. When
		// exactly one flip is set, the angle is negated, because a single mirror reverses the
		// direction of turning. Two flips cancel each other and keep the angle.
		matrix.RotateAt((float)((!(a.GetIsFlippedV() ^ a.GetIsFlippedH())) ? a.GetAngle() : (-a.GetAngle())), new PointF(ExportHelper.PassThroughFloat(num), ExportHelper.PassThroughFloat(num2)));
		return matrix;
	}
	/// <summary>
	/// Returns arrowhead width and height for head type a, width class b, length class c and the
	/// line width of d. Line widths up to 0.5, up to 1, and below 2 each use fixed values. Wider
	/// lines use formulas and tables driven by the rounded width. In the fixed tiers, head types
	/// without a case keep 0.
	/// </summary>
	internal static SizeF GetArrowSize(ArrowHeadType a, ArrowSize b, ArrowLength c, ArrowSpec d)
	{
		float width = 0f;
		float height = 0f;
		if (d.GetLineWidth() <= 0.5)
		{
			switch (b)
			{
			case ArrowSize.Narrow:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					width = 2.5f;
					break;
				case ArrowHeadType.Diamond:
					width = 4f;
					break;
				case ArrowHeadType.Open:
					width = 24f;
					break;
				case ArrowHeadType.Oval:
					width = 4f;
					break;
				case ArrowHeadType.Stealth:
					width = 4f;
					break;
				}
				break;
			case ArrowSize.Medium:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					width = 4f;
					break;
				case ArrowHeadType.Diamond:
					width = 4f;
					break;
				case ArrowHeadType.Open:
					width = 24f;
					break;
				case ArrowHeadType.Oval:
					width = 4f;
					break;
				case ArrowHeadType.Stealth:
					width = 4f;
					break;
				}
				break;
			default:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					width = 4f;
					break;
				case ArrowHeadType.Diamond:
					width = 4f;
					break;
				case ArrowHeadType.Open:
					width = 24f;
					break;
				case ArrowHeadType.Oval:
					width = 4f;
					break;
				case ArrowHeadType.Stealth:
					width = 4f;
					break;
				}
				break;
			}
			// Width and height are chosen independently, so any width class can combine with any
			// length class.
			switch (c)
			{
			case ArrowLength.Short:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					height = 3f;
					break;
				case ArrowHeadType.Diamond:
					height = 4f;
					break;
				case ArrowHeadType.Open:
					height = 24f;
					break;
				case ArrowHeadType.Oval:
					height = 4f;
					break;
				case ArrowHeadType.Stealth:
					height = 4f;
					break;
				}
				break;
			case ArrowLength.Medium:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					height = 4f;
					break;
				case ArrowHeadType.Diamond:
					height = 4f;
					break;
				case ArrowHeadType.Open:
					height = 30f;
					break;
				case ArrowHeadType.Oval:
					height = 4f;
					break;
				case ArrowHeadType.Stealth:
					height = 4f;
					break;
				}
				break;
			default:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					height = 6f;
					break;
				case ArrowHeadType.Diamond:
					height = 6f;
					break;
				case ArrowHeadType.Open:
					height = 30f;
					break;
				case ArrowHeadType.Oval:
					height = 6f;
					break;
				case ArrowHeadType.Stealth:
					height = 6f;
					break;
				}
				break;
			}
		}
		else if (d.GetLineWidth() <= 1f)
		{
			switch (b)
			{
			case ArrowSize.Narrow:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					width = 2.5f;
					break;
				case ArrowHeadType.Diamond:
					width = 4f;
					break;
				case ArrowHeadType.Open:
					width = 6f;
					break;
				case ArrowHeadType.Oval:
					width = 4f;
					break;
				case ArrowHeadType.Stealth:
					width = 4f;
					break;
				}
				break;
			case ArrowSize.Medium:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					width = 4f;
					break;
				case ArrowHeadType.Diamond:
					width = 4f;
					break;
				case ArrowHeadType.Open:
					width = 8f;
					break;
				case ArrowHeadType.Oval:
					width = 4f;
					break;
				case ArrowHeadType.Stealth:
					width = 4f;
					break;
				}
				break;
			default:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					width = 4f;
					break;
				case ArrowHeadType.Diamond:
					width = 10f;
					break;
				case ArrowHeadType.Open:
					width = 12f;
					break;
				case ArrowHeadType.Oval:
					width = 10f;
					break;
				case ArrowHeadType.Stealth:
					width = 4f;
					break;
				}
				break;
			}
			switch (c)
			{
			case ArrowLength.Short:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					height = 3f;
					break;
				case ArrowHeadType.Diamond:
					height = 4f;
					break;
				case ArrowHeadType.Open:
					height = 6f;
					break;
				case ArrowHeadType.Oval:
					height = 4f;
					break;
				case ArrowHeadType.Stealth:
					height = 4f;
					break;
				}
				break;
			case ArrowLength.Medium:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					height = 4f;
					break;
				case ArrowHeadType.Diamond:
					height = 4f;
					break;
				case ArrowHeadType.Open:
					height = 10f;
					break;
				case ArrowHeadType.Oval:
					height = 4f;
					break;
				case ArrowHeadType.Stealth:
					height = 4f;
					break;
				}
				break;
			default:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					height = 6f;
					break;
				case ArrowHeadType.Diamond:
					height = 10f;
					break;
				case ArrowHeadType.Open:
					height = 12f;
					break;
				case ArrowHeadType.Oval:
					height = 10f;
					break;
				case ArrowHeadType.Stealth:
					height = 6f;
					break;
				}
				break;
			}
		}
		else if (d.GetLineWidth() < 2f)
		{
			switch (b)
			{
			case ArrowSize.Narrow:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					width = 2.5f;
					break;
				case ArrowHeadType.Diamond:
					width = 4f;
					break;
				case ArrowHeadType.Open:
					width = 6f;
					break;
				case ArrowHeadType.Oval:
					width = 4f;
					break;
				case ArrowHeadType.Stealth:
					width = 4f;
					break;
				}
				break;
			case ArrowSize.Medium:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					width = 4f;
					break;
				case ArrowHeadType.Diamond:
					width = 4f;
					break;
				case ArrowHeadType.Open:
					width = 6f;
					break;
				case ArrowHeadType.Oval:
					width = 4f;
					break;
				case ArrowHeadType.Stealth:
					width = 4f;
					break;
				}
				break;
			default:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					width = 4f;
					break;
				case ArrowHeadType.Diamond:
					width = 4f;
					break;
				case ArrowHeadType.Open:
					width = 6f;
					break;
				case ArrowHeadType.Oval:
					width = 4f;
					break;
				case ArrowHeadType.Stealth:
					width = 4f;
					break;
				}
				break;
			}
			switch (c)
			{
			case ArrowLength.Short:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					height = 3f;
					break;
				case ArrowHeadType.Diamond:
					height = 4f;
					break;
				case ArrowHeadType.Open:
					height = 8f;
					break;
				case ArrowHeadType.Oval:
					height = 4f;
					break;
				case ArrowHeadType.Stealth:
					height = 4f;
					break;
				}
				break;
			case ArrowLength.Medium:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					height = 4f;
					break;
				case ArrowHeadType.Diamond:
					height = 8f;
					break;
				case ArrowHeadType.Open:
					height = 8f;
					break;
				case ArrowHeadType.Oval:
					height = 4f;
					break;
				case ArrowHeadType.Stealth:
					height = 4f;
					break;
				}
				break;
			default:
				switch (a)
				{
				case ArrowHeadType.Triangle:
					height = 6f;
					break;
				case ArrowHeadType.Diamond:
					height = 6f;
					break;
				case ArrowHeadType.Open:
					height = 8f;
					break;
				case ArrowHeadType.Oval:
					height = 6f;
					break;
				case ArrowHeadType.Stealth:
					height = 6f;
					break;
				}
				break;
			}
		}
		else
		{
			// Rounds the line width half up: 2.4 gives 2 and 2.5 gives 3. This branch is reached
			// only for widths of 2 or more, so num is at least 2 and every index num - 2 below
			// starts at 0.
			int num = (int)(d.GetLineWidth() + 0.5f);
			bool flag = false;
			switch (b)
			{
			case ArrowSize.Narrow:
				// Each class first sets a base value. Head types with no case keep that base, and
				// flag stays false, so the base is not divided by num later.
				width = 3f;
				switch (a)
				{
				case ArrowHeadType.Triangle:
				{
					flag = true;
					// Index 0 stands for a width-2 line. Past the 15-entry table, the width grows
					// by 2 per step from the last entry: num 17 gives index 15 and 32 + 2 = 34.
					int index = num - 2;
					int[] widths = new int[]
					{
						6,
						7,
						8,
						11,
						12,
						15,
						16,
						17,
						20,
						21,
						24,
						27,
						28,
						30,
						32
					};
					width = (index < widths.Length) ? widths[index] : (widths[widths.Length - 1] + 2 * (index - 14));
					break;
				}
				case ArrowHeadType.Open:
				{
					flag = true;
					int index = num - 2;
					int[] widths = new int[]
					{
						9,
						11,
						14,
						18,
						22,
						24,
						28,
						32,
						35,
						39,
						42,
						45,
						48,
						53,
						56
					};
					// Uses the same scheme with a step of 4, so index 15 gives 56 + 4 = 60.
					width = (index < widths.Length) ? widths[index] : (widths[widths.Length - 1] + 4 * (index - 14));
					break;
				}
				}
				break;
			case ArrowSize.Medium:
				width = 3f;
				switch (a)
				{
				case ArrowHeadType.Triangle:
					flag = true;
					// Width-2 lines use 9. Odd widths give 10, 16 and 22 for num 3, 5 and 7, and
					// even widths give 12 and 18 for num 4 and 6. Since 6 * k is always even, the
					// integer division loses nothing.
					if (2 == num)
					{
						width = 9f;
					}
					else if (1 == num % 2)
					{
						width = 10 + 6 * (num - 3) / 2;
					}
					else
					{
						width = 12 + 6 * (num - 4) / 2;
					}
					break;
				case ArrowHeadType.Diamond:
					flag = true;
					// A num of 2 gives 8; after that, num 3, 4 and 5 give 9, 12 and 15.
					if (num < 3)
					{
						width = 8f;
					}
					else
					{
						width = 9 + 3 * (num - 3);
					}
					break;
				case ArrowHeadType.Open:
					flag = true;
					if (2 == num)
					{
						width = 12f;
					}
					else
					{
						width = 14 + 4 * (num - 3);
					}
					break;
				case ArrowHeadType.Oval:
					flag = true;
					if (num < 3)
					{
						width = 8f;
					}
					else
					{
						width = 9 + 3 * (num - 3);
					}
					break;
				}
				break;
			default:
				width = 5f;
				switch (a)
				{
				case ArrowHeadType.Triangle:
					flag = true;
					if (2 == num)
					{
						width = 14f;
					}
					else
					{
						width = 5 * num;
					}
					break;
				case ArrowHeadType.Open:
					flag = true;
					if (2 == num)
					{
						width = 16f;
					}
					else
					{
						width = 6 * num;
					}
					break;
				}
				break;
			}
			// flag is reused for the height pass, so the width result is saved in widthFlag first.
			bool widthFlag = flag;
			flag = false;
			switch (c)
			{
			case ArrowLength.Short:
				height = 2f;
				switch (a)
				{
				case ArrowHeadType.Triangle:
				{
					flag = true;
					int num2 = num;
					// Height grows by 2 per unit of num, starting from 6 at num 2, so num 5 gives
					// 12.
					height = (float)(6 + 2 * (num2 - 2));
					break;
				}
				case ArrowHeadType.Open:
				{
					flag = true;
					int index = num - 2;
					int[] heights = new int[]
					{
						8,
						10,
						12,
						16,
						18,
						22,
						26,
						28,
						32,
						34,
						38,
						40,
						42,
						46,
						50,
						52,
						56
					};
					// This table holds 17 entries, so the fallback begins at index 17 and adds 4
					// per step past index 16: index 17 gives 56 + 4 = 60.
					height = (index < heights.Length) ? heights[index] : (heights[heights.Length - 1] + 4 * (index - 16));
					break;
				}
				}
				break;
			case ArrowLength.Medium:
				height = 3f;
				switch (a)
				{
				case ArrowHeadType.Triangle:
					flag = true;
					if (2 == num)
					{
						height = 8f;
					}
					else if (1 == num % 2)
					{
						// num 3 gives 8 and num 5 gives 14; even values give 12 for num 4 and 18
						// for num 6.
						height = 8 + 6 * (num - 3) / 2;
					}
					else
					{
						height = 12 + 6 * (num - 4) / 2;
					}
					break;
				case ArrowHeadType.Diamond:
					flag = true;
					if (num < 3)
					{
						height = 8f;
					}
					else
					{
						height = 9 + 3 * (num - 3);
					}
					break;
				case ArrowHeadType.Open:
					flag = true;
					// num 2 gives 10 and num 3 gives 14.
					height = 10 + 4 * (num - 2);
					break;
				case ArrowHeadType.Oval:
					flag = true;
					if (num < 3)
					{
						height = 8f;
					}
					else
					{
						height = 9 + 3 * (num - 3);
					}
					break;
				}
				break;
			default:
				height = 5f;
				switch (a)
				{
				case ArrowHeadType.Triangle:
					flag = true;
					if (2 == num)
					{
						height = 13f;
					}
					else
					{
						height = 5 * num;
					}
					break;
				case ArrowHeadType.Open:
					flag = true;
					if (2 == num)
					{
						height = 15f;
					}
					else
					{
						height = 6 * num;
					}
					break;
				}
				break;
			}
			// Only values set by a table or formula are divided by the rounded width; base values
			// are returned unchanged. Example: with line width 3, a Narrow Triangle gets a width
			// of 7 / 3, about 2.33.
			if (widthFlag)
			{
				width /= (float)num;
			}
			if (flag)
			{
				height /= (float)num;
			}
		}
		return new SizeF(width, height);
	}
	/// <summary>
	/// Reads a line cap's size: Width and Height for an AdjustableArrowCap, and the bounds of
	/// GetPath for a CustomCap. For any other cap, or for null, both casts give null and the result
	/// is an empty size.
	/// </summary>
	internal static SizeF GetCapSize(CustomLineCap a)
	{
		AdjustableArrowCap adjustableArrowCap = a as AdjustableArrowCap;
		CustomCap customCap = a as CustomCap;
		SizeF result = default(SizeF);
		if (adjustableArrowCap != null)
		{
			result.Width = adjustableArrowCap.Width;
			result.Height = adjustableArrowCap.Height;
		}
		else if (customCap != null)
		{
			result.Width = (float)customCap.GetPath().GetBounds().Width;
			result.Height = (float)customCap.GetPath().GetBounds().Height;
		}
		return result;
	}
	/// <summary>
	/// With anchor mode 0 the value comes from GetFraction(true). Otherwise it is the span of the
	/// raw data: vertical when b is true, horizontal when it is false.
	/// </summary>
	internal static double GetSweepFraction(CellData a, bool b)
	{
		if (a.GetAnchorMode() == 0)
		{
			return a.GetFraction(true);
		}
		double num = 0.0;
		if (b)
		{
			num = a.GetRawData().GetEndY() - a.GetRawData().GetStartY();
		}
		else
		{
			num = a.GetRawData().GetEndX() - a.GetRawData().GetStartX();
		}
		// A span above 1 is reduced only once: 1.4 gives 0.4, but 2.5 gives 1.5. A span of exactly
		// 1 is kept.
		if (num > 1.0)
		{
			num -= 1.0;
		}
		return num;
	}
	/// <summary>
	/// Builds six paths from the shape's bounds and three adjustment values, in this order: a
	/// rectangle, a curved band, two curved end pieces and two small pieces between them. When b is
	/// true, the end pieces and small pieces get their closing edges. When b is false, those four
	/// paths are left open.
	/// </summary>
	internal static GraphicsPath[] BuildArrowPaths(Shape2 a, bool b)
	{
		// num is the adjustment scale. num2 is a quarter of the width, and half of it insets
		// points by an eighth of the width further down.
		float num = 100000f;
		float num2 = 0f;
		RectangleF rectangleF = a.GetBounds();
		float x = rectangleF.X;
		rectangleF = a.GetBounds();
		float y = rectangleF.Y;
		rectangleF = a.GetBounds();
		float width = rectangleF.Width;
		rectangleF = a.GetBounds();
		float height = rectangleF.Height;
		long num3 = 0L;
		long num4 = 0L;
		long num5 = 0L;
		if (a.GetAdjustments() != null)
		{
			if (a.GetAdjustments().Values.Count > 2)
			{
				// Adjustment values are on a 0..100000 scale, divided by num below. They are read
				// only when the list holds all three values.
				num3 = Convert.ToInt64(a.GetAdjustments().Values[0]);
				num4 = Convert.ToInt64(a.GetAdjustments().Values[1]);
				num5 = Convert.ToInt64(a.GetAdjustments().Values[2]);
				// The second adjustment is capped at 75000, so the band spans at most three
				// quarters of the width.
				if (num4 > 75000L)
				{
					num4 = 75000L;
				}
			}
			else
			{
				// Fewer than three values, or no list at all, fall back to 25000, 50000 and 12500.
				num3 = 25000L;
				num4 = 50000L;
				num5 = 12500L;
			}
		}
		else
		{
			num3 = 25000L;
			num4 = 50000L;
			num5 = 12500L;
		}
		// With the default adjustments and a 200x100 box, num6 = 25, num7 = 100 and num8 = 12.5,
		// and num9 below is 75.
		float num6 = (float)num3 / num * height;
		float num7 = (float)num4 / num * width;
		float num8 = (float)num5 / num * height;
		num2 = width * 0.25f;
		float num9 = height - num6;
		bool flag = true;
		// Every style except preset_geometry takes the flag layout. There, the curve's ends sit at
		// height - num8 with its apex on the bottom edge, and every vertical shift below is
		// negated.
		if (a.GetStyle() == ShapeKind2.preset_geometry)
		{
			flag = false;
		}
		float num10 = num8;
		float num12;
		float num11;
		if (flag)
		{
			num10 = height - num8;
			num12 = height;
		}
		else
		{
			num12 = 0f;
		}
		PointF other = new PointF(x, y + num10);
		PointF other2 = new PointF(x + width, y + num10);
		PointF pointF = new PointF(x + width / 2f, y + num12);
		// Chooses a shared control y so that the curve passes through pointF at t = 0.5. With both
		// ends at a and both controls at c, the midpoint is (a + 3c) / 4, so c = (4m - a) / 3,
		// which is this expression. With defaults and y = 0, the ends are at 87.5 and c is about
		// 104.17.
		float num13 = (8f * pointF.Y - other.Y - other2.Y) / 6f;
		float num14 = width * 0.3f;
		PointF other3 = new PointF(x + width / 2f - num14 / 2f, num13);
		PointF other4 = new PointF(x + width / 2f + num14 / 2f, num13);
		PointF pointF2 = new PointF(x + width / 2f - num7 / 2f, 0f);
		PointF pointF3 = new PointF(x + width / 2f + num7 / 2f, 0f);
		// The horizontal fraction of the band's left edge serves as the curve parameter; with
		// defaults it is 50 / 200 = 0.25.
		float num15 = (pointF2.X - x) / width;
		pointF2.Y = (float)BrushTransforms.CubicBezier((double)other.Y, (double)other3.Y, (double)other4.Y, (double)other2.Y, (double)num15);
		PointF[] array = new PointF[2];
		// With first set to false, this returns the inner controls of the part of the curve from
		// num15 to the end, and that part starts at pointF2.
		array = BrushTransforms.GetCurveSplitPoints(other, other3, other4, other2, num15, false);
		// Because the curve is symmetric, the band's right edge shares pointF2's height.
		pointF3.X = pointF2.X + num7;
		pointF3.Y = pointF2.Y;
		// The band covers num7 of the span from pointF2 to the right end, and that span is the
		// width minus the left margin: 100 / 150, about 0.667, with defaults. Splitting there
		// gives pt and pt2, the controls of the band segment.
		float ratio = num7 / (width - (width - num7) / 2f);
		PointF[] array2 = new PointF[2];
		array2 = BrushTransforms.GetCurveSplitPoints(pointF2, array[0], array[1], other2, ratio, true);
		PointF pt = array2[0];
		PointF pt2 = array2[1];
		float num16 = num9;
		if (flag)
		{
			num16 = -num9;
		}
		// other5 to pointF6 copy the band segment, shifted vertically by num9.
		PointF other5 = new PointF(pointF2.X, pointF2.Y + num16);
		PointF pointF4 = new PointF(array2[0].X, array2[0].Y + num16);
		PointF pointF5 = new PointF(array2[1].X, array2[1].Y + num16);
		PointF pointF6 = new PointF(pointF3.X, pointF3.Y + num16);
		// num17 equals num6 - num8, which is 12.5 with defaults. pt3 to pt6 are the whole curve
		// shifted by that amount.
		float num17 = height - num8 - num9;
		if (flag)
		{
			num17 = -num17;
		}
		PointF pt3 = new PointF(other.X, other.Y + num17);
		PointF pt4 = new PointF(other3.X, other3.Y + num17);
		PointF pt5 = new PointF(other4.X, other4.Y + num17);
		PointF pt6 = new PointF(other2.X, other2.Y + num17);
		PointF pt7 = pt3;
		// pointF7 and pointF8 lie on the shifted curve at the band's two edges. The split calls
		// give the controls of its pieces from the left end to num15 and from 1 - num15 to the
		// right end.
		PointF pointF7 = new PointF(pointF2.X, (float)BrushTransforms.CubicBezier((double)pt3.Y, (double)pt4.Y, (double)pt5.Y, (double)pt6.Y, (double)num15));
		array = BrushTransforms.GetCurveSplitPoints(pt3, pt4, pt5, pt6, num15, true);
		PointF pt8 = array[0];
		PointF pt9 = array[1];
		PointF pt10 = pt6;
		PointF pointF8 = new PointF(pointF3.X, (float)BrushTransforms.CubicBezier((double)pt3.Y, (double)pt4.Y, (double)pt5.Y, (double)pt6.Y, 1f - num15));
		array = BrushTransforms.GetCurveSplitPoints(pt3, pt4, pt5, pt6, 1f - num15, false);
		PointF pt11 = array[0];
		PointF pt12 = array[1];
		// Shifting by height - num8, which is 87.5 with defaults, puts this copy's ends on the
		// opposite edge of the box.
		float num18 = height - num8;
		if (flag)
		{
			num18 = -num18;
		}
		PointF pt13 = new PointF(other.X, other.Y + num18);
		PointF pt14 = new PointF(other3.X, other3.Y + num18);
		PointF pt15 = new PointF(other4.X, other4.Y + num18);
		PointF pt16 = new PointF(other2.X, other2.Y + num18);
		PointF pt17 = pt13;
		// other6 and other7 sit an eighth of the width inside the band edges. With defaults they
		// are at x + 75 and x + 125, so num11 is 0.375.
		PointF other6 = new PointF(x + width / 2f - num7 / 2f + num2 / 2f, 0f);
		num11 = (other6.X - x) / width;
		other6.Y = (float)BrushTransforms.CubicBezier((double)pt13.Y, (double)pt14.Y, (double)pt15.Y, (double)pt16.Y, (double)num11);
		array = BrushTransforms.GetCurveSplitPoints(pt13, pt14, pt15, pt16, num11, true);
		PointF pt18 = array[0];
		PointF pt19 = array[1];
		PointF pt20 = pt16;
		PointF other7 = new PointF(x + width / 2f + num7 / 2f - num2 / 2f, 0f);
		other7.Y = (float)BrushTransforms.CubicBezier((double)pt13.Y, (double)pt14.Y, (double)pt15.Y, (double)pt16.Y, 1f - num11);
		array = BrushTransforms.GetCurveSplitPoints(pt13, pt14, pt15, pt16, 1f - num11, false);
		PointF pt21 = array[0];
		PointF pt22 = array[1];
		PointF other8 = new PointF(other6.X, 0f);
		// num19 is measured along the band's width rather than the full width: (75 - 50) / 100 =
		// 0.25 with defaults.
		float num19 = (other8.X - other5.X) / num7;
		other8.Y = (float)BrushTransforms.CubicBezier((double)other5.Y, (double)pointF4.Y, (double)pointF5.Y, (double)pointF6.Y, (double)num19);
		array = BrushTransforms.GetCurveSplitPoints(other5, pointF4, pointF5, pointF6, num19, true);
		PointF pt23 = array[0];
		PointF pt24 = array[1];
		// other9 mirrors other8 and reuses its height.
		PointF other9 = new PointF(other7.X, other8.Y);
		array = BrushTransforms.GetCurveSplitPoints(other5, pointF4, pointF5, pointF6, 1f - num19, false);
		PointF pt29 = array[0];
		PointF pt30 = array[1];
		// With defaults and flag set, num20 is -12.5 - 37.5 = -50, so this curve's ends sit at y +
		// 37.5. other11 and other10 lie on it at an eighth and at seven eighths of the width, and
		// they become the middle vertices of the end pieces.
		float num20 = num17 + num9 / 2f;
		if (flag)
		{
			num20 = num17 - num9 / 2f;
		}
		PointF pt25 = new PointF(other.X, other.Y + num20);
		PointF pt26 = new PointF(other3.X, other3.Y + num20);
		PointF pt27 = new PointF(other4.X, other4.Y + num20);
		PointF pt28 = new PointF(other2.X, other2.Y + num20);
		PointF other11 = default(PointF);
		other11.X = x + 0.125f * width;
		float num21 = (other11.X - x) / width;
		other11.Y = (float)BrushTransforms.CubicBezier((double)pt25.Y, (double)pt26.Y, (double)pt27.Y, (double)pt28.Y, (double)num21);
		PointF other10 = default(PointF);
		other10.X = x + 0.875f * width;
		other10.Y = other11.Y;
		GraphicsPath graphicsPath = new GraphicsPath();
		// Path 0 is a rectangle from the band's top corners down to y + num6; CloseFigure supplies
		// its last edge.
		graphicsPath.AddLine(pointF2, pointF3);
		graphicsPath.AddLine(pointF3, new PointF(pointF3.X, y + num6));
		graphicsPath.AddLine(new PointF(pointF3.X, y + num6), new PointF(pointF2.X, y + num6));
		graphicsPath.CloseFigure();
		// Path 1 is the band segment, one side, and the shifted segment drawn in reverse, so the
		// outline runs in a single direction.
		GraphicsPath graphicsPath2 = new GraphicsPath();
		graphicsPath2.AddBezier(pointF2, pt, pt2, pointF3);
		graphicsPath2.AddLine(pointF3, pointF6);
		graphicsPath2.AddBezier(pointF6, pointF5, pointF4, other5);
		graphicsPath2.CloseFigure();
		GraphicsPath graphicsPath3 = new GraphicsPath();
		// Paths 2 and 3 trace each end piece: from the shifted curve to the outer end, through the
		// middle vertex, and back along the outer curve to the inset point.
		graphicsPath3.AddBezier(pointF8, pt11, pt12, pt10);
		graphicsPath3.AddLine(pt10, other10);
		graphicsPath3.AddLine(other10, pt20);
		graphicsPath3.AddBezier(pt20, pt22, pt21, other7);
		if (b)
		{
			graphicsPath3.AddLine(other7, pointF6);
			graphicsPath3.CloseFigure();
		}
		GraphicsPath graphicsPath4 = new GraphicsPath();
		graphicsPath4.AddBezier(pointF7, pt9, pt8, pt7);
		graphicsPath4.AddLine(pt7, other11);
		graphicsPath4.AddLine(other11, pt17);
		graphicsPath4.AddBezier(pt17, pt18, pt19, other6);
		if (b)
		{
			graphicsPath4.AddLine(other6, other5);
			graphicsPath4.CloseFigure();
		}
		// Paths 4 and 5 join each inset point to a band corner. The curved edge back along the
		// band is added only when b is true.
		GraphicsPath graphicsPath5 = new GraphicsPath();
		graphicsPath5.AddLine(other9, other7);
		graphicsPath5.AddLine(other7, pointF6);
		if (b)
		{
			graphicsPath5.AddBezier(pointF6, pt30, pt29, other9);
		}
		GraphicsPath graphicsPath6 = new GraphicsPath();
		graphicsPath6.AddLine(other8, other6);
		graphicsPath6.AddLine(other6, other5);
		if (b)
		{
			graphicsPath6.AddBezier(other5, pt23, pt24, other8);
		}
		return new GraphicsPath[]
		{
			graphicsPath,
			graphicsPath2,
			graphicsPath3,
			graphicsPath4,
			graphicsPath5,
			graphicsPath6
		};
	}
	/// <summary>
	/// Blends linearly between the two values: ratio 0 gives x1, ratio 1 gives x2, and Lerp(10, 20,
	/// 0.25) is 12.5.
	/// </summary>
	internal static double Lerp(double x1, double x2, double ratio)
	{
		return (1.0 - ratio) * x1 + ratio * x2;
	}
	/// <summary>
	/// Uses the Bernstein form of a quadratic Bézier; at ratio 0.5 the result is (x1 + 2*x2 + x3) /
	/// 4.
	/// </summary>
	internal static double QuadraticBezier(double x1, double x2, double x3, double ratio)
	{
		return (1.0 - ratio) * (1.0 - ratio) * x1 + 2.0 * ratio * (1.0 - ratio) * x2 + ratio * ratio * x3;
	}
	/// <summary>
	/// Uses the Bernstein form of a cubic Bézier for one coordinate, so callers evaluate x and y
	/// separately.
	/// </summary>
	internal static double CubicBezier(double x1, double x2, double x3, double x4, double ratio)
	{
		return (1.0 - ratio) * (1.0 - ratio) * (1.0 - ratio) * x1 + 3.0 * ratio * (1.0 - ratio) * (1.0 - ratio) * x2 + 3.0 * ratio * ratio * (1.0 - ratio) * x3 + ratio * ratio * ratio * x4;
	}
	/// <summary>
	/// Expects at least four points, read as start, two controls and end.
	/// </summary>
	internal static PointF[] GetSubCurve(PointF[] points, float ratio, bool first)
	{
		return BrushTransforms.GetCurveSplitPoints(points[0], points[1], points[2], points[3], ratio, first);
	}
	/// <summary>
	/// Performs one de Casteljau split at ratio. With first true, it returns the two inner controls
	/// of the piece from p0 to the split point; with first false, those of the piece from the split
	/// point to p3. The split point itself is not returned, and callers get it from CubicBezier.
	/// Example: p0 (0,0), p1 (0,3) and ratio 0.5 give a first control of (0,1.5).
	/// </summary>
	internal static PointF[] GetCurveSplitPoints(PointF p0, PointF p1, PointF p2, PointF p3, float ratio, bool first)
	{
		PointF[] array = new PointF[2];
		array[0] = default(PointF);
		array[1] = default(PointF);
		if (first)
		{
			array[0].X = (float)BrushTransforms.Lerp((double)p0.X, (double)p1.X, (double)ratio);
			array[0].Y = (float)BrushTransforms.Lerp((double)p0.Y, (double)p1.Y, (double)ratio);
			array[1].X = (float)BrushTransforms.QuadraticBezier((double)p0.X, (double)p1.X, (double)p2.X, (double)ratio);
			array[1].Y = (float)BrushTransforms.QuadraticBezier((double)p0.Y, (double)p1.Y, (double)p2.Y, (double)ratio);
		}
		else
		{
			array[0].X = (float)BrushTransforms.QuadraticBezier((double)p1.X, (double)p2.X, (double)p3.X, (double)ratio);
			array[0].Y = (float)BrushTransforms.QuadraticBezier((double)p1.Y, (double)p2.Y, (double)p3.Y, (double)ratio);
			array[1].X = (float)BrushTransforms.Lerp((double)p2.X, (double)p3.X, (double)ratio);
			array[1].Y = (float)BrushTransforms.Lerp((double)p2.Y, (double)p3.Y, (double)ratio);
		}
		return array;
	}
}
