/// <summary>
/// One-byte-per-pixel buffer whose rows are padded to a multiple of four bytes; e.g. width 5 gives
/// stride (8 &gt;&gt; 2) &lt;&lt; 2 = 8. A pixel sits at y * stride + x with no bounds check, and
/// Fill and GetPixel use only the first color component.
/// </summary>
sealed class PaddedPixelBuffer : Document2
{
    private int stride;
    private byte[] pixels;
    public PaddedPixelBuffer(int width, int height) : base(width, height)
    {
        stride = ((width + 3) >> 2) << 2;
        pixels = new byte[stride * height];
    }
    public int GetStride()
    {
        return stride;
    }
    internal byte[] GetPixels()
    {
        return pixels;
    }
    public override void Fill(byte first, byte second, byte third, byte fourth)
    {
        for (int i = 0; i < pixels.Length; i++) 
        {
            pixels[i] = first;
        }
    }
    public override void GetPixel(int x, int y, ColorRecord3 color)
    {
        int offset = GetPixelOffset(x, y);
        color.Set(pixels[offset], 0, 0, 0);
    }
    public override void SetPixel(int x, int y, ColorRecord3 color)
    {
        int offset = GetPixelOffset(x, y);
        pixels[offset] = color.GetValue();
    }
    public override int GetPixelOffset(int x, int y)
    {
        return y * stride + x;
    }
}
