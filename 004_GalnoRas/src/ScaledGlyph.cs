/// <summary>
/// Glyph that reports a fixed advance value.
/// </summary>
[LabelAttribute12("C++ Glyph implemented different way")]
internal sealed class ScaledGlyph : Segment
{
    private readonly float advance;

    /// <summary>
    /// Initializes a new instance of the <see cref="ScaledGlyph"/> class.
    /// </summary>
    public ScaledGlyph(int code, float advance, short boundingBox) : base(code, boundingBox, 0, 0)
    {
        this.advance = advance;
    }

    /// <summary>
    /// Both arguments are ignored; the advance given at construction is returned for any glyph
    /// index or scale.
    /// </summary>
    public override float ComputeRatio(int glyphIndex, float scale)
    {
        return this.advance;
    }
}
