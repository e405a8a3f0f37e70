/// <summary>
/// Keeps a byte array with a width and height behind plain get and set overrides of RasterSurface2,
/// with no checks between them; IsReady always returns false and GetFormat always returns 255,
/// whatever data is stored.
/// </summary>
internal sealed class BufferSegment2 : RasterSurface2
{
    private byte[] data;
    private int width;
    private int height;

    public override bool IsReady()
    {
        return false;
    }

    public override int GetWidth()
    {
        return this.width;
    }

    public override void SetWidth(int value)
    {
        this.width = value;
    }

    public override int GetHeight()
    {
        return this.height;
    }

    public override void SetHeight(int value)
    {
        this.height = value;
    }

    public override byte[] GetData()
    {
        return this.data;
    }

    public override void SetData(byte[] value)
    {
        this.data = value;
    }

    public override byte GetFormat()
    {
        return 255;
    }
}
