/*
 * Represents one code point as a shape node, passing the code point's string form and 0.0f to the
 * base and looking up its glyph entry once in the constructor.
 */
using System.Drawing;

internal sealed class GlyphSlot : ShapeNode2
{
    private readonly int index;
    private readonly GlyphEntry glyphInfo;

    public GlyphSlot(FontBase font, ColorValue2 primaryColor, ColorValue2 secondaryColor, int codePoint, PointF offset)
        : base(font, primaryColor, secondaryColor, offset, UnicodeHelper2.CodePointToString(codePoint), 0.0f)
    {
        index = codePoint;
        glyphInfo = font.cfvr().adbx().bhkp(codePoint);
    }

    public int GetIndex()
    {
        return index;
    }

    public GlyphEntry GetGlyphInfo()
    {
        return glyphInfo;
    }
}
