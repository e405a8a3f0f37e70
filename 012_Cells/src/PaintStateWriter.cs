/*
 * Emits graphics-state commands to a NameTableBuilder and mirrors each written value in a
 * GraphicsStateData, so a setter can skip output when the value matches what was last written.
 * SaveState and RestoreState pair an output token with a push or pop of that state, which keeps
 * the cache in step with the output. A color with alpha below full opacity creates a
 * TransparencyState through the context's resource factory, registers it in the resource registry
 * and refers to it by its cached name. The state's matrix also drives TransformRectangle and
 * TransformPoint.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

internal sealed class PaintStateWriter
{
	[Tracked]
	private ElementContext2 context;

	/// <summary>
	/// Every cached setter compares against this mirror, so anything written to the builder without
	/// going through this class leaves it stale.
	/// </summary>
	private GraphicsStateData state;

	[Tracked]
	private ResourceRegistry resources;

	/// <summary>
	/// Saved states, newest on top; each restore needs an earlier save, since popping an empty
	/// Stack throws InvalidOperationException.
	/// </summary>
	private Stack stateStack = new Stack();

	private PaintStateWriter()
	{
	}

	internal PaintStateWriter(ElementContext2 context, ResourceRegistry resources)
	{
		this.context = context;
		this.resources = resources;
		state = new GraphicsStateData();
	}

	/// <summary>
	/// Writes nothing and leaves the saved-state stack alone; the next setters compare against the
	/// fresh state's values.
	/// </summary>
	internal void ResetState()
	{
		state = new GraphicsStateData();
	}

	internal void SaveState(NameTableBuilder writer)
	{
		writer.WriteLine(StringPool.Lookup(-187831547));
		stateStack.Push(state.Clone());
	}

	internal void RestoreState(NameTableBuilder writer)
	{
		writer.WriteLine(StringPool.Lookup(-187831539));
		// The popped state becomes current, so values changed since the save are written again
		// when next requested.
		state = stateStack.Pop() as GraphicsStateData;
	}

	internal void ApplyMatrix(Matrix matrix, NameTableBuilder writer)
	{
		ApplyMatrixAt(matrix, writer, 6);
	}

	/// <summary>
	/// Passes precision through (ApplyMatrix uses 6) and multiplies the state's matrix by the new
	/// one; Matrix.Multiply's default prepend order applies the new matrix before the ones already
	/// accumulated.
	/// </summary>
	internal void ApplyMatrixAt(Matrix matrix, NameTableBuilder writer, int precision)
	{
		writer.Write(matrix, StringPool.Lookup(-187847069), precision);
		state.GetMatrix().Multiply(matrix);
	}

	internal void WritePath(ShapeElement4 path, NameTableBuilder writer)
	{
		if (path.GetItems().Count > 0)
		{
			// In compact mode, a path made of one collection holding one four-point BezierCurve
			// that IsRectangle accepts is written as its first point plus width and height,
			// followed by two pooled tokens, instead of walking every segment.
			if (context.GetSettings().GetPathMode() == PathOutputMode.Compact && path.GetItems().Count == 1)
			{
				PathCollection collection = (PathCollection)path.GetItems()[0];
				if (collection.GetItems().Count == 1 && collection.GetItems()[0] is BezierCurve)
				{
					ArrayList points = ((BezierCurve)collection.GetItems()[0]).GetPoints();
					float width = 0f;
					float height = 0f;
					if (IsRectangle(points, out width, out height))
					{
						StringBuilder sb = new StringBuilder(64);
						PointWriter.Append((PointF)points[0], sb);
						sb.Append(' ');
						PointWriter.Append(new PointF(width, height), sb);
						sb.Append(StringPool.Lookup(-187831531));
						writer.Write(sb.ToString());
						writer.WriteLine(StringPool.Lookup(-187831522));
						return;
					}
				}
			}
			// General case: the visitor writes each segment, and the closing token depends on
			// whether the fill mode is Alternate.
			PathVisitor visitor = new PathVisitor((RenderContext4)null, writer, true);
			path.Accept(visitor);
			writer.WriteLine(path.GetFillMode() == FillMode.Alternate ? StringPool.Lookup(-187831308) : StringPool.Lookup(-187831326));
		}
	}

	/// <summary>
	/// Takes second as the point along the top edge from first and fourth as the point below first,
	/// with a 0.01 tolerance per coordinate. For (0,0),(10,0),(10,5),(0,5): width 10 matches |10-0|
	/// and height 5 matches |0-5|, so it returns true. When a later check fails, width can stay set
	/// even though the result is false.
	/// </summary>
	private bool IsRectangle(ArrayList points, out float width, out float height)
	{
		width = 0f;
		height = 0f;
		if (points.Count == 4)
		{
			PointF first = (PointF)points[0];
			PointF second = (PointF)points[1];
			PointF third = (PointF)points[2];
			PointF fourth = (PointF)points[3];
			if (Math.Abs(first.X - fourth.X) < 0.01 && Math.Abs(first.Y - second.Y) < 0.01)
			{
				width = Math.Abs(first.X - second.X);
				if (Math.Abs(width - Math.Abs(third.X - fourth.X)) < 0.01)
				{
					height = Math.Abs(first.Y - fourth.Y);
					if (Math.Abs(height - Math.Abs(second.Y - third.Y)) < 0.01)
					{
						return true;
					}
				}
			}
			return false;
		}
		return false;
	}

	internal void WritePaint(StorageKind colorSpace, bool fill, NameTableBuilder writer)
	{
		if (fill)
		{
			if (colorSpace == state.GetFillColorSpace())
			{
				return;
			}
			state.SetFillColorSpace(colorSpace);
		}
		else
		{
			if (colorSpace == state.GetStrokeColorSpace())
			{
				return;
			}
			state.SetStrokeColorSpace(colorSpace);
		}
		StringBuilder stringBuilder = new StringBuilder(32);
		stringBuilder.Append('/');
		stringBuilder.Append(colorSpace.GetName());
		stringBuilder.Append(fill ? StringPool.Lookup(-187831357) : StringPool.Lookup(-187831303));
		writer.WriteLine(stringBuilder.ToString());
	}

	/// <summary>
	/// Skips output only when this side is already in the default space with the same ARGB value.
	/// Otherwise it switches the side to the default space, records the color, settles transparency
	/// and then writes the components and a side token.
	/// </summary>
	internal void WriteColor(Color color, bool fill, NameTableBuilder writer)
	{
		if (fill)
		{
			if (state.GetFillColorSpace() == StorageKind.GetDefault() && color.ToArgb() == state.GetFillColor().ToArgb())
			{
				return;
			}
			state.SetFillColorSpace(StorageKind.GetDefault());
			state.SetFillColor(color);
		}
		else
		{
			if (state.GetStrokeColorSpace() == StorageKind.GetDefault() && color.ToArgb() == state.GetStrokeColor().ToArgb())
			{
				return;
			}
			state.SetStrokeColorSpace(StorageKind.GetDefault());
			state.SetStrokeColor(color);
		}
		// Alpha below 255 sets this side to A/255 (128 gives about 0.502). The emitted state
		// carries both sides' current alphas, so the other side's alpha is kept.
		if (color.A < byte.MaxValue)
		{
			TransparencyState transparency = context.GetResourceFactory().CreateTransparencyState();
			resources.Add(transparency);
			float alpha = (float)color.A / 255f;
			if (fill)
			{
				state.SetFillAlpha(alpha);
			}
			else
			{
				state.SetStrokeAlpha(alpha);
			}
			transparency.SetFillAlpha(state.GetFillAlpha());
			transparency.SetStrokeAlpha(state.GetStrokeAlpha());
			WriteTransparency(transparency, writer);
		}
		else if (HasTransparency())
		{
			// An opaque color while some alpha is still below 1 resets only this side to 1 and
			// emits a state with that change. With no pending transparency, nothing extra is
			// written.
			TransparencyState opaque = context.GetResourceFactory().CreateTransparencyState();
			resources.Add(opaque);
			if (fill)
			{
				state.SetFillAlpha(1f);
			}
			else
			{
				state.SetStrokeAlpha(1f);
			}
			opaque.SetFillAlpha(state.GetFillAlpha());
			opaque.SetStrokeAlpha(state.GetStrokeAlpha());
			WriteTransparency(opaque, writer);
		}
		StringBuilder stringBuilder = new StringBuilder(64);
		PointWriter.Append(color, stringBuilder);
		stringBuilder.Append(fill ? StringPool.Lookup(-187831329) : StringPool.Lookup(-187831339));
		writer.WriteLine(stringBuilder.ToString());
	}

	internal void WriteLineWidth(float width, NameTableBuilder writer)
	{
		if (width == state.GetLineWidth())
		{
			return;
		}
		state.SetLineWidth(width);
		StringBuilder stringBuilder = new StringBuilder(16);
		PointWriter.Append(width, stringBuilder);
		stringBuilder.Append(StringPool.Lookup(-187831391));
		writer.WriteLine(stringBuilder.ToString());
	}

	internal void WriteFont(FontResource font, float size, NameTableBuilder writer)
	{
		if (font == state.GetFont() && size == state.GetFontSize())
		{
			return;
		}
		state.SetFont(font);
		state.SetFontSize(size);
		StringBuilder stringBuilder = new StringBuilder(64);
		stringBuilder.Append('/');
		stringBuilder.Append(font.GetCachedName());
		stringBuilder.Append(' ');
		PointWriter.Append(size, stringBuilder);
		stringBuilder.Append(StringPool.Lookup(-187831381));
		writer.WriteLine(stringBuilder.ToString());
	}

	internal void WriteFontStyle(int style, NameTableBuilder writer)
	{
		if (style == state.GetFontStyle())
		{
			return;
		}
		state.SetFontStyle(style);
		writer.WriteLine(style.ToString() + StringPool.Lookup(-187831363));
	}

	/// <summary>
	/// Unlike the other setters, this writes every time and neither compares against nor updates
	/// the cached state.
	/// </summary>
	internal void WriteNumber(float value, NameTableBuilder writer)
	{
		StringBuilder stringBuilder = new StringBuilder(16);
		PointWriter.Append(value, stringBuilder);
		stringBuilder.Append(StringPool.Lookup(-187831417));
		writer.WriteLine(stringBuilder.ToString());
	}

	internal void WriteFlatness(float value, NameTableBuilder writer)
	{
		if (value == state.GetFlatness())
		{
			return;
		}
		state.SetFlatness(value);
		StringBuilder stringBuilder = new StringBuilder(16);
		PointWriter.Append(value, stringBuilder);
		stringBuilder.Append(StringPool.Lookup(-187831415));
		writer.WriteLine(stringBuilder.ToString());
	}

	internal void WriteLineCap(int cap, NameTableBuilder writer)
	{
		if (cap == state.GetLineCap())
		{
			return;
		}
		state.SetLineCap(cap);
		writer.WriteLine(cap.ToString() + StringPool.Lookup(-187831408));
	}

	internal void WriteLineJoin(int join, NameTableBuilder writer)
	{
		if (join == state.GetLineJoin())
		{
			return;
		}
		state.SetLineJoin(join);
		writer.WriteLine(join.ToString() + StringPool.Lookup(-187831397));
	}

	internal void WriteDashOffset(float offset, NameTableBuilder writer)
	{
		if (offset == state.GetDashOffset())
		{
			return;
		}
		state.SetDashOffset(offset);
		StringBuilder stringBuilder = new StringBuilder(16);
		PointWriter.Append(offset, stringBuilder);
		stringBuilder.Append(StringPool.Lookup(-187831710));
		writer.WriteLine(stringBuilder.ToString());
	}

	/// <summary>
	/// Also uncached, and the phase here is not stored in the state's dash offset.
	/// </summary>
	internal void WriteDashPattern(float[] pattern, float phase, NameTableBuilder writer)
	{
		StringBuilder stringBuilder = new StringBuilder(64);
		PointWriter.Append(pattern, stringBuilder);
		stringBuilder.Append(' ');
		PointWriter.Append(phase, stringBuilder);
		stringBuilder.Append(StringPool.Lookup(-187831691));
		writer.WriteLine(stringBuilder.ToString());
	}

	private void WriteTransparency(TransparencyState transparency, NameTableBuilder writer)
	{
		if (transparency.SameAlphaAs(state.GetTransparency()))
		{
			return;
		}
		state.SetTransparency(transparency);
		writer.WriteLine(StringPool.Lookup(-187744852) + transparency.GetCachedName() + StringPool.Lookup(-187832262));
	}

	/// <summary>
	/// Maps only the top-left and bottom-right corners and rebuilds the rectangle from their
	/// minimums and absolute differences, so flips still give positive sizes. With a scale of
	/// (2,-1), (0,0,10,5) maps to (0,0) and (20,-5), giving X 0, Y -5, width 20, height 5.
	/// </summary>
	internal RectangleF TransformRectangle(RectangleF rectangle)
	{
		PointF[] p = new PointF[2];
		p[0] = new PointF(rectangle.Left, rectangle.Top);
		p[1] = new PointF(rectangle.Right, rectangle.Bottom);
		state.GetMatrix().TransformPoints(p);
		return new RectangleF
		{
			X = Math.Min(p[0].X, p[1].X),
			Y = Math.Min(p[0].Y, p[1].Y),
			Width = Math.Abs(p[0].X - p[1].X),
			Height = Math.Abs(p[0].Y - p[1].Y)
		};
	}

	internal PointF TransformPoint(PointF point)
	{
		PointF[] p = new PointF[1] { point };
		state.GetMatrix().TransformPoints(p);
		return p[0];
	}

	internal GraphicsStateData GetState()
	{
		return state;
	}

	internal bool HasTransparency()
	{
		if (state.GetStrokeAlpha() < 1f)
		{
			return true;
		}
		return state.GetFillAlpha() < 1f;
	}
}
