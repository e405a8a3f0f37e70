/*
 * Keeps a RectangleF bounds and exposes the inherited style bits as a BlendMode4 kind, casting in
 * both directions.
 */
using ZenviNor;

internal sealed class ImageBoundsRecord : StyledFlagsBase
{
    private RectangleF bounds;

    public BlendMode4 GetKind()
    {
        return (BlendMode4)GetStyleBits();
    }

    public void SetKind(BlendMode4 value)
    {
        SetStyleBits((byte)value);
    }

    public RectangleF GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }
}
