/*
 * Turns text into glyphs one character at a time, then measures or draws them with the font of the
 * current graphics state. For a font whose FontType_ is 1, MeasureString wraps its glyph loop in
 * two interpreter ywh calls, and Render always does, with each glyph passed to font.blgq first.
 * Other fonts are measured through blgv. Each char overload of CreateGlyph ends in the abstract
 * string version that subclasses supply.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

internal abstract partial class GlyphTextRenderer : RenderableBase
{
    protected abstract Glyph CreateGlyph(string text, GraphicsFont font, RenderContext context);

    public SizeF MeasureString(string text, RenderContext context)
    {
        SizeF size = default(SizeF);
        GraphicsFont font = context.PsState.Font;
        // Summed afyy widths are multiplied by the bzgj value of the font matrix, and Height stays
        // zero on this path.
        if (font.FontType_ == 1)
        {
            CommandInterpreter interpreter = context.Interpreter;
            interpreter.ywh(ColorModelKeys.addk(645576323));
            foreach (Glyph glyph in
                     GetGlyphs(new StringTextRun(text, context)))
            {
                font.blgq(glyph);
                size.Width += glyph.afyy();
            }

            interpreter.ywh(ColorModelKeys.addk(645576383));
            size.Width *= MatrixHelper.bzgj(font.Matrix);
        }
        else
        {
            TextMeasure measure = font.blgv();
            if (font.FontType_ == 1)
            {
                measure.SizePoints *= 1000f;
            }

            size = measure.bjfi(text);
        }

        return size;
    }

    public virtual void Render(SourceDocument document)
    {
        RenderContext context = document.wnh();
        CommandInterpreter interpreter = context.Interpreter;
        interpreter.ywh(ColorModelKeys.addk(645576323));
        GraphicsState state = context.PsState;
        GraphicsFont font = state.Font;
        TransformMatrix matrix = font.Matrix;
        PointF origin = state.ashf().Value;
        // Keeps the font matrix's linear part and replaces its translation with the point from
        // ashf, so glyphs are placed from there.
        matrix = new TransformMatrix(matrix.M11,
            matrix.M12, matrix.M21,
            matrix.M22, origin.X,
            origin.Y);
        state.ashq(matrix);
        var num = 0;
        foreach (Glyph glyph in GetGlyphs(document))
        {
            font.blgq(glyph);
            glyph.__nd5f73000b7710c4c95f22dee(context);
            // Each glyph goes back to the document with its zero-based position in the run.
            document.wnn(num++, glyph);
        }

        var endPoint = context.PsState.ashf().Value;
        interpreter.ywh(ColorModelKeys.addk(645576383));
        GraphicsState finalState = context.PsState;
        var currentPoint = finalState.ashd().Value;
        // The offset is the ashd point minus the earlier ashf point scaled by the matrix diagonal,
        // so M11 2, end X 3 and current X 10 give offsetX 10 - 3*2 = 4.
        var offsetX =
            currentPoint.X - endPoint.X *
            matrix.M11;
        var offsetY =
            currentPoint.Y - endPoint.Y *
            matrix.M22;
        finalState.asii(
            offsetX,
            offsetY);
    }

    public virtual Glyph CreateGlyph(char character, GraphicsFont font, RenderContext context)
    {
        return CreateGlyph(__n9dc29c88c3ded5a36611966f(character, font), font, context);
    }

    public Glyph CreateGlyph(char character, RenderContext context)
    {
        return CreateGlyph(character, context.PsState.Font, context);
    }

    protected Glyph CreateGlyph(string text, RenderContext context)
    {
        return CreateGlyph(text, context.PsState.Font, context);
    }

    /// <summary>
    /// Yields lazily, so CreateGlyph runs for a character only when the caller iterates, and empty
    /// text yields nothing.
    /// </summary>
    public virtual IEnumerable<Glyph> GetGlyphs(SourceDocument document)
    {
        var text = document.wnf();
        for (var i = 0;
             i < text.Length;
             i++)
        {
            yield return CreateGlyph(text[i], document.wnh());
        }
    }
}
