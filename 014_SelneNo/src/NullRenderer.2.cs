/// <summary>
/// A glyph-bounds object with null input and a zero character whose Process does nothing.
/// </summary>
internal sealed class NullRenderer : GlyphRunBounds
{
    public NullRenderer()
        : base(null, '\0')
    {
    }

    public override void Process(LoadContext2 context)
    {
    }
}
