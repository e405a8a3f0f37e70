/// <summary>
/// Image header record with plain size, offset, depth and bounds fields, plus a check that ties the
/// inherited flags to the link value.
/// </summary>
internal sealed class ImageHeader2 : DimensionStyleData
{
    private short sizeX;
    private short sizeY;
    private short offsetX;
    private short offsetY;
    private short depth;
    private ImageBlock bounds;

    internal short GetSizeX()
    {
        return this.sizeX;
    }
    internal void SetSizeX(short value)
    {
        this.sizeX = value;
    }
    internal short GetSizeY()
    {
        return this.sizeY;
    }
    internal void SetSizeY(short value)
    {
        this.sizeY = value;
    }
    internal short GetOffsetX()
    {
        return this.offsetX;
    }
    internal void SetOffsetX(short value)
    {
        this.offsetX = value;
    }
    internal short GetOffsetY()
    {
        return this.offsetY;
    }
    internal void SetOffsetY(short value)
    {
        this.offsetY = value;
    }
    internal short GetDepth()
    {
        return this.depth;
    }
    internal void SetDepth(short value)
    {
        this.depth = value;
    }
    internal ImageBlock GetBounds()
    {
        return this.bounds;
    }
    internal void SetBounds(ImageBlock value)
    {
        this.bounds = value;
    }
    internal bool HasInvalidSignature()
    {
        ulong flags = GetFlags();
        // Takes the high byte of the low 16 bits of the link and adds 3. For link 0x0512, 0x0512
        // >> 8 = 5 and 5 + 3 = 8, so flags of 8 return false. Flags above long.MaxValue turn
        // negative in the cast and never match.
        return (long)flags != ((ushort)GetLink() >> 8) + 3;
    }
}
