/*
 * Abstract PostScript glyph factory: each character of a text is mapped to a name and turned into
 * a BoundedText by the subclass's ResolveGlyph. Measuring a type 1 font builds the glyphs between
 * two interpreter calls, registers each with the font and scales the summed widths; other fonts
 * are measured by FontSpec. ArrangeGlyphs places the font matrix at the current start point, then
 * visits and shows each glyph with its index and moves the current point afterwards.
 */
using System.Collections.Generic;
using System.Drawing;

internal abstract partial class FieldFactory : IGlyphFactory
{
	public SizeF MeasureString(string text, PostScriptContext context)
	{
		SizeF result = default(SizeF);
		FontSpec2 font = context.PsState.Font;
		PostScriptParser interpreter;
		if (font.FontType_ == 1)
		{
			interpreter = context.Interpreter;
			interpreter.bgtj(StringDecoder.DecodeString(312942995));
			IEnumerable<BoundedText> enumerable = GetGlyphs(new ValueToken(text, context));
			foreach (BoundedText item in enumerable)
			{
				font.AddEntry(item);
				// Only the width grows, from each glyph's right edge; the height stays 0. Right
				// edges 3 and 5 with an X scale of 2 give a width of 16.
				result.Width += item.GetRight();
			}
			interpreter.bgtj(StringDecoder.DecodeString(312943015));
			result.Width *= MatrixUtil.GetScaleX(font.Matrix);
			return result;
		}
		FontSpec fontSpec = font.GetFont();
		result = fontSpec.akku(text);
		return result;
	}

	public virtual void ArrangeGlyphs(TextOperatorBase operation)
	{
		PostScriptContext env = operation.GetContext();
		PostScriptParser interpreter = env.Interpreter;
		interpreter.bgtj(StringDecoder.DecodeString(312942995));
		GraphicsState5 psState = env.PsState;
		FontSpec2 font = psState.Font;
		TransformMatrix matrix = font.Matrix;
		// Keeps the font's scale and rotation but replaces its translation with the current start
		// point.
		matrix = new TransformMatrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, psState.GetStartPoint().Value.X, psState.GetStartPoint().Value.Y);
		psState.Transform(matrix);
		IEnumerable<BoundedText> enumerable = GetGlyphs(operation);
		int num = 0;
		// GetGlyphs yields lazily, so each glyph is created only as the loop advances, interleaved
		// with AddEntry, Visit and ShowText.
		foreach (BoundedText item in enumerable)
		{
			font.AddEntry(item);
			item.Visit(env);
			operation.ShowText(num++, item);
		}
		// The start point is read before the second interpreter call; the final point then becomes
		// the last point minus the start point scaled by M11 and M22.
		PointF value = env.PsState.GetStartPoint().Value;
		interpreter.bgtj(StringDecoder.DecodeString(312943015));
		GraphicsState5 psState2 = env.PsState;
		PointF value2 = psState2.GetLastPoint().Value;
		float x = value2.X - value.X * matrix.M11;
		float y = value2.Y - value.Y * matrix.M22;
		psState2.MoveTo(x, y);
	}

	protected abstract BoundedText ResolveGlyph(string name, FontSpec2 font, PostScriptContext context);

	/// <summary>
	/// The character is first mapped to a glyph name, which is then resolved in the given font.
	/// </summary>
	public virtual BoundedText CreateGlyph(char character, FontSpec2 font, PostScriptContext context)
	{
		return ResolveGlyph(__n4d3549dce163ba3110d5c358(character, font), font, context);
	}

	public BoundedText CreateGlyph(char character, PostScriptContext context)
	{
		return CreateGlyph(character, context.PsState.Font, context);
	}

	protected BoundedText ResolveGlyph(string name, PostScriptContext context)
	{
		return ResolveGlyph(name, context.PsState.Font, context);
	}

	/// <summary>
	/// Yields one glyph per character in text order, reading the context again for each one.
	/// </summary>
	public virtual IEnumerable<BoundedText> GetGlyphs(TextOperatorBase operation)
	{
		string text = operation.GetText();
		for (int i = 0; i < text.Length; i++)
		{
			char character = text[i];
			yield return CreateGlyph(character, operation.GetContext());
		}
	}
}
