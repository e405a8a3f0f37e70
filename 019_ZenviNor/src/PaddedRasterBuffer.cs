/// <summary>
/// One-byte-per-pixel raster whose rows are padded to a multiple of four bytes. The stride is the
/// width rounded up, so width 5 gives (5+3)&gt;&gt;2&lt;&lt;2 = 8, and a 5x2 buffer holds 16 bytes.
/// Pixels are addressed as y*stride+x. Clear fills with its first argument only, ReadPixel loads
/// the byte into the color's first component, and WriteRun stores the color's alpha.
/// </summary>
internal sealed class PaddedRasterBuffer : RasterCodec2
{
    private int stride;
    private byte[] pixelData;

    public PaddedRasterBuffer(int width, int height) : base(width, height)
    {
        stride = width + 3 >> 2 << 2;
        pixelData = new byte[stride * height];
    }

    public int Stride()
    {
        return stride;
    }

    internal byte[] PixelData()
    {
        return pixelData;
    }

    public override void Clear(byte value, byte second, byte third, byte fourth)
    {
        for (int i = 0; i < pixelData.Length; i++)
        {
            pixelData[i] = value;
        }
    }

    public override void ReadPixel(int x, int y, Color3 color)
    {
        int index = ComputeIndex(x, y);
        color.SetComponents(pixelData[index], 0, 0, 0);
    }

    public override void WriteRun(int x, int y, Color3 color)
    {
        int index = ComputeIndex(x, y);
        pixelData[index] = color.GetAlpha();
    }

    internal override int ComputeIndex(int x, int y)
    {
        return y * stride + x;
    }
}
