/*
 * Keeps a mirror of the current drawing state and writes an instruction line to an
 * EncodedStreamWriter only when a requested value differs from the mirrored one. ResetState must
 * run before any setter or transform call, because the state field starts out null. SaveState and
 * RestoreState push and pop, so they must be called in matched pairs; popping an empty Stack
 * throws InvalidOperationException. Each transform is prepended to the mirrored matrix, and
 * TransformPoint and TransformRectangle then apply that matrix.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class GraphicsStateTracker
{
	private readonly RenderContext2 renderContext;

	/// <summary>
	/// This flag is set whenever SetOpacity writes a partial-alpha graphic state. Nothing in this
	/// class clears it.
	/// </summary>
	private bool hasPendingChanges;

	private GraphicsState4 state;

	/// <summary>
	/// Holds the states pushed by SaveState, with the newest on top.
	/// </summary>
	private readonly Stack stateStack = new Stack();

	internal GraphicsStateTracker(RenderContext2 context)
	{
		this.renderContext = context;
	}

	internal void ResetState()
	{
		this.state = new GraphicsState4();
	}

	internal void SaveState(EncodedStreamWriter writer)
	{
		writer.WriteLine(StringDecoder.DecodeString(312641185));
		this.stateStack.Push(this.state.Clone());
	}

	internal void RestoreState(EncodedStreamWriter writer)
	{
		writer.WriteLine(StringDecoder.DecodeString(312641449));
		this.state = (GraphicsState4)this.stateStack.Pop();
	}

	internal void ApplyTransform(TransformMatrix transform, EncodedStreamWriter writer)
	{
		// The step count comes from the translation components M31 and M32 through
		// ActionTarget.bffe. A null transform gives 0 and takes the single-step path.
		int stepCount = (transform != null ? ActionTarget.bffe(transform.M31, transform.M32) : 0);
		int steps = stepCount;
		if (steps > 1)
		{
			TransformMatrix matrix = new TransformMatrix();
			if (transform != null)
			{
				// The translation is split into stepCount equal parts, each emitted as its own
				// matrix, and then the linear part is emitted with zero translation. For example,
				// M31 100, M32 40 and 4 steps emit four matrices set by bonq from (25, 10).
				matrix.bonq(transform.M31 / (float)stepCount, transform.M32 / (float)stepCount);
				for (int i = 0; i < stepCount; i++)
				{
					this.ConcatTransform(matrix, writer);
				}
				TransformMatrix linearPart = new TransformMatrix(transform.M11, transform.M12, transform.M21, transform.M22, 0f, 0f);
				this.ConcatTransform(linearPart, writer);
				return;
			}
		}
		this.ConcatTransform(transform, writer);
	}

	private void ConcatTransform(TransformMatrix transform, EncodedStreamWriter writer)
	{
		writer.WriteObject(transform, StringDecoder.DecodeString(312695355));
		// The matrix is written first and then prepended, so the mirror records every
		// concatenation that was emitted.
		this.state.GetMatrix().bonr(transform, MatrixOrder.Prepend);
	}

	internal void SetBrush(ModeDescriptor paint, bool isFill, EncodedStreamWriter writer)
	{
		if (isFill)
		{
			if (paint == this.state.GetFillPaint())
			{
				return;
			}
			this.state.SetFillPaint(paint);
		}
		else
		{
			if (paint == this.state.GetStrokePaint())
			{
				return;
			}
			this.state.SetStrokePaint(paint);
		}
		// One line carries the paint label and a suffix that chooses fill or stroke. The tracked
		// paint has already been updated at this point.
		writer.WriteLineValueFormat(StringDecoder.DecodeString(312803728), paint.GetLabel(), (isFill ? StringDecoder.DecodeString(312669502) : StringDecoder.DecodeString(312803747)));
	}

	internal void SetOpacity(ArgbColor color, bool isFill, EncodedStreamWriter writer)
	{
		if (isFill)
		{
			// A solid colour is tracked as mode-zero paint plus a colour, so repeating the same
			// colour on the same side writes nothing.
			if (this.state.GetFillPaint() == ModeDescriptor.GetModeZero() && color == this.state.GetFillColor())
			{
				return;
			}
			this.state.SetFillPaint(ModeDescriptor.GetModeZero());
			this.state.SetFillColor(color);
		}
		else
		{
			if (this.state.GetStrokePaint() == ModeDescriptor.GetModeZero() && color == this.state.GetStrokeColor())
			{
				return;
			}
			this.state.SetStrokePaint(ModeDescriptor.GetModeZero());
			this.state.SetStrokeColor(color);
		}
		// Partial alpha writes a new graphic state holding both opacities, so the other side's
		// current opacity is carried along. For example, alpha 128 gives 128/255, about 0.502.
		if (color.GetAlpha() < 255)
		{
			GraphicState singleAlphaChannelColor = this.renderContext.anpa().bunb();
			float alpha = color.GetAlpha() / 255f;
			float opacity = alpha;
			if (!isFill)
			{
				this.state.SetStrokeOpacity(opacity);
			}
			else
			{
				this.state.SetFillOpacity(opacity);
			}
			singleAlphaChannelColor.pqf(this.state.GetStrokeOpacity());
			singleAlphaChannelColor.pqd(this.state.GetFillOpacity());
			GraphicsStateTracker.WriteGraphicsState(singleAlphaChannelColor, writer);
			this.hasPendingChanges = true;
		}
		else if (this.NeedsOpacityLayer())
		{
			GraphicState resetState = this.renderContext.anpa().bunb();
			if (isFill)
			{
				this.state.SetFillOpacity(1f);
			}
			else
			{
				this.state.SetStrokeOpacity(1f);
			}
			resetState.pqf(this.state.GetStrokeOpacity());
			resetState.pqd(this.state.GetFillOpacity());
			GraphicsStateTracker.WriteGraphicsState(resetState, writer);
		}
		// The colour line is written on every path that passes the skip test, after any graphic
		// state line.
		writer.WriteLineValueFormat(StringDecoder.DecodeString(312690597), ActionTarget.bffc(color), (isFill ? StringDecoder.DecodeString(312803761) : StringDecoder.DecodeString(312803768)));
	}

	internal void SetLineWidth(float value, EncodedStreamWriter writer)
	{
		// Exact float equality decides the skip, so values that differ only by rounding are
		// written again.
		if (value == this.state.GetLineSpacing())
		{
			return;
		}
		this.state.SetLineSpacing(value);
		writer.WriteLineValue(StringDecoder.DecodeString(312803654), ActionTarget.bffd(value));
	}

	internal void SetFont(FontResource font, float size, EncodedStreamWriter writer)
	{
		// Font and size are tracked as a pair, and changing either one rewrites both in a single
		// line.
		if (font == this.state.GetFont() && size == this.state.GetFontSize())
		{
			return;
		}
		this.state.SetFont(font);
		this.state.SetFontSize(size);
		writer.WriteLineValueFormat(StringDecoder.DecodeString(312803675), font.GetLabel(), ActionTarget.bffd(size));
	}

	internal void SetLineJoin(int value, EncodedStreamWriter writer)
	{
		// The value is cached in the state's LineCap slot, and the skip test compares against that
		// slot. The setters around this one likewise use slots with different names: LineSpacing,
		// CharSpacing, WordSpacing, FontWeight, TextMode and MiterLimit.
		if (value == this.state.GetLineCap())
		{
			return;
		}
		this.state.SetLineCap(value);
		writer.WriteLineValue(StringDecoder.DecodeString(312803689), ValueConverter2.ToInvariantString(value));
	}

	internal void SetMiterLimit(float value, EncodedStreamWriter writer)
	{
		if (value == this.state.GetCharSpacing())
		{
			return;
		}
		this.state.SetCharSpacing(value);
		writer.WriteLineValue(StringDecoder.DecodeString(312803706), ActionTarget.bffd(value));
	}

	internal void SetDashOffset(float value, EncodedStreamWriter writer)
	{
		if (value == this.state.GetWordSpacing())
		{
			return;
		}
		this.state.SetWordSpacing(value);
		writer.WriteLineValue(StringDecoder.DecodeString(312803599), ActionTarget.bffd(value));
	}

	internal void SetLineCap(int value, EncodedStreamWriter writer)
	{
		if (value == this.state.GetFontWeight())
		{
			return;
		}
		this.state.SetFontWeight(value);
		writer.WriteLineValue(StringDecoder.DecodeString(312803587), ValueConverter2.ToInvariantString(value));
	}

	internal void SetSmoothingMode(int value, EncodedStreamWriter writer)
	{
		if (value == this.state.GetTextMode())
		{
			return;
		}
		this.state.SetTextMode(value);
		writer.WriteLineValue(StringDecoder.DecodeString(312803607), ValueConverter2.ToInvariantString(value));
	}

	internal void SetFlatness(float value, EncodedStreamWriter writer)
	{
		if (value == this.state.GetMiterLimit())
		{
			return;
		}
		this.state.SetMiterLimit(value);
		writer.WriteLineValue(StringDecoder.DecodeString(312803627), ActionTarget.bffd(value));
	}

	private static void WriteGraphicsState(GraphicState graphicState, EncodedStreamWriter writer)
	{
		writer.WriteLineValue(StringDecoder.DecodeString(312803647), graphicState.GetLabel());
	}

	internal RectangleF TransformRectangle(RectangleF rectangle)
	{
		// Only the top-left and bottom-right corners are transformed, and the result is the box
		// spanning them. For example, (0,0,10,5) under an x mirror gives corners (0,0) and
		// (-10,5), hence (-10,0,10,5).
		PointF[] pointFArray = new PointF[2];
		PointF pointF = new PointF(rectangle.Left, rectangle.Top);
		pointFArray[0] = pointF;
		pointF = new PointF(rectangle.Right, rectangle.Bottom);
		pointFArray[1] = pointF;
		PointF[] pointFArray1 = pointFArray;
		this.state.GetMatrix().bonm(pointFArray1);
		return new RectangleF(Math.Min(pointFArray1[0].X, pointFArray1[1].X), Math.Min(pointFArray1[0].Y, pointFArray1[1].Y), Math.Abs(pointFArray1[0].X - pointFArray1[1].X), Math.Abs(pointFArray1[0].Y - pointFArray1[1].Y));
	}

	internal PointF TransformPoint(PointF point)
	{
		PointF[] pointFArray = new PointF[1];
		PointF pointF = point;
		pointFArray[0] = pointF;
		PointF[] pointFArray1 = pointFArray;
		this.state.GetMatrix().bonm(pointFArray1);
		return pointFArray1[0];
	}

	internal GraphicsState4 GetState()
	{
		return this.state;
	}

	internal bool HasPendingChanges()
	{
		return this.hasPendingChanges;
	}

	/// <summary>
	/// Returns true while either tracked opacity is below 1. In that case SetOpacity writes a reset
	/// state on the next fully opaque colour.
	/// </summary>
	internal bool NeedsOpacityLayer()
	{
		if (this.state.GetFillOpacity() < 1f)
		{
			return true;
		}
		return this.state.GetStrokeOpacity() < 1f;
	}
}
