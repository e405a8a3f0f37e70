/*
 * Builds and recolors GDI+ brushes for shape fills, and computes enlarged bounding rectangles for
 * shapes whose adjustment values place control points outside their frame. CreateBrush picks a
 * path-based or bounds-based brush and runs its color blend through AdjustColorBlend.
 * TransformColors applies a ColorTransform to each brush kind it recognizes, and TransformBrush
 * feeds it a transform made from a flag. The bounds methods read adjustments as fractions of the
 * shape's width or height, fall back to fixed fractions, and grow the frame to cover the resulting
 * points plus half the outline width. Every member here is static and shares no state, so they can
 * be called in any order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

internal partial struct BrushTransforms
{
	/// <summary>
	/// Picks one of two ways to build a brush. When a.xgu() holds and a.xgt().ahcm() is zero,
	/// CreateDefaultPathBrush supplies the brush, and bbpc() on a.xgt().ahcl() decides whether it
	/// is handled as a LinearGradientBrush or as a BlendSource before its blend is passed through
	/// AdjustColorBlend with e and g. Otherwise the path's bounding box goes to CreateFillBrush
	/// with e and g. When xgu() holds but ahcm() is not zero, no branch assigns r and null is
	/// returned.
	/// </summary>
	internal static Brush CreateBrush(FillSettings a, GraphicsPath b, float e, float g)
	{
        LinearGradientBrush t = null;
        Brush r = null;
        if (a.xgu())
        {
            if ((int)a.xgt().ahcm() == 0)
            {
                r = CreateDefaultPathBrush(a, b);
                if ((int)a.xgt().ahcl().bbpc() == 0)
                {
                    LinearGradientBrush linearGradientBrush = r as LinearGradientBrush;
                    t = linearGradientBrush;
                    if (t != null)
                    {
                        // The getter builds a ColorBlend from the brush, so the adjusted blend
                        // reaches the brush only through this assignment.
                        t.InterpolationColors = AdjustColorBlend(t.InterpolationColors, e, g);
                    }
                    r = t;
                }
                else
                {
                    BlendSource blendSource = r as BlendSource;
                    if (blendSource != null)
                    {
                        // The same read, adjust and write-back pattern as the linear branch: the
                        // blend from akot() is adjusted and handed back through akou().
                        blendSource.akou(AdjustColorBlend(blendSource.akot(), e, g));
                    }
                    r = blendSource;
                }
            }
        }
        else
        {
            // GetBounds with no pen gives the box of the geometry alone, so the fill brush spans
            // the shape without any stroke width.
            RectangleF c = b.GetBounds();
            r = CreateFillBrush(a, c, e, g);
        }
		return r;
	}

	/// <summary>
	/// Recolors a brush by passing every color it holds through b. Solid, linear, path and
	/// BlendSource brushes are changed in place and the same instance comes back; BrushSource and
	/// GradientCapableBrush produce new objects. Null gives null.
	/// </summary>
	internal static Brush TransformColors(Brush a, ColorTransform b)
	{
		Brush result;
		if (a == null)
		{
			result = null;
		}
		else
		{
		    // Because the color is set on the caller's object, the caller must own the brush; a
		    // stock brush from the Brushes class does not allow its Color to be changed.
		    if (a is SolidBrush)
			{
				SolidBrush solidBrush = (SolidBrush)a;
				solidBrush.Color = b.Transform(solidBrush.Color);
			}
			else
			{
			    if (a is LinearGradientBrush)
				{
					LinearGradientBrush linearGradientBrush = (LinearGradientBrush)a;
					// LinearColors holds the two end colors; both are transformed even when an
					// interpolation blend is present.
					linearGradientBrush.LinearColors = b.TransformAll(linearGradientBrush.LinearColors);
					ColorBlend colorBlend = linearGradientBrush.InterpolationColors;
					if (colorBlend != null)
					{
						// The blend is a copy taken from the brush, so after its colors are
						// transformed it must be assigned back to take effect.
						colorBlend.Colors = b.TransformAll(colorBlend.Colors);
						linearGradientBrush.InterpolationColors = colorBlend;
					}
				}
				else
				{
				    if (a is PathGradientBrush)
					{
						PathGradientBrush pathGradientBrush = (PathGradientBrush)a;
						pathGradientBrush.CenterColor = b.Transform(pathGradientBrush.CenterColor);
						// Each surround color is transformed, keeping the array's length and order
						// so colors stay matched to path points.
						pathGradientBrush.SurroundColors = b.TransformAll(pathGradientBrush.SurroundColors);
						ColorBlend colorBlend2 = pathGradientBrush.InterpolationColors;
						if (colorBlend2 != null)
						{
							colorBlend2.Colors = b.TransformAll(colorBlend2.Colors);
							pathGradientBrush.InterpolationColors = colorBlend2;
						}
					}
					else
					{
					    if (a is BlendSource)
						{
							BlendSource blendSource = (BlendSource)a;
							// Mirrors the PathGradientBrush branch: a single color through
							// akor/akos, an array through akow/akox, then the blend through
							// akot/akou, which is written back only when present.
							blendSource.akos(b.Transform(blendSource.akor()));
							blendSource.akox(b.TransformAll(blendSource.akow()));
							ColorBlend colorBlend3 = blendSource.akot();
							if (colorBlend3 != null)
							{
								colorBlend3.Colors = b.TransformAll(colorBlend3.Colors);
								blendSource.akou(colorBlend3);
							}
						}
						else
						{
						    if (a is BrushSource)
							{
								BrushSource brushSource = (BrushSource)a;
								// The Bitmap(Image) constructor draws the source into a new
								// bitmap, so the original image is left untouched. GetPixel and
								// SetPixel run once per pixel, so a 100 by 100 image costs 10,000
								// calls of each.
								Bitmap bitmap = new Bitmap(brushSource.bnls());
								for (int i = 0; i < bitmap.Width; i++)
								{
									for (int j = 0; j < bitmap.Height; j++)
									{
										Color color = bitmap.GetPixel(i, j);
										Color color2 = b.Transform(color);
										bitmap.SetPixel(i, j, color2);
									}
								}
								// Returns early with a new brush that carries bnlx() over
								// unchanged; the argument is not the result here.
								return new BrushSource(bitmap, brushSource.bnlx());
							}
							else
							{
							    if (a is GradientCapableBrush)
								{
									GradientCapableBrush gradientBrush = (GradientCapableBrush)a;
									// Only the local reference is replaced: a new instance keeps
									// bdjl() and gets the two transformed colors, while the object
									// passed in stays as it was.
									a = new GradientCapableBrush(gradientBrush.bdjl(), b.Transform(gradientBrush.bdjm()), b.Transform(gradientBrush.bdjn()));
								}
							}
						}
					}
				}
			}
			// A brush of any kind not matched above passes through with its colors unchanged.
			result = a;
		}
		return result;
	}

	/// <summary>
	/// Builds a ColorTransform from the flag by calling CreateFlagWrapper on a default
	/// BrushTransforms value, so all recoloring, including the in-place changes, follows
	/// TransformColors.
	/// </summary>
	internal static Brush TransformBrush(Brush a, bool b)
	{
		return TransformColors(a, (ColorTransform)new BrushTransforms().CreateFlagWrapper(b));
	}

	/// <summary>
	/// Grows the shape's frame to cover two points from its adjustments, then pads by half the
	/// outline width. The frame keeps its Left and Top; overhang on either side is added to the
	/// width or height.
	/// </summary>
	internal static RectangleF GetOuterShadowBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		// Adjustments are in units of 1/100000 of the size: an entry of 25000 on a height of 160
		// gives 40. Entries 0 and 2 scale by height and 1 and 3 by width, giving two (x, y) points
		// relative to the top-left. At least four entries are needed; null or fewer uses the fixed
		// fractions.
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 3)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
		}
		else
		{
			// These defaults are used when the shape has fewer adjustments than are read. They are
			// fractions of the size, so a height of 160 puts the first point at 30.
			num = 0.1875f * a.GetHeight();
			num2 = -0.08333f * a.GetWidth();
			num3 = 1.125f * a.GetHeight();
			num4 = -0.38333f * a.GetWidth();
		}
		float num5 = 0f;
		float val = num2;
		float val2 = num4;
		// Smallest and largest of the two X positions; only these decide whether the width grows.
		float num6 = (val > val2) ? val2 : val;
		float num7 = (val < val2) ? val2 : val;
		if (num6 < 0f)
		{
			// A point left of the frame adds its distance past zero; a point right of it adds its
			// distance past the width. Both can apply at once.
			num5 += -num6;
		}
		if (num7 > a.GetWidth())
		{
			num5 += num7 - a.GetWidth();
		}
		float num8 = 0f;
		float val3 = num;
		float val4 = num3;
		float num9 = (val3 > val4) ? val4 : val3;
		float num10 = (val3 < val4) ? val4 : val3;
		if (num9 < 0f)
		{
			num8 += -num9;
		}
		if (num10 > a.GetHeight())
		{
			num8 += num10 - a.GetHeight();
		}
		// Traced with the defaults, width 120 and height 160: X values about -10 and -46 add 46 to
		// the width; Y values 30 and 180 add 20 to the height, giving 166 by 180 at Left, Top.
		RectangleF result = new RectangleF(a.GetLeft(), a.GetTop(), a.GetWidth() + num5, a.GetHeight() + num8);
		// Inflate pads each side by half the outline width, so an outline of 4 adds 4 to both
		// sizes and moves X and Y back by 2.
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}

	/// <summary>
	/// Maps the frame's two corners and two adjustment points through the shape's flips and
	/// rotation and returns the box around them. Points are built with the frame's top-left at the
	/// origin and shifted onto the page at the end; no outline padding is added.
	/// </summary>
	internal static ArrayList GetReflectionBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 3)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
		}
		else
		{
			num = 0.1875f * a.GetHeight();
			num2 = -0.08333f * a.GetWidth();
			num3 = 1.125f * a.GetHeight();
			num4 = -0.38333f * a.GetWidth();
		}
		float val = num2;
		float val2 = num;
		float val3 = num4;
		float val4 = num3;
		RectangleF rectangleF = default(RectangleF);
		PointF pointF = new PointF(0f, 0f);
		// The center is the pivot for both mirroring and rotation.
		PointF pointF2 = new PointF(a.GetWidth() / 2f, a.GetHeight() / 2f);
		PointF[] array = new PointF[4];
		array[0] = pointF;
		array[1] = new PointF(pointF.X + a.GetWidth(), pointF.Y + a.GetHeight());
		array[2] = new PointF(val, val2);
		array[3] = new PointF(val3, val4);
		// GetIsFlippedV sets the X scale to -1 and GetIsFlippedH the Y scale; the offset of twice
		// the center keeps a mirrored point inside the frame, so with width 100 a point at x =
		// -8.33 maps to 108.33.
		Matrix matrix = new Matrix(a.GetIsFlippedV() ? -1 : 1, 0f, 0f, a.GetIsFlippedH() ? -1 : 1, a.GetIsFlippedV() ? (pointF2.X * 2f) : 0f, a.GetIsFlippedH() ? (pointF2.Y * 2f) : 0f);
		// RotateAt prepends by default, so each point is rotated about the center before it is
		// mirrored. With exactly one mirror the angle is negated, because a single mirror reverses
		// the direction of turn; two mirrors cancel and keep the angle.
		matrix.RotateAt((float)((a.GetIsFlippedV() ^ a.GetIsFlippedH()) ? (-a.GetAngle()) : a.GetAngle()), pointF2);
		matrix.TransformPoints(array);
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddPolygon(array);
		// The polygon's bounds cover all four mapped points, so a rotated frame yields a box
		// larger than the frame itself.
		rectangleF = graphicsPath.GetBounds();
		graphicsPath.Dispose();
		matrix.Dispose();
		// The origin point is zero, so this amounts to adding Left and Top to move the local box
		// onto the page.
		rectangleF.X += a.GetLeft() - pointF.X;
		rectangleF.Y += a.GetTop() - pointF.Y;
		// The rectangle is boxed inside a one-element ArrayList; callers must unbox it as
		// RectangleF.
		return new ArrayList
		{
			rectangleF
		};
	}
       
	/// <summary>
	/// Like the reflection bounds but with three adjustment points, built directly in page
	/// coordinates around the frame's center, and with the box padded by half the outline width.
	/// </summary>
	internal static ArrayList GetPolylineBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		// Six entries are required; pairs are read as X from entries 5, 1 and 3 and Y from 4, 0
		// and 2, each scaled by width or height.
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 5)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[5]) / 100000f * a.GetWidth();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[4]) / 100000f * a.GetHeight();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num5 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
			num6 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
		}
		else
		{
			num = -0.46667f * a.GetWidth();
			num2 = 1.125f * a.GetHeight();
			num3 = -0.08333f * a.GetWidth();
			num4 = 0.1875f * a.GetHeight();
			num5 = -0.16667f * a.GetWidth();
			num6 = 0.1875f * a.GetHeight();
		}
		bool flag = a.GetIsFlippedV();
		bool flag2 = a.GetIsFlippedH();
		float num7 = a.GetLeft() + a.GetWidth() / 2f;
		float num8 = a.GetTop() + a.GetHeight() / 2f;
		// The pivot here is in page coordinates, so mirroring maps x to 2 times the center minus
		// x: with Left 10 and width 100 the center is 60 and x = 10 maps to 110.
		Matrix matrix = new Matrix(flag ? -1 : 1, 0f, 0f, flag2 ? -1 : 1, flag ? (num7 * 2f) : 0f, flag2 ? (num8 * 2f) : 0f);
		matrix.RotateAt((float)((flag ^ flag2) ? (-a.GetAngle()) : a.GetAngle()), new PointF(ExportHelper.PassThroughFloat(num7), ExportHelper.PassThroughFloat(num8)));
		PointF[] array = new PointF[5];
		array[0] = new PointF(a.GetLeft() + num, a.GetTop() + num2);
		array[1] = new PointF(a.GetLeft() + num3, a.GetTop() + num4);
		array[2] = new PointF(a.GetLeft() + num5, a.GetTop() + num6);
		array[3] = new PointF(a.GetLeft(), a.GetTop());
		array[4] = new PointF(a.GetLeft() + a.GetWidth(), a.GetTop() + a.GetHeight());
		matrix.TransformPoints(array);
		GraphicsPath graphicsPath = new GraphicsPath();
		// AddLines joins the five points as one open figure in array order; the box from it still
		// covers every point.
		graphicsPath.AddLines(array);
		RectangleF rect = ImageTextHelper.GetPathBounds(graphicsPath);
		graphicsPath.Dispose();
		matrix.Dispose();
		rect.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return new ArrayList
		{
			rect
		};
	}

	/// <summary>
	/// Three-point form of the outer shadow bounds: takes the smallest and largest X and Y over
	/// three adjustment points and adds any overhang to the frame's size, keeping Left and Top,
	/// then pads by half the outline width.
	/// </summary>
	internal static RectangleF GetSoftEdgeBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 5)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[5]) / 100000f * a.GetWidth();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[4]) / 100000f * a.GetHeight();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num5 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
			num6 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
		}
		else
		{
			num = -0.46667f * a.GetWidth();
			num2 = 1.125f * a.GetHeight();
			num3 = -0.08333f * a.GetWidth();
			num4 = 0.1875f * a.GetHeight();
			num5 = -0.16667f * a.GetWidth();
			num6 = 0.1875f * a.GetHeight();
		}
		float num7 = 0f;
		float val = num;
		float val2 = num3;
		float val3 = num5;
		// Nested ternaries give the minimum and, below, the maximum of three values. Defaults with
		// width 120 give X about -56, -10 and -20, so 56 is added to the width and nothing on the
		// right.
		float num8 = (val3 > ((val > val2) ? val2 : val)) ? ((val > val2) ? val2 : val) : val3;
		float num9 = (val3 < ((val < val2) ? val2 : val)) ? ((val < val2) ? val2 : val) : val3;
		if (num8 < 0f)
		{
			num7 += -num8;
		}
		if (num9 > a.GetWidth())
		{
			num7 += num9 - a.GetWidth();
		}
		float num10 = 0f;
		float val4 = num2;
		float val5 = num4;
		float val6 = num6;
		// Defaults with height 160 give Y 180, 30 and 30: nothing above the frame and 20 below, so
		// the result is 176 by 180 before padding.
		float num11 = (val6 > ((val4 > val5) ? val5 : val4)) ? ((val4 > val5) ? val5 : val4) : val6;
		float num12 = (val6 < ((val4 < val5) ? val5 : val4)) ? ((val4 < val5) ? val5 : val4) : val6;
		if (num11 < 0f)
		{
			num10 += -num11;
		}
		if (num12 > a.GetHeight())
		{
			num10 += num12 - a.GetHeight();
		}
		RectangleF result = new RectangleF(a.GetLeft(), a.GetTop(), a.GetWidth() + num7, a.GetHeight() + num10);
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}

	/// <summary>
	/// Four-point form of the same bounds sum, needing eight entries; X values come from entries 1,
	/// 3, 5 and 7 and Y values from 0, 2, 4 and 6.
	/// </summary>
	internal static RectangleF GetBevelBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		float num7 = 0f;
		float num8 = 0f;
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 7)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
			num5 = Convert.ToSingle(a.GetAdjustments().avsr[5]) / 100000f * a.GetWidth();
			num6 = Convert.ToSingle(a.GetAdjustments().avsr[4]) / 100000f * a.GetHeight();
			num7 = Convert.ToSingle(a.GetAdjustments().avsr[7]) / 100000f * a.GetWidth();
			num8 = Convert.ToSingle(a.GetAdjustments().avsr[6]) / 100000f * a.GetHeight();
		}
		else
		{
			num = -0.08333f * a.GetWidth();
			num2 = 0.1875f * a.GetHeight();
			num3 = -0.16667f * a.GetWidth();
			num4 = 0.1875f * a.GetHeight();
			num5 = -0.16667f * a.GetWidth();
			num6 = a.GetHeight();
			num7 = -0.08333f * a.GetWidth();
			num8 = 1.12963f * a.GetHeight();
		}
		float num9 = 0f;
		float val = num;
		float val2 = num3;
		float val3 = num5;
		float val4 = num7;
		// Minimum of three, then a fourth compare brings in the last point; the maximum follows
		// the same shape.
		float num10 = (val3 > ((val > val2) ? val2 : val)) ? ((val > val2) ? val2 : val) : val3;
		num10 = ((val4 > num10) ? num10 : val4);
		float num11 = (val3 < ((val < val2) ? val2 : val)) ? ((val < val2) ? val2 : val) : val3;
		num11 = ((val4 < num11) ? num11 : val4);
		// Defaults with width 120 give X about -10, -20, -20 and -10, so 20 is added; with height
		// 160, Y values 30, 30, 160 and about 180.74 add about 20.74, giving 140 by 180.74 before
		// padding.
		if (num10 < 0f)
		{
			num9 += -num10;
		}
		if (num11 > a.GetWidth())
		{
			num9 += num11 - a.GetWidth();
		}
		float num12 = 0f;
		float val5 = num2;
		float val6 = num4;
		float val7 = num6;
		float val8 = num8;
		float num13 = (val7 > ((val5 > val6) ? val6 : val5)) ? ((val5 > val6) ? val6 : val5) : val7;
		num13 = ((val8 > num13) ? num13 : val8);
		float num14 = (val7 < ((val5 < val6) ? val6 : val5)) ? ((val5 < val6) ? val6 : val5) : val7;
		num14 = ((val8 < num14) ? num14 : val8);
		if (num13 < 0f)
		{
			num12 += -num13;
		}
		if (num14 > a.GetHeight())
		{
			num12 += num14 - a.GetHeight();
		}
		RectangleF result = new RectangleF(a.GetLeft(), a.GetTop(), a.GetWidth() + num9, a.GetHeight() + num12);
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}

	/// <summary>
	/// Same four points and sums as the bevel bounds, but the rectangle starts empty and its left
	/// or top edge moves out to a point that lies before the frame.
	/// </summary>
	internal static RectangleF GetBevelOffsetBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		float num7 = 0f;
		float num8 = 0f;
		RectangleF result = default(RectangleF);
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 7)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
			num5 = Convert.ToSingle(a.GetAdjustments().avsr[5]) / 100000f * a.GetWidth();
			num6 = Convert.ToSingle(a.GetAdjustments().avsr[4]) / 100000f * a.GetHeight();
			num7 = Convert.ToSingle(a.GetAdjustments().avsr[7]) / 100000f * a.GetWidth();
			num8 = Convert.ToSingle(a.GetAdjustments().avsr[6]) / 100000f * a.GetHeight();
		}
		else
		{
			num = -0.08333f * a.GetWidth();
			num2 = 0.1875f * a.GetHeight();
			num3 = -0.16667f * a.GetWidth();
			num4 = 0.1875f * a.GetHeight();
			num5 = -0.16667f * a.GetWidth();
			num6 = a.GetHeight();
			num7 = -0.08333f * a.GetWidth();
			num8 = 1.12963f * a.GetHeight();
		}
		float num9 = 0f;
		float val = num;
		float val2 = num3;
		float val3 = num5;
		float val4 = num7;
		float num10 = (val3 > ((val > val2) ? val2 : val)) ? ((val > val2) ? val2 : val) : val3;
		num10 = ((val4 > num10) ? num10 : val4);
		float num11 = (val3 < ((val < val2) ? val2 : val)) ? ((val < val2) ? val2 : val) : val3;
		num11 = ((val4 < num11) ? num11 : val4);
		if (num10 < 0f)
		{
			num9 += -num10;
			// The edge moves to the overhanging point: with Left 50 and a minimum X of -20, X
			// becomes 30 and the width grows by 20.
			result.X = num10 + a.GetLeft();
		}
		if (num11 > a.GetWidth())
		{
			num9 += num11 - a.GetWidth();
		}
		result.Width = a.GetWidth() + num9;
		float num12 = 0f;
		float val5 = num2;
		float val6 = num4;
		float val7 = num6;
		float val8 = num8;
		float num13 = (val7 > ((val5 > val6) ? val6 : val5)) ? ((val5 > val6) ? val6 : val5) : val7;
		num13 = ((val8 > num13) ? num13 : val8);
		float num14 = (val7 < ((val5 < val6) ? val6 : val5)) ? ((val5 < val6) ? val6 : val5) : val7;
		num14 = ((val8 < num14) ? num14 : val8);
		if (num13 < 0f)
		{
			num12 += -num13;
			// Same rule on the vertical axis, setting Y from the smallest Y value and Top.
			result.Y = num13 + a.GetTop();
		}
		if (num14 > a.GetHeight())
		{
			num12 += num14 - a.GetHeight();
		}
		result.Height = a.GetHeight() + num12;
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}
      
	/// <summary>
	/// Same arithmetic as the outer shadow bounds, with X values from entries 1 and 3 and Y values
	/// from 0 and 2.
	/// </summary>
	internal static RectangleF GetOuterGlowBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 3)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
		}
		else
		{
			num = -0.08333f * a.GetWidth();
			num2 = -0.38333f * a.GetWidth();
			num3 = 0.1875f * a.GetHeight();
			num4 = 1.125f * a.GetHeight();
		}
		float num5 = 0f;
		float val = num;
		float val2 = num2;
		// Smallest and largest of the two X values; overhang on both sides adds to the width.
		float val3 = (val > val2) ? val2 : val;
		float val4 = (val < val2) ? val2 : val;
		if (val3 < 0f)
		{
			num5 += -val3;
		}
		if (val4 > a.GetWidth())
		{
			num5 += val4 - a.GetWidth();
		}
		float num6 = 0f;
		float val5 = num3;
		float val6 = num4;
		float num7 = (val5 > val6) ? val6 : val5;
		float num8 = (val5 < val6) ? val6 : val5;
		if (num7 < 0f)
		{
			num6 += -num7;
		}
		if (num8 > a.GetHeight())
		{
			num6 += num8 - a.GetHeight();
		}
		RectangleF result = new RectangleF(a.GetLeft(), a.GetTop(), a.GetWidth() + num5, a.GetHeight() + num6);
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}

	/// <summary>
	/// Performs the same three-point sum as the soft-edge bounds, reading the same entries and
	/// defaults and keeping Left and Top as the origin.
	/// </summary>
	internal static RectangleF GetInnerShadowBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 5)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[5]) / 100000f * a.GetWidth();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[4]) / 100000f * a.GetHeight();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num5 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
			num6 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
		}
		else
		{
			num = -0.46667f * a.GetWidth();
			num2 = 1.125f * a.GetHeight();
			num3 = -0.08333f * a.GetWidth();
			num4 = 0.1875f * a.GetHeight();
			num5 = -0.16667f * a.GetWidth();
			num6 = 0.1875f * a.GetHeight();
		}
		float num7 = 0f;
		float val = num;
		float val2 = num3;
		float val3 = num5;
		float num8 = (val3 > ((val > val2) ? val2 : val)) ? ((val > val2) ? val2 : val) : val3;
		float num9 = (val3 < ((val < val2) ? val2 : val)) ? ((val < val2) ? val2 : val) : val3;
		if (num8 < 0f)
		{
			num7 += -num8;
		}
		if (num9 > a.GetWidth())
		{
			num7 += num9 - a.GetWidth();
		}
		float num10 = 0f;
		float val4 = num2;
		float val5 = num4;
		float val6 = num6;
		float num11 = (val6 > ((val4 > val5) ? val5 : val4)) ? ((val4 > val5) ? val5 : val4) : val6;
		float num12 = (val6 < ((val4 < val5) ? val5 : val4)) ? ((val4 < val5) ? val5 : val4) : val6;
		if (num11 < 0f)
		{
			num10 += -num11;
		}
		if (num12 > a.GetHeight())
		{
			num10 += num12 - a.GetHeight();
		}
		RectangleF result = new RectangleF(a.GetLeft(), a.GetTop(), a.GetWidth() + num7, a.GetHeight() + num10);
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}
      
	/// <summary>
	/// Uses the three points of the soft-edge bounds, kept as PointF pairs, but moves the left or
	/// top edge out to an overhanging point as the bevel offset bounds do.
	/// </summary>
	internal static RectangleF GetPointDerivedBounds(Shape2 a)
	{
		PointF pointF = default(PointF);
		PointF pointF2 = default(PointF);
		PointF pointF3 = default(PointF);
		RectangleF result = default(RectangleF);
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 5)
		{
			pointF.X = Convert.ToSingle(a.GetAdjustments().avsr[5]) / 100000f * a.GetWidth();
			pointF.Y = Convert.ToSingle(a.GetAdjustments().avsr[4]) / 100000f * a.GetHeight();
			pointF2.X = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			pointF2.Y = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			pointF3.X = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
			pointF3.Y = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
		}
		else
		{
			pointF.X = -0.46667f * a.GetWidth();
			pointF.Y = 1.125f * a.GetHeight();
			pointF2.X = -0.08333f * a.GetWidth();
			pointF2.Y = 0.1875f * a.GetHeight();
			pointF3.X = -0.16667f * a.GetWidth();
			pointF3.Y = 0.1875f * a.GetHeight();
		}
		float num7 = 0f;
		float val = pointF.X;
		float val2 = pointF2.X;
		float val3 = pointF3.X;
		float num8 = (val3 > ((val > val2) ? val2 : val)) ? ((val > val2) ? val2 : val) : val3;
		float num9 = (val3 < ((val < val2) ? val2 : val)) ? ((val < val2) ? val2 : val) : val3;
		if (num8 < 0f)
		{
			num7 += -num8;
			// With Left 40 and the default smallest X of -56 for width 120, X becomes -16 and the
			// width 176.
			result.X = num8 + a.GetLeft();
		}
		if (num9 > a.GetWidth())
		{
			num7 += num9 - a.GetWidth();
		}
		result.Width = a.GetWidth() + num7;
		float num10 = 0f;
		float val4 = pointF.Y;
		float val5 = pointF2.Y;
		float val6 = pointF3.Y;
		float num11 = (val6 > ((val4 > val5) ? val5 : val4)) ? ((val4 > val5) ? val5 : val4) : val6;
		float num12 = (val6 < ((val4 < val5) ? val5 : val4)) ? ((val4 < val5) ? val5 : val4) : val6;
		if (num11 < 0f)
		{
			num10 += -num11;
			result.Y = num11 + a.GetTop();
		}
		if (num12 > a.GetHeight())
		{
			num10 += num12 - a.GetHeight();
		}
		result.Height = a.GetHeight() + num10;
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}

	/// <summary>
	/// Four-point bounds like the bevel bounds with other defaults. For width 120 the X values are
	/// about -10, -10, -20 and -10.70, adding 20; for height 160 the Y values are 30, 30, 160 and
	/// about 180.74, adding about 20.74.
	/// </summary>
	internal static RectangleF GetEmbossBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		float num7 = 0f;
		float num8 = 0f;
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 7)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
			num5 = Convert.ToSingle(a.GetAdjustments().avsr[5]) / 100000f * a.GetWidth();
			num6 = Convert.ToSingle(a.GetAdjustments().avsr[4]) / 100000f * a.GetHeight();
			num7 = Convert.ToSingle(a.GetAdjustments().avsr[7]) / 100000f * a.GetWidth();
			num8 = Convert.ToSingle(a.GetAdjustments().avsr[6]) / 100000f * a.GetHeight();
		}
		else
		{
			num = -0.08333f * a.GetWidth();
			num2 = 0.1875f * a.GetHeight();
			num3 = -0.08333f * a.GetWidth();
			num4 = 0.1875f * a.GetHeight();
			num5 = -0.16667f * a.GetWidth();
			num6 = a.GetHeight();
			num7 = -0.08918f * a.GetWidth();
			num8 = 1.12963f * a.GetHeight();
		}
		float num9 = 0f;
		float val = num;
		float val2 = num3;
		float val3 = num5;
		float val4 = num7;
		float num10 = (val3 > ((val > val2) ? val2 : val)) ? ((val > val2) ? val2 : val) : val3;
		num10 = ((val4 > num10) ? num10 : val4);
		float num11 = (val3 < ((val < val2) ? val2 : val)) ? ((val < val2) ? val2 : val) : val3;
		num11 = ((val4 < num11) ? num11 : val4);
		if (num10 < 0f)
		{
			num9 += -num10;
		}
		if (num11 > a.GetWidth())
		{
			num9 += num11 - a.GetWidth();
		}
		float num12 = 0f;
		float val5 = num2;
		float val6 = num4;
		float val7 = num6;
		float val8 = num8;
		float num13 = (val7 > ((val5 > val6) ? val6 : val5)) ? ((val5 > val6) ? val6 : val5) : val7;
		num13 = ((val8 > num13) ? num13 : val8);
		float num14 = (val7 < ((val5 < val6) ? val6 : val5)) ? ((val5 < val6) ? val6 : val5) : val7;
		num14 = ((val8 < num14) ? num14 : val8);
		if (num13 < 0f)
		{
			num12 += -num13;
		}
		if (num14 > a.GetHeight())
		{
			num12 += num14 - a.GetHeight();
		}
		RectangleF result = new RectangleF(a.GetLeft(), a.GetTop(), a.GetWidth() + num9, a.GetHeight() + num12);
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}

	/// <summary>
	/// Emboss defaults and four-point sums, with the left or top edge moved out to an overhanging
	/// point as in the bevel offset bounds.
	/// </summary>
	internal static RectangleF GetEmbossOffsetBounds(Shape2 a)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		float num5 = 0f;
		float num6 = 0f;
		float num7 = 0f;
		float num8 = 0f;
		RectangleF result = default(RectangleF);
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 7)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * a.GetWidth();
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * a.GetHeight();
			num3 = Convert.ToSingle(a.GetAdjustments().avsr[3]) / 100000f * a.GetWidth();
			num4 = Convert.ToSingle(a.GetAdjustments().avsr[2]) / 100000f * a.GetHeight();
			num5 = Convert.ToSingle(a.GetAdjustments().avsr[5]) / 100000f * a.GetWidth();
			num6 = Convert.ToSingle(a.GetAdjustments().avsr[4]) / 100000f * a.GetHeight();
			num7 = Convert.ToSingle(a.GetAdjustments().avsr[7]) / 100000f * a.GetWidth();
			num8 = Convert.ToSingle(a.GetAdjustments().avsr[6]) / 100000f * a.GetHeight();
		}
		else
		{
			num = -0.08333f * a.GetWidth();
			num2 = 0.1875f * a.GetHeight();
			num3 = -0.08333f * a.GetWidth();
			num4 = 0.1875f * a.GetHeight();
			num5 = -0.16667f * a.GetWidth();
			num6 = a.GetHeight();
			num7 = -0.08918f * a.GetWidth();
			num8 = 1.12963f * a.GetHeight();
		}
		float num9 = 0f;
		float val = num;
		float val2 = num3;
		float val3 = num5;
		float val4 = num7;
		float num10 = (val3 > ((val > val2) ? val2 : val)) ? ((val > val2) ? val2 : val) : val3;
		num10 = ((val4 > num10) ? num10 : val4);
		float num11 = (val3 < ((val < val2) ? val2 : val)) ? ((val < val2) ? val2 : val) : val3;
		num11 = ((val4 < num11) ? num11 : val4);
		if (num10 < 0f)
		{
			num9 += -num10;
			result.X = num10 + a.GetLeft();
		}
		if (num11 > a.GetWidth())
		{
			num9 += num11 - a.GetWidth();
		}
		result.Width = a.GetWidth() + num9;
		float num12 = 0f;
		float val5 = num2;
		float val6 = num4;
		float val7 = num6;
		float val8 = num8;
		float num13 = (val7 > ((val5 > val6) ? val6 : val5)) ? ((val5 > val6) ? val6 : val5) : val7;
		num13 = ((val8 > num13) ? num13 : val8);
		float num14 = (val7 < ((val5 < val6) ? val6 : val5)) ? ((val5 < val6) ? val6 : val5) : val7;
		num14 = ((val8 < num14) ? num14 : val8);
		if (num13 < 0f)
		{
			num12 += -num13;
			result.Y = num13 + a.GetTop();
		}
		if (num14 > a.GetHeight())
		{
			num12 += num14 - a.GetHeight();
		}
		result.Height = a.GetHeight() + num12;
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}

	/// <summary>
	/// Grows the frame for one offset point read from two entries: X from entry 0 scaled by width,
	/// Y from entry 1 scaled by height. At least two entries are needed, otherwise the defaults
	/// apply.
	/// </summary>
	internal static RectangleF GetShadowOffsetBounds(Shape2 a)
	{
		float width = a.GetWidth();
		float height = a.GetHeight();
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		if (a.GetAdjustments() != null && a.GetAdjustments().avsr.Count > 1)
		{
			num = Convert.ToSingle(a.GetAdjustments().avsr[0]) / 100000f * width;
			num2 = Convert.ToSingle(a.GetAdjustments().avsr[1]) / 100000f * height;
		}
		else
		{
			num = -0.20833f * width;
			num2 = 0.625f * height;
		}
		// Growth starts only past half the size and then adds one 36th of the size. With width
		// 120, an entry of -75000 gives -90; 90 exceeds 60, so 30 plus about 3.33 is added.
		if (Math.Abs(num) > width / 2f)
		{
			num3 = Math.Abs(num) - width / 2f + width / 36f;
		}
		else
		{
			num3 = 0f;
		}
		if (Math.Abs(num2) > height / 2f)
		{
			// With the defaults and height 160, Y is 100, which exceeds 80, so about 24.44 is
			// added; X is -25, within 60, so it adds nothing.
			num4 = Math.Abs(num2) - height / 2f + height / 36f;
		}
		else
		{
			num4 = 0f;
		}
		float num5 = 0f;
		// A negative offset moves the left edge back by the added amount, so the growth lies
		// before the frame; a positive one keeps Left and grows to the right.
		if (0f > num)
		{
			num5 = a.GetLeft() - num3;
		}
		else
		{
			num5 = a.GetLeft();
		}
		float num6 = 0f;
		if (0f > num2)
		{
			num6 = a.GetTop() - num4;
		}
		else
		{
			num6 = a.GetTop();
		}
		RectangleF result = new RectangleF(num5, num6, a.GetWidth() + num3, a.GetHeight() + num4);
		// Padding by half the outline width happens after the offset growth, so the outline
		// allowance is added on top of it.
		result.Inflate(a.GetOutline().bckf() / 2f, a.GetOutline().bckf() / 2f);
		return result;
	}
}
