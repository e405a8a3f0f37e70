/*
 * Draws a text underline between two x positions as one or two horizontal strokes, with optional
 * shadow, engrave or emboss copies. Draw picks the y positions from the line layout, and DrawAt
 * adds the effect copies before the main stroke. DrawLine then chooses a straight stroke, dashed
 * when the style has a table pattern, or a zigzag path for wavy styles. Dash lengths come from a
 * static table keyed by the underline value. They are copied for each use and scaled by stroke
 * width, and the dash offset is taken from the absolute start x. Every shape passes through the
 * line's formatting when it has any.
 */
using ZenbeMex.XAttr;
using System.Collections.Generic;
using System.Drawing;

internal sealed class UnderlineRenderer
{
	[xzi]
	private readonly LineBuilder line;
	private readonly ZenbeMex.Font font;
	private readonly ColorValue color;
	private readonly ColorValue shadowColor;
	private ColorValue reliefColor;
	private readonly float startX;
	private readonly float endX;
	/// <summary>
	/// Keys come in pairs 16 apart with identical patterns, for example 4 and 20. A value with no
	/// entry gives no dash pattern.
	/// </summary>
	private static readonly NodeList2<float[]> dashPatterns;
	internal UnderlineRenderer(LineBuilder line, ZenbeMex.Font font, ColorValue color, ColorValue shadowColor, ColorValue reliefColor, float startX, float endX)
	{
		this.line = line;
		this.font = font;
		this.color = color;
		this.shadowColor = shadowColor;
		this.reliefColor = reliefColor;
		this.startX = startX;
		this.endX = endX;
	}
	static UnderlineRenderer()
	{
		UnderlineRenderer.dashPatterns = new NodeList2<float[]>();
		UnderlineRenderer.dashPatterns.abdr(4, new float[]
		{
				1.5f,
				1.5f
		});
		UnderlineRenderer.dashPatterns.abdr(20, new float[]
		{
				1.5f,
				1.5f
		});
		UnderlineRenderer.dashPatterns.abdr(7, new float[]
		{
				6f,
				3f
		});
		UnderlineRenderer.dashPatterns.abdr(23, new float[]
		{
				6f,
				3f
		});
		UnderlineRenderer.dashPatterns.abdr(9, new float[]
		{
				6f,
				1.5f,
				1.5f,
				1.5f
		});
		UnderlineRenderer.dashPatterns.abdr(25, new float[]
		{
				6f,
				1.5f,
				1.5f,
				1.5f
		});
		UnderlineRenderer.dashPatterns.abdr(10, new float[]
		{
				4.5f,
				1.5f,
				1.5f,
				1.5f,
				1.5f,
				1.5f
		});
		UnderlineRenderer.dashPatterns.abdr(26, new float[]
		{
				4.5f,
				1.5f,
				1.5f,
				1.5f,
				1.5f,
				1.5f
		});
		UnderlineRenderer.dashPatterns.abdr(39, new float[]
		{
				12f,
				6f
		});
		UnderlineRenderer.dashPatterns.abdr(55, new float[]
		{
				12f,
				6f
		});
	}
	internal void Draw(GraphicsRecorder recorder)
	{
		// Spans shorter than 1E-06 are not drawn, including reversed ones where endX is below
		// startX.
		if (this.endX - this.startX < 1E-06f)
		{
			return;
		}
		// Hidden text, and styles that erzn rejects, get one stroke at MaxRight() plus ajtk(). The
		// rest get two strokes, at MaxRight() plus each of the two ajtl() offsets.
		if (this.font.Hidden || !UnderlineClassifier.erzn(this.font.Underline))
		{
			this.DrawAt(this.line.MaxRight() + this.line.Layout().ajtk(), recorder);
		}
		else
		{
			for (int i = 0; i < 2; i++)
			{
				this.DrawAt(this.line.MaxRight() + this.line.Layout().ajtl()[i], recorder);
			}
		}
	}
	private void DrawAt(float y, GraphicsRecorder recorder)
	{
		PointF start = new PointF(this.startX, y);
		PointF end = new PointF(this.endX, y);
		if (this.font.Shadow)
		{
			// The shadow copy is shifted by the same amount in x and y, derived from the font
			// size, and it is drawn before the main stroke.
			float offset = UnitConverter2.codc((float)this.font.Size);
			this.DrawLine(new PointF(start.X + offset, start.Y + offset), new PointF(end.X + offset, end.Y + offset), this.shadowColor, recorder);
		}
		else if (this.font.Engrave || this.font.Emboss)
		{
			// A relief color for which azhc() is true is replaced by azgn and kept in the field
			// for later calls.
			if (this.reliefColor.azhc())
			{
				this.reliefColor = ColorValue.azgn;
			}
			ColorValue upperColor = UnitConverter2.codc(this.reliefColor);
			ColorValue lowerColor = UnitConverter2.codd(this.reliefColor);
			// With engrave, the codc color copy sits at -0.8 in both x and y and the codd copy at
			// +0.8; emboss swaps the two positions. Engrave wins when both flags are set.
			float offset = this.font.Engrave ? 0.8f : -0.8f;
			this.DrawLine(new PointF(start.X - offset, start.Y - offset), new PointF(end.X - offset, end.Y - offset), upperColor, recorder);
			this.DrawLine(new PointF(start.X + offset, start.Y + offset), new PointF(end.X + offset, end.Y + offset), lowerColor, recorder);
		}
		this.DrawLine(start, end, this.color, recorder);
	}
	private void DrawLine(PointF start, PointF end, ColorValue lineColor, GraphicsRecorder recorder)
	{
		if (this.font.Hidden || !UnderlineClassifier.erzo(this.font.Underline))
		{
			this.DrawStraightLine(start, end, lineColor, recorder);
			return;
		}
		this.DrawWavyLine(start, end, lineColor, recorder, this.font.Underline);
	}
	private void DrawStraightLine(PointF start, PointF end, ColorValue lineColor, GraphicsRecorder recorder)
	{
		float width;
		// Hidden text uses width 1 and a fixed 1, 2 dash. Otherwise the width comes from the line
		// layout.
		if (this.font.Hidden)
		{
			width = 1f;
		}
		else
		{
			width = this.line.Layout().ajtj();
		}
		StrokeStyle stroke = new StrokeStyle(lineColor, width);
		float[] pattern = this.GetDashPattern(width);
		if (pattern != null)
		{
			stroke.eiae(pattern);
			stroke.eiag(this.GetDashOffset(start.X, width));
		}
		DrawingShape shape = DrawingShape.ciot(recorder.Offset(start), recorder.Offset(end));
		shape.SetFill(stroke);
		this.AddShape(recorder, shape);
	}
	private void DrawWavyLine(PointF start, PointF end, ColorValue lineColor, GraphicsRecorder recorder, ZenbeMex.Underline underline)
	{
		start = recorder.Offset(start);
		end = recorder.Offset(end);
		// WavyHeavy gets width 1, and every other wavy style gets 0.25.
		float width = (underline == ZenbeMex.Underline.WavyHeavy) ? 1f : 0.25f;
		DrawingShape shape = new DrawingShape(new StrokeStyle(lineColor, width));
		PathFigure figure = new PathFigure();
		figure.eqjs(false);
		shape.GetPath().cmct().Add(figure);
		// One point every 2 units plus the start point. Example: a span of 9 gives (int)4.5 + 1 =
		// 5 points, at start x plus 0, 2, 4, 6 and 8, so the last unit is not covered.
		int pointCount = (int)((end.X - start.X) / 2f) + 1;
		float[] coordinates = new float[pointCount * 2];
		coordinates[0] = start.X;
		coordinates[1] = start.Y;
		float amplitude = this.line.Layout().ajtj();
		for (int i = 0; i < pointCount - 1; i++)
		{
			coordinates[i * 2 + 2] = start.X + (float)((i + 1) * 2);
			// adye(i) chooses whether point i + 1 sits half of ajtj() above or below start.Y. The
			// start point itself stays on the line.
			if (MathUtil.adye((long)i))
			{
				coordinates[i * 2 + 3] = start.Y - amplitude / 2f;
			}
			else
			{
				coordinates[i * 2 + 3] = start.Y + amplitude / 2f;
			}
		}
		CurveEvent item = new CurveEvent(coordinates);
		figure.eqjv().Add(item);
		this.AddShape(recorder, shape);
	}
	private void AddShape(GraphicsRecorder recorder, DrawingShape shape)
	{
		if (this.line.Formatting() != null)
		{
			recorder.AddChild(this.line.Formatting().bohj(shape));
			return;
		}
		recorder.AddChild(shape);
	}
	private float[] GetDashPattern(float width)
	{
		if (this.font.Hidden)
		{
			return new float[]
			{
				1f,
				2f
			};
		}
		// A value with no table entry returns null, and the stroke is drawn solid.
		float[] pattern = UnderlineRenderer.dashPatterns[(int)this.font.Underline];
		if (pattern == null)
		{
			return null;
		}
		// The copy keeps the scaling below from changing the shared static table.
		float[] copy = new float[pattern.Length];
		pattern.CopyTo(copy, 0);
		pattern = copy;
		// Widths above 1 divide every length. For example, 6 and 3 with width 2 become 3 and 1.5,
		// while widths of 1 or less leave the pattern unscaled.
		if (width > 1f)
		{
			for (int i = 0; i < pattern.Length; i++)
			{
				pattern[i] /= width;
			}
		}
		return pattern;
	}
	private float GetDashOffset(float x, float width)
	{
		if (this.font.Hidden)
		{
			return 0f;
		}
		float length = UnderlineRenderer.GetPatternLength(this.font.Underline);
		// Example: Dash at x 20 with width 2 gives 20 % 9 = 2, then 2 / 2 = 1.
		return x % length / width;
	}
	private static float GetPatternLength(ZenbeMex.Underline underline)
	{
		// These lengths equal the sums of the table's patterns (3, 9, 10.5, 12 and 18) before
		// width scaling. Any other style throws.
		switch (underline)
		{
			case ZenbeMex.Underline.Dotted:
				return 3f;
			case ZenbeMex.Underline.DottedHeavy:
				return 3f;
			case ZenbeMex.Underline.Dash:
				return 9f;
			case ZenbeMex.Underline.DashHeavy:
				return 9f;
			case ZenbeMex.Underline.DotDash:
				return 10.5f;
			case ZenbeMex.Underline.DotDashHeavy:
				return 10.5f;
			case ZenbeMex.Underline.DotDotDash:
				return 12f;
			case ZenbeMex.Underline.DotDotDashHeavy:
				return 12f;
			case ZenbeMex.Underline.DashLong:
				return 18f;
			case ZenbeMex.Underline.DashLongHeavy:
				return 18f;
			default:
				throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247280822));
		}
	}
}
