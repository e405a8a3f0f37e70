/// <summary>
/// Holds a pen, a font and a palette in protected fields, so subclasses can use them directly,
/// while callers read and replace each one through a get/set pair.
/// </summary>
internal abstract class CadTableBase
{
    protected RenderOptions6 _pen;
    protected ColorType3 _font;
    protected DecoderState2 _palette;

    public RenderOptions6 GetPen()
    {
        return this._pen;
    }

    public void SetPen(RenderOptions6 pen)
    {
        this._pen = pen;
    }

    public DecoderState2 GetPalette()
    {
        return this._palette;
    }

    public void SetPalette(DecoderState2 palette)
    {
        this._palette = palette;
    }

    public ColorType3 GetFont()
    {
        return this._font;
    }

    public void SetFont(ColorType3 font)
    {
        this._font = font;
    }
}
