/// <summary>
/// Holds two origin shorts, an extent and a Payload2 on top of an ElementBase2 built from parsed
/// state. HasExtendedCount compares ixy() with a value derived from ixz().
/// </summary>
internal sealed class PictureBounds : ElementBase2
{
    private short originX;
    private short originY;
    private short extent;
    private Payload2 bounds;

    internal PictureBounds(StateBase state)
        : base(state)
    {
    }

    internal short GetOriginX()
    {
        return this.originX;
    }

    internal void SetOriginX(short value)
    {
        this.originX = value;
    }

    internal short GetOriginY()
    {
        return this.originY;
    }

    internal void SetOriginY(short value)
    {
        this.originY = value;
    }

    internal short GetExtent()
    {
        return this.extent;
    }

    internal void SetExtent(short value)
    {
        this.extent = value;
    }

    internal Payload2 GetBounds()
    {
        return this.bounds;
    }

    internal void SetBounds(Payload2 value)
    {
        this.bounds = value;
    }

    internal bool HasExtendedCount()
    {
        // Casting to ushort before shifting avoids sign extension and takes the high byte of the
        // low 16 bits. For example, 0x0500 gives 5 + 3 = 8, so the result is false only when ixy()
        // is 8.
        return ixy() != ((ushort)ixz() >> 8) + 3;
    }
}
