/*
 * Turns a string into one DrawingShape for each drawable character, placed along a baseline using
 * the font's advance widths. LayoutText walks the runs of LayoutSourceAdapter and swaps in a
 * fallback font from the factory when a run needs one. It builds each glyph's transform from the
 * pen position, optional vertical rotation, justification spacing and synthetic italic skew. The
 * stroke and fill given at construction are applied to every glyph. BuildFromShape wraps this for
 * a shape node and then applies the node's transform.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TextPathBuilder
{
	private static readonly BoundsCalculator boundsCalculator = new BoundsCalculator();
	private readonly FontBase font;
	private readonly IFontFactory fontFactory;
	private NodeWriter2 stroke;
	private FillSource2 fill;
	internal TextPathBuilder(FontBase d, NodeWriter2 e, FillSource2 x, IFontFactory y, ILogSink @as)
	{
		this.font = d;
		this.fontFactory = y;
		this.SetStyle(e, x);
	}
	internal static DrawingShape[] BuildFromShape(ShapeNode2 d, IFontFactory e, ILogSink x, bool y)
	{
		// An empty stroke or fill color becomes a null style. Text is laid out with scale 1, left
		// alignment and a zero justify range.
		TextPathBuilder @in = new TextPathBuilder(d.GetFont(), d.GetStrokeColor().IsEmpty() ? null : new NodeWriter2(d.GetStrokeColor()), d.GetFillColor().IsEmpty() ? null : new SolidFill(d.GetFillColor()), e, x);
		DrawingShape[] @as = @in.LayoutText(d.GetText(), d.GetPosition(), 1f, ZenbeMex.Drawing.TextPathAlignment.Left, 0f, 0f, y, true, false, true);
		for (int by = 0; by < @as.Length; by++)
		{
			DrawingShape @do = @as[by].GetShape();
			if (d.GetTransform() != null)
			{
				@do.ApplyTransform(d.GetTransform());
			}
		}
		return @as;
	}
	internal DrawingShape[] LayoutText(string d, PointF e, float x, ZenbeMex.Drawing.TextPathAlignment y, float @as, float by, bool @do, bool em, bool id, bool @if)
	{
		float to = e.X;
		// Counts the characters removed when the looked-up separator string is deleted.
		int separatorCount = d.Length - d.Replace(StringTable2.Lookup(-2076895500), string.Empty).Length;
		int @get = GetGapCount(d.Length, separatorCount, y);
		// Extra space added per gap: LetterJustify over "abc" with @as = 0 and by = 30 gives 2
		// gaps, so 15 is added after each character.
		float let = @get > 0 ? (by - @as) / @get : 0f;
		List<DrawingShape> @int = new List<DrawingShape>();
		int dpi = 1;
		LayoutSourceAdapter @is = new LayoutSourceAdapter(d, this.font);
		while (@is.MoveNext())
		{
			FontBase @in = this.font;
			if (@is.IsFallbackRequired())
			{
				// The fallback font is chosen from the run's first character only; if none is
				// found, the base font is kept.
				FontMatch key = this.fontFactory.FindFont(this.font.GetFontMatch(), (int)@is.GetText()[0], true);
				@in = key != null ? new FontBase(this.font.GetSize(), this.font.GetStyle(), key) : this.font;
			}
			int x_index = 0;
			GlyphSetShaper shaper = new GlyphSetShaper(@in, @is.GetText(), em, @do);
			// Extra offset per preceding character, counted across all runs: x = 1 gives 0, and x
			// = 1.2 gives 3, so the third character moves by 6.
			float @not = (x - 1f) * 15f;
			while (x_index < @is.GetText().Length)
			{
				char @and = @is.GetText()[x_index];
				float ill = @in.GetAdvanceWidth((int)@and);
				if (IsDrawable(@and))
				{
					DrawingShape on = new DrawingShape(shaper.GetGlyphAt((int)@and));
					TransformMatrix @or = new TransformMatrix();
					// Vertical mode rotates each glyph by −90 degrees about the center of its
					// advance-by-size box, centers it in a size-wide cell and advances by the font
					// size.
					if (id)
					{
						@or.Translate(-ill * 0.5f, -@in.GetSize() * 0.5f, MatrixOrder.Append);
						@or.Rotate(-90f, MatrixOrder.Append);
						@or.Translate(ill * 0.5f, @in.GetSize() * 0.5f, MatrixOrder.Append);
					}
					float offset = id ? (@in.GetSize() - ill) * 0.5f : 0f;
					// Unless @if is set, Y is moved down by size minus descent to reach the
					// baseline.
					@or.Translate(to + @not * (dpi - 1) + offset, e.Y + (@if ? 0f : @in.GetSize() - @in.GetDescent()), MatrixOrder.Append);
					if (@in.IsSyntheticItalic())
					{
						// Prepended, so the skew happens in glyph space before placement.
						@or.Multiply(CreateItalicSkew(on), MatrixOrder.Prepend);
					}
					on.ApplyTransform(@or);
					on.SetStroke(this.stroke);
					on.SetFill(this.fill);
					@int.Add(on);
				}
				// Non-drawable characters still advance the pen and the character count.
				dpi++;
				to += id ? @in.GetSize() : ill;
				if (y == ZenbeMex.Drawing.TextPathAlignment.WordJustify && (separatorCount == 0 || @and == ' ') || y == ZenbeMex.Drawing.TextPathAlignment.LetterJustify)
				{
					to += let;
				}
				x_index++;
			}
		}
		return @int.ToArray();
	}
	/// <summary>
	/// Rejects two specific code points, the categories from SpaceSeparator through PrivateUse
	/// (separators, control, format, surrogate and private use), modifier symbols and unassigned
	/// characters.
	/// </summary>
	private static bool IsDrawable(char d)
	{
		if (d == 182 || d == 8729)
		{
			return false;
		}
		System.Globalization.UnicodeCategory e = char.GetUnicodeCategory(d);
		if ((e >= System.Globalization.UnicodeCategory.SpaceSeparator && e <= System.Globalization.UnicodeCategory.PrivateUse) || e == System.Globalization.UnicodeCategory.ModifierSymbol || e == System.Globalization.UnicodeCategory.OtherNotAssigned)
		{
			return false;
		}
		return true;
	}
	private void SetStyle(NodeWriter2 d, FillSource2 e)
	{
		this.stroke = d;
		this.fill = e;
	}
	/// <summary>
	/// Shears about the center of the glyph's bounds: move the center to the origin, apply the
	/// constant as the X-by-Y shear factor, then move back.
	/// </summary>
	private static TransformMatrix CreateItalicSkew(DrawingShape d)
	{
		RectangleF e = boundsCalculator.GetBounds(d);
		TransformMatrix x = new TransformMatrix();
		x.Translate(-e.Width / 2f, -e.Height / 2f, MatrixOrder.Append);
		float skew = -0.34906584f;
		x.Multiply(new TransformMatrix(1f, 0f, skew, 1f, 0f, 0f), MatrixOrder.Append);
		x.Translate(e.Width / 2f, e.Height / 2f, MatrixOrder.Append);
		return x;
	}
	/// <summary>
	/// WordJustify uses the separator count, or length − 1 when there are no separators;
	/// LetterJustify uses length − 1; every other alignment gives 0.
	/// </summary>
	private static int GetGapCount(int d, int e, ZenbeMex.Drawing.TextPathAlignment x)
	{
		int y = 0;
		if (x == ZenbeMex.Drawing.TextPathAlignment.WordJustify)
		{
			y = e;
		}
		if (x == ZenbeMex.Drawing.TextPathAlignment.LetterJustify || x == ZenbeMex.Drawing.TextPathAlignment.WordJustify && y == 0)
		{
			y = d - 1;
		}
		return y;
	}
}
