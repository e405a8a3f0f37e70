/// <summary>
/// Blits count pixels through an int palette to x, y from strided byte data.
/// </summary>
[StringValue]
internal interface IPixelBlitter
{
    void BlitPixels(int count, int[] palette, int x, int y, byte[] data, int offset, int stride);
}
