/*
 * Expands packed indexed pixels into full-width output bytes through a per-byte lookup table.
 * OnInitialized derives the bit-packing constants from the pixel depths. UnpackRows builds the
 * table on first use through the abstract BuildPalette, then copies slices of it into each
 * destination row.
 */
using System;

#nullable disable
internal abstract class IndexedBitmapDecoder : PixelFormatConverter
{
  protected int BytesPerRow;
  protected int PixelsPerRow;
  protected int PixelsPerByte;
  protected int PixelMask;
  private byte[][] paletteBytes;

  protected override void OnInitialized()
  {
    if (this.SourcePalette == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923323898));
    // With DestBitsPerPixel 4, the mask is 15 and two pixels fit in a byte. BytesPerRow is the
    // number of output bytes per pixel, for example 4 for a 32-bit source.
    int num = (int) Math.Pow(2.0, (double) this.DestBitsPerPixel);
    this.PixelMask = num - 1;
    this.PixelsPerByte = 8 / (int) this.DestBitsPerPixel;
    this.PixelsPerRow = this.SourceBitsPerPixel / (int) this.DestBitsPerPixel;
    this.BytesPerRow = this.SourceBitsPerPixel / 8;
  }

  protected override void UnpackRows(
    byte[] data,
    int dataIndex,
    int x,
    int pixelCount,
    int width,
    byte[] destination,
    int destStride,
    int destIndex)
  {
    if (this.paletteBytes == null)
    {
      int[] entries = PixelFormatConverter.ExpandPalette(this.SourcePalette, this.DestBitsPerPixel).Argb32Entries;
      this.paletteBytes = this.BuildPalette(entries);
    }
    for (int index1 = 0; index1 < width; ++index1)
    {
      // x and num1 are bit positions. With 4 bits per pixel, x at 4, three pixels and 4 output
      // bytes each, the end bit is 16, two source bytes are read, and copying starts 4 bytes into
      // the first entry.
      int num1 = x + pixelCount * (int) this.DestBitsPerPixel;
      int num2 = (num1 - 1) / 8;
      int num3 = x / 8;
      int num4 = num2 - num3 + 1;
      int num5 = x;
      int num6 = x % 8 / (int) this.DestBitsPerPixel * this.BytesPerRow;
      int index2 = 0;
      for (int index3 = 0; index3 < num4; ++index3)
      {
        byte[] source1 = this.paletteBytes[(int) data[index3 + this.DestStride * index1 + dataIndex]];
        // Copies the pixels up to the next byte boundary or the end bit. In that example this is 1
        // pixel (4 bytes) from the first byte, then 2 pixels (8 bytes) from the second.
        int num7 = Math.Min((num5 + 8) / 8 * 8, num1) - num5;
        int num8 = num7 / (int) this.DestBitsPerPixel;
        int count = num8 * this.BytesPerRow;
        Buffer.BlockCopy((Array) source1, num6, (Array) destination, destIndex + index2, count);
        num5 += num8 * (int) this.DestBitsPerPixel;
        num6 = 0;
        index2 += count;
      }
      destIndex += destStride;
    }
  }

  protected abstract byte[][] BuildPalette(int[] argbPalette);
}
