/// <summary>
/// Holds a decoded bitmap's pixel and alpha buffers together with its width, height, resolution,
/// stride and bit depth.
/// </summary>
internal sealed class BitmapInfo
{
    public byte[] Pixels;
    public byte[] AlphaPixels;
    public int Width;
    public int Height;
    public float Resolution;
    public int Stride;
    public int BitsPerPixel;
}
