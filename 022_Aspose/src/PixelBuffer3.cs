/*
 * Takes a snapshot of a locked bitmap's pixel bytes into a managed array and keeps width, height
 * and stride so rows can be located. Later changes to the bitmap do not reach the copy.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal sealed class PixelBuffer3
{
  private readonly byte[] pixels;
  private readonly int height;
  private readonly int stride;
  private readonly int width;

  public PixelBuffer3(BitmapData data)
  {
    this.width = data.Width;
    this.height = data.Height;
    this.stride = data.Stride;
    // Copies stride times height bytes, so each row includes any stride padding and row y starts
    // at byte y × stride.
    int length = data.Stride * data.Height;
    this.pixels = new byte[length];
    Marshal.Copy(data.Scan0, this.pixels, 0, length);
  }

  public byte[] GetPixels() => this.pixels;

  public int GetWidth() => this.width;

  public int GetHeight() => this.height;

  public int GetStride() => this.stride;
}
