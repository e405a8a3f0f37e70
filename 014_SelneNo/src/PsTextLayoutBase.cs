using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Lays out PostScript text one character glyph at a time.
/// </summary>
internal abstract partial class PsTextLayoutBase : TextLayoutBase
{
    /// <summary>
    /// Resolves the glyph for the specified text in the specified font.
    /// </summary>
    protected abstract Glyph ResolveGlyph(string text, PsFont font, PsContext context);

    /// <summary>
    /// Measures the specified text in the current font.
    /// </summary>
    /// <param name="shape">the text</param>
    /// <param name="context">the context</param>
    /// <returns>the measured size</returns>
    public SizeF MeasureString(string shape, PsContext context)
    {
        var transformedSize = default(SizeF);
        var textGlyph = context.PsState.Font;

        // Only type 1 fonts are measured glyph by glyph; other fonts use their font metrics.
        if (textGlyph.FontType_ == 1)
        {
            var matrix = context.Interpreter;
            // Opens a bracketed operation that is closed after the glyph loop; both calls must
            // stay paired.
            matrix.AddOperationType(PsMessages.GetString(1509102833));

            var charGlyphs = EnumerateGlyphs(new StringGlyphSource(shape, context));
            foreach (var charGlyph in charGlyphs)
            {
                // Each glyph is prepared against the font before its advance width is read.
                textGlyph.PrepareToRendering(charGlyph);
                transformedSize.Width += charGlyph.GetAdvanceWidth();
            }

            matrix.AddOperationType(PsMessages.GetString(1509102789));

            // Advances are summed in glyph space and scaled once by the font matrix; the height
            // stays zero.
            transformedSize.Width *= MatrixHelper.CalculateScaleFactor(textGlyph.Matrix);
        }
        else
        {
            var fontMagick = textGlyph.GetFontMetrics();
            // Always false here because the outer branch already excluded type 1, so the size is
            // never scaled.
            if (textGlyph.FontType_ == 1)
                fontMagick.SizePoints *= 1000;

            transformedSize = fontMagick.MeasureString(shape);
        }

        return transformedSize;
    }

    /// <summary>
    /// Places the glyphs of the operand at the current point and moves the current point past them.
    /// </summary>
    /// <param name="operand">the text operand</param>
    public virtual void ArrangeGlyphs(TextOperand operand)
    {
        var context = operand.GetContext();
        var interpreter = context.Interpreter;
        interpreter.AddOperationType(PsMessages.GetString(1509102833));

        var state = context.PsState;
        var font = state.Font;
        var matrix = font.Matrix;
        var origin = state.GetOrigin();
        var start = origin.Value;

        // Keeps the font's scale and rotation but moves its translation to the current origin, so
        // glyphs are placed from there.
        matrix = new PsMatrix(matrix.M11, matrix.M12, matrix.M21, matrix.M22, start.X, start.Y);
        state.SetMatrix(matrix);

        var charGlyphs = EnumerateGlyphs(operand);
        var index = 0;
        foreach (var glyph in charGlyphs)
        {
            font.PrepareToRendering(glyph);
            glyph.Transform(context);
            // Glyphs are stored by character position in the operand text.
            operand.SetGlyph(index++, glyph);
        }

        // The origin after the loop is the point the glyph transforms advanced to.
        origin = context.PsState.GetOrigin();
        var end = origin.Value;
        interpreter.AddOperationType(PsMessages.GetString(1509102789));

        state = context.PsState;
        origin = state.GetCurrentPoint();
        var current = origin.Value;
        // Subtracts the end offset scaled by the matrix diagonal only; shear terms are not applied
        // to the move.
        var currentX = current.X - end.X * matrix.M11;
        var currentY = current.Y - end.Y * matrix.M22;
        state.MoveTo(currentX, currentY);
    }

    /// <summary>
    /// Resolves the glyph for a character in the specified font.
    /// </summary>
    public virtual Glyph ResolveCharGlyph(char ch, PsFont font, PsContext context)
    {
        return ResolveGlyph(GetGlyphName(ch, font), font, context);
    }

    /// <summary>
    /// Gets the glyph for a character in the current font.
    /// </summary>
    public Glyph GetCharGlyph(char ch, PsContext context)
    {
        return ResolveCharGlyph(ch, context.PsState.Font, context);
    }

    /// <summary>
    /// Gets the glyph for a text in the current font.
    /// </summary>
    protected Glyph GetStringGlyph(string text, PsContext context)
    {
        return ResolveGlyph(text, context.PsState.Font, context);
    }

    /// <summary>
    /// Enumerates the glyphs of the operand's characters.
    /// </summary>
    public virtual IEnumerable<Glyph> EnumerateGlyphs(TextOperand operand)
    {
        foreach (var ch in operand.GetText())
        {
            yield return GetCharGlyph(ch, operand.GetContext());
        }
    }
}
