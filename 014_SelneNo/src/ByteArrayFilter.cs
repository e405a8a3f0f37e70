/// <summary>
/// Passes bytes through unchanged and sizes data as image width times height times StripSize plus
/// three.
/// </summary>
internal sealed class ByteArrayFilter : RasterLayout, IByteTransform
{
    public byte[] Transform(byte[] data)
    {
        return data;
    }

    public int GetInt32Value()
    {
        return 1 + StripSize + 2;
    }

    public long GetInt64Value()
    {
        return ImageWidth * ImageHeight * GetInt32Value();
    }
}
