/*
 * A glyph whose width is fixed when it is built: GetWidth ignores its pattern count and font size
 * and returns the stored float, and Clone copies that width along with the base glyph's index,
 * advance and offsets.
 */
using System.Diagnostics;
using ZenbeMex.Shaping;

internal sealed class FixedWidthGlyph : Glyph
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float advanceHeight;

    /// <summary>
    /// Both offsets default to 0.
    /// </summary>
    public FixedWidthGlyph(int gid, float advanceHeight, short advance)
        : this(gid, advanceHeight, advance, 0, 0)
    {
    }

    public FixedWidthGlyph(int gid, float advanceHeight, short advance, short advanceOffset, short ascenderOffset)
        : base(gid, advance, advanceOffset, ascenderOffset)
    {
        this.advanceHeight = advanceHeight;
    }

    public float StoredWidth()
    {
        return this.advanceHeight;
    }

    public override float GetWidth(int everyNPatterns, float fontSize)
    {
        return StoredWidth();
    }

    public override Glyph Clone()
    {
        return new FixedWidthGlyph(GlyphIndex, StoredWidth(), Advance, AdvanceOffset, AscenderOffset);
    }
}
