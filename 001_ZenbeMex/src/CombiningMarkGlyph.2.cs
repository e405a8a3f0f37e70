/*
 * Lays out one combining-mark character as a filled glyph outline, stretched toward a width given
 * through SetStrokeWidth. The constructor fixes the mark's stretch kind: some marks keep their
 * natural width, some are scaled along x to the full or half width, and some are handed to
 * ArrowGlyphStretcher. LayoutContent then moves the outline so its bounding box starts at the
 * origin and reports that box as the run's bounds.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class CombiningMarkGlyph : MathRun
{
	/// <summary>
	/// LayoutContent reads this value, so the width must be set before layout to take effect; it is
	/// zero until then.
	/// </summary>
	private float strokeWidth;

	private readonly char mark;

	private readonly StretchKind stretchKind;

	internal CombiningMarkGlyph(MathContext context, char mark, FontProperties font)
		: base(context, mark.ToString(), font)
	{
		this.mark = mark;
		stretchKind = GetStretchKind(this.mark);
	}

	protected override void LayoutContent()
	{
		DrawingShape glyph = CreateGlyphShape();
		GetCanvas().Add(glyph);
		switch (stretchKind)
		{
		case StretchKind.Full:
			ScaleToWidth(strokeWidth, glyph);
			break;
		case StretchKind.Half:
			ScaleToWidth(strokeWidth / 2f, glyph);
			break;
		case StretchKind.Arrow:
			ArrowGlyphStretcher.StretchTo(glyph, strokeWidth);
			break;
		}
		RectangleF bounds = GetMeasurer().GetBounds(glyph);
		TransformMatrix matrix = new TransformMatrix();
		matrix.Translate(-bounds.X, -bounds.Y, MatrixOrder.Append);
		glyph.Apply(matrix);
		SetBounds(new RectangleF(0f, 0f, bounds.Width, bounds.Height));
	}

	/// <summary>
	/// Scales only along x and leaves the height alone: bounds width 4 and target 10 give a scale
	/// of 2.5. Nothing changes when MathUtil.AreEqual finds the widths equal.
	/// </summary>
	private void ScaleToWidth(float width, DrawingShape glyph)
	{
		RectangleF bounds = GetMeasurer().GetBounds(glyph);
		if (MathUtil.AreEqual(bounds.Width, width))
		{
			return;
		}
		float scale = width / bounds.Width;
		TransformMatrix matrix = new TransformMatrix();
		matrix.Scale(scale, 1f, MatrixOrder.Append);
		glyph.Apply(matrix);
	}

	private DrawingShape CreateGlyphShape()
	{
		GlyphSetShaper shaper = new GlyphSetShaper(GetFontCache(), GetFontProperties().GetFontData(), new string(new char[] { mark }), false, false);
		DrawingShape glyph = new DrawingShape(shaper.GetGlyphAt(mark));
		glyph.Apply(new SolidFill(GetColor()));
		return glyph;
	}

	internal void SetStrokeWidth(float width)
	{
		strokeWidth = width;
	}

	private static StretchKind GetStretchKind(char mark)
	{
		switch (mark)
		{
		case '\u0300':
		case '\u0301':
		case '\u0307':
		case '\u0308':
		case '\u20DB':
		case '\u20DC':
			return StretchKind.None;
		case '\u20D0':
		case '\u20D1':
		case '\u20D6':
		case '\u20D7':
		case '\u20E1':
			return StretchKind.Arrow;
		case '\u0302':
		case '\u0303':
		case '\u0306':
		case '\u030C':
			return StretchKind.Half;
		default:
			return StretchKind.Full;
		}
	}
}
