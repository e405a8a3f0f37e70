/*
 * Lays out and measures text one glyph at a time. Subclasses supply CreateElement, and CreateAll
 * lazily yields one glyph per character of the formatted text. Layout applies the text transform
 * anchored at the previous point, processes each glyph, and then moves the current point based on
 * the run's start and end. MeasureText either sums glyph widths or asks the font.
 */
using System.Collections.Generic;
using System.Drawing;

internal abstract partial class TextRunLayout : ITokenFactory
{
	protected abstract GlyphRunBounds CreateElement(string glyph, ContextReference settings, LoadContext2 context);

	protected TextRunLayout()
	{
	}

	public SizeF MeasureText(string text, LoadContext2 context)
	{
		SizeF result = default(SizeF);
		ContextReference settings = context.GetCurrentNode().TextSettings;
		// In sizing mode 1 the width is the sum of glyph right edges scaled by the transform's X
		// scale. For example, rights of 0.5 and 0.6 with scale 12 give 13.2, and the height stays
		// zero.
		if (settings.GetSizingMode() == 1)
		{
			ImageDataLoader loader = context.GetOwner();
			loader.Mark(StringTable.GetString(1522695720));
			foreach (GlyphRunBounds item in CreateAll(new TextHeightAdjuster(text, context)))
			{
				settings.SetCurrentGlyph(item);
				result.Width += item.GetRight();
			}
			loader.Mark(StringTable.GetString(1522695708));
			result.Width *= AffineMatrixUtils.GetScaleX(settings.GetTransform());
		}
		else
		{
			TextFont font = settings.GetFont();
			if (settings.GetSizingMode() == 1)
			{
				font.SetSize(font.GetSize() * 1000f);
			}
			result = font.MeasureString(text);
		}
		return result;
	}

	public virtual void Layout(ShapeLayoutBase layout)
	{
		LoadContext2 context = layout.GetContext();
		ImageDataLoader loader = context.GetOwner();
		loader.Mark(StringTable.GetString(1522695720));
		GraphicsState state = context.GetCurrentNode();
		ContextReference settings = state.TextSettings;
		Transform2D transform = settings.GetTransform();
		PointF? point = state.GetPreviousPoint();
		// This requires a previous point, because .Value on an empty nullable throws
		// InvalidOperationException.
		PointF origin = point.Value;
		transform = new Transform2D(transform.ScaleX, transform.ShearY, transform.ShearX, transform.ScaleY, origin.X, origin.Y);
		state.Multiply(transform);
		IEnumerable<GlyphRunBounds> glyphs = CreateAll(layout);
		int index = 0;
		// Because CreateAll is lazy, each glyph is built inside this loop, after the transform is
		// applied and after the previous glyph is processed.
		foreach (GlyphRunBounds item in glyphs)
		{
			settings.SetCurrentGlyph(item);
			item.Process(context);
			layout.Apply(index++, item);
		}
		point = context.GetCurrentNode().GetPreviousPoint();
		PointF start = point.Value;
		loader.Mark(StringTable.GetString(1522695708));
		GraphicsState current = context.GetCurrentNode();
		point = current.GetLastPoint();
		PointF end = point.Value;
		// Only the start point is scaled by the transform; the end point is used unchanged.
		float x = end.X - start.X * transform.ScaleX;
		float y = end.Y - start.Y * transform.ScaleY;
		current.MoveTo(x, y);
	}

	public virtual GlyphRunBounds Create(char letter, ContextReference settings, LoadContext2 context)
	{
		return CreateElement(GetGlyphName(letter, settings), settings, context);
	}

	public GlyphRunBounds Create(char letter, LoadContext2 context)
	{
		return Create(letter, context.GetCurrentNode().TextSettings, context);
	}

	protected GlyphRunBounds LayoutGlyph(string glyph, LoadContext2 context)
	{
		return CreateElement(glyph, context.GetCurrentNode().TextSettings, context);
	}

	public virtual IEnumerable<GlyphRunBounds> CreateAll(ShapeLayoutBase layout)
	{
		string text = layout.GetFormattedText();
		for (int i = 0; i < text.Length; i++)
		{
			char letter = text[i];
			yield return Create(letter, layout.GetContext());
		}
	}
}
