/// <summary>
/// Holds an image's width, height, scale and pixel bytes behind plain getters and setters with no
/// checks; SetPixels keeps the array reference, so later changes to the array show here.
/// </summary>
internal sealed class ImageBlock2 : ArrayValueBase<byte[]>
{
    private uint width;

    private uint height;

    private double scale;

    private byte[] pixels;

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint a)
    {
        width = a;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint a)
    {
        height = a;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double a)
    {
        scale = a;
    }

    public byte[] GetPixels()
    {
        return pixels;
    }

    public void SetPixels(byte[] a)
    {
        pixels = a;
    }
}
